// Stand-in for Unity's Time, Input, KeyCode, Touch and TouchPhase; the player loop sets their values each frame.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float timeSinceLevelLoad { get; internal set; }
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float timeScale { get; set; } = 1f;
		static readonly System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();
		// the wall clock, which goes on within a frame
		public static float realtimeSinceStartup { get { return (float)clock.Elapsed.TotalSeconds; } }
	}

	public enum KeyCode
	{
		None = 0,
		Return = 13,
		Escape = 27,
		BackQuote = 96,
		UpArrow = 273,
		DownArrow = 274,
		LeftControl = 306
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId { get; internal set; }
		public Vector2 position { get; internal set; }
		public Vector2 deltaPosition { get; internal set; }
		public TouchPhase phase { get; internal set; }
	}

	public static class Input
	{
		internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>(), keysDown = new HashSet<KeyCode>();
		internal static bool button, buttonDown, buttonUp;
		internal static float scroll;
		internal static Vector3 mouse;
		internal static Touch[] touchList = new Touch[0];

		public static Vector3 mousePosition { get { return mouse; } }
		/// <summary>
		/// Only button 0 exists here, so buttons 1 and 2 always read false, while Unity reports the
		/// right and middle buttons.
		/// </summary>
		public static bool GetMouseButton(int button) { return button == 0 && Input.button; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && buttonDown; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && buttonUp; }
		public static bool GetKey(KeyCode key) { return keys.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
		/// <summary>
		/// Any other axis reads 0 here, where Unity reads the configured axis or throws for an
		/// unknown one.
		/// </summary>
		public static float GetAxis(string axisName) { return axisName == "Mouse ScrollWheel" ? scroll : 0f; }
		public static int touchCount { get { return touchList.Length; } }
		public static Touch[] touches { get { return (Touch[])touchList.Clone(); } }
		public static Touch GetTouch(int index) { return touchList[index]; }
	}
}
