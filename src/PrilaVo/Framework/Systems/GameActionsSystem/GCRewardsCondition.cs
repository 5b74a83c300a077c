/*
 * Condition that passes when PlayerDataManager holds at least one pending reward of the serialized
 * type. A null collection or an empty one both count as none.
 */
using PeldaTia;

namespace PrilaVo.Framework.Systems.GameActionsSystem
{
    public class GCRewardsCondition : GameActionCondition
    {
        [UnityEngine.SerializeField]
        private RewardTypes rewardType;
        public override bool Check()
        {
            // Each case calls its getter twice, once for the null check and once for Count.
            switch (rewardType)
            {
                case RewardTypes.Arena:
                    return PlayerDataManager.GetLastArenaRewards() != null && PlayerDataManager.GetLastArenaRewards().Count > 0;
                case RewardTypes.LevelUp:
                    return PlayerDataManager.GetLastLevelUpReward() != null && PlayerDataManager.GetLastLevelUpReward().Count > 0;
                case RewardTypes.Quest:
                    return PlayerDataManager.GetLastQuestRewards() != null && PlayerDataManager.GetLastQuestRewards().Count > 0;
                case RewardTypes.Marathon:
                    return PlayerDataManager.GetLastMarathonRewards() != null && PlayerDataManager.GetLastMarathonRewards().Count > 0;
                case RewardTypes.Chest:
                    return PlayerDataManager.GetLastChestRewards() != null && PlayerDataManager.GetLastChestRewards().Count > 0;
            }

            // A RewardTypes value without a case here always fails the condition.
            return false;
        }
    }
}
