/*
 * Describes a scripted movement goal for a character. It holds a target transform, a speed and an
 * absolute give-up time, plus either a final facing direction or a band of distances to end in.
 * The constructors set every field, which is then exposed read-only, except for the OnComplite
 * callback.
 */
using UnityEngine;

namespace TPC_Controller
{
    public class AutoMoveTarget
    {
        public enum CompleteTypes
        {
            byDirectionAndPoint,
            byMaxAndMinDist
        }
        private CompleteTypes _type;

        private float _maxDist = 1f;
        private float _minDist = 0.5f;
        private Transform _objTransform;
        private Vector3 _endForward = Vector3.forward;
        private float _speed = 1f;
        private float _breakTime = 3f;
        private float _delayAfterComplited = 1f;
        public System.Action<bool> OnComplite = null;
        /// <summary>
        /// Direction-based goal; _type keeps its default value, byDirectionAndPoint, which is the
        /// first enum member.
        /// </summary>
        public AutoMoveTarget(Transform objTrans ,Vector3 endForward, float speed = 0.5f, float maxTime = 2f)
        {
            _objTransform = objTrans;
            _endForward = endForward;
            _speed = speed;
            // Stored as an absolute time: created at Time.time 10 with the default 2, the break
            // time is 12.
            _breakTime = Time.time + maxTime;
        }
        public AutoMoveTarget(Transform objTrans, float maxDist, float minDist, float speed = 0.5f, float maxTime = 2f)
        {
            _type = CompleteTypes.byMaxAndMinDist;
            _objTransform = objTrans;
            _maxDist = maxDist;
            _minDist = minDist;
            _speed = speed;
            _breakTime = Time.time + maxTime;
        }
        public CompleteTypes Type { get { return _type; } }
        public float MaxDist { get { return _maxDist; } }
        public float MinDist { get { return _minDist; } }
        /// <summary>
        /// Read from the transform on each access, so a moving target moves the end point too.
        /// </summary>
        public Vector3 EndPoint { get { return _objTransform.position; } }
        public Vector3 EndForward { get { return _endForward; } }
        public float Speed { get { return _speed; } }
        public float BreakTime { get { return _breakTime; } }
        public float DelayAfterComplited { get { return _delayAfterComplited; } }
    }
}
