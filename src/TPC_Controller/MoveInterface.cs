/*
 * Wraps an Animator's locomotion parameters. Each axis setter stores the value clamped and
 * forwards it to the animator by hashed name. ClampAxis limits forward, turn and strafe, and
 * BlockInteraction halves it during a block. The class also works without an animator and then
 * only keeps the values.
 */
using UnityEngine;

namespace TPC_Controller {
	public class MoveInterface {
		/// <summary>
		/// The hashes are static and recomputed by every constructor; the same string always yields
		/// the same hash, so shared values stay valid.
		/// </summary>
		private static int _hashForward = 0;
		private static int _hashTurn;
		private static int _hashStrafe;
		private static int _hashVertical;

		private float _forwardAxis;
		private float _turnAxis;
		private float _strafeAxis;
		private float _verticalAxis;
		private float _clampAxis = 1f;

		private Animator _animator;

		public MoveInterface(Animator animator) {
			_animator = animator;
			_hashForward = Animator.StringToHash("Forward");
			_hashTurn = Animator.StringToHash("Turn");
			_hashStrafe = Animator.StringToHash("Strafe");
			_hashVertical = Animator.StringToHash("Vertical");
		}

		public float ClampAxis {
			set {
				// A new ClampAxis does not re-clamp stored axes; it takes effect on the next set.
				_clampAxis = value;
			}
			get {
				return _clampAxis;
			}
		}

		public float ForwardAxis {
			set {
				// Example: with ClampAxis 0.5, a value of 0.8 is stored and sent as 0.5.
				_forwardAxis = Mathf.Clamp(value, -_clampAxis, _clampAxis);
				if (_animator == null)
					return;
				_animator.SetFloat(_hashForward, _forwardAxis);
			}
			get {
				return _forwardAxis;
			}
		}

		public float TurnAxis {
			set {
				_turnAxis = Mathf.Clamp(value, -_clampAxis, _clampAxis);
				if (_animator == null)
					return;
				_animator.SetFloat(_hashTurn, _turnAxis);
			}
			get {
				return _turnAxis;
			}
		}

		public float StrafeAxis {
			set {
				_strafeAxis = Mathf.Clamp(value, -_clampAxis, _clampAxis);
				if (_animator == null)
					return;
				_animator.SetFloat(_hashStrafe, _strafeAxis);
			}
			get {
				return _strafeAxis;
			}
		}

		public float VerticalAxis {
			set {
				// Vertical always uses ±1 and ignores ClampAxis.
				_verticalAxis = Mathf.Clamp(value, -1f, 1f);
				if (_animator == null)
					return;
				_animator.SetFloat(_hashVertical, _verticalAxis);
			}
			get {
				return _verticalAxis;
			}
		}

		
	}
}
