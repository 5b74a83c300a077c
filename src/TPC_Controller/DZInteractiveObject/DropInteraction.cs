/*
 * Dropping ends the master's hold on the object. On start it breaks the first HoldInteraction
 * between the same master and object, then stops looking; if there is no such hold, nothing
 * happens.
 */
using TPC_Controller;
using UnityEngine;

namespace TPC_Controller.DZInteractiveObject
{
    public class DropInteraction : Interaction
	{
		public DropInteraction(InteractiveObject masterObject, InteractiveObject submessiveObject) : base(masterObject, submessiveObject)
		{
		}

		protected override void VirtualStart()
		{
			foreach (Interaction interaction in this.MasterObject.ActiveInteractions)
			{
				if (interaction.MasterObject == this.MasterObject && interaction.SubmessiveObject == this.SubmessiveObject)
				{
					if (interaction is HoldInteraction)
					{
						interaction.Break();
						return;
					}
				}
			}
		}
	}
}
