/*
 * Daily reward bookkeeping. From level 3, Check measures whole hours since the last reward,
 * advances or resets the streak day, picks a random prize and shows the rewards window;
 * GiveRewards then drops the item for that day. A long absence also spawns a gift entity at a
 * named spawn point in the main scene.
 */
using UnityEngine;

[System.Serializable]
public class RewardItem {
	public string name;
	public int count;
	/// <summary>
	/// Cached on first lookup; a null lookup is tried again on the next call.
	/// </summary>
	ItemType itemType;

	public ItemType GetItemType(){
		if(itemType == null){
			itemType = Items.GetItemType(name);
		}
		return itemType;
	}
}

public class GameRewards : MonoBehaviour {

	public static GameRewards instance;
	public RewardItem[] rewards;
	public RewardItem[] prizes;
	[System.NonSerialized]
	public RewardItem currentPrize;
	public int minHours = 12;
	public int maxHours = 48;
	public string spawnPointName;

	void Awake(){
		instance = this;
	}

	public static void Check(){
		long timeDiff = Clocks.time - Player.instance.lastRewardsTime;
		// Integer division floors the value, so 50000 seconds gives 13 hours.
		timeDiff = (timeDiff / 60 / 60);

		if(Player.GetLevel() < 3){
			return;
		}

		if(timeDiff < instance.minHours){
			return;
		}

		// More than maxHours away restarts the streak at day 1. Within range the day advances and
		// wraps: with 7 rewards, day 7 becomes 8 and then 1.
		if(timeDiff > instance.maxHours){
			Player.instance.lastRewardsDay = 1;
			AddGift();
		}
		else if(timeDiff >= instance.minHours){
			Player.instance.lastRewardsDay++;
			if(Player.instance.lastRewardsDay > instance.rewards.Length){
				Player.instance.lastRewardsDay = 1;
			}
		}

		Player.instance.lastRewardsTime = Clocks.time;
		instance.currentPrize = instance.prizes[Random.Range(0, instance.prizes.Length)];
		GuiRewards.instance.Display();
	}

	public static void GiveRewards(){
		// lastRewardsDay is 1-based, hence the -1.
		RewardItem reward = instance.rewards[Player.instance.lastRewardsDay-1];
		GameDrop.DropItem(null, Items.GetItemType(reward.name), reward.count);
		FlurryEvents.dailyReward(Player.instance.lastRewardsDay);
	}

	public static void AddGift(){
		if(Player.GetLevel() < 5){
			return;
		}
		if(Scenes.loadedSceneType.name != "main"){
			return;
		}
		if(PlayerEntities.GetEntityByName("gift") != null){
			return;
		}
		GameObject spawnPoint = GameObject.Find(instance.spawnPointName);
		if(spawnPoint == null){
			return;
		}
		JSONObject data = new JSONObject();
		data.AddField("asset", "gift");
		data.AddField("positionX", spawnPoint.transform.position.x);
		data.AddField("positionY", spawnPoint.transform.position.y);
		data.AddField("positionZ", spawnPoint.transform.position.z);
		PlayerEntities.AddEntity(instance, data);
	}

}
