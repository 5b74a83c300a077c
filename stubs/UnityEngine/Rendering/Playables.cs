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

		// The scene bindings, serialized as the director keeps them (so Instantiate carries them, pointed at the copy's objects).
		[SerializeField]
		private List<Object> m_BindingKeys = new List<Object>();
		[SerializeField]
		private List<Object> m_BindingValues = new List<Object>();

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
			int i = key != null ? m_BindingKeys.IndexOf(key) : -1;
			return i >= 0 ? m_BindingValues[i] : null;
		}

		public void SetGenericBinding(Object key, Object value)
		{
			int i = m_BindingKeys.IndexOf(key);
			if (i < 0)
			{
				m_BindingKeys.Add(key);
				m_BindingValues.Add(value);
			}
			else
			{
				m_BindingValues[i] = value;
			}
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
