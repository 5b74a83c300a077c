/*
 * Runs the tutorial overlay. It is a persistent object whose CanvasGroup fades in while any target
 * is highlighted; it shows a hint beside each target and cuts the target rects out of the
 * HighLightController fade texture. Highlight state is static, so the Start, Stop and StopAll
 * methods can be called from anywhere. The fade, the hints and the delayed redraw need an instance
 * whose Start has run. Pointer events on the overlay arrive through HighLightController's static
 * actions and go to the targets whose screen rects contain the pointer. A preblock timer keeps the
 * overlay blocking input for a while even with nothing highlighted.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace PrilaVo.Framework.Systems.Tutorial
{
    public class TutorialUIController : MonoBehaviour
    {
        /// <summary>
        /// Hint prefabs for each side of a target; each hint is created under its prefab's own
        /// parent.
        /// </summary>
        [SerializeField]
        HintController _hintLeftPrefub;
        [SerializeField]
        HintController _hintRightPrefub;
        [SerializeField]
        HintController _hintUpPrefub;
        [SerializeField]
        HintController _hintDownPrefub;

        /// <summary>
        /// Targets currently highlighted, in the order they were started.
        /// </summary>
        private static List<TargetObjectData> _highlightedObjects = new List<TargetObjectData>();
        /// <summary>
        /// Targets pressed inside their rect; they receive drag and up events until the pointer is
        /// released.
        /// </summary>
        private static List<TargetObjectData> _dragebleObjects = new List<TargetObjectData>();
        /// <summary>
        /// The hint shown for each target, kept so it can be destroyed when that target stops.
        /// </summary>
        private static Dictionary<TargetObjectData, HintController> _showedHints = new Dictionary<TargetObjectData, HintController>();
        private static CanvasGroup _canvasGroup;
        /// <summary>
        /// Seconds during which the overlay still blocks input with no target; it keeps counting
        /// down below zero every frame.
        /// </summary>
        private static float preblockDuration = 0;
        /// <summary>
        /// Seconds until the first cut-out redraw after a target is started; once it drops below
        /// zero, ApplyHighLight stops redrawing until the value is reset.
        /// </summary>
        private static float delayBeforeFade=3;

        private void Awake()
        {
            // Survives scene loads, so this overlay lives as long as the static highlight state.
            DontDestroyOnLoad(gameObject);
        }

        void Start()
        {
            _canvasGroup = GetComponentInChildren<CanvasGroup>();
            // Subscribes in Start and unsubscribes in OnDestroy, so the static actions hold no
            // reference to a destroyed instance.
            HighLightController.OnClick += OnFadeClick;
            HighLightController.OnPDown += OnFadeDown;
            HighLightController.OnPDrag += OnFadeDrag;
            HighLightController.OnPUp += OnFadeUp;
        }

        void OnDestroy()
        {
            HighLightController.OnClick -= OnFadeClick;
            HighLightController.OnPDown -= OnFadeDown;
            HighLightController.OnPDrag -= OnFadeDrag;
            HighLightController.OnPUp -= OnFadeUp;
        }

        void Update()
        {
            var isActive = _highlightedObjects.Count > 0;

            var alpha = isActive ? 1 : 0;

            // Moves the alpha toward 1 or 0 by two units per second of unscaled time, so a full
            // fade takes half a second even when the game is paused.
            _canvasGroup.alpha = Mathf.MoveTowards(_canvasGroup.alpha, alpha, Time.unscaledDeltaTime / 0.5f);
            // Input blocking changes only once the fade has finished, so the previous blocking
            // state holds while fading.
            if (_canvasGroup.alpha == alpha)
            {
                // With no targets, a positive preblock timer still keeps the overlay catching
                // clicks.
                _canvasGroup.interactable = isActive || preblockDuration > 0 ;
                _canvasGroup.blocksRaycasts = isActive || preblockDuration > 0; 
            }

            preblockDuration -= Time.unscaledDeltaTime;

            ShowHints(Time.unscaledDeltaTime);
            

            ApplyHighLight(Time.unscaledDeltaTime);
        }

        private void ShowHints(float deltaTime)
        {
            
            // A target gets a hint on the first frame its lifetime is above zero, and the
            // dictionary keeps it from getting a second one.
            foreach(var objectData in _highlightedObjects)
            {
                objectData.lifeTime += deltaTime;
                if(objectData.lifeTime >0 && !_showedHints.ContainsKey(objectData))
                {
                    var rect = objectData.GetScreenRect();
                    var position = rect.position+new Vector2(0, rect.height/2);
                    HintController selectedPrefab=null;
                    // Picks the side with the most free screen space, starting from zero. A later
                    // check wins only if strictly larger, so ties go to the side checked first:
                    // right, then left, down and up. For example, a 200x100 rect at (100, 50) on a
                    // 1920x1080 screen has 1620 free on the right, 100 on the left, 50 below and
                    // 930 above, so the right hint is chosen.
                    float dist=0;

                    if (Screen.width - (rect.position.x+rect.width) > dist)
                    {
                        selectedPrefab = _hintRightPrefub;
                        dist = Screen.width - (rect.position.x + rect.width);
                    }

                    if (rect.position.x  > dist)
                    {
                        selectedPrefab = _hintLeftPrefub;
                        dist = rect.position.x ;
                    }

                    if (rect.position.y  > dist)
                    {
                        selectedPrefab = _hintDownPrefub;
                        dist = rect.position.y ;
                    }

                    if (Screen.height- (rect.position.y + rect.height) > dist)
                    {
                        selectedPrefab = _hintUpPrefub;
                        dist = Screen.height - (rect.position.y + rect.height);
                    }

                    // A rect touching all four screen edges leaves no side with positive space, so
                    // the left hint is used.
                    if (selectedPrefab == null)
                    {
                        selectedPrefab = _hintLeftPrefub;
                    }

                    // Anchors the hint at the middle of the chosen side: the left edge, right
                    // edge, top edge or bottom edge of the rect.
                    if (selectedPrefab == _hintLeftPrefub)
                    {
                        position = rect.position + new Vector2(0, rect.height / 2);
                    }

                    if (selectedPrefab == _hintRightPrefub)
                    {
                        position = rect.position + new Vector2(rect.width, rect.height / 2);
                    }

                    if (selectedPrefab == _hintUpPrefub)
                    {
                        position = rect.position + new Vector2(rect.width / 2, rect.height );
                    }

                    if (selectedPrefab == _hintDownPrefub)
                    {
                        position = rect.position + new Vector2(rect.width / 2, 0);
                    }

                    // Created under the prefab's parent at the anchor point with z zero, then
                    // filled with the target's text.
                    var hintController =  UnityEngine.Object.Instantiate(selectedPrefab,new Vector3(position.x,position.y,0),new Quaternion(),selectedPrefab.transform.parent);
                    hintController.Init(objectData);
                    _showedHints.Add(objectData, hintController);
                }

            }

        }

        private void ApplyHighLight(float deltaTime)
        {
            if (delayBeforeFade < 0)
            {
                return;
            }
            delayBeforeFade -= deltaTime;
            if (delayBeforeFade >= 0)
            {
                return;
            }
            // Runs once the delay crosses below zero. The cut-outs then use the target rects as
            // they are three seconds after the last start, or one frame after a click that missed
            // every target.
            Redraw();
        }

        private void OnFadeClick(PointerEventData eventData)
        {
            // Clicks are ignored while preblocked, so they neither reach targets nor trigger a
            // redraw.
            if (preblockDuration > 0)
            {
                return;
            }

            bool atLeastOneObjectWasntClicked = true;
            // Iterates a copy because a target's OnClick can remove it from the list through
            // StopHighLightTargetObject.
            foreach (var objectData in _highlightedObjects.ToArray())
            {
                if (objectData.GetScreenRect().Contains(eventData.position))
                {
                    atLeastOneObjectWasntClicked = false;
                    objectData.OnClick(eventData);
                }
            }

            // A click outside every target resets the delay to zero, so the cut-outs are redrawn
            // on the next frame.
            if (atLeastOneObjectWasntClicked)
            {
                delayBeforeFade = 0;
            }
        }

        private void OnFadeDown(PointerEventData eventData)
        {
            foreach (var objectData in _highlightedObjects.ToArray())
            {
                if (objectData.GetScreenRect().Contains(eventData.position))
                {
                    if (objectData.onDown != null)
                    {
                        objectData.onDown(eventData);
                    }
                    // Only targets pressed inside their rect receive the later drag and up events.
                    _dragebleObjects.Add(objectData);
                }
            }
        }

        private void OnFadeDrag(PointerEventData eventData)
        {
            foreach (var objectData in _dragebleObjects.ToArray())
            {
                if (objectData.onDrag == null)
                {
                    continue;
                }
                objectData.onDrag(eventData);
            }
        }

        private void OnFadeUp(PointerEventData eventData)
        {
            foreach (var objectData in _dragebleObjects.ToArray())
            {
                if (objectData.onUp == null)
                {
                    continue;
                }

                objectData.onUp(eventData);
            }
            // Cleared after every release, so a drag never carries over to the next press.
            _dragebleObjects.Clear();
        }

        /// <summary>
        /// Clears any preblock and restarts the three-second delay, so the new cut-out appears only
        /// after that delay; the hint can appear on the next frame.
        /// </summary>
        public static void StartHighLightTargetObject(TargetObjectData target)
        {
            _highlightedObjects.Add(target);
            preblockDuration = 0;
            delayBeforeFade = 3;
            
        }

        public static void StopHighLightTargetObject(TargetObjectData target)
        {
            // Unknown targets are ignored by both Remove calls, and the redraw uses the remaining
            // rects at once.
            _highlightedObjects.Remove(target);
            _dragebleObjects.Remove(target);
            if (_showedHints.ContainsKey(target))
            {
                _showedHints[target].Remove();
                _showedHints.Remove(target);
            }
            
            Redraw();
        }

        public static void StopAllHighLight()
        {
            // Destroys hints before clearing the list; unlike StopHighLightTargetObject, it leaves
            // pressed targets in the drag list until the next release.
            foreach (var objectData in _highlightedObjects)
            {
                if (_showedHints.ContainsKey(objectData))
                {
                    _showedHints[objectData].Remove();
                    _showedHints.Remove(objectData);
                }
            }
            _highlightedObjects.Clear();

            Redraw();
        }

        private static void Redraw()
        {
            var areas = new List<HighLightArea>();
            foreach (var objectData in _highlightedObjects)
            {
                // Rects are recomputed from each target now, and HighLight then pads each one by
                // its pixel multiplier.
                areas.Add(new HighLightArea() { rect = objectData.GetScreenRect() });
            }

            HighLightController.HighLight(areas.ToArray());
        }

        public static void AddPreblockerUI(float duration)
        {
            // Extends but never shortens the current preblock. Blocking is switched on at once if
            // the canvas group exists, and Update switches it off once the timer runs out with no
            // target and the fade is done.
            preblockDuration = Mathf.Max(duration,preblockDuration);
            if (_canvasGroup == null)
            {
                return;
            }
            _canvasGroup.interactable = true;
            _canvasGroup.blocksRaycasts = true;
        }

        public static bool IsUIBlocked()
        {
            // Until Start has found the canvas group, the UI counts as unblocked.
            if (_canvasGroup == null)
            {
                return false;
            }

            // Reports interactable, which matches blocksRaycasts because this class always sets
            // the two together.
            return _canvasGroup.interactable;
        }
    }
}
