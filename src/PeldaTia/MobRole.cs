namespace PeldaTia
{
    /// <summary>
    /// Fighting role of a mob.
    /// </summary>
    public enum MobRole
    {
        Warrior
    }
}
