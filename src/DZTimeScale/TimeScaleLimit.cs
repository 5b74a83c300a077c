namespace DZTimeScale
{
    /// <summary>
    /// A cap on Time.timeScale held while it is registered with TimeScaleManager.
    /// </summary>
    public class TimeScaleLimit
    {
        public float MaxTimeScale { get; private set; }

        public TimeScaleLimit(float maxTimeScale)
        {
            MaxTimeScale = maxTimeScale;
        }
    }
}
