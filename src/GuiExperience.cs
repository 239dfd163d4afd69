/*
 * Draws an experience bar and the player's level on the HUD while both its own and the global
 * display flags are on. The bar width changes only when the player's experience changes. It is the
 * inspector width scaled by the progress fraction.
 */
using UnityEngine;

public class GuiExperience : MonoBehaviour
{
	public Rect backgroundRect;
	public Texture2D backgroundTexture;
	public Rect playerNameRect;
	public GUIStyle playerNameStyle;
	public Rect playerLevelRect;
	public GUIStyle playerLevelStyle;
	public Rect playerExperienceRect;
	public GUIStyle playerExperienceStyle;
	public bool display = true;
	private float playerExperienceWidth;
	public static GuiExperience instance;
	
	void Awake()
	{
		instance = this;
		// Keeps the inspector width as the full-bar width, because OnExperienceChange overwrites
		// playerExperienceRect.width and the original would otherwise be lost.
		playerExperienceWidth = playerExperienceRect.width;
		
		Player.ExperienceChangeEvent += OnExperienceChange;
	}
	
	void OnResize()
	{
		
	}
	
	void OnGUI()
	{
		if (!display || !Gui.display) return;
		
		GuiScale.Scale();
		
		GUI.DrawTexture(backgroundRect, backgroundTexture);
		GUI.Label(playerExperienceRect, string.Empty, playerExperienceStyle);
		GUI.Label(playerLevelRect, Player.instance.level.ToString(), playerLevelStyle);
	}
	
	private void OnExperienceChange()
	{
		playerExperienceRect.width = playerExperienceWidth * PlayerExperience.GetProgress(Player.instance.experience);
		// Clamps the width so an almost empty bar stays visible; e.g. a full width of 200 at
		// progress 0.03 gives 6, which is raised to 10.
		if (playerExperienceRect.width < 10) playerExperienceRect.width = 10;
	}
}
