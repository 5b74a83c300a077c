namespace PeldaTia.Core.Audio
{
    /// <summary>
    /// When an EventSoundPlayer plays; Auto plays the first sound at setup.
    /// </summary>
    public enum PlayModes
    {
        Auto
    }
}
