namespace PeldaTia
{
    /// <summary>
    /// Kind of ability.
    /// </summary>
    public enum AbilityCategory
    {
        Active
    }
}
