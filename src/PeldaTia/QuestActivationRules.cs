namespace PeldaTia
{
    /// <summary>
    /// How a quest's links combine: all of them or any one.
    /// </summary>
    public enum QuestActivationRules
    {
        And,
        Or
    }
}
