/*
 * Describes a province as a list of arena ids in Model.Cities. These ids are resolved to arena
 * profiles sorted by Order. The province counts as completed once every arena is Passed in
 * PlayerDataManager, and it unlocks by player level.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PrilaVo.Framework.Systems;
using PeldaTia.Framework.Data.Models.WorldMap;
using UnityEngine;

namespace PeldaTia.Framework.Data.Profiles.WorldMap
{
    [Serializable]
    public class ProvinceProfileBase : EntityProfileExt
    {
        [SerializeField] ProvinceModel model = new ProvinceModel();

        public ProvinceProfileBase() { }
        public ProvinceModel Model => model;

        public override void InitProfile(int id)
        {
            base.InitProfile(id);
            model = new ProvinceModel();
            Entity.Identifier.Second = EntityCategories.Provinces;
        }

        /// <summary>
        /// Stops at the first arena that is not Passed; a province with no cities is reported
        /// completed.
        /// </summary>
        public bool IsCompleted()
        {
            var all = GetArenas();

            for (var i = 0; i < all.Count; i++)
            {
                var completed = PlayerDataManager.GetArenaStatus(all[i].Id) == ArenaStatus.Passed;
                if (completed == false)
                    return false;
            }
            
            return true;
        }

        /// <summary>
        /// Ids are resolved in Cities order and then sorted ascending by Model.Order; OrderBy is
        /// stable, so arenas with equal Order keep their Cities order.
        /// </summary>
        public List<ArenaProfileBase> GetArenas()
        {
            var arenas = new List<ArenaProfileBase>();
            for (var i = 0; i < Model.Cities.Count; i++)
            {
                var arena = EntityProfilesDb.GetProfile(Model.Cities[i]) as ArenaProfileBase;
                arenas.Add(arena);
            }

            return arenas.OrderBy(x => x.Model.Order).ToList();
        }

        /// <summary>
        /// A playerLevel equal to entityWithLevel.Levels.First already unlocks the province.
        /// </summary>
        public bool IsUnlocked(int playerLevel)
        {
            return playerLevel >= entityWithLevel.Levels.First;
        }

        public bool HasCities => model.Cities.Count > 0;
        public int CitiesCount => model.CitiesCount;
    }
}
