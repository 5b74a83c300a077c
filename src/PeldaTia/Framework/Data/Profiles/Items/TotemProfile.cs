/*
 * Item profile holding a TotemModel. InitProfile runs the base item setup, then creates a fresh
 * totem model and sets the item category to Totems.
 */
using System;
using PeldaTia.Framework.Data.Models.Items;
using UnityEngine;

namespace PeldaTia.Framework.Data.Profiles.Items
{
    [Serializable]
    public class TotemProfile : ItemProfileBase
    {
        [SerializeField]
        private TotemModel totem = new TotemModel();

        public TotemModel Totem { get { return totem; } }

        public override void InitProfile(int id)
        {
            base.InitProfile(id);
            totem = new TotemModel();
            // Only the category is set; the slot keeps the value the new ItemModel starts with.
            Item.ItemCategories.First = ItemCategories.Totems;
        }
    }
}
