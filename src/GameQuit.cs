/*
 * Shows a quit confirmation on Escape and runs the quit sequence, which GameDefender also starts
 * with saving turned off.
 */
using UnityEngine;
using System.Collections;

public class GameQuit : MonoBehaviour {

	public Texture2D quitPicture;
	public static GameQuit instance;
	public static bool disableDialog = false;

	void Awake(){
		instance = this;
	}

	void Update(){
		if(Input.GetKeyDown(KeyCode.Escape)){
			Dialog();
		}
	}

	public static void Dialog(){
		if(disableDialog){
			return;
		}
		GuiDialog.YesNoDialog("DIALOG_QUIT_TITLE", "DIALOG_QUIT", instance.quitPicture, new CallbackBool(instance.OnQuitAnswer));
	}

	void OnQuitAnswer(bool answer){
		if(answer){
			StartCoroutine(Quit());
		}
	}

	public static IEnumerator Quit(bool save = true){
		Console.Log("Init Game Quit", false);

		Flurry.Save();
		// The end-of-frame waits put the analytics flush, the save and the quit in separate
		// frames; the save waits for the frame after the dialog's, which marks the GUI active.
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();

		if(save){
			// SaveNow still applies its own checks, so the save can be skipped here.
			GameAutosave.SaveNow();
		}

		yield return new WaitForEndOfFrame();
		Application.Quit();
		print("Quit Game");
	}

}
