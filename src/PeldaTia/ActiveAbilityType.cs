namespace PeldaTia
{
    /// <summary>
    /// Which active ability it is.
    /// </summary>
    public enum ActiveAbilityType
    {
        areaAttack,
        lotOfCrits
    }
}
