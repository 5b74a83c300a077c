/*
 * Runs at most one AI job for its object. Assigning ActiveJob replaces the previous job. Each
 * physics step resolves the Human once and passes the fixed time step to the job.
 */
using TPC_Controller.DZInteractiveObject;
using UnityEngine;

namespace TPC_Controller.AI
{
	public class AIController : MonoBehaviour
	{
		public AbstractAIJob ActiveJob
		{
			get => _activeJob;
			set
			{
				// Break fires the old job's completion, which unsubscribes and clears the field
				// before the new job is wired in.
				if (_activeJob != null)
					_activeJob.Break();
				_activeJob = value;
				_activeJob.OnJobComplite += OnJobCompleted;
				_activeJob.Start(this);
			}
		}

		private void OnJobCompleted(bool result)
		{
			_activeJob.OnJobComplite -= OnJobCompleted;
			_activeJob = null;
		}

		public Human Human
		{
			get { return _human; }
		}

		private void Awake()
		{
		}

		private void FixedUpdate()
		{
			if (_human == null)
			{
				_human = InteractiveObject.Get(transform) as Human;
			}
			if(_activeJob != null)
				_activeJob.Update(Time.fixedDeltaTime);
		}

		private void OnDisable()
		{
			if (_activeJob != null)
			{
				_activeJob.Break();
				_activeJob = null;
			}
		}

		private AbstractAIJob _activeJob;
		private Human _human;
	}
}
