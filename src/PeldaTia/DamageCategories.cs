namespace PeldaTia
{
    /// <summary>
    /// Physical kind of a weapon's damage, weighed against armor categories.
    /// </summary>
    public enum DamageCategories
    {
        Chopping,
        Crushing,
        Pricking
    }
}
