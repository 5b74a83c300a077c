/*
 * A context-menu check that grants a chosen reward profile to player avatar 0 a set number of
 * times. It logs each reward's name and, for item rewards, the inventory slot's amount, level and
 * experience, and merges the inventory after each batch.
 */
using PrilaVo;
using PrilaVo.Framework.Systems;
using PeldaTia.Framework.Data;
using PeldaTia.Framework.Data.Profiles;
using PeldaTia.Framework.Data.Profiles.Items;
using PeldaTia.Project.Features.Rewards.Data;
using UnityEngine;

public class RewardItemCapTest : MonoBehaviour
{
    [SerializeField] private int testRewardId;
    [SerializeField] private int iterations = 10;
    
    
    [ContextMenu("Test")]
    public void Test()
    {
        // An id whose profile is not a RewardProfileBase gives null here, and then
        // profile.GetReward throws on the first iteration.
        var profile = EntityProfilesDb.GetProfile(testRewardId) as RewardProfileBase;

        for (int i = 0; i < iterations; i++)
        {
            // The level is read again on each iteration, so rewards granted earlier in the loop
            // can change the level used for later ones.
            var rewards = profile.GetReward(PlayerDataManager.GetPlayerAvatar(0).GetCurrentLevel(), false);
            PlayerDataManager.GetPlayerAvatar(0).AddRewards(rewards);
            if (rewards != null)
            {
                foreach (var reward in rewards)
                {
                    Debug.Log(reward.GetName());

                    var itemProfile = EntityProfilesDb.GetProfile(reward.EntityId) as ItemProfileBase;
                    // Only item rewards have an inventory slot to log.
                    if (itemProfile == null)
                        continue;
                    var itemSlot = PlayerDataManager.GetPlayerAvatar(0).GetInventorySlot(itemProfile);
                    // Per the labels, Second is the amount, First.Second.Index is the level, and
                    // First.Second.First and First.Second.Second are the current and next
                    // experience.
                    Debug.Log($"Amount:{itemSlot.Second} Level:{itemSlot.First.Second.Index} Exp:{itemSlot.First.Second.First} NExt exp: {itemSlot.First.Second.Second}");
                }
                
                // The merge runs once per iteration that produced a non-null reward list.
                MergeInventoryUtility.Merge();
            }
        }
    }
}
