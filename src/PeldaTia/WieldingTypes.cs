namespace PeldaTia
{
    /// <summary>
    /// How a weapon is held.
    /// </summary>
    public enum WieldingTypes
    {
        OneHanded
    }
}
