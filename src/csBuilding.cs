/*
 * Fills a pooled building prefab with characters, items, lights, event triggers and special walls,
 * and writes their state back into the shared game data when the player leaves or the building
 * unloads. Awake caches the child groups and the position of the main door gizmo. NewGen builds a
 * first visit from the gizmos under "New". OldGen rebuilds a later visit from the character and
 * item lists saved in the building record, ageing them by the game time that has passed, and
 * LongTimeGen and InstanceGen add random spawns on top. Collect copies the live characters and
 * items back into that record. ReturnBank does the same, then hands every spawned object, effect,
 * wall and finally the building itself back to the csBank pools.
 */
using System.Collections.Generic;
using Master;
using UnityEngine;

public class csBuilding : MonoBehaviour
{
    // Building types that NPCs walk into through a door (GetBuildingInfo().type 2 and 4)
    public enum Type { GENERAL = 2, BANK = 4 };

    /// <summary>
    /// One shared Vector3Save that this class never writes. It is passed as the starting position
    /// to every NewItem and NewCharacter call. Real positions are set on the spawned transforms and
    /// stored later by Collect, ReturnBank or InstanceGen.
    /// </summary>
    private Master.GameData.Vector3Save v3s = new Master.GameData.Vector3Save();
    /// <summary>
    /// Packs several values into one object[] so they fit the single argument SendMessage allows.
    /// For example, message(obj_this, true) yields {obj_this, true} for the receivers' SetThis
    /// handler.
    /// </summary>
    private object message(params object[] args) { return args; }

    /// <summary>
    /// Cached in Awake and sent to characters through SetThis so they can refer back to this
    /// building.
    /// </summary>
    private GameObject obj_this;
    private Transform tr_this;
    /// <summary>
    /// Child group roots found by name in Awake: Char holds characters, Obj holds items, New holds
    /// the generation gizmos, and Light, Eff and Event hold lights, effects and event triggers.
    /// Only tr_event is null-checked before use; the methods that use the other groups dereference
    /// them directly.
    /// </summary>
    private Transform tr_char;
    private Transform tr_obj;
    private Transform tr_new;
    private Transform tr_light;
    private Transform tr_eff;
    private Transform tr_event;
    /// <summary>
    /// Pool key "Building_" plus the building index. NewGen or OldGen sets it, and ReturnBank uses
    /// it to put this object back into the map pool.
    /// </summary>
    private string name_bank;
    [HideInInspector]
    public string num_mybuilding;

    /// <summary>
    /// Scratch vector reused by the save loops to copy a transform's local position or rotation
    /// into a Vector3Save.
    /// </summary>
    private Vector3 vec_temp;
    /// <summary>
    /// Scratch reference to the child currently being saved or returned. ReturnBank sets it to null
    /// after each pass.
    /// </summary>
    private Transform tr_collet;
    /// <summary>
    /// World position of the first door gizmo with item_index 0 under New. If no such gizmo exists
    /// it stays Vector3.zero, and DoorInGen then searches around the world origin.
    /// </summary>
    private Vector3 vec_doorexit = Vector3.zero;
    /// <summary>
    /// Wall objects spawned by ProWallGen. They are not parented to this building, so this list is
    /// the only way UseProReset can message them and ProWallReturn can return them.
    /// </summary>
    private List<GameObject> obj_wall = new List<GameObject>();

    void Awake()
    {
        // Caches the references that every later method uses, so Awake must have run before
        // NewGen, OldGen or any save or return.
        obj_this = this.gameObject;
        tr_this = this.transform;

        // Transform.Find with a plain name only looks at direct children, so each group must sit
        // directly under the building root.
        tr_char = tr_this.Find("Char");
        tr_obj = tr_this.Find("Obj");
        tr_new = tr_this.Find("New");
		tr_light = tr_this.Find("Light");
        tr_eff = tr_this.Find("Eff");
		tr_event = tr_this.Find("Event");

        // Every child of New must carry a csGenGizmo, because GetComponent is used without a null
        // check. The first door gizmo with item_index 0 wins and the loop stops there.
        for (int i = 0; i < this.transform.Find("New").childCount; i++)
        {
            if (this.transform.Find("New").GetChild(i).GetComponent<csGenGizmo>().itemtype == csGenGizmo.ItemType.Door && this.transform.Find("New").GetChild(i).GetComponent<csGenGizmo>().item_index == 0)
            {
                // A world position, which OldGen later compares with the characters' world
                // positions and DoorInGen uses as its search centre.
                vec_doorexit = this.transform.Find("New").GetChild(i).position;
                break;
            }
        }
    }

