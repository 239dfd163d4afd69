/*
 * Tests starting and continuing a game: what a restart restores from the saved profile, how
 * entities that belong to the scene or have unknown types are treated, when autosave and the
 * console Save and Reset write or clear the profile, and how tapping the ground walks the
 * character with the camera following. The walk goes around an obstacle, or stops when the point
 * is walled in. ToMain plays the opening quests and returns the character's transform for the
 * walking tests.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class StartTests
{
	// A new game played to the farm: gender, the first quest, the boat, then the quests there.
	static Transform ToMain(string gender = "Boy")
	{
		Play.NewGame();
		Play.Press(gender);
		Play.Press("Complete");
		Play.Run(2);
		Play.Press("Continue");
		Play.Run(20);
		Assert.Equal("main", Scenes.loadedSceneName);
		Play.Press("Complete");
		Play.Run(2);
		Play.Press("OK");
		return PlayerCharacter.instance.character.transform;
	}

	// A new process starts with empty statics: the scene name left by the last run would make the
	// first scene load drop the saved entities of that scene as if they were live.
	static int Count(string entityName)
	{
		// Cast and the bool test on each object skip entries Unity has destroyed, so only live
		// objects are counted by name.
		return Entities.loadedEntities.Cast<GameObject>().Count(go => go && go.name == entityName);
	}

	[Fact]
	public void ContinueOpensMainWithTheSavedGameAndNothingDoubled()
	{
		ToMain("Girl");
		Console.Exec("AddItem xp,15");
		Console.Exec("AddItem wood,3");
		Console.Exec("AddEntity fence");
		Play.Run(1);
		Console.Exec("Save");
		// The workbench belongs to the scene, not to the profile, so after the restart exactly one
		// exists and not a saved copy as well.
		Assert.DoesNotContain("workbench", PlayerPrefs.GetString("player"));

		Play.Restart();
		Assert.Equal("main", Scenes.loadedSceneName);
		Assert.Equal(2, Player.GetLevel());
		// 25 after adding 15 means the opening gave ten, enough with the rest for level 2.
		Assert.Equal(25, Player.instance.experience);
		Assert.Equal(3, PlayerItems.GetItem("wood").count);
		Assert.Equal(20, PlayerItems.GetItem("coin").count);
		Assert.True(PlayerQuests.IsQuestCompleted("MAIN_WOMAN"));
		Assert.False(PlayerQuests.GetPlayerQuest("MAIN_STRAWBERRY").completed);
		Assert.Equal("fence", Assert.Single(PlayerEntities.GetPlayerEntities()).name);
		Assert.Equal(1, Count("workbench"));
		Assert.False(Play.Shows(Language.GetValue("DIALOG_GENDER_TITLE")), Play.Screen());
		Assert.True(PlayerCharacter.instance.characterCustomize.femaleBody.activeSelf);
	}

	[Fact]
	public void ASavedEntityOfATypeTheTablesNoLongerHaveIsLeftOutOnContinue()
	{
		ToMain();
		Console.Exec("AddEntity fence");
		Console.Exec("AddEntity strawberry_bed");
		Play.Run(1);
		Console.Exec("Save");
		// Renaming fence in the saved text makes an entity whose type no table knows; the restart
		// must skip it and still load the bed.
		PlayerPrefs.SetString("player", PlayerPrefs.GetString("player").Replace("fence", "gone"));

		Play.Restart();
		Assert.Equal("main", Scenes.loadedSceneName);
		Assert.Equal("strawberry_bed", Assert.Single(PlayerEntities.GetPlayerEntities()).name);
	}

	[Fact]
	public void AutosaveAndConsoleSaveWriteTheProfileAndResetStartsANewGame()
	{
		ToMain();
		Play.Run(12);
		Assert.Contains("MAIN_WOMAN", PlayerPrefs.GetString("player"));
		Console.Exec("AddItem wood,2");
		Console.Exec("Save");
		Assert.Contains("wood", PlayerPrefs.GetString("player"));

		PlayerLoop.PressKey(KeyCode.BackQuote);
		Play.Run(0.5f);
		// Backquote opens the console, the typed Reset runs on Return, and five seconds cover the
		// reload into the start scene with the gender dialog.
		GUIScreen.Type("Reset");
		PlayerLoop.PressKey(KeyCode.Return);
		Play.Run(5);
		Assert.False(PlayerPrefs.HasKey("player"));
		Assert.Equal("start", Scenes.loadedSceneName);
		Assert.Equal(0, PlayerItems.GetItem("wood").count);
		Assert.Empty(PlayerEntities.GetPlayerEntities());
		Assert.True(Play.Shows(Language.GetValue("DIALOG_GENDER_TITLE")), Play.Screen());
	}

	[Fact]
	public void AutosaveWaitsWhileAWindowIsOpen()
	{
		Play.NewGame();
		Play.Press("Boy");
		Play.Press("Complete");
		Play.Run(2);
		Play.Press("Continue");
		Play.Run(20);
		Assert.True(Play.Shows("Complete"), Play.Screen());
		Console.Exec("AddItem wood,1");
		Play.Run(12);
		// The quest dialog is still open, so twelve seconds pass without the wood being saved;
		// closing it saves the wood.
		Assert.DoesNotContain("wood", PlayerPrefs.GetString("player"));
		Play.Press("Complete");
		Play.Run(2);
		Play.Press("OK");
		Assert.Contains("wood", PlayerPrefs.GetString("player"));
	}

	[Fact]
	public void TappingTheGroundWalksAroundAnObstacleWithTheCameraFollowing()
	{
		Transform man = ToMain();
		Vector3 start = man.position, camera = Camera.main.transform.position;
		Vector3 target = new Vector3(-4.5f, 0, 3);
		Play.Tap(target);
		for (int i = 0; i < 40; i++) {
			Play.Run(0.1f);
			Vector3 p = man.position;
			// The box around the workbench, with some margin, must never hold the character during
			// the four seconds of walking.
			Assert.False(p.x > -3.6f && p.x < -2.4f && p.z > 1.4f && p.z < 2.6f, "walked through the workbench at " + p);
		}
		Play.Run(2);
		Assert.True(Vector3.Distance(man.position, target) < 0.3f, "stopped at " + man.position);
		Vector3 moved = Camera.main.transform.position - camera, walked = man.position - start;
		// The camera must move by the same vector as the character, within 0.3.
		Assert.True(Vector3.Distance(moved, walked) < 0.3f, "the camera moved " + moved + ", the man " + walked);
	}

	[Fact]
	public void AnUnreachablePointStopsTheWalk()
	{
		Transform man = ToMain();
		// A closed ring of fences, five by five, around (-3, -3).
		string fences = string.Empty;
		// x and z run from -2 to 2 and only the border is kept: 16 fences from -5 to -1 on both
		// axes.
		for (int x = -2; x <= 2; x++)
			for (int z = -2; z <= 2; z++)
				if (x == -2 || x == 2 || z == -2 || z == 2)
					fences += (fences == string.Empty ? "" : ",") + "{\"scene\":\"main\",\"asset\":\"fence\",\"positionX\":" + (x - 3) + ",\"positionY\":0,\"positionZ\":" + (z - 3) + "}";
		Game.instance.StartCoroutine(Entities.LoadEntities(new JSONObject("[" + fences + "]"), true));
		Play.Run(0.5f);

		Play.Tap(new Vector3(3, 0, -1));
		// The first tap starts a walk; the second, into the ring, stops it on the spot and clears
		// the target.
		Assert.True(PlayerCharacter.instance.characterControl.move);
		Play.Tap(new Vector3(-3, 0, -3));
		Vector3 stopped = man.position;
		Play.Run(1);
		Assert.False(PlayerCharacter.instance.characterControl.move);
		Assert.True(Vector3.Distance(stopped, man.position) < 0.1f, "moved to " + man.position);
		Assert.Null(Control.currentTarget);
	}
}
