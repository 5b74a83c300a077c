/*
 * Base behaviour for one UI screen, driven by UIController through SetScreenActive, ShowScreen and
 * CloseScreen. Showing fires the start events and the show trigger, then asks the controller to
 * fade in. Closing fires the hide trigger and starts a coroutine that waits until the animator
 * reaches the idle state, then deactivates the object. inCloseTransition is shared by these paths:
 * it blocks a second close while one is pending, and any reactivation clears it and stops the
 * pending disable. Each enable resets the listed child elements to their default active states.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;

namespace PeldaTia.Features.UI 
{
	/// <summary>
	/// The required CanvasGroup and Animator are what the GetComponent fallbacks in GetReferences
	/// find.
	/// </summary>
	[DisallowMultipleComponent][RequireComponent(typeof(CanvasGroup))][RequireComponent(typeof(Animator))]
	public class UIScreen : MonoBlueprint {

        #region Veriables

        [Header("Components:")] [SerializeField]
        protected Animator animator;

        [SerializeField] protected CanvasGroup canvasGroup;

        //  #Button
        [Header("Elements:")] 
        [SerializeField] protected UnityEngine.UI.Selectable selectedOnStart;

		// BaseScreen animator info
		private bool inCloseTransition;

        //  #Prefab screnn
        [SerializeField] private List<GameObject> defaultEnabledElements;
        [SerializeField] private List<GameObject> defaultDisabledElements;

        //  #Events
        public UnityEvent OnScreenStarts = new UnityEvent();

        public UnityEvent OnScreenClose = new UnityEvent();

        public UnityEvent OnScreenStartComplete = new UnityEvent();

        /// <summary>
        /// The Animator state name that marks a screen as fully closed.
        /// </summary>
        private const string screenIdle = "BaseUIScreenIdle";

        #endregion
        
        #region Veriables

        // ScreenType
        [SerializeField] protected UIController.ScreenTypes screenType = UIController.ScreenTypes.none;

        #endregion

        #region Properties

        public UIController.ScreenTypes ScreenType
        {
            get { return screenType; }
        }

        public UnityEngine.UI.Selectable SelectedOnStart
        {
            get { return selectedOnStart; }
            set { selectedOnStart = value; }
        }
        #endregion

        #region MonoBehaviours

        /// <summary>
        /// Runs on every activation, so each show restores these defaults.
        /// </summary>
        private void OnEnable()
        {
            foreach (var t in defaultEnabledElements)
            {
                t.SetActive(true);
            }

            // The disabled list is applied second, so an object in both lists ends up inactive.
            foreach (var t in defaultDisabledElements)
            {
                t.SetActive(false);
            }
        }


        /// <summary>
        /// GetReferences sets interactable to false, so this returns false until something else
        /// turns it on.
        /// </summary>
        public bool IsInteracteble()
        {
            return canvasGroup.interactable;
        }

        protected override void GetReferences()
        {
            // Reference to Animator component
            if (!animator)
            {
                animator = GetComponent<Animator>();
            }

            if (!canvasGroup)
            {
                canvasGroup = GetComponent<CanvasGroup>();
            }

            canvasGroup.interactable = false;
        }

        /// <summary>
        /// Needs EventSystem.current to exist when selectedOnStart is set.
        /// </summary>
        protected override void SetupParams()
        {
            if (selectedOnStart)
            {
                EventSystem.current.SetSelectedGameObject(selectedOnStart.gameObject);
            }
        }

        #endregion

        #region IScreen type methods

        public virtual void ShowScreen()
        {
            this.TriggerEvent(OnScreenStarts);

            // If the screen is already active, for example while a close is still pending, this
            // clears the flag and stops the disable coroutine so the screen is not turned off
            // after being shown.
            if (gameObject.activeSelf)
            {
                inCloseTransition = false;
                StopAllCoroutines();
            }

            HandleAnimator("show");

            SingletonBlueprint<Core.GameManager>.Instance.UIControl.FadeIn();
            Debug.Log($"[{gameObject.name}] is shown");
            this.TriggerEvent(OnScreenStartComplete);
        }

        public virtual void CloseScreen()
        {
            // A close requested while a close transition is running is ignored.
            if (inCloseTransition)
            {
                return;
            }

            this.TriggerEvent(OnScreenClose);

            HandleAnimator("hide");

            // Coroutines cannot start on an inactive object, so an inactive screen only gets the
            // hide trigger.
            if (gameObject.activeSelf)
            {
                StartCoroutine(DisablePanelDeleyed());
            }

            Debug.Log($"[{gameObject.name}] is closed");
        }

        #endregion

        #region Methods

        public void SetScreenActive(bool state)
        {
            Debug.Log($"{screenType}  SetScreenActive  {state}");
            gameObject.SetActive(state);
            // After SetActive(true) this clears any pending close, in the same way ShowScreen
            // does.
            if (gameObject.activeSelf)
            {
                inCloseTransition = false;
                StopAllCoroutines();
            }
        }

        protected void HandleAnimator(string trigger)
        {
            // Without an animator, triggers are skipped.
            if (!animator)
            {
                return;
            }

            animator.SetTrigger(trigger);
        }

        // Called from CloseScreen()
        private IEnumerator DisablePanelDeleyed()
        {
            // Checks the base layer once at the end of each frame. During a transition the state
            // is not read, and the loop ends only when the current state is the idle state, which
            // can take as many frames as the animation needs.
            Debug.Log($"{screenType}  StartDisablePanelDeleyed  ");
            // Avoid double calls of coroutine
            if (inCloseTransition)
            {
                yield break;
            }

            // If screen is hided,so prevent his calls
            inCloseTransition = true;

            var closedStateReached = false;
            while (!closedStateReached)
            {
                if (!animator.IsInTransition(0))
                {
                    closedStateReached = animator.GetCurrentAnimatorStateInfo(0)
                        .IsName(screenIdle);
                }

                yield return new WaitForEndOfFrame();
            }

            Debug.Log($"{screenType}  DisablePanelDeleyed  ");
            // Deactivates the object that holds the animator, which is this screen when
            // GetReferences found the animator.
            animator.gameObject.SetActive(false);

            inCloseTransition = false;
        }

        #endregion
    }
}
