// Stand-in for the Unity engine: the legacy Animation component and AnimationState. Clips are named
// on the model (the player adds them with the stand-in extra AddClip); a playing clip's time runs
// with Time.deltaTime * speed, advanced lazily from Time.time whenever the animation is asked;
// a non-looping clip stops (and rewinds) once it has run its length.
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class AnimationState
	{
		internal Animation m_Owner;
		internal readonly float m_Length;
		internal readonly bool m_Loop;
		internal bool m_Playing;
		internal float m_FadeOut = -1;  // seconds until a cross-faded-out clip stops; -1 = none
		float m_Time, m_Speed = 1;

		internal AnimationState(float length, bool loop) { m_Length = length; m_Loop = loop; }

		public float time
		{
			get { m_Owner.HostAdvance(); return m_Time; }
			set { m_Owner.HostAdvance(); m_Time = value; }
		}

		public float speed
		{
			get { return m_Speed; }
			set { m_Owner.HostAdvance(); m_Speed = value; }
		}

		internal void Tick(float dt)
		{
			if (!m_Playing) return;
			m_Time += dt * m_Speed;
			if (!m_Loop && (m_Speed >= 0 ? m_Time >= m_Length : m_Time <= 0)) Stop();
			if (m_Playing && m_FadeOut >= 0 && (m_FadeOut -= dt) <= 0) Stop();
		}

		internal void Stop() { m_Playing = false; m_Time = 0; m_FadeOut = -1; }
	}

	public sealed class Animation : Behaviour
	{
		// The clip list is serialized so that Instantiate copies it; the states are built from it.
		[SerializeField] List<string> m_ClipNames = new List<string>();
		[SerializeField] List<float> m_ClipLengths = new List<float>();
		[SerializeField] List<bool> m_ClipLoops = new List<bool>();
		readonly Dictionary<string, AnimationState> m_States = new Dictionary<string, AnimationState>();
		float m_LastTime = -1;

		/// <summary>Stand-in extra (Unity 3 has no AnimationClip here): the model has a clip of this name.</summary>
		public void AddClip(string name, float length, bool loop) { m_ClipNames.Add(name); m_ClipLengths.Add(length); m_ClipLoops.Add(loop); }

		// Null when the model lacks the clip.
		public AnimationState this[string name] { get { return State(name); } }

		AnimationState State(string name)
		{
			if (name == null) return null;
			AnimationState s;
			if (!m_States.TryGetValue(name, out s))
			{
				int i = m_ClipNames.IndexOf(name);
				if (i < 0) return null;
				s = m_States[name] = new AnimationState(m_ClipLengths[i], m_ClipLoops[i]) { m_Owner = this };
			}
			HostAdvance();
			return s;
		}

		IEnumerable<AnimationState> All()
		{
			foreach (string n in m_ClipNames) { AnimationState s = State(n); if (s != null) yield return s; }
		}

		// Runs the playing clips up to the current Time.time.
		internal void HostAdvance()
		{
			float now = Time.time, last = m_LastTime;
			m_LastTime = now;
			if (last < 0 || now <= last) return;
			foreach (AnimationState s in m_States.Values) s.Tick(now - last);
		}

		// Starts the clip at once and stops the others; a clip already playing is not rewound.
		public bool Play(string animation)
		{
			AnimationState s = State(animation);
			if (s == null) return false;
			foreach (AnimationState o in All()) if (o != s && o.m_Playing) o.Stop();
			s.m_Playing = true;
			s.m_FadeOut = -1;
			return true;
		}

		public void CrossFade(string animation) { CrossFade(animation, 0.3f); }

		// The clip plays at once; the others fade out and stop after fadeLength.
		public void CrossFade(string animation, float fadeLength)
		{
			AnimationState s = State(animation);
			if (s == null) return;
			foreach (AnimationState o in All())
				if (o != s && o.m_Playing) { if (fadeLength <= 0) o.Stop(); else if (o.m_FadeOut < 0 || o.m_FadeOut > fadeLength) o.m_FadeOut = fadeLength; }
			s.m_Playing = true;
			s.m_FadeOut = -1;
		}

		// Blends the clip in on top of the others.
		public void Blend(string animation)
		{
			AnimationState s = State(animation);
			if (s == null) return;
			s.m_Playing = true;
			s.m_FadeOut = -1;
		}

		public void Stop() { foreach (AnimationState s in All()) s.Stop(); }

		public void Stop(string name) { AnimationState s = State(name); if (s != null) s.Stop(); }

		public bool IsPlaying(string name) { AnimationState s = State(name); return s != null && s.m_Playing; }

		public bool isPlaying { get { foreach (AnimationState s in All()) if (s.m_Playing) return true; return false; } }
	}
}
