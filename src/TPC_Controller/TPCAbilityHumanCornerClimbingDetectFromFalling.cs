/*
 * Each fixed step, looks for a ledge in front of the character that it can hang from; its
 * condition is always positive. On a hit it switches the shared animation type to the hanging
 * state and connects the character to the hit body. It stores the hang pose in that body's local
 * space, where the climbing abilities read it. DetectCorner is static so that the walking detector
 * can reuse it with a smaller height.
 */
using UnityEngine;

namespace TPC_Controller {
    public class TPCAbilityHumanCornerClimbingDetectFromFalling : TPCAbstractAbility {
        public TPCAbilityHumanCornerClimbingDetectFromFalling(DataTPC data) : base(data) { }
        public override int Codition() {
            return 1;
        }

        protected override void FixedUpdate(float deltaTime) {
            Vector3 cornerPoint;
            Vector3 characterLoockVector;
            Transform otherBody = null;

            if (DetectCorner(_tpcData.TransformTPC, 2f, out cornerPoint, out characterLoockVector,out otherBody)) {
                _tpcData.CurrentAnimationType = TPC_Animator.AnimationType.climbingHumanStay;
                _tpcData.ConnectedToOtherBody = otherBody;
                // The hang position is 1.5 units below the corner along gravity and half a unit
                // back from the wall along the look vector.
                _tpcData.LocalConnectedPosition = otherBody.InverseTransformPoint(cornerPoint + GlobalGravity.GetGravity(_tpcData.TransformTPC.position).normalized * 1.5f -characterLoockVector*.5f);
                _tpcData.LocalConnectedForward = otherBody.InverseTransformVector(characterLoockVector);
                _tpcData.LocalConnectedUp = otherBody.InverseTransformVector(-GlobalGravity.GetGravity(_tpcData.TransformTPC.position).normalized);
                _tpcData.RigidbodyTPC.velocity = Vector3.zero;
            }
        }

        /// <summary>
        /// Uses three raycasts against layer mask 1, the Default layer, in the gravity frame;
        /// height sets how far above the character the ledge is sought.
        /// </summary>
        public static bool DetectCorner(Transform character, float height, out Vector3 cornerPoint, out Vector3 characterLoockVector, out Transform otherBody) {
            cornerPoint = Vector3.zero;
            characterLoockVector = Vector3.zero;
            otherBody = null;

            Vector3 gravitation = GlobalGravity.GetGravity(character.position).normalized;
            // Only an upright character qualifies: its up vector must be within 10 degrees of
            // -gravity.
            if (Vector3.Angle(-gravitation, character.up) > 10f) {
                return false;
            }
            float raycastDist = height;
            float testingHeight = raycastDist*1.25f;
            float reyastFront = 1f;

            // Probe 1 requires a clear forward ray at 1.25 times height above the position, so
            // there is open space above the ledge. For example, a height of 2 checks 2.5 units up.
            if (Physics.Raycast(character.position-gravitation* testingHeight, character.forward, reyastFront, 1)) {
                return false;
            }
            
            RaycastHit hit;
            Vector3 testPointOnLedge;
            Vector3 testPointAtWall;
            Vector3 wallNormal;

            // Probe 2 starts one unit forward from that high point and casts one unit along
            // gravity to find the ledge top. The top must therefore lie between 1.25 times height
            // above the position and one unit lower.
            if (Physics.Raycast(character.position - gravitation * testingHeight + character.forward * reyastFront, gravitation, out hit, reyastFront, 1)) {

                testPointOnLedge = hit.point;

                // Probe 3 casts forward at height to find the wall face. Any face turned more than
                // 65 degrees away from facing the character is rejected.
                if (Physics.Raycast(character.position - gravitation * raycastDist , character.forward, out hit, reyastFront, 1)) {
                    if (Vector3.Angle(-hit.normal, character.forward) > (90f - 25f)) {
                        return false;
                    }
                    testPointAtWall = hit.point;
                    wallNormal = hit.normal;
                } else {
                    return false;
                }
            } else {
                return false;
            }

            // At this point hit holds the wall hit from probe 3, so the wall's transform becomes
            // the connected body.
            otherBody = hit.transform;

            // The look direction is the wall's inward normal, flattened onto the plane
            // perpendicular to gravity.
            characterLoockVector = Vector3.ProjectOnPlane(-wallNormal, -gravitation).normalized;
            // The corner is the wall hit point moved against gravity by the height difference,
            // measured along gravity, between the ledge-top hit and the wall hit.
            cornerPoint = Vector3.Distance(Vector3.Project(testPointOnLedge, gravitation), Vector3.Project(testPointAtWall, gravitation)) * -gravitation + testPointAtWall;
            return true;
        }
    }
}
