/*
 * Wires a dungeon scene to scene changes. Each Awake subscribes Init, which switches to the
 * dungeon camera following the player and subscribes Quit to undo both on the next scene change.
 * NextLevel is subscribed only once per run, through the static inited flag.
 */
using UnityEngine;

public class Dungeon : MonoBehaviour {

	public static Dungeon instance;

	public Camera cam;
	public Transform manLight;
	public int maxLevelId = 5;
	static bool inited;
	public static int levelId = 1;

	void Awake(){
		instance = this;
		Game.ChangeSceneEvent += Init;
		if(!inited){
			Game.ChangeSceneEvent += NextLevel;
			inited = true;
		}
	}

	void Init(){
		if(cam != null){
			GameCamera.ChangeCurrentCamera(cam);
			cam.GetComponent<CameraThirdPerson>().target = PlayerCharacter.instance.character.transform;
		}
		Game.StartChangeSceneEvent += Quit;
	}

	public static void NextLevel(){
		if(Scenes.loadedSceneName == "main"){
			levelId = 1;
		}
		// The level rises on each scene change while an instance exists and is capped; level 5
		// with maxLevelId 5 stays 5.
		if(instance != null){
			levelId++;
			if(levelId > instance.maxLevelId){
				levelId = instance.maxLevelId;
			}
		}
	}

	void Quit(){
		Game.ChangeSceneEvent -= Init;
		Game.StartChangeSceneEvent -= Quit;
		if(cam != null){
			GameCamera.ResetCurrentCamera();
		}
	}

}
