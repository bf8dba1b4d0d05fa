/*
 * Drives the first-run display and hotkey setup screens, the paged help manual, and the per-frame
 * work of the csUI screen, with nearly every step keyed off the shared num_uistate value and the
 * ok_ flags. Confirming a display choice opens the hotkey screen and pauses game time. Confirming
 * a keyboard-style hotkey choice, or calling HotkeyOptionEnd, saves the settings, sends
 * ActiveMusic and ActiveTutoFirst to csManager.obj_this and calls SetOption. HelpOpen sets
 * num_helppage to -4, and each HelpClose call steps it through the first help page, two hotkey
 * pages and the remaining obj_helpinfo pages until HelpCloseActive rescales the HUD for the
 * display setting and returns to state 3. Update runs the per-state upkeep and then calls
 * InputUpdate and Mouse, which steers the cursor and turns joystick buttons into clicks.
 */
using PigeonCoopToolkit.CursorControl;
using UnityEngine;

public partial class csUI : MonoBehaviour
{
    //시스템 설정...
    void DisplayOptionActive(int num_temp)
    {
        // A value of 3 toggles fullscreen, and any other value picks a display size. Picking a
        // size takes two clicks: the first click on a different size moves the highlight and
        // applies it, and a second click on the same size confirms it. For example, with display 1
        // set, clicking 2 highlights sprite 2 and applies it, and clicking 2 again saves the
        // settings and opens the hotkey screen.
        switch (num_temp)
        {
            default:
                // The choice is confirmed only when the clicked size is already the current one,
                // so the display panel cannot be closed before a size has been applied at least
                // once.
                if (Master.Use.GetBI().display == num_temp)
                {
                    Master.Use.GetBI().SetQualityFirst();
                    Master.SaveLoad.SaveBi();

                    ok_display = false;
                    obj_display.SetActive(false);

                    ActiveHotkey();
                }
                else
                {
                    // The old highlight has to be greyed with color_set[3] before SetDisplay
                    // changes the index. Otherwise the previous size would stay highlighted next
                    // to the new one.
                    spr_displaychoice[Master.Use.GetBI().display].color = color_set[3];
                    Master.Use.GetBI().SetDisplay(num_temp);
                    // The choice is written to PlayerPrefs right away, but SaveBi runs only on
                    // confirmation.
                    PlayerPrefs.SetInt("DisplayOption", num_temp);
                    PlayerPrefs.Save();

                    spr_displaychoice[Master.Use.GetBI().display].color = color_set[1];

                    // Messages go to the manager by name, and the display is reapplied before the
                    // quality.
                    csManager.obj_this.SendMessage("SetDisplay");
                    csManager.obj_this.SendMessage("SetQuality");
                }
                break;
            case 3:
                // The value of displayfull after SetDisplayFull sets the checkbox: 0 hides the
                // front sprite and any other value shows it. Both branches store that same value
                // under DisplayOptionFull.
                Master.Use.GetBI().SetDisplayFull();
                if (Master.Use.GetBI().displayfull == 0)
                {
                    PlayerPrefs.SetInt("DisplayOptionFull", Master.Use.GetBI().displayfull);
                    PlayerPrefs.Save();
                    obj_display.transform.Find("FullScreen/Sprite_Front").GetComponent<UISprite>().enabled = false;
                }
                else
                {
                    PlayerPrefs.SetInt("DisplayOptionFull", Master.Use.GetBI().displayfull);
                    PlayerPrefs.Save();
                    obj_display.transform.Find("FullScreen/Sprite_Front").GetComponent<UISprite>().enabled = true;
                }

                // Unlike a size change, a fullscreen change is saved with SaveBi at once and does
                // not close the panel.
                Master.SaveLoad.SaveBi();
                csManager.obj_this.SendMessage("SetDisplay");
                csManager.obj_this.SendMessage("SetQuality");
                break;
        }
    }

