/*
 * Rebuilds a list of reward elements under this object showing the rewards a quest can give.
 */
using System.Collections.Generic;
using PrilaVo.Framework.Systems;
using PeldaTia.Framework.Data.Profiles.Quests;
using UnityEngine;

namespace RALTEVIK.UI
{
    public class LoadPossibleQuestRewards : MonoBehaviour
    {
        [SerializeField]
        private RewardElement rewardElementPrefab;

        public void Load(QuestProfileBase profile)
        {
            // Without an argument, GetComponentsInChildren skips inactive objects, so only active
            // elements are destroyed.
            foreach (var slot in GetComponentsInChildren<RewardElement>())
                Destroy(slot.gameObject);

            List<Reward> rewards = PlayerDataManager.GetPossibleQuestRewards(profile);

            // A null list leaves the area empty.
            if (rewards != null)
                foreach (Reward reward in rewards)
                {
                    RewardElement rewardElement = Instantiate(rewardElementPrefab, transform).GetComponent<RewardElement>();
                    // Each instance is activated explicitly, so it shows even if the prefab is
                    // inactive.
                    rewardElement.gameObject.SetActive(true);
                    rewardElement.Init(reward);
                }
        }
    }
}
