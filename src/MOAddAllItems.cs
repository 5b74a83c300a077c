/*
 * Gives the player Count units of every item profile in one category: weapons, shields, suits or
 * chests. Each method fetches that category's profiles from EntityProfilesDb, adds each profile
 * through PlayerDataManager, and then runs the inventory merge.
 */
using UnityEngine;
using PeldaTia.Framework.Data.Profiles;
using PeldaTia.Framework.Data.Profiles.Items;
using PrilaVo.Framework.Systems;

public class MOAddAllItems : MonoBehaviour
{
    /// <summary>
    /// Count has no initializer, so it stays 0 until it is set, and each profile is then added with
    /// a count of 0.
    /// </summary>
    public int Count { get; set; }
    public void AddWeapons()
    {
        var weapons = EntityProfilesDb.GetProfiles<WeaponProfileBase>();
        foreach (var w in weapons)
        {
            PlayerDataManager.AddItem(w, Count);
        }
        // The merge runs once after the whole batch has been added, not after each item.
        MergeInventoryUtility.Merge();
    }
    public void AddShields()
    {
        var shields = EntityProfilesDb.GetProfiles<ShieldProfileBase>();
        foreach (var w in shields)
        {
            PlayerDataManager.AddItem(w, Count);
        }
        MergeInventoryUtility.Merge();
    }
    public void AddSuits()
    {
        var Suits = EntityProfilesDb.GetProfiles<SuitProfileBase>();
        foreach (var w in Suits)
        {
            PlayerDataManager.AddItem(w, Count);
        }
        MergeInventoryUtility.Merge();
    }
    public void AddChests()
    {
        var chests = EntityProfilesDb.GetProfiles<ChestProfile>();
        foreach (var w in chests)
        {
            PlayerDataManager.AddItem(w, Count);
        }
        MergeInventoryUtility.Merge();
    }
}
