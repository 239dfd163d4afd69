/*
 * Copies GUI styles from the skin into statics in Awake for other GUI code, and holds global
 * display flags. Each LateUpdate compares the screen size with the previous frame. On a change it
 * sends OnResize to this object and its children and raises ResizeEvent. isActive is cleared at
 * the end of each frame.
 */
using UnityEngine;

public class Gui : MonoBehaviour 
{
	public GUISkin		skin;
	public static GUIStyle boxStyle = null;
	public static GUIStyle wndTitleStyle;
	public static GUIStyle modalBackgroundStyle;
	public static GUIStyle closeButtonStyle;
	public static GUIStyle tranparentStyle;
	public Texture2D 	agreeButtonTexture;
	public Texture2D 	cancelButtonTexture;
	public static bool	isActive;
	public static bool	display;
	private Vector2		lastScreenSize;
	public static CallbackVoid ResizeEvent;
	public static Gui instance;
	
	void Awake()
	{
		instance = this;
		boxStyle = skin.GetStyle("Box");
		wndTitleStyle = skin.GetStyle("Window Title");
		modalBackgroundStyle = skin.GetStyle("Modal Background");
		closeButtonStyle = skin.GetStyle("Close Button");
		tranparentStyle = skin.GetStyle("Transparent");
	}
	
	public static void Display(bool newDisplay = true)
	{
		display = newDisplay;
	}
	
	void LateUpdate()
	{
		CheckScreenResized();
		
		isActive = false;
	}
	
	private void CheckScreenResized()
	{
		if (lastScreenSize.x != Screen.width || lastScreenSize.y != Screen.height)
		{
			BroadcastMessage("OnResize");
			if (ResizeEvent != null)
				ResizeEvent();
		}
		// lastScreenSize starts at zero, so OnResize fires on the first LateUpdate.
		lastScreenSize.x = Screen.width;
		lastScreenSize.y = Screen.height;
	}
}
