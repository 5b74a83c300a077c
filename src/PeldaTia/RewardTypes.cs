namespace PeldaTia
{
    /// <summary>
    /// Where a batch of last rewards came from.
    /// </summary>
    public enum RewardTypes
    {
        Arena,
        LevelUp,
        Quest,
        Marathon,
        Chest
    }
}
