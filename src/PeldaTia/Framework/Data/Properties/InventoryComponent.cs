/*
 * Keeps a serialized list of inventory slots and merges stock by item id. Each slot holds a slot
 * id, an item's info and a count. Adding raises OnAddItem after the count changes. Removing raises
 * OnRemoveItem before an emptied slot is dropped.
 */
using System;
using System.Collections.Generic;
using PeldaTia.Framework.Data.Profiles;
using PeldaTia.Framework.Data.Profiles.Items;
using UnityEngine;

namespace PeldaTia.Framework.Data.Properties
{
    [Serializable]
    public class InventoryComponent
    {
        public InventoryComponent()
        {
        }
        
        public event Action<InventorySlotProperty, int> OnAddItem;
        public event Action<InventorySlotProperty, int> OnRemoveItem;

        public List<InventorySlotProperty> Inventory => inventory;
        
        public InventorySlotProperty GetItemSlot(ItemProfileBase item) => inventory.Find(x => x.First.First == item.Id);

        public void AddItem(ItemInfoProperty item, int amount)
        {
            // Matching is by item id alone, so when a slot already exists the incoming item's
            // leveling data is discarded and only the count grows.
            var tryFind = inventory.Find(x => x.First.First == item.First);

            if (tryFind != null)
            {
                tryFind.Second += amount;
                
                OnAddItem?.Invoke(tryFind, amount);
            }
            else
            {
                var newItem = new InventorySlotProperty(GetNextId(), item, amount);
                
                inventory.Add(newItem);

                OnAddItem?.Invoke(newItem, amount);
            }
        }
        
        public void RemoveItem(ItemInfoProperty item, int amount)
        {
            var tryFind = inventory.Find(x => x.First.First == item.First);

            if (tryFind != null)
            {
                tryFind.Second -= amount;

                OnRemoveItem?.Invoke(tryFind, amount);

                // The slot is dropped once its count reaches zero or below, after listeners have
                // seen it; removing an item that has no slot does nothing and raises no event.
                if (tryFind.Second <= 0) inventory.Remove(tryFind);
            }
        }

        /// <summary>
        /// Returns one more than the highest slot id, so ids 1 and 3 give 4, and an empty inventory
        /// gives 1.
        /// </summary>
        public int GetNextId()
        {
            var max = 0;

            for (int i = 0; i < inventory.Count; i++)
            {
                var slot = inventory[i];

                if (slot.Index > max) max = slot.Index;
            }

            return max + 1;
        }
        
        [SerializeField] private List<InventorySlotProperty> inventory = new List<InventorySlotProperty>();
    }
}
