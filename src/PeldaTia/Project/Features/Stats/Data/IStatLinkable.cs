namespace PeldaTia.Project.Features.Stats.Data
{
    /// <summary>
    /// A stat that adds the values of linkers to other stats.
    /// </summary>
    public interface IStatLinkable
    {
        float LinkerValue { get; }
        void AddLinker(StatLinker linker);
        void RemoveLinker(StatLinker linker);
        void ClearLinkers();
        void UpdateLinkers();
    }
}
