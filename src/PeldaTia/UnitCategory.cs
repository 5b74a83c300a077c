namespace PeldaTia
{
    /// <summary>
    /// Kind of unit: the player's avatar or a mob.
    /// </summary>
    public enum UnitCategory
    {
        None,
        Avatar,
        Mob
    }
}
