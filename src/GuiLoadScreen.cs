/*
 * Draws a full-screen loading overlay while the component is enabled: a background, a
 * scaled-to-fit load image and a horizontally centred logo. Display switches the component, which
 * starts and stops OnGUI.
 */
using UnityEngine;

public class GuiLoadScreen : MonoBehaviour
{
	public Texture2D background;
	public Texture2D loadScreen;
	public Texture2D logo;
	public Rect logoRect;
	public GUIStyle statusStyle;
	public static GuiLoadScreen instance;
	
	void Awake()
	{
		instance = this;
	}
	
	void Start()
	{
	}
	
	public static void Display(bool display = true)
	{
		instance.enabled = display;
	}
	
	void OnGUI()
	{
		GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height),
			background);
		GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height),
			loadScreen, ScaleMode.ScaleToFit);
		// Only logoRect's y and size are used; x is computed to centre the logo.
		GUI.DrawTexture(new Rect(Screen.width / 2 - logoRect.width / 2, logoRect.y, logoRect.width, logoRect.height),
			logo, ScaleMode.ScaleToFit);
	}

	public void SetStatus(string newStatus)
	{
	}
}
