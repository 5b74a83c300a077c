// Stand-in for Unity's object registry and messages: lifecycle methods found by reflection (most-derived, any access), destruction.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static partial class EngineHost
	{
		internal static readonly List<GameObject> gameObjects = new List<GameObject>();
		internal static readonly List<Object> assets = new List<Object>();
		static readonly Dictionary<int, WeakReference<Object>> byId = new Dictionary<int, WeakReference<Object>>();
		static readonly List<KeyValuePair<Object, double>> pendingDestroy = new List<KeyValuePair<Object, double>>();
		static readonly Dictionary<(Type, string, int), MethodInfo> methodCache = new Dictionary<(Type, string, int), MethodInfo>();
		internal static int deferDepth;
		internal static SceneData buildingScene;

		internal static void Track(Object o)
		{
			byId[o.instanceId] = new WeakReference<Object>(o);
			if (o is ScriptableObject) assets.Add(o);
		}

		internal static Object FindById(int id)
		{
			return byId.TryGetValue(id, out WeakReference<Object> w) && w.TryGetTarget(out Object o) && !o.destroyed ? o : null;
		}

		internal static void Register(GameObject go) { gameObjects.Add(go); }

		internal static SceneData SceneForNewObjects() { return buildingScene ?? SceneManager.ActiveData; }

		internal static List<GameObject> LiveGameObjects()
		{
			List<GameObject> result = new List<GameObject>(gameObjects.Count);
			foreach (GameObject go in gameObjects)
				if (!go.destroyed && !go.Root.isAsset) result.Add(go);
			return result;
		}

		internal static List<Object> LiveAssets() { return assets.FindAll(o => !o.destroyed); }

		internal static void Refresh(Component c)
		{
			if (deferDepth > 0 || c.destroyed || c.go == null) return;
			bool live = c.go.IsLive;
			if (live && !c.awoken)
			{
				c.awoken = true;
				Send(c, "Awake");
				if (c.destroyed) return;
				live = c.go.IsLive;
			}
			bool want = live && c.awoken && c.WantsEnabled;
			if (want && !c.enableCalled)
			{
				c.enableCalled = true;
				Send(c, "OnEnable");
			}
			else if (!want && c.enableCalled)
			{
				c.enableCalled = false;
				Send(c, "OnDisable");
			}
			if (!live && c is MonoBehaviour mb) Coroutines.StopAll(mb);
		}

		internal static void RefreshHierarchy(GameObject go)
		{
			if (deferDepth > 0) return;
			foreach (Transform t in go.transform.SelfAndDescendants())
				foreach (Component c in t.go.components.ToArray())
					Refresh(c);
		}

		internal static void RefreshAll()
		{
			if (deferDepth > 0) return;
			foreach (GameObject go in gameObjects.ToArray())
				if (!go.destroyed && go.transform._parent == null) RefreshHierarchy(go);
		}

		static MethodInfo FindMethod(Type type, string name, int args)
		{
			var key = (type, name, args);
			if (methodCache.TryGetValue(key, out MethodInfo found)) return found;
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component)
				&& t != typeof(ScriptableObject) && t != typeof(Object); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(flags))
					if (m.Name == name && m.GetParameters().Length == args && !m.IsGenericMethodDefinition)
					{
						found = m;
						break;
					}
				if (found != null) break;
			}
			methodCache[key] = found;
			return found;
		}

		internal static bool HasMethod(Object target, string name) { return FindMethod(target.GetType(), name, 0) != null; }

		internal static object Call(Object target, MethodInfo m, object[] args)
		{
			try
			{
				return m.Invoke(target, args);
			}
			catch (TargetInvocationException e)
			{
				Report(e.InnerException ?? e);
				return null;
			}
		}

		internal static void Report(Exception e)
		{
			Exceptions.Add(e);
			if (RethrowExceptions) System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e).Throw();
			Debug.LogException(e);
		}

		internal static void Send(Object target, string message)
		{
			MethodInfo m = FindMethod(target.GetType(), message, 0);
			if (m == null) return;
			object result = Call(target, m, null);
			// Any message whose method returns an IEnumerator is started as a coroutine here,
			// Update included. Unity reports an error for Update, LateUpdate or FixedUpdate
			// written as coroutines.
			if (result is IEnumerator routine && target is MonoBehaviour mb && !mb.destroyed && mb.go.IsLive)
				Coroutines.Start(mb, routine, null);
		}

		// Calls a method by name with no argument or one (SendMessage, StartCoroutine(string), Invoke); true if one was found.
		internal static object CallByName(Object target, string name, object value, bool allowArg)
		{
			MethodInfo m0 = FindMethod(target.GetType(), name, 0);
			MethodInfo m1 = allowArg ? FindMethod(target.GetType(), name, 1) : null;
			if (m1 != null && (value != null || m0 == null)) return Call(target, m1, new[] { value });
			if (m0 != null) return Call(target, m0, null);
			return null;
		}

		internal static bool SendTo(Component c, string name, object value)
		{
			if (FindMethod(c.GetType(), name, 0) == null && FindMethod(c.GetType(), name, 1) == null) return false;
			CallByName(c, name, value, true);
			return true;
		}

		static void SendToAll(string message, object arg)
		{
			foreach (GameObject go in LiveGameObjects())
				foreach (Component c in go.components.ToArray())
					if (c is MonoBehaviour && !c.destroyed)
					{
						MethodInfo m = FindMethod(c.GetType(), message, arg == null ? 0 : 1);
						if (m != null) Call(c, m, arg == null ? null : new[] { arg });
					}
		}

		static List<Component> LiveComponents()
		{
			List<Component> result = new List<Component>();
			foreach (GameObject go in gameObjects.ToArray())
				if (!go.destroyed)
					foreach (Component c in go.components)
						if (c.enableCalled) result.Add(c);
			return result;
		}

		static void Broadcast(string message)
		{
			foreach (Component c in LiveComponents())
				if (c.enableCalled && c.started && !c.destroyed) Send(c, message);
		}

		static void RunStarts()
		{
			for (int pass = 0; pass < 10; pass++)
			{
				bool any = false;
				foreach (Component c in LiveComponents())
					if (!c.started && c.enableCalled && !c.destroyed)
					{
						c.started = true;
						any = true;
						Send(c, "Start");
					}
				if (!any) break;
			}
		}

		internal static void ScheduleDestroy(Object obj, float t)
		{
			pendingDestroy.Add(new KeyValuePair<Object, double>(obj, Time.timeD + Math.Max(0f, t)));
		}

		static void ProcessDestroys()
		{
			for (int pass = 0; pass < 10; pass++)
			{
				List<Object> due = new List<Object>();
				for (int i = pendingDestroy.Count - 1; i >= 0; i--)
					if (pendingDestroy[i].Value <= Time.timeD + 1e-6)
					{
						due.Insert(0, pendingDestroy[i].Key);
						pendingDestroy.RemoveAt(i);
					}
				if (due.Count == 0) break;
				foreach (Object o in due) DestroyNow(o);
			}
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj.destroyed) return;
			if (obj is GameObject go)
			{
				List<Transform> all = new List<Transform>(go.transform.SelfAndDescendants());
				foreach (Transform t in all)
					foreach (Component c in t.go.components.ToArray())
						if (c.enableCalled)
						{
							c.enableCalled = false;
							Send(c, "OnDisable");
						}
				foreach (Transform t in all)
					foreach (Component c in t.go.components.ToArray())
						if (c.awoken && !c.destroyed) Send(c, "OnDestroy");
				foreach (Transform t in all)
				{
					gameObjects.Remove(t.go);
					foreach (Component c in t.go.components) Forget(c);
					t.go.destroyed = true;
				}
				go.transform._parent?.children.Remove(go.transform);
			}
			else if (obj is Transform)
			{
				Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
			}
			else if (obj is Component c)
			{
				if (c.enableCalled)
				{
					c.enableCalled = false;
					Send(c, "OnDisable");
				}
				if (c.awoken) Send(c, "OnDestroy");
				c.go.components.Remove(c);
				Forget(c);
			}
			else
			{
				if (obj is ScriptableObject)
				{
					Send(obj, "OnDisable");
					Send(obj, "OnDestroy");
				}
				assets.Remove(obj);
				obj.destroyed = true;
			}
		}

		static void Forget(Component c)
		{
			c.destroyed = true;
			c.enableCalled = false;
			if (c is MonoBehaviour mb)
			{
				Coroutines.StopAll(mb);
				Invoker.Cancel(mb, null);
			}
		}
	}
}
