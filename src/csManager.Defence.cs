/*
 * Moves the player between the shelter building and a defence map, runs one defence round there,
 * and drives the weather and light while the round lasts. DefenceOutRoom_Co rebuilds the 3x3
 * mapinfo grid around the shelter's map coordinates and places the player at the shelter's inward
 * door. DefenceStart_Co swaps csPlayer for csPlayerDefence, sets the weather for the stage, frames
 * the camera and starts the spawn loop. DefenceEnd and DefenceEnd_Co reverse the swap, put the
 * player back in buildinginfo's building, apply Clear or Fail and hand out the coin item. Each
 * transition holds ok_game false until its last step, and all of them share mapinfo, buildinginfo
 * and the Master.Use records.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PigeonCoopToolkit.CursorControl;

public partial class csManager : MonoBehaviour
{
	#region 골목수비함수
	/// <summary>
	/// Leaves the current place for the shelter building. It returns every map tile, rebuilds the
	/// grid on the shelter's coordinates and waits until each tile reports loaded. Then it replaces
	/// the building in buildinginfo with the shelter and spawns the player at its Door_In door.
	/// </summary>
	IEnumerator DefenceOutRoom_Co()
	{
		// ok_game is set true again only on the last line of the full sequence.
		ok_game = false;
		obj_uiboss.SendMessage("PadeOnOff", true);
		ActiveAudio(new object[] { "DoorOpen", tr_player, true, false });
		yield return new WaitForSeconds(0.5f);		

		// A null or empty shelter id means there is no shelter building, so the rest of the
		// sequence is left to GoShelter.
		if (Master.Use.GetPI().shelter_building_d == null || Master.Use.GetPI().shelter_building_d == string.Empty)
		{
			obj_uiboss.SendMessage("BaseUIChange", 1);
			GoShelter();
			yield break;
		}
		else
		{
			// Run_0 plays for every shelter building except the one whose building info index is
			// 122.
			if (Master.Use.GetBuildingInfo(Master.Use.GetPI().shelter_building_d).index != 122)
			{
				ActiveAudio(new object[] { "Run_0", tr_player, true, false });
			}
		}

		obj_uiboss.SendMessage("PadeOnOff", false);
		obj_uiboss.SendMessage("LoadingOnOffInstance", true);
		obj_uiboss.SendMessage("BaseUIChange", 1);

		// SendMessage calls ReturnBank on each existing tile at once. The two frames that follow
		// pass before the grid entries are replaced.
		for (int i = 0; i < 3; i++)
		{
			for (int j = 0; j < 3; j++)
			{
				if (mapinfo[i, j].map != null)
				{
					mapinfo[i, j].map.SendMessage("ReturnBank");
				}
			}
		}
		yield return null;
		yield return null;
		for (int i = 0; i < 3; i++)
		{
			for (int j = 0; j < 3; j++)
			{
				// New MapInfo objects replace all nine entries, so no cell keeps its old map
				// reference.
				mapinfo[i, j] = new MapInfo();
				mapinfo[i, j].Reset();
			}
		}
		yield return new WaitForSeconds(0.5f);

		int shelter_mapx = Master.Use.GetPI().shelter_mapx_d;
		int shelter_mapz = Master.Use.GetPI().shelter_mapz_d;
		// The center cell takes the shelter's map coordinates. Yielding on StartCoroutine waits
		// for MapLoadingCenterPos_Co to finish before StartMapGen_Co starts.
		mapinfo[1, 1].SetPosition(shelter_mapx, shelter_mapz);
		yield return StartCoroutine("MapLoadingCenterPos_Co");
		yield return StartCoroutine("StartMapGen_Co");

		// target counts the cells holding a map, and count counts those whose csMap has ok_loading
		// set. For example, with 7 maps and 5 loaded it waits a frame, and it breaks at 7 of 7.
		// With no maps at all, target is 0 and the loop exits at once.
		while (true)
		{
			int count = 0;
			int target = 0;
			for (int i = 0; i < 3; i++)
			{
				for (int j = 0; j < 3; j++)
				{
					if (mapinfo[i, j].map != null)
					{
						target++;
					}
				}
			}
			for (int i = 0; i < 3; i++)
			{
				for (int j = 0; j < 3; j++)
				{
					if (mapinfo[i, j].map != null && mapinfo[i, j].map.GetComponent<csMap>().ok_loading == true)
					{
						count++;
					}
				}
			}
			if (count >= target)
				break;
			else
				yield return null;
		}

		yield return null;
		yield return null;

		// inout is set to -100 and the player is parked under obj_houseboss while the old building
		// is swapped out. inout becomes Bank_In once the door is found.
		Master.Use.GetPI().SetInOut(-100);
		tr_player.SetParent(obj_houseboss.transform);

		// The shelter id is recorded as the last door. The old building object is returned and its
		// record reset two frames later, then a building for the same id is generated and stored
		// in buildinginfo.
		string num_building = Master.Use.GetPI().shelter_building_d;
		Master.Use.GetPI().SetLastDoor(num_building);
		obj_uiboss.SendMessage("MapBuildingIn", Master.Use.GetBuildingInfo(num_building).code);
		buildinginfo.building.SendMessage("ReturnBank");
		yield return null;
		yield return null;
		buildinginfo.Reset();
		// 도어 밑에 빌딩 생성
		buildinginfo.SetNum(num_building);
		GameObject obj_building = BuildingGen(num_building);
		buildinginfo.SetBuildingObj(obj_building);

		GameObject obj = null;
		Transform obj_door = null;
		Vector3 doorpos = Vector3.zero;
		// Each child named DoorObj under the building's "Obj" node is tied to this building, with
		// its connection cleared. The first door of type Door_In becomes the spawn door, sets
		// inout and the building id, and ends the scan, so later doors are not relinked.
		for (int i = 0; i < obj_building.transform.Find("Obj").childCount; i++)
		{
			obj = obj_building.transform.Find("Obj").GetChild(i).gameObject;
			if (obj.name == "DoorObj")
			{
				string num_door = obj.GetComponent<csDoorObj>().num_myitem;
				Master.Use.GIDD(num_door).building_this = num_building;
				Master.Use.GIDD(num_door).building_conect = string.Empty;
				if (Master.Use.GIDD(num_door).type == (int)Const.Building.ItemType.Door_In)
				{
					obj_door = obj.transform;
					doorpos = obj.transform.position;
					Master.Use.GetPI().SetInOut((int)Const.Building.InOut.Bank_In);
					Master.Use.GetPI().SetBuilding(buildinginfo.num_building);
					break;
				}
			}
		}

		// The building must contain a Door_In door, because obj_door is still null here otherwise.
		obj_door.SendMessage("SetMarker");
		// The player goes under the building's "Char" node, taking the door's local position and
		// only its yaw, at unit scale. The camera follows the player, and the ambient sound sits
		// at the door's world position.
		tr_player.SetParent(obj_building.transform.Find("Char"));
		tr_player.transform.localPosition = obj_door.transform.localPosition;
		tr_player.transform.localEulerAngles = new Vector3(0, obj_door.transform.localEulerAngles.y, 0);
		tr_player.transform.localScale = new Vector3(1, 1, 1);
		tr_camerasys.position = tr_player.position;
		tr_envirsoundsys.position = doorpos;

		yield return new WaitForSeconds(0.2f);

		obj_pathsys.SendMessage("ActiveBuildingScan");

		// The Circle_In transition and the door sound come before the last fade. After 0.5 s the
		// player is bound to the building, movement is enabled and the fade and loading screen are
		// removed.
		num_trans = (int)Const.Effect.Transition.Circle_In;
		ActiveAudio(new object[] { "DoorClose", tr_player, true, false });
		obj_uiboss.SendMessage("PadeOnOff", true);
		yield return new WaitForSeconds(0.5f);
		obj_player.SendMessage("SetThis", message(buildinginfo.building, true));
		obj_player.SendMessage("SetMove");
		obj_uiboss.SendMessage("PadeOnOff", false);
		obj_uiboss.SendMessage("LoadingOnOffInstance", false);
		// 게임 시작
		ok_game = true;
	}

	/// <summary>
	/// Starts DefenceStart_Co by name, like the other coroutines here.
	/// </summary>
	void DefenceStart()
	{
		StartCoroutine("DefenceStart_Co");
	}

	/// <summary>
	/// Moves the player from the field onto the defence map held in mapinfo[1, 1] and starts a
	/// round. The order is: fade, park the player, set the environment and the defence objects,
	/// swap the player component, rescan paths, place the player and camera, then start the spawn
	/// loop and the battle music.
	/// </summary>
	IEnumerator DefenceStart_Co()
	{
		ok_game = false;
		obj_uiboss.SendMessage("PadeOnOff", true);
		ActiveAudio(new object[] { "Manhole_0", tr_player, true, false });
		yield return new WaitForSeconds(0.5f);			

		// The player is parked high above the field, at y 500 under obj_fieldboss, while the map
		// is prepared. The camera is reset to the origin.
		Master.Use.GetPI().SetInOut(-100);
		Master.Use.GetPI().SetBuilding(string.Empty);
		obj_player.transform.SetParent(obj_fieldboss.transform);
		obj_player.transform.position = new Vector3(0, 500, 0);

		yield return new WaitForSeconds(1f);
		yield return null;

		tr_camerasys.position = Vector3.zero;
		yield return null;

		// inout has to be DefenceMap before SetEnvironDefence runs, because the RainTicDefence
		// call inside it chooses pitch and fade speed from inout.
		Master.Use.GetPI().SetInOut((int)Const.Building.InOut.DefenceMap);
		SetEnvironDefence();
		LightTicDefence();
		mapinfo[1, 1].map.SendMessage("LightActive");
		mapinfo[1, 1].map.SendMessage("DefenceObjectGen");
		Master.Use.TimeCheck = 0;

		// 플레이어 수호 포션 상태로 변경
		Destroy(obj_player.GetComponent<csPlayer>());
		// Destroy on the line above takes effect at the end of the frame, so csPlayer and
		// csPlayerDefence both sit on the object until then. The collider grows to radius 3.1 and
		// becomes a trigger.
		obj_player.AddComponent<csPlayerDefence>();
		obj_player.GetComponent<CapsuleCollider>().radius = 3.1f;
		obj_player.GetComponent<CapsuleCollider>().isTrigger = true;
		Master.GameData.SetDefence();
		obj_player.SendMessage("SetCharNumNew", "2");
		// The path system is set to the field, then scanning starts after 0.2 s.
		obj_pathsys.SendMessage("SetField");
		yield return new WaitForSeconds(0.2f);
		obj_pathsys.SendMessage("StartScan");
		num_trans = 0;

		MapLightChange();
		obj_uiboss.SendMessage("DefenceStartInit");

		// After SetThis binds the player to the defence map, the player is placed at local (0,
		// -0.2, 0). The sound, rain and mist systems follow the player's position.
		obj_player.SendMessage("SetThis", message(mapinfo[1, 1].map, false));
		obj_player.transform.localPosition = new Vector3(0, -0.2f, 0);
		tr_envirsoundsys.position = obj_player.transform.position;
		tr_rainsys.position = obj_player.transform.position;
		tr_mistsys.position = obj_player.transform.position;

		// The camera offset uses the same stage % 6 key as the spawn side in
		// DefenceStartActive_Co. For example, stage 8 gives 2 and the offset (-10.5, 0, -1.5). A
		// negative stage gives a negative remainder that matches no case and leaves the camera
		// unshifted.
		int mapnum = Master.Use.GetDI().stage % 6;
		tr_camerasys.position = new Vector3(obj_player.transform.position.x, -0.2f, obj_player.transform.position.z);
		switch (mapnum)
		{
			case 1:
				tr_camerasys.position += new Vector3(0, 0, -9);
				break;
			case 2:
				tr_camerasys.position += new Vector3(-10.5f, 0, -1.5f);
				break;
			case 3:
				tr_camerasys.position += new Vector3(12, 0, 2.5f);
				break;
			case 4:
				tr_camerasys.position += new Vector3(-5, 0, -5);
				break;
			case 5:
				tr_camerasys.position += new Vector3(0, 0, 0);
				break;
			case 0:
				tr_camerasys.position += new Vector3(0, 0, 0);
				break;
		}

		// After 0.7 s the player gets GameStart and SetMove, the fade lifts and the spawn loop and
		// battle music start.
		yield return new WaitForSeconds(0.7f);
		obj_player.SendMessage("GameStart");
		obj_player.SendMessage("SetMove");
		obj_uiboss.SendMessage("PadeOnOff", false);

		StartCoroutine("DefenceStartActive_Co");
		ActiveMusic(new object[] { "Battle", (int)Const.Define.MusicCode.Defence });
		ok_game = true;
	}

	/// <summary>
	/// One defence round, started by DefenceStart_Co and stopped by DefenceEnd or DefenceDead. The
	/// round is cleared at stage * 2 + 10 kills. Zombies come one a second, at most ten alive, from
	/// the ten vec_gen points of one side, chosen by stage % 6 as the camera offsets in
	/// DefenceStart_Co frame it: 1 south, 2 west, 3 east, 4 south or west, 5 and 0 any side.
	/// </summary>
	IEnumerator DefenceStartActive_Co()
	{
		// These shared round counters are reset before the loop. num_defence_kill is raised
		// outside this code and read back on each tick.
		Master.Use.GetDIG().ok_clear = false;
		Master.Use.GetDIG().num_defence_kill = 0;
		Master.Use.GetDIG().num_defence_coin = 0;
		// For example, stage 3 gives a limit of 3 * 2 + 10 = 16.
		num_defence_limit = Master.Use.GetDI().stage * 2 + 10;
		Master.Use.GetDIG().num_defence_limit = num_defence_limit;
		int num_gen = 0;
		while (true)
		{
			num_defence_kill = Master.Use.GetDIG().num_defence_kill;
			if (num_defence_kill >= num_defence_limit)
			{
				Master.Use.GetDIG().ok_clear = true;
				obj_uiboss.SendMessage("DefenceClear");
				yield break;
			}
			// num_gen - num_defence_kill is the number spawned but not yet killed. Spawning stops
			// for good once num_gen reaches the limit, so at stage 0 exactly 10 are made.
			if (num_gen < num_defence_limit && num_gen - num_defence_kill < 10)
			{
				switch (Master.Use.GetDI().stage % 6)
				{
					case 1:
						num_defence_stagedir = 0;
						break;
					case 2:
						num_defence_stagedir = 1;
						break;
					case 3:
						num_defence_stagedir = 2;
						break;
					case 4:
						num_defence_stagedir = UnityEngine.Random.Range(0, 2);
						break;
					default:
						num_defence_stagedir = UnityEngine.Random.Range(0, 3);
						break;
				}
				// UnityEngine.Random.Range with int arguments excludes the maximum, so the column
				// is 0 to 9. The side is 0 or 1 for case 4 and 0 to 2 by default.
				mapinfo[1, 1].map.SendMessage("InstanceGen", message(1, 7, 0, 0, vec_gen[num_defence_stagedir, UnityEngine.Random.Range(0, 10)], Vector3.zero));
				num_gen++;
			}
			// The loop ticks once a second, so clearing can lag up to a second behind the final
			// kill.
			yield return new WaitForSeconds(1f);
		}
	}

	/// <summary>
	/// Sent by csPlayerDefence when the barrier breaks: no more zombies come, ok_clear stays false
	/// and the UI shows the failure.
	/// </summary>
	void DefenceDead()
	{
		StopCoroutine("DefenceStartActive_Co");
		obj_uiboss.SendMessage("DefenceDead");
	}

	/// <summary>
	/// Stops spawning and runs DefenceEnd_Co. The same teardown serves both outcomes, which are
	/// told apart by ok_clear.
	/// </summary>
	void DefenceEnd()
	{
		StopCoroutine("DefenceStartActive_Co");
		StartCoroutine("DefenceEnd_Co");
	}

	/// <summary>
	/// Returns from the defence map to the building, reversing the setup in DefenceStart_Co. The
	/// sounds depend on ok_clear. Clear or Fail is applied only after ok_game is true again, and
	/// then the coin reward is granted.
	/// </summary>
	IEnumerator DefenceEnd_Co()
	{
		ok_game = false;
		obj_uiboss.SendMessage("PadeOnOff", true);
		// Path scanning, music, player detection and weapon input are stopped before anything is
		// moved.
		obj_pathsys.SendMessage("StopScan");
		ActiveMusic(new object[] { "MusicOff", 0 });
		obj_player.SendMessage("DetectionClear");
		obj_player.SendMessage("WeaponInput");

		if (Master.Use.GetDIG().ok_clear)
		{
			ActiveAudio(new object[] { "DoorOpen", tr_player, true, false });
		}
		else
		{
			ActiveAudio(new object[] { "Manhole_0", tr_player, true, false });
		}
		yield return new WaitForSeconds(0.5f);			
		yield return new WaitForSeconds(0.5f);
		// The normal SetEnviron and LightTic replace the defence weather and lighting.
		SetEnviron();
		LightTic();
		obj_uiboss.SendMessage("BaseUIChange", 2);
		// inout passes through -100 and is then set to 8 before the defence map returns its
		// objects with ReturnBankDefence.
		Master.Use.GetPI().SetInOut(-100);
		Master.Use.GetPI().SetBuilding(string.Empty);
		tr_player.SetParent(obj_houseboss.transform);

		Master.Use.GetPI().SetInOut(8);
		mapinfo[1, 1].map.SendMessage("ReturnBankDefence");

		// Reverses the swap made in DefenceStart_Co. The collider goes back to radius 0.75 as a
		// solid body, character "1" is restored, and parameters are reset before GameStart.
		Destroy(obj_player.GetComponent<csPlayerDefence>());
		obj_player.AddComponent<csPlayer>();
		obj_player.GetComponent<CapsuleCollider>().radius = 0.75f;
		obj_player.GetComponent<CapsuleCollider>().isTrigger = false;
		obj_player.SendMessage("SetCharNumNew", "1");
		obj_player.SendMessage("ResetParameters");
		obj_player.SendMessage("GameStart");
		// The player returns to a fixed spot in buildinginfo's building, local (-1.5, 0, -1.5)
		// facing -135°, not to a door. The building must still be the one loaded before the round.
		tr_player.SetParent(buildinginfo.building.transform.Find("Char"));
		tr_player.localPosition = new Vector3(-1.5f, 0, -1.5f);
		tr_player.localEulerAngles = new Vector3(0, -135, 0);
		tr_player.localScale = new Vector3(1, 1, 1);
		tr_camerasys.position = tr_player.position;
		// The ambient sound system is moved to (0, -500, 50), away from the scene.
		tr_envirsoundsys.position = new Vector3(0, -500, 50);
		yield return null;
		obj_uiboss.SendMessage("DefenceInit");

		yield return new WaitForSeconds(0.2f);

		// DoorClose plays only after a clear, matching the DoorOpen chosen earlier.
		num_trans = (int)Const.Effect.Transition.Circle_In;
		if (Master.Use.GetDIG().ok_clear)
		{
			ActiveAudio(new object[] { "DoorClose", tr_player, true, false });
		}
		yield return new WaitForSeconds(0.5f);

		obj_player.SendMessage("SetThis", message(buildinginfo.building, true));
		obj_uiboss.SendMessage("PadeOnOff", false);
		// 게임 시작
		ok_game = true;

		// Clear or Fail runs first, and the coin count is read after it.
		if (Master.Use.GetDIG().ok_clear)
		{
			Master.Use.GetDIG().Clear();
		}
		else
		{
			Master.Use.GetDIG().Fail();
		}

		// The reward is a MATERIAL item of code 34 whose amount is num_defence_coin, given to
		// CCDH("1"), with v3s passed for both vector arguments.
		string num_item = Master.GameData.NewItem((int)Const.Item.ITEM_LIST.MATERIAL, v3s, v3s, 34, Master.Use.GetDIG().num_defence_coin);
		Master.Use.CCDH("1").GetItem(num_item);
		obj_uiboss.SendMessage("DefenceResult");
	}

	/// <summary>
	/// Sets fixed weather for stage % 9. time_day is in seconds, time_hour is its whole hours, and
	/// num_daynight is 1 for hours 4 to 19. The intensities are then cached and one environment
	/// tick runs.
	/// </summary>
	void SetEnvironDefence()
	{
		// This key is stage % 9 while the spawn side uses stage % 6, so the two cycle
		// independently. Stage 9 gives weather case 0 but spawn side case 3.
		int mapnum = Master.Use.GetDI().stage % 9;
		switch (mapnum)
		{
			case 1:
				// 36000 s gives hour 10, so this case is day.
				Master.Use.GetEID().time_day = (int)(60 * 60 * 10f);
				Master.Use.GetEID().time_hour = (int)(Master.Use.GetEID().time_day / 3600);
				if (Master.Use.GetEID().time_hour >= 4 && Master.Use.GetEID().time_hour <= 19)
					Master.Use.GetEID().num_daynight = 1;
				else
					Master.Use.GetEID().num_daynight = 0;
				Master.Use.GetEID().brightstate = 6;
				Master.Use.GetEID().rainstate = (int)Const.Env.Rain.Light;
				Master.Use.GetEID().miststate = (int)Const.Env.Mist.Light;
				break;
			case 2:
				Master.Use.GetEID().time_day = (int)(60 * 60 * 10f);
				Master.Use.GetEID().time_hour = (int)(Master.Use.GetEID().time_day / 3600);
				if (Master.Use.GetEID().time_hour >= 4 && Master.Use.GetEID().time_hour <= 19)
					Master.Use.GetEID().num_daynight = 1;
				else
					Master.Use.GetEID().num_daynight = 0;
				Master.Use.GetEID().brightstate = 3;
				Master.Use.GetEID().rainstate = (int)Const.Env.Rain.Medium;
				Master.Use.GetEID().miststate = (int)Const.Env.Mist.Light;
				break;
			case 3:
				Master.Use.GetEID().time_day = (int)(60 * 60 * 7f);
				Master.Use.GetEID().time_hour = (int)(Master.Use.GetEID().time_day / 3600);
				if (Master.Use.GetEID().time_hour >= 4 && Master.Use.GetEID().time_hour <= 19)
					Master.Use.GetEID().num_daynight = 1;
				else
					Master.Use.GetEID().num_daynight = 0;
				Master.Use.GetEID().brightstate = 5;
				Master.Use.GetEID().rainstate = (int)Const.Env.Rain.Light;
				Master.Use.GetEID().miststate = (int)Const.Env.Mist.Light;
				break;
			case 4:
				Master.Use.GetEID().time_day = (int)(60 * 60 * 17);
				Master.Use.GetEID().time_hour = (int)(Master.Use.GetEID().time_day / 3600);
				if (Master.Use.GetEID().time_hour >= 4 && Master.Use.GetEID().time_hour <= 19)
					Master.Use.GetEID().num_daynight = 1;
				else
					Master.Use.GetEID().num_daynight = 0;
				Master.Use.GetEID().brightstate = 3;
				Master.Use.GetEID().rainstate = (int)Const.Env.Rain.Light;
				Master.Use.GetEID().miststate = (int)Const.Env.Mist.Light;
				break;
			case 5:
				// 60 * 60 * 0.2 = 720 s gives hour 0, so this case is night, with minute fraction
				// t = 720 * 0.0003 = 0.216.
				Master.Use.GetEID().time_day = (int)(60 * 60 * 0.2f);
				Master.Use.GetEID().time_hour = (int)(Master.Use.GetEID().time_day / 3600);
				if (Master.Use.GetEID().time_hour >= 4 && Master.Use.GetEID().time_hour <= 19)
					Master.Use.GetEID().num_daynight = 1;
				else
					Master.Use.GetEID().num_daynight = 0;
				Master.Use.GetEID().brightstate = 6;
				Master.Use.GetEID().rainstate = (int)Const.Env.Rain.Light;
				Master.Use.GetEID().miststate = (int)Const.Env.Mist.Light;
				break;
			case 6:
				Master.Use.GetEID().time_day = (int)(60 * 60 * 14);
				Master.Use.GetEID().time_hour = (int)(Master.Use.GetEID().time_day / 3600);
				if (Master.Use.GetEID().time_hour >= 4 && Master.Use.GetEID().time_hour <= 19)
					Master.Use.GetEID().num_daynight = 1;
				else
					Master.Use.GetEID().num_daynight = 0;
				Master.Use.GetEID().brightstate = 2;
				Master.Use.GetEID().rainstate = (int)Const.Env.Rain.SuperHeavy;
				Master.Use.GetEID().miststate = (int)Const.Env.Mist.Light;
				break;
			case 7:
				Master.Use.GetEID().time_day = (int)(60 * 60 * 12);
				Master.Use.GetEID().time_hour = (int)(Master.Use.GetEID().time_day / 3600);
				if (Master.Use.GetEID().time_hour >= 4 && Master.Use.GetEID().time_hour <= 19)
					Master.Use.GetEID().num_daynight = 1;
				else
					Master.Use.GetEID().num_daynight = 0;
				Master.Use.GetEID().brightstate = 5;
				Master.Use.GetEID().rainstate = (int)Const.Env.Rain.Light;
				Master.Use.GetEID().miststate = (int)Const.Env.Mist.Medium;
				break;
			case 8:
				Master.Use.GetEID().time_day = (int)(60 * 60 * 17);
				Master.Use.GetEID().time_hour = (int)(Master.Use.GetEID().time_day / 3600);
				if (Master.Use.GetEID().time_hour >= 4 && Master.Use.GetEID().time_hour <= 19)
					Master.Use.GetEID().num_daynight = 1;
				else
					Master.Use.GetEID().num_daynight = 0;
				Master.Use.GetEID().brightstate = 3;
				Master.Use.GetEID().rainstate = (int)Const.Env.Rain.Light;
				Master.Use.GetEID().miststate = (int)Const.Env.Mist.Light;
				break;
			case 0:
				// 7200 s gives hour 2, so this case is night. Its rainstate is the raw value 5,
				// which LightningTicDefence squares to 25.
				Master.Use.GetEID().time_day = (int)(60 * 60 * 2);
				Master.Use.GetEID().time_hour = (int)(Master.Use.GetEID().time_day / 3600);
				if (Master.Use.GetEID().time_hour >= 4 && Master.Use.GetEID().time_hour <= 19)
					Master.Use.GetEID().num_daynight = 1;
				else
					Master.Use.GetEID().num_daynight = 0;
				Master.Use.GetEID().brightstate = 3;
				Master.Use.GetEID().rainstate = 5;
				Master.Use.GetEID().miststate = (int)Const.Env.Mist.Light;
				break;
		}

		// These cached factors feed the tick methods. The three bright factors multiply inten_sun
		// in LightTicDefence, and rain_inten and mist_inten drive rain and mist. SetEnvironDefence
		// runs before LightTicDefence in DefenceStart_Co, so the factors are ready in time.
		bright_intenthis = Master.Use.GetEID().BrightInten(Master.Use.GetEID().brightstate);
		rain_brightintenthis = Master.Use.GetEID().RainBrightInten(Master.Use.GetEID().rainstate);
		rain_inten = Master.Use.GetEID().RainInten(Master.Use.GetEID().rainstate);
		ren_rain.material.color = new Color(1, 1, 1, 0.15f);
		ren_rainexp.material.color = new Color(1, 1, 1, 0.15f);
		mist_brightintenthis = Master.Use.GetEID().MistBrightInten(Master.Use.GetEID().miststate);
		mist_inten = Master.Use.GetEID().MistInten(Master.Use.GetEID().miststate);
		EnvironTicDefence();
	}

	/// <summary>
	/// Runs the rain, lightning and mist ticks in that order.
	/// </summary>
	void EnvironTicDefence()
	{
		RainTicDefence();
		LightningTicDefence();
		MistTicDefence();
	}

	/// <summary>
	/// When rain_inten is nonzero it sets pitch and fade speed by inout, advances the wind timer,
	/// and drives the rain particles and three crossfaded loops. An inout outside the three cases
	/// keeps the previous rain_audiosound and rain_inout with pitch 1. When rain_inten is zero,
	/// particles stop and each sound fades out.
	/// </summary>
	void RainTicDefence()
	{
		float volume = 0;
		rain_audiodis = 1;
		if (rain_inten != 0)
		{
			float pitch = 1;
			switch (Master.Use.GetPI().inout)
			{
				case (int)Const.Building.InOut.Bank_In:
					pitch = 0.5f;
					rain_audiosound = 0.5f;
					rain_inout = 3f;
					break;
				case (int)Const.Building.InOut.Refresh:
					pitch = 0f;
					rain_audiosound = 0f;
					rain_inout = 20f;
					break;
				case (int)Const.Building.InOut.DefenceMap:
					pitch = 0.9f;
					rain_audiosound = 1f;
					rain_inout = 15f;
					break;
			}

			// The wind timer runs faster in heavier rain; at rain_inten 1 it runs twice as fast.
			windchage_timing += Time.deltaTime * (1 + rain_inten);
			if (windchage_timing > windchage_time)
			{
				// windMain falls between 25 and 100, turbulence between 100 and 300, and the next
				// change comes 15 to 30 s later.
				windzone.windMain = UnityEngine.Random.Range(5f, 20f) * 5;
				windzone.windTurbulence = UnityEngine.Random.Range(10f, 30f) * 10;
				windzone.transform.rotation = Quaternion.Euler(UnityEngine.Random.Range(-30f, 30f), UnityEngine.Random.Range(0f, 360f), 0);
				windchage_time = UnityEngine.Random.Range(15f, 30f);
				windchage_timing = 0;

				// Rolling 0 to 99 gives a 40% chance of silence, 30% of 0.2, 10% each of 0.4 and
				// 0.6, and 5% each of 0.8 and 1. For example, a roll of 75 gives 0.4, and with
				// windMain 45 that becomes 0.4 * 0.5 = 0.2 before the rain factors apply.
				int rand = UnityEngine.Random.Range(0, 100);
				if (rand < 40)
				{
					wind_volume = 0;
				}
				else if (rand >= 40 && rand < 70)
				{
					wind_volume = 0.2f;
				}
				else if (rand >= 70 && rand < 80)
				{
					wind_volume = 0.4f;
				}
				else if (rand >= 80 && rand < 90)
				{
					wind_volume = 0.6f;
				}
				else if (rand >= 90 && rand < 95)
				{
					wind_volume = 0.8f;
				}
				else if (rand >= 95)
				{
					wind_volume = 1;
				}
				wind_volume = wind_volume * (windzone.windMain / 90f) * rain_audiosound * rain_inten * rain_audiodis;
			}

			// wind_volume changes only when the wind is rerolled, but it is written to the source
			// on every call.
			if (audio_rainwind.isPlaying == false)
				audio_rainwind.Play();
			audio_rainwind.volume = wind_volume;

			ParticleSystem.EmissionModule emission = par_rain.emission;
			emission.enabled = true;
			par_rain.GetComponent<Renderer>().enabled = true;
			if (par_rain.isPlaying == false)
				par_rain.Play();
			// Rain alpha is 0.15 at hour 0 and peaks at 0.30 at noon. For example, hour 10 gives
			// 0.15 * 10 / 12 + 0.15 = 0.275.
			rain_color = 0.15f * (12 - Mathf.Abs(Master.Use.GetEID().time_hour - 12)) / 12 + 0.15f;
			ren_rain.material.color = new Color(1, 1, 1, rain_color);
			ren_rainexp.material.color = new Color(1, 1, 1, rain_color);
			ParticleSystem.MinMaxCurve rate = emission.rateOverTime;
			rate.mode = ParticleSystemCurveMode.Constant;
			// The emission rate is set as a constant of maxParticles times rain_inten.
			rate.constantMin = par_rain.main.maxParticles * rain_inten;
			rate.constantMax = rate.constantMin;
			emission.rateOverTime = rate;

			float vol = 0;
			if (audio_rainlight.isPlaying == false)
				audio_rainlight.Play();
			// The light layer follows a triangle, 3x up to 0.33 and then -3x + 2, clamped to 0 to
			// 1. At rain_inten 0.5 it gives 0.5.
			if (rain_inten < 0.33f)
			{
				vol = 3 * rain_inten;
			}
			else
			{
				vol = -3 * rain_inten + 2;
			}
			if (vol > 1)
			{
				vol = 1;
			}
			else if (vol < 0)
			{
				vol = 0;
			}

			vol *= rain_audiosound * rain_audiodis;
			// Each call moves the volume a fraction deltaTime * rain_inout toward the target. At
			// dt 0.016 with rain_inout 15, that closes 24% of the gap.
			volume = Mathf.Lerp(audio_rainlight.volume, vol, Time.deltaTime * rain_inout);
			audio_rainlight.volume = Mathf.Lerp(audio_rainlight.volume, vol, Time.deltaTime * rain_inout);

			if (audio_rainmedium.isPlaying == false)
				audio_rainmedium.Play();
			// The medium layer uses 3x - 1 below 0.66 and -3x + 3 above; at rain_inten 0.5 it
			// gives 0.5.
			if (rain_inten < 0.66f)
			{
				vol = 3 * rain_inten - 1;
			}
			else
			{
				vol = -3 * rain_inten + 3;
			}
			if (vol > 1)
			{
				vol = 1;
			}
			else if (vol < 0)
			{
				vol = 0;
			}
			vol *= rain_audiosound * rain_audiodis;
			audio_rainmedium.volume = Mathf.Lerp(audio_rainmedium.volume, vol, Time.deltaTime * rain_inout);

			if (audio_rainheavy.isPlaying == false)
				audio_rainheavy.Play();
			// The heavy layer uses 3x - 2 below 2; at 0.5 that clamps to 0, and at 0.9 it gives
			// 0.7.
			if (rain_inten < 2f)
			{
				vol = 3 * rain_inten - 2;
			}
			if (vol > 1)
			{
				vol = 1;
			}
			else if (vol < 0)
			{
				vol = 0;
			}
			vol *= rain_audiosound * rain_audiodis;
			audio_rainheavy.volume = Mathf.Lerp(audio_rainheavy.volume, vol, Time.deltaTime * rain_inout);
			// On the defence map all four sources play at pitch 0.9.
			audio_rainlight.pitch = pitch;
			audio_rainmedium.pitch = pitch;
			audio_rainheavy.pitch = pitch;
			audio_rainwind.pitch = pitch;
		}
		else
		{
			ParticleSystem.EmissionModule emission = par_rain.emission;
			emission.enabled = false;
			par_rain.Stop();
			// Each playing source decays toward 0, scaled by the rain sound factors, and stops
			// once it drops under 0.001.
			if (audio_rainwind.isPlaying && audio_rainwind.volume > 0.001f)
			{
				audio_rainwind.volume = Mathf.Lerp(audio_rainwind.volume, 0, Time.deltaTime * rain_inout) * rain_audiosound * rain_audiodis;
				if (audio_rainwind.volume < 0.001f)
					audio_rainwind.Stop();
			}
			if (audio_rainlight.isPlaying && audio_rainlight.volume > 0.001f)
			{
				audio_rainlight.volume = Mathf.Lerp(audio_rainlight.volume, 0, Time.deltaTime * rain_inout) * rain_audiosound * rain_audiodis;
				if (audio_rainlight.volume < 0.001f)
					audio_rainlight.Stop();
			}
			if (audio_rainmedium.isPlaying && audio_rainmedium.volume > 0.001f)
			{
				audio_rainmedium.volume = Mathf.Lerp(audio_rainmedium.volume, 0, Time.deltaTime * rain_inout) * rain_audiosound * rain_audiodis;
				if (audio_rainmedium.volume < 0.001f)
					audio_rainmedium.Stop();
			}
			if (audio_rainheavy.isPlaying && audio_rainheavy.volume > 0.001f)
			{
				audio_rainheavy.volume = Mathf.Lerp(audio_rainheavy.volume, 0, Time.deltaTime * rain_inout) * rain_audiosound * rain_audiodis;
				if (audio_rainheavy.volume < 0.001f)
					audio_rainheavy.Stop();
			}
		}
	}

	/// <summary>
	/// Builds up inten_lightning at random and starts Lightning_Co once it passes rainstate * 0.1 +
	/// 0.2. With rainstate 5 that is a 25% chance per call of rising by rain_inten * 0.003, against
	/// a threshold of 0.7. inten_lightning is not reset after a flash, so while it stays above the
	/// threshold each rise fires again.
	/// </summary>
	void LightningTicDefence()
	{
		bool bright = false;
		int rainstatesquare = Master.Use.GetEID().rainstate * Master.Use.GetEID().rainstate;
		if (rain_inten > 0)
		{
			int rand = UnityEngine.Random.Range(0, 100);
			if (rand < rainstatesquare)
			{
				inten_lightning += (rain_inten) * 0.003f;
				if (inten_lightning > Master.Use.GetEID().rainstate * 0.1f + 0.2f)
				{
					bright = true;
				}
			}
			else
			{
				// The falling chance is 2 * rainstate² in 300. Dropping below -0.2 snaps the value
				// back to 0.
				rand = UnityEngine.Random.Range(0, 300);
				if (rand < rainstatesquare * 2)
				{
					inten_lightning -= (rain_inten) * 0.002f;
					if (inten_lightning < -0.2f)
					{
						inten_lightning = 0;
					}
				}
			}
		}

		if (bright)
		{
			bright = false;
			if (lightning_co != null)
				StopCoroutine(lightning_co);

			// Keeping the handle lets a running flash be stopped before the next one starts.
			lightning_co = StartCoroutine("Lightning_Co", 0f);
		}
	}

	void MistTicDefence()
	{
		if (mist_inten != 0)
		{
			ParticleSystem.EmissionModule emission = par_mist.emission;
			emission.enabled = true;
			par_mist.GetComponent<Renderer>().enabled = true;
			if (par_mist.isPlaying == false)
				par_mist.Play();
			ParticleSystem.MinMaxCurve rate = emission.rateOverTime;
			rate.mode = ParticleSystemCurveMode.Constant;
			// The mist rate scales like the rain rate. The emitter radius shrinks by 5 per unit of
			// mist_inten; for example, 0.4 gives 10.
			rate.constantMin = par_mist.main.maxParticles * mist_inten;
			rate.constantMax = rate.constantMin;
			emission.rateOverTime = rate;

			ParticleSystem.ShapeModule shape = par_mist.shape;
			shape.radius = 12f - mist_inten * 5;
		}
		else
		{
			ParticleSystem.EmissionModule emission = par_mist.emission;
			emission.enabled = false;
			par_mist.Stop();
		}
	}

	/// <summary>
	/// By day it sets the sun angle, intensity and color, and an ambient light scaled by the sun.
	/// By night it turns the sun off and blends the ambient colors only during hours 3 and 20.
	/// </summary>
	void LightTicDefence()
	{
		// 태양광
		float t;
		if (Master.Use.GetEID().num_daynight == (int)Const.Env.DayNight.Day)
		{
			if (light_sun.enabled == false)
				light_sun.enabled = true;
			//태양 각도 0 ~ 180
			float angle = 180f * ((Master.Use.GetEID().time_day - 4f * 3600) / (20f - 4) / 3600);
			tr_sun.localEulerAngles = new Vector3(angle, -30, 0);
			inten_sun = 0;
			// The intensity is the angle divided by 20, so it reaches 1 about 1.8 hours after 4:00
			// and before 20:00. 67.5° gives 3.375, which clamps to 1.
			if (angle <= 90)
			{
				inten_sun = Mathf.Abs(angle) / 20f;
			}
			else
			{
				inten_sun = Mathf.Abs(180 - angle) / 20f;
			}
			if (inten_sun > 1)
			{
				inten_sun = 1;
			}
			else if (inten_sun < 0)
			{
				inten_sun = 0;
			}

			//1초에 0.0003의 비율로 증가
			t = (Master.Use.GetEID().time_day - Master.Use.GetEID().time_hour * 3600) * 0.0003f;
			// When the brightness state has changed, the brightness blends from the old state to
			// the new one by t. Otherwise the cached bright_intenthis is kept.
			if (Master.Use.GetEID().brightstate != Master.Use.GetEID().brightstatebefore)
			{
				if (t <= 1)
					bright_intenthis = Mathf.Lerp(Master.Use.GetEID().BrightInten(Master.Use.GetEID().brightstatebefore), Master.Use.GetEID().BrightInten(Master.Use.GetEID().brightstate), t);
				else
					bright_intenthis = Master.Use.GetEID().BrightInten(Master.Use.GetEID().brightstate);
			}
			inten_sun *= bright_intenthis * rain_brightintenthis * mist_brightintenthis;

			// Hours 4 and 5 blend color_day 0 to 1 to 2 for dawn, and hours 18 and 19 blend 2 to 3
			// to 4 for dusk. Every other hour uses color_day[2].
			switch (Master.Use.GetEID().time_hour)
			{
				case 4:
					if (t >= 1)
						color_sun = color_day[1];
					else
						color_sun = Color.Lerp(color_day[0], color_day[1], t);
					break;
				case 5:
					if (t >= 1)
						color_sun = color_day[2];
					else
						color_sun = Color.Lerp(color_day[1], color_day[2], t);
					break;
				case 18:
					if (t >= 1)
						color_sun = color_day[3];
					else
						color_sun = Color.Lerp(color_day[2], color_day[3], t);
					break;
				case 19:
					if (t >= 1)
						color_sun = color_day[4];
					else
						color_sun = Color.Lerp(color_day[3], color_day[4], t);
					break;
				default:
					color_sun = color_day[2];
					break;
			}

			light_sun.intensity = inten_sun;
			if (light_sun.color != color_sun)
			{
				light_sun.color = color_sun;
			}

			// The ambient colors use the even color_ambient entries, scaled from 0.8 to 1.0 by the
			// sun intensity.
			RenderSettings.ambientSkyColor = color_ambient[0] * (0.8f + 0.2f * inten_sun);
			RenderSettings.ambientEquatorColor = color_ambient[2] * (0.8f + 0.2f * inten_sun);
			RenderSettings.ambientGroundColor = color_ambient[4] * (0.8f + 0.2f * inten_sun);
		}
		else
		{
			if (light_sun.enabled == true)
				light_sun.enabled = false;
			Color ambienttop = Color.white;
			Color ambientmedi = Color.white;
			Color ambientbott = Color.white;

			//1초에 0.0003의 비율로 증가
			t = (Master.Use.GetEID().time_day - Master.Use.GetEID().time_hour * 3600) * 0.0003f;
			// Hour 3 moves inten_ambient from 1 to 0, blending from the odd night entries toward
			// the even day entries. Hour 20 runs the other way. Night hours 0 and 2 from
			// SetEnvironDefence take the default, which is the night colors at 0.8.
			switch (Master.Use.GetEID().time_hour)
			{
				case 3:
					t = (Master.Use.GetEID().time_day - Master.Use.GetEID().time_hour * 3600) * 0.0003f;
					inten_ambient = 1 - Mathf.Lerp(0, 1, t);
					ambienttop = Color.Lerp(color_ambient[0], color_ambient[1], inten_ambient);
					ambientmedi = Color.Lerp(color_ambient[2], color_ambient[3], inten_ambient);
					Color ambientbott2 = Color.Lerp(color_ambient[4], color_ambient[5], inten_ambient);
					RenderSettings.ambientSkyColor = ambienttop * 0.8f;
					RenderSettings.ambientEquatorColor = ambientmedi * 0.8f;
					RenderSettings.ambientGroundColor = ambientbott2 * 0.8f;
					break;
				case 20:
					t = (Master.Use.GetEID().time_day - Master.Use.GetEID().time_hour * 3600) * 0.0003f;
					inten_ambient = 1 - Mathf.Lerp(1, 0, t);
					ambienttop = Color.Lerp(color_ambient[0], color_ambient[1], inten_ambient);
					ambientmedi = Color.Lerp(color_ambient[2], color_ambient[3], inten_ambient);
					Color ambientbott3 = Color.Lerp(color_ambient[4], color_ambient[5], inten_ambient);
					RenderSettings.ambientSkyColor = ambienttop * 0.8f;
					RenderSettings.ambientEquatorColor = ambientmedi * 0.8f;
					RenderSettings.ambientGroundColor = ambientbott3 * 0.8f;
					break;
				default:
					ambienttop = color_ambient[1] * 0.8f;
					ambientmedi = color_ambient[3] * 0.8f;
					Color ambientbott1 = color_ambient[5] * 0.8f;
					RenderSettings.ambientSkyColor = ambienttop;
					RenderSettings.ambientEquatorColor = ambientmedi;
					RenderSettings.ambientGroundColor = ambientbott1;
					break;
			}
		}
	}
	#endregion
}
