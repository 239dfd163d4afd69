/*
 * Rewarded-video wrapper over Unity Ads. Reload waits the given delay, then checks every half
 * second until the rewardedVideo placement is ready and sets loaded. Show clears loaded, shows
 * that placement and logs adVideoShow. HandleShowResult grants watchReward after a finished view
 * and schedules the next Reload.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Advertisements;

public class UnityAdsService : MonoBehaviour {

	public RewardItem watchReward;

	public static UnityAdsService instance;
	public static bool loaded = false;

	void Awake() {
		instance = this;
	}

	public static void Reload(float delay = 0.1f) {
		Console.Log("Unity ads - reload");
		instance.StartCoroutine(instance.WaitFoAd(delay));
	}

	IEnumerator WaitFoAd(float delay) {
		yield return new WaitForSeconds(delay);
		Console.Log("Unity ads - wait for ad");
		while (!Advertisement.IsReady("rewardedVideo")) {
			yield return new WaitForSeconds(0.5f);
		}
		loaded = true;
	}
		
	public void Show() {
		loaded = false;
		ShowOptions options = new ShowOptions {
			resultCallback = HandleShowResult
		};
		Advertisement.Show("rewardedVideo", options);
		FlurryEvents.adVideoShow();
	}

	void HandleShowResult(ShowResult result) {
		// A finished view reloads after the default 0.1 seconds while GuiRequiredItems is
		// displayed, and after 180 seconds otherwise. A skip waits 300 seconds. A failure
		// schedules no reload, so loaded stays false until Reload is called again.
		switch (result) {
		case ShowResult.Finished:
			Console.Log("Unity ads - ad is watched");
			GameDrop.DropItem(null, Items.GetItemType(watchReward.name), watchReward.count);
			if (GuiRequiredItems.instance.display) {
				Reload();
			} else {
				Reload(180);
			}
			break;
		case ShowResult.Skipped:
			Console.Log("Unity ads - The ad was skipped before reaching the end.");
			Reload(300);
			break;
		case ShowResult.Failed:
			Console.Error("The ad failed to be shown.");
			break;
		}
	}
}
