namespace PeldaTia.Project.Features.Stats.Data
{
    /// <summary>
    /// A change to one stat's value, applied in ascending Order.
    /// </summary>
    public interface IStatModifier : IStatValueChange
    {
        StatTypes StatType { get; set; }
        float Value { get; set; }
        bool Stacks { get; set; }
        int Order { get; }
        float ApplyModifier(float statValue, float modValue);
    }
}
