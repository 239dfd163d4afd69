/*
 * Mailbox window, shown only in the main scene, listing uncompleted mail quests that trade
 * required items for rewards. Drawing it clears the global and per-quest new flags. Each exchange
 * slot is greyed while the player holds too few required items. Otherwise its button sends the
 * exchange through a Mailbox coroutine.
 */
using UnityEngine;

public class GuiMailbox : GuiWindow
{
	public Texture2D mailIcon;
	public Texture2D mailNewIcon;
	public GUIStyle mailStyle;
	
	private Vector2 scroll;
	
	public static GuiMailbox instance;
	void Awake()
	{
		instance = this;
	}
	
	void OnGUI()
	{
		// Outside the main scene the window is forced closed, so it stays hidden after returning
		// until it is opened again.
		if (Scenes.loadedScene != null && Scenes.loadedSceneName != "main")
		{
			display = false;
			return;
		}
		
		Wnd(OnWnd, false, true);
	}
	
	private void OnWnd(int windowID)
	{
		WndTitle("MAILBOX");
		Mailbox.isNew = false;
		
		GUILayout.BeginVertical();
		
		scroll = TapScroll(scroll);
		
		scroll = GUILayout.BeginScrollView(scroll, false, true);
		
		for(int i = 0; i < GuiQuests.quests.Count; i++)
		{
			GuiQuest guiQuest = (GuiQuest)GuiQuests.quests[i];
			if (!guiQuest.playerQuest.questType.isMail || guiQuest.playerQuest.completed) continue;
			guiQuest.playerQuest.isNew = false;
			
			GUILayout.BeginVertical(Gui.boxStyle);
			GUILayout.BeginHorizontal();
			
			GUILayout.BeginVertical(GUILayout.MaxWidth(300));
			GUILayout.Label("<b>" + Language.GetValue("QUEST_" + guiQuest.playerQuest.questType.name) + "</b>");
			GUILayout.Label(guiQuest.playerQuest.questType.icon);
			GUILayout.EndVertical();
			
			GUILayout.BeginHorizontal(Gui.boxStyle, GUILayout.ExpandHeight(false));
			GUILayout.FlexibleSpace();
			for(int j = 0; j < guiQuest.playerQuest.questType.requiredItems.Length; j++)
			{
				// requiredItems and rewardItems are paired by index, so rewardItems needs at least
				// as many entries.
				MailSlot(guiQuest, guiQuest.playerQuest.questType.requiredItems[j], guiQuest.playerQuest.questType.rewardItems[j]);
			}
			GUILayout.FlexibleSpace();
			
			GUILayout.EndHorizontal();
			
			GUILayout.EndHorizontal();
			GUILayout.EndVertical();
			// Clears any greying a slot of this quest left behind.
			GUI.enabled = true;
		}
		
		GUILayout.FlexibleSpace();
		
		GUILayout.EndScrollView();
		
		GUILayout.EndVertical();
		
		EndWndScroll();
	}
	
	public void MailSlot(GuiQuest guiQuest, ItemPrice requiredItem, ItemPrice rewardItem)
	{
		bool currentEnabled = GUI.enabled;
		
		// DrawSlot opens a vertical group that this method closes at its end.
		GuiItemSlotElement.DrawSlot(this, requiredItem.GetItemType());
		string countText = string.Empty;
		
		bool enoughItems = true;
		
		// E.g. holding 3 of 5 required shows "3 / 5" with the 3 in red and disables the button.
		countText = requiredItem.GetPlayerItem().count.ToString();
		if (requiredItem.count > requiredItem.GetPlayerItem().count)
		{
			countText = "<color=#B00000>" + countText + "</color>";
			enoughItems = false;
		}
		countText = countText + " / " + requiredItem.count;
		GUILayout.Label(countText, GuiItemSlotElement.instance.bottomLabelStyle);
		
		if (!enoughItems) GUI.enabled = false;
		
		if (GUILayout.Button(new GUIContent("+" + rewardItem.count.ToString(), rewardItem.GetItemType().icon), GuiItemSlotElement.instance.buyButtonStyle))
		{
			StartCoroutine(Mailbox.SendMail(guiQuest, requiredItem, rewardItem));
		}
		// Restored before ending the group so the next slot is not greyed.
		GUI.enabled = currentEnabled;
		
		GUILayout.EndVertical();
	}
}
