// Stand-in for UnityEngine's PhysicMaterial: holds its friction values.
namespace UnityEngine
{
	public class PhysicMaterial : Object
	{
		public float dynamicFriction { get; set; } = 0.6f;
		public float staticFriction { get; set; } = 0.6f;
	}
}
