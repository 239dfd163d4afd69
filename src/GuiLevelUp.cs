/*
 * Handles the player's level-up event. It plays a level-up character action and grants crystals
 * equal to twice the new level. After a delay it opens a window listing shop entries unlocked at
 * exactly this level, plus the crystal reward.
 */
using UnityEngine;

public class GuiLevelUp : GuiWindow
{
	public GUIStyle levelStyle;
	public Rect levelUpTitleRect;
	private int currentReward = 1;
	private int newItemsCount;
	public static GuiLevelUp instance;
	
	void Awake()
	{
		instance = this;
		Player.LevelUpEvent += Display;
	}
	
	void Display()
	{
		// E.g. reaching level 6 grants 12 crystals; the amount is stored so the window shows the
		// same number.
		currentReward = Player.GetLevel() * 2;
		// The count is taken once here so OnWnd can skip the new-items section when nothing
		// unlocks at this level. It includes "HIDE" entries, which OnWnd skips when drawing.
		newItemsCount = GetNewItemsCount();
		StartCoroutine(PlayerCharacter.Action("level_up", 1.0f, 0.0f));
		StartCoroutine(DelayedDisplay(2.0f));
		PlayerItems.AddItem("crystal", currentReward);
	}
	
	private int GetNewItemsCount()
	{
		int result = 0;
		for(int i = 0; i < Shop.instance.types.Length; i++)
		{
			if (Shop.instance.types[i].requiredLevel == Player.instance.level) result++;
		}
		return result;
	}
	
	void OnGUI()
	{
		Wnd(OnWnd, true, true);
	}
	
	/// <summary>
	/// Replaces the usual title: draws the level number, marks the GUI active and adds the close
	/// button. It then opens the optional scroll view that OnWnd ends with EndWndScroll.
	/// </summary>
	private void LevelUpTitle()
	{
		GUI.Label(levelUpTitleRect, Player.instance.level.ToString(), levelStyle);
		
		Gui.isActive = true;
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		if (GUILayout.Button(string.Empty, Gui.closeButtonStyle))
			HideNow();
		GUILayout.EndHorizontal();
		
		if (enableWndScroll)
			wndScroll = GUILayout.BeginScrollView(wndScroll);
	}
	
	private void OnWnd(int windowID)
	{
		LevelUpTitle();
		
		
		GUILayout.BeginVertical();
		GUILayout.FlexibleSpace();
		
		GUILayout.Space(10);
		
		if (newItemsCount > 0)
		{
			GUILayout.Label(Language.GetValue("LEVEL_UP_NEW"));
			GUILayout.BeginHorizontal(Gui.boxStyle);
			GUILayout.FlexibleSpace();
			for(int i = 0; i < Shop.instance.types.Length; i++)
			{
				if (Shop.instance.types[i].requiredLevel != Player.instance.level) continue;
				if (Shop.instance.types[i].category == "HIDE") continue;
				ItemType itemType = Shop.instance.types[i].GetItemType();
				// With buy set to false, SimpleSlot draws the slot without a button.
				GuiItemSlotElement.SimpleSlot(this, itemType, string.Empty, false, 1);
			}
			GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal();
		}
		
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		GUILayout.Label(Language.GetValue("LEVEL_UP_REWARDS"), GuiQuests.instance.rewardStyle);
		GUILayout.Label(new GUIContent(currentReward.ToString(), Items.GetItemType("crystal").icon), GuiQuests.instance.rewardStyle);
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		
		GUILayout.EndVertical();
		
		EndWndScroll();
	}
}
