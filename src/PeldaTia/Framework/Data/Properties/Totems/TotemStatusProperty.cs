/*
 * Pairs a totem profile id with its number of usages left.
 */
using System;

namespace PeldaTia.Framework.Data.Properties.Totems
{
    [Serializable]
    public class TotemStatusProperty : TupleDuoBlueprint<int, int>
    {
        public TotemStatusProperty(int profileId, int usagesLeft) : base(profileId, usagesLeft)
        {
        }
    }
}
