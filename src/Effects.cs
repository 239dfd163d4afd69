/*
 * Effect prefabs are looked up by name and spawned, with an optional delay before they are
 * destroyed.
 */
using UnityEngine;

public class Effects : MonoBehaviour {

	public GameObject[] prefabs;
	public static Effects instance;

	void Awake () {
		instance = this;
	}

	public static GameObject GetEffectPrefab(string name) {
		foreach(GameObject eff in instance.prefabs) {
			if(eff.name == name) {
				return eff;
			}	
		}
		return null;
	}

	public static GameObject Spawn(string name, Vector3 position, float autoDestruct=0) {
		GameObject pref = GetEffectPrefab(name);
		if(pref == null) {
			return null;
		}
		GameObject effect = GameObject.Instantiate(pref) as GameObject;
		effect.transform.position = position;
		// Zero keeps the effect; any other value is the delay in seconds before it is destroyed.
		if(autoDestruct != 0) {
			GameObject.Destroy(effect, autoDestruct);
		}
		return effect;
	}

}
