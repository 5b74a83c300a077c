namespace PeldaTia
{
    /// <summary>
    /// What a reward element grants.
    /// </summary>
    public enum BonusCategories
    {
        Currency,
        Item,
        Stat,
        PlayerExp,
        Bonus
    }
}
