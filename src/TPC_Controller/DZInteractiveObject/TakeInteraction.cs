/*
 * Walks a Human to a takeable object, then asks the object to start being taken in the given slot.
 * Start breaks this interaction if another take is already running. If the object is already held,
 * it restarts the take without a walk, passing false. Otherwise it sets an auto-move target on the
 * master's data, and the completion callback hands over to the object or breaks this interaction.
 */
using TPC_Controller;
using UnityEngine;

namespace TPC_Controller.DZInteractiveObject
{
    public class TakeInteraction : Interaction
	{
		private TakingTypes _takingType = TakingTypes.inRightHand;

		private DataTPC _masterData;

		private Transform _pivotHumanHand;

		private Transform _pivotTakeble;

		private Transform _transformTakingObject;

		private Vector3 _pivotTakebleDefPos;

		private Vector3 _pivotTakebleDefAng;

		public TakingTypes TakingType
		{
			get
			{
				return this._takingType;
			}
		}

		public TakeInteraction(DataTPC masterData, TakingTypes takingType, Human masterObject, TakebleObject submessiveObject) : base(masterObject, submessiveObject)
		{
			this._takingType = takingType;
			this._masterData = masterData;
		}

		protected override void VirtualStart()
		{
			foreach (Interaction interaction in this.MasterObject.ActiveInteractions)
			{
				if (interaction is TakeInteraction && interaction != this)
				{
					this.Break();
					return;
				}
				else if (interaction is HoldInteraction)
				{
					if (interaction.SubmessiveObject == this.SubmessiveObject)
					{
						TakebleObject takebleObject = this.SubmessiveObject as TakebleObject;
						takebleObject.StartTakeInteraction(this.MasterObject as Human, this._takingType, false);
						return;
					}
				}
			}
			Vector3 targetPosition = (this.SubmessiveObject as TakebleObject).ObjTransform.position;
			targetPosition = Vector3.ProjectOnPlane(targetPosition, this._masterData.TransformTPC.up);
			Vector3 toTarget = targetPosition - this._masterData.TransformTPC.position;
			// The last AutoMoveTarget argument grows with the flattened distance: a target 4 units
			// away gives 2 + 4/2 = 4.
			this._masterData.autoMoveTarget = new AutoMoveTarget((this.SubmessiveObject as TakebleObject).ObjTransform, 0.8f, 0.2f, 1f, 2f + toTarget.magnitude / 2f);
			this._masterData.autoMoveTarget.OnComplite += this.AutoMoveCompeted;
		}

		private void AutoMoveCompeted(bool result)
		{
			// The take ends if the walk fails or if StartTakeInteraction returns false.
			if (!result)
			{
				this.Break();
				return;
			}
			TakebleObject takebleObject = this.SubmessiveObject as TakebleObject;
			if (takebleObject.StartTakeInteraction(this.MasterObject as Human, this._takingType, true))
			{
				return;
			}
			this.Break();
		}
	}
}
