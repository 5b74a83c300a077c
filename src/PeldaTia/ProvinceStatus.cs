namespace PeldaTia
{
    /// <summary>
    /// State of a province for the player.
    /// </summary>
    public enum ProvinceStatus
    {
        None
    }
}
