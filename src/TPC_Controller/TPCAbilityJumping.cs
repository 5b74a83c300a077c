/*
 * Delayed jump ability: jump input records a time 0.3 s ahead and picks an idle or running jump
 * animation. The physics step applies the jump once that time passes, or Exit applies it at once
 * if still pending. Codition returns 2 while the feet are grounded and 0 otherwise.
 */
using PrilaVo.Framework.Systems;
using TPC_Controller;
using TPC_Controller.DZInteractiveObject;
using UnityEngine;

namespace TPC_Controller
{
	public class TPCAbilityJumping : TPCAbstractAbility
	{
		public override int Codition()
		{
			if (_tpcData.isFootsOnGround)
			{
				return 2;
			}

			return 0;
		}

		protected override void Start()
		{
			_jumpTime = -1;
			AddTPCAction(new TPCActionOnStartUniversal(OnInput, TPCActionTypes.inputJump));
		}

		protected override void Exit()
		{
			if (_jumpTime > 0f)
			{
				Jump();
			}
		}

		protected override void FixedUpdate(float deltaTime)
		{
			if (_jumpTime > 0f && Time.time > _jumpTime)
			{
				Jump();
			}
		}

		private void OnInput()
		{
			_jumpTime = Time.time + _jumpingDelay;
			if (_tpcData.MoveAxis.ForwardAxis < 0.4f)
			{
				_tpcData.CurrentAnimationType = TPC_Animator.AnimationType.jumpIdle;
			}
			else
			{
				_tpcData.CurrentAnimationType = TPC_Animator.AnimationType.jumpRunLU;
			}
		}

		private void Jump()
		{
			_jumpTime = -1f;
			_tpcData.isFootsOnGround = false;
			Vector3 normalized = Vector3.up;
			if (_tpcData.MoveAxis.ForwardAxis > 0.4f)
			{
				normalized = new Vector3(0, 1, 1);
			}

			// The local direction is up, or up and forward when moving forward past 0.4; scaled by
			// 5 as a velocity change, (0,1,1) gives about 7.07.
			_tpcData.RigidbodyTPC.AddForce(_tpcData.TransformTPC.TransformVector(normalized) * 5f, ForceMode.VelocityChange);
		}

		private const float _jumpingDelay = 0.3f;
		private float _jumpTime = -1f;

		public TPCAbilityJumping(DataTPC data) : base(data)
		{
		}
	}
}
