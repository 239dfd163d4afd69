/*
 * Draws two rows of bottom-panel buttons, docked to the lower left and lower right corners, from
 * the configured GuiBottomButton array. Every frame each entry is filtered by its hide flag, side,
 * scene type, quest progress, mailbox state and the home and island rules. It is then drawn as an
 * item slot, a sticker or an ordinary button whose click is dispatched by its name. Slot contents
 * are rebuilt from player items whenever ItemsUpdatedEvent fires.
 */
using System;
using UnityEngine;

[Serializable]
public class GuiBottomButton
{
	public string name;
	public Rect rect;
	public GUIContent content;
	public bool isSlot;
	public bool isSticker;
	public bool playerLocationOnly;
	public string slotItemName;
	[NonSerialized]
	public PlayerItem item;
	public bool hide;
	public bool onTheRightSide = true;
}

public class GuiBottomPanel : MonoBehaviour
{
	public Texture2D panelTexture;
	public Rect panelLeftRect;
	public Rect panelRightRect;
	public GUIStyle buttonStyle;
	public GUIStyle slotStyle;
	public GUIStyle stickerStyle;
	public GuiBottomButton[] buttons;
	public Texture2D homeButtonTexture;
	public Texture2D islandButtonTexture;

	public static GuiBottomPanel instance;

	void Awake ()
	{
		instance = this;
		PlayerItems.ItemsUpdatedEvent += OnItemsUpdated;
	}

	void OnResize ()
	{
		// Anchors both panels 8 units in from their side and 1 unit past the bottom edge: a height
		// of 768 and a panel height of 100 give y = 669.
		this.panelLeftRect = new Rect (
			8, 
			GuiScale.height - panelLeftRect.height + 1, 
			this.panelLeftRect.width, 
			this.panelLeftRect.height
		);
		this.panelRightRect = new Rect (
			GuiScale.width - panelRightRect.width - 8, 
			GuiScale.height - panelRightRect.height + 1, 
			this.panelRightRect.width, 
			this.panelRightRect.height
		);
	}

	void OnGUI ()
	{
		if (!Gui.display) {
			return;
		}
		GuiScale.Scale ();

		// left buttons
		GUILayout.BeginArea (panelLeftRect);
			ShowButtons (false);
		GUILayout.EndArea ();

		// right buttons
		GUILayout.BeginArea (panelRightRect);
			ShowButtons (true);
		GUILayout.EndArea ();
	}

	private void ShowButtons (bool isRight)
	{
		// Buttons below may switch GUI.enabled off, and it is restored to this value after each
		// one so later buttons stay clickable.
		bool oldEnabled = GUI.enabled;
		GUILayout.BeginHorizontal ();
		if (isRight) {
			GUILayout.FlexibleSpace ();
		}
		foreach (GuiBottomButton b in buttons) {
			if (b.hide) {
				continue;
			}
			// button align
			if (b.onTheRightSide != isRight) {
				continue;
			}
			// not for this scene
			if (!Scenes.loadedSceneType.playerLocation && b.playerLocationOnly) {
				continue;
			}
			// first show dragon in players home
			if (b.name == "dragon" && PlayerQuests.GetPlayerQuest("MAIN_DRAGON_UP") == null) {
				continue;
			}
			// mail
			if (b.name == "mail") {
				// not for this scene
				if (Mailbox.instance == null || Mailbox.entityState.currentState.name == "empty" || Mailbox.entityState.currentState.name == "repair") {
					// Reached when there is no mailbox or while its state is empty or repair.
					continue;
				}
				// change texture
				Texture2D tex = GuiMailbox.instance.mailIcon;
				if (Mailbox.isNew) {
					tex = GuiMailbox.instance.mailNewIcon;
				}
				b.content.image = tex;
			}
			// home/goisland logic
			if (Scenes.loadedSceneType.playerLocation || !Scenes.loadedSceneType.homeButton) {
				if (b.name == "gohome") {
					continue;
				}
				if (b.name == "goisland") {
					continue;
				}
			} else {
				// no one island here
				if (b.name == "goisland" && Scenes.loadedSceneType.homeScene == string.Empty) {
					continue;
				}
				// have home - not show goisland
				if (b.name == "gohome" && Scenes.loadedSceneType.homeScene != string.Empty) {
					continue;
				}
			}

			if (b.isSlot) {
				// buttons like home, leaf - open shop
				if (GUILayout.Button (b.content, slotStyle) && Scenes.loadedSceneType.playerLocation && b.item != null) {					GuiShop.instance.currentCategory = "PAYMENTS";
					// The slot always draws, but a click opens the payments shop only on a player
					// location and once the slot's item is loaded.
					GuiShop.instance.Display (true);
				}
			}
			else if (b.isSticker) {
				// because only next friend is active
				if (b.name == "friends") {
					// The friends sticker is always disabled, and a sticker click does nothing.
					GUI.enabled = false;
				}
				if (GUILayout.Button (b.content, stickerStyle)) {
				}
				GUI.enabled = oldEnabled;
			} else {
				// During move mode shop, inventory, dragon and mail are disabled, while the travel
				// buttons stay active.
				if (ControlMoveTarget.enable) {
					if (b.name == "shop") {
						GUI.enabled = false;
					} else if (b.name == "inventory") {
						GUI.enabled = false;
					} else if (b.name == "dragon") {
						GUI.enabled = false;
					} else if (b.name == "mail") {
						GUI.enabled = false;
					}
				}
				if (GUILayout.Button (b.content, buttonStyle)) {
					if (b.name == "goisland"){
						GuiDialog.YesNoDialog (
							"DIALOG_GOISLAND_TITLE", 
							"DIALOG_GOISLAND", 
							islandButtonTexture, 
							OnHomeButtonDialog
						);
					}
					if (b.name == "gohome"){
						GuiDialog.YesNoDialog (
							"DIALOG_GOHOME_TITLE", 
							"DIALOG_GOHOME", 
							homeButtonTexture, 
							OnHomeButtonDialog
						);
					}
					if (b.name == "shop") {
						GuiShop.instance.display = !GuiShop.instance.display;
					}
					if (b.name == "inventory") {
						GuiInventory.ToggleDisplay ();
					}
					if (b.name == "dragon") {
						Entity e = PlayerEntities.GetEntityByName ("dragon");
						if (e != null) {
							GuiCraft.Display (e);
						}
					}
					if (b.name == "mail") {
						Mailbox.instance.OnClick ();
					}
				}
				GUI.enabled = oldEnabled;
			}
		}
		GUILayout.EndHorizontal ();
	}

	void OnItemsUpdated ()
	{
		for (int i = 0; i < buttons.Length; i++) {
			GuiBottomButton b = buttons [i];
			if (!b.isSlot) {
				continue;
			}
			// Replaces any content set in the inspector with the owned count as text and the item
			// type's icon.
			b.item = PlayerItems.GetItem (b.slotItemName, true);
			b.content = new GUIContent (b.item.count.ToString (), b.item.type.icon);
		}
	}

	private void OnHomeButtonDialog (bool answer)
	{
		// Only a yes answer travels, through a ChangeScene console command, to the scene type's
		// homeScene, or to main when there is no scene type or no home scene.
		if (answer) {
			string goScene = "main";
			if (Scenes.loadedSceneType != null && Scenes.loadedSceneType.homeScene != string.Empty) {
				goScene = Scenes.loadedSceneType.homeScene;
			}
			Console.Exec ("ChangeScene " + goScene);
		}
	}
}
