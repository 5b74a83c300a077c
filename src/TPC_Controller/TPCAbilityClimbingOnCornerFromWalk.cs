/*
 * Lifts the character onto a low ledge reached while walking, while the animation type is
 * climbingHumanUp, which the walking detector sets. On start it snaps to the corner pose stored
 * relative to the connected body and zeroes the timer, leaving the animation type unchanged. Root
 * motion moves the character for the first 0.8 seconds. Fixed steps then slide it toward a point
 * above and ahead of the corner until 1.2 seconds, when the connection is cleared.
 */
using UnityEngine;
using TPC_Animator;
using TPC_Controller;

namespace TPC_Controller {
    public class TPCAbilityClimbingOnCornerFromWalk : TPCAbstractAbility {
        Vector3 _uppingEndPosition = Vector3.zero;
        float _upingTime = 1.2f;
        float _upingTimeByAnimatorMove = 0.8f;
        /// <summary>
        /// Infinity keeps both update methods idle until StartUpOnCorner zeroes the timer.
        /// </summary>
        float _currentTimer = Mathf.Infinity;

        public TPCAbilityClimbingOnCornerFromWalk (DataTPC data) : base(data) {
        }

        public override int Codition () {
            if (_tpcData.CurrentAnimationType == AnimationType.climbingHumanUp) {
                return 15;
            }
            // The parent polls this every fixed step, even while the ability is idle. Outside the
            // three climbing states it clears the connection, and during the hang states it leaves
            // the connection for the hang variant.
            if (_tpcData.CurrentAnimationType != AnimationType.climbingHumanStay && _tpcData.CurrentAnimationType != AnimationType.climbingHumanUpFromStay) {
                _tpcData.ConnectedToOtherBody = null;
            }
            return 0;
        }

        protected override void Start () {
            _tpcData.TransformTPC.position = _tpcData.ConnectedToOtherBody.TransformPoint(_tpcData.LocalConnectedPosition);
            _tpcData.TransformTPC.LookAt(_tpcData.TransformTPC.position + _tpcData.ConnectedToOtherBody.TransformVector(_tpcData.LocalConnectedForward), _tpcData.ConnectedToOtherBody.TransformVector(_tpcData.LocalConnectedUp));
            // This lift is shorter than the hang variant: one unit against gravity plus 0.7 along
            // the new forward.
            _uppingEndPosition = _tpcData.ConnectedToOtherBody.TransformPoint(_tpcData.LocalConnectedPosition) - GlobalGravity.GetGravity(_tpcData.TransformTPC.position).normalized * 1 + _tpcData.TransformTPC.forward * .7f;
            _tpcData.RigidbodyTPC.velocity = Vector3.zero;

            _currentTimer = Mathf.Infinity;
            StartUpOnCorner();
        }

        protected override void FixedUpdate (float deltaTime) {
            _tpcData.RigidbodyTPC.velocity = Vector3.zero;
            // This runs only from 0.8 to 1.2 seconds; at 2 units per second the phase moves the
            // character at most about 0.8 units.
            if (_currentTimer > _upingTime || _currentTimer < _upingTimeByAnimatorMove) {
                return;
            }
            _currentTimer += deltaTime;
            _tpcData.TransformTPC.position = Vector3.MoveTowards(_tpcData.TransformTPC.position, _uppingEndPosition, deltaTime * 2);
            if (_currentTimer > _upingTime) {
                _tpcData.ConnectedToOtherBody = null;
            }
        }

        protected override void Exit () {
            base.Exit();
            _tpcData.ConnectedToOtherBody = null;
        }

        /// <summary>
        /// Root-motion phase: for the first 0.8 seconds the animator's position delta is applied
        /// directly to the transform.
        /// </summary>
        protected override void AnimatorMove (float deltaTime) {
            if (_currentTimer > _upingTimeByAnimatorMove) {
                return;
            }
            _currentTimer += deltaTime;

            Vector3 animatorMotion = _tpcData.AnimatorTPC.deltaPosition;
            _tpcData.TransformTPC.position += animatorMotion;
        }

        /// <summary>
        /// The animation type is left as the walking detector set it; only the timer is restarted.
        /// </summary>
        private void StartUpOnCorner () {
            _currentTimer = 0f;
        }

    }
}
