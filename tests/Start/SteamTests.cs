/*
 * Launches the Windows Steam build and checks that the Steam manager under the root is the live,
 * initialised instance, and that the save key is Game.KeyOf(3) rather than Game.KeyOf(2).
 */
using Master;

public class SteamTests : Launch
{
	[Fact]
	public void SteamBuildSignsInToSteamAndKeysTheSavesWithTheSteamSlot()
	{
		FreshProcess();
		Game.Launch(Game.FindData(AppContext.BaseDirectory), Path.Combine(Folder, "Game"), BaseData.BUILDTYPE.Windows_Steam);
		Assert.True(Game.RunUntilTitle());

		var steam = Game.Root.transform.Find("Steam").GetComponent<csSteamManager>();
		Assert.Same(steam, csSteamManager.instance);
		Assert.True(steam.m_bInitialized);
		Assert.Equal(Game.KeyOf(3), SaveLoad.save_key);
		Assert.NotEqual(Game.KeyOf(2), SaveLoad.save_key);
	}
}
