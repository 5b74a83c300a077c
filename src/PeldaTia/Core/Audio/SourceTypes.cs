namespace PeldaTia.Core.Audio
{
    /// <summary>
    /// Where a SoundPlayer takes its AudioSource from.
    /// </summary>
    public enum SourceTypes
    {
        GlobalEventSource,
        SelfSource
    }
}
