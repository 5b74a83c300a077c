/*
 * Pairs an AttackType with a double chance on the shared two-value tuple base; the parameterless
 * constructor defaults to AttackType.Base with chance 1.
 */
using System;
using PeldaTia.Framework.Data;
using UnityEngine.Serialization;

namespace PeldaTia.Framework.Data.Properties
{
    [Serializable]
    public class AttackProperty : TupleDuoBlueprint<AttackType, double>
    {
        public AttackProperty()
        {
            first = AttackType.Base;
            second = 1;
        }

        public AttackProperty(AttackType attackType, double chance) : base(attackType, chance)
        {
        }
    }
}
