/*
 * Plays a new game to the farm and checks the scene's helpers against what a player sees: the
 * camera that follows, zooms and drags, the frame counter, the workbench arrow, the island cat,
 * the mail bubble, the egg, the animated effect tiles and the random flowers. Local helpers close
 * dialogs, drag the pointer, turn world points into screen points and run console commands with
 * time to settle. Each test starts with Farm, and two of them also place the bed.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class SceneHelpersTests
{
	// A new game played to the farm: the boat trip (seen through the boat's camera), the dialogs closed.
	static void Farm()
	{
		Play.NewGame();
		Play.Press("Boy");
		Play.Run(1);
		Close();
		Play.Tap(new Vector3(4, 0, -3));
		Play.Run(10);
		// Ten seconds into the trip the boat's camera is current; twelve more bring the main scene
		// and its own camera back.
		Assert.Equal("BoatCamera", GameCamera.current.name);
		Play.Run(12);
		Assert.Equal("main", Scenes.loadedSceneName);
		Assert.Equal("Main Camera", GameCamera.current.name);
		Close();
	}

	// Closes the dialogs: by their answer, else by the top window's close button.
	static void Close()
	{
		// Runs at most ten passes, so a dialog that keeps reopening cannot hang the test; each
		// pass presses one answer or one close button and runs a second.
		for (int i = 0; i < 10; i++) {
			int w = GUIScreen.controls.FindLastIndex(c => c.kind == "window");
			// An answer button wins. Only without one is the top window closed, by its first
			// button after the window with empty text and no image; with no window or no such
			// button the loop stops.
			if (!new[] { "Complete", "OK", "Continue" }.Any(GUIScreen.Press)
				&& (w < 0 || !GUIScreen.Press(GUIScreen.controls.FindIndex(w, c => c.kind == "button" && c.text == string.Empty && c.image == null)))) return;
			Play.Run(1);
		}
	}

	static Vector2 ScreenOf(Vector3 world)
	{
		Vector3 p = Camera.main.WorldToScreenPoint(world);
		return new Vector2(p.x, p.y);
	}

	static void Drag(Vector2 from, Vector2 to)
	{
		PlayerLoop.PointerDown(from);
		Play.Run(0.3f);
		// Ten steps along the straight line, one frame each, so the game sees a moving pointer; i
		// / 10f makes the last step land exactly on the end point.
		for (int i = 1; i <= 10; i++) {
			PlayerLoop.PointerDown(from + (to - from) * (i / 10f));
			PlayerLoop.Frame();
		}
		PlayerLoop.PointerUp();
		Play.Run(0.3f);
	}

	// The camera's distance from its place behind the character at the current zoom.
	static float Off()
	{
		Transform cam = Camera.main.transform;
		// With the camera at its place the three terms cancel, so a result near zero means it has
		// caught up; the zoom term measures along the camera's forward axis.
		return (cam.position - PlayerCharacter.instance.character.transform.position - new Vector3(-5, 5, -5) + cam.forward * IsoCameraZoom.instance.zoom).magnitude;
	}

	[Fact]
	public void CameraFollowsTheCharacterZoomsWithinItsLimitsAndDrags()
	{
		Farm();
		Play.Tap(new Vector3(0, 0, -4));
		Play.Run(4);
		Assert.True(PlayerCharacter.instance.character.transform.position.z < -3.5f);
		Assert.True(Off() < 0.05f);
		// Each scroll is paired with the zoom it should settle at: a small scroll reaches 6, a
		// large one stops at 5 and a large opposite one at 20, the limits the test expects.
		float[] scrolls = { 0.4f, 10, -10 }, zooms = { 6, 5, 20 };
		for (int i = 0; i < 3; i++) {
			PlayerLoop.Scroll(scrolls[i]);
			Play.Run(3);
			Assert.Equal(zooms[i], IsoCameraZoom.instance.zoom, 3);
			Assert.True(Off() < 0.05f);
		}
		Transform cam = Camera.main.transform;
		Vector3 before = cam.position;
		Drag(new Vector2(500, 400), new Vector2(700, 400));
		Play.Run(2);
		Vector3 moved = cam.position - before, right = cam.right;
		// The dot product with the camera's right axis: dragging the pointer right must move the
		// camera left by more than half a unit.
		Assert.True(moved.x * right.x + moved.y * right.y + moved.z * right.z < -0.5f);
		Play.Tap(new Vector3(2, 0, -2));
		Play.Run(5);
		Assert.True(Off() < 0.05f);
	}

	// Buys a strawberry bed and places it: MAIN_STRAWBERRY is done.
	static void PlaceBed()
	{
		Play.Press("button_shop");
		Play.Press("10");
		Drag(ScreenOf(Vector3.zero), ScreenOf(new Vector3(-1, 0, -4)));
		Play.Press("button_agree");
		Play.Run(1);
		Close();
		Assert.True(PlayerQuests.IsQuestCompleted("MAIN_STRAWBERRY"));
		Play.Run(4);
		Close();
	}

	static void Exec(string command, float seconds = 0.5f)
	{
		Console.Exec(command);
		Play.Run(seconds);
	}

	static void Visit(string scene)
	{
		Exec("ChangeScene " + scene, 3);
		Close();
	}

	[Fact]
	public void FpsArrowProgressAndCatFollowTheBoatQuests()
	{
		Farm();
		Assert.True(float.Parse(GameObject.Find("FPS").GetComponent<GUIText>().text) > 0);
		PlaceBed();
		Renderer arrow = GameObject.Find("workbench").transform.Find("Arrow").GetComponent<Renderer>();
		Exec("AddItem wood,4");
		// Four wood leave the arrow off and a fifth turns it on, so the arrow waits for five.
		Assert.False(arrow.enabled);
		Exec("AddItem wood,1");
		Assert.True(arrow.enabled);
		Play.Tap(new Vector3(-3, 0, 2));
		Play.Run(4);
		// Presses the last Create button on the screen, the one in the window the tap opened.
		Assert.True(GUIScreen.Press(GUIScreen.controls.FindLastIndex(c => c.text == "Create")));
		Play.Run(1);
		Assert.False(arrow.enabled);
		Close();
		Assert.True(PlayerQuests.IsQuestCompleted("BOAT"));
		Visit("island_1");
		Assert.True(GameObject.Find("Cat").activeSelf);
		Exec("AddItem wood,1");
		Assert.True(Play.Shows(Language.GetValue("QUEST_ISLAND_1_BOAT_TITLE") + " 1/3"));
		Exec("AddItem wood,2");
		Close();
		Assert.True(PlayerQuests.IsQuestCompleted("ISLAND_1_BOAT"));
		Visit("main");
		Visit("island_1");
		// Once ISLAND_1_BOAT is completed, the cat is gone when the island scene loads again.
		Assert.Null(GameObject.Find("Cat"));
		Visit("main");
	}

	[Fact]
	public void MailBubbleEggSparklesAndFlowersDoTheirPartOnTheFarm()
	{
		Farm();
		PlaceBed();
		Exec("AddItem strawberry,2");
		Exec("AddItem dragon_food,1");
		Play.Tap(new Vector3(1, 0, 4));
		Play.Run(3);
		Play.Press("+30");
		Transform bubble = GameObject.Find("bubble(Clone)").transform;
		float y = bubble.position.y;
		Play.Run(3);
		// The bubble must rise over half a unit in three seconds and be destroyed twelve seconds
		// later; Unity's bool test is false for a destroyed object.
		Assert.True(bubble.position.y > y + 0.5f);
		Play.Run(12);
		Assert.False(bubble);
		Close();
		for (int i = 0; i < 2; i++) {
			Play.Tap(new Vector3(4, 0, -3));
			Play.Run(3);
		}
		Close();
		Assert.True(PlayerQuests.IsQuestCompleted("MAIN_EGG"));
		Visit("island_1");
		Visit("main");
		Assert.Equal("disable", GameObject.Find("egg").GetComponent<EntityState>().currentState.name);

		Material magic = Effects.Spawn("magic", Vector3.zero, 2).GetComponent<Renderer>().material;
		PlayerLoop.Frame();
		// A texture scale of a quarter shows one cell of a four by four grid, so 40 frames must
		// visit all 16 offsets.
		Assert.Equal(new Vector2(0.25f, 0.25f), magic.GetTextureScale("_MainTex"));
		HashSet<Vector2> tiles = new HashSet<Vector2>();
		for (int i = 0; i < 40; i++) {
			PlayerLoop.Frame();
			tiles.Add(magic.GetTextureOffset("_MainTex"));
		}
		Assert.Equal(16, tiles.Count);

		GameObject flowers = GameObject.Find("Flowers");
		flowers.GetComponent<Renderer>().enabled = true;
		List<Renderer> copies = new List<Renderer>();
		// Two hundred copies give enough samples that both materials appear and the count of
		// disabled copies falls between 30 and 90.
		for (int i = 0; i < 200; i++) copies.Add(((GameObject)Object.Instantiate(flowers)).GetComponent<Renderer>());
		Play.Run(0.1f);
		Assert.Equal(new[] { "flowers_red", "flowers_yellow" }, copies.Select(r => r.sharedMaterial.name).Distinct().OrderBy(n => n));
		Assert.InRange(copies.Count(r => !r.enabled), 30, 90);
	}
}
