namespace PeldaTia
{
    /// <summary>
    /// Kind of entity a profile holds, stored beside its id.
    /// </summary>
    public enum EntityCategories
    {
        Misc,
        Units,
        Items,
        Stat,
        Levels,
        Rewards,
        Provinces,
        Quests,
        Marathon,
        Notify
    }
}
