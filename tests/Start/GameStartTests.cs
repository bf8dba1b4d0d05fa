/*
 * Covers three starts. A first run goes through the language, display and hotkey choices into the
 * opening cutscene. A run with the tutorial done shows the first-game cutscene and then mission
 * 501001. A later run goes straight into play, UI state 3.
 */
using Master;

public class GameStartTests : Launch
{
	[Fact]
	public void FirstRunChoosesLanguageDisplayAndHotkeysThenOpensTheTutorial()
	{
		LaunchToTitle();
		Run("wait 10");
		Assert.True(UI<bool>("ok_language"));

		// The display and hotkey options each get two presses of choice 0 before the first-run
		// flags are read.
		Run("send UI LanguageOk", "send UI DisplayOptionActive 0", "send UI DisplayOptionActive 0",
			"send UI HotkeyOptionActive 0", "send UI HotkeyOptionActive 0", "wait 5");

		Assert.True(GameData.BI.languagefirst);
		Assert.True(GameData.BI.qualityfirst);
		Assert.Equal(1, GameData.BI.hotkeyfirst);
		Assert.True(UI<bool>("ok_cutscene"));
		// Journal 301001's text in the cutscene label marks the opening cutscene.
		Assert.Contains(Game.Screen(), shown => shown.StartsWith("UI/Root/CutScene/Sub/Label_Text: ") && shown.Contains("301001"));
	}

	[Fact]
	public void FirstGameAfterTheTutorialShowsItsCutscene_AndClosingItStartsTheFirstMission()
	{
		LaunchToTitle();
		GameData.BI.tutorial = 1;   // as the tutorial's last step leaves the save
		SaveLoad.SaveBi();
		SaveLoad.SavePi();
		SaveLoad.SaveGame();
		LaunchToTitle();
		Run("wait 8", "key Return", "wait 6");
		for (int page = 0; page < 10; page++) Run("key Return", "wait 0.5");   // the first game's help pages
		Run("wait 1");
		Assert.Contains("UI/Root/CutScene/Sub/Label_Text: [202020]Journal 301002 text[-]", Game.Screen());

		Run("wait 1", "key Return", "wait 3");

		Assert.True(GameData.MissionList.ContainsKey("501001"));
		Assert.Contains("UI/Root/Message/MissionTitleSub/Label_Title: Mission 501001", Game.Screen());
	}

	[Fact]
	public void LaterRunStartsTheGameFromTheTitleOnReturn()
	{
		LaunchToPlay();

		Assert.Equal(3, UI<int>("num_uistate"));
	}
}
