/*
 * Defines item types, the item amounts used as prices and requirements, and the Items registry,
 * and loads item types from the tab-separated "items" table. ItemsTable.Load fills
 * Items.instance.types, and Items.LoadEntitiesItems adds one item type per entity type.
 * Items.GetItemType searches both lists by name. ItemPrice resolves its type and the player's
 * matching item lazily and caches them.
 */
using System;
using System.Collections;
using UnityEngine;


public class ItemTypeBase {
	public string name;
	public Texture2D icon;
	public Texture2D helpIcon;
	public ItemPrice[] price;
	public ShopType shopType;
	public string category;
	public string requiredScenes;
	public ItemPrice[] craftPrice;
	public bool drop = false;
	public int requiredBuyLevel;
    public string requiredCraftQuest;

    public string requiredBuyQuest = string.Empty;

	public bool CanBeUsed() {
		// The loaded scene name must appear somewhere in requiredScenes; null or empty means any
		// scene.
		if(requiredScenes != null && requiredScenes != string.Empty) {
			if(!requiredScenes.Contains(Scenes.loadedSceneName))
				return false;
		}

		return true;
	}
}

[Serializable]
public class ItemRecipeType {
	public ItemPrice item;
	public int requiredLevel;
}

public class ItemType : ItemTypeBase {
	public GameObject itemPrefab;
	public int maxUsage;
	public bool notRemovable = false;

	[NonSerialized]
	public EntityType entityType;

	public GameObject InstantiateItem() {
		GameObject item = null;

		// Without a prefab, the default prefab is used with the item icon as its texture.
		if(itemPrefab != null) {
			item = (GameObject)GameObject.Instantiate(itemPrefab);
		} else {
			item = (GameObject)GameObject.Instantiate(Items.instance.defaultPrefab);
			item.gameObject.GetComponent<Renderer>().material.mainTexture = icon;
		}

		// Naming the instance after its type keeps name-based lookups working on it.
		item.name = name;

		return item;
	}
}

/// <summary>
/// An item name with an amount and a level range, used for prices, state requirements and crafting
/// costs.
/// </summary>
public class ItemPrice {
	public string typeName;
	public int count;
	public int minLevel;
	public int maxLevel;

    private ItemType itemType;
    private PlayerItem playerItem;
    private GUIContent content;

	public ItemType GetItemType() {
		// A miss is not cached, so each later call repeats the lookup and logs the error again.
		if(itemType == null)
			itemType = Items.GetItemType(typeName);

		if(itemType != null)
			return itemType;

		Console.Error("Item type " + typeName + " not found");

		return null;
	}

	public PlayerItem GetPlayerItem() {
		// The held item is cached. Once its count reaches zero it is looked up again, and the
		// cache is replaced only if a non-null result comes back.
		if(playerItem == null) {
			playerItem = PlayerItems.GetItem(GetItemType().name, true);
		} else if(playerItem.count == 0) {
			PlayerItem newPlayerItem = PlayerItems.GetItem(GetItemType().name, false);

			if(newPlayerItem != null) {
				playerItem = newPlayerItem;
			}
		}

		return playerItem;
	}

	public bool IsEnough(int requiredCount = 1) {
		playerItem = GetPlayerItem();
		if(playerItem != null) {
			if(playerItem.count == 0) {
				return false;
			}

			// For usage-limited items, the check passes when the held item has enough uses left or
			// the player holds more than one. Example: maxUsage 5 with usage 4 leaves 1, so count
			// 2 passes only with two or more items.
			if(playerItem.type.maxUsage != 0) {
				float remains = playerItem.type.maxUsage - playerItem.usage;

				if(count <= remains) {
					return true;
				} else {
					if(playerItem.count > 1) {
						return true;
					}
				}
			} else {
				// requiredCount multiplies the amount only for plain items: count 2 with
				// requiredCount 3 needs 6.
				if(playerItem.count >= count * requiredCount) {
					return true;
				}
			}
		}

		return false;
	}

	public GUIContent GetContent() {
		// Built once, so later changes to count or icon do not show in it.
		if(content == null) {
			content = new GUIContent(count.ToString(), GetItemType().icon);
		}

		if(content != null) {
			return content;
		}

		return null;
	}
}

public class Items : MonoBehaviour {
	public GameObject defaultPrefab;
	[NonSerialized]
	public ItemType[] types;
	/// <summary>
	/// Set in Awake; the static methods below read from it.
	/// </summary>
	public static Items instance;

