/*
 * Base for modifiers aimed at one stat type. It stores a value and a stacking flag, and leaves
 * each subclass to define Order and the arithmetic in ApplyModifier.
 */
using System;
using UnityEngine;

namespace PeldaTia.Project.Features.Stats.Data
{
    [Serializable]
    public abstract class StatModifier : IStatModifier
    {
        [SerializeField]
        private StatTypes statType;

        [SerializeField]
        protected float value;

        public StatTypes StatType
        {
            get => this.statType;
            set => this.statType = value;
        }

        public float Value
        {
            get => this.value;
            set
            {
                // The event fires only on a real change; the constructors write the field directly
                // and raise nothing.
                if (this.value != value)
                {
                    this.value = value;
                    this.OnValueChange?.Invoke(this, null);
                }
            }
        }

        public bool Stacks { get; set; }

        /// <summary>
        /// The subclasses return 1 for base percent, 2 for base add, 3 for total percent and 4 for
        /// total add.
        /// </summary>
        public abstract int Order { get; }
        /// <summary>
        /// The modifier amount arrives as a parameter, not from Value, so the caller chooses what
        /// amount is applied.
        /// </summary>
        public abstract float ApplyModifier(float statValue, float modValue);

        public event EventHandler OnValueChange;

        #region Constructors

        /// <summary>
        /// Without an explicit value, a modifier starts stackable with value 10.
        /// </summary>
        public StatModifier(StatTypes statType)
        {
            this.statType = statType;
            this.Stacks = true;
            this.value = 10.0f;
        }

        public StatModifier(StatTypes statType, float value)
        {
            this.statType = statType;
            this.Stacks = true;
            this.value = value;
        }

        public StatModifier(StatTypes statType, bool stackable, float value)
        {
            this.statType = statType;
            this.Stacks = stackable;
            this.value = value;
        }

        #endregion
    }
}
