// Stand-in for Standard Assets' camera rig bases (AbstractTargetFollower, PivotBasedCameraRig): hold the target and call FollowTarget each frame.
using UnityEngine;

namespace UnityStandardAssets.Cameras
{
	public abstract class AbstractTargetFollower : MonoBehaviour
	{
		[SerializeField] protected Transform m_Target;
		[SerializeField] private bool m_AutoTargetPlayer = true;
		protected Rigidbody targetRigidbody;

		protected virtual void Start()
		{
			if (m_AutoTargetPlayer)
			{
				FindAndTargetPlayer();
			}
		}

		private void LateUpdate()
		{
			if (m_AutoTargetPlayer && m_Target == null)
			{
				FindAndTargetPlayer();
			}
			FollowTarget(Time.deltaTime);
		}

		protected abstract void FollowTarget(float deltaTime);

		// Targets the object tagged "Player", unless a target is already set.
		public void FindAndTargetPlayer()
		{
			if (m_Target != null)
			{
				return;
			}
			var player = GameObject.FindGameObjectWithTag("Player");
			if (player != null)
			{
				SetTarget(player.transform);
			}
		}

		public virtual void SetTarget(Transform newTransform)
		{
			m_Target = newTransform;
			targetRigidbody = newTransform == null ? null : newTransform.GetComponent<Rigidbody>();
		}
	}

	public abstract class PivotBasedCameraRig : AbstractTargetFollower
	{
		protected Transform m_Cam;
		protected Transform m_Pivot;

		protected virtual void Awake() { }
	}
}
