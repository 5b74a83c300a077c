/*
 * Keeps one item-id entry for each EquipmentSlots value except None. The entries are built from
 * the enum names on construction, and again whenever Slots is read while the list is empty.
 * Lookups take the first entry whose slot matches, and every entry starts at -1.
 */
using System;
using System.Collections.Generic;

namespace PeldaTia.Framework.Data.Properties
{
    [Serializable]
    public class EquipmentComponent
    {
        [UnityEngine.SerializeField]
        private List<EquipmentSlotProperty> slots = new List<EquipmentSlotProperty>();

        public EquipmentComponent()
        {
            InitSlots();
        }

        public List<EquipmentSlotProperty> Slots
        {
            get
            {
                // An empty list, such as one restored empty by deserialization, is refilled here.
                // GetSlotItem and SetSlotItem read the field directly and do not trigger this
                // refill.
                if (slots.Count == 0)
                {
                    InitSlots();
                }

                return slots;
            }
            set { slots = value; }
        }

        public void InitSlots()
        {
            // Appends without clearing, so calling this on a filled list adds a second entry per
            // slot.
            var names = Enum.GetNames(typeof(EquipmentSlots));

            foreach (var name in names)
            {
                if (name == "None")
                {
                    continue;
                }
                slots.Add(new EquipmentSlotProperty((EquipmentSlots) Enum.Parse(typeof(EquipmentSlots), name), -1));
            }
        }

        public int GetSlotItem(EquipmentSlots slotType)
        {
            var slot = slots.Find(x => x.First == slotType);

            if (slot == null)
            {
                UnityEngine.Debug.Log($"Slot {slotType} not found");
                // This is the same -1 that every slot starts with, so callers cannot tell a
                // missing slot from an empty one.
                return -1;
            }

            return slot.Second;
        }

        public void SetSlotItem(EquipmentSlots slotType, int itemId)
        {
            var slot = slots.Find(x => x.First == slotType);

            if (slot == null)
            {
                UnityEngine.Debug.Log($"Slot {slotType} not found");
                return;
            }

            slot.Second = itemId;
        }
    }
}