    void ActiveHotkey()
    {
        // State 6 makes Mouse turn joystick buttons 0 and 1 into left and right clicks, so a pad
        // can operate this screen.
        num_uistate = 6;
        ok_hoykey = true;
        obj_hoykey.SetActive(true);
        obj_hoykey.transform.Find("HotkeyChoiceSub").gameObject.SetActive(true);
        obj_hoykey.transform.Find("HotkeyPadSub").gameObject.SetActive(false);
        num_hotkeychoice = 0;

        // The label and back-sprite references for the two options are looked up again each time
        // the screen opens.
        for (int i = 0; i < 2; i++)
        {
            lab_hotkey[i] = obj_hoykey.transform.Find("HotkeyChoiceSub/Option_" + i + "/Label_Text").GetComponent<UILabel>();
            spr_hotkey[i] = obj_hoykey.transform.Find("HotkeyChoiceSub/Option_" + i + "/Sprite_Back").GetComponent<UISprite>();
        }

        // The saved hotkeyhelp value starts out as the selected option and gets the highlight
        // colour.
        num_hotkeychoice = Master.Use.GetBI().hotkeyhelp;
        spr_hotkey[num_hotkeychoice].color = color_set[1];

        // The heading is two localized strings joined with a newline.
        obj_hoykey.transform.Find("HotkeyChoiceSub/Label_0").GetComponent<UILabel>().text = Master.Use.GetLocal(857) + "\n" + Master.Use.GetLocal(1393);

        // Game time stops here. HelpCloseActive resumes it once cutscene 301002 has been seen.
        // Update still runs at a time scale of 0, so input keeps working.
        Time.timeScale = 0.0f;
    }

    void HotkeyOptionActive(int num_temp)
    {
        // The two-click pattern matches the display screen. A click on a different option only
        // writes hotkeyhelp and moves the highlight, without saving. A second click on the same
        // option confirms it.
        if (num_hotkeychoice != num_temp)
        {
            num_hotkeychoice = num_temp;
            Master.Use.GetBI().hotkeyhelp = num_hotkeychoice;
            // Every option is greyed before the chosen one is highlighted, so exactly one option
            // stays lit.
            for (int i = 0; i < 2; i++) { spr_hotkey[i].color = color_set[3]; }
            spr_hotkey[num_hotkeychoice].color = color_set[1];
        }
        else
        {
            // Values 0 and 2 end the setup straight away. Value 1 only swaps to the pad sub-panel,
            // without saving or closing the screen.
            switch (Master.Use.GetBI().hotkeyhelp)
            {
                case 0:
                case 2:
                    // These steps are the same as HotkeyOptionEnd: mark the hotkey step done,
                    // save, close the panel, start the main music and the first tutorial, then
                    // refresh the options.
                    Master.Use.GetBI().SetHotkeyFirst();
                    Master.SaveLoad.SaveBi();
                    ok_hoykey = false;
                    obj_hoykey.SetActive(false);

                    csManager.obj_this.SendMessage("ActiveMusic", message("Main", 0));
                    csManager.obj_this.SendMessage("ActiveTutoFirst");

                    SetOption();
                    break;
                case 1:
                    obj_hoykey.transform.Find("HotkeyChoiceSub").gameObject.SetActive(false);
                    obj_hoykey.transform.Find("HotkeyPadSub").gameObject.SetActive(true);
                    break;
            }
        }
    }

    void HotkeyOptionEnd()
    {
        // Ends the hotkey setup whatever option is selected, and uses the same steps as the
        // confirm branch of HotkeyOptionActive.
        Master.Use.GetBI().SetHotkeyFirst();
        Master.SaveLoad.SaveBi();
        ok_hoykey = false;
        obj_hoykey.SetActive(false);
        csManager.obj_this.SendMessage("ActiveMusic", message("Main", 0));
        csManager.obj_this.SendMessage("ActiveTutoFirst");

        SetOption();
    }

    //=========================================
    void ActiveUIState(int num_temp)
    {
        // Sets the state that Update and Mouse dispatch on.
        num_uistate = num_temp;
    }

