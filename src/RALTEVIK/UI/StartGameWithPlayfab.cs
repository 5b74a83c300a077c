/*
 * Starts the first load. StartGame runs a coroutine that polls every 0.03 real-time seconds until
 * the PlayFab login finishes and the cloud version check reports Complete. It then sets the
 * loading stage to 1 and starts an asynchronous load of scene 2. Disabling or destroying the
 * component stops the coroutine.
 */
using PrilaVo.Framework.Data.Adapters;
using PrilaVo.Framework.Systems;
using PeldaTia;
using PeldaTia.Core;
using UnityEngine;
using UnityEngine.UI;

namespace RALTEVIK.UI
{
	[DisallowMultipleComponent, RequireComponent(typeof(Image))]
	public class StartGameWithPlayfab : MonoBlueprint
	{
		Image progressbar;
		Coroutine currentCoroutine;

		public void StartGame()
		{
			currentCoroutine = StartCoroutine(Loading());
		}

		System.Collections.IEnumerator Loading()
		{
			yield return new WaitForSecondsRealtime(0.03f);
			while (!PlayFabLogin.IsFinishedLoad)
			{
				yield return new WaitForSecondsRealtime(0.03f);
			}

			// The coroutine keeps waiting as long as the check stays in any state other than
			// Complete.
			while (PlayerDataCloudSaverAdapter.VersionCheckResult != VersionCheckResult.Complete)
			{
				yield return new WaitForSecondsRealtime(0.03f);
			}
			
			if (PlayFabLogin.Error)
			{
				yield return new WaitForSecondsRealtime(0.03f);
			}
			FirstLoadingManager.StageLoading = 1;
			LoadMainMenu();
		}

		void LoadMainMenu()
		{
			AsynchSceneLoader.StartLoadScene(2, 1, false);
		}

		protected override void OnDisable()
		{
			if (currentCoroutine != null)
			{
				StopCoroutine(currentCoroutine);
			}
		}

		protected override void OnDestroy()
		{
			if (currentCoroutine != null)
			{
				StopCoroutine(currentCoroutine);
			}
		}
	}
}
