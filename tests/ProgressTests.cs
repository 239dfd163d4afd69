// The progress jobs: the mailbox, experience and levels, daily rewards, promo codes.
using UnityEngine;
using Xunit;

public class ProgressTests
{
	// A new game played to the farm: the gender, the first quests and the storm, MAIN_WOMAN completed.
	static void ToMain()
	{
		Play.NewGame();
		Play.Press("Boy");
		Play.Run(2f);
		Play.Press("Complete");
		Play.Run(3f);
		Play.Press("Continue");
		Play.Run(30f);
		Assert.Equal("main", Scenes.loadedSceneName);
		Play.Press("Complete");
		Play.Run(4f);
		Play.Press("OK");
	}

	static int Count(string item) { return PlayerItems.GetItem(item).count; }

	static bool ShowsSlot(string text, string image)
	{
		return GUIScreen.controls.Exists(c => c.kind == "label" && c.text == text && c.image == image);
	}

	static string MailboxState() { return Mailbox.entityState.currentState.name; }

	[Fact]
	public void MailQuestOpensTheMailboxAndItsWindowTradesTheItemsForTheReward()
	{
		ToMain();
		Assert.Equal("new", MailboxState());
		Play.Tap(Mailbox.instance.transform.position);
		Play.Run(3f);
		Assert.Equal("open", MailboxState());
		Assert.True(Play.Shows("0 / 2"), Play.Screen());
		Assert.False(Play.Control("+30").enabled);

		PlayerItems.AddItem("strawberry", 2);
		Play.Run(0.5f);
		int coins = Count("coin");
		Play.Press("+30");
		Assert.Equal(0, Count("strawberry"));
		Assert.Equal("sent", MailboxState());
		Play.Run(4f);
		Assert.Equal(coins + 30, Count("coin"));
		Assert.False(Play.Control("+30").enabled);
		// when "sent" ends, the mail still waiting opens the mailbox again
		Mailbox.entityState.currentTimer = Clocks.time - 1;
		Play.Run(0.5f);
		Assert.Equal("open", MailboxState());
		Assert.True(Play.Shows("button_mail"), Play.Screen());
	}

	[Fact]
	public void MailboxStateFollowsTheMailQuests()
	{
		ToMain();
		// read mail stays open on a quest update; a new mail quest makes it new again
		Play.Press("button_mail_new");
		Play.Run(0.5f);
		Mailbox.CheckMails();
		Play.Run(0.3f);
		Assert.Equal("open", MailboxState());
		Assert.True(Play.Shows("button_mail"));
		PlayerItems.AddItem("xp", 10);
		Assert.Equal("new", MailboxState());
		// a mailbox under repair keeps that state
		Mailbox.entityState.ChangeState("repair");
		Mailbox.CheckMails(true);
		Play.Run(0.3f);
		Assert.Equal("repair", MailboxState());
		Assert.False(Play.Shows("button_mail"));
	}

	[Fact]
	public void ExperienceFillsTheBarAndALevelOpensTheLevelUpWindowWithItsRewardAndQuests()
	{
		ToMain();
		// 10 of the 20 experience of level 2, then 15: the bar grows by half
		float half = GuiExperience.instance.playerExperienceRect.width;
		PlayerItems.AddItem("xp", 5);
		Assert.Equal(half * 1.5f, GuiExperience.instance.playerExperienceRect.width, 2);
		int crystals = Count("crystal");
		PlayerItems.AddItem("xp", 5);
		Assert.Equal(2, Player.GetLevel());
		Assert.True(GuiExperience.instance.playerExperienceRect.width < half);
		// (earlier scenes of the test run leave their level-up windows subscribed, each adding crystals)
		Assert.True(Count("crystal") >= crystals + 4);
		Assert.NotNull(PlayerQuests.GetPlayerQuest("MAIL_2"));
		Play.Run(4f);
		while (Play.Shows("OK")) Play.Press("OK");
		Play.Run(1f);
		Assert.True(Play.Shows(Language.GetValue("LEVEL_UP_NEW")), Play.Screen());
		Assert.True(Play.Shows(Language.GetValue("fence")));
		Assert.True(ShowsSlot("4", "crystal"), Play.Screen());
	}

