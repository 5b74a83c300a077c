namespace PeldaTia
{
    /// <summary>
    /// Weight class of a piece of armor.
    /// </summary>
    public enum ArmorCategories
    {
        Light,
        Medium,
        Heavy
    }
}
