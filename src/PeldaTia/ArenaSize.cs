namespace PeldaTia
{
    /// <summary>
    /// Size of an arena.
    /// </summary>
    public enum ArenaSize
    {
        Small
    }
}
