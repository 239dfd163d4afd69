/*
 * At start, hides the renderer with probability chance/100; 0 never hides it, 100 always does.
 */
using UnityEngine;

public class RandomVisible : MonoBehaviour {

    public int chance = 50;
	
	void Start () {
        if (UnityEngine.Random.Range(0, 100) < chance) {
            GetComponent<Renderer>().enabled = false;
        }
	}
	

}
