/*
 * Drives a launched game through the offer shown for an offer object. Changing the offer costs one
 * of the ten coins carried, and accepting it puts the offered item in player 1's bag and clears
 * ok_ad.
 */
using Master;

public class AdTests : Launch
{
	/// <summary>
	/// Counts the bag's contents: type-2 items count by their amount, and every other item counts
	/// as one.
	/// </summary>
	static int CarriedUnits() =>
		Use.CCDH("1").carryitem.Sum(item => Use.GID(item).itemtype == 2 ? Use.GIDU(item).amount : 1);

	[Fact]
	public void OfferChangesForTheShownCoinsAndIsTakenIntoTheBag()
	{
		LaunchToPlay();
		var coins = GameData.NewItem(2, new GameData.Vector3Save(), new GameData.Vector3Save(), 34, 10);
		Use.CCDH("1").GetItem(coins);
		var offerObj = GameData.NewItem(4, new GameData.Vector3Save(), new GameData.Vector3Save(), 51, 0);
		csManager.obj_player.SendMessage("GetActiveObj", offerObj);   // as csActveObj hands a clicked offer object to the player
		string first = GameData.AI.num_item;
		Assert.Contains("UI/Root/Ad/ChangeSub/Label_Coin: [32C832]1[-](10)", Game.Screen());

		Run("send UI AdChangeActive", "wait 1");
		Assert.NotEqual(first, GameData.AI.num_item);
		Assert.Equal(9, Use.GIDU(coins).amount);

		var offered = GameData.ItemDic[GameData.AI.num_item];
		int before = CarriedUnits();
		Run("send UI AdViewActive", "wait 1");
		Assert.Equal(before + (offered.itemtype == 2 ? offered.useiteminfo.amount : 1), CarriedUnits());
		Assert.Equal(0, GameData.AI.ok_ad);
		Assert.False(UI<bool>("ok_ad"));
	}
}
