/*
 * With no shelter set, the travel panel's shelter button moves the player to tile (150026, 150026)
 * and shows message 12. The top-right code and the map both read 02.650:02.650, and the map is
 * centred on x 150026.
 */
using Master;

public class TravelTests : Launch
{
	[Fact]
	public void WithNoShelterTheTravelPanelTakesThePlayerToTheFixedTileAndTheMapFollows()
	{
		LaunchToPlay();
		Run("send UI GoOtherOpen", "wait 0.5", "send UI HelpSubClose");
		Assert.Contains("UI/Root/GoOther/GoShelter/Label_In: Text 507", Game.Screen());

		Run("send UI GoShelterActive", "wait 6");
		Assert.Equal((150026, 150026), (csManager.mapinfo[1, 1].map_x, csManager.mapinfo[1, 1].map_z));
		Assert.Equal(1, GameData.PI.inout);
		Assert.Equal(12, UI<int>("num_messagethis"));
		Assert.Contains("UI/Root/BaseUI/TopRightUI/Label_Code: 02.650:02.650", Game.Screen());

		Run("send UI PlayerMessageClose", "send UI PlayerMapOpen", "wait 0.5", "send UI HelpSubClose");
		Assert.True(UI<bool>("ok_map"));
		Assert.Equal(150026, UI<int>("map_pos_x"));
		Assert.Contains("UI/Root/Map/Label_Code: 02.650:02.650", Game.Screen());
	}
}
