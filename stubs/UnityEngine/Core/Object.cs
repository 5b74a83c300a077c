// Stand-in for UnityEngine.Object: names, ids, lifetime (Destroy at end of frame), Instantiate, lookups, Unity's null semantics.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		static int nextId;
		[NonSerialized] internal int instanceId = ++nextId;
		[NonSerialized] internal bool destroyed;
		[NonSerialized] internal string objName = "";

		public Object()
		{
			EngineHost.Track(this);
		}

		public string name
		{
			get { return this is Component c && c.gameObject != null ? c.gameObject.objName : objName; }
			set
			{
				if (this is Component c && c.gameObject != null) c.gameObject.objName = value;
				else objName = value;
			}
		}

		public int GetInstanceID() { return instanceId; }

		public override string ToString() { return IsNull(this) ? "null" : name + " (" + GetType().FullName + ")"; }

		public override bool Equals(object other)
		{
			if (other == null) return IsNull(this);
			return other is Object o && this == o;
		}

		public override int GetHashCode() { return instanceId; }

		internal static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }

		public static bool operator ==(Object x, Object y)
		{
			bool xn = IsNull(x), yn = IsNull(y);
			if (xn || yn) return xn && yn;
			return ReferenceEquals(x, y);
		}

		public static bool operator !=(Object x, Object y) { return !(x == y); }

		public static implicit operator bool(Object o) { return !IsNull(o); }

		public static void Destroy(Object obj) { Destroy(obj, 0f); }

		public static void Destroy(Object obj, float t)
		{
			if (IsNull(obj)) return;
			EngineHost.ScheduleDestroy(obj, t);
		}

		public static void DestroyImmediate(Object obj) { DestroyImmediate(obj, false); }

		/// <summary>
		/// allowDestroyingAssets is ignored in this stub, so an asset is destroyed like any other
		/// object; Unity refuses to destroy an asset unless it is true.
		/// </summary>
		public static void DestroyImmediate(Object obj, bool allowDestroyingAssets)
		{
			if (IsNull(obj)) return;
			EngineHost.DestroyNow(obj);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (IsNull(go) || go.Root.isAsset) return;
			if (go.transform.parent != null)
			{
				Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
				return;
			}
			go.MoveToScene(SceneManagement.SceneManager.DontDestroyScene);
		}

		public static Object Instantiate(Object original) { return Cloner.Instantiate(original, null, false, null, null); }
		public static Object Instantiate(Object original, Transform parent) { return Cloner.Instantiate(original, parent, false, null, null); }
		public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace) { return Cloner.Instantiate(original, parent, instantiateInWorldSpace, null, null); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Cloner.Instantiate(original, null, true, position, rotation); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent) { return Cloner.Instantiate(original, parent, true, position, rotation); }
		public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }
		public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Instantiate((Object)original, parent); }
		public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object { return (T)Instantiate((Object)original, parent, worldPositionStays); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Instantiate((Object)original, position, rotation); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object { return (T)Instantiate((Object)original, position, rotation, parent); }

		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }

		public static Object FindObjectOfType(Type type)
		{
			Object[] all = FindObjectsOfType(type);
			return all.Length > 0 ? all[0] : null;
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			Object[] all = FindObjectsOfType(typeof(T));
			T[] result = new T[all.Length];
			Array.Copy(all, result, all.Length);
			return result;
		}

		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> result = new List<Object>();
			if (type == typeof(GameObject))
			{
				foreach (GameObject go in EngineHost.LiveGameObjects())
					if (go.activeInHierarchy) result.Add(go);
			}
			else if (typeof(Component).IsAssignableFrom(type) || type.IsInterface || type == typeof(Object))
			{
				foreach (GameObject go in EngineHost.LiveGameObjects())
					if (go.activeInHierarchy)
						foreach (Component c in go.components)
							if (type.IsInstanceOfType(c)) result.Add(c);
			}
			if (!typeof(Component).IsAssignableFrom(type) && type != typeof(GameObject))
			{
				foreach (Object o in EngineHost.LiveAssets())
					if (type.IsInstanceOfType(o) && !result.Contains(o)) result.Add(o);
			}
			return result.ToArray();
		}
	}
}
