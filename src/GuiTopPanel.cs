/*
 * Draws the collapsible settings panel at the top right. The static fold flag decides the panel's
 * state, and GuiServices reads it too. When folded, the panel is pushed up so only its toggle
 * shows; when unfolded, it slides down to reveal the sound, music and quit buttons. Pressing any
 * revealed button performs its action and folds the panel again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class GuiTopButton
{
	public string name;
	public Texture2D icon;
	public Texture2D onIcon;
	public Texture2D offIcon;
}

public class GuiTopPanel : MonoBehaviour
{
	public static bool fold = true;
	public Rect panelRect;
	public Rect homePanelRect;
	public GUIStyle panelStyle;
	public GUIStyle buttonStyle;
	public GUIStyle visibleButton;
	public GuiTopButton[] buttons;
	public static GuiTopPanel instance;

	void Awake()
	{
		instance = this;
	}

	void OnResize()
	{
		// Right-aligns the panel 5 pixels from the edge. When folded, it moves up by its height
		// minus the toggle height, so only the toggle stays visible. Example: a 300-high panel
		// with a 50-high toggle sits at y = -250.
		panelRect = new Rect(GuiScale.width - panelRect.width - 5, 0, panelRect.width, panelRect.height);
		if (fold) panelRect.y -= (panelRect.height - visibleButton.fixedHeight);
		homePanelRect = new Rect(GuiScale.width - ((panelRect.width - 5) * 2), -(panelRect.height / 2) + 82, panelRect.width, panelRect.height / 2);
	}

	void OnGUI()
	{
		if (!Gui.display) return;
		GuiScale.Scale();
		GUILayout.BeginArea(panelRect, panelStyle);
		if (!fold) {
			bool oldEnabledState = GUI.enabled;
			foreach (GuiTopButton button in buttons) {
				if (button.name == "save") continue;
				// The sound icon follows soundEnabled. Music is greyed out while sound is off, and
				// GUI.enabled is restored after each button.
				if (button.name == "sound") {
					if (Sound.soundEnabled) button.icon = button.onIcon;
					else button.icon = button.offIcon;
				} else if (button.name == "music") {
					if (!Sound.soundEnabled) GUI.enabled = false;
					if (Sound.musicEnabled) button.icon = button.onIcon;
					else button.icon = button.offIcon;
				}
				if (GUILayout.Button(button.icon, buttonStyle)) {
					if (button.name == "save") GameAutosave.SaveNow();
					else if (button.name == "sound") {
						Sound.soundEnabled = !Sound.soundEnabled;
						Sound.Setup();
					} else if (button.name == "music") {
						Sound.musicEnabled = !Sound.musicEnabled;
						Sound.Setup();
					} else if (button.name == "quit") GameQuit.Dialog();
					Fold();
				}
				GUI.enabled = oldEnabledState;
			}
		}
		GUILayout.FlexibleSpace();
		if (GUILayout.Button(string.Empty, visibleButton)) {
			Fold(!fold);
		}
		GUILayout.EndArea();
	}

	private void Fold(bool enable = true)
	{
		fold = enable;
		if (fold)
			OnResize();
		else StartCoroutine(SlideUp());
	}

	/// <summary>
	/// Moves the panel down 1000 pixels per second until y reaches 0, then snaps it to exactly 0.
	/// </summary>
	IEnumerator SlideUp()
	{
		while (panelRect.y < 0) {
			panelRect.y += Time.deltaTime * 1000;
			yield return new WaitForEndOfFrame();
		}
		panelRect.y = 0;
	}
}
