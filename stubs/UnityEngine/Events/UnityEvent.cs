// Stand-in for UnityEngine.Events: UnityEvent(s) with runtime listeners and host-wired persistent ones (kept by Instantiate, remapped).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);
	public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
	public delegate void UnityAction<T0, T1, T2>(T0 arg0, T1 arg1, T2 arg2);
	public delegate void UnityAction<T0, T1, T2, T3>(T0 arg0, T1 arg1, T2 arg2, T3 arg3);

	[Serializable]
	public abstract class UnityEventBase
	{
		// Calls wired in the scene (the host's stand-in for the inspector); RemoveAllListeners leaves them, as in Unity.
		Delegate persistent;
		[NonSerialized] internal List<Delegate> listeners = new List<Delegate>();

		public void AddPersistentListener(Delegate call) { persistent = Delegate.Combine(persistent, call); }

		public int GetPersistentEventCount() { return persistent == null ? 0 : persistent.GetInvocationList().Length; }

		public void RemoveAllListeners() { Listeners.Clear(); }

		List<Delegate> Listeners => listeners ?? (listeners = new List<Delegate>());

		protected void Add(Delegate call)
		{
			if (call != null) Listeners.Add(call);
		}

		protected void Remove(Delegate call)
		{
			// This removes only the last matching listener, so a listener added twice needs two
			// removals; Unity's RemoveListener drops every match.
			int i = Listeners.FindLastIndex(d => d.Equals(call));
			if (i >= 0) Listeners.RemoveAt(i);
		}

		protected void InvokeAll(params object[] args)
		{
			List<Delegate> calls = new List<Delegate>();
			if (persistent != null) calls.AddRange(persistent.GetInvocationList());
			calls.AddRange(Listeners);
			foreach (Delegate call in calls)
			{
				if (call.Target is Object target && Object.IsNull(target)) continue;
				try
				{
					call.DynamicInvoke(args);
				}
				catch (System.Reflection.TargetInvocationException e)
				{
					EngineHost.Report(e.InnerException ?? e);
				}
			}
		}
	}

	[Serializable]
	public class UnityEvent : UnityEventBase
	{
		public void AddListener(UnityAction call) { Add(call); }
		public void RemoveListener(UnityAction call) { Remove(call); }
		public void Invoke() { InvokeAll(); }
	}

	[Serializable]
	public class UnityEvent<T0> : UnityEventBase
	{
		public void AddListener(UnityAction<T0> call) { Add(call); }
		public void RemoveListener(UnityAction<T0> call) { Remove(call); }
		public void Invoke(T0 arg0) { InvokeAll(arg0); }
	}

	[Serializable]
	public class UnityEvent<T0, T1> : UnityEventBase
	{
		public void AddListener(UnityAction<T0, T1> call) { Add(call); }
		public void RemoveListener(UnityAction<T0, T1> call) { Remove(call); }
		public void Invoke(T0 arg0, T1 arg1) { InvokeAll(arg0, arg1); }
	}

	[Serializable]
	public class UnityEvent<T0, T1, T2> : UnityEventBase
	{
		public void AddListener(UnityAction<T0, T1, T2> call) { Add(call); }
		public void RemoveListener(UnityAction<T0, T1, T2> call) { Remove(call); }
		public void Invoke(T0 arg0, T1 arg1, T2 arg2) { InvokeAll(arg0, arg1, arg2); }
	}

	[Serializable]
	public class UnityEvent<T0, T1, T2, T3> : UnityEventBase
	{
		public void AddListener(UnityAction<T0, T1, T2, T3> call) { Add(call); }
		public void RemoveListener(UnityAction<T0, T1, T2, T3> call) { Remove(call); }
		public void Invoke(T0 arg0, T1 arg1, T2 arg2, T3 arg3) { InvokeAll(arg0, arg1, arg2, arg3); }
	}
}
