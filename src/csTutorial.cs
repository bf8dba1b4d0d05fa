/*
 * Runs a scripted tutorial as a chain of numbered steps held in num_stat. TutorialInit hides most
 * HUD pieces. ActiveTutoFirst starts the opening cut scene, and CutSceneClose, CloseTuto and
 * Update move the chain on by calling ActiveTuto. Its coroutine increments num_stat, pauses game
 * time, places the highlight spot and text, and reveals the HUD piece being taught. num_inputstat
 * gates the flow: 0 while a panel is being built, 1 once it can be closed, and 2 while the player
 * moves freely and Update checks position thresholds. On the last panel TutorialClear re-enables
 * HUD pieces and removes this component.
 */
using UnityEngine;
using System.Collections;

public class csTutorial : MonoBehaviour
{
    GameObject obj_info;
    GameObject obj_sit;
    GameObject obj_map;
    GameObject obj_maponoff;
    GameObject obj_weapon_0;
    GameObject obj_weapon_1;
    GameObject obj_quick_0;
    GameObject obj_quick_1;
    GameObject obj_code;
    GameObject obj_inventory;
    GameObject obj_missionsub;
    GameObject obj_stateup;
    GameObject obj_active;
    GameObject obj_joystic;
    GameObject obj_walkrun;
    GameObject obj_hotkeybottom;
    GameObject obj_hotkeyleft;
    GameObject obj_hotkeyright;
    GameObject obj_hotkeybottompad;
    GameObject obj_hotkeyleftpad;
    GameObject obj_hotkeyrightpad;
    GameObject obj_change;
    GameObject obj_tutorial;
    Transform tr_spot;
    UILabel lab_text;
    /// <summary>
    /// Input phase for the current step: 0 while ActiveTuto_Co builds a panel, 1 once its close
    /// button is shown, and 2 after CloseTuto or CutSceneClose hands control back. Update reacts
    /// only in phase 2.
    /// </summary>
    int num_inputstat;
    UISprite spr_door;
    /// <summary>
    /// Set when a panel opens and cleared when CloseTuto returns control to the player; it is
    /// public, so other components can read it.
    /// </summary>
    public bool ok_tutoactive;
    Camera cam_ui;
    /// <summary>
    /// True while TutorialEnd_Co is running. TutorialClear checks it so the component is not
    /// destroyed in the middle of that coroutine.
    /// </summary>
    bool ok_endco;
    /// <summary>
    /// Set by TutorialClear, so that TutorialEnd_Co can do the deferred self-destroy when it
    /// finishes.
    /// </summary>
    bool ok_cleared;

    /// <summary>
    /// Wraps the arguments into one object[] returned as a single object, so SendMessage delivers
    /// them to the receiver as one array parameter.
    /// </summary>
    object message(params object[] args)
    {
        return args;
    }

    /// <summary>
    /// Default-constructed value passed as both vector arguments to every NewItem call in step 8.
    /// </summary>
    Master.GameData.Vector3Save v3s = new Master.GameData.Vector3Save();

