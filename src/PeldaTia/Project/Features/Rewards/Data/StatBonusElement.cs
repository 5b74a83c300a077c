/*
 * Stat entry of a reward table: a fixed Amount that always passes its chance and level checks, so
 * GetReward adds it whenever the table's overall roll succeeds. StatReward, declared below, is the
 * reward it produces.
 */
using PeldaTia;
using UnityEngine;

namespace PeldaTia.Project.Features.Rewards.Data
{
    [System.Serializable]
    public class StatBonusElement : BonusElement
    {
        [SerializeField] private int amount;

        public int Amount
        {
            get => amount;
            set => amount = value;
        }

        /// <summary>
        /// Sets the category that GetReward switches on.
        /// </summary>
        protected override void OnEnable()
        {
            base.OnEnable();
            Category = BonusCategories.Stat;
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
    }
}

[System.Serializable]
public class StatReward : Reward
{
    public StatReward(int entityId, int amount) : base(entityId, amount)
    {
        Category = BonusCategories.Stat;
    }
}
