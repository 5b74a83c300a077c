/*
 * Adjusts a velocity so that the next position stays outside a radius around a blocking transform.
 * When the blocker is a Human, the step is instead limited to the gap between the current position
 * and the blocker's radius. Once the blocker is gone or that Human is dead, the block disables
 * itself for good and passes velocities through unchanged.
 */
using UnityEngine;
using TPC_Controller.DZInteractiveObject;

namespace TPC_Controller {
    public class TPCMoveBlock {
        Transform _blockObject = null;
        float _radius = 0f;
        Human _human = null;
        Human _humanBlocker = null;
        bool _disabled = false;

        public TPCMoveBlock (Transform blockObject, float radius, Human human) {
            _blockObject = blockObject;
            _radius = radius;
            _human = human;

            _humanBlocker = InteractiveObject.Get(blockObject) as Human;
        }

        public Vector3 RecalcVelocity (Vector3 position, Vector3 velocity, float deltaTime) {
            if (_disabled) return velocity;
            // && binds tighter than ||, so this reads as: no blocker, or a Human blocker that is
            // dead.
            if (_blockObject == null || _humanBlocker != null&&_humanBlocker.Data.CurrentRagdollState == DataTPC.RagdollState.dead) {
                _disabled = true;
                return velocity;
            }

            Vector3 target = position + velocity * deltaTime;
            Vector3 localVectorBlockerAndTargetPoint = _blockObject.position - target;
            float dist = localVectorBlockerAndTargetPoint.magnitude;

            // Example: with radius 1 and a predicted point 0.6 from a plain blocker, the target is
            // moved out along the same line to 1 unit from the blocker.
            if (dist > _radius) return velocity;

            if (_humanBlocker == null) {
                target = _blockObject.position - localVectorBlockerAndTargetPoint.normalized * _radius;
            } else {
                // For a Human the target is the point on the line toward the blocker that stops
                // radius short of it, whatever velocity was requested. If the character is already
                // inside the radius, dist is negative and the target lies behind, so the result
                // pushes away.
                dist = (_blockObject.position - position).magnitude;
                dist -= _radius;
                target = position + (_blockObject.position - position).normalized * dist;
            }

            // deltaTime must be non-zero; the result is the velocity that reaches the target in
            // one step.
            velocity = (target - position) / deltaTime;

            return velocity;
        }
    }
}
