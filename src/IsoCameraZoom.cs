/*
 * Controls camera zoom from the scroll wheel or a two-finger pinch. The result is clamped between
 * maxZoom and minZoom, and lerpZoom is eased toward it. The follow and drag cameras read lerpZoom
 * as the distance to pull back along their view, so a smaller zoom brings the camera closer.
 */
using UnityEngine;

public class IsoCameraZoom : MonoBehaviour {

	public static bool isZoom = false;
	public float minZoom = 20.0f;
	public float maxZoom = 5.0f;
	public float zoomSpeed = 5.0f;

	public float zoom;

	[System.NonSerialized]
	public float lerpZoom;

	public static IsoCameraZoom instance;

	private Vector3 initialTouch0Position;
	private Vector3 initialTouch1Position;

	private void Awake(){
		instance = this;
	}

	void LateUpdate () {

		if(!Control.enableControl){
			return;
		}

		float scaleFactor = 0;

		if (Input.GetAxis ("Mouse ScrollWheel") != 0) {
			scaleFactor = Input.GetAxis ("Mouse ScrollWheel");
		}
		
		if (Input.touchCount ==2) {

			// A pinch cancels any camera drag.
			CameraDrag.isDrag = false;

			Touch touch0 = Input.GetTouch(0);
			Touch touch1 = Input.GetTouch(1);
								
			// The first pinch frame only records the finger positions; later frames compare
			// against the previous frame's positions.
			if(!isZoom){
				initialTouch0Position = touch0.position;
				initialTouch1Position = touch1.position;
				isZoom = true;
			}else{
				scaleFactor = GetScaleFactor( touch0.position, touch1.position, initialTouch0Position, initialTouch1Position);

				initialTouch0Position = touch0.position;
				initialTouch1Position = touch1.position;
			}
		} else {
			isZoom = false;
		}

		if(scaleFactor != 0){
			// Clamp is given maxZoom as the lower bound, so with the defaults zoom stays between 5
			// and 20.
			zoom = Mathf.Clamp (zoom - scaleFactor * zoomSpeed, maxZoom, minZoom);
		}

		if (lerpZoom != zoom) {
			// Each frame lerpZoom keeps 1 - deltaTime*5 of its gap to zoom: at 0.02 s, a gap of 10
			// shrinks to 9.
			lerpZoom = Mathf.Lerp(zoom, lerpZoom, 1-(Time.deltaTime*5));
		}
	}

	public static float GetScaleFactor(Vector2 position1, Vector2 position2, Vector2 oldPosition1, Vector2 oldPosition2){

		float distance = Vector2.Distance(position1, position2);
		float previousDistance = Vector2.Distance(oldPosition1, oldPosition2);
		
		if(previousDistance == 0 || distance == 0){
			return 0;
		}

		// The relative change in finger spacing: moving from 100 to 110 pixels apart gives 0.1,
		// which lowers zoom by 0.5 at zoomSpeed 5.
		float scaleFactor = Mathf.Abs(distance - previousDistance) / previousDistance;

		if (distance > previousDistance) {
			return scaleFactor;
		} else {
			return -scaleFactor;
		}
	}

}
