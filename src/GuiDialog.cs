/*
 * Provides one shared dialog window in three modes: a message with an OK button, a yes/no question
 * and a choice among selections. Each opener calls Reset, fills in the fields and shows the
 * window. OnWnd draws the title, picture and localized text, then the buttons. A press hides the
 * window, plays a sound, records lastAnswer or lastSelection and calls the callback if one was
 * given. Opening a new dialog replaces any pending one and its callback.
 */
using System;
using UnityEngine;

[Serializable]
public class GuiDialogSelection
{
	public string id; // MAIN_QUEST_1, etc
	public string text;
	public Texture2D icon;
}

public class GuiDialog : GuiWindow
{
	public string title;
	public string text;
	public Texture2D picture;
	public bool okButton;
	public bool yesNoButtons;
	public bool lastAnswer;
	public GuiDialogSelection[] selections;
	public GuiDialogSelection lastSelection;
	public CallbackBool callbackBool;
	public CallbackSelection callbackSelection;

	public static GuiDialog instance;

	void Awake ()
	{
		instance = this;
	}

	public static void Message (string title, string text, Texture2D picture = null, CallbackBool callback = null)
	{
		Reset ();
		instance.title = title;
		instance.text = text;
		instance.picture = picture;
		instance.callbackBool = callback;
		instance.okButton = true;
		instance.Display ();
	}

	public static void YesNoDialog (string title, string text, Texture2D picture = null, CallbackBool callback = null)
	{
		Reset ();
		instance.title = title;
		instance.text = text;
		instance.picture = picture;
		instance.callbackBool = callback;
		instance.yesNoButtons = true;
		instance.Display ();
	}

	public static void SelectDialog (string title, string text, GuiDialogSelection[] selections, Texture2D picture = null, CallbackSelection callback = null)
	{
		Reset ();
		instance.title = title;
		instance.text = text;
		instance.picture = picture;
		instance.callbackSelection = callback;
		instance.selections = selections;
		instance.Display ();
	}

	/// <summary>
	/// Title and text are not cleared here because every opener sets them. lastAnswer and
	/// lastSelection keep the previous result until the next press.
	/// </summary>
	public static void Reset ()
	{
		instance.picture = null;
		instance.okButton = false;
		instance.yesNoButtons = false;
		instance.selections = null;
		instance.callbackBool = null;
		instance.callbackSelection = null;
	}

	void OnGUI ()
	{
		Wnd (OnWnd, false, true);
	}

	private void OnWnd (int windowID)
	{
		WndTitle (title);

		GUILayout.BeginVertical ();
		GUILayout.FlexibleSpace ();

		GUILayout.BeginHorizontal ();
		GUILayout.FlexibleSpace ();
		GUILayout.Label (picture);
		GUILayout.FlexibleSpace ();
		GUILayout.EndHorizontal ();

		// The text is looked up as a language key before it is shown.
		GUILayout.Label (Language.GetValue (text));
		GUILayout.FlexibleSpace ();

		GUILayout.EndVertical ();

		if (okButton) {
			CloseButton ("OK");
		} else if (yesNoButtons) {
			GUILayout.BeginHorizontal ();
				GUILayout.FlexibleSpace ();

				if (GUILayout.Button (Gui.instance.agreeButtonTexture, GUILayout.Width (180))) {
					display = false;
					Sound.PlaySound ("success");
					lastAnswer = true;
					if (callbackBool != null) {
						callbackBool (true);
					}
				}
				if (GUILayout.Button (Gui.instance.cancelButtonTexture, GUILayout.Width (180))) {
					display = false;
					Sound.PlaySound ("click");
					lastAnswer = false;
					if (callbackBool != null) {
						callbackBool (false);
					}
				}

				GUILayout.FlexibleSpace ();
			GUILayout.EndHorizontal ();
		}
		// Selection buttons are drawn apart from the OK and yes/no modes. After Reset only
		// SelectDialog sets them.
		if (selections != null) {
			GUILayout.BeginHorizontal ();
			GUILayout.FlexibleSpace ();
			foreach (GuiDialogSelection s in selections) {
				if (GUILayout.Button (new GUIContent(s.text, s.icon), GUILayout.Width (180))) {
					display = false;
					Sound.PlaySound ("success");
					lastSelection = s;
					if (callbackSelection != null) {
						callbackSelection (s);
					}
				}
			}
			GUILayout.FlexibleSpace ();
			GUILayout.EndHorizontal ();
		}
	}
}
