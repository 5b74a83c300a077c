namespace PeldaTia
{
    /// <summary>
    /// The moment that offers the starter pack.
    /// </summary>
    public enum StarterPackTrigger
    {
        None,
        LoginGame,
        LosePve,
        LosePvp,
        WinPvpPve
    }
}
