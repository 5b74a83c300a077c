namespace PeldaTia
{
    /// <summary>
    /// Currencies of the wallet.
    /// </summary>
    public enum Currency
    {
        None,
        Soft,
        Hard,
        Valor,
        Iron,
        Stats,
        AltarStrTokens,
        AltarDexTokens,
        AltarConTokens
    }
}
