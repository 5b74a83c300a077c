/*
 * Adds an art model to the extended profile and reads assets from it: GetSprite asks Icons for the
 * sprite of a usage type, and GetPrefab returns the second element of the Prefab pair.
 */
using System;
using PeldaTia.Framework.Data.Common;
using PeldaTia.Framework.Data.Models;
using PeldaTia.Framework.Data.Properties;
using UnityEngine;

namespace PeldaTia.Framework.Data.Profiles
{
    [Serializable]
    public class EntityProfileInGame : EntityProfileExt
    {
        [SerializeField]
        protected EntityModelInGame entityWithArt = new EntityModelInGame();

        public EntityModelInGame EntityWithArt { get { return entityWithArt; } }

        /// <summary>
        /// Only forwards to the base, so entityWithArt and entityWithLevel keep their current
        /// values when the profile is reinitialized.
        /// </summary>
        public override void InitProfile(int id)
        {
            base.InitProfile(id);
        }

        public Sprite GetSprite(SpriteUsageTypes type)
        {
            return EntityWithArt.Icons.GetSprite(type);
        }

        public GameObject GetPrefab()
        {
            return EntityWithArt.Prefab.Second;
        }
    }
}
