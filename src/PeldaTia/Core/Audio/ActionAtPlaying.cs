namespace PeldaTia.Core.Audio
{
    /// <summary>
    /// What the music players do while an event sound plays.
    /// </summary>
    public enum ActionAtPlaying
    {
        FadeIn,
        RestartMainPlayers,
        StopMainPlayers
    }
}
