// Stand-in for the Unity engine: AudioClip and AudioSource. There is no sound device: Play,
// PlayOneShot and Stop are written to the player's log (Host.Log). A clip played without loop
// stops playing after its length in real time.
namespace UnityEngine
{
	public sealed class AudioClip : Object
	{
		public float length { get { return 10f; } }
	}

	public sealed class AudioSource : Behaviour
	{
		[SerializeField] AudioClip m_Clip;
		bool m_Playing;
		float m_Start;

		public AudioClip clip { get { return m_Clip; } set { m_Clip = value; } }

		public bool isPlaying
		{
			get
			{
				if (m_Playing && (m_Clip == null || (Time.realtimeSinceStartup - m_Start >= m_Clip.length))) m_Playing = false;
				return m_Playing;
			}
		}

		string Who { get { return "audio: " + gameObject.name + " "; } }

		public void Play()
		{
			if (m_Clip == null) return;
			m_Playing = true;
			m_Start = Time.realtimeSinceStartup;
			Host.Log(Who + "play " + m_Clip.name);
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
