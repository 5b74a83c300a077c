// Stand-in for UnityEngine's Collider: a solid on its object's world transform that Physics casts and overlaps test.
using System.Collections.Generic;

namespace UnityEngine
{
	public abstract class Collider : Component
	{
		[SerializeField] bool m_Enabled = true;
		[SerializeField] bool m_IsTrigger;
		[SerializeField] PhysicMaterial m_Material;

		// Every collider made and not yet found destroyed; Physics.Live filters it.
		internal static readonly List<Collider> made = new List<Collider>();

		protected Collider()
		{
			made.Add(this);
		}

		public bool enabled
		{
			get { return m_Enabled; }
			set { m_Enabled = value; }
		}

		public bool isTrigger
		{
			get { return m_IsTrigger; }
			set { m_IsTrigger = value; }
		}

		public PhysicMaterial material
		{
			get { return m_Material; }
			set { m_Material = value; }
		}

		public Rigidbody attachedRigidbody
		{
			get { return GetComponentInParent<Rigidbody>(); }
		}

		public abstract Bounds bounds { get; }

		// The point of the solid nearest to p (p itself when inside).
		internal abstract Vector3 Closest(Vector3 p);

		// Where a ray from o along the normalised d enters the solid.
		internal abstract bool Cast(Vector3 o, Vector3 d, out float distance, out Vector3 normal);
	}
}
