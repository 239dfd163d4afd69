/*
 * Runs the loading overlay around scene changes. Show sets the given icon or the default, enables
 * the GUITexture and plays the switch animation forward at double speed. Hide plays it backward
 * from its end at normal speed and clears play. Once play is off and the animation has stopped,
 * Update disables the texture and drops the icon.
 */
using UnityEngine;

public class GuiChangeScreen : MonoBehaviour
{
	public static GuiChangeScreen instance = null;

	public Texture2D defaultLoadingTexture;
	public Texture2D loadingTexture;
	public static bool play;

	void Awake ()
	{
		instance = this;
	}

	void Update ()
	{
		if (!play && !GetComponent<Animation>().isPlaying) {
			instance.GetComponent<GUITexture>().enabled = false;
			loadingTexture = null;
		}
	}

	void OnGUI ()
	{
		if (!play || loadingTexture == null) {
			return;
		}
		GuiScale.Scale ();
		// Draws the icon as a 160-unit square centred on the screen.
		GUI.DrawTexture (new Rect (GuiScale.width / 2 - 80, GuiScale.height / 2 - 80, 160, 160), loadingTexture);
	}

	public static void Show (Texture2D loadingIcon)
	{
		if (loadingIcon != null) {
			instance.loadingTexture = loadingIcon;
		} else {
			instance.loadingTexture = instance.defaultLoadingTexture;
		}
		play = true;
		instance.GetComponent<GUITexture>().enabled = true;
		instance.GetComponent<Animation>()["switch"].time = 0.0f;
		instance.GetComponent<Animation>()["switch"].speed = 2;
		instance.GetComponent<Animation>().Play ("switch");
	}

	public static void Hide ()
	{
		instance.GetComponent<GUITexture>().enabled = true;
		instance.GetComponent<Animation>()["switch"].time = instance.GetComponent<Animation>()["switch"].length;
		instance.GetComponent<Animation>()["switch"].speed = -1;
		instance.GetComponent<Animation>().Play ("switch");
		play = false;
		// for teleport changeScene fix zoomOut
		IsoCameraZoom.instance.lerpZoom = 150f;
	}
}
