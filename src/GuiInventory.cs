/*
 * Lists the player's removable items in a scrolling window, with slots wrapping into rows by
 * window width. OnAddEntity hides the window and puts a new entity at the character. It also locks
 * target selection on that entity and subscribes confirm and cancel handlers. Each handler unlocks
 * selection and unsubscribes both handlers, so a later placement does not fire them twice.
 */
using UnityEngine;

public class GuiInventory : GuiWindow
{
	private Vector2 scroll;
	
	public static GuiInventory instance;
	
	void Awake()
	{
		instance = this;
	}
	
	void OnGUI()
	{
		Wnd(OnWnd, false, true);
	}
	
	public static void ToggleDisplay()
	{
		instance.display = !instance.display;
	}
	
	private void OnWnd(int windowID)
	{
		WndTitle("INVENTORY");
		if (!Gui.display) display = false;
		
		GUILayout.BeginVertical();
		
		scroll = TapScroll(scroll);
		
		scroll = GUILayout.BeginScrollView(scroll, false, true);
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		GUILayout.BeginVertical();
		
		GUILayout.BeginHorizontal();
		int offset = 0;
		for(int i = 0; i < PlayerItems.instance.playerItems.Count; i++)
		{
			PlayerItem playerItem = (PlayerItem)PlayerItems.instance.playerItems[i];
			if (playerItem.type.notRemovable) continue;
			
			string bottomText = playerItem.count.ToString();
			// Items with a usage limit get a usage bar instead of a count; the empty string is
			// what makes GuiItemSlotElement draw that bar.
			if (playerItem.type.maxUsage != 0) bottomText = string.Empty;
			GuiItemSlotElement.PlayerItem(this, playerItem.type, bottomText, false, playerItem, true);
			
			offset += GuiItemSlotElement.instance.slotWidth;
			// Starts a new row once the next slot would not fit. With a window width of 600 and a
			// slot width of 100, the limit is 460. Offset reaches 500 after the fifth slot, so
			// rows hold five slots.
			if (offset > (wndRect.width - GuiItemSlotElement.instance.slotWidth - 40.0f))
			{
				GUILayout.EndHorizontal();
				GUILayout.BeginHorizontal();
				offset = 0;
			}
		}
		GUILayout.EndHorizontal();
		
		GUILayout.EndVertical();
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		 
		GUILayout.EndScrollView();
		
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		
		GUILayout.EndVertical();
		
		EndWndScroll();
	}
	
	public void OnAddEntity(GameObject entity)
	{
		display = false;
		entity.transform.position = PlayerCharacter.instance.character.transform.position;
		Control.instance.ChangeCurrentTarget(entity);
		Control.enableTargetChange = false;
		ControlMoveTarget.Enable();
		GuiActions.ConfirmButtonHandler += OnConfirmButton;
		GuiActions.CancelButtonHandler += OnCancelButton;
		GuiActions.Display(true, true);
	}
	
	public void OnConfirmButton()
	{
		// On confirm, one item named after the target is taken from the inventory. A stateful
		// entity is unfrozen, and a workbench also moves to its next state.
		PlayerItems.RemoveItem(Control.currentTarget.name, 1);
		if (Control.currentTargetEntity.state)
		{
			Control.currentTargetEntity.state.frozen = false;
			Control.currentTargetEntity.state.UpdateState(false, false);
			if (Control.currentTargetEntity.name == "workbench") Control.currentTargetEntity.state.NextState();
		}
		Control.enableTargetChange = true;
		Control.instance.ChangeCurrentTarget(null);
		GuiActions.ConfirmButtonHandler -= OnConfirmButton;
		GuiActions.CancelButtonHandler -= OnCancelButton;
	}
	
	public void OnCancelButton()
	{
		// On cancel, the placed entity is destroyed and no item is removed.
		Entities.DestroyEntity(Control.currentTarget, true);
		Control.enableTargetChange = true;
		Control.instance.ChangeCurrentTarget(null);
		GuiActions.ConfirmButtonHandler -= OnConfirmButton;
		GuiActions.CancelButtonHandler -= OnCancelButton;
	}
	
	public void OnPackAllEntities(bool answer)
	{
		if (answer)
		{
			foreach(Entity entity in PlayerEntities.GetPlayerEntities())
				if (entity.control.packable) entity.Pack();
		}
		else Display(true, 0.0f);
	}
}
