/*
 * Runs one timeline cutscene and then removes it. SetCharacter only queues jobs. On the second
 * LateUpdate the PlayableDirector starts and each queued job binds a character's Animator to one
 * timeline output and records which transform that character should face. From then on, every
 * LateUpdate turns each recorded character toward its target until playback time reaches the
 * duration, and then the object destroys itself. A static flag, set on enable and cleared on
 * disable, is visible to other code through IsActiveCutScene.
 */
using System.Collections.Generic;
using DZ_RPG_Engine;
using UnityEngine;
using UnityEngine.Playables;
using PeldaTia;
using PeldaTia.Core;
using TPC_Controller;
using TPC_Controller.DZInteractiveObject;
using Cinemachine;

namespace AdapterRPGtoTPC
{
    public class Cutscene : MonoBehaviour
    {
        PlayableDirector playDirector;
        /// <summary>
        /// Static, so it is shared by every Cutscene instance; the last OnEnable or OnDisable call
        /// decides its value.
        /// </summary>
        static bool _isActiveCutScene = false;
        /// <summary>
        /// Objects that OnDestroy sets active again.
        /// </summary>
        List<Transform> _hidedObjects = new List<Transform>();
        /// <summary>
        /// Renderers that OnDestroy enables again.
        /// </summary>
        List<Renderer> _hidedRenders = new List<Renderer>();

        /// <summary>
        /// Counts LateUpdate calls; playback and job execution happen on exactly the second call.
        /// </summary>
        int _updateCount = 0;
        /// <summary>
        /// Maps each bound character to the transform it keeps facing; JobSetChar.Execute fills it
        /// and LateUpdate reads it.
        /// </summary>
        Dictionary<Transform, Transform> _transAndLookTargets = new Dictionary<Transform, Transform>();
        /// <summary>
        /// Bindings queued by SetCharacter that wait for the second LateUpdate.
        /// </summary>
        List<JobSetChar> _jobList = new List<JobSetChar>();

        public static bool IsActiveCutScene => _isActiveCutScene;

        private void Awake()
        {
            playDirector = GetComponent<PlayableDirector>();
        }

        private void OnEnable()
        {
            _isActiveCutScene = true;
        }

        private void OnDisable()
        {
            _isActiveCutScene = false;

            if (GameManager.Instance == null) return;
        }

        void Start()
        {
            _updateCount = 0;

            if (playDirector == null)
                playDirector = GetComponent<PlayableDirector>();
        }

        public void SetCharacter(Transform character, int index,Transform lookTarget=null)
        {
            // Awake has not run yet when this is called on an inactive instance, as
            // FinishingController does, so the director is fetched here instead.
            if (playDirector == null)
                playDirector = GetComponent<PlayableDirector>();

            _jobList.Add(new JobSetChar(_transAndLookTargets,playDirector,character,index,lookTarget));
        }

        public void SetCameraLookTarget(Transform target)
        {
            // Uses the first virtual camera found on this object or its children; if there is
            // none, setting LookAt throws a NullReferenceException.
            var camera = GetComponentInChildren<CinemachineVirtualCamera>();
            camera.LookAt = target;
        }

        private void LateUpdate()
        {
            _updateCount++;

            // The queue is cleared after the jobs run, so each binding is applied only once even
            // though the counter keeps rising.
            if (_updateCount == 2)
            {
                playDirector.Play();
                foreach(JobSetChar job in _jobList)
                {
                    job.Execute();
                }
                _jobList.Clear();
            }


            if (_updateCount < 2) return;

            foreach (var trans in _transAndLookTargets)
            {
                // Skips characters or targets that are null or destroyed, including a null
                // lookTarget from SetCharacter's default.
                if (trans.Key == null || trans.Value == null) continue;

                trans.Key.LookAt(trans.Value, Vector3.up);
            }

            // Reaching the end destroys the whole object, and OnDestroy then restores what was
            // hidden.
            if (playDirector.time >= playDirector.duration)
            {
                Stoping();
            }
        }

        void Stoping()
        {
            playDirector.Stop();
            Destroy(gameObject);
        }

        private void OnDestroy()
        {
            // When no GameManager instance exists, nothing is restored or cleared.
            if (GameManager.Instance == null) return;

            foreach (var k in _hidedObjects)
            {
                k.gameObject.SetActive(true);
            }
            foreach (var k in _hidedRenders)
            {
                k.enabled = true;
            }
            _transAndLookTargets.Clear();
            _hidedObjects.Clear();
            _hidedRenders.Clear();
        }
        /// <summary>
        /// A deferred binding of one character to the timeline output at _index. It holds a
        /// reference to the owning Cutscene's look-target dictionary, so its entries reach
        /// LateUpdate.
        /// </summary>
        class JobSetChar
        {
            Transform _charcter;
            int _index;
            Transform _lookTarget;
            PlayableDirector _playDir;
            Dictionary<Transform, Transform> _transAndLookTargets;
            
            public JobSetChar(Dictionary<Transform,Transform> transAndLookTargets, 
                PlayableDirector playDir, Transform character, int index,Transform lookTarget = null)
            {
                _transAndLookTargets = transAndLookTargets;
                _charcter = character;
                _index = index;
                _lookTarget = lookTarget;
                _playDir = playDir;
            }

            
            public void Execute()
            {
                // A character with no Animator on itself or its children adds no look-at entry and
                // no binding.
                var animator = _charcter.GetComponentInChildren<Animator>();
                if (animator == null) return;
                
                // Dictionary.Add throws ArgumentException if the same character has already been
                // recorded in this cutscene.
                _transAndLookTargets.Add(_charcter, _lookTarget);

                // Counts outputs until the position equals _index. For example, index 1 skips the
                // first output and binds the second. An index past the last output binds nothing.
                int tempI = 0;
                foreach (var i in _playDir.playableAsset.outputs)
                {
                    if (tempI != _index)
                    {
                        tempI++;
                        continue;
                    }
                    _playDir.SetGenericBinding(i.sourceObject, animator);
                    break;
                }
            }
        }
    }
}
