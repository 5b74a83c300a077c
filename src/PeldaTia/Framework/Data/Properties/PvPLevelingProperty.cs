/*
 * Holds a PvP level, a title string and PvP experience in the three-value tuple base; the empty
 * constructor sets nothing.
 */
using System;

namespace PeldaTia.Framework.Data.Properties
{
    [Serializable]
    public class PvPLevelingProperty : TupleTrioBlueprint<int, string, int>
    {
        public PvPLevelingProperty()
        {

        }

        public PvPLevelingProperty(int pvpLevel, string title, int pvpExp) : base(pvpLevel, title,
            pvpExp)
        {
        }
    }
}
