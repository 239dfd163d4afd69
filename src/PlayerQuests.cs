/*
 * Tracks which quests the player holds and how far each has come. AddNewQuests grants a quest once
 * its level, prerequisite quests and scene conditions hold. Entity progress grows through
 * UpdateQuestEntities, while CanBeCompleted checks required items afresh on each call.
 * CompleteQuest takes the required items, drops the rewards and grants newly unlocked quests
 * between its two completion events. Changes are announced through UpdateQuests, which raises
 * QuestsUpdateEvent, and the list is saved to and restored from Profile.data.
 */
using System;
using System.Collections;
using UnityEngine;

public class PlayerQuestEntityProgress {
	public int progress;
}

public class PlayerQuest {
	public QuestType questType;
	public bool completed;
	public bool isNew;
	public ArrayList entitiesProgress = new ArrayList();

	/// <summary>
	/// One progress record is made per required entity, in the same order, so entitiesProgress[i]
	/// counts requiredEntities[i].
	/// </summary>
	public PlayerQuest(QuestType type) {
		questType = type;
		foreach(QuestEntity entity in type.requiredEntities) {
			entitiesProgress.Add(new PlayerQuestEntityProgress());
		}
	}

	public bool CanBeCompleted() {
		if(completed) {
			return false;
		}

		// Items are not stored in the quest; IsEnough is asked on every call, so the answer can
		// change as the inventory changes.
		foreach(ItemPrice item in questType.requiredItems) {
			if(!item.IsEnough()) {
				return false;
			}
		}

		for(int i = 0; i < questType.requiredEntities.Length; i++) {
			PlayerQuestEntityProgress entityProgress = (PlayerQuestEntityProgress)entitiesProgress[i];
			if(entityProgress.progress < questType.requiredEntities[i].count) {
				return false;
			}
		}

		return true;
	}
}

public class PlayerQuests {
	public static ArrayList playerQuests = new ArrayList();

	public static PlayerHandler QuestsUpdateEvent;
	public static PlayerQuestUpdateHandler QuestCompleteEvent;
	public static PlayerQuestUpdateHandler QuestCompletedEvent;
	public static PlayerQuestEntityProgressHandler QuestEntityProgressEvent;

	public static PlayerQuest GetPlayerQuest(string questName) {
		foreach(PlayerQuest quest in playerQuests) {
			if(quest.questType.name == questName) {
				return quest;
			}
		}
		return null;
	}

	public static bool IsQuestCompleted(string questName) {
		PlayerQuest quest = GetPlayerQuest(questName);
		return quest != null && quest.completed;
	}

	public static void CheckNewQuests() {
		if(AddNewQuests()) {
			UpdateQuests();
		}
	}

	// gives every quest whose required level, quests and scenes are reached
	private static bool AddNewQuests() {
		bool added = false;
		foreach(QuestType type in Quests.instance.types) {
			// A quest already held, whether completed or not, is never granted twice.
			if(GetPlayerQuest(type.name) != null) continue;
			if(type.requiredLevel > Player.GetLevel()) continue;
			if(!IsQuestsCompleted(type.requiredQuests)) continue;
			if(!IsRequiredSceneLoaded(type.requiredScenes)) continue;

			PlayerQuest quest = new PlayerQuest(type);
			quest.isNew = true;
			playerQuests.Add(quest);
			added = true;
			Console.Log("New quest " + type.name);
			Console.BroadcastToAll("OnNewQuest", type.name);
		}
		return added;
	}

	private static bool IsQuestsCompleted(string questNames) {
		// requiredQuests is a comma list, and blanks are skipped, so an empty string means no
		// prerequisite; "a, b" needs both a and b completed.
		foreach(string questName in questNames.Split(',')) {
			if(questName.Trim() == string.Empty) continue;
			if(!IsQuestCompleted(questName.Trim())) return false;
		}
		return true;
	}

	private static bool IsRequiredSceneLoaded(string sceneNames) {
		// Unlike the quest list, any single listed scene is enough here, and an empty list allows
		// every scene.
		if(sceneNames.Trim() == string.Empty) {
			return true;
		}
		foreach(string sceneName in sceneNames.Split(',')) {
			if(sceneName.Trim() == Scenes.loadedSceneName) return true;
		}
		return false;
	}

