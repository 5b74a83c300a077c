namespace PeldaTia.Features.UI
{
    /// <summary>
    /// How SceneLoader fills its bar: a timed fake fill or the real load progress.
    /// </summary>
    public enum ProgressTypes
    {
        Fake,
        Real
    }
}
