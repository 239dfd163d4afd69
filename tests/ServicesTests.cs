/*
 * Tests the services around the game on the farm: the sound and music switches kept in the
 * preferences, the quit dialog, the rate dialog and social pages, store purchases, ads and the
 * cheat guard. Farm skips the boat trip through the console. Output captures what the game writes
 * to standard output, where opened links show up as "OpenURL: " lines. Dialogs are answered by the
 * names of the agree and cancel button textures, read from Gui.
 */
using System;
using System.IO;
using Prime31;
using UnityEngine;
using Xunit;

public class ServicesTests
{
	// A new game taken to the farm at the given level, the first quest (and a daily reward) taken.
	static void Farm(int level = 1)
	{
		Play.NewGame();
		// The level is set before the gender is chosen; above level 2 a window with Take comes up
		// and is taken.
		Player.instance.level = level;
		Play.Press("Boy");
		Console.Exec("ChangeScene main");
		Play.Run(3);
		Play.Press("Complete");
		if (level > 2) Play.Press("Take");
		Play.Run(4);
	}

	static int Count(string item)
	{
		return PlayerItems.GetItem(item).count;
	}

	// Runs the game while the output is recorded, and returns it.
	static string Output(Action act)
	{
		TextWriter old = System.Console.Out;
		StringWriter text = new StringWriter();
		System.Console.SetOut(text);
		// The writer is restored in finally, so a failing action does not leave later output
		// captured.
		try { act(); } finally { System.Console.SetOut(old); }
		return text.ToString();
	}

	// The top panel opens by its handle, the button just before the experience bar.
	static void OpenTopPanel()
	{
		// If the bar is missing, FindIndex gives -1, the index -2 presses nothing and the assert
		// fails.
		Assert.True(GUIScreen.Press(GUIScreen.controls.FindIndex(c => c.image == "experience_background") - 1));
		Play.Run(0.5f);
	}

	[Fact]
	public void SoundAndMusicSwitchesAreKeptAndAppliedAtTheNextStart()
	{
		Play.NewGame();
		OpenTopPanel();
		Play.Press("button_music_on");
		Assert.False(Sound.instance.musicSource.isPlaying);
		OpenTopPanel();
		Play.Press("button_sound_on");
		Assert.Equal(0f, AudioListener.volume);

		// a fresh start reads the switches back from the preferences
		Sound.soundEnabled = Sound.musicEnabled = true;
		// Switching both back on and raising the volume by hand means the muted state after the
		// restart can only come from the preferences.
		AudioListener.volume = 1f;
		Play.Restart();
		Assert.Equal(0f, AudioListener.volume);
		Assert.False(Sound.instance.musicSource.isPlaying);
		OpenTopPanel();
		// After the restart the music switch is still off, so its button is disabled; switching
		// sound back on restores full volume but leaves the music off.
		Assert.False(Play.Control("button_music_off").enabled);
		Play.Press("button_sound_off");
		Assert.Equal(1f, AudioListener.volume);
		Assert.False(Sound.instance.musicSource.isPlaying);
	}

	[Fact]
	public void EscapeAsksToQuitAndYesSavesAndQuits()
	{
		Farm();
		// Autosave is turned off so the wood can reach the profile only through the quit path.
		GameAutosave.instance.enableAutosave = false;
		PlayerItems.AddItem("wood", 3);
		PlayerLoop.PressKey(KeyCode.Escape);
		Play.Run(0.3f);
		Play.Press(Gui.instance.cancelButtonTexture.name);
		Assert.False(PlayerLoop.quit);
		// Cancel neither quits nor writes the new wood to the profile.
		Assert.DoesNotContain("wood", PlayerPrefs.GetString(Player.instance.profile, string.Empty));

		PlayerLoop.PressKey(KeyCode.Escape);
		Play.Run(0.3f);
		Assert.True(Play.Shows(Language.GetValue("DIALOG_QUIT")), Play.Screen());
		Play.Press(Gui.instance.agreeButtonTexture.name);
		Assert.True(PlayerLoop.quit);
		Assert.Contains("wood", PlayerPrefs.GetString(Player.instance.profile, string.Empty));
	}

	[Fact]
	public void RateDialogOpensTheStorePageOnceAndServicesOpenEachPage()
	{
		Farm(5);
		Play.Press("service_like");
		Play.Press(Gui.instance.cancelButtonTexture.name);
		Assert.True(Play.Shows("service_like"), Play.Screen());
		Play.Press("service_like");
		// Agreeing writes the store page link to the output and removes the rate button, which
		// stays gone after the restart.
		Assert.Contains(GameLike.instance.googlePlayURL, Output(() => Play.Press(Gui.instance.agreeButtonTexture.name)));
		Assert.False(Play.Shows("service_like"), Play.Screen());
		Play.Run(11);
		Play.Restart();
		Assert.Equal("main", Scenes.loadedSceneName);
		Assert.False(Play.Shows("service_like"), Play.Screen());

		Play.Press("service_facebook");
		GuiSocial social = GuiSocial.instance;
		string pages = Output(() => {
			foreach (string page in new[] { "FACEBOOK_GROUP_BUTTON", "SERVICE_VK", "SERVICE_DEVELOPER", "SERVICE_SUPPORT" })
				Play.Press(Language.GetValue(page));
		});
		// Each page button must have printed its own link.
		foreach (string url in new[] { social.facebookShortURL, social.vkURL, social.developerURL, social.supportURL })
			Assert.Contains("OpenURL: " + url, pages);
		Play.Press(Language.GetValue("SERVICE_PROMO"));
		Assert.True(GuiPromo.instance.display);
		Assert.False(social.display);
	}

