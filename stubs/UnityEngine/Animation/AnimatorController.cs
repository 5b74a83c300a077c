// Stand-in for UnityEngine's RuntimeAnimatorController and AnimatorStateInfo: the plainest controller, a list of states the host gives.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	// One state: entered from any other state when its trigger is set (the trigger is used up) or while its bool
	// parameter has boolValue. It ends after length seconds (a bool state: when its bool stops holding), runs onEnd
	// (the values its clip ends on) and goes to next; without next it stays. motion is a local root motion in m/s.
	public class AnimatorControllerState
	{
		public string name;
		public string trigger;
		public string boolParameter;
		public bool boolValue = true;
		public float length;
		public string next;
		public Vector3 motion;
		public Action<Animator> onEnd;
	}

	public class RuntimeAnimatorController : Object
	{
		// The first state is the default one, entered when the Animator starts or is enabled again.
		public List<AnimatorControllerState> states = new List<AnimatorControllerState>();

		// Root motion in m/s per unit of the "Forward" and "Strafe" parameters.
		public float moveSpeed = 5f;

		public AnimatorControllerState AddState(string name, string trigger = null, float length = 0f, string next = null, Action<Animator> onEnd = null)
		{
			var state = new AnimatorControllerState { name = name, trigger = trigger, length = length, next = next, onEnd = onEnd };
			states.Add(state);
			return state;
		}

		public AnimatorControllerState FindState(string name)
		{
			return states.Find(s => s.name == name);
		}
	}

	public struct AnimatorStateInfo
	{
		private readonly string name;

		public AnimatorStateInfo(string name, float normalizedTime, float length)
		{
			this.name = name;
			this.normalizedTime = normalizedTime;
			this.length = length;
		}

		public float normalizedTime { get; }
		public float length { get; }

		public bool IsName(string stateName)
		{
			return name != null && (stateName == name || stateName == "Base Layer." + name);
		}
	}
}
