/*
 * A time window stored as start and end date-time strings plus a restart period. The default
 * window runs from now to one year later, with a period of 0.
 */
using System;
using PeldaTia.Framework.Data;

namespace PeldaTia.Framework.Data.Properties
{
    [Serializable]
    public class TimingProperty : TupleTrioBlueprint<string, string, int>
    {
        public TimingProperty()
        {
            index = DateTime.Now.ToString("G");
            first = DateTime.Now.AddYears(1).ToString("G");
            second = 0;
        }

        public TimingProperty(string startDate, string endDate, int restartPeriod) : base(startDate, endDate, restartPeriod)
        {
            
        }

        /// <summary>
        /// Parses both strings using the current culture; if either fails, the check returns false.
        /// Both ends of the window are inclusive, and the restart period plays no part in this
        /// check.
        /// </summary>
        public bool CheckTime(DateTime now)
        {
            if (!DateTime.TryParse(index, out DateTime startDate))
            {
                return false;
            }

            if (!DateTime.TryParse(first, out DateTime endDate))
            {
                return false;
            }

            if (now >= startDate && now <= endDate)
            {
                return true;
            }

            return false;
        }
    }
}
