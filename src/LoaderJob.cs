/*
 * Holds the state of one loading task for the loader screen: whether it adds to the progress bar,
 * a status text, and a countdown after which its localized break message is shown.
 * LoaderScreenController lowers TimeToBreack every frame while the job is registered.
 */
using RALTEVIK.UI;
using UnityEngine;

public class LoaderJob
{
	private float _progress;
	private bool _showProgress = false;
	private string _text = string.Empty;
	private string _breackText = string.Empty;
	private float _timeToBreack = 5f;
	public bool ShowProgress => _showProgress;

	public string Text => _text;

	public string BreackText => _breackText;
	public float TimeToBreack
	{
		get => _timeToBreack;
		set => _timeToBreack = value;
	}

	public float Progress
	{
		get => _progress;
		set => _progress = value;
	}

	public LoaderJob(bool showProgress = false, string text = "",float timeToBreack = 10f, string breackText = "Error@UIText")
	{
		_showProgress = showProgress;
		_text = text;
		_timeToBreack = timeToBreack;
		_breackText = LocalizationUtility.GetText( breackText);
	}
}
