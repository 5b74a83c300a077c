/*
 * Active while feet are on the ground and no auto-move target is set. On entering and leaving it
 * zeroes all four move axes. While active it owns a move-input action, which is announced through
 * the ability tree's action delegates.
 */
using UnityEngine;
using TPC_Controller;


namespace TPC_Controller {
    public class TPCAbilityAnimatorMoveParametersController : TPCAbstractAbility {
        /// <summary>
        /// The hashes are cached in statics shared by all instances; zero marks a hash that is not
        /// yet computed, so the first constructor computes each one.
        /// </summary>
        static int _hashForward = 0;
        static int _hashTurn = 0;
        static int _hashStrafe = 0;
        static int _hashVertical = 0;

        TPCActionMoveInput _moveAction = null;
        public TPCAbilityAnimatorMoveParametersController (DataTPC data) : base(data) {
            if (_hashForward == 0) _hashForward = Animator.StringToHash("Forward");
            if (_hashTurn == 0) _hashTurn = Animator.StringToHash("Turn");
            if (_hashStrafe == 0) _hashStrafe = Animator.StringToHash("Strafe");
            if (_hashVertical == 0) _hashVertical = Animator.StringToHash("Vertical");
        }

        /// <summary>
        /// The parent starts any ability whose value is positive, so this one runs only on the
        /// ground with no auto-move target. That is the opposite target condition from
        /// TPCAbilityAutoMoving.
        /// </summary>
        public override int Codition () {
            if (_tpcData.isFootsOnGround&&_tpcData.autoMoveTarget==null) {
                return 3;
            }
            return 0;
        }

        protected override void Start () {
            _tpcData.MoveAxis.ForwardAxis = 0f;
            _tpcData.MoveAxis.StrafeAxis = 0f;
            _tpcData.MoveAxis.TurnAxis = 0f;
            _tpcData.MoveAxis.VerticalAxis = 0f;

            _moveAction = new TPCActionMoveInput(_tpcData);
            AddTPCAction(_moveAction);
        }

        protected override void Exit () {
            _tpcData.MoveAxis.ForwardAxis = 0f;
            _tpcData.MoveAxis.StrafeAxis = 0f;
            _tpcData.MoveAxis.TurnAxis = 0f;
            _tpcData.MoveAxis.VerticalAxis = 0f;

            if (_moveAction != null) {
                RemoveTPCAction(_moveAction);
            }
        }
       
    }
}
