// Stand-in for Unity's IMGUI styles and state: GUIStyle, GUIStyleState, GUISkin, GUIContent, GUIUtility, Event and their enums.
using System;

namespace UnityEngine
{
	public enum EventType { KeyDown = 4, KeyUp = 5, Repaint = 7, Layout = 8 }
	public enum ScaleMode { StretchToFill, ScaleAndCrop, ScaleToFit }
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

	public class Event
	{
		public EventType type;
		public KeyCode keyCode;
		public static Event current { get; internal set; }
		// the pointer in GUI space: top-left origin, through the scale and offset of the current GUI matrix
		public Vector2 mousePosition { get { return new Vector2((Input.mouse.x - GUI.matrix.m03) / GUI.matrix.m00, (Screen.height - Input.mouse.y - GUI.matrix.m13) / GUI.matrix.m11); } }
	}

	public class GUIUtility
	{
		public static int hotControl;
	}

	[Serializable]
	public class GUIContent
	{
		public string text = string.Empty;
		public Texture image;
		public string tooltip = string.Empty;

		public GUIContent() {}
		public GUIContent(string text) { this.text = text; }
		public GUIContent(Texture image) { this.image = image; }
		public GUIContent(string text, Texture image) { this.text = text; this.image = image; }
		public GUIContent(Texture image, string tooltip) { this.image = image; this.tooltip = tooltip; }
	}

	[Serializable]
	public class GUIStyleState
	{
		public Texture2D background;
		public Color textColor;
	}

	[Serializable]
	public class GUIStyle
	{
		public string name = string.Empty;
		public GUIStyleState normal = new GUIStyleState(), hover = new GUIStyleState(), active = new GUIStyleState();
		public RectOffset padding = new RectOffset(), margin = new RectOffset();
		public float fixedWidth, fixedHeight;
		public int fontSize;
		public TextAnchor alignment;
		public bool wordWrap, richText;

		/// <summary>
		/// Each read makes a new style, unlike Unity, which hands back one shared instance.
		/// </summary>
		public static GUIStyle none { get { return new GUIStyle(); } }

		public GUIStyle() {}

		public GUIStyle(GUIStyle other)
		{
			name = other.name;
			normal = Copy(other.normal);
			hover = Copy(other.hover);
			active = Copy(other.active);
			padding = new RectOffset(other.padding.left, other.padding.right, other.padding.top, other.padding.bottom);
			margin = new RectOffset(other.margin.left, other.margin.right, other.margin.top, other.margin.bottom);
			fixedWidth = other.fixedWidth;
			fixedHeight = other.fixedHeight;
			fontSize = other.fontSize;
			alignment = other.alignment;
			wordWrap = other.wordWrap;
			richText = other.richText;
		}

		static GUIStyleState Copy(GUIStyleState s) { return new GUIStyleState { background = s.background, textColor = s.textColor }; }

		public override string ToString() { return "GUIStyle '" + name + "'"; }
	}

	public class GUISkin : Object
	{
		public GUIStyle box = new GUIStyle { name = "box" };
		public GUIStyle label = new GUIStyle { name = "label" };
		public GUIStyle button = new GUIStyle { name = "button" };
		public GUIStyle textField = new GUIStyle { name = "textfield" };
		public GUIStyle textArea = new GUIStyle { name = "textarea" };
		public GUIStyle window = new GUIStyle { name = "window" };
		public GUIStyle scrollView = new GUIStyle { name = "scrollview" };
		public GUIStyle[] customStyles = new GUIStyle[0];

		static GUISkin s_Builtin;
		internal static GUISkin builtin { get { return s_Builtin ?? (s_Builtin = new GUISkin { name = "GameSkin" }); } }

		public GUIStyle GetStyle(string styleName)
		{
			// As Unity's style cache: a custom style overrides a built-in one of the same name, a later custom one an earlier.
			for (int i = customStyles.Length - 1; i >= 0; i--)
				if (customStyles[i] != null && string.Equals(customStyles[i].name, styleName, StringComparison.OrdinalIgnoreCase)) return customStyles[i];
			foreach (GUIStyle s in new[] { box, label, button, textField, textArea, window, scrollView })
				if (s != null && string.Equals(s.name, styleName, StringComparison.OrdinalIgnoreCase)) return s;
			Debug.LogWarning("Unable to find style '" + styleName + "' in skin '" + name + "' " + (Event.current != null ? Event.current.type.ToString() : "<called outside OnGUI>"));
			return GUIStyle.none;
		}
	}
}
