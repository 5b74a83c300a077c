namespace PeldaTia
{
    /// <summary>
    /// Kind of arena.
    /// </summary>
    public enum ArenaCategories
    {
        Base
    }
}
