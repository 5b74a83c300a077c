namespace PrilaVo.Framework.Data.Adapters
{
    /// <summary>
    /// Outcome of comparing the saved data version with the game's; boot waits for Complete.
    /// </summary>
    public enum VersionCheckResult
    {
        Undefined,
        Complete,
        Failed,
        NewVersion
    }
}
