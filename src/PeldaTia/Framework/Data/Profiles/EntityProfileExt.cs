/*
 * Adds a level-bounded model to the base profile; InLevelRange checks a level against the range
 * stored in Levels.First and Levels.Second.
 */
using System;
using PeldaTia.Framework.Data.Models;
using PeldaTia.Framework.Data.Properties;
using UnityEngine;

namespace PeldaTia.Framework.Data.Profiles
{
    [Serializable]
    public class EntityProfileExt : EntityProfileBase
    {
        [SerializeField]
        protected EntityModelExt entityWithLevel = new EntityModelExt();

        public EntityModelExt EntityWithLevel { get { return entityWithLevel; } }

        /// <summary>
        /// Both bounds are inclusive: with Levels 5 and 10, levels 5 and 10 return true and 11
        /// returns false.
        /// </summary>
        public bool InLevelRange(int level)
        {
            if (level >= entityWithLevel.Levels.First && level <= entityWithLevel.Levels.Second)
            {
                return true;
            }

            return false;
        }
    }
}
