namespace PeldaTia
{
    /// <summary>
    /// Kind of stat modifier: a flat amount or a fraction, on the base or on the total value.
    /// Absolute is the older name of AbsoluteBase.
    /// </summary>
    public enum StatModifierType
    {
        None,
        AbsoluteBase,
        AbsoluteTotal,
        PercentBase,
        PercentTotal,
        Absolute = AbsoluteBase
    }
}
