/*
 * Populates and tears down one map tile: it spawns characters, items, doors, subway entrances,
 * walls and lights under fixed child containers, and writes their numbers and positions back to
 * the per-map save lists. NewGen runs on a tile's first visit and builds content from csGenGizmo
 * markers under "New". OldGen rebuilds content from the saved charlist and itemlist, ageing it by
 * elapsed game time. Both start a coroutine that clears ok_loading at the start and sets it when
 * finished. Collect stores the state of a live tile, and ReturnBank stores it and then pools every
 * child and the tile itself. The other methods are message targets used by other scripts through
 * SendMessage.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Master;

public class csMap : MonoBehaviour
{
	/// <summary>
	/// Cached children of this tile, found by name in Awake; every spawn and save routine depends
	/// on "Char", "Obj", "Light", "Eff" and "New" being present.
	/// </summary>
	private GameObject obj_this;
	private Transform tr_this;
	private Transform tr_char;
	private Transform tr_obj;
	private Transform tr_new;
	private Transform tr_light;
	private Transform tr_eff;
	private Transform tr_event;
	/// <summary>
	/// Pool key for this tile ("Map_" plus its mapnum), used by ReturnBank to hand the whole tile
	/// back to csBank.
	/// </summary>
	private string name_bank;

	/// <summary>
	/// Key of the map this tile currently shows, set by NewGen or OldGen; every Use.GetMapInfo and
	/// genname comparison reads it.
	/// </summary>
	public string num_mymap;
	/// <summary>
	/// Default-constructed position record passed to every NewItem and NewCharacter call; the real
	/// position is written afterwards through Use.GID(...).pos or by placing the spawned transform.
	/// </summary>
	private GameData.Vector3Save v3s = new GameData.Vector3Save();

	/// <summary>
	/// Packs its arguments into one object[] so SendMessage, which takes a single parameter, can
	/// deliver several values; for example SetThis receives {obj_this, false}.
	/// </summary>
	private object message(params object[] args) { return args; }

	/// <summary>
	/// Scratch vector shared by the save routines; it holds a position or angles only until they
	/// are copied into a save record.
	/// </summary>
	private Vector3 vec_temp;

	/// <summary>
	/// Objects spawned by ProWallGen and DestoryGen, kept so they can be toggled, triggered or
	/// returned to the pool later.
	/// </summary>
	private List<GameObject> obj_wall = new List<GameObject>();
	private List<GameObject> obj_destory = new List<GameObject>();

	/// <summary>
	/// Child being examined by Collect, ReturnBank and ReturnBankDefence; it is reset to null after
	/// each child in the last two.
	/// </summary>
	private Transform tr_collet;

	[HideInInspector]
	public bool ok_loading = false;
	bool ok_defence = false;


	/// <summary>
	/// Looks up the named child containers once. "Event" may be missing, which is why later code
	/// checks tr_event for null, while the other names are used without a check.
	/// </summary>
	void Awake()
	{
		obj_this = gameObject;
		tr_this = transform;
		tr_char = tr_this.Find("Char");
		tr_obj = tr_this.Find("Obj");
		tr_new = tr_this.Find("New");
		tr_light = tr_this.Find("Light");
		tr_eff = tr_this.Find("Eff");
		tr_event = tr_this.Find("Event");
	}

	/// <summary>
	/// Sets up a first visit: it records the map key, resets the map's saved time to 0 so a later
	/// OldGen sees all elapsed time, and starts NewGen_Co. It then adds special walls and breakable
	/// blockers for the listed maps.
	/// </summary>
	void NewGen(string num_init)
	{
		num_mymap = num_init;
		// The pool name and the defence flag come from the map list entry; mapnum 2999 marks the
		// defence tile.
		name_bank = "Map_" + Use.GetMapList(num_mymap).mapnum;

		if(Use.GetMapList(num_mymap).mapnum == 2999) { ok_defence = true; }

		// ok_loading is cleared just before the test, so the coroutine branch is the one taken
		// here.
		ok_loading = false;
		if(!ok_loading)
		{
			Use.GetMapInfo(num_mymap).time = 0;
			StartCoroutine("NewGen_Co");

			Transform tr_childmap;

			// Only these fifteen maps have a "Pro" group; ProWallGen then picks which gizmo
			// indexes in it become walls.
			switch(num_mymap)
			{
				case "150028150028":
				case "150038150029":
				case "150032150035":
				case "150037150037":
				case "150037150039":
				case "150036150039":
				case "150033150039":
				case "150040150045":
				case "150044150041":
				case "150040150040":
				case "150042150026":
				case "150042150030":
				case "150043150029":
				case "150041150047":
				case "150039150048":
					tr_childmap = tr_this.Find("Pro");
					if(tr_childmap != null) { ProWallGen(tr_childmap); }
				break;
			}

			// Maps with a removable blocker under "DestoryObj"; DestoryGen spawns it only while
			// the matching unlock flag is not yet open.
			switch(num_mymap)
			{
				case "150037150038":
				case "150040150040":
				case "150045150035":
					tr_childmap = tr_this.Find("DestoryObj");
					if(tr_childmap != null) { DestoryGen(tr_childmap); }
				break;
			}
		}
		else
		{
			ok_loading = true;
		}
	}
	/// <summary>
	/// Builds a fresh tile from the active gizmos under "New". Each gizmo is either a character or
	/// an item spawn with a chance roll, and new item numbers are appended to the map's itemlist.
	/// Characters are not added to charlist here; it is refilled later from the live "Char"
	/// children by Collect or ReturnBank. Lights, events and supply drops are activated at the end,
	/// and then ok_loading is set.
	/// </summary>
	IEnumerator NewGen_Co()
	{
		Use.GetMapInfo(num_mymap).charlist.Clear();
		Use.GetMapInfo(num_mymap).itemlist.Clear();

		// Active gizmos are copied into a list first, so the spawn pass below works on a fixed
		// set.
		List<GameObject> obj_item = new List<GameObject>();

		for(int i = 0; i < tr_new.childCount; i++)
		{
			if(tr_new.GetChild(i).gameObject.activeSelf)
			{
				obj_item.Add(tr_new.GetChild(i).gameObject);
			}
		}

		for(int i = 0; i < obj_item.Count; i++)
		{
			csGenGizmo cs_data = obj_item[i].GetComponent<csGenGizmo>();

			// Character roll per difficulty, using ran in 0..99. For difficulty 0 or 1: 0–6 spawns
			// the character and then kills it (check_char), 7–44 spawns nothing, and 45–99 spawns
			// it alive. Higher difficulties shrink both bands, for example difficulty 4 gives 5%
			// dead, 25% absent and 70% alive.
			if(cs_data.choice == csGenGizmo.Choice.Char)
			{
				bool check_char = false;
				bool gen_char = true;

				int ran = Random.Range(0, 100);

				switch(Use.GetBI().difficulty)
				{
					case 0:
					case 1:
						if(ran < 7) { check_char = true; } else if(ran >= 7 && ran < 45) { gen_char = false; }
					break;
					case 2:
						if(ran < 6) { check_char = true; } else if(ran >= 6 && ran < 40) { gen_char = false; }
					break;
					case 3:
						if(ran < 5) { check_char = true; } else if(ran >= 5 && ran < 35) { gen_char = false; }
					break;
					case 4:
						if(ran < 5) { check_char = true; } else if(ran >= 5 && ran < 30) { gen_char = false; }
					break;
				}

				// Zombie gizmos with item_index 31–35 or 40 skip the roll and always spawn alive.
				if(cs_data.charchoice == csGenGizmo.CharType.Zombie)
				{
					if(cs_data.item_index >= 31 && cs_data.item_index <= 35)
					{
						check_char = false;
						gen_char = true;
					}
					else if(cs_data.item_index == 40)
					{
						check_char = false;
						gen_char = true;
					}
				}

				// Maps whose first six digits are 151515 or more get no characters unless
				// Use.GMI() contains key "501056"; the same gate appears in LongTimeGen.
				if(int.Parse(num_mymap.Substring(0,6)) >= 151515)
				{
					if(!Use.GMI().ContainsKey("501056")) { gen_char = false; }
				}

				if(gen_char)
				{
					int num = (int)cs_data.charchoice;
					int index = cs_data.item_index;

					// Character type 7 is a random pick using ran in 0..199. 0–14 gives type 2
					// (7.5%), 15–64 type 3 (25%), 65–69 type 4 (2.5%), 70–84 type 6 (7.5%), and
					// 85–199 type 5 (57.5%).
					if(num == 7)
					{
						num = 5;
						ran = Random.Range(0, 200);

						if(ran < 15) { num = 2; }
						else if(ran >= 15 && ran < 65) { num = 3; }
						else if(ran >= 65 && ran < 70) { num = 4;}
						else if(ran >= 70 && ran < 85) { num = 6; }
						else if(ran >= 85) { num = 5; }
					}

					Vector3 tmp = obj_item[i].transform.localPosition;

					// Creates the save record first, then takes a pooled body by its bank name and
					// places it at the gizmo's local position under "Char" with a random yaw.
					string num_new = GameData.NewCharacter(num, v3s, index);

					GameObject obj_new = csBank.BankInOut(Use.ItemBankName(1, num_new, 0), 2);
					obj_new.transform.parent = tr_char;
					obj_new.transform.localPosition = tmp;
					obj_new.transform.localEulerAngles = new Vector3(0, Random.Range(0, 360), 0);
					obj_new.transform.localScale = new Vector3(1f, 1f, 1f);

					// The behaviour component is added at runtime by type number, so the pooled
					// body carries none. Types outside 2–6 get no behaviour component here.
					switch(num)
					{
						case 2: obj_new.AddComponent<csNormal>(); break;
						case 3: obj_new.AddComponent<csOutlaw>(); break;
						case 4: obj_new.AddComponent<csSoldier>(); break;
						case 5: obj_new.AddComponent<csZombie>(); break;
						case 6: obj_new.AddComponent<csTrader>(); break;
					}

					// The object is activated before the messages so its components can receive
					// them, then it gets its number, its owning map and the start signal.
					// StartDead turns a rolled dead character into a corpse.
					obj_new.SetActive(true);
					obj_new.SendMessage("SetCharNum", num_new);
					obj_new.SendMessage("SetThis", message(obj_this, false));
					obj_new.SendMessage("SetActive", null);

					if(check_char) { obj_new.SendMessage("StartDead", "Null"); }
				}
			}
			else if(cs_data.choice == csGenGizmo.Choice.Item)
			{
				int num = (int)cs_data.itemtype;
				int index = cs_data.item_index;

				// jump == true means spawn. ran > threshold turns spawning off, so weapons spawn
				// with ran 0–40 (41%), ammo 36% and costumes 31%. Active objects always spawn at
				// index 40 and otherwise 41% of the time. Doors are rolled only for index 2 (46%),
				// and item types 6 and 7 are never rolled here.
				bool jump = true;
				int ran = Random.Range(0, 100);

				switch(num)
				{
					case 1: if(ran > 40) { jump = false; } break;
					case 2: if(ran > 35) { jump = false; } break;
					case 3: if(ran > 30) { jump = false; } break;
					case 4: if(index != 40 && ran > 40) { jump = false; } break;
					case 5: if(index == 2 && ran > 45) { jump = false; } break;
				}
				
				if(jump == false) { }
				else
				{
					int amount = cs_data.item_amout;
					string num_new = string.Empty;
					int state = 0;

					GameObject obj_new = null;

					Vector3 tmp_pos = obj_item[i].transform.localPosition;
					Vector3 tmp_rot = obj_item[i].transform.localEulerAngles;

					switch(num)
					{
						// Weapon: index 0 means a random weapon chosen by GameData.ItemGenNum. A
						// weapon whose pro flag is nonzero is created only when Use.GMI() has
						// "501022"; otherwise num_new stays empty and nothing is placed.
						case 1:
							if(index == 0) { state = GameData.ItemGenNum(num, 0); }
							else { state = index; }

							if(BaseData.WeaponData[state].pro == 0)
							{ num_new = GameData.NewItem(1, v3s, v3s, state, 1); }
							else if(Use.GMI().ContainsKey("501022"))
							{ num_new = GameData.NewItem(1, v3s, v3s, state, 1); }

							if(num_new != string.Empty)
							{
								obj_new = csBank.BankInOut(Use.ItemBankName(2, num_new, 1), 2);

								obj_new.transform.parent = tr_obj;
								obj_new.transform.localPosition = tmp_pos;
								obj_new.transform.localEulerAngles = tmp_rot;
								obj_new.transform.localScale = new Vector3(1, 1, 1);

								obj_new.SetActive(true);
								obj_new.GetComponent<Animation>().Play();
								obj_new.SendMessage("SetDropObjNum", num_new);
							}
						break;
						// Ammo with index 0 picks a category first from ran in 0..99: 0–6 gives
						// 101, 8–20 gives 102, 21–70 gives 103, 71–85 gives 104, 86–90 gives 105,
						// 91–95 gives 106, and everything else gives 108. ItemGenNum turns that
						// category into a concrete state, and the gizmo's amount is used as the
						// stack size.
						case 2:
							if(index == 0)
							{
								ran = Random.Range(0, 100);
								int tmp = 0;

								if(ran < 7) { tmp = 101; }
								else if(ran > 7 && ran <= 20) { tmp = 102; }
								else if(ran > 20 && ran <= 70) { tmp = 103; }
								else if(ran > 70 && ran <= 85) { tmp = 104; }
								else if(ran > 85 && ran <= 90) { tmp = 105; }
								else if(ran > 90 && ran <= 95) { tmp = 106; }
								else { tmp = 108; }

								state = GameData.ItemGenNum(num, tmp);
							}
							else { state = index; }

							num_new = GameData.NewItem(2, v3s, v3s, state, amount);

							if(num_new != string.Empty)
							{
								obj_new = csBank.BankInOut(Use.ItemBankName(2, num_new, 1), 2);

								obj_new.transform.parent = tr_obj;
								obj_new.transform.localPosition = tmp_pos;
								obj_new.transform.localEulerAngles = tmp_rot;
								obj_new.transform.localScale = new Vector3(1, 1, 1);

								obj_new.SetActive(true);
								obj_new.GetComponent<Animation>().Play();
								obj_new.SendMessage("SetDropObjNum", num_new);
							}
						break;
						// Costume: random when index is 0 (ItemGenNum with 50). Pro costumes
						// follow the same "501022" gate as weapons.
						case 3:
							if(index == 0) { state = GameData.ItemGenNum(num, 50); }
							else { state = index; }

							if(BaseData.CostumeData[state].pro == 0)
							{ num_new = GameData.NewItem(3, v3s, v3s, state, 1); }
							else
							{
								if(Use.GMI().ContainsKey("501022")) { num_new = GameData.NewItem(3, v3s, v3s, state, 1); }
							}
							
							if(num_new != string.Empty)
							{
								obj_new = csBank.BankInOut(Use.ItemBankName(2, num_new, 1), 2);

								obj_new.transform.parent = tr_obj;
								obj_new.transform.localPosition = tmp_pos;
								obj_new.transform.localEulerAngles = tmp_rot;
								obj_new.transform.localScale = new Vector3(1, 1, 1);

								obj_new.SetActive(true);
								obj_new.GetComponent<Animation>().Play();
								obj_new.SendMessage("SetDropObjNum", num_new);
							}
						break;
						// Active object: created unconditionally with the gizmo index as its kind.
						case 4:
							state = index;
							num_new = GameData.NewItem(4, v3s, v3s, state, 1);
							
							obj_new = csBank.BankInOut(Use.ItemBankName(2, num_new, 4), 2);

							obj_new.transform.parent = tr_obj;
							obj_new.transform.localPosition = tmp_pos;
							obj_new.transform.localEulerAngles = tmp_rot;
							obj_new.transform.localScale = new Vector3(1, 1, 1);

							obj_new.SetActive(true);
							obj_new.SendMessage("SetActiveObjNum", num_new);

							// Kinds 14–16 have their timer stamped with the current total time,
							// which OldGen_Co later compares to decide when to refill their
							// contents.
							int tmp_index = Use.GIDA(num_new).index;

							if(tmp_index == 14 || tmp_index == 15 || tmp_index == 16)
							{ Use.GIDA(num_new).time = Use.GetBI().totaltime; }
						break;
						// Door: the gizmo index is the door state and amount names a building-list
						// row. States 1, 3, 4, 5, 7 and 9 create the door only when that building
						// belongs to this map. Otherwise, if the building has a lowtype, they
						// create a state-2 door to a random building listed in it.
						case 5:
							state = index;

							switch(state)
							{
								case 1:
								case 3:
								case 4:
								case 5:
								case 7:
								case 9:
									if(amount != 0)
									{
										if(BaseData.BuildingList[amount].genname == num_mymap)
										{
											num_new = GameData.NewItem(5, v3s, v3s, state, amount);
										}
										else if(BaseData.BuildingList[amount].lowtype > 0)
										{
											// lowtype is padded to ten digits and read as five
											// two-digit building numbers; for example 304 becomes
											// "0000000304", which gives [0,0,0,3,4].
											string tmp_str = BaseData.BuildingList[amount].lowtype.ToString("0000000000");
											List<int> tmp_list = new List<int>();

											for(int j = 0; j < 5; j++)
											{
												tmp_list.Add(int.Parse(tmp_str.Substring(j * 2, 2)));
											}

											int tmp_i = 0;

											// Draws random entries and discards zeros until a
											// nonzero one is found or the list runs out. With
											// [0,0,0,3,4] the result is 3 or 4, and with all zeros
											// amount ends at 0 and no door is made.
											while(true)
											{
												tmp_i = Random.Range(0, tmp_list.Count);
												amount = tmp_list[tmp_i];
												if(amount != 0) { break; }
												tmp_list.RemoveAt(tmp_i);
												if(tmp_list.Count <= 0) { break; }
											}

											if(amount != 0)
											{
												num_new = GameData.NewItem(5, v3s, v3s, 2, amount);
											}
										}
									}
								break;
								// State 2 packs its candidate buildings directly in the gizmo
								// amount, using the same ten-digit, two-digit-slot encoding as
								// above.
								case 2:
									if(amount != 0)
									{
										string tmp_str = amount.ToString("0000000000");
										List<int> tmp_list = new List<int>();

										for(int j = 0; j < 5; j++)
										{
											tmp_list.Add(int.Parse(tmp_str.Substring(j * 2, 2)));
										}
										
										int tmp_i = 0;

										while(true)
										{
											tmp_i = Random.Range(0, tmp_list.Count);
											amount = tmp_list[tmp_i];
											if(amount != 0) { break; }
											tmp_list.RemoveAt(tmp_i);
											if(tmp_list.Count <= 0) { break; }
										}

										if(amount != 0)
										{
											num_new = GameData.NewItem(5, v3s, v3s, state, amount);
										}
									}
								break;
								// State 6 always creates the door and clears its building_this
								// link.
								case 6:
									num_new = GameData.NewItem(5, v3s, v3s, state, amount);
									Use.GIDD(num_new).building_this = string.Empty;
								break;
							}

							if(num_new != string.Empty)
							{
								obj_new = csBank.BankInOut(Use.ItemBankName(2, num_new, 5), 2);
								
								obj_new.transform.parent = tr_obj;
								obj_new.transform.localPosition = tmp_pos;
								obj_new.transform.localEulerAngles = tmp_rot;
								obj_new.transform.localScale = new Vector3(1, 1, 1);

								obj_new.SetActive(true);
								obj_new.SendMessage("SetDoorNum", num_new);
							}
						break;
						// Journal pickup: the journal id is index*1000 + amount, for example
						// 3*1000 + 12 = 3012. It spawns only if that journal is generated on this
						// map (gentype 1, genname equal to this map) and Use.GJI() does not
						// already contain the id.
						case 6:
							state = index;
							int journal = state * 1000 + amount;
							
							if(Use.GetJournal(journal).gentype == 1
							&& Use.GetJournal(journal).genname == num_mymap
							&& !Use.GJI().ContainsKey(journal.ToString()))
							{
								num_new = GameData.NewItem(6, v3s, v3s, state, amount);
								
								obj_new = csBank.BankInOut(Use.ItemBankName(2, num_new, 1), 2);

								obj_new.transform.parent = tr_obj;
								obj_new.transform.localPosition = tmp_pos;
								obj_new.transform.localEulerAngles = tmp_rot;
								obj_new.transform.localScale = new Vector3(1, 1, 1);

								obj_new.SetActive(true);
								obj_new.SendMessage("SetDropObjNum", num_new);
							}
						break;
						// Subway entrance: spawned only when the subway entry for this index
						// exists and belongs to this map.
						case 7:
							if(Use.GetSubway(index) != null
							&& Use.GetSubway(index).genname == num_mymap)
							{
								num_new = GameData.NewItem(7, v3s, v3s, index, 1);

								obj_new = csBank.BankInOut(Use.ItemBankName(2, num_new, 5), 2);

								obj_new.transform.parent = tr_obj;
								obj_new.transform.localPosition = tmp_pos;
								obj_new.transform.localEulerAngles = tmp_rot;
								obj_new.transform.localScale = new Vector3(1, 1, 1);

								obj_new.SetActive(true);
								obj_new.SendMessage("SetSubwayNum", num_new);
							}
						break;
					}

					// Every created item gets its spawned local position saved and is listed in
					// the map's itemlist. This is how OldGen finds it again.
					if(num_new != string.Empty)
					{
						vec_temp = obj_new.transform.localPosition;
						Use.GID(num_new).pos.SetVector3(vec_temp.x, vec_temp.y, vec_temp.z);

						Use.GetMapInfo(num_mymap).itemlist.Add(num_new);
					}
				}
				
				// i / 5 is integer division, so this yields only for i = 0..4. The first five
				// gizmos each take a frame and the rest are processed in the same frame.
				if((i / 5) == 0) { yield return null; }
			}
		}

		// Run after all spawning: lights and events are rolled or enabled, and queued supply boxes
		// for this map are placed. Only then is the tile marked loaded.
		LightActive();
		if(tr_event != null) { EventActive(); }
		SupplyActive();

		ok_loading = true;
	}

	/// <summary>
	/// Revisit path: same setup as NewGen, but the coroutine rebuilds from saved lists. It starts
	/// only when ok_loading is false; if the tile is already marked loaded it just sets the flag
	/// again.
	/// </summary>
	void OldGen(string num_init)
	{
		num_mymap = num_init;
		name_bank = "Map_" + Use.GetMapList(num_mymap).mapnum;

		if(Use.GetMapList(num_mymap).mapnum == 2999) { ok_defence = true; }

		if(!ok_loading)
		{
			// The map's saved time is not reset here, unlike NewGen, because LongTimeGen in
			// OldGen_Co measures elapsed time from it.
			ok_loading = false;
			StartCoroutine("OldGen_Co");

			Transform tr_childmap;

			switch(num_mymap)
			{
				case "150028150028":
				case "150038150029":
				case "150032150035":
				case "150037150037":
				case "150037150039":
				case "150036150039":
				case "150033150039":
				case "150040150045":
				case "150044150041":
				case "150040150040":
				case "150042150026":
				case "150042150030":
				case "150043150029":
				case "150041150047":
				case "150039150048":
					tr_childmap = tr_this.Find("Pro");
					if(tr_childmap != null) { ProWallGen(tr_childmap); }
				break;
			}

			switch(num_mymap)
			{
				case "150037150038":
				case "150040150040":
				case "150045150035":
					tr_childmap = tr_this.Find("DestoryObj");
					if(tr_childmap != null) { DestoryGen(tr_childmap); }
				break;
			}
		}
		else
		{
			ok_loading = true;
		}
	}
	/// <summary>
	/// Rebuilds a visited tile from the map's saved charlist and itemlist and ages the content.
	/// Characters may die, move into a building or keep their position. Items may disappear or
	/// refill, and containers may be replaced. After that, required doors and subways are recreated
	/// if missing, extra spawns are added for time away, and supplies are placed. These lists are
	/// the map's own saved lists, not copies, so entries added by InstanceGen during this run are
	/// appended to the same itemlist.
	/// </summary>
	IEnumerator OldGen_Co()
	{
		List<string> char_list = Use.GetMapInfo(num_mymap).charlist;
		List<string> item_list = Use.GetMapInfo(num_mymap).itemlist;

		// Doors and subways already saved are collected first; doors are used when moving
		// characters into buildings, and subways by SubwayCheck. door_list is cleared later and
		// refilled with the doors actually placed.
		List<string> door_list = new List<string>();
		List<string> subway_list = new List<string>();

		for(int i = 0; i < item_list.Count; i++)
		{
			int tmp = Use.GID(item_list[i]).itemtype;

			if(tmp == 5) { door_list.Add(item_list[i]); }
			else if(tmp == 7) { subway_list.Add(item_list[i]); } 
		}

		for(int i = 0; i < char_list.Count; i++)
		{
			string num_old = char_list[i];

			// Characters whose record no longer exists are skipped entirely, without a spawn and
			// without a yield.
			if(Use.CCD(num_old) != null)
			{
				bool check_char = false;
				bool gen_char = true;

				bool trc_temp = true;
				int ran = 0;

				// Zombies with index 31–35 are exempt from the random fate roll below.
				if(Use.CCD(num_old).chartype == 5 && Use.CCDH(num_old).index >= 31 && Use.CCDH(num_old).index <= 35)
				{
					trc_temp = false;
				}

				if(trc_temp)
				{
					// Fate roll over 0..99: 0–1 (2%) spawns the character dead. 2–5 (4%) picks a
					// random saved door, and if its building type is 2 or 4, moves the character
					// into that building's charlist instead of spawning it. All other rolls keep
					// it on the map.
					ran = Random.Range(0, 100);

					if(ran < 2) { check_char = true; }
					else if(ran >= 2 && ran < 6)
					{
						if(door_list.Count > 0)
						{
							string tmp_check = door_list[Random.Range(0, door_list.Count)];

							if(Use.GetBuildingInfo(Use.GIDD(tmp_check).building_conect).type == 2
							|| Use.GetBuildingInfo(Use.GIDD(tmp_check).building_conect).type == 4)
							{
								// The position is replaced with the default record, so the
								// character holds no map position while it is inside the building.
								Use.CCD(num_old).pos = v3s;

								Use.GetBuildingInfo(Use.GIDD(tmp_check).building_conect).charlist.Add(num_old);
								gen_char = false;
							}
						}
					}
				}
				
				if(gen_char)
				{
					int chartype = Use.CCD(num_old).chartype;

					// Saved positions are stored as boxed floats and unpacked with casts.
					object[] tmp = Use.CCD(num_old).pos.GetVector3();
					Vector3 v3_tmp = new Vector3((float)tmp[0], (float)tmp[1], (float)tmp[2]);

					GameObject obj_old = csBank.BankInOut(Use.ItemBankName(1, num_old, 0), 2);

					obj_old.transform.parent = tr_char;

					// A position at (or within about 0.03 of) the origin is taken as having no
					// saved spot. This covers characters sent into buildings and later returned,
					// and DoorInGen picks a free ground point for them instead.
					if(v3_tmp.sqrMagnitude <= 0.001f) { v3_tmp = tr_char.InverseTransformPoint(DoorInGen()); }
					obj_old.transform.localPosition = v3_tmp;

					obj_old.transform.localEulerAngles = new Vector3(0, Random.Range(0, 360), 0);
					obj_old.transform.localScale = new Vector3(1, 1, 1);

					switch(chartype)
					{
						case 2: obj_old.AddComponent<csNormal>(); break;
						case 3: obj_old.AddComponent<csOutlaw>(); break;
						case 4: obj_old.AddComponent<csSoldier>(); break;
						case 5: obj_old.AddComponent<csZombie>(); break;
						// Traders keep their trade offer; one without an offer (tradeproposal at
						// most 0) gets a new random value 0–4 with 15% chance.
						case 6:
							obj_old.AddComponent<csTrader>();
							ran = Random.Range(0, 100);
							if(ran < 15 && Use.CCDH(num_old).tradeproposal <= 0)
							{ Use.CCDH(num_old).tradeproposal = Random.Range(0, 5); }
						break;
					}

					obj_old.SetActive(true);
					obj_old.SendMessage("SetCharNum", num_old);
					obj_old.SendMessage("SetThis", message(obj_this, false));
					obj_old.SendMessage("SetActive", null);

					if(check_char) { obj_old.SendMessage("StartDead", "Null"); }
				}

				// Integer division again: only the first six characters each yield a frame.
				if((i / 6) == 0) { yield return null; }
			}
		}

		// On these two maps, door items are passed to Use.GIDR before the item pass, so their
		// doors are not spawned from save. On 150045150041 the door to building 276 is kept, and
		// DoorCheck recreates any required door that is missing.
		switch(num_mymap)
		{
			case "150044150041":
					for(int i = 0; i < item_list.Count; i++)
					{
						string tmp = item_list[i];
						int check = -1;

						if(Use.GID(tmp) != null)
						{ check = Use.GID(tmp).itemtype; }

						if(check == 5)
						{
							Use.GIDR(tmp);
						}
					}
			break;
			case "150045150041":
					for(int i = 0; i < item_list.Count; i++)
					{
						string tmp = item_list[i];
						int check = -1;

						if(Use.GID(tmp) != null)
						{ check = Use.GID(tmp).itemtype; }

						if(check == 5 && Use.GetBuildingInfo(Use.GIDD(tmp).building_conect).index != 276)
						{
							Use.GIDR(tmp);
						}
					}
			break;
		}

		door_list.Clear();

		for(int i = 0; i < item_list.Count; i++)
		{
			string num_old = item_list[i];

			if(Use.GID(num_old) != null)
			{
				int tmp = Use.GID(num_old).itemtype;
				GameObject new_obj = null;

				object[] v3_tmp;

				v3_tmp = Use.GID(num_old).pos.GetVector3();
				Vector3 vec_pos = new Vector3((float)v3_tmp[0], (float)v3_tmp[1], (float)v3_tmp[2]);

				v3_tmp = Use.GID(num_old).rot.GetVector3();
				Vector3 vec_rot = new Vector3((float)v3_tmp[0], (float)v3_tmp[1], (float)v3_tmp[2]);

				float gap = 0;
				bool check_item = true;

				// Each saved item is handled by type; a dropped entry skips spawning but keeps its
				// place in the loop index.
				switch(tmp)
				{
					// Ageing of loose pickups once more than an hour (3600) has passed since the
					// item's time. The roll succeeds when Random.Range(3600, 18000) < gap, for
					// example 25% at gap 7200, and always at 18000 or more. A further 1-in-3
					// chance (weapons), 1-in-2 (ammo) or 1-in-4 (costumes) must also pass before
					// the entry goes to Use.GIDR and is not spawned.
					case 1:
						gap = Use.GetBI().totaltime - Use.GIDW(num_old).time;
						if(gap > 3600 && Random.Range(3600, 18000) < gap && Random.Range(0, 3) == 0)
						{ Use.GIDR(num_old); check_item = false; }

						if(check_item)
						{
							new_obj = csBank.BankInOut(Use.ItemBankName(2, num_old, 1), 2);

							new_obj.transform.parent = tr_obj;
							new_obj.transform.localPosition = vec_pos;
							new_obj.transform.localEulerAngles = vec_rot;
							new_obj.transform.localScale = new Vector3(1, 1, 1);

							new_obj.SetActive(true);
							new_obj.GetComponent<Animation>().Play();
							new_obj.SendMessage("SetDropObjNum", num_old);
						}
					break;
					case 2:
						gap = Use.GetBI().totaltime - Use.GIDU(num_old).time;
						if(gap > 3600 && Random.Range(3600, 18000) < gap && Random.Range(0, 2) == 0)
						{ Use.GIDR(num_old); check_item = false; }

						if(check_item)
						{
							new_obj = csBank.BankInOut(Use.ItemBankName(2, num_old, 1), 2);

							new_obj.transform.parent = tr_obj;
							new_obj.transform.localPosition = vec_pos;
							new_obj.transform.localEulerAngles = vec_rot;
							new_obj.transform.localScale = new Vector3(1, 1, 1);

							new_obj.SetActive(true);
							new_obj.GetComponent<Animation>().Play();
							new_obj.SendMessage("SetDropObjNum", num_old);
						}
					break;
					case 3:
						gap = Use.GetBI().totaltime - Use.GIDC(num_old).time;
						if(gap > 3600 && Random.Range(3600, 18000) < gap && Random.Range(0, 4) == 0)
						{ Use.GIDR(num_old); check_item = false; }

						if(check_item)
						{
							new_obj = csBank.BankInOut(Use.ItemBankName(2, num_old, 1), 2);

							new_obj.transform.parent = tr_obj;
							new_obj.transform.localPosition = vec_pos;
							new_obj.transform.localEulerAngles = vec_rot;
							new_obj.transform.localScale = new Vector3(1, 1, 1);

							new_obj.SetActive(true);
							new_obj.GetComponent<Animation>().Play();
							new_obj.SendMessage("SetDropObjNum", num_old);
						}
					break;
					// Active objects: containers change with time before spawning, and num_old is
					// set to empty for any container that should not appear.
					case 4:
						int index = Use.GIDA(num_old).index;
						switch(index)
						{
							// Kinds 14–16 refill at most once per hour. Each carried stack at 0
							// gains 1 with 70% chance, at 1 with 40% and at 2 with 15%, stacks of
							// 3 or more stay as they are, and the timer is then reset.
							case 14:
							case 15:
							case 16:
								if(Use.GetBI().totaltime - Use.GIDA(num_old).time > 3600)
								{
									for(int j = 0; j < Use.GIDA(num_old).carryitem.Count; j++)
									{
										int amount = Use.GIDU(Use.GIDA(num_old).carryitem[j]).amount;

										switch(amount)
										{
											case 0: if(Random.Range(0, 100) >= 70) { break; } Use.GIDU(Use.GIDA(num_old).carryitem[j]).amount += 1; break;
											case 1: if(Random.Range(0, 100) >= 40) { break; } Use.GIDU(Use.GIDA(num_old).carryitem[j]).amount += 1; break;
											case 2: if(Random.Range(0, 100) < 15) { Use.GIDU(Use.GIDA(num_old).carryitem[j]).amount += 1; } break;
											default: break;
										}
									}

									Use.GIDA(num_old).time = Use.GetBI().totaltime;
								}
							break;
							// Kind 38 containers that carry nothing are dropped.
							case 38:
								if(Use.GIDA(num_old).carryitem.Count <= 0)
								{
									Use.GIDR(num_old);
									num_old = string.Empty;
								}
							break;
							// Kind 42: scanning in order, each carried item has a 29% chance
							// (rolls 71–99) to be discarded, and the scan stops after the first
							// discard, so at most one item goes per load. The container is dropped
							// once empty.
							case 42:
								if(Use.GIDA(num_old).carryitem.Count > 0)
								{
									for(int j = 0; j < Use.GIDA(num_old).carryitem.Count; j++)
									{
										if(Random.Range(0, 100) > 70)
										{
											Use.GIDR(Use.GIDA(num_old).carryitem[j]);
											Use.GIDA(num_old).carryitem.Remove(Use.GIDA(num_old).carryitem[j]);
											break;
										}
									}
								}

								if(Use.GIDA(num_old).carryitem.Count <= 0)
								{
									Use.GIDR(num_old);
									num_old = string.Empty;
								}
							break;
							// Kind 17 is replaced by a new kind 42 item that takes over its
							// carried items and timer. If nothing was carried the new one is
							// dropped as well, and num_old becomes the new number or empty.
							case 17:
								string new_num = GameData.NewItem(4, v3s, v3s, 42, 1);

								for(int j = 0; j < Use.GIDA(num_old).carryitem.Count; j++)
								{
									Use.GIDA(new_num).carryitem.Add(Use.GIDA(num_old).carryitem[j]);
								}
								Use.GIDA(new_num).time = Use.GIDA(num_old).time;

								Use.GIDR(num_old);
								num_old = string.Empty;

								if(Use.GIDA(new_num).carryitem.Count == 0)
								{
									Use.GIDR(new_num);
									new_num = string.Empty;
								}
								num_old = new_num;
							break;
							// Kind 46 supply box: it is looked up in the supply list by number. An
							// unlisted box that is empty, or a listed box whose supply state is 3,
							// is cleared and a new supply entry is queued.
							case 46:
								int tmp_index = 0;
								bool tmp_check = true;

								for(int j = 0, count = Use.GetSI().Count; j < count; j++)
								{
									if(Use.GetSI()[j].num_box == num_old)
									{
										tmp_index = j;
										tmp_check = false;
										break;
									}
								}
								
								bool check_supply = false;
								if(tmp_check)
								{ if(Use.GIDA(num_old).carryitem.Count <= 0)
									{
										Use.GIDD(num_old);
										num_old = string.Empty;
										check_supply = true;
									}
								}
								else
								{
									if(Use.GetSI()[tmp_index].num_state == 3)
									{
										List<string> tmp_list = Use.GIDA(num_old).carryitem;
										for(int k = 0; k < tmp_list.Count; k++)
										{ Use.GIDD(tmp_list[k]); }
										Use.GetSI().RemoveAt(tmp_index);
										Use.GIDD(num_old);
										num_old = string.Empty;
										check_supply = true;
									}
								}

								// The new supply targets a random map key built from two six-digit
								// halves, 150023–150048 then 150024–150045, for example
								// "150030150040". The loop draws again until Use.GetMapList knows
								// the key, with no limit on draws.
								if(check_supply)
								{
									GameData.SupplyInfo data = new GameData.SupplyInfo();
									string tmp_str = string.Empty;
									while(true)
									{
										bool isok = true;

										tmp_str = (150000 + Random.Range(23, 49)).ToString()
										+ (150000 + Random.Range(24, 46)).ToString();

										if(Use.GetMapList(tmp_str) == null) { isok = false; }

										if(isok) { break; }
									}
									string tmp_box = GameData.NewItem(4, v3s, v3s, 46, 1);
									data.SetSupply(tmp_box, tmp_str);
									Use.GetSI().Add(data);
								}
							break;
						}

						// Surviving active objects are spawned from pool at their saved position
						// and rotation.
						if(num_old != string.Empty)
						{
							new_obj = csBank.BankInOut(Use.ItemBankName(2, num_old, 4), 2);

							new_obj.transform.parent = tr_obj;
							new_obj.transform.localPosition = vec_pos;
							new_obj.transform.localEulerAngles = vec_rot;
							new_obj.transform.localScale = new Vector3(1, 1, 1);

							new_obj.SetActive(true);
							new_obj.SendMessage("SetActiveObjNum", num_old);

							index = Use.GIDA(num_old).index;
							switch(index)
							{
								// Kinds 17, 38 and 42 are moved if more than one collider on layer
								// mask 4265472 lies within 2.5 units. RePos looks for a free
								// ground point; if none is found, their contents are cleared, the
								// object is returned to the pool, and its record is passed to
								// Use.GIDR.
								case 17: case 38: case 42:
									if(Physics.OverlapSphere(new_obj.transform.position, 2.5f, 4265472).Length > 1)
									{
										object[] re_return = RePos();

										if((bool)re_return[0])
										{
											new_obj.transform.position = (Vector3)re_return[1];
										}
										else
										{
											List<string> tmp_list = new List<string>();
											for(int j = 0; j < Use.GIDA(num_old).carryitem.Count; j++)
											{ tmp_list.Add(Use.GIDA(num_old).carryitem[j]); }
											for(int j = 0; j < tmp_list.Count; j++)
											{ Use.GIDD(tmp_list[j]); }

											Use.GIDR(num_old);

											new_obj.SendMessage("ReturnBank");
										}
									}
								break;
							}
						}
					break;
					// Doors of type 2 are always placed. Other doors are placed only when their
					// building's list entry names this map, and otherwise the record goes to
					// Use.GIDR. Only doors actually placed go into door_list for DoorCheck.
					case 5:
						if(Use.GIDD(num_old).type == 2)
						{
							new_obj = csBank.BankInOut(Use.ItemBankName(2, num_old, 5), 2);
							
							new_obj.transform.parent = tr_obj;
							new_obj.transform.localPosition = vec_pos;
							new_obj.transform.localEulerAngles = vec_rot;
							new_obj.transform.localScale = new Vector3(1, 1, 1);

							new_obj.SetActive(true);
							new_obj.SendMessage("SetDoorNum", num_old);
							door_list.Add(num_old);
						}
						else
						{
							int building_index = Use.GetBuildingInfo(Use.GIDD(num_old).building_conect).index;
							
							if(BaseData.BuildingList[building_index].genname == num_mymap)
							{
								new_obj = csBank.BankInOut(Use.ItemBankName(2, num_old, 5), 2);

								new_obj.transform.parent = tr_obj;
								new_obj.transform.localPosition = vec_pos;
								new_obj.transform.localEulerAngles = vec_rot;
								new_obj.transform.localScale = new Vector3(1, 1, 1);

								new_obj.SetActive(true);
								new_obj.SendMessage("SetDoorNum", num_old);
								door_list.Add(num_old);
							}
							else
							{
								Use.GIDR(num_old);
							}
						}
					break;
					// Journal pickups and subway entrances are respawned as saved, with no ageing.
					case 6:
						new_obj = csBank.BankInOut(Use.ItemBankName(2, num_old, 1), 2);

						new_obj.transform.parent = tr_obj;
						new_obj.transform.localPosition = vec_pos;
						new_obj.transform.localEulerAngles = vec_rot;
						new_obj.transform.localScale = new Vector3(1, 1, 1);

						new_obj.SetActive(true);
						new_obj.GetComponent<Animation>().Play();
						new_obj.SendMessage("SetDropObjNum", num_old);
					break;
					case 7:
						new_obj = csBank.BankInOut(Use.ItemBankName(2, num_old, 5), 2);

						new_obj.transform.parent = tr_obj;
						new_obj.transform.localPosition = vec_pos;
						new_obj.transform.localEulerAngles = vec_rot;
						new_obj.transform.localScale = new Vector3(1, 1, 1);

						new_obj.SetActive(true);
						new_obj.SendMessage("SetSubwayNum", num_old);
					break;
				}
				
				// Yields a frame only for the first six item entries, like the character pass.
				if((i / 6) == 0) { yield return null; }
			}
		}

		LightActive();
		if(tr_event != null) { EventActive(); }

		// Extra spawns for time away run only when Use.isMBOpen is true for this map, and never on
		// the nine listed maps.
		if(Use.isMBOpen(num_mymap))
		{
			switch(num_mymap)
			{
				case "030010030026":
				case "030009030026":
				case "030011030026":
				case "030010030025":
				case "030009030025":
				case "030011030025":
				case "030010030027":
				case "030009030027":
				case "030011030027":
				break;
				default: LongTimeGen(); break;
			}
		}

		// Maps with a required door run DoorCheck, some only after a journal key or the "Tunnel"
		// flag is present; DoorCheck recreates the door if this load did not place it.
		switch(num_mymap)
		{
			case "150036150028": if(Use.GJI().ContainsKey("308022")) { DoorCheck(door_list); } break;
			case "150036150032": if(Use.GJI().ContainsKey("308027")) { DoorCheck(door_list); } break;
			case "150032150030":
			case "150038150030":
				DoorCheck(door_list);
			break;
			case "150045150035": if(Use.isMBOpen("Tunnel")) { DoorCheck(door_list); } break;
			case "150042150026": if(Use.GJI().ContainsKey("308065")) { DoorCheck(door_list); } break;
			case "150039150047":
			case "150041150049":
			case "150042150052":
			case "150044150048":
			case "150043150052":
			case "150046150053":
			case "150043150053":
			case "150039150050":
			case "150045150041":
			case "151515150615":
				DoorCheck(door_list);
			break;
		}

		// Maps with a required subway entrance recreate it through SubwayCheck when no saved one
		// matches.
		switch(num_mymap)
		{
			case "150042150041":
			case "150040150040":
			case "150041150049":
			case "150042150052":
			case "150043150053":
				SubwayCheck(subway_list);
			break;
		}

		SupplyActive();

		ok_loading = true;
	}

	/// <summary>
	/// Places each queued supply box whose target is this map and whose state is 0. The box goes to
	/// a free ground point from RePos; if no point is found this time the entry stays at state 0
	/// and is retried on the next load. A box number that no longer passes Use.ItemCheckSimple is
	/// replaced with a fresh kind-46 item. A placed entry moves to state 1, so it is not placed
	/// twice.
	/// </summary>
	void SupplyActive()
	{
		if(Use.GetSI() != null)
		{
			for(int i = 0, count = Use.GetSI().Count; i < count; i++)
			{
				if(num_mymap == Use.GetSI()[i].num_map
				&& Use.GetSI()[i].num_state == 0)
				{
					object[] re_return = RePos();

					if((bool)re_return[0])
					{
						string tmp_num = Use.GetSI()[i].num_box;

						if(!Use.ItemCheckSimple(tmp_num))
						{
							string tmp = GameData.NewItem(4, v3s, v3s, 46, 1);
							Use.GetSI()[i].num_box = tmp;
							tmp_num = Use.GetSI()[i].num_box;
						}

						GameObject new_obj = csBank.BankInOut(Use.ItemBankName(2, tmp_num, 4), 2);

						new_obj.transform.parent = tr_obj;
						new_obj.transform.position = (Vector3)re_return[1];
						new_obj.transform.localEulerAngles = new Vector3(0, Random.Range(0f, 360f), 0);
						new_obj.transform.localScale = new Vector3(1, 1, 1);

						new_obj.SetActive(true);
						new_obj.SendMessage("SetActiveObjNum", tmp_num);

						Use.GetSI()[i].num_state = 1;
					}
				}
			}
		}
	}

	/// <summary>
	/// Each listed map needs one specific subway entrance (index 19, 27, 28, 29 or 30). If none of
	/// the saved subway items has that index, InstanceGen builds it at a fixed local position and
	/// yaw.
	/// </summary>
	void SubwayCheck(List<string> subway_list)
	{
		bool check = false;

		switch(num_mymap)
		{
			case "150042150041":
				for(int i = 0; i < subway_list.Count; i++)
				{
					if(Use.GIDS(subway_list[i]).index == 19) { check = true; break; }
				}
			break;
			case "150040150040":
				for(int i = 0; i < subway_list.Count; i++)
				{
					if(Use.GIDS(subway_list[i]).index == 27) { check = true; break; }
				}
			break;
			case "150041150049":
				for(int i = 0; i < subway_list.Count; i++)
				{
					if(Use.GIDS(subway_list[i]).index == 28) { check = true; break; }
				}
			break;
			case "150042150052":
				for(int i = 0; i < subway_list.Count; i++)
				{
					if(Use.GIDS(subway_list[i]).index == 29) { check = true; break; }
				}
			break;
			case "150043150053":
				for(int i = 0; i < subway_list.Count; i++)
				{
					if(Use.GIDS(subway_list[i]).index == 30) { check = true; break; }
				}
			break;
		}

		if(!check)
		{
			switch(num_mymap)
			{
				case "150042150041":
					// Arguments follow InstanceGen's layout: 2 means item, 7 the subway type, then
					// the subway index, amount 1, and local position and rotation.
					InstanceGen(2,7,19,1, new Vector3(13.83f, 0f, 8.9f), new Vector3(0f, 180f, 0f));
				break;
				case "150040150040":
					InstanceGen(2,7,27,1, new Vector3(-3.01f, 0f, 8.48f), new Vector3(0f, 180f, 0f));
				break;
				case "150041150049":
					InstanceGen(2,7,28,1, new Vector3(2f, 0f, 8.07f), new Vector3(0f, 180f, 0f));
				break;
				case "150042150052":
					InstanceGen(2,7,29,1, new Vector3(-8.81f, 0f, 11.98f), new Vector3(0f, 90f, 0f));
				break;
				case "150043150053":
					InstanceGen(2,7,30,1, new Vector3(12.22f, 0f, 11.28f), new Vector3(0f, 180f, 0f));
				break;
			}
		}
	}

	/// <summary>
	/// Looks through the doors placed on this load for the one leading to the map's required
	/// building index. If no door matches, the door is created with InstanceGen at a fixed spot. On
	/// 150045150035 a door only counts while "Tunnel" is open.
	/// </summary>
	void DoorCheck(List<string> door_list)
	{
		bool check = false;

		for(int i = 0; i < door_list.Count; i++)
		{
			switch(num_mymap)
			{
				case "150036150028":
					if(Use.GetBuildingInfo(Use.GIDD(door_list[i]).building_conect).index == 134)
					{ check = true; } break;
				case "150036150032":
					if(Use.GetBuildingInfo(Use.GIDD(door_list[i]).building_conect).index == 115)
					{ check = true; } break;
				case "150032150030":
					if(Use.GetBuildingInfo(Use.GIDD(door_list[i]).building_conect).index == 245)
					{ check = true; } break;
				case "150038150030":
					if(Use.GetBuildingInfo(Use.GIDD(door_list[i]).building_conect).index == 246)
					{ check = true; } break;
				case "150045150035":
					if(Use.isMBOpen("Tunnel") && Use.GetBuildingInfo(Use.GIDD(door_list[i]).building_conect).index == 265)
					{ check = true; } break;
				case "150042150026":
					if(Use.GetBuildingInfo(Use.GIDD(door_list[i]).building_conect).index == 149)
					{ check = true; } break;
				case "150039150047":
					if(Use.GetBuildingInfo(Use.GIDD(door_list[i]).building_conect).index == 268)
					{ check = true; } break;
				case "150041150049":
					if(Use.GetBuildingInfo(Use.GIDD(door_list[i]).building_conect).index == 126)
					{ check = true; } break;
				case "150042150052":
					if(Use.GetBuildingInfo(Use.GIDD(door_list[i]).building_conect).index == 166)
					{ check = true; } break;
				case "150044150048":
					if(Use.GetBuildingInfo(Use.GIDD(door_list[i]).building_conect).index == 162)
					{ check = true; } break;
				case "150043150052":
					if(Use.GetBuildingInfo(Use.GIDD(door_list[i]).building_conect).index == 127)
					{ check = true; } break;
				case "150046150053":
					if(Use.GetBuildingInfo(Use.GIDD(door_list[i]).building_conect).index == 128)
					{ check = true; } break;
				case "150039150050":
					if(Use.GetBuildingInfo(Use.GIDD(door_list[i]).building_conect).index == 270)
					{ check = true; } break;
				case "150045150041":
					if(Use.GetBuildingInfo(Use.GIDD(door_list[i]).building_conect).index == 276)
					{ check = true; } break;
				case "151515150615":
					if(Use.GetBuildingInfo(Use.GIDD(door_list[i]).building_conect).index == 999)
					{ check = true; } break;
			}
		}

		if(!check)
		{
			switch(num_mymap)
			{
				case "150036150028":
					// Arguments are: 2 for an item, 5 for a door, the door state, the
					// building-list row (also the required building index), then position and
					// rotation. InstanceGen creates state 1, 3, 5 or 7 doors only when that row's
					// genname is this map.
					InstanceGen(2,5,3,134, new Vector3(-23.9f, 0f, -37.15f), new Vector3(0f, 180f, 0f));
				break;
				case "150036150032":
					InstanceGen(2,5,1,115, new Vector3(28.42f, 0f, 42.4f), new Vector3(0f, 270f, 0f));
				break;
				case "150032150030":
					InstanceGen(2,5,5,245, new Vector3(-10.14f, 0f, 40.71f), new Vector3(0f, 0f, 0f));
				break;
				case "150038150030":
					InstanceGen(2,5,5,246, new Vector3(39.24f, 0f, 49.17f), new Vector3(0f, 0f, 0f));
				break;
				case "150045150035":
					InstanceGen(2,5,3,265, new Vector3(1.6f, -0.2f, 33.77f), new Vector3(0f, 0f, 0f));
				break;
				case "150042150026":
					InstanceGen(2,5,3,149, new Vector3(8.13f, 0f, 30.23f), new Vector3(0f, 270f, 0f));
				break;
				case "150039150047":
					InstanceGen(2,5,3,268, new Vector3(12.14f, 0f, -22.51f), new Vector3(0f, 0f, 0f));
				break;
				case "150041150049":
					InstanceGen(2,5,1,126, new Vector3(-6.25f, 0f, 14.19f), new Vector3(0f, 180f, 0f));
				break;
				case "150042150052":
					InstanceGen(2,5,3,166, new Vector3(-36.43f, 0f, 34.76f), new Vector3(0f, 90f, 0f));
				break;
				case "150044150048":
					InstanceGen(2,5,3,162, new Vector3(8.64f, 0f, -38.92f), new Vector3(0f, 270f, 0f));
				break;
				case "150043150052":
					InstanceGen(2,5,1,127, new Vector3(18.7f, 0f, 21.32f), new Vector3(0f, 270f, 0f));
				break;
				// When its door to building 128 is missing, this map also gets a door to building
				// 274.
				case "150046150053":
					InstanceGen(2,5,3,274, new Vector3(17.72f, 0f, -26.41f), new Vector3(0f, 270f, 0f));
					InstanceGen(2,5,1,128, new Vector3(-36.3f, 0f, -6.44f), new Vector3(0f, 270f, 0f));
				break;
				case "150039150050":
					InstanceGen(2,5,3,270, new Vector3(-1.51f, 0f, -0.94f), new Vector3(0f, 270f, 0f));
				break;
				case "150045150041":
					InstanceGen(2,5,3,276, new Vector3(-19.12f, 0f, 8.53f), new Vector3(0f, 180f, 0f));
				break;
				case "151515150615":
					InstanceGen(2,5,7,999, new Vector3(-10.05f, 0f, 9.54f), new Vector3(0f, 0f, 0f));
				break;
			}
		}
	}

	/// <summary>
	/// Spawns a pooled "UsePro" wall at each marker whose gizmo index is the one chosen for the
	/// current map (two indexes on 150037150039). The wall copies the marker's world position and
	/// rotation, and SetWall tells it which wall it is. obj_wall is cleared first, so a second call
	/// replaces the tracking list; walls already spawned are not returned by this method.
	/// </summary>
	void ProWallGen(Transform tr_prowall)
	{
		obj_wall.Clear();

		for(int i = 0; i < tr_prowall.childCount; i++)
		{
			Transform tr_temp = tr_prowall.GetChild(i);

			bool gen = false;
			int index = tr_temp.GetComponent<csGenGizmo>().item_index;

			switch(num_mymap)
			{
				case "150028150028": if(index == 1) { gen = true; } break;
				case "150038150029": if(index == 2) { gen = true; } break;
				case "150032150035": if(index == 11) { gen = true; } break;
				case "150037150037": if(index == 12) { gen = true; } break;
				case "150037150039": if(index == 14 || index == 15 ) { gen = true; } break;
				case "150036150039": if(index == 13) { gen = true; } break;
				case "150033150039": if(index == 4) { gen = true; } break;
				case "150040150045": if(index == 3) { gen = true; } break;
				case "150044150041": if(index == 19) { gen = true; } break;
				case "150040150040": if(index == 16) { gen = true; } break;
				case "150042150026": if(index == 18) { gen = true; } break;
				case "150042150030": if(index == 21) { gen = true; } break;
				case "150043150029": if(index == 20) { gen = true; } break;
				case "150041150047": if(index == 23) { gen = true; } break;
				case "150039150048": if(index == 24) { gen = true; } break;
			}

			if(gen)
			{
				GameObject obj_tmp = csBank.BankInOut("UsePro", 2);

				obj_tmp.transform.position = tr_temp.position;
				obj_tmp.transform.eulerAngles = tr_temp.eulerAngles;
				obj_tmp.transform.localScale = new Vector3(1, 1, 1);

				obj_tmp.SetActive(true);

				obj_tmp.SendMessage("SetWall", index);

				obj_wall.Add(obj_tmp);
			}
		}
	}

	/// <summary>
	/// Spawns the pooled "DestoryObj" blocker for this map's marker index while its unlock flag is
	/// still closed. The blocker is tracked for DestoryObj and DestoryReturn.
	/// </summary>
	void DestoryGen(Transform tr_destory)
	{
		obj_destory.Clear();

		for(int i = 0; i < tr_destory.childCount; i++)
		{
			Transform tr_temp = tr_destory.GetChild(i);

			bool gen = false;
			int index = tr_temp.GetComponent<csGenGizmo>().item_index;

			switch(num_mymap)
			{
				case "150037150038":
					if(index == 1 && !Use.isMBOpen("BunkerOpen")) { gen = true; } break;
				case "150040150040":
					if(index == 2 && !Use.isMBOpen("CityHallOpen")) { gen = true; } break;
				case "150045150035":
					if(index == 3 && !Use.isMBOpen("Tunnel")) { gen = true; } break;
			}

			if(gen)
			{
				GameObject obj_tmp = csBank.BankInOut("DestoryObj", 2);

				obj_tmp.transform.position = tr_temp.position;
				obj_tmp.transform.eulerAngles = tr_temp.eulerAngles;
				obj_tmp.transform.localScale = new Vector3(1, 1, 1);

				obj_tmp.SetActive(true);
				obj_tmp.SendMessage("SetActive", index);

				obj_destory.Add(obj_tmp);
			}
		}
	}

	/// <summary>
	/// Message target that forwards "DestoryObj" to every tracked blocker.
	/// </summary>
	void DestoryObj()
	{
		for(int i = 0; i < obj_destory.Count; i++)
		{
			obj_destory[i].SendMessage("DestoryObj");
		}
	}

	/// <summary>
	/// Message target that asks each tracked wall to re-evaluate its on/off state.
	/// </summary>
	void UseProReset()
	{
		if(obj_wall.Count > 0)
		{
			for(int i = 0; i < obj_wall.Count; i++)
			{ obj_wall[i].SendMessage("OnOffCheck"); }
		}
	}

	/// <summary>
	/// Hands every tracked wall back to the "UsePro" pool and forgets it.
	/// </summary>
	void ProWallReturn()
	{
		for(int i = 0; i < obj_wall.Count; i++)
		{
			csBank.BankInOut("UsePro", 1, obj_wall[i]);
		}

		obj_wall.Clear();
	}

	/// <summary>
	/// Hands every tracked blocker back to the "DestoryObj" pool and forgets it.
	/// </summary>
	void DestoryReturn()
	{
		for(int i = 0; i < obj_destory.Count; i++)
		{
			csBank.BankInOut("DestoryObj", 1, obj_destory[i]);
		}

		obj_destory.Clear();
	}

	/// <summary>
	/// Children named Virus_F, Fire or Light are always switched on. Any other child, including
	/// Virus_N, has a 1-in-3 chance to be switched on and is otherwise sent Reset.
	/// </summary>
	void LightActive()
	{
		GameObject obj_temp = null;

		for(int i = 0; i < tr_light.childCount; i++)
		{
			obj_temp = tr_light.GetChild(i).gameObject;

			switch(obj_temp.name)
			{
				case "Virus_F":
				case "Fire":
				case "Light":
					obj_temp.SendMessage("Active", true);
				break;
				case "Virus_N":
					if(Random.Range(0, 3) == 0) { obj_temp.SendMessage("Active", true); }
					else { obj_temp.SendMessage("Reset"); }
				break;
				default:
					if(Random.Range(0, 3) == 0) { obj_temp.SendMessage("Active", true); }
					else { obj_temp.SendMessage("Reset"); }
				break;
			}
		}
	}

	/// <summary>
	/// Shows an event child only when its journal is generated on this map (gentype 1 and genname
	/// equal to the map key) and turns on its BoxCollider; all other event children are
	/// deactivated. Each child must carry csEvent.
	/// </summary>
	void EventActive()
	{
		GameObject obj_temp = null;
		int num_temp;

		for(int i = 0; i < tr_event.childCount; i++)
		{
			obj_temp = tr_event.GetChild(i).gameObject;

			num_temp = obj_temp.GetComponent<csEvent>().num_myevent;

			if(Use.GetJournal(num_temp).gentype == 1
			&& Use.GetJournal(num_temp).genname == num_mymap)
			{
				obj_temp.SetActive(true);
				obj_temp.GetComponent<BoxCollider>().enabled = true;
			}
			else
			{ obj_temp.SetActive(false); }
		}
	}

	/// <summary>
	/// Rewrites the map's saved lists from what is live now without despawning anything. Non-player
	/// characters with an enabled CapsuleCollider are recorded with their local position; a
	/// disabled collider leaves the character out of charlist. Each is also sent SetThis again.
	/// Items are recorded with local position and rotation.
	/// </summary>
	void Collect()
	{
		Use.GetMapInfo(num_mymap).charlist.Clear();
		Use.GetMapInfo(num_mymap).itemlist.Clear();

		for(int i = 0; i < tr_char.childCount; i++)
		{ tr_collet = tr_char.GetChild(i);

			if(tr_collet.GetComponent<csPlayer>() == null
			&& tr_collet.GetComponent<CapsuleCollider>().enabled)
			{
				string num_temp = string.Empty;

				// The character number is read from whichever behaviour component is present,
				// tried in this order; a child with none of them gives an empty number and is not
				// recorded.
				if(tr_collet.GetComponent<csNormal>() != null) { num_temp = tr_collet.GetComponent<csNormal>().num_mychar; }
				else if(tr_collet.GetComponent<csOutlaw>() != null) { num_temp = tr_collet.GetComponent<csOutlaw>().num_mychar; }
				else if(tr_collet.GetComponent<csSoldier>() != null) { num_temp = tr_collet.GetComponent<csSoldier>().num_mychar; }
				else if(tr_collet.GetComponent<csZombie>() != null) { num_temp = tr_collet.GetComponent<csZombie>().num_mychar; }
				else if(tr_collet.GetComponent<csTrader>() != null) { num_temp = tr_collet.GetComponent<csTrader>().num_mychar; }

				tr_collet.SendMessage("SetThis", message(obj_this, false));

				vec_temp = tr_collet.localPosition;
				
				if(num_temp != string.Empty && Use.CCD(num_temp) != null)
				{
					Use.CCD(num_temp).pos.SetVector3(vec_temp.x, vec_temp.y, vec_temp.z);
					Use.GetMapInfo(num_mymap).charlist.Add(num_temp);
				}
			}
		}

		for(int i = 0; i < tr_obj.childCount; i++)
		{ tr_collet = tr_obj.GetChild(i);

			string num_temp = string.Empty;

			// Only these four item components supply a number; other children under "Obj" are
			// ignored.
			if(tr_collet.GetComponent<csDropObj>() != null) { num_temp = tr_collet.GetComponent<csDropObj>().num_myitem; }
			else if(tr_collet.GetComponent<csActveObj>() != null) { num_temp = tr_collet.GetComponent<csActveObj>().num_myitem; }
			else if(tr_collet.GetComponent<csDoorObj>() != null) { num_temp = tr_collet.GetComponent<csDoorObj>().num_myitem; }
			else if(tr_collet.GetComponent<csSubwayObj>() != null) { num_temp = tr_collet.GetComponent<csSubwayObj>().num_myitem; }

			if(num_temp != string.Empty)
			{
				vec_temp = tr_collet.localPosition;
				Use.GID(num_temp).pos.SetVector3(vec_temp.x, vec_temp.y, vec_temp.z);
				vec_temp = tr_collet.localEulerAngles;
				Use.GID(num_temp).rot.SetVector3(vec_temp.x, vec_temp.y, vec_temp.z);

				Use.GetMapInfo(num_mymap).itemlist.Add(num_temp);
			}
		}
	}

	/// <summary>
	/// Saves and despawns the tile. It clears ok_loading and rebuilds charlist and itemlist from
	/// the live children as Collect does, but also reads csZombieDefence numbers. It collects the
	/// children to be pooled, returns effect children, walls and blockers, and finally returns the
	/// tile itself under name_bank.
	/// </summary>
	void ReturnBank()
	{
		ok_loading = false;

		Use.GetMapInfo(num_mymap).charlist.Clear();
		Use.GetMapInfo(num_mymap).itemlist.Clear();

		List<Transform> tr_list = new List<Transform>();

		for(int i = 0; i < tr_char.childCount; i++)
		{
			tr_collet = tr_char.GetChild(i);

			if(tr_collet.GetComponent<csPlayer>() == null)
			{
				string num_temp = string.Empty;

				if(tr_collet.GetComponent<csNormal>() != null) { num_temp = tr_collet.GetComponent<csNormal>().num_mychar; }
				else if(tr_collet.GetComponent<csOutlaw>() != null) { num_temp = tr_collet.GetComponent<csOutlaw>().num_mychar; }
				else if(tr_collet.GetComponent<csSoldier>() != null) { num_temp = tr_collet.GetComponent<csSoldier>().num_mychar; }
				else if(tr_collet.GetComponent<csZombie>() != null) { num_temp = tr_collet.GetComponent<csZombie>().num_mychar; }
				else if(tr_collet.GetComponent<csTrader>() != null) { num_temp = tr_collet.GetComponent<csTrader>().num_mychar; }
				else if(tr_collet.GetComponent<csZombieDefence>() != null) { num_temp = tr_collet.GetComponent<csZombieDefence>().num_mychar; }

				// Characters with a disabled collider are still pooled below but are not saved.
				if(tr_collet.GetComponent<CapsuleCollider>().enabled)
				{
					vec_temp = tr_collet.localPosition;
				
					if(num_temp != string.Empty && Use.CCD(num_temp) != null)
					{
						Use.CCD(num_temp).pos.SetVector3(vec_temp.x, vec_temp.y, vec_temp.z);
						Use.GetMapInfo(num_mymap).charlist.Add(num_temp);
					}
				}

				// Every non-player character is queued for return whether or not it was saved.
				tr_list.Add(tr_collet);
			}
			tr_collet = null;
		}

		for(int i = 0; i < tr_obj.childCount; i++)
		{
			tr_collet = tr_obj.GetChild(i);

			tr_list.Add(tr_collet);

			string num_temp = string.Empty;

			if(tr_collet.GetComponent<csDropObj>() != null) { num_temp = tr_collet.GetComponent<csDropObj>().num_myitem; }
			else if(tr_collet.GetComponent<csActveObj>() != null)
			{ num_temp = tr_collet.GetComponent<csActveObj>().num_myitem;
				// Kind 38 containers have their "Obj" child reactivated before pooling.
				if(Use.GIDA(num_temp).index == 38)
				{
					tr_collet.transform.Find("Obj").gameObject.SetActive(true);
				}
				else if(Use.GIDA(num_temp).index == 46)
				{
					// Supply boxes (kind 46) are checked with the same rules as in OldGen_Co: an
					// empty unlisted box or a state-3 listed box is cleared, num_temp becomes
					// empty so it is not saved, and a new supply entry is queued.
					int tmp_index = 0;
					bool tmp_check = true;

					for(int j = 0, count = Use.GetSI().Count; j < count; j++)
					{
						if(Use.GetSI()[j].num_box == num_temp)
						{
							tmp_index = j;
							tmp_check = false;
							break;
						}
					}
					
					bool check_supply = false;
					if(tmp_check)
					{ if(Use.GIDA(num_temp).carryitem.Count <= 0)
						{
							Use.GIDD(num_temp);
							num_temp = string.Empty;
							check_supply = true;
						}
					}
					else
					{
						if(Use.GetSI()[tmp_index].num_state == 3)
						{
							List<string> tmp_list = Use.GIDA(num_temp).carryitem;
							for(int j = 0; j < tmp_list.Count; j++)
							{ Use.GIDD(tmp_list[j]); }
							Use.GetSI().RemoveAt(tmp_index);
							Use.GIDD(num_temp);
							num_temp = string.Empty;
							check_supply = true;
						}
					}

					if(check_supply)
					{
						GameData.SupplyInfo data = new GameData.SupplyInfo();
						string tmp_str = string.Empty;
						while(true)
						{
							bool isok = true;

							tmp_str = (150000 + Random.Range(23, 49)).ToString()
							+ (150000 + Random.Range(24, 46)).ToString();

							if(Use.GetMapList(tmp_str) == null) { isok = false; }

							if(isok) { break; }
						}
						string tmp = GameData.NewItem(4, v3s, v3s, 46, 1);
						data.SetSupply(tmp, tmp_str);
						Use.GetSI().Add(data);
					}
				}
			}
			else if(tr_collet.GetComponent<csDoorObj>() != null) { num_temp = tr_collet.GetComponent<csDoorObj>().num_myitem; }
			else if(tr_collet.GetComponent<csSubwayObj>() != null) { num_temp = tr_collet.GetComponent<csSubwayObj>().num_myitem; }

			if(num_temp != string.Empty)
			{
				vec_temp = tr_collet.localPosition;
				Use.GID(num_temp).pos.SetVector3(vec_temp.x, vec_temp.y, vec_temp.z);
				vec_temp = tr_collet.localEulerAngles;
				Use.GID(num_temp).rot.SetVector3(vec_temp.x, vec_temp.y, vec_temp.z);

				Use.GetMapInfo(num_mymap).itemlist.Add(num_temp);
			}
			else if((tr_collet.name == "SimpleBomb") || (tr_collet.name == "Signal")
			|| tr_collet.name == "ZombieRange") { tr_list.Remove(tr_collet); tr_collet.SendMessage("ReturnBank",null); }

			tr_collet = null;
		}

		for(int i = 0; i < tr_list.Count; i++)
		{
			tr_list[i].SendMessage("ReturnBank",null);
		}

		// Effect children are copied first, then each is handed to the map bank under its own
		// name, except names containing "Clone", which are destroyed.
		if(tr_eff.childCount > 0)
		{
			List<GameObject> tmp_list = new List<GameObject>();

			for(int i = 0; i < tr_eff.childCount; i++)
			{ tmp_list.Add(tr_eff.GetChild(i).gameObject); }

			for(int i = 0; i < tmp_list.Count; i++)
			{
				if(!tmp_list[i].name.Contains("Clone"))
				{ csBank.BankMapInOut(tmp_list[i].name, 1, tmp_list[i]); }
				else { Destroy(tmp_list[i]); }
			}
		}

		if(obj_wall.Count > 0)
		{ ProWallReturn(); }

		if(obj_destory.Count > 0)
		{ DestoryReturn(); }

		// The tile goes back to the map pool last, after all its content has been dealt with.
		csBank.BankMapInOut(name_bank, 1, obj_this);
	}

	/// <summary>
	/// Places pooled "Defence_Object" pieces under "Eff"; the count comes from
	/// Use.GetDI().upgrade[1, 3]. Each piece gets up to 21 random tries to find a spot more than
	/// 3.5 units from the pieces already placed, and is skipped if every try fails.
	/// </summary>
	void DefenceObjectGen()
	{
		List<Vector3> pos_list = new List<Vector3>();

		int obj_count = Use.GetDI().upgrade[1, 3];
		bool iscool = true;
		int count_tmp = 0;

		int ran = 0;

		Vector3 vec_temp = Vector3.zero;

		for(int i = 0; i < obj_count; i++)
		{
			count_tmp = 0;

			do
			{
				iscool = true;
				ran = Random.Range(0, 3);

				// Three bands around the centre: south (x −10..10, z −28..−8), west (x −28..−8, z
				// −10..10) and east (x 8..28, z −10..10).
				switch(ran)
				{
					case 0: vec_temp = new Vector3(Random.Range(-10f, 10f), 0, Random.Range(-8f, -28f)); break;
					case 1: vec_temp = new Vector3(Random.Range(-8f, -28f), 0, Random.Range(-10f, 10f)); break;
					case 2: vec_temp = new Vector3(Random.Range(8f, 28f), 0, Random.Range(-10f, 10f)); break;
				}

				for(int j = 0; j < pos_list.Count; j++)
				{
					if(Vector3.Distance(pos_list[j], vec_temp) <= 3.5f)
					{
						iscool = false;
						break;
					}
				}

				if(iscool) { break; }

				count_tmp += 1;
			}
			while(count_tmp <= 20);

			if(iscool)
			{
				GameObject obj_new = csBank.BankInOut("Defence_Object", 2);

				obj_new.transform.SetParent(tr_eff);
				obj_new.transform.localPosition = vec_temp;
				obj_new.transform.localEulerAngles = new Vector3(0f, Random.Range(0f, 360f), 0f);
				obj_new.transform.localScale = Vector3.one;
				obj_new.SetActive(true);

				pos_list.Add(vec_temp);
			}
		}
	}

	/// <summary>
	/// Despawn used for defence mode: it clears charlist, sends ReturnBankDZ to every non-player
	/// child of "Char", and returns or destroys effect children as ReturnBank does. Items, walls
	/// and the tile itself are left in place.
	/// </summary>
	void ReturnBankDefence()
	{
		Use.GetMapInfo(num_mymap).charlist.Clear();

		List<Transform> tr_list = new List<Transform>();

		for(int i = 0; i < tr_char.childCount; i++)
		{
			tr_collet = tr_char.GetChild(i);

			if(tr_collet.GetComponent<csPlayer>() == null)
			{
				tr_list.Add(tr_collet);
			}
			tr_collet = null;
		}

		for(int i = 0; i < tr_list.Count; i++)
		{
			tr_list[i].SendMessage("ReturnBankDZ",null);
		}

		if(tr_eff.childCount > 0)
		{
			List<GameObject> tmp_list = new List<GameObject>();

			for(int i = 0; i < tr_eff.childCount; i++)
			{ tmp_list.Add(tr_eff.GetChild(i).gameObject); }

			for(int i = 0; i < tmp_list.Count; i++)
			{
				if(!tmp_list[i].name.Contains("Clone"))
				{ csBank.BankMapInOut(tmp_list[i].name, 1, tmp_list[i]); }
				else { Destroy(tmp_list[i]); }
			}
		}
	}

	/// <summary>
	/// Spawns one character of the given type at a free ground point within ±50 units of the tile.
	/// It takes up to 21 attempts and spawns nothing if all fail. This path sends no SetThis and
	/// does not add the character to charlist.
	/// </summary>
	void NPCGenRandom(int num_chartype)
	{
		int count = 0;
		bool iscool = false;

		Vector3 vec_temp = Vector3.zero;
		Vector3 pos_temp = Vector3.zero;

		while(true)
		{
			RaycastHit hit;

			// Casts down from 100 units above a random point, for at most 150 units against layer
			// mask 256, and accepts the hit only when nothing on mask 4298240 lies within 2.5
			// units.
			if(Physics.Raycast(tr_this.position + new Vector3(Random.Range(-50f, 50f), 100f, Random.Range(-50f, 50f))
			, Vector3.down, out hit, 150f, 256) && Physics.OverlapSphere(hit.point, 2.5f, 4298240).Length == 0) 
			{ iscool = true; vec_temp = hit.point; }
			

			if(iscool)
			{
				GameData.Vector3Save v3s = new GameData.Vector3Save();
				// The hit point is converted into "Char"-local space, so the saved position and
				// the placement match.
				vec_temp = tr_char.InverseTransformPoint(vec_temp);
				v3s.SetVector3(vec_temp.x, vec_temp.y, vec_temp.z);

				string num_new = GameData.NewCharacter(num_chartype, v3s, 0);

				GameObject obj_new = csBank.BankInOut(Use.ItemBankName(1, num_new, 0), 2);

				obj_new.transform.parent = tr_char;
				obj_new.transform.localPosition = vec_temp;
				obj_new.transform.localScale = new Vector3(1, 1, 1);
				obj_new.transform.localEulerAngles = new Vector3(0, Random.Range(0, 360), 0);

				switch(num_chartype)
				{
					case 2: obj_new.AddComponent<csNormal>(); break;
					case 3: obj_new.AddComponent<csOutlaw>(); break;
					case 4: obj_new.AddComponent<csSoldier>(); break;
					case 5: obj_new.AddComponent<csZombie>(); break;
					case 6: obj_new.AddComponent<csTrader>(); break;
				}

				obj_new.SetActive(true);
				obj_new.SendMessage("SetCharNum", num_new);
				obj_new.SendMessage("SetActive", null);

				break;
			}

			count += 1;

			if(count > 20) { break; }
		}
	}

	/// <summary>
	/// Adds spawns for time spent away from the map: one for each 600 seconds since the map's saved
	/// time, at most 10. For example, 4000 seconds gives 4000/600 = 6 spawns. Each spawn is a
	/// character or a random loose item at a free ground point. The map's time is then set to now,
	/// so the same interval is not counted again.
	/// </summary>
	void LongTimeGen()
	{
		if(int.Parse(num_mymap.Substring(0,6)) >= 151515)
		{
			if(!Use.GMI().ContainsKey("501056")) { return; }
		}

		// Tile yaw in quarter turns, for example 270° gives 3; it is used below to turn a world
		// offset into the tile's local axes.
		int rot = Mathf.RoundToInt(tr_this.localEulerAngles.y) / 90;
		int checktime = Use.GetBI().totaltime - Use.GetMapInfo(num_mymap).time;
		if(checktime < 0) { checktime = 0; }

		int howmuch = checktime / 600;
		if(howmuch > 10) { howmuch = 10; }

		for(int i = 0; i < howmuch; i++)
		{
			bool iscool = false;

			Vector3 vec_temp = Vector3.zero;
			Vector3 pos_temp = Vector3.zero;

			RaycastHit hit;

			int count = 0;

			// Up to 10 raycast tries per spawn; if all fail, that spawn is skipped.
			do
			{
				if(Physics.Raycast(tr_this.position + new Vector3(Random.Range(-50f, 50f), 100f, Random.Range(-50f, 50f))
				, Vector3.down, out hit, 150f, 256) && Physics.OverlapSphere(hit.point, 2.5f, 4298240).Length == 0)
				{ iscool = true; vec_temp = hit.point; }
				

				if(iscool) { break; }

				count += 1;
			}
			while(count < 10);

			if(iscool)
			{
				object[] obj = new object[6];

				int num;
				int chartype = 0;
				int itemtype = 0;
				int amount = 0;

				// The world offset from the tile is rotated by the tile's yaw. For rot 1, world
				// (x, z) becomes local (−z, x), so the local position given to InstanceGen lands
				// on the hit point.
				vec_temp -= tr_this.position;

				Vector3 vec_pos;

				switch(rot)
				{
					case 0: vec_pos = new Vector3(vec_temp.x, vec_temp.y, vec_temp.z); break;
					case 1: vec_pos = new Vector3(-vec_temp.z, vec_temp.y, vec_temp.x); break;
					case 2: vec_pos = new Vector3(-vec_temp.x, vec_temp.y, -vec_temp.z); break;
					case 3: vec_pos = new Vector3(vec_temp.z, vec_temp.y, -vec_temp.x); break;
					default: vec_pos = Vector3.zero; break;
				}

				Vector3 vec_rot = Vector3.zero;

				int ran;

				// Difficulty raises the roll, so the character share (ran > 80) is 19% at
				// difficulty 0–1, 29% at 2, 39% at 3 and 49% at 4. An unknown difficulty gives 0
				// and always an item.
				switch(Use.GetBI().difficulty)
				{
					case 0: case 1: ran = Random.Range(0, 100); break;
					case 2: ran = Random.Range(0, 100); ran += 10; break;
					case 3: ran = Random.Range(0, 100); ran += 20; break;
					case 4: ran = Random.Range(0, 100); ran += 30; break;
					default: ran = 0; break;
				}

				if(ran > 80)
				{
					num = 1;

					// Character type from 0..99: 0–14 gives type 2, 15–39 type 3, 40–49 type 4,
					// 50–84 type 5, and 85–99 type 6.
					ran = Random.Range(0, 100);
					if(ran < 15) { chartype = 2; }
					else if(ran >= 15 && ran < 40) { chartype = 3; }
					else if(ran >= 40 && ran < 50) { chartype = 4; }
					else if(ran >= 50 && ran < 85) { chartype = 5; }
					else if(ran >= 85) { chartype = 6; }
				}
				else
				{
					num = 2;

					// Items are a weapon, ammo or costume (1–3) with state 0, so InstanceGen picks
					// the concrete item at random, and they get a random yaw.
					chartype = Random.Range(1, 4);
					vec_rot = new Vector3(0, Random.Range(0f, 360f), 0);
				}

				obj[0] = num;
				obj[1] = chartype;
				obj[2] = itemtype;
				obj[3] = amount;
				obj[4] = vec_pos;
				obj[5] = vec_rot;

				InstanceGen(obj);
			}
		}

		Use.GetMapInfo(num_mymap).time = Use.GetBI().totaltime;
	}
	
	/// <summary>
	/// Looks for a free ground point within ±50 units of the tile in up to 25 tries, using the same
	/// raycast as elsewhere but a different overlap mask. It returns {found, point}; when not
	/// found, the point is the tile's own position.
	/// </summary>
	object[] RePos()
	{
		bool check_gen = false;

		Vector3 vec_temp = tr_this.position;
		Vector3 pos_temp = Vector3.zero;

		RaycastHit hit;

		int count = 0;

		do
		{
			if(Physics.Raycast(tr_this.position + new Vector3(Random.Range(-50f, 50f), 100f, Random.Range(-50f, 50f))
			, Vector3.down, out hit, 150f, 256)
			&& Physics.OverlapSphere(hit.point, 2.5f, 4265472).Length == 0)
			{
				vec_temp = hit.point;
				check_gen = true;
				break;
			}
			count += 1;
		}
		while(count < 25);

		return new object[]{check_gen, vec_temp};
	}

	// 0 num // 1 chartype or itemtype // 2 state // 3 amount // 4 pos // 5 rot
	void InstanceGen(params object[] obj)
	{
		int num = (int)obj[0];

		if(num == 1)
		{
			int chartype = (int)obj[1];
			int state = (int)obj[2];
			Vector3 vec_pos = (Vector3)obj[4];
			Vector3 vec_rot = (Vector3)obj[5];

			// A rotation of near zero length means "not given" and is replaced by a random yaw.
			if(vec_rot.sqrMagnitude <= 0.1f) { vec_rot.y = Random.Range(0, 360); }

			int num2 = chartype;
			Vector3 vec_temp = vec_pos;

			string num_new = GameData.NewCharacter(num2, v3s, state);

			GameObject obj_new = csBank.BankInOut(Use.ItemBankName(1, num_new, 0), 2);

			obj_new.transform.parent = tr_char;
			obj_new.transform.localPosition = vec_temp;
			obj_new.transform.localEulerAngles = vec_rot;
			obj_new.transform.localScale = new Vector3(1, 1, 1);

			switch(num2)
			{
				case 2: obj_new.AddComponent<csNormal>(); break;
				case 3: obj_new.AddComponent<csOutlaw>(); break;
				case 4: obj_new.AddComponent<csSoldier>(); break;
				case 5: obj_new.AddComponent<csZombie>(); break;
				case 6: obj_new.AddComponent<csTrader>(); break;
				// Type 7 here gets the defence zombie behaviour, unlike the other spawn paths.
				case 7: obj_new.AddComponent<csZombieDefence>(); break;
			}

			obj_new.SetActive(true);
			obj_new.SendMessage("SetCharNum", num_new);
			obj_new.SendMessage("SetThis", message(obj_this, false));
			obj_new.SendMessage("SetActive", null);

			// Zombies created with state 40 get the name value 101 on their record.
			if(chartype == 5 && state == 40)
			{ Use.CCDH(num_new).name = 101; }
		}
		else if(num == 2)
		{
			int itemtype = (int)obj[1];
			int state = (int)obj[2];
			int amount = (int)obj[3];
			Vector3 vec_pos = (Vector3)obj[4];
			Vector3 vec_rot = (Vector3)obj[5];

			int num2 = itemtype;
			int state2 = state;
			int amount2 = amount;
			string num_new = string.Empty;
			int state_number = 0;

			GameObject obj_new = null;

			Vector3 vec_temp = vec_pos;
			Vector3 vec_temp_rot = vec_rot;

			switch(num2)
			{
				// Item cases match NewGen_Co without its chance rolls or pro gates: state 0 means
				// random, and the ammo category bands are the same.
				case 1:
					if(state2 == 0) { state_number = GameData.ItemGenNum(num2, 0); }
					else { state_number = state2; }

					num_new = GameData.NewItem(1, v3s, v3s, state_number, 1);

					obj_new = csBank.BankInOut(Use.ItemBankName(2, num_new, 1), 2);

					obj_new.transform.parent = tr_obj;
					obj_new.transform.localPosition = vec_temp;
					obj_new.transform.localEulerAngles = vec_temp_rot;
					obj_new.transform.localScale = new Vector3(1, 1, 1);

					obj_new.SetActive(true);
					obj_new.GetComponent<Animation>().Play();
					obj_new.SendMessage("SetDropObjNum", num_new);
				break;
				case 2:
					if(state2 == 0)
					{
						int ran = Random.Range(0, 100);
						int tmp = 0;

						if(ran < 7) { tmp = 101; }
						else if(ran > 7 && ran <= 20) { tmp = 102; }
						else if(ran > 20 && ran <= 70) { tmp = 103; }
						else if(ran > 70 && ran <= 85) { tmp = 104; }
						else if(ran > 85 && ran <= 90) { tmp = 105; }
						else if(ran > 90 && ran <= 95) { tmp = 106; }
						else { tmp = 108; }

						state_number = GameData.ItemGenNum(num2, tmp);
					}
					else { state_number = state2; }

					num_new = GameData.NewItem(2, v3s, v3s, state_number, amount2);

					obj_new = csBank.BankInOut(Use.ItemBankName(2, num_new, 1), 2);

					obj_new.transform.parent = tr_obj;
					obj_new.transform.localPosition = vec_temp;
					obj_new.transform.localEulerAngles = vec_temp_rot;
					obj_new.transform.localScale = new Vector3(1, 1, 1);

					obj_new.SetActive(true);
					obj_new.GetComponent<Animation>().Play();
					obj_new.SendMessage("SetDropObjNum", num_new);
				break;
				case 3:
					if(state2 == 0) { state_number = GameData.ItemGenNum(num2, 50); }
					else { state_number = state2; }

					num_new = GameData.NewItem(3, v3s, v3s, state_number, 1);

					obj_new = csBank.BankInOut(Use.ItemBankName(2, num_new, 1), 2);

					obj_new.transform.parent = tr_obj;
					obj_new.transform.localPosition = vec_temp;
					obj_new.transform.localEulerAngles = vec_temp_rot;
					obj_new.transform.localScale = new Vector3(1, 1, 1);

					obj_new.SetActive(true);
					obj_new.GetComponent<Animation>().Play();
					obj_new.SendMessage("SetDropObjNum", num_new);
				break;
				case 4:
					state_number = state2;
					num_new = GameData.NewItem(4, v3s, v3s, state_number, 1);

					obj_new = csBank.BankInOut(Use.ItemBankName(2, num_new, 4), 2);

					obj_new.transform.parent = tr_obj;
					obj_new.transform.localPosition = vec_temp;
					obj_new.transform.localEulerAngles = vec_temp_rot;
					obj_new.transform.localScale = new Vector3(1, 1, 1);

					obj_new.SetActive(true);
					obj_new.SendMessage("SetActiveObjNum", num_new);
				break;
				// Door states 1, 3, 4, 5 and 7 need the building row to belong to this map. State
				// 2 picks a random nonzero building from its ten-digit packed amount. Other states
				// create nothing.
				case 5:
					state_number = state2;

					switch(state_number)
					{
						case 1:
						case 3:
						case 4:
						case 5:
						case 7:
							if(BaseData.BuildingList[amount2].genname == num_mymap)
							{
								num_new = GameData.NewItem(5, v3s, v3s, state_number, amount2);
							}
						break;
						case 2:
							if(amount2 != 0)
							{
								string tmp_str = amount2.ToString("0000000000");
								List<int> tmp_list = new List<int>();

								for(int j = 0; j < 5; j++)
								{
									tmp_list.Add(int.Parse(tmp_str.Substring(j * 2, 2)));
								}
								
								int tmp_i = 0;

								while(true)
								{
									tmp_i = Random.Range(0, tmp_list.Count);
									amount2 = tmp_list[tmp_i];
									if(amount2 != 0) { break; }
									tmp_list.RemoveAt(tmp_i);
									if(tmp_list.Count <= 0) { break; }
								}

								if(amount2 != 0)
								{
									num_new = GameData.NewItem(5, v3s, v3s, state_number, amount2);
								}
							}
						break;
					}

					if(num_new != string.Empty)
					{
						obj_new = csBank.BankInOut(Use.ItemBankName(2, num_new, 5), 2);

						obj_new.transform.parent = tr_obj;
						obj_new.transform.localPosition = vec_temp;
						obj_new.transform.localEulerAngles = vec_temp_rot;
						obj_new.transform.localScale = new Vector3(1, 1, 1);

						obj_new.SetActive(true);
						obj_new.SendMessage("SetDoorNum", num_new);
					}
				break;
				case 6:
					state_number = state2;
					int journal = state_number * 1000 + amount2;
					
					if(Use.GetJournal(journal).gentype == 1
					&& Use.GetJournal(journal).genname == num_mymap
					&& !Use.GJI().ContainsKey(journal.ToString()))
					{
						num_new = GameData.NewItem(6, v3s, v3s, state_number, amount2);
						
						obj_new = csBank.BankInOut(Use.ItemBankName(2, num_new, 1), 2);

						obj_new.transform.parent = tr_obj;
						obj_new.transform.localPosition = vec_temp;
						obj_new.transform.localEulerAngles = vec_temp_rot;
						obj_new.transform.localScale = new Vector3(1, 1, 1);

						obj_new.SetActive(true);
						obj_new.SendMessage("SetDropObjNum", num_new);
					}
				break;
				case 7:
					// Subway entrances are always created here, with amount 1 when the subway
					// belongs to this map and 2 otherwise.
					if(Use.GetSubway(state2) != null
					&& Use.GetSubway(state2).genname == num_mymap)
					{
						num_new = GameData.NewItem(7, v3s, v3s, state2, 1);
					}
					else { num_new = GameData.NewItem(7, v3s, v3s, state2, 2); }

					obj_new = csBank.BankInOut(Use.ItemBankName(2, num_new, 5), 2);

					obj_new.transform.parent = tr_obj;
					obj_new.transform.localPosition = vec_temp;
					obj_new.transform.localEulerAngles = vec_temp_rot;
					obj_new.transform.localScale = new Vector3(1, 1, 1);

					obj_new.SetActive(true);
					obj_new.SendMessage("SetSubwayNum", num_new);
				break;
			}

			// The saved position is read back from the placed object, so it is in "Obj"-local
			// space.
			if(num_new != string.Empty)
			{
				vec_temp = obj_new.transform.localPosition;
				Use.GID(num_new).pos.SetVector3(vec_temp.x, vec_temp.y, vec_temp.z);
				Use.GetMapInfo(num_mymap).itemlist.Add(num_new);
			}
		}
	}

	/// <summary>
	/// Message target that creates a journal pickup (item type 6) directly from the same argument
	/// layout as InstanceGen. Unlike InstanceGen, it skips the check of the journal's map and of
	/// whether the journal is already known.
	/// </summary>
	void JournalGen(params object[] obj)
	{
		if((int)obj[0] == 2)
		{
			int itemtype = (int)obj[1];
			int state = (int)obj[2];
			int amount = (int)obj[3];
			Vector3 vec_pos = (Vector3)obj[4];
			Vector3 vec_rot = (Vector3)obj[5];

			int num2 = itemtype;
			int state2 = state;
			int amount2 = amount;
			string num_new = string.Empty;
			int state_number = 0;

			GameObject obj_new = null;

			Vector3 vec_temp = vec_pos;
			Vector3 vec_temp_rot = vec_rot;

			if(num2 == 6)
			{
				state_number = state;
				num_new = GameData.NewItem(6, v3s, v3s, state_number, amount2);
				
				obj_new = csBank.BankInOut(Use.ItemBankName(2, num_new, 1), 2);

				obj_new.transform.parent = tr_obj;
				obj_new.transform.localPosition = vec_temp;
				obj_new.transform.localEulerAngles = vec_temp_rot;
				obj_new.transform.localScale = new Vector3(1, 1, 1);

				obj_new.SetActive(true);
				obj_new.SendMessage("SetDropObjNum", num_new);
			}

			if(num_new != string.Empty)
			{
				vec_temp = obj_new.transform.localPosition;
				Use.GID(num_new).pos.SetVector3(vec_temp.x, vec_temp.y, vec_temp.z);
				Use.GetMapInfo(num_mymap).itemlist.Add(num_new);
			}
		}
	}

	/// <summary>
	/// Moves an existing transform (obj[0]) onto free ground near another transform (obj[1]). The
	/// search square starts at ±5 and grows by 2 after each miss; at 31 it stops searching and uses
	/// obj[1]'s position, so there are at most 14 tries. The moved transform is put under "Char",
	/// given a random yaw and sent Reset.
	/// </summary>
	void RandomGen(params object[] obj)
	{
		Transform tr_child = (Transform)obj[0];
		Transform tr_end = (Transform)obj[1];

		bool check = false;
		Vector3 vec = Vector3.zero;
		Vector3 pos = Vector3.zero;

		RaycastHit hit;

		int num_temp = 5;

		while(true)
		{
			if(Physics.Raycast(tr_end.position + new Vector3(Random.Range(-num_temp, num_temp), 100f, Random.Range(-num_temp, num_temp))
			, Vector3.down, out hit, 150f, 256)
			&& Physics.OverlapSphere(hit.point, 2.5f, 4298240).Length == 0)
			{
				check = true;
				vec = hit.point;
			}

			if(num_temp > 30)
			{
				check = true;
				vec = tr_end.position;
			}

			if(check)
			{
				tr_child.parent = tr_this.Find("Char");
				tr_child.position = vec;
				tr_child.localScale = new Vector3(1, 1, 1);
				tr_child.localEulerAngles = new Vector3(0f, Random.Range(0, 360), 0f);
				tr_child.SendMessage("Reset");
				break;
			}

			num_temp += 2;
		}
	}

	/// <summary>
	/// Returns a free ground point near the tile for characters with no saved position. The search
	/// square starts at ±20 and widens by 3 after each miss until it passes 50, which gives 11
	/// raycast tries.
	/// </summary>
	Vector3 DoorInGen()
	{
		Vector3 vec_ret = Vector3.zero;

		bool check = false;
		Vector3 vec = Vector3.zero;
		Vector3 pos = Vector3.zero;

		RaycastHit hit;

		int num_temp = 20;

		while(true)
		{
			if(Physics.Raycast(tr_this.position + new Vector3(Random.Range(-num_temp, num_temp), 100f, Random.Range(-num_temp, num_temp))
			, Vector3.down, out hit, 150f, 256)
			&& Physics.OverlapSphere(hit.point, 2.5f, 4298240).Length == 0)
			{
				check = true;
				vec = hit.point;
			}

			if(num_temp > 50)
			{
				check = true;
				pos = tr_this.position;
			}

			if(check)
			{
				vec_ret = vec;
				break;
			}

			num_temp += 3;
		}

		return vec_ret;
	}

	/// <summary>
	/// Same search as RandomGen, but centred on this tile: it starts at ±7, grows by 2, and after
	/// the try at 29 uses the tile position, for at most 13 tries. The transform is then put under
	/// "Char" and sent Reset.
	/// </summary>
	void DoorOut(params object[] obj)
	{
		Transform tr_child = (Transform)obj[0];

		bool check = false;
		Vector3 vec = Vector3.zero;
		Vector3 pos = Vector3.zero;

		RaycastHit hit;

		int num_temp = 7;

		while(true)
		{
			if(Physics.Raycast(tr_this.position + new Vector3(Random.Range(-num_temp, num_temp), 100f, Random.Range(-num_temp, num_temp))
			, Vector3.down, out hit, 150f, 256)
			&& Physics.OverlapSphere(hit.point, 2.5f, 4298240).Length == 0)
			{
				check = true;
				vec = hit.point;
			}

			if(num_temp > 30)
			{
				check = true;
				vec = tr_this.position;
			}

			if(check)
			{
				tr_child.parent = tr_this.Find("Char");
				tr_child.position = vec;
				tr_child.localScale = new Vector3(1, 1, 1);
				tr_child.localEulerAngles = new Vector3(0f, Random.Range(0, 360), 0f);
				tr_child.SendMessage("Reset");
				break;
			}

			num_temp += 2;
		}
	}

	/// <summary>
	/// Broadcasts SetLifeStateOption to everything under "Char", only when there is at least one
	/// child.
	/// </summary>
	void SetLife()
	{
		if(tr_char.childCount > 0)
		{ tr_char.BroadcastMessage("SetLifeStateOption", null); }
	}

	/// <summary>
	/// Any character with one of the five NPC tags that enters this tile's trigger is told, through
	/// SetThis, that it now belongs to this map.
	/// </summary>
	void OnTriggerEnter(Collider hit)
	{
		string tmp_str = hit.gameObject.tag;
		GameObject tmp_obj = hit.GetComponent<Collider>().gameObject;

		if(tmp_str == "OUTLAW"
		|| tmp_str == "NORMAL"
		|| tmp_str == "SOLDIER"
		|| tmp_str == "ZOMBIE"
		|| tmp_str == "TRADER")
		{
			tmp_obj.SendMessage("SetThis", message(obj_this, false));
		}
	}
}
