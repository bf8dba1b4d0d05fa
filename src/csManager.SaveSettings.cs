using UnityEngine;
using System.Collections;
using System.Collections.Generic;
#if UNITY_ANDROID
#endif
#if UNITY_IOS
#endif

#if UNITY_WSA
using Pathfinding.Ionic.Zip;
#else
using System.IO.Compression;
#endif

public partial class csManager : MonoBehaviour {

	void SaveDesk(){
		if (Master.Use.GetPI().inout == (int)Const.INOUT.HOUSE && Master.BaseData.BuildingList [Master.Use.GetBuildingInfo (buildinginfo.num_building).index].type == (int)Const.TYPE_BUILDING.SHELTER) {
			string genname = Master.BaseData.BuildingList [Master.Use.GetBuildingInfo (buildinginfo.num_building).index].genname;
			Master.Use.GetPI ().SetShelter (buildinginfo.num_building, int.Parse (genname.Substring (0, 6)), int.Parse (genname.Substring (6, 6)));
		}
	}

	void SaveGame(){
		Debug.Log ("SaveGame:" + tr_player.localPosition.x + ":" + tr_player.localPosition.y + ":" + tr_player.localPosition.z);
		Master.Use.CCD("1").pos.SetVector3(tr_player.localPosition.x, tr_player.localPosition.y, tr_player.localPosition.z);
		
		for(int i=0;i<(int)Const.MAP_X_MAX;i++){
			for(int j=0;j<(int)Const.MAP_Z_MAX;j++){
				if(mapinfo[i, j].map != null){
					mapinfo[i, j].map.SendMessage("Collect");
				}
			}
		}

		if(buildinginfo.building != null){
			buildinginfo.building.SendMessage("Collect");
			Master.Use.GetPI().SetBuilding(buildinginfo.num_building);
		}

		Master.Use.GetPI().SetMap(mapinfo[(int)Const.MAP_X_MID, (int)Const.MAP_Z_MID].map_x, mapinfo[(int)Const.MAP_X_MID, (int)Const.MAP_Z_MID].map_z);
	}

	void PlayerDead(){
		ok_game = false;
		ActiveMusic(new object[]{"MusicOff", 0});
		obj_player.SendMessage("SetDead");
		cam_pos = 0;
		tr_cameragame.localPosition = vec_campos[cam_pos];
		obj_uiboss.SendMessage("PlayerDead");
	}

	void PlayerLostHope(){
		ok_game = false;
		ActiveMusic(new object[]{"MusicOff", 0});
		obj_player.SendMessage("SetDead");
		Master.Use.GetPI().SetInOut((int)Const.INOUT.OUTDIE);
		tr_camerasys.position = tr_player.position;
		cam_pos = 0;
		tr_cameragame.localPosition = vec_campos[cam_pos];
		obj_uiboss.SendMessage("PlayerLostHopeSave");
	}

	void Update(){
		if(Cursor.visible){
			Cursor.visible = false;
		}

		timing_trans += Time.deltaTime;

		if(ok_game){
			if(timing_trans > time_trans){
				if(Master.Use.GetPI().inout == (int)Const.INOUT.GAME){
					timing_trans = 0.0f;
				}else if(Master.Use.GetPI().inout == (int)Const.INOUT.HOUSE || Master.Use.GetPI().inout == (int)Const.INOUT.SCLAMP){
					timing_trans = -0.1f;
				}
				CameraUpdate();
			}

			TimeUpdate();
			MusicTic();
			if(!ok_mapchange){
				MapChange();
			}

			if(Master.Use.GetTotalTime(Time.deltaTime)){
				Master.Use.GetBI().GetTotalTime();
			}

			tr_listener.position = tr_player.position;

			poscheck_timing += Time.deltaTime;
			if(poscheck_timing > 1.0f){
				poscheck_timing = 0.0f;
				PosCheck();
			}

			if(poscheck_timingreal > 0.0f){
				poscheck_timingreal -= Time.deltaTime;
			}
		}else{
			if(timing_trans > 0.15f){
				timing_trans = 0.0f;
				MusicTic();
			}
		}
	}

