namespace PeldaTia
{
    /// <summary>
    /// Game mode of an arena stage.
    /// </summary>
    public enum ArenaMode
    {
        None,
        Normal,
        Killer,
        Master,
        Survivor,
        Resistance,
        PvP
    }
}
