namespace PeldaTia
{
    /// <summary>
    /// Where a quest drop can come from.
    /// </summary>
    public enum QuestDropSourceCategories
    {
        AllArenas,
        Province,
        Arena,
        AllMobs,
        ConcreteMobs
    }
}
