/*
 * Moves the player between spaces behind a fade: from a building back out to the field, from one
 * building interior into a connected one, or into a fully rebuilt 3x3 field grid at a fixed
 * destination. BuildingOut_Co reads the door record and picks one of three paths. An empty
 * building_conect returns the player to a field door. A non-empty building_conect with a non-empty
 * building_this builds the connected interior. A non-empty building_conect with an empty
 * building_this starts a full reload. That reload, like MapChange_Co, sets ok_game false, parks
 * the player under obj_fieldboss and waits until every occupied mapinfo cell reports ok_loading.
 * It then returns and resets the old maps, sets the centre cell, awaits MapLoadingCenterPos_Co and
 * then StartMapGen_Co, and waits again before placing the player. Every path that completes
 * finishes by sending SetThis and SetMove to obj_player and closing the fade with PadeOnOff false.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Master;
using System;
using Solrarex;

public partial class csManager : MonoBehaviour
{
	/// <summary>
	/// num_door names the door record being used. Its building_this is the building being left, and
	/// its building_conect chooses the path taken further down.
	/// </summary>
	private IEnumerator BuildingOut_Co(string num_door)
	{
		obj_uiboss.SendMessage("PadeOnOff", true);

		// Building music is turned off only for a door that leads outside and only when
		// music_state is not 2. Any building_musingname other than Building_0 to Building_2 keeps
		// playing.
		if(Master.Use.GIDD(num_door).building_conect == string.Empty && music_state != 2)
		{
			switch(building_musingname)
			{
			case "Building_0":
			case "Building_1":
			case "Building_2":
				ActiveMusic("MusicOff", 0);
				break;
			}		
		}

		ActiveAudio("DoorOpen", tr_player, true, false);

		yield return new WaitForSeconds(1f);

		// The loading counter starts only when tutorial is non-zero. It is started without being
		// awaited, so it runs alongside this coroutine.
		if(Master.Use.GetBI().tutorial != 0)
			StartCoroutine("MapLoadingCount_Co", 2);

		yield return new WaitForSeconds(0.5f);

		ActiveAudio("DoorClose", tr_player, true, false);

		// The -100 state lasts while the move runs. Every path that completes overwrites it: 1 on
		// the field, and 2 or 3 inside a building. The early exits do not set it here.
		Master.Use.GetPI().SetInOut(-100);

		if(Master.Use.GIDD(num_door).building_conect == string.Empty)
		{
			Master.Use.GetPI().SetBuilding(string.Empty);
			// The player is reparented before ReturnBank is sent to the building. This moves the
			// player's transform out from under the building it was placed in on entry.
			tr_player.SetParent(obj_houseboss.transform);

			string num_building = Master.Use.GIDD(num_door).building_this;
			buildinginfo.building.SendMessage("ReturnBank");
			buildinginfo.Reset();

			// Two frames pass after ReturnBank and Reset before the field grid is searched, so any
			// work those messages put off until the next frame has already run.
			yield return null;
			yield return null;
			// The building code holds two parts separated by ":". Each part keeps its first 7
			// characters with the dots removed. For example, "150.0261:150.0262" gives map_x
			// 150026 and map_z 150026.
			int map_x = int.Parse(Master.Use.GetBuildingInfo(num_building).code.Split(':')[0].Substring(0, 7).Replace(".", ""));
			int map_z = int.Parse(Master.Use.GetBuildingInfo(num_building).code.Split(':')[1].Substring(0, 7).Replace(".", ""));
			GameObject obj_map = null;
			// The break leaves only the inner loop, so the search continues with the next row.
			for(int i = 0; i < 3; ++i)
			{
				for(int j = 0; j < 3; ++j)
				{
					if(mapinfo[i, j].map_x == map_x && mapinfo[i, j].map_z == map_z)
					{
						obj_map = mapinfo[i, j].map;
						break;
					}
				}
			}
			if(obj_map == null) //나가려고 하는곳의 맵이 없을 경우 종료
			{
				// Without a recorded shelter_building the fixed map id is loaded; otherwise the
				// player goes to the shelter. Either way message 12 is shown and the coroutine
				// stops before any player placement.
				if(Master.Use.GetPI().shelter_building == null || Master.Use.GetPI().shelter_building == string.Empty)
					GoMapChange(new object[]{"150026150026", false, Vector3.zero});
				else
					GoShelter();

				obj_uiboss.SendMessage("MessageOpen", 12);
				yield break;
			}
			GameObject obj_door = null;
			Transform tr_door = null;
			// First, only the matching map's Obj children are searched. The target is a
			// DOOR-tagged object whose own record's building_conect names the building being left;
			// that door is where the player reappears.
			if(obj_map != null && obj_map.transform.Find("Obj").childCount != 0)
			{
				for(int i = 0; i < obj_map.transform.Find("Obj").childCount; ++i)
				{
					obj_door = obj_map.transform.Find("Obj").GetChild(i).gameObject;
					if(obj_door.tag == "DOOR")
					{
						if(Master.Use.GIDD(obj_door.GetComponent<csDoorObj>().num_myitem).building_conect == num_building)
						{
							tr_door = obj_door.transform;
							break;
						}
					}
				}
			}
			// If that map has no such door, every cell is scanned in turn, and the goto leaves all
			// three loops at the first match. obj_map is overwritten as the scan goes, so after a
			// match it holds the map containing the door, which is where the player is parented.
			if(tr_door == null)
			{
				for(int i = 0; i < 3; ++i)
				{
					for(int j = 0; j < 3; ++j)
					{
						obj_map = mapinfo[i, j].map;
						if(obj_map != null && obj_map.transform.Find("Obj").childCount != 0)
						{
							for(int k = 0; k < obj_map.transform.Find("Obj").childCount; ++k)
							{
								obj_door = obj_map.transform.Find("Obj").GetChild(k).gameObject;
								if(obj_door.tag == "DOOR")
								{
									if(Master.Use.GIDD(obj_door.GetComponent<csDoorObj>().num_myitem).building_conect == num_building)
									{
										tr_door = obj_door.transform;
										goto Loop;
									}
								}
							}
						}
					}
				}
			}
			Loop:
			if(tr_door == null)
			{
				if(Master.Use.GetPI().shelter_building == null || Master.Use.GetPI().shelter_building == string.Empty)
					GoMapChange(new object[]{"150026150026", false, Vector3.zero});
				else
					GoShelter();
				
				obj_uiboss.SendMessage("MessageOpen", 12);
				yield break;
			}

			// The door's local position and yaw are copied into the Char node of the same map.
			// Pitch and roll are dropped and the scale is reset to 1.
			tr_player.SetParent(obj_map.transform.Find("Char"));
			tr_player.localPosition = tr_door.localPosition ;
			tr_player.localEulerAngles = new Vector3(0, tr_door.localEulerAngles.y, 0);
			tr_player.localScale = new Vector3(1, 1, 1);

			tr_camerasys.position = tr_player.position;
			tr_envirsoundsys.localPosition = tr_player.position;
			Master.Use.GetPI().SetInOut(1);

			// Main and Event tracks keep playing. Base and Field tracks resume only if
			// nomal_timing is over 10; otherwise their name and timer are cleared. Any other name
			// draws a roll from 0 to 99. In daytime (num_daynight 0) a roll of 80 or more (20%)
			// starts Field and sets num_mapchange to 4 to 8. Otherwise a roll of 90 or more (10%)
			// starts Base and sets num_mapchange to 3 to 6.
			if(music_state != 2)
			{
				switch(nomal_musicname)
				{
				case "Main":
				case "Main_Sub":
				case "Event_0":
				case "Event_1":
				case "Event_2":
				case "Event_3":
				case "Event_4":
					break;
				case "Base_0":
				case "Base_1":
				case "Base_2":
				case "Field_0":
				case "Field_1":
				case "Field_2":
				case "Field_3":
					if(nomal_timing > 10f)
					{	
						BGM[nomal_musicname].Play();
						music_state = 1;
					}
					else
					{
						nomal_timing = 0f;
						nomal_musicname = string.Empty;
					}
					break;
				default:
					int num_ran = UnityEngine.Random.Range(0, 100);

					if(Master.Use.GetEI().num_daynight == 0)
					{
						if(num_ran >= 80)
						{
							ActiveMusic("Field", 0);
							num_mapchange = UnityEngine.Random.Range(4, 9);
						}
					}
					else
					{
						if(num_ran >= 90)
						{
							ActiveMusic("Base", 0);
							num_mapchange = UnityEngine.Random.Range(3, 7);
						}
					}
					break;
				}
			}

			// num_trans is 0 after every field arrival and 1 after entering a building interior.
			// The path scan starts 0.2 s after SetField.
			obj_pathsys.SendMessage("SetField");
			yield return new WaitForSeconds(0.2f);
			obj_pathsys.SendMessage("StartScan");
			num_trans = 0;
			MapLightChange();

			obj_uiboss.SendMessage("MissionCompassCloseOnOff", true);

			yield return new WaitForSeconds(0.5f);
			ok_mapchange = false;
			// SetThis gets the centre cell mapinfo[1, 1] even when the door was found in another
			// cell. The flag is false here and true for interiors.
			obj_player.SendMessage("SetThis", message(mapinfo[1, 1].map, false));
			obj_player.SendMessage("SetMove");

			obj_uiboss.SendMessage("PadeOnOff", false);

			obj_uiboss.SendMessage("PlayerMapTiming");

			yield return new WaitForSeconds(0.5f);
		}
		else
		{
			tr_player.SetParent(obj_houseboss.transform);

			// ReturnBank goes to the current building before building_this is checked, so the
			// building is released on both of the paths below.
			string num_building = Master.Use.GIDD(num_door).building_this;
			buildinginfo.building.SendMessage("ReturnBank");

			// A non-empty building_this builds the connected interior without touching the field
			// grid. An empty one means the destination is a separate map, and the full reload
			// below follows.
			if(num_building != string.Empty)
			{
				yield return null;
				yield return null;
				buildinginfo.Reset();

				string num_buildingnext = Master.Use.GIDD(num_door).building_conect;
				buildinginfo.SetNum(num_buildingnext);
				GameObject obj_building = BuildingGen(num_buildingnext); //건물 내부를 생성한다.
				buildinginfo.SetBuildingObj(obj_building);
				GameObject obj_door = null;
				Transform tr_door = null;
				Vector3 vec_out = Vector3.zero;
				// The state stays 3 unless the new interior has a door leading outside, in which
				// case it becomes 2.
				Master.Use.GetPI().SetInOut(3);

				// Doors here are matched by the object name DoorObj, not by tag as in the field
				// search. A door with an empty building_conect supplies vec_out, the outside
				// position. A door whose building_conect names the building just left becomes the
				// spawn point and records the new building number.
				for(int i = 0; i < obj_building.transform.Find("Obj").childCount; ++i)
				{
					obj_door = obj_building.transform.Find("Obj").GetChild(i).gameObject;
					if(obj_door.name == "DoorObj")
					{
						string num_check = obj_door.GetComponent<csDoorObj>().num_myitem;

						if(Master.Use.GIDD(num_check).building_conect == string.Empty) //이전스폰
						{
							vec_out = obj_door.transform.position;
							Master.Use.GetPI().SetInOut(2);
						}
						
						if(Master.Use.GIDD(num_check).building_conect == num_building)
						{	
							tr_door = obj_door.transform;
							Master.Use.GetPI().SetBuilding(buildinginfo.num_building);
						}
					}
				}

				// Unless a Main or Event track is playing, a named building track resumes only if
				// building_timing is over 10. Otherwise its name and timer are cleared, and
				// music_state becomes 3 only when the track resumes.
				if(music_state != 2)
				{
					switch(nomal_musicname)
					{
					case "Main":
					case "Main_Sub":
					case "Event_0":
					case "Event_1":
					case "Event_2":
					case "Event_3":
					case "Event_4":
						break;
					default:
						if(building_musingname != string.Empty)
						{
							if(building_timing > 10f)
							{
								BGM[building_musingname].Play();
								music_state = 3; //건물 음악
							}
							else
							{
								building_timing = 0f;
								building_musingname = string.Empty;
							}
						}
						break;
					}
				}

				tr_door.SendMessage("SetMarker");

				tr_player.SetParent(obj_building.transform.Find("Char"));
				tr_player.localPosition = tr_door.localPosition ;
				tr_player.localEulerAngles = new Vector3(0, tr_door.localEulerAngles.y, 0);
				tr_player.localScale = new Vector3(1, 1, 1);

				tr_camerasys.position = tr_player.position;
				// Ambient sound is placed at the interior's outside door rather than at the
				// player. It stays at the origin if no door leads outside.
				tr_envirsoundsys.position = vec_out;

				yield return new WaitForSeconds(0.2f);
				obj_pathsys.SendMessage("ActiveBuildingScan");

				num_trans = 1;

				yield return new WaitForSeconds(0.5f);

				obj_player.SendMessage("SetThis", message(buildinginfo.building, true));
				obj_player.SendMessage("SetMove");

				obj_uiboss.SendMessage("PadeOnOff", false);
			}	
			else
			{
				yield return new WaitForSeconds(0.7f);

				obj_uiboss.SendMessage("PadeOnOff", false);
				obj_uiboss.SendMessage("LoadingOnOffInstance", true);
				ActiveMusic("MusicOff", 0);

				string num_buildingnext = Master.Use.GIDD(num_door).building_conect;

				// Gameplay stays off from here through the grid rebuild until the end of this
				// path.
				ok_game = false;

				obj_player.transform.SetParent(obj_fieldboss.transform); //플레이어를 보호하여 추적 기능이 필드를 사라질 때 까지 고정/ 맵 체인지 이후 다시 플레이어에게 귀속

				yield return new WaitForSeconds(1.5f);
				// The loop counts the occupied cells and how many of them report ok_loading, then
				// waits a frame and recounts. With 9 occupied and 7 loaded it waits again. With no
				// occupied cells it exits at once, since 0 >= 0.
				while(true)
				{
					int num_map = 0;
					int num_mapmax = 0;
					for(int i = 0; i < 3; ++i)
					{
						for(int j = 0; j < 3; ++j)
						{
							if(mapinfo[i, j].map != null)
								num_mapmax++;
						}
					}
					for(int i = 0; i < 3; ++i)
					{
						for(int j = 0; j < 3; ++j)
						{
							if(mapinfo[i, j].map != null)
							{
								if(mapinfo[i, j].map.GetComponent<csMap>().ok_loading)
									num_map++;
							}
						}
					}

					if(num_map >= num_mapmax)
					{
						break;
					}
					yield return null;
				}
				// Old maps are returned one per frame.
				for(int i = 0; i < 3; ++i) //이전 필드 삭제
				{
					for(int j = 0; j < 3; ++j)
					{
						if(mapinfo[i, j].map != null)
						{
							mapinfo[i, j].map.SendMessage("ReturnBank");
							yield return null;
						}
					}
				}
				yield return null;
				tr_camerasys.position = Vector3.zero;

				// Each cell gets a fresh, reset MapInfo, so no old coordinates remain when the
				// centre is set.
				for(int i = 0; i < 3; i++)
				{
					for(int j = 0; j < 3; j++)
					{
						mapinfo[i, j] = new MapInfo();
						mapinfo[i, j].Reset();
					}
				}
				buildinginfo.Reset();

				yield return null;
				string num_newmap = string.Empty;
				Vector3 vec_gen = Vector3.zero;
				// The destination depends only on the connected building's lowtype. Each of 1001
				// and 1002 fixes a map id and a spawn point.
				switch(Master.Use.GetBuildingInfo(num_buildingnext).lowtype)
				{
				case 1001: //행복한 병원
					num_newmap = "150037150036";
					vec_gen = new Vector3(11.4f, 0, -28.9f);
					break;
				case 1002://몰
					num_newmap = "150036150032";
					vec_gen = new Vector3(22.88f, -0.2f, 3.97f);
					break;
				}
				// The first six characters give X and the last six give Z. For example,
				// "150037150036" gives x 150037 and z 150036.
				int x = int.Parse(num_newmap.Substring(0, 6));
				int z = int.Parse(num_newmap.Substring(6, 6));
				mapinfo[1, 1].SetPosition(x, z);
				yield return StartCoroutine("MapLoadingCenterPos_Co");

				yield return StartCoroutine("StartMapGen_Co");
				// This is the same all-loaded wait, now applied to the new grid, before the player
				// is parented to mapinfo[1, 1].
				while(true)
				{
					int num_map = 0;
					int num_mapmax = 0;
					for(int i = 0; i < 3; ++i)
					{
						for(int j = 0; j < 3; ++j)
						{
							if(mapinfo[i, j].map != null)
								num_mapmax++;
						}
					}
					for(int i = 0; i < 3; ++i)
					{
						for(int j = 0; j < 3; ++j)
						{
							if(mapinfo[i, j].map != null)
							{
								if(mapinfo[i, j].map.GetComponent<csMap>().ok_loading)
									num_map++;
							}
						}
					}
					if(num_map >= num_mapmax)
					{
						break;
					}
					yield return null;
				}
				// The spawn point is stored in CCD("1").pos and then read back for the player's
				// local position, so the stored and actual positions match.
				Master.GameData.Vector3Save vec_main = new Master.GameData.Vector3Save();
				vec_main.SetVector3(vec_gen.x, vec_gen.y, vec_gen.z);
				Master.Use.CCD("1").pos = vec_main;

				tr_player.Find("CharacterObj").localPosition = new Vector3(0, -0.03f, 0);
				tr_player.SetParent(mapinfo[1, 1].map.transform.Find("Char"));
				object[] objpos = Master.Use.CCD("1").pos.GetVector3();
				tr_player.localPosition = new Vector3((float)objpos[0], (float)objpos[1], (float)objpos[2]);

				switch(Master.Use.GetBuildingInfo(num_buildingnext).lowtype)
				{
				case 1001: //행복한 병원
					tr_player.localEulerAngles = new Vector3(0, 90, 0);
					break;
				case 1002://몰
					tr_player.localEulerAngles = new Vector3(0, -45, 0);
					break;
				}
				// The player ends on the field with no current building.
				Master.Use.GetPI().SetInOut(1);
				Master.Use.GetPI().SetBuilding(string.Empty);

				// TimeCheck restarts at 0 on arrival.
				Master.Use.TimeCheck = 0f;
				tr_camerasys.position = tr_player.position;
				Master.Use.GetPI().SetInOut(1);
					
				obj_pathsys.SendMessage("SetField");
				yield return new WaitForSeconds(0.2f);
				obj_pathsys.SendMessage("StartScan");	
				num_trans = 0;
				MapLightChange();

				obj_uiboss.SendMessage("PadeOnOff", true);

				yield return new WaitForSeconds(0.7f);
				ok_mapchange = false;
				obj_player.SendMessage("SetThis", message(mapinfo[1, 1].map, false));
				obj_player.SendMessage("SetMove");

				obj_uiboss.SendMessage("PadeOnOff", false);
				obj_uiboss.SendMessage("LoadingOnOffInstance", false);
				obj_uiboss.SendMessage("PlayerMapTiming");

				// Event track 4 starts after every full reload.
				ActiveMusic("Event", 4);

				ok_game = true;

				switch(Master.Use.GetBuildingInfo(num_buildingnext).lowtype)
				{
				case 1001: //행복한 병원
					
					// Cutscene 301026 plays only when GJI has "303021" and GMI lacks "501022".
					// ok_game is true on every path.
					if(Master.Use.GJI().ContainsKey("303021") && !Master.Use.GMI().ContainsKey("501022"))
					{
						yield return new WaitForSeconds(0.5f);
						CutSceneActive(301026);
					}
					ok_game = true;
					break;
				default:
					ok_game = true;
					break;
				}
			}
		}
	}

	/// <summary>
	/// After a random 5 to 10 s delay, a roll of 0 to 4 chooses the sound. Rolls 0 and 1 play
	/// House_0 or House_1 at the player with the flag true. Rolls 2 and 3 play House_2 or House_3
	/// at tr_pos with the flag false. A roll of 4 (one in five) plays nothing.
	/// </summary>
	private IEnumerator BuildingSound_Co(Transform tr_pos) //건물 출입 이펙트
	{
		yield return new WaitForSeconds(UnityEngine.Random.Range(5f, 10f));

		int num_ran = UnityEngine.Random.Range(0, 5);
		switch(num_ran)
		{
		case 0:
		case 1:
			ActiveAudio("House_" + num_ran, tr_player, true, false);
			break;
		case 2:
		case 3:
			ActiveAudio("House_" + num_ran, tr_pos, false, false);
			break;
		default: //나머지는 소리 출력 없음
			
			break;
		}
	}

	private void MapChange(int numType) //맵 이동으로 인한 맵 체인지가 발생하였을 경우
	{
		// Stopping by name halts the BuildingSound_Co instances that were started by name, so a
		// delayed house sound cannot fire during the move.
		StopCoroutine("BuildingSound_Co");
		StartCoroutine("MapChange_Co", numType);
	}
	/// <summary>
	/// This coroutine runs the full-reload sequence for the fixed destination chosen by numType. It
	/// also releases the current building, if there is one.
	/// </summary>
	private IEnumerator MapChange_Co(int numType)
	{		
		obj_uiboss.SendMessage("PadeOnOff", true);
		ActiveMusic("MusicOff", 0);
		ActiveAudio("Car_0", tr_player, true, false);

		yield return new WaitForSeconds(1f);

		if(Master.Use.GetBI().tutorial != 0)
			StartCoroutine("MapLoadingCount_Co", 2);

		yield return new WaitForSeconds(1f);

		Master.Use.GetPI().SetInOut(-100);

		yield return new WaitForSeconds(0.7f);

		obj_uiboss.SendMessage("PadeOnOff", false);
		obj_uiboss.SendMessage("LoadingOnOffInstance", true);

		ok_game = false;

		obj_player.transform.SetParent(obj_fieldboss.transform); //플레이어를 보호하여 추적 기능이 필드를 사라질 때 까지 고정/ 맵 체인지 이후 다시 플레이어에게 귀속

		yield return new WaitForSeconds(1.5f);
		while(true)
		{
			int num_map = 0;
			int num_mapmax = 0;
			for(int i = 0; i < 3; ++i)
			{
				for(int j = 0; j < 3; ++j)
				{
					if(mapinfo[i, j].map != null)
						num_mapmax++;
				}
			}
			for(int i = 0; i < 3; ++i)
			{
				for(int j = 0; j < 3; ++j)
				{
					if(mapinfo[i, j].map != null)
					{
						if(mapinfo[i, j].map.GetComponent<csMap>().ok_loading)
							num_map++;
					}
				}
			}

			if(num_map >= num_mapmax)
			{
				break;
			}
			yield return null;
		}
		for(int i = 0; i < 3; ++i) //이전 필드 삭제
		{
			for(int j = 0; j < 3; ++j)
			{
				if(mapinfo[i, j].map != null)
				{
					mapinfo[i, j].map.SendMessage("ReturnBank");
					yield return null;
				}
			}
		}
		// buildinginfo is reset both before and after the grid reset, whether or not a building
		// was present.
		if(buildinginfo.building != null)
		{
			buildinginfo.building.SendMessage("ReturnBank");
		}
		buildinginfo.Reset();
		yield return null;
		tr_camerasys.position = Vector3.zero;

		for(int i = 0; i < 3; i++)
		{
			for(int j = 0; j < 3; j++)
			{
				mapinfo[i, j] = new MapInfo();
				mapinfo[i, j].Reset();
			}
		}
		buildinginfo.Reset();

		yield return null;
		string num_newmap = string.Empty;
		Vector3 vec_gen = Vector3.zero;
		// Only numType 7 and 8 assign a map id and a spawn point.
		switch(numType)
		{
		case 7: //병원 2층
			num_newmap = "150046150053"; //타운 3구역
			vec_gen = new Vector3(17.72f, 0, -26.41f);
			break;
		case 8: //마지막맵
			num_newmap = "151515150615"; 
			vec_gen = new Vector3(-10.05f, 0, 9.54f);
			break;
		}
		int x = int.Parse(num_newmap.Substring(0, 6));
		int z = int.Parse(num_newmap.Substring(6, 6));
		mapinfo[1, 1].SetPosition(x, z);
		yield return StartCoroutine("MapLoadingCenterPos_Co");

		yield return StartCoroutine("StartMapGen_Co");
		while(true)
		{
			int num_map = 0;
			int num_mapmax = 0;
			for(int i = 0; i < 3; ++i)
			{
				for(int j = 0; j < 3; ++j)
				{
					if(mapinfo[i, j].map != null)
						num_mapmax++;
				}
			}
			for(int i = 0; i < 3; ++i)
			{
				for(int j = 0; j < 3; ++j)
				{
					if(mapinfo[i, j].map != null)
					{
						if(mapinfo[i, j].map.GetComponent<csMap>().ok_loading)
							num_map++;
					}
				}
			}
			if(num_map >= num_mapmax)
			{
				break;
			}
			yield return null;
		}
		Master.GameData.Vector3Save vec_main = new Master.GameData.Vector3Save();
		vec_main.SetVector3(vec_gen.x, vec_gen.y, vec_gen.z);
		Master.Use.CCD("1").pos = vec_main;

		tr_player.Find("CharacterObj").localPosition = new Vector3(0, -0.03f, 0);
		tr_player.SetParent(mapinfo[1, 1].map.transform.Find("Char"));
		object[] objpos = Master.Use.CCD("1").pos.GetVector3();
		tr_player.localPosition = new Vector3((float)objpos[0], (float)objpos[1], (float)objpos[2]);

		switch(numType)
		{
		case 7: //병원 2층
			tr_player.localEulerAngles = new Vector3(0, 270, 0);
			break;
		case 8: //마지막맵
			tr_player.localEulerAngles = new Vector3(0, 0, 0);
			// On the final map, the epilogue time is set and the environment refreshed only while
			// GMI lacks "501055".
			if (!Master.Use.GMI().ContainsKey(501055.ToString()))
			{
				Master.Use.GetEI().EpilogueTime();
				SetEnviron();
				EnvironTic();
			}
			break;
		}
		Master.Use.TimeCheck = 0f;
		tr_camerasys.position = tr_player.position;
		// Ambient sound follows the player's position here, unlike in the interior path.
		tr_envirsoundsys.localPosition = tr_player.position;
		Master.Use.GetPI().SetInOut(1);
		Master.Use.GetPI().SetBuilding(string.Empty);

		obj_pathsys.SendMessage("SetField");
		yield return new WaitForSeconds(0.2f);
		obj_pathsys.SendMessage("StartScan");	
		num_trans = 0;
		MapLightChange();

		obj_uiboss.SendMessage("PadeOnOff", true);

		yield return new WaitForSeconds(0.7f);
		ok_mapchange = false;
		obj_player.SendMessage("SetThis", message(mapinfo[1, 1].map, false));
		obj_player.SendMessage("SetMove");

		obj_uiboss.SendMessage("PadeOnOff", false);
		obj_uiboss.SendMessage("LoadingOnOffInstance", false);
		obj_uiboss.SendMessage("PlayerMapTiming");

		ActiveMusic("Event", 4);

		// For type 8, cutscene 301042 plays half a second after arrival unless GJI already has
		// "301042". ok_game becomes true in both cases.
		if(numType == 8)
		{
			yield return new WaitForSeconds(0.5f);

			if(!Master.Use.GJI().ContainsKey(301042.ToString()))
				CutSceneActive(301042);

			ok_game = true;
		}
		else
		{
			ok_game = true;
		}
	}
	
	/// <summary>
	/// The work is done in HorrorHouseActive_Co, which is started by name.
	/// </summary>
	private void HorrorHouseActive() //기괴한 저택 엔딩 발생시 이 버튼을 사용하여 오브젝트 생성
	{
		StartCoroutine("HorrorHouseActive_Co");
	}
}
