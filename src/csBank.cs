/*
 * Keeps game-wide caches of shaders, materials and prefabs, plus pools of inactive instances, in
 * static dictionaries keyed by name. Init_Co fills them during loading and spreads the work over
 * frames with yield return null; when it finishes it sends LoadingEnd to csManager.obj_this.
 * MapInit_Co does the same for map and building prefabs and writes a progress percentage into
 * Master.BaseData.load_state. BankObjGet and BankMapObjGet create instances and park them through
 * BankInOut or BankMapInOut, which deactivate and queue them. Calling those with inout 2 dequeues
 * an instance, creating one first if the queue is empty, so Awake must have set tr_bank before any
 * pooling call.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class csBank : MonoBehaviour {
	/// <summary>
	/// Keys are asset names; GetMat also stores "_Tran" and "_Outline" variants under suffixed
	/// keys.
	/// </summary>
	public static Dictionary<string, Material> Mat_Bank = new Dictionary<string, Material>();
	/// <summary>
	/// Each queue holds inactive instances of one prefab, keyed by prefab name and parked under
	/// tr_bank.
	/// </summary>
	public static Dictionary<string, Queue<GameObject>> Obj_Bank = new Dictionary<string, Queue<GameObject>>();
	/// <summary>
	/// Both pooling paths check this cache before calling Resources.Load, so each name loads at
	/// most once. The key is the name alone, so a later request from another folder gets the first
	/// prefab cached under that name.
	/// </summary>
	public static Dictionary<string, GameObject> Obj_Bank_Pre = new Dictionary<string, GameObject>();
	public static Dictionary<string, GameObject> Eff_Bank = new Dictionary<string, GameObject>();
	/// <summary>
	/// Holds the WeaponHand, LaserTrail, LightFlash and StateUIBoss prefabs that BankObjGet
	/// attaches to character instances.
	/// </summary>
	public static Dictionary<string, GameObject> Other_Bank = new Dictionary<string, GameObject>();
	public static Dictionary<string, Shader> Shader_Bank = new Dictionary<string, Shader>();
	/// <summary>
	/// Every pooled instance is spawned at this transform and parented to it while it waits in a
	/// queue.
	/// </summary>
	public static Transform tr_bank;

	/// <summary>
	/// Packs its arguments into one object so several values can travel through the single
	/// parameter of SendMessage.
	/// </summary>
	object message(params object[] args) { return args; }

	/// <summary>
	/// The static pooling methods read tr_bank, so this must run before any of them.
	/// </summary>
	void Awake() { tr_bank = transform; }

	/// <summary>
	/// Runs Init_Co as a coroutine so loading does not stall a single frame.
	/// </summary>
	void Init() {
		StartCoroutine("Init_Co");
	}

	IEnumerator Init_Co() {
		// Resources Shader Load
		Shader_Bank["Nomal"] = Shader.Find("Legacy Shaders/Diffuse");
		Shader_Bank["OutlineShader"] = Shader.Find("Standard Outlined");
			
		// Sounds of type 1 pool 5 instances each from Audio/Nomal, and type 2 pools 10 from
		// Audio/Weapon. Any other type is skipped.
		for(int a=0; a<Master.BaseData.SoundList.Count; a++) {
			switch(Master.BaseData.SoundList[a].type) {
			case 1:
				BankObjGet("Audio/Nomal", Master.BaseData.SoundList[a].name, 5);
				break;
			case 2:
				BankObjGet("Audio/Weapon", Master.BaseData.SoundList[a].name, 10);
				break;
			}
		}

		// Each yield return null resumes on the next frame, so the load runs in steps while the
		// game keeps rendering.
		yield return null;

		// Effect prefabs are only cached here; no instances are created.
		Eff_Bank["GunFire_0"] = Resources.Load<GameObject>("Prefab/Effect/GunFire_0");
		Eff_Bank["GunHit_0"] = Resources.Load<GameObject>("Prefab/Effect/GunHit_0");
		Eff_Bank["GunHitObj_0"] = Resources.Load<GameObject>("Prefab/Effect/GunHitObj_0");
		Eff_Bank["Spark_0"] = Resources.Load<GameObject>("Prefab/Effect/Spark_0");
		Eff_Bank["Dust_0"] = Resources.Load<GameObject>("Prefab/Effect/Dust_0");
		Eff_Bank["Dust_1"] = Resources.Load<GameObject>("Prefab/Effect/Dust_1");
		Eff_Bank["Water_0"] = Resources.Load<GameObject>("Prefab/Effect/Water_0");
		Eff_Bank["Bomb_0"] = Resources.Load<GameObject>("Prefab/Effect/Bomb_0");
		Eff_Bank["Bomb_1"] = Resources.Load<GameObject>("Prefab/Effect/Bomb_1");
		Eff_Bank["Bomb_2"] = Resources.Load<GameObject>("Prefab/Effect/Bomb_2");
		Eff_Bank["Bomb_3"] = Resources.Load<GameObject>("Prefab/Effect/Bomb_3");
		Eff_Bank["Bomb_4"] = Resources.Load<GameObject>("Prefab/Effect/Bomb_4");
		Eff_Bank["Bomb_5"] = Resources.Load<GameObject>("Prefab/Effect/Bomb_5");
		Eff_Bank["Bomb_6"] = Resources.Load<GameObject>("Prefab/Effect/Bomb_6");
		Eff_Bank["Bomb_7"] = Resources.Load<GameObject>("Prefab/Effect/Bomb_7");
		Eff_Bank["ZombieRange_0"] = Resources.Load<GameObject>("Prefab/Effect/ZombieRange_0");

		// These loads must come before any character is pooled below, because BankObjGet indexes
		// Other_Bank for tagged instances and a missing key throws.
		Other_Bank["LaserTrail"] = Resources.Load<GameObject>("Prefab/Effect/LaserTrail");
		Other_Bank["WeaponHand"] = Resources.Load<GameObject>("Prefab/Other/WeaponHand");
		Other_Bank["StateUIBoss"] = Resources.Load<GameObject>("Prefab/Other/StateUIBoss");
		Other_Bank["ActionIcon"] = Resources.Load<GameObject>("Prefab/Other/ActionIcon");
		Other_Bank["LightFlash"] = Resources.Load<GameObject>("Prefab/Other/LightFlash");
		Other_Bank["Player"] = Resources.Load<GameObject>("Prefab/Other/Player");
		Other_Bank["CompassIcon"] = Resources.Load<GameObject>("Prefab/Other/CompassIcon");
		Other_Bank["AimUIBoss"] = Resources.Load<GameObject>("Prefab/Other/AimUIBoss");
		
		// The third argument is how many instances are created and parked now; for example,
		// DestoryObj gets 3.
		BankObjGet("Other", "DestoryObj", 3);
		BankObjGet("Other", "UsePro", 3);
		BankObjGet("Other", "FireHuman", 10);
		BankObjGet("Other", "SimpleBomb", 10);
		BankObjGet("Other", "Signal", 10);
		BankObjGet("Other", "ZombieRange", 10);
		BankObjGet("Other", "ZombieRangeDefence", 10);
		BankObjGet("Other", "ZombieRangeVirus", 5);

		yield return null;

		for(int a=1; a<=6; a++) {
			// Pools Blood_1 to Blood_6 with 30 instances each, 180 in all.
			BankObjGet("Other", "Blood_" + a.ToString(), 30);
		}

		// 코스튬, 캐릭터
		for(int a=1; a<=Master.BaseData.CostumeData.Count; a++) {
			// The loop starts at 1, so the names run from Player_1 to Player_N, where N is the
			// costume count. Only the prefabs are cached.
			BankObjPre("Costume/InGame", "Player_" + a.ToString(), 1);
			BankObjPre("Costume/Drop", "Drop_Costume_" + a.ToString(), 1);
			BankObjPre("Costume/Menu", "Menu_Costume_" + a.ToString(), 1);
		}
		
		yield return null;
		
		// CharData is indexed 2 to 6, one list per character folder. Normal, Soldier and Trader
		// only cache prefabs, while Zombie (3 each) and Outlaw (2 each) are instantiated ahead of
		// time.
		for(int a=1; a<=Master.BaseData.CharData[2].Count; a++) {
			BankObjPre("Character/Normal", "Normal_" + a.ToString(), 1);
		}

		yield return null;

		for(int a=1; a<=Master.BaseData.CharData[5].Count; a++) {
			BankObjGet("Character/Zombie", "Zombie_" + a.ToString(), 3);
		}

		yield return null;
		
		for(int a=1; a<=Master.BaseData.CharData[3].Count; a++) {
			BankObjGet("Character/Outlaw", "Outlaw_" + a.ToString(), 2);
		}

		yield return null;

		for(int a=1; a<=Master.BaseData.CharData[4].Count; a++) {
			BankObjPre("Character/Soldier", "Soldier_" + a.ToString(), 0);
		}

		yield return null;

		for(int a=1; a<=Master.BaseData.CharData[6].Count; a++) {
			BankObjPre("Character/Trader", "Trader_" + a.ToString(), 1);
		}

		yield return null;
		
		// Indices below 28 get hand, drop and menu objects, and 28 gets only a menu object.
		// Indices 29 to 32 get nothing, and those above 32 get all three again. For example, a =
		// 30 creates nothing, while a = 33 creates 2 hand, 2 drop and 1 menu instance.
		for(int a=1; a<=Master.BaseData.WeaponData.Count; a++) {
			if(a < 28) {
				BankObjGet("Weapon/Hand", "Hand_Weapon_" + a.ToString(), 2);
				BankObjGet("Weapon/Drop", "Drop_Weapon_" + a.ToString(), 2);
				BankObjGet("Weapon/Menu", "Menu_Weapon_" + a.ToString(), 1);

				// These indices also get a larger menu variant, for example Menu_Weapon_12_Big.
				if(a == 12 || a == 13 || a == 14 || a == 22 || a == 23 || a == 24 || a == 25 || a == 26 || a == 27) {
					BankObjGet("Weapon/Menu", "Menu_Weapon_" + a.ToString() + "_Big", 1);
				}
			}else if(a == 28) {
				BankObjGet("Weapon/Menu", "Menu_Weapon_" + a.ToString(), 1);
			}else if(a > 32) {
				BankObjGet("Weapon/Hand", "Hand_Weapon_" + a.ToString(), 2);
				BankObjGet("Weapon/Drop", "Drop_Weapon_" + a.ToString(), 2);
				BankObjGet("Weapon/Menu", "Menu_Weapon_" + a.ToString(), 1);

				if(a == 39 || a == 40 || a == 42 || a == 43 || a == 45) {
					BankObjGet("Weapon/Menu", "Menu_Weapon_" + a.ToString() + "_Big", 1);
				}
			}
		}

		yield return null;

		// 사용 및 드랍 아이템
		for(int a=1; a<=Master.BaseData.UseItemData.Count; a++) {
			// Each use item pools 10 drop instances and 1 menu instance.
			BankObjGet("UseItem/Drop", "Drop_UseItem_" + a.ToString(), 10);
			BankObjGet("UseItem/Menu", "Menu_UseItem_" + a.ToString(), 1);
		}
		
		// 액티브 아이템
		for(int a=1; a<=Master.BaseData.ActiveData.Count; a++) {
			// Index 48 is skipped, so no InGame_ActiveObj_48 pool is created here.
			if(a != 48) {
				BankObjGet("ActiveObj/InGame", "InGame_ActiveObj_" + a.ToString(), 4);
			}
		}
		
		yield return null;

		// Repeated calls add to the same queue, so DoorObj ends with 40 instances. In the loops
		// below, BulletTrail_0 and Bullet_0 end with 140 each and Bullet_1 with 20.
		for(int a=1; a<=2; a++) {
			BankObjGet("Other", "DoorObj", 20);
		}
		
		BankObjGet("Other", "SubwayObj", 5);

		for(int a=1; a<=2; a++) {
			BankObjGet("Effect", "BulletTrail_0", 70);
		}

		for(int a=1; a<=2; a++) {
			BankObjGet("Other", "Bullet_0", 70);
			BankObjGet("Other", "Bullet_1", 10);
		}

		BankObjGet("Other", "Defence_Object", 20);

		yield return null;

		for(int a=1; a<=8; a++) {
			// Journal 1 gets a menu object but no drop object; journals 2 to 8 get both.
			if(a != 1) {
				BankObjGet("UseItem/Drop", "Drop_Journal_" + a.ToString(), 1);
			}

			BankObjGet("UseItem/Menu", "Menu_Journal_" + a.ToString(), 1);
		}

		for(int a=1; a<=5; a++) {
			BankObjGet("UseItem/Menu", "Menu_Achievement_" + a.ToString(), 1);
		}

		yield return null;

		// Common	
		GetMat("Common", "ApocalypseInterior");
		// Which variants GetMat loads depends on the folder, as described at GetMat.
		GetMat("Common", "SimpleApocalypse");
		GetMat("Common", "SimpleAirport");
		GetMat("Common", "SimpleFarm");
		GetMat("Common", "SimpleInteriorsHouses");
		GetMat("Common", "SimpleOfficeInteriors");
		GetMat("Common", "SimpleShopInteriors");
		GetMat("Common", "SimpleTown");
		GetMat("Common", "SimpleTrains");
		GetMat("Common", "SimpleSpace");
		
		GetMat("Common", "SimpleItems");
		GetMat("Common", "Props_mix_A");
		GetMat("Common", "Props_Street");
		GetMat("Common", "SimpleIcons");
		GetMat("Common", "SimpleSpaceInteriors");

		// Outline
		GetMat("Outline", "Key_6");
		GetMat("Outline", "Key_7");
		GetMat("Outline", "Key_8");
		GetMat("Outline", "Key_9");
		GetMat("Outline", "Key_10");
		GetMat("Outline", "Key_11");
		GetMat("Outline", "Key_12");
		GetMat("Outline", "Key_13");
		GetMat("Outline", "Dumpster_A");
		GetMat("Outline", "Dumpster_B");
		GetMat("Outline", "post_Box_a");
		GetMat("Outline", "VendingMachine_A");
		
		yield return null;

		// Building
		GetMat("Building", "Apartment_Damaged_a");
		GetMat("Building", "Apartment_Damaged_b");
		GetMat("Building", "Apartment_Damaged_c");
		GetMat("Building", "Barracks_a");
		GetMat("Building", "Barracks_b");
		GetMat("Building", "Barracks_c");
		GetMat("Building", "Burger_Shop");
		GetMat("Building", "Donut_Shop");
		
		GetMat("Building", "Factory_Green");
		GetMat("Building", "Factory_Red");
		GetMat("Building", "Factory");
		GetMat("Building", "Fire_Station");
		GetMat("Building", "House_Green");
		GetMat("Building", "House_Orange");
		GetMat("Building", "House_Red");
		GetMat("Building", "Icecream_Shop");
		GetMat("Building", "Office_Damaged_a");
		GetMat("Building", "Office_Damaged_b");

		GetMat("Building", "Shop_Damaged_a");
		GetMat("Building", "Shop_Damaged_b");
		GetMat("Building", "Shop_Damaged_c");
		GetMat("Building", "Tent_Medic");
		GetMat("Building", "Tent_Normal");
		GetMat("Building", "Town_Hall");
		GetMat("Building", "GuardTower");
		GetMat("Building", "Petrol_Station");
		GetMat("Building", "Petrol_Station_Fuel");
		GetMat("Building", "Police_Station");

		// Object
		GetMat("Object", "ATM_A");
		GetMat("Object", "ATM_B");
		GetMat("Object", "Mud_Hut");
		GetMat("Object", "PowerBox");
		GetMat("Object", "Signs");
		GetMat("Object", "Fortification");
		GetMat("Object", "Road_Barrier");
		
		yield return null;

		// Sent only after every step above has run, so whatever handles LoadingEnd sees all the
		// banks filled.
		csManager.obj_this.SendMessage("LoadingEnd");
	}

	/// <summary>
	/// Runs MapInit_Co as a coroutine so map prefabs load across frames.
	/// </summary>
	void MapInit() {
		StartCoroutine("MapInit_Co");
	}

	IEnumerator MapInit_Co() {
		// Progress starts at 5 percent. The map loop raises it to at most 60 and the building loop
		// to at most 80.
		int ingame_start = 5;

		for(int a=0; a<Master.BaseData.SmallMapNameList.Count; a++) {
			// Only prefabs are cached here; BankMapObjGet creates the instances later.
			BankObjPre("Map", "Map_" + Master.BaseData.SmallMapNameList[a].ToString(), 0);

			// Random.Range with int bounds excludes the upper bound, so it returns 0 to 5 and the
			// test passes for 3, 4 or 5. About half the maps add one percent, so 20 maps usually
			// end near 15%.
			if(ingame_start < 60 && Random.Range(0, 6) > 2) {
				ingame_start += 1;
			}
			Master.BaseData.load_state = ingame_start.ToString() + "%";

			// Even indices wait two frames and odd ones wait one.
			if(a % 2 == 0) {
				yield return null;
			}

			yield return null;
		}

		for(int a=0; a<Master.BaseData.BuildingIndexList.Count; a++) {
			BankObjPre("Building", "Building_" + Master.BaseData.BuildingIndexList[a].ToString(), 0);

			// Progress updates at a = 0, 8, 16 and so on. Any multiple of 8 is also a multiple of
			// 4, so the inner test always passes and the loop yields once per eight buildings.
			if(a % 8 == 0) {
				if(ingame_start < 80) {
					ingame_start += 1;
				}
				Master.BaseData.load_state = ingame_start.ToString() + "%";
			
				if(a % 4 == 0) {
					yield return null;
				}
			}
		}

		// Progress is set to 80% whatever the counts were, before the end is reported.
		Master.BaseData.load_state = "80%";
		csManager.obj_this.SendMessage("LoadingEnd");
	}

    /// <summary>
    /// Loads the base material plus folder-specific variants from
    /// RealAsset/&lt;folder&gt;/Material. For example, ("Common", "SimpleTown") stores SimpleTown,
    /// SimpleTown_Tran and SimpleTown_Outline. A missing asset is stored as null, because
    /// Resources.Load returns null.
    /// </summary>
    public static void GetMat(string forlder, string file) {
        Mat_Bank[file] = Resources.Load<Material>("RealAsset/" + forlder + "/Material/" + file);
        if (forlder == "Building" || forlder == "Object") Mat_Bank[file + "_Tran"] = Resources.Load<Material>("RealAsset/" + forlder + "/Material/" + file + "_Tran");
        else if (forlder == "Common") {
            Mat_Bank[file + "_Tran"] = Resources.Load<Material>("RealAsset/" + forlder + "/Material/" + file + "_Tran");
            Mat_Bank[file + "_Outline"] = Resources.Load<Material>("RealAsset/" + forlder + "/Material/" + file + "_Outline");
        }else if (forlder == "Outline") {
            Mat_Bank[file + "_Outline"] = Resources.Load<Material>("RealAsset/" + forlder + "/Material/" + file + "_Outline");
        }
	}

	
	/// <summary>
	/// Caches the prefab, makes sure a queue exists, then creates count instances and parks each
	/// one through BankInOut. With count 0, only the prefab and an empty queue are set up.
	/// </summary>
	public static void BankObjGet(string pre_folder, string pre_name, int count) {
		GameObject obj_pre = null;
		if(!Obj_Bank_Pre.ContainsKey(pre_name)) { Obj_Bank_Pre[pre_name] = Resources.Load<GameObject>("Prefab/" + pre_folder + "/" + pre_name); }
		obj_pre = Obj_Bank_Pre[pre_name];
		
		if(!Obj_Bank.ContainsKey(pre_name)) { Obj_Bank[pre_name] = new Queue<GameObject>(); }

		GameObject game_obj = null, temp_children;
		for(int a=0; a<count; a++) {
			game_obj = Instantiate(obj_pre, tr_bank.position, Quaternion.identity) as GameObject;
			game_obj.transform.SetParent(tr_bank);
			game_obj.transform.localScale = new Vector3(1, 1, 1);
			// Instantiate appends "(Clone)", so the instance is renamed so that its name equals
			// its pool key.
			game_obj.name = pre_name;

			if(game_obj.tag == "PLAYER") {
				// The bone path must exist under the first child, or mytr is null and the next
				// Instantiate throws.
				Transform mytr = game_obj.transform.GetChild(0).Find("Hips_jnt/Spine_jnt/Spine_jnt 1/Chest_jnt/Shoulder_Right_jnt/Arm_Right_jnt/Forearm_Right_jnt/Hand_Right_jnt");
				temp_children = Instantiate(Other_Bank["WeaponHand"], mytr.position, Quaternion.identity) as GameObject;
				temp_children.transform.SetParent(mytr);
				temp_children.transform.localScale = new Vector3(1, 1, 1);
				temp_children.transform.localPosition = Vector3.zero;
				temp_children.transform.localEulerAngles = Vector3.zero;
				temp_children.name = Other_Bank["WeaponHand"].name;
				
				temp_children = Instantiate(Other_Bank["LaserTrail"], mytr.position, Quaternion.identity) as GameObject;
				temp_children.transform.SetParent(mytr);
				temp_children.transform.localScale = new Vector3(1, 1, 1);
				temp_children.transform.localPosition = Vector3.zero;
				temp_children.transform.localEulerAngles = Vector3.zero;
				temp_children.name = Other_Bank["LaserTrail"].name;
			}else if(game_obj.tag == "NORMAL" || game_obj.tag == "OUTLAW" || game_obj.tag == "SOLDIER" || game_obj.tag == "ZOMBIE" || game_obj.tag == "TRADER") {
				// 무기 생성
				Transform mytr = game_obj.transform.Find("CharacterObj").GetChild(0).Find("Hips_jnt/Spine_jnt/Spine_jnt 1/Chest_jnt/Shoulder_Right_jnt/Arm_Right_jnt/Forearm_Right_jnt/Hand_Right_jnt");
				temp_children = Instantiate(Other_Bank["WeaponHand"], mytr.position, Quaternion.identity) as GameObject;
				temp_children.transform.SetParent(mytr);
				temp_children.transform.localScale = new Vector3(1, 1, 1);
				temp_children.transform.localPosition = Vector3.zero;
				temp_children.transform.localEulerAngles = Vector3.zero;
				temp_children.name = Other_Bank["WeaponHand"].name;
				
				temp_children = Instantiate(Other_Bank["LaserTrail"], mytr.position, Quaternion.identity) as GameObject;
				temp_children.transform.SetParent(mytr);
				temp_children.transform.localScale = new Vector3(1, 1, 1);
				temp_children.transform.localPosition = Vector3.zero;
				temp_children.transform.localEulerAngles = Vector3.zero;
				temp_children.name = Other_Bank["LaserTrail"].name;
				
				// 라이트 생성
				mytr = game_obj.transform;
				temp_children = Instantiate(Other_Bank["LightFlash"], mytr.position, Quaternion.identity) as GameObject;
				temp_children.transform.SetParent(mytr);
				temp_children.transform.localScale = new Vector3(1, 1, 1);
				// The light sits at a fixed local offset from the character root.
				temp_children.transform.localPosition = new Vector3(-0.5f, 1f, 0.5f);
				temp_children.transform.localEulerAngles = Vector3.zero;
				temp_children.name = Other_Bank["LightFlash"].name;
				
				// 보스 세팅
				mytr = game_obj.transform;
				temp_children = Instantiate(Other_Bank["StateUIBoss"], mytr.position, Quaternion.identity) as GameObject;
				temp_children.transform.SetParent(mytr);
				temp_children.transform.localScale = new Vector3(1, 1, 1);
				// The boss state UI is placed 3 units above the character root.
				temp_children.transform.localPosition = new Vector3(0, 3f, 0);
				temp_children.transform.localEulerAngles = Vector3.zero;
				temp_children.name = Other_Bank["StateUIBoss"].name;
			}

			// Parking deactivates the new instance and moves it into its queue.
			BankInOut(pre_name, 1, game_obj);
		}
	}

	/// <summary>
	/// With inout 1, the object is stripped, parked and queued, and null is returned. With inout 2,
	/// one instance is dequeued and returned. Any other value does nothing and returns null.
	/// Parking requires a queue to exist for name_obj, or the Enqueue throws.
	/// </summary>
	public static GameObject BankInOut(string name_obj, int inout, GameObject obj_this = null) {
		GameObject game_obj = null;

		// Bank에서 가져오는데 남은 것이 없으면 새로 생성 및 셋팅
		if(inout == 2) {
			if(!Obj_Bank.ContainsKey(name_obj) || Obj_Bank[name_obj].Count == 0) {
				// The folder is empty, so this relies on the prefab having been cached earlier in
				// Obj_Bank_Pre under the same name.
				BankObjGet("", name_obj, 1);
			}
		}

		switch(inout) {
		case 1:
			// Removes the per-type behaviour script from the object so that a parked object does
			// not keep it. Destroy takes effect at the end of the frame.
			switch(obj_this.tag) {
			case "PLAYER": break;
			case "NORMAL": if(obj_this.GetComponent<csNormal>() != null) { Destroy(obj_this.GetComponent<csNormal>()); } break;
			case "OUTLAW": if(obj_this.GetComponent<csOutlaw>() != null) { Destroy(obj_this.GetComponent<csOutlaw>()); } break;
			case "SOLDIER": if(obj_this.GetComponent<csSoldier>() != null) { Destroy(obj_this.GetComponent<csSoldier>()); } break;
			case "ZOMBIE":
				if(obj_this.GetComponent<csZombie>() != null) { Destroy(obj_this.GetComponent<csZombie>()); }
				if(obj_this.GetComponent<csZombieDefence>() != null) { Destroy(obj_this.GetComponent<csZombieDefence>()); }
				break;
			case "TRADER": if(obj_this.GetComponent<csTrader>() != null) { Destroy(obj_this.GetComponent<csTrader>()); } break;
			case "DROPOBJ":
			// Drop objects need a child named Obj with at least one child. Their Reddot, Silencer
			// and Laser attachments are switched off before parking.
			if(obj_this.transform.Find("Obj").GetChild(0).transform.Find("Reddot") != null) {
				obj_this.transform.Find("Obj").GetChild(0).transform.Find("Reddot").gameObject.SetActive(false);
			}
			if(obj_this.transform.Find("Obj").GetChild(0).transform.Find("Silencer") != null) {
				obj_this.transform.Find("Obj").GetChild(0).transform.Find("Silencer").gameObject.SetActive(false);
			}
			if(obj_this.transform.Find("Obj").GetChild(0).transform.Find("Laser") != null) {
				obj_this.transform.Find("Obj").GetChild(0).transform.Find("Laser").gameObject.SetActive(false);
			}
			break;
			case "MAP": if(obj_this.GetComponent<csMap>() != null) { Destroy(obj_this.GetComponent<csMap>()); } break;
			}
			
			obj_this.transform.SetParent(tr_bank);
			obj_this.SetActive(false);
			Obj_Bank[name_obj].Enqueue(obj_this);
			break;
		case 2:
			// Never empty at this point, because the check above creates an instance first.
			game_obj = Obj_Bank[name_obj].Dequeue();
			break;
		}

		return game_obj;
	}

	// 뱅크에 프리팹만 넣어놓는 것
	public static void BankObjPre(string pre_folder, string pre_name, int num = 0) {
		if(!Obj_Bank_Pre.ContainsKey(pre_name)) { Obj_Bank_Pre[pre_name] = Resources.Load<GameObject>("Prefab/" + pre_folder + "/" + pre_name); }
	}

	
	
	
	/// <summary>
	/// Creates one map or building instance and parks it. Unlike BankObjGet, it adds no weapon,
	/// light or UI children.
	/// </summary>
	public static void BankMapObjGet(string pre_folder, string pre_name) {
		GameObject obj_pre = null;
		if(!Obj_Bank_Pre.ContainsKey(pre_name)) { Obj_Bank_Pre[pre_name] = Resources.Load<GameObject>("Prefab/" + pre_folder + "/" + pre_name); }
		obj_pre = Obj_Bank_Pre[pre_name];
		
		// 미리 큐 하나 생성
		if(!Obj_Bank.ContainsKey(pre_name)) { Obj_Bank[pre_name] = new Queue<GameObject>(); }
		
		GameObject game_obj = null;
		game_obj = Instantiate(obj_pre, tr_bank.position, Quaternion.identity) as GameObject;
		game_obj.transform.SetParent(tr_bank);
		game_obj.transform.localScale = new Vector3(1, 1, 1);
		game_obj.name = pre_name;
		
		BankMapInOut(pre_name, 1, game_obj);
	}

	public static GameObject BankMapInOut(string name_obj, int inout, GameObject obj_this) {
		GameObject game_obj = null;
		
		// Bank에서 가져오는데 남은 것이 없으면 새로 생성 및 셋팅
		if(inout == 2) {
			// The folder is the name up to the first underscore, so "Map_3" loads Prefab/Map/Map_3
			// and "Building_12" loads Prefab/Building/Building_12.
			if(!Obj_Bank.ContainsKey(name_obj)) { BankMapObjGet(name_obj.Split('_')[0], name_obj); }
			else if(Obj_Bank[name_obj].Count == 0) { BankMapObjGet(name_obj.Split('_')[0], name_obj); }
		}
		
		switch(inout) {
		case 1:
			// Because of the else-if, only csMap is removed when an object has both scripts.
			if(obj_this.GetComponent<csMap>() != null) { Destroy(obj_this.GetComponent<csMap>()); }
			else if(obj_this.GetComponent<csBuilding>() != null) { Destroy(obj_this.GetComponent<csBuilding>()); }
			
			obj_this.transform.SetParent(tr_bank);
			obj_this.SetActive(false);
			// When no queue exists for the name, the object is left inactive under tr_bank without
			// being queued.
			if(Obj_Bank.ContainsKey(name_obj)) { if(null != obj_this) { Obj_Bank[name_obj].Enqueue(obj_this); } }
			break;
		case 2:
			game_obj = Obj_Bank[name_obj].Dequeue();
			break;
		}

		return game_obj;
	}
}
