/*
 * Checks that the first launch reaches the title with tables loaded, a player object and the three
 * save files written, and that a second launch reads usepro[0] back.
 */
using Master;

public class StartUpTests : Launch
{
	[Fact]
	public void LaunchBringsUpTheTitle_WithTheTablesAndNewSaves()
	{
		LaunchToTitle();

		Assert.True(Game.TitleUp);
		Assert.NotEmpty(BaseData.LocalData);
		Assert.NotEmpty(BaseData.MapList);
		Assert.NotNull(csManager.obj_player);
		foreach (var name in new[] { "BaseData", "PlayerData", "GameData" })
			Assert.True(File.Exists(Path.Combine(SaveFolder, name)));
		Assert.Contains(Game.Screen(), shown => shown.StartsWith("UI/Root/TitleUI/"));
	}

	[Fact]
	public void SecondLaunchLoadsTheSavesOfTheFirst()
	{
		LaunchToTitle();
		string saved = GameData.BI.usepro[0];

		LaunchToTitle();

		Assert.Equal(saved, GameData.BI.usepro[0]);
	}
}
