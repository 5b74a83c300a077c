/*
 * Pairs a target index with a bool condition; the default is index 0 with condition false.
 */
using System;
using PeldaTia.Framework.Data;

namespace PeldaTia.Framework.Data.Properties
{
    [Serializable]
    public class QuestTargetLinkProperty : TupleDuoBlueprint<int, bool>
    {
        public QuestTargetLinkProperty()
        {
            first = 0;
            second = false;
        }

        public QuestTargetLinkProperty(int index, bool condition) : base(index, condition)
        {
        }
    }
}
