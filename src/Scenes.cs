/*
 * Keeps the list of SceneType settings and swaps the active scene prefab in a coroutine. LoadScene
 * saves the outgoing scene's entities if its type asks for it, serializes the player's entities
 * and deletes every loaded entity. It then destroys the old prefab and instantiates the new one.
 * Scene entities are restored from the saved snapshot or the prefab's Scene.entitiesList, and
 * player entities are loaded after them. loadNow keeps a second load from starting while one is
 * running.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class SceneType {
    public string name;
    public bool allowSave = true;
    public Texture2D icon;
    public GameObject prefab;
    public bool playerLocation = false;
    public bool randomSpawn = false;
    public bool homeButton = false;
    public bool saveLastEntities = false;
    public string homeScene = string.Empty;
    public string lastEntities = string.Empty;
    public AudioClip music;
}

public class Scenes : MonoBehaviour {

    public SceneType[] types;

    public static GameObject loadedScene;
    public static string loadedSceneName;
    public static SceneType loadedSceneType;

    // singleton
    public static Scenes instance;
    /// <summary>
    /// True from the start of a load until 0.1 s after its callback; a LoadScene call in that
    /// window logs and returns without loading, so it is dropped, not queued.
    /// </summary>
    public static bool loadNow = false;

    void Awake() {
        instance = this;
    }

    public static SceneType GetSceneType(string name) {
        // Returns the first match or null; LoadScene uses the result directly, so an unknown name
        // throws at .prefab and loadNow stays true.
        foreach(SceneType type in instance.types) if (type.name == name) return type;
        return null;
    }

    public static void ClearScenesLastEntities() {
        foreach(SceneType type in instance.types) type.lastEntities = string.Empty;
    }

    public static IEnumerator LoadScene(string sceneName, Callback callback = null, string gridName = "scenes") {
        Console.Log("Load Game Scene " + sceneName);

        if (!loadNow) {

            loadNow = true;

            // save current scene type 
            if (loadedSceneType != null) {
                // Leaving a player-location scene wipes every scene's snapshot, so the next visits
                // use prefab lists; other scenes keep a snapshot only when saveLastEntities is
                // set.
                if (loadedSceneType.playerLocation) {
                    ClearScenesLastEntities();
                } else {
                    if (loadedSceneType.saveLastEntities) loadedSceneType.lastEntities = Entities.SerializeSceneEntities();
                }
            }
            
            // update player serialize entities
            PlayerEntities.Serialize();

            // delete all active entities
            Entities.DeleteLoadedEntities();
            // Unity destroys objects at the end of the frame, so waiting lets the deletions finish
            // before new entities arrive.
            yield return new WaitForFixedUpdate();

            // delete active game scene
            if (Scenes.loadedScene != null) {
                Destroy(Scenes.loadedScene);
                Scenes.loadedSceneName = string.Empty;
                yield return new WaitForFixedUpdate();
            }
            
            // load current Game Scene
            loadedScene = Instantiate(GetSceneType(sceneName).prefab) as GameObject;
            loadedScene.name = sceneName;
            loadedSceneName = sceneName;
            loadedScene.transform.position = Vector3.zero;
            loadedSceneType = GetSceneType(sceneName);
            
            // A saved snapshot takes precedence; otherwise the prefab needs a Scene component.
            if (loadedSceneType.lastEntities != string.Empty) {
                yield return instance.StartCoroutine(Entities.LoadEntities(new JSONObject(loadedSceneType.lastEntities)));    
            } else {
                yield return instance.StartCoroutine(Entities.LoadEntities(new JSONObject(loadedScene.GetComponent<Scene>().entitiesList)));
            }

            // create player entities
            yield return instance.StartCoroutine(Entities.LoadEntities(new JSONObject(PlayerEntities.instance.serializedEntities), true));

            // prepare for run
            if (callback != null) callback(loadedScene);
                    
            yield return new WaitForSeconds(0.1f);
            loadNow = false;
        }
    }

}
