namespace PeldaTia
{
    /// <summary>
    /// Which mobs a quest spawn applies to.
    /// </summary>
    public enum QuestSpawnMobRules
    {
        AllMobs,
        Category,
        Concrete
    }
}
