/*
 * Draws a centred row of action buttons for the player's current target. Display works out which
 * buttons apply from the target's control and state, the scene type and the player level. It
 * stores the answer in static flags that OnGUI reads each frame, so Display must run again when
 * the target changes. Confirm mode leads with agree and cancel buttons that raise
 * ConfirmButtonHandler or CancelButtonHandler; otherwise speed-up, state action and upgrade
 * buttons come first, and move, rotate and pack follow in both modes when their flags are set.
 */
using UnityEngine;

public class GuiActions : MonoBehaviour
{
	public static bool display;
	public Rect panelRect;
	public GUIStyle buttonStyle;
	public Texture2D moveButtonTexture;
	public Texture2D rotateButtonTexture;
	public Texture2D packButtonTexture;
	public Texture2D speedUpButtonTexture;
	public Texture2D upgradeButtonTexture;

	public static bool confirmButtons = true;
	public static bool moveButton;
	public static bool rotateButton;
	public static bool packButton;
	public static bool disableConfirmButton;
	public static bool upgradeButton;

	public static event CallbackVoid ConfirmButtonHandler;
	public static event CallbackVoid CancelButtonHandler;

	public static GuiActions instance;

	void Awake ()
	{
		instance = this;
	}

	void OnResize ()
	{
		// Centres the panel 120 units above the bottom and keeps its size: a 1024-wide screen and
		// a 400-wide panel give x = 512 - 200 = 312.
		instance.panelRect = new Rect (
			GuiScale.width / 2 - instance.panelRect.width / 2,
			GuiScale.height - 120,
			instance.panelRect.width, 
			instance.panelRect.height
		);
	}

	public static void Display (bool visible = true, bool confirm = false)
	{
		// Hiding only clears the flag. With no current target the button flags keep their previous
		// values.
		display = visible;

		if (!display) {
			return;
		}
		if (Control.currentTarget) {
			confirmButtons = confirm;

			moveButton = Control.currentTargetEntity.control.movable;
			if (!Scenes.loadedSceneType.playerLocation) {
				moveButton = false;
			}
			rotateButton = false;
			if (Control.currentTargetEntity.control.rotations.Length > 0) {
				rotateButton = true;
			}
			if (!Scenes.loadedSceneType.playerLocation) {
				rotateButton = false;
			}
			// Each check below can only clear the flag, so pack needs all of them: not frozen, not
			// confirm mode, a player location and level 4 or more.
			packButton = Control.currentTargetEntity.control.packable;
			if (Control.currentTargetEntity.state && Control.currentTargetEntity.state.frozen) {
				packButton = false;
			}
			if (confirm) {
				packButton = false;
			}
			if (!Scenes.loadedSceneType.playerLocation) {
				packButton = false;
			}
			if (Player.GetLevel () < 4) {
				packButton = false;
			}

			upgradeButton = false;
			// Upgrade needs a current state that lists both required items and recipes. The entity
			// named dragon is left out because OnGUI gives it its own upgrade button.
			if (
				Control.currentTargetEntity != null &&
				Control.currentTargetEntity.state != null &&
				Control.currentTargetEntity.state.currentState.requiredItems.Length > 0 &&
				Control.currentTargetEntity.state.currentState.recipes.Length > 0 &&
				Control.currentTargetEntity.name != "dragon"
			) {
				upgradeButton = true;
			}

			display = true;
		}
	}

	void OnGUI ()
	{
		if (!Gui.display) {
			return;
		}
		GuiScale.Scale ();

		if (Control.currentTarget == null) {
			display = false;
		}
		if (!display || !GuiWindow.CanDisplay ()) {
			return;
		}

		GUI.skin = Gui.instance.skin;

		GUILayout.BeginArea (panelRect);
		GUILayout.BeginHorizontal ();

		GUILayout.FlexibleSpace ();

		if (confirmButtons) {
			// close quest window
			if (GuiQuests.instance.display) {
				// A confirmation still pending when the quest window opens is cancelled: the panel
				// hides and the cancel handler runs instead of the confirm one.
				display = false;
				CancelButtonHandler ();
			}

			if (!disableConfirmButton && GUILayout.Button (Gui.instance.agreeButtonTexture, buttonStyle)) {
				display = false;
				ConfirmButtonHandler ();
			}
			if (GUILayout.Button (Gui.instance.cancelButtonTexture, buttonStyle)) {
				display = false;
				CancelButtonHandler ();
			}
		}
		if (!confirmButtons) {
			// Speed-up takes the place of the state action button while the selected entity's
			// timer runs and the price exceeds 1.
			if (
				ControlSelector.currentEntity != null &&
				ControlSelector.currentEntity.state != null &&
				ControlSelector.currentEntity.state.timerOn && 
				GetSpeedUpPrice () > 1
			) {
				if (GUILayout.Button (new GUIContent (GetSpeedUpPrice ().ToString (),speedUpButtonTexture), buttonStyle)) {
					OnSpeedUpButton ();
				}
			}
			else if (
				Control.currentTargetEntity.state != null && 
				Control.currentTargetEntity.state.currentState.actionIcon != null &&
				GUILayout.Button (Control.currentTargetEntity.state.currentState.actionIcon, buttonStyle)
			) {
				ControlUseTarget.Enable (true);
			}
			
			if (Control.currentTarget.name == "dragon" && Scenes.loadedSceneName == "main" && GUILayout.Button (upgradeButtonTexture, buttonStyle)) {
				DragonControl.upgrade = true;
				ControlUseTarget.Enable (true);
			}
			if (
				upgradeButton && 
				GUILayout.Button (upgradeButtonTexture, buttonStyle)
			) {
				ControlUseTarget.Enable (false);
			}
		}
		if (
			moveButton && 
			ControlUseTarget.target == null && 
			!ControlMoveTarget.enable &&
			GUILayout.Button (moveButtonTexture, buttonStyle)
		) {
			ControlMoveTarget.Enable ();
		}
		if (rotateButton && GUILayout.Button (rotateButtonTexture, buttonStyle)) {
			Control.currentTarget.SendMessage ("Rotate", SendMessageOptions.DontRequireReceiver);
		}
		if (
			!ControlMoveTarget.enable && 
			packButton && 
			GUILayout.Button (packButtonTexture, buttonStyle)
		) {
			Control.currentTarget.SendMessage ("Pack", SendMessageOptions.DontRequireReceiver);
		}

		GUILayout.FlexibleSpace ();

		GUILayout.EndHorizontal ();
		GUILayout.EndArea ();
	}

	public static int GetSpeedUpPrice ()
	{
		// Integer division: a timer of 900 gives 900/30 = 30, then 30/15 = 2, while 400 gives
		// 13/15 = 0, which is raised to the minimum of 1. When the state has timer items, the
		// count of the first one overrides every earlier result, the bed included.
		int price = ControlSelector.instance.currentEntityState.timer/30/15;
		if (ControlSelector.currentEntity.name == "bed") {
			price = 1;
		}
		if (price == 0) {
			price = 1;
		}
		if (
			ControlSelector.instance.currentEntityState.timerItems != null &&
			ControlSelector.instance.currentEntityState.timerItems.Length > 0
		) {
			price = ControlSelector.instance.currentEntityState.timerItems [0].count;
		}
		return price;
	}

	public static void OnSpeedUpButton ()
	{
		// Display then runs in non-confirm mode so the flags match the entity's new state.
		GuiRequiredItems.instance.OnEntitySpeedUp (GetSpeedUpPrice ());
		Display (true, false);
	}
}
