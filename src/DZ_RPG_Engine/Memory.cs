namespace DZ_RPG_Engine
{
    /// <summary>
    /// A character's memory; the game keeps nothing in it yet.
    /// </summary>
    public class Memory
    {
    }
}
