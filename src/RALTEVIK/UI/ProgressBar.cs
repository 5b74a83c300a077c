/*
 * Drives a loading-screen bar from AsynchSceneLoader.CurrentProgress. Enabling resets the fill,
 * the hint text and the version label, then starts a coroutine that polls progress every 0.03
 * seconds. Disabling stops that coroutine and resets again. Realtime waits keep it updating while
 * Time.timeScale is zero.
 */
using System.Collections;
using System.Collections.Generic;
using RALTEVIK;
using I2.Loc;
using PeldaTia;
using PeldaTia.Core;
using UnityEngine;
using UnityEngine.UI;

namespace RALTEVIK.UI
{
    /// <summary>
    /// RequireComponent makes Unity add an Image when this component is added, and only one
    /// ProgressBar is allowed per object.
    /// </summary>
    [DisallowMultipleComponent]
    [RequireComponent(typeof(Image))]
    public class ProgressBar : MonoBlueprint
    {
        #region prop

        [SerializeField] private Image progressbar = null;

        [SerializeField] private Text loadingText = null;

        [SerializeField] private Text versionApplicationText = null;

        private const string KeyLoading = "Hint@TransitionScreen@UIText";

        private Coroutine currentCoroutine = null;

        #endregion

        #region setup

        protected override void GetReferences()
        {
            FindFiller();
        }

        [ContextMenu("Find filler image")]
        public void FindFiller()
        {
        }

        protected override void SetupParams()
        {
            progressbar.fillAmount = 0f;

            if (loadingText != null)
            {
                loadingText.text = string.Format("{0}", LocalizationUtility.GetText(KeyLoading));
            }

            if (versionApplicationText)
            {
                versionApplicationText.text = Application.version;
            }
        }

        #endregion

        #region event's cycle

        protected override void OnEnable()
        {
            SetupParams();
            currentCoroutine = StartCoroutine(Loading());
        }

        IEnumerator Loading()
        {
            yield return new WaitForSecondsRealtime(0.03f);
            // The loop runs while progress is at most 1, so it leaves only if progress goes above
            // 1; otherwise it runs until OnDisable stops it.
            while (AsynchSceneLoader.CurrentProgress <= 1f)
            {
                progressbar.fillAmount = AsynchSceneLoader.CurrentProgress;
                if (loadingText != null)
                {
                    // The percentage is rounded to a whole number, so 0.456 shows as 46%.
                    loadingText.text = string.Format("{0} ({1}%)", LocalizationUtility.GetText(KeyLoading), System.Math.Round(AsynchSceneLoader.CurrentProgress * 100));
                }
                yield return new WaitForSecondsRealtime(0.03f);
            }
        }

        protected override void OnDisable()
        {
            // The handle stored in OnEnable is used to stop this instance's coroutine.
            StopCoroutine(currentCoroutine);
            SetupParams();
        }

        #endregion
    }
}
