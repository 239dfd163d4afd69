/*
 * Asks the player to rate the game and, on acceptance, opens the page in googlePlayURL and
 * remembers the answer through the mere presence of the "liked" PlayerPrefs key.
 */
using UnityEngine;

public class GameLike : MonoBehaviour {

	public static GameLike instance;
	public Texture2D likePicture;

	public static bool liked;
	public string googlePlayURL = string.Empty;
	public string iOSURL = string.Empty;

	void Awake(){
		instance = this;
		if(PlayerPrefs.HasKey("liked")){
			liked = true;
		}
	}

	public static void Display(){
		GuiDialog.YesNoDialog("DIALOG_LIKE_TITLE", "DIALOG_LIKE", instance.likePicture, new CallbackBool(OnLikeAnswer));
	}

	public static void OnLikeAnswer(bool answer){
		// A no changes nothing, so Display can ask again later.
		if(answer){
			FlurryEvents.likeShow();
			PlayerPrefs.SetInt("liked", 1);
			liked = true;
			Application.OpenURL(instance.googlePlayURL);
		}
	}

}
