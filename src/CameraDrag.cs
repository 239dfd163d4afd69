/*
 * Pans the camera when the user drags with one touch or the left mouse button, moving a helper
 * transform that stands in for the camera position. While IsoCameraFollow is paused, the camera is
 * placed at the helper and pushed back by the current zoom. Otherwise the helper tracks the follow
 * position, so a new drag starts from where the camera already is. The static isDrag flag is read
 * by IsoCameraFollow, which pauses itself during a drag, and by Control.
 */
using UnityEngine;

public class CameraDrag : MonoBehaviour {

	public static bool isDrag = false;
	public bool clamp;
	public GameObject borders;
	Vector3 dragOrigin;
	Vector3 dragVector;
	Vector3 touch;
	Vector3 move;
	public float dragSpeed = 5.0f;
	bool useTouch;

	public Transform helper;


	public void Awake(){
		
		helper = new GameObject("CameraDragHelper").transform;
		
		// Touch input is used only on these mobile player platforms; on any other platform the
		// left mouse button drives dragging.
		if (Application.platform == RuntimePlatform.WP8Player || Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) {
			useTouch = true;
		}
	}

	void LateUpdate () {

		if (GUIUtility.hotControl != 0 || !Control.enableControl) {
			return;
		}

		if(IsoCameraFollow.pause){
			IsoCameraFollow.lerpPosition = helper.position;
			transform.position = helper.position;
			transform.Translate(0,0,-IsoCameraZoom.instance.lerpZoom);
		}else{
			helper.position = IsoCameraFollow.lerpPosition;
			helper.eulerAngles = transform.eulerAngles;
		}

		// pause if moving target
		if (ControlMoveTarget.isDrag) {
			return;
		}

		if (useTouch) {

			// Zero or several touches, or a single touch that has ended or been canceled, ends the
			// drag.
			if (Input.touchCount != 1 || (Input.touchCount == 1 && !IsTouching (Input.GetTouch(0)))) {
				isDrag = false;
				return;
			}

		} else if (!Input.GetMouseButton(0)) {
			isDrag = false;
			return;
		}

		// get the last position
		if (!isDrag) {
			// On the first dragging frame the origin is set to the current pointer, so this frame
			// produces no movement.
			if(useTouch){
				dragOrigin = new Vector3 (Input.GetTouch(0).position.x, Input.GetTouch(0).position.y, 0);
			}else{
				dragOrigin = Input.mousePosition;	
			}
			isDrag = true;
		}

		// get direction of drag
		if (useTouch) {
			touch = new Vector3 (Input.GetTouch(0).position.x, Input.GetTouch(0).position.y, 0);
			dragVector = GetComponent<Camera>().ScreenToViewportPoint(touch-dragOrigin);
		} else {
			dragVector = GetComponent<Camera>().ScreenToViewportPoint(Input.mousePosition - dragOrigin);
		}

		float speedX = dragSpeed;
		float speedY = dragSpeed;

		// Landscape screens pan faster sideways and portrait screens faster vertically: with
		// dragSpeed 5, speedX becomes 6 or speedY becomes 7.5.
		if (Screen.width > Screen.height) {
			speedX *= 1.2f;
		} else {
			speedY *= 1.5f;
		}

		// The horizontal viewport delta is inverted so that content follows the finger, and the
		// offset is rotated into the helper's orientation.
		move = Quaternion.Euler(helper.rotation.eulerAngles) * new Vector3 (helper.right.x * -dragVector.x * speedX, helper.forward.y * dragVector.y * speedY, 0);


		helper.localPosition = helper.localPosition + move;

		// limit position to map borders
		if (clamp) {

			// The borders object is found by tag once. After that, whenever its renderer is off
			// screen, the helper is eased back toward the follow camera's helper.
			if(borders == null){
				borders = GameObject.FindGameObjectWithTag("borders");
			}else if (!borders.GetComponent<Renderer>().isVisible) {
				helper.position = Vector3.Lerp(helper.position, IsoCameraFollow.instance.helper.position, Time.deltaTime*5);
			}
		}

		// Moving the origin to the current pointer every frame makes the next drag vector a
		// per-frame delta, not a total since the press.
		dragOrigin = Input.mousePosition;
	}

	bool RayCast (Vector3 point, out Vector3 res) {
		res = new Vector3 ();
		Ray ray = GetComponent<Camera>().ScreenPointToRay (point);
		RaycastHit hit;
		if (Physics.Raycast (ray, out hit, GetComponent<Camera>().farClipPlane, Control.instance.groundMask)) {
			res = hit.point;
			return true;
		}
		return false;
	}

	public static bool IsTouching(Touch touch){
		// Began, Moved and Stationary count as touching; Ended and Canceled do not.
		return touch.phase == TouchPhase.Stationary || touch.phase == TouchPhase.Moved || touch.phase == TouchPhase.Began;
	}
}
