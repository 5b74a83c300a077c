// Stand-in for UnityEngine's BoxCollider (centre and size, turned with its transform).
namespace UnityEngine
{
	public class BoxCollider : Collider
	{
		[SerializeField] Vector3 m_Center;
		[SerializeField] Vector3 m_Size = Vector3.one;

		public Vector3 center { get { return m_Center; } set { m_Center = value; } }
		public Vector3 size { get { return m_Size; } set { m_Size = value; } }

		void World(out Vector3 c, out Quaternion rot, out Vector3 half)
		{
			c = transform.TransformPoint(m_Center);
			rot = transform.rotation;
			half = Vector3.Scale(ShapeMath.Abs(m_Size) * 0.5f, ShapeMath.Abs(transform.lossyScale));
		}

		/// <summary>
		/// Built from the transform on each read, with no check of enabled state; Unity returns
		/// empty bounds for disabled colliders.
		/// </summary>
		public override Bounds bounds
		{
			get
			{
				World(out Vector3 c, out Quaternion rot, out Vector3 h);
				Vector3 ext = ShapeMath.Abs(rot * new Vector3(h.x, 0f, 0f)) + ShapeMath.Abs(rot * new Vector3(0f, h.y, 0f)) + ShapeMath.Abs(rot * new Vector3(0f, 0f, h.z));
				return new Bounds(c, ext * 2f);
			}
		}

		internal override Vector3 Closest(Vector3 p)
		{
			World(out Vector3 c, out Quaternion rot, out Vector3 h);
			return ShapeMath.ClosestOnBox(p, c, rot, h);
		}

		internal override bool Cast(Vector3 o, Vector3 d, out float distance, out Vector3 normal)
		{
			World(out Vector3 c, out Quaternion rot, out Vector3 h);
			return ShapeMath.RayBox(o, d, c, rot, h, out distance, out normal);
		}
	}
}
