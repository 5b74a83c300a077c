/*
 * Holds the ManagableData entries set for this GameObject and resolves each of them in Awake. The
 * object announces itself through static events on Start and OnDestroy so that
 * ManagableObjectsManager can track it. Awake runs before Start, so the data is resolved before
 * any listener sees the object.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ManagableObjects
{
    public class ManagableObject : MonoBehaviour
    {
        public List<ManagableData> ManagableDatas = new List<ManagableData>();

        /// <summary>
        /// These events are static and shared by every instance, so a single subscription hears all
        /// objects.
        /// </summary>
        public static event Action<ManagableObject> OnStartObject;
        public static event Action<ManagableObject> OnDestroyObject;

        private void Awake()
        {
            foreach (var managableData in ManagableDatas)
            {
                managableData.Init();
            }
        }

        private void Start()
        {
            OnStartObject?.Invoke(this);
        }
        
        private void OnDestroy()
        {
            OnDestroyObject?.Invoke(this);
        }

        public void TestMethod()
        {
            Debug.Log("Test Method");
        }

    }
}
