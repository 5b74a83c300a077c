/*
 * Fills an image from empty to full on a fixed schedule, with no link to real loading work.
 * FindFiller locates the image, SetupParams empties it, and StartFakeLoading runs a coroutine that
 * steps the fill until it is full.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using PeldaTia.Framework.Data.Variables;

namespace PeldaTia.Features.UI.Utility
{
    [DisallowMultipleComponent]
    [RequireComponent(typeof(Image))]
    public class FakeProgressbar : MonoBlueprint
    {
		#region Private fields
		private Image progressbar;
		#endregion Private fields

		#region Serialize fields
		[SerializeField]
        private FloatReference duration;

        [SerializeField]
        private FloatReference increment;
		#endregion Serialize fields

        #region Protected functions
        protected override void GetReferences()
        {
            FindFiller();
        }

        protected override void SetupParams()
        {
            progressbar.fillAmount = 0f;
        }
        #endregion Protected functions

        #region Public functions
        [ContextMenu("Find filler image")]
        public void FindFiller()
        {
            // The image must sit at ContentHolder/LoadingBackground/Filler under this object; any
            // missing level makes Find return null and the chain throw.
            progressbar = transform.Find("ContentHolder").Find("LoadingBackground").Find("Filler").GetComponent<Image>();
        }

        public void StartFakeLoading()
        {
            StartCoroutine(Loading());
        }
        #endregion Public functions

        #region Private functions
        private IEnumerator Loading()
        {
            // Realtime waits ignore Time.timeScale, so the bar keeps moving while the game is
            // paused.
            yield return new WaitForSecondsRealtime(1f);

            // Increment must be positive for the loop to end. With increment 0.1 and duration
            // 0.05, ten steps fill the bar about half a second after the initial one-second delay.
            while (progressbar.fillAmount < 1f)
            {
                progressbar.fillAmount += increment.Value;
                yield return new WaitForSecondsRealtime(duration.Value);
            }
        }
        #endregion Private functions
	}
}
