namespace PeldaTia
{
    /// <summary>
    /// A yes/no choice as an inspector value.
    /// </summary>
    public enum BooleanStates
    {
        True,
        False
    }
}
