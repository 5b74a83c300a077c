/*
 * A ScriptableObject that holds the references used to assemble characters: base weapon and shield
 * objects, character prefabs, body, hair and clothing renderers, and one-hand, two-hand and shield
 * transforms. Each is exposed through a read-only property. Instance lazily loads the asset named
 * TPCComponentsAsset from a Resources folder and, if none exists, creates an empty one in memory.
 */
using UnityEngine;

namespace TPC_Controller
{
    public class TPCComponentsAsset : ScriptableObject
    {
        #region  ///[]--->

        [SerializeField]
        private GameObject _baseOneHandMeleeWeapons;

        [SerializeField]
        private GameObject _baseShield;

        /// <summary>
        /// The arrays default to empty rather than null, so the fallback instance yields
        /// zero-length arrays; its single GameObject fields stay null.
        /// </summary>
        [SerializeField]
        private GameObject[] _humanoidCharacters = new GameObject[0];

        [SerializeField]
        private SkinnedMeshRenderer[] _bodys = new SkinnedMeshRenderer[0];

        [SerializeField]
        private SkinnedMeshRenderer[] _hairs = new SkinnedMeshRenderer[0];

        [SerializeField]
        private SkinnedMeshRenderer[] _clothes = new SkinnedMeshRenderer[0];

        [SerializeField]
        private Transform[] _oneHandMeeleWeapons = new Transform[0];

        [SerializeField]
        private Transform[] _twoHandMeeleWeapons = new Transform[0];

        [SerializeField]
        private Transform[] _shields = new Transform[0];

        #endregion
        #region  ///[]--->

        /// <summary>
        /// Cached across calls. Unity's overloaded == treats a destroyed asset as null, so the
        /// getter loads it again in that case.
        /// </summary>
        private static TPCComponentsAsset _instance = null;

        public static TPCComponentsAsset Instance
        {
            get
            {
                if (_instance == null)
                {
                    // Resources.Load returns null when no asset of this type and name is under a
                    // Resources folder, which triggers the fallback below.
                    _instance = Resources.Load<TPCComponentsAsset>("TPCComponentsAsset");
                    if (_instance == null)
                    {
                        // The fallback is cached as well, so later calls reuse it and do not retry
                        // the load while it exists.
                        _instance = ScriptableObject.CreateInstance<TPCComponentsAsset>();
                    }
                }
                return _instance;
            }
        }

        #endregion
        #region Get/Set

        /// <summary>
        /// The getters return the serialized arrays themselves, not copies, so changing an element
        /// changes the shared asset's data.
        /// </summary>
        public GameObject[] HumanoidCharacters
        {
            get { return _humanoidCharacters; }
        }

        public GameObject BaseOneHandMeleeWeapons
        {
            get { return _baseOneHandMeleeWeapons; }
        }

        public GameObject BaseShield
        {
            get { return _baseShield; }
        }

        public SkinnedMeshRenderer[] Bodys
        {
            get { return _bodys; }
        }

        public SkinnedMeshRenderer[] Hairs
        {
            get { return _hairs; }
        }

        public SkinnedMeshRenderer[] Clothes
        {
            get { return _clothes; }
        }

        public Transform[] OneHandMeeleWeapons
        {
            get { return _oneHandMeeleWeapons; }
        }

        public Transform[] TwoHandMeeleWeapons
        {
            get { return _twoHandMeeleWeapons; }
        }

        public Transform[] Shields
        {
            get { return _shields; }
        }

        #endregion
    }
}