    //Generate from Gizmo
    private void NewGen(string num_init)
    {
        // First-visit generation. It records the building key and zeroes the record's time stamp.
        // Each active gizmo under New then becomes a character or an item. Characters already
        // queued in the record are placed at random floor spots. The method ends with lights,
        // events and extras chosen by building index.
        num_mybuilding = num_init;
        name_bank = "Building_" + Use.GetBuildingInfo(num_mybuilding).index;

        // LongTimeGen subtracts this stamp from the total game time and writes the current time
        // back after its pass.
        Use.GetBuildingInfo(num_mybuilding).time = 0;

        // Inactive gizmos are skipped, so disabling a gizmo in the prefab removes that spawn
        // point.
        List<GameObject> obj_newlist = new List<GameObject>();
        for (int i = 0; i < tr_new.childCount; i++)
        {
            if (tr_new.GetChild(i).gameObject.activeSelf)
            {
                obj_newlist.Add(tr_new.GetChild(i).gameObject);
            }
        }

        // Despite its name, this list collects the numbers of items created in this pass. The
        // building-263 check at the end searches it for a journal that was already placed.
        List<string> charlist = new List<string>();

        for (int i = 0; i < obj_newlist.Count; i++)
        {
            // Gizmos whose choice is neither Char nor Item produce nothing.
            csGenGizmo newGimo = obj_newlist[i].GetComponent<csGenGizmo>();

            if (newGimo.choice == csGenGizmo.Choice.Char)
            {
                bool check_dead = false;
                bool check_gen = true;
                // One roll decides both outcomes. 0-9 spawns the character already dead (10%),
                // 10-24 skips it (15%), and 25-99 spawns it alive (75%).
                int prob = UnityEngine.Random.Range(0, 100);
                if (prob < 10)
                {
                    check_dead = true;
                }
                else if (prob >= 10 && prob < 25)
                {
                    check_gen = false;
                }
                // Zombie gizmos with item_index 31 to 35, or exactly 40, override the roll, so
                // they always appear and are never spawned dead.
                if (newGimo.charchoice == csGenGizmo.CharType.Zombie)
                {
                    if (newGimo.item_index >= 31 && newGimo.item_index <= 35)
                    {
                        check_dead = false;
                        check_gen = true;
                    }
                    else if (newGimo.item_index == 40)
                    {
                        check_dead = false;
                        check_gen = true;
                    }
                }


                if (check_gen == true)
                {
                    // The gizmo's CharType value is used directly as the character type number.
                    // That number picks the behaviour component below: 2 csNormal, 3 csOutlaw, 4
                    // csSoldier, 5 csZombie, 6 csTrader.
                    int num_chartype = (int)newGimo.charchoice;
                    int num_sub = newGimo.item_index;
                    // Type 7 is a random pick over 0-199: 0-29 normal (15%), 30-79 outlaw (25%),
                    // 80-84 soldier (2.5%), 85-99 trader (7.5%), 100-199 zombie (50%). For
                    // example, a roll of 90 gives 6, a trader.
                    if (num_chartype == 7)
                    {
                        num_chartype = 5;
                        prob = UnityEngine.Random.Range(0, 200);
                        if (prob < 30)
                        {
                            num_chartype = 2;
                        }
                        else if (prob >= 30 && prob < 80)
                        {
                            num_chartype = 3;
                        }
                        else if (prob >= 80 && prob < 85)
                        {
                            num_chartype = 4;
                        }
                        else if (prob >= 85 && prob < 100)
                        {
                            num_chartype = 6;
                        }
                        else if (prob >= 100)
                        {
                            num_chartype = 5;
                        }
                    }

                    // The gizmo's position local to New is reused unchanged as the position local
                    // to Char. The spawn therefore matches the gizmo only while both groups share
                    // the same local frame.
                    Vector3 vec_init = obj_newlist[i].transform.localPosition;

                    // Creates the character's data record, with the gizmo's item_index as its
                    // subtype. The returned number also names the pooled model.
                    string num_char = GameData.NewCharacter(num_chartype, v3s, num_sub);
                    // Mode 2 takes an object out of the pool under the name built from the new
                    // character number.
                    GameObject obj_chargen = csBank.BankInOut(Use.ItemBankName(1, num_char, 0), 2);
                    obj_chargen.transform.SetParent(tr_char);
                    obj_chargen.transform.localPosition = vec_init;
                    // Yaw is randomised, so a gizmo's own rotation has no effect on characters.
                    obj_chargen.transform.localEulerAngles = new Vector3(0, UnityEngine.Random.Range(0, 360), 0);
                    obj_chargen.transform.localScale = new Vector3(1, 1, 1);
                    // Only type numbers 2 to 6 get a behaviour component.
                    switch (num_chartype)
                    {
                        case 2:
                            obj_chargen.AddComponent<csNormal>();
                            break;
                        case 3:
                            obj_chargen.AddComponent<csOutlaw>();
                            break;
                        case 4:
                            obj_chargen.AddComponent<csSoldier>();
                            break;
                        case 5:
                            obj_chargen.AddComponent<csZombie>();
                            break;
                        case 6:
                            obj_chargen.AddComponent<csTrader>();
                            break;
                    }
                    // The object is activated before messaging because SendMessage does not reach
                    // components on an inactive GameObject.
                    obj_chargen.SetActive(true);
                    // Every spawn path in this class uses this sequence: character number, owning
                    // building with its flag, then SetActive. StartDead, when rolled, comes after
                    // the character is fully set up.
                    obj_chargen.SendMessage("SetCharNum", num_char);
                    obj_chargen.SendMessage("SetThis", message(obj_this, true));
                    obj_chargen.SendMessage("SetActive");

                    if (check_dead == true)
                    {
                        obj_chargen.SendMessage("StartDead", "Null");
                    }
                }
            }
            else if (newGimo.choice == csGenGizmo.Choice.Item)
            {
                // The gizmo's ItemType value becomes the item category: 1 weapon, 2 supplies, 3
                // cloth, 4 active object, 5 door, 6 journal.
                int num_itemtype = (int)newGimo.itemtype;
                int num_sub = newGimo.item_index;
                bool check = true;
                // Only buildings of type 2 or 4 thin out gizmo items. On a 0-99 roll, weapons are
                // kept on 0-45 (46%), supplies on 0-65 (66%) and clothes on 0-50 (51%). Active
                // objects are kept on 0-60 unless their subtype is 40, and door subtype 2 on 0-70.
                // Everything else always spawns.
                if (Use.GetBuildingInfo(num_mybuilding).type == 2 || Use.GetBuildingInfo(num_mybuilding).type == 4)
                {
                    int prob = UnityEngine.Random.Range(0, 100);
                    switch (num_itemtype)
                    {
                        case 1:
                            if (prob > 45)
                            {
                                check = false;
                            }
                            break;
                        case 2:
                            if (prob > 65)
                            {
                                check = false;
                            }
                            break;
                        case 3:
                            if (prob > 50)
                            {
                                check = false;
                            }
                            break;
                        case 4:
                            if (num_sub != 40 && prob > 60)
                            {
                                check = false;
                            }
                            break;
                        case 5:
                            if (num_sub == 2 && prob > 70)
                            {
                                check = false;
                            }
                            break;
                    }
                }

                if (check == true)
                {
                    // The gizmo amount means different things by category: a stack size for
                    // supplies, a BuildingList index for lock doors, packed building indexes for
                    // door subtype 2, and the low part of a journal number.
                    int item_amount = newGimo.item_amout;

                    // Stays empty whenever a category's own gate refuses the item. Every spawn
                    // block and the final list add test for this.
                    string num_item = string.Empty;
                    int item_sub_num = 0;
                    Vector3 vec_init = obj_newlist[i].transform.localPosition;
                    Vector3 vec_rot = obj_newlist[i].transform.localEulerAngles;
                    switch (num_itemtype)
                    {
                        case 1:       //Weapon
                            // Subtype 0 means "pick one": ItemGenNum chooses a weapon subtype. Any
                            // other value names the subtype exactly.
                            if (num_sub == 0)
                            {
                                item_sub_num = GameData.ItemGenNum(num_itemtype, 0);
                            }
                            else
                            {
                                item_sub_num = num_sub;
                            }

                            // Weapons whose data has a nonzero pro value appear only when the GMI
                            // map holds key "501022". Otherwise num_item stays empty and nothing
                            // spawns.
                            if (BaseData.WeaponData[item_sub_num].pro == 0)
                            {
                                num_item = GameData.NewItem(1, v3s, v3s, item_sub_num, 1);
                            }
                            else if (Use.GMI().ContainsKey("501022"))
                            {
                                num_item = GameData.NewItem(1, v3s, v3s, item_sub_num, 1);
                            }

                            // The spawned weapon is parented under Obj at the gizmo's local
                            // position and rotation. Its Animation plays once it is active.
                            if (num_item != string.Empty)
                            {
                                GameObject obj_itemgen = csBank.BankInOut(Use.ItemBankName(2, num_item, 1), 2);
                                obj_itemgen.transform.SetParent(tr_obj);
                                obj_itemgen.transform.localPosition = vec_init;
                                obj_itemgen.transform.localEulerAngles = vec_rot;
                                obj_itemgen.transform.localScale = new Vector3(1, 1, 1);
                                obj_itemgen.SetActive(true);
                                obj_itemgen.GetComponent<Animation>().Play();
                                obj_itemgen.SendMessage("SetDropObjNum", num_item);
                            }
                            break;
                        case 2:       //Supplies
                            // Random supply when the subtype is 0. A roll of 0-6 gives 101, 8-20
                            // gives 102, 21-70 gives 103, 71-85 gives 104, 86-90 gives 105, 91-95
                            // gives 106, and anything else gives 108. ItemGenNum then turns that
                            // value into a concrete subtype; a roll of 50, for example, leads
                            // through 103.
                            if (num_sub == 0)
                            {
                                int prob = UnityEngine.Random.Range(0, 100);
                                int item_type = 0;
                                if (prob < 7)//Sherry
                                {
                                    item_type = 101;
                                }
                                else if (prob > 7 && prob <= 20)//Small bicuit
                                {
                                    item_type = 102;
                                }
                                else if (prob > 20 && prob <= 70)//Bicuit
                                {
                                    item_type = 103;
                                }
                                else if (prob > 70 && prob <= 85)//Soda
                                {
                                    item_type = 104;
                                }
                                else if (prob > 85 && prob <= 90)//Gum
                                {
                                    item_type = 105;
                                }
                                else if (prob > 90 && prob <= 95)//Sweet
                                {
                                    item_type = 106;
                                }
                                else
                                {
                                    item_type = 108;
                                }
                                item_sub_num = GameData.ItemGenNum(num_itemtype, item_type);
                            }
                            else
                            {
                                item_sub_num = num_sub;
                            }
                            // Once past the keep roll, supplies always spawn, with the gizmo
                            // amount as their stack size.
                            num_item = GameData.NewItem(2, v3s, v3s, item_sub_num, item_amount);
                            GameObject obj_itemgensupply = csBank.BankInOut(Use.ItemBankName(2, num_item, 1), 2);
                            obj_itemgensupply.transform.SetParent(tr_obj);
                            obj_itemgensupply.transform.localPosition = vec_init;
                            obj_itemgensupply.transform.localEulerAngles = vec_rot;
                            obj_itemgensupply.transform.localScale = new Vector3(1, 1, 1);
                            obj_itemgensupply.SetActive(true);
                            obj_itemgensupply.GetComponent<Animation>().Play();
                            obj_itemgensupply.SendMessage("SetDropObjNum", num_item);
                            break;
                        case 3:       //Cloth
                            if (num_sub == 0)
                            {
                                // Subtype 0 picks a clothing subtype through ItemGenNum with 50 as
                                // its second argument. The same pro gate as for weapons then
                                // applies.
                                item_sub_num = GameData.ItemGenNum(num_itemtype, 50);
                            }
                            else
                            {
                                item_sub_num = num_sub;
                            }

                            // Cloth data with a nonzero pro value needs the "501022" key too.
                            if (BaseData.CostumeData[item_sub_num].pro == 0)
                            {
                                num_item = GameData.NewItem(3, v3s, v3s, item_sub_num, 1);
                            }
                            else if (Use.GMI().ContainsKey("501022"))
                            {
                                num_item = GameData.NewItem(3, v3s, v3s, item_sub_num, 1);
                            }

                            if (num_item != string.Empty)
                            {
                                GameObject obj_itemgen = csBank.BankInOut(Use.ItemBankName(2, num_item, 1), 2);
                                obj_itemgen.transform.SetParent(tr_obj);
                                obj_itemgen.transform.localPosition = vec_init;
                                obj_itemgen.transform.localEulerAngles = vec_rot;
                                obj_itemgen.transform.localScale = new Vector3(1, 1, 1);
                                obj_itemgen.SetActive(true);
                                obj_itemgen.GetComponent<Animation>().Play();
                                obj_itemgen.SendMessage("SetDropObjNum", num_item);
                            }
                            break;
                        case 4:       //Active
                            // Active objects take the gizmo subtype directly. They use pool
                            // category 4 and SetActiveObjNum instead of the drop-object path, and
                            // they play no Animation.
                            item_sub_num = num_sub;
                            num_item = GameData.NewItem(4, v3s, v3s, item_sub_num, 1);
                            GameObject obj_itemgenact = csBank.BankInOut(Use.ItemBankName(2, num_item, 4), 2);
                            obj_itemgenact.transform.SetParent(tr_obj);
                            obj_itemgenact.transform.localPosition = vec_init;
                            obj_itemgenact.transform.localEulerAngles = vec_rot;
                            obj_itemgenact.transform.localScale = new Vector3(1, 1, 1);
                            obj_itemgenact.SetActive(true);
                            obj_itemgenact.SendMessage("SetActiveObjNum", num_item);

                            // Shelf, reception and fruit-shelf objects get their restock stamp set
                            // to the current total time, so OldGen's restock counts from their
                            // creation.
                            int num_doa2 = Use.GIDA(num_item).index;
                            switch (num_doa2)
                            {
                                case 14://Shelf
                                case 15://Reception
                                case 16://Fruit shelf
                                    Use.GIDA(num_item).time = Use.GetBI().totaltime;
                                    break;
                            }
                            break;
                        case 5:       //Door
                            item_sub_num = num_sub;
                            // What the amount means depends on the door subtype. Subtypes not
                            // listed here leave num_item empty and spawn nothing.
                            switch (item_sub_num)
                            {
                                case 0://Key
                                    num_item = GameData.NewItem(5, v3s, v3s, item_sub_num, item_amount);
                                    break;
                                case 1://Keypad
                                case 3://Electronic card
                                case 4://Voice
                                case 5://Fingerprint
                                case 9://Retina
                                    // Lock-style doors spawn only if BuildingList entry
                                    // item_amount names this building's index as its genname. A
                                    // gizmo whose amount points at another building therefore
                                    // produces no door.
                                    if (BaseData.BuildingList[item_amount].genname == Use.GetBuildingInfo(num_mybuilding).index.ToString())
                                    {
                                        num_item = GameData.NewItem(5, v3s, v3s, item_sub_num, item_amount);
                                    }
                                    break;
                                case 2://Break
                                    // Subtype 2 packs up to five building indexes as two-digit
                                    // pairs in the amount. An amount of 0 spawns nothing.
                                    if (item_amount != 0)
                                    {
                                        // Example: 1203 becomes "0000001203", which splits into
                                        // 00, 00, 00, 12 and 03, so list_temp is [0,0,0,12,3].
                                        string num_tempitemnum = item_amount.ToString("0000000000");
                                        List<int> list_temp = new List<int>();
                                        for (int j = 0; j < 5; j++)
                                        {
                                            list_temp.Add(int.Parse(num_tempitemnum.Substring(j * 2, 2)));
                                        }

                                        int prob = 0;
                                        // Draws a random entry. Zero entries are removed and the
                                        // draw repeated, so [0,0,0,12,3] ends with 12 or 3. If
                                        // every entry is zero the list empties, item_amount ends
                                        // at 0, and no door is made.
                                        do
                                        {
                                            prob = UnityEngine.Random.Range(0, list_temp.Count);
                                            item_amount = list_temp[prob];

                                            if (item_amount != 0)
                                            {
                                                break;
                                            }
                                            else
                                            {
                                                list_temp.RemoveAt(prob);
                                            }

                                        } while (list_temp.Count > 0);

                                        if (item_amount != 0)
                                        {
                                            num_item = GameData.NewItem(5, v3s, v3s, item_sub_num, item_amount);
                                        }
                                    }
                                    break;
                                // Subtype 6 is created and then has building_this cleared on its
                                // door data.
                                case 6:
                                    num_item = GameData.NewItem(5, v3s, v3s, item_sub_num, item_amount);
                                    Use.GIDD(num_item).building_this = string.Empty;
                                    break;
                            }

                            // Doors use pool category 5 and SetDoorNum, with no Animation.
                            if (num_item != string.Empty)
                            {
                                GameObject obj_itemgen = csBank.BankInOut(Use.ItemBankName(2, num_item, 5), 2);
                                obj_itemgen.transform.SetParent(tr_obj);
                                obj_itemgen.transform.localPosition = vec_init;
                                obj_itemgen.transform.localEulerAngles = vec_rot;
                                obj_itemgen.transform.localScale = new Vector3(1, 1, 1);
                                obj_itemgen.SetActive(true);
                                obj_itemgen.SendMessage("SetDoorNum", num_item);
                            }
                            break;
                        case 6:       //Journal
                            item_sub_num = num_sub;
                            // The journal number is subtype times 1000 plus amount. For example,
                            // subtype 302 with amount 62 gives 302062.
                            int num_jurnal = item_sub_num * 1000 + item_amount;
                            // Journals appear only while the tutorial flag is 1. The number must
                            // not yet be in the GJI map, and the journal's data must mark it as
                            // generated (gentype 2) in a building whose index matches this one.
                            if (Use.GetBI().tutorial == 1)
                            {
                                if (!Use.GJI().ContainsKey(num_jurnal.ToString()) && Use.GetJournal(num_jurnal).gentype == 2 && Use.GetJournal(num_jurnal).genname == Use.GetBuildingInfo(num_mybuilding).index.ToString())
                                {
                                    num_item = GameData.NewItem(6, v3s, v3s, item_sub_num, item_amount);
                                }
                            }

                            if (num_item != string.Empty)
                            {
                                GameObject obj_itemgen = csBank.BankInOut(Use.ItemBankName(2, num_item, 1), 2);
                                obj_itemgen.transform.SetParent(tr_obj);
                                obj_itemgen.transform.localPosition = vec_init;
                                obj_itemgen.transform.localEulerAngles = vec_rot;
                                obj_itemgen.transform.localScale = new Vector3(1, 1, 1);
                                obj_itemgen.SetActive(true);
                                obj_itemgen.SendMessage("SetDropObjNum", num_item);
                            }
                            break;
                    }

                    // Every item actually created is remembered for the building-263 journal check
                    // below.
                    if (num_item != string.Empty)
                    {
                        charlist.Add(num_item);
                    }
                }
            }
        }

        // Characters already queued in the building record, rather than placed by gizmos, are put
        // at random floor spots instead of saved positions.
        List<string> list_charnum = Use.GetBuildingInfo(num_mybuilding).charlist;
        if (list_charnum.Count > 0)
        {
            for (int i = 0; i < list_charnum.Count; i++)
            {
                bool check_pos = false;
                Vector3 vec_pos = Vector3.zero;
                Vector3 vec_rot = Vector3.zero;

                int num_trycount = 0;
                do
                {
                    RaycastHit hit_npcgen;
                    // Casts straight down from 50 units above a random point within ±50 on x and z
                    // around the building. The 52-unit ray reaches 2 units below the building's
                    // own height, with no layer mask.
                    if (Physics.Raycast(tr_this.position + new Vector3(UnityEngine.Random.Range(-50f, 50f), 50, UnityEngine.Random.Range(-50f, 50f)), Vector3.down, out hit_npcgen, 52f))
                    {
                        // A hit counts only on layer 8 with no collider from the given mask within
                        // 2.5 units, so characters do not land inside objects. Up to 20 points are
                        // tried.
                        if (hit_npcgen.collider.gameObject.layer == 8 && Physics.OverlapSphere(hit_npcgen.point, 2.5f, 4298240).Length == 0)
                        {
                            check_pos = true;
                            vec_pos = hit_npcgen.point;
                        }
                    }

                    if (check_pos == true)
                    {
                        break;
                    }
                    else
                    {
                        num_trycount++;
                    }

                } while (num_trycount < 20);

                // If 20 tries find no spot, the character is not spawned, but the Clear below
                // still removes it from the record's list.
                if (check_pos)
                {
                    bool check_dead = false;
                    // 4% chance (rolls 0-3) to spawn dead.
                    if (UnityEngine.Random.Range(0, 100) < 4)
                    {
                        check_dead = true;
                    }

                    string num_char = list_charnum[i];
                    Vector3 vec_init = vec_pos;

                    // The type comes from the existing character record, not from a gizmo, and
                    // picks the same components as above.
                    int num_chartype = Use.CCD(num_char).chartype;
                    GameObject obj_chargen = csBank.BankInOut(Use.ItemBankName(1, num_char, 0), 2);
                    obj_chargen.transform.SetParent(tr_char);
                    // Set as a world position because the raycast hit point is in world space.
                    obj_chargen.transform.position = vec_init;
                    obj_chargen.transform.localEulerAngles = new Vector3(0, UnityEngine.Random.Range(0, 360), 0);
                    obj_chargen.transform.localScale = new Vector3(1, 1, 1);
                    switch (num_chartype)
                    {
                        case 2:
                            obj_chargen.AddComponent<csNormal>();
                            break;
                        case 3:
                            obj_chargen.AddComponent<csOutlaw>();
                            break;
                        case 4:
                            obj_chargen.AddComponent<csSoldier>();
                            break;
                        case 5:
                            obj_chargen.AddComponent<csZombie>();
                            break;
                        case 6:
                            obj_chargen.AddComponent<csTrader>();
                            break;
                    }
                    obj_chargen.SetActive(true);
                    obj_chargen.SendMessage("SetCharNum", num_char);
                    obj_chargen.SendMessage("SetThis", message(obj_this, true));
                    obj_chargen.SendMessage("SetActive");

                    if (check_dead == true)
                    {
                        obj_chargen.SendMessage("StartDead", "Null");
                    }
                }
            }
            // The record's list is emptied here. Collect or ReturnBank rebuilds it from the Char
            // children when the player leaves.
            list_charnum.Clear();
        }

        // LightActive dereferences tr_light, so every building needs a Light child.
        LightActive();

        if (tr_event != null)
        {
            EventActive();
        }

        // Extra content tied to specific building index values.
        switch (Use.GetBuildingInfo(num_mybuilding).index)
        {
            case 120:   //Island
            case 269:   //Hospital small
            case 270:   //Hospital Middle
            case 271:   //Hospital middle inside
            case 274:   //Hospital large
                // The island and hospital buildings build their special walls from an optional
                // "Pro" child.
                Transform tr_pro = tr_this.Find("Pro");
                if (tr_pro != null)
                {
                    ProWallGen(tr_pro);
                }
                break;

            case 263:
                bool check_journal = true;
                // Building 263 gets journal 302062 only when the GMI map holds "501035", the
                // journal is not yet in GJI, and none of the items created above is that journal.
                if (Use.GMI().ContainsKey("501035") && !Use.GJI().ContainsKey("302062"))
                {
                    for (int j = 0; j < charlist.Count; j++)
                    {
                        if (Use.GID(charlist[j]).itemtype == 6 && Use.GIDJ(charlist[j]).num == 302062)//Pond4 Ramen Jurnal
                        {
                            check_journal = false;
                            break;
                        }
                    }

                    if (check_journal == true)
                    {
                        // Layout of the InstanceGen argument: [0] command (2 = item), [1] item
                        // type, [2] subtype, [3] amount, [4] local position, [5] local rotation.
                        object[] obj_newitem = new object[]
                        {
                            2,      //Command number for gerneration
                            6,      //Item type (Journal)
                            302,                //Sub type
                            62,                  //Amount
                            new Vector3(6.32f, 0, -7.44f),//Vector3 pos_init
                            new Vector3(0, -25.5f, 0)       //Vector3 rot_init
                        };

                        // InstanceGen applies its own journal filter, so the journal appears only
                        // if its data names this building.
                        InstanceGen(obj_newitem);
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Spawns a pooled "UsePro" wall for each child of Pro whose gizmo index belongs to this
    /// building: 17 for 120, 25 for 269, 26 for 270, 27 or 28 for 271, and 29 for 274. Other
    /// children are ignored. Walls are placed by world position and rotation, are not parented, and
    /// are tracked in obj_wall.
    /// </summary>
    private void ProWallGen(Transform tr_prowall)
    {
        // Walls from an earlier call must already have been handed back through ProWallReturn,
        // since this list is simply emptied.
        obj_wall.Clear();

        for (int i = 0; i < tr_prowall.childCount; i++)
        {
            Transform tr_child = tr_prowall.GetChild(i);

            bool check_wall = false;

            // Each Pro child must carry a csGenGizmo.
            int num_prowall = tr_child.GetComponent<csGenGizmo>().item_index;

            switch (Use.GetBuildingInfo(num_mybuilding).index)
            {
                case 120:   //Island
                    if (num_prowall == 17)
                    {
                        check_wall = true;
                    }
                    break;
                case 269:   //Hospitcal Small
                    if (num_prowall == 25)
                    {
                        check_wall = true;
                    }
                    break;
                case 270:   //Hospitcal Middle
                    if (num_prowall == 26)
                    {
                        check_wall = true;
                    }
                    break;
                case 271:   //Hospital Middle Inside
                    if (num_prowall == 27)
                    {
                        check_wall = true;
                    }
                    if (num_prowall == 28)
                    {
                        check_wall = true;
                    }
                    break;
                case 274:   //Hospital large
                    if (num_prowall == 29)
                    {
                        check_wall = true;
                    }
                    break;
            }

            if (check_wall == true)
            {
                GameObject obj_prowall = csBank.BankInOut("UsePro", 2);
                // World position and rotation are copied from the gizmo because the wall is not
                // parented to the building.
                obj_prowall.transform.position = tr_child.position;

                obj_prowall.transform.eulerAngles = tr_child.eulerAngles;
                obj_prowall.transform.localScale = new Vector3(1, 1, 1);
                obj_prowall.SetActive(true);
                // Passes the gizmo index to the wall's SetWall handler after activation.
                obj_prowall.SendMessage("SetWall", num_prowall);

                obj_wall.Add(obj_prowall);
            }
        }
    }

    /// <summary>
    /// Sends OnOffCheck to every tracked wall. It does nothing when no walls were spawned.
    /// </summary>
    private void UseProReset()
    {
        if (obj_wall.Count > 0)
        {
            for (int i = 0; i < obj_wall.Count; i++)
            {
                obj_wall[i].SendMessage("OnOffCheck");
            }
        }
    }

    /// <summary>
    /// Puts each tracked wall back into the "UsePro" pool using mode 1 with the object, the return
    /// form used throughout this class, and then forgets them.
    /// </summary>
    private void ProWallReturn()
    {
        for (int i = 0; i < obj_wall.Count; i++)
        {
            csBank.BankInOut("UsePro", 1, obj_wall[i]);
        }
        obj_wall.Clear();
    }


    //Gizmo가 없을때
    private void OldGen(string num_init)
    {
        // Revisit path. It rebuilds characters and items from the lists saved in the building
        // record and applies random deaths, wandering, restocking and removals based on elapsed
        // game time. It then runs LongTimeGen for open shops, followed by lights, events and the
        // index-specific extras.
        num_mybuilding = num_init;
        name_bank = "Building_" + Use.GetBuildingInfo(num_mybuilding).index;

        // These are the record's own lists. InstanceGen appends to itemlist later in this method.
        List<string> list_charnum = Use.GetBuildingInfo(num_mybuilding).charlist;
        List<string> list_itemnum = Use.GetBuildingInfo(num_mybuilding).itemlist;

        for (int i = 0; i < list_charnum.Count; i++)
        {
            string num_char = list_charnum[i];
            // Characters whose record no longer exists are skipped.
            if (Use.CCD(num_char) != null)
            {
                bool check_dead = false;
                bool check_moving = false;
                bool check_gen = true;
                int prob = 0;
                // Zombies with index 31-35 skip the death and wander roll, but they are still
                // spawned below.
                if (Use.CCD(num_char).chartype == 5 && (Use.CCDH(num_char).index >= 31 && Use.CCDH(num_char).index <= 35))
                {
                    check_gen = false;
                }
                if (check_gen == true)
                {
                    // Rolls 0-3 (4%) spawn the character dead. Rolls 4-7 (4%) send it out of the
                    // building, but only when map slot [1,1] is loaded.
                    prob = UnityEngine.Random.Range(0, 100);
                    if (prob < 4)
                    {
                        check_dead = true;
                    }
                    else if (prob >= 4 && prob < 8)
                    {
                        if (csManager.mapinfo[1, 1] != null)
                        {
                            check_moving = true;
                        }
                    }
                }

                // GetVector3 returns boxed floats, which are unboxed with (float) casts.
                object[] vec_arr = Use.CCD(num_char).pos.GetVector3();
                Vector3 vec_init = new Vector3((float)vec_arr[0], (float)vec_arr[1], (float)vec_arr[2]);
                int num_chartype = Use.CCD(num_char).chartype;
                GameObject obj_chargen = csBank.BankInOut(Use.ItemBankName(1, num_char, 0), 2);
                obj_chargen.transform.SetParent(tr_char);

                // A saved position within 0.1 units of the origin counts as "no position", so the
                // character is placed beside the main door instead.
                if (vec_init.sqrMagnitude <= 0.01f)
                {
                    // DoorInGen returns a world point. Subtracting the building position and
                    // rotating by its yaw turns it into an offset local to the building.
                    vec_init = DoorInGen(vec_doorexit);
                    vec_init = vec_init - tr_this.position;
                    // The yaw is rounded to whole degrees and integer-divided by 90: 270 gives 3,
                    // 89.6 rounds to 90 and gives 1, and 45 gives 0. Yaws between quarter turns
                    // use the quarter turn at or below them.
                    float rot = Mathf.RoundToInt(tr_this.localEulerAngles.y) / 90;
                    // Each case applies the inverse of the building's quarter-turn yaw to the x/z
                    // offset. For example, with rot 1 a world offset of (3,0,5) becomes (-5,0,3).
                    switch ((int)rot)
                    {
                        case 0:
                            vec_init = new Vector3(vec_init.x, vec_init.y, vec_init.z);
                            break;
                        case 1:
                            vec_init = new Vector3(-vec_init.z, vec_init.y, vec_init.x);
                            break;
                        case 2:
                            vec_init = new Vector3(-vec_init.x, vec_init.y, -vec_init.z);
                            break;
                        case 3:
                            vec_init = new Vector3(vec_init.z, vec_init.y, -vec_init.x);
                            break;
                    }
                }
                // Saved positions are local to Char, matching what Collect stores.
                obj_chargen.transform.localPosition = vec_init;

                obj_chargen.transform.localEulerAngles = new Vector3(0, UnityEngine.Random.Range(0, 360), 0);
                obj_chargen.transform.localScale = new Vector3(1, 1, 1);
                // Up to 21 checks. While the character stands within 2 units of the door exit it
                // is moved to a fresh spot beside the door, so returning characters do not block
                // the doorway. After the last check it keeps whatever spot it has.
                int gen_check = 0;
                do
                {
                    // Compared in world space against the door exit, which Awake stored as a world
                    // position.
                    if (Vector3.Distance(obj_chargen.transform.position, vec_doorexit) <= 2)
                    {
                        vec_init = DoorInGen(vec_doorexit);
                        vec_init = vec_init - tr_this.position;
                        float rot = Mathf.RoundToInt(tr_this.localEulerAngles.y) / 90;
                        switch ((int)rot)
                        {
                            case 0:
                                vec_init = new Vector3(vec_init.x, vec_init.y, vec_init.z);
                                break;
                            case 1:
                                vec_init = new Vector3(-vec_init.z, vec_init.y, vec_init.x);
                                break;
                            case 2:
                                vec_init = new Vector3(-vec_init.x, vec_init.y, -vec_init.z);
                                break;
                            case 3:
                                vec_init = new Vector3(vec_init.z, vec_init.y, -vec_init.x);
                                break;
                        }
                        obj_chargen.transform.localPosition = vec_init;
                    }
                    else
                    {
                        break;
                    }
                    gen_check++;
                } while (gen_check <= 20);

                switch (num_chartype)
                {
                    case 2:
                        obj_chargen.AddComponent<csNormal>();
                        break;
                    case 3:
                        obj_chargen.AddComponent<csOutlaw>();
                        break;
                    case 4:
                        obj_chargen.AddComponent<csSoldier>();
                        break;
                    case 5:
                        obj_chargen.AddComponent<csZombie>();
                        break;
                    case 6:
                        obj_chargen.AddComponent<csTrader>();
                        prob = UnityEngine.Random.Range(0, 100);

                        // Traders get a 15% chance of a random trade proposal from 0 to 4, but
                        // only when their current value is 0 or less.
                        if (prob < 15 && Use.CCDH(num_char).tradeproposal <= 0)
                        {
                            Use.CCDH(num_char).tradeproposal = UnityEngine.Random.Range(0, 5);
                        }
                        break;
                }

                obj_chargen.SetActive(true);
                obj_chargen.SendMessage("SetCharNum", num_char);
                obj_chargen.SendMessage("SetThis", message(obj_this, true));
                obj_chargen.SendMessage("SetActive");

                // Death takes priority. A character rolled as dead never wanders out.
                if (check_dead == true)
                {
                    obj_chargen.SendMessage("StartDead", "Null");
                }
                else if (check_moving == true)
                {
                    // Argument for the map's DoorOut handler: the character's transform and a
                    // random integer offset from -40 to 39 on x and z.
                    object[] obj =
                    {
                        obj_chargen.transform,
                        new Vector3(UnityEngine.Random.Range(-40, 40), 0, UnityEngine.Random.Range(-40, 40))
                    };

                    // Any exception from reaching map slot [1,1] or its map is swallowed, leaving
                    // the character where it is.
                    try
                    {
                        if (csManager.mapinfo[1, 1].map != null)
                        {
                            csManager.mapinfo[1, 1].map.SendMessage("DoorOut", obj);

                        }
                    }
                    catch (System.Exception)
                    {
                    }
                }
            }
        }

        // Reused first as the per-item keep flag and later, reset, as the flag for the
        // index-specific extras.
        bool check = true;

        for (int i = 0; i < list_itemnum.Count; i++)
        {
            string num_item = list_itemnum[i];
            if (Use.GID(num_item) != null)
            {
                int num_itemtype = Use.GID(num_item).itemtype;
                GameObject obj_itemgen = null;
                // Saved position and rotation are both local to Obj.
                object[] vec_arr = Use.GID(num_item).pos.GetVector3();
                Vector3 vec_init = new Vector3((float)vec_arr[0], (float)vec_arr[1], (float)vec_arr[2]);
                vec_arr = Use.GID(num_item).rot.GetVector3();
                Vector3 vec_rot = new Vector3((float)vec_arr[0], (float)vec_arr[1], (float)vec_arr[2]);
                float time = 0;

                check = true;

                //Item generating with the passing of time
                switch (num_itemtype)
                {
                    case 1:     //Weapon

                        // In buildings of type 2 or 4, old weapons may vanish. More than 3600
                        // units of total time must have passed, a draw from 3600-17999 must fall
                        // below the elapsed time, and a 1-in-3 roll must hit. Example: at 7200
                        // elapsed, the draw passes 25% of the time, about 8.3% overall. From 18000
                        // on, only the 1-in-3 roll remains.
                        if (Use.GetBuildingInfo(num_mybuilding).type == 2 || Use.GetBuildingInfo(num_mybuilding).type == 4)
                        {
                            time = Use.GetBI().totaltime - Use.GIDW(num_item).time;

                            if (time > 3600 && UnityEngine.Random.Range(3600, 18000) < time && UnityEngine.Random.Range(0, 3) == 0)
                            {
                                // Removes the item's data and skips spawning. Collect rebuilds the
                                // item list from the Obj children, so the number drops out of the
                                // record at the next save.
                                Use.GIDR(num_item);
                                check = false;
                            }
                        }

                        if (check == false)
                        {
                            break;
                        }

                        obj_itemgen = csBank.BankInOut(Use.ItemBankName(2, num_item, 1), 2);
                        obj_itemgen.transform.SetParent(tr_obj);
                        obj_itemgen.transform.localPosition = vec_init;
                        obj_itemgen.transform.localEulerAngles = vec_rot;
                        obj_itemgen.transform.localScale = new Vector3(1, 1, 1);
                        obj_itemgen.SetActive(true);
                        obj_itemgen.GetComponent<Animation>().Play();
                        obj_itemgen.SendMessage("SetDropObjNum", num_item);
                        break;

                    case 2:     //Supplies

                        // Same ageing as weapons, with a 1-in-2 final roll for supplies.
                        if (Use.GetBuildingInfo(num_mybuilding).type == 2 || Use.GetBuildingInfo(num_mybuilding).type == 4)
                        {
                            time = Use.GetBI().totaltime - Use.GIDU(num_item).time;

                            if (time > 3600 && UnityEngine.Random.Range(3600, 18000) < time && UnityEngine.Random.Range(0, 2) == 0)
                            {
                                Use.GIDR(num_item);
                                check = false;
                            }
                        }

                        if (check == false)
                        {
                            break;
                        }

                        obj_itemgen = csBank.BankInOut(Use.ItemBankName(2, num_item, 1), 2);
                        obj_itemgen.transform.SetParent(tr_obj);
                        obj_itemgen.transform.localPosition = vec_init;
                        obj_itemgen.transform.localEulerAngles = vec_rot;
                        obj_itemgen.transform.localScale = new Vector3(1, 1, 1);
                        obj_itemgen.SetActive(true);
                        obj_itemgen.GetComponent<Animation>().Play();
                        obj_itemgen.SendMessage("SetDropObjNum", num_item);
                        break;

                    case 3:     //Cloth

                        // Same ageing, with a 1-in-4 final roll for clothes.
                        if (Use.GetBuildingInfo(num_mybuilding).type == 2 || Use.GetBuildingInfo(num_mybuilding).type == 4)
                        {
                            time = Use.GetBI().totaltime - Use.GIDC(num_item).time;

                            if (time > 3600 && UnityEngine.Random.Range(3600, 18000) < time && UnityEngine.Random.Range(0, 4) == 0)
                            {
                                Use.GIDR(num_item);
                                check = false;
                            }
                        }

                        if (check == false)
                        {
                            break;
                        }

                        obj_itemgen = csBank.BankInOut(Use.ItemBankName(2, num_item, 1), 2);
                        obj_itemgen.transform.SetParent(tr_obj);
                        obj_itemgen.transform.localPosition = vec_init;
                        obj_itemgen.transform.localEulerAngles = vec_rot;
                        obj_itemgen.transform.localScale = new Vector3(1, 1, 1);
                        obj_itemgen.SetActive(true);
                        obj_itemgen.GetComponent<Animation>().Play();
                        obj_itemgen.SendMessage("SetDropObjNum", num_item);
                        break;

                    case 4:     //Active

                        // Active objects are handled by their data index: shelves restock,
                        // carriers may empty out, and luggage is converted.
                        int num_doa = Use.GIDA(num_item).index;

                        switch (num_doa)
                        {
                            case 14://Shelf
                            case 15://Reception
                            case 16://Fruit shelf
                                // Shelves restock once per load, however long has passed beyond
                                // 3600. Each carried supply's amount grows by one with an 85%
                                // chance at 0, 50% at 1 and 20% at 2, and stops growing from 3 up.
                                // The stamp is then reset to now.
                                time = Use.GetBI().totaltime - Use.GIDA(num_item).time;

                                if (time > 3600)
                                {
                                    for (int j = 0; j < Use.GIDA(num_item).carryitem.Count; j++)
                                    {

                                        switch (Use.GIDU(Use.GIDA(num_item).carryitem[j]).amount)
                                        {
                                            case 0:
                                                if (UnityEngine.Random.Range(0, 100) < 85)
                                                {
                                                    Use.GIDU(Use.GIDA(num_item).carryitem[j]).amount++;
                                                }
                                                break;

                                            case 1:
                                                if (UnityEngine.Random.Range(0, 100) < 50)
                                                {
                                                    Use.GIDU(Use.GIDA(num_item).carryitem[j]).amount++;
                                                }
                                                break;

                                            case 2:
                                                if (UnityEngine.Random.Range(0, 100) < 20)
                                                {
                                                    Use.GIDU(Use.GIDA(num_item).carryitem[j]).amount++;
                                                }
                                                break;
                                        }
                                    }
                                    Use.GIDA(num_item).time = Use.GetBI().totaltime;
                                }
                                break;

                            // A delivery object with nothing left to carry is deleted and not
                            // spawned.
                            case 38://Delivery technician
                                if (Use.GIDA(num_item).carryitem.Count <= 0)
                                {
                                    Use.GIDR(num_item);
                                    num_item = string.Empty;
                                }
                                break;

                            //Shopping Box
                            case 42:
                                // Each carried item gets a 29% chance (rolls 71-99), in list
                                // order. The first hit is deleted and removed from the box, so at
                                // most one item goes per load. A box left empty is then deleted.
                                if (Use.GIDA(num_item).carryitem.Count > 0)
                                {
                                    for (int j = 0; j < Use.GIDA(num_item).carryitem.Count; j++)
                                    {
                                        if (UnityEngine.Random.Range(0, 100) > 70)
                                        {
                                            Use.GIDR(Use.GIDA(num_item).carryitem[j]);
                                            Use.GIDA(num_item).carryitem.Remove(Use.GIDA(num_item).carryitem[j]);
                                            break;
                                        }
                                    }
                                }
                                if (Use.GIDA(num_item).carryitem.Count <= 0)
                                {
                                    Use.GIDR(num_item);
                                    num_item = string.Empty;
                                }
                                break;

                            //Luggage
                            case 17:
                                // Luggage is replaced by a new active object of subtype 42, which
                                // inherits the luggage's carried items and stamp. The luggage
                                // record is deleted. An empty replacement is deleted too, leaving
                                // num_item empty.
                                string num_doa2 = GameData.NewItem(4, v3s, v3s, 42, 1);

                                for (int j = 0; j < Use.GIDA(num_item).carryitem.Count; j++)
                                {
                                    Use.GIDA(num_doa2).carryitem.Add(Use.GIDA(num_item).carryitem[j]);
                                }
                                Use.GIDA(num_doa2).time = Use.GIDA(num_item).time;

                                Use.GIDR(num_item);
                                num_item = string.Empty;

                                if (Use.GIDA(num_doa2).carryitem.Count == 0)
                                {
                                    Use.GIDR(num_doa2);
                                    num_doa2 = string.Empty;
                                }

                                num_item = num_doa2;

                                break;
                        }

                        if (num_item != string.Empty)
                        {
                            // In buildings of type 1 or 3, the surviving active object's stamp is
                            // zeroed.
                            if (Use.GetBuildingInfo(num_mybuilding).type == 1 || Use.GetBuildingInfo(num_mybuilding).type == 3)
                            {
                                Use.GIDA(num_item).time = 0;
                            }
                        }
                        else
                        {
                            // An empty number means the object was deleted above, so nothing is
                            // spawned.
                            break;
                        }

                        obj_itemgen = csBank.BankInOut(Use.ItemBankName(2, num_item, 4), 2);
                        obj_itemgen.transform.SetParent(tr_obj);
                        obj_itemgen.transform.localPosition = vec_init;
                        obj_itemgen.transform.localEulerAngles = vec_rot;
                        obj_itemgen.transform.localScale = new Vector3(1, 1, 1);
                        obj_itemgen.SetActive(true);
                        obj_itemgen.SendMessage("SetActiveObjNum", num_item);
                        // Re-read because luggage has just become subtype 42.
                        num_doa = Use.GIDA(num_item).index;

                        // Carrier objects whose spot holds more than one collider from the given
                        // mask within 2.5 units are moved onto the main door gizmo. This needs an
                        // active door gizmo with item_index 0 under New.
                        if (num_doa == 38 || num_doa == 17 || num_doa == 42)
                        {
                            Collider[] cols = Physics.OverlapSphere(obj_itemgen.transform.position, 2.5f, 4265472);
                            if (cols.Length > 1)
                            {
                                List<GameObject> list_colnew = new List<GameObject>();
                                for (int j = 0; j < tr_new.childCount; j++)
                                {
                                    if (tr_new.GetChild(j).gameObject.activeSelf)
                                    {
                                        list_colnew.Add(tr_new.GetChild(j).gameObject);
                                    }
                                }
                                Transform tr_door = null;
                                for (int j = 0; j < list_colnew.Count; j++)
                                {
                                    if (list_colnew[j].GetComponent<csGenGizmo>().itemtype == csGenGizmo.ItemType.Door && list_colnew[j].GetComponent<csGenGizmo>().item_index == 0)
                                    {
                                        tr_door = list_colnew[j].transform;
                                        break;
                                    }
                                }
                                obj_itemgen.transform.position = tr_door.position;
                            }
                        }
                        break;

                    case 5:     //Door

                        // Saved doors always respawn, with no ageing.
                        obj_itemgen = csBank.BankInOut(Use.ItemBankName(2, num_item, 5), 2);
                        obj_itemgen.transform.SetParent(tr_obj);
                        obj_itemgen.transform.localPosition = vec_init;
                        obj_itemgen.transform.localEulerAngles = vec_rot;
                        obj_itemgen.transform.localScale = new Vector3(1, 1, 1);
                        obj_itemgen.SetActive(true);
                        obj_itemgen.SendMessage("SetDoorNum", num_item);
                        break;

                    case 6:     //Journal

                        // Journals already in the GJI map are not respawned and drop out of the
                        // record at the next save.
                        if (Use.GJI().ContainsKey(Use.GIDJ(num_item).num.ToString()))
                        {
                            break;
                        }

                        obj_itemgen = csBank.BankInOut(Use.ItemBankName(2, num_item, 1), 2);
                        obj_itemgen.transform.SetParent(tr_obj);
                        obj_itemgen.transform.localPosition = vec_init;
                        obj_itemgen.transform.localEulerAngles = vec_rot;
                        obj_itemgen.transform.localScale = new Vector3(1, 1, 1);
                        obj_itemgen.SetActive(true);
                        obj_itemgen.GetComponent<Animation>().Play();
                        obj_itemgen.SendMessage("SetDropObjNum", num_item);
                        break;
                }
            }
        }

        // Only open buildings of type 2 or 4 receive the random spawns for time spent away.
        if (Use.GetBuildingInfo(num_mybuilding).type == 2 || Use.GetBuildingInfo(num_mybuilding).type == 4)
        {
            if (Use.isMBOpen(num_mybuilding))
            {
                LongTimeGen();
            }
        }

        // Runs after items and characters, as in NewGen.
        LightActive();

        if (tr_event != null)
        {
            EventActive();
        }

        // Reset so each index case below starts from "content is missing".
        check = true;

        switch (Use.GetBuildingInfo(num_mybuilding).index)
        {
            case 120:   //Island
                Transform tr_pro = tr_this.Find("Pro");
                if (tr_pro != null)
                {
                    ProWallGen(tr_pro);
                }

                if (Use.GMI().ContainsKey("501027"))//Lullpa (Pro hint)
                {
                    check = false;
                    // The same list instance as before. It now also holds items LongTimeGen just
                    // added through InstanceGen.
                    list_itemnum = Use.GetBuildingInfo(num_mybuilding).itemlist;
                    string num_activeitem = string.Empty;
                    for (int j = 0; j < list_itemnum.Count; j++)
                    {
                        // For the island with GMI key "501027", it looks for an active object
                        // whose data type is 161. If none is found, InstanceGen creates active
                        // subtype 45 at a fixed local spot.
                        if (Use.GID(list_itemnum[j]).itemtype == 4 && Use.GIDA(list_itemnum[j]).type == 161)
                        {
                            num_activeitem = list_itemnum[j];
                            check = true;
                            break;
                        }
                    }
                    if (check == false)
                    {
                        object[] obj_newitem = new object[]
                        {
                            2,      //Command number for gerneration
                            4,      //Item type (Active)
                            45,                //Sub type
                            1,                  //Amount
                            new Vector3(-7.56f, 0.2f, -0.29f),//Vector3 pos_init
                            new Vector3(0, -170, 0)       //Vector3 rot_init
                        };

                        InstanceGen(obj_newitem);
                    }
                }
                break;

            case 147:
                // Building 147 restores journal 308063 when it is neither collected nor among the
                // saved items. InstanceGen still requires the journal's data to name this
                // building.
                if (!Use.GJI().ContainsKey("308063"))
                {
                    List<string> checkarr = Use.GetBuildingInfo(num_mybuilding).itemlist;
                    for (int j = 0; j < checkarr.Count; j++)
                    {
                        if (Use.GID(checkarr[j]).itemtype == 6 && Use.GIDJ(checkarr[j]).num == 308063)//Blinky1 Soviet picture
                        {
                            check = false;
                            break;
                        }
                    }

                    if (check == true)
                    {
                        object[] obj_newitem = new object[]
                        {
                            2,      //Command number for gerneration
                            6,      //Item type (Journal)
                            308,                //Sub type
                            63,                  //Amount
                            new Vector3(2.84f, 0, -12.51f),//Vector3 pos_init
                            new Vector3(0, -105.2f, 0)       //Vector3 rot_init
                        };

                        InstanceGen(obj_newitem);
                    }
                }
                break;

            case 263:
                if (Use.GMI().ContainsKey("501035") && !Use.GJI().ContainsKey("302062"))
                {
                    // The same search as NewGen's building-263 case, but over the saved item list.
                    for (int j = 0; j < list_itemnum.Count; j++)
                    {
                        if (Use.GID(list_itemnum[j]).itemtype == 6 && Use.GIDJ(list_itemnum[j]).num == 302062)//Pond4 Ramen Jurnal
                        {
                            check = false;
                            break;
                        }
                    }

                    if (check == true)
                    {
                        object[] obj_newitem = new object[]
                        {
                            2,      //Command number for gerneration
                            6,      //Item type (Journal)
                            302,                //Sub type
                            62,                  //Amount
                            new Vector3(6.32f, 0, -7.44f),//Vector3 pos_init
                            new Vector3(0, -25.5f, 0)       //Vector3 rot_init
                        };

                        InstanceGen(obj_newitem);
                    }
                }
                break;

            case 122://Military
                for (int j = 0; j < list_itemnum.Count; j++)
                {
                    // Military building 122 gets a door of subtype 9 with amount 299 whenever no
                    // saved door's building_conect points at a building with index 299.
                    if (Use.GID(list_itemnum[j]).itemtype == 5 && Use.GIDD(list_itemnum[j]).building_conect != string.Empty && Use.GetBuildingInfo(Use.GIDD(list_itemnum[j]).building_conect).index == 299)//Prison-Exit
                    {
                        check = false;
                        break;
                    }
                }

                if (check == true)
                {
                    object[] obj_newitem = new object[]
                    {
                        2,      //Command number for gerneration
                        5,      //Item type (Door)
                        9,              //Sub type
                        299,              //Amount
                        new Vector3(2.44f, 0, 2.81f),//Vector3 pos_init
                        new Vector3(0, 180, 0)       //Vector3 rot_init
                    };

                    InstanceGen(obj_newitem);
                }
                break;

            case 269:   //Hospital small
            case 270:   //Hospital Middle
            case 271:   //Hospital Middle inside
            case 274:   //Hospital large
                // Hospitals rebuild their Pro walls on every revisit, because ReturnBank returned
                // them.
                Transform tr_pro2 = tr_this.Find("Pro");
                if (tr_pro2 != null)
                {
                    ProWallGen(tr_pro2);
                }
                break;
        }
    }

    /// <summary>
    /// Lights named Virus_F, Fire, Light and Virus_N are always switched off with Active(false).
    /// Every other child is switched off with a 1-in-3 chance and otherwise sent Reset, so the
    /// lighting varies between visits.
    /// </summary>
    private void LightActive()
    {
        GameObject obj_child = null;
        for (int i = 0; i < tr_light.childCount; i++)
        {
            obj_child = tr_light.GetChild(i).gameObject;
            string name = obj_child.name;
            switch (name)
            {
                case "Virus_F":
                case "Fire":
                case "Light":
                case "Virus_N":
                    obj_child.SendMessage("Active", false);
                    continue;
                default:
                    if (UnityEngine.Random.Range(0, 3) == 0)
                    {
                        obj_child.SendMessage("Active", false);
                    }
                    else
                    {
                        obj_child.SendMessage("Reset");
                    }
                    continue;
            }
        }
    }

    /// <summary>
    /// Each Event child must carry csEvent and a BoxCollider. It is enabled, together with its
    /// collider, only if its journal is generated (gentype 2) in a building whose index matches
    /// this one; otherwise it is disabled.
    /// </summary>
    private void EventActive()
    {
        int num_event = 0;
        GameObject obj_event = null;
        for (int i = 0; i < tr_event.childCount; i++)
        {
            obj_event = tr_event.GetChild(i).gameObject;
            num_event = obj_event.GetComponent<csEvent>().num_myevent;
            if (Use.GetJournal(num_event).gentype == 2 && Use.GetJournal(num_event).genname == Use.GetBuildingInfo(num_mybuilding).index.ToString())
            {
                obj_event.SetActive(true);
                obj_event.GetComponent<BoxCollider>().enabled = true;
            }
            else
            {
                obj_event.SetActive(false);
            }
        }
    }

    //오브젝트가 떠나기전에 회수
    private void Collect()
    {
        // Saves without unloading. The record's lists are rebuilt from the scene, so anything no
        // longer under Char or Obj drops out. Characters keep only their local position, since
        // OldGen re-randomises yaw; items keep local position and rotation.
        Use.GetBuildingInfo(num_mybuilding).charlist.Clear();
        Use.GetBuildingInfo(num_mybuilding).itemlist.Clear();

        //Character collect
        for (int i = 0; i < tr_char.childCount; i++)
        {
            tr_collet = tr_char.GetChild(i);

            // The player may be parented under Char and is never saved into the building.
            if (tr_collet.GetComponent<csPlayer>() != null)
            {
                continue;
            }

            // Characters with a disabled capsule collider are left out of the record. Every Char
            // child must have a CapsuleCollider.
            if (tr_collet.GetComponent<CapsuleCollider>().enabled == false)
            {
                continue;
            }

            string num_char = string.Empty;

            // The first matching behaviour component supplies the character number. A child with
            // none gets an empty number and is not saved.
            if (tr_collet.GetComponent<csNormal>() != null)
            {
                num_char = tr_collet.GetComponent<csNormal>().num_mychar;
            }
            else if (tr_collet.GetComponent<csOutlaw>() != null)
            {
                num_char = tr_collet.GetComponent<csOutlaw>().num_mychar;
            }
            else if (tr_collet.GetComponent<csSoldier>() != null)
            {
                num_char = tr_collet.GetComponent<csSoldier>().num_mychar;
            }
            else if (tr_collet.GetComponent<csZombie>() != null)
            {
                num_char = tr_collet.GetComponent<csZombie>().num_mychar;
            }
            else if (tr_collet.GetComponent<csTrader>() != null)
            {
                num_char = tr_collet.GetComponent<csTrader>().num_mychar;
            }

            // Re-sends the owning building, with flag true, to every remaining child, including
            // ones whose number could not be read.
            tr_collet.SendMessage("SetThis", message(obj_this, true));

            vec_temp = tr_collet.localPosition;

            if (num_char != string.Empty)
            {
                if (Use.CCD(num_char) != null)
                {
                    // Stores the local position, which OldGen reads back as a position under Char.
                    Use.CCD(num_char).pos.SetVector3(vec_temp.x, vec_temp.y, vec_temp.z);

                    Use.GetBuildingInfo(num_mybuilding).charlist.Add(num_char);
                }
            }
        }

        //Item collect
        for (int i = 0; i < tr_obj.childCount; i++)
        {
            tr_collet = tr_obj.GetChild(i);

            string num_item = string.Empty;

            if (tr_collet.GetComponent<csDropObj>() != null)
            {
                num_item = tr_collet.GetComponent<csDropObj>().num_myitem;
            }
            else if (tr_collet.GetComponent<csActveObj>() != null)
            {
                num_item = tr_collet.GetComponent<csActveObj>().num_myitem;
            }
            else if (tr_collet.GetComponent<csDoorObj>() != null)
            {
                num_item = tr_collet.GetComponent<csDoorObj>().num_myitem;
            }

            // Children without a drop, active or door component are not saved.
            if (num_item == string.Empty)
            {
                continue;
            }

            vec_temp = tr_collet.localPosition;
            Use.GID(num_item).pos.SetVector3(vec_temp.x, vec_temp.y, vec_temp.z);
            vec_temp = tr_collet.localEulerAngles;
            Use.GID(num_item).rot.SetVector3(vec_temp.x, vec_temp.y, vec_temp.z);

            Use.GetBuildingInfo(num_mybuilding).itemlist.Add(num_item);
        }
    }

    /// <summary>
    /// Full unload. It saves like Collect, then returns every spawned object, effect, wall and the
    /// building itself to the pools.
    /// </summary>
    private void ReturnBank()
    {
        Use.GetBuildingInfo(num_mybuilding).charlist.Clear();
        Use.GetBuildingInfo(num_mybuilding).itemlist.Clear();

        // Collects everything to hand back, so the returns can happen after both loops.
        List<Transform> list_trcollect = new List<Transform>();

        //Character collect
        for (int i = 0; i < tr_char.childCount; i++)
        {
            tr_collet = tr_char.GetChild(i);

            // GetComponent yields null when the component is absent, and Unity's object-to-bool
            // conversion treats null as false, so this branch handles every non-player child.
            if (tr_collet.GetComponent<csPlayer>() == false)
            {
                string num_char = string.Empty;

                if (tr_collet.GetComponent<csNormal>() != null)
                {
                    num_char = tr_collet.GetComponent<csNormal>().num_mychar;
                }
                else if (tr_collet.GetComponent<csOutlaw>() != null)
                {
                    num_char = tr_collet.GetComponent<csOutlaw>().num_mychar;
                }
                else if (tr_collet.GetComponent<csSoldier>() != null)
                {
                    num_char = tr_collet.GetComponent<csSoldier>().num_mychar;
                }
                else if (tr_collet.GetComponent<csZombie>() != null)
                {
                    num_char = tr_collet.GetComponent<csZombie>().num_mychar;
                }
                else if (tr_collet.GetComponent<csTrader>() != null)
                {
                    num_char = tr_collet.GetComponent<csTrader>().num_mychar;
                }

                // Only characters with an enabled capsule collider are saved, but every non-player
                // child is queued for return.
                if (tr_collet.GetComponent<CapsuleCollider>().enabled == true)
                {
                    vec_temp = tr_collet.localPosition;

                    if (num_char != string.Empty)
                    {
                        if (Use.CCD(num_char) != null)
                        {
                            Use.CCD(num_char).pos.SetVector3(vec_temp.x, vec_temp.y, vec_temp.z);

                            Use.GetBuildingInfo(num_mybuilding).charlist.Add(num_char);
                        }
                    }
                }
                // Returns are deferred to this list and sent after both loops, so no child is
                // handed back while Char and Obj are still being indexed by position.
                list_trcollect.Add(tr_collet);
            }

            tr_collet = null;
        }

        //Item collect
        for (int i = 0; i < tr_obj.childCount; i++)
        {
            tr_collet = tr_obj.GetChild(i);

            list_trcollect.Add(tr_collet);

            string num_item = string.Empty;

            if (tr_collet.GetComponent<csDropObj>() != null)
            {
                num_item = tr_collet.GetComponent<csDropObj>().num_myitem;
            }
            else if (tr_collet.GetComponent<csActveObj>() != null)
            {
                num_item = tr_collet.GetComponent<csActveObj>().num_myitem;

                // Delivery objects (index 38) have their "Obj" child switched back on before going
                // back to the pool.
                if (Use.GIDA(num_item).index == 38)
                {
                    tr_collet.transform.Find("Obj").gameObject.SetActive(true);
                }
            }
            else if (tr_collet.GetComponent<csDoorObj>() != null)
            {
                num_item = tr_collet.GetComponent<csDoorObj>().num_myitem;
            }

            if (num_item != string.Empty)
            {
                vec_temp = tr_collet.localPosition;
                Use.GID(num_item).pos.SetVector3(vec_temp.x, vec_temp.y, vec_temp.z);
                vec_temp = tr_collet.localEulerAngles;
                Use.GID(num_item).rot.SetVector3(vec_temp.x, vec_temp.y, vec_temp.z);

                Use.GetBuildingInfo(num_mybuilding).itemlist.Add(num_item);
            }
            else
            {
                // Numberless helpers with these names get ReturnBank straight away and are taken
                // off the batch. Other numberless children stay in the batch and are returned
                // without being saved.
                switch (tr_collet.name)
                {
                    case "SimpleBomb":
                    case "Signal":
                    case "ZombieRange":
                        list_trcollect.Remove(tr_collet);
                        tr_collet.SendMessage("ReturnBank");
                        break;
                }
            }

            tr_collet = null;
        }

        //Return Bank
        for (int i = 0; i < list_trcollect.Count; i++)
        {
            list_trcollect[i].SendMessage("ReturnBank");
        }

        // Effects are copied to a list before returning for the same reason as list_trcollect.
        if (tr_eff.childCount > 0)
        {
            List<GameObject> list_eff = new List<GameObject>();

            for (int i = 0; i < tr_eff.childCount; i++)
            {
                list_eff.Add(tr_eff.GetChild(i).gameObject);
            }

            for (int i = 0; i < list_eff.Count; i++)
            {
                // Names containing "Clone" are copies Unity created through Instantiate, and they
                // are destroyed. All others go back to the map pool under their own name.
                if (!list_eff[i].name.Contains("Clone"))
                {
                    csBank.BankMapInOut(list_eff[i].name, 1, list_eff[i]);
                }
                else
                {
                    Destroy(list_eff[i]);
                }
            }
        }

        if (obj_wall.Count > 0)
        {
            ProWallReturn();
        }

        // The building goes back to the map pool last, after all its contents.
        csBank.BankMapInOut(name_bank, 1, obj_this);
    }

    /// <summary>
    /// Tries up to 100 random spots within ±50 of the building. Mask 256 selects only layer 8, the
    /// floor layer the other searches test by hand. A spot needs nothing from the given mask within
    /// 2.5 units. Returns {check, position}, where the position stays at the building's own
    /// position if no spot is found.
    /// </summary>
    private object[] RePos()
    {
        bool check = false;
        Vector3 vec_pos = this.transform.position;
        Vector3 vec_rot = Vector3.zero;

        int num_trycount = 0;
        do
        {
            RaycastHit hit_npcgen;
            if (Physics.Raycast(this.transform.position + new Vector3(UnityEngine.Random.Range(-50f, 50f), 50, UnityEngine.Random.Range(-50f, 50f)), Vector3.down, out hit_npcgen, 52f, 256))
            {
                if (Physics.OverlapSphere(hit_npcgen.point, 2.5f, 71168).Length == 0)
                {
                    vec_pos = hit_npcgen.point;
                    break;
                }
            }

            num_trycount++;

        } while (num_trycount < 100);

        return new object[] { check, vec_pos };
    }

    //Time passes in the building
    private void LongTimeGen()
    {
        // Quarter turns of the building's yaw, computed as in OldGen.
        float rot = Mathf.RoundToInt(this.transform.localEulerAngles.y) / 90;

        // Total time elapsed since the record's stamp, with a negative difference clamped to 0.
        int time = Use.GetBI().totaltime - Use.GetBuildingInfo(num_mybuilding).time;
        if (time < 0)
        {
            time = 0;
        }
        // One spawn attempt per 600 units elapsed, capped at 6. For example, 1500 gives 2, and
        // 3600 or more gives 6.
        int num_trycount = time / (60 * 10);
        if (num_trycount > 6)
        {
            num_trycount = 6;
        }
        for (int i = 0; i < num_trycount; i++)
        {
            bool check = false;
            Vector3 vec_init = Vector3.zero;
            Vector3 vec_pos = Vector3.zero;

            int num_trycount2 = 0;
            // Up to 20 floor searches per attempt, using the same test as NewGen's queued
            // characters. An attempt that finds no spot spawns nothing.
            do
            {
                RaycastHit hit_npcgen;
                if (Physics.Raycast(this.transform.position + new Vector3(UnityEngine.Random.Range(-50f, 50f), 50, UnityEngine.Random.Range(-50f, 50f)), Vector3.down, out hit_npcgen, 52f, 256))
                {
                    if (Physics.OverlapSphere(hit_npcgen.point, 2.5f, 4298240).Length == 0)
                    {
                        check = true;
                        vec_init = hit_npcgen.point;
                    }
                }

                if (check == true)
                {
                    break;
                }
                else
                {
                    num_trycount2++;
                }

            } while (num_trycount2 < 20);

            if (check)
            {
                object[] obj_new = new object[6];

                int num_chartype = 0;
                int num_type = 0;
                int num_sub = 0;
                int num_amount = 0;

                // Converts the world hit point into a building-local offset with the same
                // quarter-turn rotation as OldGen.
                vec_init = vec_init - this.transform.position;

                Vector3 vec_pos2 = Vector3.zero;
                switch ((int)rot)
                {
                    case 0:
                        vec_pos2 = new Vector3(vec_init.x, vec_init.y, vec_init.z);
                        break;
                    case 1:
                        vec_pos2 = new Vector3(-vec_init.z, vec_init.y, vec_init.x);
                        break;
                    case 2:
                        vec_pos2 = new Vector3(-vec_init.x, vec_init.y, -vec_init.z);
                        break;
                    case 3:
                        vec_pos2 = new Vector3(vec_init.z, vec_init.y, -vec_init.x);
                        break;
                }

                Vector3 vec_rot = Vector3.zero;

                int num_prob = 0;
                // Difficulty 0-1, 2, 3 and 4 shifts a 0-99 roll by 0, 10, 20 and 30. Any other
                // difficulty leaves it at 0, which always yields an item. Rolls above 80 spawn a
                // character: 19% at difficulty 0-1, and 29%, 39% and 49% at 2, 3 and 4.
                switch (Use.GetBI().difficulty)
                {
                    case 0:
                    case 1:
                        num_prob = UnityEngine.Random.Range(0, 100);
                        break;
                    case 2:
                        num_prob = UnityEngine.Random.Range(0, 100);
                        num_prob += 10;
                        break;
                    case 3:
                        num_prob = UnityEngine.Random.Range(0, 100);
                        num_prob += 20;
                        break;
                    case 4:
                        num_prob = UnityEngine.Random.Range(0, 100);
                        num_prob += 30;
                        break;
                }

                if (num_prob > 80)  //Character
                {
                    num_chartype = 1;
                    // Character type roll: 0-19 normal, 20-39 outlaw, 40-49 soldier, 50-84 zombie,
                    // 85-99 trader.
                    int prob = UnityEngine.Random.Range(0, 100);
                    if (prob < 20)
                    {
                        num_type = 2;
                    }
                    else if (prob >= 20 && prob < 40)
                    {
                        num_type = 3;
                    }
                    else if (prob >= 40 && prob < 50)
                    {
                        num_type = 4;
                    }
                    else if (prob >= 50 && prob < 85)
                    {
                        num_type = 5;
                    }
                    else if (prob >= 85)
                    {
                        num_type = 6;
                    }
                }
                else
                {
                    // Otherwise command 2 spawns a random weapon, supply or cloth (types 1-3,
                    // since the upper bound is excluded). It uses subtype 0, so InstanceGen picks
                    // the concrete subtype, amount 0, and a random yaw.
                    num_chartype = 2;
                    num_type = UnityEngine.Random.Range(1, 4);
                    vec_rot = new Vector3(0, UnityEngine.Random.Range(0f, 360f), 0);
                }
                // Characters get a zero rotation here, which InstanceGen replaces with a random
                // yaw.
                obj_new[0] = num_chartype;
                obj_new[1] = num_type;
                obj_new[2] = num_sub;
                obj_new[3] = num_amount;
                obj_new[4] = vec_pos2;
                obj_new[5] = vec_rot;

                InstanceGen(obj_new);
            }
        }

        // Restamps the record, so time already turned into spawns is not counted again on the next
        // visit.
        Use.GetBuildingInfo(num_mybuilding).time = Use.GetBI().totaltime;
    }

    /// <summary>
    /// Spawns one character (command 1) or one item (command 2) from a six-slot array at a
    /// building-local position and rotation. Unlike NewGen, it applies no pro gate to weapons and
    /// clothes. Journals must be generated in this building and not yet collected. Created items
    /// are written into the record's item list; characters are not listed until the next save.
    /// </summary>
    private void InstanceGen(object[] obj)
    {
        int num_command = (int)obj[0];

        //Character generating
        if (num_command == 1)
        {
            int num_chartype = (int)obj[1];
            int num_sub = (int)obj[2];
            Vector3 vec_init = (Vector3)obj[4];
            Vector3 vec_rot = (Vector3)obj[5];
            // A rotation with a squared length of 0.1 or less counts as unset and becomes a random
            // yaw.
            if (vec_rot.sqrMagnitude <= 0.1f)
            {
                vec_rot.y = UnityEngine.Random.Range(0, 360);
            }

            //Add NPC in the building
            int num_ctype = num_chartype;
            Vector3 vec_gencpos = vec_init;
            // The new character record starts from the shared empty position; the spawned
            // transform carries the real one.
            string num_char = GameData.NewCharacter(num_ctype, v3s, num_sub);

            GameObject obj_chargen = csBank.BankInOut(Use.ItemBankName(1, num_char, 0), 2);
            obj_chargen.transform.SetParent(tr_char);
            obj_chargen.transform.localPosition = vec_gencpos;
            obj_chargen.transform.localEulerAngles = vec_rot;
            obj_chargen.transform.localScale = new Vector3(1, 1, 1);
            switch (num_ctype)
            {
                case 2:
                    obj_chargen.AddComponent<csNormal>();
                    break;
                case 3:
                    obj_chargen.AddComponent<csOutlaw>();
                    break;
                case 4:
                    obj_chargen.AddComponent<csSoldier>();
                    break;
                case 5:
                    obj_chargen.AddComponent<csZombie>();
                    break;
                case 6:
                    obj_chargen.AddComponent<csTrader>();
                    break;
            }
            obj_chargen.SetActive(true);
            obj_chargen.SendMessage("SetCharNum", num_char);
            // Unlike the other spawn paths in this class, the flag sent with SetThis here is
            // false.
            obj_chargen.SendMessage("SetThis", message(obj_this, false));
            obj_chargen.SendMessage("SetActive");
        }

        //Item generating
        if (num_command == 2)
        {
            int num_itemtype = (int)obj[1];
            int num_sub = (int)obj[2];
            int itemamount = (int)obj[3];
            Vector3 vec_init = (Vector3)obj[4];
            Vector3 vec_rot = (Vector3)obj[5];

            int num_type = num_itemtype;
            int num_sub2 = num_sub;
            int num_itemamount = itemamount;
            string num_itemgen = string.Empty;
            int num_subitem2 = 0;
            GameObject obj_itemgen = null;
            Vector3 vec_init2 = vec_init;
            Vector3 vec_rot2 = vec_rot;
            switch (num_type)
            {
                case 1://Weapon
                    // Subtype 0 picks a random weapon subtype, as in NewGen, but without the pro
                    // gate.
                    if (num_sub2 == 0)
                    {
                        num_subitem2 = GameData.ItemGenNum(num_type, 0);
                    }
                    else
                    {
                        num_subitem2 = num_sub2;
                    }
                    num_itemgen = GameData.NewItem(1, v3s, v3s, num_subitem2, 1);

                    obj_itemgen = csBank.BankInOut(Use.ItemBankName(2, num_itemgen, 1), 2);
                    obj_itemgen.transform.SetParent(tr_obj);
                    obj_itemgen.transform.localPosition = vec_init2;
                    obj_itemgen.transform.localEulerAngles = vec_rot2;
                    obj_itemgen.transform.localScale = new Vector3(1, 1, 1);
                    obj_itemgen.SetActive(true);
                    obj_itemgen.GetComponent<Animation>().Play();
                    obj_itemgen.SendMessage("SetDropObjNum", num_itemgen);
                    break;

                case 2://Supplies
                    // Same supply table as NewGen's. The amount comes from slot 3, which
                    // LongTimeGen leaves at 0.
                    if (num_sub2 == 0)
                    {
                        int prob = UnityEngine.Random.Range(0, 100);
                        int item_type = 0;
                        if (prob < 7)//Sherry
                        {
                            item_type = 101;
                        }
                        else if (prob > 7 && prob <= 20)//Small bicuit
                        {
                            item_type = 102;
                        }
                        else if (prob > 20 && prob <= 70)//Bicuit
                        {
                            item_type = 103;
                        }
                        else if (prob > 70 && prob <= 85)//Soda
                        {
                            item_type = 104;
                        }
                        else if (prob > 85 && prob <= 90)//Gum
                        {
                            item_type = 105;
                        }
                        else if (prob > 90 && prob <= 95)//Sweet
                        {
                            item_type = 106;
                        }
                        else
                        {
                            item_type = 108;
                        }
                        num_subitem2 = GameData.ItemGenNum(num_type, item_type);
                    }
                    else
                    {
                        num_subitem2 = num_sub2;
                    }
                    num_itemgen = GameData.NewItem(2, v3s, v3s, num_subitem2, num_itemamount);
                    obj_itemgen = csBank.BankInOut(Use.ItemBankName(2, num_itemgen, 1), 2);
                    obj_itemgen.transform.SetParent(tr_obj);
                    obj_itemgen.transform.localPosition = vec_init2;
                    obj_itemgen.transform.localEulerAngles = vec_rot2;
                    obj_itemgen.transform.localScale = new Vector3(1, 1, 1);
                    obj_itemgen.SetActive(true);
                    obj_itemgen.GetComponent<Animation>().Play();
                    obj_itemgen.SendMessage("SetDropObjNum", num_itemgen);
                    break;

                case 3://Cloth
                    if (num_sub2 == 0)
                    {
                        num_subitem2 = GameData.ItemGenNum(num_type, 50);
                    }
                    else
                    {
                        num_subitem2 = num_sub2;
                    }
                    num_itemgen = GameData.NewItem(3, v3s, v3s, num_subitem2, 1);
                    obj_itemgen = csBank.BankInOut(Use.ItemBankName(2, num_itemgen, 1), 2);
                    obj_itemgen.transform.SetParent(tr_obj);
                    obj_itemgen.transform.localPosition = vec_init2;
                    obj_itemgen.transform.localEulerAngles = vec_rot2;
                    obj_itemgen.transform.localScale = new Vector3(1, 1, 1);
                    obj_itemgen.SetActive(true);
                    obj_itemgen.GetComponent<Animation>().Play();
                    obj_itemgen.SendMessage("SetDropObjNum", num_itemgen);
                    break;

                case 4://Active
                    num_subitem2 = num_sub2;
                    num_itemgen = GameData.NewItem(4, v3s, v3s, num_subitem2, 1);
                    obj_itemgen = csBank.BankInOut(Use.ItemBankName(2, num_itemgen, 4), 2);
                    obj_itemgen.transform.SetParent(tr_obj);
                    obj_itemgen.transform.localPosition = vec_init2;
                    obj_itemgen.transform.localEulerAngles = vec_rot2;
                    obj_itemgen.transform.localScale = new Vector3(1, 1, 1);
                    obj_itemgen.SetActive(true);
                    obj_itemgen.SendMessage("SetActiveObjNum", num_itemgen);
                    break;

                case 5://Door
                    num_subitem2 = num_sub2;
                    // Door subtypes all go through here unchecked, with the amount passed straight
                    // into the door data.
                    num_itemgen = GameData.NewItem(5, v3s, v3s, num_subitem2, num_itemamount);
                    obj_itemgen = csBank.BankInOut(Use.ItemBankName(2, num_itemgen, 5), 2);
                    obj_itemgen.transform.SetParent(tr_obj);
                    obj_itemgen.transform.localPosition = vec_init2;
                    obj_itemgen.transform.localEulerAngles = vec_rot2;
                    obj_itemgen.transform.localScale = new Vector3(1, 1, 1);
                    obj_itemgen.SetActive(true);
                    obj_itemgen.SendMessage("SetDoorNum", num_itemgen);
                    break;

                case 6://Journal
                    num_subitem2 = num_sub2;
                    int num_jurnal = num_subitem2 * 1000 + num_itemamount;
                    // genname goes through int.Parse, so a non-numeric genname throws here. It is
                    // then compared with the building index as a number, and the journal must not
                    // be in GJI yet.
                    if (Use.GetJournal(num_jurnal).gentype == 2 && int.Parse(Use.GetJournal(num_jurnal).genname) == Use.GetBuildingInfo(num_mybuilding).index && !Use.GJI().ContainsKey(num_jurnal.ToString()))
                    {
                        num_itemgen = GameData.NewItem(6, v3s, v3s, num_subitem2, num_itemamount);
                        obj_itemgen = csBank.BankInOut(Use.ItemBankName(2, num_itemgen, 1), 2);
                        obj_itemgen.transform.SetParent(tr_obj);
                        obj_itemgen.transform.localPosition = vec_init2;
                        obj_itemgen.transform.localEulerAngles = vec_rot2;
                        obj_itemgen.transform.localScale = new Vector3(1, 1, 1);
                        obj_itemgen.SetActive(true);
                        obj_itemgen.SendMessage("SetDropObjNum", num_itemgen);
                    }
                    break;
            }

            // A journal that fails the filter leaves num_itemgen empty, and nothing is recorded.
            if (num_itemgen != string.Empty)
            {
                // Records the local position only. Collect stores the rotation at the next save.
                vec_temp = obj_itemgen.transform.localPosition;
                Use.GID(num_itemgen).pos.SetVector3(vec_temp.x, vec_temp.y, vec_temp.z);
                Use.GetBuildingInfo(num_mybuilding).itemlist.Add(num_itemgen);
            }
        }

    }

    //Tutorial
    private void JournalGen(object[] obj)
    {
        // Places a journal (type 6) at the given local spot without any of InstanceGen's checks.
        // Other commands and types are ignored, and the item joins the record's list at the next
        // save.
        int num_command = (int)obj[0];

        if (num_command == 2)
        {
            int num_itemtype = (int)obj[1];
            int num_sub = (int)obj[2];
            int itemamount = (int)obj[3];
            Vector3 vec_init = (Vector3)obj[4];
            Vector3 vec_rot = (Vector3)obj[5];

            int num_type = num_itemtype;
            int num_sub2 = num_sub;
            int num_itemamount = itemamount;
            string num_itemgen = string.Empty;
            int num_subitem2 = 0;
            GameObject obj_itemgen = null;
            Vector3 vec_init2 = vec_init;
            Vector3 vec_rot2 = vec_rot;
            num_subitem2 = num_sub2;

            if (num_type == 6)
            {
                num_itemgen = GameData.NewItem(6, v3s, v3s, num_subitem2, num_itemamount);
                obj_itemgen = csBank.BankInOut(Use.ItemBankName(2, num_itemgen, 1), 2);
                obj_itemgen.transform.SetParent(tr_obj);
                obj_itemgen.transform.localPosition = vec_init2;
                obj_itemgen.transform.localEulerAngles = vec_rot2;
                obj_itemgen.transform.localScale = new Vector3(1, 1, 1);
                obj_itemgen.SetActive(true);
                obj_itemgen.SendMessage("SetDropObjNum", num_itemgen);
            }
        }
    }

    //NPC random generation
    private void NPCGenRandom(int num_chartype)
    {
        // Spawns one character of the given type at a random free floor spot around the building.
        // It tries up to 21 times, returns after the first success, and spawns nothing if every
        // try fails.
        int num_trycount = 0;
        bool check_gen = false;
        Vector3 vec_npcpos = Vector3.zero;
        Vector3 vec_npcrot = Vector3.zero;
        do
        {
            RaycastHit hit_npcgen;
            if (Physics.Raycast(this.transform.position + new Vector3(UnityEngine.Random.Range(-50f, 50f), 50, UnityEngine.Random.Range(-50f, 50f)), Vector3.down, out hit_npcgen, 52f, 256))
            {
                if (Physics.OverlapSphere(hit_npcgen.point, 2.5f, 4298240).Length == 0)
                {
                    check_gen = true;
                    vec_npcpos = hit_npcgen.point;
                }
            }

            if (check_gen)
            {
                // The world hit point is also stored as the new character's starting position.
                GameData.Vector3Save vec_new = new GameData.Vector3Save();
                vec_new.SetVector3(vec_npcpos.x, vec_npcpos.y, vec_npcpos.z);

                string num_npc = GameData.NewCharacter(num_chartype, vec_new, 0);
                GameObject obj_chargen = csBank.BankInOut(Use.ItemBankName(1, num_npc, 0), 2);
                obj_chargen.transform.SetParent(tr_char);
                // The world hit point is set as the world position, because the raycast point is
                // in world space.
                obj_chargen.transform.position = vec_npcpos;
                obj_chargen.transform.localScale = new Vector3(1, 1, 1);
                obj_chargen.transform.localEulerAngles = new Vector3(0, UnityEngine.Random.Range(0, 360), 0);
                switch (num_chartype)
                {
                    case 2:
                        obj_chargen.AddComponent<csNormal>();
                        break;
                    case 3:
                        obj_chargen.AddComponent<csOutlaw>();
                        break;
                    case 4:
                        obj_chargen.AddComponent<csSoldier>();
                        break;
                    case 5:
                        obj_chargen.AddComponent<csZombie>();
                        break;
                    case 6:
                        obj_chargen.AddComponent<csTrader>();
                        break;
                }
                obj_chargen.SetActive(true);
                // No SetThis is sent on this path, unlike the building's other spawns.
                obj_chargen.SendMessage("SetCharNum", num_npc);
                obj_chargen.SendMessage("SetActive");

                return;
            }
            else
            {
                num_trycount++;
            }

        } while (num_trycount <= 20);
    }

    //Survival style
    private void SetLife()
    {
        // Broadcasts SetLifeStateOption to Char and all its descendants, only when Char has
        // children.
        if (tr_char.childCount > 0)
        {
            tr_char.BroadcastMessage("SetLifeStateOption");
        }
    }

    //Generate in the door (Spirit, demon, NPC generation)
    private Vector3 DoorInGen(Vector3 vec_door)
    {
        // Searches around a door for a free floor point. The half-width of the square starts at 4
        // and grows by 1 after each miss. Offsets are integers, and Random.Range on ints excludes
        // the top, so the first pass covers -4 to 3. A hit must be on layer 8 with nothing from
        // the mask within 1.5 units.
        Vector3 vec_return = Vector3.zero;

        int num_height = 4;
        bool check = false;
        Vector3 vec_pos = Vector3.zero;
        Vector3 vec_rot = Vector3.zero;

        do
        {
            RaycastHit hit_npcgen;
            if (Physics.Raycast(vec_door + new Vector3(UnityEngine.Random.Range(-num_height, num_height), 50, UnityEngine.Random.Range(-num_height, num_height)), Vector3.down, out hit_npcgen, 52f))
            {
                if (hit_npcgen.collider.gameObject.layer == 8 && Physics.OverlapSphere(hit_npcgen.point, 1.5f, 4298240).Length == 0)
                {
                    check = true;
                    vec_pos = hit_npcgen.point;
                }
            }

            // Once the width passes 40, the door position itself is used, so the loop always ends
            // after at most 38 casts. This replaces even a successful hit on that last pass.
            if (num_height > 40)
            {
                check = true;
                vec_pos = vec_door;
            }

            if (check)
            {
                vec_return = vec_pos;
                break;
            }

            num_height++;
        } while (true);

        // A world position, which callers must convert before using it as a local one.
        return vec_return;
    }
}
