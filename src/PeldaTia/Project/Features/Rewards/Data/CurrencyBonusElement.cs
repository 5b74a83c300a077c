/*
 * Currency entry of a reward table: a fixed Amount with its own Chance field, which GetReward
 * compares against its roll. The file also declares CurrencyReward, the reward such an entry
 * produces.
 */
using PeldaTia;
using UnityEngine;

namespace PeldaTia.Project.Features.Rewards.Data
{
    [System.Serializable]
    public class CurrencyBonusElement : BonusElement
    {
        [SerializeField] private int amount;
        [SerializeField] private double chance;

        public int Amount
        {
            get => amount;
            set => amount = value;
        }

        public double Chance
        {
            get => chance;
            set => chance = value;
        }

        /// <summary>
        /// Forces the category so GetReward handles this entry as currency.
        /// </summary>
        protected override void OnEnable()
        {
            base.OnEnable();
            Category = BonusCategories.Currency;
        }

        /// <summary>
        /// The count is always the fixed Amount, with no random spread.
        /// </summary>
        public override int GetCount()
        {
            return Amount;
        }

        public override double GetChance()
        {
            return Random.Range(0f, 1f);
        }

        public override bool CheckLevel(int level)
        {
            return true;
        }
    }
}

[System.Serializable]
public class CurrencyReward : Reward
{
    public CurrencyReward(int entityId, int amount) : base(entityId, amount)
    {
        Category = BonusCategories.Currency;
    }
}
