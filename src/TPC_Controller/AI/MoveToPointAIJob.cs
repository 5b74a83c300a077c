/*
 * Steers an AI-controlled human toward Point by turning navigation directions into movement axes.
 * Start must run first, because it creates the PathFinderHelper that Update queries. Update does
 * nothing until the delay set in Start has passed. Each call then asks the helper for a direction
 * and converts it to the agent's local space. It walks toward that direction or turns in place,
 * and finishes once the navigation distance drops below one unit.
 */
using UnityEngine;
using UnityEngine.AI;

namespace TPC_Controller.AI
{
    public class MoveToPointAIJob : AbstractAIJob
    {
        Vector3 _point;
        PathFinderHelper _pathFinder;
        float _speed = 1;
        float nextTimeUpdate;
        float updateInterval = 0.1f;

        public MoveToPointAIJob()
        {
        }

        public Vector3 Point
        {
            get
            {
                return _point;
            }

            set
            {
                _point = value;
            }
        }


        public override void Update(float deltaTime)
        {
            if (Time.time < nextTimeUpdate)
            {
                return;
            }

           
                Vector3 dir = _pathFinder.GetNavMoveDirectionToPoint(Point);
                // In local space z is the forward component and x the sideways one, which the
                // branches below test.
                dir = _aiController.transform.InverseTransformVector(dir);
                // The helper is built with noDistWhenNoPath, so when no navmesh route is found
                // DistByNav is 0 and the job completes at once.
                if (_pathFinder.DistByNav < 1)
                {
                    Complite(true);
                    return;
                }
                if (_aiController.Human.Actions.Moving.Move == null)
                {
                    return;
                }
                // Target ahead: turn and strafe both follow the sideways part; e.g. local dir
                // (0.6, 0, 0.8) gives turn 0.6 and forward 0.8 × 0.5 = 0.4.
                if (dir.z > 0)
                {
                    _aiController.Human.Actions.Moving.Move.TurnAxis = dir.normalized.x;
                    _aiController.Human.Actions.Moving.Move.StrafeAxis = dir.normalized.x;
                    float speedK = 0.5f;
                    if (_pathFinder.DistByNav > 15)
                    {
                        speedK = 0.8f;
                    }
                    _aiController.Human.Actions.Moving.Move.ForwardAxis = dir.normalized.z * speedK;
                }
                else
                {
                    // Target behind: stand still and turn at full rate toward the side it lies on.
                    _aiController.Human.Actions.Moving.Move.ForwardAxis = 0;
                    _aiController.Human.Actions.Moving.Move.StrafeAxis = 0;
                    if (dir.x > 0)
                    {
                        _aiController.Human.Actions.Moving.Move.TurnAxis = 1;
                    }
                    else
                    {
                        _aiController.Human.Actions.Moving.Move.TurnAxis = -1;
                    }
                }
           
        }

        public override void Start(AIController aiController)
        {
            base.Start(aiController);
            _pathFinder = new PathFinderHelper(_aiController.transform, true);
            // Without the raw end point, the route stops at the navmesh corner nearest the target.
            _pathFinder.ForceAddEndPoint = false;
            nextTimeUpdate = Time.time + updateInterval;
        }

        public override void Complite(bool result)
        {
            // The axes are zeroed so the character does not keep walking after the job ends.
            base.Complite(result);
            if (_aiController.Human.Actions.Moving.Move != null)
            {
                _aiController.Human.Actions.Moving.Move.ForwardAxis = 0;
                _aiController.Human.Actions.Moving.Move.TurnAxis = 0;
                _aiController.Human.Actions.Moving.Move.StrafeAxis = 0;
            }
        }
    }
}
