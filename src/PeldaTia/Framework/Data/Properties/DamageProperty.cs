/*
 * A damage entry on the three-value tuple, plus an attack duration serialized as its own field.
 */
using System;
using UnityEngine;

namespace PeldaTia.Framework.Data.Properties
{
    /// <summary>
    /// Amount, damage category and magic element. attackDuration defaults to 0.8.
    /// </summary>
    [Serializable]
    public class DamageProperty : TupleTrioBlueprint<float, DamageCategories, MagicElements>
    {
        [SerializeField] float attackDuration = .8f;

        /// <summary>
        /// Neither constructor sets it, so it stays 0.8 unless assigned later or loaded from data.
        /// </summary>
        public float AttackDuration
        {
            get => attackDuration;
            set => attackDuration = value;
        }

        public DamageProperty()
        {
        }

        public DamageProperty(float amount, DamageCategories category, MagicElements element) :
            base(amount, category, element)
        {
        }
    }
}
