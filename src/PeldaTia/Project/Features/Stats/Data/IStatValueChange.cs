using System;

namespace PeldaTia.Project.Features.Stats.Data
{
    /// <summary>
    /// Raises OnValueChange when its value changes.
    /// </summary>
    public interface IStatValueChange
    {
        event EventHandler OnValueChange;
    }
}
