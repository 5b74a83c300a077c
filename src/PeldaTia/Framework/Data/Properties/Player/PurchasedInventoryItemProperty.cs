/*
 * Records a purchased item id, an amount and date-time text in the three-value tuple base.
 */
using System;
using PeldaTia.Framework.Data;

namespace PeldaTia.Framework.Data.Properties.Player
{
    [Serializable]
    public class PurchasedInventoryItemProperty : TupleTrioBlueprint<int, int, string>
    {
        public PurchasedInventoryItemProperty(int itemId, int amount, string dateTime) : base(itemId, amount, dateTime)
        {
        }
    }
}
