/*
 * Shows the rewards from the latest chest opening whenever this panel becomes active, and merges
 * the inventory when it is disabled. Load replaces previous RewardElement children with one per
 * reward from PlayerDataManager.GetLastChestRewards. It also queues equipment rewards whose
 * inventory slot reports a Second value above 1. FusionAnimation then plays the queued animations
 * in order, each one waiting for the one before.
 */
using System.Collections;
using System.Collections.Generic;
using PrilaVo.Framework.Systems;
using PeldaTia.Framework.Data.Profiles;
using PeldaTia.Framework.Data.Profiles.Items;
using PeldaTia.Framework.Data.Properties;
using PeldaTia.Project.Features.Rewards.Data;
using UnityEngine;

namespace RALTEVIK.UI.Bank
{
    public class LoadChestRewards : MonoBehaviour
    {
        [SerializeField] private RewardElement _prefubRewardElement;

        private void OnDisable()
        {
            // Runs every time the panel is disabled, whether or not Load found any rewards.
            MergeInventoryUtility.Merge();
        }

        private void OnEnable()
        {
            Load();
        }

        public void Load()
        {
            foreach (var i in GetComponentsInChildren<RewardElement>())
            {
                Destroy(i.gameObject);
            }

            var listReceivedRewards = PlayerDataManager.GetLastChestRewards();

            // With no last rewards, the panel is left empty and nothing animates.
            if (listReceivedRewards != null)
            {
                var elementsToAnimate = new List<RewardElement>();
                
                foreach (var twtBonus in listReceivedRewards)
                {
                    // Elements go directly under this object, which is where the clearing loop
                    // looks for them on the next Load.
                    var element = Instantiate(_prefubRewardElement, transform)
                        .GetComponent<RewardElement>();
                    element.Init(twtBonus);
                    
                    var profile = EntityProfilesDb.GetProfile(twtBonus.EntityId);
                    if (profile is EquipmentProfileBase)
                    {
                        var p = profile as EquipmentProfileBase;
                        var itemSlot = PlayerDataManager.GetPlayerAvatar().GetInventorySlot(p);
                        
                        // For example, a Second of 2 queues the element and 1 does not;
                        // non-equipment rewards are never queued.
                        if (itemSlot.Second > 1)
                        {
                            elementsToAnimate.Add(element);
                        }
                    }
                }

                if (elementsToAnimate.Count > 0)
                    StartCoroutine(FusionAnimation(elementsToAnimate));
            }
        }

        private IEnumerator FusionAnimation(List<RewardElement> elementsToAnimate)
        {
            for (int i = 0; i < elementsToAnimate.Count; i++)
            {
                // Yielding the nested coroutine runs the animations one at a time, in list order.
                yield return StartCoroutine(elementsToAnimate[i].FusionAnimation());
            }

            yield return null;
        }

    }
}
