/*
 * Pairs an integer stat id with a float value; StatsUpgradesProperty uses it to accumulate pending
 * amounts per stat.
 */
using System;
using UnityEngine;

namespace PeldaTia.Framework.Data.Properties
{
    [Serializable]
    public class StatProperty : TupleDuoBlueprint<int, float>
    {
        public StatProperty()
        {
        }

        public StatProperty(int statId, float value) : base(statId, value)
        {
        }
    }
}
