using System;
using UnityEngine;

namespace DZ_RPG_Engine
{
    /// <summary>
    /// One armour preset of RPGObjectsAsset. The serialized form is "appearance|armorPower".
    /// </summary>
    [Serializable]
    public class ClothAssetParameters
    {
        [SerializeField]
        private int _appearance;
        [SerializeField]
        private float _armorPower;

        public ClothAssetParameters(string serialized)
        {
            var split = serialized.Split('|');
            _appearance = Int32.Parse(split[0]);
            _armorPower = float.Parse(split[1], System.Globalization.CultureInfo.InvariantCulture);
        }
    }
}
