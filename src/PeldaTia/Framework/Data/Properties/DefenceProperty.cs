/*
 * Holds a defence amount with its damage category and magic element, the same tuple shape as
 * DamageProperty but without an attack duration.
 */
using System;
using UnityEngine;

namespace PeldaTia.Framework.Data.Properties
{
    [Serializable]
    public class DefenceProperty : TupleTrioBlueprint<float, DamageCategories, MagicElements>
    {
        public DefenceProperty()
        {
        }

        public DefenceProperty(float amount, DamageCategories category, MagicElements element) : base(amount, category,
            element)
        {
        }
    }
}
