/*
 * Defines the data of a quest type (unlock conditions, required entities and items, rewards) and a
 * component whose static instance holds the types that PlayerQuests searches by name.
 */
using System;
using UnityEngine;

public class QuestEntity {
	public string entityName;
	public int count = 1;
	/// <summary>
	/// An empty state name matches entity updates reported with no state.
	/// </summary>
	public string stateName = string.Empty;
}

public class QuestType {
	public string name;
	public Texture2D icon;
	public Texture2D picture;
	public Texture2D avatar;
	public bool display = true;
	public bool isMail;
	public int requiredLevel;
	public string requiredQuests = string.Empty;
	public string requiredScenes = string.Empty;
	public QuestEntity[] requiredEntities;
	public ItemPrice[] requiredItems;
	public ItemPrice[] rewardItems;
}

public class Quests : MonoBehaviour {
	[NonSerialized] public QuestType[] types;

	// singleton
	public static Quests instance;

	void Awake() {
		instance = this;
	}
}
