/*
 * Pulls the character up onto a ledge from a hanging pose, while the shared animation type is one
 * of the two hang states. On start it snaps the character to the corner pose stored relative to
 * the connected body, sets the animation to the climb-up-from-hang state and starts a timer. For
 * the first second the animator's root motion moves the character. Fixed steps then slide it
 * toward a point above and ahead of the corner, and past 1.5 seconds the connection is cleared.
 */
using UnityEngine;
using TPC_Animator;
using TPC_Controller;

namespace TPC_Controller {
    public class TPCAbilityClimbingOnCornerFromHang:TPCAbstractAbility {

        Vector3 _uppingEndPosition = Vector3.zero;
        float _upingTime= 1.5f;
        float _upingTimeByAnimatorMove = 1f;
        /// <summary>
        /// Infinity keeps both update methods idle until StartUpOnCorner resets the timer to zero.
        /// </summary>
        float _currentTimer = Mathf.Infinity;

        public TPCAbilityClimbingOnCornerFromHang (DataTPC data):base(data) { 
        }

        public override int Codition() {
            if(_tpcData.CurrentAnimationType == AnimationType.climbingHumanStay||_tpcData.CurrentAnimationType == AnimationType.climbingHumanUpFromStay) {
                return 15;
            }
            // The parent polls this every fixed step, even while the ability is idle. Outside the
            // three climbing states it keeps the connection cleared, and during climbingHumanUp it
            // leaves the connection for the walk variant.
            if (_tpcData.CurrentAnimationType != AnimationType.climbingHumanUp) {
                _tpcData.ConnectedToOtherBody = null;
            }
            return 0;
        }

        protected override void Start() {

            // Start needs ConnectedToOtherBody and the local pose set, as the detection abilities
            // do. The pose is kept in the other body's space, so a moving body carries the corner
            // along with it.
            _tpcData.TransformTPC.position= _tpcData.ConnectedToOtherBody.TransformPoint(_tpcData.LocalConnectedPosition);
            _tpcData.TransformTPC.LookAt(_tpcData.TransformTPC.position+_tpcData.ConnectedToOtherBody.TransformVector(_tpcData.LocalConnectedForward), _tpcData.ConnectedToOtherBody.TransformVector(_tpcData.LocalConnectedUp));
            // The end point of the scripted phase is the corner pose position moved two units
            // against gravity and one unit along the character's new forward.
            _uppingEndPosition = _tpcData.ConnectedToOtherBody.TransformPoint(_tpcData.LocalConnectedPosition) - GlobalGravity.GetGravity(_tpcData.TransformTPC.position).normalized * 2    + _tpcData.TransformTPC.forward;
            _tpcData.RigidbodyTPC.velocity = Vector3.zero;
            _currentTimer = Mathf.Infinity;
            StartUpOnCorner();
        }

        protected override void FixedUpdate(float deltaTime) {
            // Velocity is zeroed every fixed step, including idle ones, so the rigidbody does not
            // move the character while this ability is active.
            _tpcData.RigidbodyTPC.velocity = Vector3.zero;
            // This runs only while the timer is between 1 and 1.5 seconds; before that,
            // AnimatorMove advances the timer through root motion.
            if (_currentTimer > _upingTime||_currentTimer< _upingTimeByAnimatorMove) {
                return;
            }
            _currentTimer += deltaTime;
            // At 2 units per second, this half-second phase moves the character at most about one
            // unit toward the end point.
            _tpcData.TransformTPC.position = Vector3.MoveTowards(_tpcData.TransformTPC.position, _uppingEndPosition, deltaTime*2);
            if (_currentTimer>_upingTime) {
                _tpcData.ConnectedToOtherBody = null;
            }
        }

        protected override void Exit() {
            base.Exit();
            _tpcData.ConnectedToOtherBody = null;

        }

        /// <summary>
        /// Root-motion phase: for the first second the animator's position delta is applied
        /// directly to the transform, and the timer advances.
        /// </summary>
        protected override void AnimatorMove(float deltaTime) {
            if (_currentTimer>_upingTimeByAnimatorMove) {
                return;
            }
            _currentTimer += deltaTime;
            
            Vector3 animatorMotion = _tpcData.AnimatorTPC.deltaPosition;
            _tpcData.TransformTPC.position +=  animatorMotion;
        }

        private void StartUpOnCorner () {
            _tpcData.CurrentAnimationType = AnimationType.climbingHumanUpFromStay;
            _currentTimer = 0f;
        }

    }
}
