/*
 * Applies one hit from an attacker to a target Human, and the constructor does nearly all the
 * work. Active block interactions on the target first reduce the damage, unless the attack has an
 * external damage handler, which then adjusts the values itself. The result then picks one
 * reaction: push, damage or block. That choice sets the animator trigger, raises the matching
 * global event and sets how long the interaction lives. VirtualStart turns a falling target toward
 * the hit, and Update breaks the interaction when the time runs out.
 */
using UnityEngine;
using TPC_Controller;
namespace TPC_Controller.DZInteractiveObject
{
    public class DamageInteraction : Interaction
	{
		private const string blockByShield = "Block";
		private const string damageSimple = "Damage";

		private DamageParameters _damag;
		private bool _breakOnStart;
		private bool _inFalling;
		private AttackInteraction _attackParent;
		/// <summary>
		/// Seconds left before Update breaks the interaction. A block, or a hit with no push and no
		/// damage, keeps the default of 0.2.
		/// </summary>
		private float _timeForExit = 0.2f;

		public DamageInteraction(AttackInteraction attackParent, DamageParameters damag, Human masterObject, Human submessiveObject) : base(masterObject, submessiveObject)
		{
			this._damag = damag;
			this._attackParent = attackParent;
			// The raw values are kept before any block lowers them, so they can be compared with
			// Damag afterwards.
			this.DamageBeforeBlock = damag.ValueDamag;
			this.PushBeforeBlock = damag.ValuePush;
			bool blocked = false;
			foreach (Interaction interaction in this.SubmessiveObject.ActiveInteractions)
			{
				BlockInteraction blockInteraction = interaction as BlockInteraction;
				if (blockInteraction != null)
				{
					// With an external handler, blockers are still recorded, but the block's own
					// recalculation is skipped and the handler adjusts the values instead.
					if(this._attackParent.ExternalDamagHandler == null)
					{
						blockInteraction.RecalculateDamag(this._damag);
					}
					this._damag.TargetBlockers.Add(blockInteraction.SubmessiveObject);
					blocked = true;
					if(blockInteraction.MeleeWeapon != null)
					{
						this._damag.BlockedByMelee = true;
					}
				}
			}
			if(this._attackParent.ExternalDamagHandler != null)
			{
				this._attackParent.ExternalDamagHandler(this._damag);
			}
			// Clamps negative damage to zero, for example when a block subtracts more than the hit
			// carried.
			if (this._damag.ValueDamag < 0f)
			{
				this._damag.ValueDamag = 0f;
			}
			// Push takes precedence: any positive push takes this branch even if the hit also
			// carries damage, so OnDamage is not raised for it.
			if (this._damag.ValuePush > 0f)
			{
				foreach (Interaction interaction in this.SubmessiveObject.ActiveInteractions)
				{
					if(interaction is DamageInteraction)
					{
						if(interaction.SubmessiveObject == this.SubmessiveObject)
						{
							if((interaction as DamageInteraction).InFalling)
							{
								this._timeForExit = 0f;
								// If the target is already falling from an earlier damage
								// interaction, this one ends at once with no animation or event,
								// so pushes do not stack.
								return;
							}
						}
					}
				}
				(this.SubmessiveObject as Human).Data.AnimatorTPC.SetTrigger(DamageInteraction.damageSimple);
				this._timeForExit = MathFunctions.FallingTimeForKick();
				this._inFalling = true;
				if (TPCGlobalEventSystem.OnPush != null)
				{
					TPCGlobalEventSystem.OnPush(this._damag, this.SubmessiveObject);
				}
			} 
			else if ( this._damag.ValueDamag > 0f)
			{
				if (TPCGlobalEventSystem.OnDamage != null)
				{
					TPCGlobalEventSystem.OnDamage(this._damag, this.SubmessiveObject);
				}
				foreach (Interaction activeInteraction in this.SubmessiveObject.ActiveInteractions)
				{
					// Taking real damage cancels any attack the target is preparing.
					if (activeInteraction is AttackPreperingInteraction)
					{
						activeInteraction.Break();
					}
				}
				// Damage above 3 counts as heavy: the target falls and the reaction lasts 1
				// second. Otherwise it lasts 0.3 seconds. For example, 5 damage gives 1 s and 2
				// damage gives 0.3 s.
				if (this._damag.ValueDamag > 3f)
				{
					(this.SubmessiveObject as Human).Data.AnimatorTPC.SetTrigger(DamageInteraction.damageSimple);
					this._timeForExit = 1f;
					this._inFalling = true;
				}
				else
				{
					this._timeForExit = 0.3f;
					(this.SubmessiveObject as Human).Data.AnimatorTPC.SetTrigger(DamageInteraction.damageSimple);
				}
			}
			else if (blocked)
			{
				(this.SubmessiveObject as Human).Data.AnimatorTPC.SetTrigger(DamageInteraction.blockByShield);
				// Only a hit that met a block and was reduced to zero damage with no push reaches
				// here; it plays the block trigger and raises OnBlock.
				if (TPCGlobalEventSystem.OnBlock != null)
				{
					TPCGlobalEventSystem.OnBlock(this._damag, this.SubmessiveObject);
				}
			}
		}

		public float DamageBeforeBlock { get; private set; }

		public float PushBeforeBlock { get; private set; }

		public DamageParameters Damag
		{
			get
			{
				return this._damag;
			}
		}

		public bool InFalling
		{
			get
			{
				return this._inFalling;
			}
		}

		protected override void VirtualStart()
		{
			base.VirtualStart();
			if (!this._inFalling)
			{
				return;
			}
			// Moves the reversed hit vector into the target's local space and flattens it, so the
			// angle is measured in the horizontal plane from the target's forward axis.
			Vector3 hitDirection = this.SubmessiveObject.ObjTransform.InverseTransformVector(-this._damag.Vector);
			hitDirection.y = 0f;
			hitDirection.Normalize();
			float turnAngle = 0f;
			// Vector3.Angle is unsigned, so the sign comes from the local x side. A local
			// direction of (1,0,1) gives +45 degrees and (-1,0,1) gives -45, turning the target to
			// face along the reversed hit vector.
			if (hitDirection.x > 0f)
			{
				turnAngle = Vector3.Angle(Vector3.forward, hitDirection);
			}
			else
			{
				turnAngle = -Vector3.Angle(Vector3.forward, hitDirection);
			}
			this.SubmessiveObject.ObjTransform.Rotate(this.SubmessiveObject.ObjTransform.up, turnAngle, Space.World);
		}

		public override void Update(float deltaTime)
		{
			base.Update(deltaTime);
			this._timeForExit -= deltaTime;
			// Only the three damage-reaction animation states are reset to none; any other state
			// entered meanwhile is left alone.
			if (this._timeForExit < 0f)
			{
				if ((this.SubmessiveObject as Human).Data.CurrentAnimationType == TPC_Animator.AnimationType.reciveDamage 
					|| (this.SubmessiveObject as Human).Data.CurrentAnimationType == TPC_Animator.AnimationType.reciveBigDamage
					|| (this.SubmessiveObject as Human).Data.CurrentAnimationType == TPC_Animator.AnimationType.reciveMediumDamage)
				{
					(this.SubmessiveObject as Human).Data.CurrentAnimationType = TPC_Animator.AnimationType.none;
				}
				this.Break();
			}
		}
	}
}
