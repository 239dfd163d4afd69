/*
 * Saves and restores the game as one JSON object in PlayerPrefs, under the profile name. Load only
 * parses the text and hands the entity records to PlayerEntities. The item and quest holders read
 * Profile.data themselves in their Unserialize methods. Save reserializes the entities first, then
 * rebuilds data from each holder and writes it.
 */
using UnityEngine;

// the saved game: a JSON object kept in PlayerPrefs under the profile's name
public class Profile {
	public static JSONObject data = new JSONObject(JSONObject.Type.OBJECT);

	public static bool Load(string profileName) {
		Console.Log("Load profile " + profileName);
		Player.instance.profile = profileName;

		string text = PlayerPrefs.GetString(profileName, string.Empty);
		// Returns false for a name with no save, after starting an empty profile under that name.
		bool exists = text != string.Empty;
		if(exists) {
			data = new JSONObject(text);
		} else {
			data = new JSONObject(JSONObject.Type.OBJECT);
		}

		if(data.HasField("entities")) {
			PlayerEntities.instance.serializedEntities = data.GetField("entities").print();
		} else {
			PlayerEntities.instance.serializedEntities = "[]";
		}

		return exists;
	}

	public static void Save() {
		PlayerEntities.Serialize();

		// data is replaced wholesale, so only the four fields written here survive a save.
		data = new JSONObject(JSONObject.Type.OBJECT);
		data.AddField("player", Player.Serialize());
		data.AddField("items", PlayerItems.Serialize());
		data.AddField("quests", PlayerQuests.Serialize());
		data.AddField("entities", new JSONObject(PlayerEntities.instance.serializedEntities));

		PlayerPrefs.SetString(Player.instance.profile, data.print());
		PlayerPrefs.Save();
		Console.Log("Profile " + Player.instance.profile + " saved");
	}

	public static void Delete(string profileName) {
		PlayerPrefs.DeleteKey(profileName);
		PlayerPrefs.Save();
		Console.Log("Profile " + profileName + " deleted");
	}
}
