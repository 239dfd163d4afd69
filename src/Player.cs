/*
 * Singleton for the player's level, experience, payments total, daily-reward state and a packed
 * string of named variables. AddExperience moves the level forward through the PlayerExperience
 * table, raising LevelUpEvent once per level and then ExperienceChangeEvent. Serialize and
 * Unserialize turn these fields into and out of a player JSON object; Unserialize reads
 * Profile.data after first restoring defaults. The delegates declared here are handler types for
 * player, quest and item events.
 */
using UnityEngine;

public delegate void PlayerHandler();
public delegate void PlayerQuestUpdateHandler(string questName);
public delegate void PlayerQuestEntityProgressHandler(string questName, int progress, int maxProgress);
public delegate void PlayerItemsHandler();
public delegate void PlayerItemBuyHandler(string itemName, int count);

public class Player : MonoBehaviour {
	/// <summary>
	/// Starts at 1, which is also the value Unserialize restores when no saved level exists.
	/// </summary>
	public int level = 1;
	public int experience;
	public int payments;
	public int lastRewardsDay = 1;
	public long lastRewardsTime;
	public string profile = string.Empty;
	public string vars = string.Empty;

	public static Player instance;
	public static PlayerHandler LevelUpEvent;
	public static PlayerHandler ExperienceChangeEvent;

	void Awake() {
		instance = this;
	}

	public static int GetLevel() {
		return instance.level;
	}

	/// <summary>
	/// Example: with types[1].experience at 100 and types[2].experience at 250, a level-1 player
	/// with 90 experience who gains 200 reaches 290. That passes both rows, ends at level 3 and
	/// raises LevelUpEvent twice. Levels stop at types.Length. A negative count lowers experience
	/// but never the level.
	/// </summary>
	public static void AddExperience(int count) {
		instance.experience += count;

		ExperienceType[] types = PlayerExperience.instance.types;
		bool levelUp = false;
		// row i of the experience table is the total experience of level i+1
		while(types != null && instance.level < types.Length && instance.experience >= types[instance.level].experience) {
			instance.level++;
			levelUp = true;
			Console.Log("Level up " + instance.level);
			if(LevelUpEvent != null) {
				LevelUpEvent();
			}
		}

		// Runs once after all level steps, so new quests are checked at the final level only.
		if(levelUp) {
			PlayerQuests.CheckNewQuests();
		}

		if(ExperienceChangeEvent != null) {
			ExperienceChangeEvent();
		}
	}

	/// <summary>
	/// vars holds name:value; entries. Returns the text between the first and second colon of the
	/// first entry with that name, or empty. For example, vars a:1;b:2; with name b returns 2.
	/// </summary>
	public string GetVar(string varName) {
		string[] varsList = vars.Split(';');
		foreach(string v in varsList) {
			string[] args = v.Split(':');
			if(args[0] == varName && args.Length > 1) {
				return args[1];
			}
		}

		return string.Empty;
	}

	/// <summary>
	/// An empty name or value is ignored, so a variable cannot be cleared this way. The old exact
	/// name:value; text is removed and the new pair is appended, so setting a to 5 in a:1;b:2;
	/// gives b:2;a:5;.
	/// </summary>
	public void SetVar(string varName, string varValue) {
		if(varName == string.Empty || varValue == string.Empty) {
			return;
		}

		string v = GetVar(varName);
		if(v != string.Empty) {
			vars = vars.Replace(varName + ":" + v + ";", string.Empty);
		}

		vars += varName + ":" + varValue + ";";
	}

	public static JSONObject Serialize() {
		JSONObject data = new JSONObject(JSONObject.Type.OBJECT);

		data.AddField("level", instance.level);
		data.AddField("experience", instance.experience);
		data.AddField("payments", instance.payments);
		data.AddField("lastRewardsDay", instance.lastRewardsDay);
		// lastRewardsTime is stored as a string and read back with long.Parse. The other numbers
		// go in as JSON numbers.
		data.AddField("lastRewardsTime", instance.lastRewardsTime.ToString());
		data.AddField("vars", instance.vars);

		return data;
	}

	/// <summary>
	/// Restores level, experience, payments, reward state and vars to defaults before reading, so
	/// fields missing from the saved object keep defaults instead of values from an earlier
	/// profile. Numbers are read from n and cast to int.
	/// </summary>
	public static void Unserialize() {
		instance.level = 1;
		instance.experience = 0;
		instance.payments = 0;
		instance.lastRewardsDay = 1;
		instance.lastRewardsTime = 0;
		instance.vars = string.Empty;

		if(Profile.data.HasField("player")) {
			JSONObject data = Profile.data.GetField("player");

			if(data.HasField("level")) {
				instance.level = (int)data.GetField("level").n;
			}

			if(data.HasField("experience")) {
				instance.experience = (int)data.GetField("experience").n;
			}

			if(data.HasField("payments")) {
				instance.payments = (int)data.GetField("payments").n;
			}

			if(data.HasField("lastRewardsDay")) {
				instance.lastRewardsDay = (int)data.GetField("lastRewardsDay").n;
			}

			if(data.HasField("lastRewardsTime")) {
				instance.lastRewardsTime = long.Parse(data.GetField("lastRewardsTime").str);
			}

			if(data.HasField("vars")) {
				instance.vars = data.GetField("vars").str;
			}
		}

		// Raised whether or not a saved player object was found. LevelUpEvent is not raised on
		// load.
		if(ExperienceChangeEvent != null) {
			ExperienceChangeEvent();
		}
	}
}
