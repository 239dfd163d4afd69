/*
 * Runs the shop window: category tabs, a grid of item slots for the current category, and the flow
 * that places a bought entity in the world. UpdateEntitiesCount recounts how many owned entities
 * belong to each shop type. It runs on the first draw and on every entity-add event. OnAddEntity
 * moves a new entity to the character and hooks confirm and cancel handlers. Confirm buys the
 * entity and may add another copy through AutoAdd, cancel destroys it, and each unhooks both
 * handlers. A completed payment or coin purchase closes the window and plays a level-up action.
 */
using UnityEngine;

[System.Serializable]
public class GuiShopCategory
{
	public string name;
	public Texture2D icon;
}

public class GuiShop : GuiWindow
{
	public string currentCategory;
	public GuiShopCategory[] categories;
	public GUIStyle categoryStyle;
	private Vector2 scroll;
	public static GuiShop instance;
	/// <summary>
	/// False until the first recount; OnWnd uses it to run the recount once, on the first draw.
	/// </summary>
	bool entitiesCountUpdated;

	void Awake()
	{
		instance = this;
	}

	void Start()
	{
		PlayerEntities.OnEntityAddEvent += UpdateEntitiesCount;
		Payments.PaymentCompleteEvent += OnPaymentComplete;
		PlayerItems.CoinsBuyEvent += OnPaymentComplete;
	}

	/// <summary>
	/// Counts are zeroed first, then each entity whose asset maps to a shop type adds one; assets
	/// with no shop type are ignored. Example: three entities of one asset give that type a
	/// currentCount of 3.
	/// </summary>
	public static void UpdateEntitiesCount()
	{
		instance.entitiesCountUpdated = true;
		foreach (ShopType t in Shop.instance.types) t.currentCount = 0;
		JSONObject entities = PlayerEntities.GetFullEntitiesList();
		foreach (JSONObject entity in entities.list) {
			string asset = entity.GetField("asset").str;
			ShopType shopType = Shop.GetShopType(asset);
			if (shopType != null) shopType.currentCount++;
		}
	}

	public void DisplayPayments()
	{
		currentCategory = "PAYMENTS";
		Display();
	}

	void OnGUI()
	{
		Wnd(OnWnd, false);
	}

	void OnWnd(int windowID)
	{
		WndTitle("SHOP");
		if (!Gui.display) display = false;
		if (!entitiesCountUpdated) UpdateEntitiesCount();
		GUILayout.BeginVertical();
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		foreach (GuiShopCategory category in categories) {
			// The active category's button is drawn disabled, and GUI.enabled is reset after each
			// button.
			if (category.name == currentCategory) GUI.enabled = false;
			if (GUILayout.Button(category.icon, categoryStyle, GUILayout.MinWidth(50))) {
				currentCategory = category.name;
			}
			GUI.enabled = true;
		}
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();

		scroll = TapScroll(scroll);
		scroll = GUILayout.BeginScrollView(scroll, false, true);
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		GUILayout.BeginVertical(Gui.boxStyle);
		GUILayout.BeginHorizontal();
		int x = 0;
		// x tracks the row width. Once it exceeds the window width minus one slot and a 40-pixel
		// margin, a new row starts. Example: with 100-pixel slots in a 500-wide window, x = 400
		// passes 360, so the row breaks after four slots.
		for (int i = 0; i < Shop.instance.types.Length; i++) {
			if (Shop.instance.types[i].category != currentCategory) continue;
			ShopType type = Shop.instance.types[i];
			ItemType item = Shop.instance.types[i].GetItemType();
			string warning = string.Empty;
			bool enabled = true;
			// The first matching check sets the warning: level, then required quest, then max
			// count (0 means no limit), then scene. Any of these disables the slot. Otherwise a
			// stack of more than one shows no warning, and the two named items show the owned
			// count.
			if (type.requiredLevel > Player.instance.level) { warning = Language.GetValue("REQUIRED_LEVEL") + " " + type.requiredLevel; enabled = false; }
			else if (type.requiredQuest != string.Empty && !PlayerQuests.IsQuestCompleted(type.requiredQuest)) { warning = Language.GetValue("REQUIRED_QUEST"); enabled = false; }
			else if (type.maxCount != 0 && type.currentCount >= type.maxCount) { warning = Language.GetValue("SHOP_MAX_COUNT", type.maxCount.ToString()); enabled = false; }
			else if (!type.GetItemType().CanBeUsed()) { warning = Language.GetValue("SHOP_REQUIRED_SCENE_" + type.GetItemType().requiredScenes); enabled = false; }
			else if (type.count > 1) warning = string.Empty;
			else if (type.name == "dragon_food" || type.name == "clock") warning = PlayerItems.GetItem(type.name).count.ToString();
			GuiItemSlotElement.SimpleSlot(this, item, warning, enabled, type.count);
			x += GuiItemSlotElement.instance.slotWidth;
			if (x > (wndRect.width - GuiItemSlotElement.instance.slotWidth - 40)) {
				GUILayout.EndHorizontal();
				GUILayout.BeginHorizontal();
				x = 0;
			}
		}
		GUILayout.EndHorizontal();
		GUILayout.EndVertical();
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		GUILayout.EndScrollView();
		EndWndScroll();
		GUILayout.EndVertical();
	}

