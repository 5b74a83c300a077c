// Stand-in for UnityEngine's AudioSource: plays nothing, keeps what it was told; a clip plays its length (real time x pitch) unless it loops.
namespace UnityEngine
{
	public sealed class AudioSource : Behaviour
	{
		[SerializeField]
		private AudioClip m_Clip;

		[SerializeField]
		private float m_Volume = 1f;

		[SerializeField]
		private float m_Pitch = 1f;

		[SerializeField]
		private bool m_Loop;

		[SerializeField]
		private bool m_Mute;

		[SerializeField]
		private bool m_PlayOnAwake = true;

		public static AudioClip lastClipPlayedAtPoint { get; private set; }
		public static Vector3 lastPointPlayedAt { get; private set; }
		public static float lastVolumePlayedAt { get; private set; }

		public AudioClip clip { get { return m_Clip; } set { m_Clip = value; } }
		public float volume { get { return m_Volume; } set { m_Volume = Mathf.Clamp01(value); } }
		public float pitch { get { return m_Pitch; } set { m_Pitch = value; } }
		public bool loop { get { return m_Loop; } set { m_Loop = value; } }
		public bool mute { get { return m_Mute; } set { m_Mute = value; } }
		public bool playOnAwake { get { return m_PlayOnAwake; } set { m_PlayOnAwake = value; } }
		public bool isPlaying { get; private set; }
		public float time { get; set; }
		public AudioClip lastOneShot { get; private set; }
		public float lastOneShotVolume { get; private set; }

		public void Play()
		{
			isPlaying = m_Clip != null;
			time = 0f;
		}

		public void Stop()
		{
			isPlaying = false;
			time = 0f;
		}

		// PlayOneShot and PlayClipAtPoint record the last clip they were given.
		public void PlayOneShot(AudioClip clip, float volumeScale)
		{
			lastOneShot = clip;
			lastOneShotVolume = volumeScale;
		}

		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume)
		{
			// Unlike Unity, no temporary GameObject with its own AudioSource is created here; the
			// call only sets these static properties.
			lastClipPlayedAtPoint = clip;
			lastPointPlayedAt = position;
			lastVolumePlayedAt = volume;
		}

		private void OnEnable()
		{
			if (m_PlayOnAwake && m_Clip != null && !isPlaying)
			{
				Play();
			}
		}

		private void OnDisable()
		{
			Stop();
		}

		private void Update()
		{
			if (!isPlaying)
			{
				return;
			}

			time += Time.unscaledDeltaTime * m_Pitch;
			if (time >= m_Clip.length)
			{
				if (!m_Loop)
				{
					Stop();
				}
				else if (m_Clip.length > 0f)
				{
					time %= m_Clip.length;
				}
			}
		}
	}
}
