/*
 * Plays the boat departure cutscene when the START_BOAT quest completes and the attached entity is
 * in the required state. Two coroutines run side by side: StartFly seats the player and keeps
 * pushing the boat forward, while SkyFall runs a timed script. That script hides the interface,
 * brings in the storm, swaps the skybox and camera, fires lightning, starts Fall, and then changes
 * scene and restores the camera, player pose and interface.
 */
using System.Collections;
using UnityEngine;

public class BoatFirstFly : MonoBehaviour
{
	public Camera cam;
	public string requiredStateName;
	public Material skyStorm;

	public static BoatFirstFly instance;

	void Awake()
	{
		instance = this;
	}

	public void OnQuestComplete(string questName)
	{
		if(questName == "START_BOAT")
		{
			EntityState entityState = GetComponent<EntityState>();
			// With no EntityState or an empty required name, the state check is skipped and the
			// cutscene always starts.
			if(entityState &&
				requiredStateName != string.Empty)
			{
				if(entityState.currentState.name != requiredStateName)
					return;				
			}

			StartCoroutine(StartFly());
			StartCoroutine(SkyFall());
			Control.instance.ChangeCurrentTarget(null);
		}
	}

	public IEnumerator StartFly()
	{
		StartCoroutine(PlayerCharacter.Sit("BoatSit", "sit"));

		// This loop has no exit, so the boat moves forward 2 units per second for as long as the
		// coroutine lives.
		while (true) {
			transform.Translate (0, 0, Time.deltaTime * 2);
			yield return new WaitForFixedUpdate ();
		}
	}

	public IEnumerator SkyFall()
	{
		Gui.display = false;

		// The timeline runs from here: storm at 5 s, sky and camera swap at 7 s, six lightning
		// strikes from 9 s to 13.8 s, and the scene change at 14.8 s.
		yield return new WaitForSeconds (5f);

		GameObject storm = Effects.Spawn ("storm", new Vector3(4f, -15f, 60f), 0f);
		storm.transform.parent = Scenes.loadedScene.transform;

		yield return new WaitForSeconds (2f);

		GameObject clouds = GameObject.Find ("clouds");
		Destroy (clouds);

		RenderSettings.skybox = skyStorm;
		GameCamera.ChangeCurrentCamera (cam);

		yield return new WaitForSeconds (2f);

		float autoDestruct = 3f;

		Effects.Spawn ("lightning", transform.position + new Vector3(0,2,20), autoDestruct);
		yield return new WaitForSeconds (0.8f);
		Effects.Spawn ("lightning", transform.position + new Vector3(0,2,10), autoDestruct);
		yield return new WaitForSeconds (3f);
		Effects.Spawn ("lightning", transform.position + new Vector3(0,2,20), autoDestruct);
		yield return new WaitForSeconds (0.4f);
		Effects.Spawn ("lightning", transform.position + new Vector3(0,2,5), autoDestruct);
		yield return new WaitForSeconds (0.4f);
		Effects.Spawn ("lightning", transform.position + new Vector3(0,2,5), autoDestruct);
		yield return new WaitForSeconds (0.2f);
		Effects.Spawn ("lightning", transform.position + new Vector3(0,2,5), autoDestruct);


		// Fall starts one second before the scene change, so the drop is seen through the switched
		// camera.
		StartCoroutine(Fall());
		yield return new WaitForSeconds (1f);

		Console.Exec ("ChangeScene main,SpawnPoint");
		GameCamera.ResetCurrentCamera ();

		Destroy (storm);

		PlayerCharacter.StandUp ();
		Gui.display = true;
	}

	public IEnumerator Fall()
	{
		while (true) {
			transform.Translate (0, -Time.deltaTime * 2, 0);
			// The camera rises 1 unit and pulls back 3 units per second while the boat sinks 2
			// units per second, which keeps the falling boat in view.
			cam.transform.Translate (0, Time.deltaTime, -Time.deltaTime * 3);
			yield return new WaitForFixedUpdate ();
		}
	}
}
