using UnityEngine;
using Xunit;

public class NewGameTests
{
	[Fact]
	public void NewGameStartsInTheStartSceneAndAsksForTheGender()
	{
		Play.NewGame();
		Assert.Equal("start", Scenes.loadedSceneType.name);
		Assert.False(GuiLoadScreen.instance.enabled);
		Assert.True(Play.Shows("DIALOG_GENDER") || Play.Shows(Language.GetValue("DIALOG_GENDER_TITLE")), Play.Screen());
	}
}