	void PosCheck(){
		if(Master.Use.GetPI().inout == (int)Const.INOUT.GAME){
			if(tr_player.transform.position.y < (int)Const.POSCHECK_Y.UW){
				if(num_poschekc < (int)Const.POSCHECK_NUM.ALITTLE){
					StartCoroutine("PosCheck_Co");
				}else{
					num_poschekc = 0;
					obj_uiboss.SendMessage("PadeOnOff", true);
					if(Master.Use.GetPI().shelter_building == null || Master.Use.GetPI().shelter_building.Equals(string.Empty) == true){
						GoMapChange(new object[]{"150026150026", false, Vector3.zero});
					}else{
						GoShelter();
					}
				}
			}
		}else if(tr_player.transform.position.y < -600.0f){
			if(num_poschekc < (int)Const.POSCHECK_NUM.ALITTLE){
				StartCoroutine("PosCheck_Co");
			}else{
				num_poschekc = 0;
				obj_uiboss.SendMessage("PadeOnOff", true);
				if(Master.Use.GetPI().lastdoor != string.Empty){
					StartCoroutine("PosCheckBuilding_Co");
				}else{
					if(Master.Use.GetPI().shelter_building == null || Master.Use.GetPI().shelter_building.Equals(string.Empty) == true){
						GoMapChange(new object[]{"150026150026", false, Vector3.zero});
					}else{
						GoShelter();
					}
				}
			}
		}
	}

	IEnumerator PosCheck_Co(){
		obj_pathsys.SendMessage("StopScan");

		if(Master.Use.GetBI().tutorial == (int)Const.TUTORIAL.START){
			if(poscheck_timingreal > 0.0f){
				num_poschekc ++;
			}else{
				num_poschekc = 0;
			}
			poscheck_timingreal = 10.0f;
		}

		obj_player.SendMessage("SetStop");
		ok_game = false;
		obj_uiboss.SendMessage("PadeOnOff", true);

		obj_player.GetComponent<CapsuleCollider>().enabled = false;
		obj_player.GetComponent<Rigidbody>().isKinematic = true;
		
		yield return new WaitForSeconds(1.0f);

		Vector3 vec_gen = Vector3.zero;
		float gen_temp = 0.0f;
		if(Master.Use.GetPI().inout == (int)Const.INOUT.GAME){
			int tryCount = 0;
			Vector3 ray_pos = Vector3.zero;
			Vector3 ray_dir = Vector3.down;
			while(true){
				if(Master.Use.GetBI().tutorial == (int)Const.TUTORIAL.START){
					gen_temp = (int)Const.GEN_TEMPLENGTH.NOMAL + tryCount;
					if(gen_temp > (int)Const.GEN_TEMPLENGTH.LIMIT){
						gen_temp = (int)Const.GEN_TEMPLENGTH.LIMIT;
					}
					ray_pos = mapinfo[(int)Const.MAP_X_MID, (int)Const.MAP_Z_MID].map.transform.position + new Vector3(Random.Range(-gen_temp, gen_temp), 40.0f, Random.Range(-gen_temp, gen_temp));
				}else{
					if(Master.Use.GetMapList(mapinfo[(int)Const.MAP_X_MID, (int)Const.MAP_Z_MID].map_x.ToString("000000") + mapinfo[(int)Const.MAP_X_MID, (int)Const.MAP_Z_MID].map_z.ToString("000000")).mapnum == 2991){
						vec_gen = mapinfo[(int)Const.MAP_X_MID, (int)Const.MAP_Z_MID].map.transform.position + new Vector3(-14.0f, -0.2f, 0.0f);
					}else{
						vec_gen = mapinfo[(int)Const.MAP_X_MID, (int)Const.MAP_Z_MID].map.transform.position + new Vector3(-46.0f, -0.2f, 0.0f);
					}
				}
				if(Master.Use.GetBI().tutorial == (int)Const.TUTORIAL.START){
					RaycastHit temp_hit;
					if(Physics.Raycast(ray_pos, ray_dir, out temp_hit, 100.0f, 1078007552)){
						if(temp_hit.collider.gameObject.layer == (int)Const.LAYER.GROUND){
							if(Physics.OverlapSphere(temp_hit.point, 2.5f, 4265472).Length <= 0){
								vec_gen = temp_hit.point;
								break;
							}
						}
					}
					if(tryCount >= (int)Const.GEN_MAXTRYCOUNT){
						tryCount = 0;
						yield return null;
					}else{
						tryCount ++;
					}
				}else{
					break;
				}
			}
			obj_pathsys.SendMessage("StartScan");
		}else{
			GameObject temp_child = null;
			string temp_name = string.Empty;
			for(int i=0;i<buildinginfo.building.transform.Find("Obj").childCount;i++){
				temp_child = buildinginfo.building.transform.Find("Obj").GetChild(i).gameObject;
				if(temp_child.name.Equals("DoorObj") == true && Master.Use.GIDD(temp_child.GetComponent<csDoorObj>().num_myitem).type == (int)Const.TYPE_DOOR.FREE){
					vec_gen = temp_child.transform.position;
					break;
				}
			}
		}

		tr_player.position = vec_gen + new Vector3(0.0f, 0.5f, 0.0f);
		tr_camerasys.position = vec_gen;

		obj_player.GetComponent<CapsuleCollider>().enabled = true;
		obj_player.GetComponent<Rigidbody>().isKinematic = false;

		yield return null;

		ok_game = true;
		obj_uiboss.SendMessage("PadeOnOff", false);
		obj_player.SendMessage("SetMove");
	}

