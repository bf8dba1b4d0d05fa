using Master;
using UnityEngine;

public class TradeTests : Launch
{
	[Fact]
	public void TraderAnswersTheWalkUpAndReturnDealsTheProposal()
	{
		LaunchToPlay();
		GameObject map = csManager.mapinfo[1, 1].map;
		map.SendMessage("InstanceGen", new object[] { 1, 6, 1, 0, map.transform.InverseTransformPoint(csManager.tr_player.position + new Vector3(0f, 0f, 1.5f)), Vector3.zero });
		csTrader trader = map.GetComponentsInChildren<csTrader>().Last();
		var pos = new GameData.Vector3Save();
		string stack = GameData.NewItem(2, pos, pos, 8, 5), knife = GameData.NewItem(1, pos, pos, 1, 1);
		Use.CCDH(trader.num_mychar).carryitem.RemoveAll(item => item != Use.CCDH(trader.num_mychar).weaponslot[0]);
		Use.CCDH(trader.num_mychar).GetItem(stack);
		Use.CCDH(trader.num_mychar).tradestate = 1;	// it keeps melee weapons, so it wants the knife and offers the stack
		Use.CCDH("1").GetItem(knife);

		// Where the player's walk-up ends (csHuman's Trade state): beside a trader that waits for trade.
		trader.AI_state = csTrader.AIState.TradeWait;
		var player = csManager.obj_player.GetComponent<csPlayer>();
		player.obj_target = trader.gameObject;
		player.this_action = csHuman.ActionState.Trade;
		player.this_actionsub = csHuman.ActionStateSub.TradeActive;
		Run("wait 1");
		Assert.True(UI<bool>("ok_trade"));

		Run("key Return", "key Return", "wait 1");	// closes the trade help, then deals
		Assert.Contains(knife, Use.CCDH(trader.num_mychar).carryitem);
		Assert.DoesNotContain(knife, Use.CCDH("1").carryitem);
		Assert.Contains(Use.CCDH("1").carryitem, item => Use.GID(item).itemtype == 2 && Use.GIDU(item).index == 8);
		Assert.Equal(-1, Use.CCDH(trader.num_mychar).tradeproposal);
		Assert.False(UI<bool>("ok_trade"));
		Assert.Equal(csHuman.ActionState.Idle, player.this_action);
		Assert.NotEqual(csTrader.AIState.TradeActive, trader.AI_state);
	}
}
