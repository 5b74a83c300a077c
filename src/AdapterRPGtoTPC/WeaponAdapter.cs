using System.Collections.Generic;
using DZ_RPG_Engine;
using TPC_Controller;
using UnityEngine;

namespace AdapterRPGtoTPC
{
    public class WeaponAdapter : MonoBehaviour
    {
        private Weapon _weaponRPGObject;
        [SerializeField] private WeaponType _weaponType;
        [SerializeField] private float power = 1;

        public WeaponAdapter()
        {
        }

        void Start()
        {
            // The transform can be looked up in RPGGOTransformsManager from Start until the object
            // is destroyed. A weapon placed in the scene has no profile, only its type.
            _weaponRPGObject = new Weapon(_weaponType, null, 1);
            RPGGOTransformsManager.Add(transform, _weaponRPGObject);
        }

        void OnDestroy()
        {
            RPGGOTransformsManager.Remove(transform);
        }
    }
}
