// Stand-in for UnityEngine.Advertisements: never has a video ready; Show answers Failed.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback { get; set; }
	}

	public static class Advertisement
	{
		/// <summary>
		/// Unity Ads answers true here once the placement's ad has loaded.
		/// </summary>
		public static bool IsReady(string placementId) { return false; }

		public static void Show(string placementId, ShowOptions showOptions)
		{
			Debug.LogWarning("[Advertisement] No video ready for placement " + placementId);
			showOptions?.resultCallback?.Invoke(ShowResult.Failed);
		}
	}
}
