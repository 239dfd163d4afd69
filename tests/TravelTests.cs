/*
 * Drives the game through scripted taps, button presses and console commands, then checks where
 * travel leaves the player: the storm boat into the farm, boat trips to the island and home, the
 * hatched dragon's naming, trial flight, costume and flight, mine digging and depth, and the
 * book's pages. Most tests begin with ToMain. ToMain subscribes Count to scene changes and resets
 * the shared sceneChanges counter before the boat starts. Tap turns world points into screen taps.
 * Named, Close and AtSpawnPoint find entities, dismiss windows and check arrival.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class TravelTests
{
	/// <summary>
	/// Static, so it is shared across tests; only the storm test reads it, after ToMain has reset
	/// it.
	/// </summary>
	static int sceneChanges;

	// From the start to the farm the player's way: gender, START, START_BOAT and its storm, MAIN_WOMAN.
	static void ToMain()
	{
		Play.NewGame();
		Game.ChangeSceneEvent += Count;
		Play.Press("Boy");
		Play.Run(1f);
		Play.Press("Complete");
		Play.Run(2f);
		// Zeroing here counts only the scene loads from Continue onward, so a storm that lands
		// straight in main gives exactly one.
		sceneChanges = 0;
		Play.Press("Continue");
		Play.Run(8f);
		// The storm must exist 8 seconds into the crossing, before the further 14 seconds that
		// must end in main.
		Assert.NotNull(GameObject.Find("storm(Clone)"));
		Play.Run(14f);
		Assert.Equal("main", Scenes.loadedSceneName);
		Play.Press("Complete");
		Play.Run(3f);
		Close();
	}

	// Closes the windows in the way: "OK", or the blank close button of the top window.
	static void Close()
	{
		// Closes at most four windows, stopping early when no window or matching button remains or
		// a press fails.
		for (int i = 0; i < 4; i++) {
			int w = GUIScreen.controls.FindLastIndex(c => c.kind == "window");
			// FindIndex starting at w searches only controls listed at or after the top window. A
			// button counts as blank when text and image are both null or empty.
			int b = w < 0 ? -1 : GUIScreen.controls.FindIndex(w, c => c.kind == "button" && (c.text == "OK" || string.IsNullOrEmpty(c.text + c.image)));
			if (b < 0 || !GUIScreen.Press(b)) return;
			Play.Run(2f);
		}
	}

	// The camera the game uses (the dungeon has its own).
	static void Tap(Vector3 p, float seconds)
	{
		Vector3 s = GameCamera.current.WorldToScreenPoint(p);
		PlayerLoop.Tap(new Vector2(s.x, s.y));
		Play.Run(seconds);
	}

	static Vector3 Man() { return PlayerCharacter.instance.character.transform.position; }

	static void AtSpawnPoint(string scene)
	{
		Assert.Equal(scene, Scenes.loadedSceneName);
		// The 0.1 unit tolerance allows small placement error; the message shows where the
		// character actually is.
		Assert.True(Vector3.Distance(GameObject.Find("SpawnPoint").transform.position, Man()) < 0.1f, "at " + Man());
	}

	static void Done(string quest)
	{
		// The quest is marked completed directly, then CheckNewQuests lets any follow-up quests
		// start and open their windows, which Close then dismisses.
		PlayerQuests.GetPlayerQuest(quest).completed = true;
		PlayerQuests.CheckNewQuests();
		Play.Run(2f);
		Close();
	}

	static GameObject[] Named(string name)
	{
		// Unity's bool conversion drops destroyed objects, so dug walls or used items are not
		// counted.
		return Entities.loadedEntities.Cast<GameObject>().Where(e => e && e.name == name).ToArray();
	}

	[Fact]
	public void StartBoatStormLandsInMainOnceAndTheBoatQuestPlacesTheBoat()
	{
		ToMain();
		Assert.Equal(1, sceneChanges);
		Player.instance.level = 2;
		Done("MAIN_STRAWBERRY");
		PlayerItems.AddItem("boat", 1);
		Play.Run(2f);
		Play.Press("Complete");
		Play.Run(1f);
		Assert.Equal(0, PlayerItems.GetItem("boat").count);
		Assert.Single(Named("boat"));
		// The boat quest uses up the item and places exactly one boat at (0, 0, -22).
		Assert.Equal(new Vector3(0, 0, -22), Named("boat")[0].transform.position);
	}

	static void Count() { sceneChanges++; }

	[Fact]
	public void BoatHomeButtonAndTeleportPutTheCharacterAtTheSpawnPoint()
	{
		ToMain();
		Console.Exec("AddEntity boat");
		Play.Run(1f);
		Tap(new Vector3(0, 0, -17), 8f);
		Tap(new Vector3(0, 0, -22), 8f);
		AtSpawnPoint("island_1");
		Close();
		// Snapshot of the island's entities on leaving; going home must store exactly this, and
		// entering the dungeon must clear it.
		string left = Entities.SerializeSceneEntities();
		Play.Press("button_gohome");
		Play.Press("button_agree");
		Play.Run(3f);
		AtSpawnPoint("main");
		Assert.Single(Named("boat"));
		Assert.Equal(left, Scenes.GetSceneType("island_1").lastEntities);
		Tap(new Vector3(7, 0, -6), 8f);
		AtSpawnPoint("dungeon");
		Assert.Equal(string.Empty, Scenes.GetSceneType("island_1").lastEntities);
		// The dungeon offers no home button, only the climb back with its confirmation.
		Assert.False(Play.Shows("button_gohome"));
		Play.Press("button_goisland");
		Assert.True(Play.Shows("Climb back up to the farm?"));
		Play.Press("button_agree");
		Play.Run(3f);
		AtSpawnPoint("main");
	}

	[Fact]
	public void EggHatchesTheDragonThatTakesANameTrialFliesAndDressedFliesToTheIsland()
	{
		ToMain();
		Player.instance.level = 2;
		Done("MAIN_STRAWBERRY");
		Done("BOAT");
		PlayerItems.AddItem("dragon_food", 2);
		Vector3 at = new Vector3(4, 0, -3);
		Tap(at, 6f);
		GameObject dragon = Assert.Single(Named("dragon"));
		Play.Press("Complete");
		Play.Run(3f);
		string name = GuiQuests.dragonName;
		// A name with '@' must be refused, leaving the name unchanged, while "Smaug" is accepted.
		GUIScreen.Type("Sm@ug");
		Play.Run(0.5f);
		Assert.Equal(name, GuiQuests.dragonName);
		GUIScreen.Type("Smaug");
		Play.Run(0.5f);
		Play.Press("Continue");
		Play.Run(2f);
		Close();
		Assert.Equal("Smaug", Player.instance.GetVar("dragonName"));
		at = dragon.transform.position;
		Tap(at, 4f);
		Play.Press("Complete");
		Play.Run(3f);
		Close();
		Transform model = dragon.transform.Find("Model");
		Tap(at, 1f);
		// The Model child moving more than 1 unit from the dragon's root shows the trial flight; 6
		// seconds later it must be back at zero.
		Assert.True(model.localPosition.magnitude > 1f, "no trial flight");
		Play.Run(6f);
		Assert.Equal(Vector3.zero, model.localPosition);
		Assert.True(Play.Shows("button_upgrade"), Play.Screen());
		Assert.Equal("hungry", dragon.GetComponent<EntityState>().currentState.name);
		PlayerItems.AddItem("strawberry", 5);
		PlayerItems.AddItem("crystal", 2);
		PlayerItems.AddItem("dragon_food", 1);
		Play.Press("button_dragon");
		Play.Press("Create");
		Play.Run(3f);
		// Unity appends " (Instance)" to the names of materials returned by materials, so it is
		// stripped before comparing.
		Assert.Equal("dragon_costume_main", model.Find("Mesh").GetComponent<Renderer>().materials[0].name.Replace(" (Instance)", string.Empty));
		Tap(at, 4f);
		Play.Run(3f);
		Close();
		Tap(at, 2f);
		Play.Press("map_island_1");
		Play.Run(8f);
		AtSpawnPoint("island_1");
	}

	[Fact]
	public void MineIsWalledDugAndGoesDeeper()
	{
		ToMain();
		PlayerItems.AddItem("pickaxe", 1);
		Tap(new Vector3(7, 0, -6), 8f);
		AtSpawnPoint("dungeon");
		Close();
		Assert.Equal(2, Dungeon.levelId);
		GameObject[] walls = Named("mine_wall");
		Vector3 s = Man();
		// k runs 0 to 3, giving row/-1, row/+1, column/-1 and column/+1; for k = 3, k / 2 is 1 and
		// k % 2 * 2 - 1 is 1, so a wall must lie on the column at positive z.
		for (int k = 0; k < 4; k++)
			Assert.Contains(walls, w => Side(w.transform.position - s, k / 2 == 0, k % 2 * 2 - 1));
		Vector3[] spots = walls.Select(w => w.transform.position).ToArray();
		Tap(spots.OrderBy(p => Vector3.Distance(p, s)).First() + Vector3.up * 0.9f, 6f);
		// A destroyed wall compares as false. spots, taken earlier, still holds its position.
		int dug = walls.ToList().FindIndex(w => !w);
		Assert.True(dug >= 0, "no wall dug");
		Vector3 at = spots[dug];
		Assert.Equal(1, ((PlayerQuestEntityProgress)PlayerQuests.GetPlayerQuest("AMULET_1").entitiesProgress[0]).progress);
		// Digging may leave a rock or a passage at the dug spot. Rocks are removed and a passage
		// added if none exists, so the descent works whichever appeared.
		Assert.All(Entities.loadedSceneEntities.Cast<GameObject>().Where(e => e.transform.position == at), e => Assert.Contains(e.name, new[] { "mine_enter_room", "rock" }));
		foreach (GameObject e in Named("rock").Where(e => e.transform.position == at)) Entities.DestroyEntity(e);
		if (Named("mine_enter_room").Length == 0) MineWall.AddEntity("mine_enter_room", at);
		Play.Run(0.5f);
		Tap(at + Vector3.up * 0.9f, 8f);
		AtSpawnPoint("dungeon");
		Assert.Equal(3, Dungeon.levelId);
		Assert.DoesNotContain(walls, w => w);
	}

	// On the spawn point's row (x) or column, on the given side.
	static bool Side(Vector3 d, bool x, int sign)
	{
		// True when d is within 0.01 of the chosen line and points to the side given by sign.
		return Mathf.Abs(x ? d.z : d.x) < 0.01f && (x ? d.x : d.z) * sign > 0;
	}

	[Fact]
	public void DeeperLevelsStopAtTheCapAndHomeStartsAgainAndTheAmuletEndsPassages()
	{
		Play.NewGame();
		// Five descents from a new game must stop at maxLevelId.
		for (int i = 0; i < 5; i++) { Console.Exec("ChangeScene dungeon"); Play.Run(3f); }
		Assert.Equal(Dungeon.instance.maxLevelId, Dungeon.levelId);
		string[] passage = { "mine_enter_room" };
		for (int i = 0; i < 40; i++) MineWall.RandomSpawn(passage, Vector3.zero);
		Assert.NotEmpty(Named("mine_enter_room"));
		// With AMULET_1 completed, 40 further spawn attempts must add no passage.
		PlayerQuests.playerQuests.Add(new PlayerQuest(Quests.instance.types.First(q => q.name == "AMULET_1")) { completed = true });
		int count = Named("mine_enter_room").Length;
		for (int i = 0; i < 40; i++) MineWall.RandomSpawn(passage, Vector3.zero);
		Assert.Equal(count, Named("mine_enter_room").Length);
		Console.Exec("ChangeScene main");
		Play.Run(3f);
		// Returning to main resets the dungeon to level 1.
		Assert.Equal(1, Dungeon.levelId);
	}

	[Fact]
	public void BookQuestsFillTheBookWhosePagesTurn()
	{
		ToMain();
		Play.Press("book_new");
		Assert.True(Play.Shows("The last egg"), Play.Screen());
		Assert.True(Play.Shows("book"));
		Play.Press("< Back");
		// The first page shows no Back button, and the last page shows no Next button.
		Assert.True(Play.Shows("The old book") && !Play.Shows("< Back"), Play.Screen());
		Play.Press("Next >");
		Assert.True(Play.Shows("The last egg") && !Play.Shows("Next >"), Play.Screen());
	}
}
