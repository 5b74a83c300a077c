namespace PeldaTia.Project.Features.Stats.Data
{
    /// <summary>
    /// A stat with an extra amount set by Scale.
    /// </summary>
    public interface IStatScalable
    {
        float ScaledValue { get; }
        void Scale(float factor);
    }
}
