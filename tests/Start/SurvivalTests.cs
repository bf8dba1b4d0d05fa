using Master;

public class SurvivalTests : Launch
{
	[Fact]
	public void StarvingToDeathShowsTheDeadScreenAndRestartBringsPlayBack()
	{
		LaunchToPlay();
		// Starving, with the last of the wounds' reserve: the human tic wears it down to nothing.
		Use.CCDH("1").steminahungry = 0f;
		Use.CCDH("1").lifewound = 0.01f;
		Run("wait 12");

		Assert.Equal(0f, Use.CCDH("1").life);
		Assert.Equal(2, GameData.BI.deadcount);
		Assert.Equal(5, UI<int>("num_uistate"));
		Assert.True(Game.Root.transform.Find("UI/Root/Dead/Button_ReStart").gameObject.activeInHierarchy);

		Run("key Return", "wait 15");
		Assert.Equal(1, UI<int>("num_uistate"));
		Run("key Return", "wait 5");

		Assert.Equal(3, UI<int>("num_uistate"));
		Assert.True(Use.CCDH("1").life > 0f);
		Assert.NotEqual(csHuman.ActionState.Dead, csManager.obj_player.GetComponent<csPlayer>().this_action);
	}
}
