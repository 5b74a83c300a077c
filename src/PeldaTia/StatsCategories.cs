namespace PeldaTia
{
    /// <summary>
    /// How a stat is built: attribute, dependant on attributes, or consumable pool.
    /// </summary>
    public enum StatsCategories
    {
        Misc,
        Attributes,
        Dependants,
        Consumables
    }
}
