namespace PeldaTia
{
    /// <summary>
    /// Sticker shown on a store offer.
    /// </summary>
    public enum StoreStickers
    {
        None
    }
}
