/*
 * Saves from menu page 4 with deadcount 5 and checks that a relaunch loads 5. It then deletes the
 * three save files and checks that the next relaunch reads deadcount 1.
 */
using Master;

public class SaveTests : Launch
{
	[Fact]
	public void SaveButtonWritesTheSaves_NextStartLoadsThem_OrFallsBackToTheBackup()
	{
		LaunchToPlay();
		GameData.BI.deadcount = 5;

		Run("send UI TotalMenuOpen 4", "wait 1", "send UI HelpSubClose", "send UI PlayerSaveOk");
		// Waits until saving has finished and play (state 3) has resumed.
		Assert.True(Game.RunUntil(() => UI<bool>("ok_saving") && UI<int>("num_uistate") == 3));
		Assert.Equal(1f, UnityEngine.Time.timeScale);

		LaunchToTitle();
		Assert.Equal(5, GameData.BI.deadcount);

		foreach (var name in new[] { "BaseData", "PlayerData", "GameData" })
			File.Delete(Path.Combine(SaveFolder, name));
		LaunchToTitle();
		Assert.Equal(1, GameData.BI.deadcount);
	}
}
