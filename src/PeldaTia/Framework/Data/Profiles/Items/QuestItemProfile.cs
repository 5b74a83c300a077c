/*
 * Item profile for quest items, tagged with the Quests category and fixed localization keys.
 */
using System;
using UnityEngine;
using PeldaTia.Framework.Data.Models.Items;

namespace PeldaTia.Framework.Data.Profiles.Items
{
    [Serializable]
    public class QuestItemProfile : ItemProfileBase
    {
        public override void InitProfile(int id)
        {
            base.InitProfile(id);
            Item.ItemCategories.First = ItemCategories.Quests;
            // Replaces the "New item" name set by ItemProfileBase.
            entity.Info.First = "Default@Questable";
            // Uses the inherited name, so an asset named X gets the description key "X_desc".
            entity.Info.Second = name + "_desc";
        }
    }
}
