/*
 * Creates one copy of the prefab as a child at Awake, with zero local rotation so it matches the
 * spawner's orientation.
 */
using UnityEngine;

public class PrefabSpawner : MonoBehaviour {

	public GameObject prefab;

	void Awake(){
		GameObject instance = (GameObject)(GameObject.Instantiate(prefab, transform.position, Quaternion.identity));
		instance.transform.parent = transform;
		instance.transform.localEulerAngles = Vector3.zero;
	}

}
