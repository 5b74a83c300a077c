namespace PeldaTia
{
    /// <summary>
    /// Kind of attack, keyed to its power and speed multipliers.
    /// </summary>
    public enum AttackType
    {
        Base,
        Light,
        Heavy,
        Push
    }
}