	public void OnAddEntity(GameObject entity)
	{
		display = false;
		entity.transform.position = PlayerCharacter.instance.character.transform.position;
		Control.instance.ChangeCurrentTarget(entity);
		// Target changes stay locked until confirm or cancel re-enables them.
		Control.enableTargetChange = false;
		ControlMoveTarget.Enable();
		GuiActions.ConfirmButtonHandler += OnConfirmButton;
		GuiActions.CancelButtonHandler += OnCancelButton;
		GuiActions.Display(true, true);
	}

	public void OnConfirmButton()
	{
		GameObject currentEntity = Control.currentTarget;
		Sound.PlaySound("put");
		// The buy uses the current target's name, so the placed entity must still be the target
		// when confirm is pressed.
		PlayerItems.BuyItem(this, Control.currentTarget.name, 1);
		// An entity with a state is unfrozen and refreshed before the quests are updated with its
		// state name.
		if (Control.currentTargetEntity.state) {
			Control.currentTargetEntity.state.Unfroze();
			Control.currentTargetEntity.state.UpdateState(false, false);
			PlayerQuests.UpdateQuestEntities(Control.currentTargetEntity.name, Control.currentTargetEntity.state.currentState.name);
		} else PlayerQuests.UpdateQuestEntities(Control.currentTargetEntity.name);
		Control.enableTargetChange = true;
		Control.instance.ChangeCurrentTarget(null);
		GuiActions.CancelButtonHandler -= OnCancelButton;
		GuiActions.ConfirmButtonHandler -= OnConfirmButton;
		AutoAdd(currentEntity);
	}

	public void AutoAdd(GameObject currentEntity)
	{
		ItemType current = Items.GetItemType(currentEntity.name);
		if (current == null) return;
		// Only the first price entry is checked. If one more copy is affordable and usable here,
		// it is added 0.55 units along x from the placed one and collisions are rechecked.
		if (current.price[0].IsEnough(1) && current.CanBeUsed()) {
			GameObject entity = PlayerEntities.AddEntity(this, current.name);
			entity.transform.position = currentEntity.transform.position + new Vector3(0.55f, 0, 0);
			ControlSelector.CheckCollisions();
		}
	}

	public void OnCancelButton()
	{
		Entities.DestroyEntity(Control.currentTarget);
		Control.enableTargetChange = true;
		Control.instance.ChangeCurrentTarget(null);
		GuiActions.ConfirmButtonHandler -= OnConfirmButton;
		GuiActions.CancelButtonHandler -= OnCancelButton;
	}

	public void OnPaymentComplete()
	{
		display = false;
		StartCoroutine(PlayerCharacter.Action("level_up", 1));
		// A player whose payment counter reads zero also gets a drop of 75 crystals.
		if (Player.instance.payments == 0) GameDrop.DropItem(null, Items.GetItemType("crystal"), 75);
	}
}
