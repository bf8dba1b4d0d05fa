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
	/// Coroutine that creates and places the player object at session start. A tutorial save spawns
	/// at a fixed point; a save with newgame == 0 searches the center map tile for open ground;
	/// otherwise the saved position and inside/outside state are restored.
	/// </summary>
	private IEnumerator PlayerGen_Co()
	{
		if (Use.GetBI().tutorial == 0)
		{
			Vector3 vector = new Vector3(-14f, -0.2f, 0f);
			GameData.Vector3Save v3s = new GameData.Vector3Save();
			v3s.SetVector3(vector.x, vector.y, vector.z);
			GameData.NewCharacter(1, v3s, 0);
		}
		else if (Use.GetPI().newgame == 0)
		{
			int num13 = 0;
			Vector3 dirPos = Vector3.down;
			// Probe loop: each pass casts one ray down into the center tile. After 200 probes it
			// gives up and spawns at the tile origin, so the loop always ends.
			for (;;)
			{
				bool flag2 = false;
				Vector3 zero = Vector3.zero;
				RaycastHit raycastHit2;
				Vector3 position2 = mapinfo[1, 1].map.transform.position;
				if (num13 <= 200)
				{
					if (Use.GetBI().deadcount != 0)
					{
						if (Use.GetPI().mapx != 0 || Use.GetPI().mapz != 0)
						{
							// Only after a death on a non-origin tile is the probe scattered up to
							// 40 units in x and z; otherwise it drops straight onto the tile
							// center from 80 units up.
							position2 += new Vector3(UnityEngine.Random.Range(-40f, 40f), 80f, UnityEngine.Random.Range(-40f, 40f));
						}
						else
						{
							position2.y += 80f;
						}
					}
					else
					{
						position2.y += 80f;
					}
					// The hit must be on layer 8, and the 2.5-unit sphere check must find nothing
					// from the second mask, so the player never spawns inside an obstacle.
					if (Physics.Raycast(position2, dirPos, out raycastHit2, 100f, 4265728) && raycastHit2.collider.gameObject.layer == 8)
					{
						Debug.DrawRay(raycastHit2.point, Vector3.up * 3f, Color.white, 1000f);
						if (Physics.OverlapSphere(raycastHit2.point, 2.5f, 4265472).Length == 0)
						{
							flag2 = true;
							zero = raycastHit2.point;
						}
					}
				}
				else
				{
					flag2 = true;
					zero = Vector3.zero;
				}
				if (flag2)
				{
					string text = csManager.mapinfo[1, 1].map_x.ToString("000000") + csManager.mapinfo[1, 1].map_z.ToString("000000");
					// Shift by 100 in x and z before rotating, then turn by the tile's rot_y in
					// quarter steps so the point matches the tile's local frame. For example, (3,
					// 0, 5) becomes (103, 0, 105), and with rot_y 1 that gives (-105, 0, 103).
					zero.x += 100f;
					zero.z += 100f;
					zero = MapPosRot(zero, Use.GetMapList(text).rot_y);
					GameData.Vector3Save vector3Save2 = new GameData.Vector3Save();
					vector3Save2.SetVector3(zero.x, zero.y, zero.z);
					// Reuse character "1" if it already exists; only a new character gets its ammo
					// zeroed and its items sorted.
					if (GameData.CharDic.ContainsKey("1"))
					{
						GameData.NewPlayer(vector3Save2);
					}
					else
					{
						GameData.NewCharacter(1, vector3Save2, 0);
						Use.CCDH("1").GetAmmoZero();
						Use.CCDH("1").ArrayItem();
					}
					if (Use.GetBI().deadcount != 0)
					{
						// After a death, a worn outfit with durability under 300 and total time
						// over 600 has roughly a 9% chance (a roll of 91 to 99) to be destroyed
						// and the look refreshed.
						if (Use.GIDC(Use.CCDH("1").usecostume).dura < 300f && Use.GetBI().totaltime > 600 && UnityEngine.Random.Range(0, 100) > 90)
						{
							Use.CCDH("1").CostumeDestory();
							Use.CCDH("1").FirstChange();
							Use.CCDH("1").SetCostume(Use.CCDH("1").usecostume);
						}
					}
					else
					{
						// With no deaths, the outfit is forced to item index 11: the old item is
						// removed from carryitem and released, then a new one is created and worn.
						if (Use.GIDC(Use.CCDH("1").usecostume).index != 11)
						{
							Use.CCDH("1").carryitem.Remove(Use.CCDH("1").usecostume);
							Use.GIDR(Use.CCDH("1").usecostume);
							string text2 = GameData.NewItem(3, v3s, v3s, 11, 1);
							Use.CCDH("1").carryitem.Add(text2);
							Use.CCDH("1").usecostume = text2;
							Use.CCDH("1").FirstChange();
							Use.CCDH("1").SetCostume(Use.CCDH("1").usecostume);
						}
						bool flag3 = false;
						int i = 0;
						// Ammo is zeroed only when no carried item has itemtype 2 with type 101.
						while (i < Use.CCDH("1").carryitem.Count)
						{
							string id = Use.CCDH("1").carryitem[i];
							if (Use.GID(id).itemtype == 2 && Use.GIDU(id).type == 101)
							{
								flag3 = true;
								break;
							}
							i++;
						}
						if (!flag3)
						{
							Use.CCDH("1").GetAmmoZero();
							Use.CCDH("1").ArrayItem();
						}
					}
					break;
				}
				// Yield one frame after every 16 failed probes so a long search does not stall the
				// frame.
				if (num13 % 16 == 15)
				{
					num13++;
					yield return null;
				}
				else
				{
					num13++;
				}
			}
		}
		// Whichever branch ran, an outfit that fails ItemCheckSimple is replaced with a new item
		// built from the character index. This keeps usecostume pointing at a valid item.
		if (!Use.ItemCheckSimple(Use.CCDH("1").usecostume))
		{
			Use.CCDH("1").carryitem.Remove(Use.CCDH("1").usecostume);
			Use.GIDR(Use.CCDH("1").usecostume);
			string text3 = GameData.NewItem(3, v3s, v3s, Use.CCDH("1").index, 1);
			Use.CCDH("1").carryitem.Add(text3);
			Use.CCDH("1").usecostume = text3;
			Use.CCDH("1").FirstChange();
			Use.CCDH("1").SetCostume(Use.CCDH("1").usecostume);
		}
		BaseData.load_state = "92%";
		string num_char = "1";
		Use.CCDH("1").name = 0;
		// The player stays inactive while it is parented, positioned and its children are
		// attached. It is enabled only after csPlayer is added.
		obj_player = UnityEngine.Object.Instantiate<GameObject>(csBank.Other_Bank["Player"], Vector3.zero, Quaternion.identity);
		obj_player.SetActive(false);
		tr_player = obj_player.transform;
		if (Use.GetPI().newgame == 0)
		{
			tr_player.SetParent(csManager.mapinfo[1, 1].map.transform.Find("Char"));
			object[] array = Use.CCD("1").pos.GetVector3();
			tr_player.localPosition = new Vector3((float)array[0], (float)array[1], (float)array[2]);
			if (Use.GetBI().tutorial == 0)
			{
				tr_player.eulerAngles = new Vector3(0f, -135f, 0f);
			}
			else
			{
				tr_player.localEulerAngles = new Vector3(1f, (float)UnityEngine.Random.Range(0, 360), 1f);
			}
			Use.GetPI().SetInOut(1);
			Use.GetPI().SetBuilding(string.Empty);
		}
		else
		{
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
				Vector3 position3 = Vector3.zero;
				// The ambient sound moves to the first DoorObj whose door type is 0. If there is
				// none, it falls back to the world origin.
				for (int j = 0; j < csManager.buildinginfo.building.transform.Find("Obj").childCount; j++)
				{
					GameObject gameObject = csManager.buildinginfo.building.transform.Find("Obj").GetChild(j).gameObject;
					if (gameObject.name == "DoorObj")
					{
						if (Use.GIDD(gameObject.GetComponent<csDoorObj>().num_myitem).type == 0)
						{
							position3 = gameObject.transform.position;
							break;
						}
					}
				}
				this.tr_envirsoundsys.position = position3;
			}
		}
		BaseData.load_state = "93%";
		tr_player.localScale = new Vector3(1f, 1f, 1f);
		obj_player.name = "Player";
		GameObject gameObject2 = UnityEngine.Object.Instantiate<GameObject>(csBank.Other_Bank["LightFlash"], tr_player.position, Quaternion.identity);
		gameObject2.transform.SetParent(tr_player);
		gameObject2.transform.localScale = new Vector3(1f, 1f, 1f);
		gameObject2.transform.localPosition = new Vector3(-0.5f, 1f, 0.5f);
		gameObject2.transform.localEulerAngles = Vector3.zero;
		gameObject2.transform.Find("Point").gameObject.SetActive(true);
		gameObject2.name = csBank.Other_Bank["LightFlash"].name;
		GameObject gameObject3 = UnityEngine.Object.Instantiate<GameObject>(csBank.Other_Bank["StateUIBoss"], tr_player.position, Quaternion.identity);
		gameObject3.transform.SetParent(tr_player);
		gameObject3.transform.localScale = new Vector3(1f, 1f, 1f);
		gameObject3.transform.localPosition = new Vector3(0f, 3f, 0f);
		gameObject3.transform.localEulerAngles = Vector3.zero;
		gameObject3.name = csBank.Other_Bank["StateUIBoss"].name;
		GameObject gameObject4 = csBank.BankInOut(Use.ItemBankName(1, num_char, 0), 2, null);
		gameObject4.transform.SetParent(tr_player);
		gameObject4.transform.localPosition = new Vector3(0f, -0.03f, 0f);
		gameObject4.transform.localScale = new Vector3(1f, 1f, 1f);
		gameObject4.transform.localEulerAngles = Vector3.zero;
		gameObject4.name = "CharacterObj";
		gameObject4.SetActive(true);
		obj_player.AddComponent<csPlayer>();
		obj_player.SetActive(true);
		obj_pathsys.SendMessage("SetTarget");
		SetEnviron();
		EnvironTic();
		// Wait one frame so the new csPlayer is initialized before the SetCharNum and SetThis
		// messages reach it.
		yield return null;
		BaseData.load_state = "94%";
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
	/// Turns a point about the y axis in 90-degree steps: rot 1 is +90, 2 is 180, 3 is 270. Any
	/// other value leaves x and z at zero, and y always passes through.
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

	/// <summary>
	/// Resets the world after death and respawns the player; the coroutine is started by name.
	/// </summary>
	private void ReStart()
	{
		base.StartCoroutine("ReStart_Co");
	}

	private IEnumerator ReStart_Co()
	{
		// Scanning, weather sounds and particles are stopped before the tiles are returned, so
		// nothing keeps using the terrain being torn down.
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
		// The player is parented to the field holder first; returning the tiles to the bank would
		// otherwise carry it away with its map.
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
		// The frame yield lets the returned tiles settle before the 3x3 grid and building info are
		// replaced with fresh entries.
		tr_camerasys.position = Vector3.zero;
		for (int x = 0; x < 3; x++)
		{
			for (int y = 0; y < 3; y++)
			{
				csManager.mapinfo[x, y] = new csManager.MapInfo();
				csManager.mapinfo[x, y].Reset();
			}
		}
		csManager.buildinginfo.Reset();
		yield return null;
		int map_x_save = Use.GetPI().mapx;
		int map_z_save = Use.GetPI().mapz;
		int num18 = 0;
		int num19 = 0;
		int num20 = 0;
		string a = string.Empty;
		List<string> no_list = new List<string>();
		// flag4 means "use the fixed default tile 150026,150026". It is cleared only after a death
		// on a saved tile that is neither the default nor all zeros.
		bool flag4 = true;
		if (Use.GetBI().deadcount != 0)
		{
			if (map_x_save != 0 || map_z_save != 0)
			{
				int num22 = map_x_save;
				int num24 = map_z_save;
				StringBuilder stringBuilder3 = new StringBuilder();
				stringBuilder3.Append(num22.ToString("000000"));
				stringBuilder3.Append(num24.ToString("000000"));
				a = stringBuilder3.ToString();
				if (a != "150026150026" && a != "000000000000")
				{
					flag4 = false;
				}
			}
		}
		if (flag4)
		{
			int num25 = BaseData.BigMapName[1];
			num20 = num25 % 10000;
			num18 = 150026;
			num19 = 150026;
		}
		else
		{
			int num27 = 0;
			int num28 = 2;
			// Search rings: num28 starts at 2, so the first 21 tries move x and z by exactly 1.
			// After that, each try moves by 0 to 3. num28 grows by one every 21 tries and never
			// reaches 200 here, so the loop ends only when a tile passes the check.
			for (;;)
			{
				if (num28 < 4)
				{
					if (UnityEngine.Random.Range(0, 2) == 0)
					{
						num18 = map_x_save + UnityEngine.Random.Range(1, num28);
					}
					else
					{
						num18 = map_x_save - UnityEngine.Random.Range(1, num28);
					}
					if (UnityEngine.Random.Range(0, 2) == 0)
					{
						num19 = map_z_save + UnityEngine.Random.Range(1, num28);
					}
					else
					{
						num19 = map_z_save - UnityEngine.Random.Range(1, num28);
					}
				}
				else if (num28 < 4 || num28 >= 200)
				{
					num18 = 150026;
					num19 = 150026;
				}
				else
				{
					if (UnityEngine.Random.Range(0, 2) == 0)
					{
						num18 = map_x_save + UnityEngine.Random.Range(0, 4);
					}
					else
					{
						num18 = map_x_save - UnityEngine.Random.Range(0, 4);
					}
					if (UnityEngine.Random.Range(0, 2) == 0)
					{
						num19 = map_z_save + UnityEngine.Random.Range(0, 4);
					}
					else
					{
						num19 = map_z_save - UnityEngine.Random.Range(0, 4);
					}
				}
				// While map 501056 is absent from GMI, a saved x of 151515 or more always
				// redirects the pick to 151515,150615.
				if (map_x_save >= 151515 && !Use.GMI().ContainsKey("501056"))
				{
					num18 = 151515;
					num19 = 150615;
				}
				// Only about a third of the tries test a candidate. Rejected keys are remembered
				// so they are not looked up again, and the coroutine yields after every 5
				// rejections.
				if (UnityEngine.Random.Range(0, 3) == 0)
				{
					StringBuilder stringBuilder4 = new StringBuilder();
					stringBuilder4.Append(num18.ToString("000000"));
					stringBuilder4.Append(num19.ToString("000000"));
					a = stringBuilder4.ToString();
					// A tile is accepted only if it exists, its mapnum is from 1 to 1000, and
					// isMBOpen allows it.
					if (!no_list.Contains(a) && Use.GetMapList(a) != null && Use.GetMapList(a).mapnum <= 1000 && Use.GetMapList(a).mapnum != 0 && Use.isMBOpen(a))
					{
						break;
					}
					no_list.Add(a);
					if (no_list.Count % 5 == 0)
					{
						yield return null;
					}
				}
				num27++;
				if (num27 > 20)
				{
					num27 = 0;
					num28++;
				}
			}
			// num20 is num19 / 30 with integer division; for example, 150026 gives 5000.
			num20 = num19 / 30;
		}
		csManager.mapinfo[1, 1].SetPosition(num18, num19);
		yield return base.StartCoroutine("MapLoadingCenterPos_Co");
		yield return base.StartCoroutine("StartMapGen_Co");
		int mapLoadDone;
		int mapLoadTotal;
		// Wait until every loaded tile in the 3x3 grid reports ok_loading; empty slots are not
		// counted in the total.
		for (;;)
		{
			mapLoadDone = 0;
			mapLoadTotal = 0;
			for (int num30 = 0; num30 < 3; num30++)
			{
				for (int num31 = 0; num31 < 3; num31++)
				{
					if (csManager.mapinfo[num30, num31].map != null)
					{
						mapLoadTotal++;
					}
				}
			}
			for (int num32 = 0; num32 < 3; num32++)
			{
				for (int num33 = 0; num33 < 3; num33++)
				{
					if (csManager.mapinfo[num32, num33].map != null && csManager.mapinfo[num32, num33].map.GetComponent<csMap>().ok_loading)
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
		Vector3 vector;
		// Unlike the start-up search, this probe has no attempt cap. It keeps casting until it
		// finds open layer-8 ground in the center tile.
		for (;;)
		{
			bool flag5 = false;
			vector = Vector3.zero;
			Vector3 position = csManager.mapinfo[1, 1].map.transform.position;
			if (Use.GetBI().deadcount != 0)
			{
				position += new Vector3(UnityEngine.Random.Range(-40f, 40f), 80f, UnityEngine.Random.Range(-40f, 40f));
			}
			else
			{
				position.y += 80f;
			}
			Vector3 dirPos = Vector3.down;
			RaycastHit raycastHit;
			if (Physics.Raycast(position, dirPos, out raycastHit, 100f, 4265728) && raycastHit.collider.gameObject.layer == 8 && Physics.OverlapSphere(raycastHit.point, 2.5f, 4265472).Length == 0)
			{
				flag5 = true;
				vector = raycastHit.point;
			}
			// The hit is made relative to the center tile before rotating, because the stored
			// position is local to that tile's Char parent.
			vector -= csManager.mapinfo[1, 1].map.transform.position;
			if (flag5)
			{
				break;
			}
			yield return null;
		}
		a = csManager.mapinfo[1, 1].map_x.ToString("000000") + csManager.mapinfo[1, 1].map_z.ToString("000000");
		vector = MapPosRot(vector, Use.GetMapList(a).rot_y);
		GameData.Vector3Save vector3Save = new GameData.Vector3Save();
		vector3Save.SetVector3(vector.x, vector.y, vector.z);
		Use.CCD("1").pos = vector3Save;
		GameData.NewPlayer(vector3Save);
		if (Use.GetBI().deadcount == 0)
		{
			if (Use.GIDC(Use.CCDH("1").usecostume).index != 11)
			{
				Use.CCDH("1").carryitem.Remove(Use.CCDH("1").usecostume);
				Use.GIDR(Use.CCDH("1").usecostume);
				string text = GameData.NewItem(3, v3s, v3s, 11, 1);
				Use.CCDH("1").carryitem.Add(text);
				Use.CCDH("1").usecostume = text;
				Use.CCDH("1").FirstChange();
				Use.CCDH("1").SetCostume(Use.CCDH("1").usecostume);
				// The shown body is returned to the bank, and a fresh CharacterObj is spawned so
				// the forced outfit is visible.
				GameObject gameObject = obj_player.transform.Find("CharacterObj").gameObject;
				csBank.BankInOut(Use.ItemBankName(1, "1", 0), 1, gameObject);
				GameObject gameObject2 = csBank.BankInOut(Use.ItemBankName(1, "1", 0), 2, null);
				gameObject2.transform.SetParent(obj_player.transform);
				gameObject2.transform.localPosition = Vector3.zero;
				gameObject2.transform.localScale = new Vector3(1f, 1f, 1f);
				gameObject2.transform.localEulerAngles = Vector3.zero;
				gameObject2.name = "CharacterObj";
				gameObject2.SetActive(true);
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
		tr_player.Find("CharacterObj").localPosition = new Vector3(0f, -0.03f, 0f);
		if (Use.GetPI().newgame == 0)
		{
			tr_player.SetParent(csManager.mapinfo[1, 1].map.transform.Find("Char"));
			object[] array = Use.CCD("1").pos.GetVector3();
			tr_player.localPosition = new Vector3((float)array[0], (float)array[1], (float)array[2]);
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
		yield return new WaitForSeconds(2f);
		yield return new WaitForSeconds(0.2f);
		obj_pathsys.SendMessage("StartScan");
		yield return new WaitForSeconds(0.1f);
		obj_uiboss.SendMessage("Opening", true);
		// The main track restarts from the beginning after the opening fade. ok_game is set last,
		// so the game resumes only after everything above is done.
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

	private void TutoEnd()
	{
		base.StartCoroutine("TutoEnd_Co");
	}
}
