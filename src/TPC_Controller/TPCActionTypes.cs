namespace TPC_Controller
{
    /// <summary>
    /// Kinds of actions an ability can offer to its handlers.
    /// </summary>
    public enum TPCActionTypes
    {
        move,
        inputJump,
        attack,
        dodge,
        ragdollToDead,
        ragdollToStand
    }
}
