/*
 * Describes an arena through ArenaModel's wave ids and reward ids, which are resolved via
 * EntityProfilesDb. Waves are filtered by player level, their mob lists give the possible mobs,
 * and those mobs' rewards give the possible drops, each method building on the previous one.
 * Unlock state comes from PlayerDataManager by this profile's Id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PrilaVo.Framework.Systems;
using PeldaTia.Features.Spawning.Data;
using PeldaTia.Features.Spawning.Data.Properties;
using PeldaTia.Framework.Data.Models.WorldMap;
using PeldaTia.Framework.Data.Profiles.Units;
using PeldaTia.Project.Features.Rewards.Data;
using UnityEngine;

namespace PeldaTia.Framework.Data.Profiles.WorldMap
{
    [Serializable]
    public class ArenaProfileBase : EntityProfileInGame
    {
        [SerializeField] ArenaModel model = new ArenaModel();

        public ArenaProfileBase() { }
        public ArenaModel Model => model;

        /// <summary>
        /// After the base init it swaps in an empty model and sets the identifier category to
        /// Levels.
        /// </summary>
        public override void InitProfile(int id)
        {
            base.InitProfile(id);
            model = new ArenaModel();
            Entity.Identifier.Second = EntityCategories.Levels;
        }

        /// <summary>
        /// Keeps, in Model.Waves order, only ids that resolve to a WaveProfileBase whose
        /// InLevelRange accepts playerLevel; ids that don't resolve are skipped.
        /// </summary>
        public List<WaveProfileBase> GetWaves(int playerLevel)
        {
            var waves = new List<WaveProfileBase>();
            foreach (var waveId in Model.Waves)
            {
                if (EntityProfilesDb.GetProfile(waveId) is WaveProfileBase wave && wave && wave.InLevelRange(playerLevel))
                    waves.Add(wave);
            }
            return waves;
        }

        /// <summary>
        /// A wave mob entry holds a level threshold (First) and a mob profile id (Index). At level
        /// 5 an entry with First 7 is dropped. A mob used by several waves appears once per wave.
        /// </summary>
        public List<MobProfileBase> GetPossibleMobs(int playerLevel)
        {
            var waves = GetWaves(playerLevel);
            var res = new List<MobProfileBase>();

            foreach (var waveProfile in waves)
            {
                var mobs = waveProfile.Wave.Mobs.Where(x => playerLevel >= x.First).Select(x => EntityProfilesDb.GetProfile(x.Index) as MobProfileBase).Where(x => x != null);

                res.AddRange(mobs);
            }

            return res;
        }

        /// <summary>
        /// Concatenates GetRewards(level, true) for every possible mob, so a repeated mob adds its
        /// rewards again.
        /// </summary>
        public List<Reward> GetPossibleDropFromMobs(int level)
        {
            var mobs = GetPossibleMobs(level);
            var res = new List<Reward>();

            foreach (var mob in mobs)
            {
                var rewards = mob.GetRewards(level, true);
                res.AddRange(rewards);
            }

            return res;
        }

        /// <summary>
        /// firstPass picks model.RewardFirst, as GetRewards does.
        /// </summary>
        public RewardProfileBase GetRewardProfile(bool firstPass)
        {
            var profile = firstPass
                ? EntityProfilesDb.GetProfile(model.RewardFirst) as RewardProfileBase
                : EntityProfilesDb.GetProfile(model.Reward) as RewardProfileBase;
            return profile;
        }

        /// <summary>
        /// Returns an empty list when the chosen reward id resolves to nothing or to a non-reward
        /// profile; otherwise returns that profile's list for playerLevel and max.
        /// </summary>
        public List<Reward> GetRewards(bool firstPass, int playerLevel, bool max = false)
        {
            var rewards = new List<Reward>();
            var profile = firstPass ? EntityProfilesDb.GetProfile(model.RewardFirst) : EntityProfilesDb.GetProfile(model.Reward);
            if (profile != null && profile is RewardProfileBase p)
                return (profile as RewardProfileBase).GetReward(playerLevel, max);
            return rewards;
        }

        /// <summary>
        /// Any status other than Locked, Passed included, counts as unlocked.
        /// </summary>
        public bool IsUnlocked()
        {
            return PlayerDataManager.GetArenaStatus(Id) != ArenaStatus.Locked;
        }

        public int WavesCount => model.WavesCount;
        public int ModesCount => model.ModesCount;
    }
}
