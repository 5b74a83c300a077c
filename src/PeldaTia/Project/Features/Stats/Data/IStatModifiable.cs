namespace PeldaTia.Project.Features.Stats.Data
{
    /// <summary>
    /// A stat that takes modifiers; UpdateModifiers applies them.
    /// </summary>
    public interface IStatModifiable
    {
        void AddModifier(StatModifier mod);
        void RemoveModifier(StatModifier mod);
        void ClearModifiers();
        void UpdateModifiers();
    }
}
