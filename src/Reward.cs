/*
 * Reward produced by rolling a reward table: an entity id, an amount and a category that each
 * subclass sets. Its sprite and name come from the entity's profile.
 */
using System;
using PeldaTia;
using PeldaTia.Framework.Data.Common;
using PeldaTia.Framework.Data.Profiles;
using UnityEngine;

[System.Serializable]
public class Reward
{
    public int EntityId;
    
    public int Amount;

    public BonusCategories Category;

    public Reward (int entityId, int amount)
    {
        EntityId = entityId;
        Amount = amount;
    }


    public Sprite GetSprite(PeldaTia.Framework.Data.Properties.SpriteUsageTypes type)
    {
        // A profile that is not an EntityProfileInGame gives null here, and the call throws.
        return (EntityProfilesDb.GetProfile(EntityId) as EntityProfileInGame).GetSprite(type);
    }

    public string GetName()
    {
        return (EntityProfilesDb.GetProfile(EntityId) as EntityProfileInGame).GetLocalizedName();
    }
}
