/*
 * Drives the game's startup load as a chain of coroutines. RealLoad_Co runs Init_Co, may wait on
 * the bank's MapInit, preloads map prefabs around the start cell, builds the 3×3 grid of map
 * objects and waits for each to finish loading. It then spawns the player and hands off to
 * RealLoadStart_Co. Progress is published as percentage strings in Master.BaseData.load_state,
 * cleared once ok_game is set. The shared mapinfo grid has its centre at [1,1]; Init_Co picks that
 * cell and the map coroutines walk outward from it, with ok_loading as the handshake between
 * steps.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public partial class csManager : MonoBehaviour {
	/// <summary>
	/// Entry coroutine of the load. With ok_cloud true it marks the session as new and resets
	/// cloud-loaded data before initialising. Init_Co has to finish first because it positions
	/// mapinfo[1,1], which MapLoadingCenterPos_Co and StartMapGen_Co read.
	/// </summary>
	IEnumerator RealLoad_Co(bool ok_cloud) {
		if(ok_cloud) {
			ok_new = true;
			Master.SaveLoad.SetCloudDataLoadInit();
			FirstReset();
		}
		Master.BaseData.load_state = "0%";
		yield return StartCoroutine("Init_Co");
		Master.BaseData.load_state = "5%";

		// Init_Co leaves ok_loading true, so it is cleared here and the loop then waits until
		// LoadingEnd, or anything else that sets the flag, runs after MapInit has been sent. With
		// time_loading at 14 or more this wait is skipped entirely.
		if(time_loading < 14) {
			obj_bank.SendMessage("MapInit");
			ok_loading = false;
			while(!ok_loading) {
				yield return null;
			}
		}
		Master.BaseData.load_state = "81%";
		yield return StartCoroutine("MapLoadingCenterPos_Co");
		Master.BaseData.load_state = "82%";
		yield return StartCoroutine("StartMapGen_Co");
		// Progress creeps up one point per waiting frame from 82 and is capped at 90, so a slow
		// grid load shows 83% to 90% and then holds at 90%.
		int cnt_map = 82;
		while(true) {
			// Both counts are rebuilt every frame: cells holding a map object against those whose
			// csMap reports ok_loading. Cells StartMapGen_Co left empty are ignored, and with no
			// maps at all 0 >= 0 ends the wait at once without yielding.
			int cnt_loadmap = 0;
			int cnt_allmap = 0;
			for(int i = 0; i < 3; i++) {
				for(int j = 0; j < 3; j++) {
					if(mapinfo[i, j].map != null) {
						cnt_allmap++;
					}
				}
			}
			for(int i = 0; i < 3; i++) {
				for(int j = 0; j < 3; j++) {
					if(mapinfo[i, j].map != null && mapinfo[i, j].map.GetComponent<csMap>().ok_loading) {
						cnt_loadmap++;
					}
				}
			}
			if(cnt_loadmap >= cnt_allmap) {
				break;
			}
			yield return null;
			if(cnt_map < 90) {
				cnt_map += 1;
			}
			Master.BaseData.load_state = cnt_map.ToString() + "%";
		}
		SetDisplay();
		SetSoundOnOff();
		SetMusicOnOff();
		SetQuality();
		Master.BaseData.load_state = "91%";

		yield return StartCoroutine("PlayerGen_Co");
		Master.BaseData.load_state = "96%";
		Master.Use.GetBI().usepro[Master.SafeData.GetSafeMatch(9)] = Master.BaseData.GetName(Master.SafeData.GetSafeMatch(9));
		Master.Use.CCDH("1").GetAmmoZero();
		Master.Use.CCDH("1").ArrayItem();
		RealLoadStart(true);
	}
	/// <summary>
	/// Starts RealLoadStart_Co by name and returns at once; the rest of the load runs over the
	/// following frames.
	/// </summary>
	void RealLoadStart(bool ok_iap) {
		StartCoroutine("RealLoadStart_Co", ok_iap);
	}
	IEnumerator RealLoadStart_Co(bool ok_iap) {
		Master.BaseData.load_state = "98%";
		// With newgame 1 the player resumes inside a building when inout is 2 or 3, so the UI
		// enters it by the building's code; otherwise the UI sets up map textures and markers.
		// Init_Co also generates the building for inout 8, but only 2 and 3 are sent here.
		if(Master.Use.GetPI().newgame == 1) {
			if(Master.Use.GetPI().inout == 2 || Master.Use.GetPI().inout == 3) {
				obj_uiboss.SendMessage("MapBuildingIn", Master.Use.GetBuildingInfo(Master.Use.GetPI().building).code);
			}
			yield return null;
		} else {
			obj_uiboss.SendMessage("MapTextureSet");
			obj_uiboss.SendMessage("MapMarkerSet");
		}
		// A tutorial value of 0 attaches csTutorial and starts it in place of the main music.
		if(Master.Use.GetBI().tutorial == 0) {
			obj_this.AddComponent<csTutorial>();
			obj_this.SendMessage("TutorialInit");
		} else {
			ActiveMusic(new object[] { "Main", 0 });
		}
		Master.BaseData.load_state = "99%";
		Master.Use.CCDH("1").SetCostume(Master.Use.CCDH("1").usecostume);
		// ok_new is passed to Opening; RealLoad_Co sets it true on the cloud path.
		obj_uiboss.SendMessage("Opening", ok_new);
		yield return null;
		// Clearing load_state and setting ok_game together mark the end of loading.
		Master.BaseData.load_state = "";
		ok_game = true;
	}
	void GameStartNow() {
	}
	void CancelPayment() {
		obj_uiboss.SendMessage("CancelPayment_UI");
	}
	/// <summary>
	/// Releases the wait in RealLoad_Co that follows MapInit.
	/// </summary>
	void LoadingEnd() {
		ok_loading = true;
	}









	/// <summary>
	/// Builds lookup tables, caches scene objects under Game/, chooses the centre map cell and
	/// creates the HUD marker objects. It yields between stages so load_state can move from 1% to
	/// 4% over several frames.
	/// </summary>
	IEnumerator Init_Co() {
		color_day[0] = new Color(0.300f, 0.300f, 0.400f, 1.000f);
		color_day[1] = new Color(0.800f, 0.800f, 1.000f, 1.000f);
		color_day[2] = new Color(1.000f, 1.000f, 1.000f, 1.000f);
		color_day[3] = new Color(1.000f, 0.800f, 0.650f, 1.000f);
		color_day[4] = new Color(0.300f, 0.300f, 0.400f, 1.000f);

		color_ambient[0] = new Color(0.925f, 0.925f, 0.925f, 1.000f);
		color_ambient[1] = new Color(0.500f, 0.500f, 0.650f, 1.000f);
		color_ambient[2] = new Color(0.725f, 0.725f, 0.725f, 1.000f);
		color_ambient[3] = new Color(0.350f, 0.350f, 0.350f, 1.000f);
		color_ambient[4] = new Color(0.200f, 0.200f, 0.250f, 1.000f);
		color_ambient[5] = new Color(0.150f, 0.150f, 0.150f, 1.000f);

		// vec_trans holds 41 horizontal unit directions traced round a square: 0–9 down the x = -1
		// side (z 0.32 to -0.40), 10–19 from (-1,0,0) toward (0,0,-1), 20–29 from (0,0,-1) toward
		// (1,0,0), and 30–40 down the x = 1 side (z 0.32 to -0.48). For example i = 5 gives (-1,
		// 0, -0.08), normalised to about (-0.997, 0, -0.080).
		for(int i = 0; i < 41; i++) {
			int val = 0;
			if(i < 10) {
				val = i;
				vec_trans[i] = new Vector3(-1.0f, 0.0f, 0.32f - (0.08f * val));
			} else if(i >= 10 && i < 20) {
				val = i - 10;
				vec_trans[i] = new Vector3(-1.0f + (0.1f * val), 0.0f, 0.0f - (0.1f * val));
			} else if(i >= 20 && i < 30) {
				val = i - 20;
				vec_trans[i] = new Vector3(0.0f + (0.1f * val), 0.0f, -1.0f + (0.1f * val));
			} else {
				val = i - 30;
				vec_trans[i] = new Vector3(1.0f, 0.0f, 0.32f - (0.08f * val));
			}
			vec_trans[i] = vec_trans[i].normalized;
			// Yields on i = 0, 8, 16, 24, 32 and 40, six frames in all.
			if(i % 8 == 0) {
				yield return null;
			}
		}
		Master.BaseData.load_state = "1%";
		yield return null;
			
		vec_campos[0] = new Vector3(-35.0f, 51.0f, -35.0f);
		vec_campos[1] = new Vector3(-32.0f, 51.0f, -38.0f);
		vec_campos[2] = new Vector3(-38.0f, 51.0f, -32.0f);

		rot_trans[0] = new Vector3(0.48f, -0.75f, 0.48f);
		dis_tran[0] = 66.5f;
		rad_tran[0] = 3.0f;
		rot_trans[1] = new Vector3(0.48f, -0.70f, 0.48f);
		dis_tran[1] = 64.0f;
		rad_tran[1] = 4.0f;
		
		obj_fieldboss = obj_this.transform.Find("Game/FieldBoss").gameObject;
		obj_houseboss = obj_this.transform.Find("Game/HouseBoss").gameObject;
		obj_pathsys = obj_this.transform.Find("Game/PathSys").gameObject;
		tr_camerasys = obj_this.transform.Find("Game/CameraSys");
		tr_cameragame = obj_this.transform.Find("Game/CameraSys/Camera");
		camera_game = tr_cameragame.GetComponent<Camera>();
		tr_sun = obj_this.transform.Find("Game/LightSys/Light_Sun");
		light_sun = obj_this.transform.Find("Game/LightSys/Light_Sun").GetComponent<Light>();

		tr_envirsoundsys = obj_this.transform.Find("Game/EnvirSoundSys");
		audio_rainlight = tr_envirsoundsys.Find("RainLight").GetComponent<AudioSource>();
		audio_rainmedium = tr_envirsoundsys.Find("RainMedium").GetComponent<AudioSource>();
		audio_rainheavy = tr_envirsoundsys.Find("RainHeavy").GetComponent<AudioSource>();
		audio_rainwind = tr_envirsoundsys.Find("RainWind").GetComponent<AudioSource>();
		audio_lightning = tr_envirsoundsys.Find("Lightning").GetComponent<AudioSource>();

		// Every MusicList entry needs a same-named child with an AudioSource under Game/MusicSys;
		// otherwise Find returns null and GetComponent throws.
		for(int i = 0; i < Master.BaseData.MusicList.Count; i++) {
			BGM[Master.BaseData.MusicList[i].name] = tr_this.Find("Game/MusicSys").Find(Master.BaseData.MusicList[i].name).GetComponent<AudioSource>();
		}
		Master.BaseData.load_state = "2%";
		yield return null;
		
		// Integer Random.Range excludes its maximum, so num_mapchange is 2 to 5.
		num_mapchange = Random.Range(2, 6);

		tr_rainsys = obj_this.transform.Find("Game/RainSys");
		par_rain = tr_rainsys.Find("RainEff").GetComponent<ParticleSystem>();
		ren_rain = tr_rainsys.Find("RainEff").GetComponent<Renderer>();
		ren_rainexp = tr_rainsys.Find("RainExpEff").GetComponent<Renderer>();
		// Rain and mist start hidden: emission and renderer are switched off, and each renderer
		// gets its own copy of its material with the SOFTPARTICLES_OFF shader keyword enabled.
		ParticleSystem.EmissionModule par_rain_emission = par_rain.emission;
		par_rain_emission.enabled = false;
		Renderer par_rain_renderer = (par_rain).gameObject.GetComponent<Renderer>();
		par_rain_renderer.enabled = false;
		Material par_rain_material = par_rain_renderer.material;
		Material par_rain_material_new = new Material (par_rain_material);
		par_rain_material_new.EnableKeyword ("SOFTPARTICLES_OFF");
		par_rain_renderer.material = par_rain_material_new;

		tr_mistsys = obj_this.transform.Find("Game/MistSys");
		par_mist = tr_mistsys.Find("Mist/MistEff").GetComponent<ParticleSystem>();
		ParticleSystem.EmissionModule par_mist_emission = par_mist.emission;
		par_mist_emission.enabled = false;
		Renderer par_mist_renderer = (par_mist).gameObject.GetComponent<Renderer>();
		par_mist_renderer.enabled = false;
		Material par_mist_material = par_mist_renderer.material;
		Material par_mist_material_new = new Material (par_mist_material);
		par_mist_material_new.EnableKeyword ("SOFTPARTICLES_OFF");
		par_mist_renderer.material = par_mist_material_new;

		windzone = tr_rainsys.Find("RainWindZone").GetComponent<WindZone>();
		inten_lightning = 0.0f;
		Master.BaseData.load_state = "3%";
		yield return null;

		// All nine cells are reset before the centre is chosen; only [1,1] is positioned here, and
		// StartMapGen_Co fills the rest.
		for(int i = 0; i < 3; i++) {
			for(int j = 0; j < 3; j++) {
				mapinfo[i, j] = new MapInfo();
				mapinfo[i, j].Reset();
			}
		}
		if(Master.Use.GetPI().newgame == 0) {
			Master.Use.GetEI().NewTime();
		}

		int pos_x = 0;
		int pos_z = 0;
		string str_mapid = string.Empty;
		StringBuilder sb_mapid = new StringBuilder();
		List<string> no_list = new List<string>();

		int map_x_save = Master.Use.GetPI().mapx;
		int map_z_save = Master.Use.GetPI().mapz;

		// With tutorial 0 the centre comes from BigMapName[0]. The value splits into x = value /
		// 10000 and z = value % 10000, each unit spans 30 cells, and offsets of 10 and 15 are
		// added. For example, 50002 gives 5 and 2, so the cell is (160, 75).
		if(Master.Use.GetBI().tutorial == 0) {
			int big_map = Master.BaseData.BigMapName[0];
			int big_x = big_map / 10000;
			int big_z = big_map % 10000;
			pos_x = (30 * big_x) + 10;
			pos_z = (30 * big_z) + 15;
			mapinfo[1, 1].SetPosition(pos_x, pos_z);
		} else {
			// With newgame 0 the start is 150026,150026 unless the player has died and the saved
			// cell is somewhere else, in which case a valid cell near the saved one is searched
			// for.
			if(Master.Use.GetPI().newgame == 0) {
				bool saveok = true;
				if(Master.Use.GetBI().deadcount != 0) {
					if(map_x_save != 0 || map_z_save != 0) {
						// A map id is the x and z cell numbers, each padded to six digits and
						// joined, so 150026 and 150026 give "150026150026".
						sb_mapid.Append((map_x_save).ToString("000000"));
						sb_mapid.Append((map_z_save).ToString("000000"));
						str_mapid = sb_mapid.ToString();
						if(str_mapid != "150026150026" && str_mapid != "000000000000") {
							saveok = false;
						}
					}
				}
				if(saveok) {
					int big_map = Master.BaseData.BigMapName[1];
					int big_x = big_map / 10000;
					int big_z = big_map % 10000;
					pos_x = 150026;
					pos_z = 150026;
				} else {
					int cnt = 0;
					int val = 2;
					// Random search round the saved cell: val 2 tries offsets of exactly 1 on each
					// axis, val 3 offsets of 1 or 2, val 4 to 199 offsets of 0 to 3, and from 200
					// the fixed cell 150026,150026. Each val lasts 21 failed tries. A candidate is
					// kept only if not already rejected, listed in the map list with a mapnum that
					// is non-zero and at most 1000, and open by isMBOpen.
					while(true) {
						if(val < 4) {
							if(Random.Range(0, 2) == 0) {
								pos_x = map_x_save + Random.Range(1, val);
							} else {
								pos_x = map_x_save - Random.Range(1, val);
							}
							if(Random.Range(0, 2) == 0) {
								pos_z = map_z_save + Random.Range(1, val);
							} else {
								pos_z = map_z_save - Random.Range(1, val);
							}
						} else if(val >= 4 && val < 200) {
							if(Random.Range(0, 2) == 0) {
								pos_x = map_x_save + Random.Range(0, 4);
							} else {
								pos_x = map_x_save - Random.Range(0, 4);
							}
							if(Random.Range(0, 2) == 0) {
								pos_z = map_z_save + Random.Range(0, 4);
							} else {
								pos_z = map_z_save - Random.Range(0, 4);
							}
						} else {
							pos_x = 150026;
							pos_z = 150026;
						}
						// When the saved x is 151515 or more and GMI lacks the "501056" key, every
						// candidate is replaced by 151515,150615.
						if(map_x_save >= 151515 && Master.Use.GMI().ContainsKey("501056") == false) {
							pos_x = 151515;
							pos_z = 150615;
						}
						sb_mapid = new StringBuilder();
						sb_mapid.Append(pos_x.ToString("000000"));
						sb_mapid.Append(pos_z.ToString("000000"));
						str_mapid = sb_mapid.ToString();
						if(!no_list.Contains(str_mapid) && Master.Use.GetMapList(str_mapid) != null && Master.Use.GetMapList(str_mapid).mapnum <= 1000 && Master.Use.GetMapList(str_mapid).mapnum != 0 && Master.Use.isMBOpen(str_mapid)) {
							int big_x = pos_x / 30;
							int big_z = pos_z / 30;
							break;
						}
						// Rejected ids are remembered so they are not checked again, and every
						// fifth rejection yields a frame.
						no_list.Add(str_mapid);
						if(no_list.Count % 5 == 0) {
							yield return null;
						}
						cnt++;
						if(cnt > 20) {
							cnt = 0;
							val++;
						}
					}
				}
				mapinfo[1, 1].SetPosition(pos_x, pos_z);
			} else {
				// Otherwise the saved cell is used as it is. For inout 2, 3 or 8 the saved
				// building is also recorded in buildinginfo and its object is generated.
				pos_x = Master.Use.GetPI().mapx;
				pos_z = Master.Use.GetPI().mapz;
				int big_x = pos_x / 30;
				int big_z = pos_z / 30;
				mapinfo[1, 1].SetPosition(pos_x, pos_z);
				if(Master.Use.GetPI().inout == 2 || Master.Use.GetPI().inout == 3 || Master.Use.GetPI().inout == 8) {
					string num_building = Master.Use.GetPI().building;
					buildinginfo.Reset();
					buildinginfo.SetNum(num_building);
					yield return null;
					GameObject obj_building = BuildingGen(num_building);
					buildinginfo.SetBuildingObj(obj_building);
				}
			}
		}
		Master.BaseData.load_state = "4%";
		yield return null;

		GameObject obj_temp;
		// The action-icon marker is instantiated only while tr_marker is null, so a later run
		// reuses it. Each animation child is registered in obj_marker_dic under its key and starts
		// hidden.
		if(tr_marker == null) {
			obj_temp = Instantiate(csBank.Other_Bank["ActionIcon"], Vector3.zero, Quaternion.identity) as GameObject;
			obj_temp.transform.SetParent(obj_gameboss.transform);
			obj_temp.transform.localPosition = Vector3.zero;
			obj_temp.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
			obj_temp.transform.localEulerAngles = new Vector3(0.0f, 0.0f, 0.0f);
			yield return null;
			obj_temp.name = "ActionIcon";
			tr_marker = obj_temp.transform;
			pro_marker = obj_temp.transform.Find("Projector").GetComponent<Projector>();
			obj_marker_dic["Locator"] = obj_temp.transform.Find("Locator_Ani").gameObject;
			obj_marker_dic["Search"] = obj_temp.transform.Find("Search_Ani").gameObject;
			obj_marker_dic["Vending"] = obj_temp.transform.Find("Vending_Ani").gameObject;
			obj_marker_dic["Box"] = obj_temp.transform.Find("Box_Ani").gameObject;
			obj_marker_dic["Save"] = obj_temp.transform.Find("Save_Ani").gameObject;
			obj_marker_dic["GetItem"] = obj_temp.transform.Find("GetItem_Ani").gameObject;
			obj_marker_dic["Target"] = obj_temp.transform.Find("Target_Ani").gameObject;
			obj_marker_dic["Trade"] = obj_temp.transform.Find("Trade_Ani").gameObject;
			obj_marker_dic["Bed"] = obj_temp.transform.Find("Bed_Ani").gameObject;
			obj_marker_dic["Ad"] = obj_temp.transform.Find("Ad_Ani").gameObject;
			obj_marker_dic["Off"] = obj_temp.transform.Find("Off_Ani").gameObject;
			obj_marker_dic["Locator"].SetActive(false);
			obj_marker_dic["Search"].SetActive(false);
			obj_marker_dic["Vending"].SetActive(false);
			obj_marker_dic["Box"].SetActive(false);
			obj_marker_dic["Save"].SetActive(false);
			obj_marker_dic["GetItem"].SetActive(false);
			obj_marker_dic["Target"].SetActive(false);
			obj_marker_dic["Trade"].SetActive(false);
			obj_marker_dic["Bed"].SetActive(false);
			obj_marker_dic["Ad"].SetActive(false);
			obj_marker_dic["Off"].SetActive(false);
		}

		// Unlike the marker, the aim UI and compass icon are instantiated on every run of Init_Co,
		// and both start inactive.
		obj_temp = Instantiate(csBank.Other_Bank["AimUIBoss"], Vector3.zero, Quaternion.identity) as GameObject;
		obj_temp.transform.SetParent(obj_gameboss.transform);
		obj_temp.transform.localPosition = Vector3.zero;
		obj_temp.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		obj_temp.transform.localEulerAngles = new Vector3(0.0f, 0.0f, 0.0f);
		obj_aim = obj_temp;
		obj_aim.SetActive(false);

		obj_temp = Instantiate(csBank.Other_Bank["CompassIcon"], Vector3.zero, Quaternion.identity) as GameObject;
		obj_temp.transform.SetParent(obj_gameboss.transform);
		obj_temp.transform.localPosition = Vector3.zero;
		obj_temp.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		obj_temp.transform.localEulerAngles = new Vector3(0.0f, 0.0f, 0.0f);
		obj_temp.name = "CompassIcon";
		obj_missioncom = obj_temp;
		obj_missioncom.SetActive(false);

		// vec_gen holds three rows of ten points on the x-z plane: row 0 at negative z, row 1 at
		// negative x, row 2 at positive x. In each row, index 0 sits on the axis at distance 37,
		// and indices 1–9 step sideways from -6 to 6 while alternating between distances 39 and
		// 37.
		vec_gen[0, 0] = new Vector3(0.0f, 0.0f, -37.0f);
		vec_gen[0, 1] = new Vector3(-6.0f, 0.0f, -39.0f);
		vec_gen[0, 2] = new Vector3(-5.0f, 0.0f, -37.0f);
		vec_gen[0, 3] = new Vector3(-3.0f, 0.0f, -39.0f);
		vec_gen[0, 4] = new Vector3(-1.0f, 0.0f, -37.0f);
		vec_gen[0, 5] = new Vector3(0.0f, 0.0f, -39.0f);
		vec_gen[0, 6] = new Vector3(1.0f, 0.0f, -37.0f);
		vec_gen[0, 7] = new Vector3(3.0f, 0.0f, -39.0f);
		vec_gen[0, 8] = new Vector3(5.0f, 0.0f, -37.0f);
		vec_gen[0, 9] = new Vector3(6.0f, 0.0f, -39.0f);

		vec_gen[1, 0] = new Vector3(-37.0f, 0.0f, 0.0f);
		vec_gen[1, 1] = new Vector3(-39.0f, 0.0f, -6.0f);
		vec_gen[1, 2] = new Vector3(-37.0f, 0.0f, -5.0f);
		vec_gen[1, 3] = new Vector3(-39.0f, 0.0f, -3.0f);
		vec_gen[1, 4] = new Vector3(-37.0f, 0.0f, -1.0f);
		vec_gen[1, 5] = new Vector3(-39.0f, 0.0f, 0.0f);
		vec_gen[1, 6] = new Vector3(-37.0f, 0.0f, 1.0f);
		vec_gen[1, 7] = new Vector3(-39.0f, 0.0f, 3.0f);
		vec_gen[1, 8] = new Vector3(-37.0f, 0.0f, 5.0f);
		vec_gen[1, 9] = new Vector3(-39.0f, 0.0f, 6.0f);

		vec_gen[2, 0] = new Vector3(37.0f, 0.0f, 0.0f);
		vec_gen[2, 1] = new Vector3(39.0f, 0.0f, -6.0f);
		vec_gen[2, 2] = new Vector3(37.0f, 0.0f, -5.0f);
		vec_gen[2, 3] = new Vector3(39.0f, 0.0f, -3.0f);
		vec_gen[2, 4] = new Vector3(37.0f, 0.0f, -1.0f);
		vec_gen[2, 5] = new Vector3(39.0f, 0.0f, 0.0f);
		vec_gen[2, 6] = new Vector3(37.0f, 0.0f, 1.0f);
		vec_gen[2, 7] = new Vector3(39.0f, 0.0f, 3.0f);
		vec_gen[2, 8] = new Vector3(37.0f, 0.0f, 5.0f);
		vec_gen[2, 9] = new Vector3(39.0f, 0.0f, 6.0f);

		yield return null;
		// Set true on completion; RealLoad_Co clears it again before any MapInit wait.
		ok_loading = true;
	}
	/// <summary>
	/// Walks rings of cells around the centre by Manhattan distance: (0,1), (1,0), (0,-1), (-1,0),
	/// then ring 2 from (0,2). It fetches into csBank any listed map prefab not yet banked, waiting
	/// two frames per fetch. The centre itself is never visited. The count limit stops the walk
	/// after 11 cells: all 4 of ring 1 and 7 of the 8 in ring 2, leaving (-1,1).
	/// </summary>
	IEnumerator MapLoadingCenterPos_Co() {
		int map_x = mapinfo[1, 1].map_x;
		int map_z = mapinfo[1, 1].map_z;
		int pos_x = 0;
		int pos_z = 0;
		StringBuilder sb_mapid = new StringBuilder();
		string str_mapid = string.Empty;

		int dis = 1;
		int dir = 1;
		int dis_x = 0;
		int dis_z = 1;

		int count = 0;
		while(true) {
			pos_x = map_x + dis_x;
			pos_z = map_z + dis_z;
			sb_mapid = new StringBuilder();
			sb_mapid.Append((pos_x).ToString("000000"));
			sb_mapid.Append((pos_z).ToString("000000"));
			str_mapid = sb_mapid.ToString();

			// 추가 맵 읽기
			if(Master.Use.GetMapList(str_mapid) != null) {
				if(!csBank.Obj_Bank.ContainsKey("Map_" + Master.Use.GetMapList(str_mapid).mapnum.ToString())) {
					csBank.BankMapObjGet("Map", "Map_" + Master.Use.GetMapList(str_mapid).mapnum.ToString());
					yield return null;
					yield return null;
				}
			}
			// Each case takes one diagonal step and turns to the next side once the watched axis
			// reaches the ring radius. Case 4 closes the ring and restarts at (0, dis) for the
			// next radius.
			switch(dir) {
				case 1:
					dis_x++;
					dis_z--;
					if(Mathf.Abs(dis_x) == dis) {
						dir++;
					}
					break;
				case 2:
					dis_x--;
					dis_z--;
					if(Mathf.Abs(dis_z) == dis) {
						dir++;
					}
					break;
				case 3:
					dis_x--;
					dis_z++;
					if(Mathf.Abs(dis_x) == dis) {
						dir++;
					}
					break;
				case 4:
					dis_x++;
					dis_z++;
					if(Mathf.Abs(dis_z) == dis) {
						dir = 1;
						dis++;
						dis_z = dis;
						dis_x = 0;
					}
					break;
			}
			if(dis == 3 || count >= 10) {
				break;
			}
			count++;
		}
	}
	/// <summary>
	/// Same ring walk, but around the fixed cell 150026,150026 and with no count limit, so it
	/// covers all 12 cells of rings 1 and 2 before dis reaches 3. It yields only when it fetches a
	/// map.
	/// </summary>
	IEnumerator MapLoadingPreLoading_Co() {
		int big_map = Master.BaseData.BigMapName[1];
		int map_x = 150026;
		int map_z = 150026;
		int pos_x = 0;
		int pos_z = 0;
		string str_mapid = string.Empty;
		StringBuilder sb_mapid = new StringBuilder();

		int dis = 1;
		int dir = 1;
		int dis_x = 0;
		int dis_z = 1;

		while(true) {
			pos_x = map_x + dis_x;
			pos_z = map_z + dis_z;
			sb_mapid = new StringBuilder();
			sb_mapid.Append((pos_x).ToString("000000"));
			sb_mapid.Append((pos_z).ToString("000000"));
			str_mapid = sb_mapid.ToString();

			// 추가 맵 읽기
			if(Master.Use.GetMapList(str_mapid) != null) {
				if(!csBank.Obj_Bank.ContainsKey("Map_" + Master.Use.GetMapList(str_mapid).mapnum.ToString())) {
					csBank.BankMapObjGet("Map", "Map_" + Master.Use.GetMapList(str_mapid).mapnum.ToString());
					yield return null;
					yield return null;
				}
			}
			switch(dir) {
				case 1:
					dis_x++;
					dis_z--;
					if(Mathf.Abs(dis_x) == dis) {
						dir++;
					}
					break;
				case 2:
					dis_x--;
					dis_z--;
					if(Mathf.Abs(dis_z) == dis) {
						dir++;
					}
					break;
				case 3:
					dis_x--;
					dis_z++;
					if(Mathf.Abs(dis_x) == dis) {
						dir++;
					}
					break;
				case 4:
					dis_x++;
					dis_z++;
					if(Mathf.Abs(dis_z) == dis) {
						dir = 1;
						dis++;
						dis_z = dis;
						dis_x = 0;
					}
					break;
			}
			if(dis == 3) {
				break;
			}
		}
		yield break;
	}
	/// <summary>
	/// Starts MapLoadingCount_Co by name; map_num is how many new map prefabs to fetch.
	/// </summary>
	void MapLoadingCount(int map_num) {
		StartCoroutine("MapLoadingCount_Co", map_num);
	}

	/// <summary>
	/// Same ring walk around the centre cell. It stops once map_num prefabs have actually been
	/// fetched (cells already banked do not count) or after 21 cells: rings 1 and 2 plus 9 of the
	/// 12 in ring 3. The dis == 5 stop would need 40 cells, so the count limit comes first.
	/// </summary>
	IEnumerator MapLoadingCount_Co(int map_num) {
		int map_x = mapinfo[1, 1].map_x;
		int map_z = mapinfo[1, 1].map_z;
		int pos_x = 0;
		int pos_z = 0;
		StringBuilder sb_mapid = new StringBuilder();
		string str_mapid = string.Empty;

		int dis = 1;
		int dir = 1;
		int dis_x = 0;
		int dis_z = 1;
		
		int count = 0;
		while(true) {
			pos_x = map_x + dis_x;
			pos_z = map_z + dis_z;
			sb_mapid = new StringBuilder();
			sb_mapid.Append((pos_x).ToString("000000"));
			sb_mapid.Append((pos_z).ToString("000000"));
			str_mapid = sb_mapid.ToString();

			// 추가 맵 읽기
			if(Master.Use.GetMapList(str_mapid) != null) {
				if(!csBank.Obj_Bank.ContainsKey("Map_" + Master.Use.GetMapList(str_mapid).mapnum.ToString())) {
					csBank.BankMapObjGet("Map", "Map_" + Master.Use.GetMapList(str_mapid).mapnum.ToString());
					yield return null;
					map_num--;
					yield return null;
				}
			}
			// Checked after the fetch, so a map_num of 0 or less still fetches the first cell's
			// map if it is missing.
			if(map_num <= 0) {
				break;
			}

			switch(dir) {
				case 1:
					dis_x++;
					dis_z--;
					if(Mathf.Abs(dis_x) == dis) {
						dir++;
					}
					break;
				case 2:
					dis_x--;
					dis_z--;
					if(Mathf.Abs(dis_z) == dis) {
						dir++;
					}
					break;
				case 3:
					dis_x--;
					dis_z++;
					if(Mathf.Abs(dis_x) == dis) {
						dir++;
					}
					break;
				case 4:
					dis_x++;
					dis_z++;
					if(Mathf.Abs(dis_z) == dis) {
						dir = 1;
						dis++;
						dis_z = dis;
						dis_x = 0;
					}
					break;
			}
			if(dis == 5) {
				break;
			}
			count++;
			if(count > 20) {
				break;
			}
		}
	}

	/// <summary>
	/// Creates the map objects for the 3×3 grid, with cells 100 world units apart. The walk starts
	/// at [1,1] and goes [1,2], [2,2], [2,1], [2,0], [1,0], [0,0], [0,1], [0,2], stepping map ids
	/// and world position together. Cells with no map-list entry keep their reset state and get no
	/// object.
	/// </summary>
	IEnumerator StartMapGen_Co() {
		int num_maparr_x = 1;
		int num_maparr_z = 1;
		int map_x = mapinfo[num_maparr_x, num_maparr_z].map_x;
		int map_z = mapinfo[num_maparr_x, num_maparr_z].map_z;
		int big_x = map_x / 30;
		int big_z = map_z / 30;
		// pos_mapcenter is changed in place, so each call moves it back a further 100 on both
		// axes, and the centre map is placed at the moved position.
		pos_mapcenter_x -= 100;
		pos_mapcenter_z -= 100;
		int pos_x = pos_mapcenter_x;
		int pos_z = pos_mapcenter_z;
		string str_mapid = string.Empty;
		StringBuilder sb_mapid = new StringBuilder();
		for(int i = 0; i < 9; i++) {
			switch(i) {
				case 1:
					num_maparr_z++;
					map_z++;
					pos_z = pos_z + 100;
					break;
				case 2:
					num_maparr_x++;
					map_x++;
					pos_x = pos_x + 100;
					break;
				case 3:
					num_maparr_z--;
					map_z--;
					pos_z = pos_z - 100;
					break;
				case 4:
					num_maparr_z--;
					map_z--;
					pos_z = pos_z - 100;
					break;
				case 5:
					num_maparr_x--;
					map_x--;
					pos_x = pos_x - 100;
					break;
				case 6:
					num_maparr_x--;
					map_x--;
					pos_x = pos_x - 100;
					break;
				case 7:
					num_maparr_z++;
					map_z++;
					pos_z = pos_z + 100;
					break;
				case 8:
					num_maparr_z++;
					map_z++;
					pos_z = pos_z + 100;
					break;
				default:
					break;
			}
			// big_map packs the 30-cell block numbers as x * 10000 + z. For cell 150026,150026
			// both are 5000, giving 50005000.
			big_x = map_x / 30;
			big_z = map_z / 30;
			yield return null;
			sb_mapid = new StringBuilder();
			sb_mapid.Append((map_x).ToString("000000"));
			sb_mapid.Append((map_z).ToString("000000"));
			str_mapid = sb_mapid.ToString();
			if(Master.Use.GetMapList(str_mapid) != null) {
				int big_map = (big_x * 10000) + big_z;
				GameObject obj_map = MapGen(big_map, str_mapid, pos_x, pos_z, Master.Use.GetMapList(str_mapid).mapnum, Master.Use.GetMapList(str_mapid).rot_y);
				mapinfo[num_maparr_x, num_maparr_z].SetPosition(map_x, map_z);
				mapinfo[num_maparr_x, num_maparr_z].SetMapObj(obj_map);
			}
			yield return null;
		}

		sb_mapid = new StringBuilder();
		sb_mapid.Append((mapinfo[1, 1].map_x).ToString("000000"));
		sb_mapid.Append((mapinfo[1, 1].map_z).ToString("000000"));
		str_mapid = sb_mapid.ToString();
		// Once the grid exists, the centre cell is marked open if it was not. When
		// SetAchievement(401, 1, 0) then returns true, the player character's state is changed and
		// its costume reapplied.
		if(Master.Use.isMBOpen(str_mapid) == false) {
			Master.Use.MBOpen(str_mapid);
			if(Master.Use.SetAchievement(401, 1, 0)) {
				Master.Use.CCDH("1").StateChange(1, 0);
				Master.Use.CCDH("1").SetCostume(Master.Use.CCDH("1").usecostume);
			}
		}
	}
}
