/*
 * Ties a placed GameObject to its EntityType by name and moves it to a spawn point. It saves and
 * restores the object's transform, state and vars as JSON. It removes the object either by packing
 * it into the player's items or through a deferred destroy. LoadParameters and Serialize use the
 * same field names, so a saved object round-trips. The state part goes through EntityState, and
 * the rotation part goes through EntityControl's OnRotation message.
 */
using System;
using System.Collections;
using UnityEngine;

public class Entity : MonoBehaviour {
	[NonSerialized]
	public EntityType type;
	[NonSerialized]
	public EntityControl control;
	[NonSerialized]
	public EntityState state;

	public string spawnPointName;
	public string vars = string.Empty;

    [NonSerialized]
    public bool allowDestroy = true;

	public void Awake() {
		// Instantiated copies carry "(Clone)". Stripping it lets the object name serve as the key
		// for entity and item lookups, including the item added in Pack.
		gameObject.name = gameObject.name.Replace("(Clone)", string.Empty);
		type = Entities.GetEntityType(gameObject.name);
		control = GetComponent<EntityControl>();
		state = GetComponent<EntityState>();
	}

	public void Start() {
        SetToSpawnPoint();
	}

	/// <summary>
	/// If no object has that name, the entity stays where it is.
	/// </summary>
	public void SetToSpawnPoint() {
		GameObject spawnPoint = GameObject.Find(spawnPointName);
		if(spawnPoint) {
			transform.position = spawnPoint.transform.position;
			transform.eulerAngles = spawnPoint.transform.eulerAngles;
		}
	}

	public void Pack() {
		PlayerItems.AddItem(gameObject.name, 1);
		Destroy();
	}

	public void Destroy() {
		StartCoroutine(YieldDestroy());
	}

    /// <summary>
    /// Polls at each end of frame until allowDestroy is true, so another script can hold
    /// destruction back by clearing the flag.
    /// </summary>
    public IEnumerator YieldDestroy() {
        while(!allowDestroy)
            yield return new WaitForEndOfFrame();

        DestroyNow();
    }

	public void DestroyNow() {
		// OnEntityDestroy goes out before removal, so components on this object can react while it
		// still exists.
		gameObject.SendMessage("OnEntityDestroy", SendMessageOptions.DontRequireReceiver);
		Entities.DestroyEntity(gameObject);
	}

	public void LoadParameters(JSONObject data) {
		// Only X is checked; the Y and Z fields are read as if they are present.
		if(data.HasField("positionX")) {
			transform.position = new Vector3(
				data.GetField("positionX").n,
				data.GetField("positionY").n,
				data.GetField("positionZ").n
			);
		}

		if(data.HasField("rotationX")) {
			transform.eulerAngles = new Vector3(
				data.GetField("rotationX").n,
				data.GetField("rotationY").n,
				data.GetField("rotationZ").n
			);
		}

		if(data.HasField("rotationId") && control) {
			// OnRotation makes EntityControl apply the angles and collider centers for the
			// restored rotation index.
			control.rotationId = (int)data.GetField("rotationId").n;
			transform.SendMessage("OnRotation", SendMessageOptions.DontRequireReceiver);
		}

		if(state) {
			if(data.HasField("state")) {
				state.currentState = state.GetStateByName(data.GetField("state").str);
			}

			if(data.HasField("timer")) {
				// The timer is stored as a string, as Serialize writes it, and parsed back to
				// long.
				state.currentTimer = long.Parse(data.GetField("timer").str);
			}

			if(data.HasField("drops")) {
				state.currentDrops = (int)data.GetField("drops").n;
			}

			if(data.HasField("frozen")) {
				state.frozen = data.GetField("frozen").b;
			}

			// Outside a player location scene, the timer is marked finished (-1), so the
			// UpdateState call below treats the current state's wait as done instead of resuming a
			// countdown.
			if(!Scenes.loadedSceneType.playerLocation)
				state.currentTimer = -1;

			state.UpdateState();
		}

		if(data.HasField("vars")) {
			vars = data.GetField("vars").str;
		}
	}

	public JSONObject Serialize(string sceneName, bool runtime = true) {
		JSONObject data = new JSONObject(JSONObject.Type.OBJECT);

		data.AddField("scene", sceneName);
		data.AddField("asset", gameObject.name);
		data.AddField("positionX", transform.position.x);
		data.AddField("positionY", transform.position.y);
		data.AddField("positionZ", transform.position.z);
		data.AddField("rotationX", transform.eulerAngles.x);
		data.AddField("rotationY", transform.eulerAngles.y);
		data.AddField("rotationZ", transform.eulerAngles.z);

		if(control) {
			data.AddField("rotationId", control.rotationId);
		}

		if(state) {
			data.AddField("state", state.currentState.name);
			data.AddField("timer", state.currentTimer.ToString());
			data.AddField("drops", state.currentDrops);
			data.AddField("frozen", state.frozen);
		}

		data.AddField("vars", vars);

		return data;
	}

	/// <summary>
	/// vars holds entries written one after another as "name:value;". The method returns the value
	/// of the first entry whose name matches, or an empty string.
	/// </summary>
	public string GetVar(string varName) {
		string[] varsList = vars.Split(';');
		foreach(string v in varsList) {
			string[] args = v.Split(':');
			if(args[0] == varName) {
				return args[1];
			}
		}

		return string.Empty;
	}

	/// <summary>
	/// An empty name or value is ignored, so SetVar cannot store an empty value. Deleting first
	/// keeps one entry per name.
	/// </summary>
	public void SetVar(string varName, string varValue) {
		if(varName == string.Empty || varValue == string.Empty) {
			return;
		}

		DeleteVar(varName);

		vars += varName + ":" + varValue + ";";
	}

	public void DeleteVar(string varName) {
		string v = GetVar(varName);
		if(v != string.Empty) {
			// The leading ";" lets the first entry match the ";name:value;" pattern, and
			// Substring(1) drops it again. Example: deleting a from "a:1;b:2;" goes ";a:1;b:2;" to
			// ";b:2;" to "b:2;".
			vars = (";" + vars).Replace(";" + varName + ":" + v + ";", ";").Substring(1);
		}
	}
}