	void PosCheckBuilding(){
		StartCoroutine("PosCheckBuilding_Co");
	}

	IEnumerator PosCheckBuilding_Co(){
		obj_pathsys.SendMessage("StopScan");

		if(poscheck_timingreal > 0.0f){
			num_poschekc ++;
		}else{
			num_poschekc = 0;
		}
		poscheck_timingreal = 10.0f;

		obj_player.SendMessage("SetStop");
		ok_game = false;
		Transform temp_tr;

		if(music_state != (int)Const.PLAYMUSIC_STATE.EMER){
			switch(building_musingname){
			case "Building_0":
			case "Building_1":
			case "Building_2":
				ActiveMusic(new object[]{"MusicOff", 0});
				break;
			}
		}
		
		yield return new WaitForSeconds(0.5f);
		
		Transform tr_door = null;
		string sdoorname = string.Empty;
		temp_tr = null;
		for(int i=0;i<(int)Const.MAP_X_MAX && tr_door == null;i++){
			for(int j=0;j<(int)Const.MAP_Z_MAX && tr_door == null;j++){
				if(mapinfo[i, j].map != null){
					temp_tr = mapinfo[i, j].map.transform.Find("Obj");
					for(int m=0;m<temp_tr.childCount;m++){
						if(temp_tr.GetChild(m).tag.Equals("DOOR") && Master.Use.GIDD(temp_tr.GetChild(m).GetComponent<csDoorObj>().num_myitem).building_conect == Master.Use.GetPI().lastdoor){
							tr_door = temp_tr.GetChild(m);
							break;
						}
					}
				}
			}
		}

		Master.Use.GetPI().SetInOut((int)Const.INOUT.OUTDIE);
		Master.Use.GetPI().SetBuilding(string.Empty);
		tr_player.SetParent(obj_houseboss.transform);
		sdoorname = Master.Use.GetPI().lastdoor;
		buildinginfo.building.SendMessage("ReturnBank");
		
		yield return null;
		yield return null;
		
		tr_player.SetParent(mapinfo[(int)Const.MAP_X_MID, (int)Const.MAP_Z_MID].map.transform.Find("Char"));
		tr_player.transform.localPosition = tr_door.transform.localPosition;
		tr_player.transform.localEulerAngles = new Vector3(0.0f, tr_door.transform.localEulerAngles.y, 0.0f);
		tr_player.transform.localScale = new Vector3(1, 1, 1);

		buildinginfo.Reset();
		
		tr_camerasys.position = tr_player.position;
		tr_envirsoundsys.localPosition = tr_player.position;
		Master.Use.GetPI().SetInOut((int)Const.INOUT.GAME);

		if(music_state != (int)Const.PLAYMUSIC_STATE.EMER){
			switch(nomal_musicname){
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
				if(nomal_timing > (int)Const.NOMAL_TIMING.CONTINUE){
					BGM[nomal_musicname].Play();
					music_state = (int)Const.PLAYMUSIC_STATE.CONTINUE;
				}else{
					nomal_timing = (int)Const.NOMAL_TIMING.RESET;
					nomal_musicname = string.Empty;
				}
				break;
			default:
				int temp_num = Random.Range(0, (int)Const.NUM_PERCENT.FULL);
				if(Master.Use.GetEI().num_daynight == (int)Const.DN_STATE.DAY){
					if(temp_num >= 80){
						ActiveMusic(new object[]{"Field", 0});
						num_mapchange = Random.Range((int)Const.MUSIC_CHECKTIME.FIELDMIN, (int)Const.MUSIC_CHECKTIME.FIELDMAX);
					}
				}else{
					if(temp_num >= 90){
						ActiveMusic(new object[]{"Base", 0});
						num_mapchange = Random.Range((int)Const.MUSIC_CHECKTIME.BASEMIN, (int)Const.MUSIC_CHECKTIME.BASEMAX);
					}
				}
				break;
			}
		}
		
		obj_pathsys.SendMessage("SetField");
		yield return new WaitForSeconds(0.2f);
		obj_pathsys.SendMessage("StartScan");
		num_trans = 0;
		MapLightChange ();
		
		yield return new WaitForSeconds(0.5f);
		
		ok_mapchange = false;
		
		obj_player.SendMessage("SetThis", message(new object[]{mapinfo[(int)Const.MAP_X_MID, (int)Const.MAP_Z_MID].map, false}));
		obj_player.SendMessage("SetMove");
		
		obj_uiboss.SendMessage("PadeOnOff", false);
		obj_uiboss.SendMessage("PlayerMapTiming");
		
		ok_game = true;
		
		yield return new WaitForSeconds(0.5f);
	}

