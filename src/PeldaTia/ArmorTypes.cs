namespace PeldaTia
{
    /// <summary>
    /// Kind of armor piece.
    /// </summary>
    public enum ArmorTypes
    {
        Suits,
        Shields
    }
}
