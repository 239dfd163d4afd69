/*
 * Sets the object's world rotation to the configured Euler angles once, at Start.
 */
using UnityEngine;

public class ChangeRotation : MonoBehaviour {

	public Vector3 rotation;

	void Start(){
		this.transform.eulerAngles = rotation;
	}

}
