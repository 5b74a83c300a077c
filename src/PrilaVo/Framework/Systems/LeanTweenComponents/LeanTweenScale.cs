/*
 * Tweens this object's local scale from startScale to endScale with LeanTween whenever the
 * component is enabled, optionally ping-ponging. OnComplete fires when the tween completes.
 * Disabling cancels the tween, so each enable restarts from startScale.
 */
using UnityEngine;
using UnityEngine.Events;

namespace PrilaVo.Framework.Systems.LeanTweenComponents
{
    public class LeanTweenScale : MonoBehaviour
    {
        [SerializeField]
        private Vector3 startScale = Vector3.one;
        [SerializeField]
        private Vector3 endScale = Vector3.one * 1.2f;
        /// <summary>
        /// Duration in seconds passed to LeanTween.scale; the default of 0 completes immediately.
        /// </summary>
        [SerializeField]
        private float time;
        [SerializeField]
        private bool loopPingPong;
        [SerializeField]
        private UnityEvent OnComplete = new UnityEvent();
        
        [SerializeField]
        private LeanTweenType type;

        private LTDescr tween;
        
        private void OnEnable()
        {
            // Snaps to the start value first, so the tween always begins from startScale rather
            // than from wherever a previous run stopped.
            transform.localScale = startScale;
            // Binds the UnityEvent's Invoke, so listeners added later through SetOnComplete also
            // fire.
            tween = LeanTween.scale(gameObject, endScale, time).setEase(type).setOnComplete(OnComplete.Invoke);
            
            if (loopPingPong)
            {
                tween.setLoopPingPong();
            }
        }

        private void OnDisable()
        {
            // Cancels by uniqueId, so only this component's tween stops and other tweens on the
            // same object keep running.
            LeanTween.cancel(tween.uniqueId);
        }

        public void SetOnComplete(UnityAction onComplete)
        {
            OnComplete.AddListener(onComplete);
        }
        
        public void UnsetOnComplete(UnityAction onComplete)
        {
            OnComplete.RemoveListener(onComplete);
        }
    }
}