	void PosCheckEmergency(){
		StartCoroutine("PosCheck_Co");
	}

	void GetProversionInit(){
		obj_iap.SendMessage("Init");
	}

	void GetProversion(){
		ok_prosave = true;
	}

	void GetProversionReturn(string num_temp){
		switch(num_temp){
		case "PASS":
			Master.Use.GetBI().SetPro();
			Master.Use.CCDH("1").GetAmmoZero();
			Master.Use.CCDH("1").ArrayItem();
			if(ok_prosave){
				Master.SaveLoad.SaveBi();
				obj_uiboss.SendMessage("OkProversion", num_temp);
				SendInappAnalystics(Master.SafeData.GetSafeMatch(Master.BaseData.GetName((int)Const.NAMENUMBERING.PRODUCT)));
			}
			Master.SafeData.SetSafeMatch(Master.BaseData.GetName((int)Const.NAMENUMBERING.PRODUCT), 0);
			break;
		case "FAIL":
			if(obj_uiboss != null){
				obj_uiboss.SendMessage("OkProversion", num_temp);
			}
			break;
		}
		ok_prosave = false;
	}

	void GetDonate(){
		
	}
	
	void GetDonateReturn(string num_temp){
		switch(num_temp){
		case "PASS":
			obj_uiboss.SendMessage("OkDonate", num_temp);
			break;
		case "FAIL":
			if(obj_uiboss != null){
				obj_uiboss.SendMessage("OkDonate", num_temp);
			}
			break;
		}
	}

	void GetRestoreActive(){
		obj_iap.SendMessage("RestorePurchases");
	}

	// Analytics is an outside service: nothing is sent from here.
	void SendInappAnalystics(int num_product){
	}

	void SendCustomAnalystics(string name_event){
	}

	// The bug report goes to an outside service: nothing is sent from here.
	void BugReporter(){
	}

	void LateUpdate(){
		CameraLateUpdate();
	}

