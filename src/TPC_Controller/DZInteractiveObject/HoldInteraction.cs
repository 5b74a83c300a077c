/*
 * A Human holding a takeable object in one slot with a given hold animation. Starting the hold
 * breaks any pending take of the same object and any hold of it in a different slot. It also
 * attaches on-body items to the holder and recomputes the holder's hold animation. Breaking the
 * hold recomputes the animation again, sets a melee weapon's block power to zero and pushes the
 * freed hand effectors onto the human's stop stack. While the hold lasts, a melee weapon's block
 * power regenerates each Update.
 */
using RootMotion.FinalIK;
using TPC_Controller;
using UnityEngine;

namespace TPC_Controller.DZInteractiveObject
{
    public class HoldInteraction : Interaction
	{
		private TakingTypes _takingType = TakingTypes.inRightHand;

		private HoldAnimationTypes _holdType;

		private Human _human;

		private MeleeWeapon _meleeWeapon;

		public TakingTypes TakingType
		{
			get
			{
				return this._takingType;
			}
		}

		public HoldAnimationTypes HoldType
		{
			get
			{
				return this._holdType;
			}
		}

		/// <summary>
		/// Finds an object's slot by searching the object's own interactions for a hold that
		/// targets it. Returns none for null or for an object that is not held.
		/// </summary>
		public static TakingTypes GetCurrentTakingType(InteractiveObject intrObj)
		{
			if (intrObj == null)
			{
				return TakingTypes.none;
			}
			foreach (Interaction interaction in intrObj.ActiveInteractions)
			{
				HoldInteraction holdInteraction = interaction as HoldInteraction;
				if (holdInteraction != null)
				{
					if (holdInteraction.SubmessiveObject == intrObj)
					{
						return holdInteraction.TakingType;
					}
				}
			}
			return TakingTypes.none;
		}

		public HoldInteraction(TakingTypes takingType, Human masterObject, TakebleObject submessiveObject, HoldAnimationTypes holdType) : base(masterObject, submessiveObject)
		{
			this._takingType = takingType;
			this._holdType = holdType;
			this._human = masterObject;
		}

		protected override void VirtualStart()
		{
			this._meleeWeapon = (this.SubmessiveObject as MeleeWeapon);
			foreach (Interaction interaction in this.MasterObject.ActiveInteractions)
			{
				if (interaction is TakeInteraction)
				{
					if (interaction.SubmessiveObject == this.SubmessiveObject)
					{
						interaction.Break();
					}
				}
				if (interaction is HoldInteraction)
				{
					if (interaction.SubmessiveObject == this.SubmessiveObject)
					{
						if ((interaction as HoldInteraction).TakingType != this.TakingType)
						{
							interaction.Break();
						}
					}
				}
			}
			if (this.TakingType == TakingTypes.none)
			{
				this.Break();
			}
			// An on-body item snaps to the holder's origin and orientation.
			if (this.TakingType == TakingTypes.onBody)
			{
				this.SubmessiveObject.ObjTransform.parent = this.MasterObject.ObjTransform;
				this.SubmessiveObject.ObjTransform.localPosition = Vector3.zero;
				this.SubmessiveObject.ObjTransform.localRotation = Quaternion.identity;
			}
			this.CalculateTargetHoldType();
		}

		protected override void VirtualBreak()
		{
			this.CalculateTargetHoldType();
			if (this._meleeWeapon != null)
			{
				this._meleeWeapon.CurrentBlockPower = 0f;
			}
			// Each hand that was holding is pushed onto the stop stack; both-hands pushes right,
			// then left. Other types, such as onBody, push nothing.
			switch (this._takingType)
			{
			case TakingTypes.inRightHand:
				this._human.StopStack.Push(FullBodyBipedEffector.RightHand);
				break;
			case TakingTypes.inLeftHand:
				this._human.StopStack.Push(FullBodyBipedEffector.LeftHand);
				break;
			case TakingTypes.inBothHands:
				this._human.StopStack.Push(FullBodyBipedEffector.RightHand);
				this._human.StopStack.Push(FullBodyBipedEffector.LeftHand);
				break;
			}
		}

		public override void Update(float deltaTime)
		{
			base.Update(deltaTime);
			if(this._meleeWeapon != null)
			{
				// MoveTowards never overshoots, so regeneration stops at MaxBlockPower.
				this._meleeWeapon.CurrentBlockPower = Mathf.MoveTowards(this._meleeWeapon.CurrentBlockPower, this._meleeWeapon.MaxBlockPower, MathFunctions.WeaponBlockRegeneration(deltaTime, this._meleeWeapon.MaxBlockPower));
			}
		}

		private void CalculateTargetHoldType()
		{
			// Any sword hold among the master's interactions overrides neutral; if several are
			// active, the last one found wins.
			HoldAnimationTypes holdType = HoldAnimationTypes.neutral;
			foreach (Interaction interaction in this.MasterObject.ActiveInteractions)
			{
				if (interaction is HoldInteraction && ((interaction as HoldInteraction).HoldType == HoldAnimationTypes.oneHandSword || (interaction as HoldInteraction).HoldType == HoldAnimationTypes.twoHandSword))
				{
					holdType = (interaction as HoldInteraction).HoldType;
				}
			}
			(this.MasterObject as Human).SetHoldAnimation(holdType);
		}
	}
}
