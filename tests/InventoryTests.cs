/*
 * Places, moves, rotates, packs and crafts through the farm's screens. ToFarm runs a fixed script
 * of presses and timed runs from a new game into the main scene. Drag presses the pointer at the
 * screen point of a ground position and releases it there 0.3 s later. After each step the tests
 * read entity state and the item counts in PlayerItems.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class InventoryTests
{
	// A new game taken to the farm with its first quests answered (MAIN_STRAWBERRY left open).
	internal static void ToFarm()
	{
		Play.NewGame();
		Play.Press("Boy");
		Play.Run(1);
		Play.Press("Complete");
		Console.Exec("ChangeScene main");
		Play.Run(4);
		Play.Press("Continue");
		Play.Run(2);
		Play.Press("Complete");
		Play.Run(2);
		Play.Press("OK");
		Play.Run(2);
	}

	internal static void Drag(float x, float z)
	{
		// The ground point (x, 0, z) goes through the main camera to screen space. The pointer
		// goes down and up at that one point, with no move in between.
		Vector3 p = Camera.main.WorldToScreenPoint(new Vector3(x, 0, z));
		PlayerLoop.PointerDown(new Vector2(p.x, p.y));
		Play.Run(0.3f);
		PlayerLoop.PointerUp();
		Play.Run(0.3f);
	}

	static bool[] CreateButtons()
	{
		// Enabled flag of each control labelled Create, in control order.
		return GUIScreen.controls.Where(c => c.text == "Create").Select(c => c.enabled).ToArray();
	}

	[Fact]
	public void InventoryUnpacksAnEntityThatIsPlacedAndConfirmed()
	{
		ToFarm();
		PlayerItems.AddItem("strawberry_bed", 1);
		PlayerItems.AddItem("dragon_costume", 1);
		Play.Press("button_inventory");
		Assert.True(Play.Shows("Strawberry bed"), Play.Screen());
		// The dragon costume is owned but must not be listed.
		Assert.False(Play.Shows("Dragon costume"));
		Play.Press("Unpack");
		Entity bed = PlayerEntities.GetEntityByName("strawberry_bed");
		Assert.True(bed.state.frozen);
		// unpacked where the character stands: it cannot be confirmed there
		Assert.False(Play.Shows("button_agree"), Play.Screen());
		// Dragging to (2, -3) allows agree. Agreeing places the bed there to two decimals,
		// unfreezes it, starts its timer and uses up the item.
		Drag(2, -3);
		Play.Press("button_agree");
		Assert.Equal(2f, bed.transform.position.x, 2);
		Assert.Equal(-3f, bed.transform.position.z, 2);
		Assert.False(bed.state.frozen);
		Assert.True(bed.state.timerOn);
		Assert.Null(PlayerItems.GetItem("strawberry_bed", false));
	}

	[Fact]
	public void CancelledUnpackRemovesTheEntityAndKeepsTheItem()
	{
		ToFarm();
		PlayerItems.AddItem("strawberry_bed", 1);
		Play.Press("button_inventory");
		Play.Press("Unpack");
		Play.Press("button_cancel");
		Assert.Null(PlayerEntities.GetEntityByName("strawberry_bed"));
		Assert.Equal(1, PlayerItems.GetItem("strawberry_bed").count);
	}

	[Fact]
	public void UnpackIsOffAwayFromTheFarm()
	{
		Play.NewGame();
		Play.Press("Boy");
		PlayerItems.AddItem("strawberry_bed", 1);
		Play.Press("button_inventory");
		// Away from the farm, Unpack is shown but off.
		Assert.False(Play.Control("Unpack").enabled, Play.Screen());
	}

	[Fact]
	public void PlacedEntityIsRotatedMovedAndPacked()
	{
		ToFarm();
		JSONObject data = new JSONObject("{\"asset\":\"fence\",\"positionX\":-1,\"positionY\":0,\"positionZ\":-3}");
		Entity fence = PlayerEntities.AddEntity(null, data).GetComponent<Entity>();
		Play.Tap(new Vector3(-1, 0, -3));
		Play.Run(2);
		// At the level ToFarm reaches, pack is hidden. Level 4, set later, lets the fence be
		// packed back into one item.
		Assert.False(Play.Shows("button_pack"));
		Play.Press("button_rotate");
		Assert.Equal(1, fence.control.rotationId);
		// One rotate step is a quarter turn: rotationId 1 and 90 degrees about y.
		Assert.Equal(90f, fence.transform.eulerAngles.y, 1);
		Play.Press("button_move");
		Drag(-3, 2);
		// At (-3, 2) agree is not offered, and cancel must return the fence to z = -3.
		Assert.False(Play.Shows("button_agree"), Play.Screen());
		Play.Press("button_cancel");
		Assert.Equal(-3f, fence.transform.position.z, 2);
		Play.Tap(new Vector3(-1, 0, -3));
		Play.Run(2);
		Play.Press("button_move");
		Drag(-1, -5);
		Play.Press("button_agree");
		// Precision 0 compares z only after rounding to whole units.
		Assert.Equal(-5f, fence.transform.position.z, 0);
		Player.instance.level = 4;
		Play.Tap(new Vector3(-1, 0, -5));
		Play.Run(2);
		Play.Press("button_pack");
		Assert.Null(PlayerEntities.GetEntityByName("fence"));
		Assert.Equal(1, PlayerItems.GetItem("fence").count);
	}

	[Fact]
	public void WorkbenchCraftsAnItemForItsPrice()
	{
		ToFarm();
		PlayerItems.AddItem("wood", 4);
		Play.Tap(new Vector3(-3, 0, 2));
		Play.Run(3);
		Assert.True(Play.Shows("Workbench"), Play.Screen());
		// Four wood enable the first two Create buttons only. Crafting the axe costs two wood,
		// after which only the first stays enabled.
		Assert.Equal(new[] { true, true, false }, CreateButtons());
		Play.Press("Create");
		Play.Run(3);
		Assert.Equal(2, PlayerItems.GetItem("wood").count);
		Assert.Equal(1, PlayerItems.GetItem("axe").count);
		Assert.Equal(new[] { true, false, false }, CreateButtons());
	}
}
