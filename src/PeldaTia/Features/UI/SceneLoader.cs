/*
 * Drives a loading screen, where each LoadScene overload picks a coroutine by progressType. The
 * fake path fills the loader image in fixed steps and then starts an additive load. The real path
 * loads in Single mode, mirroring actual progress and holding activation until Space is pressed.
 * It also unloads scenes, and from Start it listens to SceneManager so every loaded scene is made
 * the active scene. The fake path closes the UIScreen on the same GameObject, so one must be
 * present there.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using PeldaTia.Framework.Data.Variables;

namespace PeldaTia.Features.UI
{
    [DisallowMultipleComponent]
    public class SceneLoader : MonoBlueprint
    {
        [SerializeField]
        private ProgressTypes progressType;

        [SerializeField]
        private Image loader;

        [SerializeField]
        private FloatReference fakeLoadingTime;

        [SerializeField]
        private FloatReference fakeLoadingIncrement;

        private AsyncOperation async;

        protected override void GetReferences()
        {
            // Without an Inspector image, the loader is expected at the child path Loading/Loader.
            if (!loader)
            {
                loader = transform
                            .Find("Loading")
                                .Find("Loader").GetComponent<Image>();
            }
        }

        public void LoadScene()
        {
            // The parameterless overload always loads build index 1.
            switch (progressType)
            {
                case ProgressTypes.Fake:
                    StartCoroutine(LoadSceneWithFakeProgress(1));
                    break;
                case ProgressTypes.Real:
                    StartCoroutine(LoadSceneWithRealProgress(1));
                    break;
                default:
                    break;
            }
        }

        public void LoadScene(int sceneIndex)
        {
            switch (progressType)
            {
                case ProgressTypes.Fake:
                    StartCoroutine(LoadSceneWithFakeProgress(sceneIndex));
                    break;
                case ProgressTypes.Real:
                    StartCoroutine(LoadSceneWithRealProgress(sceneIndex));
                    break;
                default:
                    break;
            }
        }

        public void LoadScene(string sceneName)
        {
            switch (progressType)
            {
                case ProgressTypes.Fake:
                    StartCoroutine(LoadSceneWithFakeProgress(sceneName));
                    break;
                case ProgressTypes.Real:
                    StartCoroutine(LoadSceneWithRealProgress(sceneName));
                    break;
                default:
                    break;
            }
        }

        private IEnumerator LoadSceneWithFakeProgress(int sceneIndex)
        {
            yield return new WaitForSeconds(1f);
            // Image clamps fillAmount to 0..1, so the increments end at exactly 1. For example,
            // from an empty image, increment 0.25 and time 0.1 give four steps, about 1.4 s
            // including the initial 1 s pause.
            while (loader.fillAmount != 1f)
            {
                loader.fillAmount += fakeLoadingIncrement;
                yield return new WaitForSeconds(fakeLoadingTime);
            }
            // This body runs at most once because of yield break. The load is additive, so the
            // loading screen's scene stays open and the screen is closed instead.
            while (loader.fillAmount == 1f)
            {
                SceneManager.LoadSceneAsync(sceneIndex,LoadSceneMode.Additive);
                GetComponent<UIScreen>().CloseScreen();
                yield break;
            }
        }

        public void UnloadScene(string sceneName)
        {
            StartCoroutine(UnloadSceneCoroutine(sceneName));
        }

        private IEnumerator UnloadSceneCoroutine(string sceneName)
        {
            // UnloadSceneAsync returns null for a scene that is not loaded, and that case is
            // logged.
            AsyncOperation async = SceneManager.UnloadSceneAsync(sceneName);
            if (async == null)
            {
                this.Logger(string.Format("{0}.scene doesn't exist, noting to unload", sceneName));
                yield return null;
            }
            // The coroutine finishes when the unload operation completes.
            yield return async;
        }

        private IEnumerator LoadSceneWithFakeProgress(string sceneName)
        {
            yield return new WaitForSeconds(1f);
            while (loader.fillAmount != 1f)
            {
                loader.fillAmount += fakeLoadingIncrement;
                yield return new WaitForSeconds(fakeLoadingTime);
            }
            while (loader.fillAmount == 1f)
            {
                SceneManager.LoadSceneAsync(sceneName, LoadSceneMode.Additive);
                GetComponent<UIScreen>().CloseScreen();
                yield break;
            }
        }

        private IEnumerator LoadSceneWithRealProgress(int sceneIndex)
        {
            yield return new WaitForSeconds(1f);

            // Once activated, Single mode replaces all open scenes, including the one holding this
            // loader.
            async = SceneManager.LoadSceneAsync(sceneIndex, LoadSceneMode.Single);
            // With activation held back, Unity stops progress at 0.9 and isDone stays false, so
            // the loop keeps running until Space allows activation.
            async.allowSceneActivation = false;
            while (!async.isDone)
            {
                Debug.Log("start loading");

                // The bar therefore reaches at most 0.9 while waiting for the key.
                loader.fillAmount = async.progress;
                if (async.progress == 0.9f)
                {
                    Debug.Log("Press Space to proceed");
                    // GetKeyDown is true only in the frame the key goes down, so checking every
                    // frame catches it.
                    if (Input.GetKeyDown(KeyCode.Space))
                    {
                        async.allowSceneActivation = true;
                        Debug.Log("Done...");
                    }
                }
                yield return null;
            }
        }

        private IEnumerator LoadSceneWithRealProgress(string sceneName)
        {
            yield return new WaitForSeconds(1f);

            // Same flow as the index version, keyed by scene name.
            async = SceneManager.LoadSceneAsync(sceneName, LoadSceneMode.Single);
            async.allowSceneActivation = false;
            while (!async.isDone)
            {
                Debug.Log("start loading");

                loader.fillAmount = async.progress;
                if (async.progress == 0.9f)
                {
                    Debug.Log("Press Space to proceed");
                    if (Input.GetKeyDown(KeyCode.Space))
                    {
                        async.allowSceneActivation = true;
                        Debug.Log("Done...");
                    }
                }
                yield return null;
            }
        }

        protected override void Start()
        {
            base.Start();
            // These subscriptions are what make each loaded scene, additive ones included, the
            // active scene via OnSceneLoaded.
            SceneManager.sceneLoaded += OnSceneLoaded;
            SceneManager.sceneUnloaded += OnSceneUnloaded;
        }

        private void OnSceneUnloaded(Scene arg0)
        {
        }

        private void OnSceneLoaded(Scene arg0, LoadSceneMode arg1)
        {
           
           // Makes the newest loaded scene active, so its lighting settings apply and newly
           // instantiated objects go into it.
           SceneManager.SetActiveScene(arg0);
        }
    }

}
