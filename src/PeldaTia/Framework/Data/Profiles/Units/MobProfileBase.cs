/*
 * Profile for a mob unit. It is set up with a fresh MobModel, attaches a reward profile found by
 * name for its level, and sums its rewards for a player level.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PeldaTia.Framework.Data.Models.Units;
using PeldaTia.Framework.Data.Properties;
using PeldaTia.Project.Features.Rewards.Data;
using UnityEngine;


namespace PeldaTia.Framework.Data.Profiles.Units
{
    [Serializable]
    public class MobProfileBase : UnitProfileBase
    {
        [SerializeField]
        private MobModel mob = new MobModel();

        public MobModel Mob => mob;

        public AISettingsComponent AiSettings => mob.AiSettings;
        public override void InitProfile(int id)
        {
            base.InitProfile(id);
            mob = new MobModel();
            Unit.UnitCategory = UnitCategory.Mob;

            // If entityWithLevel.Levels.First is 3, the name searched for is "mobs@Lvl_3@Rewards".
            // Only an exact name match is attached, and with no match the mob gets no default
            // reward.
            var rewardName = $"mobs@Lvl_{this.entityWithLevel.Levels.First}@Rewards";

            var foundReward = EntityProfilesDb.GetProfiles<RewardProfileBase>().FirstOrDefault(x => x.Name.Equals(rewardName));
            if (foundReward != null)
                mob.Rewards.Add(foundReward.Id);
        }

        /// <summary>
        /// Ids that resolve to nothing or to a non-reward profile are skipped. The list is empty
        /// when no rewards are set.
        /// </summary>
        public List<Reward> GetRewards(int playerLevel, bool max = false)
        {
            var result = new List<Reward>();

            for (int i = 0; i < mob.Rewards.Count; i++)
            {
                
                var profile = EntityProfilesDb.GetProfile(mob.Rewards[i]); 
                if (profile!= null)
                {
                    if (profile is RewardProfileBase)
                    {
                        result.AddRange((profile as RewardProfileBase).GetReward(playerLevel, max));
                    }
                }
            }
                
            return result;
        }
    }
}
