/*
 * Serialized settings for one wave: order, level range, mob count, mob element, spawn time and the
 * cooldown before the next wave. Every property is read-only, so values come from the constructor
 * defaults or from serialized data.
 */
using System;
using PeldaTia.Framework.Data.Properties;
using PeldaTia.Framework.Data.Properties.WorldMap;
using UnityEngine;

namespace PeldaTia.Framework.Data.Models.WorldMap
{
    [Serializable]
    public class WaveModel
    {
        [SerializeField]
        private int order;
        [SerializeField]
        private LevelRangeProperty level;
        [SerializeField]
        private int mobsCount;
        [SerializeField]
        private MobElementComponent mobs;
        [SerializeField]
        private double spawnTime;
        [SerializeField]
        private double nextWaveCooldown;

        public WaveModel()
        {
            order = 0;
            // Defaults give a level range of 0 to 100 and a single mob.
            level = new LevelRangeProperty(0, 100);
            mobsCount = 1;
            mobs = new MobElementComponent();
            // The float literals 1f and 3f widen to double for spawnTime and nextWaveCooldown.
            spawnTime = 1f;
            nextWaveCooldown = 3f;
        }

        public int Order { get { return order; } }
        public LevelRangeProperty Level { get { return level; } }
        public int MobsCount { get { return mobsCount; } }
        public MobElementComponent Mobs { get { return mobs; } }
        public double SpawnTime { get { return spawnTime; } }
        public double NextWaveCooldown { get { return nextWaveCooldown; } }
    }
}
