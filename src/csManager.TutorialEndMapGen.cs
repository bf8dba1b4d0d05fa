/*
 * Tears down and rebuilds the streamed field of map tiles around the player, and places the player
 * in it. csManager keeps a 3×3 grid, mapinfo, whose centre cell [1,1] is the tile the player
 * stands on, and a world-space centre, pos_mapcenter_x/z, with tiles spaced 100 units apart.
 * TutoEnd_Co clears the whole grid, chooses a start tile, rebuilds the grid and drops the player
 * onto ground found by raycast. TutoReStart_Co respawns the player on the current centre tile
 * without rebuilding the grid. MapGen_Co slides the grid one tile in one direction and creates the
 * tiles that come into view through MapGen. The ok_game and ok_mapchange flags are cleared while
 * this work runs and set back once it finishes.
 */
using Master;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public partial class csManager : MonoBehaviour
{
	/// <summary>
	/// Holds ok_game false for the whole sequence, silences weather audio and particles behind a
	/// fade, then rebuilds the world, places the player and reopens play. The yields spread the
	/// heavy steps over frames.
	/// </summary>
	private IEnumerator TutoEnd_Co()
	{
		ok_game = false;
		yield return new WaitForSeconds(1f);
		obj_pathsys.SendMessage("StopScan");
		obj_uiboss.SendMessage("PadeOnOff", true);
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
		ActiveMusic(new object[] { "MusicOff", 0 });
		yield return new WaitForSeconds(2f);
		Time.timeScale = 1f;
		// Moves the player under the field root first, because the player can be parented under a
		// map tile's "Char" child, and the tiles are returned to the bank just below.
		obj_player.transform.SetParent(obj_fieldboss.transform);
		for (int x = 0; x < 3; x++)
		{
			for (int i = 0; i < 3; i++)
			{
				if (mapinfo[x, i].map != null)
				{
					mapinfo[x, i].map.SendMessage("ReturnBank");
				}
			}
		}
		if (buildinginfo.building != null)
		{
			buildinginfo.building.SendMessage("ReturnBank");
		}
		GameData.ResetAchievement();
		yield return null;
		tr_camerasys.position = Vector3.zero;
		for (int j = 0; j < 3; j++)
		{
			for (int k = 0; k < 3; k++)
			{
				// Each cell gets a fresh MapInfo rather than reusing the one whose map object was
				// just banked.
				mapinfo[j, k] = new MapInfo();
				mapinfo[j, k].Reset();
			}
		}
		buildinginfo.Reset();
		yield return null;
		int map_x_save = Use.GetPI().mapx;
		int map_z_save = Use.GetPI().mapz;
		int map_x = 0;
		int map_z = 0;
		int bigmap_z = 0;
		string map_index = string.Empty;
		List<string> no_list = new List<string>();
		bool is_start = true;
		// The saved tile is reused only after at least one death and with non-zero coordinates.
		// For example, saved 150030/150028 gives "150030150028", which is not one of the two
		// excluded indices, so is_start becomes false.
		if (Use.GetBI().deadcount != 0 && (map_x_save != 0 || map_z_save != 0))
		{
			StringBuilder stringBuilder2 = new StringBuilder();
			stringBuilder2.Append(map_x_save.ToString("000000"));
			stringBuilder2.Append(map_z_save.ToString("000000"));
			map_index = stringBuilder2.ToString();
			if (map_index != "150026150026" && map_index != "000000000000")
			{
				is_start = false;
			}
		}
		if (is_start)
		{
			int bigmap = BaseData.BigMapName[1];
			_ = bigmap / 10000;
			bigmap_z = bigmap % 10000;
			// Start tile used on a first run or when the saved tile is excluded.
			map_x = 150026;
			map_z = 150026;
		}
		else
		{
			int count = 0;
			int range = 2;
			// Random search for a valid tile near the saved one. range starts at 2 and grows by
			// one every 21 iterations, widening the offsets.
			while (true)
			{
				// Random.Range with int arguments excludes the upper bound. At range 2 each axis
				// moves by exactly ±1, and at range 3 by ±1 or ±2.
				if (range < 4)
				{
					if (UnityEngine.Random.Range(0, 2) == 0)
					{
						map_x = map_x_save + UnityEngine.Random.Range(1, range);
					}
					else
					{
						map_x = map_x_save - UnityEngine.Random.Range(1, range);
					}
					if (UnityEngine.Random.Range(0, 2) == 0)
					{
						map_z = map_z_save + UnityEngine.Random.Range(1, range);
					}
					else
					{
						map_z = map_z_save - UnityEngine.Random.Range(1, range);
					}
				}
				else if (range >= 4 && range < 200)
				{
					if (UnityEngine.Random.Range(0, 2) == 0)
					{
						map_x = map_x_save + UnityEngine.Random.Range(0, 4);
					}
					else
					{
						map_x = map_x_save - UnityEngine.Random.Range(0, 4);
					}
					if (UnityEngine.Random.Range(0, 2) == 0)
					{
						map_z = map_z_save + UnityEngine.Random.Range(0, 4);
					}
					else
					{
						map_z = map_z_save - UnityEngine.Random.Range(0, 4);
					}
				}
				else
				{
					// Once range reaches 200, every candidate falls back to the default start
					// tile.
					map_x = 150026;
					map_z = 150026;
				}
				// While the saved x is at or beyond 151515 and key "501056" is absent from GMI,
				// this fixed tile replaces every candidate.
				if (map_x_save >= 151515 && !Use.GMI().ContainsKey("501056"))
				{
					map_x = 151515;
					map_z = 150615;
				}
				// Only about one iteration in three tests its candidate. The others just advance
				// count.
				if (UnityEngine.Random.Range(0, 3) == 0)
				{
					StringBuilder stringBuilder3 = new StringBuilder();
					stringBuilder3.Append(map_x.ToString("000000"));
					stringBuilder3.Append(map_z.ToString("000000"));
					map_index = stringBuilder3.ToString();
					// A candidate is accepted when it has not already failed, exists in the map
					// list, has a mapnum from 1 to 1000, and isMBOpen returns true for it.
					if (!no_list.Contains(map_index) && Use.GetMapList(map_index) != null && Use.GetMapList(map_index).mapnum <= 1000 && Use.GetMapList(map_index).mapnum != 0 && Use.isMBOpen(map_index))
					{
						bigmap_z = map_z / 30;
						break;
					}
					// Failed indices are remembered so they are not looked up again. A frame is
					// yielded after every fifth failure so a long search does not stall.
					no_list.Add(map_index);
					if (no_list.Count % 5 == 0)
					{
						yield return null;
					}
				}
				count++;
				if (count > 20)
				{
					count = 0;
					range++;
				}
			}
		}
		// Only the centre cell is positioned here. The two coroutines below build the rest of the
		// grid around it and must finish before the loading check.
		mapinfo[1, 1].SetPosition(map_x, map_z);
		yield return StartCoroutine("MapLoadingCenterPos_Co");
		yield return StartCoroutine("StartMapGen_Co");
		int loaded;
		// Waits until every cell holding a map reports csMap.ok_loading. When no cell holds a map,
		// total is 0 and the loop exits at once.
		while (true)
		{
			loaded = 0;
			int total = 0;
			for (int l = 0; l < 3; l++)
			{
				for (int m = 0; m < 3; m++)
				{
					if (mapinfo[l, m].map != null)
					{
						total++;
					}
				}
			}
			for (int n = 0; n < 3; n++)
			{
				for (int p = 0; p < 3; p++)
				{
					if (mapinfo[n, p].map != null && mapinfo[n, p].map.GetComponent<csMap>().ok_loading)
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
		bool found;
		Vector3 pos;
		RaycastHit hitInfo;
		Vector3 origin;
		Vector3 dir;
		// Keeps casting down until it finds free ground. It starts 80 above the centre tile, with
		// a random horizontal offset of up to 40 after a death, and casts 100 units under the
		// first mask. The hit must be on layer 8, with no collider from the second mask within 2.5
		// of the point.
		do
		{
			found = false;
			pos = Vector3.zero;
			origin = mapinfo[1, 1].map.transform.position;
			if (Use.GetBI().deadcount != 0)
			{
				origin += new Vector3(UnityEngine.Random.Range(-40f, 40f), 80f, UnityEngine.Random.Range(-40f, 40f));
			}
			else
			{
				origin.y += 80f;
			}
			dir = Vector3.down;
			if (Physics.Raycast(origin, dir, out hitInfo, 100f, 4265728) && hitInfo.collider.gameObject.layer == 8 && Physics.OverlapSphere(hitInfo.point, 2.5f, 4265472).Length == 0)
			{
				found = true;
				pos = hitInfo.point;
			}
			// The spawn point is stored relative to the centre tile's origin.
			pos -= mapinfo[1, 1].map.transform.position;
		}
		while (!found);
		map_index = mapinfo[1, 1].map_x.ToString("000000") + mapinfo[1, 1].map_z.ToString("000000");
		// The tile was placed rotated by rot_y quarter turns in MapGen, so the offset is passed
		// through MapPosRot with that rot_y before it is saved.
		pos = MapPosRot(pos, Use.GetMapList(map_index).rot_y);
		GameData.Vector3Save vector3Save = new GameData.Vector3Save();
		vector3Save.SetVector3(pos.x, pos.y, pos.z);
		Use.CCD("1").pos = vector3Save;
		GameData.NewPlayer(vector3Save);
		// With no deaths, the worn costume is swapped for a new item of index 11 unless it already
		// is one. The old character model goes back to the bank and a fresh one is taken out under
		// the player.
		if (Use.GetBI().deadcount == 0)
		{
			if (Use.GIDC(Use.CCDH("1").usecostume).index != 11)
			{
				Use.CCDH("1").carryitem.Remove(Use.CCDH("1").usecostume);
				Use.GIDR(Use.CCDH("1").usecostume);
				string item_id = GameData.NewItem(3, v3s, v3s, 11, 1);
				Use.CCDH("1").carryitem.Add(item_id);
				Use.CCDH("1").usecostume = item_id;
				Use.CCDH("1").FirstChange();
				Use.CCDH("1").SetCostume(Use.CCDH("1").usecostume);
				GameObject old_char = obj_player.transform.Find("CharacterObj").gameObject;
				csBank.BankInOut(Use.ItemBankName(1, "1", 0), 1, old_char);
				GameObject new_char = csBank.BankInOut(Use.ItemBankName(1, "1", 0), 2, null);
				new_char.transform.SetParent(obj_player.transform);
				new_char.transform.localPosition = Vector3.zero;
				new_char.transform.localScale = new Vector3(1f, 1f, 1f);
				new_char.transform.localEulerAngles = Vector3.zero;
				new_char.name = "CharacterObj";
				new_char.SetActive(true);
			}
		}
		else if (Use.GIDC(Use.CCDH("1").usecostume).dura < 300f && Use.GetBI().totaltime > 600 && UnityEngine.Random.Range(0, 100) > 90)
		{
			Use.CCDH("1").CostumeDestory();
			Use.CCDH("1").FirstChange();
			Use.CCDH("1").SetCostume(Use.CCDH("1").usecostume);
		}
		tr_player.Find("CharacterObj").localPosition = new Vector3(0f, -0.03f, 0f);
		// Only when newgame is 0 is the player parented to the centre tile's "Char" child and
		// placed at the saved position with a random heading.
		if (Use.GetPI().newgame == 0)
		{
			tr_player.SetParent(mapinfo[1, 1].map.transform.Find("Char"));
			object[] pos_arr = Use.CCD("1").pos.GetVector3();
			tr_player.localPosition = new Vector3((float)pos_arr[0], (float)pos_arr[1], (float)pos_arr[2]);
			tr_player.localEulerAngles = new Vector3(1f, UnityEngine.Random.Range(0, 360), 1f);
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
		// Tells the player which tile is now the centre, then refreshes the path system's field
		// data.
		obj_player.SendMessage("SetThis", message(new object[] { mapinfo[1, 1].map, false }));
		obj_pathsys.SendMessage("SetField");
		obj_player.SendMessage("Blood", tr_player.position + new Vector3(0f, 2f, 0f));
		num_trans = 0;
		ok_cam = true;
		yield return new WaitForSeconds(1f);
		yield return new WaitForSeconds(0.2f);
		obj_pathsys.SendMessage("StartScan");
		yield return new WaitForSeconds(0.1f);
		obj_uiboss.SendMessage("Opening", true);
		BGM["Main_Sub"].time = 0f;
		ActiveMusic(new object[] { "Main_Sub", 0 });
		yield return new WaitForSeconds(0.1f);
		ok_game = true;
	}

	/// <summary>
	/// Starts the restart coroutine by name, so a string-based StopCoroutine can cancel it.
	/// </summary>
	private void TutoReStart()
	{
		StartCoroutine("TutoReStart_Co");
	}
	/// <summary>
	/// Same teardown and player setup as TutoEnd_Co, but the map grid stays loaded. Only the
	/// building is returned and the player respawns on the current centre tile.
	/// </summary>
	private IEnumerator TutoReStart_Co()
	{
		obj_pathsys.SendMessage("StopScan");
		obj_uiboss.SendMessage("PadeAlpha", true);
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
		if (buildinginfo.building != null)
		{
			buildinginfo.building.SendMessage("ReturnBank");
		}
		GameData.ResetAchievement();
		yield return null;
		tr_camerasys.position = Vector3.zero;
		buildinginfo.Reset();
		yield return null;
		Vector3 vector = Vector3.zero;
		// The spawn offset depends on the centre tile's mapnum: (-14, -0.2, 0) on map 2991 and
		// (-46, -0.2, 0) elsewhere. NewPlayer receives it, and the player is then placed from the
		// pos read back through CCD("1").
		if (Use.GetMapList(mapinfo[1, 1].map_x.ToString("000000") + mapinfo[1, 1].map_z.ToString("000000")).mapnum == 2991)
		{
			vector = new Vector3(-14f, -0.2f, 0f);
		}
		else
		{
			vector = new Vector3(-46f, -0.2f, 0f);
		}
		GameData.Vector3Save vector3Save = new GameData.Vector3Save();
		vector3Save.SetVector3(vector.x, vector.y, vector.z);
		GameData.NewPlayer(vector3Save);
		tr_player.SetParent(mapinfo[1, 1].map.transform.Find("Char"));
		object[] vector2 = Use.CCD("1").pos.GetVector3();
		tr_player.localPosition = new Vector3((float)vector2[0], (float)vector2[1], (float)vector2[2]);
		tr_player.localEulerAngles = new Vector3(1f, UnityEngine.Random.Range(0, 360), 1f);
		tr_player.Find("CharacterObj").localPosition = new Vector3(0f, -0.03f, 0f);
		Use.GetPI().SetInOut(1);
		Use.GetPI().SetBuilding(string.Empty);
		Use.TimeCheck = 0f;
		tr_camerasys.position = tr_player.position;
		yield return null;
		obj_pathsys.SendMessage("SetTarget");
		yield return null;
		SetEnviron();
		obj_player.SendMessage("SetCharNumNew", "1");
		obj_player.SendMessage("SetThis", message(new object[] { mapinfo[1, 1].map, false }));
		obj_pathsys.SendMessage("SetField");
		obj_player.SendMessage("Blood", tr_player.position + new Vector3(0f, 2f, 0f));
		num_trans = 0;
		ok_cam = true;
		yield return new WaitForSeconds(0.2f);
		obj_pathsys.SendMessage("StartScan");
		yield return new WaitForSeconds(0.1f);
		obj_uiboss.SendMessage("Opening", true);
		yield return new WaitForSeconds(0.1f);
		ok_game = true;
	}
	/// <summary>
	/// num_dir 1 and 2 shift the grid by +1 and -1 along x, and 3 and 4 by +1 and -1 along z. Any
	/// other value skips all map work and only runs the closing flag reset and cutscene check.
	/// ok_mapchange stays true while the grid is being changed.
	/// </summary>
	private IEnumerator MapGen_Co(int num_dir)
	{
		ok_mapchange = true;
		int num_updown = 0;
		int num_rightleft = 0;
		switch (num_dir)
		{
		case 1:
			num_rightleft = 1;
			break;
		case 2:
			num_rightleft = -1;
			break;
		case 3:
			num_updown = 1;
			break;
		case 4:
			num_updown = -1;
			break;
		}
		// The old centre's coordinates. The new column or row is placed two tiles from these,
		// which is one tile beyond the new centre.
		int xx = mapinfo[1, 1].map_x;
		int zz = mapinfo[1, 1].map_z;
		if (num_updown != 0 || num_rightleft != 0)
		{
			// The grid is copied into mapinfo_temp and every live cell is reset, so each cell that
			// is not filled from the copy stays empty.
			MapInfo[,] mapinfo_temp = new MapInfo[3, 3];
			for (int l = 0; l < 3; l++)
			{
				for (int k = 0; k < 3; k++)
				{
					mapinfo_temp[l, k] = new MapInfo();
					mapinfo_temp[l, k].SetMapObj(mapinfo[l, k].map);
					mapinfo_temp[l, k].SetPosition(mapinfo[l, k].map_x, mapinfo[l, k].map_z);
					mapinfo[l, k].Reset();
				}
			}
			yield return null;
			int i;
			int j;
			// Moving +x banks column 0, which falls out of view, and copies temp columns 1 and 2
			// into columns 0 and 1. Column 2 is left reset for the new tiles.
			if (num_rightleft == 1)
			{
				i = 0;
				while (i < 3)
				{
					if (mapinfo_temp[0, i].map != null)
					{
						mapinfo_temp[0, i].map.SendMessage("ReturnBank");
						mapinfo_temp[0, i].Reset();
						yield return null;
					}
					j = i + 1;
					i = j;
				}
				for (int x = 0; x < 2; x++)
				{
					for (int z = 0; z < 3; z++)
					{
						mapinfo[x, z].SetMapObj(mapinfo_temp[x + 1, z].map);
						mapinfo[x, z].SetPosition(mapinfo_temp[x + 1, z].map_x, mapinfo_temp[x + 1, z].map_z);
					}
				}
			}
			else if (num_rightleft == -1)
			{
				i = 0;
				while (i < 3)
				{
					if (mapinfo_temp[2, i].map != null)
					{
						mapinfo_temp[2, i].map.SendMessage("ReturnBank");
						mapinfo_temp[2, i].Reset();
						yield return null;
					}
					j = i + 1;
					i = j;
				}
				for (int x = 0; x < 2; x++)
				{
					for (int z = 0; z < 3; z++)
					{
						mapinfo[-x + 2, z].SetMapObj(mapinfo_temp[-x + 1, z].map);
						mapinfo[-x + 2, z].SetPosition(mapinfo_temp[-x + 1, z].map_x, mapinfo_temp[-x + 1, z].map_z);
					}
				}
			}
			if (num_updown == 1)
			{
				i = 0;
				while (i < 3)
				{
					if (mapinfo_temp[i, 0].map != null)
					{
						mapinfo_temp[i, 0].map.SendMessage("ReturnBank");
						mapinfo_temp[i, 0].Reset();
						yield return null;
					}
					j = i + 1;
					i = j;
				}
				for (int z = 0; z < 2; z++)
				{
					for (int x = 0; x < 3; x++)
					{
						mapinfo[x, z].SetMapObj(mapinfo_temp[x, z + 1].map);
						mapinfo[x, z].SetPosition(mapinfo_temp[x, z + 1].map_x, mapinfo_temp[x, z + 1].map_z);
					}
				}
				// The vacated row is reset explicitly, so the fill loop below treats all three of
				// its cells as empty.
				for (int x = 0; x < 3; x++)
				{
					mapinfo[x, 2].Reset();
				}
			}
			else if (num_updown == -1)
			{
				i = 0;
				while (i < 3)
				{
					if (mapinfo_temp[i, 2].map != null)
					{
						mapinfo_temp[i, 2].map.SendMessage("ReturnBank");
						mapinfo_temp[i, 2].Reset();
						yield return null;
					}
					j = i + 1;
					i = j;
				}
				for (int z = 0; z < 2; z++)
				{
					for (int x = 0; x < 3; x++)
					{
						mapinfo[x, -z + 2].SetMapObj(mapinfo_temp[x, -z + 1].map);
						mapinfo[x, -z + 2].SetPosition(mapinfo_temp[x, -z + 1].map_x, mapinfo_temp[x, -z + 1].map_z);
					}
				}
				for (int x = 0; x < 3; x++)
				{
					mapinfo[x, 0].Reset();
				}
			}
			obj_player.SendMessage("SetThis", message(new object[] { mapinfo[1, 1].map, false }));
			string map_index = string.Empty;
			int map_x = 0;
			int map_z = 0;
			int pos_x = 0;
			int pos_z = 0;
			// For +x, the new tiles have map_x = xx+2 and map_z from zz-1 to zz+1. Their world
			// position is the old centre +200 in x and -100, 0 or +100 in z. A tile missing from
			// the map list leaves its cell reset.
			if (num_rightleft == 1)
			{
				map_x = xx + 2;
				map_z = zz - 1;
				pos_x = pos_mapcenter_x + 200;
				pos_z = pos_mapcenter_z - 100;
				i = 0;
				while (i < 3)
				{
					map_index = map_x.ToString("000000") + map_z.ToString("000000");
					if (Use.GetMapList(map_index) != null)
					{
						// Block index: each coordinate is divided by 30. For example, 150026/30 =
						// 5000 and 150027/30 = 5000 give 5000·10000 + 5000 = 50005000.
						int num_bigmap = map_x / 30 * 10000 + map_z / 30;
						GameObject gameObject = MapGen(num_bigmap, map_index, pos_x, pos_z, Use.GetMapList(map_index).mapnum, Use.GetMapList(map_index).rot_y);
						mapinfo[2, i].SetPosition(map_x, map_z);
						mapinfo[2, i].SetMapObj(gameObject);
						// Two frames pass after each generated tile, so the three new tiles are
						// spread over at least six frames.
						yield return null;
						yield return null;
					}
					else
					{
						mapinfo[2, i].Reset();
					}
					map_z++;
					pos_z += 100;
					j = i + 1;
					i = j;
				}
			}
			else if (num_rightleft == -1)
			{
				map_x = xx - 2;
				map_z = zz - 1;
				pos_x = pos_mapcenter_x - 200;
				pos_z = pos_mapcenter_z - 100;
				i = 0;
				while (i < 3)
				{
					map_index = map_x.ToString("000000") + map_z.ToString("000000");
					if (Use.GetMapList(map_index) != null)
					{
						int num_bigmap2 = map_x / 30 * 10000 + map_z / 30;
						GameObject gameObject2 = MapGen(num_bigmap2, map_index, pos_x, pos_z, Use.GetMapList(map_index).mapnum, Use.GetMapList(map_index).rot_y);
						mapinfo[0, i].SetPosition(map_x, map_z);
						mapinfo[0, i].SetMapObj(gameObject2);
						yield return null;
						yield return null;
					}
					else
					{
						mapinfo[0, i].Reset();
					}
					map_z++;
					pos_z += 100;
					j = i + 1;
					i = j;
				}
			}
			if (num_updown == 1)
			{
				map_x = xx - 1;
				map_z = zz + 2;
				pos_x = pos_mapcenter_x - 100;
				pos_z = pos_mapcenter_z + 200;
				i = 0;
				while (i < 3)
				{
					// Along z, only cells still holding no map object are generated.
					if (mapinfo[i, 2].map == null)
					{
						map_index = map_x.ToString("000000") + map_z.ToString("000000");
						if (Use.GetMapList(map_index) != null)
						{
							int num_bigmap3 = map_x / 30 * 10000 + map_z / 30;
							GameObject gameObject3 = MapGen(num_bigmap3, map_index, pos_x, pos_z, Use.GetMapList(map_index).mapnum, Use.GetMapList(map_index).rot_y);
							mapinfo[i, 2].SetPosition(map_x, map_z);
							mapinfo[i, 2].SetMapObj(gameObject3);
							yield return null;
							yield return null;
						}
						else
						{
							mapinfo[i, 2].Reset();
						}
					}
					map_x++;
					pos_x += 100;
					j = i + 1;
					i = j;
				}
			}
			else if (num_updown == -1)
			{
				map_x = xx - 1;
				map_z = zz - 2;
				pos_x = pos_mapcenter_x - 100;
				pos_z = pos_mapcenter_z - 200;
				i = 0;
				while (i < 3)
				{
					if (mapinfo[i, 0].map == null)
					{
						map_index = map_x.ToString("000000") + map_z.ToString("000000");
						if (Use.GetMapList(map_index) != null)
						{
							int num_bigmap4 = map_x / 30 * 10000 + map_z / 30;
							GameObject gameObject4 = MapGen(num_bigmap4, map_index, pos_x, pos_z, Use.GetMapList(map_index).mapnum, Use.GetMapList(map_index).rot_y);
							mapinfo[i, 0].SetPosition(map_x, map_z);
							mapinfo[i, 0].SetMapObj(gameObject4);
							yield return null;
							yield return null;
						}
						else
						{
							mapinfo[i, 0].Reset();
						}
					}
					map_x++;
					pos_x += 100;
					j = i + 1;
					i = j;
				}
			}
			// The world centre moves by one 100-unit tile only after the new tiles are placed
			// relative to the old centre.
			if (num_updown == 1)
			{
				pos_mapcenter_z += 100;
			}
			else if (num_updown == -1)
			{
				pos_mapcenter_z -= 100;
			}
			if (num_rightleft == 1)
			{
				pos_mapcenter_x += 100;
			}
			else if (num_rightleft == -1)
			{
				pos_mapcenter_x -= 100;
			}
			map_index = mapinfo[1, 1].map_x.ToString("000000") + mapinfo[1, 1].map_z.ToString("000000");
			// On the first visit to the new centre tile, it is marked open, achievement 401 is
			// advanced, and experience is granted by the survivalexp tier.
			if (!Use.isMBOpen(map_index))
			{
				Use.MBOpen(map_index);
				if (Use.SetAchievement(401, 1, 0))
				{
					Use.CCDH("1").StateChange(1, 0);
					Use.CCDH("1").SetCostume(Use.CCDH("1").usecostume);
				}
				int survivalexp = Use.CCDH("1").survivalexp;
				// Tiers: up to 10 gives 5, 11 to 20 gives 10, 21 to 30 gives 20, and above 30
				// gives 30.
				if (survivalexp <= 10)
				{
					obj_player.SendMessage("GetExp", 5);
				}
				else if (survivalexp > 10 && survivalexp <= 20)
				{
					obj_player.SendMessage("GetExp", 10);
				}
				else if (survivalexp > 20 && survivalexp <= 30)
				{
					obj_player.SendMessage("GetExp", 20);
				}
				else if (survivalexp > 30)
				{
					obj_player.SendMessage("GetExp", 30);
				}
				if (Use.GetBI().tutorial == 1)
				{
					obj_uiboss.SendMessage("ActiveSystemText", Use.GetLocal(510));
					obj_uiboss.SendMessage("ActiveSystemText", Use.GetLocal(552) + "+5");
				}
			}
			yield return null;
			// Counts down tile changes before field music may start. It runs only when music_state
			// is 0 and no normal music name is set.
			num_mapchange--;
			if (num_mapchange < 0 && music_state == 0 && music_state != 2 && nomal_musicname == string.Empty)
			{
				int rand = UnityEngine.Random.Range(0, 100);
				// When num_daynight is 0, "Field" plays on a roll of 70 to 99 (30%) and the
				// countdown resets to 4 to 8. Otherwise "Base" plays on 85 to 99 (15%) with a
				// countdown of 3 to 6.
				if (Use.GetEI().num_daynight == 0)
				{
					if (rand >= 70)
					{
						ActiveMusic(new object[] { "Field", 0 });
						num_mapchange = UnityEngine.Random.Range(4, 9);
					}
				}
				else if (rand >= 85)
				{
					ActiveMusic(new object[] { "Base", 0 });
					num_mapchange = UnityEngine.Random.Range(3, 7);
				}
			}
		}
		// Runs for every num_dir, including values that skip the map work, so ok_mapchange is
		// always cleared when the coroutine finishes.
		mapchange_timing = -0.5f;
		ok_mapchange = false;
		// Plays cutscene 301037 when key "501045" is present, "501047" is absent and the centre
		// tile's x is 150041.
		if (Use.GMI().ContainsKey("501045") && !Use.GMI().ContainsKey("501047") && mapinfo[1, 1].map_x == 150041)
		{
			CutSceneActive(301037);
		}
	}

	/// <summary>
	/// Takes the prefab "Map_"+num_map from the bank and places it at (pos_x, 0, pos_z) under the
	/// field root, rotated by rot_y quarter turns (rot_y 3 gives 270°). It attaches a fresh csMap
	/// component. A tile with no saved entry gets a new MapDic entry and "NewGen", while one with
	/// an entry gets "OldGen" to restore it.
	/// </summary>
	private GameObject MapGen(int num_bigmap, string num_mapindex, int pos_x, int pos_z, int num_map, int rot_y)
	{
		GameObject gameObject = csBank.BankMapInOut("Map_" + num_map, 2, null);
		gameObject.transform.SetParent(obj_fieldboss.transform);
		gameObject.transform.localPosition = new Vector3(pos_x, 0f, pos_z);
		gameObject.transform.localEulerAngles = new Vector3(0f, (float)rot_y * 90f, 0f);
		gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
		gameObject.SetActive(true);
		gameObject.AddComponent<csMap>();
		if (Use.GetMapInfo(num_mapindex) == null)
		{
			GameData.MapDic[num_mapindex.ToString()] = new GameData.MapInfo();
			gameObject.SendMessage("NewGen", num_mapindex);
		}
		else
		{
			gameObject.SendMessage("OldGen", num_mapindex);
		}
		return gameObject;
	}

	/// <summary>
	/// Forwards the message argument array to BuildingIn_Co, which is started by name.
	/// </summary>
	private void BuildingIn(object[] obj)
	{
		StartCoroutine("BuildingIn_Co", obj);
	}
}
