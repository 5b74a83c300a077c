/*
 * Serializable data for ability stat effects. AbilityStatEffectProperty names a target stat, a
 * modify value, a chance, an active time and repeat settings, and carries a list of
 * AbilityEffectConditionProperty entries. Each condition names a stat, a comparison state, a
 * value, and Self and Percentage flags. Neither class applies anything; both only hold values set
 * through properties or serialization.
 */
using System;
using System.Collections.Generic;
using PrilaVo.Framework.Systems;
using PeldaTia.Framework.Data.Profiles.Items;
using PeldaTia.Framework.Data.Profiles.Units;
using UnityEngine;
using Random = UnityEngine.Random;

namespace PeldaTia.Framework.Data.Properties.Abilities
{
    /// <summary>
    /// A new condition targets the Damage stat with value 1 and percentage on; compareState and
    /// self keep their type defaults.
    /// </summary>
    [Serializable]
    public class AbilityEffectConditionProperty
    {
        [SerializeField] CompareStates compareState;
        [SerializeField] bool self;
        [SerializeField] StatTypes statType = StatTypes.Damage;
        [SerializeField] float statValue = 1f;
        [SerializeField] bool percentage = true;

        public AbilityEffectConditionProperty()
        {
        }

        public StatTypes StatType
        {
            get => statType;
            set => statType = value;
        }

        public CompareStates CompareState
        {
            get => compareState;
            set => compareState = value;
        }

        public float StatValue
        {
            get => statValue;
            set => statValue = value;
        }

        public bool Self
        {
            get => self;
            set => self = value;
        }

        public bool Percentage
        {
            get => percentage;
            set => percentage = value;
        }
    }

    /// <summary>
    /// Defaults are the Damage stat, modify value 1, chance 1, active time 10, percentage and
    /// repeat off, and no conditions. ActivationBy, Repeat and RepeatCount have getters only, so
    /// they change only through serialized data.
    /// </summary>
    [Serializable]
    public class AbilityStatEffectProperty
    {
        [SerializeField] AbilityEffectActivationType activationBy;
        [SerializeField] bool percentage;
        [SerializeField] bool repeat;
        [SerializeField] int repeatCount;
        [SerializeField] StatTypes targetStat = StatTypes.Damage;
        [SerializeField] float modifyValue = 1f;
        [SerializeField] float chance = 1f;
        [SerializeField] float activeTime = 10f;
        [SerializeField] List<AbilityEffectConditionProperty> condition = new List<AbilityEffectConditionProperty>();

        public AbilityStatEffectProperty()
        {
        }

        public StatTypes TargetStat
        {
            get => targetStat;
            set => targetStat = value;
        }

        public float ModifyValue
        {
            get => modifyValue;
            set => modifyValue = value;
        }

        public bool Percentage
        {
            get => percentage;
            set => percentage = value;
        }

        public float Chance
        {
            get => chance;
            set => chance = value;
        }

        public float ActiveTime
        {
            get => activeTime;
            set => activeTime = value;
        }

        public AbilityEffectActivationType ActivationBy => activationBy;
        public bool Repeat => repeat;
        public int RepeatCount => repeatCount;
        /// <summary>
        /// Returns the stored list itself, so adding or removing entries changes this effect's
        /// conditions.
        /// </summary>
        public List<AbilityEffectConditionProperty> Condition => condition;
    }
}
