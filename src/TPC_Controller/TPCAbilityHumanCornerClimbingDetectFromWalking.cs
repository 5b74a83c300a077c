/*
 * While ForwardAxis is positive, runs the shared corner test each fixed step with height 1. That
 * puts the free ray at 1.25 units and the ledge top between 0.25 and 1.25 units above the
 * position. On a hit it sets climbingHumanUp, which starts the walk climbing ability, connects to
 * the wall body and stores the start pose in that body's space.
 */
using UnityEngine;
using TPC_Animator;

namespace TPC_Controller {
    public class TPCAbilityHumanCornerClimbingDetectFromWalking : TPCAbstractAbility {

        public TPCAbilityHumanCornerClimbingDetectFromWalking(DataTPC data) : base(data) { }
        public override int Codition() {
            if (_tpcData.MoveAxis.ForwardAxis > 0f) { 
                return 1;
            }
            return 0;
        }

        protected override void FixedUpdate(float deltaTime) {
            Vector3 cornerPoint;
            Vector3 characterLoockVector;
            Transform otherBody = null;

            if (TPCAbilityHumanCornerClimbingDetectFromFalling.DetectCorner(_tpcData.TransformTPC, 1f, out cornerPoint, out characterLoockVector, out otherBody)) {
                
                _tpcData.CurrentAnimationType = TPC_Animator.AnimationType.climbingHumanUp;
                _tpcData.ConnectedToOtherBody = otherBody;
                // The start position is 0.8 units below the corner along gravity and half a unit
                // back, which is shallower than the 1.5 used when hanging.
                _tpcData.LocalConnectedPosition = otherBody.InverseTransformPoint(cornerPoint + GlobalGravity.GetGravity(_tpcData.TransformTPC.position).normalized * .8f - characterLoockVector * .5f);
                _tpcData.LocalConnectedForward = otherBody.InverseTransformVector(characterLoockVector);
                _tpcData.LocalConnectedUp = otherBody.InverseTransformVector(-GlobalGravity.GetGravity(_tpcData.TransformTPC.position).normalized);
                _tpcData.RigidbodyTPC.velocity = Vector3.zero;
            }
        }
    }
}
