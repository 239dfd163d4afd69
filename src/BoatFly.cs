/*
 * When clicked in the required entity state, the boat seats the player, sails forward for 1.5
 * seconds and then asks the console to change to the target scene and spawn point. The teleported
 * flag allows only one trip per instance.
 */
using System.Collections;
using UnityEngine;

public class BoatFly : MonoBehaviour
{	
	public string targetScene = "main";
	public string targetSpawnPoint = "SpawnPoint";
	public string requiredStateName;
	public float minClickDistance = 1f;
	private bool teleported;

	public void OnClick()
	{
		// Clicks are ignored while a scene is loading, while control is disabled, or after a trip
		// has already started.
		if( teleported || Scenes.loadNow || ! Control.enableControl )
			return;

		EntityState entityState = GetComponent<EntityState>();
		if(entityState &&
			requiredStateName != string.Empty)
		{
			if(entityState.currentState.name != requiredStateName)
				return;
			if(entityState.timerOn)
				return;
		}

		// Resetting the timer and forcing a state update advances the entity before the ride
		// begins.
		if(entityState) {
			entityState.currentTimer = 0;
			entityState.UpdateState(true, true);
		}

		teleported = true;
		Control.instance.ChangeCurrentTarget();

		StartCoroutine(Fly());
	}

	public IEnumerator Fly()
	{
		StartCoroutine(PlayerCharacter.Sit("BoatSit", "sit"));

		var timer = 1.5f;
		// At 2 units per second for 1.5 s, the boat moves about 3 units before the teleport.
		while (timer > 0) {
			timer -= Time.deltaTime;
			transform.Translate (0, 0, Time.deltaTime * 2);
			yield return new WaitForFixedUpdate ();
		}

		Teleport ();
	}

	void Teleport()
	{
		Console.Log ("Teleport to " + targetScene);
		// For the default fields the command reads "ChangeScene main,SpawnPoint".
		Console.Exec ("ChangeScene " + targetScene + "," + targetSpawnPoint);
	}
}
