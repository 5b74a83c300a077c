namespace PeldaTia
{
    /// <summary>
    /// Side of the screen a dialogue line is shown on.
    /// </summary>
    public enum ReplicaPlacements
    {
        Left,
        Right
    }
}
