// Stand-in for Unity's automatic IMGUI layout (GUILayout, GUILayoutOption): controls are recorded by GUIScreen, layout groups and options do nothing.
namespace UnityEngine
{
	public sealed class GUILayoutOption
	{
		internal GUILayoutOption() {}
	}

	public class GUILayout
	{
		public static void Label(string text, params GUILayoutOption[] options) { GUIScreen.Draw("label", text, null); }
		public static void Label(Texture image, params GUILayoutOption[] options) { GUIScreen.Draw("label", null, image); }
		public static void Label(GUIContent content, params GUILayoutOption[] options) { GUIScreen.Draw("label", content.text, content.image); }
		public static void Label(string text, GUIStyle style, params GUILayoutOption[] options) { GUIScreen.Draw("label", text, null); }
		public static void Label(Texture image, GUIStyle style, params GUILayoutOption[] options) { GUIScreen.Draw("label", null, image); }
		public static void Label(GUIContent content, GUIStyle style, params GUILayoutOption[] options) { GUIScreen.Draw("label", content.text, content.image); }

		public static bool Button(string text, params GUILayoutOption[] options) { return GUIScreen.Button(text, null); }
		public static bool Button(Texture image, params GUILayoutOption[] options) { return GUIScreen.Button(null, image); }
		public static bool Button(GUIContent content, params GUILayoutOption[] options) { return GUIScreen.Button(content.text, content.image); }
		public static bool Button(string text, GUIStyle style, params GUILayoutOption[] options) { return GUIScreen.Button(text, null); }
		public static bool Button(Texture image, GUIStyle style, params GUILayoutOption[] options) { return GUIScreen.Button(null, image); }
		public static bool Button(GUIContent content, GUIStyle style, params GUILayoutOption[] options) { return GUIScreen.Button(content.text, content.image); }

		public static string TextField(string text, int maxLength, params GUILayoutOption[] options) { return GUIScreen.TextField(text, maxLength); }
		public static string TextArea(string text, params GUILayoutOption[] options) { return GUIScreen.TextArea(text); }

		/// <summary>
		/// The rect comes back as given, whereas Unity's GUILayout.Window returns the rect resized
		/// to fit its layout.
		/// </summary>
		public static Rect Window(int id, Rect screenRect, GUI.WindowFunction func, string text, params GUILayoutOption[] options)
		{
			return GUIScreen.Window(id, screenRect, func, text);
		}

		public static void BeginArea(Rect screenRect) {}
		public static void BeginArea(Rect screenRect, GUIStyle style) {}
		public static void EndArea() {}
		public static void BeginHorizontal(params GUILayoutOption[] options) {}
		public static void BeginHorizontal(GUIStyle style, params GUILayoutOption[] options) {}
		public static void EndHorizontal() {}
		public static void BeginVertical(params GUILayoutOption[] options) {}
		public static void BeginVertical(GUIStyle style, params GUILayoutOption[] options) {}
		public static void EndVertical() {}
		/// <summary>
		/// The scroll position comes back unchanged, while Unity returns the position after the
		/// user's scrolling.
		/// </summary>
		public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options) { return scrollPosition; }
		public static Vector2 BeginScrollView(Vector2 scrollPosition, bool alwaysShowHorizontal, bool alwaysShowVertical, params GUILayoutOption[] options) { return scrollPosition; }
		public static void EndScrollView() {}
		public static void Space(float pixels) {}
		public static void FlexibleSpace() {}

		/// <summary>
		/// Each option factory ignores its argument and returns an empty option, unlike Unity,
		/// whose options carry their type and value to the layout.
		/// </summary>
		public static GUILayoutOption Width(float width) { return new GUILayoutOption(); }
		public static GUILayoutOption Height(float height) { return new GUILayoutOption(); }
		public static GUILayoutOption MinWidth(float minWidth) { return new GUILayoutOption(); }
		public static GUILayoutOption MinHeight(float minHeight) { return new GUILayoutOption(); }
		public static GUILayoutOption MaxWidth(float maxWidth) { return new GUILayoutOption(); }
		public static GUILayoutOption MaxHeight(float maxHeight) { return new GUILayoutOption(); }
		public static GUILayoutOption ExpandHeight(bool expand) { return new GUILayoutOption(); }
	}
}
