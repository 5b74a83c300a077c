using System;

namespace PeldaTia.Project.Features.Stats.Data
{
    /// <summary>
    /// Raises OnCurrentValueChange when a consumable's current value changes.
    /// </summary>
    public interface IStatCurrentValueChange
    {
        event EventHandler OnCurrentValueChange;
    }
}