    //======= 매뉴얼 =============
    void HelpOpen()
    {
        // Neither Update nor Mouse has a case for state 4, so while help is open only InputUpdate
        // and the cursor movement in Mouse run each frame.
        num_uistate = 4;

        LeftClose(true);

        ok_help = true;
        obj_help.SetActive(true);

        obj_help.transform.Find("Button_Close").GetComponent<csButton>().button_sound = "Button_1";

        // HelpClose increments num_helppage before it dispatches, so -4 makes the next call land
        // on -3, the hotkey page. The total page count is obj_helpinfo.Length + 2: the
        // obj_helpinfo pages plus the two hotkey pages.
        num_helppage = -4;
        for (int i = 0; i < obj_helpinfo.Length; i++)
        {
            obj_helpinfo[i].SetActive(false);
        }

        obj_helpinfo[0].SetActive(true);

        obj_help.transform.Find("Help_0_HotKey_Keyboard").gameObject.SetActive(false);
        obj_help.transform.Find("Help_0_HotKey_Pad").gameObject.SetActive(false);
        obj_help.transform.Find("Help_0_HotKey_PadHotKey").gameObject.SetActive(false);
        obj_help.transform.Find("Label_In").GetComponent<UILabel>().text = "(" + 1 + "/" + (obj_helpinfo.Length + 2) + ")";

        // The anchor is turned off so that the fixed position of -360 is kept instead of being
        // recomputed.
        obj_help.transform.Find("Help_0/Help_Bottom").GetComponent<UIAnchor>().enabled = false;
        obj_help.transform.Find("Help_0/Help_Bottom").localPosition = new Vector3(0.0f, -360.0f, 0.0f);

        obj_helpinfo[0].transform.Find("Help_Bottom/Label_Joystic").GetComponent<UILabel>().text = "";

        //--------------------------
        obj_base.transform.Find("BottomUI").localScale = new Vector3(1.0f, 1.0f, 1.0f);
        // The HUD is forced to full scale and its default position while help is shown. The
        // display-dependent scale is applied later by HelpClose and HelpCloseActive.
        obj_base.transform.Find("BottomUI").localPosition = new Vector3(0.0f, -360.0f, 0.0f);
        obj_base.transform.Find("TopLeftUI").localScale = new Vector3(1.0f, 1.0f, 1.0f);
        obj_base.transform.Find("TopRightUI").localScale = new Vector3(1.0f, 1.0f, 1.0f);

        obj_defence_main.transform.Find("TopLeftUI").localScale = new Vector3(1.0f, 1.0f, 1.0f);

        QuickSlotUpdate();
        CompassUpdate();
        PlayerMissionSubUpdate();

        // The HUD is made visible with full alpha if it was hidden, for example after the Home key
        // toggle.
        if (!obj_base.activeSelf)
        {
            panel_base.alpha = 1.0f;
            obj_base.SetActive(true);
        }

        DoorButtonOnOff(true);

        obj_reload.SetActive(true);
        // Fixed positions for the two quick-use item slots.
        obj_useitemquick[0].transform.localPosition = new Vector3(200.0f, 57.0f, 0.0f);
        obj_useitemquick[1].transform.localPosition = new Vector3(310.0f, 57.0f, 0.0f);

        obj_stateup.SetActive(true);

        obj_buttondoor.SetActive(true);

        // When hotkeyhelp is 2, neither hotkey label is turned on.
        switch (Master.Use.GetBI().hotkeyhelp)
        {
            case 0:
                obj_base.transform.Find("TopRightUI/Button_HotKeyPC/Label_Text_0").gameObject.SetActive(true);
                break;
            case 1:
                obj_base.transform.Find("TopRightUI/Button_HotKeyPad/Label_Text_0").gameObject.SetActive(true);
                break;
        }

        // The map label is hidden only when GMI holds 501045 and not 501047. In every other case
        // the map camera and minimap are turned on and MapUpdate fills them.
        if (Master.Use.GMI().ContainsKey("501045") && !Master.Use.GMI().ContainsKey("501047"))
        {
            obj_help.transform.Find("Help_0/Help_Right/Label_Map").gameObject.SetActive(false);
        }
        else
        {
            obj_help.transform.Find("Help_0/Help_Right/Label_Map").gameObject.SetActive(true);

            obj_map.transform.Find("Camera").gameObject.SetActive(true);
            obj_base.transform.Find("TopRightUI/MapSub").gameObject.SetActive(true);
            obj_base.transform.Find("TopRightUI/Label_Code").localPosition = new Vector3(-115.0f, -268.0f, 0.0f);
            obj_base.transform.Find("TopRightUI/Button_MapOnOff/Sprite_Front").GetComponent<UISprite>().spriteName = "Icon_100";

            MapUpdate();
        }
    }

