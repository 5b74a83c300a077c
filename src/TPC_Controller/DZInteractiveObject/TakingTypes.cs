namespace TPC_Controller.DZInteractiveObject
{
    /// <summary>
    /// Slot an object is held in; numbered as DZ_RPG_Engine.CarringType, which it is cast to and from.
    /// </summary>
    public enum TakingTypes
    {
        none = 0,
        inRightHand = 1,
        inLeftHand = 2,
        inBothHands = 3,
        onBody = 4
    }
}
