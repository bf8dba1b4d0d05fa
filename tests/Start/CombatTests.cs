/*
 * Two combat tests, each launched into play, spawn a zombie on the centre map tile with the map's
 * InstanceGen message and hit it by sending AttackHit straight to it. The first fights until the
 * zombie dies and checks what its death leaves behind. The second checks one bomb hit's damage on
 * difficulty 3.
 */
using Master;
using UnityEngine;

public class CombatTests : Launch
{
	[Fact]
	public void SpaceDrawsTheWeaponAndHitsKillAZombieThatLeavesItsBag()
	{
		LaunchToPlay();
		GameObject map = csManager.mapinfo[1, 1].map;
		// The spawn point, 1.5 units ahead of the player, is converted into the map's local space
		// before it is passed to InstanceGen.
		Vector3 near = map.transform.InverseTransformPoint(csManager.tr_player.position + csManager.tr_player.forward * 1.5f);
		map.SendMessage("InstanceGen", new object[] { 1, 5, 1, 0, near, Vector3.zero });
		csZombie zombie = map.GetComponentsInChildren<csZombie>().Last();
		string key = zombie.num_mychar;
		// The zombie's name and the player's level and experience are read now, because the
		// zombie's record is removed on death and the asserts below compare against these values.
		int name = Use.CCDH(key).name, level = Use.CCDH("1").survivallevel, exp = Use.CCDH("1").survivalexp;

		Run("key Space", "wait 1");
		Assert.True(csManager.obj_player.GetComponent<csPlayer>().ok_weapon);

		// The swing's box cast finds no one (placeholders keep the default layer and tag): each hit is sent as the swing sends it.
		for (int i = 0; i < 50 && zombie.this_action != csHuman.ActionState.Dead; i++)
		{
			zombie.gameObject.SendMessage("AttackHit", new object[] { "Hand", csManager.obj_player, Use.CCDH("1").weaponslot[0], 10f, false });
			Run("wait 0.5");
		}

		Assert.False(GameData.CharDic.ContainsKey(key));
		// The zombie leaves a type-4, index-17 item that carries its name.
		Assert.Contains(GameData.ItemDic.Values, item => item.itemtype == 4 && item.activeinfo.index == 17 && item.activeinfo.name == name);
		Assert.True(Use.CCDH("1").ActiveBuff(11));
		Assert.True(Use.CCDH("1").survivallevel > level || Use.CCDH("1").survivalexp > exp);
	}

	[Fact]
	public void OnDifficulty3ABombTakesSeventyPercentOfItsDamageFromAZombie()
	{
		LaunchToPlay();
		GameData.BI.difficulty = 3;
		GameObject map = csManager.mapinfo[1, 1].map;
		map.SendMessage("InstanceGen", new object[] { 1, 5, 1, 0, map.transform.InverseTransformPoint(csManager.tr_player.position + csManager.tr_player.forward * 5f), Vector3.zero });
		string key = map.GetComponentsInChildren<csZombie>().Last().num_mychar;
		float life = Use.CCDH(key).life;

		map.GetComponentsInChildren<csZombie>().Last().gameObject.SendMessage("AttackHit", new object[] { "Gun", csManager.obj_player, "Bomb", 20f, true });

		// For example, with gunreg 0.5 the expected loss is 20 × 0.5 × 0.7 = 7, so a life of 100
		// should end at 93, compared to three decimal places.
		Assert.Equal(life - 20f * (1f - Use.CCDH(key).gunreg) * 0.7f, Use.CCDH(key).life, 3);
	}
}
