/*
 * Equipment profile carrying an ArmorModel. InitProfile runs the item setup chain first, then
 * replaces the armor model and marks the item as Armor in the Body slot.
 */
using System;
using PeldaTia.Framework.Data.Models.Items;
using UnityEngine;

namespace PeldaTia.Framework.Data.Profiles.Items
{
    [Serializable]
    public class ArmorProfileBase : EquipmentProfileBase
    {
        [SerializeField]
        protected ArmorModel armor = new ArmorModel();

        public ArmorModel Armor { get { return armor; } }

        public override void InitProfile(int id)
        {
            base.InitProfile(id);

            armor = new ArmorModel();
            // These assignments must follow base.InitProfile, which replaces the ItemModel.
            Item.ItemCategories.First = ItemCategories.Armor;
            Item.ItemCategories.Second = EquipmentSlots.Body;
        }
    }
}
