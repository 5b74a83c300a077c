/*
 * Editor check whose context menu entry rolls the first reward profile at level 1 and logs each
 * reward.
 */
using PeldaTia;
using PeldaTia.Framework.Data.Common;
using PeldaTia.Framework.Data.Profiles;
using PeldaTia.Project.Features.Rewards.Data;
using UnityEngine;

public class RewardsTest : MonoBehaviour
{
    [ContextMenu("test")]
    public void Test()
    {
       // Indexes the first RewardProfileBase, so at least one must exist.
       var rewardProfile = EntityProfilesDb.GetProfiles<RewardProfileBase>()[0];
       var rewards = rewardProfile.GetReward(1);
       foreach (var reward in rewards)
       {
           Debug.Log($"RewardType: {reward.Category}  Amount: {reward.Amount}");
       }
   }
}
