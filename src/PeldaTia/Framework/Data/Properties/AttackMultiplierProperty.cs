/*
 * Pairs an attack type (index) with a speed multiplier (first) and an attack multiplier (second);
 * the parameterless constructor gives Base with both at 1.
 */
using System;
using UnityEngine;

namespace PeldaTia.Framework.Data.Properties
{
    [Serializable]
    public class AttackMultiplierProperty : TupleTrioBlueprint<AttackType, float, float>
    {
        public AttackMultiplierProperty()
        {
            index = AttackType.Base;
            first = 1f;
            second = 1f;
        }

        public AttackMultiplierProperty(AttackType type, float speedMultiplier, float attackMultiplier) : base(type, speedMultiplier, attackMultiplier)
        {
        }
    }
}
