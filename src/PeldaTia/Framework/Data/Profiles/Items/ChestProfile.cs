/*
 * Item profile holding a ChestModel. InitProfile runs the base item setup, then creates a fresh
 * chest model and sets the item category to Chests.
 */
using System;
using PeldaTia.Framework.Data.Models.Items;
using UnityEngine;

namespace PeldaTia.Framework.Data.Profiles.Items
{
    [Serializable]
    public class ChestProfile : ItemProfileBase
    {
        [SerializeField]
        private ChestModel chest = new ChestModel();

        public ChestModel Chest { get { return chest; } }

        public override void InitProfile(int id)
        {
            base.InitProfile(id);
            chest = new ChestModel();
            // Only the category is set; ItemCategories.Second keeps whatever the new ItemModel
            // starts with.
            Item.ItemCategories.First = ItemCategories.Chests;
        }
    }
}
