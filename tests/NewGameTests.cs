/*
 * Starts a new game and checks that it lands in the start scene with item types loaded and the
 * load screen off. It then checks that choosing the female gender sets the saved variable, the
 * body, the animator and the tool parent, and brings up the first quest.
 */
using UnityEngine;
using Xunit;

public class NewGameTests
{
	[Fact]
	public void NewGameStartsInTheStartSceneAndAsksForTheGender()
	{
		Play.NewGame();
		Assert.NotEmpty(Items.instance.types);
		Assert.Equal("start", Scenes.loadedSceneType.name);
		Assert.False(GuiLoadScreen.instance.enabled);
		Assert.True(Play.Shows(Language.GetValue("DIALOG_GENDER_TITLE")), Play.Screen());

		Play.Press(Language.GetValue("DIALOG_GENDER_FEMALE"));
		PlayerCharacterCustomize body = PlayerCharacter.instance.characterCustomize;
		Assert.Equal("female", Player.instance.GetVar("gender"));
		Assert.True(body.femaleBody.activeSelf && body.femaleAnimator.enabled);
		Assert.False(body.maleBody.activeSelf || body.maleAnimator.enabled);
		Assert.Equal(body.femaleToolsParent, body.toolsParent.parent);
		Assert.True(Play.Shows(Language.GetValue("QUEST_START_TITLE")), Play.Screen());
	}
}