	private ItemType[] entitiesTypes;

	private void Awake() {
		instance = this;
	}

    /// <summary>
    /// Needs Entities.instance.types loaded first. Each entity becomes an item type sharing its
    /// name, icon, price and scenes, marked as droppable, with entityType pointing back to the
    /// entity.
    /// </summary>
    public static void LoadEntitiesItems() {
		instance.entitiesTypes = new ItemType[Entities.instance.types.Length];
		for(int i = 0; i < Entities.instance.types.Length; i++) {
			EntityType entity = Entities.instance.types[i];

			ItemType type = new ItemType();
			type.name = entity.name;
			type.category = entity.category;
			type.icon = entity.icon;
			type.price = entity.price;
			type.entityType = entity;
			type.requiredScenes = entity.requiredScenes;

			type.requiredBuyQuest = string.Empty;
			type.requiredCraftQuest = string.Empty;

			type.drop = true;

			instance.entitiesTypes[i] = type;
		}
    }

    public static ItemType GetItemType(string name) {
		// Table items are searched before entity items, so on a shared name the table item wins.
		// Both arrays must be filled before any lookup.
		foreach(ItemType type in instance.types) {
			if(type.name == name)
				return type;
		}

		foreach(ItemType type in instance.entitiesTypes) {
			if(type.name == name)
				return type;
		}

		return null;
	}
}

public class ItemsTable : TableBase {
	public static void Load() {
		Console.Log("Load items table");

		Table table = Tables.GetTable("items");

		Hashtable columns = new Hashtable();
		ArrayList types = new ArrayList();

		foreach(string line in table.lines) {
			string[] row = line.Split('\t');
			string name = row[0];

			if(name == string.Empty || name.Contains("//"))
				continue;

			if(name == "name") {
				for(int i = 0; i < row.Length; i++) {
					string title = row[i].Trim();
					// Unlike the entities table, a repeated title overwrites, so the last column
					// with that title wins.
					if(title != string.Empty)
						columns[title] = i;
				}

				continue;
			}

			ItemType item = new ItemType();
			item.name = name;
			item.price = new ItemPrice[0];
			item.icon = GetTexture(GetCell(row, columns["icon"], name));
			item.helpIcon = GetTexture(GetCell(row, columns["help_icon"], string.Empty));
			item.category = GetCell(row, columns["category"], string.Empty);
			item.requiredScenes = GetCell(row, columns["required_scenes"], string.Empty);
			item.craftPrice = GetPrices(GetCell(row, columns["craft_price"], string.Empty));
			item.drop = bool.Parse(GetCell(row, columns["drop"], "FALSE"));
			item.requiredBuyLevel = int.Parse(GetCell(row, columns["required_buy_level"], "0"));
			item.requiredCraftQuest = GetCell(row, columns["required_craft_quest"], string.Empty);
			item.requiredBuyQuest = GetCell(row, columns["required_buy_quest"], string.Empty);

			string prefab = GetCell(row, columns["prefab"], string.Empty);
			if(prefab != string.Empty) {
				AssetType asset = AssetsPackage.GetByPath("items/" + prefab + ".prefab");
				if(asset != null) {
					item.itemPrefab = asset.prefab;
				} else {
					Console.Error("Item " + item.name + " prefab not found");
				}
			}

			// maxUsage 0 means no usage limit, which is how IsEnough and IsEnoughItems read it.
			item.maxUsage = int.Parse(GetCell(row, columns["max_usage"], "0"));
			item.notRemovable = bool.Parse(GetCell(row, columns["not_removable"], "FALSE"));

			types.Add(item);
		}

		Items.instance.types = new ItemType[types.Count];
		for(int i = 0; i < types.Count; i++)
			Items.instance.types[i] = types[i] as ItemType;
	}

	/// <summary>
	/// An empty name gives null. Otherwise it tries items/&lt;icon&gt;.png, then the name as a raw
	/// path, and returns null if neither exists.
	/// </summary>
	private static Texture2D GetTexture(string icon) {
		if(icon == string.Empty)
			return null;

		AssetType asset = AssetsPackage.GetByPath("items/" + icon + ".png");
		if(asset == null)
			asset = AssetsPackage.GetByPath(icon);
		if(asset != null)
			return asset.texture;

		return null;
	}
}
