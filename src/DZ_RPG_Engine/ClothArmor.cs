using PeldaTia.Framework.Data.Profiles.Items;
using UnityEngine;

namespace DZ_RPG_Engine
{
    /// <summary>
    /// RPG body armour; its power is the defence amount of the armour profile.
    /// </summary>
    public class ClothArmor : RPGGameObject
    {
        private float _armorPower;

        public ClothArmor(ArmorProfileBase profile) : base(Vector3.zero, Quaternion.identity, 1f, 1, profile)
        {
            _armorPower = profile.Armor.Defense.Index;
        }

        public float ArmorPower { get { return _armorPower; } }
    }
}
