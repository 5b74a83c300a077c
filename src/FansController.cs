/*
 * Plays a random clip from the serialized list on this object's AudioSource when a collider enters
 * its trigger or when the global event system reports damage. The AudioSource is fetched once in
 * Start.
 */
using System;
using TPC_Controller;
using UnityEngine;
using DZInteractiveObject = TPC_Controller.DZInteractiveObject;

public class FansController : MonoBehaviour
    {
        private AudioSource _as;
        [SerializeField]
        private AudioClip [] _clips;
        // Start is called before the first frame update
        void Start()
        {
            _as = GetComponent<AudioSource>();
            
            // Both handlers are added to static events, so they stay registered until OnDestroy
            // removes them.
            TPCGlobalEventSystem.OnBlock += OnBlock;
            TPCGlobalEventSystem.OnDamage += OnDamage;
        }
        private void OnTriggerEnter(Collider c)
        {
            
            StartPlay();
        }

        private void OnDestroy()
        {
            // Removing the handlers stops the static events from calling into this component after
            // it has been destroyed.
            TPCGlobalEventSystem.OnBlock -= OnBlock;
            TPCGlobalEventSystem.OnDamage -= OnDamage;
        }

        private void OnDamage(DamageParameters damag, DZInteractiveObject.InteractiveObject reciver)
        {
            StartPlay();
        }

        private void OnBlock(DamageParameters damag, DZInteractiveObject.InteractiveObject reciver)
        {
           
          
        }

        private void StartPlay()
        {
            // If a clip is still playing, the request is ignored rather than restarting the sound,
            // so repeated hits don't cut each other off.
            if (!_as.isPlaying)
            {
                _as.clip = _clips[UnityEngine.Random.Range(0,_clips.Length)];
                _as.Play();
            }
        }
    }
