/*
 * Loads scenes additively and unloads them through SceneManager, registering with GameManager so
 * others can call it. Pending load operations stay in a list until their completed callback
 * removes them. currentScene holds the name of the most recently requested load and is used in the
 * log messages.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace PeldaTia.Core
{
    [DisallowMultipleComponent]
    public class ScenesController : MonoBlueprint
    {
       List<AsyncOperation> asyncOperations =  new List<AsyncOperation>();
        string currentScene = string.Empty;

        protected override void SetupParams()
        {
            GameManager.Instance.SetScener(this);
        }

        public void LoadScene(string sceneName)
        {
            AsyncOperation async = SceneManager.LoadSceneAsync(sceneName, LoadSceneMode.Additive);
            // LoadSceneAsync returns null when the scene cannot be found in the build, so nothing
            // is tracked or subscribed.
            if (async == null)
            {
                this.Logger(string.Format("{0}.scene doesn't exist, noting to load", sceneName));
                return;
            }
            async.completed += OnSceneLoaded;
            asyncOperations.Add(async);
            currentScene = sceneName;
        }

        public void UnloadScene(string sceneName)
        {
            AsyncOperation async = SceneManager.UnloadSceneAsync(sceneName);
            if (async == null)
            {
                this.Logger(string.Format("{0}.scene doesn't exist, noting to unload", sceneName));
                return;
            }
            async.completed += OnSceneUnloaded;
        }

        /// <summary>
        /// Removing the finished operation keeps the list holding only loads still in progress.
        /// </summary>
        private void OnSceneLoaded(AsyncOperation ao)
        {
            if (asyncOperations.Contains(ao))
            {
                asyncOperations.Remove(ao);
            }
            this.Logger(string.Format("{0}.scene was loaded successfuly", currentScene));
        }

        private void OnSceneUnloaded(AsyncOperation ao)
        {
            this.Logger(string.Format("{0} was unloaded successfuly", currentScene));
        }
    }
}
