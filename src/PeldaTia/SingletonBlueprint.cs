using UnityEngine;

namespace PeldaTia
{
    /// <summary>
    /// Designed to be used as an instant components
    /// </summary>
    public class SingletonBlueprint<TSingleton> : MonoBlueprint where TSingleton : Component
    {
        /// <summary>
        /// One static slot per TSingleton type, shared by all instances of that type.
        /// </summary>
        protected static TSingleton instance;
        
        [SerializeField] private bool dontDestroyOnLoad = false;
        
        public static TSingleton Instance => instance;
        public static bool Initialized => instance != null;

        /// <summary>
        /// Clears the slot only when this object is the registered instance, so destroying a
        /// duplicate leaves the real one in place.
        /// </summary>
        protected override void OnDestroy()
        {
            // for singleton objects - it's necessary to know when the instance is removed
            if (instance == this as TSingleton)
                instance = null;
        }
        
        protected override void Awake()
        {
            // References are gathered before the singleton check, so a duplicate still runs
            // GetReferences once.
            base.Awake();
            InitSingleton();
        }

        /// <summary>
        /// Initializes singleton instance and prevent singleton of this object type
        /// </summary>
        protected void InitSingleton()
        {
            if (instance == null)
            {
                instance = this as TSingleton;

                if(dontDestroyOnLoad)
                    DontDestroyOnLoad(gameObject);
            }
            else if (this != instance)
            {
                // The whole GameObject of a duplicate is destroyed, including any other components
                // on it.
                Destroy(gameObject);
            }
        }
    }
}
