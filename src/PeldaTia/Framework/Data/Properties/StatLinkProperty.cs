/*
 * Pairs a stat type with a float value on the two-value tuple base, defaulting to StatTypes.Misc
 * and 1.
 */
using System;
using UnityEngine;

namespace PeldaTia.Framework.Data.Properties
{
    [Serializable]
    public class StatLinkProperty : TupleDuoBlueprint<StatTypes, float>
    {
        public StatLinkProperty()
        {
            first = StatTypes.Misc;
            second = 1f;
        }

        public StatLinkProperty(StatTypes statType, float value) : base(statType, value)
        {
        }
    }
}
