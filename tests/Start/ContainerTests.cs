using Master;

public class ContainerTests : Launch
{
	[Fact]
	public void TakingAllFromABoxMovesItsItemsToTheBag()
	{
		LaunchToPlay();
		var here = new GameData.Vector3Save();
		string box = GameData.NewItem(4, here, here, 48, 1);
		string food = GameData.NewItem(2, here, here, 44, 2);
		GameData.BoxIn(box, food);
		GameData.BoxIn(box, GameData.NewItem(2, here, here, 34, 3));
		// What the box in the world hands the player once it is opened (csActveObj.Active).
		csManager.obj_player.SendMessage("GetActiveObj", box);
		Run("wait 0.5", "send UI HelpSubClose");
		Assert.True(UI<bool>("ok_box"));

		Run("send UI BoxGetAllAll", "wait 0.5");

		Assert.Empty(Use.GIDA(box).carryitem);
		Assert.Contains(food, Use.CCDH("1").carryitem);
		Assert.Equal(3, Use.CCDH("1").CountCal()[0]);
		Assert.False(UI<bool>("ok_box"));
	}
}
