/*
 * Pairs a string tag with an AudioClip.
 */
using System;
using UnityEngine;

namespace PeldaTia.Framework.Data.Properties
{
    [Serializable]
    public class SoundProperty : TupleDuoBlueprint<string, AudioClip>
    {
        public SoundProperty() { }
        public SoundProperty(string tag, AudioClip clip) : base(tag, clip) { }
    }
}
