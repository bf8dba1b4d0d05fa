/*
 * Drives the option panel, the quit and report popups, the lightning, hit and death screen
 * effects, the queued system text lines and the mental break overlay of csUI. Most Switch handlers
 * follow one order: they change a value through a method on Master.Use.GetBI(), save it with
 * Master.SaveLoad.SaveBi, then call SetOption, which redraws every option control from the current
 * GetBI() fields. Some handlers then notify csManager.obj_this or the player object by
 * SendMessage. The quality and display pickers keep a pending choice in num_graphicsave and
 * num_displaysave until the same option is picked a second time. Coroutines are started and
 * stopped by string name, so each effect restarts cleanly instead of running twice.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class csUI : MonoBehaviour {

    #region Option

    /// <summary>
    /// Each control is set outright rather than toggled, so this can be called any number of times
    /// and the result depends only on the current GetBI() fields. In every switch, a value with no
    /// case leaves that control as it last was.
    /// </summary>
    private void SetOption () {
        // A safeNPC of 0 gives the icon color_set[3]; any other value gives color_set[0].
        if (Master.Use.GetBI ().safeNPC == 0) {
            obj_system.transform.Find ("Button_Safe/Sprite_Front").GetComponent<UISprite> ().spriteName = "Icon_30";
            obj_system.transform.Find ("Button_Safe/Sprite_Front").GetComponent<UISprite> ().color = color_set[3];
        } else {
            obj_system.transform.Find ("Button_Safe/Sprite_Front").GetComponent<UISprite> ().spriteName = "Icon_28";
            obj_system.transform.Find ("Button_Safe/Sprite_Front").GetComponent<UISprite> ().color = color_set[0];
        }
        if (Master.Use.GetBI ().soundonoff == 0) {
            obj_system.transform.Find ("Button_Sound/Sprite_Front").GetComponent<UISprite> ().spriteName = "Icon_27";
        } else {
            obj_system.transform.Find ("Button_Sound/Sprite_Front").GetComponent<UISprite> ().spriteName = "Icon_26";
        }
        // A hotkeyhelp of 0 shows the PC hotkey buttons in all three corners, 1 shows the pad ones
        // instead, and 2 hides both sets. The help button label takes localized text 1383, 1384 or
        // 1385 to match.
        switch (Master.Use.GetBI ().hotkeyhelp) {
            case 0:
                obj_base.transform.Find ("BottomUI/Button_HotKeyPC").gameObject.SetActive (true);
                obj_base.transform.Find ("TopLeftUI/Button_HotKeyPC").gameObject.SetActive (true);
                obj_base.transform.Find ("TopRightUI/Button_HotKeyPC").gameObject.SetActive (true);
                obj_base.transform.Find ("BottomUI/Button_HotKeyPad").gameObject.SetActive (false);
                obj_base.transform.Find ("TopLeftUI/Button_HotKeyPad").gameObject.SetActive (false);
                obj_base.transform.Find ("TopRightUI/Button_HotKeyPad").gameObject.SetActive (false);
                obj_system.transform.Find ("Button_HotkeyHelp/Label").GetComponent<UILabel> ().text = Master.Use.GetLocal (1383);
                break;
            case 1:
                obj_base.transform.Find ("BottomUI/Button_HotKeyPC").gameObject.SetActive (false);
                obj_base.transform.Find ("TopLeftUI/Button_HotKeyPC").gameObject.SetActive (false);
                obj_base.transform.Find ("TopRightUI/Button_HotKeyPC").gameObject.SetActive (false);
                obj_base.transform.Find ("BottomUI/Button_HotKeyPad").gameObject.SetActive (true);
                obj_base.transform.Find ("TopLeftUI/Button_HotKeyPad").gameObject.SetActive (true);
                obj_base.transform.Find ("TopRightUI/Button_HotKeyPad").gameObject.SetActive (true);
                obj_system.transform.Find ("Button_HotkeyHelp/Label").GetComponent<UILabel> ().text = Master.Use.GetLocal (1384);
                break;
            case 2:
                obj_base.transform.Find ("BottomUI/Button_HotKeyPC").gameObject.SetActive (false);
                obj_base.transform.Find ("TopLeftUI/Button_HotKeyPC").gameObject.SetActive (false);
                obj_base.transform.Find ("TopRightUI/Button_HotKeyPC").gameObject.SetActive (false);
                obj_base.transform.Find ("BottomUI/Button_HotKeyPad").gameObject.SetActive (false);
                obj_base.transform.Find ("TopLeftUI/Button_HotKeyPad").gameObject.SetActive (false);
                obj_base.transform.Find ("TopRightUI/Button_HotKeyPad").gameObject.SetActive (false);
                obj_system.transform.Find ("Button_HotkeyHelp/Label").GetComponent<UILabel> ().text = Master.Use.GetLocal (1385);
                break;
        }
        // The hotkey help button is made visible on every refresh, whatever hotkeyhelp holds.
        obj_system.transform.Find("Button_HotkeyHelp").gameObject.SetActive(true);
        if (Master.Use.GetBI().camera == 0)
        {
            obj_system.transform.Find("Button_Camera/Sprite_Front").GetComponent<UISprite>().spriteName = "Icon_75";
        }
        else
        {
            obj_system.transform.Find("Button_Camera/Sprite_Front").GetComponent<UISprite>().spriteName = "Icon_74";
        }
        // The name, lifeonoff and music buttons share one rule: a value of 0 gives color_set[4]
        // and any other value gives color_set[3].
        if (Master.Use.GetBI().name == 0)
        {
            obj_system.transform.Find("Button_Name/Sprite_Front").GetComponent<UISprite>().color = color_set[4];
        }
        else
        {
            obj_system.transform.Find("Button_Name/Sprite_Front").GetComponent<UISprite>().color = color_set[3];
        }

        if (Master.Use.GetBI().lifeonoff == 0)
        {
            obj_system.transform.Find("Button_Life/Sprite_Front").GetComponent<UISprite>().color = color_set[4];
        }
        else 
        {
            obj_system.transform.Find("Button_Life/Sprite_Front").GetComponent<UISprite>().color = color_set[3];
        }


        if (Master.Use.GetBI().music == 0)
        {
            obj_system.transform.Find("Button_Music/Sprite_Front").GetComponent<UISprite>().color = color_set[4];
        }
        else
        {
            obj_system.transform.Find("Button_Music/Sprite_Front").GetComponent<UISprite>().color = color_set[3];
        }


        // The menu and inventory styles are shown as the stored value plus one, so 0 reads "1" and
        // 1 reads "2".
        switch (Master.Use.GetBI().menutype) {
            case 0:
                obj_system.transform.Find ("Button_MenuStyle/Label_Text").GetComponent<UILabel> ().text = "1";
                break;
            case 1:
                obj_system.transform.Find ("Button_MenuStyle/Label_Text").GetComponent<UILabel> ().text = "2";
                break;
        }
        switch (Master.Use.GetBI ().inventype) {
            case 0:
                obj_system.transform.Find ("Button_InvenStyle/Label_Text").GetComponent<UILabel> ().text = "1";
                break;
            case 1:
                obj_system.transform.Find ("Button_InvenStyle/Label_Text").GetComponent<UILabel> ().text = "2";
                break;
        }
        switch (Master.Use.GetBI ().mouse) {
            case 0:
                obj_system.transform.Find ("Button_Mouse/Sprite_Front").GetComponent<UISprite> ().spriteName = "Icon_113";
                break;
            case 1:
                obj_system.transform.Find ("Button_Mouse/Sprite_Front").GetComponent<UISprite> ().spriteName = "Icon_112";
                break;
            case 2:
                obj_system.transform.Find ("Button_Mouse/Sprite_Front").GetComponent<UISprite> ().spriteName = "Icon_119";
                break;
        }

        // The joystick button is hidden and the mouse button shown on every refresh, so the mouse
        // toggle is the one reached from this panel.
        obj_system.transform.Find ("Button_Joystic").gameObject.SetActive (false);
        obj_system.transform.Find ("Button_Mouse").gameObject.SetActive (true);

        switch (Master.Use.GetBI ().attackauto) {
            case 0:
                obj_system.transform.Find("Button_Attack/Sprite_Front").GetComponent<UISprite>().spriteName = "Icon_87";
                break;
            case 1:
                obj_system.transform.Find("Button_Attack/Sprite_Front").GetComponent<UISprite>().spriteName = "Icon_86";
                break;
            case 2:
                obj_system.transform.Find("Button_Attack/Sprite_Front").GetComponent<UISprite>().spriteName = "Icon_85";
                break;
            case 3:
                obj_system.transform.Find("Button_Attack/Sprite_Front").GetComponent<UISprite>().spriteName = "Icon_96";
                break;
        }
        // Every csButton on the first weapon quick slot is destroyed before the new ones below are
        // added. Without this, each SetOption call would stack another handler, and one tap would
        // send its message several times.
        csButton[] buttons = obj_base.transform.Find ("BottomUI/Button_WeaponQuick_0").GetComponents<csButton> ();
        foreach (csButton button in buttons) {
            Destroy (button);
        }

        // An attackauto of 0, 1 or 2 wires a single OnClick that sends PlayerActiveAttackSearch
        // with no number. A value of 3 wires press to PlayerActiveAttack with 1 and release to
        // PlayerActiveAttack with 2, so the receiver can tell holding from letting go. Any other
        // value leaves the slot with no csButton.
        switch (Master.Use.GetBI ().attackauto) {
            case 0:
            case 1:
            case 2:
                csButton search = obj_base.transform.Find ("BottomUI/Button_WeaponQuick_0").gameObject.AddComponent<csButton> ();
                search.target_obj = obj_this;
                search.trigger = csButton.Trigger.OnClick;
                search.message_name = "PlayerActiveAttackSearch";
                search.send_num = csButton.Send_Num.Off;
                search.message_num = 0;
                search.button_sound = "";
                break;
            case 3:
                csButton target = obj_base.transform.Find ("BottomUI/Button_WeaponQuick_0").gameObject.AddComponent<csButton> ();
                target.target_obj = obj_this;
                target.trigger = csButton.Trigger.OnPress;
                target.message_name = "PlayerActiveAttack";
                target.send_num = csButton.Send_Num.On;
                target.message_num = 1;
                target.button_sound = "";
                csButton attack = obj_base.transform.Find ("BottomUI/Button_WeaponQuick_0").gameObject.AddComponent<csButton> ();
                attack.target_obj = obj_this;
                attack.trigger = csButton.Trigger.OnRelease;
                attack.message_name = "PlayerActiveAttack";
                attack.send_num = csButton.Send_Num.On;
                attack.message_num = 2;
                attack.button_sound = "";
                break;
        }
        int num_language = Master.BaseData.language;                      // 언어
        // Current, next and previous language names all come from localized entry 367, read in
        // each language's own text. Indices wrap over 0 to language_count inclusive, as in
        // OptionLanguageNext and OptionLanguageBefore. For example, with language_count 2 and
        // language 2, next shows index 0 and before shows 1; with language 0, before shows 2.
        obj_system.transform.Find ("LanguageSub/Label").GetComponent<UILabel> ().text = Master.Use.GetLocalOri (367, num_language);
        if (num_language + 1 > Master.BaseData.language_count) {
            obj_system.transform.Find ("LanguageSub/Label_Next").GetComponent<UILabel> ().text = Master.Use.GetLocalOri (367, 0);
        } else {
            obj_system.transform.Find ("LanguageSub/Label_Next").GetComponent<UILabel> ().text = Master.Use.GetLocalOri (367, num_language + 1);
        }
        if (num_language - 1 < 0) {
            obj_system.transform.Find ("LanguageSub/Label_Before").GetComponent<UILabel> ().text = Master.Use.GetLocalOri (367, Master.BaseData.language_count);
        } else {
            obj_system.transform.Find ("LanguageSub/Label_Before").GetComponent<UILabel> ().text = Master.Use.GetLocalOri (367, num_language - 1);
        }
        // Quality is hidden and Display shown. A display value of 0, 1 or 2 appends HD, HD+ or FHD
        // to localized text 1172.
        obj_system.transform.Find ("Button_Quality").gameObject.SetActive (false);
        obj_system.transform.Find ("Button_Display").gameObject.SetActive (true);
        switch (Master.Use.GetBI ().display) {
            case 0:
                obj_system.transform.Find ("Button_Display/Label").GetComponent<UILabel> ().text = Master.Use.GetLocal (1172) + " (HD)";
                break;
            case 1:
                obj_system.transform.Find ("Button_Display/Label").GetComponent<UILabel> ().text = Master.Use.GetLocal (1172) + " (HD+)";
                break;
            case 2:
                obj_system.transform.Find ("Button_Display/Label").GetComponent<UILabel> ().text = Master.Use.GetLocal (1172) + " (FHD)";
                break;
        }
        // Difficulty 0 to 4 picks localized text 1346, 1345, 1347, 1348 or 1352. Only case 4 is
        // drawn in color_set[0]; the others use color_set[3].
        switch (Master.Use.GetBI ().difficulty) {
            case 0:
                obj_system.transform.Find ("Button_Level/Label_Text").GetComponent<UILabel> ().text = Master.Use.GetLocal (1346);
                obj_system.transform.Find ("Button_Level/Label_Text").GetComponent<UILabel> ().color = color_set[3];
                break;
            case 1:
                obj_system.transform.Find ("Button_Level/Label_Text").GetComponent<UILabel> ().text = Master.Use.GetLocal (1345);
                obj_system.transform.Find ("Button_Level/Label_Text").GetComponent<UILabel> ().color = color_set[3];
                break;
            case 2:
                obj_system.transform.Find ("Button_Level/Label_Text").GetComponent<UILabel> ().text = Master.Use.GetLocal (1347);
                obj_system.transform.Find ("Button_Level/Label_Text").GetComponent<UILabel> ().color = color_set[3];
                break;
            case 3:
                obj_system.transform.Find ("Button_Level/Label_Text").GetComponent<UILabel> ().text = Master.Use.GetLocal (1348);
                obj_system.transform.Find ("Button_Level/Label_Text").GetComponent<UILabel> ().color = color_set[3];
                break;
            case 4:
                obj_system.transform.Find ("Button_Level/Label_Text").GetComponent<UILabel> ().text = Master.Use.GetLocal (1352);
                obj_system.transform.Find ("Button_Level/Label_Text").GetComponent<UILabel> ().color = color_set[0];
                break;
        }
    }

    private void SystemOpen() {
        // Shows the help panel and switches Help_4 to localized label 1282, with Sprite_Icon_1
        // showing in place of Sprite_Icon_0.
        obj_system.transform.Find("HelpSub").gameObject.SetActive(true);
        obj_system.transform.Find("HelpSub/Help_4/Label_Icon").GetComponent<UILabel>().text = Master.Use.GetLocal(1282);
        obj_system.transform.Find("HelpSub/Help_4/Sprite_Icon_0").GetComponent<UISprite>().enabled = false;
        obj_system.transform.Find("HelpSub/Help_4/Sprite_Icon_1").GetComponent<UISprite>().enabled = true;
    }

    private void SwitchLevel () {
        // The order matters: the value is saved before SetOption redraws the panel from it.
        // Leaving out SetOption would keep the old icon on screen.
        Master.Use.GetBI ().SwitchLevel ();
        Master.SaveLoad.SaveBi ();
        SetOption ();
    }
    private void SwitchDisplay () {
        // Opens the display picker with the saved display value as the pending choice. Nothing is
        // applied until DisplayOptionActiveUI gets the same index twice.
        num_displaysave = 0;
        obj_displaysub.SetActive (true);
        num_displaysave = Master.Use.GetBI ().display;
        // Options 0 to 2 are reset to color_set[3], then the pending one is marked with
        // color_set[1]. SwitchDisplaySet repeats this and also sets the fullscreen check.
        for (int i = 0; i < 3; i++) {
            obj_displaysub.transform.Find ("Option_" + i + "/Sprite_Back").GetComponent<UISprite> ().color = color_set[3];
        }
        obj_displaysub.transform.Find ("Option_" + num_displaysave + "/Sprite_Back").GetComponent<UISprite> ().color = color_set[1];
        SwitchDisplaySet ();
    }
    private void SwitchFlash () {
        Master.Use.GetBI ().SwitchFlash ();
        Master.SaveLoad.SaveBi ();
        SetOption ();
    }
    private void SwitchMouse () {
        Master.Use.GetBI ().SwitchMouse ();
        Master.SaveLoad.SaveBi ();
        SetOption ();
    }
    private void SwitchJoystick () {
        Master.Use.GetBI ().SwitchJoystick ();
        Master.SaveLoad.SaveBi ();
        SetOption ();
    }
    private void SwitchName () {
       
        // After the toggle and save, nearby objects are updated at once: layer 13 colliders within
        // 7 units get ActiveText or DeActiveText, and layer 12 colliders within 4 units get
        // SetOutline true or false. A name value of 1 means on. Objects out of range are not
        // touched here.
        Master.Use.GetBI ().SwitchName ();
        Master.SaveLoad.SaveBi();
        SetOption ();
        // 1 << 13 is a layer mask that matches only layer 13.
        Collider[] cols = Physics.OverlapSphere (csManager.obj_player.transform.position, 7f, 1 << 13);
        int c;
        for (c = 0; c < cols.Length; c++) {
            if (Master.Use.GetBI ().name == 1) {
                cols[c].gameObject.SendMessage ("ActiveText");
            } else {
                cols[c].gameObject.SendMessage ("DeActiveText");
            }
        }
        Collider[] col1 = Physics.OverlapSphere (csManager.obj_player.transform.position, 4f, 1 << 12);
        for (c = 0; c < col1.Length; c++) {
            if (Master.Use.GetBI ().name == 1) {
                col1[c].gameObject.SendMessage ("SetOutline", true);
            } else {
                col1[c].gameObject.SendMessage ("SetOutline", false);
            }
        }

     }
    private void SwitchHotkeyHelp () {
        Master.Use.GetBI ().SwitchHotkeyHelp ();
        Master.SaveLoad.SaveBi ();
        SetOption ();
    }
    private void SwitchMusic () {
        Master.Use.GetBI ().SwitchMusic ();
        Master.SaveLoad.SaveBi ();
        SetOption ();
        // The music change is sent to csManager.obj_this after the save, so it reads the stored
        // value when it applies it. SwitchSound and SwitchLife do the same with their own
        // messages.
        csManager.obj_this.SendMessage ("SetMusicOnOff");
    }
    private void SwitchSearch () {
        Master.Use.GetBI ().SwitchSearch ();
        Master.SaveLoad.SaveBi ();
        SetOption ();
    }
    private void SwitchSafe () {
        Master.Use.GetBI ().SwitchSafe ();
        Master.SaveLoad.SaveBi ();
        SetOption ();
        // SetTarget goes to the player object after the save, so the player re-runs it with the
        // new safe value.
        csManager.obj_player.SendMessage ("SetTarget");
    }
    private void SwitchSound () {
        Master.Use.GetBI ().SwitchSound ();
        Master.SaveLoad.SaveBi ();
        SetOption ();
        csManager.obj_this.SendMessage ("SetSoundOnOff");
    }

    private void SwitchQuality () {
        // Opens the quality picker with the saved quality as the pending choice and draws it
        // through SwitchQualitySet.
        num_graphicsave = 0;
        obj_graphicsub.SetActive (true);
        num_graphicsave = Master.Use.GetBI ().quality;
        SwitchQualitySet ();
    }

    private void GraphicOptionActiveUI (int num_temp) {
        // Picking works in two steps. A different option only moves the highlight and description;
        // picking the highlighted one again applies it: SetQuality, save, redraw, a SetQuality
        // message, then close. For example, with saved 1, picking 3 marks 3, and picking 3 again
        // applies it. Closing through SwitchQualityClose applies nothing, and the next open starts
        // again from the saved value.
        if (num_graphicsave != num_temp) {
            num_graphicsave = num_temp;
            SwitchQualitySet ();
        } else {
            Master.Use.GetBI ().SetQuality (num_graphicsave);
            Master.SaveLoad.SaveBi ();
            SetOption ();
            csManager.obj_this.SendMessage ("SetQuality");
            obj_graphicsub.SetActive (false);
        }
    }

    private void SwitchQualitySet () {
        // There are four quality options, 0 to 3. The description label takes localized text 858
        // to 861 for the pending one, and any other index leaves the label unchanged.
        for (int i = 0; i < 4; i++) {
            obj_graphicsub.transform.Find ("Option_" + i + "/Sprite_Back").GetComponent<UISprite> ().color = color_set[3];
        }
        obj_graphicsub.transform.Find ("Option_" + num_graphicsave + "/Sprite_Back").GetComponent<UISprite> ().color = color_set[1];
        switch (num_graphicsave) {
            case 0:
                obj_graphicsub.transform.Find ("Label_In").GetComponent<UILabel> ().text = Master.Use.GetLocal (858);
                break;
            case 1:
                obj_graphicsub.transform.Find ("Label_In").GetComponent<UILabel> ().text = Master.Use.GetLocal (859);
                break;
            case 2:
                obj_graphicsub.transform.Find ("Label_In").GetComponent<UILabel> ().text = Master.Use.GetLocal (860);
                break;
            case 3:
                obj_graphicsub.transform.Find ("Label_In").GetComponent<UILabel> ().text = Master.Use.GetLocal (861);
                break;
        }
    }

    private void SwitchQualityClose () {
        obj_graphicsub.SetActive (false);
    }

    private void DisplayOptionActiveUI (int num_temp) {
        // Index 3 is the fullscreen toggle, not a resolution. It applies at once, with no second
        // pick, and keeps the picker open. Indices 0 to 2 use the same two-step pick as quality.
        if (num_temp != 3) {
            if (num_displaysave != num_temp) {
                num_displaysave = num_temp;
                SwitchDisplaySet ();
            } else {
                // The choice is written both through SaveBi and to the PlayerPrefs key
                // DisplayOption. SetDisplay is sent before SetQuality.
                Master.Use.GetBI ().SetDisplay (num_displaysave);
                PlayerPrefs.SetInt ("DisplayOption", num_temp);
                PlayerPrefs.Save();
                Master.SaveLoad.SaveBi ();
                PlayerPrefs.Save();
                SetOption ();
                csManager.obj_this.SendMessage ("SetDisplay");
                csManager.obj_this.SendMessage ("SetQuality");
                obj_displaysub.SetActive (false);
            }
        } else {
            Master.Use.GetBI ().SetDisplayFull ();
            // displayfull is read after SetDisplayFull has toggled it and is stored under
            // PlayerPrefs key DisplayOptionFull. The check sprite changed here sits on
            // obj_display; SwitchDisplaySet below updates the picker's own check.
            if (Master.Use.GetBI ().displayfull == 0) {
                PlayerPrefs.SetInt ("DisplayOptionFull", Master.Use.GetBI ().displayfull);
                PlayerPrefs.Save ();
                obj_display.transform.Find ("FullScreen/Sprite_Front").GetComponent<UISprite> ().enabled = false;
            } else {
                PlayerPrefs.SetInt ("DisplayOptionFull", Master.Use.GetBI ().displayfull);
                PlayerPrefs.Save ();
                obj_display.transform.Find ("FullScreen/Sprite_Front").GetComponent<UISprite> ().enabled = true;
            }
            Master.SaveLoad.SaveBi ();
            PlayerPrefs.Save ();
            csManager.obj_this.SendMessage ("SetDisplay");
            csManager.obj_this.SendMessage ("SetQuality");
            SwitchDisplaySet ();
        }
    }

    private void SwitctDisplayClose () {
        obj_displaysub.SetActive (false);
    }
    private void SwitchDisplaySet () {
        for (int i = 0; i < 3; i++) {
            obj_displaysub.transform.Find ("Option_" + i + "/Sprite_Back").GetComponent<UISprite> ().color = color_set[3];
        }
        // The pending index must be 0 to 2 for the Find path to exist.
        obj_displaysub.transform.Find ("Option_" + num_displaysave + "/Sprite_Back").GetComponent<UISprite> ().color = color_set[1];

        if (Master.Use.GetBI ().displayfull == 0) {
            obj_displaysub.transform.Find ("FullScreen/Sprite_Front").GetComponent<UISprite> ().enabled = false;
        } else {
            obj_displaysub.transform.Find ("FullScreen/Sprite_Front").GetComponent<UISprite> ().enabled = true;
        }
    }

    private void SwitchMenuStyle() {
        // Besides the save and redraw, this reopens the current menu (num_menuchoice) and rebuilds
        // the menu buttons, so the new style appears at once.
        Master.Use.GetBI().SwitchMenu();
        Master.SaveLoad.SaveBi();
        SetOption();
        TotalMenuOpen(num_menuchoice);
        TotalMenuButton();
    }

    private void SwitchInvenStyie() {
        Master.Use.GetBI().SwitchInven();
        Master.SaveLoad.SaveBi();
        SetOption();
    }

    private void SwitchCamera () {
        Master.Use.GetBI ().SwitchCamera ();
        Master.SaveLoad.SaveBi ();
        SetOption ();
    }

    private void SwitchLife() {
        Master.Use.GetBI().SwitchLife();
        Master.SaveLoad.SaveBi();
        SetOption();
        csManager.obj_this.SendMessage("SetLife");
    }

    private void SwitchAttack () {
        Master.Use.GetBI ().SwitchAttackAuto ();
        Master.SaveLoad.SaveBi ();
        SetOption ();
    }

    private void OptionLanguageNext () {
        // language_count is treated as the highest valid index: stepping past it goes to 0, and
        // stepping below 0 goes to language_count.
        Master.BaseData.language++;
        if (Master.BaseData.language > Master.BaseData.language_count) {
            Master.BaseData.language = 0;
        }
        SetLanguage ();
    }
    private void OptionLanguageBefore () {
        Master.BaseData.language--;
        if (Master.BaseData.language < 0) {
            Master.BaseData.language = Master.BaseData.language_count;
        }
        SetLanguage ();
    }

    private void SetLanguage () {
        // Runs every language-dependent refresh in turn: LocalActive to the option panel's
        // children, the compass, the mission title, the inventory info and the mission list. After
        // that the language is stored and saved, and SetText goes to layer 13 colliders within 7
        // units.
        obj_system.BroadcastMessage ("LocalActive");
        com_pos_x = -1000;
        com_pos_z = -1000;
        CompassUpdate ();
        obj_missiontitle.transform.Find ("Label_Title").GetComponent<UILabel> ().text = "";
        PlayerInventoryInfoReset ();
        PlayerMissionSubUpdate ();
        Master.Use.GetBI ().SetLanguage (Master.BaseData.language);
        Master.SaveLoad.SaveBi ();
        Collider[] cols = Physics.OverlapSphere (csManager.obj_player.transform.position, 7f, 1 << 13);
        int c;
        for (c = 0; c < cols.Length; c++) {
            cols[c].gameObject.SendMessage ("SetText");
        }

        // SetOption comes last, so the language labels show the new current, next and previous
        // names.
        SetOption ();
    }

    #endregion

    #region Quit

    private void OpenQuit () {
        obj_quitsub.transform.Find ("QuitPop").gameObject.SetActive (true);
    }
    private void QuitClose () {
        obj_quitsub.transform.Find ("QuitPop").gameObject.SetActive (false);
    }
    private void QuitActive () {
        // Application.Quit is ignored inside the Unity editor and only ends a built player.
        Application.Quit ();
    }

    #endregion

    #region Report

    private void OpenReport () {
        obj_reportsub.transform.Find ("ReportPop").gameObject.SetActive (true);
    }
    private void ReportClose () {
        obj_reportsub.transform.Find ("ReportPop").gameObject.SetActive (false);
    }
    private void ReportActive () {
        // The popup is closed before BugReporter is sent to csManager.obj_this.
        ReportClose ();
        csManager.obj_this.SendMessage ("BugReporter");
    }

    #endregion

    #region UI Event

    private void ActiveLightning (float timing) {
        // Both coroutines are stopped by name, then restarted, so a new strike replaces a running
        // one instead of overlapping it. StopCoroutine with a string only stops coroutines started
        // with that same string.
        StopCoroutine ("ActiveLightning_Co");
        StopCoroutine ("ActiveLightningThunder_Co");
        StartCoroutine ("ActiveLightning_Co", timing);
        StartCoroutine ("ActiveLightningThunder_Co", timing);
    }
    private IEnumerator ActiveLightning_Co (float dis) {
        spr_lightningflash.enabled = true;
        float f_alehge = 0;
        // The flash brightness follows the hour: 0.5 for hours 1 to 3 and 20 to 24, 0.8 for hours
        // 5 to 18, a ramp from 0.5 up to 0.8 through hour 4 and from 0.8 down to 0.5 through hour
        // 19. Hour 0 matches no branch, so the color stays 0. For example, halfway through hour 4
        // the fraction is 0.5, giving 0.65.
        float f_alehge1 = (Master.Use.GetEI ().time_day % 3600) / 3600.0f;          // 0 ~ 1
        if (Master.Use.GetEI ().time_hour > 0 && Master.Use.GetEI ().time_hour <= 3) {
            f_alehge = 0.5f;
        } else if (Master.Use.GetEI ().time_hour == 4) {
            f_alehge = 0.5f + 0.3f * f_alehge1;
        } else if (Master.Use.GetEI ().time_hour > 4 && Master.Use.GetEI ().time_hour <= 18) {
            f_alehge = 0.8f;
        } else if (Master.Use.GetEI ().time_hour == 19) {
            f_alehge = 0.8f - 0.3f * f_alehge1;
        } else if (Master.Use.GetEI ().time_hour > 19 && Master.Use.GetEI ().time_hour <= 24) {
            f_alehge = 0.5f;
        }
        spr_lightningflash.color = new Color (f_alehge, f_alehge, f_alehge, 1);
        // A dis above 1 shows full alpha, holds for dis * 0.3 s, then fades in 40 steps of 0.025 s
        // (about 1 s). A dis of 1 or less starts at alpha dis and takes ceil(dis / 0.025) steps;
        // dis 0.5 gives about 20 steps. Either way, alpha is forced to 0 before the sprite is
        // disabled.
        if (dis > 1) {
            spr_lightningflash.alpha = 1;
            yield return new WaitForSeconds (dis * 0.3f);
            for (int i = 0; i < 40; i++) {
                yield return new WaitForSeconds (0.025f);
                spr_lightningflash.alpha = 1 - 0.025f * i;
            }
        } else {
            spr_lightningflash.alpha = dis;
            int i_count = Mathf.CeilToInt (dis / 0.025f);
            for (int i = 0; i < i_count; i++) {
                yield return new WaitForSeconds (0.025f);
                spr_lightningflash.alpha = dis - 0.025f * i;
            }
        }
        spr_lightningflash.alpha = 0;
        yield return null;
        spr_lightningflash.enabled = false;
    }

    private IEnumerator ActiveLightningThunder_Co (float dis) {
        // The bolt appears only when dis is above 1. It uses Thunder_0 or Thunder_1, since the
        // integer Random.Range excludes its upper bound, at a random spot and tilt. Its color
        // darkens after dis * 0.6 s, then it fades out after a further dis * 0.4 s. With dis 2,
        // darkening starts at about 1.2 s and the fade at about 3 s.
        if (dis > 1) {
            spr_lightning.spriteName = "Thunder_" + Random.Range(0, 2);
            spr_lightning.enabled = true;
            tr_lightning.localPosition = new Vector3 (Random.Range (-400f, 400f), Random.Range (-200f, 200f), 0);
            tr_lightning.localEulerAngles = new Vector3 (0, 0, Random.Range (-65f, -115f));
            spr_lightning.alpha = 1;
            spr_lightning.color = Color.white;
            float f_color = 1;

            yield return new WaitForSeconds (dis * 0.6f);
            for (int i = 0; i < 40; i++) {
                yield return new WaitForSeconds (0.025f);
                f_color = 1 - 0.025f * i;
                spr_lightning.color = new Color (f_color, f_color, f_color, 1);
            }

            yield return new WaitForSeconds (dis * 0.4f);
            f_color = 1;
            for (int i = 0; i < 40; i++) {
                yield return new WaitForSeconds (0.025f);
                f_color = 1 - 0.025f * i;
                spr_lightning.alpha = f_color;
            }
        }
        spr_lightning.alpha = 0;
        yield return null;
        spr_lightning.enabled = false;
    }

    #endregion

    #region Message

    /// <summary>
    /// Queues a line for the system text area. SystemTextAuto_Co shows the queued lines one by
    /// one, in the order they came.
    /// </summary>
    private void ActiveSystemText (string text) {
        systemtext_next.Enqueue (text);
    }

    /// <summary>
    /// Runs from the end of Init for the whole game. Every 0.3 s of real time it takes the next
    /// queued line and shows it on the next of the ten labels in turn; the label that comes round
    /// again drops its old line.
    /// </summary>
    private IEnumerator SystemTextAuto_Co () {
        while (true) {
            // Real-time waits keep the messages moving when Time.timeScale is 0. At most one
            // queued line starts every 0.3 s, however long the queue is, and num_systemtext cycles
            // through 0 to 9. Each line lives 4 s while a label comes round again after 3 s, so a
            // steady queue cuts off the older line's fade.
            yield return new WaitForSecondsRealtime (0.3f);
            if (systemtext_next.Count > 0) {
                if (co_systemtext[num_systemtext] != null) {
                    StopCoroutine (co_systemtext[num_systemtext]);
                }
                co_systemtext[num_systemtext] = SystemText_Co (num_systemtext, systemtext_next.Dequeue ());
                StartCoroutine (co_systemtext[num_systemtext]);
                num_systemtext++;
                if (num_systemtext >= 10) {
                    num_systemtext = 0;
                }
            }
        }
    }

    /// <summary>
    /// One line on one label: it moves in with the label's position tween, stays 3 s, fades out
    /// over 1 s and is then cleared.
    /// </summary>
    private IEnumerator SystemText_Co (int num_label, string text) {
        lab_systemtext[num_label].text = text;
        // Alpha goes back to 1 first, because the previous fade on this label left it at 0. The
        // alpha tween is set up again each time, so it always runs 1 to 0 over 1 s with no delay.
        lab_systemtext[num_label].alpha = 1;
        tp_systemtext[num_label].enabled = true;
        tp_systemtext[num_label].ResetToBeginning ();
        tp_systemtext[num_label].PlayForward ();
        yield return new WaitForSecondsRealtime (3.0f);
        ta_systemtext[num_label].from = 1;
        ta_systemtext[num_label].to = 0;
        ta_systemtext[num_label].duration = 1.0f;
        ta_systemtext[num_label].delay = 0;
        ta_systemtext[num_label].enabled = true;
        ta_systemtext[num_label].ResetToBeginning ();
        ta_systemtext[num_label].PlayForward ();
        yield return new WaitForSecondsRealtime (1.0f);
        lab_systemtext[num_label].text = string.Empty;
    }

    private void ActiveHit (float damage) {
        // Restarting by name means a new hit replaces the fade still running from the last one.
        StopCoroutine ("ActiveHit_Co");
        StartCoroutine ("ActiveHit_Co", damage);
    }
    // 타격
    private IEnumerator ActiveHit_Co (float damage) {
        spr_hit.enabled = true;
        if (damage > 40f) {
            damage = 40f;
        }
        // Damage is capped at 40 before the rate is taken. For example, damage 50 becomes 40,
        // giving alpha 0.4 and about 20 steps of 0.02 s. Damage of 0 or less gives no steps, and
        // the sprite goes off on the next frame.
        float f_rate = damage / 40f * 0.4f;                                // 최고 40%
        int count = Mathf.CeilToInt (f_rate / 0.02f);
        spr_hit.alpha = f_rate;
        for (int i = 0; i < count; i++) {
            yield return new WaitForSeconds (0.02f);
            spr_hit.alpha -= 0.02f;
        }
        yield return null;
        spr_hit.enabled = false;

    }
    private void ActiveDead () {
        // The hit fade is stopped so it cannot lower the alpha the death overlay sets; an earlier
        // ActiveDead_Co is not stopped.
        StopCoroutine ("ActiveHit_Co");
        StartCoroutine ("ActiveDead_Co");
    }

    private IEnumerator ActiveDead_Co () {
        spr_hit.enabled = true;
        // Alpha 0.48 holds for 3.5 s, then drops by 0.004 over 120 steps of 0.025 s, reaching 0
        // after about 3 s more.
        spr_hit.alpha = 0.48f;
        yield return new WaitForSeconds (3.5f);
        for (int i = 0; i < 120; i++) {
            yield return new WaitForSeconds (0.025f);
            spr_hit.alpha -= 0.004f;
        }
        yield return null;
        spr_hit.enabled = false;
    }

    #endregion

    #region Active Mentalbreak

    //  정신 파탄
    private void ActiveMentalBreak()
    {
        // ok_mental marks the break as running until StopMentalBreak clears it. The base panel
        // goes transparent, and the contents of both weapon and both item quick slots are hidden.
        ok_mental = true;
        LeftClose(true);
        PlayerMessageClose();
        panel_base.alpha = 0;
        obj_weaponquick[0].transform.Find("Obj").gameObject.SetActive(false);
        obj_weaponquick[1].transform.Find("Obj").gameObject.SetActive(false);
        obj_useitemquick[0].transform.Find("Obj").gameObject.SetActive(false);
        obj_useitemquick[1].transform.Find("Obj").gameObject.SetActive(false);

        StopCoroutine("ActiveLightning_Co");
        // Only the flash coroutine is started, so there is no bolt. A dis of 1.5 takes the
        // full-alpha branch, with a 0.45 s hold before the fade.
        StartCoroutine("ActiveLightning_Co", 1.5f);

        StopCoroutine("ActiveMentalBreak_Co");
        StartCoroutine("ActiveMentalBreak_Co");
    }

    /// <summary>
    /// Clicks are blocked for the whole break; the overlay fades in over about 1 s and stays until
    /// StopMentalBreak takes it away.
    /// </summary>
    private IEnumerator ActiveMentalBreak_Co()
    {
        obj_mentalbreaknocol.SetActive(true);
        spr_mentalbreak.enabled = true;
        tex_mentalbreak.enabled = true;
        // There are 21 steps from alpha 0 to 1 in 0.05 increments, each 0.05 s apart. The
        // coroutine ends at alpha 1 and leaves the overlay up.
        for (int a = 0; a <= 20; a++)
        {
            spr_mentalbreak.alpha = a * 0.05f;
            tex_mentalbreak.alpha = a * 0.05f;
            yield return new WaitForSeconds(0.05f);
        }
    }

    /// <summary>
    /// Ends the mental break: the overlay and the click block go, and the base panel and the
    /// quick-slot contents that ActiveMentalBreak hid come back.
    /// </summary>
    private void StopMentalBreak()
    {
        ok_mental = false;
        // The fade-in is stopped, so it does not keep changing alpha after the overlay is hidden.
        // The next break starts again from alpha 0.
        StopCoroutine("ActiveMentalBreak_Co");
        obj_mentalbreaknocol.SetActive(false);
        spr_mentalbreak.enabled = false;
        tex_mentalbreak.enabled = false;
        panel_base.alpha = 1;
        obj_weaponquick[0].transform.Find("Obj").gameObject.SetActive(true);
        obj_weaponquick[1].transform.Find("Obj").gameObject.SetActive(true);
        obj_useitemquick[0].transform.Find("Obj").gameObject.SetActive(true);
        obj_useitemquick[1].transform.Find("Obj").gameObject.SetActive(true);
    }

    #endregion

}
