// Stand-in for Object.Instantiate: clones a GameObject hierarchy with its components, or a ScriptableObject, remapping inner references.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	internal static class Cloner
	{
		internal static Object Instantiate(Object original, Transform parent, bool worldStays, Vector3? position, Quaternion? rotation)
		{
			if (Object.IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject source = original as GameObject ?? (original as Component)?.gameObject;
			if (source == null)
			{
				Object copy = (Object)SerializationRules.Create(original.GetType());
				map[original] = copy;
				SerializationRules.CopyFields(original, copy, map);
				copy.name = original.name + "(Clone)";
				EngineHost.Send(copy, "Awake");
				EngineHost.Send(copy, "OnEnable");
				return copy;
			}
			GameObject clone;
			EngineHost.deferDepth++;
			try
			{
				List<KeyValuePair<Object, Object>> pairs = new List<KeyValuePair<Object, Object>>();
				clone = CloneTree(source, map, pairs);
				foreach (KeyValuePair<Object, Object> p in pairs) SerializationRules.CopyFields(p.Key, p.Value, map);
				clone.name = source.name + "(Clone)";
				Transform t = clone.transform;
				if (position.HasValue)
				{
					t.SetParent(parent, false);
					t.position = position.Value;
					t.rotation = rotation.Value;
				}
				else if (parent != null)
				{
					t.SetParent(parent, false);
					if (worldStays)
					{
						t.position = source.transform.position;
						t.rotation = source.transform.rotation;
					}
				}
			}
			finally
			{
				EngineHost.deferDepth--;
			}
			EngineHost.RefreshHierarchy(clone);
			return original is GameObject ? clone : map[original];
		}

		static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map, List<KeyValuePair<Object, Object>> pairs)
		{
			GameObject g = new GameObject(src.objName, false, src.transform is RectTransform ? new[] { typeof(RectTransform) } : null);
			g._activeSelf = src._activeSelf;
			g.tag = src.tag;
			g.layer = src.layer;
			g.isStatic = src.isStatic;
			map[src] = g;
			map[src.transform] = g.transform;
			src.transform.CopyPoseTo(g.transform);
			pairs.Add(new KeyValuePair<Object, Object>(src.transform, g.transform));
			foreach (Component c in src.components)
			{
				if (c is Transform || c.destroyed) continue;
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				n.go = g;
				if (c is Behaviour b) ((Behaviour)n)._enabled = b._enabled;
				g.components.Add(n);
				map[c] = n;
				pairs.Add(new KeyValuePair<Object, Object>(c, n));
			}
			foreach (Transform child in src.transform.children)
			{
				GameObject cg = CloneTree(child.go, map, pairs);
				cg.transform._parent = g.transform;
				g.transform.children.Add(cg.transform);
			}
			return g;
		}
	}
}
