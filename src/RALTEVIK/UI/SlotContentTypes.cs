namespace RALTEVIK.UI
{
    /// <summary>
    /// Which layers and buttons an InfoSlotWidget shows.
    /// </summary>
    public enum SlotContentTypes
    {
        Currency,
        Item,
        Totem,
        Chest,
        Marathon,
        InApp
    }
}
