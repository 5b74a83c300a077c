/*
 * Pairs a StatModelProperty, created empty in the constructor and exposed get-only, with a
 * settable float maximum that starts at 0.
 */
using System;
using PeldaTia.Framework.Data.Properties.Stats;
using UnityEngine;

namespace PrilaVo.Framework.Data.Models.Stat
{
    [Serializable]
    public class StatModel
    {
        public StatModel()
        {
            statModelProperty = new StatModelProperty();
        }

        [SerializeField] private StatModelProperty statModelProperty;
        [SerializeField] private float maxValue;

        public StatModelProperty StatModelProperty => statModelProperty;
        public float MaxValue { get => maxValue; set => maxValue = value; }
    }
}
