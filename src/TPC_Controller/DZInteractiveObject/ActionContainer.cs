/*
 * Registers itself as an action handler with the TPCController on the given transform. Its add and
 * remove hooks do nothing, so subclasses override them.
 */
using UnityEngine;

namespace TPC_Controller.DZInteractiveObject
{
	public class ActionContainer : ITPCActionsHandler
	{
		public virtual void AddTPCAction(TPCAbstractAction action)
		{
		}

		public virtual void RemoveTPCAction(TPCAbstractAction action)
		{
		}

		public ActionContainer(Transform tpcController)
		{
			tpcController.GetComponent<TPCController>().AddHandler(this);
		}
	}
}
