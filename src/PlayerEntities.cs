/*
 * Tracks the entities the player owns, which are the loaded entities parented under this
 * component's transform, and keeps them as one JSON string that Profile loads and saves. Serialize
 * rebuilds that string by keeping the records of other scenes and appending the live entities of
 * the loaded scene. AddEntity loads a new entity, then notifies OnEntityAddEvent and the sender.
 * GetFullEntitiesList serializes first, so its result includes the current scene.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PlayerEntities : MonoBehaviour {
	// JSON array of the player's entities in every scene, each record naming its scene
	[NonSerialized] public string serializedEntities = "[]";

	public static PlayerEntities instance;
	public static CallbackVoid OnEntityAddEvent;

	void Awake() {
		instance = this;
	}

	// keeps the records of other scenes and writes the live entities of the loaded scene
	public static void Serialize() {
		string sceneName = Scenes.loadedSceneName;
		bool sceneLoaded = sceneName != null && sceneName != string.Empty;

		JSONObject records = new JSONObject(JSONObject.Type.ARRAY);
		JSONObject oldRecords = new JSONObject(instance.serializedEntities);
		foreach(JSONObject record in oldRecords.list) {
			string recordScene = record.HasField("scene") ? record.GetField("scene").str : string.Empty;
			// Records of the loaded scene are dropped because they are rewritten from live
			// entities below, and records whose scene is the literal "scene" are dropped as well.
			// With no scene loaded nothing is dropped or added, so the string is only reformatted.
			if(sceneLoaded && (recordScene == sceneName || recordScene == "scene")) continue;
			records.Add(record);
		}

		if(sceneLoaded) {
			foreach(Entity entity in GetPlayerEntities()) {
				records.Add(entity.Serialize(sceneName));
			}
		}

		instance.serializedEntities = records.print();
	}

	// a new entity from the shop or the inventory stays frozen until its placement is confirmed
	public static GameObject AddEntity(MonoBehaviour sender, string entityName) {
		JSONObject data = new JSONObject(JSONObject.Type.OBJECT);
		data.AddField("asset", entityName);
		data.AddField("frozen", true);
		return AddEntity(sender, data);
	}

	public static GameObject AddEntity(MonoBehaviour sender, JSONObject data) {
		string entityName = data.GetField("asset").str;
		if(Entities.GetEntityType(entityName) == null) {
			Console.Error("Entity type " + entityName + " not found");
			return null;
		}

		GameObject entity = Entities.LoadEntity(data, true);
		Console.Log("Add player entity " + entityName);

		if(OnEntityAddEvent != null) {
			OnEntityAddEvent();
		}

		if(sender != null) {
			// With DontRequireReceiver, a sender that has no OnAddEntity method gets no error.
			sender.gameObject.SendMessage("OnAddEntity", entity, SendMessageOptions.DontRequireReceiver);
		}

		return entity;
	}

	public static Entity GetEntityByName(string entityName) {
		foreach(Entity entity in GetPlayerEntities()) {
			if(entity.name == entityName) {
				return entity;
			}
		}
		return null;
	}

	public static Entity[] GetPlayerEntities() {
		List<Entity> entities = new List<Entity>();
		foreach(GameObject entityObject in Entities.loadedEntities) {
			// Only direct children of this component count as the player's, and the list is
			// rebuilt on every call, so callers get a snapshot.
			if(entityObject != null && entityObject.transform.parent == instance.transform) {
				Entity entity = entityObject.GetComponent<Entity>();
				if(entity != null) {
					entities.Add(entity);
				}
			}
		}
		return entities.ToArray();
	}

	public static JSONObject GetFullEntitiesList() {
		Serialize();
		return new JSONObject(instance.serializedEntities);
	}
}
