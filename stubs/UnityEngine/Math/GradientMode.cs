// Stand-in for UnityEngine's GradientMode.
namespace UnityEngine
{
	public enum GradientMode
	{
		Blend = 0,
		Fixed = 1
	}
}
