using System;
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

		if(itemPrefab != null) {
			item = (GameObject)GameObject.Instantiate(itemPrefab);
		} else {
			item = (GameObject)GameObject.Instantiate(Items.instance.defaultPrefab);
			item.gameObject.GetComponent<Renderer>().material.mainTexture = icon;
		}

		item.name = name;

		return item;
	}
}

public class ItemPrice {
	public string typeName;
	public int count;
	public int minLevel;
	public int maxLevel;

    private ItemType itemType;
    private PlayerItem playerItem;
    private GUIContent content;

	public ItemType GetItemType() {
		if(itemType == null)
			itemType = Items.GetItemType(typeName);

		if(itemType != null)
			return itemType;

		Console.Error("Item type " + typeName + " not found");

		return null;
	}

	public PlayerItem GetPlayerItem() {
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

			if(playerItem.type.maxUsage != 0) {
				float itemCount = playerItem.type.maxUsage - playerItem.usage;

				if(count < itemCount) {
					return true;
				} else {
					if(playerItem.count > 1) {
						return true;
					}
				}
			} else {
				if(playerItem.count >= count * requiredCount) {
					return true;
				}
			}
		}

		return false;
	}

	public GUIContent GetContent() {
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
	public static Items instance;

	private ItemType[] entitiesTypes;

	private void Awake() {
		instance = this;
	}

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
