namespace PeldaTia.Project.Features.Stats.Data
{
    /// <summary>
    /// A depletable pool whose current value runs from 0 to its stat value.
    /// </summary>
    public interface IStatConsumable
    {
        float CurrentValue { get; set; }
        float SetCurrentValueToMax();
        float GetCurrentValuePercentage();
    }
}
