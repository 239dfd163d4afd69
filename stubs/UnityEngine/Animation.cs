// Stand-in for Unity's legacy Animation (clips played in game time for their length), AnimationClip and Animator (parameters only).
using System.Collections.Generic;

namespace UnityEngine
{
	public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

	public class AnimationClip : Object
	{
		// Unity derives the length from the clip's curves; here the maker of the clip sets it.
		public float length { get; set; }
	}

	public sealed class AnimationState
	{
		internal Animation m_Animation;
		bool m_Enabled;
		float m_Time, m_Speed = 1, m_Since;

		public AnimationClip clip { get; internal set; }
		public string name { get; internal set; }
		public float length => clip.length;

		public float time { get { Advance(); return m_Time; } set { Advance(); m_Time = value; } }
		public float speed { get { return m_Speed; } set { Advance(); m_Speed = value; } }
		internal bool enabled { get { Advance(); return m_Enabled; } set { Advance(); m_Enabled = value; } }

		// Brings the time up to now; a clip played once stops at its end and rewinds.
		void Advance()
		{
			float now = Time.time;
			if (m_Enabled)
			{
				m_Time += (now - m_Since) * m_Speed;
				WrapMode w = m_Animation.wrapMode;
				if (w == WrapMode.ClampForever) m_Time = Mathf.Clamp(m_Time, 0, length);
				else if ((w == WrapMode.Once || w == WrapMode.Default) && (m_Speed > 0 ? m_Time >= length : m_Speed < 0 && m_Time <= 0))
				{
					m_Enabled = false;
					m_Time = 0;
				}
			}
			m_Since = now;
		}
	}

	public class Animation : Behaviour
	{
		List<AnimationState> m_States = new List<AnimationState>();

		public WrapMode wrapMode;

		public AnimationState this[string name]
		{
			get
			{
				foreach (AnimationState s in m_States) if (s.name == name) return s;
				return null;
			}
		}

		public bool isPlaying
		{
			get
			{
				foreach (AnimationState s in m_States) if (s.enabled) return true;
				return false;
			}
		}

		public void AddClip(AnimationClip clip, string newName)
		{
			m_States.RemoveAll(s => s.name == newName);
			m_States.Add(new AnimationState { m_Animation = this, clip = clip, name = newName });
		}

		// Stops (and rewinds) the others; a state already playing goes on from where it is.
		public bool Play(string animation)
		{
			AnimationState state = this[animation];
			if (state == null)
			{
				Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found!");
				return false;
			}
			foreach (AnimationState s in m_States)
				if (s != state && s.enabled) { s.enabled = false; s.time = 0; }
			state.enabled = true;
			return true;
		}
	}

	public class Animator : Behaviour
	{
		Dictionary<string, bool> m_Bools = new Dictionary<string, bool>();
		string m_State;

		public void SetBool(string name, bool value) { m_Bools[name] = value; }
		public bool GetBool(string name) => m_Bools.TryGetValue(name, out bool b) && b;
		public void SetTrigger(string name) { m_Bools[name] = true; }
		public void Play(string stateName) { m_State = stateName; }
		public void CrossFade(string stateName, float transitionDuration) { m_State = stateName; }
	}
}
