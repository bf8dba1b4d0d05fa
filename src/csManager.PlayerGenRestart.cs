/*
 * Spawns the player character and rebuilds the world after a restart. PlayerGen_Co either finds a
 * ground point by raycast (fresh game) or reuses the saved position, then instantiates the player
 * with its flash light, boss UI and body, and hands it to the path system and camera. ReStart_Co
 * sends the 3x3 map grid and any building back to the bank, chooses a new tile for mapinfo[1,1],
 * waits until those maps report loaded, finds ground and repeats the player setup. Both treat
 * character "1" as the player and lean on the static mapinfo grid. MapPosRot turns a point by a
 * tile's quarter-turn rotation.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Master;
using UnityEngine;

public partial class csManager : MonoBehaviour
{
	/// <summary>
	/// Coroutine that spreads its work over frames and reports progress through
	/// BaseData.load_state. It reads PI.newgame: 0 takes the fresh-spawn path, and any other value
	/// restores the saved parent and position.
	/// </summary>
	private IEnumerator PlayerGen_Co()
	{
		// Tutorial mode skips the probe and creates character 1 at a fixed point.
		if (Use.GetBI().tutorial == 0)
		{
			Vector3 vec_tutorial = new Vector3(-14f, -0.2f, 0f);
			GameData.Vector3Save v3s = new GameData.Vector3Save();
			v3s.SetVector3(vec_tutorial.x, vec_tutorial.y, vec_tutorial.z);
			GameData.NewCharacter(1, v3s, 0);
		}
		else if (Use.GetPI().newgame == 0)
		{
			int num_probe = 0;
			Vector3 dirPos = Vector3.down;
			// Probes for free ground under mapinfo[1,1]. A probe succeeds only when the ray hits
			// layer 8 and a 2.5 radius sphere at the hit touches nothing in the second mask. After
			// 201 failed probes (num_probe 0 to 200), Vector3.zero is used instead, so the loop
			// always ends.
			for (;;)
			{
				bool ok_ground = false;
				Vector3 vec_ground = Vector3.zero;
				RaycastHit hit_ground;
				Vector3 vec_probe = mapinfo[1, 1].map.transform.position;
				if (num_probe <= 200)
				{
					if (Use.GetBI().deadcount != 0)
					{
						// After a death away from tile 0,0, the probe start is scattered by up to
						// 40 on x and z. Otherwise every probe starts at the same point 80 above
						// the tile origin.
						if (Use.GetPI().mapx != 0 || Use.GetPI().mapz != 0)
						{
							vec_probe += new Vector3(UnityEngine.Random.Range(-40f, 40f), 80f, UnityEngine.Random.Range(-40f, 40f));
						}
						else
						{
							vec_probe.y += 80f;
						}
					}
					else
					{
						vec_probe.y += 80f;
					}
					// The ray starts 80 up and runs 100 down, so it reaches 20 below the tile
					// origin.
					if (Physics.Raycast(vec_probe, dirPos, out hit_ground, 100f, 4265728) && hit_ground.collider.gameObject.layer == 8)
					{
						Debug.DrawRay(hit_ground.point, Vector3.up * 3f, Color.white, 1000f);
						if (Physics.OverlapSphere(hit_ground.point, 2.5f, 4265472).Length == 0)
						{
							ok_ground = true;
							vec_ground = hit_ground.point;
						}
					}
				}
				else
				{
					ok_ground = true;
					vec_ground = Vector3.zero;
				}
				if (ok_ground)
				{
					string num_centermap = csManager.mapinfo[1, 1].map_x.ToString("000000") + csManager.mapinfo[1, 1].map_z.ToString("000000");
					// The point is shifted by 100 on x and z and then rotated by the tile's rot_y.
					// For example, the fallback zero becomes (100, 0, 100), which rot_y 1 turns
					// into (-100, 0, 100).
					vec_ground.x += 100f;
					vec_ground.z += 100f;
					vec_ground = MapPosRot(vec_ground, Use.GetMapList(num_centermap).rot_y);
					GameData.Vector3Save vec_spawnsave = new GameData.Vector3Save();
					vec_spawnsave.SetVector3(vec_ground.x, vec_ground.y, vec_ground.z);
					// An existing character 1 gets a new player record at the spot. Otherwise a
					// new character is created with its ammo reset and its items re-sorted.
					if (GameData.CharDic.ContainsKey("1"))
					{
						GameData.NewPlayer(vec_spawnsave);
					}
					else
					{
						GameData.NewCharacter(1, vec_spawnsave, 0);
						Use.CCDH("1").GetAmmoZero();
						Use.CCDH("1").ArrayItem();
					}
					if (Use.GetBI().deadcount != 0)
					{
						// Costume loss needs durability under 300, totaltime over 600 and a roll
						// above 90; Range(0,100) returns 0 to 99, so that is 9 rolls in 100.
						if (Use.GIDC(Use.CCDH("1").usecostume).dura < 300f && Use.GetBI().totaltime > 600 && UnityEngine.Random.Range(0, 100) > 90)
						{
							Use.CCDH("1").CostumeDestory();
							Use.CCDH("1").FirstChange();
							Use.CCDH("1").SetCostume(Use.CCDH("1").usecostume);
						}
					}
					else
					{
						// On the first life, any costume other than item index 11 is removed from
						// the inventory, deleted, and replaced by a new index 11 item.
						if (Use.GIDC(Use.CCDH("1").usecostume).index != 11)
						{
							Use.CCDH("1").carryitem.Remove(Use.CCDH("1").usecostume);
							Use.GIDR(Use.CCDH("1").usecostume);
							string num_newcostume = GameData.NewItem(3, v3s, v3s, 11, 1);
							Use.CCDH("1").carryitem.Add(num_newcostume);
							Use.CCDH("1").usecostume = num_newcostume;
							Use.CCDH("1").FirstChange();
							Use.CCDH("1").SetCostume(Use.CCDH("1").usecostume);
						}
						bool ok_hasammo = false;
						int i = 0;
						// Looks for a carried item of itemtype 2 whose GIDU type is 101; with none
						// found, ammo is reset and items are re-sorted.
						while (i < Use.CCDH("1").carryitem.Count)
						{
							string id = Use.CCDH("1").carryitem[i];
							if (Use.GID(id).itemtype == 2 && Use.GIDU(id).type == 101)
							{
								ok_hasammo = true;
								break;
							}
							i++;
						}
						if (!ok_hasammo)
						{
							Use.CCDH("1").GetAmmoZero();
							Use.CCDH("1").ArrayItem();
						}
					}
					break;
				}
				// Yields one frame after every 16th probe (num_probe 15, 31, 47 ...), so a long
				// search does not stall a single frame.
				if (num_probe % 16 == 15)
				{
					num_probe++;
					yield return null;
				}
				else
				{
					num_probe++;
				}
			}
		}
		// Runs on every path: a costume that fails ItemCheckSimple is swapped for a new item built
		// from the character's own index.
		if (!Use.ItemCheckSimple(Use.CCDH("1").usecostume))
		{
			Use.CCDH("1").carryitem.Remove(Use.CCDH("1").usecostume);
			Use.GIDR(Use.CCDH("1").usecostume);
			string num_fixcostume = GameData.NewItem(3, v3s, v3s, Use.CCDH("1").index, 1);
			Use.CCDH("1").carryitem.Add(num_fixcostume);
			Use.CCDH("1").usecostume = num_fixcostume;
			Use.CCDH("1").FirstChange();
			Use.CCDH("1").SetCostume(Use.CCDH("1").usecostume);
		}
		BaseData.load_state = "92%";
		string num_char = "1";
		Use.CCDH("1").name = 0;
		// The player stays inactive while its children and csPlayer are attached; csPlayer's Awake
		// waits until the SetActive(true) below.
		obj_player = UnityEngine.Object.Instantiate<GameObject>(csBank.Other_Bank["Player"], Vector3.zero, Quaternion.identity);
		obj_player.SetActive(false);
		tr_player = obj_player.transform;
		if (Use.GetPI().newgame == 0)
		{
			// A fresh spawn is parented under the tile's "Char" node, so the saved position counts
			// as local to that tile. Inout is then forced to 1 with no building.
			tr_player.SetParent(csManager.mapinfo[1, 1].map.transform.Find("Char"));
			object[] vec_posarr = Use.CCD("1").pos.GetVector3();
			tr_player.localPosition = new Vector3((float)vec_posarr[0], (float)vec_posarr[1], (float)vec_posarr[2]);
			if (Use.GetBI().tutorial == 0)
			{
				tr_player.eulerAngles = new Vector3(0f, -135f, 0f);
			}
			else
			{
				// Outside the tutorial, yaw is a random whole degree from 0 to 359.
				tr_player.localEulerAngles = new Vector3(1f, (float)UnityEngine.Random.Range(0, 360), 1f);
			}
			Use.GetPI().SetInOut(1);
			Use.GetPI().SetBuilding(string.Empty);
		}
		else
		{
			// Inout 1 restores under the tile, while 2, 3 or 8 restore under the building's "Char"
			// node. Any other value leaves the player unparented at world position.
			if (Use.GetPI().inout == 1)
			{
				tr_player.SetParent(csManager.mapinfo[1, 1].map.transform.Find("Char"));
			}
			else if (Use.GetPI().inout == 2 || Use.GetPI().inout == 3 || Use.GetPI().inout == 8)
			{
				tr_player.SetParent(csManager.buildinginfo.building.transform.Find("Char"));
			}
			tr_player.localPosition = new Vector3(Use.CCD("1").pos.x, Use.CCD("1").pos.y, Use.CCD("1").pos.z);
			tr_player.eulerAngles = new Vector3(0f, -135f, 0f);
			if (Use.GetPI().inout == 1)
			{
				this.tr_envirsoundsys.position = tr_player.position;
			}
			else if (Use.GetPI().inout == 2 || Use.GetPI().inout == 3 || Use.GetPI().inout == 8)
			{
				Vector3 vec_entrance = Vector3.zero;
				// Uses the first "DoorObj" child whose door type is 0 as the sound anchor; with
				// none found, the anchor stays at the world origin.
				for (int j = 0; j < csManager.buildinginfo.building.transform.Find("Obj").childCount; j++)
				{
					GameObject obj_buildingchild = csManager.buildinginfo.building.transform.Find("Obj").GetChild(j).gameObject;
					if (obj_buildingchild.name == "DoorObj")
					{
						if (Use.GIDD(obj_buildingchild.GetComponent<csDoorObj>().num_myitem).type == 0)
						{
							vec_entrance = obj_buildingchild.transform.position;
							break;
						}
					}
				}
				this.tr_envirsoundsys.position = vec_entrance;
			}
		}
		BaseData.load_state = "93%";
		tr_player.localScale = new Vector3(1f, 1f, 1f);
		obj_player.name = "Player";
		GameObject obj_lightflash = UnityEngine.Object.Instantiate<GameObject>(csBank.Other_Bank["LightFlash"], tr_player.position, Quaternion.identity);
		obj_lightflash.transform.SetParent(tr_player);
		obj_lightflash.transform.localScale = new Vector3(1f, 1f, 1f);
		obj_lightflash.transform.localPosition = new Vector3(-0.5f, 1f, 0.5f);
		obj_lightflash.transform.localEulerAngles = Vector3.zero;
		obj_lightflash.transform.Find("Point").gameObject.SetActive(true);
		obj_lightflash.name = csBank.Other_Bank["LightFlash"].name;
		GameObject obj_stateuiboss = UnityEngine.Object.Instantiate<GameObject>(csBank.Other_Bank["StateUIBoss"], tr_player.position, Quaternion.identity);
		obj_stateuiboss.transform.SetParent(tr_player);
		obj_stateuiboss.transform.localScale = new Vector3(1f, 1f, 1f);
		obj_stateuiboss.transform.localPosition = new Vector3(0f, 3f, 0f);
		obj_stateuiboss.transform.localEulerAngles = Vector3.zero;
		obj_stateuiboss.name = csBank.Other_Bank["StateUIBoss"].name;
		// Takes the body model for character "1" from the bank (mode 2) and places it slightly
		// below the root at -0.03.
		GameObject obj_character = csBank.BankInOut(Use.ItemBankName(1, num_char, 0), 2, null);
		obj_character.transform.SetParent(tr_player);
		obj_character.transform.localPosition = new Vector3(0f, -0.03f, 0f);
		obj_character.transform.localScale = new Vector3(1f, 1f, 1f);
		obj_character.transform.localEulerAngles = Vector3.zero;
		obj_character.name = "CharacterObj";
		obj_character.SetActive(true);
		obj_player.AddComponent<csPlayer>();
		obj_player.SetActive(true);
		obj_pathsys.SendMessage("SetTarget");
		SetEnviron();
		EnvironTic();
		yield return null;
		BaseData.load_state = "94%";
		// Fresh spawns use SetCharNumNew and show the Blood effect 2 above the player. Restores
		// use SetCharNum, and num_trans is 1 only when inside a building.
		if (Use.GetPI().newgame == 0)
		{
			obj_player.SendMessage("SetCharNumNew", num_char);
			obj_player.SendMessage("SetThis", new object[]
			{
				csManager.mapinfo[1, 1].map,
				false
			});
			obj_pathsys.SendMessage("SetField");
			obj_player.SendMessage("Blood", tr_player.position + new Vector3(0f, 2f, 0f));
			this.num_trans = 0;
		}
		else
		{
			obj_player.SendMessage("SetCharNum", num_char);
			if (Use.GetPI().inout == 1)
			{
				obj_player.SendMessage("SetThis", new object[]
				{
					csManager.mapinfo[1, 1].map,
					false
				});
				obj_pathsys.SendMessage("SetField");
				this.num_trans = 0;
			}
			else if (Use.GetPI().inout == 2 || Use.GetPI().inout == 3 || Use.GetPI().inout == 8)
			{
				obj_player.SendMessage("SetThis", new object[]
				{
					csManager.buildinginfo.building,
					true
				});
				this.num_trans = 1;
			}
		}
		tr_camerasys.position = tr_player.position;
		this.ok_cam = true;
		yield return new WaitForSeconds(0.1f);
		BaseData.load_state = "95%";
		// Tile scanning runs for fresh spawns and inout 1; restores at any other inout get
		// ActiveBuildingScan instead.
		if (Use.GetPI().newgame == 0 || Use.GetPI().inout == 1)
		{
			obj_pathsys.SendMessage("StartScan");
		}
		else
		{
			obj_pathsys.SendMessage("ActiveBuildingScan");
		}
		yield return new WaitForSeconds(0.2f);
		yield break;
	}

	/// <summary>
	/// Rotates x and z by rot quarter turns and keeps y. For example, (3,y,5) becomes (-5,y,3) for
	/// rot 1, (-3,y,-5) for rot 2 and (5,y,-3) for rot 3. Any rot outside 0 to 3 gives x and z of
	/// 0.
	/// </summary>
	private Vector3 MapPosRot(Vector3 vec_rot, int rot)
	{
		Vector3 result = Vector3.zero;
		switch (rot)
		{
		case 0:
			result.x = vec_rot.x;
			result.z = vec_rot.z;
			break;
		case 1:
			result.x = -vec_rot.z;
			result.z = vec_rot.x;
			break;
		case 2:
			result.x = -vec_rot.x;
			result.z = -vec_rot.z;
			break;
		case 3:
			result.x = vec_rot.z;
			result.z = -vec_rot.x;
			break;
		}
		result.y = vec_rot.y;
		return result;
	}

	private void ReStart()
	{
		base.StartCoroutine("ReStart_Co");
	}

	/// <summary>
	/// Restart sequence: it stops scanning, fades the UI, mutes the rain and lightning audio, stops
	/// the rain and mist particles, and advances EI time before the world is torn down.
	/// </summary>
	private IEnumerator ReStart_Co()
	{
		obj_pathsys.SendMessage("StopScan");
		obj_uiboss.SendMessage("PadeAlpha", true);
		this.audio_rainlight.volume = 0f;
		this.audio_rainmedium.volume = 0f;
		this.audio_rainheavy.volume = 0f;
		this.audio_rainwind.volume = 0f;
		this.audio_lightning.volume = 0f;
		ParticleSystem.EmissionModule em = par_rain.emission;
		em.enabled = false;
		par_rain.Stop();
		ParticleSystem.EmissionModule em2 = par_mist.emission;
		em2.enabled = false;
		this.par_mist.Stop();
		Use.GetEI().NextTime();
		// The player is moved under the field object first because it may sit under a map's "Char"
		// node, and every map is then sent ReturnBank.
		obj_player.transform.SetParent(obj_fieldboss.transform);
		for (int j = 0; j < 3; j++)
		{
			for (int l = 0; l < 3; l++)
			{
				if (csManager.mapinfo[j, l].map != null)
				{
					csManager.mapinfo[j, l].map.SendMessage("ReturnBank");
				}
			}
		}
		if (csManager.buildinginfo.building != null)
		{
			csManager.buildinginfo.building.SendMessage("ReturnBank");
		}
		GameData.ResetAchievement();
		yield return null;
		tr_camerasys.position = Vector3.zero;
		for (int x = 0; x < 3; x++)
		{
			for (int y = 0; y < 3; y++)
			{
				// Each grid cell gets a fresh MapInfo before Reset, so nothing from the old tiles
				// stays in mapinfo.
				csManager.mapinfo[x, y] = new csManager.MapInfo();
				csManager.mapinfo[x, y].Reset();
			}
		}
		csManager.buildinginfo.Reset();
		yield return null;
		int map_x_save = Use.GetPI().mapx;
		int map_z_save = Use.GetPI().mapz;
		int num_newmapx = 0;
		int num_newmapz = 0;
		int num20 = 0;
		string num_mapkey = string.Empty;
		List<string> no_list = new List<string>();
		// ok_defaulttile means "use the fixed default tile 150026,150026". It is cleared only after
		// a death on a saved tile that is neither the default nor all zeros.
		bool ok_defaulttile = true;
		if (Use.GetBI().deadcount != 0)
		{
			if (map_x_save != 0 || map_z_save != 0)
			{
				int num_savedx = map_x_save;
				int num_savedz = map_z_save;
				StringBuilder sb_savedkey = new StringBuilder();
				// Tile keys are x then z, each padded to six digits; 150026,150026 gives
				// "150026150026".
				sb_savedkey.Append(num_savedx.ToString("000000"));
				sb_savedkey.Append(num_savedz.ToString("000000"));
				num_mapkey = sb_savedkey.ToString();
				if (num_mapkey != "150026150026" && num_mapkey != "000000000000")
				{
					ok_defaulttile = false;
				}
			}
		}
		if (ok_defaulttile)
		{
			int num25 = BaseData.BigMapName[1];
			num20 = num25 % 10000;
			num_newmapx = 150026;
			num_newmapz = 150026;
		}
		else
		{
			int num_ringtry = 0;
			int num_ring = 2;
			// Search rings: num_ring starts at 2, so the first 21 tries move x and z by exactly 1.
			// After that, each try moves by 0 to 3. num_ring grows by one every 21 tries and never
			// reaches 200 here, so the loop ends only when a tile passes the check.
			for (;;)
			{
				if (num_ring < 4)
				{
					if (UnityEngine.Random.Range(0, 2) == 0)
					{
						num_newmapx = map_x_save + UnityEngine.Random.Range(1, num_ring);
					}
					else
					{
						num_newmapx = map_x_save - UnityEngine.Random.Range(1, num_ring);
					}
					if (UnityEngine.Random.Range(0, 2) == 0)
					{
						num_newmapz = map_z_save + UnityEngine.Random.Range(1, num_ring);
					}
					else
					{
						num_newmapz = map_z_save - UnityEngine.Random.Range(1, num_ring);
					}
				}
				else if (num_ring < 4 || num_ring >= 200)
				{
					num_newmapx = 150026;
					num_newmapz = 150026;
				}
				else
				{
					if (UnityEngine.Random.Range(0, 2) == 0)
					{
						num_newmapx = map_x_save + UnityEngine.Random.Range(0, 4);
					}
					else
					{
						num_newmapx = map_x_save - UnityEngine.Random.Range(0, 4);
					}
					if (UnityEngine.Random.Range(0, 2) == 0)
					{
						num_newmapz = map_z_save + UnityEngine.Random.Range(0, 4);
					}
					else
					{
						num_newmapz = map_z_save - UnityEngine.Random.Range(0, 4);
					}
				}
				// Past x 151515, while GMI lacks key "501056", every try is forced to tile
				// 151515,150615.
				if (map_x_save >= 151515 && !Use.GMI().ContainsKey("501056"))
				{
					num_newmapx = 151515;
					num_newmapz = 150615;
				}
				// Only about one try in three builds a key and checks it. A tile is taken only if
				// it is not already rejected, exists in the map list, has mapnum from 1 to 1000
				// and passes isMBOpen.
				if (UnityEngine.Random.Range(0, 3) == 0)
				{
					StringBuilder sb_trykey = new StringBuilder();
					sb_trykey.Append(num_newmapx.ToString("000000"));
					sb_trykey.Append(num_newmapz.ToString("000000"));
					num_mapkey = sb_trykey.ToString();
					if (!no_list.Contains(num_mapkey) && Use.GetMapList(num_mapkey) != null && Use.GetMapList(num_mapkey).mapnum <= 1000 && Use.GetMapList(num_mapkey).mapnum != 0 && Use.isMBOpen(num_mapkey))
					{
						break;
					}
					no_list.Add(num_mapkey);
					// Yields one frame after every fifth rejected key.
					if (no_list.Count % 5 == 0)
					{
						yield return null;
					}
				}
				num_ringtry++;
				if (num_ringtry > 20)
				{
					num_ringtry = 0;
					num_ring++;
				}
			}
			// num20 is num_newmapz / 30 with integer division; for example, 150026 gives 5000.
			num20 = num_newmapz / 30;
		}
		csManager.mapinfo[1, 1].SetPosition(num_newmapx, num_newmapz);
		// Both loaders run to completion in order before the readiness loop starts.
		yield return base.StartCoroutine("MapLoadingCenterPos_Co");
		yield return base.StartCoroutine("StartMapGen_Co");
		int mapLoadDone;
		int mapLoadTotal;
		// Waits, one frame per pass, until every non-null map has ok_loading set; an empty grid
		// passes at once because 0 >= 0.
		for (;;)
		{
			mapLoadDone = 0;
			mapLoadTotal = 0;
			for (int num_gridx = 0; num_gridx < 3; num_gridx++)
			{
				for (int num_gridz = 0; num_gridz < 3; num_gridz++)
				{
					if (csManager.mapinfo[num_gridx, num_gridz].map != null)
					{
						mapLoadTotal++;
					}
				}
			}
			for (int num_gridx2 = 0; num_gridx2 < 3; num_gridx2++)
			{
				for (int num_gridz2 = 0; num_gridz2 < 3; num_gridz2++)
				{
					if (csManager.mapinfo[num_gridx2, num_gridz2].map != null && csManager.mapinfo[num_gridx2, num_gridz2].map.GetComponent<csMap>().ok_loading)
					{
						mapLoadDone++;
					}
				}
			}
			if (mapLoadDone >= mapLoadTotal)
			{
				break;
			}
			yield return null;
		}
		Vector3 vec_spawn;
		// This search has no try limit: it repeats once per frame until ground passes the same ray
		// and sphere test. The hit is then made relative to the tile origin before rotation.
		for (;;)
		{
			bool ok_spawnfound = false;
			vec_spawn = Vector3.zero;
			Vector3 vec_rayorigin = csManager.mapinfo[1, 1].map.transform.position;
			if (Use.GetBI().deadcount != 0)
			{
				vec_rayorigin += new Vector3(UnityEngine.Random.Range(-40f, 40f), 80f, UnityEngine.Random.Range(-40f, 40f));
			}
			else
			{
				vec_rayorigin.y += 80f;
			}
			Vector3 dirPos = Vector3.down;
			RaycastHit hit_spawn;
			if (Physics.Raycast(vec_rayorigin, dirPos, out hit_spawn, 100f, 4265728) && hit_spawn.collider.gameObject.layer == 8 && Physics.OverlapSphere(hit_spawn.point, 2.5f, 4265472).Length == 0)
			{
				ok_spawnfound = true;
				vec_spawn = hit_spawn.point;
			}
			vec_spawn -= csManager.mapinfo[1, 1].map.transform.position;
			if (ok_spawnfound)
			{
				break;
			}
			yield return null;
		}
		num_mapkey = csManager.mapinfo[1, 1].map_x.ToString("000000") + csManager.mapinfo[1, 1].map_z.ToString("000000");
		vec_spawn = MapPosRot(vec_spawn, Use.GetMapList(num_mapkey).rot_y);
		GameData.Vector3Save vec_spawnsave = new GameData.Vector3Save();
		vec_spawnsave.SetVector3(vec_spawn.x, vec_spawn.y, vec_spawn.z);
		// The position is written to CCD "1" and to the new player record, and the newgame branch
		// below reads it back.
		Use.CCD("1").pos = vec_spawnsave;
		GameData.NewPlayer(vec_spawnsave);
		if (Use.GetBI().deadcount == 0)
		{
			if (Use.GIDC(Use.CCDH("1").usecostume).index != 11)
			{
				Use.CCDH("1").carryitem.Remove(Use.CCDH("1").usecostume);
				Use.GIDR(Use.CCDH("1").usecostume);
				string num_newcostume = GameData.NewItem(3, v3s, v3s, 11, 1);
				Use.CCDH("1").carryitem.Add(num_newcostume);
				Use.CCDH("1").usecostume = num_newcostume;
				Use.CCDH("1").FirstChange();
				Use.CCDH("1").SetCostume(Use.CCDH("1").usecostume);
				// The old body goes back to the bank (mode 1) and a new one is taken (mode 2), so
				// the visible model matches the replaced costume.
				GameObject obj_oldbody = obj_player.transform.Find("CharacterObj").gameObject;
				csBank.BankInOut(Use.ItemBankName(1, "1", 0), 1, obj_oldbody);
				GameObject obj_newbody = csBank.BankInOut(Use.ItemBankName(1, "1", 0), 2, null);
				obj_newbody.transform.SetParent(obj_player.transform);
				obj_newbody.transform.localPosition = Vector3.zero;
				obj_newbody.transform.localScale = new Vector3(1f, 1f, 1f);
				obj_newbody.transform.localEulerAngles = Vector3.zero;
				obj_newbody.name = "CharacterObj";
				obj_newbody.SetActive(true);
			}
		}
		else
		{
			if (Use.GIDC(Use.CCDH("1").usecostume).dura < 300f && Use.GetBI().totaltime > 600 && UnityEngine.Random.Range(0, 100) > 90)
			{
				Use.CCDH("1").CostumeDestory();
				Use.CCDH("1").FirstChange();
				Use.CCDH("1").SetCostume(Use.CCDH("1").usecostume);
			}
		}
		// Puts the body back at -0.03, since the swapped-in body was placed at zero.
		tr_player.Find("CharacterObj").localPosition = new Vector3(0f, -0.03f, 0f);
		if (Use.GetPI().newgame == 0)
		{
			tr_player.SetParent(csManager.mapinfo[1, 1].map.transform.Find("Char"));
			object[] vec_posarr = Use.CCD("1").pos.GetVector3();
			tr_player.localPosition = new Vector3((float)vec_posarr[0], (float)vec_posarr[1], (float)vec_posarr[2]);
			tr_player.localEulerAngles = new Vector3(1f, (float)UnityEngine.Random.Range(0, 360), 1f);
			Use.GetPI().SetInOut(1);
			Use.GetPI().SetBuilding(string.Empty);
			Use.TimeCheck = 0f;
		}
		obj_player.SetActive(true);
		tr_camerasys.position = tr_player.position;
		yield return null;
		obj_pathsys.SendMessage("SetTarget");
		yield return null;
		SetEnviron();
		obj_player.SendMessage("SetCharNumNew", "1");
		obj_player.SendMessage("SetThis", new object[]
		{
			csManager.mapinfo[1, 1].map,
			false
		});
		obj_pathsys.SendMessage("SetField");
		obj_player.SendMessage("Blood", tr_player.position + new Vector3(0f, 2f, 0f));
		this.num_trans = 0;
		this.ok_cam = true;
		// A total pause of 2.2 seconds comes before tile scanning restarts; after that the opening
		// UI plays, Main_Sub restarts from 0, and ok_game is set last.
		yield return new WaitForSeconds(2f);
		yield return new WaitForSeconds(0.2f);
		obj_pathsys.SendMessage("StartScan");
		yield return new WaitForSeconds(0.1f);
		obj_uiboss.SendMessage("Opening", true);
		this.BGM["Main_Sub"].time = 0f;
		ActiveMusic(new object[]
		{
			"Main_Sub",
			0
		});
		yield return new WaitForSeconds(0.1f);
		this.ok_game = true;
		yield break;
	}

	/// <summary>
	/// Starts TutoEnd_Co by name, so a coroutine of that exact name must exist on this class.
	/// </summary>
	private void TutoEnd()
	{
		base.StartCoroutine("TutoEnd_Co");
	}
}