	[Fact]
	public void ExperienceRaisesEveryLevelItPassesAndStopsAtTheTop()
	{
		ToMain();
		int levels = 0;
		PlayerHandler count = () => levels++;
		Player.LevelUpEvent += count;
		try {
			PlayerItems.AddItem("xp", 75);
			Assert.Equal(3, Player.GetLevel());
			Assert.Equal(2, levels);
			Assert.Equal(0.7f, PlayerExperience.GetProgress(Player.instance.experience), 3);
			PlayerItems.AddItem("xp", 10000);
			Assert.Equal(10, Player.GetLevel());
			Assert.Equal(1f, PlayerExperience.GetProgress(Player.instance.experience));
		} finally {
			Player.LevelUpEvent -= count;
		}
	}

	// The profile saved with the last reward some hours back, the game started again into "main".
	static void ComeBack(int level, float hours)
	{
		Player.instance.level = level;
		Player.instance.lastRewardsTime = Clocks.time - (long)(hours * 3600);
		Profile.Save();
		Play.Restart();
	}

	[Fact]
	public void DailyRewardShowsOnComingBackAndTakingItDropsThatDaysReward()
	{
		ToMain();
		ComeBack(3, 13);
		Assert.True(Play.Shows("20\n" + Language.GetValue("REWARDS_TODAY")), Play.Screen());
		int coins = Count("coin");
		Play.Press(Language.GetValue("REWARDS_TAKE"));
		Play.Run(4f);
		Assert.Equal(coins + 20, Count("coin"));
		Assert.Equal(2, Player.instance.lastRewardsDay);
		Assert.True(Clocks.time - Player.instance.lastRewardsTime < 60);
		Assert.False(Play.Shows(Language.GetValue("REWARDS_TITLE")));
	}

	[Fact]
	public void DailyRewardStreakRules()
	{
		ToMain();
		// too soon, or below level 3: nothing
		ComeBack(3, 11);
		Assert.False(GuiRewards.instance.display);
		Player.instance.level = 2;
		Player.instance.lastRewardsTime = Clocks.time - 20 * 3600;
		GameRewards.Check();
		Assert.False(GuiRewards.instance.display);
		// the last day wraps to the first
		Player.instance.level = 3;
		Player.instance.lastRewardsDay = 7;
		GameRewards.Check();
		Assert.True(GuiRewards.instance.display);
		Assert.Equal(1, Player.instance.lastRewardsDay);
		// more than 48 hours restarts the streak; the gift comes from level 5 only
		Player.instance.lastRewardsDay = 4;
		Player.instance.lastRewardsTime = Clocks.time - 49 * 3600;
		GameRewards.Check();
		Assert.Equal(1, Player.instance.lastRewardsDay);
		Assert.Null(PlayerEntities.GetEntityByName("gift"));
		ComeBack(5, 49);
		Assert.Equal(1, Player.instance.lastRewardsDay);
		Assert.NotNull(PlayerEntities.GetEntityByName("gift"));
		Assert.Equal(GameObject.Find("GiftPoint").transform.position, PlayerEntities.GetEntityByName("gift").transform.position);
	}

	static void OpenPromo(string code)
	{
		Play.Press("service_facebook");
		Play.Press(Language.GetValue("SERVICE_PROMO"));
		GUIScreen.Type(code);
		Play.Run(0.3f);
	}

	[Fact]
	public void PromoCodeFromTheServicesWindowDropsItsRewardOnce()
	{
		ToMain();
		Player.instance.level = 5;
		Play.Run(0.5f);
		OpenPromo("nope");
		Assert.False(Play.Control("button_agree").enabled);
		OpenPromo("welcome");
		Assert.True(ShowsSlot("5", "crystal"), Play.Screen());
		int crystals = Count("crystal");
		Play.Press("button_agree");
		Play.Run(4f);
		Assert.Equal(crystals + 5, Count("crystal"));
		// used, also after a restart
		Player.instance.lastRewardsTime = Clocks.time;
		Profile.Save();
		Play.Restart();
		Player.instance.level = 5;
		Play.Run(0.5f);
		OpenPromo("WELCOME");
		Assert.False(Play.Control("button_agree").enabled);
		Assert.False(ShowsSlot("5", "crystal"));
	}
}
