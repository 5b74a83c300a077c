/*
 * Drives the IK side of taking an object in one slot. Init records the default local poses of the
 * object pivot and of the base IK targets relative to it. StartInteraction pushes effectors onto
 * the human's stop stack and queues the base InteractionObject. FixedUpdate starts queued
 * interactions, one per tick, but only while the stop stack is empty. OnConnectEvent, which is
 * called directly in init mode, queues the connect stops and interactions, starts a
 * HoldInteraction and re-parents the object onto the human's pivot for the target slot.
 */
using System.Collections;
using System.Collections.Generic;
using RootMotion.FinalIK;
using TPC_Controller;
using UnityEngine;

namespace TPC_Controller.DZInteractiveObject
{
    public class TakeInteractionBuilder : MonoBehaviour
	{
		[SerializeField]
		private TakingTypes _takingType = TakingTypes.inBothHands;

		[SerializeField]
		private TakingTypes _connectTo = TakingTypes.inRightHand;

		[SerializeField]
		private InteractionObject _baseInteraction;

		[SerializeField]
		private FullBodyBipedEffector[] OnStartStopList = new FullBodyBipedEffector[0];

		[SerializeField]
		private FullBodyBipedEffector[] OnConnectStopList = new FullBodyBipedEffector[0];

		[SerializeField]
		private InteractionObject[] OnConnectStartList = new InteractionObject[0];

		/// <summary>
		/// Interactions waiting to start. It is a stack, so connect interactions start in the
		/// reverse of their inspector order.
		/// </summary>
		private Stack<InteractionObject> _startStack = new Stack<InteractionObject>();

		[SerializeField]
		private TakingTypes _avalibleFromTakingType;

		[SerializeField]
		private Transform _pivotTakebleObject;

		[SerializeField]
		private HoldAnimationTypes _OnStartHoldAnimation;

		[SerializeField]
		private HoldAnimationTypes _OnConnectHoldAnimation;

		private TakebleObject _takebleObject;

		private Human _human;

		private Transform _root;

		private Vector3 _pivotTakebleDefPos;

		private Vector3 _pivotTakebleDefAng;

		private Vector3 _interactionTargetDefLocalPosition;

		private Vector3 _interactionTargetDefLocalAngles;

		private Transform _connectPivot;

		/// <summary>
		/// Makes OnConnectEvent attach only once per StartInteraction.
		/// </summary>
		private bool _connectedComplited;

		public TakingTypes AvalibleFromTakingType
		{
			get
			{
				return this._avalibleFromTakingType;
			}
		}

		public TakingTypes TakingType
		{
			get
			{
				return this._takingType;
			}
		}

		public void Init(TakebleObject takebleObject)
		{
			this._takebleObject = takebleObject;
			this._root = this._takebleObject.ObjTransform;
			this._pivotTakebleDefPos = this._pivotTakebleObject.localPosition;
			this._pivotTakebleDefAng = this._pivotTakebleObject.localEulerAngles;
			// The targets are parented to the pivot only long enough to read their local pose
			// there. They are then returned to this component's parent with their world pose kept.
			this._baseInteraction.targetsRoot.SetParent(this._pivotTakebleObject, true);
			this._interactionTargetDefLocalPosition = this._baseInteraction.targetsRoot.localPosition;
			this._interactionTargetDefLocalAngles = this._baseInteraction.targetsRoot.localEulerAngles;
			this._baseInteraction.targetsRoot.SetParent(base.transform.parent, true);
		}

		private void FixedUpdate()
		{
			if (this._human == null)
			{
				return;
			}
			// Queued interactions start only once every pending stop has been taken off the stop
			// stack.
			if (!this._human.StopStackIsEmpty)
			{
				return;
			}
			if (this._startStack.Count > 0)
			{
				InteractionObject interactionObject = this._startStack.Pop();
				foreach (InteractionTarget interactionTarget in interactionObject.GetTargets())
				{
					// Starts every target of the popped object, one for each effector type.
					this._human.Interaction_System.StartInteraction(interactionTarget.effectorType, interactionObject, true);
				}
			}
		}

