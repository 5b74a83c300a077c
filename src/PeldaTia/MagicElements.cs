namespace PeldaTia
{
    /// <summary>
    /// Element of damage or defence; each beats the next in the cycle Fire, Air, Chaos, Electro, Water.
    /// </summary>
    public enum MagicElements
    {
        None,
        Fire,
        Air,
        Chaos,
        Electro,
        Water
    }
}
