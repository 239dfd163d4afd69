/*
 * Tests quests on a farm reached through the inventory tests' helper: the quest window's progress
 * text, completing a quest by placing a bed bought in the shop, item quests that take their items,
 * and quests that appear only when their scene is entered.
 */
using UnityEngine;
using Xunit;

public class QuestTests
{
	static int Count(string item)
	{
		return PlayerItems.GetItem(item).count;
	}

	[Fact]
	public void QuestShowsProgressCompletesAndGivesTheNextQuests()
	{
		InventoryTests.ToFarm();
		Assert.Null(PlayerQuests.GetPlayerQuest("BOAT"));
		Play.Press("quest");
		Play.Run(1);
		Assert.True(Play.Shows("Progress: 0/1"), Play.Screen());
		Play.Press("OK");
		Play.Press("button_shop");
		Play.Press("10");
		InventoryTests.Drag(2, -3);
		Play.Press("button_agree");
		Play.Run(3);
		Assert.True(Play.Shows("Quest completed!"), Play.Screen());
		Play.Press("Complete");
		Assert.NotNull(PlayerQuests.GetPlayerQuest("MAIN_EGG"));
		// BOAT also waits for level 2, which the quest's xp gives once it has flown in
		Assert.Null(PlayerQuests.GetPlayerQuest("BOAT"));
		Play.Run(3);
		Assert.Equal(20, Count("coin"));
		Assert.Equal(2, Player.GetLevel());
		Assert.NotNull(PlayerQuests.GetPlayerQuest("BOAT"));
		Play.Run(3);
		Play.Press("OK");
		Play.Run(3);
		Assert.True(Play.Shows("A boat"), Play.Screen());
		Assert.True(Play.Shows("Progress: 0/1"));
	}

	[Fact]
	public void ItemQuestTakesItsItemsOnceAndSceneQuestWaitsForItsScene()
	{
		InventoryTests.ToFarm();
		PlayerQuest mail = PlayerQuests.GetPlayerQuest("MAIL_1");
		PlayerItems.AddItem("strawberry", 1);
		PlayerQuests.CompleteQuest(mail);
		Assert.False(mail.completed);
		// With one strawberry the quest cannot complete; with three it takes two and leaves one,
		// and the repeated call takes nothing more.
		PlayerItems.AddItem("strawberry", 2);
		PlayerQuests.CompleteQuest(mail);
		PlayerQuests.CompleteQuest(mail);
		Play.Run(3);
		Assert.True(mail.completed);
		Assert.Equal(1, Count("strawberry"));
		Assert.Equal(50, Count("coin"));

		Assert.Null(PlayerQuests.GetPlayerQuest("AMULET_1"));
		// The console command loads the dungeon scene directly, and four seconds cover the load
		// before the new quest is looked up.
		Console.Exec("ChangeScene dungeon");
		Play.Run(4);
		Assert.NotNull(PlayerQuests.GetPlayerQuest("AMULET_1"));
	}
}
