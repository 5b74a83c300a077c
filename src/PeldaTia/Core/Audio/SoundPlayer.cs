/*
 * Plays named sounds from a SoundsCollection on one AudioSource that it finds or creates, applying
 * the shared sound volume from AudioController before each play.
 */
using UnityEngine;
using PeldaTia.Framework.Data.Collections;
using UnityEngine.Audio;
using PeldaTia.Core.Audio;

namespace PeldaTia.Core.Audio
{
    [DisallowMultipleComponent]
    public class SoundPlayer : MonoBlueprint
    {
        protected AudioSource source = null;

        [SerializeField]
        protected SourceTypes sourceType;

        [SerializeField]
        protected SoundsCollection sounds = new SoundsCollection();

        protected override void GetReferences()
        {
            // Lookup order for SelfSource is any AudioSource on this object or its children.
            // Otherwise, or if none is found, it tries a child named [Audio], then this object,
            // and finally adds a new AudioSource here.
            if (!source)
            {
                if (sourceType == SourceTypes.SelfSource)
                {
                    source = transform.GetComponentInChildren<AudioSource>();
                    if (source != null)
                    {
                        return;
                    }
                }
                source = transform.Find("[Audio]")?.GetComponent<AudioSource>();
                if (!source)
                {
                    source = GetComponent<AudioSource>();
                }
                if (!source)
                {
                    source = gameObject.AddComponent<AudioSource>();
                }
            }
        }

        public void Play(string name)
        {
            // Volume is refreshed on every call, so a change to SoundVolume applies from the next
            // sound.
            source.volume = GameManager.Instance.Audio.SoundVolume;
            sounds.Play(source, name);
        }

        public void SetSelfSource()
        {
            sourceType = SourceTypes.SelfSource;
        }
    }
}
