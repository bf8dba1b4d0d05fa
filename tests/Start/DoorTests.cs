/*
 * Places a horror-house door (item 272) on the centre tile and has the player use it. Without its
 * journal, message 27 shows, the HorrorHouse flag opens and inout stays 1.
 */
using Master;
using UnityEngine;

public class DoorTests : Launch
{
	[Fact]
	public void TheHorrorHouseDoorStaysLockedWithoutItsJournalAndMarksTheHouse()
	{
		LaunchToPlay();
		var none = new GameData.Vector3Save();
		string door = GameData.NewItem(5, none, none, 3, 272);
		// The door's object comes from the bank and is parented under the tile's Obj node.
		GameObject obj = csBank.BankInOut(Use.ItemBankName(2, door, 5), 2);
		obj.transform.SetParent(csManager.mapinfo[1, 1].map.transform.Find("Obj"));
		obj.SetActive(true);

		csManager.obj_player.SendMessage("DoorActive", new object[] { door, obj });	// what the door's csDoorObj sends when used
		Run("wait 1");

		Assert.True(UI<bool>("ok_message"));
		Assert.Equal(27, UI<int>("num_messagethis"));
		Assert.True(Use.isMBOpen("HorrorHouse"));
		Assert.Equal(1, GameData.PI.inout);
	}
}
