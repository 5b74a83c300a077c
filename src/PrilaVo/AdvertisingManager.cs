using System;
using UnityEngine.Advertisements;

namespace PrilaVo
{
    /// <summary>
    /// The game's wrapper over Unity Ads: rewarded videos by placement, the reward callback only
    /// on a finished view.
    /// </summary>
    public class AdvertisingManager
    {
        public enum UnityPlacementIDs
        {
            rewardedVideo,
            pvpOpponentChange,
            recoveryAfterDeath,
            extraWinReward
        }

        public static readonly AdvertisingManager Instance = new AdvertisingManager();

        public bool IsReadyRewardedVideo(UnityPlacementIDs placementId)
        {
            return Advertisement.IsReady(placementId.ToString());
        }

        public void ShowRewardedVideo(Action onFinished, UnityPlacementIDs placementId)
        {
            Advertisement.Show(placementId.ToString(), new ShowOptions
            {
                resultCallback = result =>
                {
                    if (result == ShowResult.Finished)
                        onFinished?.Invoke();
                }
            });
        }
    }
}
