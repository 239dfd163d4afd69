// Stand-in for Unity's audio: clips with a length and sources that keep their playing state in game time; no sound is made.
namespace UnityEngine
{
	public class AudioClip : Object
	{
		int m_Samples, m_Frequency;

		public float length => m_Frequency == 0 ? 0 : (float)m_Samples / m_Frequency;

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
			new AudioClip { name = name, m_Samples = lengthSamples, m_Frequency = frequency };
	}

	public class AudioSource : Behaviour
	{
		bool m_Playing;
		float m_Start, m_OneShotEnd = float.NegativeInfinity;

		public AudioClip clip;

		public bool isPlaying => Time.time < m_OneShotEnd || (m_Playing && clip != null && Time.time - m_Start < clip.length);

		public void Play()
		{
			m_Playing = true;
			m_Start = Time.time;
		}

		public void Pause() { m_Playing = false; }

		public void PlayOneShot(AudioClip clip, float volumeScale = 1)
		{
			if (clip != null) m_OneShotEnd = Mathf.Max(m_OneShotEnd, Time.time + clip.length);
		}
	}

	public class AudioListener : Behaviour
	{
		public static float volume { get; set; } = 1;
	}
}
