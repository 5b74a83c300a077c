/*
 * Three-value tuple of a stats category, a stat type and the stats linked to it with their values.
 * The default is Misc for both the category and the type, plus a new empty link list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace PeldaTia.Framework.Data.Properties.Stats
{
    [Serializable]
    public class StatModelProperty : TupleTrioBlueprint<StatsCategories, StatTypes, List<StatLinkProperty>>
    {
        public StatModelProperty()
        {
            index = StatsCategories.Misc;
            first = StatTypes.Misc;
            second = new List<StatLinkProperty>();
        }

        public StatModelProperty(StatsCategories category, StatTypes type,
            List<StatLinkProperty> linkedStats) : base(category, type, linkedStats)
        {
        }
    }
}
