namespace PeldaTia
{
    /// <summary>
    /// When a quest dialogue plays.
    /// </summary>
    public enum DialogueOrders
    {
        OnStart,
        OnFinish,
        OnStartInBattle,
        OnFinishInBattle
    }
}
