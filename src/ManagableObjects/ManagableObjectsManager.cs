/*
 * Keeps a live list of ManagableObjects. In Start it gathers the active ones, then adds objects on
 * their Start event and removes them on their OnDestroy event.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ManagableObjects
{
    public class ManagableObjectsManager : MonoBehaviour
    {
        public List<ManagableObject> Objects = new List<ManagableObject>();

        private void Start()
        {
            // FindObjectsOfType returns only active objects; inactive ones join the list later
            // through their Start event.
            Objects.AddRange(FindObjectsOfType<ManagableObject>());

            ManagableObject.OnStartObject += ManagableObjectOnStartObject;
            ManagableObject.OnDestroyObject += ManagableObjectOnDestroyObject;
        }

        private void ManagableObjectOnDestroyObject(ManagableObject managableObject)
        {
            Objects.Remove(managableObject);
        }

        private void ManagableObjectOnStartObject(ManagableObject managableObject)
        {
            // The Contains check stops an object found by the initial search from being added a
            // second time when its own Start event fires later.
            if(Objects.Contains(managableObject)==false)
                Objects.Add(managableObject);
        }
    }
}
