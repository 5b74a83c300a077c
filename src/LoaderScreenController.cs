/*
 * Drives a loading overlay from a static list of LoaderJob objects that other code registers with
 * AddJob and removes with RemoveJob. Each frame ChecJobs merges the jobs: it averages the progress
 * of jobs that show it, takes the last non-empty text and counts down every break timer. Update
 * then applies the result to the CanvasGroup and widgets. The overlay fades in after a delay of
 * about one real-time second once the first job arrives, and it fades out while the list is empty.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LoaderScreenController : MonoBehaviour
{
	[SerializeField]
	private Image _progressBar;
	[SerializeField]
	private Text _jobText;
	[SerializeField]
	private Text _breackText;
	[SerializeField]
	private RectTransform _animatebleElement;
	[SerializeField]
	private GameObject _progressElement;
	[SerializeField]
	private GameObject _breackElement;
	
	/// <summary>
	/// The list is static, so jobs can be added without a reference to an instance, and Clear on
	/// any instance empties it for all instances.
	/// </summary>
	private static List<LoaderJob> _loaderJobs = new List<LoaderJob>();
	private CanvasGroup _canvasGroup;
	private bool _isLoadingNow = false;
	private bool _showProgress = false;
	private bool _showBreack = false;
	private float _progressNow = 0f;
	private string _text = string.Empty;
	private static float _delayToShow = 1f;
	private string _breackMessage = string.Empty;
	// Start is called before the first frame update
	void Start()
	{
		_jobText.text = string.Empty;
		_canvasGroup = GetComponent<CanvasGroup>();
	}

	// Update is called once per frame
	void Update()
	{
		ChecJobs();
		_canvasGroup.interactable = _isLoadingNow;
		_canvasGroup.blocksRaycasts = _isLoadingNow;
		if (_isLoadingNow)
		{
			// _delayToShow is static and is reset to 1 only when AddJob sees an empty list, so
			// each new batch of jobs waits about a second before the alpha rises at 2 per real
			// second.
			if (_delayToShow > 0)
			{
				_delayToShow -= Time.unscaledDeltaTime;
			}
			else
			{
				_canvasGroup.alpha = Mathf.MoveTowards(_canvasGroup.alpha, 1, Time.unscaledDeltaTime * 2);
			}
			
			
			_progressBar.fillAmount = _progressNow;
			_animatebleElement.gameObject.SetActive(!_showBreack);
			_breackElement.gameObject.SetActive(_showBreack);
			_breackText.text = _breackMessage;
			_animatebleElement.Rotate(Vector3.forward,Time.unscaledDeltaTime * 90);
			_progressElement.SetActive(_showProgress && !_showBreack);
			_jobText.text = _text;
		}
		else
		{
			_canvasGroup.alpha = Mathf.MoveTowards(_canvasGroup.alpha, 0, Time.unscaledDeltaTime * 2);
		}
	}
	private void ChecJobs()
	{
		 _isLoadingNow = _loaderJobs.Count > 0;
		 _progressNow = 0;
		 int progressCount = 0;
		 _showProgress = false;
		 float maxTime = 0;
		 foreach (var loaderJob in _loaderJobs)
		 {
			 maxTime = Mathf.Max(maxTime, loaderJob.TimeToBreack);
			 if (loaderJob.ShowProgress)
			 {
				 _progressNow += loaderJob.Progress;
				 progressCount++;
				 _showProgress = true;
			 }
			 // _text is never reset, so the last job with text wins, and that text is kept after
			 // the jobs are removed.
			 if (loaderJob.Text != string.Empty)
			 {
				 _text = loaderJob.Text;
			 }

			 if (loaderJob.TimeToBreack <= 0)
			 {
				 _breackMessage = loaderJob.BreackText;
			 }

			 loaderJob.TimeToBreack -= Time.unscaledDeltaTime;
		 }

		 _showBreack = false;
		 if (progressCount > 0)
		 {
			 // For example, two progress jobs at 0.4 and 0.8 give a fill of 0.6; jobs without
			 // progress do not dilute the average.
			 _progressNow /= progressCount;
			 // maxTime is the largest remaining time, so the break view needs every job at or
			 // below zero; for example, jobs with 0.5 and -0.2 remaining give no break. It is only
			 // checked when some job shows progress.
			 _showBreack = maxTime <= 0;
		 }
	}

	public void Clear()
	{
		_loaderJobs.Clear();
	}
	public static void AddJob(LoaderJob job)
	{
		if (_loaderJobs.Contains(job)) return;
		if (_loaderJobs.Count == 0)
		{
			_delayToShow = 1;
		}
		_loaderJobs.Add(job);
	}
	public static void RemoveJob(LoaderJob job)
	{
		if (_loaderJobs.Contains(job))
		{
			_loaderJobs.Remove(job);
		}
	}
}
