/*
 * Turns clicks and taps into either selecting a clickable entity or moving the player character to
 * a ground point. Update runs a chain of gates: control enabled, character found, pointer not over
 * a GUI element, no multi-touch or camera drag, and a short click that has just been released.
 * Only then does it try to pick a target, falling back to a move order. The selected target and
 * the character are static, so other controls read them directly.
 */
using UnityEngine;

public class Control : MonoBehaviour {

	public LayerMask clickableMask;
	public LayerMask groundMask;
	public LayerMask moveMask;
	public LayerMask moveTargetMask;
	public LayerMask moveTargetBoardedMask;
	public LayerMask moveTargetRoadMask;

	public static bool enableControl;
	public static bool enableTargetChange = true;

	public static bool enableCharacterMove;
	public static GameObject character;
	public static CharacterControl characterControl;
	public static GameObject currentTarget;
	public static Entity currentTargetEntity;

	public static Control instance;

	float clickDelay;
	Vector3 lastClickPos;

	private void Awake(){
		instance = this;
	}

	public static void Enable(bool isEnabled){
		enableControl = isEnabled;
	}

	public static void Enable(){
		enableControl = true;
		enableCharacterMove = true;
	}

	public static void Disable(){
		enableControl = false;
		enableCharacterMove = false;
		ControlSelector.Hide();
	}

	void Update (){

		if (!enableControl) {
			return;
		}
					
		// The character is fetched lazily from PlayerCharacter, and input is ignored until it
		// exists.
		if (!character) {

			character = PlayerCharacter.instance.character;		

			if(character){
				characterControl = character.GetComponent <CharacterControl>();
			}else{
				return;
			}
		}

		// character dont move when clicked in gui
		if (Gui.isActive || GUIUtility.hotControl != 0 || UICanvas.HotControl()) {
			return;
		}

		if(Input.touchCount > 1 || CameraDrag.isDrag){
			return;
		}

		if(DragTimeout ()){
			return;
		}

		// A move order is issued only when the click did not select an entity.
		if (!GetCurrentTarget()) {
			GetCharacterTargetPoint ();
		}
	}

	bool GetCurrentTarget(){

		if (enableTargetChange) {

			Ray ray = GameCamera.current.ScreenPointToRay (Input.mousePosition);
			RaycastHit hit;

			// The ray is cast only 200 units against clickableMask.
			if (Physics.Raycast (ray, out hit, 200, clickableMask)) {

				GameObject newTarget = hit.collider.gameObject;

				if (newTarget.GetComponent <Entity> ()) {

					// An entity whose state is named "disable" clears the selection instead of
					// being selected.
					if (newTarget.GetComponent <EntityState> () && newTarget.GetComponent <EntityState> ().currentState.name == "disable") {
						ChangeCurrentTarget (null);
					} else {
						ChangeCurrentTarget (newTarget);
						ControlUseTarget.Enable (true);

						if(currentTarget == newTarget){
							IsoCameraFollow.Follow();
						}

						GuiActions.Display (true, false);
						return true;
					}
				} else {

					ChangeCurrentTarget(null);
					
				}
			}
		}

		return false;
	}

	public void ChangeCurrentTarget(GameObject newTarget = null){

		if (!enableTargetChange) {
			return;
		}

		currentTarget = newTarget;

		if (currentTarget) {
			currentTargetEntity = currentTarget.GetComponent<Entity> ();
			ControlSelector.SelectEntity (currentTarget);
		} else {
			ControlSelector.Hide ();
		}
	}

	// set character move point pathfinding
	void GetCharacterTargetPoint () {

		if (!enableCharacterMove) {
			return;
		}

		//if in target change mode
		if (enableTargetChange && currentTarget) {
			return;
		}

		Ray ray = GameCamera.current.ScreenPointToRay (Input.mousePosition);
		RaycastHit hit;

		if (Physics.Raycast (ray, out hit, 200, moveMask)) {
			characterControl.SetTargetPoint (hit.point);
		}

		// The follow camera resumes even when the ray hits no ground.
		IsoCameraFollow.Follow ();
	}

	bool DragTimeout(){

		// While the button is held, the press time is accumulated and the first position is
		// recorded, and the click is not acted on yet.
		if (Input.GetMouseButton (0)) {
			if(clickDelay == 0){
				lastClickPos = Input.mousePosition;
			}
			clickDelay += Time.deltaTime;
			return true;
		} else if (clickDelay > 0) {

			//touch position delta
			if(clickDelay < 0.5f && Vector2.Distance(lastClickPos, Input.mousePosition) < 30){
				clickDelay = 0;
				return false;
			}

			clickDelay = 0;
		}

		// Longer presses, drags and frames with no press all return true and are ignored.
		return true;
	}
}
