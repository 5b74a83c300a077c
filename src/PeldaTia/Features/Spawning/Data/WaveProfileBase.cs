/*
 * Picks the mobs for one wave by weighted random choice. GetMobs makes MobsInWaveCount independent
 * draws, and each draw calls GetRandomBot. GetRandomBot first keeps only the variants that the
 * player level allows under three checks: the entry's own minimum, this profile's level range and
 * the mob profile's level range. It then rolls one Unity random value against the cumulative
 * weights. InitProfile replaces the wave with fresh defaults.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PeldaTia.Framework.Data.Profiles;
using PeldaTia.Framework.Data.Profiles.Units;
using UnityEngine;
using Random = UnityEngine.Random;

namespace PeldaTia.Features.Spawning.Data
{
    [Serializable]   
    public class WaveProfileBase:EntityProfileExt
    {
        [SerializeField]
        private WaveModel wave;

        public WaveModel Wave => this.wave;

        public int MobsInWaveCount => this.wave.MobsInWaveCount;

        public int MobsVariantsCount => this.wave.MobsVariantsCount;

        public override void InitProfile(int id)
        {
            base.InitProfile(id);
            this.wave = new WaveModel();
        }

        /// <summary>
        /// Returns an empty list when the count or the variant list is zero; picks where no variant
        /// fits the level are left out.
        /// </summary>
        public List<MobProfileBase> GetMobs(int playerLevel)
        {
            List<MobProfileBase> mobs=new List<MobProfileBase>();

            if (Wave.MobsInWaveCount >0 && Wave.MobsVariantsCount>0)
            {
                // Each draw is independent, so the same mob can appear several times in one wave.
                for (int j = 0; j < Wave.MobsInWaveCount; j++)
                {
                    if (GetRandomBot(playerLevel) is MobProfileBase mob) mobs.Add(mob);
                }
            }
            return mobs;
        }

        /// <summary>
        /// Returns null when no variant passes the filters, or when the summed weight gives no
        /// usable ratio.
        /// </summary>
        private MobProfileBase GetRandomBot(int playerLevel)
        {
            var total = 0f;
            Dictionary<MobProfileBase,float> mobsPreference=new Dictionary<MobProfileBase, float>();
            for (int i = 0; i < Wave.MobsVariantsCount; i++)
            {
                if (playerLevel<Wave.Mobs[i].First) continue;
                // These two checks look at this wave profile's range, not the mob's. A player
                // outside it rejects every variant, so every draw returns null.
                if (playerLevel < entityWithLevel.Levels.First) continue;
                if (playerLevel > entityWithLevel.Levels.Second) continue;

                var mobProfile=EntityProfilesDb.GetProfile(Wave.Mobs[i].Index) as MobProfileBase;
                if (!mobProfile) continue;
                if (playerLevel < mobProfile.EntityWithLevel.Levels.First) continue;
                if (playerLevel > mobProfile.EntityWithLevel.Levels.Second) continue;
                
                // Each weight is added to a running total, so stored values are cumulative. For
                // example, weights 0.2, 0.5 and 0.3 store 0.2, 0.7 and 1.0.
                total += (float)Wave.Mobs[i].Second;
                var mob=EntityProfilesDb.Instance.GetById(Wave.Mobs[i].Index) as MobProfileBase;
                // A mob listed twice keeps its last cumulative value.
                mobsPreference[mob] = total;
            }

            var sortingMobs = mobsPreference.ToList();
            // Sorting ascending restores the cumulative order, because dictionary enumeration
            // order is not something to rely on.
            sortingMobs.Sort((pair1,pair2)=>pair1.Value.CompareTo(pair2.Value));
            var randomValue = Random.value;

            foreach (var mobPreference in sortingMobs)
            {
                // Dividing by total maps the values onto 0 to 1. With 0.2, 0.7, 1.0 and a roll of
                // 0.5, the first fails and the second (0.7) is returned. If every weight is 0, the
                // division gives NaN, the comparison fails and null is returned.
                if (mobPreference.Value / total >= randomValue)
                {
                    return mobPreference.Key;
                }
            }

            return null;
        }
    }
}
