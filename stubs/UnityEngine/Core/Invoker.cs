// Stand-in for MonoBehaviour.Invoke/InvokeRepeating timers, run by the player loop after Update on scaled time.
using System.Collections.Generic;

namespace UnityEngine
{
	internal static class Invoker
	{
		class Entry
		{
			public MonoBehaviour target;
			public string method;
			public double due;
			public float rate;
		}

		static readonly List<Entry> entries = new List<Entry>();

		internal static void Add(MonoBehaviour target, string method, float time, float rate)
		{
			if (!EngineHost.HasMethod(target, method))
			{
				Debug.LogError("Trying to Invoke method: " + target.GetType().Name + "." + method + " couldn't be called.");
				return;
			}
			entries.Add(new Entry { target = target, method = method, due = Time.timeD + time, rate = rate });
		}

		internal static void Run()
		{
			foreach (Entry e in entries.ToArray())
			{
				if (!entries.Contains(e)) continue;
				if (Object.IsNull(e.target)) { entries.Remove(e); continue; }
				if (e.due > Time.timeD + 1e-6) continue;
				if (e.rate > 0f) e.due += e.rate;
				else entries.Remove(e);
				EngineHost.CallByName(e.target, e.method, null, false);
			}
		}

		internal static void Cancel(MonoBehaviour target, string method)
		{
			entries.RemoveAll(e => e.target == (object)target && (method == null || e.method == method));
		}

		internal static bool IsInvoking(MonoBehaviour target, string method)
		{
			return entries.Exists(e => e.target == (object)target && (method == null || e.method == method));
		}

		internal static void Clear() { entries.Clear(); }
	}
}
