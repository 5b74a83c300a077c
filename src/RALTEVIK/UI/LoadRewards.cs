/*
 * Fills the rewards area with one RewardElement per last arena reward and may add one ad reward.
 * Load first destroys the existing RewardElement children and instantiates the new ones. It then
 * plays the fusion animation of the flagged equipment elements one after another in a coroutine.
 * Start caches the parent UIScreen, and OnDestroy detaches Load from its OnScreenStarts event.
 */
using System.Collections;
using System.Collections.Generic;
using BattleGenerator;
using PrilaVo;
using PrilaVo.Framework.Systems;
using PeldaTia;
using PeldaTia.Features.UI;
using PeldaTia.Framework.Data.Profiles;
using PeldaTia.Framework.Data.Profiles.Items;
using PeldaTia.Framework.Data.Properties;
using PeldaTia.Project.Features.Rewards.Data;
using UnityEngine;

namespace RALTEVIK.UI
{
    public class LoadRewards : MonoBehaviour
    {
        private UIScreen _screen;
        [SerializeField] private RewardElement _prefubRewardElement;

        [SerializeField] ChestWinRewardWidget chestWinRewardWidget;

        [SerializeField] private List<int> adsRewards = new List<int>();

        private void Start()
        {
            _screen = GetComponentInParent<UIScreen>();
        }

        private void OnDestroy()
        {
            // _screen stays null when there is no UIScreen parent or Start never ran, so the
            // listener removal is skipped.
            if (_screen != null)
            {
                _screen.OnScreenStarts.RemoveListener(Load);
            }
        }

        public void Load()
        {
            foreach (var rewardElement in GetComponentsInChildren<RewardElement>())
            {
                Destroy(rewardElement.gameObject);
            }

            var rewards = PlayerDataManager.GetLastArenaRewards();

            var fusionElements = new List<RewardElement>();
            if (rewards != null)
            {
                foreach (var reward in rewards)
                {
                    var reElement = Instantiate(_prefubRewardElement, transform).GetComponent<RewardElement>();
                    reElement.Init(reward);

                    var profile = EntityProfilesDb.GetProfile(reward.EntityId);
                    // Only equipment rewards whose inventory slot reports a Second value above 1
                    // are queued for the fusion animation.
                    if (profile is EquipmentProfileBase)
                    {
                        var eq = profile as EquipmentProfileBase;
                        var slot = PlayerDataManager.GetPlayerAvatar(0).GetInventorySlot(eq);
                        if (slot.Second > 1)
                            fusionElements.Add(reElement);
                    }
                }

                if (fusionElements.Count > 0)
                {
                    StartCoroutine(FusionAnimation(fusionElements));
                }
            }

            // The ad reward needs the ad reward flag, a PvE mode, a ready rewarded video, a
            // non-empty adsRewards list and a non-empty generated list. Any failing check ends
            // Load with no ad reward shown.
            if (PlayerDataManager.CanGetAdsReward)
            {
                if (ModeIsPve)
                {
                    if (AdvertisingManager.Instance.IsReadyRewardedVideo(PrilaVo.AdvertisingManager.UnityPlacementIDs
                        .rewardedVideo))
                    {
                        if (adsRewards.Count < 1)
                            return;

                        // Random.Range with ints excludes the upper bound, so index lies in
                        // 0..Count-1. The chosen profile generates rewards for the avatar's
                        // current level, and only the first of them is shown.
                        var index = Random.Range(0, adsRewards.Count);
                        var generatorProfile =
                            EntityProfilesDb.GetProfile(adsRewards[index]) as RewardProfileBase;

                        var adsRewardList = generatorProfile.GetReward(PlayerDataManager
                            .GetPlayerAvatar(0)
                            .GetCurrentLevel());

                        if (adsRewardList.Count < 1)
                            return;

                        var instance = Instantiate(_prefubRewardElement, transform).GetComponent<RewardElement>();
                        instance.InitAdsReward(adsRewardList[0]);
                    }
                }
            }
        }

        /// <summary>
        /// True for the Killer, Master, None, Resistance and Survivor arena modes; every other mode
        /// counts as not PvE.
        /// </summary>
        private bool ModeIsPve
        {
            get
            {
                return GG2WaveSpawner.ArenaMode == PeldaTia.ArenaMode.Killer ||
                       GG2WaveSpawner.ArenaMode == PeldaTia.ArenaMode.Master ||
                       GG2WaveSpawner.ArenaMode == PeldaTia.ArenaMode.None ||
                       GG2WaveSpawner.ArenaMode == PeldaTia.ArenaMode.Resistance ||
                       GG2WaveSpawner.ArenaMode == PeldaTia.ArenaMode.Survivor;
            }
        }

        private IEnumerator FusionAnimation(List<RewardElement> elementsToAnimate)
        {
            for (int i = 0; i < elementsToAnimate.Count; i++)
            {
                // Each element's animation coroutine is awaited before the next one starts, so
                // fusions play in list order.
                yield return StartCoroutine(elementsToAnimate[i].FusionAnimation());
            }

            yield return null;
        }
    }
}
