using Master;
using UnityEngine;

public class NpcTests : Launch
{
	[Fact]
	public void ZombieHearsThePlayerAndWalksToWhereTheNoiseCameFrom()
	{
		LaunchToPlay();
		GameObject map = csManager.mapinfo[1, 1].map;
		Vector3 player = csManager.tr_player.position;
		map.SendMessage("InstanceGen", new object[] { 1, 5, 1, 0, map.transform.InverseTransformPoint(player + new Vector3(8f, 0f, 0f)), Vector3.zero });
		csZombie zombie = map.GetComponentsInChildren<csZombie>().Last();
		Run("wait 0.5");

		// The player's noise reaches characters by an overlap on layer 11, which placeholders are not on: it is sent as ActiveNoise sends it.
		zombie.gameObject.SendMessage("SendNoise", new object[] { player, 20f, "PLAYER" });
		Run("wait 7");

		Assert.Equal(csZombie.AIState.DetectInPos, zombie.AI_state);
		Assert.True(Vector3.Distance(zombie.transform.position, player) < 2f);

		// Out of the player's 40-unit range it stops moving and turns its prefab's path smoother off.
		var exceptions = new List<string>();
		Application.logMessageReceived += (text, stack, type) => { if (type == LogType.Exception) exceptions.Add(text); };
		zombie.transform.position = player + new Vector3(60f, 0f, 0f);
		Run("wait 2");

		Assert.Empty(exceptions);
		Assert.False(zombie.GetComponent<Pathfinding.SimpleSmoothModifier>().enabled);
	}
}
