/*
 * Stores a minimum level (first) and a maximum level (second).
 */
using System;

namespace PeldaTia.Framework.Data.Properties
{
    [Serializable]
    public class LevelRangeProperty : TupleDuoBlueprint<int, int>
    {
        public LevelRangeProperty() { }

        public LevelRangeProperty(int minLevel, int maxLevel) : base(minLevel, maxLevel) { }

        /// <summary>
        /// The maximum is fixed at 100 here, so new LevelRangeProperty(10) covers 10 to 100.
        /// </summary>
        public LevelRangeProperty(int minLevel)
        {
            first = minLevel;
            second = 100;
        }
    }
}
