/*
 * Extends SoundPlayer so a named sound plays either on its own AudioSource or, for global events,
 * through the shared AudioController. There the chosen ActionAtPlaying decides whether music and
 * aux keep playing, stop, or stop and restart around the clip.
 */
using UnityEngine;
using PeldaTia.Core.Audio;

namespace PeldaTia.Core.Audio
{
    [DisallowMultipleComponent]
    [AddComponentMenu("PeldaTia / Core / Audio / Add event' sound player")]
    public class EventSoundPlayer : SoundPlayer
    {
        [SerializeField, Tooltip("As for selected mode Music and Aux players will behave accordingly")]
        private ActionAtPlaying howToPlay;

        [SerializeField, Tooltip("...")]
        private PlayModes mode;

        #region Sounds setup

        protected override void SetupParams()
        {
            // Only Auto plays anything at setup, using the First name of the first collection
            // entry, and other modes wait for TriggerSoundPlaying.
            switch (mode)
            {
                case PlayModes.Auto:
                    Play(sounds.Sounds[0].First);
                    break;
            }
        }

        [ContextMenu("Add click sound")]
        public void InitSounds()
        {
        }

        public void TriggerSoundPlaying(string name)
        {
            switch (sourceType)
            {
                case SourceTypes.GlobalEventSource:
                    switch (howToPlay)
                    {
                        case ActionAtPlaying.FadeIn:
                            // The string must match an AudioController coroutine name exactly, and
                            // the clip is passed as its single argument. When Audio is null,
                            // nothing starts.
                            GameManager.Instance.Audio?.StartCoroutine("PlayEventMusic", sounds.GetSound(name));
                            break;

                        case ActionAtPlaying.RestartMainPlayers:
                            GameManager.Instance.Audio?.StartCoroutine("PlayEventMusicThenRestart", sounds.GetSound(name));
                            break;

                        case ActionAtPlaying.StopMainPlayers:
                            GameManager.Instance.Audio?.StartCoroutine("PlayEventMusicThenStop", sounds.GetSound(name));
                            break;
                    }
                    break;
                case SourceTypes.SelfSource:
                    Play(name);
                    break;
                default:
                    break;
            }
        }
        #endregion
    }
}
