/*
 * Top bar that fades in on chosen screen types and out on all others, driven by a per-frame
 * delegate run from Update. Start sets InitHandler, which retries each frame until GameManager's
 * UIControl exists, then subscribes to OnSwitchScreen and handles the current screen once. Each
 * switch picks the showing or hiding handler, and those also swap the back button and main menu
 * button based on the current screen type. OnDestroy removes the subscription.
 */
using PeldaTia.Core;
using UnityEngine;

namespace PeldaTia.Features.UI
{
    public class UITopBar : MonoBehaviour
    {
        #region Veriables
        /// <summary>
        /// Set in Start; ForceSetInteracteble reaches the bar through it.
        /// </summary>
        private static UITopBar inst = null;
        [SerializeField] private GameObject _mainBar;
        [SerializeField] private GameObject _backButton;
        [SerializeField] private GameObject _mainMenuButton;
        [SerializeField] private GameObject _mainMenuPanel;
        
        private CanvasGroup _canvasGroup;
        /// <summary>
        /// Fade progress that the handlers advance by deltaTime times _handlersSpeed.
        /// </summary>
        private float _normalizeHandlerTime = 0.0f;
        
        /// <summary>
        /// At speed 2, a fade from 0 to 1 takes 0.5 s of unscaled time.
        /// </summary>
        private const float _handlersSpeed = 2.0f;
        /// <summary>
        /// The step run each frame; null means the bar is idle.
        /// </summary>
        private System.Action<float> _updateHandler;
        
        
        /// <summary>
        /// Screen types that show the bar; _backButtonScreenTypes below lists those that show the
        /// back button.
        /// </summary>
        [SerializeField] private UIController.ScreenTypes[] _targeScreenTypeses = new UIController.ScreenTypes[0];
        [SerializeField] private UIController.ScreenTypes[] _backButtonScreenTypes = new UIController.ScreenTypes[0];
        #endregion

        #region MonoBehaviours
        private void Start()
        {
            inst = this;
            // Needs a CanvasGroup on this object. The bar starts hidden and not interactable.
            _canvasGroup = GetComponent<CanvasGroup>();
            _canvasGroup.interactable = false;
            _canvasGroup.alpha = 0.0f;
            _updateHandler = InitHandler;
            SetActiveBackButton(false);
        }

        private void OnDestroy()
        {
            // Skips removing the listener when GameManager or its UIControl no longer exists.
            if (SingletonBlueprint<GameManager>.Instance == null ||
                SingletonBlueprint<GameManager>.Instance.UIControl == null)
            {
                return;
            }

            SingletonBlueprint<GameManager>.Instance.UIControl.OnSwitchScreen
                .RemoveListener(OnSwitchScreen);
        }

        private void OnSwitchScreen()
        {
           // Any screen switch closes the main menu panel.
           _mainMenuPanel.SetActive(false);
            
            UIController.ScreenTypes currentScreenType = SingletonBlueprint<GameManager>.Instance.UIControl.CurrentScreen
                .ScreenType;
            foreach (UIController.ScreenTypes t in _targeScreenTypeses)
            {
                if (t != currentScreenType)
                {
                    continue;
                }

                _canvasGroup.blocksRaycasts = false;
                // A fully shown bar restarts from 0, so it fades in again from transparent.
                // Otherwise it starts at 0.5 and passes 1 after 0.25 s.
                if (_canvasGroup.interactable)
                {
                    _normalizeHandlerTime = 0.0f;
                }
                else
                {
                    _normalizeHandlerTime = 0.5f;
                }

                _canvasGroup.interactable = false;
                _updateHandler = ShowingHandler;
                return;
            }

            // Hiding sets alpha to 1 minus progress, so it jumps near 1 and reaches 0 in about 0.5
            // s.
            _normalizeHandlerTime = 0.0f;
            _updateHandler = HidingHandler;
        }

        private void Update()
        {
            // Unscaled time keeps the fades running while the game is paused.
            _updateHandler?.Invoke(Time.unscaledDeltaTime);
        }

        private void InitHandler(float deltaTime)
        {
            if (SingletonBlueprint<GameManager>.Instance == null ||
                SingletonBlueprint<GameManager>.Instance.UIControl == null)
            {
                return;
            }
            // Cleared before subscribing so this runs once; the OnSwitchScreen call then chooses
            // the next handler.
            _updateHandler = null;

            SingletonBlueprint<GameManager>.Instance.UIControl.OnSwitchScreen
                .AddListener(OnSwitchScreen);

            OnSwitchScreen();
        }

        private void ShowingHandler(float deltaTime)
        {
            if (_mainBar != null)
            {
                _mainBar.SetActive(true);
            }
            _normalizeHandlerTime += deltaTime * _handlersSpeed;
            _canvasGroup.alpha = Mathf.Abs(_normalizeHandlerTime);
            // Once progress passes 1, the bar accepts input and the handler stops.
            if (_normalizeHandlerTime > 1.0f)
            {
                _canvasGroup.blocksRaycasts = true;
                _canvasGroup.interactable = true;
                _updateHandler = null;
            }

            CheckActiveBackButton(SingletonBlueprint<GameManager>.Instance.UIControl.CurrentScreen.ScreenType);
        }

        private void HidingHandler(float deltaTime)
        {
            // The check comes before the update, so the last step may leave alpha at or below
            // zero, and the next frame ends hiding.
            if (_canvasGroup.alpha <= 0.0f)
            {
                _canvasGroup.blocksRaycasts = false;
                _updateHandler = null;
                return;
            }

            _normalizeHandlerTime += deltaTime * _handlersSpeed;
            _canvasGroup.alpha = 1.0f - _normalizeHandlerTime;
            _canvasGroup.blocksRaycasts = false;
            _canvasGroup.interactable = false;

            CheckActiveBackButton(SingletonBlueprint<GameManager>.Instance.UIControl.CurrentScreen.ScreenType);
        }
        #endregion

        /// <summary>
        /// Any matching type shows the back button and hides the main menu button; with no match it
        /// does the reverse.
        /// </summary>
        private void CheckActiveBackButton(UIController.ScreenTypes currentScreenTypes)
        {
            foreach (UIController.ScreenTypes curScreenType in _backButtonScreenTypes)
            {
                if (curScreenType == currentScreenTypes)
                {
                    SetActiveBackButton(true);
                    return;
                }
            }
            SetActiveBackButton(false);
        }

        /// <summary>
        /// Either button may be unassigned, in which case it is skipped.
        /// </summary>
        private void SetActiveBackButton(bool isActive)
        {
            if (_backButton)
            {
                _backButton.SetActive(isActive);
            }

            if (_mainMenuButton)
            {
                _mainMenuButton.SetActive(!isActive);
            }
        }

        public void MainMenuTrigger()
        {
            _mainMenuPanel.SetActive(!_mainMenuPanel.activeSelf);
        }

        /// <summary>
        /// Changes only interactable, not alpha. The next completed fade-in sets it back to true.
        /// </summary>
        public static void ForceSetInteracteble(bool interacteble)
        {
            inst._canvasGroup.interactable = interacteble;
        }
    }
}
