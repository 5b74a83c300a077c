/*
 * Pairs an equipment slot with the item id it holds, using the shared two-value tuple base.
 */
using System;
using PeldaTia.Framework.Data;

namespace PeldaTia.Framework.Data.Properties
{
    [Serializable]
    public class EquipmentSlotProperty : TupleDuoBlueprint<EquipmentSlots, int>
    {
        public EquipmentSlotProperty(EquipmentSlots slot, int item) : base(slot, item)
        {
        }
    }
}
