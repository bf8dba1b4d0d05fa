/*
 * Runs the startup flow of the UI controller: it resets every panel, fades the title screen, takes
 * a player name, and then branches into help, cutscene, mission title, defence menu or
 * first-launch setup screens, depending on saved flags. Opening_Co either calls GameStart itself
 * or shows the start button, and GameStart_Co chains into BaseUIActive, ActiveLanguage,
 * ActiveDisplay or ActiveHotkey. From language, a confirm leads to ActiveDisplay when quality is
 * not yet confirmed. All of these share num_uistate, the ok_ panel flags and ok_first, which lets
 * the title fade-in and fade-out run only once per session. The file also holds the fade overlay
 * helpers, the first-launch graphic screen and an FPS readout.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class csUI : MonoBehaviour {

    /// <summary>
    /// Fills entries 1 to 28 of vec4_backpos and leaves index 0 untouched, so the array needs at
    /// least 29 slots or this throws IndexOutOfRangeException. Entries 1 to 20 form four rows of
    /// five, grouped by the second component (0.75, 0.506, 0.26, about 0.015), and almost all have
    /// a fourth component of 0.25.
    /// </summary>
    private void JournalInfoTexPos ()
    {
        vec4_backpos [1] = new Vector4 (0.002f, 0.75f, 0.135f, 0.25f);
        vec4_backpos [2] = new Vector4 (0.135f, 0.75f, 0.138f, 0.25f);
        vec4_backpos [3] = new Vector4 (0.269f, 0.75f, 0.138f, 0.25f);
        vec4_backpos [4] = new Vector4 (0.406f, 0.75f, 0.140f, 0.25f);
        vec4_backpos [5] = new Vector4 (0.544f, 0.75f, 0.138f, 0.25f);

        vec4_backpos [6] = new Vector4 (0.004f, 0.506f, 0.143f, 0.25f);
        vec4_backpos [7] = new Vector4 (0.144f, 0.506f, 0.140f, 0.25f);
        vec4_backpos [8] = new Vector4 (0.28f, 0.506f, 0.14f, 0.25f);
        vec4_backpos [9] = new Vector4 (0.417f, 0.506f, 0.14f, 0.25f);
        vec4_backpos [10] = new Vector4 (0.553f, 0.506f, 0.14f, 0.25f);

        vec4_backpos [11] = new Vector4 (0.005f, 0.26f, 0.15f, 0.25f);
        vec4_backpos [12] = new Vector4 (0.15f, 0.26f, 0.142f, 0.25f);
        vec4_backpos [13] = new Vector4 (0.289f, 0.26f, 0.142f, 0.25f);
        vec4_backpos [14] = new Vector4 (0.428f, 0.26f, 0.140f, 0.25f);
        vec4_backpos [15] = new Vector4 (0.565f, 0.26f, 0.15f, 0.25f);

        // Entry 16 breaks the row pattern slightly, with 0.021 and 0.245 instead of 0.015 and
        // 0.25.
        vec4_backpos [16] = new Vector4 (0.005f, 0.021f, 0.14f, 0.245f);
        vec4_backpos [17] = new Vector4 (0.145f, 0.015f, 0.14f, 0.25f);
        vec4_backpos [18] = new Vector4 (0.285f, 0.015f, 0.14f, 0.25f);
        vec4_backpos [19] = new Vector4 (0.426f, 0.015f, 0.14f, 0.25f);
        vec4_backpos [20] = new Vector4 (0.568f, 0.015f, 0.14f, 0.25f);

        // Entries 21 to 28 continue the same four rows in pairs, at first components from about
        // 0.68 upward.
        vec4_backpos [21] = new Vector4 (0.679f, 0.75f, 0.138f, 0.25f);
        vec4_backpos [22] = new Vector4 (0.819f, 0.75f, 0.137f, 0.25f);

        vec4_backpos [23] = new Vector4 (0.69f, 0.506f, 0.138f, 0.25f);
        vec4_backpos [24] = new Vector4 (0.827f, 0.506f, 0.136f, 0.25f);

        vec4_backpos [25] = new Vector4 (0.713f, 0.26f, 0.136f, 0.25f);
        vec4_backpos [26] = new Vector4 (0.847f, 0.26f, 0.14f, 0.25f);

        vec4_backpos [27] = new Vector4 (0.708f, 0.015f, 0.14f, 0.25f);
        vec4_backpos [28] = new Vector4 (0.847f, 0.015f, 0.14f, 0.25f);

    }


    /// <summary>
    /// Returns the UI to a blank state: it clears every panel flag, hides the panel objects,
    /// recentres both joystick sets, zeroes the UI state and then reapplies options through
    /// SetOption.
    /// </summary>
    private void UIReset ()
    {
        ok_title = false;
        ok_playrinfo = false;
        ok_inven = false;
        ok_upstate = false;
        ok_box = false;
        ok_vending = false;
        ok_trade = false;
        ok_save = false;
        ok_system = false;
        ok_sleep = false;
        ok_map = false;
        ok_journal = false;
        ok_journalinfo = false;
        ok_ad = false;
        ok_subway = false;
        ok_subwaymap = false;
        ok_help = false;
        ok_achievement = false;
        ok_helpsub = false;
        ok_bench = false;
        ok_graphic = false;
        ok_count = false;
        ok_cutscene = false;
        ok_mission = false;
        ok_nameinput = false;
        ok_message = false;
        ok_pause = false;
        ok_language = false;
        ok_dead = false;
        ok_missioncompass = false;
        ok_ammo = false;
        ok_bomb = false;
        ok_defenceitem = false;
        ok_supply = false;
        ok_display = false;
        ok_secretkey = false;
        ok_hacking = false;
        ok_goother = false;
        ok_getpro = false;
        ok_d_upgrade = false;
        ok_result = false;
        ok_godefense = false;
        ok_playerinfosub = false;
        ok_quickmenu = false;
        ok_hoykey = false;
        ok_lockpassword = false;

        obj_base.SetActive (false);
        obj_info.SetActive (false);
        obj_upstate.SetActive (false);
        obj_inven.SetActive (false);
        obj_invenammosub.SetActive (false);
        obj_count.SetActive (false);
        obj_box.SetActive (false);
        obj_vending.SetActive (false);
        obj_trade.SetActive (false);
        obj_save.SetActive (false);
        obj_sleep.SetActive (false);
        obj_dead.SetActive (false);
        // The map is the one panel left active here; it is moved to local y 5000 instead, and its
        // pan offsets are zeroed so it reopens unpanned.
        obj_map.SetActive (true);
        map_x_add = 0;
        map_z_add = 0;
        obj_map.transform.localPosition = new Vector3 (0f, 5000f, -300f);
        obj_journal.SetActive (false);
        obj_journalinfo.SetActive (false);
        obj_ad.SetActive (false);
        obj_subway.SetActive (false);
        obj_subwaymap.SetActive (false);
        obj_help.SetActive (false);
        obj_achievement.SetActive (false);
        obj_helpsub.SetActive (false);
        obj_bench.SetActive (false);
        obj_graphic.SetActive (false);
        obj_mission.SetActive (false);
        obj_nameinput.SetActive (false);
        obj_messagepop.SetActive (false);
        obj_language.SetActive (false);
        obj_pause.SetActive (false);
        obj_ammo.SetActive (false);
        obj_bomb.SetActive (false);
        obj_defenceitem.SetActive (false);
        obj_supply.SetActive (false);
        obj_display.SetActive (false);
        obj_secretkey.SetActive (false);
        obj_hacking.SetActive (false);
        // obj_message is switched on rather than off, unlike the other panels.
        obj_message.SetActive (true);
        obj_goother.SetActive (false);
        obj_getpro.SetActive (false);
        obj_godefense.SetActive (false);
        obj_infosub.SetActive (false);

        obj_defence_menu.SetActive (false);
        obj_defence_main.SetActive (false);
        // Only the first element of obj_defence_upgrade is hidden here.
        obj_defence_upgrade [0].SetActive (false);
        obj_defence_result.SetActive (false);
        obj_quickmenu.SetActive (false);

        obj_hoykey.SetActive (false);
        obj_lockpassword.SetActive (false);

        // ok_help was just cleared above, so DoorButtonOnOff takes its non-help branch: it hides
        // the door button, and it disables the hotkey label chosen by hotkeyhelp.
        DoorButtonOnOff (false);

        num_uistate = 0;
        num_menuchoice = 0;

        // Both joystick sets (plain and _d) get the same rest layout: the base goes back to (-430,
        // 195), the knob to zero, and the collider and arrow are disabled, so no drag stays live
        // after a reset.
        tr_joysub.localPosition = new Vector3 (-430f, 195f, 0f);
        ok_joy = false;
        ok_keyboard = false;
        tr_joy.localPosition = Vector3.zero;
        box_col.enabled = false;
        spr_joyarrow.enabled = false;
        tr_joysub_d.localPosition = new Vector3 (-430f, 195f, 0f);
        tr_joy_d.localPosition = Vector3.zero;
        box_col_d.enabled = false;
        spr_joyarrow_d.enabled = false;

        SetOption ();
    }

    private void CancelPayment_UI ()
    {
    }




    /// <summary>
    /// The coroutine is started by its string name, which is what lets Unity stop it later with
    /// StopCoroutine("Opening_Co").
    /// </summary>
    private void Opening (bool ok_new)
    {
        StartCoroutine ("Opening_Co", ok_new);
    }
    private IEnumerator Opening_Co (bool ok_new)
    {

        // Hides the fade overlay at once and stops any fade still running, so the title is not
        // covered.
        PadeAlpha (false);

        ok_title = true;
        obj_title.SetActive (true);
        obj_title.transform.Find ("Button_Start").gameObject.SetActive (false);
        obj_title.transform.Find ("NameSub").gameObject.SetActive (false);
        // hotkeyhelp 0 and 2 share start text 1386, and 1 uses 1387; any other value leaves the
        // label text as it was.
        switch (Master.Use.GetBI ().hotkeyhelp) {
            case 0:
            case 2:
                obj_title.transform.Find ("Button_Start/Label_Text").GetComponent<UILabel> ().text = Master.Use.GetLocal (1386);
                break;
            case 1:
                obj_title.transform.Find ("Button_Start/Label_Text").GetComponent<UILabel> ().text = Master.Use.GetLocal (1387);
                break;
        }
       
        // The title label fades in from 0 to 1 only while ok_first is set; GameStart_Co clears
        // ok_first, so later openings show the label without a tween.
        if (ok_first) {
            obj_title.transform.Find ("Label_Title").GetComponent<TweenAlpha> ().enabled = true;
            obj_title.transform.Find ("Label_Title").GetComponent<UILabel> ().alpha = 0f;
            obj_title.transform.Find ("Label_Title").GetComponent<TweenAlpha> ().from = 0f;
            obj_title.transform.Find ("Label_Title").GetComponent<TweenAlpha> ().to = 1f;
            obj_title.transform.Find ("Label_Title").GetComponent<TweenAlpha> ().enabled = true;
            obj_title.transform.Find ("Label_Title").GetComponent<TweenAlpha> ().ResetToBeginning ();
            obj_title.transform.Find ("Label_Title").GetComponent<TweenAlpha> ().PlayForward ();
        } else {
            obj_title.transform.Find ("Label_Title").GetComponent<TweenAlpha> ().enabled = false;
        }
        // The background texture starts fully opaque; it is faded out below after 1.2 s.
        obj_title.transform.Find ("Texture_Back").GetComponent<UITexture> ().alpha = 1f;

        // The label, the input value and savedAs all get default text 203. NameActive and
        // PlayerName compare against this same string to tell the untouched default from a typed
        // name.
        lab_name.text = Master.Use.GetLocal (203);
        input_name.value = Master.Use.GetLocal (203);
        input_name.savedAs = Master.Use.GetLocal (203);

        yield return new WaitForSeconds (0.1f);

        LoadingOnOff (false, false);
        // Sends "CameraMoving" through SendMessage to the manager object; the receiver is looked
        // up by name at runtime.
        csManager.obj_this.SendMessage ("CameraMoving", message (1, 0f));

        state_timing = 1f;
        StateUpdate ();

        // WaitForSeconds uses scaled time. The timeline is 0.1 s, then 1.2 s, then the background
        // fade, then another 1.2 s, so no_click is disabled about 2.5 s after the start when
        // timeScale is 1.
        yield return new WaitForSeconds (1.2f);
        if (ok_first) {
            obj_title.transform.Find ("Label_Title").GetComponent<TweenAlpha> ().enabled = false;
        }
        obj_title.transform.Find ("Texture_Back").GetComponent<TweenAlpha> ().from = 1f;
        obj_title.transform.Find ("Texture_Back").GetComponent<TweenAlpha> ().to = 0f;
        obj_title.transform.Find ("Texture_Back").GetComponent<TweenAlpha> ().enabled = true;
        obj_title.transform.Find ("Texture_Back").GetComponent<TweenAlpha> ().ResetToBeginning ();
        obj_title.transform.Find ("Texture_Back").GetComponent<TweenAlpha> ().PlayForward ();

        yield return new WaitForSeconds (1.2f);
        obj_title.transform.Find ("Texture_Back").GetComponent<TweenAlpha> ().enabled = false;

        // no_click is disabled only after both fades have run.
        no_click.enabled = false;

        // When tutorial is nonzero, the flow waits 4 more seconds and then shows the start button
        // with UI state 1, leaving GameStart to be started by another path. When tutorial is 0,
        // the game starts at once with no button.
        if (Master.Use.GetBI ().tutorial != 0) {
            yield return new WaitForSeconds (4f);

            num_uistate = 1;
            obj_title.transform.Find ("Button_Start").gameObject.SetActive (true);
        } else {
            GameStart ();
        }
        // The LoadFail popup opens whenever ok_new is false, in either branch; in the
        // tutorial-nonzero branch this happens only after the 4 s wait.
        if (!ok_new) {
            obj_this.transform.Find ("Root/LoadFail").gameObject.SetActive (true);
        }

        yield return new WaitForSeconds (0.2f);
        ok_title = false;
    }


    /// <summary>
    /// Hides the LoadFail popup that Opening_Co opens when ok_new is false.
    /// </summary>
    private void PlayerLoadFailClose ()
    {
        obj_this.transform.Find ("Root/LoadFail").gameObject.SetActive (false);
    }


    /// <summary>
    /// Sets the typing flag, and blanks the label and input only while they still hold default text
    /// 203, so a name the player has already typed is kept.
    /// </summary>
    private void NameActive ()
    {
        ok_nametypeing = true;

        if (lab_name.text == Master.Use.GetLocal (203)) {
            lab_name.text = "";
            input_name.value = "";
        }
    }

    /// <summary>
    /// Accepts a name only if the label text is non-empty, differs from default text 203 and
    /// contains no newline. For example, "" or a two-line entry is ignored: the panel stays open
    /// and only the typing flag is cleared. "abc" is stored, the panel closes and GameStart runs.
    /// </summary>
    private void PlayerName ()
    {

        ok_nametypeing = false;

        string temp_string = lab_name.text;

        if (temp_string.Length > 0 && temp_string != Master.Use.GetLocal (203) && lab_name.text.IndexOf ("\n") == -1) {
            ok_name = false;
            Master.Use.GetPI ().Setname (temp_string);
            obj_title.transform.Find ("NameSub").gameObject.SetActive (false);
            GameStart ();
        }


    }
    /// <summary>
    /// Closing without a name still starts the game; it stores local text 407 as the name.
    /// </summary>
    private void PlayerNameClose ()
    {
        ok_name = false;
        Master.Use.GetPI ().Setname (Master.Use.GetLocal (407));
        obj_title.transform.Find ("NameSub").gameObject.SetActive (false);
        GameStart ();
    }





    /// <summary>
    /// Stops any fade already running before starting the new one, so two coroutines never drive
    /// ta_pade at the same time.
    /// </summary>
    private void PadeOnOff (bool ok_onoff)
    {
        StopCoroutine ("PadeOnOff_Co");
        StartCoroutine ("PadeOnOff_Co", ok_onoff);
    }

    /// <summary>
    /// Fades the overlay in (0 to 1) or out (1 to 0) with the ta_pade tween. col_pade is enabled in
    /// both directions for the duration of the fade.
    /// </summary>
    private IEnumerator PadeOnOff_Co (bool ok_onoff)
    {
        col_pade.enabled = true;
        ta_pade.enabled = true;

        if (ok_onoff) {
            ta_pade.from = 0f;
            ta_pade.to = 1f;
        } else {
            ta_pade.from = 1f;
            ta_pade.to = 0f;
        }
        ta_pade.ResetToBeginning ();
        ta_pade.PlayForward ();

        // WaitForSecondsRealtime lets this fade finish even while Time.timeScale is 0, as it is
        // during the language and help screens. After a fade-in, col_pade stays enabled.
        yield return new WaitForSecondsRealtime (0.6f);

        if (!ok_onoff) {
            col_pade.enabled = false;
        }

    }
    /// <summary>
    /// Sets the overlay instantly instead of tweening. The running fade coroutine is stopped and
    /// the tween disabled first; otherwise an unfinished fade could overwrite the alpha set here.
    /// </summary>
    private void PadeAlpha (bool ok_onoff)
    {
        StopCoroutine ("PadeOnOff_Co");
        ta_pade.enabled = false;
        if (ok_onoff) {
            tex_pade.alpha = 1f;
            col_pade.enabled = true;
        } else {
            tex_pade.alpha = 0f;
            col_pade.enabled = false;
        }
    }




    /// <summary>
    /// The values set within this file are 0 after a reset, 1 with the start button shown, 2 while
    /// starting, 3 with the base UI, 4 for help or tutorial, 6 for language and 7 for the graphic
    /// or display screen.
    /// </summary>
    private void SetUiState (int num_state)
    {
        num_uistate = num_state;
    }




    private void GameStart ()
    {
        StartCoroutine ("GameStart_Co");
    }
    /// <summary>
    /// Moves from the title to gameplay. It fades out the title label once, tells the player object
    /// to start, and then opens one follow-up: help, a cutscene, a mission title, the defence menu
    /// or a first-launch setup screen. The final lines always run: the player gets SetMove, the
    /// title is hidden and the mission sub-info is updated.
    /// </summary>
    private IEnumerator GameStart_Co ()
    {

        num_uistate = 2;

        obj_title.transform.Find ("Button_Start").gameObject.SetActive (false);

        // With a zero tutorial value the label fade-out waits 2 s before starting; otherwise it
        // starts at once. ok_first is cleared so the fades in Opening_Co and here run only once.
        if (ok_first) {
            obj_title.transform.Find ("Label_Title").GetComponent<UILabel> ().alpha = 1f;
            obj_title.transform.Find ("Label_Title").GetComponent<TweenAlpha> ().from = 1f;
            obj_title.transform.Find ("Label_Title").GetComponent<TweenAlpha> ().to = 0f;
            if (Master.Use.GetBI ().tutorial == 0) {
                obj_title.transform.Find ("Label_Title").GetComponent<TweenAlpha> ().delay = 2f;
            } else {
                obj_title.transform.Find ("Label_Title").GetComponent<TweenAlpha> ().delay = 0f;
            }
            obj_title.transform.Find ("Label_Title").GetComponent<TweenAlpha> ().enabled = true;
            obj_title.transform.Find ("Label_Title").GetComponent<TweenAlpha> ().ResetToBeginning ();
            obj_title.transform.Find ("Label_Title").GetComponent<TweenAlpha> ().PlayForward ();
            ok_first = false;
        }

        // This branch adds an extra 3.5 s (and 1 s later) only when newgame is 0.
        if (Master.Use.GetBI ().tutorial != 0) {
            yield return new WaitForSeconds (0.5f);

            csManager.obj_player.SendMessage ("GameStart");

            if (Master.Use.GetPI ().newgame == 0) {
                yield return new WaitForSeconds (3.5f);
            }

            // When firstgame is 0, help opens with Time.timeScale set to 0. The WaitForSeconds at
            // the end of this branch uses scaled time, so the coroutine then holds there until
            // timeScale is raised again, and only then hides the title and sends SetMove.
            if (Master.Use.GetBI ().firstgame == 0) {
                //튜토리얼
                yield return new WaitForSeconds (1f);
                Time.timeScale = 0f;
                HelpOpen ();
                num_uistate = 4;
            } else {
                if (Master.Use.GetPI ().newgame == 0) {
                    yield return new WaitForSeconds (1f);
                }
                int num_missionnum = 0;
                // A save with no deaths plays cutscene 301002 if it is not yet in the GJI set;
                // otherwise it falls through to the same base UI logic as the branch below.
                if (Master.Use.GetBI ().deadcount == 0) {
                    //최초 게임 시작시 컷신
                    if (!Master.Use.GJI ().ContainsKey ("301002")) {
                        csManager.obj_this.SendMessage ("CutSceneActive", 301002);
                    } else {

                        BaseUIActive ();
                        // inout 8 selects defence mode: DefenceInit runs instead of a mission
                        // title, and BaseUIActive_Co shows the defence menu for the same value.
                        if (Master.Use.GetPI ().inout != 8) {
                            //미션타이틀
                            bool ok_temp = true;
                            num_missionnum = 0;
                            // The loop runs a from 0 to MissionList.Count inclusive and keeps the
                            // highest 501000+a key found in GMI. For example, with Count 5 and
                            // keys 501000 to 501002 present, mission 501002 is titled. If key
                            // 501005 (a equal to Count) is present, no title is shown. If no key
                            // matches, MissionTitle still gets 0.
                            for (int a = 0; a <= Master.BaseData.MissionList.Count; a++) {
                                if (Master.Use.GMI ().ContainsKey ((501000 + a).ToString ())) {
                                    num_missionnum = 501000 + a;
                                    if (a == Master.BaseData.MissionList.Count) {
                                        ok_temp = false;
                                    }
                                }
                            }
                            if (ok_temp) {
                                MissionTitle (message (num_missionnum, false));
                            }
                            num_uistate = 3;
                        } else {
                            DefenceInit ();
                        }
                    }
                } else {

                    // For players who have died before, the cutscene check is skipped; the rest
                    // repeats the logic above.
                    BaseUIActive ();
                    if (Master.Use.GetPI ().inout != 8) {
                        //미션타이틀
                        bool ok_temp = true;
                        num_missionnum = 0;
                        for (int a = 0; a <= Master.BaseData.MissionList.Count; a++) {
                            if (Master.Use.GMI ().ContainsKey ((501000 + a).ToString ())) {
                                num_missionnum = 501000 + a;
                                if (a == Master.BaseData.MissionList.Count) {
                                    ok_temp = false;
                                }
                            }
                        }
                        if (ok_temp) {
                            MissionTitle (message (num_missionnum, false));
                        }
                        num_uistate = 3;
                    } else {
                        DefenceInit ();
                    }
                }
            }

            yield return new WaitForSeconds (1f);
        } else {
            // With a zero tutorial value, the player is started after 3 s, and the setup screens
            // follow 4.5 s later.
            yield return new WaitForSeconds (3f);
            csManager.obj_player.SendMessage ("GameStart");
            yield return new WaitForSeconds (4.5f);

            // Setup flags are checked in the order language, quality, hotkey, and the first unmet
            // one opens its screen. A false qualityfirst opens the display screen, not the graphic
            // screen.
            if (Master.Use.GetBI ().languagefirst) {
                if (Master.Use.GetBI ().qualityfirst) {
                    if (Master.Use.GetBI ().hotkeyfirst == 0) {
                        ActiveHotkey ();
                    } else {
                        // A csTutorial num_stat of zero or less starts main music and the first
                        // tutorial step in state 4; otherwise the base UI opens in state 3.
                        if (csManager.obj_this.GetComponent<csTutorial> ().num_stat <= 0) {
                            csManager.obj_this.SendMessage ("ActiveMusic", message ("Main", 0));
                            csManager.obj_this.SendMessage ("ActiveTutoFirst");
                            num_uistate = 4;
                        } else {
                            BaseUIActive ();
                            num_uistate = 3;
                        }
                    }
                } else {
                    ActiveDisplay ();
                }
            } else {
                ActiveLanguage ();
            }

        }

        csManager.obj_player.SendMessage ("SetMove");
        obj_title.SetActive (false);
        obj_title.transform.Find ("Label_Title").GetComponent<TweenAlpha> ().enabled = false;

        PlayerMissionSubUpdate ();

    }



    private void BaseUIActive ()
    {
        StartCoroutine ("BaseUIActive_Co");
    }
    /// <summary>
    /// Fades in the gameplay HUD, or the defence menu when inout is 8, over 20 steps of 0.05 s.
    /// Icon children are hidden during the fade and shown only once alpha is 1.
    /// </summary>
    private IEnumerator BaseUIActive_Co ()
    {

        if (Master.Use.GetPI ().inout != 8) {

            obj_base.SetActive (true);
            SetOption ();

            panel_base.alpha = 0f;
            obj_weaponquick [0].transform.Find ("Obj").gameObject.SetActive (false);
            obj_weaponquick [1].transform.Find ("Obj").gameObject.SetActive (false);
            obj_useitemquick [0].transform.Find ("Obj").gameObject.SetActive (false);
            obj_useitemquick [1].transform.Find ("Obj").gameObject.SetActive (false);

            // Alpha runs 0, 0.05 … 0.95 over the 20 steps and never reaches 1 inside the loop,
            // hence the explicit 1 afterwards. Since WaitForSeconds uses scaled time, the fade
            // takes about 1 s and stalls while timeScale is 0.
            for (int a = 0; a < 20; a++) {
                yield return new WaitForSeconds (0.05f);
                panel_base.alpha = a * 0.05f;
            }

            panel_base.alpha = 1f;

            obj_weaponquick [0].transform.Find ("Obj").gameObject.SetActive (true);
            obj_weaponquick [1].transform.Find ("Obj").gameObject.SetActive (true);
            obj_useitemquick [0].transform.Find ("Obj").gameObject.SetActive (true);
            obj_useitemquick [1].transform.Find ("Obj").gameObject.SetActive (true);
        } else {
            obj_defence_menu.SetActive (true);

            panel_defence_menu.alpha = 0f;
            obj_defence_menu.transform.Find ("Button_Will/sandbags_01").gameObject.SetActive (false);
            obj_defence_menu.transform.Find ("Button_Sniper/Menu_Weapon_26").gameObject.SetActive (false);
            obj_defence_menu.transform.Find ("Button_Minigun/Menu_Weapon_27").gameObject.SetActive (false);
            obj_defence_menu.transform.Find ("Button_Bomb/Menu_UseItem_40").gameObject.SetActive (false);
            obj_defence_menu.transform.Find ("CoinSub/Menu_UseItem_34").gameObject.SetActive (false);

            for (int a = 0; a < 20; a++) {
                yield return new WaitForSeconds (0.05f);
                panel_defence_menu.alpha = a * 0.05f;
            }

            panel_defence_menu.alpha = 1f;

            obj_defence_menu.transform.Find ("Button_Will/sandbags_01").gameObject.SetActive (true);
            obj_defence_menu.transform.Find ("Button_Sniper/Menu_Weapon_26").gameObject.SetActive (true);
            obj_defence_menu.transform.Find ("Button_Minigun/Menu_Weapon_27").gameObject.SetActive (true);
            obj_defence_menu.transform.Find ("Button_Bomb/Menu_UseItem_40").gameObject.SetActive (true);
            obj_defence_menu.transform.Find ("CoinSub/Menu_UseItem_34").gameObject.SetActive (true);
        }
    }

    /// <summary>
    /// While help is open the door button is forced on whatever the argument, and the hotkey label
    /// is forced on. hotkeyhelp 2 disables both labels in either case, and values outside 0 to 2
    /// touch no label.
    /// </summary>
    private void DoorButtonOnOff (bool ok_onoff)
    {
        if (!ok_help) {

            obj_buttondoor.SetActive (ok_onoff);
            switch (Master.Use.GetBI ().hotkeyhelp) {
                case 0:
                    obj_base.transform.Find ("BottomUI/Button_HotKeyPC/Label_Text_1").GetComponent<UILabel> ().enabled = ok_onoff;
                    break;
                case 1:
                    obj_base.transform.Find ("BottomUI/Button_HotKeyPad/Label_Text_1").GetComponent<UILabel> ().enabled = ok_onoff;
                    break;
                case 2:
                    obj_base.transform.Find ("BottomUI/Button_HotKeyPC/Label_Text_1").GetComponent<UILabel> ().enabled = false;
                    obj_base.transform.Find ("BottomUI/Button_HotKeyPad/Label_Text_1").GetComponent<UILabel> ().enabled = false;
                    break;
            }
        } else {
            obj_buttondoor.SetActive (true);
            switch (Master.Use.GetBI ().hotkeyhelp) {
                case 0:
                    obj_base.transform.Find ("BottomUI/Button_HotKeyPC/Label_Text_1").GetComponent<UILabel> ().enabled = true;
                    break;
                case 1:
                    obj_base.transform.Find ("BottomUI/Button_HotKeyPad/Label_Text_1").GetComponent<UILabel> ().enabled = true;
                    break;
                case 2:
                    obj_base.transform.Find ("BottomUI/Button_HotKeyPC/Label_Text_1").GetComponent<UILabel> ().enabled = false;
                    obj_base.transform.Find ("BottomUI/Button_HotKeyPad/Label_Text_1").GetComponent<UILabel> ().enabled = false;
                    break;
            }
        }


    }


    /// <summary>
    /// Opens the language screen in state 6. It rebinds the three Button_N label and sprite
    /// references on each call, and it pauses scaled time. Master.BaseData.language must be 0 to 2,
    /// or the highlight index throws.
    /// </summary>
    private void ActiveLanguage ()
    {
        num_uistate = 6;
        ok_language = true;
        obj_language.SetActive (true);
        num_languagechoice = 0;
        for (int a = 0; a < 3; a++) {
            lab_language [a] = obj_language.transform.Find ("Button_" + a + "/Label").GetComponent<UILabel> ();
            // Each button gets entry 367 from GetLocalOri with its own index a as the second
            // argument.
            lab_language [a].text = Master.Use.GetLocalOri (367, a);
            spr_language [a] = obj_language.transform.Find ("Button_" + a + "/Sprite_Back").GetComponent<UISprite> ();
            spr_language [a].color = color_set [3];
        }

        num_languagechoice = Master.BaseData.language;
        spr_language [Master.BaseData.language].color = color_set [1];
        obj_language.transform.Find ("Label_0").GetComponent<UILabel> ().text = Master.Use.GetLocal (857) + "\n" + Master.Use.GetLocal (1393);
        Time.timeScale = 0f;
    }

    /// <summary>
    /// Uses a two-tap pattern. Tapping a different language selects it and applies it live:
    /// BaseData.language changes, the labels refresh and the mission info updates. Tapping the
    /// highlighted one again confirms it. For example, with 0 current, tapping 1 selects 1, and
    /// tapping 1 again saves and closes.
    /// </summary>
    private void LanguageChoice (int num_temp)
    {
        if (num_languagechoice != num_temp) {
            num_languagechoice = num_temp;
            Master.BaseData.language = num_languagechoice;
            for (int a = 0; a < 3; a++) {
                spr_language [a].color = color_set [3];
            }
            spr_language [Master.BaseData.language].color = color_set [1];
            obj_language.transform.Find ("Label_Title").SendMessage ("LocalActive");
            obj_language.transform.Find ("Label_0").GetComponent<UILabel> ().text = Master.Use.GetLocal (857) + "\n" + Master.Use.GetLocal (1393);
            PlayerMissionSubUpdate ();
        } else {
            // The confirm path matches LanguageOk: it stores the language, marks language setup
            // done and saves BI before moving on to the tutorial or the display screen.
            Master.Use.GetBI ().SetLanguage (Master.BaseData.language);
            Master.Use.GetBI ().SetLanguageFirst ();
            Master.SaveLoad.SaveBi ();
            ok_language = false;
            obj_language.SetActive (false);
            if (Master.Use.GetBI ().qualityfirst) {
                csManager.obj_this.SendMessage ("ActiveTutoFirst");
                num_uistate = 4;
            } else {
                ActiveDisplay ();
            }
        }
    }

    /// <summary>
    /// The explicit confirm button; it runs the same steps as a second tap in LanguageChoice.
    /// </summary>
    private void LanguageOk ()
    {
        Master.Use.GetBI ().SetLanguage (Master.BaseData.language);
        Master.Use.GetBI ().SetLanguageFirst ();
        Master.SaveLoad.SaveBi ();
        ok_language = false;
        obj_language.SetActive (false);
        if (Master.Use.GetBI ().qualityfirst) {
            csManager.obj_this.SendMessage ("ActiveTutoFirst");
            num_uistate = 4;
        } else {
            ActiveDisplay ();
        }
    }



    /// <summary>
    /// Opens the four-option graphic screen in state 7. It restores Time.timeScale to 1, which the
    /// language screen had set to 0, and highlights the saved quality, which must be 0 to 3.
    /// </summary>
    private void ActiveGraphic ()
    {
        num_uistate = 7;
        Time.timeScale = 1f;
        ok_graphic = true;
        obj_graphic.SetActive (true);
        for (int a = 0; a < 4; a++) {
            spr_graphicchoice [a].color = color_set [3];
        }
        lab_graphictext.text = Master.Use.GetLocal (850);
        spr_graphicchoice [Master.Use.GetBI ().quality].color = color_set [1];
    }

    /// <summary>
    /// Tapping the current quality confirms it: quality setup is marked done, saved and closed, and
    /// main music and the first tutorial step start. Tapping another quality applies it at once and
    /// shows its description, texts 858 to 861 for values 0 to 3.
    /// </summary>
    private void GraphicOptionActive (int num_temp)
    {
        if (Master.Use.GetBI ().quality == num_temp) {
            Master.Use.GetBI ().SetQualityFirst ();
            Master.SaveLoad.SaveBi ();
            ok_graphic = false;
            obj_graphic.SetActive (false);
            csManager.obj_this.SendMessage ("ActiveMusic", message ("Main", 0));
            csManager.obj_this.SendMessage ("ActiveTutoFirst");
        } else {
            // The old highlight is cleared before SetQuality changes the index; after the change
            // the old slot could no longer be found.
            spr_graphicchoice [Master.Use.GetBI ().quality].color = color_set [3];
            Master.Use.GetBI ().SetQuality (num_temp);

            spr_graphicchoice [Master.Use.GetBI ().quality].color = color_set [1];

            switch (Master.Use.GetBI ().quality) {
                case 0:
                    lab_graphictext.text = Master.Use.GetLocal (858);
                    break;
                case 1:
                    lab_graphictext.text = Master.Use.GetLocal (859);
                    break;
                case 2:
                    lab_graphictext.text = Master.Use.GetLocal (860);
                    break;
                case 3:
                    lab_graphictext.text = Master.Use.GetLocal (861);
                    break;
            }

            csManager.obj_this.SendMessage ("SetQuality");
        }
    }



    /// <summary>
    /// Each call stores an instant FPS of 1 / deltaTime. Once the summed time passes 1 s, the
    /// samples are averaged, the list is cleared and only 1 s is subtracted, so the remainder
    /// carries over. For example, at a steady 1/60 s the 61st frame crosses 1 s, and the average is
    /// 60.
    /// </summary>
    private void GraphicFPSUpdate ()
    {
        time_graphiclist.Add (Mathf.Pow (Time.deltaTime, -1));
        time_graphictotal += Time.deltaTime;
        if (time_graphictotal > 1f) {
            float f_fps = 0f;
            for (int a = 0; a < time_graphiclist.Count; a++) {
                f_fps += time_graphiclist [a];
            }
            num_graphicfps = (int)(f_fps / time_graphiclist.Count);
            time_graphiclist.Clear ();
            time_graphictotal -= 1f;
        }


        // The label is rebuilt only when the rounded FPS changes. Values of 0 or less print "0", 1
        // to 99 print two digits ("07"), and 100 or more print three. Below 30 the number is
        // wrapped in one NGUI colour tag, otherwise in another.
        if (num_graphicfps != num_graphicfpsbefore) {
            string str_temp = string.Empty;
            num_graphicfpsbefore = num_graphicfps;
            if (num_graphicfps <= 0) {
                str_temp = "0";
            } else if (num_graphicfps > 0 && num_graphicfps < 100) {
                str_temp = num_graphicfps.ToString ("00");
            } else {
                str_temp = num_graphicfps.ToString ("000");
            }
            if (num_graphicfps < 30) {
                str_temp = "[9e0d0d]" + str_temp + "[-]";
            } else {
                str_temp = "[32C832]" + str_temp + "[-]";
            }
            lab_graphicfps.text = Master.Use.GetLocal (867) + ": " + str_temp;
        }

    }

    /// <summary>
    /// Opens the display screen, which shares state 7 with the graphic screen. It highlights one of
    /// three choices by the saved display value and reuses the explanation texts of the language
    /// screen. The FullScreen front sprite is hidden on each open.
    /// </summary>
    private void ActiveDisplay ()
    {
        num_uistate = 7;
        ok_display = true;
        obj_display.SetActive (true);
        for (int a = 0; a < 3; a++) {
            spr_displaychoice [a].color = color_set [3];
        }
        spr_displaychoice [Master.Use.GetBI ().display].color = color_set [1];
        obj_display.transform.Find ("Label_0").GetComponent<UILabel> ().text = Master.Use.GetLocal (857) + "\n" + Master.Use.GetLocal (1393);
        obj_display.transform.Find ("FullScreen/Sprite_Front").GetComponent<UISprite> ().enabled = false;
    }


}
