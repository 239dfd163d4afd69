/*
 * Keeps a static reference to the camera used for raycasts. It starts as the main camera and
 * switches to the isometric camera whenever that camera's object is active. Changing cameras
 * deactivates the previous camera's object and activates the new one.
 */
using UnityEngine;

public class GameCamera : MonoBehaviour {

	public static Camera current;

	public static Camera GetCurrent(){

		if (current == null) {
			current = Camera.main;
		}

		return current;
	}

	private void Awake(){
		current = Camera.main;
	}

	private void Update(){

		if (IsoCameraFollow.cam != null) {
			if(IsoCameraFollow.cam.gameObject.activeSelf){
				current = IsoCameraFollow.cam;
			}
		}
	}

	public static void ChangeCurrentCamera(Camera cam){
		current.gameObject.SetActive(false);
		current = cam;
		current.gameObject.SetActive(true);
	}

	public static void ResetCurrentCamera(){
		current.gameObject.SetActive(false);
		current = IsoCameraFollow.cam;
		current.gameObject.SetActive(true);
	}
}
