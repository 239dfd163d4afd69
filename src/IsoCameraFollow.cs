/*
 * Makes the isometric camera follow a target from a fixed diagonal offset, easing toward it and
 * then backing off along its view by the current zoom. While paused it leaves the camera alone, so
 * CameraDrag can place it. A drag pauses following, and a sitting player or disabled character
 * movement ends the pause.
 */
using UnityEngine;

public class IsoCameraFollow : MonoBehaviour {

	public static bool follow = true;
	public Transform target;
	public Transform helper;
	public float height = 5;
	public float distance;
	public static bool pause;
	public static float followSpeed = 5;
	public static IsoCameraFollow instance;
	public static Camera cam;
	public static Vector3 lerpPosition;

	public void Awake(){
		instance = this;
		cam = GetComponent <Camera>();
		helper = new GameObject("CameraHelper").transform;

		if(target){
			SetTarget(target);
		}
	}

	public static void SetTarget (Transform newTarget) {
		instance.target = newTarget;
		// The camera is placed at the helper's last computed position, and the smoothed position
		// restarts from there.
		instance.transform.position = instance.helper.transform.position;
		lerpPosition = instance.transform.position;
	}

	void LateUpdate (){

		bool isSitTarget = (PlayerCharacter.instance.currentAction == "sit");

		if (pause) {
			// A sitting player or disabled character movement always cancels the pause.
			if(isSitTarget || !Control.enableCharacterMove){
				pause = false;
			}
		}

		if (target == null || pause)
			return;

		if(!isSitTarget){

			if(CameraDrag.isDrag){
				pause = true;
			}

		}

		// With distance 10 and height 5, a target at the origin puts the helper at (-10, 5, -10).
		helper.position = target.position + new Vector3(-distance, height, -distance);

		if (isSitTarget) {
			// While sitting, the camera snaps to the helper with no easing and no zoom offset.
			transform.position = helper.position;
		}else{
			lerpPosition = Vector3.Lerp(lerpPosition, helper.position, Time.deltaTime*followSpeed);
			transform.position = lerpPosition;
			transform.Translate(0,0,-IsoCameraZoom.instance.lerpZoom);
		}
	}



	public static void Follow(){
		pause = false;
	}

	public static void Pause(){
		pause = true;
	}

}
