namespace PeldaTia
{
    /// <summary>
    /// What an in-app offer grants.
    /// </summary>
    public enum OfferType
    {
        None,
        Currency,
        StarterPack
    }
}
