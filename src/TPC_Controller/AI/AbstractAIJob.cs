/*
 * Base AI job: Start keeps the controller, the controller calls Update each physics step, and
 * OnJobComplite reports false from Break and the given result from Complite.
 */
using System;

namespace TPC_Controller.AI
{
	public abstract class AbstractAIJob
	{
		protected AIController _aiController;

		public AIController AiController => _aiController;

		public Action<bool> OnJobComplite;

		public virtual void Start(AIController aiController)
		{
			_aiController = aiController;
		}

		public virtual void Break()
		{
			OnJobComplite?.Invoke(false);
		}

		public virtual void Complite(bool result)
		{
			OnJobComplite?.Invoke(result);
		}

		public virtual void Update(float deltaTime)
		{
		}
	}
}