	void MapChange(){
		if(Master.Use.GetPI().inout == (int)Const.INOUT.GAME){
			if(mapinfo[(int)Const.MAP_X_MID, (int)Const.MAP_Z_MID].map != null){
				Vector3 now_pos = mapinfo[(int)Const.MAP_X_MID, (int)Const.MAP_Z_MID].map.transform.position;
				mapchange_timing += Time.deltaTime;
				if(mapchange_timing > 0.2f){
					mapchange_timing = -2.0f;
					if(tr_player.transform.position.y >= (int)Const.POSCHECK_Y.GOINSIDE){
						string key_map = string.Empty;
						
						if((tr_player.position.x - now_pos.x) > ((int)Const.MAP_X_MID * (int)Const.MAPSIZE.X_MID)){
							key_map = mapinfo[(int)Const.MAP_X_MID + 1, (int)Const.MAP_Z_MID].map_x.ToString("000000") + mapinfo[(int)Const.MAP_X_MID + 1, (int)Const.MAP_Z_MID].map_z.ToString("000000");
							if(Master.Use.GetMapList(key_map) != null){
								if(Master.Use.GetMapList(key_map).mapnum < (int)Const.MAPNUM.OUTMAP_MIN || Master.Use.GetMapList(key_map).mapnum > (int)Const.MAPNUM.OUTMAP_MAX){
									StartCoroutine("MapGen_Co", (int)Const.MAPGEN_STATE.X_PLUS);
								}else{
									if((tr_player.position.z - now_pos.z) > 35.0f){
										key_map = mapinfo[(int)Const.MAP_X_MID, (int)Const.MAP_Z_MID + 1].map_x.ToString("000000") + mapinfo[(int)Const.MAP_X_MID, (int)Const.MAP_Z_MID + 1].map_z.ToString("000000");
										if(Master.Use.GetMapList(key_map) != null && (Master.Use.GetMapList(key_map).mapnum < (int)Const.MAPNUM.OUTMAP_MIN || Master.Use.GetMapList(key_map).mapnum > (int)Const.MAPNUM.OUTMAP_MAX)){
											StartCoroutine("MapGen_Co", (int)Const.MAPGEN_STATE.Z_PLUS);
										}
									}else if((tr_player.position.z - now_pos.z) < -35.0f){
										key_map = mapinfo[(int)Const.MAP_X_MID, (int)Const.MAP_Z_MID - 1].map_x.ToString("000000") + mapinfo[(int)Const.MAP_X_MID, (int)Const.MAP_Z_MID - 1].map_z.ToString("000000");
										if(Master.Use.GetMapList(key_map) != null && (Master.Use.GetMapList(key_map).mapnum < (int)Const.MAPNUM.OUTMAP_MIN || Master.Use.GetMapList(key_map).mapnum > (int)Const.MAPNUM.OUTMAP_MAX)){
											StartCoroutine("MapGen_Co", (int)Const.MAPGEN_STATE.Z_MINUS);
										}
									}
								}
							}
						}else if((tr_player.position.x - now_pos.x) < -((int)Const.MAP_X_MID * (int)Const.MAPSIZE.X_MID)){
							key_map = mapinfo[(int)Const.MAP_X_MID - 1, (int)Const.MAP_Z_MID].map_x.ToString("000000") + mapinfo[(int)Const.MAP_X_MID - 1, (int)Const.MAP_Z_MID].map_z.ToString("000000");
							if(Master.Use.GetMapList(key_map) != null){
								if(Master.Use.GetMapList(key_map).mapnum < (int)Const.MAPNUM.OUTMAP_MIN || Master.Use.GetMapList(key_map).mapnum > (int)Const.MAPNUM.OUTMAP_MAX){
									StartCoroutine("MapGen_Co", (int)Const.MAPGEN_STATE.X_MINUS);
								}else{
									if((tr_player.position.z - now_pos.z) > 35.0f){
										key_map = mapinfo[(int)Const.MAP_X_MID, (int)Const.MAP_Z_MID + 1].map_x.ToString("000000") + mapinfo[(int)Const.MAP_X_MID, (int)Const.MAP_Z_MID + 1].map_z.ToString("000000");
										if(Master.Use.GetMapList(key_map) != null && (Master.Use.GetMapList(key_map).mapnum < (int)Const.MAPNUM.OUTMAP_MIN || Master.Use.GetMapList(key_map).mapnum > (int)Const.MAPNUM.OUTMAP_MAX)){
											StartCoroutine("MapGen_Co", (int)Const.MAPGEN_STATE.Z_PLUS);
										}
									}else if((tr_player.position.z - now_pos.z) < -35.0f){
										key_map = mapinfo[(int)Const.MAP_X_MID, (int)Const.MAP_Z_MID - 1].map_x.ToString("000000") + mapinfo[(int)Const.MAP_X_MID, (int)Const.MAP_Z_MID - 1].map_z.ToString("000000");
										if(Master.Use.GetMapList(key_map) != null && (Master.Use.GetMapList(key_map).mapnum < (int)Const.MAPNUM.OUTMAP_MIN || Master.Use.GetMapList(key_map).mapnum > (int)Const.MAPNUM.OUTMAP_MAX)){
											StartCoroutine("MapGen_Co", (int)Const.MAPGEN_STATE.Z_MINUS);
										}
									}
								}
							}
						}else if((tr_player.position.z - now_pos.z) > ((int)Const.MAP_Z_MID * (int)Const.MAPSIZE.Z_MID)){
							key_map = mapinfo[(int)Const.MAP_X_MID, (int)Const.MAP_Z_MID + 1].map_x.ToString("000000") + mapinfo[(int)Const.MAP_X_MID, (int)Const.MAP_Z_MID + 1].map_z.ToString("000000");
							if(Master.Use.GetMapList(key_map) != null){
								if(Master.Use.GetMapList(key_map).mapnum < (int)Const.MAPNUM.OUTMAP_MIN || Master.Use.GetMapList(key_map).mapnum > (int)Const.MAPNUM.OUTMAP_MAX){
									StartCoroutine("MapGen_Co", (int)Const.MAPGEN_STATE.Z_PLUS);
								}else{
									if((tr_player.position.x - now_pos.x) > 35.0f){
										key_map = mapinfo[(int)Const.MAP_X_MID + 1, (int)Const.MAP_Z_MID].map_x.ToString("000000") + mapinfo[(int)Const.MAP_X_MID + 1, (int)Const.MAP_Z_MID].map_z.ToString("000000");
										if(Master.Use.GetMapList(key_map) != null && (Master.Use.GetMapList(key_map).mapnum < (int)Const.MAPNUM.OUTMAP_MIN || Master.Use.GetMapList(key_map).mapnum > (int)Const.MAPNUM.OUTMAP_MAX)){
											StartCoroutine("MapGen_Co", (int)Const.MAPGEN_STATE.X_PLUS);
										}
									}else if((tr_player.position.x - now_pos.x) < -35.0f){
										key_map = mapinfo[(int)Const.MAP_X_MID - 1, (int)Const.MAP_Z_MID].map_x.ToString("000000") + mapinfo[(int)Const.MAP_X_MID - 1, (int)Const.MAP_Z_MID].map_z.ToString("000000");
										if(Master.Use.GetMapList(key_map) != null && (Master.Use.GetMapList(key_map).mapnum < (int)Const.MAPNUM.OUTMAP_MIN || Master.Use.GetMapList(key_map).mapnum > (int)Const.MAPNUM.OUTMAP_MAX)){
											StartCoroutine("MapGen_Co", (int)Const.MAPGEN_STATE.X_MINUS);
										}
									}
								}
							}
						}else if((tr_player.position.z - now_pos.z) < -((int)Const.MAP_Z_MID * (int)Const.MAPSIZE.Z_MID)){
							key_map = mapinfo[(int)Const.MAP_X_MID, (int)Const.MAP_Z_MID - 1].map_x.ToString("000000") + mapinfo[(int)Const.MAP_X_MID, (int)Const.MAP_Z_MID - 1].map_z.ToString("000000");
							if(Master.Use.GetMapList(key_map) != null){
								if(Master.Use.GetMapList(key_map).mapnum < (int)Const.MAPNUM.OUTMAP_MIN || Master.Use.GetMapList(key_map).mapnum > (int)Const.MAPNUM.OUTMAP_MAX){
									StartCoroutine("MapGen_Co", (int)Const.MAPGEN_STATE.Z_MINUS);
								}else{
									if((tr_player.position.x - now_pos.x) > 35.0f){
										key_map = mapinfo[(int)Const.MAP_X_MID + 1, (int)Const.MAP_Z_MID].map_x.ToString("000000") + mapinfo[(int)Const.MAP_X_MID + 1, (int)Const.MAP_Z_MID].map_z.ToString("000000");
										if(Master.Use.GetMapList(key_map) != null && (Master.Use.GetMapList(key_map).mapnum < (int)Const.MAPNUM.OUTMAP_MIN || Master.Use.GetMapList(key_map).mapnum > (int)Const.MAPNUM.OUTMAP_MAX)){
											StartCoroutine("MapGen_Co", (int)Const.MAPGEN_STATE.X_PLUS);
										}
									}else if((tr_player.position.x - now_pos.x) < -35.0f){
										key_map = mapinfo[(int)Const.MAP_X_MID - 1, (int)Const.MAP_Z_MID].map_x.ToString("000000") + mapinfo[(int)Const.MAP_X_MID - 1, (int)Const.MAP_Z_MID].map_z.ToString("000000");
										if(Master.Use.GetMapList(key_map) != null && (Master.Use.GetMapList(key_map).mapnum < (int)Const.MAPNUM.OUTMAP_MIN || Master.Use.GetMapList(key_map).mapnum > (int)Const.MAPNUM.OUTMAP_MAX)){
											StartCoroutine("MapGen_Co", (int)Const.MAPGEN_STATE.X_MINUS);
										}
									}
								}
							}
						}
					}
				}
			}
		}
	}

