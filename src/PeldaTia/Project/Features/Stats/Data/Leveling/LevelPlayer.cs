/*
 * An editor context-menu command named "test" grants player avatar 0 the rewards of the first
 * RewardProfileBase at the avatar's current level. It then logs three Leveling fields of the
 * avatar's unit and saves player data.
 */
using PrilaVo.Framework.Systems;
using PeldaTia.Framework.Data.Profiles;
using PeldaTia.Project.Features.Rewards.Data;
using UnityEngine;

namespace PeldaTia.Project.Features.Stats.Data.Leveling
{
    public class LevelPlayer : MonoBehaviour
    {
        [ContextMenu("test")]
        public void Test()
        {
            var avatar = PlayerDataManager.GetPlayerAvatar(0);
            // Indexing [0] requires at least one reward profile in the database.
            var reward =EntityProfilesDb.GetProfiles<RewardProfileBase>()[0];
            var rewards = reward.GetReward(avatar.GetCurrentLevel(), false);
            
            avatar.AddRewards(rewards);

            UnityEngine.Debug.Log($"{avatar.Unit.Leveling.Index}/{avatar.Unit.Leveling.First}/{avatar.Unit.Leveling.Second}");

            PlayerDataManager.Save();
        }
    }
}
