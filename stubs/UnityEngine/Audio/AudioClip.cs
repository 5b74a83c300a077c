// Stand-in for UnityEngine's AudioClip: a placeholder clip with a name and a length in seconds.
namespace UnityEngine
{
	public sealed class AudioClip : Object
	{
		public float length { get; set; }
	}
}
