/*
 * Three-value tuple of profile id, start date-time text and progress. The empty constructor stamps
 * the local current time in the "G" format and sets progress to -1.
 */
using System;
using PeldaTia.Framework.Data;

namespace PeldaTia.Framework.Data.Properties.Marathons
{
    [Serializable]
    public class MarathonStatusProperty : TupleTrioBlueprint<int, string, int>
    {
        public MarathonStatusProperty()
        {
            first = DateTime.Now.ToString("G");
            second = -1;
        }

        public MarathonStatusProperty(int profileId, string startDateTime, int progress) : base(profileId, startDateTime,
            progress)
        {
        }
    }
}