		private void OnConnectEvent()
		{
			if (this._connectedComplited)
			{
				return;
			}
			// The none type needs no pivot. For other types, if the human has no pivot for
			// _connectTo, nothing happens and the guard stays unset, so a later call can try
			// again.
			if (this._takingType == TakingTypes.none || this._human.PosiblesToTake.TryGetValue(this._connectTo, out this._connectPivot))
			{
				foreach (FullBodyBipedEffector item in this.OnConnectStopList)
				{
					this._human.StopStack.Push(item);
				}
				InteractionObject[] onConnectStartList = this.OnConnectStartList;
				foreach (InteractionObject item2 in onConnectStartList)
				{
					this._startStack.Push(item2);
				}
				this._connectedComplited = true;
				// With none, the hold below and the two queues are the only effects.
				new HoldInteraction(this._takingType, this._human, this._takebleObject, this._OnConnectHoldAnimation).Start();
				if (this._takingType == TakingTypes.none)
				{
					return;
				}
				// For hand slots, the IK targets move under the human so they follow the body
				// after the object attaches.
				if (this._takingType == TakingTypes.inBothHands || this._takingType == TakingTypes.inRightHand || this._takingType == TakingTypes.inLeftHand)
				{
					this._baseInteraction.targetsRoot.SetParent(this._human.ObjTransform, true);
				}
				// The pivot is snapped onto the connect pivot and the root placed under it,
				// keeping its offset. The root then moves under the connect pivot, and the pivot
				// returns under the root at its default local pose. This leaves the object where
				// its pivot lines up with the human's pivot.
				this._pivotTakebleObject.SetParent(this._connectPivot, true);
				this._root.SetParent(this._pivotTakebleObject, true);
				this._pivotTakebleObject.localPosition = Vector3.zero;
				this._pivotTakebleObject.localEulerAngles = Vector3.zero;
				this._root.SetParent(this._connectPivot, true);
				this._pivotTakebleObject.SetParent(this._root, true);
				this._pivotTakebleObject.localPosition = this._pivotTakebleDefPos;
				this._pivotTakebleObject.localEulerAngles = this._pivotTakebleDefAng;
				return;
			}
		}

		/// <summary>
		/// In init mode the reach is skipped and the object attaches at once. In normal mode the
		/// same start stops are pushed and the reach is queued through LateStart, so attaching
		/// waits for a later OnConnectEvent.
		/// </summary>
		public void StartInteraction(Human human, bool initMode = false)
		{
			this._connectedComplited = false;
			this._human = human;
			if (initMode)
			{
				foreach (FullBodyBipedEffector item in this.OnStartStopList)
				{
					this._human.StopStack.Push(item);
				}
				this.OnConnectEvent();
				return;
			}
			this._baseInteraction.positionOffsetSpace = this._human.ObjTransform;
			foreach (FullBodyBipedEffector item2 in this.OnStartStopList)
			{
				this._human.StopStack.Push(item2);
			}
			this.LateStart();
		}

		private void LateStart()
		{
			// Slots other than the hands and none anchor the IK targets to the human's pivot for
			// that slot. Hand slots and none place the targets relative to the object pivot and
			// then keep them under the object root.
			if (this._takingType != TakingTypes.inBothHands && this._takingType != TakingTypes.inRightHand && this._takingType != TakingTypes.inLeftHand && this._takingType != TakingTypes.none)
			{
				Transform parent;
				this._human.PosiblesToTake.TryGetValue(this._takingType, out parent);
				this._baseInteraction.targetsRoot.SetParent(parent, true);
				this._baseInteraction.targetsRoot.localPosition = this._interactionTargetDefLocalPosition;
				this._baseInteraction.targetsRoot.localEulerAngles = this._interactionTargetDefLocalAngles;
			}
			else
			{
				this._baseInteraction.targetsRoot.SetParent(this._pivotTakebleObject, true);
				this._baseInteraction.targetsRoot.localPosition = this._interactionTargetDefLocalPosition;
				this._baseInteraction.targetsRoot.localEulerAngles = this._interactionTargetDefLocalAngles;
				this._baseInteraction.targetsRoot.SetParent(this._root, true);
			}
			this._startStack.Push(this._baseInteraction);
		}
	}
}
