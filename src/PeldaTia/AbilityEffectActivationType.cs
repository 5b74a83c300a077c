namespace PeldaTia
{
    /// <summary>
    /// When an ability effect takes effect.
    /// </summary>
    public enum AbilityEffectActivationType
    {
        OnUse,
        OnReceiveHit,
        OnPassive
    }
}
