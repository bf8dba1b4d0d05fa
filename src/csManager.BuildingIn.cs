/*
 * Moves the player through a door into a building's interior and wires that interior to the world
 * map. BuildingIn_Co runs in a fixed order: it stops path scanning and fades the UI, records where
 * the player entered from, and settles the music. It then plays door sounds, returns the previous
 * interior, and builds the new interior with BuildingGen. Next it finds the entry door, places the
 * player there, restarts scanning, and grants first-visit rewards and tips. CalBuildingCode turns
 * a map cell and door position into the code string stored on the building. The fields
 * buildinginfo, code_buildingfirst and the music state persist across calls and are shared with
 * BuildingOut.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public partial class csManager : MonoBehaviour
{
	/// <summary>
	/// obj[0] is the name of the door item used; obj[1] is that door's GameObject and is read only
	/// when the player comes from the outdoor map. The yields spread the work over frames, so other
	/// callers can see inout at -100 while the transition runs.
	/// </summary>
	IEnumerator BuildingIn_Co(object[] obj)
	{
		// Scanning is stopped before the old interior is returned, and it only restarts through
		// ActiveBuildingScan once the new interior is in place.
		obj_pathsys.SendMessage("StopScan");

		yield return null;

		obj_uiboss.SendMessage("PadeOnOff", true);

		string name_door = (string)obj[0];
		// The door's building_conect gives the building to enter, and every later lookup keys on
		// it.
		string num_building = Master.Use.GIDD(name_door).building_conect;
		bool ok_newbuilding = false;

		yield return null;

		// inout 1 means the player is coming from the outdoor map, so the map position and entry
		// code are recorded here.
		if (Master.Use.GetPI().inout == 1) // Real World
		{
			Master.Use.GetPI().SetLastDoor(num_building);

			// This is tested before MBOpen runs further down; done afterwards it would always be
			// false and first-visit rewards would never fire.
			if (!Master.Use.isMBOpen(num_building))
			{
				ok_newbuilding = true;
			}

			var _obj = (GameObject)obj[1];
			// The map object is taken as the door's grandparent, so the door must sit exactly two
			// levels under the map root.
			var go_map = _obj.transform.parent.parent.gameObject;
			var name_mymap = String.Empty;

			// Type 1 buildings take the map name from base data; other types read it from the map
			// component. Either way the name must start with two 6-digit numbers, or the Substring
			// or int.Parse calls below throw.
			if (Master.Use.GetBuildingInfo(num_building).type == 1)
			{
				name_mymap = Master.BaseData.BuildingList[Master.Use.GetBuildingInfo(num_building).index].genname;
			}
			else
			{
				name_mymap = go_map.GetComponent<csMap>().num_mymap;
			}

			Master.Use.GetPI().SetMap(int.Parse(name_mymap.Substring(0, 6)), int.Parse(name_mymap.Substring(6, 6)));
			code_buildingfirst = CalBuildingCode(int.Parse(name_mymap.Substring(0, 6)), int.Parse(name_mymap.Substring(6, 6)), go_map.transform.localEulerAngles.y, _obj.transform.localPosition.x, _obj.transform.localPosition.z);

			obj_uiboss.SendMessage("MapTextureSet");
			obj_uiboss.SendMessage("MapMarkerSet");
			obj_uiboss.SendMessage("SetCompassUpdate", code_buildingfirst);
		}
		else if (Master.Use.GetPI().inout == 2 || Master.Use.GetPI().inout == 3)
		{
			// The player is already inside a building (inout 2 or 3), and buildinginfo still holds
			// it because Reset has not run yet. Reusing its code means a chain of
			// building-to-building moves keeps the code of the first outdoor entry.
			code_buildingfirst = Master.Use.GetBuildingInfo(buildinginfo.num_building).code;
		}

		// The entry code is copied onto the target building in every case, overwriting any code it
		// held before.
		Master.Use.GetBuildingInfo(num_building).code = code_buildingfirst;

		bool ok_newroom = false;

		// This checks the same open state as ok_newbuilding, but it is evaluated whatever inout
		// is; it only gates the arcade instance spawn further down.
		if (!Master.Use.isMBOpen(num_building))
		{
			ok_newroom = true;
		}

		Master.Use.MBOpen(num_building);

		// This is the music before entering. Types 1 and 9, the listed shop indices and index 265
		// of type 4 stop the music and clear player detection. Other buildings stop the music only
		// when music_state is 1 and the normal track is a Base or Field track.
		switch (Master.Use.GetBuildingInfo(num_building).type)
		{
			case 1: // Residence, Hospital
			case 9: // Space
				ActiveMusic("MusicOff", 0);
				obj_player.SendMessage("DetectionClear");
				break;

			case 3: // Shop
				switch (Master.Use.GetBuildingInfo(num_building).index)
				{
					case 131:
					case 132:
					case 134:
					case 136:
					case 137:
					case 138:
					case 139:
					case 147:
						ActiveMusic("MusicOff", 0);
						obj_player.SendMessage("DetectionClear");
						break;

					default:
						if (music_state == 1)
						{
							switch (nomal_musicname)
							{
								case "Base_0":
								case "Base_1":
								case "Base_2":
								case "Field_0":
								case "Field_1":
								case "Field_2":
								case "Field_3":
									ActiveMusic("MusicOff", 0);
									break;
							}
						}
						break;
				}
				break;

			case 4:
				if (Master.Use.GetBuildingInfo(num_building).index == 265)
				{
					ActiveMusic("MusicOff", 0);
					obj_player.SendMessage("DetectionClear");
				}
				break;

			case 2: // ETC
			default:
				if (music_state == 1)
				{
					switch (nomal_musicname)
					{
						case "Base_0":
						case "Base_1":
						case "Base_2":
						case "Field_0":
						case "Field_1":
						case "Field_2":
						case "Field_3":
							ActiveMusic("MusicOff", 0);
							break;
					}
				}
				break;
		}

		// Door-open sound, then 1 s, then the compass closes, then 0.5 s, then the door-close
		// sound. The loading count starts only when tutorial is nonzero.
		ActiveAudio("DoorOpen", tr_player, true, false);
		yield return new WaitForSeconds(1f);

		if (Master.Use.GetBI().tutorial != 0)
		{
			StartCoroutine("MapLoadingCount_Co", 2);
		}

		obj_uiboss.SendMessage("MissionCompassCloseOnOff", false);

		yield return new WaitForSeconds(0.5f);

		ActiveAudio("DoorClose", tr_player, true, false);
		// -100 marks the transition state; the door search below replaces it with 2 or 3.
		Master.Use.GetPI().SetInOut(-100);

		// Player Dissociation
		tr_player.SetParent(obj_houseboss.transform);

		// This snapshots the old building's number and object before buildinginfo.Reset clears
		// them. An empty number afterwards means the player came from outdoors.
		BuildingInfo buildinginfo_temp = new BuildingInfo();
		buildinginfo_temp.SetNum(buildinginfo.num_building); // This Building
		buildinginfo_temp.SetBuildingObj(buildinginfo.building);

		if (buildinginfo_temp.building != null)
		{
			buildinginfo_temp.building.SendMessage("ReturnBank");
		}

		// Two frames pass after ReturnBank before buildinginfo is reset and the new interior is
		// generated.
		yield return null;

		yield return null;

		buildinginfo.Reset();

		// Building Gen

		buildinginfo.SetNum(num_building);

		var go_building = BuildingGen(num_building);
		buildinginfo.SetBuildingObj(go_building);

		// Door Setting
		GameObject go_getobj = null;
		Transform tr_door = null;

		var pos_world = Vector3.zero;
		var itemcode = string.Empty;

		// Every DoorObj visited is stamped with this building. The loop stops at the first door
		// whose item type is 0, and that door's transform positions the player below.
		for (int i = 0; i < go_building.transform.Find("Obj").childCount; i++) // Find My Door
		{
			go_getobj = go_building.transform.Find("Obj").GetChild(i).gameObject;

			if (go_getobj.name == "DoorObj")
			{
				itemcode = go_getobj.GetComponent<csDoorObj>().num_myitem;
				Master.Use.GIDD(itemcode).building_this = num_building; // Building Setting

				// Entering from outdoors: the door's link is cleared, its world position is kept
				// for the sound environment, and inout becomes 2.
				if (buildinginfo_temp.num_building == string.Empty) // If First Go Door
				{
					if (Master.Use.GIDD(itemcode).type == 0) // IN Door
					{
						Master.Use.GIDD(itemcode).building_conect = string.Empty;
						tr_door = go_getobj.transform;
						pos_world = go_getobj.transform.position;
						Master.Use.GetPI().SetInOut(2);
						Master.Use.GetPI().SetBuilding(buildinginfo.num_building);
						break;
					}
				}
				else
				{
					// Entering from another building: this door is linked back to the previous
					// building so leaving through it returns there. inout becomes 3, and pos_world
					// stays at zero.
					if (Master.Use.GIDD(itemcode).type == 0) // OUT Door
					{
						Master.Use.GIDD(itemcode).building_conect = buildinginfo_temp.num_building; // Bulding Connect
						tr_door = go_getobj.transform;
						Master.Use.GetPI().SetInOut(3);
						Master.Use.GetPI().SetBuilding(buildinginfo.num_building);
						break;
					}
				}
			}
		}

		// This is the music after the interior exists. Shops 132, 139 and 147 and index 265 play
		// event music while the first mission key is present and the following one is absent.
		switch (Master.Use.GetBuildingInfo(num_building).type)
		{
			case 3:
				switch (Master.Use.GetBuildingInfo(num_building).index)
				{
					case 132:
						if (Master.Use.GMI().ContainsKey("501003") && !Master.Use.GMI().ContainsKey("501004"))
						{
							ActiveMusic("Event", 1);
						}
						break;

					case 139:
						if (Master.Use.GMI().ContainsKey("501019") && !Master.Use.GMI().ContainsKey("501020"))
						{
							ActiveMusic("Event", 3);
						}
						break;

					case 147:
						if (Master.Use.GMI().ContainsKey("501030") && !Master.Use.GMI().ContainsKey("501031"))
						{
							ActiveMusic("Event", 4);
						}
						break;

					default:
						// This applies only to entries from outdoors (inout 2) while music_state
						// is not 2. A remembered building track resumes if building_timing is over
						// 10, setting music_state to 3; otherwise the memory is cleared. With no
						// remembered track, Range(0,100) yields 0–99, so values 76–99 give a 24%
						// chance of new building music.
						if (music_state != 2 && Master.Use.GetPI().inout == 2)
						{
							if (building_musingname != string.Empty)
							{
								if (building_timing > 10f)
								{
									BGM[building_musingname].Play();
									music_state = 3;
								}
								else
								{
									building_timing = 0f;
									building_musingname = string.Empty;
								}
							}
							else
							{
								if (UnityEngine.Random.Range(0, 100) > 75)
									ActiveMusic("Building", 0);
							}
						}
						break;
				}

				break;

			case 4:
				if (Master.Use.GetBuildingInfo(num_building).index == 265)
				{
					if (Master.Use.GMI().ContainsKey("501037") && !Master.Use.GMI().ContainsKey("501038") && !Master.Use.GMI().ContainsKey("501039"))
					{
						ActiveMusic("Event", 3);
					}
				}
				break;

			default:
				// This is the same rule as the shop default above: resume the remembered track
				// after more than 10 of building_timing, clear it otherwise, or start building
				// music on a 24% roll.
				if (music_state != 2 && Master.Use.GetPI().inout == 2)
				{
					if (building_musingname != string.Empty)
					{
						if (building_timing > 10f)
						{
							BGM[building_musingname].Play();
							music_state = 3;
						}
						else
						{
							building_timing = 0f;
							building_musingname = string.Empty;
						}
					}
					else
					{
						if (UnityEngine.Random.Range(0, 100) > 75)
							ActiveMusic("Building", 0);
					}
				}
				break;
		}

		// Player Associative
		tr_door.SendMessage("SetMarker");
		// The player is placed at the door's local position inside the interior's Char node,
		// keeping only the door's yaw and resetting the scale; the camera then snaps to the
		// player.
		tr_player.SetParent(go_building.transform.Find("Char"));
		tr_player.localPosition = tr_door.transform.localPosition;
		tr_player.localEulerAngles = new Vector3(0f, tr_door.transform.localEulerAngles.y, 0f);
		tr_player.localScale = new Vector3(1f, 1f, 1f);
		tr_camerasys.position = tr_player.position;

		// Sound Enviroment
		tr_envirsoundsys.position = pos_world;

		yield return null;

		yield return new WaitForSeconds(0.2f);

		// Path System SetTimer

		obj_pathsys.SendMessage("ActiveBuildingScan");
		num_trans = 1;

		yield return new WaitForSeconds(0.5f);

		// Player Move
		obj_player.SendMessage("SetThis", message(buildinginfo.building, true));
		obj_player.SendMessage("SetMove");
		obj_uiboss.SendMessage("PadeOnOff", false);

		if (Master.Use.GetBuildingInfo(num_building).type == 1)
		{
			ActiveAudio("DoorLock", tr_player, true, false);
		}

		yield return new WaitForSeconds(0.5f);

		// First Building In
		if (ok_newbuilding)
		{
			if (Master.Use.SetAchievement(401, 2)) // Dex
			{
				Master.Use.CCDH("1").StateChange(1);
				Master.Use.CCDH("1").SetCostume(Master.Use.CCDH("1").usecostume);
			}

			if (Master.Use.GetBuildingInfo(num_building).type == 1)
			{
				if (Master.Use.SetAchievement(401, 3)) // Homeless
				{
					Master.Use.CCDH("1").StateChange(1);
					Master.Use.CCDH("1").SetCostume(Master.Use.CCDH("1").usecostume);
				}
			}

			var sur_exp = Master.Use.CCDH("1").survivalexp;

			if (sur_exp <= 10)
			{
				obj_player.SendMessage("GetExp", 5);
			}
			else if (sur_exp > 10 && sur_exp <= 20)
			{
				obj_player.SendMessage("GetExp", 10);
			}
			else if (sur_exp > 20 && sur_exp <= 30)
			{
				obj_player.SendMessage("GetExp", 20);
			}
			else if (sur_exp > 30)
			{
				obj_player.SendMessage("GetExp", 30);
			}

			if (Master.Use.GetBI().tutorial == 1)
			{
				obj_uiboss.SendMessage("ActiveSystemText", Master.Use.GetLocal(511));
				obj_uiboss.SendMessage("ActiveSystemText", Master.Use.GetLocal(552) + "+" + "5");
			}
		}

		// Building Enter Tip
		switch (Master.Use.GetBuildingInfo(num_building).index)
		{
			case 111: // City Hall
				obj_uiboss.SendMessage("ActiveSystemText", Master.Use.GetLocal(968));
				break;
			case 112: // Police Station
				obj_uiboss.SendMessage("ActiveSystemText", Master.Use.GetLocal(969));
				break;
			case 113: // Fire Station
				obj_uiboss.SendMessage("ActiveSystemText", Master.Use.GetLocal(983));
				break;
			case 114: // High school
				obj_uiboss.SendMessage("ActiveSystemText", Master.Use.GetLocal(995));
				break;
			case 115: // Library
				obj_uiboss.SendMessage("ActiveSystemText", Master.Use.GetLocal(996));
				break;
			case 116: // Broadcasting
				obj_uiboss.SendMessage("ActiveSystemText", Master.Use.GetLocal(992));
				break;
			case 117: // Gas Station
				obj_uiboss.SendMessage("ActiveSystemText", Master.Use.GetLocal(696));
				break;
			case 118: // Supermarket
				obj_uiboss.SendMessage("ActiveSystemText", Master.Use.GetLocal(697));
				break;
			case 119: // Department Store
				obj_uiboss.SendMessage("ActiveSystemText", Master.Use.GetLocal(158));
				break;
			case 120: // Jewel
				obj_uiboss.SendMessage("ActiveSystemText", Master.Use.GetLocal(161));
				break;
			case 121: // Hospital
				obj_uiboss.SendMessage("ActiveSystemText", Master.Use.GetLocal(726));
				break;
			case 122: // House 1
				obj_uiboss.SendMessage("ActiveSystemText", Master.Use.GetLocal(1046));
				break;
			case 123: // House 2
				obj_uiboss.SendMessage("ActiveSystemText", Master.Use.GetLocal(1047));
				break;
			case 124: // House 3
				obj_uiboss.SendMessage("ActiveSystemText", Master.Use.GetLocal(1049));
				break;
			case 125: // House 4
				obj_uiboss.SendMessage("ActiveSystemText", Master.Use.GetLocal(1048));
				break;
			case 126: // Plumber
				obj_uiboss.SendMessage("ActiveSystemText", Master.Use.GetLocal(1425));
				break;
			case 127: // Locksmith
				obj_uiboss.SendMessage("ActiveSystemText", Master.Use.GetLocal(1426));
				break;
			case 131: // Shop 1
				if (Master.Use.GJI().ContainsKey("302001"))
					obj_uiboss.SendMessage("ActiveSystemText", Master.Use.GetLocal(970));
				break;
			case 132: // Shop 2
				obj_uiboss.SendMessage("ActiveSystemText", Master.Use.GetLocal(974));
				break;
			case 133: // Shop 3
				obj_uiboss.SendMessage("ActiveSystemText", Master.Use.GetLocal(975));
				break;
			case 134: // Shop 4
				obj_uiboss.SendMessage("ActiveSystemText", Master.Use.GetLocal(980));
				break;
			case 135: // Shop 5
				obj_uiboss.SendMessage("ActiveSystemText", Master.Use.GetLocal(981));
				break;
			case 136: // Shop 6
				obj_uiboss.SendMessage("ActiveSystemText", Master.Use.GetLocal(982));
				break;
			case 137: // Shop 7
				obj_uiboss.SendMessage("ActiveSystemText", Master.Use.GetLocal(991));
				break;
			case 139: // Fashion
				obj_uiboss.SendMessage("ActiveSystemText", Master.Use.GetLocal(688));
				break;
			case 140: // Beauty
				obj_uiboss.SendMessage("ActiveSystemText", Master.Use.GetLocal(685));
				break;
			case 141: // Doll
				obj_uiboss.SendMessage("ActiveSystemText", Master.Use.GetLocal(686));
				break;
			case 142: // Chair
				obj_uiboss.SendMessage("ActiveSystemText", Master.Use.GetLocal(687));
				break;
			case 143: // Skate
				obj_uiboss.SendMessage("ActiveSystemText", Master.Use.GetLocal(684));
				break;
			case 144: // HobbyGoods
				obj_uiboss.SendMessage("ActiveSystemText", Master.Use.GetLocal(683));
				break;
			case 145: // Restaurant
				obj_uiboss.SendMessage("ActiveSystemText", Master.Use.GetLocal(163));
				break;
			case 146: // Bar
				obj_uiboss.SendMessage("ActiveSystemText", Master.Use.GetLocal(169));
				break;
			case 149: // 3040
				obj_uiboss.SendMessage("ActiveSystemText", Master.Use.GetLocal(1050));
				break;
			case 150: // 101Kids
				obj_uiboss.SendMessage("ActiveSystemText", Master.Use.GetLocal(1051));
				break;
			case 152: // Prop
				obj_uiboss.SendMessage("ActiveSystemText", Master.Use.GetLocal(1186));
				break;
			case 154: // Swimsuit
				obj_uiboss.SendMessage("ActiveSystemText", Master.Use.GetLocal(1187));
				break;
			case 155: // Furniture
				obj_uiboss.SendMessage("ActiveSystemText", Master.Use.GetLocal(1188));
				break;
			case 156: // Panties
				obj_uiboss.SendMessage("ActiveSystemText", Master.Use.GetLocal(1189));
				break;
			case 157: // DrinkShop
				obj_uiboss.SendMessage("ActiveSystemText", Master.Use.GetLocal(1190));
				break;
			case 158: // Drink Club
				obj_uiboss.SendMessage("ActiveSystemText", Master.Use.GetLocal(1191));
				ActiveMusic("MusicOff", 0);
				break;
			case 159: // Arcade
				obj_uiboss.SendMessage("ActiveSystemText", Master.Use.GetLocal(1192));

				if (ok_newroom)
				{
					buildinginfo.building.SendMessage("InstanceGen", message(1, 5, 35, 2, new Vector3(-6.08f, 0f, 6.25f), Vector3.zero));
				}
				break;
			case 160: // Income
				obj_uiboss.SendMessage("ActiveSystemText", Master.Use.GetLocal(1193));
				break;
			case 161: // Frame
				obj_uiboss.SendMessage("ActiveSystemText", Master.Use.GetLocal(1194));
				break;

			case 202:
				obj_uiboss.SendMessage("ActiveSystemText", Master.Use.GetLocal(976));
				break;
			case 203:
				obj_uiboss.SendMessage("ActiveSystemText", Master.Use.GetLocal(977));
				break;
			case 204:
				if (Master.Use.GJI().ContainsKey("302008"))
					obj_uiboss.SendMessage("ActiveSystemText", Master.Use.GetLocal(971));
				break;
			case 205:
				if (Master.Use.GJI().ContainsKey("302008"))
					obj_uiboss.SendMessage("ActiveSystemText", Master.Use.GetLocal(972));
				break;
			case 206:
				if (Master.Use.GJI().ContainsKey("302008"))
					obj_uiboss.SendMessage("ActiveSystemText", Master.Use.GetLocal(973));
				break;
			case 207:
				obj_uiboss.SendMessage("ActiveSystemText", Master.Use.GetLocal(978));
				break;
			case 208:
				obj_uiboss.SendMessage("ActiveSystemText", Master.Use.GetLocal(979));
				break;
			case 236:
				obj_uiboss.SendMessage("ActiveSystemText", Master.Use.GetLocal(694));
				break;
			case 237:
				obj_uiboss.SendMessage("ActiveSystemText", Master.Use.GetLocal(695));
				break;
			case 238:
				obj_uiboss.SendMessage("ActiveSystemText", Master.Use.GetLocal(693));
				break;
			case 247:
				obj_uiboss.SendMessage("ActiveSystemText", Master.Use.GetLocal(159));
				break;
			case 248:
				obj_uiboss.SendMessage("ActiveSystemText", Master.Use.GetLocal(160));
				break;
			case 249:
				if (Master.Use.GJI().ContainsKey("308053"))
					obj_uiboss.SendMessage("ActiveSystemText", Master.Use.GetLocal(162));
				break;

			case 151:
				obj_uiboss.SendMessage("ActiveSystemText", Master.Use.GetLocal(1052));
				break;
			case 262: // Hair Salon
				obj_uiboss.SendMessage("ActiveSystemText", Master.Use.GetLocal(1053));
				break;
			case 263:
				obj_uiboss.SendMessage("ActiveSystemText", Master.Use.GetLocal(1054));
				break;
			case 264:
				obj_uiboss.SendMessage("ActiveSystemText", Master.Use.GetLocal(1055));
				break;
			case 265:
				obj_uiboss.SendMessage("ActiveSystemText", Master.Use.GetLocal(1056));
				break;
			case 270: // Pctday
				obj_uiboss.SendMessage("ActiveSystemText", Master.Use.GetLocal(1431));
				break;
			case 128: // Laundry
				obj_uiboss.SendMessage("ActiveSystemText", Master.Use.GetLocal(1435));
				break;
			case 274: // New Market
				obj_uiboss.SendMessage("ActiveSystemText", Master.Use.GetLocal(1432));
				break;
			case 162:
				obj_uiboss.SendMessage("ActiveSystemText", Master.Use.GetLocal(1434));
				break;
			case 166:
				obj_uiboss.SendMessage("ActiveSystemText", Master.Use.GetLocal(1433));
				break;
		}

		// The ambient coroutine was started by name, so it can be stopped by name. It restarts
		// only for types 2 and 4, excluding index 265, when Range(0,100) exceeds 85, which is
		// values 86–99 and a 14% chance.
		StopCoroutine("BuildingSound_Co");

		if (Master.Use.GetBuildingInfo(num_building).type == 2 || Master.Use.GetBuildingInfo(num_building).type == 4)
		{
			if (Master.Use.GetBuildingInfo(num_building).index != 265 && UnityEngine.Random.Range(0, 100) > 85)
			{
				StartCoroutine("BuildingSound_Co", tr_door);
			}
		}
	}

	/// <summary>
	/// Fetches the interior prefab "Building_&lt;index&gt;" from csBank and places it at the origin
	/// under the house root. Its yaw is rot quarter-turns, so rot 3 gives 270°. csBuilding is added
	/// each time; NewGen runs on the first entry and sets firstin to 1, and OldGen runs on every
	/// later entry.
	/// </summary>
	GameObject BuildingGen(string num_building)
	{
		int index = Master.Use.GetBuildingInfo(num_building).index;

		var building = csBank.BankMapInOut("Building_" + index.ToString(), 2, null);

		building.transform.SetParent(obj_houseboss.transform);
		building.transform.localPosition = new Vector3(0f, 0f, 0f);
		building.transform.localEulerAngles = new Vector3(0f, Mathf.RoundToInt(Master.Use.GetBuildingInfo(num_building).rot * 90f), 0f);
		building.transform.localScale = new Vector3(1f, 1f, 1f);

		building.SetActive(true);
		building.AddComponent<csBuilding>();

		if (Master.Use.GetBuildingInfo(num_building).firstin == 0)
		{
			building.SendMessage("NewGen", num_building);
			Master.Use.GetBuildingInfo(num_building).firstin = 1;
		}
		else
		{
			building.SendMessage("OldGen", num_building);
		}

		return building;
	}

	/// <summary>
	/// Builds "XXXXX.xxx:ZZZZZ.zzz" from a map cell and the door's offset, rotated back by the
	/// map's quarter-turn and shifted by 50. For example, cell 12/34, yaw 90 and door (3.2, -7.6)
	/// give bx = -8+50 = 42 and bz = -3+50 = 47. The totals are 1242 and 3447, producing
	/// "00001.242:00003.447". A yaw that rounds to a quarter outside 0–3 leaves both offsets at 0.
	/// </summary>
	string CalBuildingCode(int mapx, int mapz, float rot_y, float door_x, float door_z)
	{
		mapx *= 100;
		mapz *= 100;

		int bx = 0;
		int bz = 0;

		switch (Mathf.RoundToInt(rot_y / 90))
		{
			case 0:
				bx = Mathf.RoundToInt(door_x) + 50;
				bz = Mathf.RoundToInt(door_z) + 50;
				break;
			case 1:
				bx = Mathf.RoundToInt(door_z) + 50;
				bz = -Mathf.RoundToInt(door_x) + 50;
				break;
			case 2:
				bx = -Mathf.RoundToInt(door_x) + 50;
				bz = -Mathf.RoundToInt(door_z) + 50;
				break;
			case 3:
				bx = -Mathf.RoundToInt(door_z) + 50;
				bz = Mathf.RoundToInt(door_x) + 50;
				break;
		}

		mapx += bx;
		mapz += bz;

		return (mapx / 1000).ToString("00000") + "." + (mapx % 1000).ToString("000") + ":" + (mapz / 1000).ToString("00000") + "." + (mapz % 1000).ToString("000");
	}

	/// <summary>
	/// Stops the ambient building sound before starting the exit coroutine with the door's number,
	/// so the sound does not continue outside.
	/// </summary>
	void BuildingOut(string num_door)
	{
		StopCoroutine("BuildingSound_Co");
		StartCoroutine("BuildingOut_Co", num_door);
	}
}
