/*
 * Base for item profiles, holding an item model and a store model.
 */
using System;
using PeldaTia.Framework.Data.Models;
using PeldaTia.Framework.Data.Models.Items;
using UnityEngine;

namespace PeldaTia.Framework.Data.Profiles.Items
{
    [Serializable]
    public class ItemProfileBase : EntityProfileInGame
    {
        [SerializeField]
        private ItemModel item = new ItemModel();

        [SerializeField]
        private StoreModel store = new StoreModel();

        public ItemModel Item { get { return item; } }
        public StoreModel Store { get { return store; } }

        public override void InitProfile(int id)
        {
            // Must run first because the base replaces entity; the name and identifier category
            // set below would otherwise be lost. The item and store models are replaced too, so
            // subclasses set ItemCategories only after calling this.
            base.InitProfile(id);
            item = new ItemModel();
            store = new StoreModel();
            Entity.Info.First = "New item";
            Entity.Identifier.Second = PeldaTia.EntityCategories.Items;
        }

    }
}