    /// <summary>
    /// Caches the HUD and tutorial widgets by hierarchy path and hides the pieces the tutorial
    /// reveals one at a time. Find returns null on a missing path, so any renamed child makes the
    /// following .gameObject or GetComponent call throw.
    /// </summary>
    void TutorialInit()
    {
        Transform tr = transform.Find("UI/Root");
        cam_ui = transform.Find("UI/Root/Camera").GetComponent<Camera>();

        obj_info = tr.Find("BaseUI/TopLeftUI/StateBoss").gameObject;
        obj_info.transform.localPosition = new Vector3(141.25f, -58, 0);
        obj_sit = tr.Find("BaseUI/TopLeftUI/Button_Sit").gameObject;
        obj_map = tr.Find("BaseUI/TopRightUI/MapSub").gameObject;
        obj_maponoff = tr.Find("BaseUI/TopRightUI/Button_MapOnOff").gameObject;

        obj_weapon_0 = tr.Find("BaseUI/BottomUI/Button_WeaponQuick_0").gameObject;
        obj_weapon_1 = tr.Find("BaseUI/BottomUI/Button_WeaponQuick_1").gameObject;
        obj_quick_0 = tr.Find("BaseUI/BottomUI/Button_Quick_0").gameObject;
        obj_quick_1 = tr.Find("BaseUI/BottomUI/Button_Quick_1").gameObject;

        obj_hotkeybottom = tr.Find("BaseUI/BottomUI/Button_HotKeyPC").gameObject;
        obj_hotkeyleft = tr.Find("BaseUI/TopLeftUI/Button_HotKeyPC").gameObject;
        obj_hotkeyright = tr.Find("BaseUI/TopRightUI/Button_HotKeyPC").gameObject;

        obj_hotkeybottompad = tr.Find("BaseUI/BottomUI/Button_HotKeyPad").gameObject;
        obj_hotkeyleftpad = tr.Find("BaseUI/TopLeftUI/Button_HotKeyPad").gameObject;
        obj_hotkeyrightpad = tr.Find("BaseUI/TopRightUI/Button_HotKeyPad").gameObject;

        obj_missionsub = tr.Find("BaseUI/TopRightUI/MissionSub").gameObject;
        obj_walkrun = tr.Find("BaseUI/BottomUI/Button_Run").gameObject;
        obj_code = tr.Find("BaseUI/TopRightUI/Label_Code").gameObject;
        obj_inventory = tr.Find("BaseUI/TopLeftUI/Button_Inventory").gameObject;
        obj_active = tr.Find("BaseUI/BottomUI/Button_Active").gameObject;
        obj_joystic = tr.Find("BaseUI/BottomUI/JoystickSub").gameObject;
        obj_change = tr.Find("BaseUI/BottomUI/Sprite_Change").gameObject;

        obj_info.SetActive(false);
        obj_sit.SetActive(false);
        obj_walkrun.SetActive(false);
        obj_map.SetActive(false);
        obj_maponoff.SetActive(false);
        obj_missionsub.SetActive(false);
        obj_weapon_0.SetActive(false);
        obj_weapon_1.SetActive(false);
        obj_quick_0.SetActive(false);
        obj_quick_1.SetActive(false);
        obj_code.SetActive(false);
        // Hotkey hint labels are named Label_Text_0 upward: eight at the bottom, three top-left
        // and two top-right, each hidden in both the PC and the pad variant.
        for (int i = 0; i <= 7; i++)
        {
            obj_hotkeybottom.transform.Find("Label_Text_" + i).gameObject.SetActive(false);
            obj_hotkeybottompad.transform.Find("Label_Text_" + i).gameObject.SetActive(false);
        }
        for (int i = 0; i <= 2; i++)
        {
            obj_hotkeyleft.transform.Find("Label_Text_" + i).gameObject.SetActive(false);
            obj_hotkeyleftpad.transform.Find("Label_Text_" + i).gameObject.SetActive(false);
        }
        for (int i = 0; i <= 1; i++)
        {
            obj_hotkeyright.transform.Find("Label_Text_" + i).gameObject.SetActive(false);
            obj_hotkeyrightpad.transform.Find("Label_Text_" + i).gameObject.SetActive(false);
        }
        obj_inventory.SetActive(false);
        obj_active.SetActive(false);
        obj_joystic.SetActive(false);
        obj_change.SetActive(false);

        obj_tutorial = tr.Find("Tutorial").gameObject;
        tr_spot = tr.Find("Tutorial/SpotSub");
        lab_text = tr.Find("Tutorial/Label_Text").GetComponent<UILabel>();
        spr_door = tr.Find("Tutorial/Sprite_Door").GetComponent<UISprite>();
        // The door sprite is shown only on step 10 and hidden again by CloseTuto.
        spr_door.enabled = false;

        lab_text.spacingY = 15;

        // -1 marks "not started"; ActiveTutoFirst acts only on this value.
        num_stat = -1;
    }

    /// <summary>
    /// Current tutorial step. ActiveTuto_Co increments it by one per call, and Update also advances
    /// it directly at steps 6, 10, 14 and 17.
    /// </summary>
    public int num_stat = -1;

    void ActiveTutoFirst()
    {
        // Guard so repeated calls start the opening cut scene only once; when that cut scene
        // closes, CutSceneClose sees 0 and opens step 1.
        if (num_stat == -1)
        {
            num_stat = 0;
            csManager.obj_this.SendMessage("CutSceneActive", 301001);
            Master.GameData.AddAchievement(401, 5, 0);
        }
    }

    void ActiveTuto()
    {
        // Started by name, which lets StartCoroutine take a string; every call advances num_stat
        // by exactly one step.
        StartCoroutine("ActiveTuto_Co");
    }

