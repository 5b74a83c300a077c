namespace PeldaTia
{
    /// <summary>
    /// Kind of weapon.
    /// </summary>
    public enum WeaponCategories
    {
        Swords,
        Axes,
        Daggers,
        Spears
    }
}
