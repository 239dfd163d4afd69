/*
 * Lets the player drag a movable selected entity across the ground on a 0.1-unit grid, then
 * confirm or cancel the new position. Enable takes over input from Control, slows the follow
 * camera and subscribes the confirm and cancel handlers. Disable undoes each of these and
 * re-targets the camera on the player. Enable and Disable must be called in pairs, because
 * followSpeed is divided by 3 and multiplied back, and the handlers are added and removed each
 * time. LateUpdate moves the target while the button is held and disables the confirm button while
 * ControlSelector reports a collision.
 */
using UnityEngine;

public class ControlMoveTarget : MonoBehaviour {

	public GameObject grid;
	public static bool enable = false;
	public static bool move;
	public static bool isDrag;
	public static GameObject target;
	static Vector3 oldPosition;
	static float lastZoom;
	public static ControlMoveTarget instance;

	void Awake(){
		instance = this;
	}

	public static bool Enable(){

		enable = false;

		// Enable succeeds only for a current target with an EntityControl marked movable;
		// otherwise it leaves the mode off and returns false.
		if (Control.currentTarget) {

			EntityControl entityControl = Control.currentTarget.GetComponent<EntityControl>();

			if(entityControl){

				if(entityControl.movable){
					target = Control.currentTarget;
					Control.enableControl = false;

					ControlSelector.CheckCollisions ();
					// The starting position is kept so that Cancel can put the entity back.
					oldPosition = target.transform.position;
					CameraDrag.isDrag = false;
					IsoCameraFollow.pause = false;
					IsoCameraFollow.followSpeed = IsoCameraFollow.followSpeed/3;
					IsoCameraFollow.SetTarget(Control.currentTarget.transform);

					GuiActions.confirmButtons = true;
					GuiActions.ConfirmButtonHandler += OnConfirmButton;
					GuiActions.CancelButtonHandler += OnCancelButton;

					enable = true;
					ControlSelector.ShowLabels();
					instance.grid.GetComponent<Renderer>().enabled = true;
				}
			}
		}

		return enable;
	}

	public static void Disable(){
		IsoCameraFollow.followSpeed = IsoCameraFollow.followSpeed*3;
		IsoCameraFollow.pause = false;
		IsoCameraFollow.SetTarget (PlayerCharacter.instance.character.transform);
		Control.instance.ChangeCurrentTarget (null);
		target = null;
		enable = false;
		Control.enableControl = true;

		GuiActions.ConfirmButtonHandler -= OnConfirmButton;
		GuiActions.CancelButtonHandler -= OnCancelButton;

		instance.grid.GetComponent<Renderer>().enabled = false;
	}

	static void OnConfirmButton () {
		// Confirming refreshes the path grid at the new spot so that pathfinding accounts for the
		// moved entity.
		Game.UpdatePathGridAtPosition (Control.currentTarget.transform.position);
		Sound.PlaySound ("put");
		Disable ();
	}

	static void OnCancelButton () {
		target.transform.position = oldPosition;
		Disable ();
		Sound.PlaySound ("reject");
	}

	void LateUpdate () {

		//if target destroyed
		if (!target) {
			// If the target is destroyed, the mode ends without calling Disable.
			enable = false;
		}

		if (!enable) {
			return;
		}

		IsoCameraFollow.pause = false;

		// On the frame the button goes down, nothing moves.
		if (Input.GetMouseButtonDown (0)) {
			isDrag = false;
			return;
		}

		// raycast settings
		LayerMask moveMask = Control.instance.moveTargetMask;

		if (Control.currentTarget != null) {
			// Boarded entities and road entities each raycast against their own mask, and all
			// others use moveTargetMask.
			if (Control.currentTarget.GetComponent<EntityControl> ().boarded) {
				moveMask = Control.instance.moveTargetBoardedMask;
			} else if (Control.currentTarget.GetComponent<EntityControl> ().road) {
				moveMask = Control.instance.moveTargetRoadMask;
			}
		}

		Ray ray = GameCamera.current.ScreenPointToRay (Input.mousePosition);
		RaycastHit hit;

		if (Physics.Raycast (ray, out hit, 500, moveMask)) {

			//if mouse down and not over gui
			if(Input.GetMouseButton(0) && GUIUtility.hotControl == 0){
				isDrag = true;

				Vector3 newPosition = hit.point;
				// Snapping to one decimal puts the entity on a 0.1 grid in x and z; y is taken
				// from the hit point.
				newPosition.x = Round(newPosition.x,1);
				newPosition.z = Round(newPosition.z,1);

				target.transform.position = newPosition;
				// Pausing the follow camera keeps it from chasing the entity while it is being
				// dragged.
				IsoCameraFollow.pause = true;
				ControlSelector.SetPosition (target.transform.position);
				ControlSelector.CheckCollisions ();
			}

		}
		
		if (Input.GetMouseButtonUp (0)) {
			isDrag = false;
		}

		GuiActions.disableConfirmButton = ControlSelector.collided;
	}

	public static bool IsClickAble(Vector3 screenPosition){
		//if mouse over target
		Ray ray = GameCamera.current.ScreenPointToRay (screenPosition);
		RaycastHit hit;
		if (Physics.Raycast (ray, out hit, 100, Control.instance.clickableMask)) {
			// True only when the clicked collider's object is the target itself, within 100 units.
			if(hit.collider.gameObject == target){
				return true;
			}
		}
		return false;
	}

	public static float Round(float value, int digits) {
		float mult = Mathf.Pow(10.0f, (float)digits);
		// With digits 1, 3.14159 becomes 31.4159, rounds to 31 and gives 3.1.
		return Mathf.Round(value * mult) / mult;
	}

}
