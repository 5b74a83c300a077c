/*
 * Pairs a purchase id string with its date-time string, using the two-value tuple base.
 */
using System;
using PeldaTia.Framework.Data;

namespace PeldaTia.Framework.Data.Properties.Player
{
    [Serializable]
    public class PurchasedInAppProperty : TupleDuoBlueprint<string, string>
    {
        public PurchasedInAppProperty(string id, string dateTime) : base(id, dateTime)
        {
        }
    }
}