	[Fact]
	public void ShopShowsTheStorePricesAndAnUnpaidPurchaseGrantsNothing()
	{
		Farm();
		Play.Press("button_shop");
		Play.Press("shop_payments");
		// Pressing a price only starts a store purchase; without a success callback no crystals,
		// payments or wait are left behind.
		Play.Press("$3.99");
		Play.Run(1);
		Assert.Equal(0, Count("crystal"));
		Assert.Equal(0, Player.instance.payments);
		Assert.False(Payments.wait);
		Assert.True(Play.Shows("$3.99"), Play.Screen());
	}

	[Fact]
	public void PaidPurchaseGrantsItsCrystalsOnceWithTheFirstPurchaseBonus()
	{
		Farm();
		GooglePurchase purchase = new GooglePurchase { productId = "crystals_50", developerPayload = "crystals_50" };
		GoogleIABManager.purchaseSucceeded(purchase);
		Play.Run(4);
		// The first purchase of 50 crystals adds a bonus of 75, 125 in all; the second adds 50
		// alone, making 175.
		Assert.Equal(50 + 75, Count("crystal"));
		Assert.Equal(50, Player.instance.payments);

		// a later purchase has no bonus
		GoogleIABManager.purchaseSucceeded(purchase);
		Play.Run(4);
		Assert.Equal(175, Count("crystal"));
	}

	[Fact]
	public void AdsDropTheirRewardsAndReload()
	{
		Farm(4);
		Play.Run(6);
		int coins = Count("coin");
		Play.Press("service_ad");
		Play.Press(Gui.instance.agreeButtonTexture.name);
		Play.Run(4);
		Assert.Equal(coins + 10, Count("coin"));
		// the wait started on entering the farm ends now, and the offer stays away for the reload delay
		Play.Run(4);
		Assert.False(Play.Shows("service_ad"), Play.Screen());
		Play.Run(47);
		Play.Press("service_videoAd");
		Play.Press(Gui.instance.agreeButtonTexture.name);
		Play.Run(4);
		Assert.Equal(1, Count("clock"));
		Assert.False(Play.Shows("service_videoAd"), Play.Screen());
		// After three hundred more seconds both offers are back.
		Play.Run(300);
		Assert.True(Play.Shows("service_ad"), Play.Screen());
		Assert.True(Play.Shows("service_videoAd"), Play.Screen());

		// a click on the ad gives the click reward
		ChartboostAndroidManager.didFinishInterstitial("Default", "click");
		Play.Run(4);
		// The click reward is one crystal, the first this farm has.
		Assert.Equal(1, Count("crystal"));
	}

	[Fact]
	public void CheatGuardAsksOnceAndYesResetsTheProfileAndRestarts()
	{
		Farm();
		// Ten thousand crystals and one check later, Escape brings the guard's dialog instead of
		// the quit dialog.
		PlayerItems.AddItem("crystal", 10000);
		Play.Run(10.5f);
		PlayerLoop.PressKey(KeyCode.Escape);
		Play.Run(0.5f);
		Assert.True(Play.Shows(Language.GetValue("DIALOG_DEFENDER")), Play.Screen());
		// The guard stays off while its dialog is open; agreeing deletes the profile, goes back to
		// the start scene with no crystals and turns the guard on again, so Escape then asks to
		// quit.
		Assert.False(GameDefender.enabled);
		Play.Press(Gui.instance.agreeButtonTexture.name);
		Play.Run(3);
		Assert.False(PlayerPrefs.HasKey(Player.instance.profile));
		Assert.Equal("start", Scenes.loadedSceneName);
		Assert.Equal(0, Count("crystal"));
		Assert.True(GameDefender.enabled);
		PlayerLoop.PressKey(KeyCode.Escape);
		Play.Run(0.5f);
		Assert.True(Play.Shows(Language.GetValue("DIALOG_QUIT")), Play.Screen());
	}

	[Fact]
	public void CheatGuardTakesASuddenRiseOfCrystalsAndNoQuitsWithoutSaving()
	{
		Farm();
		Play.Run(11);
		string saved = PlayerPrefs.GetString(Player.instance.profile);
		GameAutosave.instance.enableAutosave = false;
		// A rise of 1499 within one check passes, while a further 1500 brings the dialog; cancel
		// quits and, with autosave off, leaves the profile as it was saved before the rises.
		PlayerItems.AddItem("crystal", 1499);
		Play.Run(10.5f);
		Assert.False(GuiDialog.instance.display);
		PlayerItems.AddItem("crystal", 1500);
		Play.Run(10.5f);
		Assert.True(Play.Shows(Language.GetValue("DIALOG_DEFENDER")), Play.Screen());
		Play.Press(Gui.instance.cancelButtonTexture.name);
		Assert.True(PlayerLoop.quit);
		Assert.Equal(saved, PlayerPrefs.GetString(Player.instance.profile));
	}
}
