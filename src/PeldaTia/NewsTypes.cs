namespace PeldaTia
{
    /// <summary>
    /// Kind of news entry.
    /// </summary>
    public enum NewsTypes
    {
        Monetization
    }
}
