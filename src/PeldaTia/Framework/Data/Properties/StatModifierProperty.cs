/*
 * Three-value tuple of the stat being changed, the modifier kind and the amount. The defaults are
 * Misc, AbsoluteBase and 0, so a default modifier carries no amount.
 */
using System;
using UnityEngine;

namespace PeldaTia.Framework.Data.Properties
{
    [Serializable]
    public class StatModifierProperty : TupleTrioBlueprint<StatTypes, StatModifierType, float>
    {
        public StatModifierProperty()
        {
            index = StatTypes.Misc;
            first = StatModifierType.AbsoluteBase;
            second = 0f;
        }

        public StatModifierProperty(StatTypes statType, StatModifierType modifierType, float value) : base(statType,
            modifierType, value)
        {
        }
    }
}
