/*
 * Pairs a target profile id with a required count, defaulting to no profile (-1) and a count of 1.
 */
using System;

namespace PeldaTia.Framework.Data.Properties
{
    [Serializable]
    public class QuestTargetsProperty : TupleDuoBlueprint<int, int>
    {
        public QuestTargetsProperty()
        {
            first = -1;
            second = 1;
        }

        public QuestTargetsProperty(int profileId, int count) : base(profileId, count)
        {
        }
    }
}
