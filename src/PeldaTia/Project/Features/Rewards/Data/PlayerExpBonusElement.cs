/*
 * Player experience entry of a reward table: it grants a fixed Amount, always passes its chance
 * and level checks, and takes its profile from the first ExperienceProfile rather than from
 * EntityId. PlayerExpReward, declared below, is the reward it produces.
 */
using System.Linq;
using PrilaVo.Framework.Data.Profiles;
using PeldaTia.Framework.Data.Profiles;
using PeldaTia.Framework.Data.Properties;
using UnityEngine;
using Random = UnityEngine.Random;

namespace PeldaTia.Project.Features.Rewards.Data
{
    [System.Serializable]
    public class PlayerExpBonusElement : BonusElement
    {
        [SerializeField] private int amount;

        public int Amount
        {
            get => amount;
            set => amount = value;
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            Category = BonusCategories.PlayerExp;
        }

        public override int GetCount()
        {
            return Amount;
        }

        public override double GetChance()
        {
            return 1; 
        }

        public override bool CheckLevel(int level)
        {
            return true;
        }

        /// <summary>
        /// FirstOrDefault gives null when no ExperienceProfile exists, and GetSprite, GetName and
        /// GetDescription then throw.
        /// </summary>
        public override EntityProfileBase GetRewardProfile()
        {
            return EntityProfilesDb.GetProfiles<ExperienceProfile>().FirstOrDefault();
        }
    }

    [System.Serializable]
    public class PlayerExpReward : Reward
    {
        public PlayerExpReward(int entityId, int amount) : base(entityId, amount)
        {
            Category = BonusCategories.PlayerExp;
        }
    }
}
