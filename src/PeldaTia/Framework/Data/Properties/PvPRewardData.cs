/*
 * Two serializable PvP records: a rating group with join and weekly reward fields, and a reward
 * tier with a rating limit, a name and a reward id.
 */
namespace PeldaTia.Framework.Data.Properties
{
    [System.Serializable]
    public class PvPGroupData
    {
        /// <summary>
        /// Its three int fields start at -1 until set in data.
        /// </summary>
        public string Name = "50+";
        public int MinRaitingLimit = -1;
        public int RewardForJoin = -1;
        public int RewardWekly = -1;
    }

    [System.Serializable]
    public class PvPRewardData
    {
        public int raitingLimit = 0;
        public string name = "newborn";
        public int rewardID = -1;
    }
}
