/*
 * Pairs an attack type with an AudioClip; both must be given at construction.
 */
using System;
using UnityEngine;

namespace PeldaTia.Framework.Data.Properties
{
    [Serializable]
    public class UnitAttackSoundProperty : TupleDuoBlueprint<AttackType, AudioClip>
    {
        public UnitAttackSoundProperty(AttackType attackType, AudioClip clip) : base(attackType, clip)
        {
        }
    }
}
