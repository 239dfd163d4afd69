/*
 * Plays the farm through screen taps, button presses and steps of game time, then checks harvests,
 * timers, tool wear and drops. Home starts a game and answers the opening quests until the main
 * scene is loaded. Bed adds a strawberry bed through the console and moves it to a chosen point.
 * RunUntil waits on a condition instead of a fixed time.
 */
using System;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class EntityTests
{
	// A new game, the gender chosen, the first quests answered and the boat taken home to the farm.
	internal static void Home()
	{
		Play.NewGame();
		Play.Press("Boy");
		Answer(30);
		Assert.Equal("main", Scenes.loadedSceneName);
	}

	internal static void Answer(int seconds)
	{
		for (int i = 0; i < seconds; i++) {
			// Each second tries Complete, then Continue, then OK, stopping at the first press
			// GUIScreen reports as made, then runs 1 s of play.
			if (!GUIScreen.Press("Complete") && !GUIScreen.Press("Continue")) GUIScreen.Press("OK");
			Play.Run(1f);
		}
	}

	internal static void RunUntil(Func<bool> done)
	{
		// There are at most 300 steps of 0.1 s, which is 30 s of game time. On failure the
		// assertion message is the current screen.
		for (int i = 0; i < 300 && !done(); i++) Play.Run(0.1f);
		Assert.True(done(), Play.Screen());
	}

	static EntityState Bed(Vector3 at)
	{
		global::Console.Exec("AddEntity strawberry_bed");
		Play.Run(0.2f);
		EntityState bed = PlayerEntities.GetEntityByName("strawberry_bed").state;
		bed.transform.position = at;
		return bed;
	}

	internal static int Count(string item)
	{
		return PlayerItems.GetItem(item).count;
	}

	[Fact]
	public void ARipeBedIsSelectedWalkedToAndHarvested()
	{
		Home();
		EntityState bed = Bed(new Vector3(2, 0, -2));
		// A timer one second in the past is already due, so half a second later the bed must be
		// ripe.
		bed.currentTimer = Clocks.time - 1;
		Play.Run(0.5f);
		Assert.Equal("ripe", bed.currentState.name);
		int xp = Player.instance.experience;

		Play.Tap(bed.transform.position);
		Assert.Equal("Strawberry bed", ControlSelector.instance.labelName.text);
		Assert.Equal("Tap to harvest", ControlSelector.instance.labelHint.text);
		// When the first drop appears, the character must be within 1.5 of the bed and no
		// strawberry counted yet.
		RunUntil(() => Object.FindObjectsOfType(typeof(UIDropItem)).Length > 0);
		Assert.True(Vector3.Distance(Control.character.transform.position, bed.transform.position) < 1.5f);
		Assert.Equal(0, Count("strawberry"));

		RunUntil(() => Object.FindObjectsOfType(typeof(UIDropItem)).Length == 0);
		// Once every drop is gone, the harvest must give 2 or 3 strawberries and 5 experience, and
		// the bed must be growing again.
		Assert.InRange(Count("strawberry"), 2, 3);
		Assert.Equal(xp + 5, Player.instance.experience);
		Assert.Equal("grow", bed.currentState.name);
		Assert.True(bed.timerOn);
	}

	[Fact]
	public void AGrowingBedShowsItsTimeAndClocksSpeedItUp()
	{
		Home();
		EntityState bed = Bed(new Vector3(2, 0, -2));
		Play.Tap(bed.transform.position);
		Assert.EndsWith(" s", ControlSelector.instance.labelTime.text);
		Assert.True(Play.Shows("button_speedup"), Play.Screen());
		RunUntil(() => Play.Shows("Ready in"));
		// "0 / 2" shows none of the two clocks needed, so agree stays off. With three clocks,
		// agreeing spends two and ripens the bed at once.
		Assert.Equal("0 / 2", Play.Control("0 / 2").text);
		Assert.False(Play.Control("button_agree").enabled);

		PlayerItems.AddItem("clock", 3);
		Play.Run(0.2f);
		Play.Press("button_agree");
		Play.Run(1f);
		Assert.Equal(1, Count("clock"));
		Assert.Equal("ripe", bed.currentState.name);
		Assert.False(bed.timerOn);
	}

	[Fact]
	public void ATreeNeedsAnAxeThatCanBeBoughtAndWearsOut()
	{
		Home();
		EntityState tree = Entities.GetEntityByName("tree").state;
		Play.Tap(tree.transform.position);
		RunUntil(() => Play.Shows("Required items"));
		Assert.True(Play.Shows("0 / 1"), Play.Screen());
		Assert.False(Play.Control("button_agree").enabled);

		// Buying the axe for 10 must leave 10 coins, and the first chop counts one use.
		Play.Press("10");
		Assert.Equal(10, Count("coin"));
		Assert.Equal(1, PlayerItems.GetItem("axe").usage);
		RunUntil(() => Count("wood") >= 2 && Object.FindObjectsOfType(typeof(UIDropItem)).Length == 0);
		Assert.InRange(Count("wood"), 2, 3);
		Assert.Equal("stump", tree.currentState.name);
		int wood = Count("wood");

		// the last use of the axe confirms at once and uses it up
		tree.ChangeState("grown");
		PlayerItems.GetItem("axe").usage = 9;
		Play.Tap(tree.transform.position);
		RunUntil(() => PlayerItems.GetItem("axe", false) == null);
		Assert.False(Play.Shows("Required items"), Play.Screen());
		RunUntil(() => Count("wood") >= wood + 2);
	}

	[Fact]
	public void ASpareAxeTakesOverWhenOneWearsOut()
	{
		Home();
		PlayerItems.AddItem("axe", 2);
		// There are two axes, the first at its last use. After the chop one axe is left, with
		// usage back at 0.
		PlayerItems.GetItem("axe").usage = 9;
		EntityState tree = Entities.GetEntityByName("tree").state;
		Play.Tap(tree.transform.position);
		RunUntil(() => Count("wood") >= 2);
		Assert.Equal(1, Count("axe"));
		Assert.Equal(0, PlayerItems.GetItem("axe").usage);
	}

	[Fact]
	public void ARockGivesItsDropsTwiceThenGoes()
	{
		Home();
		PlayerItems.AddItem("pickaxe", 1);
		GameObject rock = Entities.GetEntityByName("rock").gameObject;
		Play.Tap(rock.transform.position);
		RunUntil(() => Count("stone") > 0);
		Assert.Equal("solid", rock.GetComponent<EntityState>().currentState.name);
		// The first tap gives stone but leaves the rock solid with one drop counted. The second
		// tap removes it.
		Assert.Equal(1, rock.GetComponent<EntityState>().currentDrops);

		Play.Tap(rock.transform.position);
		// !rock relies on Unity's check for a destroyed object.
		RunUntil(() => !rock);
		Assert.Equal(2, PlayerItems.GetItem("pickaxe").usage);
		Assert.Null(Entities.GetEntityByName("rock"));
	}
}
