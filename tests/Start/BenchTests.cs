using Master;

public class BenchTests : Launch
{
	[Fact]
	public void RepairAtTheBenchRaisesDurabilityAndTakesTheMaterial()
	{
		LaunchToPlay();
		var pos = new GameData.Vector3Save();
		string bench = GameData.NewItem(4, pos, pos, 52, 1), knife = GameData.NewItem(1, pos, pos, 1, 1), parts = GameData.NewItem(2, pos, pos, 37, 3);
		Use.GIDW(knife).durathis = Use.GIDW(knife).dura / 2;
		float before = Use.GIDW(knife).durathis;
		Use.CCDH("1").GetItem(knife);
		Use.CCDH("1").GetItem(parts);
		Use.CCDH("1").state_dexterity = 100;	// a failure chance of 0: the repair cannot break the knife

		csManager.obj_player.SendMessage("GetActiveObj", bench);	// what the bench's csActveObj sends when used
		Run("wait 1", "key Return");	// the bench help closes
		Assert.True(UI<bool>("ok_bench"));
		Run("send UI InventoryItem 1", "send UI InventoryBenchIn", "send UI RepairOk", "wait 1");

		Assert.True(Use.GIDW(knife).durathis > before);
		Assert.Equal(2, Use.GIDU(parts).amount);
	}
}
