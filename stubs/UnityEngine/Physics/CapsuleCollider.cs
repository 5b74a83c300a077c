// Stand-in for UnityEngine's CapsuleCollider (centre, radius, height, axis 0=X 1=Y 2=Z).
using System;

namespace UnityEngine
{
	public class CapsuleCollider : Collider
	{
		[SerializeField] Vector3 m_Center;
		[SerializeField] float m_Radius = 0.5f;
		[SerializeField] float m_Height = 2f;
		[SerializeField] int m_Direction = 1;

		public Vector3 center { get { return m_Center; } set { m_Center = value; } }
		public float radius { get { return m_Radius; } set { m_Radius = value; } }
		public float height { get { return m_Height; } set { m_Height = value; } }
		public int direction { get { return m_Direction; } set { m_Direction = value; } }

		// The world segment between the two cap centres, and the world radius.
		void World(out Vector3 a, out Vector3 b, out float r)
		{
			Transform t = transform;
			Vector3 s = ShapeMath.Abs(t.lossyScale);
			int i = m_Direction;
			Vector3 axis = Vector3.zero;
			axis[i] = 1f;
			r = m_Radius * Math.Max(s[(i + 1) % 3], s[(i + 2) % 3]);
			float half = Math.Max(m_Height * s[i] * 0.5f - r, 0f);
			Vector3 c = t.TransformPoint(m_Center);
			Vector3 dir = t.rotation * axis;
			a = c - dir * half;
			b = c + dir * half;
		}

		/// <summary>
		/// As with the box, this is worked out from the transform on each read whether or not the
		/// collider is enabled; Unity returns empty bounds for a disabled collider.
		/// </summary>
		public override Bounds bounds
		{
			get
			{
				World(out Vector3 a, out Vector3 b, out float r);
				Vector3 min = Vector3.Min(a, b) - Vector3.one * r, max = Vector3.Max(a, b) + Vector3.one * r;
				return new Bounds((min + max) * 0.5f, max - min);
			}
		}

		internal override Vector3 Closest(Vector3 p)
		{
			World(out Vector3 a, out Vector3 b, out float r);
			return ShapeMath.ClosestOnCapsule(p, a, b, r);
		}

		internal override bool Cast(Vector3 o, Vector3 d, out float distance, out Vector3 normal)
		{
			World(out Vector3 a, out Vector3 b, out float r);
			normal = Vector3.zero;
			if (!ShapeMath.RayCapsule(o, d, a, b, r, out distance))
				return false;
			Vector3 p = o + d * distance;
			normal = (p - ShapeMath.ClosestOnSegment(p, a, b)).normalized;
			return true;
		}
	}
}
