using Master;

public class SleepTests : Launch
{
	[Fact]
	public void SleepingFiveHoursAdvancesTheClock()
	{
		LaunchToPlay();
		// A bed in the world, as a building would hold it; the player uses it as csPlayer does.
		string bed = GameData.NewItem(4, new GameData.Vector3Save(), new GameData.Vector3Save(), 50, 1);
		csManager.obj_player.SendMessage("GetActiveObj", bed);
		Run("wait 1", "key Return"); // closes the sleep help that shows the first time
		Assert.True(UI<bool>("ok_sleep"));
		float before = Use.GetEI().time_day;
		int hour = Use.GetEI().time_hour;

		Run("send UI SleepUp 1", "send UI SleepUp 1", "send UI SleepUp 1", "send UI SleepUp 1", "send UI SleepUp 1",
			"key Return", "wait 4");

		Assert.False(UI<bool>("ok_sleep"));
		Assert.Equal((hour + 5) % 24, Use.GetEI().time_hour);
		Assert.InRange((Use.GetEI().time_day - before + 86400f) % 86400f, 5 * 3600f, 5 * 3600f + 200f);
		Assert.Equal(3, UI<int>("num_uistate"));
	}
}
