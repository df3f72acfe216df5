// Stand-in for the Unity engine: AudioClip and AudioSource. There is no sound device: Play,
// PlayOneShot and Stop are written to the player's log (Host.Log). A clip played without loop
// stops playing after its length in real time.
namespace UnityEngine
{
	public sealed class AudioClip : Object
	{
		float m_Length = 10f;

		public AudioClip() { }
		/// <summary>Stand-in extra: a named clip of the given length in seconds (default 10).</summary>
		public AudioClip(string name, float length) { this.name = name; m_Length = length; }

		public float length { get { return m_Length; } }
	}

	public sealed class AudioSource : Behaviour
	{
		[SerializeField] AudioClip m_Clip;
		[SerializeField] bool m_Loop;
		bool m_Playing;
		float m_Start;

		public AudioClip clip { get { return m_Clip; } set { m_Clip = value; } }
		public bool loop { get { return m_Loop; } set { m_Loop = value; } }

		public bool isPlaying
		{
			get
			{
				if (m_Playing && (m_Clip == null || (!m_Loop && Time.realtimeSinceStartup - m_Start >= m_Clip.length))) m_Playing = false;
				return m_Playing;
			}
		}

		string Who { get { return "audio: " + gameObject.name + " "; } }

		public void Play()
		{
			if (m_Clip == null) return;
			m_Playing = true;
			m_Start = Time.realtimeSinceStartup;
			Host.Log(Who + "play " + m_Clip.name + (m_Loop ? " (loop)" : ""));
		}

		public void PlayOneShot(AudioClip clip)
		{
			if (clip == null) return;
			Host.Log(Who + "oneshot " + clip.name);
		}

		public void Stop()
		{
			if (isPlaying) Host.Log(Who + "stop " + m_Clip.name);
			m_Playing = false;
		}
	}
}
