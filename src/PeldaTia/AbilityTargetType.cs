namespace PeldaTia
{
    /// <summary>
    /// Whom an ability targets.
    /// </summary>
    public enum AbilityTargetType
    {
        None
    }
}
