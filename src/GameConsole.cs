/*
 * Console commands that save, wipe the profile and restart, switch scene, spawn an entity at the
 * origin, add items, or forward a customize request to the "dragon" entity. Each reads its
 * arguments from a string array in which args[0] is required.
 */
using UnityEngine;

public class GameConsole : MonoBehaviour {

	public static GameConsole instance;

	void Awake(){
		instance = this;
	}

	void ConsoleSave(){
		Profile.Save();
	}

	public void ConsoleReset(){
		Profile.Delete(Player.instance.profile);
		// Reloading scene index 0 restarts the game with the profile already deleted.
		Application.LoadLevel(0);
	}

	void ConsoleChangeScene(string[] args){
		if(args.Length > 1){
			StartCoroutine(Game.instance.ChangeScene(args[0], args[1]));
		}
		else {
			StartCoroutine(Game.instance.ChangeScene(args[0], "SpawnPoint"));
		}
	}

	void ConsoleAddEntity(string[] args){
		JSONObject data = new JSONObject();
		data.AddField("asset", args[0]);
		data.AddField("positionX", 0);
		data.AddField("positionY", 0);
		data.AddField("positionZ", 0);
		PlayerEntities.AddEntity(this, data);
	}

	void ConsoleAddItem(string[] args){
		Console.Log("Add item " + args[0], false);
		int count = 1;
		if(args.Length > 1){
			// int.Parse throws on non-numeric text, so a count like "x" stops the command before
			// any item is added.
			count = int.Parse(args[1]);
		}
		PlayerItems.AddItem(args[0], count);
	}

	void ConsoleDragonCustomize(string[] args){
		Entity dragonEntity = PlayerEntities.GetEntityByName("dragon");
		if(dragonEntity != null){
			dragonEntity.SendMessage("Customize", args[0]);
		}
	}

}
