// Stand-in for UnityEngine's ParticleSystem: draws nothing, keeps whether it plays and how many particles it was told to emit.
namespace UnityEngine
{
	public sealed class ParticleSystem : Component
	{
		public struct EmitParams
		{
			public Vector3 position { get; set; }
			public Vector3 velocity { get; set; }
			public float rotation { get; set; }
			public float startSize { get; set; }
		}

		public bool isPlaying { get; private set; }
		public int particleCount { get; private set; }

		public void Play()
		{
			isPlaying = true;
		}

		public void Emit(EmitParams emitParams, int count)
		{
			particleCount += count;
		}
	}
}
