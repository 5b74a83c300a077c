// Stand-in for UnityEngine's Plane (normal and distance from the origin).
using System;

namespace UnityEngine
{
	public struct Plane
	{
		Vector3 _normal;
		float _distance;

		public Plane(Vector3 inNormal, Vector3 inPoint)
		{
			_normal = inNormal.normalized;
			_distance = -Vector3.Dot(_normal, inPoint);
		}

		public Vector3 normal { get { return _normal; } }
		public float distance { get { return _distance; } }

		// True when the ray meets the plane ahead of its origin; enter is the distance along it.
		public bool Raycast(Ray ray, out float enter)
		{
			float along = Vector3.Dot(ray.direction, _normal);
			float toPlane = -Vector3.Dot(ray.origin, _normal) - _distance;
			if (Math.Abs(along) < 1e-7f)
			{
				enter = 0f;
				return false;
			}
			enter = toPlane / along;
			return enter > 0f;
		}
	}
}
