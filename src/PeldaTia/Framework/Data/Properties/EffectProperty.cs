/*
 * Pairs a string key (first) with a ParticleSystem reference (second).
 */
using System;
using UnityEngine;

namespace PeldaTia.Framework.Data.Properties
{
    [Serializable]
    public class EffectProperty : TupleDuoBlueprint<string, ParticleSystem>
    {
        public EffectProperty() { }
        public EffectProperty(string key, ParticleSystem value) : base(key, value) { }
    }
}
