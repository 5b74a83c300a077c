namespace PeldaTia
{
    /// <summary>
    /// How a quest target matches: any entity, a concrete one, or a count.
    /// </summary>
    public enum QuestTargetCategories
    {
        Any,
        Concrete,
        Count
    }
}
