/*
 * Saves the profile on a timer and reports whether enough time has passed since the last save.
 * SaveNow can also be called directly, and it silently skips the save while a scene is loading, in
 * a scene that forbids saving, while a dialog is up, or while a move target or drop is active.
 */
using UnityEngine;

public class GameAutosave : MonoBehaviour {

	public static GameAutosave instance;
	public static bool allowSaveNow;

	public bool enableSave = true;
	public bool enableAutosave = true;
	public float timer = 10.0f;
	public float minTime = 5.0f;
	/// <summary>
	/// Static and reset only by a save that completes, so after a skipped save it stays above timer
	/// and Update retries every frame; allowSaveNow is false for minTime seconds after each save.
	/// </summary>
	static float currentTimer = 0;

	void Awake(){
		instance = this;
		if(Application.isEditor){
			// Only autosave is turned off in the editor; direct SaveNow calls still save there.
			enableAutosave = false;
		}
	}

	void Update(){
		if(currentTimer > timer){
			if(enableAutosave){
				SaveNow();
			}
		}
		else {
			currentTimer += Time.deltaTime;
		}

		if(currentTimer > minTime){
			allowSaveNow = true;
		}
		else{
			allowSaveNow = false;
		}
	}

	public static void SaveNow(){
		if(!instance.enableSave){
			return;
		}
		if(!Game.loaded){
			return;
		}
		if(Scenes.loadNow){
			return;
		}
		if(Scenes.loadedSceneType == null){
			return;
		}
		if(Scenes.loadedSceneType != null && !Scenes.loadedSceneType.allowSave){
			return;
		}
		if(!GuiWindow.CanDisplay()){
			return;
		}
		if(ControlMoveTarget.enable){
			return;
		}
		if(GameDrop.instance.dropNow){
			return;
		}
		Profile.Save();
		currentTimer = 0;
	}

}
