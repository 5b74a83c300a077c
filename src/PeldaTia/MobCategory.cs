namespace PeldaTia
{
    /// <summary>
    /// Kind of mob.
    /// </summary>
    public enum MobCategory
    {
        Base
    }
}
