/*
 * Equipment profile holding a WeaponModelBase. InitProfile runs the item setup chain, then
 * replaces the weapon model and marks the item as Weapon in the MainArm slot.
 */
using System;
using PeldaTia.Framework.Data.Models.Items;
using UnityEngine;

namespace PeldaTia.Framework.Data.Profiles.Items
{
    [Serializable]
    public class WeaponProfileBase : EquipmentProfileBase
    {
        [SerializeField]
        private WeaponModelBase weapon = new WeaponModelBase();

        public WeaponModelBase Weapon { get { return weapon; } }

        public override void InitProfile(int id)
        {
            base.InitProfile(id);

            weapon = new WeaponModelBase();
            // Must follow base.InitProfile, which replaces the ItemModel being written here.
            Item.ItemCategories.First = ItemCategories.Weapon;
            Item.ItemCategories.Second = EquipmentSlots.MainArm;
        }
    }
}
