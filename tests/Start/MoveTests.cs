using UnityEngine;

public class MoveTests : Launch
{
	[Fact]
	public void HeldDirectionWalksThePlayer()
	{
		LaunchToPlay();
		Vector3 before = csManager.tr_player.position;

		PlayerLoopDriver.SetAxis("Horizontal", 1f);
		Run("wait 2");
		PlayerLoopDriver.SetAxis("Horizontal", 0f);
		Run("wait 1");

		Assert.True(Vector3.Distance(before, csManager.tr_player.position) > 3f);
		Assert.Equal(csHuman.ActionState.Idle, csManager.obj_player.GetComponent<csPlayer>().this_action);
	}
}
