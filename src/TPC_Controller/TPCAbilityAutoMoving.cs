/*
 * Steers the character toward the target stored in the shared data by writing forward, strafe and
 * turn axes each fixed step, while feet are on the ground and a target is set. In the default mode
 * a target completes by reaching its end point while facing its end direction. In distance mode it
 * completes by standing between the minimum and maximum distance while facing the point.
 * Completion or timeout calls OnComplite with true or false. After that, _delay counts down and
 * the target is cleared when it runs out, which drops the condition to zero and ends this ability.
 */
using UnityEngine;

namespace TPC_Controller {
    public class TPCAbilityAutoMoving : TPCAbstractAbility {
        private const float _stbilizationConst = 0.3f;
        float _stabilizationDelay = 0.3f;
        /// <summary>
        /// A negative value means steering is in progress. Zero or more means the target has
        /// finished and the ability is waiting this many seconds before clearing it.
        /// </summary>
        float _delay = -1f;

        public TPCAbilityAutoMoving(DataTPC data) :base(data) {
        }

        public override int Codition() {
            if (_tpcData.isFootsOnGround&&_tpcData.autoMoveTarget!=null) {
                return 30;
            }
            return 0;
        }

        /// <summary>
        /// Resets the waiting state so that the next target starts steering at once.
        /// </summary>
        protected override void Exit() {
            base.Exit();
            _tpcData.MoveAxis.ForwardAxis = 0f;
            _tpcData.MoveAxis.TurnAxis = 0f;
            _tpcData.MoveAxis.StrafeAxis = 0f;
            _stabilizationDelay = _stbilizationConst;
            _delay = -1f;
        }

        protected override void FixedUpdate(float deltaTime) {
            // While waiting, no axes are written. The target is cleared on the step where the
            // countdown falls below zero; a value of 0 set on timeout clears it on the very next
            // step.
            if (_delay >= 0f) {
                _delay -= deltaTime;
                if (_delay < 0f) {
                    _tpcData.autoMoveTarget = null;
                }
                return;
            }
            // BreakTime is compared with absolute game time. On timeout the result false is
            // reported and _delay is set to 0, so the target is cleared on the next step.
            if (Time.time > _tpcData.autoMoveTarget.BreakTime) {
                if (_tpcData.autoMoveTarget.OnComplite != null) {
                    _tpcData.autoMoveTarget.OnComplite.Invoke(false);
                }
                _delay = 0f;
                return;
            }

            if (_tpcData.autoMoveTarget.Type == AutoMoveTarget.CompleteTypes.byMaxAndMinDist) {
                UpdateInDistMode(deltaTime);
                return;
            }

            // The end point is shifted down by one unit of the human object's up vector before
            // being converted into the character's local space, so the transform is steered to a
            // point below EndPoint.
            Vector3 localtarget = _tpcData.TransformTPC.InverseTransformPoint(_tpcData.autoMoveTarget.EndPoint- _tpcData.HumanInteractiveObject.ObjTransform.up);

            Vector3 localTargetForward = _tpcData.TransformTPC.InverseTransformVector(_tpcData.autoMoveTarget.EndForward);

            // Arrival needs a squared local distance under 0.1 (about 0.32 units) and the end
            // direction within roughly 26 degrees of forward (local z above 0.9). Completion then
            // also waits until the squared speed drops under 0.5.
            if(localtarget.sqrMagnitude <0.1f&& localTargetForward.z > 0.9f) {
                //stabilization
                if (_tpcData.RigidbodyTPC.velocity.sqrMagnitude < 0.5f) {
                    if (_tpcData.autoMoveTarget.OnComplite != null) {
                        _tpcData.autoMoveTarget.OnComplite.Invoke(true);
                    } 
                    _delay = _tpcData.autoMoveTarget.DelayAfterComplited;
                    _tpcData.MoveAxis.ForwardAxis = 0f;
                    _tpcData.MoveAxis.TurnAxis = 0f;
                    _tpcData.MoveAxis.StrafeAxis = 0f;
                    return;
                }
            }
            _stabilizationDelay = _stbilizationConst;

            float speed = _tpcData.autoMoveTarget.Speed;
            
            // Speed is reduced near the target: under 1 unit it is 0.2, and from 1 to 3 units it
            // is 0.5, each capped at the target's Speed. With a Speed of 0.3, these become 0.2 and
            // 0.3.
            if(localtarget.magnitude < 3) {
                if (localtarget.magnitude < 1f) {
                    speed = Mathf.Clamp(.2f, 0f, _tpcData.autoMoveTarget.Speed);
                } else {
                    speed = Mathf.Clamp(.5f, 0f, _tpcData.autoMoveTarget.Speed);
                }
            }

            // Forward and strafe take the normalized local direction scaled by speed. A target 45
            // degrees ahead-right at speed 0.5 gives about 0.35 on each axis. The normalization
            // includes the local y offset, so a height difference shrinks both axes.
            if (Mathf.Abs(localtarget.normalized.z)>0) {
                _tpcData.MoveAxis.ForwardAxis = localtarget.normalized.z* speed; ;
            } else {
                _tpcData.MoveAxis.ForwardAxis = 0f;
            }
            if (Mathf.Abs(localtarget.normalized.x) > 0) {
                _tpcData.MoveAxis.StrafeAxis = localtarget.normalized.x * speed;
            } else {
                _tpcData.MoveAxis.StrafeAxis = 0f;
            }

            // If the end direction points ahead, the character turns by its local x until it falls
            // within the 0.9 band. If it points behind, the turn is at full rate toward its side,
            // and an x of exactly zero gives -1.
            if (localTargetForward.normalized.z > 0) {
                if (localTargetForward.normalized.z <= 0.9f) {
                    _tpcData.MoveAxis.TurnAxis = localTargetForward.normalized.x;
                } else {
                    _tpcData.MoveAxis.TurnAxis = 0f;
                }
            } else {
                if (localTargetForward.x > 0) {
                    _tpcData.MoveAxis.TurnAxis = 1f;
                } else {
                    _tpcData.MoveAxis.TurnAxis = -1f;
                }
            }
        }

