namespace PeldaTia
{
    /// <summary>
    /// Which units an arena buff applies to.
    /// </summary>
    public enum ArenaStatTargets
    {
        All
    }
}
