// Stand-in for UnityEngine.Audio's AudioMixerSnapshot: a transition to it is recorded.
namespace UnityEngine.Audio
{
	public class AudioMixerSnapshot : Object
	{
		public static AudioMixerSnapshot lastTransitionedTo { get; private set; }

		public float lastTransitionTime { get; private set; }

		public void TransitionTo(float timeToReach)
		{
			lastTransitionedTo = this;
			lastTransitionTime = timeToReach;
		}
	}
}
