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

	[Fact]
	public void ABoxRefillsWithTheUseItemKindItsEntryNames()
	{
		LaunchToTitle();
		var here = new GameData.Vector3Save();
		string box = GameData.NewItem(4, here, here, 48, 1);
		Use.GIDA(box).carryitem.Clear();
		Use.GIDA(box).subinfo.Clear();
		Use.GIDA(box).subinfo.Add(new GameData.ActiveInfo { itemtype = 2, type = 104 });

		// What an opened box does for each 600 s of play it missed (csActveObj.SetActiveObjNum).
		for (int i = 0; i < 200; i++) GameData.AddItemGen(box);

		// About half the refills roll on the entry, and half of those give 1 to 4 of its kind.
		Assert.True(Use.GIDA(box).carryitem.Where(item => Use.GID(item).itemtype == 2 && Use.GIDU(item).type == 104).Sum(item => Use.GIDU(item).amount) > 40);
	}
}
