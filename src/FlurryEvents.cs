/*
 * Sends gameplay analytics to Flurry. Start hooks the static handlers onto static events of
 * Player, PlayerItems, PlayerQuests and Game, and game code calls the public static methods
 * directly. Every method builds a new string-to-string map with the event's own data and the
 * current player level, then passes it to FlurryAnalytics.logEvent under a fixed event name. Every
 * method reads Player.instance through GetLevel, so a Player must have run Awake before any event
 * fires.
 */
using UnityEngine;
using System.Collections.Generic;
using Prime31;

public class FlurryEvents : MonoBehaviour {
	/// <summary>
	/// The events and handlers are both static, so each FlurryEvents component that starts adds one
	/// more subscription, and each subscription logs the event once.
	/// </summary>
	void Start() {
		// events при разных действиях игрока и игры, вызывающих отправку данных
		// вызывающие просто обработчики
		Player.LevelUpEvent += logLevelUpEvent;
		PlayerItems.ItemAddEvent += logItemAddEvent;
		PlayerItems.ItemBuyEvent += logItemBuyEvent;
		PlayerItems.ItemCraftEvent += logItemCraftEvent;
		PlayerQuests.QuestCompleteEvent += logQuestCompleteEvent;
		Game.ChangeSceneEvent += logSceneLoadEvent;
	}

	// погнали отлавливать события и передаём данные во Flurry
	static void logLevelUpEvent() {
		var map = new Dictionary<string, string>();
		map.Add("playerLevel", Player.GetLevel().ToString());
		map.Add("coins", PlayerItems.GetItem("coin", true).count.ToString());
		map.Add("crystals", PlayerItems.GetItem("crystal", true).count.ToString());
		map.Add("payments", Player.instance.payments.ToString());
		FlurryAnalytics.logEvent("levelUp", map);
	}

	/// <summary>
	/// Sends both the added count and the holding read at the moment the event is handled.
	/// </summary>
	static void logItemAddEvent(string itemName, int count) {
		var map = new Dictionary<string, string>();
		map.Add("itemName", itemName);
		map.Add("count", count.ToString());
		map.Add("currentCount", PlayerItems.GetItem(itemName, true).count.ToString());
		map.Add("playerLevel", Player.GetLevel().ToString());
		FlurryAnalytics.logEvent("itemAdd", map);
	}

	/// <summary>
	/// Unlike the add and craft handlers, this one sends no current holding.
	/// </summary>
	static void logItemBuyEvent(string itemName, int count) {
		var map = new Dictionary<string, string>();
		map.Add("itemName", itemName);
		map.Add("count", count.ToString());
		map.Add("playerLevel", Player.GetLevel().ToString());
		FlurryAnalytics.logEvent("itemBuy", map);
	}

	static void logItemCraftEvent(string itemName, int count) {
		var map = new Dictionary<string, string>();
		map.Add("itemName", itemName);
		map.Add("count", count.ToString());
		map.Add("currentCount", PlayerItems.GetItem(itemName, true).count.ToString());
		map.Add("playerLevel", Player.GetLevel().ToString());
		FlurryAnalytics.logEvent("itemCraft", map);
	}

	static void logQuestCompleteEvent(string questName) {
		var map = new Dictionary<string, string>();
		map.Add("questName", questName);
		map.Add("playerLevel", Player.GetLevel().ToString());
		FlurryAnalytics.logEvent("questComplete", map);
	}

	/// <summary>
	/// The scene name comes from Scenes.loadedSceneName at the moment Game.ChangeSceneEvent is
	/// handled.
	/// </summary>
	static void logSceneLoadEvent() {
		var map = new Dictionary<string, string>();
		map.Add("sceneName", Scenes.loadedSceneName);
		map.Add("playerLevel", Player.GetLevel().ToString());
		FlurryAnalytics.logEvent("sceneLoad", map);
	}





	// какие-то события, не на стандартных для Flurry-активностях
	// а на просто игровых. их нужно вызывать напрямую из игрового кода
	public static void crystalsPurchase(string paymentId, int count) {
		var map = new Dictionary<string, string>();
		map.Add("paymentId", paymentId);
		map.Add("count", count.ToString());
		map.Add("currentCount", PlayerItems.GetItem("crystal", true).count.ToString());
		map.Add("payments", Player.instance.payments.ToString());
		map.Add("playerLevel", Player.GetLevel().ToString());
		FlurryAnalytics.logEvent("crystalsPurchase", map);
	}

	public static void openPage(string pageName) {
		var map = new Dictionary<string, string>();
		map.Add("pageName", pageName);
		map.Add("playerLevel", Player.GetLevel().ToString());
		FlurryAnalytics.logEvent("openPage", map);
	}

	/// <summary>
	/// Logged under the event name promoCode.
	/// </summary>
	public static void promoEvent(string code) {
		var map = new Dictionary<string, string>();
		map.Add("code", code);
		map.Add("playerLevel", Player.GetLevel().ToString());
		FlurryAnalytics.logEvent("promoCode", map);
	}

	public static void dailyReward(int day) {
		var map = new Dictionary<string, string>();
		map.Add("day", day.ToString());
		map.Add("playerLevel", Player.GetLevel().ToString());
		FlurryAnalytics.logEvent("dailyReward", map);
	}

	public static void adShow() {
		var map = new Dictionary<string, string>();
		map.Add("coinsCount", PlayerItems.GetItem("coin", true).count.ToString());
		map.Add("playerLevel", Player.GetLevel().ToString());
		FlurryAnalytics.logEvent("adShow", map);
	}

	/// <summary>
	/// UnityAdsService.Show calls this right after it requests the rewarded video, before the
	/// result is known.
	/// </summary>
	public static void adVideoShow() {
		// видео только за часы
		var map = new Dictionary<string, string>();
		map.Add("clockCount", PlayerItems.GetItem("clock", true).count.ToString());
		map.Add("playerLevel", Player.GetLevel().ToString());
		FlurryAnalytics.logEvent("adVideoShow", map);
	}

	public static void likeShow() {
		var map = new Dictionary<string, string>();
		map.Add("playerLevel", Player.GetLevel().ToString());
		FlurryAnalytics.logEvent("likeShow", map);
	}

	/// <summary>
	/// reset is sent through bool.ToString, so the value is True or False.
	/// </summary>
	public static void cheatingDetected(bool reset) {
		var map = new Dictionary<string, string>();
		map.Add("playerLevel", Player.GetLevel().ToString());
		map.Add("coins", PlayerItems.GetItem("coin", true).count.ToString());
		map.Add("crystals", PlayerItems.GetItem("crystal", true).count.ToString());
		map.Add("clocks", PlayerItems.GetItem("clock", true).count.ToString());
		map.Add("payments", Player.instance.payments.ToString());
		map.Add("reset", reset.ToString());
		FlurryAnalytics.logEvent("cheatingDetected", map);
	}
}