        /// <summary>
        /// Distance mode aims at EndPoint itself and ignores EndForward. It succeeds once the
        /// horizontal distance is strictly between MinDist and MaxDist and the point is within
        /// about 26 degrees of straight ahead.
        /// </summary>
        void UpdateInDistMode(float deltaTime) {
            Vector3 localtarget = _tpcData.TransformTPC.InverseTransformPoint(_tpcData.autoMoveTarget.EndPoint);

            // Within MaxDist, measured with height included, a point more than 0.3 below or 2
            // above the character's origin along local y is reported as failure.
            if(localtarget.magnitude < _tpcData.autoMoveTarget.MaxDist) {
                if (localtarget.y < -0.3f||localtarget.y>2f) {
                    if (_tpcData.autoMoveTarget.OnComplite != null) {
                        _tpcData.autoMoveTarget.OnComplite.Invoke(false);
                    }
                    _delay = 0f;
                    return;
                }
            }
            // Height is dropped after the check above, so all later distances and directions are
            // horizontal in the character's frame.
            localtarget.y = 0;
            if (localtarget.magnitude < _tpcData.autoMoveTarget.MaxDist && localtarget.magnitude > _tpcData.autoMoveTarget.MinDist) {
                if (localtarget.normalized.z > .9f) {

                    if (_tpcData.autoMoveTarget.OnComplite != null) {
                        _tpcData.autoMoveTarget.OnComplite.Invoke(true);
                    }
                    _delay = _tpcData.autoMoveTarget.DelayAfterComplited;
                    _tpcData.MoveAxis.ForwardAxis = 0f;
                    _tpcData.MoveAxis.TurnAxis = 0f;
                    _tpcData.MoveAxis.StrafeAxis = 0f;
                    return;
                }
            }


            
            // Example: MinDist 1 and MaxDist 3 give a middle of 2. Speed then becomes 0.5 under 5
            // units and 0.2 under 2.5 units, each capped at Speed.
            float globalMiddlDist = (_tpcData.autoMoveTarget.MaxDist + _tpcData.autoMoveTarget.MinDist)/2;
            float speed = _tpcData.autoMoveTarget.Speed;
            if (localtarget.magnitude < 3+globalMiddlDist) {
                if (localtarget.magnitude < .5f+globalMiddlDist) {
                    speed = Mathf.Clamp(.2f, 0f, _tpcData.autoMoveTarget.Speed);
                } else {
                    speed = Mathf.Clamp(.5f, 0f, _tpcData.autoMoveTarget.Speed);
                }
            }

            // Under 80% of the middle distance the character backs off: a point ahead gives -speed
            // and one behind gives +speed. Otherwise it walks forward only when the point is
            // within about 37 degrees ahead and its squared distance exceeds 1.2 times the middle.
            // In every other case ForwardAxis keeps its previous value.
            if (localtarget.magnitude < globalMiddlDist*0.8f) {
                
                    if(localtarget.z> 0f) {
                        _tpcData.MoveAxis.ForwardAxis = -speed;
                    } else {
                        _tpcData.MoveAxis.ForwardAxis = speed;
                    }
            } else {
                if (localtarget.normalized.z>0.8&& localtarget.sqrMagnitude> globalMiddlDist * 1.2f) {
                    _tpcData.MoveAxis.ForwardAxis = speed;
                }
            }

            // The turn is toward the point, clamped to 0.8 either way; a point behind turns at 0.8
            // toward its side. StrafeAxis is never written in this mode and keeps its previous
            // value.
            if (localtarget.normalized.z > 0) {
                _tpcData.MoveAxis.TurnAxis = Mathf.Clamp(localtarget.normalized.x,-0.8f, 0.8f);
            } else {
                if (localtarget.x > 0) {
                    _tpcData.MoveAxis.TurnAxis = +0.8f;
                } else {
                    _tpcData.MoveAxis.TurnAxis = -0.8f;
                }
            }
        }
    }
}
