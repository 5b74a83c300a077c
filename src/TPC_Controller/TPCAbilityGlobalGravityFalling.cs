/*
 * While feet are off the ground, applies the position-dependent gravity as an acceleration each
 * fixed step. If the body stays nearly still in the air for one second, its position is nudged by
 * a random offset of up to 0.1 per axis. The nudge repeats every half second while it stays still.
 */
using UnityEngine;

namespace TPC_Controller {
    public class TPCAbilityGlobalGravityFalling : TPCAbstractAbility {
        float _resetTime = 1;

        public TPCAbilityGlobalGravityFalling (DataTPC data) : base(data) { }

        public override int Codition () {
            if (!_tpcData.isFootsOnGround) {
                return 5;
            }
            return 0;
        }

        protected override void FixedUpdate (float deltaTime) {
            Vector3 gravitation = GlobalGravity.GetGravity(_tpcData.TransformTPC.position);
            _tpcData.RigidbodyTPC.AddForce(gravitation, ForceMode.Acceleration);

            // A squared speed under 0.001 is a speed under about 0.03; any faster movement
            // restores the one-second wait.
            if (_tpcData.RigidbodyTPC.velocity.sqrMagnitude < 0.001f) {
                _resetTime -= deltaTime;
                if (_resetTime < 0f) {
                    _resetTime = 0.5f;
                    _tpcData.TransformTPC.position += new Vector3(Random.Range(-0.1f, 0.1f), Random.Range(-0.1f, 0.1f), Random.Range(-0.1f, 0.1f));
                }
            }
            else {
                _resetTime = 1f;   
            }
        }
    }
}
