/*
 * Stores the sound and music switches and applies them: music through a shared source, sound
 * effects by muting the global listener volume. Awake loads the switches from PlayerPrefs. Load
 * calls Setup, and Setup always calls Save, so every load also writes the values back. Effects are
 * played by name through a looping one-shot coroutine on this object's AudioSource.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class SoundType
{
	public string name;
	public AudioClip clip;
}

public class Sound : MonoBehaviour
{
	public AudioSource musicSource;
	public SoundType[] sounds;

	public static bool soundEnabled = true;
	public static bool musicEnabled = true;

	public static AudioListener audioListener;
	public static Sound instance;

	private void Awake()
	{
		instance = this;
		// Needs the current game camera to carry an AudioListener when this runs.
		audioListener = GameCamera.GetCurrent().GetComponent<AudioListener> ();
        Load();
	}

	public static void Setup()
	{
		if (musicEnabled)
		{
			Sound.instance.musicSource.Play();
		}
		else
		{
			Sound.instance.musicSource.Pause();
		}
		
		if (soundEnabled)
		{
			// Global listener volume mutes every source, music included, and not only effects.
			AudioListener.volume = 1f;
		}
		else
		{
			AudioListener.volume = 0f;
		}
        Save();
	}
	
	public static void PlayMusic(AudioClip music)
	{
		// The clip is stored even when music is off, so a later Setup with music on plays it.
		Sound.instance.musicSource.clip = music;
		if (!musicEnabled)
		{
			return;
		}

		Sound.instance.musicSource.Play();
	}
	
	public static void PlaySound(string soundName, float delay = 0)
	{
		if (!soundEnabled) 
			return;

		// Only the first entry with a matching name is used, and a null clip ends the search
		// silently.
		foreach(SoundType st in Sound.instance.sounds){
			if(st.name == soundName){
				if(st.clip != null)
					instance.StartCoroutine(PlayLoopClip(st.clip, delay));
				return;
			}
		}
	}

	public static IEnumerator PlayLoopClip(AudioClip clip, float delay = 0)
	{
		if(soundEnabled){
			// Here delay is the total looping time, not a wait before playing. With delay 0 the
			// clip plays once. With delay 5 and a 2 s clip it plays at 0, 2 and 4 s, as the timer
			// goes 5, 3, 1, -1.
			float timer = delay;
			if(timer == 0)
				timer = clip.length;
			while (timer > 0) {
				instance.GetComponent<AudioSource>().PlayOneShot(clip);
				timer -= clip.length;
				yield return new WaitForSeconds(clip.length);
			}
		}
	}

	public static void Load()
	{
        // Values are saved with bool.ToString as "True" or "False", which bool.Parse reads back
        // without regard to case.
        Sound.soundEnabled = bool.Parse(PlayerPrefs.GetString("sound", "true"));
        Sound.musicEnabled = bool.Parse(PlayerPrefs.GetString("music", "true"));
        Sound.Setup();
	}
	
	public static void Save()
	{
		PlayerPrefs.SetString("sound", Sound.soundEnabled.ToString());
		PlayerPrefs.SetString("music", Sound.musicEnabled.ToString());
	}
}
