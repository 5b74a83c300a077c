// Stand-in for UnityEngine.MonoBehaviour: coroutines (also by method name) and Invoke timers, run by EngineHost's player loop.
using System;
using System.Collections;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		/// <summary>
		/// This is only stored and nothing here reads it, unlike Unity, where false skips the
		/// GUILayout pass before OnGUI.
		/// </summary>
		public bool useGUILayout { get; set; } = true;

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (routine == null) throw new NullReferenceException("routine is null");
			if (go == null || !go.IsLive)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			return Coroutines.Start(this, routine, null);
		}

		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }

		public Coroutine StartCoroutine(string methodName, object value)
		{
			IEnumerator routine = EngineHost.CallByName(this, methodName, value, true) as IEnumerator;
			if (routine == null)
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			if (go == null || !go.IsLive)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			return Coroutines.Start(this, routine, methodName);
		}

		public void StopCoroutine(Coroutine routine) { Coroutines.Stop(this, routine, null, null); }
		public void StopCoroutine(IEnumerator routine) { Coroutines.Stop(this, null, routine, null); }
		public void StopCoroutine(string methodName) { Coroutines.Stop(this, null, null, methodName); }
		public void StopAllCoroutines() { Coroutines.StopAll(this); }

		public void Invoke(string methodName, float time) { Invoker.Add(this, methodName, time, -1f); }
		public void InvokeRepeating(string methodName, float time, float repeatRate) { Invoker.Add(this, methodName, time, repeatRate); }
		public void CancelInvoke() { Invoker.Cancel(this, null); }
		public void CancelInvoke(string methodName) { Invoker.Cancel(this, methodName); }
		public bool IsInvoking() { return Invoker.IsInvoking(this, null); }
		public bool IsInvoking(string methodName) { return Invoker.IsInvoking(this, methodName); }

		public static void print(object message) { Debug.Log(message); }
	}
}
