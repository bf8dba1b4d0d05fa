/*
 * Starts a later run from a save set inside a shelter building and enters defence mode from its
 * lab. The test buys one upgrade, lets a wave spawn and then leaves the round. UI state 101 is the
 * defence menu and 102 the running wave, and coins, defence zombies and the result screen are
 * checked at each stage.
 */
using Master;

public class DefenceTests : Launch
{
	/// A later run saved inside the player's shelter (building 101), with the lab opened.
	void LaunchInShelter()
	{
		LaunchToTitle();
		var none = new GameData.Vector3Save();
		// The new door item's building_conect names the building that becomes the shelter.
		string shelter = GameData.ItemDic[GameData.NewItem(5, none, none, 1, 101)].doorinfo.building_conect;
		Use.GetBuildingInfo(shelter).code = "15002.665:15002.659";
		GameData.PI.SetShelter(shelter, 30011, 30015);
		GameData.PI.SetMap(30011, 30015);
		GameData.PI.SetBuilding(shelter);
		GameData.PI.SetInOut(2);
		GameData.PI.SetFirstSave();
		GameData.BI.tutorial = GameData.BI.firstgame = GameData.BI.deadcount = 1;
		Use.MBOpen("LabolatoryOpen");
		// All three saves are written before the relaunch, so the next start loads the shelter,
		// the map tile and the in-building state set above.
		SaveLoad.SaveBi(); SaveLoad.SavePi(); SaveLoad.SaveGame();
		LaunchToTitle();
		Run("wait 8", "key Return", "wait 4");
	}

	[Fact]
	public void FromTheShelterLabAnUpgradeIsBoughtAWaveComesAndLeavingTheRoundShowsTheResult()
	{
		LaunchInShelter();
		var none = new GameData.Vector3Save();
		// Five coins are given, which the menu's coin label then reads as 5.
		Use.CCDH("1").GetItem(GameData.NewItem(2, none, none, 34, 5));

		Run("send UI GoDefenseOpen", "send UI GoDefense", "wait 5");
		Assert.Equal(101, UI<int>("num_uistate"));
		Assert.Contains("UI/Root/DefenceUI_Menu/CoinSub/Label: 5", Game.Screen());

		Run("send UI DefenceUpgrade 1", "send UI DefenceUpgradeChoice 1", "send UI DefenceUpgradeChoice 1", "send UI DefenceUpgradeClose");
		Assert.Equal(1, GameData.DI.upgrade[1, 1]);
		// One upgrade takes the coin count from 5 to 4.
		Assert.Equal(4, Use.CCDH("1").CountCal()[0]);

		Run("key F", "wait 14");
		Assert.Equal(102, UI<int>("num_uistate"));
		Assert.Equal(101f, Use.GIDW("101").durathis);
		Assert.Equal(10, csManager.mapinfo[1, 1].map.GetComponentsInChildren<csZombieDefence>().Length);
		// Ten defence zombies are on the map, and the label reads 0 kills out of 12.
		Assert.Contains("UI/Root/DefenceUI_Main/Label_Kill: 0/12", Game.Screen());

		Run("key C", "key Return", "wait 3");
		Assert.Equal(101, UI<int>("num_uistate"));
		Assert.NotNull(csManager.obj_player.GetComponent<csPlayer>());
		Assert.Empty(csManager.mapinfo[1, 1].map.GetComponentsInChildren<csZombieDefence>());
		// Leaving with C and Return brings back the menu and the player, clears the wave and shows
		// 0 on the result screen.
		Assert.Contains("UI/Root/Defence_Result/Result_0/Label_Text: 0", Game.Screen());
		Assert.Equal(1, GameData.DI.stage);
	}
}