	void SetQuality(){
		Master.Use.GetBI().quality = (int)Const.PLAYERPREFS_VALUE_NUM.QUALITY_HIGH;
		timing_trans = -0.15f;

		if(obj_trans.Count > 0){
			for(int i=0;i<obj_trans.Count;i++){
				BuildingChangeTrans(obj_trans[i], true);
			}
		}
		obj_trans.Clear();

		ParticleSystem.CollisionModule par_cm = par_rain.collision;
		ParticleSystem.MainModule par_main_0 = par_rain.main;
		ParticleSystem.MainModule par_main_1 = par_mist.main;

		QualitySettings.antiAliasing = 4;
		QualitySettings.masterTextureLimit = 0;
		QualitySettings.anisotropicFiltering = AnisotropicFiltering.ForceEnable;
		((SeeThroughSystem)tr_cameragame.GetComponent(typeof(SeeThroughSystem))).enabled = true;
		((UnityStandardAssets.ImageEffects.BloomOptimized)tr_cameragame.GetComponent(typeof(UnityStandardAssets.ImageEffects.BloomOptimized))).enabled = true;
		par_cm.enabled = true;
		par_main_0.maxParticles = 900;
		par_main_1.maxParticles = 200;
		time_trans = 0.05f;
		light_sun.shadows = LightShadows.Soft;

		switch(Master.Use.GetBI().display){
		case (int)Const.PLAYERPREFS_VALUE_NUM.DISPLAY_FULLHD:
			obj_uiboss.transform.Find("Root/BaseUI/BottomUI").localScale = new Vector3(0.8f, 0.8f, 1.0f);
			obj_uiboss.transform.Find("Root/BaseUI/BottomUI").localPosition = new Vector3(128.0f, -360.0f, 0.0f);
			obj_uiboss.transform.Find("Root/BaseUI/TopLeftUI").localScale = new Vector3(0.8f, 0.8f, 1.0f);
			obj_uiboss.transform.Find("Root/BaseUI/TopRightUI").localScale = new Vector3(0.8f, 0.8f, 1.0f);
			obj_uiboss.transform.Find("Root/DefenceUI_Main/TopLeftUI").localScale = new Vector3(0.8f, 0.8f, 1.0f);
			break;
		case (int)Const.PLAYERPREFS_VALUE_NUM.DISPLAY_4K:
			obj_uiboss.transform.Find("Root/BaseUI/BottomUI").localScale = new Vector3(0.65f, 0.65f, 1.0f);
			obj_uiboss.transform.Find("Root/BaseUI/BottomUI").localPosition = new Vector3(224.0f, -360.0f, 0.0f);
			obj_uiboss.transform.Find("Root/BaseUI/TopLeftUI").localScale = new Vector3(0.65f, 0.65f, 1.0f);
			obj_uiboss.transform.Find("Root/BaseUI/TopRightUI").localScale = new Vector3(0.65f, 0.65f, 1.0f);
			obj_uiboss.transform.Find("Root/DefenceUI_Main/TopLeftUI").localScale = new Vector3(0.65f, 0.65f, 1.0f);
			break;
		default:
			obj_uiboss.transform.Find("Root/BaseUI/BottomUI").localScale = new Vector3(1.0f, 1.0f, 1.0f);
			obj_uiboss.transform.Find("Root/BaseUI/BottomUI").localPosition = new Vector3(0.0f, -360.0f, 0.0f);
			obj_uiboss.transform.Find("Root/BaseUI/TopLeftUI").localScale = new Vector3(1.0f, 1.0f, 1.0f);
			obj_uiboss.transform.Find("Root/BaseUI/TopRightUI").localScale = new Vector3(1.0f, 1.0f, 1.0f);
			obj_uiboss.transform.Find("Root/DefenceUI_Main/TopLeftUI").localScale = new Vector3(1.0f, 1.0f, 1.0f);
			break;
		}
		num_quality = Master.Use.GetBI().quality;
		CameraUpdate();
	}

