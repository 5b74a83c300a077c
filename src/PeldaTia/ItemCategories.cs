namespace PeldaTia
{
    /// <summary>
    /// Kind of item.
    /// </summary>
    public enum ItemCategories
    {
        Misc,
        Weapon,
        Armor,
        Chests,
        Totems,
        Quests,
        Ground
    }
}