	public static void UpdateQuestEntities(string entityName, string stateName = "") {
		// Null and empty state names are treated alike, matching requiredState below.
		if(stateName == null) {
			stateName = string.Empty;
		}

		bool updated = false;
		// Iterating a copy keeps the loop valid if a handler called below changes playerQuests.
		foreach(PlayerQuest quest in playerQuests.ToArray()) {
			if(quest.completed) continue;

			for(int i = 0; i < quest.questType.requiredEntities.Length; i++) {
				QuestEntity required = quest.questType.requiredEntities[i];
				string requiredState = required.stateName == null ? string.Empty : required.stateName;
				if(required.entityName != entityName || requiredState != stateName) continue;

				PlayerQuestEntityProgress entityProgress = (PlayerQuestEntityProgress)quest.entitiesProgress[i];
				// Progress stops at the required count, and one call can advance several quests
				// and several matching entries of one quest.
				if(entityProgress.progress >= required.count) continue;

				entityProgress.progress++;
				updated = true;
				if(QuestEntityProgressEvent != null) {
					QuestEntityProgressEvent(quest.questType.name, entityProgress.progress, required.count);
				}
			}
		}

		if(updated) {
			UpdateQuests();
		}
	}

	// an item that an open quest requires has changed
	public static void CheckQuestItem(string itemName) {
		// One update covers every quest, so the search stops at the first open quest that requires
		// this item.
		foreach(PlayerQuest quest in playerQuests) {
			if(quest.completed) continue;
			foreach(ItemPrice item in quest.questType.requiredItems) {
				if(item.typeName == itemName) {
					UpdateQuests();
					return;
				}
			}
		}
	}

	public static void CompleteQuest(PlayerQuest quest) {
		// CanBeCompleted also rejects quests already completed, so items are taken and rewards
		// dropped only once per quest.
		if(quest == null || !quest.CanBeCompleted()) {
			return;
		}

		string questName = quest.questType.name;
		Console.Log("Complete quest " + questName);

		quest.completed = true;
		quest.isNew = false;

		// Removing items calls back into CheckQuestItem, which can raise QuestsUpdateEvent midway;
		// completed is already set, so this quest is skipped there.
		foreach(ItemPrice item in quest.questType.requiredItems) {
			PlayerItems.RemoveItem(item.typeName, item.count);
		}

		foreach(ItemPrice reward in quest.questType.rewardItems) {
			ItemType rewardType = reward.GetItemType();
			if(rewardType != null) {
				GameDrop.DropItem(null, rewardType, reward.count);
			}
		}

		if(QuestCompleteEvent != null) {
			QuestCompleteEvent(questName);
		}
		Console.BroadcastToAll("OnQuestComplete", questName);

		// Quests unlocked by this one are granted between the two completion events, so
		// OnQuestCompleted handlers already see them.
		CheckNewQuests();

		if(QuestCompletedEvent != null) {
			QuestCompletedEvent(questName);
		}
		Console.BroadcastToAll("OnQuestCompleted", questName);

		UpdateQuests();
	}

	private static void UpdateQuests() {
		if(QuestsUpdateEvent != null) {
			QuestsUpdateEvent();
		}
	}

	public static JSONObject Serialize() {
		JSONObject data = new JSONObject(JSONObject.Type.ARRAY);

		foreach(PlayerQuest quest in playerQuests) {
			JSONObject questData = new JSONObject(JSONObject.Type.OBJECT);
			questData.AddField("name", quest.questType.name);
			questData.AddField("completed", quest.completed);
			questData.AddField("isNew", quest.isNew);

			// Progress is stored as a comma list in requiredEntities order, e.g. "2,0,5".
			string progress = string.Empty;
			foreach(PlayerQuestEntityProgress entityProgress in quest.entitiesProgress) {
				if(progress != string.Empty) progress += ",";
				progress += entityProgress.progress;
			}
			questData.AddField("progress", progress);

			data.Add(questData);
		}

		return data;
	}

	public static void Unserialize() {
		playerQuests = new ArrayList();

		if(Profile.data.HasField("quests")) {
			foreach(JSONObject questData in Profile.data.GetField("quests").list) {
				QuestType type = GetQuestType(questData.GetField("name").str);
				if(type == null) {
					Console.Error("Quest " + questData.GetField("name").str + " not found");
					continue;
				}

				PlayerQuest quest = new PlayerQuest(type);
				quest.completed = questData.GetField("completed").b;
				quest.isNew = questData.GetField("isNew").b;

				string[] progress = questData.GetField("progress").str.Split(',');
				// The loop stops at the shorter of the two lists, so a saved list longer or
				// shorter than the quest's entities keeps only what fits, and parts that don't
				// parse stay at 0.
				for(int i = 0; i < progress.Length && i < quest.entitiesProgress.Count; i++) {
					int value;
					if(int.TryParse(progress[i], out value)) {
						((PlayerQuestEntityProgress)quest.entitiesProgress[i]).progress = value;
					}
				}

				playerQuests.Add(quest);
			}
		}

		// Quests unlocked by the loaded state are granted at once, and the update is raised
		// whether or not any were added.
		AddNewQuests();
		UpdateQuests();
	}

	private static QuestType GetQuestType(string questName) {
		foreach(QuestType type in Quests.instance.types) {
			if(type.name == questName) {
				return type;
			}
		}
		return null;
	}
}
