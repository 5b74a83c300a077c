namespace DZ_RPG_Engine
{
    /// <summary>
    /// Kind of RPG weapon; a shield is carried as a weapon in the left hand.
    /// </summary>
    public enum WeaponType
    {
        oneHand,
        twoHand,
        shield
    }
}
