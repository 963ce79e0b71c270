// Stand-in for Unity's legacy Animation (clips with a length, a wrap mode and events that call a method
// by name when the clip's time passes them) and the Animator's bool parameters. Nothing moves a bone.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum WrapMode { Default = 0, Once = 1, Loop = 2, ClampForever = 8 }

	[Serializable]
	public class AnimationEvent
	{
		public float time;
		public string functionName;
	}

	public class AnimationClip : Object
	{
		public float length = 1f;
		public WrapMode wrapMode = WrapMode.Once;
		public List<AnimationEvent> events = new List<AnimationEvent>();
	}

	public class AnimationState
	{
		internal readonly AnimationClip clip;
		internal bool playing;
		public float time;
		public float speed = 1f;

		internal AnimationState(AnimationClip clip) { this.clip = clip; }

		public float length { get { return clip.length; } }

		public float normalizedTime
		{
			get { return length > 0 ? time / length : 0; }
			set { time = value * length; }
		}
	}

	public class Animation : Behaviour
	{
		/// <summary>The clips; the first is the one Play() and playAutomatically play.</summary>
		public List<AnimationClip> clips = new List<AnimationClip>();
		public bool playAutomatically = true;
		[NonSerialized] Dictionary<string, AnimationState> m_states;
		[NonSerialized] bool m_autoPlayed;

		Dictionary<string, AnimationState> States
		{
			get
			{
				if (m_states == null)
				{
					m_states = new Dictionary<string, AnimationState>();
					foreach (AnimationClip c in clips)
					{
						if (c != null) m_states[c.name] = new AnimationState(c);
					}
				}
				return m_states;
			}
		}

		public AnimationState this[string name]
		{
			get
			{
				AnimationState state;
				return name != null && States.TryGetValue(name, out state) ? state : null;
			}
		}

		public AnimationClip GetClip(string name)
		{
			AnimationState state = this[name];
			return state == null ? null : state.clip;
		}

		public bool isPlaying
		{
			get
			{
				foreach (AnimationState state in States.Values)
				{
					if (state.playing) return true;
				}
				return false;
			}
		}

		public bool IsPlaying(string name)
		{
			AnimationState state = this[name];
			return state != null && state.playing;
		}

		public bool Play()
		{
			return clips.Count > 0 && clips[0] != null && Play(clips[0].name);
		}

		/// <summary>
		/// Plays the clip and stops the others; a clip already playing goes on without rewinding, and
		/// one played backwards starts from where it was set, else from its end.
		/// </summary>
		public bool Play(string name)
		{
			m_autoPlayed = true;
			AnimationState state = this[name];
			if (state == null) return false;
			foreach (AnimationState other in States.Values)
			{
				if (other != state) other.playing = false;
			}
			if (!state.playing && state.speed >= 0) state.time = 0;
			else if (!state.playing && state.time <= 0) state.time = state.length;
			state.playing = true;
			return true;
		}

		public void CrossFade(string name, float fadeLength) { Play(name); }

		public void Stop()
		{
			foreach (AnimationState state in States.Values)
			{
				state.playing = false;
				state.time = 0;
			}
		}

		/// <summary>Poses the object at the states' current times; there is no pose to apply here.</summary>
		public void Sample() { }

		internal void Advance(float dt)
		{
			if (!m_autoPlayed)
			{
				m_autoPlayed = true;
				if (playAutomatically) Play();
			}
			foreach (AnimationState state in new List<AnimationState>(States.Values))
			{
				if (!state.playing) continue;
				float before = state.time;
				state.time += dt * state.speed;
				FireEvents(state.clip, before, state.time);
				if (!state.playing) continue;
				if (state.clip.wrapMode == WrapMode.Loop && state.length > 0)
				{
					while (state.time >= state.length)
					{
						state.time -= state.length;
						FireEvents(state.clip, -1e-6f, state.time);
					}
				}
				else if (state.clip.wrapMode != WrapMode.ClampForever && (state.time >= state.length || state.time < 0))
				{
					state.playing = false;
					state.time = 0;
				}
			}
		}

		void FireEvents(AnimationClip clip, float from, float to)
		{
			if (to < from)
			{
				float swap = from;
				from = to;
				to = swap;
			}
			foreach (AnimationEvent e in clip.events)
			{
				if (e.time > from && e.time <= to && gameObject.activeInHierarchy) gameObject.SendMessage(e.functionName, null);
			}
		}
	}

	public class Animator : Behaviour
	{
		[NonSerialized] readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

		public void SetBool(string name, bool value) { bools[name] = value; }

		public bool GetBool(string name)
		{
			bool value;
			return bools.TryGetValue(name, out value) && value;
		}
	}
}
