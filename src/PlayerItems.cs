/*
 * Keeps the player's inventory as a list of item records with a count and a wear value, and
 * reports changes through static events. AddItem and RemoveItem change the counts for buying,
 * crafting and quests. Both end in ItemsUpdated, which raises ItemsUpdatedEvent and lets
 * PlayerQuests recheck the items that quests require. Serialize and Unserialize move the list to
 * and from Profile.data.
 */
using System;
using System.Collections;
using UnityEngine;

public class PlayerItem {
	public ItemType type;
	public int count;
	public int usage;
}

public class PlayerItems : MonoBehaviour {
	[NonSerialized] public ArrayList playerItems = new ArrayList();

	public static PlayerItems instance;
	public static PlayerItemBuyHandler ItemAddEvent;
	public static PlayerItemBuyHandler ItemBuyEvent;
	public static PlayerItemBuyHandler ItemCraftEvent;
	public static PlayerItemsHandler ItemsUpdatedEvent;
	public static PlayerItemsHandler CoinsBuyEvent;

	void Awake() {
		instance = this;
	}

	/// <summary>
	/// Matches by type name; AddItem reuses an existing record, so each name appears at most once
	/// in the list.
	/// </summary>
	public static PlayerItem GetItem(string itemName, bool create = true) {
		foreach(PlayerItem item in instance.playerItems) {
			if(item.type.name == itemName) {
				return item;
			}
		}

		if(!create) {
			return null;
		}

		// an empty item that is not in the list until something is added
		PlayerItem newItem = new PlayerItem();
		newItem.type = Items.GetItemType(itemName);
		if(newItem.type == null) {
			Console.Error("Item type " + itemName + " not found");
		}
		return newItem;
	}

	public static void AddItem(string itemName, int count) {
		if(ItemAddEvent != null) {
			ItemAddEvent(itemName, count);
		}

		// The name "xp" is not an inventory item: it goes to the player's experience, yet
		// ItemsUpdated still runs for it.
		if(itemName == "xp") {
			Player.AddExperience(count);
		} else {
			PlayerItem item = GetItem(itemName, false);
			if(item == null) {
				ItemType type = Items.GetItemType(itemName);
				if(type == null) {
					Console.Error("Can't add item " + itemName);
					return;
				}
				item = new PlayerItem();
				item.type = type;
				instance.playerItems.Add(item);
			}
			item.count += count;
		}

		ItemsUpdated(itemName);
	}

	public static void RemoveItem(string itemName, int count) {
		PlayerItem item = GetItem(itemName, false);
		if(item == null) {
			return;
		}

		// E.g. with maxUsage 10, usage 8 and count 2, removing 5 gives usage 13, then one item is
		// used up, leaving usage 3 and count 1.
		if(item.type.maxUsage != 0) {
			// a tool wears: each full maxUsage uses one item up
			item.usage += count;
			while(item.usage >= item.type.maxUsage && item.count > 0) {
				item.usage -= item.type.maxUsage;
				item.count--;
			}
		} else {
			item.count -= count;
		}

		// Emptied records leave the list, so GetItem(name, false) returns null for them and
		// Serialize skips them.
		if(item.count <= 0) {
			item.count = 0;
			item.usage = 0;
			instance.playerItems.Remove(item);
		}

		ItemsUpdated(itemName);
	}

	public static void BuyItem(MonoBehaviour sender, string itemName, int count) {
		ItemType type = Items.GetItemType(itemName);
		if(type == null || type.price == null || type.price.Length == 0) {
			return;
		}

		// coins are sold in packs: count is the pack size, bought for the price of one
		bool coins = itemName.Contains("coin");
		int packs = coins ? 1 : count;

		ItemPrice price = type.price[0];
		if(!price.IsEnough(packs)) {
			return;
		}

		// Only the first price is paid, times packs: a price of 5 with count 3 takes 15, while a
		// coin pack of any size takes 5.
		RemoveItem(price.typeName, price.count * packs);

		// an entity is already placed, it is not an item of the inventory
		if(type.entityType == null) {
			AddItem(itemName, count);
		}

		if(ItemBuyEvent != null) {
			ItemBuyEvent(itemName, count);
		}

		if(coins && CoinsBuyEvent != null) {
			CoinsBuyEvent();
		}

		if(sender != null) {
			sender.gameObject.SendMessage("OnBuyItem", SendMessageOptions.DontRequireReceiver);
		}
	}

	public static void CraftItem(MonoBehaviour sender, ItemRecipeType recipe, bool drop) {
		ItemType type = recipe.item.GetItemType();
		if(type == null) {
			return;
		}

		// Every ingredient is checked before any is removed, so a failed check leaves the
		// inventory untouched.
		foreach(ItemPrice price in type.craftPrice) {
			if(!HasEnough(price)) {
				return;
			}
		}

		foreach(ItemPrice price in type.craftPrice) {
			RemoveItem(price.typeName, price.count);
		}

		if(drop) {
			GameDrop.DropItem(null, type, recipe.item.count);
		} else {
			AddItem(type.name, recipe.item.count);
		}

		if(ItemCraftEvent != null) {
			ItemCraftEvent(type.name, recipe.item.count);
		}
	}

	// a tool is enough while its usage left covers the count or a spare one exists
	private static bool HasEnough(ItemPrice price) {
		PlayerItem item = GetItem(price.typeName, false);
		if(item == null || item.count == 0) {
			return false;
		}

		if(item.type.maxUsage != 0) {
			// E.g. with maxUsage 10, usage 7 and one item, a cost of 3 passes and 4 fails; with
			// two items any cost passes.
			return item.type.maxUsage - item.usage >= price.count || item.count > 1;
		}

		return item.count >= price.count;
	}

	private static void ItemsUpdated(string itemName) {
		if(ItemsUpdatedEvent != null) {
			ItemsUpdatedEvent();
		}

		PlayerQuests.CheckQuestItem(itemName);
	}

	public static JSONObject Serialize() {
		JSONObject data = new JSONObject(JSONObject.Type.ARRAY);

		foreach(PlayerItem item in instance.playerItems) {
			JSONObject itemData = new JSONObject(JSONObject.Type.OBJECT);
			itemData.AddField("name", item.type.name);
			itemData.AddField("count", item.count);
			itemData.AddField("usage", item.usage);
			data.Add(itemData);
		}

		return data;
	}

	public static void Unserialize() {
		instance.playerItems.Clear();

		if(Profile.data.HasField("items")) {
			foreach(JSONObject itemData in Profile.data.GetField("items").list) {
				ItemType type = Items.GetItemType(itemData.GetField("name").str);
				if(type == null) {
					Console.Error("Item type " + itemData.GetField("name").str + " not found");
					continue;
				}

				PlayerItem item = new PlayerItem();
				item.type = type;
				item.count = (int)itemData.GetField("count").n;
				item.usage = (int)itemData.GetField("usage").n;
				// Zero-count records are skipped to keep the rule that the list holds no emptied
				// items.
				if(item.count > 0) {
					instance.playerItems.Add(item);
				}
			}
		}

		if(ItemsUpdatedEvent != null) {
			ItemsUpdatedEvent();
		}
	}
}
