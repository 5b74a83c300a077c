/*
 * Armor profile for suits. InitProfile replaces the armor model from the base with one typed as
 * Suits and keeps the Armor category and Body slot.
 */
using System;
using PeldaTia.Framework.Data.Models.Items;
using UnityEngine;

namespace PeldaTia.Framework.Data.Profiles.Items
{
    [Serializable]
    public class SuitProfileBase : ArmorProfileBase
    {
        public override void InitProfile(int id)
        {
            base.InitProfile(id);

            armor = new ArmorModel();
            armor.Type = ArmorTypes.Suits;

            Item.ItemCategories.First = ItemCategories.Armor;
            Item.ItemCategories.Second = EquipmentSlots.Body;
        }
    }
}
