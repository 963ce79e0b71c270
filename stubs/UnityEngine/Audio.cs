// Stand-in for Unity's audio: a clip has a name and a length, a source plays it silently and reports
// isPlaying until the clip's length has passed in real time, or for as long as it loops.
using System;

namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length = 1f;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool loop;
		public bool playOnAwake = true;
		[NonSerialized] float m_startedAt = -1f;

		public bool isPlaying
		{
			get
			{
				if (m_startedAt < 0 || clip == null) return false;
				return loop || Time.realtimeSinceStartup - m_startedAt < clip.length;
			}
		}

		public void Play()
		{
			m_startedAt = Time.realtimeSinceStartup;
			if (clip != null) Debug.Log("Audio: " + clip.name + (loop ? " (loop)" : ""));
		}

		public void Stop() { m_startedAt = -1f; }
	}
}
