// Stand-in for UnityEngine's SphereCollider (centre and radius).
using System;

namespace UnityEngine
{
	public class SphereCollider : Collider
	{
		[SerializeField] Vector3 m_Center;
		[SerializeField] float m_Radius = 0.5f;

		public Vector3 center { get { return m_Center; } set { m_Center = value; } }
		public float radius { get { return m_Radius; } set { m_Radius = value; } }

		void World(out Vector3 c, out float r)
		{
			Vector3 s = ShapeMath.Abs(transform.lossyScale);
			c = transform.TransformPoint(m_Center);
			r = m_Radius * Math.Max(s.x, Math.Max(s.y, s.z));
		}

		public override Bounds bounds
		{
			get
			{
				World(out Vector3 c, out float r);
				return new Bounds(c, Vector3.one * (2f * r));
			}
		}

		internal override Vector3 Closest(Vector3 p)
		{
			World(out Vector3 c, out float r);
			return ShapeMath.ClosestOnSphere(p, c, r);
		}

		internal override bool Cast(Vector3 o, Vector3 d, out float distance, out Vector3 normal)
		{
			World(out Vector3 c, out float r);
			normal = Vector3.zero;
			if (!ShapeMath.RaySphere(o, d, c, r, out distance))
				return false;
			normal = (o + d * distance - c).normalized;
			return true;
		}
	}
}
