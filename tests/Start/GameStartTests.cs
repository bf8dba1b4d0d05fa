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
		LaunchToPlay();

		Assert.Equal(3, UI<int>("num_uistate"));
	}
}
