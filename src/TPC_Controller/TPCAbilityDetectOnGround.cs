/*
 * Always active, because its condition is a constant positive value. Each fixed step it updates
 * the shared isFootsOnGround flag with one raycast along local gravity against the Default layer.
 */
using UnityEngine;

namespace TPC_Controller {
    public class TPCAbilityDetectOnGround : TPCAbstractAbility {

        public TPCAbilityDetectOnGround(DataTPC data):base(data) {
        }

        public override int Codition() {
            return 7;
        }
        protected override void FixedUpdate (float deltaTime) {
            CheckGroundState(GlobalGravity.GetGravity(_tpcData.TransformTPC.position));
        }
        private void CheckGroundState (Vector3 gravitation) {
            RaycastHit hit = new RaycastHit();
            // layerMask starts at -1, so the Default layer mask is always the one used.
            int layerMask = -1;
            if (layerMask == -1) {
                layerMask = LayerMask.GetMask("Default");
            }
            float groundCheckDist = 1f;
            // In the air, the probe length is the distance covered in one physics step, clamped to
            // 0.2 to 100. For example, falling at 15 units per second with a 0.02 s step gives
            // 0.3.
            if (!_tpcData.isFootsOnGround) {
                groundCheckDist = Mathf.Clamp(_tpcData.RigidbodyTPC.velocity.magnitude * Time.fixedDeltaTime, .2f, 100f);
            }

            // Moving faster than 4 units per second at more than 110 degrees from gravity, which
            // means with a component against gravity, counts as airborne without any raycast.
            if (_tpcData.RigidbodyTPC.velocity.magnitude > 4) {
                if (Vector3.Angle(_tpcData.RigidbodyTPC.velocity, gravitation) > 90 + 20) {
                    if (_tpcData.isFootsOnGround) _tpcData.isFootsOnGround = false;
                    return;
                }
            }

            float dist = 0f;
            // The ray starts one unit back along -gravity and its length adds that unit, so
            // hit.distance - 1 is the gap below the position. A miss counts as exactly the probe
            // length, which fails the strict check below.
            if (Physics.Raycast(_tpcData.TransformTPC.position - gravitation.normalized * 1, gravitation.normalized, out hit, 1f + groundCheckDist, layerMask)) {
                dist = hit.distance - 1;
            } else {
                dist = groundCheckDist;
            }

            if (dist < groundCheckDist) {
                _tpcData.isFootsOnGround = true;
            }
            else{
                _tpcData.isFootsOnGround = false;
            }
        }
    }
}
