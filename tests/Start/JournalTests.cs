/*
 * Hands the player a picked-up note (type 6, index 302). It checks the note starts mission 501002,
 * shows in the journal as entry 302001 counted 1/1, and counts toward achievement 401006.
 */
using Master;

public class JournalTests : Launch
{
	[Fact]
	public void PickedUpNoteJoinsTheJournal_CountsForAnAchievement_AndStartsAMission()
	{
		LaunchToPlay();
		var note = GameData.NewItem(6, new GameData.Vector3Save(), new GameData.Vector3Save(), 302, 1);
		csManager.obj_player.SendMessage("GetDropObj", note);   // as csDropObj hands a picked-up note to the player
		Run("wait 1");

		Assert.Contains("UI/Root/Message/MissionTitleSub/Label_Title: Mission 501002", Game.Screen());

		// Menu page 7 is the journal; choice 2 opens the list that holds entry 302001.
		Run("send UI TotalMenuOpen 7", "send UI JournalChoice 2", "send UI JournalList 302001", "wait 1");
		Assert.Contains("UI/Root/Journal/ChoiceSub/Button_Choice_1/Label_Text_2: 1/1", Game.Screen());
		Assert.Contains("UI/Root/JournalInfo/Label_Title: Journal 302001 title", Game.Screen());
		Assert.Equal(2, GameData.JournalList["302001"]);

		Run("send UI TotalMenuOpen 8", "send UI AchievementListDown", "wait 1");
		Assert.Contains("UI/Root/Achievement/ListSub/Button_Choice_4/Label_Text_1: Achievement 401006(1)", Game.Screen());
	}
}
