/*
 * Attack job base holding a target Transform; setting it also looks up the Human on that target,
 * null when it is not one.
 */
using PrilaVo.Framework.Systems;
using TPC_Controller.DZInteractiveObject;
using UnityEngine;

namespace TPC_Controller.AI
{
	public abstract class AbstractAttackAiJob : AbstractAIJob
	{
		public Transform Target
		{
			get { return target; }
			set
			{
				target = value;
				humanTarget = InteractiveObject.Get(target) as Human;
			}
		}

		public Human HumanTarget => humanTarget;

		private Transform target;
		private Human humanTarget;
	}
}
