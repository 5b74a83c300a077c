namespace PeldaTia.Core
{
    /// <summary>
    /// Quality levels by their index in the project's quality settings.
    /// </summary>
    public enum QualityMode
    {
        VeryLow = 0,
        Low = 1,
        Medium = 2,
        VeryHigh = 4
    }
}
