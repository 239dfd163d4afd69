/*
 * Owns the player's character object. Load builds it from characterName and points the camera at
 * it, SetToSpawnPoint places it, Action plays a timed animation and sound while player control is
 * off, and Sit pins it to a seat until StandUp gives control back. Load must run first, because
 * the others use the CharacterControl it caches.
 */
using UnityEngine;
using System.Collections;

public class PlayerCharacter : MonoBehaviour {

	public string characterName = "man";
	public string defaultAction = "action";
	public string currentAction = string.Empty;
	public GameObject character;
	public CharacterControl characterControl;
	public PlayerCharacterCustomize characterCustomize;
	public static PlayerCharacter instance;

	void Awake(){
		instance = this;
	}

	public static void Load(){
		JSONObject data = new JSONObject();
		data.AddField("asset", instance.characterName);
		instance.character = Entities.LoadEntity(data, false, false, false);
		instance.characterControl = instance.character.GetComponent<CharacterControl>();
		instance.characterCustomize = instance.character.GetComponent<PlayerCharacterCustomize>();
		instance.characterCustomize.Init();
		IsoCameraFollow.SetTarget(instance.character.transform);
	}

	public static Transform SetToSpawnPoint(string spawnPointName){
		if(!instance.characterControl){
			return null;
		}
		// Standing up first ends any sit and restores control before the teleport.
		StandUp();
		GameObject spawnPoint = GameObject.Find(spawnPointName);
		if(spawnPoint){
			instance.characterControl.Teleport(spawnPoint.transform);
			// Copies the spawn point's rotation so the character faces the same way.
			instance.character.transform.eulerAngles = spawnPoint.transform.eulerAngles;
			return spawnPoint.transform;
		}
		return null;
	}

	public static IEnumerator Action(string action, float delay = 1f, float pause = 0){
		if(action == string.Empty){
			action = instance.defaultAction;
		}
		instance.currentAction = action;
		if(instance.characterControl != null){
			instance.characterControl.StopMovement();
		}
		Control.enableControl = false;
		// The pause and two physics steps pass before playback, so the animation starts that long
		// after the call.
		yield return new WaitForSeconds(pause);
		yield return new WaitForFixedUpdate();
		yield return new WaitForFixedUpdate();
		instance.characterControl.Play(action, true);
		Sound.PlaySound(action, delay);
		yield return new WaitForSeconds(delay);
		// Control comes back only after the delay; for Sit's call that is about 15.5 seconds in.
		instance.characterControl.Idle(true);
		Control.enableControl = true;
		instance.currentAction = string.Empty;
	}

	public static IEnumerator Sit(string spawnPointName, string animationName = "sit"){
		Transform spawnPoint = SetToSpawnPoint(spawnPointName);
		instance.StartCoroutine(Action(animationName, 15f, 0.5f));
		Control.Disable();
		// Teleports again every physics step so the character stays on the seat; if no spawn point
		// was found, the loop never runs.
		while(spawnPoint != null){
			instance.characterControl.Teleport(spawnPoint);
			yield return new WaitForFixedUpdate();
		}
	}

	public static void StandUp(){
		instance.StopCoroutine("Sit");
		instance.characterControl.Idle(true);
		Control.Enable();
		Control.enableControl = true;
		instance.currentAction = string.Empty;
	}

}
