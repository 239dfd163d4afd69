/*
 * Hides a tool's renderer from Awake and shows it only while the character plays the animation
 * named in visibleAnimation.
 */
using UnityEngine;

public class PlayerCharacterTool : MonoBehaviour {

	public string visibleAnimation = string.Empty;

	void Awake(){
		GetComponent<Renderer>().enabled = false;
	}

	public void OnAnimationChange(string animationName){
		if(animationName == visibleAnimation){
			GetComponent<Renderer>().enabled = true;
		}
		else{
			GetComponent<Renderer>().enabled = false;
		}
	}

}