	void SetDisplay(){
		switch(Master.Use.GetBI().display){
		case (int)Const.PLAYERPREFS_VALUE_NUM.DISPLAY_HD:
			if(Master.Use.GetBI().displayfull == (int)Const.PLAYERPREFS_VALUE_NUM.DISPLAY_NOMAL){
				ResolutionFull(1280, 720, false);
			}else{
				ResolutionFull(1280, 720, true);
			}
			break;
		case (int)Const.PLAYERPREFS_VALUE_NUM.DISPLAY_FULLHD:
			if(Master.Use.GetBI().displayfull == (int)Const.PLAYERPREFS_VALUE_NUM.DISPLAY_NOMAL){
				ResolutionFull(1600, 900, false);
			}else{
				ResolutionFull(1600, 900, true);
			}
			break;
		case (int)Const.PLAYERPREFS_VALUE_NUM.DISPLAY_4K:
			if(Master.Use.GetBI().displayfull == (int)Const.PLAYERPREFS_VALUE_NUM.DISPLAY_NOMAL){
				ResolutionFull(1920, 1080, false);
			}else{
				ResolutionFull(1920, 1080, true);
			}
			break;
		}
	}

	void SetLife(){
		for(int i=0;i<(int)Const.MAP_X_MAX;i++){
			for(int j=0;j<(int)Const.MAP_Z_MAX;j++){
				if(mapinfo[i, j].map != null){
					mapinfo[i, j].map.SendMessage("SetLife");
				}
			}
		}
		if(buildinginfo.building != null){
			buildinginfo.building.SendMessage("SetLife");
		}
	}
	
