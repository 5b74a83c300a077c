/*
 * Finds and caches a navmesh route for one agent and hands out the direction to its next waypoint.
 * DistByNav holds the remaining route length. A fresh route is computed at most every half second
 * unless forceMode is set. Calls in between reuse the cached waypoints, dropping those the agent
 * has come within one unit of. When the list is empty, the direction points straight at the
 * requested point.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

namespace TPC_Controller.AI
{
    public class PathFinderHelper
    {
        List<Vector3> _path = new List<Vector3>();
        float _nextTimeUpdateNVPath;
        const float _updateInterval = 0.5f;
        float _distByNav;
        Transform transOfAgent;
        bool _noDistWhenNoPath;
        /// <summary>
        /// When true, the raw requested point is appended after the navmesh corners.
        /// </summary>
        bool _forceAddEndPoint = true;

        public PathFinderHelper(Transform agent, bool noDistWhenNoPath = false)
        {
            transOfAgent = agent;
            _noDistWhenNoPath = noDistWhenNoPath;
        }

        public float DistByNav
        {
            get
            {
                return _distByNav;
            }
        }

        public bool ForceAddEndPoint
        {
            get
            {
                return _forceAddEndPoint;
            }

            set
            {
                _forceAddEndPoint = value;
            }
        }

        public Vector3 GetNavMoveDirectionToPoint(Vector3 point, bool forceMode = false)
        {
            // Between recalculations only the cached list is trimmed; _path[0] is read only after
            // CheckPathComplited reports the list non-empty.
            if (Time.time < _nextTimeUpdateNVPath && forceMode == false)
            {
                if (CheckPathComplited())
                {
                    return (point - transOfAgent.position).normalized;
                }
                else
                {
                    return (_path[0] - transOfAgent.position).normalized;
                }
            }
            _path.Clear();

            CalculatePath(point);
            _nextTimeUpdateNVPath = Time.time + _updateInterval;
            if (CheckPathComplited())
            {
                return (point - transOfAgent.position).normalized;
            }
            else
            {
                return (_path[0] - transOfAgent.position).normalized;
            }
        }

        bool CheckPathComplited()
        {
            bool updatePathLength = false;

            // sqrMagnitude < 1 means closer than one unit; the loop stops at the first waypoint
            // still farther away, so later close ones stay.
            while (_path.Count > 0 && (_path[0] - transOfAgent.position).sqrMagnitude < 1)
            {
                _path.RemoveAt(0);
                updatePathLength = true;
            }
            // The length is re-summed only when a waypoint was removed.
            if (updatePathLength)
            {
                RecalcPathLength();
            }
            if (_path.Count == 0)
            {
                return true;
            }
            return false;
        }

        void CalculatePath(Vector3 point)
        {
            _path.Clear();
            // This is the fallback distance if no route is accepted below: the straight line, or 0
            // with noDistWhenNoPath, which lets callers treat an unreachable point as reached.
            _distByNav = Vector3.Distance(point, transOfAgent.position);
            if (_noDistWhenNoPath)
            {
                _distByNav = 0;
            }
            NavMeshPath path = new NavMeshPath();
            NavMeshHit hitEnd;
            NavMeshHit hit;
            
            // Both ends must snap to the navmesh within 3 units, using area mask 1.
            if (NavMesh.SamplePosition(point, out hitEnd, 3, 1) && NavMesh.SamplePosition(transOfAgent.position, out hit, 3, 1))
            {
                if (NavMesh.CalculatePath(hit.position, hitEnd.position, 1, path))
                {
                    // A route that stops a unit or more short of the snapped end is discarded,
                    // leaving the list empty.
                    if (Vector3.Distance(path.corners[path.corners.Length-1], hitEnd.position)<1f)
                    {
                        // The agent's own position and its snapped position lead the list; the
                        // first is at zero distance and is dropped by the CheckPathComplited call
                        // that follows in GetNavMoveDirectionToPoint.
                        _path.Add(transOfAgent.position);
                        _path.Add(hit.position);
                        _path.AddRange(path.corners);
                        if (_forceAddEndPoint)
                        {
                            _path.Add(point);
                        }
                        RecalcPathLength();
                    }
                }
            }

        }

        void RecalcPathLength()
        {
            // Sums segment lengths from the agent through each waypoint in order; e.g. agent at
            // origin with waypoints (3,0,0) and (3,0,4) gives 3 + 4 = 7.
            Vector3 startPath = transOfAgent.position;
            _distByNav = 0;
            foreach (Vector3 stone in _path)
            {
                _distByNav += Vector3.Distance(startPath, stone);
                startPath = stone;
            }
        }
        
    }
}
