/*
 * Keeps one persistent UI root that collects every UIScreen child, shows one at a time, and
 * records the screens it leaves on a back stack. GetReferences must run before SetupParams,
 * because it fills the screen array and creates the stack that the first SwitchScreen call in
 * SetupParams uses. SetupParams registers this controller with GameManager, shows the starting
 * screen, passes the root and holder objects to FirstLoadingManager and starts the scene load. A
 * screen type can be queued with AddNextScreen and shown later by ShowNextScreen. The static Show
 * helpers reach the registered instance through GameManager.UIControl and forward to the
 * serialized panels.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using PeldaTia.Framework.Data.Variables;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace PeldaTia.Features.UI
{
    [DisallowMultipleComponent]
    public class UIController : MonoBlueprint
    {
        #region Types

        /// <summary>
        /// Each value is a distinct bit, and fightingPaused sits out of numeric order. The shown
        /// code compares types only with equality, never as bit masks, and none is 1, so zero is
        /// not a named value.
        /// </summary>
        public enum ScreenTypes
        {
            none = 1 << 0,
            empty = 1 << 1,
            arena = 1 << 2,
            province = 1 << 3,
            map = 1 << 4,
            fighting = 1 << 5,
            victory = 1 << 6,
            fail = 1 << 7,
            fightingPaused = 1 << 13,
            settings = 1 << 8,
            profile = 1 << 9,
            news = 1 << 10,
            transition = 1 << 11,
            statUpgrades = 1 << 12,
            levelUpScreen = 1 << 14,
            bankScreen = 1 << 15,
            libraryScreen = 1 << 16,
            chestRewards = 1 << 17,
            statDetails = 1 << 18,
            leaderBoard = 1 << 19,
            socials = 1 << 20,
            dialog = 1 << 21,
            pvpLoader = 1 << 22,
            marathon = 1 << 23,
            marathonRewards = 1 << 24,
            pvpNewGroup = 1 << 25,
            pvpWeklyReward = 1 << 26,
            levelUpRewardsMainMenu = 1 << 27,
            privacyPolicy = 1 << 28,
            rateUs = 1 << 29,
            retentionScreen = 1 << 30,
        }

        #endregion

        #region Events

        /// <summary>
        /// Raised after each switch that actually changes screens, once the new screen has been
        /// activated and shown; UITopBar listens to it.
        /// </summary>
        [Header("Events:")] public UnityEvent OnSwitchScreen = new UnityEvent();

        #endregion

        #region Veriables

        //  #Screens
        [Header("Screens:")] [SerializeField] private UIScreen startingScreen;

        /// <summary>
        /// currentScreen is the one screen shown; previousScreen is the last screen closed, and it
        /// is set on back navigation too.
        /// </summary>
        [SerializeField] private UIScreen currentScreen;

        [SerializeField] private UIScreen previousScreen;
        /// <summary>
        /// Starts as an empty array, so lookups by type find nothing until GetReferences fills it.
        /// </summary>
        private UIScreen[] screens = new UIScreen[0];
        /// <summary>
        /// Back history of screens left through SwitchScreen; it stays null until GetReferences
        /// runs.
        /// </summary>
        private Stack<UIScreen> stackCallScreens;

        /// <summary>
        /// The queued screen type; none means nothing is queued.
        /// </summary>
        [SerializeField] private ScreenTypes nextScreen = ScreenTypes.none;

        //  #Fader
        [Header("Fader::")] [SerializeField] private Image fader;

        /// <summary>
        /// Both are passed where a float is expected, so FloatVariable converts to a float there.
        /// </summary>
        [SerializeField] private FloatVariable fadeInDuration;
        [SerializeField] private FloatVariable fadeOutDuration;
        [SerializeField] private GameObject UIHolderObject;

        [Header("NotEnoughCurrencyPanel:")] [SerializeField]
        private RALTEVIK.UI.NotEnoughCurrencyPanel notEnoughCurrencyPanel;


        [Header("Special Pack Panel:")] [SerializeField]
        private StarterPackLoad starterPackLoad;

        [Header("InApp Reward Panel:")] [SerializeField]
        private InAppsRewardPanel inAppsRewardPanel;

        #endregion

        #region Propertieres

        public UIScreen CurrentScreen
        {
            get { return currentScreen; }
        }

        public UIScreen PreviousScreen
        {
            get { return previousScreen; }
        }

        #endregion

        #region MonoBehaviours

        protected override void GetReferences()
        {
            // The true argument includes inactive children, so screens that start hidden can still
            // be switched to.
            screens = GetComponentsInChildren<UIScreen>(true);
            stackCallScreens = new Stack<UIScreen>();

            // Get fader
            if (!fader)
            {
                var faderObject = GameObject.Find("[Fader]");
                if (faderObject)
                {
                    fader = faderObject.GetComponent<Image>();
                }
            }

            if (fader)
            {
                // Turning off raycastTarget keeps the fader overlay from catching clicks, even
                // while it is opaque.
                fader.raycastTarget = false;
            }
        }

        protected override void SetupParams()
        {
            // DontDestroyOnLoad
            DontDestroyOnLoad(gameObject);

            InitializeScreens();

            // Registration has to come before the first SwitchScreen, because UIScreen.ShowScreen
            // calls FadeIn through GameManager.UIControl.
            SingletonBlueprint<Core.GameManager>.Instance.SetUIController(this);

            // Set up 1st screen
            if (startingScreen)
            {
                // On this first switch currentScreen is still empty, so nothing is pushed onto the
                // back stack.
                SwitchScreen(startingScreen);
            }

            if (fader)
            {
                fader.gameObject.SetActive(true);
            }

            FirstLoadingManager.UIRoot = gameObject;
            FirstLoadingManager.UIHolder = UIHolderObject;

            FirstLoadingManager.StageLoading = 2;

            // The holder is hidden and handed to FirstLoadingManager before the asynchronous scene
            // load begins.
            UIHolderObject.SetActive(false);

            Core.AsynchSceneLoader.StartLoadScene(2, 1.0f, true);

            if (startingScreen)
            {
                Debug.Log($"[{gameObject.name}] {startingScreen.gameObject.name} is shown");
            }
        }

        public void InitializeScreens()
        {
            foreach (var screen in screens)
            {
            }
        }

        #endregion

        #region Fader

        /// <summary>
        /// Each enable starts a fade back to transparent.
        /// </summary>
        private void OnEnable()
        {
            FadeIn();
        }

        public void FadeIn()
        {
            if (!fader)
            {
                return;
            }

            // FadeChange waits one real-time second and then fades. With fadeInDuration 0.5, the
            // fader is clear about 1.5 s after the call. FadeOut starts at once.
            StartCoroutine(FadeChange(0.0f, fadeInDuration));
        }

        public void FadeOut()
        {
            if (!fader)
            {
                return;
            }

            fader.CrossFadeAlpha(1.0f, fadeOutDuration, true);
        }

        /// <summary>
        /// Uses WaitForSecondsRealtime and passes ignoreTimeScale true, so the fade still runs when
        /// Time.timeScale is zero.
        /// </summary>
        private IEnumerator FadeChange(float alpha, float fadeDuration)
        {
            yield return new WaitForSecondsRealtime(1.0f);

            fader.CrossFadeAlpha(alpha, fadeDuration, true);
        }

        #endregion

        #region Actions

        /// <summary>
        /// Each call overwrites any type already queued.
        /// </summary>
        public void AddNextScreen(ScreenTypes screenType)
        {
            nextScreen = screenType;
        }

        public bool ShowNextScreen()
        {
            // Catches both the none marker and a zero value, since none is 1 and not 0.
            if (nextScreen == ScreenTypes.none || nextScreen == 0)
            {
                return false;
            }

            // Clears the queue after switching, so each queued type is shown only once.
            SwitchScreen(nextScreen);
            nextScreen = ScreenTypes.none;
            return true;
        }


        /// <summary>
        /// Uses the first screen whose type matches. If no screen has that type, the call does
        /// nothing.
        /// </summary>
        public void SwitchScreen(ScreenTypes screenType)
        {
            foreach (var screen in screens)
            {
                if (screen.ScreenType == screenType)
                {
                    SwitchScreen(screen);
                    return;
                }
            }
        }

        public void SwitchScreen(UIScreen screen)
        {
            SwitchScreen(screen, true);
        }

        /// <summary>
        /// isAddStack is false only when going back, so a popped screen is not pushed again.
        /// </summary>
        private void SwitchScreen(UIScreen screen, bool isAddStack)
        {
            // A null screen, or the screen already shown, is ignored and raises no event.
            if (!screen || currentScreen == screen)
            {
                return;
            }

            if (currentScreen)
            {
                if (isAddStack)
                {
                    stackCallScreens.Push(currentScreen);
                }

                // The old screen is closed before the new one is activated. SetScreenActive runs
                // before ShowScreen so the show trigger reaches an active animator.
                currentScreen.CloseScreen();
                previousScreen = currentScreen;
            }

            currentScreen = screen;
            currentScreen.SetScreenActive(true);
            currentScreen.ShowScreen();

            this.TriggerEvent(OnSwitchScreen);
        }

        /// <summary>
        /// Example: start on A, switch to B (A is pushed), then to C (B is pushed). This call pops
        /// B and shows it without pushing, leaving A on the stack and C as previousScreen.
        /// </summary>
        public void ToPreviousScreen()
        {
            if (stackCallScreens.Count == 0)
            {
                return;
            }

            SwitchScreen(stackCallScreens.Pop(), false);
        }

        public void LoadScene(int sceneIndex)
        {
            StartCoroutine(WaitForLoadScene(sceneIndex));
        }

        /// <summary>
        /// Waits one frame before loading the scene.
        /// </summary>
        private IEnumerator WaitForLoadScene(int sceneIndex)
        {
            yield return null;

            SceneManager.LoadScene(sceneIndex);
        }

        #endregion
        
        /// <summary>
        /// These static helpers work only after SetupParams has registered this instance with
        /// GameManager.
        /// </summary>
        public static void ShowNotEnoughCurrencyPanel(Currency currency, int amount)
        {
            SingletonBlueprint<Core.GameManager>.Instance.UIControl.ShowNotEnoughCurrencyPanelInternal(currency, amount);
        }
        
        private void ShowNotEnoughCurrencyPanelInternal(Currency currency,int amount)
        {
            notEnoughCurrencyPanel.ShowNotEnoughCurrencyPanel(currency,amount);
        }

        /// <summary>
        /// Check is new Screen opened, and active for interact.
        /// </summary>
        public static bool IsScreenAwalible(UIController.ScreenTypes sreenType)
        {
            // none counts as always available. Any other type must be the current screen's type,
            // and that screen's CanvasGroup must be interactable.
            if (sreenType == ScreenTypes.none)
            {
                return true;
            }

            if (SingletonBlueprint<Core.GameManager>.Instance.UIControl.CurrentScreen.ScreenType != sreenType)
            {
                return false;
            }

            if (!SingletonBlueprint<Core.GameManager>.Instance.UIControl.CurrentScreen.IsInteracteble())
            {
                return false;
            }

            return true;
        }
        /// <summary>
        /// Toggles the object's own active flag, using activeSelf rather than activeInHierarchy.
        /// </summary>
        public void OpenClose(GameObject go)
        {
            if (go.activeSelf)
                go.SetActive(false);
            else
                go.SetActive(true);
        }

        public static void ShowSpecialPackPanel(Action callBack, StarterPackTrigger trigger)
        {
            SingletonBlueprint<Core.GameManager>.Instance.UIControl.ShowSpecialPackPanelInternal(callBack, trigger);
        }

        private void ShowSpecialPackPanelInternal(Action callBack, StarterPackTrigger trigger)
        {
            starterPackLoad.ShowPanel(callBack, trigger);
        }

        public static void ShowRewardPanel(List<Reward> rewards)
        {
            SingletonBlueprint<Core.GameManager>.Instance.UIControl.ShowRewardPanelInternal(rewards);
        }

        private void ShowRewardPanelInternal(List<Reward> rewards)
        {
            inAppsRewardPanel.Load(rewards);
        }
    }
}
