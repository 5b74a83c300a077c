/*
 * Each modifier's OnValueChange is wired to a full recompute, but adding or removing a modifier
 * changes nothing until UpdateModifiers runs. The recompute stores only the net difference from
 * the base in modifierValue. StatValue adds that difference to the current base and clamps the
 * sum. Listeners on OnValueChange hear of base changes and of changes in the net amount.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace PeldaTia.Project.Features.Stats.Data
{
    /// <summary>
    /// Stat whose value is its base run through its modifiers by ascending Order (base percent, base
    /// add, total percent, total add). Within one order stacking values add up and of the others
    /// only the largest counts. UpdateModifiers recomputes; a new base value raises OnValueChange.
    /// </summary>
    public class StatModifiable : StatBase, IStatModifiable, IStatValueChange
    {
        #region Variables

        private List<StatModifier> modifiers = new List<StatModifier>();

        /// <summary>
        /// Net amount the modifiers added at the last recompute; a new BaseValue leaves it as is
        /// until UpdateModifiers runs again.
        /// </summary>
        [SerializeField]
        private float modifierValue;

        #endregion

        #region Events

        public event EventHandler OnValueChange;

        #endregion

        #region Constructors

        public StatModifiable() : base()
        {
        }

        public StatModifiable(StatTypes type) : base(type)
        {
        }

        public StatModifiable(string name, StatsCategories category = StatsCategories.Attributes,
            StatTypes type = StatTypes.Misc, float baseValue = 1.0f) : base(name, category, type, baseValue)
        {
        }

        #endregion

        #region Properties

        public override float BaseValue
        {
            get => base.BaseValue;
            set
            {
                base.BaseValue = value;
                TriggerValueChangeEvent();
            }
        }

        /// <summary>
        /// Base value plus what the modifiers added at the last UpdateModifiers.
        /// </summary>
        public override float StatValue
        {
            // Clamped to 0..statLimit: base 10 with modifierValue 5 and limit 12 gives 12, and a
            // negative sum gives 0.
            get => Mathf.Clamp(base.StatValue + modifierValue, 0f, statLimit);
        }

        #endregion

        #region Functions

        public void AddModifier(StatModifier mod)
        {
            modifiers.Add(mod);
            mod.OnValueChange += OnModifierValueChange;
        }

        public void RemoveModifier(StatModifier mod)
        {
            // Only a modifier that was in the list is unsubscribed, so removing an unknown one
            // does nothing.
            if (modifiers.Remove(mod))
            {
                mod.OnValueChange -= OnModifierValueChange;
            }
        }

        public void ClearModifiers()
        {
            foreach (StatModifier mod in modifiers)
            {
                mod.OnValueChange -= OnModifierValueChange;
            }
            modifiers.Clear();
        }

        public void UpdateModifiers()
        {
            float baseValue = BaseValue;
            float value = baseValue;
            // Groups run by ascending Order, and each group's first modifier applies the group's
            // combined value. Example: base 10, with stacking +2 and +3 and non-stacking 4 and 1
            // in one order, passes 5 + 4 = 9, so a flat add gives 19.
            foreach (var group in modifiers.GroupBy(x => x.Order).OrderBy(x => x.Key))
            {
                float stacked = group.Where(x => x.Stacks).Sum(x => x.Value);
                // DefaultIfEmpty gives 0 when the group has no non-stacking modifier, since Max of
                // an empty sequence would throw.
                float single = group.Where(x => !x.Stacks).Select(x => x.Value).DefaultIfEmpty(0f).Max();
                value = group.First().ApplyModifier(value, stacked + single);
            }

            // The event fires only when the net amount changes, so a recompute that changes
            // nothing raises no event.
            if (modifierValue != value - baseValue)
            {
                modifierValue = value - baseValue;
                TriggerValueChangeEvent();
            }
        }

        protected void TriggerValueChangeEvent()
        {
            OnValueChange?.Invoke(this, null);
        }

        private void OnModifierValueChange(object sender, EventArgs args)
        {
            UpdateModifiers();
        }

        #endregion
    }
}