    void HelpClose()
    {
        // Trace of the steps: -3 shows the keyboard or pad-hotkey page as page 2, -2 shows the pad
        // page as page 3 and jumps to 0, and later values show obj_helpinfo entries until the end
        // is passed.
        num_helppage++;

        switch (num_helppage)
        {
            case -3:
                for (int i = 0; i < obj_helpinfo.Length; i++)
                {
                    obj_helpinfo[i].SetActive(false);
                }

                obj_help.transform.Find("Help_0/Help_Bottom").GetComponent<UIAnchor>().enabled = false;
                obj_help.transform.Find("Help_0/Help_Bottom").localPosition = new Vector3(0.0f, -360.0f, 0.0f);

                // Value 2 uses the keyboard page, the same as 0.
                switch (Master.Use.GetBI().hotkeyhelp)
                {
                    case 0:
                    case 2:
                        obj_help.transform.Find("Help_0_HotKey_Keyboard").gameObject.SetActive(true);
                        break;
                    case 1:
                        obj_help.transform.Find("Help_0_HotKey_PadHotKey").gameObject.SetActive(true);
                        break;
                }

                obj_help.transform.Find("Label_In").GetComponent<UILabel>().text = "(" + 2 + "/" + (obj_helpinfo.Length + 2) + ")";

                num_helppage = -3;
                break;
            case -2:
                // On the pad page the HUD and the door buttons are hidden, and the HUD is rescaled
                // while it is inactive.
                obj_help.transform.Find("Help_0_HotKey_Keyboard").gameObject.SetActive(false);
                obj_help.transform.Find("Help_0_HotKey_Pad").gameObject.SetActive(true);
                obj_help.transform.Find("Help_0_HotKey_PadHotKey").gameObject.SetActive(false);
                //----------------------------------------
                obj_base.SetActive(false);

                DoorButtonOnOff(false);

                // Display 1 scales the HUD to 0.8 and moves BottomUI to x 128. Display 2 scales it
                // to 0.65 at x 224. Any other value keeps full scale at x 0.
                switch (Master.Use.GetBI().display)
                {
                    default:
                        obj_base.transform.Find("BottomUI").localScale = new Vector3(1.0f, 1.0f, 1.0f);
                        obj_base.transform.Find("BottomUI").localPosition = new Vector3(0.0f, -360.0f, 0.0f);
                        obj_base.transform.Find("TopLeftUI").localScale = new Vector3(1.0f, 1.0f, 1.0f);
                        obj_base.transform.Find("TopRightUI").localScale = new Vector3(1.0f, 1.0f, 1.0f);

                        obj_defence_main.transform.Find("TopLeftUI").localScale = new Vector3(1.0f, 1.0f, 1.0f);
                        break;
                    case 1:
                        obj_base.transform.Find("BottomUI").localScale = new Vector3(0.8f, 0.8f, 1.0f);
                        obj_base.transform.Find("BottomUI").localPosition = new Vector3(128.0f, -360.0f, 0.0f);
                        obj_base.transform.Find("TopLeftUI").localScale = new Vector3(0.8f, 0.8f, 1.0f);
                        obj_base.transform.Find("TopRightUI").localScale = new Vector3(0.8f, 0.8f, 1.0f);

                        obj_defence_main.transform.Find("TopLeftUI").localScale = new Vector3(0.8f, 0.8f, 1.0f);
                        break;
                    case 2:
                        obj_base.transform.Find("BottomUI").localScale = new Vector3(0.65f, 0.65f, 1.0f);
                        obj_base.transform.Find("BottomUI").localPosition = new Vector3(224.0f, -360.0f, 0.0f);
                        obj_base.transform.Find("TopLeftUI").localScale = new Vector3(0.65f, 0.65f, 1.0f);
                        obj_base.transform.Find("TopRightUI").localScale = new Vector3(0.65f, 0.65f, 1.0f);

                        obj_defence_main.transform.Find("TopLeftUI").localScale = new Vector3(0.65f, 0.65f, 1.0f);
                        break;
                }

                //---------------------------------------

                obj_help.transform.Find("Label_In").GetComponent<UILabel>().text = "(" + 3 + "/" + (obj_helpinfo.Length + 2) + ")";

                // The counter jumps to 0 instead of -1, because obj_helpinfo[0] was already page
                // 1. The next call therefore shows obj_helpinfo[1] as page 4.
                num_helppage = 0;
                break;
            default:
                // With 5 entries, values 1 to 4 show pages 4 to 7 of 7. At 4 the next button gets
                // string 200 instead of 340, and at 5 the help closes.
                if (num_helppage < obj_helpinfo.Length)
                {
                    obj_help.transform.Find("Help_0_HotKey_Keyboard").gameObject.SetActive(false);
                    obj_help.transform.Find("Help_0_HotKey_Pad").gameObject.SetActive(false);
                    obj_help.transform.Find("Help_0_HotKey_PadHotKey").gameObject.SetActive(false);
                    obj_help.transform.Find("Label_In").GetComponent<UILabel>().text = "(" + (num_helppage + 3) + "/" + (obj_helpinfo.Length + 2) + ")";
                    if (num_helppage + 1 == obj_helpinfo.Length)
                    {
                        obj_help.transform.Find("Button_Next/Label").GetComponent<UILabel>().text = Master.Use.GetLocal(200);
                    }
                    else
                    {
                        obj_help.transform.Find("Button_Next/Label").GetComponent<UILabel>().text = Master.Use.GetLocal(340);
                    }

                    // All pages are hidden before the current one is shown, so only one page is
                    // visible at a time.
                    for (int i = 0; i < obj_helpinfo.Length; i++)
                    {
                        obj_helpinfo[i].SetActive(false);
                    }

                    obj_helpinfo[num_helppage].SetActive(true);

                    // Page 1 gets its three labels from localized strings each time it is shown.
                    if (num_helppage == 1)
                    {
                        obj_helpinfo[num_helppage].transform.Find("Label_0").GetComponent<UILabel>().text = Master.Use.GetLocal(1390);
                        obj_helpinfo[num_helppage].transform.Find("Label_1").GetComponent<UILabel>().text = Master.Use.GetLocal(1391);
                        obj_helpinfo[num_helppage].transform.Find("Label_2").GetComponent<UILabel>().text = Master.Use.GetLocal(1392);
                    }
                }
                else { HelpCloseActive(); }
                break;
        }
    }

