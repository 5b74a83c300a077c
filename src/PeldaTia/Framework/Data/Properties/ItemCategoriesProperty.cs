/*
 * Pairs an item category with the equipment slot it occupies; a parameterless instance defaults to
 * Misc in the Body slot.
 */
using System;

namespace PeldaTia.Framework.Data.Properties
{
    [Serializable]
    public class ItemCategoriesProperty : TupleDuoBlueprint<ItemCategories, EquipmentSlots>
    {
        public ItemCategoriesProperty()
        {
            first = ItemCategories.Misc;
            second = EquipmentSlots.Body;
        }

        public ItemCategoriesProperty(ItemCategories category, EquipmentSlots slot) : base(category, slot)
        {
            
        }
    }
}
