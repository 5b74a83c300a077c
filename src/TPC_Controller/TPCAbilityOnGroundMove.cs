/*
 * Ground locomotion ability. The animator callback turns input or root motion into a target
 * velocity and yaw step. The physics step enforces that velocity, applies attack movement and move
 * blocks, snaps the body to the ground and aligns it with gravity. Events on the Human keep track
 * of the active dodge, attacks and the interactions that need root motion, and a dodge input
 * action is kept available whenever no dodge is running.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using TPC_Controller;
using TPC_Controller.DZInteractiveObject;

namespace TPC_Controller
{
	public class TPCAbilityOnGroundMove : TPCAbstractAbility
	{
		public override int Codition()
		{
			return 3;
		}

		protected override void Start()
		{
			base.Start();
			_tpcData.HumanInteractiveObject.OnAddActiveInteraction += OnAddActiveInteraction;
			_tpcData.HumanInteractiveObject.OnRemoveActiveInteraction += OnRemoveActiveInteraction;
		}

		/// <summary>
		/// Exit undoes Start and drops all tracked interactions so a later Start begins empty.
		/// </summary>
		protected override void Exit()
		{
			base.Exit();
			_tpcData.HumanInteractiveObject.OnAddActiveInteraction -= OnAddActiveInteraction;
			_tpcData.HumanInteractiveObject.OnRemoveActiveInteraction -= OnRemoveActiveInteraction;
			RemoveActions();
			_attackInteractions.Clear();
			_listForRootMove.Clear();
			_dodgeInter = null;
		}

		private void OnAddActiveInteraction(Interaction intr)
		{
			if (intr is DodgeInteraction)
			{
				_dodgeInter = intr as DodgeInteraction;
			}

			if (intr is AttackInteraction)
			{
				_attackInteractions.Add(intr as AttackInteraction);
			}

			// && binds tighter than ||, so a damage interaction counts only when this Human is its
			// SubmessiveObject, while any dodge counts.
			if (intr is DamageInteraction && intr.SubmessiveObject == _tpcData.HumanInteractiveObject || intr is DodgeInteraction)
			{
				_listForRootMove.Add(intr);
			}
		}

		private void OnRemoveActiveInteraction(Interaction intr)
		{
			if (_dodgeInter == intr)
			{
				_dodgeInter = null;
				RemoveActions();
			}

			if (_attackInteractions.Contains(intr as AttackInteraction))
			{
				_attackInteractions.Remove(intr as AttackInteraction);
			}

			_listForRootMove.Remove(intr);
		}

		protected override void FixedUpdate(float deltaTime)
		{
			GenerateActions();
			Vector3 gravitation = GlobalGravity.GetGravity(_tpcData.TransformTPC.position);
			Vector3 velocity = _tpcData.TargetVelocity;
			// The first active attack overrides the velocity with forward movement at its
			// MoveSpeed, unless root motion drives the body.
			if (_attackInteractions.Count > 0 && !_tpcData.RootMotionMode)
			{
				velocity = _tpcData.TransformTPC.forward * _attackInteractions[0].MoveSpeed;
			}

			if (_dodgeInter == null)
			{
				foreach (TPCMoveBlock item in _tpcData.HumanInteractiveObject.MoveBlockes)
				{
					velocity = item.RecalcVelocity(_tpcData.TransformTPC.position, velocity, deltaTime);
				}
			}

			// Adding the difference as a velocity change sets the rigidbody velocity to the target
			// in one step.
			_tpcData.RigidbodyTPC.AddForce(velocity - _tpcData.RigidbodyTPC.velocity, ForceMode.VelocityChange);
			AlignToTheSurface(_alignToSurfaceSpeed * deltaTime, gravitation);
			GlobalGravity.AlignTransformByVector(_tpcData.TransformTPC, gravitation, _animatorDeltaYRotation);
		}

		private void GenerateActions()
		{
			if (_dodgeInter == null && _dodgeAction == null)
			{
				_dodgeAction = new TPCActionDodgeInput(StartDodge);
				AddTPCAction(_dodgeAction);
			}
		}

		private void RemoveActions()
		{
			if (_dodgeAction != null)
			{
				RemoveTPCAction(_dodgeAction);
				_dodgeAction = null;
			}
		}

		protected override void AnimatorMove(float deltaTime)
		{
			var deltaPosition = _tpcData.AnimatorTPC.deltaPosition;
			deltaPosition = Vector3.ProjectOnPlane(deltaPosition, -GlobalGravity.GetGravity(_tpcData.TransformTPC.position));
			var deltaRotation = _tpcData.AnimatorTPC.deltaRotation;

			deltaRotation.ToAngleAxis(out float animatorTurnAngle, out Vector3 animatorTurnAxis);
			// Input turns TurnAxis * 180 degrees per second, doubled while TransAnimations is off.
			float inputTurn = _tpcData.MoveAxis.TurnAxis * 180f * deltaTime;
			if (!_tpcData.AnimatorTPC.GetBool("TransAnimations"))
			{
				inputTurn *= 2f;
			}
			// With root motion the velocity is the animator's displacement per second, skipped at
			// zero deltaTime; otherwise each axis gives up to 5 units per second, so full forward
			// plus full strafe is about 7.07.
			if (_listForRootMove.Count > 0 || _tpcData.RootMotionMode)
			{
				if (deltaTime > 0f)
				{
					_tpcData.TargetVelocity = deltaPosition / deltaTime;
				}
			}
			else
			{
				if (_tpcData.CurrentRagdollState == DataTPC.RagdollState.dead)
				{
					_tpcData.TargetVelocity = Vector3.zero;
				}
				else
				{
					_tpcData.TargetVelocity = _tpcData.TransformTPC.forward * _tpcData.MoveAxis.ForwardAxis * 5f
							+ _tpcData.TransformTPC.right * _tpcData.MoveAxis.StrafeAxis * 5f;
				}
			}

			// Input against the animator's turn direction always replaces it; input in the same
			// direction replaces it only when larger. With the animator at -10 degrees, input -15
			// gives -15, input -5 or 0 keeps -10, and input +3 gives +3.
			if (animatorTurnAxis.y < 0f)
			{
				if (inputTurn > 0f)
				{
					_animatorDeltaYRotation = inputTurn;
				}
				else if (inputTurn < -animatorTurnAngle)
				{
					_animatorDeltaYRotation = inputTurn;
				}
				else
				{
					_animatorDeltaYRotation = -animatorTurnAngle;
				}
			}
			else if (inputTurn < 0f)
			{
				_animatorDeltaYRotation = inputTurn;
			}
			else if (inputTurn > animatorTurnAngle)
			{
				_animatorDeltaYRotation = inputTurn;
			}
			else
			{
				_animatorDeltaYRotation = animatorTurnAngle;
			}
			if (_tpcData.CurrentRagdollState != DataTPC.RagdollState.standable)
			{
				_animatorDeltaYRotation = 0f;
			}
		}

		private void AlignToTheSurface(float alignSpeed, Vector3 gravitation)
		{
			RaycastHit hit = new RaycastHit();
			int groundMask = LayerMask.GetMask("Default");
			float groundOffset = 0f;
			float castDistance = 2f;
			// The ray starts one unit above the body, against gravity, and reaches 2 units, so
			// groundOffset is the ground's depth below the body: a hit distance of 1.2 gives 0.2.
			if (Physics.Raycast(_tpcData.TransformTPC.position - gravitation.normalized, gravitation.normalized, out hit, castDistance, groundMask))
			{
				groundOffset = hit.distance - 1f;
			}
			else
			{
				groundOffset = castDistance;
			}

			// The snap runs only when the ray hits ground and the feet are grounded. The step
			// scales with speed, clamped to at least 1.
			if (_tpcData.isFootsOnGround && groundOffset != 0f && hit.collider != null)
			{
				_tpcData.TransformTPC.position = Vector3.MoveTowards(_tpcData.TransformTPC.position, hit.point, alignSpeed * Mathf.Clamp(_tpcData.TargetVelocity.magnitude, 1f, 1000f));
			}
		}

		private void StartDodge(Vector3 direction)
		{
			// Removing the input after starting the dodge, and rebuilding it only when no dodge is
			// tracked, allows one dodge at a time.
			new DodgeInteraction(_tpcData.HumanInteractiveObject, direction).Start();
			RemoveActions();
		}

		private DodgeInteraction _dodgeInter;
		private List<AttackInteraction> _attackInteractions = new List<AttackInteraction>();
		private List<Interaction> _listForRootMove = new List<Interaction>();
		private TPCActionDodgeInput _dodgeAction;
		private float _alignToSurfaceSpeed = 1f;
		private float _animatorDeltaYRotation = 0f;

		public TPCAbilityOnGroundMove(DataTPC data) : base(data)
		{
		}
	}
}
