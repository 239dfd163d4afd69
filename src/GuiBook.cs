/*
 * Shows a draggable book window that pages through story quests. The list is rebuilt on game load,
 * on quest updates and on quest completion from quest types whose name contains "BOOK_" and that
 * the player has. A story seen for the first time is marked completed and raises isNew, which
 * Display clears. A rebuild that adds stories opens the last page; otherwise the current page
 * stays.
 */
using UnityEngine;
using System.Collections;

public class GuiBook : GuiWindow
{
	public GUIStyle wndSkin;
	public GUIStyle storyPictureStyle;
	public GUIStyle questTitleStyle;
	public GUIStyle questTextStyle;
	public GUIStyle switchButtonStyle;

	private ArrayList storiesList;
	private int currentStoryId;
	private PlayerQuest currentStory;

	public static GuiBook instance;
	public static bool isNew = false;

	void Awake ()
	{
		instance = this;
		Game.GameLoadedEvent += () => UpdateStoriesList ();
		PlayerQuests.QuestsUpdateEvent += () => UpdateStoriesList ();
		PlayerQuests.QuestCompleteEvent += UpdateStoriesList;
	}

	/// <summary>
	/// The optional string lets the method subscribe directly to QuestCompleteEvent, while the
	/// other events call it through lambdas.
	/// </summary>
	private void UpdateStoriesList (string questName = "")
	{
		int oldCount = 0;
		if (storiesList == null) {
			storiesList = new ArrayList ();
		} else {
			oldCount = storiesList.Count;
			storiesList.Clear ();
		}
		foreach (QuestType st in Quests.instance.types) {
			if (!st.name.Contains ("BOOK_")) {
				continue;
			}
			PlayerQuest playerQuest = PlayerQuests.GetPlayerQuest (st.name);
			if (playerQuest == null) {
				continue;
			}
			storiesList.Add (playerQuest);
			if (!playerQuest.completed) {
				isNew = true;
				// Setting completed means each story raises isNew only once, on the rebuild that
				// first finds it.
				playerQuest.completed = true;
			}
		}
		// With an empty list the current page is left as it was. Growing from 2 to 3 stories opens
		// index 2, the newest page.
		if (storiesList.Count == 0) {
			return;
		}
		if (oldCount < storiesList.Count) {
			ChangeCurrentStory (storiesList.Count - 1);
		} else {
			ChangeCurrentStory (currentStoryId);
		}
	}

	private void ChangeCurrentStory (int id)
	{
		currentStoryId = id;
		currentStory = storiesList [currentStoryId] as PlayerQuest;
	}

	public static void Display ()
	{
		instance.display = true;
		
		// Only the left and top edges are clamped to the screen.
		if (instance.wndRect.x < 0) {
			instance.wndRect.x = 0;
		}
		if (instance.wndRect.y < 0) {
			instance.wndRect.y = 0;
		}
		isNew = false;
	}
	
	void OnGUI ()
	{
		if (!display || !GuiWindow.CanDisplay ()) {
			return;
		}
		if (GuiQuests.instance.display) {
			display = false;
		}
		GuiScale.Scale ();
		wndRect = GUI.Window (wndId, wndRect, OnWnd, "", wndSkin);
	}

	private void OnWnd (int windowID)
	{
		SmallCloseButton (80);

		GUILayout.BeginHorizontal ();
		GUILayout.Space (60);

		// left
		GUILayout.Label (currentStory.questType.picture, storyPictureStyle, GUILayout.Width (wndRect.width / 2 - 70), GUILayout.MaxHeight (wndRect.height - 180));
		
		GUILayout.Space (20);

		// right
		GUILayout.BeginVertical ();

		// title
		GUILayout.Label (Language.GetValue ("QUEST_" + currentStory.questType.name + "_TITLE"), questTitleStyle);
		GUILayout.Space (10);

		// text
		GUILayout.Label (Language.GetValue ("QUEST_" + currentStory.questType.name), questTextStyle);
		GUILayout.FlexibleSpace ();

		// buttons
		GUILayout.BeginHorizontal ();
		// Previous shows only past the first page and Next only before the last, which keeps
		// currentStoryId inside the list.
		if (currentStoryId > 0 && GUILayout.Button (Language.GetValue ("BOOK_PREVIOUS_PAGE"), switchButtonStyle)) {
			ChangeCurrentStory (currentStoryId - 1);
		}
		GUILayout.FlexibleSpace ();
		if (currentStoryId < storiesList.Count - 1 && GUILayout.Button (Language.GetValue ("BOOK_NEXT_PAGE"), switchButtonStyle)) {
			ChangeCurrentStory (currentStoryId + 1);
		}
		GUILayout.EndHorizontal ();

		GUILayout.Space (100);
		GUILayout.EndVertical();
		GUILayout.Space (80);
		
		GUILayout.EndHorizontal ();
		
		GUI.DragWindow ();
	}
}
