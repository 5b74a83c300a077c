namespace PeldaTia
{
    /// <summary>
    /// Kind of stat a unit has.
    /// </summary>
    public enum StatTypes
    {
        Misc,
        Strength,
        Dexterity,
        Vitality,
        Endurance,
        Health,
        Rage,
        Damage,
        Defense,
        CritChance,
        CritDamage,
        BlockChance,
        AvoidChance
    }
}