	void CameraUpdate(){
		if(ok_cam){
			List<GameObject> temp_list = new List<GameObject>(obj_trans);
			
			if((int)Const.INOUT.OUTDIE != Master.Use.GetPI().inout){
				if(Master.Use.GetPI().inout == (int)Const.INOUT.GAME || Master.Use.GetPI().inout == (int)Const.INOUT.HOUSE || Master.Use.GetPI().inout == (int)Const.INOUT.SCLAMP){
					pos_trans = tr_player.position + vec_campos [0];
					if(obj_trans.Count > 0){
						obj_trans.Clear();
					}
					RaycastHit[] hit = Physics.SphereCastAll(pos_trans, rad_tran [num_trans], rot_trans [num_trans], dis_tran [num_trans], (1 << (int)Const.LAYER.FACE));
					for(int i=0;i<hit.Length;i++){
						bool ok_yet = true;
						for(int j=0;j<obj_trans.Count;j++){
							if(obj_trans[j] == hit[i].transform.parent.parent.gameObject){
								ok_yet = false;
							}
						}
						if(ok_yet){
							obj_trans.Add(hit[i].transform.parent.parent.gameObject);
						}
					}
				}
			}

			if(obj_trans.Count > 0){
				if(temp_list.Count > 0){
					for(int i=0;i<obj_trans.Count;i++){
						bool ok_yet = true;
						for(int j=0;j<temp_list.Count;j++){
							if(obj_trans[i] == temp_list[j]){
								ok_yet = false;
							}
						}
						if(ok_yet){
							BuildingChangeTrans(obj_trans[i], false);
						}
					}
					for(int i=0;i<temp_list.Count;i++){
						bool ok_yet = true;
						for(int j=0;j<obj_trans.Count;j++){
							if(temp_list[i] == obj_trans[j]){
								ok_yet = false;
							}
						}
						if(ok_yet){
							BuildingChangeTrans(temp_list[i], true);
						}
					}
				}else{
					for(int i=0;i<obj_trans.Count;i++){
						BuildingChangeTrans(obj_trans[i], false);
					}
				}
			}else{
				if(temp_list.Count > 0){
					for(int i=0;i<temp_list.Count;i++){
						BuildingChangeTrans(temp_list[i], true);
					}
				}
			}
		}
	}
}
