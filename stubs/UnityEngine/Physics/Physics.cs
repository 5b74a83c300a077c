// Stand-in for UnityEngine's Physics: casts and overlaps test the shapes of the live colliders.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Physics
	{
		public const int AllLayers = -1;
		public const int DefaultRaycastLayers = ~(1 << 2);

		static readonly HashSet<(int, int)> _ignored = new HashSet<(int, int)>();

		public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);

		public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			return Raycast(origin, direction, out RaycastHit hit, maxDistance, layerMask);
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			List<RaycastHit> hits = Cast(origin, direction, maxDistance, layerMask, null);
			hitInfo = hits.Count > 0 ? hits[0] : new RaycastHit();
			return hits.Count > 0;
		}

		/// <summary>
		/// RaycastAll hits come sorted nearest first here, while Unity returns them in no set
		/// order.
		/// </summary>
		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			return Cast(origin, direction, maxDistance, layerMask, null).ToArray();
		}

		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers)
		{
			var result = new List<Collider>();
			foreach (Collider c in Live(layerMask))
				if ((c.Closest(position) - position).sqrMagnitude <= radius * radius)
					result.Add(c);
			return result.ToArray();
		}

		public static Collider[] OverlapBox(Vector3 center, Vector3 halfExtents)
		{
			return OverlapBox(center, halfExtents, Quaternion.identity);
		}

		public static Collider[] OverlapBox(Vector3 center, Vector3 halfExtents, Quaternion orientation, int layerMask = AllLayers)
		{
			var result = new List<Collider>();
			Vector3 h = ShapeMath.Abs(halfExtents);
			Func<Vector3, Vector3> box = p => ShapeMath.ClosestOnBox(p, center, orientation, h);
			foreach (Collider c in Live(layerMask))
				if (ShapeMath.Gap(c.Closest, box, center) < 1e-4f)
					result.Add(c);
			return result.ToArray();
		}

		// Ignored pairs do not touch each other (ground contact, triggers); casts still see both.
		public static void IgnoreCollision(Collider collider1, Collider collider2, bool ignore = true)
		{
			var key = Key(collider1, collider2);
			if (ignore)
				_ignored.Add(key);
			else
				_ignored.Remove(key);
		}

		internal static bool Ignored(Collider collider1, Collider collider2)
		{
			return _ignored.Contains(Key(collider1, collider2));
		}

		static (int, int) Key(Collider a, Collider b)
		{
			int x = a.GetInstanceID(), y = b.GetInstanceID();
			return x < y ? (x, y) : (y, x);
		}

		// Enabled colliders on live objects whose layer is in the mask, in the objects' order of making, as FindObjectsOfType gives them.
		internal static List<Collider> Live(int layerMask)
		{
			Collider.made.RemoveAll(c => c.destroyed);
			var result = new List<Collider>();
			foreach (Collider c in Collider.made)
				if (c.go != null && c.go.IsLive && c.enabled && (layerMask & (1 << c.go.layer)) != 0)
					result.Add(c);
			result.Sort((a, b) => a.go != b.go ? a.go.instanceId.CompareTo(b.go.instanceId) : a.go.components.IndexOf(a).CompareTo(b.go.components.IndexOf(b)));
			return result;
		}

		// Every entry along the ray within maxDistance, nearest first; skip leaves colliders out.
		internal static List<RaycastHit> Cast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask, Predicate<Collider> skip)
		{
			var hits = new List<RaycastHit>();
			Vector3 d = direction.normalized;
			if (d.sqrMagnitude == 0f || maxDistance < 0f)
				return hits;
			foreach (Collider c in Live(layerMask))
			{
				if (skip != null && skip(c))
					continue;
				if (c.Cast(origin, d, out float t, out Vector3 n) && t <= maxDistance)
					hits.Add(new RaycastHit { point = origin + d * t, normal = n, distance = t, collider = c });
			}
			hits.Sort((a, b) => a.distance.CompareTo(b.distance));
			return hits;
		}
	}
}
