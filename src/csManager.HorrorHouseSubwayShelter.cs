/*
 * Moves the player between areas: into a fixed horror-house building, to a subway destination,
 * into the saved shelter building, or onto a named field map, and relights loaded maps. Each
 * transfer coroutine stops path scanning and player movement, clears ok_game, silences rain audio
 * and particles, releases the 3x3 mapinfo grid and often the current building with ReturnBank,
 * builds fresh grid entries, and then runs MapLoadingCenterPos_Co and StartMapGen_Co. Each then
 * polls until every non-null grid map reports ok_loading before placing the player, rebinding
 * doors, restoring UI and setting ok_game again. The static mapinfo and buildinginfo and the
 * ok_game and ok_mapchange flags are state shared with the rest of csManager.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public partial class csManager : MonoBehaviour
{
	/// <summary>
	/// Loads a fixed map cell and builds two nested buildings: an outer one with index 270 reached
	/// from a door on the centre map, then an inner one with index 269 reached from that building's
	/// type 3 door. The player starts inside the inner building, with no disease, buff 19 and a
	/// cutscene. Unlike the subway and shelter transfers, it never touches ok_mapchange.
	/// </summary>
	private IEnumerator HorrorHouseActive_Co()
	{
		ok_game = false;
		obj_pathsys.SendMessage("StopScan");
		// The boxed object array is the argument form ActiveMusic takes, the same as the
		// SendMessage calls; a music name plus a number.
		ActiveMusic(new object[]
		{
			"MusicOff",
			0
		});
		obj_player.SendMessage("SetStop");
		yield return null;
		obj_uiboss.SendMessage("PadeOnOff", false);
		obj_uiboss.SendMessage("LoadingOnOffInstance", true);
		obj_uiboss.SendMessage("SetUiState", 0);
		obj_player.transform.SetParent(null);
		obj_player.transform.position = new Vector3(0f, 300f, 0f);
		audio_rainlight.volume = 0f;
		audio_rainmedium.volume = 0f;
		audio_rainheavy.volume = 0f;
		audio_rainwind.volume = 0f;
		audio_lightning.volume = 0f;
		ParticleSystem.EmissionModule emission = par_rain.emission;
		emission.enabled = false;
		par_rain.Stop();
		ParticleSystem.EmissionModule emission2 = par_mist.emission;
		emission2.enabled = false;
		par_mist.Stop();
		obj_player.transform.SetParent(obj_fieldboss.transform);
		// Returns every loaded map in the grid with ReturnBank. Null cells are skipped, so a
		// partly filled grid is fine.
		int num_gridx = 0;
		while (num_gridx < 3)
		{
			for (int i = 0; i < 3; i++)
			{
				if (csManager.mapinfo[num_gridx, i].map != null)
				{
					csManager.mapinfo[num_gridx, i].map.SendMessage("ReturnBank");
				}
			}
			num_gridx++;
		}
		// Two frames pass between releasing the maps and replacing the grid entries, so work
		// started by ReturnBank runs before new MapInfo objects take over the cells.
		yield return null;
		yield return null;
		for (int j = 0; j < 3; j++)
		{
			for (int k = 0; k < 3; k++)
			{
				// Each cell gets a new MapInfo instance instead of resetting the old one. Any
				// reference still held to an old entry keeps its old values.
				csManager.mapinfo[j, k] = new csManager.MapInfo();
				csManager.mapinfo[j, k].Reset();
			}
		}
		csManager.BuildingInfo buildingInfo = new csManager.BuildingInfo();
		buildingInfo.SetNum(csManager.buildinginfo.num_building);
		buildingInfo.SetBuildingObj(csManager.buildinginfo.building);
		if (buildingInfo.building != null)
		{
			buildingInfo.building.SendMessage("ReturnBank");
		}
		yield return null;
		// The destination cell is fixed. Its mapx and mapz are read back from GetPI after
		// MapLoadingCenterPos_Co and used as the grid centre.
		Master.Use.GetPI().SetMap(150039, 150050);
		yield return base.StartCoroutine("MapLoadingCenterPos_Co");
		int mapx = Master.Use.GetPI().mapx;
		int mapz = Master.Use.GetPI().mapz;
		csManager.mapinfo[1, 1].SetPosition(mapx, mapz);
		yield return base.StartCoroutine("StartMapGen_Co");
		// Counts the non-null cells and those whose csMap reports ok_loading, waiting a frame
		// while any are behind. For example, with 9 maps and 7 loaded, 7 < 9 waits; an all-null
		// grid gives 0 >= 0 and exits at once.
		for (;;)
		{
			int num_loaded = 0;
			int num_loadtotal = 0;
			for (int l = 0; l < 3; l++)
			{
				for (int m = 0; m < 3; m++)
				{
					if (csManager.mapinfo[l, m].map != null)
					{
						num_loadtotal++;
					}
				}
			}
			for (int n = 0; n < 3; n++)
			{
				for (int num_gridz = 0; num_gridz < 3; num_gridz++)
				{
					if (csManager.mapinfo[n, num_gridz].map != null && csManager.mapinfo[n, num_gridz].map.GetComponent<csMap>().ok_loading)
					{
						num_loaded++;
					}
				}
			}
			if (num_loaded >= num_loadtotal)
			{
				break;
			}
			yield return null;
		}
		yield return null;
		GameObject map = csManager.mapinfo[1, 1].map;
		bool ok_doorset = false;
		int num_child = 0;
		// Scans the centre map's Obj children for a DoorObj whose connected building has index
		// 270. ok_doorset stops this scan and both inner loops once the inner building is bound.
		while (!ok_doorset && num_child < map.transform.Find("Obj").childCount)
		{
			GameObject obj_tilechild = map.transform.Find("Obj").GetChild(num_child).gameObject;
			if (obj_tilechild.name == "DoorObj")
			{
				string building_conect = Master.Use.GIDD(obj_tilechild.GetComponent<csDoorObj>().num_myitem).building_conect;
				if (Master.Use.GetBuildingInfo(building_conect).index == 270)
				{
					string num_mymap = map.GetComponent<csMap>().num_mymap;
					// The map id is 12 digits, split into two six-digit coordinates:
					// "000123000456" gives 123 and 456. With the map's y rotation and the door's
					// local x and z, these give the building code that is shared by the compass,
					// both buildings' info and the UI.
					this.code_buildingfirst = this.CalBuildingCode(int.Parse(num_mymap.Substring(0, 6)), int.Parse(num_mymap.Substring(6, 6)), map.transform.localEulerAngles.y, obj_tilechild.transform.localPosition.x, obj_tilechild.transform.localPosition.z);
					csManager.obj_uiboss.SendMessage("MapTextureSet");
					// DontRequireReceiver lets this message go unanswered without an error, unlike
					// the other SendMessage calls.
					csManager.obj_uiboss.SendMessage("MapMarkerSet", SendMessageOptions.DontRequireReceiver);
					csManager.obj_uiboss.SendMessage("SetCompassUpdate", this.code_buildingfirst);
					Master.Use.GetBuildingInfo(building_conect).code = this.code_buildingfirst;
					GameObject obj_outerbuilding = this.BuildingGen(building_conect);
					csManager.buildinginfo.SetNum(building_conect);
					csManager.buildinginfo.SetBuildingObj(obj_outerbuilding);
					// Every door in the outer building is bound to it. Type 0 doors also have
					// their connection cleared.
					for (int i = 0; i < obj_outerbuilding.transform.Find("Obj").childCount; i++)
					{
						GameObject obj_outerchild = obj_outerbuilding.transform.Find("Obj").GetChild(i).gameObject;
						if (obj_outerchild.name == "DoorObj")
						{
							string num_myitem = obj_outerchild.GetComponent<csDoorObj>().num_myitem;
							Master.Use.GIDD(num_myitem).building_this = building_conect;
							if (Master.Use.GIDD(num_myitem).type == 0)
							{
								Master.Use.GIDD(num_myitem).building_conect = string.Empty;
							}
						}
					}
					// Looks for a type 3 door that leads to an index 269 building. Only the first
					// such door is used, because ok_doorset ends the loop.
					for (int j = 0; !ok_doorset && j < obj_outerbuilding.transform.Find("Obj").childCount; j++)
					{
						GameObject obj_outerchild2 = obj_outerbuilding.transform.Find("Obj").GetChild(j).gameObject;
						if (obj_outerchild2.name == "DoorObj")
						{
							string building_conect2 = Master.Use.GIDD(obj_outerchild2.GetComponent<csDoorObj>().num_myitem).building_conect;
							if (obj_outerchild2.GetComponent<csDoorObj>().num_mytype == 3 && Master.Use.GetBuildingInfo(building_conect2).index == 269)
							{
								// The outer building is returned before the inner one is
								// generated, so only the inner building stays live, and
								// buildinginfo now describes it.
								if (csManager.buildinginfo.building != null)
								{
									csManager.buildinginfo.building.SendMessage("ReturnBank");
								}
								GameObject obj_innerbuilding = this.BuildingGen(building_conect2);
								csManager.buildinginfo.SetNum(building_conect2);
								csManager.buildinginfo.SetBuildingObj(obj_innerbuilding);
								Master.Use.GetBuildingInfo(building_conect2).code = this.code_buildingfirst;
								// Only the first DoorObj in the inner building is linked back to
								// the outer building. The player state is then set to in/out mode
								// 3 inside this building, and the break plus ok_doorset end every
								// enclosing loop.
								for (int l = 0; l < obj_innerbuilding.transform.Find("Obj").childCount; l++)
								{
									GameObject obj_innerchild = obj_innerbuilding.transform.Find("Obj").GetChild(l).gameObject;
									if (obj_innerchild.name == "DoorObj")
									{
										string num_myitem2 = obj_innerchild.GetComponent<csDoorObj>().num_myitem;
										Master.Use.GIDD(num_myitem2).building_this = building_conect2;
										Master.Use.GIDD(num_myitem2).building_conect = building_conect;
										Master.Use.GetPI().SetInOut(3);
										Master.Use.GetPI().SetBuilding(csManager.buildinginfo.num_building);
										ok_doorset = true;
										break;
									}
								}
							}
						}
					}
				}
			}
			num_child++;
		}
		// After the buildings exist, the player's character "1" is cleared of disease, given buff
		// 19 and bound to the building through SetThis with true, which the field transfers send
		// as false.
		yield return new WaitForSeconds(3f);
		Master.Use.CCDH("1").RemoveDisease();
		Master.Use.CCDH("1").GetBuff(19, 1);
		this.EnvironTic();
		obj_player.SendMessage("SetCharNumNew", "1");
		obj_player.SendMessage("SetThis", this.message(new object[]
		{
			csManager.buildinginfo.building,
			true
		}));
		obj_player.SendMessage("SetDeathStart");
		obj_pathsys.SendMessage("ActiveBuildingScan");
		// A fixed local spot facing 180 degrees of yaw. The camera rig is then snapped to the
		// resulting world position so it does not sweep across from the old area.
		csManager.tr_player.localPosition = new Vector3(-5.5f, 0f, 11.5f);
		csManager.tr_player.localEulerAngles = new Vector3(0f, 180f, 0f);
		csManager.tr_camerasys.position = csManager.tr_player.position;
		obj_uiboss.SendMessage("MapOnOffInstance", false);
		yield return null;
		yield return null;
		// PadeOnOff true, then false 0.9 seconds later, brackets the removal of the loading
		// screen.
		obj_uiboss.SendMessage("PadeOnOff", true);
		yield return new WaitForSeconds(0.7f);
		obj_uiboss.SendMessage("LoadingOnOffInstance", false);
		yield return new WaitForSeconds(0.2f);
		obj_uiboss.SendMessage("PadeOnOff", false);
		csManager.tr_camerasys.position = csManager.tr_player.position;
		csManager.obj_this.SendMessage("CameraMoving", this.message(new object[]
		{
			1,
			0f
		}));
		// The player is started and then held still. Movement and ok_game return only after the
		// 5-second wait, the "HorrorHouseIn" box and cutscene 301035.
		yield return new WaitForSeconds(7f);
		obj_player.SendMessage("GameStart");
		obj_player.SendMessage("SetStop");
		yield return new WaitForSeconds(5f);
		// The box is opened only if it is not already open, so a repeat visit does not stack it.
		if (!Master.Use.isMBOpen("HorrorHouseIn"))
		{
			Master.Use.MBOpen("HorrorHouseIn");
		}
		this.CutSceneActive(301035);
		obj_player.SendMessage("SetMove");
		this.ok_game = true;
		yield break;
	}

	private void SubwayActive(object[] obj)
	{
		// Started by string name, so StopCoroutine("SubwayActive_Co") could cancel it.
		base.StartCoroutine("SubwayActive_Co", obj);
	}

	/// <summary>
	/// obj[0] is the subway index and obj[1] the number of hours to advance; both are unboxed as
	/// int, and any other boxed type throws InvalidCastException. The destination map is the subway
	/// entry's genname, and the player is placed on the matching SUBWAY object on that map.
	/// </summary>
	private IEnumerator SubwayActive_Co(object[] obj)
	{
		obj_pathsys.SendMessage("StopScan");
		this.ok_game = false;
		// ok_mapchange stays true until scanning restarts near the end, marking the whole transfer
		// as a map change.
		this.ok_mapchange = true;
		ActiveMusic(new object[]
		{
			"MusicOff",
			0
		});
		obj_player.SendMessage("SetStop");
		ActiveAudio(new object[]
		{
			"Run_0",
			csManager.tr_player,
			true,
			false
		});
		yield return new WaitForSeconds(0.7f);
		obj_uiboss.SendMessage("PadeOnOff", false);
		obj_uiboss.SendMessage("LoadingOnOffInstance", true);
		yield return new WaitForSeconds(0.8f);
		// The player is not unparented here, so this assigns a world position under whatever
		// parent it has.
		obj_player.transform.position = new Vector3(0f, 300f, 0f);
		audio_rainlight.volume = 0f;
		audio_rainmedium.volume = 0f;
		audio_rainheavy.volume = 0f;
		audio_rainwind.volume = 0f;
		audio_lightning.volume = 0f;
		ParticleSystem.EmissionModule emission = par_rain.emission;
		emission.enabled = false;
		par_rain.Stop();
		ParticleSystem.EmissionModule emission2 = par_mist.emission;
		emission2.enabled = false;
		par_mist.Stop();
		int num_subwayindexthis = (int)obj[0];
		int num_subwaytimetotal = (int)obj[1];
		// Advances the game clock one hour per iteration and ticks it with zero delta. A count of
		// 3 runs TimeHourNext and TimeTic(0f) three times; zero or a negative count skips the
		// loop.
		for (int i = 0; i < num_subwaytimetotal; i++)
		{
			Master.Use.GetEI().TimeHourNext();
			Master.Use.GetEI().TimeTic(0f);
		}
		obj_player.transform.SetParent(obj_fieldboss.transform);
		int num_gridx = 0;
		while (num_gridx < 3)
		{
			for (int j = 0; j < 3; j++)
			{
				if (csManager.mapinfo[num_gridx, j].map != null)
				{
					csManager.mapinfo[num_gridx, j].map.SendMessage("ReturnBank");
				}
			}
			num_gridx++;
		}
		yield return null;
		yield return null;
		for (int k = 0; k < 3; k++)
		{
			for (int l = 0; l < 3; l++)
			{
				csManager.mapinfo[k, l] = new csManager.MapInfo();
				csManager.mapinfo[k, l].Reset();
			}
		}
		yield return null;
		string num_subwaynext = Master.Use.GetSubway(num_subwayindexthis).genname;
		// genname must hold at least 12 digits: the first six are x and the next six are z. A
		// shorter name makes Substring throw.
		Master.Use.GetPI().SetMap(int.Parse(num_subwaynext.Substring(0, 6)), int.Parse(num_subwaynext.Substring(6, 6)));
		yield return base.StartCoroutine("MapLoadingCenterPos_Co");
		int mapx = Master.Use.GetPI().mapx;
		int mapz = Master.Use.GetPI().mapz;
		csManager.mapinfo[1, 1].SetPosition(mapx, mapz);
		yield return base.StartCoroutine("StartMapGen_Co");
		for (;;)
		{
			int num_loaded = 0;
			int num_loadtotal = 0;
			for (int m = 0; m < 3; m++)
			{
				for (int n = 0; n < 3; n++)
				{
					if (csManager.mapinfo[m, n].map != null)
					{
						num_loadtotal++;
					}
				}
			}
			for (int num_gridx2 = 0; num_gridx2 < 3; num_gridx2++)
			{
				for (int num_gridz2 = 0; num_gridz2 < 3; num_gridz2++)
				{
					if (csManager.mapinfo[num_gridx2, num_gridz2].map != null && csManager.mapinfo[num_gridx2, num_gridz2].map.GetComponent<csMap>().ok_loading)
					{
						num_loaded++;
					}
				}
			}
			if (num_loaded >= num_loadtotal)
			{
				break;
			}
			yield return null;
		}
		yield return null;
		int childCount = csManager.mapinfo[1, 1].map.transform.Find("Obj").childCount;
		GameObject obj_subway = null;
		string num_subwayitem = string.Empty;
		int num_child = 0;
		while (num_child < childCount)
		{
			// A SUBWAY child matches only when its item's subway entry has the same genname as the
			// destination, so other stations on the same map are skipped.
			if (csManager.mapinfo[1, 1].map.transform.Find("Obj").GetChild(num_child).tag == "SUBWAY")
			{
				num_subwayitem = csManager.mapinfo[1, 1].map.transform.Find("Obj").GetChild(num_child).gameObject.GetComponent<csSubwayObj>().num_myitem;
				if (Master.Use.GetSubway(Master.Use.GIDS(num_subwayitem).index).genname == num_subwaynext)
				{
					obj_subway = csManager.mapinfo[1, 1].map.transform.Find("Obj").GetChild(num_child).gameObject;
					break;
				}
			}
			// num_child / 10 is 0 only for the first ten children, so it yields once for each of
			// those and never after.
			if (num_child / 10 == 0)
			{
				yield return null;
			}
			num_child++;
		}
		// The player is parented under the centre map's Char node and takes the station's world
		// position and local rotation.
		csManager.tr_player.SetParent(csManager.mapinfo[1, 1].map.transform.Find("Char"));
		csManager.tr_player.position = obj_subway.transform.position;
		csManager.tr_player.localEulerAngles = obj_subway.transform.localEulerAngles;
		// After the hours advanced above, the time, sleep buff and subway state of character "1"
		// are updated with the same hour count.
		Master.Use.GetEI().TimeHourActive();
		Master.Use.CCDH("1").SetSleepBuff(0);
		Master.Use.CCDH("1").SetSubway(num_subwaytimetotal);
		csManager.tr_camerasys.position = csManager.tr_player.position;
		yield return null;
		obj_player.SendMessage("CloseActiveObj");
		yield return null;
		obj_uiboss.SendMessage("PadeOnOff", true);
		yield return new WaitForSeconds(0.5f);
		// SetThis with false binds the player to a field map rather than a building, as
		// GoMapChange_Co also does.
		obj_player.SendMessage("SetThis", this.message(new object[]
		{
			csManager.mapinfo[1, 1].map,
			false
		}));
		this.ok_game = true;
		obj_pathsys.SendMessage("SetField");
		obj_uiboss.SendMessage("LoadingOnOffInstance", false);
		yield return new WaitForSeconds(0.2f);
		obj_pathsys.SendMessage("StartScan");
		this.ok_mapchange = false;
		obj_uiboss.SendMessage("PlayerMapTiming");
		obj_uiboss.SendMessage("MapTextureSet");
		obj_uiboss.SendMessage("MapMarkerSet");
		obj_uiboss.SendMessage("PadeOnOff", false);
		obj_player.SendMessage("SetMove");
		yield return new WaitForSeconds(0.5f);
		// When music_state is not 2, field music is resumed only for these known names, and only
		// if nomal_timing is over 5. For example, 6.0 replays the track and sets state 1, while
		// 3.0 clears both the timing and the name. A null or unlisted name leaves music off.
		if (this.music_state != 2)
		{
			string str_musicname = this.nomal_musicname;
			if (str_musicname != null)
			{
				switch (str_musicname)
				{
				case "Main":
				case "Main_Sub":
				case "Base_0":
				case "Base_1":
				case "Base_2":
				case "Field_0":
				case "Field_1":
				case "Field_2":
				case "Field_3":
				case "Event_0":
				case "Event_1":
				case "Event_2":
				case "Event_3":
				case "Event_4":
					if (this.nomal_timing > 5f)
					{
						this.BGM[this.nomal_musicname].Play();
						this.music_state = 1;
					}
					else
					{
						this.nomal_timing = 0f;
						this.nomal_musicname = string.Empty;
					}
					break;
				}
			}
		}
		// Builds the arrival notice from the localized station name and the hours travelled, for
		// example "Name(3" + text 181 + ")".
		string str_notice = Master.Use.GetLocal(Master.Use.GetSubway(Master.Use.GIDS(num_subwayitem).index).name) + "(" + num_subwaytimetotal.ToString() + Master.Use.GetLocal(181) + ")";
		obj_uiboss.SendMessage("ActiveSystemText", str_notice);
		yield break;
	}

	private void GoShelter()
	{
		// Stopping by name affects only a BuildingSound_Co started with the string overload on
		// this behaviour.
		base.StopCoroutine("BuildingSound_Co");
		base.StartCoroutine("GoShelter_Co");
	}

	/// <summary>
	/// Sends the player to the shelter building recorded in GetPI, on the shelter map cell. Unlike
	/// the other transfers, it first waits for any map still loading before releasing the grid, and
	/// it resets buildinginfo after returning the building.
	/// </summary>
	private IEnumerator GoShelter_Co()
	{
		obj_pathsys.SendMessage("StopScan");
		this.ok_game = false;
		this.ok_mapchange = true;
		ActiveMusic(new object[]
		{
			"MusicOff",
			0
		});
		obj_player.SendMessage("SetStop");
		ActiveAudio(new object[]
		{
			"Run_1",
			csManager.tr_player,
			true,
			false
		});
		yield return new WaitForSeconds(0.7f);
		obj_uiboss.SendMessage("PadeOnOff", false);
		obj_uiboss.SendMessage("LoadingOnOffInstance", true);
		yield return new WaitForSeconds(0.8f);
		obj_player.transform.position = new Vector3(0f, 300f, 0f);
		audio_rainlight.volume = 0f;
		audio_rainmedium.volume = 0f;
		audio_rainheavy.volume = 0f;
		audio_rainwind.volume = 0f;
		audio_lightning.volume = 0f;
		ParticleSystem.EmissionModule emission = par_rain.emission;
		emission.enabled = false;
		par_rain.Stop();
		ParticleSystem.EmissionModule emission2 = par_mist.emission;
		emission2.enabled = false;
		par_mist.Stop();
		obj_player.transform.SetParent(obj_fieldboss.transform);
		// Waits for current loads to finish, so a map is not returned while its csMap still
		// reports not loading.
		for (;;)
		{
			int loaded = 0;
			int total = 0;
			for (int a = 0; a < 3; a++)
			{
				for (int b = 0; b < 3; b++)
				{
					if (csManager.mapinfo[a, b].map != null)
					{
						total++;
					}
				}
			}
			for (int a = 0; a < 3; a++)
			{
				for (int b = 0; b < 3; b++)
				{
					if (csManager.mapinfo[a, b].map != null && csManager.mapinfo[a, b].map.GetComponent<csMap>().ok_loading)
					{
						loaded++;
					}
				}
			}
			if (loaded >= total)
			{
				break;
			}
			yield return null;
		}
		int num_gridx = 0;
		while (num_gridx < 3)
		{
			for (int i = 0; i < 3; i++)
			{
				if (csManager.mapinfo[num_gridx, i].map != null)
				{
					csManager.mapinfo[num_gridx, i].map.SendMessage("ReturnBank");
				}
			}
			num_gridx++;
		}
		if (csManager.buildinginfo.building != null)
		{
			csManager.buildinginfo.building.SendMessage("ReturnBank");
			csManager.buildinginfo.Reset();
		}
		yield return null;
		yield return null;
		for (int j = 0; j < 3; j++)
		{
			for (int k = 0; k < 3; k++)
			{
				csManager.mapinfo[j, k] = new csManager.MapInfo();
				csManager.mapinfo[j, k].Reset();
			}
		}
		yield return null;
		int shelter_mapx = Master.Use.GetPI().shelter_mapx;
		int shelter_mapz = Master.Use.GetPI().shelter_mapz;
		// Here the centre cell's position is set before MapLoadingCenterPos_Co runs, whereas the
		// subway and horror-house paths set it afterwards from values read back from GetPI.
		Master.Use.GetPI().SetMap(shelter_mapx, shelter_mapz);
		csManager.mapinfo[1, 1].SetPosition(shelter_mapx, shelter_mapz);
		yield return base.StartCoroutine("MapLoadingCenterPos_Co");
		yield return base.StartCoroutine("StartMapGen_Co");
		for (;;)
		{
			int num_loaded = 0;
			int num_loadtotal = 0;
			for (int l = 0; l < 3; l++)
			{
				for (int m = 0; m < 3; m++)
				{
					if (csManager.mapinfo[l, m].map != null)
					{
						num_loadtotal++;
					}
				}
			}
			for (int n = 0; n < 3; n++)
			{
				for (int num_gridz = 0; num_gridz < 3; num_gridz++)
				{
					if (csManager.mapinfo[n, num_gridz].map != null && csManager.mapinfo[n, num_gridz].map.GetComponent<csMap>().ok_loading)
					{
						num_loaded++;
					}
				}
			}
			if (num_loaded >= num_loadtotal)
			{
				break;
			}
			yield return null;
		}
		yield return null;
		string shelter_building = Master.Use.GetPI().shelter_building;
		Master.Use.GetPI().SetLastDoor(shelter_building);
		obj_uiboss.SendMessage("MapBuildingIn", Master.Use.GetBuildingInfo(shelter_building).code);
		// The inout test reads the value before SetInOut(-100) below, so it reflects where the
		// player was before the transfer. Music is turned off unless music_state is 2 and the
		// previous state was neither 2 nor 3.
		if (this.music_state != 2 || Master.Use.GetPI().inout == 2 || Master.Use.GetPI().inout == 3)
		{
			ActiveMusic(new object[]
			{
				"MusicOff",
				0
			});
		}
		ActiveAudio(new object[]
		{
			"DoorClose",
			csManager.tr_player,
			true,
			false
		});
		// -100 is an interim in/out value. It becomes 2 only when a type 0 door is found in the
		// loop below.
		Master.Use.GetPI().SetInOut(-100);
		csManager.tr_player.SetParent(obj_houseboss.transform);
		csManager.buildinginfo.SetNum(shelter_building);
		GameObject obj_shelter = this.BuildingGen(shelter_building);
		csManager.buildinginfo.SetBuildingObj(obj_shelter);
		GameObject obj_shelterchild = null;
		Transform tr_entrance = null;
		Vector3 vec_entrance = Vector3.zero;
		int num_child = 0;
		// The first type 0 door becomes the spawn point. Doors after it keep their old binding,
		// and doors before it have their connections cleared. If no type 0 door exists, tr_entrance
		// stays null and SetMarker throws.
		while (num_child < obj_shelter.transform.Find("Obj").childCount)
		{
			obj_shelterchild = obj_shelter.transform.Find("Obj").GetChild(num_child).gameObject;
			if (obj_shelterchild.name == "DoorObj")
			{
				// Each door visited, up to and including the entrance, is bound to the shelter and
				// has its connection cleared.
				string num_myitem = obj_shelterchild.GetComponent<csDoorObj>().num_myitem;
				Master.Use.GIDD(num_myitem).building_this = shelter_building;
				Master.Use.GIDD(num_myitem).building_conect = string.Empty;
				if (Master.Use.GIDD(num_myitem).type == 0)
				{
					tr_entrance = obj_shelterchild.transform;
					vec_entrance = obj_shelterchild.transform.position;
					Master.Use.GetPI().SetInOut(2);
					Master.Use.GetPI().SetBuilding(csManager.buildinginfo.num_building);
					break;
				}
			}
			num_child++;
		}
		// The entrance door receives SetMarker. The player takes its local position and only its y
		// rotation, with unit scale, under the shelter's Char node.
		tr_entrance.SendMessage("SetMarker");
		csManager.tr_player.SetParent(obj_shelter.transform.Find("Char"));
		csManager.tr_player.localPosition = tr_entrance.transform.localPosition;
		csManager.tr_player.localEulerAngles = new Vector3(0f, tr_entrance.transform.localEulerAngles.y, 0f);
		csManager.tr_player.localScale = new Vector3(1f, 1f, 1f);
		csManager.tr_camerasys.position = csManager.tr_player.position;
		// The environment sound rig sits at the entrance's world position, captured before the
		// player was moved.
		this.tr_envirsoundsys.position = vec_entrance;
		this.num_trans = 1;
		obj_uiboss.SendMessage("MissionCompassCloseOnOff", false);
		obj_uiboss.SendMessage("PadeOnOff", true);
		yield return new WaitForSeconds(0.5f);
		obj_player.SendMessage("SetThis", this.message(new object[]
		{
			csManager.buildinginfo.building,
			true
		}));
		obj_player.SendMessage("SetMove");
		this.ok_game = true;
		obj_pathsys.SendMessage("ActiveBuildingScan");
		yield return new WaitForSeconds(0.2f);
		obj_uiboss.SendMessage("LoadingOnOffInstance", false);
		obj_uiboss.SendMessage("PadeOnOff", false);
		// Building type 1 also plays DoorLock after the loading screen closes.
		if (Master.Use.GetBuildingInfo(shelter_building).type == 1)
		{
			ActiveAudio(new object[]
			{
				"DoorLock",
				csManager.tr_player,
				true,
				false
			});
		}
		yield return new WaitForSeconds(0.5f);
		// Shelter indexes 111 to 118 each show their own localized arrival text. Any other index
		// shows none.
		switch (Master.Use.GetBuildingInfo(shelter_building).index)
		{
		case 111:
			obj_uiboss.SendMessage("ActiveSystemText", Master.Use.GetLocal(968));
			break;
		case 112:
			obj_uiboss.SendMessage("ActiveSystemText", Master.Use.GetLocal(969));
			break;
		case 113:
			obj_uiboss.SendMessage("ActiveSystemText", Master.Use.GetLocal(983));
			break;
		case 114:
			obj_uiboss.SendMessage("ActiveSystemText", Master.Use.GetLocal(995));
			break;
		case 115:
			obj_uiboss.SendMessage("ActiveSystemText", Master.Use.GetLocal(996));
			break;
		case 116:
			obj_uiboss.SendMessage("ActiveSystemText", Master.Use.GetLocal(992));
			break;
		case 117:
			obj_uiboss.SendMessage("ActiveSystemText", Master.Use.GetLocal(696));
			break;
		case 118:
			obj_uiboss.SendMessage("ActiveSystemText", Master.Use.GetLocal(697));
			break;
		}
		yield break;
	}

	private void GoMapChange(object[] obj)
	{
		// obj holds a 12-digit map id string, a bool that chooses a random spawn, and a Vector3.
		// The casts in GoMapChange_Co throw if the types differ.
		base.StartCoroutine("GoMapChange_Co", obj);
	}

	/// <summary>
	/// Moves the player to a field map by id. It waits for pending loads, releases maps and any
	/// building, rebuilds the grid around the target cell, and raycasts for free ground to stand
	/// on. The player's state becomes outdoors (in/out 1, no building).
	/// </summary>
	private IEnumerator GoMapChange_Co(object[] obj)
	{
		this.ok_game = false;
		obj_pathsys.SendMessage("StopScan");
		obj_player.transform.SetParent(obj_fieldboss.transform);
		yield return new WaitForSeconds(1.5f);
		for (;;)
		{
			int loaded = 0;
			int total = 0;
			for (int a = 0; a < 3; a++)
			{
				for (int b = 0; b < 3; b++)
				{
					if (csManager.mapinfo[a, b].map != null)
					{
						total++;
					}
				}
			}
			for (int a = 0; a < 3; a++)
			{
				for (int b = 0; b < 3; b++)
				{
					if (csManager.mapinfo[a, b].map != null && csManager.mapinfo[a, b].map.GetComponent<csMap>().ok_loading)
					{
						loaded++;
					}
				}
			}
			if (loaded >= total)
			{
				break;
			}
			yield return null;
		}
		int num_gridx = 0;
		while (num_gridx < 3)
		{
			for (int i = 0; i < 3; i++)
			{
				if (csManager.mapinfo[num_gridx, i].map != null)
				{
					csManager.mapinfo[num_gridx, i].map.SendMessage("ReturnBank");
				}
			}
			num_gridx++;
		}
		if (csManager.buildinginfo.building != null)
		{
			csManager.buildinginfo.building.SendMessage("ReturnBank");
		}
		yield return null;
		// The camera rig is reset to the origin while the grid is empty.
		csManager.tr_camerasys.position = Vector3.zero;
		for (int j = 0; j < 3; j++)
		{
			for (int k = 0; k < 3; k++)
			{
				csManager.mapinfo[j, k] = new csManager.MapInfo();
				csManager.mapinfo[j, k].Reset();
			}
		}
		csManager.buildinginfo.Reset();
		yield return null;
		string num_map = (string)obj[0];
		bool ok_genvec = (bool)obj[1];
		Vector3 player_pos = (Vector3)obj[2];
		int mapx = int.Parse(num_map.Substring(0, 6));
		int mapz = int.Parse(num_map.Substring(6, 6));
		csManager.mapinfo[1, 1].SetPosition(mapx, mapz);
		yield return base.StartCoroutine("MapLoadingCenterPos_Co");
		yield return base.StartCoroutine("StartMapGen_Co");
		for (;;)
		{
			int num_loaded = 0;
			int num_loadtotal = 0;
			for (int l = 0; l < 3; l++)
			{
				for (int m = 0; m < 3; m++)
				{
					if (csManager.mapinfo[l, m].map != null)
					{
						num_loadtotal++;
					}
				}
			}
			for (int n = 0; n < 3; n++)
			{
				for (int num_gridz = 0; num_gridz < 3; num_gridz++)
				{
					if (csManager.mapinfo[n, num_gridz].map != null && csManager.mapinfo[n, num_gridz].map.GetComponent<csMap>().ok_loading)
					{
						num_loaded++;
					}
				}
			}
			if (num_loaded >= num_loadtotal)
			{
				break;
			}
			yield return null;
		}
		int count = 0;
		// Each attempt casts a 100-unit ray down from 80 above the centre map. With ok_genvec the
		// origin is also offset up to 40 on x and z. A hit counts only if its collider is on layer
		// 8 and the 2.5 radius sphere around the point finds nothing in the second mask.
		for (;;)
		{
			bool ok_gen = false;
			Vector3 vec_gen = Vector3.zero;
			RaycastHit hit_gen;
			Vector3 vec_rayorigin = csManager.mapinfo[1, 1].map.transform.position;
			if (ok_genvec)
			{
				vec_rayorigin += new Vector3(UnityEngine.Random.Range(-40f, 40f), 80f, UnityEngine.Random.Range(-40f, 40f));
			}
			else
			{
				vec_rayorigin.y += 80f;
			}
			Vector3 down = Vector3.down;
			if (Physics.Raycast(vec_rayorigin, down, out hit_gen, 100f, 4265728) && hit_gen.collider.gameObject.layer == 8 && Physics.OverlapSphere(hit_gen.point, 2.5f, 4265472).Length == 0)
			{
				ok_gen = true;
				vec_gen = hit_gen.point;
			}
			vec_gen -= csManager.mapinfo[1, 1].map.transform.position;
			yield return null;
			if (ok_gen)
			{
				string num_centermap = csManager.mapinfo[1, 1].map_x.ToString("000000") + csManager.mapinfo[1, 1].map_z.ToString("000000");
				vec_gen = this.MapPosRot(vec_gen, Master.Use.GetMapList(num_centermap).rot_y);
				Master.GameData.Vector3Save vec_gensave = new Master.GameData.Vector3Save();
				vec_gensave.SetVector3(vec_gen.x, vec_gen.y, vec_gen.z);
				Master.Use.CCD("1").pos = vec_gensave;
				csManager.tr_player.Find("CharacterObj").localPosition = new Vector3(0f, -0.03f, 0f);
				break;
			}
			if (count >= 5)
			{
				count = 0;
				yield return null;
			}
			else
			{
				count++;
			}
		}
		csManager.tr_player.SetParent(csManager.mapinfo[1, 1].map.transform.Find("Char"));
		object[] vec_posarr = Master.Use.CCD("1").pos.GetVector3();
		csManager.tr_player.localPosition = new Vector3((float)vec_posarr[0], (float)vec_posarr[1], (float)vec_posarr[2]);
		// In/out 1 with an empty building marks the player as out on the field. TimeCheck is also
		// zeroed.
		Master.Use.GetPI().SetInOut(1);
		Master.Use.GetPI().SetBuilding(string.Empty);
		Master.Use.TimeCheck = 0f;
		csManager.tr_camerasys.position = csManager.tr_player.position;
		yield return null;
		obj_uiboss.SendMessage("MissionCompassCloseOnOff", true);
		yield return new WaitForSeconds(0.5f);
		obj_player.SendMessage("SetThis", this.message(new object[]
		{
			csManager.mapinfo[1, 1].map,
			false
		}));
		obj_player.SendMessage("SetMove");
		obj_pathsys.SendMessage("SetField");
		yield return new WaitForSeconds(0.2f);
		obj_pathsys.SendMessage("StartScan");
		this.ok_mapchange = false;
		obj_uiboss.SendMessage("PlayerMapTiming");
		obj_uiboss.SendMessage("MapTextureSet");
		obj_uiboss.SendMessage("MapMarkerSet");
		obj_uiboss.SendMessage("PadeOnOff", false);
		// Message 12 is shown only for the straight-down spawn, not the random one.
		if (!ok_genvec)
		{
			obj_uiboss.SendMessage("MessageOpen", 12);
		}
		yield return new WaitForSeconds(0.5f);
		this.ok_game = true;
		yield break;
	}

	/// <summary>
	/// Sends LightActive to every loaded grid map and to the current building, if any. Empty cells
	/// are skipped, so it can be called at any point in a transfer.
	/// </summary>
	private void MapLightChange()
	{
		for (int i = 0; i < 3; i++)
		{
			for (int j = 0; j < 3; j++)
			{
				if (csManager.mapinfo[i, j].map != null)
				{
					csManager.mapinfo[i, j].map.SendMessage("LightActive");
				}
			}
		}
		if (csManager.buildinginfo.building != null)
		{
			csManager.buildinginfo.building.SendMessage("LightActive");
		}
	}
}
