/*
 * Game entities are created from JSON records and tracked in three static lists: all loaded
 * entities, those under the current scene, and those to remove at the next cleanup. Awake must run
 * before any static call, since it creates the lists and sets the instance whose types are
 * searched.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Entities : MonoBehaviour {

	[NonSerialized] public EntityType[] types;
	public static ArrayList loadedEntities;
	public static ArrayList loadedSceneEntities;
	public static ArrayList autodeleteEntities;

	public static Entities instance;
	public static CallbackVoid OnEtitiesUpdateEvent;

	void Awake () {
		instance = this;
		loadedEntities = new ArrayList();
		loadedSceneEntities = new ArrayList();
		autodeleteEntities = new ArrayList();
	}
	
	public static EntityType GetEntityType (String name) {
		foreach(EntityType et in instance.types) {
			if(et.name == name) {
				return et;
			}
		}
		return null;
	}

	public static Entity GetEntityByName(String entityName) {
		foreach(GameObject go in loadedEntities) {
			if(go.name == entityName ) {
				return go.GetComponent<Entity>();
			}
		}
		return null;
	}

	public static GameObject LoadEntity(JSONObject entityData, bool playerEntity=false, Boolean autodelete=true, Boolean randomSpawn=true) { // for player - TRUE, loadscene - FALSE
		String entityAssetName = entityData.GetField("asset").str;
		EntityType eType = GetEntityType(entityAssetName);
		if(eType == null) {
			Console.Error("Entity type "+entityAssetName+" not found", false);
			return null;
		}
		// Random spawning applies only to non-player entities, in a scene type that allows it and
		// whose lastEntities is empty.
		if(randomSpawn && Scenes.loadedSceneType != null && Scenes.loadedSceneType.randomSpawn && !playerEntity && Scenes.loadedSceneType.lastEntities == string.Empty) {
			int random = UnityEngine.Random.Range(0, 100);
			// A value from 0 to 99 is drawn. With spawnChance 30, only draws from 70 to 99 pass,
			// so about 30 of every 100 loads spawn.
			if(eType.spawnChance < 100-random) {
				return null;
			}
		}
		GameObject entityInstance = GameObject.Instantiate(eType.entityPrefab) as GameObject;
		// Dropping the clone suffix lets GetEntityByName find the entity by its prefab's name.
		entityInstance.name = entityInstance.name.Replace("(Clone)", string.Empty);
		entityInstance.transform.position = Vector3.zero; 

		Entity entity = entityInstance.GetComponent<Entity>();
		if(entity) {
			entity.LoadParameters(entityData);
		}
		// Player entities go under PlayerEntities. Others go under the loaded scene and into the
		// list that SerializeSceneEntities saves. With neither, the entity is only in
		// loadedEntities.
		if(playerEntity) { // This Entity is player entity
			entityInstance.transform.parent = PlayerEntities.instance.transform;
		} else if(Scenes.loadedScene) {
			entityInstance.transform.parent = Scenes.loadedScene.transform;
			loadedSceneEntities.Add(entityInstance);
		}
		loadedEntities.Add(entityInstance);
		if(autodelete) {
			autodeleteEntities.Add(entityInstance);
		}
		return entityInstance;
	}

	public static IEnumerator LoadEntities(JSONObject serializedEntities, bool playerEntitities=false) {
		Console.Log("Load "+serializedEntities.list.Count+" entities");
		foreach(JSONObject entityData in serializedEntities.list) {
			string sceneName = entityData.GetField("scene").str;
			// Only records marked "scene" or naming the current scene are loaded.
			if(sceneName == "scene" || sceneName == Scenes.loadedSceneName) { //scene - entity in current scene, else entity loaded from player
				LoadEntity(entityData, playerEntitities);
			}
		}
		
		// Waits for the end of the frame before serializing player entities and raising the update
		// event, so it must be started with StartCoroutine.
		yield return new WaitForEndOfFrame();
		if(playerEntitities) {
			PlayerEntities.Serialize();
		}
		if(OnEtitiesUpdateEvent != null) {
			OnEtitiesUpdateEvent();
		}
	}

	public static string SerializeSceneEntities() {
		JSONObject entitiesData = new JSONObject(JSONObject.Type.ARRAY);
		foreach(GameObject entityObject in loadedSceneEntities) {
			entitiesData.Add(entityObject.GetComponent<Entity>().Serialize(Scenes.loadedSceneName, true));
		}
		return entitiesData.print();
	}
	
	public static void DeleteLoadedEntities() {
		// Only entities loaded with autodelete are removed from both lists and destroyed.
		foreach(GameObject entity in autodeleteEntities) {
			loadedEntities.Remove(entity);
			loadedSceneEntities.Remove(entity);
			GameObject.Destroy(entity);
		}
		autodeleteEntities.Clear();
	}

	public static void DestroyEntity(GameObject destroyEntity, Boolean dispatchEvent=true) {
		Vector3 pos = destroyEntity.transform.position;
		// The method returns right after removing the match, so the changed list is never iterated
		// again. This path raises the update event whatever dispatchEvent is, and it does not
		// touch the path grid.
		foreach(GameObject entity in loadedEntities) {
			if(entity == destroyEntity) {
				loadedEntities.Remove(entity);
				loadedSceneEntities.Remove(entity);
				GameObject.Destroy(entity);
				if(OnEtitiesUpdateEvent != null) {
					OnEtitiesUpdateEvent();
				}
				return;
			}
		}
		// An untracked object is destroyed directly; the path grid at its saved position is
		// updated when dispatchEvent is true.
		if(destroyEntity) {
			GameObject.Destroy(destroyEntity);
		}
		if(dispatchEvent) {
			Game.UpdatePathGridAtPosition(pos);
		}
	}
}
