using UnityEngine;
using UnityEngine.SceneManagement;

namespace PeldaTia
{
    /// <summary>
    /// Hand-over of the first load: UIController hides its UI holder while the next scene loads,
    /// and the holder is shown again once a load of another scene completes.
    /// </summary>
    public static class FirstLoadingManager
    {
        public static GameObject UIRoot;
        public static int StageLoading;

        private static GameObject uiHolder;
        private static int holderSceneIndex;

        public static GameObject UIHolder
        {
            get { return uiHolder; }
            set
            {
                uiHolder = value;
                holderSceneIndex = SceneManager.GetActiveScene().buildIndex;
                Core.AsynchSceneLoader.OnLoadingComleted -= OnLoadingCompleted;
                Core.AsynchSceneLoader.OnLoadingComleted += OnLoadingCompleted;
            }
        }

        private static void OnLoadingCompleted(int sceneIndex)
        {
            if (sceneIndex == holderSceneIndex)
                return;

            Core.AsynchSceneLoader.OnLoadingComleted -= OnLoadingCompleted;
            if (uiHolder)
                uiHolder.SetActive(true);
        }
    }
}
