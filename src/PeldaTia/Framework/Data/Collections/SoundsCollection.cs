/*
 * Stores tagged audio clips and drives AudioSource playback with them. Lookups find a clip by list
 * position or by tag, the Play and Mute helpers apply a clip or a mute flag to a given source, and
 * CreateAudioSource builds a child object that carries a new AudioSource.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using PeldaTia.Framework.Data.Properties;

namespace PeldaTia.Framework.Data.Collections
{
	[Serializable]
	public class SoundsCollection
	{
        #region Serialize fields
        [SerializeField]
		private List<SoundProperty> sounds = new List<SoundProperty>(1);
        #endregion Serialize fields

        #region Constructors
        public SoundsCollection()
		{
			sounds = new List<SoundProperty>(1);
		}
        #endregion Constructors

        #region Public properties
        public List<SoundProperty> Sounds
        {
            get
            {
                if (sounds == null)
                {
                    sounds = new List<SoundProperty>(1);
                }

                return sounds;
            }
        }
        #endregion Public properties

        #region Public functions
        public AudioClip GetSound(int index)
        {
            // Reads the field directly; an out-of-range index throws, and a null entry returns
            // null.
            if (sounds[index] != null)
            {
                return sounds[index].Second;
            }

            return null;
        }

        public AudioClip GetSound(string tag)
        {
            foreach (SoundProperty element in sounds)
            {
                // The first matching tag wins; an unknown tag returns null.
                if (element.First.Equals(tag))
                {
                    return element.Second;
                }
            }

            return null;
        }

        public void Play(AudioSource source, string clip)
        {
            // Unity's boolean check also treats a destroyed AudioSource as missing, so nothing
            // happens for it.
            if (!source)
            {
                return;
            }

            // An unknown tag leaves the source with a null clip before Play is called.
            source.clip = GetSound(clip);
            source.Play();
        }

        public void Play(AudioSource source, AudioClip clip)
        {
            if (!source)
            {
                return;
            }

            source.clip = clip;
            source.Play();
        }

        public void Mute(AudioSource source, bool mute)
        {
            if (!source)
            {
                return;
            }

            source.mute = mute;
        }

        public GameObject CreateAudioSource(GameObject parent)
        {
            // The GameObject constructor adds the AudioSource at once, and SetParent keeps the new
            // object's world position.
            var source = new GameObject("[AudiSource]", new Type[] { typeof(AudioSource) });
            source.transform.SetParent(parent.transform);

            return source;
        }
        #endregion Public functions
    }
}
