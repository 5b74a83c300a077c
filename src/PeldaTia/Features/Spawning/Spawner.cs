/*
 * Scene component, one per GameObject, meant to run waves from a SpawnProfile. Its working logic
 * is the editor renaming and the death bookkeeping. When the live-enemy count reaches zero, it
 * either calls NextWave or raises OnCompleteAllWaves, depending on currentWaveIndex against the
 * wave count.
 */
using System;
using PeldaTia.Features.Spawning.Data;
using PeldaTia.Framework.Data.Profiles;
using UnityEngine;

namespace PeldaTia.Features.Spawning
{
    [AddComponentMenu("PeldaTia / Features / Spawning / Add Spawner controller")]
    [DisallowMultipleComponent]
    public class Spawner : MonoBlueprint
    {
        public event Action OnCompleteAllWaves;

        public SpawnProfile Profile;

        private WaveProfileBase currentWave;

        private int currentWaveIndex;

        private Mob mob;

        private int enemiesRemainingToSpawn;
        private int enemiesRemainingAlive;
        private float nextSpawnTime;
        private bool spawnEnabled;

        /// <summary>
        /// Unity calls OnValidate when the component changes in the editor. The object is renamed
        /// with its current position so spawners can be told apart in the hierarchy.
        /// </summary>
        protected override void OnValidate()
        {
            base.OnValidate();
            this.gameObject.name = $"[Spawner] at {transform.position}";
        }

        public void StartSpawn()
        {
            this.spawnEnabled = true;
        }

        private void Update()
        {
        }

        protected override void SetupParams()
        {
            NextWave();
        }

        public void NextWave()
        {
        }

        /// <summary>
        /// Each death lowers the live count by one. Only the call that makes it exactly zero
        /// triggers the wave check.
        /// </summary>
        private void OnMobDeath(GameObject mobGameObject)
        {
            enemiesRemainingAlive--;

            if (enemiesRemainingAlive == 0)
            {
                // Waves remain while currentWaveIndex is below Waves.Count; otherwise all waves
                // count as done.
                if (this.currentWaveIndex < this.Profile.Model.Settings.Waves.Count)
                {
                    NextWave();
                }
                else
                {
                    this.OnCompleteAllWaves?.Invoke();
                }
            }
        }
    }
}
