namespace PeldaTia
{
    /// <summary>
    /// Comparison of two values.
    /// </summary>
    public enum CompareStates
    {
        None
    }
}
