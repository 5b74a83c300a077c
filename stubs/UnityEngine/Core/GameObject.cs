// Stand-in for UnityEngine.GameObject: components, activation cascading lifecycle messages, tags, layers, lookups.
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		[NonSerialized] internal List<Component> components = new List<Component>();
		[NonSerialized] internal Transform _transform;
		[NonSerialized] internal bool _activeSelf = true;
		[NonSerialized] internal bool isAsset;
		[NonSerialized] internal SceneData sceneData;
		[NonSerialized] string _tag = "Untagged";

		public GameObject() : this("New Game Object") { }

		public GameObject(string name) : this(name, false, null) { }

		public GameObject(string name, params Type[] components) : this(name, false, components) { }

		internal GameObject(string name, bool asset, Type[] types)
		{
			objName = name;
			isAsset = asset;
			bool rect = types != null && Array.IndexOf(types, typeof(RectTransform)) >= 0;
			_transform = rect ? new RectTransform() : new Transform();
			_transform.go = this;
			components.Add(_transform);
			if (!asset) sceneData = EngineHost.SceneForNewObjects();
			EngineHost.Register(this);
			if (types != null)
				foreach (Type t in types)
					if (t != typeof(Transform) && t != typeof(RectTransform)) AddComponent(t);
		}

		public GameObject gameObject => this;
		public Transform transform => _transform;
		/// <summary>
		/// Any int is stored here, whereas Unity accepts only layers 0 to 31 and reports an error
		/// for any other value.
		/// </summary>
		public int layer { get; set; }
		public bool isStatic { get; set; }
		/// <summary>
		/// Any string is accepted here and null becomes "Untagged", whereas Unity throws for a tag
		/// that is not defined in the project.
		/// </summary>
		public string tag { get { return _tag; } set { _tag = value ?? "Untagged"; } }
		public Scene scene => new Scene(Root.sceneData);
		public bool activeSelf => _activeSelf;
		public bool activeInHierarchy => _activeSelf && (_transform._parent == null || _transform._parent.go.activeInHierarchy);
		internal GameObject Root => _transform.root.go;
		internal bool IsLive => !destroyed && !Root.isAsset && activeInHierarchy;

		public bool CompareTag(string tag) { return _tag == tag; }

		public void SetActive(bool value)
		{
			if (_activeSelf == value) return;
			_activeSelf = value;
			EngineHost.RefreshHierarchy(this);
		}

		internal void MoveToScene(SceneData target)
		{
			foreach (Transform t in Root._transform.SelfAndDescendants()) t.go.sceneData = target;
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			if (type == typeof(Transform)) return null;
			if (type == typeof(RectTransform))
			{
				if (_transform is RectTransform existing) return existing;
				_transform.ReplaceWith(new RectTransform());
				return _transform;
			}
			foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (Type need in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
					if (need != null && GetComponent(need) == null) AddComponent(need);
			Component c = (Component)Activator.CreateInstance(type, true);
			c.go = this;
			components.Add(c);
			EngineHost.Refresh(c);
			return c;
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
				if (type.IsInstanceOfType(c) && !c.destroyed) return c;
			return null;
		}

		public Component GetComponent(string type)
		{
			foreach (Component c in components)
				if (c.GetType().Name == type && !c.destroyed) return c;
			return null;
		}

		public bool TryGetComponent<T>(out T component)
		{
			component = GetComponent<T>();
			return component != null;
		}

		public T[] GetComponents<T>() { return Cast<T>(GetComponents(typeof(T))); }

		public Component[] GetComponents(Type type)
		{
			List<Component> result = new List<Component>();
			foreach (Component c in components)
				if (type.IsInstanceOfType(c) && !c.destroyed) result.Add(c);
			return result.ToArray();
		}

		public void GetComponents<T>(List<T> results)
		{
			results.Clear();
			results.AddRange(GetComponents<T>());
		}

		public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
		public T GetComponentInChildren<T>(bool includeInactive) { return (T)(object)GetComponentInChildren(typeof(T), includeInactive); }
		public Component GetComponentInChildren(Type type) { return GetComponentInChildren(type, false); }

		public Component GetComponentInChildren(Type type, bool includeInactive)
		{
			Component[] all = GetComponentsInChildren(type, includeInactive);
			return all.Length > 0 ? all[0] : null;
		}

		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return Cast<T>(GetComponentsInChildren(typeof(T), includeInactive)); }
		public Component[] GetComponentsInChildren(Type type) { return GetComponentsInChildren(type, false); }

		public Component[] GetComponentsInChildren(Type type, bool includeInactive)
		{
			List<Component> result = new List<Component>();
			foreach (Transform t in _transform.SelfAndDescendants())
				if (includeInactive || t.go.activeInHierarchy)
					result.AddRange(t.go.GetComponents(type));
			return result.ToArray();
		}

		public void GetComponentsInChildren<T>(bool includeInactive, List<T> results)
		{
			results.Clear();
			results.AddRange(GetComponentsInChildren<T>(includeInactive));
		}

		public T GetComponentInParent<T>() { return GetComponentInParent<T>(false); }
		public T GetComponentInParent<T>(bool includeInactive) { return (T)(object)GetComponentInParent(typeof(T), includeInactive); }
		public Component GetComponentInParent(Type type) { return GetComponentInParent(type, false); }

		public Component GetComponentInParent(Type type, bool includeInactive)
		{
			Component[] all = GetComponentsInParent(type, includeInactive);
			return all.Length > 0 ? all[0] : null;
		}

		public T[] GetComponentsInParent<T>() { return GetComponentsInParent<T>(false); }
		public T[] GetComponentsInParent<T>(bool includeInactive) { return Cast<T>(GetComponentsInParent(typeof(T), includeInactive)); }

		public Component[] GetComponentsInParent(Type type, bool includeInactive)
		{
			List<Component> result = new List<Component>();
			for (Transform t = _transform; t != null; t = t._parent)
				if (includeInactive || t.go.activeInHierarchy)
					result.AddRange(t.go.GetComponents(type));
			return result.ToArray();
		}

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			foreach (Component c in components.ToArray())
				if (c is MonoBehaviour && !c.destroyed)
					received |= EngineHost.SendTo(c, methodName, value);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		public void BroadcastMessage(string methodName) { BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string methodName, object parameter) { BroadcastMessage(methodName, parameter, SendMessageOptions.RequireReceiver); }

		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
		{
			// The options argument is ignored and every receiver is reached with
			// DontRequireReceiver, so nothing is logged when no method is found. Unity logs an
			// error in that case under RequireReceiver.
			foreach (Transform t in _transform.SelfAndDescendants())
				if (t.go.activeInHierarchy) t.go.SendMessage(methodName, parameter, SendMessageOptions.DontRequireReceiver);
		}

		public static GameObject Find(string name)
		{
			if (name.Contains("/"))
			{
				string[] parts = name.TrimStart('/').Split(new[] { '/' }, 2);
				foreach (GameObject go in EngineHost.LiveGameObjects())
					if (go._transform._parent == null && go.objName == parts[0] && go.activeInHierarchy)
					{
						Transform found = go._transform.Find(parts[1]);
						if (found != null && found.go.activeInHierarchy) return found.go;
					}
				return null;
			}
			foreach (GameObject go in EngineHost.LiveGameObjects())
				if (go.objName == name && go.activeInHierarchy) return go;
			return null;
		}

		public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }

		public static GameObject FindGameObjectWithTag(string tag)
		{
			GameObject[] all = FindGameObjectsWithTag(tag);
			return all.Length > 0 ? all[0] : null;
		}

		/// <summary>
		/// A tag that is not defined simply gives an empty array here, whereas Unity throws a
		/// UnityException for it.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			List<GameObject> result = new List<GameObject>();
			foreach (GameObject go in EngineHost.LiveGameObjects())
				if (go._tag == tag && go.activeInHierarchy) result.Add(go);
			return result.ToArray();
		}

		static T[] Cast<T>(Component[] source)
		{
			T[] result = new T[source.Length];
			for (int i = 0; i < source.Length; i++) result[i] = (T)(object)source[i];
			return result;
		}
	}

	public enum SendMessageOptions
	{
		RequireReceiver = 0,
		DontRequireReceiver = 1
	}
}
