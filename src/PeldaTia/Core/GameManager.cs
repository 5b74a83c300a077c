using System.Collections.Generic;
using UnityEngine;

namespace PeldaTia.Core
{
    /// <summary>
    /// Requires both components on the same object and allows only one GameManager per object.
    /// </summary>
    [RequireComponent(typeof(ScenesController))]
    [RequireComponent(typeof(PlayerSpawner))]
    [DisallowMultipleComponent]
    public class GameManager : SingletonBlueprint<GameManager>
    {
        private ScenesController scener;
        private PlayerSpawner spawner;
        private Audio.AudioController audio;
        private LocalizationController localizator;
        private Features.UI.UIController uiController;


        [SerializeField] private GameStates gameState;
        [SerializeField] private Cultures culture;
        
        // Assigned in inspector. Need to contain all global systems
        [SerializeField] private GameObject[] systemPrefabs;
        /// <summary>
        /// Tracks the system instances this manager created so OnDestroy can remove them.
        /// </summary>
        [SerializeField] private List<GameObject> instantiatedSystemPrefabs = new List<GameObject>(10);

        #region PROPERTIES, EVENTS
        public Cultures Culture => culture;
        public ScenesController Scener => scener;
        public PlayerSpawner Spawner => spawner;
        public Audio.AudioController Audio => audio;
        public LocalizationController Localizator => localizator;
        public Features.UI.UIController UIControl => uiController;
        #endregion
        
        #region UNITY
        protected override void OnDestroy()
        {
            // Clears the static instance first, through the base.
            base.OnDestroy();
            
            // Remove all instantiated global instances from scene
            foreach (var instSysPrefab in instantiatedSystemPrefabs)
            {
                // These were marked DontDestroyOnLoad, so they live until removed here.
                Destroy(instSysPrefab.gameObject);
            }
            instantiatedSystemPrefabs.Clear();
        }

        protected override void SetupParams()
        {
            // Runs in Start, after every Awake in the scene.
            InstantiateSystemPrefabs();
        }
        #endregion

        #region GAME STATE FUNCTIONAL
        /// <summary>
        /// Applies new State of the game.
        /// </summary>
        /// <param name="newGameState">Definies new state to be set.</param>
        public GameStates SetGameState(GameStates newGameState)
        {
            // Setting the current state again returns it unchanged.
            if (gameState == newGameState)
                return gameState;
            
            return gameState = newGameState;
        }
        /// <summary>
        /// Applies new State of the game.
        /// </summary>
        /// <param name="newGameStateIndex">Definies new state by it's number in enum to be set.</param>
        public GameStates SetGameState(int newGameStateIndex)
        {
            if ((int)gameState == newGameStateIndex)
                return gameState;
            
            // The index is cast without a range check, so any int value is stored.
            return gameState = (GameStates)newGameStateIndex;
        }
        
        #endregion

        /// <summary>
        /// Creating instances of the project's global systems.
        /// </summary>
        void InstantiateSystemPrefabs()
        {
            // Starts an empty list before spawning one instance per prefab in order.
            instantiatedSystemPrefabs.Clear();

            // watching each system prefab
            foreach (var sysPrefab in systemPrefabs)
            {
                // creating instance
                GameObject prefabInstance = Instantiate(sysPrefab);
                // prevent from destroyng 
                DontDestroyOnLoad(prefabInstance);
                // adding to collection
                instantiatedSystemPrefabs.Add(prefabInstance);
            }
        }
        
        // Setters
        public ScenesController SetScener(ScenesController scener) => this.scener = scener;
        /// <summary>
        /// Setters return the assigned value, as in an assignment expression.
        /// </summary>
        public PlayerSpawner SetSpawner(PlayerSpawner spawner) => this.spawner = spawner;
        public Audio.AudioController SetAudio(Audio.AudioController audio) => this.audio = audio;
        public LocalizationController SetLocalizator(LocalizationController localizator) => this.localizator = localizator;
        public Features.UI.UIController SetUIController(Features.UI.UIController uiController) => this.uiController = uiController;

    }
}
