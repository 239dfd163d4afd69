// Stand-in for Unity's IMGUI GUI class, with GUIScreen: the recorder that keeps each frame's controls as a text screen.
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace UnityEngine
{
	public class GUI
	{
		public delegate void WindowFunction(int id);

		static GUISkin s_Skin;
		public static GUISkin skin { get { return s_Skin ?? GUISkin.builtin; } set { s_Skin = value; } }
		public static bool enabled = true;
		public static int depth;
		public static Matrix4x4 matrix = Matrix4x4.identity;

		/// <summary>
		/// Position and style are ignored, and the text is recorded with rich-text tags removed
		/// even when the style has richText off, where Unity would show those tags as written.
		/// </summary>
		public static void Label(Rect position, string text, GUIStyle style) { GUIScreen.Draw("label", text, null); }
		public static void Label(Rect position, Texture image) { GUIScreen.Draw("label", null, image); }

		/// <summary>
		/// Position and style are ignored, and the result is true only in the Repaint pass for the
		/// control that GUIScreen.Press chose, whereas Unity's button returns true while handling
		/// the mouse-up event.
		/// </summary>
		public static bool Button(Rect position, string text) { return GUIScreen.Button(text, null); }
		public static bool Button(Rect position, string text, GUIStyle style) { return GUIScreen.Button(text, null); }
		public static bool Button(Rect position, Texture image, GUIStyle style) { return GUIScreen.Button(null, image); }
		public static bool Button(Rect position, GUIContent content, GUIStyle style) { return GUIScreen.Button(content.text, content.image); }

		public static void DrawTexture(Rect position, Texture image) { DrawTexture(position, image, ScaleMode.StretchToFill); }
		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode)
		{
			if (image == null) {
				Debug.LogWarning("null texture passed to GUI.DrawTexture");
				return;
			}
			GUIScreen.Draw("texture", null, image);
		}

		public static Rect Window(int id, Rect clientRect, WindowFunction func, string text, GUIStyle style)
		{
			return GUIScreen.Window(id, clientRect, func, text);
		}

		/// <summary>
		/// This does nothing here, while Unity's DragWindow lets the user drag the window being
		/// drawn.
		/// </summary>
		public static void DragWindow() {}
		public static void ScrollTo(Rect position) {}

		public static void SetNextControlName(string name) { GUIScreen.nextName = name; }
		public static string GetNameOfFocusedControl() { return GUIScreen.focusName; }
	}

	public static class GUIScreen
	{
		public class Control
		{
			public string kind;
			public string text;
			public string image;
			public string name;
			public bool enabled;

			public override string ToString()
			{
				string s = kind;
				if (text != null && (text.Length > 0 || image == null)) {
					string t = text.Replace("\r", string.Empty).Replace("\n", "\\n");
					if (t.Length > 120) t = t.Substring(0, 117) + "...";
					s += " \"" + t + "\"";
				}
				if (image != null) s += " [" + image + "]";
				if (!string.IsNullOrEmpty(name)) s += " name=" + name;
				if (!enabled) s += " (off)";
				return s;
			}
		}

		public static List<Control> controls = new List<Control>();

		static List<Control> recording;
		static Control press, pressing;
		static int pressOccurrence, pressingLeft;
		static string typed, typing;
		static int typedField, typingField, fields, focusField = -1;
		internal static string focusName = string.Empty;
		internal static string nextName;
		static readonly Queue<KeyCode> keysDown = new Queue<KeyCode>();
		static KeyCode keyUp = KeyCode.None;
		static readonly Regex richTags = new Regex(@"</?(?:b|i|size|color|material|quad)\b[^>]*>", RegexOptions.IgnoreCase);

		public static bool Press(int index)
		{
			if (index < 0 || index >= controls.Count) return false;
			Control c = controls[index];
			if (c.kind != "button" || !c.enabled) return false;
			press = c;
			pressOccurrence = 0;
			for (int i = 0; i < index; i++) if (Same(controls[i], c)) pressOccurrence++;
			return true;
		}

		public static bool Press(string textOrImage)
		{
			int index = controls.FindIndex(c => c.kind == "button" && c.enabled && (c.text == textOrImage || c.image == textOrImage));
			return index >= 0 && Press(index);
		}

		public static void Type(string text)
		{
			typed = text;
			typedField = focusField >= 0 ? focusField : 0;
		}

		internal static void QueueKey(KeyCode key) { keysDown.Enqueue(key); }

		// Tests start a fresh scene: nothing pending, nothing focused, nothing recorded.
		internal static void Clear()
		{
			keysDown.Clear();
			keyUp = KeyCode.None;
			press = null;
			typed = null;
			focusField = -1;
			focusName = string.Empty;
			controls = new List<Control>();
		}

		// Like Input, one queued key a frame: a pass with Event.current KeyUp for the key that went down last frame,
		// one with KeyDown for the next queued key, then the recorded Repaint pass, where pressed buttons fire and typed text arrives.
		internal static void RunOnGUI(Action drawAll)
		{
			if (keyUp != KeyCode.None) Pass(EventType.KeyUp, keyUp, drawAll);
			keyUp = KeyCode.None;
			if (keysDown.Count > 0) {
				keyUp = keysDown.Dequeue();
				Pass(EventType.KeyDown, keyUp, drawAll);
			}
			pressing = press;
			pressingLeft = pressOccurrence;
			press = null;
			typing = typed;
			typingField = typedField;
			typed = null;
			recording = new List<Control>();
			fields = 0;
			try {
				Pass(EventType.Repaint, KeyCode.None, drawAll);
			} finally {
				controls = recording;
				recording = null;
				pressing = null;
				typing = null;
				if (focusField >= fields) {
					focusField = -1;
					focusName = string.Empty;
				}
			}
		}

		// As Unity does before each behaviour's OnGUI: GUI.enabled on, default skin, identity matrix.
		internal static void BeginOnGUI()
		{
			GUI.enabled = true;
			GUI.skin = null;
			GUI.matrix = Matrix4x4.identity;
			nextName = null;
		}

		/// <summary>
		/// No Layout pass comes first, unlike Unity, which sends a Layout event before each other
		/// event it passes to OnGUI.
		/// </summary>
		static void Pass(EventType type, KeyCode key, Action drawAll)
		{
			BeginOnGUI();
			Event.current = new Event { type = type, keyCode = key };
			try {
				drawAll();
			} finally {
				Event.current = null;
			}
		}

		static bool Same(Control a, Control b) { return a.kind == b.kind && a.text == b.text && a.image == b.image; }

		static Control Record(string kind, string text, Texture image)
		{
			string name = nextName;
			nextName = null;
			if (recording == null) return null;
			Control c = new Control { kind = kind, text = text, image = image != null ? image.name : null, name = name, enabled = GUI.enabled };
			recording.Add(c);
			return c;
		}

		internal static void Draw(string kind, string text, Texture image)
		{
			Record(kind, text == null ? null : richTags.Replace(text, string.Empty), image);
		}

		internal static bool Button(string text, Texture image)
		{
			Control c = Record("button", richTags.Replace(text ?? string.Empty, string.Empty), image);
			if (c == null || pressing == null || !Same(c, pressing)) return false;
			if (pressingLeft-- > 0) return false;
			pressing = null;
			return c.enabled;
		}

		internal static string TextField(string text, int maxLength)
		{
			string name = nextName ?? string.Empty, value = text ?? string.Empty;
			if (recording != null) {
				int field = fields++;
				if (typing != null && field == typingField) {
					value = typing;
					typing = null;
					focusField = field;
					focusName = name;
				} else if (field == focusField && name != focusName) {
					focusField = -1;
					focusName = string.Empty;
				}
			}
			if (maxLength >= 0 && value.Length > maxLength) value = value.Substring(0, maxLength);
			Record("textfield", value, null);
			return value;
		}

		/// <summary>
		/// Text given to Type never reaches a text area, so the string comes back unchanged, while
		/// Unity's TextArea returns the edited text.
		/// </summary>
		internal static string TextArea(string text)
		{
			Record("textarea", text ?? string.Empty, null);
			return text;
		}

		internal static Rect Window(int id, Rect clientRect, GUI.WindowFunction func, string text)
		{
			Draw("window", text, null);
			func(id);
			return clientRect;
		}
	}
}