    /// <summary>
    /// Builds one tutorial panel for the step that num_stat becomes after the increment. For
    /// example, a call made while num_stat is 3 shows the step 4 panel.
    /// </summary>
    IEnumerator ActiveTuto_Co()
    {
        ok_tutoactive = true;
        // Dropping to phase 0 stops Update from firing the same threshold again on the following
        // frames.
        num_inputstat = 0;

        num_stat++;
        // Game time is frozen while the panel is up; the waits below therefore use real time.
        Time.timeScale = 0;
        csManager.obj_uiboss.SendMessage("ActiveUIState", 2);

        csManager.obj_player.SendMessage("MoveStop");

        csManager.obj_uiboss.SendMessage("PlayerMoveDeActive");
        
        obj_tutorial.SetActive(true);
        obj_tutorial.transform.Find("Button_Close").gameObject.SetActive(false);

        Vector3 vec_worldpos = new Vector3(0, 0, 0);

        csManager.obj_uiboss.SendMessage("LeftClose", true);
        csManager.obj_uiboss.SendMessage("PlayerMessageClose");

        // Parks the spot at a default position before the per-step layout; steps without a
        // position of their own keep it.
        tr_spot.localPosition = new Vector3(-430, -1500, 0);

        // Waits one frame before reading the bottom UI position below.
        yield return null;

        // Extra vertical offset for spots near the bottom bar. For example, a bar at y = -400
        // gives 40, while anything at -360 or above gives 0.
        float managemove = csManager.obj_uiboss.transform.Find("Root/BaseUI/BottomUI").localPosition.y;

        if (managemove < -360)
            managemove += 360;
        else
            managemove = 0;

        // Inverse of the root UI scale. A root localScale.x of 0.5 gives 2, which maps camera
        // world units into local spot coordinates.
        float scale_ui = 1 / csManager.obj_uiboss.transform.Find("Root").localScale.x;

        float gapx = 0;
        float gapy = 0;

        // Each case sets the spot position and text, and unhides the HUD element and hotkey labels
        // for that step. Steps not listed keep the default spot and the previous text.
        switch (num_stat)
        {
            case 1:
                tr_spot.localPosition = new Vector3(-430, -1500, 0);
                // hotkeyhelp values 0 and 2 share one text and 1 selects another; any other value
                // leaves the label unchanged.
                switch (Master.Use.GetBI().hotkeyhelp)
                {
                    case 0:
                    case 2:
                        lab_text.text = Master.Use.GetLocal(1173);
                        break;
                    case 1:
                        {
                            lab_text.text = Master.Use.GetLocal(1398);
                        }
                        break;
                }
                obj_info.SetActive(true);

                break;
            case 2:
                {
                    // Per-display nudge of the spot; display values other than 1 or 2 keep the
                    // gaps at 0. With display 1 the spot lands at (595, -114), and with display 2
                    // at (603.5, -160).
                    switch (Master.Use.GetBI().display)
                    {
                        case 1:
                            {
                                gapx = 5f;
                                gapy = -56;
                            }
                            break;
                        case 2:
                            {
                                gapx = 13.5f;
                                gapy = -102;
                            }
                            break;
                    }

                    tr_spot.localPosition = new Vector3(590 + gapx, -58 + gapy, 0);

					switch (Master.Use.GetBI().hotkeyhelp)
					{
						case 0:
						case 2:
							{
								lab_text.text = Master.Use.GetLocal(1399) + "\n" + Master.Use.GetLocal(1401);
							}
							break;
						case 1:
							{
                               lab_text.text = Master.Use.GetLocal(1400) + "\n" + Master.Use.GetLocal(1401);
							}
							break;
					}

                    obj_walkrun.SetActive(true);
                    obj_hotkeybottom.transform.Find("Label_Text_7").gameObject.SetActive(true);
                    obj_hotkeybottompad.transform.Find("Label_Text_7").gameObject.SetActive(true);
                } break;
            case 3:
                {
                    switch (Master.Use.GetBI().display)
                    {
                        case 1:
                            {
                                gapx = 10;
                                gapy = 20;
                            }
                            break;
                        case 2:
                            {
                                gapx = 10;
                                gapy = 15;
                            }
                            break;
                    }

                    tr_spot.localPosition = new Vector3(515 + gapx, 325 + gapy, 0);

					switch (Master.Use.GetBI().hotkeyhelp)
					{
						case 0:
						case 2:
							{
								lab_text.text = Master.Use.GetLocal(1402) + "\n" + Master.Use.GetLocal(1404);
							}
							break;
						case 1:
							{
                               lab_text.text = Master.Use.GetLocal(1403) + "\n";
							}
							break;
					}

                    obj_missionsub.SetActive(true);
                    obj_hotkeyright.transform.Find("Label_Text_1").gameObject.SetActive(true);
                    obj_hotkeyrightpad.transform.Find("Label_Text_1").gameObject.SetActive(true);
                }
                break;
            case 4:
                // Spawns an object in the centre map cell through that map's InstanceGen, passing
                // all arguments as one array.
                csManager.mapinfo[1, 1].map.SendMessage("InstanceGen", message(2, 2, 11, 1, new Vector3(18, -0.2f, 2), new Vector3(0, 0, 0)));
                // The map-local point is shifted by (-100, 0, -100) before projection, the same
                // offset Update undoes by adding 100 to player coordinates. The screen point is
                // then turned into UI camera space, lowered by 100 and scaled into spot
                // coordinates.
                vec_worldpos = csManager.camera_game.WorldToScreenPoint(new Vector3(18, -0.2f, 2) - new Vector3(100, 0, 100));
                vec_worldpos = cam_ui.ScreenToWorldPoint(vec_worldpos);
                vec_worldpos = new Vector3(vec_worldpos.x, vec_worldpos.y - 100, 0) * scale_ui;
                tr_spot.localPosition = vec_worldpos + new Vector3(0, 5, 0);
                lab_text.text = Master.Use.GetLocal(800);
                obj_hotkeybottom.transform.Find("Label_Text_6").gameObject.SetActive(true);
                obj_hotkeybottompad.transform.Find("Label_Text_6").gameObject.SetActive(true);
                break;
            case 5: // 행동
                {
                    switch (Master.Use.GetBI().display)
                    {
                        case 1:
                            {
                                gapx = 42;
                                gapy = -36.5f;
                            }
                            break;
                        case 2:
                            {
                                gapx = 77;
                                gapy = -67;
                            }
                            break;
                    }

                    // Bottom-bar spots add managemove so they follow the bar when it sits lower
                    // than -360.
                    tr_spot.localPosition = new Vector3(434.5f + gapx, -165 + managemove + gapy, 0);

					switch (Master.Use.GetBI().hotkeyhelp)
					{
						case 0:
						case 2:
							{
								lab_text.text = Master.Use.GetLocal(1405) + "\n" + Master.Use.GetLocal(1407);
							}
							break;
						case 1:
							{
                               lab_text.text = Master.Use.GetLocal(1406) + "\n";
							}
							break;
					}


                    obj_active.SetActive(true);
                    obj_hotkeybottom.transform.Find("Label_Text_0").gameObject.SetActive(true);
                    obj_hotkeybottompad.transform.Find("Label_Text_0").gameObject.SetActive(true);
                    break;
                }
            case 6: // 인벤
                {
                    switch (Master.Use.GetBI().display)
                    {
                        case 1:
                            {
                                gapx = -23;
                                gapy = 13.5f;
                            }
                            break;
                        case 2:
                            {
                                gapx = -18;
                                gapy = 10f;
                            }
                            break;
                    }

                    tr_spot.localPosition = new Vector3(-582 + gapx, 300 + gapy, 0);

					switch (Master.Use.GetBI().hotkeyhelp)
					{
						case 0:
						case 2:
							{
								lab_text.text = Master.Use.GetLocal(1408) + "\n" + Master.Use.GetLocal(1410);
							}
							break;
						case 1:
							{
                               lab_text.text = Master.Use.GetLocal(1409) + "\n" + Master.Use.GetLocal(1410);
							}
							break;
					}


                    obj_inventory.SetActive(true);
                    // Shifts the info panel right to make room for the inventory button revealed
                    // in this step.
                    obj_info.transform.localPosition = new Vector3(250, -58, 0);
                    obj_hotkeybottom.transform.Find("Label_Text_1").gameObject.SetActive(true);
                    obj_hotkeybottompad.transform.Find("Label_Text_1").gameObject.SetActive(true);
                    obj_hotkeyleft.transform.Find("Label_Text_0").gameObject.SetActive(true);
                    obj_hotkeyleftpad.transform.Find("Label_Text_0").gameObject.SetActive(true);
                    break;
                }
            case 8:
                csManager.mapinfo[1, 1].map.SendMessage("InstanceGen", message(2, 4, 3, 1, new Vector3(57.5f, -0.2f, 0), new Vector3(0, -118, 0)));
                vec_worldpos = csManager.camera_game.WorldToScreenPoint(new Vector3(57.5f, -0.2f, 0) - new Vector3(100, 0, 100));
                vec_worldpos = cam_ui.ScreenToWorldPoint(vec_worldpos);
                vec_worldpos = new Vector3(vec_worldpos.x, vec_worldpos.y - 100, 0) * scale_ui;
                tr_spot.localPosition = vec_worldpos + new Vector3(0, 32f, 0);
                lab_text.text = Master.Use.GetLocal(807);
                csManager.obj_pathsys.SendMessage("StartScan");
                // Item id held by a specific active object in the centre map; its carried items
                // are replaced below.
                string str_myitem = csManager.mapinfo[1, 1].map.transform.Find("Obj/InGame_ActiveObj_3").GetComponent<csActveObj>().num_myitem;
                {
                    // The count is read once before the loop and each listed item is passed to
                    // GIDD. Clear then empties the list, so exactly the two new items remain
                    // afterwards.
                    int length = Master.Use.GIDA(str_myitem).carryitem.Count;
                    for (int i = 0; i < length; i++)
                    {
                        Master.Use.GIDD(Master.Use.GIDA(str_myitem).carryitem[i]);
                    }
                }
                Master.Use.GIDA(str_myitem).carryitem.Clear();
                // Creates the two items that object will carry; the returned ids are appended in
                // creation order.
                string str_genitem = Master.GameData.NewItem(2, v3s, v3s, 6, 1);
                Master.Use.GIDA(str_myitem).carryitem.Add(str_genitem);
                string str_genitem2 = Master.GameData.NewItem(2, v3s, v3s, 16, 1);
                Master.Use.GIDA(str_myitem).carryitem.Add(str_genitem2);
                break;
            case 9:
                csManager.mapinfo[1, 1].map.SendMessage("InstanceGen", message(2, 1, 15, 1, new Vector3(58.5f, -0.2f, -3.5f), new Vector3(0, -118, 0)));
                csManager.mapinfo[1, 1].map.SendMessage("InstanceGen", message(2, 2, 1, 30, new Vector3(60.5f, -0.2f, -3.5f), new Vector3(0, -118, 0)));
                vec_worldpos = csManager.camera_game.WorldToScreenPoint(new Vector3(58.5f, -0.2f, -3.5f) - new Vector3(100, 0, 100));
                vec_worldpos = cam_ui.ScreenToWorldPoint(vec_worldpos);
                vec_worldpos = new Vector3(vec_worldpos.x, vec_worldpos.y - 100, 0) * scale_ui;
                tr_spot.localPosition = vec_worldpos + new Vector3(0, 5, 0);
                lab_text.text = Master.Use.GetLocal(542);
                obj_quick_0.SetActive(true);
                obj_quick_1.SetActive(true);
                obj_weapon_0.SetActive(true);
                obj_weapon_1.SetActive(true);
                obj_change.SetActive(true);
                obj_hotkeybottom.transform.Find("Label_Text_2").gameObject.SetActive(true);
                obj_hotkeybottom.transform.Find("Label_Text_3").gameObject.SetActive(true);
                obj_hotkeybottom.transform.Find("Label_Text_4").gameObject.SetActive(true);
                obj_hotkeybottom.transform.Find("Label_Text_5").gameObject.SetActive(true);
                obj_hotkeybottompad.transform.Find("Label_Text_2").gameObject.SetActive(true);
                obj_hotkeybottompad.transform.Find("Label_Text_3").gameObject.SetActive(true);
                obj_hotkeybottompad.transform.Find("Label_Text_4").gameObject.SetActive(true);
                obj_hotkeybottompad.transform.Find("Label_Text_5").gameObject.SetActive(true);
                break;
            case 10:
                // Scans the 3x3 loaded cells for the one whose six-digit padded map_x and map_z
                // concatenate to the given key, and spawns only there. If no cell matches, nothing
                // is spawned but the spot is still placed.
                for (int x = 0; x < 3; x++)
                {
                    for (int z = 0; z < 3; z++)
                    {
                        if (csManager.mapinfo[x, z].map_x.ToString("000000") + csManager.mapinfo[x, z].map_z.ToString("000000") == "030011030015")
                        {
                            csManager.mapinfo[x, z].map.SendMessage("InstanceGen", message(2, 5, 3, 101, new Vector3(-19.25f, 0, 8.25f), new Vector3(0, 180f, 0)));
                        }
                    }
                }
                // Unlike the other projections, this point already includes the +100 map offset on
                // x, and no extra spot offset is added.
                vec_worldpos = csManager.camera_game.WorldToScreenPoint(new Vector3(80.75f, 0, 8.25f) - new Vector3(100, 0, 100));
                vec_worldpos = cam_ui.ScreenToWorldPoint(vec_worldpos);
                vec_worldpos = new Vector3(vec_worldpos.x, vec_worldpos.y - 100, 0) * scale_ui;
                tr_spot.localPosition = vec_worldpos;

				switch (Master.Use.GetBI().hotkeyhelp)
				{
					case 0:
					case 2:
						{
							lab_text.text = Master.Use.GetLocal(810) + "\n" + Master.Use.GetLocal(1412);
					}
						break;
					case 1:
						{
                           lab_text.text = Master.Use.GetLocal(810) + "\n" + Master.Use.GetLocal(1413);
						}
						break;
				}

                obj_hotkeybottom.transform.Find("Label_Text_1").gameObject.SetActive(true);
                obj_hotkeybottompad.transform.Find("Label_Text_1").gameObject.SetActive(true);
                // The door sprite is the only extra overlay; CloseTuto disables it on every close.
                spr_door.enabled = true;
                break;
            case 12:
                tr_spot.localPosition = new Vector3(0, 15, 0);
                lab_text.text = Master.Use.GetLocal(812);
                obj_sit.SetActive(true);
                obj_hotkeyleft.transform.Find("Label_Text_1").gameObject.SetActive(true);
                obj_hotkeyleftpad.transform.Find("Label_Text_1").gameObject.SetActive(true);
                break;
            case 13:
                // Projected from a fixed world point with no map offset applied.
                vec_worldpos = csManager.camera_game.WorldToScreenPoint(new Vector3(1.31f, -498.66f, -2.69f));
                vec_worldpos = cam_ui.ScreenToWorldPoint(vec_worldpos);
                vec_worldpos = new Vector3(vec_worldpos.x, vec_worldpos.y - 100, 0) * scale_ui;
                tr_spot.localPosition = vec_worldpos + new Vector3(0, 5, 0);
                lab_text.text = Master.Use.GetLocal(966);
                break;
            case 16:
                {
                    switch (Master.Use.GetBI().display)
                    {
                        case 1:
                            {
                                gapx = 22.5f;
                                gapy = -22;
                            }
                            break;
                        case 2:
                            {
                                gapx = 36.5f;
                                gapy = -35f;
                            }
                            break;
                    }

                    tr_spot.localPosition = new Vector3(555 + gapx, -275 + managemove + gapy, 0);

					switch (Master.Use.GetBI().hotkeyhelp)
					{
						case 0:
						case 2:
							{
								lab_text.text = Master.Use.GetLocal(1414) + "\n" + Master.Use.GetLocal(1416);
							}
							break;
						case 1:
							{
                               lab_text.text = Master.Use.GetLocal(1415) + "\n" + Master.Use.GetLocal(1416);
							}
							break;
					}
				}
                break;
            case 17:
                {
                    switch (Master.Use.GetBI().display)
                    {
                        case 1:
                            {
                                gapx = -62.5f;
                                gapy = 5.5f;
                            }
                            break;
                        case 2:
                            {
                                gapx = -102.5f;
                                gapy = 10.5f;
                            }
                            break;
                    }

                    tr_spot.localPosition = new Vector3(-380 + gapx, 305 + gapy, 0);
                    lab_text.text = Master.Use.GetLocal(819);
                }
                break;
            case 19:
                tr_spot.localPosition = new Vector3(0, 15, 0);
                lab_text.text = Master.Use.GetLocal(821);
                break;
            default:
                break;

        }

        // Real input is blocked for a short real-time delay, so the tap that triggered this step
        // does not immediately close the new panel.
        csManager.obj_uiboss.SendMessage("AllInputControl", true);//실제조작 막기

        // Realtime wait, because timeScale is 0 here and a scaled wait would never end.
        yield return new WaitForSecondsRealtime(0.3f);

        csManager.obj_uiboss.SendMessage("ActiveUIState", 4);//갱신
        obj_tutorial.transform.Find("Button_Close").gameObject.SetActive(true);
        // From now on the close button can be used; CloseTuto decides what follows.
        num_inputstat = 1;

        csManager.obj_uiboss.SendMessage("AllInputControl", false);
    }

