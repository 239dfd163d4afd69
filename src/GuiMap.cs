/*
 * Travel map window with one button per island scene. Buttons for other scenes show a completed
 * mark or an unmet dragon-level or quest requirement, and unmet ones are greyed. Clicking an
 * available one marks it completed, advances the dragon entity's state and starts its flight to
 * that scene. The current scene's button only closes the map and carries a player marker
 * positioned once per Display call.
 */
using UnityEngine;

[System.Serializable]
public class GuiMapButton
{
	public Texture2D texture;
	public Rect rect;
	public string scene;
	public int requiredLevel;
	public int requiredDragonLevel;
	public string requiredQuestName;
	/// <summary>
	/// Looked up on first draw and cached; it is excluded from serialisation.
	/// </summary>
	[System.NonSerialized] public PlayerQuest requiredQuest;
	public bool completed;
	public bool enabled = true;
}

public class GuiMap : GuiWindow
{
	public GUIStyle wndSkin;
	public GUIStyle buttonStyle;
	public GuiMapButton[] buttons;
	public Texture2D playerMarkerTexture;
	private Rect markerRect;
	private bool updateMarker = true;
	
	public static GuiMap instance;
	void Awake()
	{
		instance = this;
	}
	
	public static void Display()
	{
		instance.display = true;
		instance.updateMarker = true;
		// Pulls the window back on screen if it was dragged past the left edge.
		if (instance.wndRect.x < 0) instance.wndRect.x = 0;
		ResetIslands();
	}
	
	private static void ResetIslands()
	{
		// Completed marks are cleared only when the map opens in the main scene.
		if (Scenes.loadedSceneType.name == "main")
		{
			foreach (GuiMapButton button in instance.buttons)
			{
				button.completed = false;
			}
		}
	}
	
	void OnGUI()
	{
		if (!display || !CanDisplay()) return;
		// Closes the map when the quests window is open, though the map still draws this frame.
		if (GuiQuests.instance.display) display = false;
		GuiScale.Scale();
		
		ModalBackground(true);
		
		wndRect = GUI.Window(wndId, wndRect, OnWnd, string.Empty, wndSkin);
	}
	
	private void OnWnd(int windowID)
	{
		SmallCloseButton(30);
		
		bool currentEnabled = GUI.enabled;
		
		foreach (GuiMapButton button in buttons)
		{
			string label = "<size=18>" + Language.GetValue(button.scene) + "</size>";
			if (Scenes.loadedSceneType.name != button.scene)
			{
				if (!button.enabled) continue;
				
				// A completed button stays enabled. The dragon-level check also blocks travel when
				// no costume is worn.
				if (button.completed) label += "\n " + Language.GetValue("ISLAND_COMPLETED");
				else
				if (DragonCustomize.currentCostume == null || DragonCustomize.currentCostume.dragonLevel < button.requiredDragonLevel)
				{
					label += "\n " + Language.GetValue("REQUIRED_DRAGON_LEVEL");
					GUI.enabled = false;
				}
				else if (button.requiredQuestName != string.Empty)
				{
					bool requiredQuestCompleted = false;
					
					// A null lookup is retried on every draw until the quest exists.
					if (button.requiredQuest == null) button.requiredQuest = PlayerQuests.GetPlayerQuest(button.requiredQuestName);
					if (button.requiredQuest != null && button.requiredQuest.completed) requiredQuestCompleted = true;
					if (!requiredQuestCompleted)
					{
						label += "\n " + Language.GetValue("REQUIRED_QUEST");
						GUI.enabled = false;
					}
				}
			}
			
			if (GUI.Button(button.rect, new GUIContent(label, button.texture), buttonStyle))
			{
				if (Scenes.loadedSceneType.name == button.scene)
					display = false;
				else
				{
					button.completed = true;
					Entity entity = Entities.GetEntityByName("dragon");
					entity.state.NextState();
					Game.instance.StartCoroutine(entity.GetComponent<DragonFly>().StartFly(button.scene));
					display = false;
				}
			}
			
			// Restored per button so greying does not carry over to the next one.
			GUI.enabled = currentEnabled;
			
			if (Scenes.loadedSceneType.name == button.scene)
			{
				if (updateMarker)
				{
					// Centres the marker on the button; e.g. a button at x 100 with width 80 and a
					// marker 32 wide gives x 124.
					markerRect = new Rect(button.rect.x + button.rect.width / 2.0f - playerMarkerTexture.width / 2,
						button.rect.y + button.rect.height / 2.0f - playerMarkerTexture.height / 2,
						playerMarkerTexture.width, playerMarkerTexture.height);
					updateMarker = false;
				}
				
				GUI.Label(markerRect, playerMarkerTexture);
			}
		}
		
		GUI.DragWindow();
	}
}
