/*
 * Holds the horizontal axis for two seconds, then checks the player walked over 3 units and
 * returned to Idle.
 */
using UnityEngine;

public class MoveTests : Launch
{
	[Fact]
	public void HeldDirectionWalksThePlayer()
	{
		LaunchToPlay();
		Vector3 before = csManager.tr_player.position;

		Run("axis Horizontal 1", "wait 2", "axis Horizontal 0", "wait 1");

		Assert.True(Vector3.Distance(before, csManager.tr_player.position) > 3f);
		Assert.Equal(csHuman.ActionState.Idle, csManager.obj_player.GetComponent<csPlayer>().this_action);
	}
}
