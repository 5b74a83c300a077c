/*
 * Keeps a global lookup between Unity transforms and RPG game objects. RPGGOContainer registers
 * its object under its own transform whenever the property is set, and removes the entry when the
 * object is replaced, cleared or destroyed. Other code such as HumanAdapter writes to the same
 * static RPGGOTransformsManager map.
 */
using UnityEngine;
using DZ_RPG_Engine;
using TPC_Controller.DZInteractiveObject;

using System.Collections.Generic;
using TPC_Controller;

namespace AdapterRPGtoTPC
{
    public class RPGGOContainer : MonoBehaviour
    {
        RPGGameObject _rpgGameObject;
        public RPGGameObject RpgGameObject
        {
            get
            {
                return _rpgGameObject;
            }
            set
            {
                if (_rpgGameObject != null)
                {
                    RPGGOTransformsManager.Remove(transform);
                }

                _rpgGameObject = value;

                if (_rpgGameObject != null)
                {
                    RPGGOTransformsManager.Add(transform, _rpgGameObject);
                }
            }
        }

        void OnDestroy()
        {
            if (_rpgGameObject != null)
            {
                RPGGOTransformsManager.Remove(transform);
            }
        }
    }


    public class RPGGOTransformsManager
    {
        /// <summary>
        /// Holds one RPG object per transform. Add overwrites an existing entry instead of
        /// throwing, and removing an absent key does nothing.
        /// </summary>
        static Dictionary<Transform, RPGGameObject> _registeredRpgGOs = new Dictionary<Transform, RPGGameObject>();

        /// <summary>
        /// Returns a copy of all registered objects, so later registrations do not change the
        /// array.
        /// </summary>
        public static RPGGameObject[] GetAllRPG()
        {
            RPGGameObject[] result = new RPGGameObject[_registeredRpgGOs.Values.Count];
            _registeredRpgGOs.Values.CopyTo(result, 0);
            return result;
        }

        public static T[] GetAllRPG<T>() where T : RPGGameObject
        {
            List<T> result = new List<T>();
            foreach (var pair in _registeredRpgGOs)
            {
                if (pair.Value is T)
                    result.Add(pair.Value as T);
            }
            return result.ToArray();
        }

        public static void Add(Transform transform, RPGGameObject rpgGameObject)
        {
            if (_registeredRpgGOs.ContainsKey(transform))
            {
                _registeredRpgGOs[transform] = rpgGameObject;
            }
            else
            {
                _registeredRpgGOs.Add(transform, rpgGameObject);
            }
        }

        public static void Remove(Transform transform)
        {
            _registeredRpgGOs.Remove(transform);
        }

        /// <summary>
        /// Null transforms and unregistered ones both give null.
        /// </summary>
        public static RPGGameObject GetRPGGO(Transform transform)
        {
            if (transform == null)
                return null;

            RPGGameObject result;
            if (_registeredRpgGOs.TryGetValue(transform, out result) == false)
            {
                return null;
            }
            else
            {
                return result;
            }
        }

        /// <summary>
        /// Unlike GetRPGGO this has no null check, so a null transform reaches
        /// Dictionary.TryGetValue, which throws.
        /// </summary>
        public static bool TryGetRPGGO(Transform transform, out RPGGameObject rpgGameObject)
        {
            if (_registeredRpgGOs.TryGetValue(transform, out rpgGameObject))
            {
                return true;
            }
            return false;
        }


        /// <summary>
        /// Reverse lookup by reference equality, scanning all entries. It returns the first match
        /// in dictionary order, or null.
        /// </summary>
        public static Transform GetTransform(RPGGameObject rpgObject)
        {
            foreach (var pair in _registeredRpgGOs)
            {
                if (pair.Value == rpgObject)
                    return pair.Key;
            }

            return null;
        }
    }
}
