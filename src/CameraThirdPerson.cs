/*
 * Keeps a camera at a fixed offset from a target, easing toward it each frame and always looking
 * at it. The static methods act through the instance set in Awake, so they need that Awake to have
 * run first.
 */
using UnityEngine;

public class CameraThirdPerson : MonoBehaviour {

	public Transform target;
	public Transform helper;
	public Vector3 relativePosition;

	public static CameraThirdPerson instance;
	public static bool pause = false;


	public void Awake(){
		instance = this;
		
		helper = new GameObject("CameraThirdPersonHelper").transform;
		
		if(target){
			SetTarget(target);
		}
	}

	public static void SetTarget (Transform newTarget) {
		instance.target = newTarget;
		// The camera snaps to the new offset position at once instead of easing there.
		instance.helper.position = newTarget.position + instance.relativePosition;
		instance.transform.position = instance.helper.transform.position;
	}

	void LateUpdate ()
	{		
		if (pause || target == null)
			return;

		float speed = Time.deltaTime*5;

		helper.position = target.position + relativePosition;
		
		// The factor Time.deltaTime*5 closes about 10% of the gap each frame at 50 fps.
		transform.position = Vector3.Lerp (transform.position, helper.position, speed);
		transform.LookAt (target.transform);
	}

	public static void Follow(){
		pause = false;
	}

	public static void Pause(){
		pause = true;
	}
}