    void HelpCloseActive()
    {
        // Closing help returns to state 3, the main play state that Update dispatches on.
        num_uistate = 3;
        ok_help = false;
        obj_help.SetActive(false);

        // This uses the same display-to-scale table as the pad page of HelpClose, so the HUD
        // matches the display setting after help closes.
        switch (Master.Use.GetBI().display)
        {
            default:
                obj_base.transform.Find("BottomUI").localScale = new Vector3(1.0f, 1.0f, 1.0f);
                obj_base.transform.Find("BottomUI").localPosition = new Vector3(0.0f, -360.0f, 0.0f);
                obj_base.transform.Find("TopLeftUI").localScale = new Vector3(1.0f, 1.0f, 1.0f);
                obj_base.transform.Find("TopRightUI").localScale = new Vector3(1.0f, 1.0f, 1.0f);

                obj_defence_main.transform.Find("TopLeftUI").localScale = new Vector3(1.0f, 1.0f, 1.0f);
                break;
            case 1:
                obj_base.transform.Find("BottomUI").localScale = new Vector3(0.8f, 0.8f, 1.0f);
                obj_base.transform.Find("BottomUI").localPosition = new Vector3(128.0f, -360.0f, 0.0f);
                obj_base.transform.Find("TopLeftUI").localScale = new Vector3(0.8f, 0.8f, 1.0f);
                obj_base.transform.Find("TopRightUI").localScale = new Vector3(0.8f, 0.8f, 1.0f);

                obj_defence_main.transform.Find("TopLeftUI").localScale = new Vector3(0.8f, 0.8f, 1.0f);
                break;
            case 2:
                obj_base.transform.Find("BottomUI").localScale = new Vector3(0.65f, 0.65f, 1.0f);
                obj_base.transform.Find("BottomUI").localPosition = new Vector3(224.0f, -360.0f, 0.0f);
                obj_base.transform.Find("TopLeftUI").localScale = new Vector3(0.65f, 0.65f, 1.0f);
                obj_base.transform.Find("TopRightUI").localScale = new Vector3(0.65f, 0.65f, 1.0f);

                obj_defence_main.transform.Find("TopLeftUI").localScale = new Vector3(0.65f, 0.65f, 1.0f);
                break;
        }

        // If GJI does not yet hold 301002, the manager is asked to play that cutscene, and the
        // time scale and HUD are left as they are. Otherwise time resumes and the HUD is shown.
        if (!Master.Use.GJI().ContainsKey("301002")) { csManager.obj_this.SendMessage("CutSceneActive", 301002); }
        else { Time.timeScale = 1.0f; obj_base.SetActive(true); }

        // The state-up button that HelpOpen turned on is hidden again when state_add is 0.
        if (Master.Use.CCDH("1").state_add == 0) { obj_stateup.SetActive(false); }

        obj_buttondoor.SetActive(false);

        // The ok_mapmini flag decides whether the minimap camera, the minimap panel, the code
        // label position, the map icon and the hotkey label are switched off or kept on.
        if (!ok_mapmini)
        {
            obj_map.transform.Find("Camera").gameObject.SetActive(false);
            obj_base.transform.Find("TopRightUI/MapSub").gameObject.SetActive(false);
            obj_base.transform.Find("TopRightUI/Label_Code").localPosition = new Vector3(-83.0f, -152.0f, 0.0f);
            obj_base.transform.Find("TopRightUI/Button_MapOnOff/Sprite_Front").GetComponent<UISprite>().spriteName = "Icon_117";

            switch (Master.Use.GetBI().hotkeyhelp)
            {
                case 0:
                    obj_base.transform.Find("TopRightUI/Button_HotKeyPC/Label_Text_0").gameObject.SetActive(false);
                    break;
                case 1:
                    obj_base.transform.Find("TopRightUI/Button_HotKeyPad/Label_Text_0").gameObject.SetActive(false);
                    break;
            }
        }
        else
        {
            obj_map.transform.Find("Camera").gameObject.SetActive(true);
            obj_base.transform.Find("TopRightUI/MapSub").gameObject.SetActive(true);
            obj_base.transform.Find("TopRightUI/Label_Code").localPosition = new Vector3(-115.0f, -268.0f, 0.0f);

            switch (Master.Use.GetBI().hotkeyhelp)
            {
                case 0:
                    obj_base.transform.Find("TopRightUI/Button_HotKeyPC/Label_Text_0").gameObject.SetActive(true);
                    break;
                case 1:
                    obj_base.transform.Find("TopRightUI/Button_HotKeyPad/Label_Text_0").gameObject.SetActive(true);
                    break;
            }

            obj_base.transform.Find("TopRightUI/Button_MapOnOff/Sprite_Front").GetComponent<UISprite>().spriteName = "Icon_100";
        }
    }

