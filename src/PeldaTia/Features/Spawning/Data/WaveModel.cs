/*
 * Serializable settings for one wave: how many mobs it draws, the weighted mob variants to draw
 * from, a spawn time and a cooldown before the next wave.
 */
using System;
using System.Collections.Generic;
using PeldaTia.Features.Spawning.Data.Properties;
using UnityEngine;

namespace PeldaTia.Features.Spawning.Data
{
    [Serializable]
    public class WaveModel
    {
        [SerializeField]
        private int mobsInWaveCount;

        [SerializeField]
        private List<MobWaveProperty> mobs;

        [SerializeField]
        private double spawnTime;

        [SerializeField]
        private double nextWaveCooldown;

        /// <summary>
        /// The defaults are one mob per wave, no variants, and both timings set to 1. With no
        /// variants, WaveProfileBase.GetMobs returns an empty list until entries are added.
        /// </summary>
        public WaveModel()
        {
            mobsInWaveCount = 1;
            mobs = new List<MobWaveProperty>();
            spawnTime = 1;
            nextWaveCooldown = 1;
        }


        public List<MobWaveProperty> Mobs => this.mobs;

        public int MobsInWaveCount
        {
            get => this.mobsInWaveCount;
            set => this.mobsInWaveCount = value;
        }

        public double SpawnTime
        {
            get => this.spawnTime;
            set => this.spawnTime = value;
        }

        public double NextWaveCooldown
        {
            get => this.nextWaveCooldown;
            set => this.nextWaveCooldown = value;
        }

        /// <summary>
        /// This counts list entries, so a variant listed twice counts twice.
        /// </summary>
        public int MobsVariantsCount => mobs.Count;
    }
}
