using UnityEngine;
using PeldaTia.Core;

public class PlaySoundEffect : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // This needs an AudioSource on the same object.
        AudioSource mysource = GetComponent<AudioSource>();

        // The volume is set before Play so the clip starts at the configured level.
        mysource.volume = GameManager.Instance.Audio.SoundVolume;

        mysource.Play();
    }
}