    void Update()
    {
        // In state 3 the Home key toggles the HUD and the message object together. In state 102 it
        // toggles the defence view instead.
        if (Input.GetKeyDown(KeyCode.Home))
        {
            switch (num_uistate)
            {
                case 3:
                    if (obj_base.activeSelf)
                    {
                        obj_base.SetActive(false);
                        obj_message.SetActive(false);
                    }
                    else
                    {
                        obj_base.SetActive(true);
                        obj_message.SetActive(true);
                    }
                    break;
                case 102:
                    if (obj_defence_main.activeSelf)
                    {
                        obj_defence_main.SetActive(false);
                        obj_message.SetActive(false);
                    }
                    else
                    {
                        obj_defence_main.SetActive(true);
                        obj_message.SetActive(true);
                    }
                    break;
            }
        }

        switch (num_uistate)
        {
            case 0:
                if (ok_name)
                {
                    // A name counts as valid when it is not empty, differs from the placeholder
                    // string 203 and has no newline. The OK button turns colour 1 when valid and
                    // colour 4 otherwise.
                    if (lab_name.text.Length > 0 && lab_name.text != Master.Use.GetLocal(203) && lab_name.text.IndexOf("\n") == -1)
                    {
                        obj_title.transform.Find("NameSub/Button_Ok/Sprite_Front").GetComponent<UISprite>().color = color_set[1];
                    }
                    else
                    {
                        obj_title.transform.Find("NameSub/Button_Ok/Sprite_Front").GetComponent<UISprite>().color = color_set[4];
                    }
                }
                break;
            case 3:
                StateUpdate();

                BuffUpdate();

                if (ok_playrinfo) { InfoUpdate(); }

                if (ok_upstate) { UpStateUpdate(); }

                CarryMaxUpdate();

                if (ok_inven)
                {
                    CarryUpdate();
                    CarryInfoUpdate();
                }

                if (ok_sleep) { SleepStateUpdate(); }

                QuickSlotUpdate();

                CompassUpdate();

                if (ok_mapmini || ok_map) { MapUpdate(); }

                if (ok_subway) { SubwayStateUpdate(); }

                if (ok_achievement) { AchievementUpdate(); }

                if (ok_bench) { BenchInfoTextUpdate(); }

                if (ok_ammo)
                {
                    AmmoProductionInfoText();
                    AmmoDecompositionInfoText();
                }

                if (ok_bomb) { BombBenchInfoText(); }

                AdCheck();
                if (ok_ad) { AdViewUpdate(); }

                if (ok_secretkey) { SecretUpdate(); }

                if (ok_hackstartreal) { HackingUpdate(); }

                // The timer counts down with unscaled time on every frame of state 3, whether or
                // not ok_goother is set.
                timing_evergency -= Time.unscaledDeltaTime;
                if (ok_goother) { EmergencyUpdate(); }
                if (ok_attackcoutinue) { PlayerActiveAttackUpdate(); }

                // The main keyboard handler runs only when no menu choice is active. Otherwise the
                // menu handler runs.
                if (!ok_menuchoice)
                {
                    KeyboardUpate();
                }
                else { KeyboardUpateOther(); }

                if (ok_missioncompass) { MissionCompassUpdate(); }

                PlayerMissionSubUpdate();

                // While ok_save is set, the login button and its texts are rewritten every frame
                // and the button stays hidden.
                if (ok_save)
                {
                    obj_savesub.transform.Find("Button_Login/Label").GetComponent<UILabel>().color = color_set[4];
                    obj_saveloginsub.transform.Find("Label_In").GetComponent<UILabel>().text = Master.Use.GetLocal(1021);
                    obj_saveloginsub.transform.Find("Button_Ok/Label_In").GetComponent<UILabel>().text = Master.Use.GetLocal(1023);

                    obj_savesub.transform.Find("Button_Login").gameObject.SetActive(false);
                }

                if (ok_nameinput)
                {
                    if (lab_nameinput.text.Length > 0 && lab_nameinput.text != Master.Use.GetLocal(203) && lab_nameinput.text.IndexOf("\n") == -1)
                    {
                        obj_nameinput.transform.Find("Button_Ok/Label").GetComponent<UILabel>().color = color_set[1];
                    }
                    else
                    {
                        obj_nameinput.transform.Find("Button_Ok/Label").GetComponent<UILabel>().color = color_set[4];
                    }
                }
                break;
            case 7:
                if (ok_graphic) { GraphicFPSUpdate(); }
                break;
            case 101:
                if (ok_playrinfo) { InfoUpdate(); }

                if (ok_upstate) { UpStateUpdate(); }

                // The coin label is refreshed every frame from the first value returned by
                // CountCal.
                tr_defence_coinsub.transform.Find("Label").GetComponent<UILabel>().text = Master.Use.CCDH("1").CountCal()[0].ToString();

                if (ok_save)
                {
                    obj_savesub.transform.Find("Button_Login/Label").GetComponent<UILabel>().color = color_set[4];
                    obj_saveloginsub.transform.Find("Label_In").GetComponent<UILabel>().text = Master.Use.GetLocal(1021);
                    obj_saveloginsub.transform.Find("Button_Ok/Label_In").GetComponent<UILabel>().text = Master.Use.GetLocal(1023);

                    obj_savesub.transform.Find("Button_Login").gameObject.SetActive(false);
                }

                // C or joystick 6 quits defence, I, Tab or joystick 7 opens the menu, and F or
                // joystick 5 starts defence.
                if (Input.GetKeyDown(KeyCode.C) || Input.GetKeyDown(KeyCode.JoystickButton6)) { DefenceQuit(); }
                if (Input.GetKeyDown(KeyCode.I) || Input.GetKeyDown(KeyCode.Tab) || Input.GetKeyDown(KeyCode.JoystickButton7))
                {
                    // While the save panel is open the same key closes it. Otherwise it opens menu
                    // 4 with a button sound.
                    if (ok_save) { LeftClose(true); }
                    else if (!ok_save)
                    {
                        TotalMenuOpen(4);
                        csManager.obj_this.SendMessage("ActiveAudio", message("Button_1", csManager.tr_player, true, false));
                    }
                }
                if (Input.GetKeyDown(KeyCode.F) || Input.GetKeyDown(KeyCode.JoystickButton5)) { DefencStart(); }
                break;
            case 102:
                StateUpdateDefence();

                if (ok_achievement) { AchievementUpdate(); }

                if (ok_joy) { JoysticMoveUpdateDefence(); }

                if (ok_attackcoutinue) { PlayerActiveAttackUpdate(); }

                QuickSlotUpdateDefence();

                if (!ok_menuchoice) { KeyboardUpateDefence(); }

                if (ok_save)
                {
                    obj_savesub.transform.Find("Button_Login/Label").GetComponent<UILabel>().color = color_set[4];
                    obj_saveloginsub.transform.Find("Label_In").GetComponent<UILabel>().text = Master.Use.GetLocal(1021);
                    obj_saveloginsub.transform.Find("Button_Ok/Label_In").GetComponent<UILabel>().text = Master.Use.GetLocal(1023);
                }
                break;
        }

        // Input handling and the cursor run in every state, including states that have no case
        // above.
        InputUpdate();
        Mouse();
    }

