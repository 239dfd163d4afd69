/*
 * Polls item counts on a coroutine and, on the first implausible value, shows a yes/no dialog. A
 * yes deletes the profile and restarts; a no quits without saving. Init starts the loop, and Stop,
 * which Detected also calls, ends it after the current wait, so one detection gives one dialog.
 */
using UnityEngine;
using System.Collections;

public class GameDefender : MonoBehaviour {

	public Texture2D picture;
	public static bool enabled;
	public static GameDefender instance;

	public float timer = 10.0f;
	/// <summary>
	/// -1 means there is no earlier reading, so the growth check is skipped on the first pass; for
	/// example, 2000 then 3600 crystals is a rise of 1600 and triggers.
	/// </summary>
	public static int lastCrystalsCount = -1;

	public void Awake(){
		instance = this;
	}

	public static void Init(){
		enabled = true;
		Game.instance.StartCoroutine(RealtimeProtection());
	}

	public static void Stop(){
		enabled = false;
	}

	public static IEnumerator RealtimeProtection(){
		Console.Log("Start realtime protection", false);
		while(enabled){
			if(PlayerItems.instance == null){
				yield return null;
			}
			else {
				PlayerItem crystals = PlayerItems.GetItem("crystal");
				if(crystals.count >= 10000){
					// Later checks in the same pass return at once, because Detected has already
					// cleared enabled.
					Detected();
				}

				if(lastCrystalsCount != -1 && (crystals.count - lastCrystalsCount) >= 1500){
					Detected();
				}

				if(PlayerItems.GetItem("coin").count >= 100000){
					Detected();
				}

				if(PlayerItems.GetItem("clock").count >= 1500){
					Detected();
				}
				lastCrystalsCount = crystals.count;
				yield return new WaitForSeconds(instance.timer);
			}
		}
		Console.Log("Realtime protection stoped", false);
	}

	public static void Detected(){
		if(!enabled){
			return;
		}
		// Blocks the Escape quit dialog until this one is answered, so it cannot replace it.
		GameQuit.disableDialog = true;
		GuiDialog.YesNoDialog("DIALOG_DEFENDER_TITLE", "DIALOG_DEFENDER", instance.picture, new CallbackBool(DetectedCallback));
		Stop();
	}

	public static void DetectedCallback(bool result){
		Console.Log("Cheating detected", false);
		FlurryEvents.cheatingDetected(result);
		GameQuit.disableDialog = false;
		if(result){
			GameConsole.instance.ConsoleReset();
		}
		else {
			Game.instance.StartCoroutine(GameQuit.Quit(false));
		}
	}

}
