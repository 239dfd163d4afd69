// Stand-in for Prime31's shared plug-in classes (P31Error, Utils) and for the native side's answers arriving on a later frame.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Prime31
{
	public class P31Error
	{
		public string message;
	}

	public static class Utils
	{
		public static void logObject(object obj)
		{
			System.Console.WriteLine(Describe(obj));
		}

		static string Describe(object obj)
		{
			if (obj == null || obj is string)
				return obj == null ? "null" : (string)obj;
			var dictionary = obj as IDictionary;
			if (dictionary != null) {
				var parts = new List<string>();
				foreach (DictionaryEntry entry in dictionary)
					parts.Add(entry.Key + ": " + Describe(entry.Value));
				return "{" + string.Join(", ", parts) + "}";
			}
			var list = obj as IEnumerable;
			if (list != null) {
				var parts = new List<string>();
				foreach (object item in list)
					parts.Add(Describe(item));
				return "[" + string.Join(", ", parts) + "]";
			}
			return obj.ToString();
		}
	}

	// Like the plug-ins' native side, the stand-ins answer on the next frame: a scene object runs the
	// queued answers in its Update. It is made when needed; answers still queued when it is destroyed
	// (scene cleared) are dropped.
	class P31Answers : MonoBehaviour
	{
		static readonly List<Action> queue = new List<Action>();
		static P31Answers pump;

		public static void Post(Action answer)
		{
			queue.Add(answer);
			if (!pump)
				pump = new GameObject("Prime31Answers").AddComponent<P31Answers>();
		}

		void Update()
		{
			var answers = queue.ToArray();
			queue.Clear();
			foreach (Action answer in answers) {
				try {
					answer();
				} catch (Exception e) {
					Debug.LogError(e.ToString());
				}
			}
		}

		void OnDestroy()
		{
			if (pump == this) {
				queue.Clear();
				pump = null;
			}
		}
	}
}
