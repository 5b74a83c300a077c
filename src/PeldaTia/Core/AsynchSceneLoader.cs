using System;
using System.Collections;
using System.Collections.Generic;
using RALTEVIK.UI;
using PrilaVo.Framework.Data.Adapters;
using PrilaVo.Framework.Systems;
using PeldaTia.Features.UI;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace PeldaTia.Core
{
	/// <summary>
	/// This class allow background loading of scenes and gives access to progress value
	/// See Unity 3.4 feature description for more info
	/// </summary>
	public class AsynchSceneLoader : MonoBehaviour
	{
	    /// <summary>
	    /// Arguments: build index of the active scene, then the index being loaded.
	    /// </summary>
	    public static Action<int, int> OnLoadingBegin;
	    /// <summary>
	    /// Argument: build index of the scene that finished.
	    /// </summary>
	    public static Action<int> OnLoadingComleted;
	    
	    /// <summary>
	    /// Auxiliary class that allow to handle different loadings with saparated coroutines
	    /// </summary>
	    private class LoadingJob
	    {
	        private int _sceneIndex;
	        private float _startTime;
	        private AsyncOperation _asyncOper;

	        /// <summary>
	        /// Creats new loading job
	        /// </summary>
	        /// <param name="sceneIndex">Index of the scene to load.</param>
	        /// <param name="delayBeforeLoading">Delay before loading in seconds</param>
	        public LoadingJob(int sceneIndex, float delayBeforeLoading)
	        {
	            _sceneIndex = sceneIndex;
	            // Unscaled time, so the delay runs even when Time.timeScale is zero.
	            _startTime = Time.unscaledTime + delayBeforeLoading;
	            _asyncOper = null;
	            // Tried at once, so a zero delay starts the load in the same frame.
	            Loading();
	        }

	        public int SceneIndex => _sceneIndex;

	        /// <summary>
	        /// Begins the loading.
	        /// </summary>
	        public void Loading()
	        {
	            // Waits until the start time. After the operation exists, later calls return
	            // below, so each job starts loading only once.
	            if (Time.unscaledTime < _startTime && _asyncOper == null)
	                return;

	            if (_asyncOper != null)
	                return;

	            OnLoadingBegin?.Invoke(SceneManager.GetActiveScene().buildIndex, _sceneIndex);
	            
	            // load Scene in background
	            _asyncOper = SceneManager.LoadSceneAsync(_sceneIndex);
	            // With activation allowed, the scene switches in as soon as it is loaded.
	            // IsCompleted requires this flag.
	            _asyncOper.allowSceneActivation = true;
	        }

	        public bool IsCompleted()
	        {
	            if (_asyncOper != null
	                && _asyncOper.isDone
	                && _asyncOper.allowSceneActivation)
	            {
	                // Fires on every call that returns true. Update removes the job on its first
	                // true, so it fires once per job.
	                OnLoadingComleted?.Invoke(_sceneIndex);
	                return true;
	            }
	            else
	                return false;
	        }

	        public float GetProgress()
	        {
	            // operation is not created yet
	            if (_asyncOper == null)
	                return 0.0f;

	            // operation complete
	            if (_asyncOper.isDone)
	                return 1.0f;

	            // operation not complete but already started
	            // (asyncOperation.progress stops at 0.9)
	            // (asyncOperation.isDone is false anyway (unity 3.4))
	            return _asyncOper.progress;
	        }
	    }

	    /// <summary>
	    /// Static, so loads queued from anywhere share one list. Only a live instance's Update
	    /// advances them.
	    /// </summary>
	    private static List<LoadingJob> _currentJobs = new List<LoadingJob>();
	    /// <summary>
	    /// Minimum progress over all jobs, and 1 with no jobs. Jobs at 0.3 and 0.9 give 0.3, and a
	    /// job still in its delay gives 0.
	    /// </summary>
	    private static float _currentProgress = 1.0f;

	    /// <summary>
	    /// Build index loaded once at startup.
	    /// </summary>
	    private int startSceneIndex = 1;
	    private bool startLoading;
	    private bool canLoad;

	    public static float CurrentProgress => _currentProgress;
	    
	    void Start()
	    {
		    Application.targetFrameRate = 60;

		    Screen.sleepTimeout = SleepTimeout.NeverSleep;
		    
	        // Keeps this object alive after a single-mode scene load, so Update keeps driving
	        // jobs.
	        DontDestroyOnLoad(gameObject);

	        StartCoroutine(CheckLoad());
	    }

	    void Destroy()
	    {
	    }

	    IEnumerator CheckLoad()
	    {
		    
		    // Polls every 0.03 s of real time, in this order: login, version check, player data,
		    // privacy consent. Loading waits as long as any of these stays unmet.
		    while (!PlayFabLogin.IsFinishedLoad)
		    {
			    yield return new WaitForSecondsRealtime(0.03f);
		    }

		    // After a login error, waits one extra tick and then goes on to the version check.
		    if (PlayFabLogin.Error)
		    {
			    yield return new WaitForSecondsRealtime(0.03f);
		    }

		    while (PlayerDataCloudSaverAdapter.VersionCheckResult != VersionCheckResult.Complete)
		    {
			    yield return new WaitForSecondsRealtime(0.03f);
		    }
		    
		    while (!PlayerDataManager.IsDataLoaded)
		    {
			    yield return new WaitForSecondsRealtime(0.03f);
		    }

		    while (!PrivacyPolicyScreen.Accepted)
		    {
			    yield return new WaitForSecondsRealtime(0.03f);
		    }
		    
		    canLoad = true;
	    }
	    
		void Update()
	    {
		    // Runs once after CheckLoad sets canLoad: zero delay, no transition screen.
		    if (startSceneIndex > 0 && !startLoading && canLoad)
		    {
			    StartLoadScene(startSceneIndex, 0, true);
			    startLoading = true;
		    }

		    // Each loading process pass an iteraition
		    // Completed loadings are removed
	        _currentProgress = 1.0f;

	        // all jobs contribute to common progress
	        foreach (LoadingJob job in _currentJobs)
	        {
	            job.Loading();
	            _currentProgress = Mathf.Min(_currentProgress, job.GetProgress());
	        }

	        // finalize and remove completed jobs
	        foreach (LoadingJob job in _currentJobs.ToArray())
	        {
	            if (job.IsCompleted())
	            {
	                _currentJobs.Remove(job);
	            }
	        }
	    }

	    /// <summary>
	    /// Add new Loading Job
	    /// </summary>
	    /// <param name="sceneName">Scene name. Should exist in /Assets/Scenes/ folder.</param>
	    /// <param name="delayBeforeLoading">Delay before loading in seconds</param>
	    public static void StartLoadScene(string sceneName, float delayBeforeLoading = 1f)
	    {
			// translate scene name to build index
			int index = 1;
			// First path containing the name wins, so "Menu" also matches ".../MainMenu.unity".
			// With no match, index stays 1.
			for (int i = 0; i < SceneManager.sceneCountInBuildSettings; i++)
			{
				string path = SceneUtility.GetScenePathByBuildIndex(i);
				if (path.Contains(sceneName))
				{
					index = i;
					break;
				}
			}
		    
			StartLoadScene(index, delayBeforeLoading);
	    }

	    /// <summary>
	    /// Add new Loading Job
	    /// </summary>
	    /// <param name="sceneIndex">Scene index (Build Settings).</param>
	    /// <param name="delayBeforeLoading">Delay before loading in seconds</param>
	    public static void StartLoadScene(int sceneIndex, float delayBeforeLoading = 1.0f, bool ignoreTransition = false)
	    {
		    // prevent double loading
		    foreach (LoadingJob job in _currentJobs)
		    {
			    // A queued or running job for the same index makes this call do nothing.
			    if (job.SceneIndex == sceneIndex)
				    return;
		    }

		    if (!ignoreTransition)
		    {
			    // Needs GameManager's instance and UI controller unless ignoreTransition is true.
			    SingletonBlueprint<GameManager>.Instance.UIControl
				    .SwitchScreen(Features.UI.UIController.ScreenTypes.transition);
		    }
		    _currentJobs.Add(new LoadingJob(sceneIndex, delayBeforeLoading));
	    }
	}
}
