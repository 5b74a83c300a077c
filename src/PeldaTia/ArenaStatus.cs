namespace PeldaTia
{
    /// <summary>
    /// State of an arena for the player. Lock is another name of Locked.
    /// </summary>
    public enum ArenaStatus
    {
        Locked,
        Undiscovered,
        Inactive,
        Unlocked,
        Passed,
        Lock = Locked
    }
}
