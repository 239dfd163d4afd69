/*
 * Shows a crafting window for one entity. Display stores the entity and its icon. OnWnd lists
 * recipes from the entity's current state, or from its type when the state has none. Each row
 * shows the ingredients as owned against needed, the result slot and a Create button, which is
 * disabled when a level, quest or ingredient requirement fails. CraftNow crafts, waits a frame,
 * may close the window, and after a delay sends OnCraft to the entity.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GuiCraft : GuiWindow
{
	public Texture2D plusTexture;
	public Texture2D exactTexture;

	private Entity currentEntity;
	private Vector2 scroll;

	public static GuiCraft instance;

	void Awake ()
	{
		instance = this;
	}

	void OnGUI ()
	{
		// The quest window takes priority and closes this one.
		if (GuiQuests.instance.display) {
			display = false;
		}
		Wnd (OnWnd, false, true);
	}

	public static void Display (Entity newEntity)
	{
		instance.currentEntity = newEntity;
		// A null entity leaves the window as it was.
		if (instance.currentEntity != null) {
			instance.wndIcon = instance.currentEntity.type.icon;
			instance.display = true;
		}
	}

	private void OnWnd (int windowID)
	{
		WndTitle (currentEntity.type.name);

		GUILayout.BeginVertical ();

		// crafts
		scroll = TapScroll (scroll);
		scroll = GUILayout.BeginScrollView (scroll, false, true);
		ItemRecipeType[] itemRecipes = currentEntity.state.currentState.recipes;
		if (itemRecipes.Length == 0) {
			itemRecipes = currentEntity.type.recipes;
		}
		foreach (ItemRecipeType r in itemRecipes) {
			// A non-removable result the player already owns is skipped, so such items drop out of
			// the list once crafted; crystal stays listed.
			if (
				r.item.GetItemType().notRemovable &&
				r.item.GetPlayerItem().count > 0 &&
				r.item.typeName != "crystal"
			) {
				continue;
			}
			GUILayout.BeginVertical (Gui.boxStyle);

			// level
			if (Player.instance.level < r.requiredLevel) {
				GUILayout.Label (Language.GetValue ("REQUIRED_LEVEL") + " " + r.requiredLevel);
				// Disabling GUI here greys out the rest of the row, Create included, because
				// CraftSlot restores the disabled value it found. GUI is switched back on after
				// the row.
				GUI.enabled = false;
			}

			// required quest
			if (
				r.item.GetItemType().requiredCraftQuest != string.Empty && 
				!PlayerQuests.IsQuestCompleted (r.item.GetItemType().requiredCraftQuest)
			) {
				GUILayout.Label (
					Language.GetValue ("REQUIRED_QUEST") +
					": " + Language.GetValue ("QUEST_" + r.item.GetItemType().requiredCraftQuest + "_TITLE")
				);
				GUI.enabled = false;
			}

			GUILayout.BeginHorizontal (GUILayout.ExpandHeight (false));

			bool enoughItems = true;
			foreach (ItemPrice recipeItem in r.item.GetItemType().craftPrice) {
				bool isPink = false;
				string priceString = "";
				int hasCount = recipeItem.GetPlayerItem().count;

				// Usage-limited ingredients show a count only when something is short. With none
				// owned the row shows a red 0 / 1. With a single owned item and too few uses left,
				// it shows the required amount as a red percent: maxUsage 100 and usage 80 leave
				// 20, which is below a recipe count of 30.
				if (recipeItem.GetPlayerItem().type.maxUsage != 0) {
					int remains = recipeItem.GetPlayerItem().type.maxUsage - recipeItem.GetPlayerItem().usage;
					if (recipeItem.GetPlayerItem().count == 0) {
						priceString = "<color=#B00000>0</color> / 1";
						enoughItems = false;
					} else if (remains < recipeItem.count && recipeItem.GetPlayerItem().count < 2) {
						priceString = "<color=#B00000>" + recipeItem.count + "%</color>";
						enoughItems = false;
					}
				} else {
					// Ordinary ingredients show owned / needed, with the owned count in red when
					// it is short: 2 owned of 5 needed gives a red 2, then / 5.
					priceString = hasCount.ToString ();
					// display red color be not items enough
					if (recipeItem.count > recipeItem.GetPlayerItem().count) {
						priceString = "<color=#B00000>" + priceString + "</color>";
						enoughItems = false;
						isPink = true;
					}
					priceString = priceString + " / " + recipeItem.count;
				}

				// Missing is negative when the player has more than needed.
				int missing = recipeItem.count - hasCount;
				GuiItemSlotElement.PlayerItem (this, recipeItem.GetItemType (), priceString, isPink, recipeItem.GetPlayerItem (), false, missing);
			}

			// plus exact
			GUILayout.FlexibleSpace ();

			GUILayout.Label (exactTexture);

			GUILayout.FlexibleSpace ();

			// new item
			CraftSlot (r, enoughItems);

			GUI.enabled = true;
			GUILayout.EndHorizontal ();

			GUILayout.EndVertical();
		}
		GUILayout.EndScrollView ();

		// upgrade button
		if (GuiActions.upgradeButton) {
			GUILayout.BeginHorizontal ();
			GUILayout.FlexibleSpace ();

			if (GUILayout.Button (
					new GUIContent (Language.GetValue ("UPGRADE"), GuiActions.instance.upgradeButtonTexture),
					GUILayout.MaxWidth (300f)
				)
			) {
				// Upgrade closes the window at once and enters use-target mode the same way as the
				// action bar's upgrade button.
				HideNow ();
				ControlUseTarget.Enable (false);
			}

			GUILayout.FlexibleSpace ();
			GUILayout.EndHorizontal ();
		}
		GUILayout.EndVertical();

		EndWndScroll ();
	}

	public void CraftSlot (ItemRecipeType recipeType, bool enoughItems)
	{
		bool oldEnabled = GUI.enabled;
		GuiItemSlotElement.DrawSlot (this, recipeType.item.GetItemType());
		GUILayout.Label (
			Language.GetValue ("ITEMS_EXISTS") + 
			recipeType.item.GetPlayerItem ().count, 
			GuiItemSlotElement.instance.bottomLabelStyle
		);
		if (!enoughItems) {
			GUI.enabled = false;
		}
		if (GUILayout.Button (
				Language.GetValue ("CREATE"), 
				GuiItemSlotElement.instance.buyButtonStyle
			)
		) {
			StartCoroutine (CraftNow(recipeType));
		}
		GUI.enabled = oldEnabled;
		GUILayout.EndVertical ();
	}

	public IEnumerator CraftNow (ItemRecipeType recipeType)
	{
		Sound.PlaySound ("action");
		PlayerItems.CraftItem (this, recipeType, true);

		// wait 1 frame
		yield return new WaitForEndOfFrame ();

		// hide window because smithy can have many requiredItems
		if (recipeType.item.GetItemType().name.Contains ("dragon_") && recipeType.item.GetItemType().notRemovable) {
			display = false;
		}

		// play state action
		if (currentEntity != null) {
			// wait action delay
			float delay = currentEntity.state.currentState.actionDelay + 0.5f;
			yield return new WaitForSeconds (delay);
			if (currentEntity != null) {
				currentEntity.gameObject.SendMessage ("OnCraft", recipeType, SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}
