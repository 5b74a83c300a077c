// Stand-in for UnityEngine's Bounds (an axis-aligned box).
using System;

namespace UnityEngine
{
	[Serializable]
	public struct Bounds
	{
		public Vector3 center;
		public Vector3 extents;

		public Bounds(Vector3 center, Vector3 size)
		{
			this.center = center;
			extents = size * 0.5f;
		}

		/// <summary>
		/// Here size has no setter, unlike Unity's Bounds.
		/// </summary>
		public Vector3 size
		{
			get { return extents * 2f; }
		}

		public Vector3 min { get { return center - extents; } }
		public Vector3 max { get { return center + extents; } }
	}
}
