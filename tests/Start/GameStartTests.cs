using Master;

public class GameStartTests : Launch
{
	[Fact]
	public void FirstRunChoosesLanguageDisplayAndHotkeysThenOpensTheTutorial()
	{
		LaunchToTitle();
		Run("wait 10");
		Assert.True(UI<bool>("ok_language"));

		Run("send UI LanguageOk", "send UI DisplayOptionActive 0", "send UI DisplayOptionActive 0",
			"send UI HotkeyOptionActive 0", "send UI HotkeyOptionActive 0", "wait 5");

		Assert.True(GameData.BI.languagefirst);
		Assert.True(GameData.BI.qualityfirst);
		Assert.Equal(1, GameData.BI.hotkeyfirst);
		Assert.True(UI<bool>("ok_cutscene"));
		Assert.Contains(Game.Screen(), shown => shown.StartsWith("UI/Root/CutScene/Sub/Label_Text: ") && shown.Contains("301001"));
	}

	[Fact]
	public void LaterRunStartsTheGameFromTheTitleOnReturn()
	{
		LaunchToTitle();
		GameData.BI.tutorial = 1;
		GameData.BI.firstgame = 1;
		GameData.BI.deadcount = 1;
		SaveLoad.SaveBi();
		SaveLoad.SavePi();
		SaveLoad.SaveGame();
		LaunchToTitle();
		Run("wait 8");
		Assert.Equal(1, UI<int>("num_uistate"));

		Run("key Return", "wait 10");

		Assert.Equal(3, UI<int>("num_uistate"));
	}
}
