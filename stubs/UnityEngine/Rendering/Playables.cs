// Stand-in for UnityEngine.Playables' PlayableDirector and PlayableAsset: time runs while playing and holds at the end; bindings kept per output.
using System.Collections.Generic;

namespace UnityEngine.Playables
{
	public struct PlayableBinding
	{
		public Object sourceObject { get; set; }
	}

	public class PlayableAsset : ScriptableObject
	{
		public double duration;
		public List<PlayableBinding> bindings = new List<PlayableBinding>();

		public IEnumerable<PlayableBinding> outputs
		{
			get { return bindings; }
		}
	}

	public class PlayableDirector : Behaviour
	{
		[SerializeField]
		private PlayableAsset m_PlayableAsset;

		private readonly Dictionary<Object, Object> genericBindings = new Dictionary<Object, Object>();

		public PlayableAsset playableAsset { get { return m_PlayableAsset; } set { m_PlayableAsset = value; } }
		public double time { get; set; }
		private bool playing;

		public double duration
		{
			get { return m_PlayableAsset != null ? m_PlayableAsset.duration : 0d; }
		}

		public void Play()
		{
			playing = true;
		}

		public void Stop()
		{
			playing = false;
			time = 0d;
		}

		public Object GetGenericBinding(Object key)
		{
			return key != null && genericBindings.TryGetValue(key, out var value) ? value : null;
		}

		public void SetGenericBinding(Object key, Object value)
		{
			genericBindings[key] = value;
		}

		private void Update()
		{
			if (playing)
			{
				time = System.Math.Min(time + Time.deltaTime, duration);
			}
		}
	}
}