    /// <summary>
    /// In phase 2, advances the tutorial when the player passes position thresholds for the current
    /// step. Most x checks add 100, so "&gt; 5" means the map x coordinate has passed -95.
    /// </summary>
    void Update()
    {
        if (num_inputstat == 2)
        {
            switch (num_stat)
            {
                case 3:
                    // Each trigger calls ActiveTuto, whose coroutine sets phase 0 on its first
                    // run, so the check fires only once.
                    if (csManager.tr_player.position.x + 100> 5)
                        ActiveTuto();
                    break;
                case 4:
                    if (csManager.tr_player.position.x + 100 > 15)
                        ActiveTuto();
                    break;
                case 6:
                    // Step 6 advances without a panel and plays a cut scene instead; CutSceneClose
                    // then only closes the UI, and Update waits at step 7.
                    if (csManager.tr_player.position.x + 100 > 34)
                    {
                        num_stat++;
                        csManager.obj_this.SendMessage("CutSceneActive", 308001);
                    }
                    break;
                case 7:
                    if (csManager.tr_player.position.x + 100 > 49)
                        ActiveTuto();
                    break;
                case 9:
                    if (csManager.tr_player.position.x + 100 > 78)
                        ActiveTuto();
                    break;
                case 10:
                    // Falling below y = -400 moves to step 11 silently; step 11 then also needs z
                    // below 5 before its panel opens.
                    if (csManager.tr_player.position.y < -400)
                        num_stat++;
                    break;
                case 11:
                    if (csManager.tr_player.position.y < -400 && csManager.tr_player.position.z < 5)
                        ActiveTuto();
                    break;
            }

            // At any step from 10 to 13, coming back up above y = -100 and passing x + 100 > 99
            // jumps straight to step 14, skipping the panels left in that range.
            if (num_stat >= 10 && num_stat < 14 && csManager.tr_player.position.y > -100)
            {
                if (csManager.tr_player.position.x + 100 > 99)
                {
                    // Set directly, because this path shows the text without going through
                    // ActiveTuto_Co.
                    ok_tutoactive = true;
                    num_stat = 14;
                    csManager.mapinfo[1, 1].map.SendMessage("InstanceGen", message(1, 5, 0, 2, new Vector3(13f, -0.2f, 0), new Vector3(0, 90, 0)));
                    Transform tr_eff = csManager.mapinfo[1, 1].map.transform.Find("Eff");
                    // Dust effect at the spawn point. The +100 on x and the -100, -100 shift
                    // cancel to (13, -0.2, -100), which matches the spot projection below.
                    Instantiate(csBank.Eff_Bank["Dust_0"], new Vector3(13f, -0.2f, 0) + new Vector3(100, 0, 0) - new Vector3(100, 0, 100), Quaternion.identity);

                    float scale_ui = 1 / csManager.obj_uiboss.transform.Find("Root").localScale.x;

                    Vector3 vec_worldpos = csManager.camera_game.WorldToScreenPoint(new Vector3(13f, -0.2f, 0) + new Vector3(100, 0, 0) - new Vector3(100, 0, 100));
                    vec_worldpos = cam_ui.ScreenToWorldPoint(vec_worldpos);
                    vec_worldpos = new Vector3(vec_worldpos.x, vec_worldpos.y - 100, 0) * scale_ui;
                    tr_spot.localPosition = vec_worldpos + new Vector3(0, 32f, 0);
                    lab_text.text = Master.Use.GetLocal(815);
                    // Ends at step 15. The panel text set above is shown when CutSceneClose sees
                    // 15 after this cut scene.
                    num_stat ++;
                    csManager.obj_this.SendMessage("CutSceneActive", 308002);
                    obj_hotkeyright.transform.Find("Label_Text_1").gameObject.SetActive(true);
                    obj_hotkeyrightpad.transform.Find("Label_Text_1").gameObject.SetActive(true);
                }
            }
            // Checked after the block above, so a step changed there is tested again on the same
            // frame.
            switch (num_stat)
            {
                case 16:
                    if (csManager.tr_player.position.x + 100 > 120)
                        ActiveTuto();
                    break;
                case 17:
                    // Step 17 ends with num_stat at 18 and the closing spawn sequence. That
                    // coroutine itself opens the final panel (step 19) partway through.
                    if (csManager.tr_player.position.x + 100 > 122 && csManager.tr_player.position.z + 100 > 0)
                    {
                        num_stat ++;
                        StartCoroutine("TutorialEnd_Co");
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// Spawns fifteen objects with dust, one after another at 0.1 s of scaled time. After the ninth
    /// spawn it opens the final panel; that sets timeScale to 0 and stalls this loop until
    /// CloseTuto sets 0.4.
    /// </summary>
    IEnumerator TutorialEnd_Co()
    {
        ok_endco = true;
        gameObject.SendMessage("LightningInstan", 1.5f);
        Transform tr_eff = csManager.mapinfo[1, 1].map.transform.Find("Eff");
        // Spawn positions in map-local coordinates, used in array order.
        Vector3[] vec_gen = new Vector3[15];
        vec_gen[0] = new Vector3(24.2f, -0.2f, 8.1f);
        vec_gen[1] = new Vector3(26.8f, -0.2f, 4.6f);
        vec_gen[2] = new Vector3(23.8f, -0.2f, -4.3f);
        vec_gen[3] = new Vector3(20.6f, -0.2f, -6.8f);
        vec_gen[4] = new Vector3(24.5f, -0.2f, -11.6f);
        vec_gen[5] = new Vector3(30f, -0.2f, 2.8f);
        vec_gen[6] = new Vector3(30.8f, -0.2f, 8.4f);
        vec_gen[7] = new Vector3(16.1f, -0.2f, -7f);
        vec_gen[8] = new Vector3(19.1f, -0.2f, 0f);
        vec_gen[9] = new Vector3(30f, -0.2f, -4f);
        vec_gen[10] = new Vector3(35.6f, -0.2f, 3f);
        vec_gen[11] = new Vector3(16.9f, -0.2f, 3.2f);
        vec_gen[12] = new Vector3(11.9f, -0.2f, 4.6f);
        vec_gen[13] = new Vector3(34.5f, -0.2f, -8.8f);
        vec_gen[14] = new Vector3(14f, -0.2f, -2.8f);
        for (int i = 0; i < vec_gen.Length; i++)
        {
            csManager.mapinfo[1, 1].map.SendMessage("InstanceGen", message(1, 5, 0, 2, vec_gen[i], Vector3.zero));
            // The +100 on x with the -100, -100 shift moves the effect to (x, y - 0.2, z - 100).
            Instantiate(csBank.Eff_Bank["Dust_0"], vec_gen[i] + new Vector3(100, -0.2f, 0) - new Vector3(100, 0, 100), Quaternion.identity);
            yield return new WaitForSeconds(0.1f);
            // i == 8 is the ninth spawn. ActiveTuto bumps num_stat from 18 to 19, the step whose
            // close finishes the tutorial.
            if (i == 8)
            {
                ActiveTuto();
            }
        }
        yield return new WaitForSeconds(0.4f);
        csManager.obj_player.SendMessage("ActiveNoise", 30f);
        // Cleared before the check, so a clear that happened during the sequence gets its deferred
        // destroy here.
        ok_endco = false;
        if (ok_cleared)
            Destroy(gameObject.GetComponent<csTutorial>());
    }

    /// <summary>
    /// Close-button handler. For steps 1, 2, 5, 8, 12 and 15 it chains straight to the next panel;
    /// otherwise it hides the panel, resumes time and hands control back (phase 2).
    /// </summary>
    void CloseTuto()
    {
        // Disabled on every close, so the door overlay never outlasts step 10.
        spr_door.enabled = false;

        switch (num_stat)
        {
            case 6:
                {
                    // Step 6 resumes play like the default case and also opens the total menu,
                    // state 2.
                    ok_tutoactive = false;
                    num_inputstat = 2;
                    csManager.obj_uiboss.SendMessage("ActiveUIState", 3);//전부 닫기

                    csManager.obj_uiboss.SendMessage("TutorialCutScene", false);

                    Time.timeScale = 1;

                    obj_tutorial.SetActive(false);

                    csManager.obj_uiboss.SendMessage("TotalMenuOpen", 2);
                    break;
                }
            // Chained steps: time stays at 0 because ActiveTuto_Co runs next and sets it to 0
            // again.
            case 1:
            case 2:
            case 5:
            case 8:
            case 12:
            case 15:
                ActiveTuto();
                break;
            // Final step: restores the HUD, marks the tutorial cleared in the BI data, saves and
            // notifies the UI and analytics.
            case 19:
                {
                    ok_tutoactive = false;
                    num_inputstat = 2;
                    csManager.obj_uiboss.SendMessage("ActiveUIState", 3);//전부 닫기

                    csManager.obj_uiboss.SendMessage("TutorialCutScene", false);

                    // Time resumes at 0.4 rather than 1; this also lets a TutorialEnd_Co still in
                    // progress continue its remaining spawns.
                    Time.timeScale = 0.4f;

                    obj_tutorial.SetActive(false);

                    // The HUD is restored and this component destroyed before saving;
                    // TutorialClear removes the component no earlier than the end of the frame, so
                    // the calls that follow still run.
                    TutorialClear();
                    Master.Use.GetBI().TutorialClear();

                    Master.SaveLoad.SaveGame();
                    Master.SaveLoad.SavePi();
                    Master.SaveLoad.SaveBi();
                    // Incremented after all three saves.
                    Master.SaveLoad.save_old_default++;

                    csManager.obj_uiboss.SendMessage("TutoEnd");
                    csManager.obj_this.SendMessage("SendCustomAnalystics", "TutorialClear");
                    break;
                }
            default:
                {
                    // Plain close: resume normal time and let Update watch for the next threshold.
                    ok_tutoactive = false;
                    num_inputstat = 2;
                    csManager.obj_uiboss.SendMessage("ActiveUIState", 3);//전부 닫기

                    csManager.obj_uiboss.SendMessage("TutorialCutScene", false);

                    Time.timeScale = 1;

                    obj_tutorial.SetActive(false);
                    break;
                }
        }
    }

    /// <summary>
    /// Called when a cut scene ends. At step 0 it opens the first panel. At step 15 it shows the
    /// panel Update already filled in, with time frozen and the close button active. Otherwise it
    /// just closes the UI.
    /// </summary>
    void CutSceneClose()
    {
        if(num_stat == 0)
        {
            ActiveTuto();
        }
        else if(num_stat == 15)
        {
            // num_inputstat 1 makes Update ignore position checks until CloseTuto chains to step
            // 16.
            Time.timeScale = 0;
            num_inputstat = 1;
            obj_tutorial.SetActive(true);
        }
        else
        {
            // No step change here; Update keeps checking thresholds for the current step.
            csManager.obj_uiboss.SendMessage("ActiveUIState", 3);//전부 닫기
        }
    }

    /// <summary>
    /// Re-enables the HUD pieces and hotkey labels the tutorial hid. Pieces revealed during the
    /// steps, such as the info panel, walk/run button and mission panel, are left as they were.
    /// </summary>
    void TutorialClear()
    {
        obj_map.SetActive(true);
        obj_maponoff.SetActive(true);
        obj_weapon_0.SetActive(true);
        obj_weapon_1.SetActive(true);
        obj_sit.SetActive(true);
        obj_quick_0.SetActive(true);
        obj_quick_1.SetActive(true);
        obj_code.SetActive(true);
        obj_inventory.SetActive(true);
        for (int i = 0; i <= 7; i++)
        {
            obj_hotkeybottom.transform.Find("Label_Text_" + i).gameObject.SetActive(true);
            obj_hotkeybottompad.transform.Find("Label_Text_" + i).gameObject.SetActive(true);
        }
        for (int i = 0; i <= 1; i++)
        {
            obj_hotkeyleft.transform.Find("Label_Text_" + i).gameObject.SetActive(true);
            obj_hotkeyleftpad.transform.Find("Label_Text_" + i).gameObject.SetActive(true);
        }
        for (int i = 0; i <= 1; i++)
        {
            obj_hotkeyright.transform.Find("Label_Text_" + i).gameObject.SetActive(true);
            obj_hotkeyrightpad.transform.Find("Label_Text_" + i).gameObject.SetActive(true);
        }
        obj_active.SetActive(true);

        // Removes only this component; the GameObject and its UI stay. While the end sequence is
        // still running, the removal waits until it finishes.
        ok_cleared = true;
        if (!ok_endco)
            Destroy(gameObject.GetComponent<csTutorial>());
    }
}
