// Stand-in for Unity's Application, RuntimePlatform, Screen, Debug, PlayerPrefs and RenderSettings.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public enum RuntimePlatform { IPhonePlayer = 8, Android = 11, WP8Player = 20 }

	public static class Application
	{
		static string dataPath;

		/// <summary>
		/// isEditor is fixed to false and platform to Android here, whereas Unity reports where the
		/// player actually runs.
		/// </summary>
		public static bool isEditor { get { return false; } }
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }

		public static string persistentDataPath
		{
			// Unity's persistentDataPath is read-only; here it can be set, and by default it is a
			// save folder under the current directory.
			get { return dataPath ?? (dataPath = Path.Combine(Directory.GetCurrentDirectory(), "save")); }
			set { dataPath = value; }
		}

		public static void OpenURL(string url) { System.Console.WriteLine("OpenURL: " + url); }

		public static void Quit()
		{
			PlayerPrefs.Save();
			PlayerLoop.quit = true;
		}

		/// <summary>
		/// The index is ignored in this stub, unlike Unity, which loads the level with that index.
		/// </summary>
		public static void LoadLevel(int index) { PlayerLoop.loadLevel = true; }

		/// <summary>
		/// Only the file name is printed; unlike Unity, no screenshot file is written.
		/// </summary>
		public static void CaptureScreenshot(string filename) { System.Console.WriteLine("CaptureScreenshot: " + filename); }
	}

	public static class Screen
	{
		public static int width = 1024;
		public static int height = 768;
		public static int sleepTimeout;
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
	}

	public static class RenderSettings
	{
		public static Color ambientLight;
		public static Material skybox;
	}

	public static class Debug
	{
		public static void Log(object message) { System.Console.WriteLine(message); }
		public static void LogWarning(object message) { System.Console.WriteLine("Warning: " + message); }
		public static void LogError(object message) { System.Console.WriteLine("Error: " + message); }

		public static void LogException(Exception e)
		{
			var lines = new List<string>();
			foreach (string line in (e.StackTrace ?? string.Empty).Split('\n'))
				if (!line.Contains(" System.Reflection.") && !line.Contains(" UnityEngine.Messages.")) lines.Add(line.TrimEnd());
			System.Console.WriteLine(e.GetType().Name + ": " + e.Message + "\n" + string.Join("\n", lines));
		}
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, object> prefs;
		static string loadedFrom;

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "playerprefs.json"); } }

		static Dictionary<string, object> Prefs
		{
			get {
				if (prefs != null && loadedFrom == FilePath) return prefs;
				loadedFrom = FilePath;
				prefs = new Dictionary<string, object>();
				if (File.Exists(loadedFrom)) {
					using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(loadedFrom))) {
						foreach (JsonProperty p in doc.RootElement.GetProperty("strings").EnumerateObject()) prefs[p.Name] = p.Value.GetString();
						foreach (JsonProperty p in doc.RootElement.GetProperty("ints").EnumerateObject()) prefs[p.Name] = p.Value.GetInt32();
						foreach (JsonProperty p in doc.RootElement.GetProperty("floats").EnumerateObject()) prefs[p.Name] = p.Value.GetSingle();
					}
				}
				return prefs;
			}
		}

		static T Get<T>(string key, T defaultValue) { return Prefs.TryGetValue(key, out object v) && v is T t ? t : defaultValue; }

		public static string GetString(string key, string defaultValue = "") { return Get(key, defaultValue); }
		public static int GetInt(string key, int defaultValue = 0) { return Get(key, defaultValue); }
		public static float GetFloat(string key, float defaultValue = 0f) { return Get(key, defaultValue); }
		public static void SetString(string key, string value) { Prefs[key] = value; }
		public static void SetInt(string key, int value) { Prefs[key] = value; }
		public static void SetFloat(string key, float value) { Prefs[key] = value; }
		public static bool HasKey(string key) { return Prefs.ContainsKey(key); }
		public static void DeleteKey(string key) { Prefs.Remove(key); }
		public static void DeleteAll() { Prefs.Clear(); }

		public static void Save()
		{
			var strings = new Dictionary<string, string>();
			var ints = new Dictionary<string, int>();
			var floats = new Dictionary<string, float>();
			foreach (KeyValuePair<string, object> p in Prefs) {
				if (p.Value is string s) strings[p.Key] = s;
				else if (p.Value is int i) ints[p.Key] = i;
				else floats[p.Key] = (float)p.Value;
			}
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllText(FilePath, JsonSerializer.Serialize(new { strings, ints, floats }, new JsonSerializerOptions { WriteIndented = true }));
		}
	}
}
