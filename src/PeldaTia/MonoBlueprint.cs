using UnityEngine;

namespace PeldaTia
{
    /// <summary>
    /// Extends the MonoBehaviour for better customization process
    /// </summary>
    public class MonoBlueprint : MonoBehaviour
    {
        // msg - called when the object becomes enabled and active
        protected virtual void OnEnable()
        {
            // Re-enables the component whenever the object is activated.
            enabled = true;
        }

        // msg - called when the object becomes disabled
        protected virtual void OnDisable()
        {
        }

        // msg - called when the object is being destroyed
        protected virtual void OnDestroy()
        {
        }

        // msg - served to initialize values in fresh attached components
        [ContextMenu("Reset")]
        protected virtual void Reset()
        {
        }

        // msg - called when the object's values are validated
        [ContextMenu("Validate")]
        protected virtual void OnValidate()
        {
            // Refreshing references on validation keeps them current in the editor as well as at
            // runtime.
            GetReferences();
        }

        // Gets references to other components attached to object
        protected virtual void Awake()
        {
            // Awake gathers references before any Start runs, so SetupParams in Start can rely on
            // them.
            GetReferences();
        }

        protected virtual void Start()
        {
            // Runs after every Awake in the scene, so cross-object lookups such as another
            // singleton's Instance are already set.
            SetupParams();
        }

        // Gets references to other components attached to object
        protected virtual void GetReferences()
        {
        }

        // Changes behavior according to attached values
        protected virtual void SetupParams()
        {
        }
    }
}
