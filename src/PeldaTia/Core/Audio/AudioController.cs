/*
 * Central audio hub that holds four AudioSources (music, aux, ambience, effects) and two mixer
 * snapshots, and hands itself to GameManager.SetAudio during setup. Other components in these
 * files reach it through GameManager.Instance.Audio. Volumes are kept in PlayerPrefs, and the
 * setters push them onto the sources: music has its own level and the other three share one. Event
 * playback runs as coroutines that switch to the event snapshot, play a clip on the effects source
 * and poll each frame until it ends. They then return to the idle snapshot, and two of them also
 * stop, or stop and later restart, the music and aux sources.
 */
using UnityEngine;
using UnityEngine.Audio;
using System.Collections.Generic;
using System.Collections;

namespace PeldaTia.Core.Audio
{
    [DisallowMultipleComponent]
    [AddComponentMenu("PeldaTia / Core / Audio / Add Audio controller")]
    public class AudioController : MonoBlueprint
    {
        /// <summary>
        /// Each source left unassigned in the Inspector is resolved in GetReferences from a named
        /// child.
        /// </summary>
        [Header("Sources:"), SerializeField]
        private AudioSource musicPlayer;

        [SerializeField]
        private AudioSource auxPlayer,
                            ambiencePlayer,
                            effectsPlayer;

        /// <summary>
        /// eventSnapshot is entered while an event clip plays, and idle is restored once the clip
        /// finishes.
        /// </summary>
        [Header("Snapshots"), SerializeField]
        AudioMixerSnapshot eventSnapshot, idle;

        #region Properties
        public AudioSource MusicPlayer { get => musicPlayer; }
        public AudioSource AuxPlayer { get => auxPlayer; }
        public AudioSource AmbiencePlayer { get => ambiencePlayer; }
        public AudioSource EffectsPlayer { get => effectsPlayer; }

        /// <summary>
        /// The getter reads the stored preference (default 1), not the source's current volume,
        /// while the setter writes to both.
        /// </summary>
        public float MusicVolume
        {
            get { return PlayerPrefs.GetFloat("MusicVolume", 1f); }
            set { musicPlayer.volume = value; PlayerPrefs.SetFloat("MusicVolume", value); }
        }

        /// <summary>
        /// One shared level for aux, ambience and effects, kept separate from music.
        /// </summary>
        public float SoundVolume
        {
            get { return PlayerPrefs.GetFloat("SoundVolume", 1f); }
            set 
            {
                auxPlayer.volume = value; ambiencePlayer.volume = value; effectsPlayer.volume = value;
                PlayerPrefs.SetFloat("SoundVolume", value);
            }
        }
        #endregion

        /// <summary>
        /// Children named [Music], [Aux], [Ambience] and [Events] supply any source not set in the
        /// Inspector.
        /// </summary>
        protected override void GetReferences()
        {
            if (!musicPlayer)
            {
                musicPlayer = transform
                                .Find("[Music]").GetComponent<AudioSource>();
            }
            if (!auxPlayer)
            {
                auxPlayer = transform .Find("[Aux]").GetComponent<AudioSource>();
            }
            if (!ambiencePlayer)
            {
                ambiencePlayer = transform .Find("[Ambience]").GetComponent<AudioSource>();
            }
            if (!effectsPlayer)
            {
                effectsPlayer = transform .Find("[Events]").GetComponent<AudioSource>();
            }
        }

        /// <summary>
        /// Assigning the stored values through the setters applies them to the sources at startup.
        /// Writing them back to PlayerPrefs leaves them unchanged.
        /// </summary>
        protected override void SetupParams()
        {
            GameManager.Instance.SetAudio(this);
            MusicVolume = PlayerPrefs.GetFloat("MusicVolume", 1f);
            SoundVolume = PlayerPrefs.GetFloat("SoundVolume", 1f);
        }

        public void SwitchMusic(AudioClip clip)
        {
            musicPlayer.clip = clip;
            musicPlayer.Play();
        }

        public IEnumerator PlayEventMusic(AudioClip clip)
        {
            eventSnapshot.TransitionTo(0.05f);
            // The 0.2 s pause lets the 0.05 s snapshot transition finish before the clip starts.
            yield return new WaitForSeconds(.2f);

            effectsPlayer.clip = clip;
            effectsPlayer.Play();

            // Polls once per frame, so the idle snapshot returns only after the effects source has
            // stopped.
            while (effectsPlayer.isPlaying)
            {
                yield return null;
            }

            idle.TransitionTo(0.05f);

            yield break;
        }

        public void PlayClip(AudioClip clip)
        {
            // The source volume is already SoundVolume (set by the setter), so the shot is not
            // scaled again.
            effectsPlayer.PlayOneShot(clip, 1f);
        }

        public void PlayEventClip(AudioClip clip)
        {
            // The coroutine runs on this component, so it ends if this object is deactivated or
            // destroyed.
            StartCoroutine(PlayEventMusic(clip));
        }

        public IEnumerator PlayEventMusicThenStop(AudioClip clip)
        {
            eventSnapshot.TransitionTo(0.05f);
            yield return new WaitForSeconds(.2f);

            // Music and aux are stopped so only the event clip is heard, while ambience keeps
            // playing.
            StopAllPlayers();
            StartEffectsPlayer(clip);

            while (effectsPlayer.isPlaying)
            {
                yield return null;
            }

            idle.TransitionTo(0.05f);

            yield break;
        }

        public IEnumerator PlayEventMusicThenRestart(AudioClip clip)
        {
            eventSnapshot.TransitionTo(0.05f);
            yield return new WaitForSeconds(.2f);

            StopAllPlayers();
            StartEffectsPlayer(clip);

            while (effectsPlayer.isPlaying)
            {
                yield return null;
            }

            idle.TransitionTo(0.05f);

            // Stop reset music and aux, so after this pause they start again from the beginning of
            // their clips.
            yield return new WaitForSeconds(.2f);

            StartAllPlayers();

            yield break;
        }

        /// <summary>
        /// Only music and aux are affected here, and ambience and effects are left alone.
        /// </summary>
        public void StartAllPlayers()
        {
            musicPlayer.Play();
            auxPlayer.Play();
        }

        public void StopAllPlayers()
        {
            musicPlayer.Stop();
            auxPlayer.Stop();
        }

        public void StartEffectsPlayer(AudioClip clip)
        {
            effectsPlayer.clip = clip;
            effectsPlayer.Play();
        }
    }
}
