/*
 * Builds one dungeon level from the scene's generator component. Awake stores the component in a
 * static instance, and Init needs that instance plus a loadable wall entity type before it does
 * anything. Init picks a generator set by Dungeon.levelId, asks coDungeonGenerator for a grid,
 * spawns a wall entity on every wall cell and moves the SpawnPoint object into the first room.
 * GetCellPosition maps grid cells to world positions, spaced by cellSize from the component's own
 * position.
 */
using UnityEngine;

public class DungeonGenerator : MonoBehaviour {
	// one set a dungeon level
	public DungeonGeneratorSet[] sets;
	public string wallEntityName = "mine_wall";
	public float cellSize = 1f;

	public static DungeonGenerator instance;

	void Awake() {
		instance = this;
	}

	public static void Init() {
		if(instance == null || instance.sets == null || instance.sets.Length == 0) {
			Console.Error("Dungeon generator not found");
			return;
		}

		if(Entities.GetEntityType(instance.wallEntityName) == null) {
			Console.Error("Dungeon wall entity " + instance.wallEntityName + " not found");
			return;
		}

		// Level ids count from 1, so level 1 takes sets[0], and levels past the last set reuse it:
		// level 5 with 3 sets takes sets[2].
		int setId = Mathf.Clamp(Dungeon.levelId - 1, 0, instance.sets.Length - 1);
		DungeonGeneratorSet set = instance.sets[setId];
		coDungeonGenerator dungeon = coDungeonGenerator.Generate(set.dungeonSize, set.corridors, set.roomSize, set.roomCount);
		Console.Log("Generate dungeon level " + Dungeon.levelId + " with " + dungeon.rooms.Count + " rooms");

		// walls are scene entities, deleted with the scene
		for(int x = 0; x < dungeon.width; x++) {
			for(int y = 0; y < dungeon.height; y++) {
				if(!dungeon.IsWall(x, y)) continue;

				Vector3 position = instance.GetCellPosition(x, y);
				JSONObject data = new JSONObject(JSONObject.Type.OBJECT);
				data.AddField("asset", instance.wallEntityName);
				data.AddField("positionX", position.x);
				data.AddField("positionY", position.y);
				data.AddField("positionZ", position.z);
				Entities.LoadEntity(data, false, true, false);
			}
		}

		if(dungeon.rooms.Count > 0) {
			GameObject spawnPoint = GameObject.Find("SpawnPoint");
			if(spawnPoint) {
				spawnPoint.transform.position = instance.GetCellPosition(dungeon.rooms[0].centerX, dungeon.rooms[0].centerY);
			}
		}
	}

	private Vector3 GetCellPosition(int x, int y) {
		// Grid x goes along world X and grid y along world Z, so every cell sits at the
		// component's height.
		return transform.position + new Vector3(x * cellSize, 0, y * cellSize);
	}
}
