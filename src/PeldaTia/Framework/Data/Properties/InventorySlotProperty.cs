/*
 * Names a trio of slot id (Index), item info (First) and count (Second) that together form one
 * inventory slot.
 */
using System;

namespace PeldaTia.Framework.Data.Properties
{
    [Serializable]
    public class InventorySlotProperty : TupleTrioBlueprint<int, ItemInfoProperty, int>
    {
        public InventorySlotProperty()
        {
        }

        public InventorySlotProperty(int id, ItemInfoProperty item, int amount) : base(id, item, amount)
        {
        }
    }
}
