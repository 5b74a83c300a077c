/*
 * A stat in the Attributes category whose base value also carries an additive scaled amount. The
 * result is clamped to the range 0 to statLimit.
 */
using System;
using UnityEngine;

namespace PeldaTia.Project.Features.Stats.Data
{
    [Serializable]
    public class StatAttribute : StatModifiable, IStatScalable
    {
        #region Variables

        [SerializeField]
        private float scaledValue;

        #endregion

        #region Constructors

        public StatAttribute() : base()
        {
            this.category=StatsCategories.Attributes;
        }

        public StatAttribute(StatTypes type) : base(type)
        {
            this.category=StatsCategories.Attributes;
        }

        /// <summary>
        /// Unlike the other constructors, this one keeps whatever category the caller passes.
        /// </summary>
        public StatAttribute(string name, StatsCategories category = StatsCategories.Attributes,
            StatTypes type = StatTypes.Misc, float baseValue = 1.0f) : base(name, category, type, baseValue)
        {
        }

        #endregion

        #region Properties

        public float ScaledValue
        {
            get => this.scaledValue;
        }

        public override float BaseValue
        {
            // Example: a base of 5 with ScaledValue 2 gives 7. A scaled amount of -8 gives 0 after
            // clamping.
            get => Mathf.Clamp(base.BaseValue + this.ScaledValue,0f,statLimit);
        }

        #endregion

        #region Functions

        /// <summary>
        /// Scale replaces the previous amount instead of adding to it, and the amount is added
        /// rather than multiplied.
        /// </summary>
        public void Scale(float factor)
        {
            this.scaledValue = factor;
        }

        #endregion
    }
}
