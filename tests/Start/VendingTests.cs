/*
 * Gives the player five coins (kind 34), opens a vending machine as its world object would, and
 * buys the offer in slot 1.
 */
using Master;

public class VendingTests : Launch
{
	[Fact]
	public void BuyingFromAVendingMachinePaysWithCoins()
	{
		LaunchToPlay();
		var here = new GameData.Vector3Save();
		string machine = GameData.NewItem(4, here, here, 49, 1);
		Use.CCDH("1").GetItem(GameData.NewItem(2, here, here, 34, 5));
		// What the machine in the world hands the player once it is opened (csActveObj.Active).
		csManager.obj_player.SendMessage("GetActiveObj", machine);
		Run("wait 0.5", "send UI HelpSubClose");
		// The offer is read before buying, so its price and kind can be checked afterwards.
		string offer = UI<string[]>("num_vendingitemnum")[1];

		Run("send UI VendingGet 1", "wait 0.5");

		// For example, an offer priced 2 leaves 5 − 2 = 3 coins in CountCal()[0].
		Assert.Equal(5 - Use.GIDU(offer).price, Use.CCDH("1").CountCal()[0]);
		Assert.Contains(Use.CCDH("1").carryitem, id => Use.GID(id).itemtype == 2 && Use.GIDU(id).index == Use.GIDU(offer).index);
		Assert.Contains("UI/Root/Vending/VendingSub_1/Label_Name: Item 44", Game.Screen());
	}
}
