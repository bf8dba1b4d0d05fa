/*
 * Takes a first run through the language, display and hotkey choices and closes the opening
 * cutscene. It checks that tutorial step 1 shows with time paused and no cutscene UI left.
 */
using UnityEngine;

public class TutorialTests : Launch
{
	[Fact]
	public void ClosingTheOpeningCutsceneShowsTheFirstTutorialStep()
	{
		LaunchToTitle();
		Run("wait 10", "send UI LanguageOk", "send UI DisplayOptionActive 0", "send UI DisplayOptionActive 0",
			"send UI HotkeyOptionActive 0", "send UI HotkeyOptionActive 0", "wait 5");
		Assert.True(UI<bool>("ok_cutscene"));

		Run("key Return", "wait 1");

		Assert.False(UI<bool>("ok_cutscene"));
		Assert.Equal(1, csManager.obj_this.GetComponent<csTutorial>().num_stat);
		Assert.Equal(0f, Time.timeScale);
		Assert.DoesNotContain(Game.Screen(), shown => shown.StartsWith("UI/Root/CutScene/"));
		Assert.Contains("UI/Root/Tutorial/Label_Text: Text 1173", Game.Screen());
	}
}
