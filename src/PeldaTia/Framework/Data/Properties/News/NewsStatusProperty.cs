/*
 * Pairs a profile id with the date-time text at which it was shown, using the two-value tuple
 * base.
 */
using System;
using PeldaTia.Framework.Data;

namespace PeldaTia.Framework.Data.Properties.News
{
    [Serializable]
    public class NewsStatusProperty : TupleDuoBlueprint<int, string>
    {
        public NewsStatusProperty(int profileId, string showDateTime) : base(profileId, showDateTime)
        {
        }
    }
}
