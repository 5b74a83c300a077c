/*
 * Holds a stat's name, category, type and base value. The base value is kept within 0 and
 * statLimit both when it is stored and when it is read. StatValue is the overridable result that
 * subclasses build on BaseValue.
 */
using System;
using UnityEngine;

namespace PeldaTia.Project.Features.Stats.Data
{
    public class StatBase
    {
        #region Variables
        
        [SerializeField]
        protected string name;

        [SerializeField]
        protected StatsCategories category;

        [SerializeField]
        protected StatTypes type;

        [SerializeField]
        protected float baseValue;
            
        /// <summary>
        /// Infinity leaves only the lower bound of 0 in force until SetStatValueLimit is called.
        /// </summary>
        [SerializeField]
        protected float statLimit=Mathf.Infinity;

        #endregion


        #region Constructors

        /// <summary>
        /// `new StatBase()` resolves to this constructor rather than the one with an optional type.
        /// It gives category Misc and base value 5.
        /// </summary>
        public StatBase()
        {
            this.name = $"New stat of {this.type}";
            this.type = StatTypes.Misc;
            this.category = StatsCategories.Misc;
            this.baseValue = 5f;
        }

        /// <summary>
        /// Only the type is set here, so name stays null, category keeps its default enum value and
        /// baseValue is 0.
        /// </summary>
        public StatBase(StatTypes type = StatTypes.Misc)
        {
            this.type = type;
        }

        public StatBase(string name, StatsCategories category = StatsCategories.Attributes,
            StatTypes type = StatTypes.Misc, float baseValue = 1.0f)
        {
            this.name = name;
            this.category = category;
            this.type = type;
            this.baseValue = baseValue;
        }


        #endregion

        #region Properties

        public string Name
        {
            get => this.name;
            set => this.name = value;
        }

        public StatsCategories Category
        {
            get => this.category;
            set => this.category = value;
        }

        public StatTypes Type
        {
            get => this.type;
            set => this.type = value;
        }

        public virtual float BaseValue
        {
            // The getter clamps as well, because lowering the limit later does not rewrite the
            // stored value. For example, a stored 50 with a limit of 30 reads as 30.
            get => Mathf.Clamp(this.baseValue , 0f, statLimit);
            // Negative input is stored as 0.
            set => baseValue = Mathf.Clamp(value,0,statLimit);
        }
        
        public virtual float StatValue
        {
            get => BaseValue;
        }
        #endregion

        #region Functions

        public void SetStatValueLimit(float limit)
        {
            this.statLimit = limit;
        }

        #endregion
    }
}
