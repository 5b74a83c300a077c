using PeldaTia.Framework.Data.Profiles.Items;
using UnityEngine;

namespace DZ_RPG_Engine
{
    /// <summary>
    /// An RPG weapon or shield. Length and mass, which the scene weapon's reach and power come
    /// from, are set by the kind of weapon: a one-hand blade, a two-hand blade or a shield.
    /// </summary>
    public class Weapon : RPGGameObject
    {
        private WeaponType _weaponType;
        private float _length;

        public Weapon(WeaponType type, EquipmentProfileBase profile, int level)
            : base(Vector3.zero, Quaternion.identity, type == WeaponType.oneHand ? 1.5f : type == WeaponType.twoHand ? 3f : 5f, level, profile)
        {
            _weaponType = type;
            _length = type == WeaponType.oneHand ? 1f : type == WeaponType.twoHand ? 1.5f : 0.5f;
        }

        public WeaponType Weapon_Type { get { return _weaponType; } }
        public float Length { get { return _length; } }
    }
}
