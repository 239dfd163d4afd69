/*
 * When the wall's entity is destroyed, spawns at most one entity, chosen from a list by chance
 * rolls.
 */
using UnityEngine;

public class MineWall : MonoBehaviour {

	public string[] entities;
	public bool activated;

	public void OnEntityDestroy(){
		// activated makes the spawn happen only once per wall.
		if(activated){
			return;
		}
		activated = true;
		RandomSpawn(entities, transform.position);
	}

	/// <summary>
	/// Entries are tried in order, and the first that passes spawns and ends the loop. A roll of
	/// 0–99 passes when it is below spawnChance, so spawnChance 30 passes on 30 of 100 rolls.
	/// "mine_enter_room" is skipped once quest AMULET_1 is completed.
	/// </summary>
	public static void RandomSpawn(string[] entities, Vector3 position){
		foreach(string entityName in entities){
			EntityType entityType = Entities.GetEntityType(entityName);
			int random = Random.Range(0, 100);

			if(entityType != null && entityType.name == "mine_enter_room"){
				PlayerQuest playerQuest = PlayerQuests.GetPlayerQuest("AMULET_1");
				if(playerQuest != null && playerQuest.completed){
					continue;
				}
			}

			if(random >= entityType.spawnChance){
				continue;
			}

			AddEntity(entityName, position);
			break;
		}
	}

	public static void AddEntity(string entityName, Vector3 position){
		JSONObject data = new JSONObject();
		data.AddField("asset", entityName);
		data.AddField("positionX", position.x);
		data.AddField("positionY", position.y);
		data.AddField("positionZ", position.z);
		Entities.LoadEntity(data, false, true, false);
	}

}
