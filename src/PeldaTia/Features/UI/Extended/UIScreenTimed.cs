/*
 * A UIScreen that, once shown, raises OnTimeElapsed after screenTime seconds of real time.
 */
using PeldaTia.Framework.Data.Variables;
using System.Collections;
using UnityEngine;
using UnityEngine.Events;

namespace PeldaTia.Features.UI.Extended
{
    public class UIScreenTimed : UIScreen
    {
        [Header("Timed settings:")]
        [SerializeField] 
        private FloatReference screenTime;

        private float startTime;

        public UnityEvent OnTimeElapsed = new UnityEvent();

        public override void ShowScreen()
        {
            base.ShowScreen();
            startTime = Time.time;
            StartCoroutine(WaitForTime());
        }

        private IEnumerator WaitForTime()
        {
            // Realtime waiting ignores Time.timeScale, so the timer still runs out while the game
            // is paused. Each ShowScreen starts its own wait.
            yield return new WaitForSecondsRealtime(screenTime);

            this.TriggerEvent(OnTimeElapsed);
        }
    }
}
