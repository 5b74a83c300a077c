using System;
using UnityEngine;

namespace DZ_RPG_Engine
{
    /// <summary>
    /// One weapon preset of RPGObjectsAsset. The serialized form is "type|appearance" with the
    /// WeaponType as its number.
    /// </summary>
    [Serializable]
    public class WeaponAssetParameters
    {
        [SerializeField]
        private WeaponType _type;
        [SerializeField]
        private int _appearance;

        public WeaponAssetParameters(string serialized)
        {
            var split = serialized.Split('|');
            _type = (WeaponType)Int32.Parse(split[0]);
            _appearance = Int32.Parse(split[1]);
        }

        public WeaponType Type
        {
            get { return _type; }
        }
    }
}
