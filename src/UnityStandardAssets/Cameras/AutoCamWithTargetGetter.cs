using Cinemachine;
using UnityEngine;
using UnityStandardAssets.Cameras;
#pragma warning disable 618, 649
namespace UnityStandardAssets.Cameras
{
    /// <summary>
    /// A camera rig built on the standard pivot rig. The rig's position and rotation ease toward
    /// the target, and the virtual camera sits below a pivot.
    /// </summary>
    [ExecuteInEditMode]
    public class AutoCamWithTargetGetter : PivotBasedCameraRig
    {

        [SerializeField]
        private float m_MoveSpeed = 3;                      // How fast the rig will move to keep up with target's position.
        [SerializeField]
        private float m_TurnSpeed = 1;                      // How fast the rig will turn to keep up with target's rotation.
        [SerializeField]
        private float m_RollSpeed = 0.2f;                   // How fast the rig will roll (around Z axis) to match target's roll.
        [SerializeField]
        private bool m_FollowTilt = true;                   // Whether the rig will tilt (around X axis) with the target.
        [SerializeField]
        private float m_SpinTurnLimit = 90;					// The threshold beyond which the camera stops following the target's rotation. (used in situations where a car spins out, for example)
        [SerializeField]
        private float m_TargetVelocityLowerLimit = 4f;      // the minimum velocity above which the camera turns towards the object's velocity direction (rather than the object's forward direction)
        [SerializeField]
        private float m_SmoothTurnTime = 0.2f;              // the smoothing for the camera's rotation

        [SerializeField] private bool m_FollowVelocity = false;              // Whether the rig will rotate in the direction of the target's velocity, or the direction the target is facing.

        private float m_LastFlatAngle;						// The relative angle of the target from the previous frame.
        private float m_CurrentTurnAmount;					// How much to turn the camera
        private float m_TurnSpeedVelocityChange;			// The change in the turn speed velocity
        private Vector3 m_RollUp = Vector3.up;				// The roll of the camera around the z axis ( generally this will always just be up )


        public Transform Target => m_Target;

        protected override void Awake()
        {
            // Needs a CinemachineVirtualCamera child whose parent is the pivot; without one this
            // throws in Awake.
            m_Cam = GetComponentInChildren<CinemachineVirtualCamera>().transform;
            m_Pivot = m_Cam.parent;
        }
        protected override void FollowTarget(float deltaTime)
        {
            // A zero deltaTime would divide by zero in spinTurnAmount below.
            if (deltaTime <= 0 || m_Target == null)
                return;

            Vector3 targetForward = m_Target.forward;
            Vector3 targetUp = m_Target.up;

            // The velocity branch reads targetRigidbody, which must be set when m_FollowVelocity
            // is on.
            if (m_FollowVelocity && Application.isPlaying)
            {
                if (targetRigidbody.velocity.magnitude > m_TargetVelocityLowerLimit)
                {
                    targetForward = targetRigidbody.velocity.normalized;
                    targetUp = Vector3.up;
                }
                else
                {
                    targetUp = Vector3.up;
                }
                m_CurrentTurnAmount = Mathf.SmoothDamp(m_CurrentTurnAmount, 1, ref m_TurnSpeedVelocityChange, m_SmoothTurnTime);
            }
            else
            {
                // we're in 'follow rotation' mode, so we can use the targets forward and up vectors
                // to determine which way to rotate.

                // the target's heading on the horizontal plane, in degrees
                float slipFactor = Mathf.Atan2(targetForward.x, targetForward.z) * Mathf.Rad2Deg;

                float angleDiff = Mathf.Abs(Mathf.DeltaAngle(m_LastFlatAngle, slipFactor));

                // calculate the turn amounts based on the angle of difference multiplied by the reaction speed
                // to prevent the camera spinning around (DeltaAngle always returns the
                // smallest possible angle, so 179 and -179 are only 2 degrees apart and
                // the camera would spin around the wrong way to correct for this)

                float spinTurnAmount = angleDiff/deltaTime;

                float targetTurnAmount;
                if (m_SpinTurnLimit > 0)
                {
                    // adjust the turn amount based on whether the angle exceeds the spin turn limit
                    float spinBias = Mathf.InverseLerp(m_SpinTurnLimit, m_SpinTurnLimit*0.75f, spinTurnAmount);
                    targetTurnAmount = spinBias;
                    // choose a different reaction speed if we are NOT turning, vs if we are turning
                    // (this helps the camera stay pointing the same way when the cart hits sudden bumps)
                    float slideBias = m_CurrentTurnAmount > spinBias ? 0.1f : 1;
                    float turnReactSpeed = slideBias;
                    if (!Application.isPlaying)
                    {
                        // (don't smooth it when changing the value in the editor)
                        m_CurrentTurnAmount = spinBias;
                    }
                    else
                    {
                        // when in play mode, smoothly interpolate towards the target turn amount
                        m_CurrentTurnAmount = Mathf.SmoothDamp(m_CurrentTurnAmount, targetTurnAmount, ref m_TurnSpeedVelocityChange, turnReactSpeed);
                    }
                }
                else
                {
                    // apply full turn amount for infinite spin turn limit (similar to follow velocity setting)
                    m_CurrentTurnAmount = 1;
                }
                m_LastFlatAngle = slipFactor;
            }
            // This eases the rig toward the target rather than snapping to it. The fraction
            // deltaTime*m_MoveSpeed must stay at or below 1, or the lerp clamps to the target.
            transform.position = Vector3.Lerp(transform.position, m_Target.position, deltaTime*m_MoveSpeed);

            // camera can tilt to match the cart's roll
            if (!m_FollowTilt)
            {
                targetForward.y = 0;
                // Without tilt, a target facing straight up or down has no flat heading, so the
                // rig keeps its own forward.
                if (targetForward.sqrMagnitude < float.Epsilon)
                {
                    targetForward = transform.forward;
                }
            }

            // camera can roll the horizon to match the cart's roll
            var rollRotation = Quaternion.LookRotation(targetForward, m_RollUp);


            // SMOOTH the amount the camera roll applied based upon the roll speed
            if(m_RollSpeed > 0)
                m_RollUp = Vector3.Slerp(m_RollUp, targetUp, m_RollSpeed*deltaTime);
            else m_RollUp = Vector3.up;


            // Turn speed is scaled by the turn amount, so during a fast spin, when the amount is
            // near 0, the camera barely rotates.
            transform.rotation = Quaternion.Lerp(transform.rotation, rollRotation, m_TurnSpeed*m_CurrentTurnAmount*deltaTime);
        }
    }
}
