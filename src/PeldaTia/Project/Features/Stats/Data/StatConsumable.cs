/*
 * A depletable stat: CurrentValue moves between 0 and StatValue, and every accepted write raises
 * OnCurrentValueChange. The clamp applies only when the value is written, so a later drop in
 * StatValue does not lower a stored current value.
 */
using System;
using UnityEngine;

namespace PeldaTia.Project.Features.Stats.Data
{
    public class StatConsumable : StatDependant, IStatConsumable, IStatCurrentValueChange
    {
        #region Variables

        [SerializeField]
        private float currentValue;

        #endregion
        
        #region Events

        public event EventHandler OnCurrentValueChange;

        #endregion
        
        #region Constructors

        public StatConsumable() : base()
        {
            this.category=StatsCategories.Consumables;
            this.currentValue = 0;
        }

        public StatConsumable(StatTypes type) : base(type)
        {
            this.category=StatsCategories.Consumables;
            this.currentValue = 0;
        }

        /// <summary>
        /// The category argument is overwritten with Consumables.
        /// </summary>
        public StatConsumable(string name, StatsCategories category, StatTypes type, float baseValue) : base(name, category, type, baseValue)
        {
            this.category=StatsCategories.Consumables;
            this.currentValue = 0;
        }

        #endregion
        
        #region Properties

        public float CurrentValue
        {
            get => this.currentValue;
            set
            {
                 // The comparison uses the raw input, not the clamped result. Writing 15 when the
                 // value is already 10 at a maximum of 10 stores 10 again and still raises the
                 // event.
                 if (this.currentValue != value)
                 {
                     this.currentValue = Mathf.Clamp(value, 0, this.StatValue);
                     TriggerCurrentValueChangeEvent();
                 }
            }
        }

        #endregion

        #region Functions
        
        public float SetCurrentValueToMax()
        {
            // The assignment goes through the setter, so the event fires when the value was below
            // maximum.
            return (CurrentValue = StatValue);
        }
        
        public float GetCurrentValuePercentage()
        {
            // For example, 25 of 100 gives 0.25. When StatValue is 0, the current value is also 0,
            // and the result is NaN.
            return (CurrentValue / StatValue);
        }
        
        private void TriggerCurrentValueChangeEvent()
        {
            // Listeners receive no event arguments, only this stat as sender.
            OnCurrentValueChange?.Invoke(this, null);
        }
        #endregion
    }
}
