namespace PeldaTia
{
    /// <summary>
    /// Which arenas a quest spawn applies to.
    /// </summary>
    public enum QuestSpawnArenaRules
    {
        AllArenas,
        Province,
        Arena
    }
}
