/*
 * Tests the shop from the home scene set up by EntityTests: tabs and their locks, buying items
 * with coins or crystals, a bought bed that waits frozen until it is dragged and confirmed or
 * cancelled, the per-row maximum, and refusing a purchase the player cannot pay for. Drag here is
 * a press and a release at one world point, with no movement between them.
 */
using UnityEngine;
using Xunit;

public class ShopTests
{
	static void Drag(Vector3 world)
	{
		Vector3 p = Camera.main.WorldToScreenPoint(world);
		PlayerLoop.PointerDown(new Vector2(p.x, p.y));
		Play.Run(0.3f);
		PlayerLoop.PointerUp();
		Play.Run(0.3f);
	}

	// the buy button showing that price in that item's icon
	static void Buy(string price, string icon)
	{
		// FindLastIndex gives -1 when nothing matches, and Press then fails the assert, showing
		// the screen dump.
		int i = GUIScreen.controls.FindLastIndex(c => c.kind == "button" && c.text == price && c.image == icon);
		Assert.True(GUIScreen.Press(i), Play.Screen());
		Play.Run(0.3f);
	}

	[Fact]
	public void TheShopSellsItemsAndEntitiesThatArePlacedOrCancelled()
	{
		EntityTests.Home();
		Play.Press("button_shop");
		Assert.True(Play.Shows("Strawberry bed"), Play.Screen());
		Play.Press("shop_decor");
		Assert.True(Play.Shows("Required level 2"), Play.Screen());
		Play.Press("shop_items");
		Assert.True(Play.Shows("Required quest"), Play.Screen());
		Buy("5", "coin");
		// The start holds 20 coins: 5 for dragon food leave 15, the cancelled bed gives its 10
		// back, and the placed bed leaves 5.
		Assert.Equal(15, EntityTests.Count("coin"));
		Assert.Equal(1, EntityTests.Count("dragon_food"));

		Play.Press("shop_farm");
		Buy("10", "coin");
		GameObject first = Control.currentTarget;
		Assert.Equal("strawberry_bed", first.name);
		Assert.True(first.GetComponent<EntityState>().frozen);
		Play.Press("button_cancel");
		// Cancel destroys the frozen bed, so Unity's bool test on it is false.
		Assert.False(first);
		Assert.Equal(15, EntityTests.Count("coin"));

		Play.Press("button_shop");
		Buy("10", "coin");
		EntityState bed = Control.currentTarget.GetComponent<EntityState>();
		// A fresh bed sits on the character, where it cannot be confirmed, so the drag first moves
		// it to a free spot.
		Assert.False(Play.Shows("button_agree"), "placed on the character");
		Drag(new Vector3(2, 0, -2));
		Play.Press("button_agree");
		Assert.Equal(5, EntityTests.Count("coin"));
		Assert.False(bed.frozen);
		Assert.Equal(new Vector3(2, 0, -2), bed.transform.position);
		Assert.Same(bed.GetComponent<Entity>(), PlayerEntities.GetEntityByName("strawberry_bed"));
	}

	[Fact]
	public void ABedNotYetConfirmedIsStillFrozenAfterSaveAndContinue()
	{
		EntityTests.Home();
		Play.Press("button_shop");
		Buy("10", "coin");
		Console.Exec("Save");
		Play.Restart();
		// The save keeps the unconfirmed bed's frozen state across the restart.
		Assert.True(PlayerEntities.GetEntityByName("strawberry_bed").state.frozen);
	}

	[Fact]
	public void ARowAtItsMaximumCountIsLocked()
	{
		EntityTests.Home();
		PlayerItems.AddItem("coin", 100);
		for (int i = 0; i < 10; i++) PlayerEntities.AddEntity(null, "strawberry_bed");
		Play.Press("button_shop");
		Assert.True(Play.Shows("Max 10"), Play.Screen());
		Assert.DoesNotContain(GUIScreen.controls, c => c.kind == "button" && c.text == "10" && c.image == "coin");
	}

	[Fact]
	public void CoinsComeInPacksForThePriceOfOne()
	{
		EntityTests.Home();
		PlayerItems.AddItem("crystal", 10);
		Play.Press("button_shop");
		Play.Press("shop_items");
		Buy("10", "crystal");
		// Ten crystals buy one pack: 120 coins alongside the 20 from the start means 100 came in
		// the pack.
		Assert.Equal(120, EntityTests.Count("coin"));
		Assert.Equal(0, EntityTests.Count("crystal"));
	}

	[Fact]
	public void NothingIsSoldToAPlayerWhoCannotPay()
	{
		EntityTests.Home();
		string bought = null;
		PlayerItemBuyHandler onBuy = (name, count) => bought = name;
		PlayerItems.ItemBuyEvent += onBuy;
		// A null placement with no crystals: the buy event never fires and neither count changes.
		PlayerItems.BuyItem(null, "clock", 1);
		PlayerItems.ItemBuyEvent -= onBuy;
		Assert.Null(bought);
		Assert.Equal(0, EntityTests.Count("clock"));
		Assert.Equal(0, EntityTests.Count("crystal"));
	}
}
