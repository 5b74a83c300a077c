/*
 * Shows the last marathon rewards each time the panel is enabled and runs inventory merging when
 * it is disabled. Load rebuilds the list from PlayerDataManager, one RewardElement per reward, and
 * queues equipment rewards for a fusion animation. The queued animations then play one after
 * another in a single coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PeldaTia;
using PrilaVo.Framework.Systems;
using PeldaTia.Framework.Data.Profiles;
using PeldaTia.Framework.Data.Profiles.Items;
using PeldaTia.Framework.Data.Properties;

namespace RALTEVIK.UI
{
	public class LoadMarathonRewards : MonoBehaviour
	{
		[SerializeField]
		private RewardElement _prefubRewardElement;

		private void OnDisable()
		{
			MergeInventoryUtility.Merge();
		}

		private void OnEnable()
		{
			Load();
		}
        
		public void Load()
		{
			// Old elements are destroyed first so repeated enables don't stack rows.
			foreach(var item in GetComponentsInChildren<RewardElement>())
			{
				Destroy(item.gameObject);
			}

			var rewards = PlayerDataManager.GetLastMarathonRewards();

			var fusionAnim = new List<RewardElement>();

            if (rewards != null)
            {
                foreach (var reward in rewards)
                {
                    var element = Instantiate(_prefubRewardElement, transform).GetComponent<RewardElement>();
                    element.Init(reward, false);

                    var entity = EntityProfilesDb.GetProfile(reward.EntityId);
                    if (entity is EquipmentProfileBase)
                    {
                        var eq = entity as EquipmentProfileBase;
                        var invSlot = PlayerDataManager.GetPlayerAvatar(0).GetInventorySlot(eq);
                        // Only equipment whose inventory slot has a Second value above 1 animates;
                        // for example 2 qualifies, 1 does not.
                        if (invSlot.Second > 1)
                        {
                            fusionAnim.Add(element);
                        }
                    }
                }

                if (fusionAnim.Count > 0)
                    StartCoroutine(FusionAnimation(fusionAnim));
            }
        }

		IEnumerator FusionAnimation(List<RewardElement> elementsToAnimate)
		{
			foreach (var elementToAnimate in elementsToAnimate)
			{
				// Waiting on each nested coroutine makes the animations strictly sequential.
				yield return StartCoroutine(elementToAnimate.FusionAnimation());
			}
			yield return null;
		}
	}
}
