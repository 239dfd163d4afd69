/*
 * Sends the player to another scene and spawn point on click, through the console "ChangeScene"
 * command. It can require a given entity state and can switch that state first.
 */
using UnityEngine;

public class EntityTeleport : MonoBehaviour {
	public string targetScene = "main";
	public string targetSpawnPoint = "SpawnPoint";
	public float minClickDistance = 1f;
	public string changeStateTo = string.Empty;
	public string requiredStateName;
	public bool silentChangeState = false;
	private bool teleported = false;

	public void OnClick() {
		// The click is ignored during a scene load or when control is off. teleported makes it a
		// one-time action per instance.
		if(teleported || Scenes.loadNow || !Control.enableControl)
			return;

		EntityState state = GetComponent<EntityState>();
		if(state && requiredStateName != string.Empty && state.currentState.name != requiredStateName)
			return;

		if(changeStateTo != string.Empty) {
			// Silent mode assigns the state directly, skipping ChangeState's timer and drop reset,
			// UpdateState, the OnStateChange broadcast and the quest update.
			if(silentChangeState)
				state.currentState = state.GetStateByName(changeStateTo);
			else
				state.ChangeState(changeStateTo);
		}

		teleported = true;

		Console.Log("Teleport to " + targetScene);
		Console.Exec("ChangeScene " + targetScene + "," + targetSpawnPoint);
	}
}
