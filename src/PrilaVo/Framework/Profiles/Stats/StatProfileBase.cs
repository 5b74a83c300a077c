/*
 * Holds a serialized StatModel and files the entity under the stat category during setup.
 */
using System;
using PrilaVo.Framework.Data.Models.Stat;
using UnityEngine;


namespace PrilaVo.Framework.Profiles.Stats
{
    [Serializable]
    public class StatProfileBase : PeldaTia.Framework.Data.Profiles.EntityProfileInGame
    {
        [SerializeField] private StatModel stat;

        public StatModel Stat => stat;

        public override void InitProfile(int id)
        {
            base.InitProfile(id);
            // Set after the base setup, so it overrides whatever category the base assigned.
            Entity.Identifier.Second = PeldaTia.EntityCategories.Stat;
            stat = new StatModel();
        }
    }
}
