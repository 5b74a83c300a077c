// Stand-in for UnityEngine's Animator: parameters and triggers, its controller's states, bones as child transforms, root motion from "Forward"/"Strafe" sent to OnAnimatorMove.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public enum AnimatorUpdateMode
	{
		Normal = 0,
		UnscaledTime = 2
	}

	public enum HumanBodyBones
	{
		Spine = 7,
		Head = 10
	}

	public class Animator : Behaviour
	{
		private const float DefaultMoveSpeed = 5f;
		private static readonly int ForwardId = StringToHash("Forward");
		private static readonly int StrafeId = StringToHash("Strafe");
		private static readonly Dictionary<Type, MethodInfo> animatorMoveMethods = new Dictionary<Type, MethodInfo>();

		[SerializeField]
		private RuntimeAnimatorController m_Controller;

		[SerializeField]
		private bool m_ApplyRootMotion;

		[SerializeField]
		private AnimatorUpdateMode m_UpdateMode = AnimatorUpdateMode.Normal;

		private readonly Dictionary<int, float> floats = new Dictionary<int, float>();
		private readonly Dictionary<int, int> integers = new Dictionary<int, int>();
		private readonly Dictionary<int, bool> bools = new Dictionary<int, bool>();
		private readonly HashSet<int> triggers = new HashSet<int>();
		[NonSerialized]
		private AnimatorControllerState state;

		[NonSerialized]
		private float stateTime;

		[NonSerialized]
		private Vector3 m_DeltaPosition;

		public RuntimeAnimatorController runtimeAnimatorController
		{
			get { return m_Controller; }
			set { m_Controller = value; state = null; }
		}

		public bool applyRootMotion
		{
			get { return m_ApplyRootMotion; }
			set { m_ApplyRootMotion = value; }
		}

		public AnimatorUpdateMode updateMode
		{
			get { return m_UpdateMode; }
			set { m_UpdateMode = value; }
		}

		public Vector3 deltaPosition
		{
			get { return m_DeltaPosition; }
		}

		public Quaternion deltaRotation
		{
			// This is always identity here, unlike Unity, where it carries the root rotation the
			// animation produced this frame.
			get { return Quaternion.identity; }
		}

		public static int StringToHash(string name)
		{
			unchecked
			{
				var hash = (int)2166136261;
				foreach (var c in name)
				{
					hash = (hash ^ c) * 16777619;
				}

				return hash;
			}
		}

		public void SetFloat(string name, float value) { SetFloat(StringToHash(name), value); }
		/// <summary>
		/// Any id is stored, even one no state uses; Unity instead warns and ignores a parameter
		/// that its controller does not define.
		/// </summary>
		public void SetFloat(int id, float value) { floats[id] = value; }
		public float GetFloat(string name) { return GetFloat(StringToHash(name)); }
		public float GetFloat(int id) { return floats.TryGetValue(id, out var v) ? v : 0f; }
		public void SetInteger(string name, int value) { SetInteger(StringToHash(name), value); }
		public void SetInteger(int id, int value) { integers[id] = value; }
		public int GetInteger(string name) { return integers.TryGetValue(StringToHash(name), out var v) ? v : 0; }
		public void SetBool(string name, bool value) { bools[StringToHash(name)] = value; }
		public bool GetBool(string name) { return bools.TryGetValue(StringToHash(name), out var v) && v; }
		public void SetTrigger(string name) { triggers.Add(StringToHash(name)); }
		public void ResetTrigger(string name) { triggers.Remove(StringToHash(name)); }

		// A trigger not yet used up by a state is still set (for tests).
		public bool IsTriggerSet(string name) { return triggers.Contains(StringToHash(name)); }

		// States change at once on the Animator's update: there are no blended transitions.
		public bool IsInTransition(int layerIndex)
		{
			return false;
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			if (state == null && m_Controller != null && m_Controller.states.Count > 0)
			{
				Enter(m_Controller.states[0]);
			}

			if (state == null)
			{
				return new AnimatorStateInfo(null, 0f, 0f);
			}

			return new AnimatorStateInfo(state.name, state.length > 0f ? stateTime / state.length : 0f, state.length);
		}

		// The bone is the descendant named after it, made on demand under the Animator at a standing height.
		public Transform GetBoneTransform(HumanBodyBones humanBoneId)
		{
			var boneName = humanBoneId.ToString();
			foreach (var child in GetComponentsInChildren<Transform>(true))
			{
				if (child.name == boneName)
				{
					return child;
				}
			}

			// Unlike Unity, which never creates bones and gives null for a bone it cannot map,
			// this stub builds and parents a new GameObject when no descendant matches.
			var bone = new GameObject(boneName).transform;
			bone.SetParent(transform, false);
			bone.localPosition = new Vector3(0f, humanBoneId == HumanBodyBones.Head ? 1.6f : 1.1f, 0f);
			return bone;
		}

		private void OnEnable()
		{
			state = null;
		}

		private void OnDisable()
		{
			triggers.Clear();
		}

		private void Update()
		{
			var deltaTime = m_UpdateMode == AnimatorUpdateMode.UnscaledTime ? Time.unscaledDeltaTime : Time.deltaTime;
			RunStates(deltaTime);
			MoveRoot(deltaTime);
		}

		private void RunStates(float deltaTime)
		{
			if (m_Controller == null || m_Controller.states.Count == 0)
			{
				return;
			}

			if (state == null)
			{
				Enter(m_Controller.states[0]);
			}

			foreach (var candidate in m_Controller.states)
			{
				if (candidate == state)
				{
					continue;
				}

				if (candidate.trigger != null && triggers.Remove(StringToHash(candidate.trigger)))
				{
					Enter(candidate);
					break;
				}

				if (candidate.boolParameter != null && GetBool(candidate.boolParameter) == candidate.boolValue)
				{
					Enter(candidate);
					break;
				}
			}

			stateTime += deltaTime;
			var ended = state.boolParameter != null
				? GetBool(state.boolParameter) != state.boolValue
				: state.next != null && stateTime >= state.length;
			if (ended)
			{
				var finished = state;
				Enter(m_Controller.FindState(finished.next) ?? m_Controller.states[0]);
				finished.onEnd?.Invoke(this);
			}
		}

		private void Enter(AnimatorControllerState next)
		{
			state = next;
			stateTime = 0f;
		}

		// Root motion for this frame; a component here with OnAnimatorMove takes it, else applyRootMotion moves the transform.
		private void MoveRoot(float deltaTime)
		{
			// With no controller the parameters still move the root at 5 m/s per unit; Unity gives
			// no root motion when no controller is assigned.
			var speed = m_Controller != null ? m_Controller.moveSpeed : DefaultMoveSpeed;
			var local = new Vector3(GetFloat(StrafeId), 0f, GetFloat(ForwardId)) * speed;
			if (state != null)
			{
				local += state.motion;
			}

			m_DeltaPosition = transform.rotation * local * deltaTime;
			var handled = false;
			foreach (var behaviour in GetComponents<MonoBehaviour>())
			{
				var method = FindAnimatorMove(behaviour.GetType());
				if (method != null && behaviour.isActiveAndEnabled)
				{
					method.Invoke(behaviour, null);
					handled = true;
				}
			}

			if (!handled && m_ApplyRootMotion)
			{
				transform.position += m_DeltaPosition;
			}
		}

		private static MethodInfo FindAnimatorMove(Type type)
		{
			if (!animatorMoveMethods.TryGetValue(type, out var method))
			{
				for (var t = type; method == null && t != null; t = t.BaseType)
				{
					method = t.GetMethod("OnAnimatorMove", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				}

				animatorMoveMethods[type] = method;
			}

			return method;
		}
	}
}
