/*
 * Adds Count units of a currency to the player, 1000 by default. AddAll walks every
 * CurrencyProfile in EntityProfilesDb and uses each profile's currency type. Each of the other
 * methods names one Currency value directly. None of these methods saves afterwards.
 */
using PrilaVo.Framework.Data.Profiles.Financial;
using PrilaVo.Framework.Systems;
using PeldaTia;
using PeldaTia.Framework.Data.Profiles;
using PeldaTia.Framework.Tests;
using UnityEngine;

public class MOAddCurrency : MonoBehaviour
{
    public int Count { get; set; } = 1000;
    public void AddAll()
    {
        var profiles = EntityProfilesDb.GetProfiles<CurrencyProfile>();
        // The loop runs once per profile, not once per currency type, so two profiles with the
        // same currency type add Count twice to it.
        foreach (var profile in profiles)
        {
            PlayerDataManager.AddCurrency(profile.Currency.CurrencyType, Count);
        }
    }
    public void AddSoft()
    {
        PlayerDataManager.AddCurrency(Currency.Soft, Count);
    }
    public void AddHard()
    {
        PlayerDataManager.AddCurrency(Currency.Hard, Count);
    }
    public void AddValor()
    {
        PlayerDataManager.AddCurrency(Currency.Valor, Count);
    }
    public void AddIron()
    {
        PlayerDataManager.AddCurrency(Currency.Iron, Count);
    }
    public void AddStats()
    {
        PlayerDataManager.AddCurrency(Currency.Stats, Count);
    }
    public void AddAltarConTokens()
    {
        PlayerDataManager.AddCurrency(Currency.AltarConTokens, Count);
    }
    public void AddAltarDexTokens()
    {
        PlayerDataManager.AddCurrency(Currency.AltarDexTokens, Count);
    }
    public void AddAltarStrTokens()
    {
        PlayerDataManager.AddCurrency(Currency.AltarStrTokens, Count);
    }
}
