namespace PeldaTia
{
    /// <summary>
    /// Equipment slot of a unit; None is no slot.
    /// </summary>
    public enum EquipmentSlots
    {
        None,
        MainArm,
        HeavyWeapon,
        RangeWeapon,
        Shield,
        Body
    }
}
