using System;

namespace PeldaTia
{
    /// <summary>
    /// How a news entry is activated; bit flags.
    /// </summary>
    [Flags]
    public enum NewsActivationTypes
    {
        None = 0
    }
}
