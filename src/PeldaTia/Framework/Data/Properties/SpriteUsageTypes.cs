namespace PeldaTia.Framework.Data.Properties
{
    /// <summary>
    /// Where a profile's sprite is shown.
    /// </summary>
    public enum SpriteUsageTypes
    {
        StoreUI,
        CombatUI,
        DialogUI
    }
}
