/*
 * Pairs a totem id with a bool status in the two-value tuple base.
 */
using System;

namespace PeldaTia.Framework.Data.Properties.Totems
{
    [Serializable]
    public class AltarStatusProperty : TupleDuoBlueprint<int, bool>
    {
        public AltarStatusProperty(int totemId, bool status) : base(totemId, status)
        {
        }
    }
}
