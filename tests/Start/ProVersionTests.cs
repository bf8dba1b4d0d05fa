/*
 * Clears the pro-version slot, then walks the store page (menu 10) through buy, donate and
 * restore. It checks the store is not ready, the slot lacks the unlock name and the locked text
 * shows.
 */
using Master;

public class ProVersionTests : Launch
{
	[Fact]
	public void BuyingDonatingAndRestoringThroughTheUnpaidStoreLeaveTheProVersionLocked()
	{
		LaunchToPlay();
		int slot = SafeData.GetSafeMatch(9);
		GameData.BI.usepro[slot] = string.Empty;   // a player who has not bought the pro version

		Run("send UI TotalMenuOpen 10", "send UI GetProversion", "send UI GetDonatePop", "send UI GetDonate",
			"send UI GetRestoreActive", "wait 2");

		Assert.False(UseIAP.isReady);
		Assert.NotEqual(BaseData.GetName(slot), GameData.BI.usepro[slot]);
		Assert.Contains("UI/Root/FullVersion/Info/Label_Open: Text 987", Game.Screen());
	}
}