    void Mouse()
    {
        // The raw mouse axes are multiplied by 10 and added to the current mouse position, and the
        // cursor is then moved there. For example, an axis reading of (0.5, 0) with the cursor at
        // (100, 200) moves it to (105, 200).
        float horizontalMove = Input.GetAxisRaw("Mouse X");
        float verticalMove = Input.GetAxisRaw("Mouse Y");

        Vector2 vecMove = new Vector2(horizontalMove, verticalMove);
        // Movements of 0.1 or less are ignored, so small noise on the axes does not move the
        // cursor.
        if (vecMove.magnitude > 0.1f)
        {
            float moveSpeed = 10.0f;

            Vector3 posCursor = Input.mousePosition;

            vecMove *= moveSpeed;

            Vector2 vecPosTemp = new Vector2(vecMove.x + posCursor.x, vecMove.y + posCursor.y);
            // The cursor is not moved when the target lies within 0.001 of the origin.
            if (vecPosTemp.magnitude > 0.001f)
            {
                CursorControl.SetLocalCursorPos(vecPosTemp);
            }
        }

        // Joystick button 0 clicks left and button 1 clicks right. This happens always in states
        // 6, 7 and 101, in state 3 only when a menu choice is active, and in state 102 only while
        // a message is shown.
        switch (num_uistate)
        {
            case 6:
            case 7:
                if (Input.GetKeyDown(KeyCode.JoystickButton0)) { CursorControl.SimulateLeftClick(); }
                if (Input.GetKeyDown(KeyCode.JoystickButton1)) { CursorControl.SimulateRightClick(); }
                break;
            case 3:
                if (ok_menuchoice)
                {
                    if (Input.GetKeyDown(KeyCode.JoystickButton0)) { CursorControl.SimulateLeftClick(); }
                    if (Input.GetKeyDown(KeyCode.JoystickButton1)) { CursorControl.SimulateRightClick(); }
                }
                break;
            case 102:
                if (ok_message)
                {
                    if (Input.GetKeyDown(KeyCode.JoystickButton0)) { CursorControl.SimulateLeftClick(); }
                    if (Input.GetKeyDown(KeyCode.JoystickButton1)) { CursorControl.SimulateRightClick(); }
                }
                break;
            case 101:
                if (Input.GetKeyDown(KeyCode.JoystickButton0)) { CursorControl.SimulateLeftClick(); }
                if (Input.GetKeyDown(KeyCode.JoystickButton1)) { CursorControl.SimulateRightClick(); }
                break;
        }
    }
}
