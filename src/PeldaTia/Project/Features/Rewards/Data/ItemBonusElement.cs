/*
 * Item entry of a reward table and the ItemReward it produces. An entry has a level range, an
 * inclusive amount range, a chance and a weight; GetReward checks the level with CheckLevel, rolls
 * against Chance and draws the amount with GetCount. ItemReward tags its reward as an item.
 */
using PeldaTia.Framework.Data.Properties;
using UnityEngine;

namespace PeldaTia.Project.Features.Rewards.Data
{
    [System.Serializable]
    public class ItemBonusElement : BonusElement
    {
        [SerializeField] private LevelRangeProperty levels;
        [SerializeField] private int minAmount;
        [SerializeField] private int maxAmount;
        /// <summary>
        /// A chance of 0 survives OnEnable, so such an entry passes only on a roll of exactly 0
        /// unless the table is rolled in max mode.
        /// </summary>
        [SerializeField] private double chance = 0.25;
        [SerializeField] private int weight;

        public LevelRangeProperty Levels => levels;

        public int MinAmount
        {
            get => minAmount;
            set => minAmount = value;
        }

        public int MaxAmount
        {
            get => maxAmount;
            set => maxAmount = value;
        }

        public double Chance
        {
            get => chance;
            set => chance = value;
        }

        public int Weight
        {
            get => weight;
            set => weight = value;
        }

        /// <summary>
        /// Zero is treated as unset and replaced with a default: levels 1 to 100 and 1 for the
        /// amounts and the weight. The chance defaults to 0.25 and may be 0.
        /// </summary>
        protected override void OnEnable()
        {
            base.OnEnable();
            category = BonusCategories.Item;
            if (levels == null)
            {
                levels = new LevelRangeProperty(1, 100);
            }

            if (minAmount == 0)
            {
                minAmount = 1;
            }

            if (maxAmount == 0)
            {
                maxAmount = 1;
            }

            if (weight == 0)
            {
                weight = 1;
            }
        }

        /// <summary>
        /// Unity's integer Random.Range excludes its upper bound, so the +1 makes MaxAmount
        /// reachable; with 2 and 4 it returns 2, 3 or 4.
        /// </summary>
        public override int GetCount()
        {
            return UnityEngine.Random.Range(minAmount, maxAmount + 1);
        }

        public override double GetChance()
        {
            return Random.Range(0f, 1f);
        }

        /// <summary>
        /// Both bounds are inclusive: with levels 5 to 10, level 10 passes and 11 fails.
        /// </summary>
        public override bool CheckLevel(int level)
        {
            if (levels.First <= level && levels.Second >= level)
                return true;
            return false;
        }
    }

    [System.Serializable]
    public class ItemReward : Reward
    {
        public ItemReward(int entityId, int amount) : base(entityId, amount)
        {
            Category = BonusCategories.Item;
        }
    }
}
