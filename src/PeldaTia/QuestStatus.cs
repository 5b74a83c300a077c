namespace PeldaTia
{
    /// <summary>
    /// Progress of a quest for the player.
    /// </summary>
    public enum QuestStatus
    {
        None,
        Locked,
        NotActivated,
        Active,
        Completed,
        RewardReceived
    }
}
