namespace DZ_RPG_Engine
{
    /// <summary>
    /// Slot an object is carried in; numbered as TPC_Controller.DZInteractiveObject.TakingTypes, which it is cast to and from.
    /// </summary>
    public enum CarringType
    {
        inRightHand = 1,
        inLeftHand = 2,
        inBothHands = 3,
        onBody = 4
    }
}
