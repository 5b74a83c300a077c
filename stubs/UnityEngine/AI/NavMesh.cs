// Stand-in for UnityEngine.AI's NavMesh queries on a flat ground at y = 0: a point projects straight down or up onto it, paths are straight.
namespace UnityEngine.AI
{
	public struct NavMeshHit
	{
		public Vector3 position { get; set; }
	}

	public sealed class NavMeshPath
	{
		public Vector3[] corners { get; internal set; } = new Vector3[0];
	}

	public static class NavMesh
	{
		public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
		{
			var found = Mathf.Abs(sourcePosition.y) <= maxDistance;
			hit = new NavMeshHit { position = found ? new Vector3(sourcePosition.x, 0f, sourcePosition.z) : Vector3.zero };
			return found;
		}

		public static bool CalculatePath(Vector3 sourcePosition, Vector3 targetPosition, int areaMask, NavMeshPath path)
		{
			path.corners = new[] { sourcePosition, targetPosition };
			return true;
		}
	}
}
