/*
 * Armor profile for shields, reusing the armor setup and then retyping it.
 */
using System;
using UnityEngine;
using PeldaTia.Framework.Data.Models.Items;

namespace PeldaTia.Framework.Data.Profiles.Items
{
    [Serializable]
    public class ShieldProfileBase : ArmorProfileBase
    {
        [SerializeField]
        private WeaponModelBase weapon;

        public WeaponModelBase Weapon { get { return weapon; } }

        public override void InitProfile(int id)
        {
            base.InitProfile(id);

            // Replaces the ArmorModel the base just created so it can be typed as Shields.
            armor = new ArmorModel();
            armor.Type = ArmorTypes.Shields;

            Item.ItemCategories.First = ItemCategories.Armor;
            // Overrides the Body slot set by ArmorProfileBase.
            Item.ItemCategories.Second = EquipmentSlots.Shield;
        }
    }
}
