/*
 * Holds the serialized wave list for a spawner; Settings returns a copy of the struct, but its
 * Waves list is shared with this model.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace PeldaTia.Features.Spawning.Data
{
    [Serializable]
    public class SpawnModel
    {
        [Serializable]
        public struct Model
        {
            [Header("Waves:")]
            [SerializeField]
            public List<WaveProfileBase> Waves;
        }

        [SerializeField]
        private Model settings;

        public Model Settings => this.settings;
    }
}
