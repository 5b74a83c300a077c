// Stand-in for RootMotion FinalIK: plain IK and interaction components that hold their state.
using System.Collections.Generic;
using UnityEngine;

namespace RootMotion.FinalIK
{
	public enum FullBodyBipedEffector { Body, LeftShoulder, RightShoulder, LeftThigh, RightThigh, LeftHand, RightHand, LeftFoot, RightFoot }

	public class IKEffector
	{
		public Transform target;
		public float positionWeight;
		public float rotationWeight;
	}

	public class IKSolverFullBodyBiped
	{
		public float IKPositionWeight = 1f;
		readonly Dictionary<FullBodyBipedEffector, IKEffector> effectors = new Dictionary<FullBodyBipedEffector, IKEffector>();

		public IKEffector GetEffector(FullBodyBipedEffector effector)
		{
			if (!effectors.TryGetValue(effector, out var e))
			{
				effectors[effector] = e = new IKEffector();
			}
			return e;
		}

		public IKEffector leftFootEffector => GetEffector(FullBodyBipedEffector.LeftFoot);
		public IKEffector rightFootEffector => GetEffector(FullBodyBipedEffector.RightFoot);
	}

	public class FullBodyBipedIK : MonoBehaviour
	{
		public IKSolverFullBodyBiped solver = new IKSolverFullBodyBiped();
	}

	public class InteractionTarget : MonoBehaviour
	{
		public FullBodyBipedEffector effectorType;
	}

	public class InteractionObject : MonoBehaviour
	{
		public Transform targetsRoot;
		public Transform positionOffsetSpace;

		public InteractionTarget[] GetTargets()
		{
			return (targetsRoot != null ? targetsRoot : transform).GetComponentsInChildren<InteractionTarget>();
		}
	}

	// Keeps which object each effector is interacting with.
	public class InteractionSystem : MonoBehaviour
	{
		public FullBodyBipedIK ik;
		readonly Dictionary<FullBodyBipedEffector, InteractionObject> current = new Dictionary<FullBodyBipedEffector, InteractionObject>();

		void Awake()
		{
			if (ik == null)
			{
				ik = GetComponent<FullBodyBipedIK>();
			}
		}

		public bool IsInInteraction(FullBodyBipedEffector effectorType) { return current.ContainsKey(effectorType); }

		public bool StartInteraction(FullBodyBipedEffector effectorType, InteractionObject interactionObject, bool interrupt)
		{
			if (!enabled || interactionObject == null || (!interrupt && current.ContainsKey(effectorType)))
			{
				return false;
			}
			// Only the object is recorded per effector; unlike FinalIK, whose interaction then
			// moves the effector's position and rotation weights toward the object's targets, this
			// stub moves no effector.
			current[effectorType] = interactionObject;
			return true;
		}

		public bool StopInteraction(FullBodyBipedEffector effectorType) { return current.Remove(effectorType); }
	}
}
