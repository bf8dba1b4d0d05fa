/*
 * Drives two in-game UI flows: a three-digit code lock on supply boxes, and the defence mode's
 * menus and upgrade panels. For the lock, PlayerSupplyUp and PlayerSupplyDown edit the digits in
 * num_supplychoice. SupplyOpenCheck scores each input stored on the supply entry num_supply
 * through SupplyResult, and SupplyOpenOk removes that entry and opens the box. GoDefenseOpen shows
 * the defence entry prompt, and GoDefense repeats its checks before sending DefenceInRoom to the
 * manager. DefenceIn caches the defence widgets and must run before DefenceInit or DefenceUpgrade,
 * which read those caches; DefenceUpgradeUpdate redraws the selected item's rows from the saved
 * levels in GetDI().upgrade and the base data in Master.BaseData.
 */
using UnityEngine;

public partial class csUI : MonoBehaviour
{
    #region open/Load/Open Supply/Supply
    /// <summary>
    /// Rebuilds the lock panel for supply entry num_supply from its stored inputs, then leaves the
    /// panel in one of three states: matched (num_state 2), out of tries (num_state 3), or still
    /// taking input. Only the first six inputs get a visible slot, but each stored input is scored,
    /// so a matching input after the sixth still reaches the matched branch.
    /// </summary>
    private void SupplyOpenCheck()
    {
        bool ok_open = false;
        // All six result slots are cleared first, so slots left from an entry with more inputs do
        // not stay visible.
        for (int i = 0; i < 6; i++)
        {
            obj_supplyresult[i].SetActive(false);
        }
        // The loop runs once per stored input; with zero inputs every slot stays hidden and the
        // method ends in the not-matched branch with the count label reading "7".
        for (int j = 0; j < Master.Use.GetSI()[num_supply].num_inputcount; j++)
        {
            // Each input row is copied out of the two-dimensional num_input[j, k] table into a
            // flat three-element array, which is the form SupplyResult takes.
            int[] num_input = new int[3];
            for (int k = 0; k < 3; k++)
            {
                num_input[k] = Master.Use.GetSI()[num_supply].num_input[j, k];
            }
            // SupplyResult returns two counts that are used below. num_check[0] lights that many
            // leading sprites in color_set[1], and num_check[1] lights the following ones in
            // color_set[6]. For example, {1, 1} paints Sprite_0 with color_set[1], Sprite_1 with
            // color_set[6], and leaves Sprite_2 in color_set[0].
            int[] num_check = SupplyResult(Master.Use.GetSI()[num_supply].num_result, num_input);
            if (j < 6)
            {
                obj_supplyresult[j].SetActive(true);
                // The slot label lists the three digits separated by single spaces, e.g. "4 0 7".
                obj_supplyresult[j].transform.Find("Label").GetComponent<UILabel>().text = string.Concat(new string[]
				{
					Master.Use.GetSI()[num_supply].num_input[j, 0].ToString(),
					" ",
					Master.Use.GetSI()[num_supply].num_input[j, 1].ToString(),
					" ",
					Master.Use.GetSI()[num_supply].num_input[j, 2].ToString()
				});
                // All three sprites are reset to the base color before painting, because the same
                // slot objects are reused on every refresh.
                for (int l = 0; l < 3; l++)
                {
                    obj_supplyresult[j].transform.Find("Sprite_" + l.ToString()).GetComponent<UISprite>().color = this.color_set[0];
                }
                for (int m = 0; m < num_check[0]; m++)
                {
                    obj_supplyresult[j].transform.Find("Sprite_" + m.ToString()).GetComponent<UISprite>().color = this.color_set[1];
                }
                for (int n = num_check[0]; n < num_check[1] + num_check[0]; n++)
                {
                    obj_supplyresult[j].transform.Find("Sprite_" + n.ToString()).GetComponent<UISprite>().color = this.color_set[6];
                }
            }
            // A num_check[0] of 3 or more counts as a match. The loop stops at the first such
            // input, so inputs after it are neither scored nor shown.
            if (num_check[0] >= 3)
            {
                ok_open = true;
                break;
            }
        }
        if (ok_open)
        {
            // The entry's own result digits are written into the choice labels, so the panel
            // displays the code that matched.
            for (int i = 0; i < 3; i++)
            {
                lab_supplychoice[i].color = color_set[1];
                lab_supplychoice[i].text = Master.Use.GetSI()[num_supply].num_result[i].ToString();
            }
            // In the matched state the main OK button becomes clickable and the digit-entry OK
            // button is disabled, so no further input can be submitted from this panel.
            obj_supply.transform.Find("Button_Ok").GetComponent<BoxCollider>().enabled = true;
            obj_supply.transform.Find("Button_Ok/Label").GetComponent<UILabel>().color = color_set[1];
            obj_supply.transform.Find("Button_Ok/Label").GetComponent<UILabel>().text = Master.Use.GetLocal(1369);
            obj_supply.transform.Find("Count/Button_Ok").GetComponent<BoxCollider>().enabled = false;
            obj_supply.transform.Find("Label_Count").GetComponent<UILabel>().text = Master.Use.GetLocal(1168);
            obj_supply.transform.Find("Label_Count").GetComponent<UILabel>().color = color_set[1];
            // num_state is written on the shared supply entry itself, so the state is kept after
            // this panel closes.
            Master.Use.GetSI()[num_supply].num_state = 2;
            csManager.obj_this.SendMessage("ActiveAudio", message(new object[]
			{
				"WeaponChange",
				csManager.tr_player,
				false,
				false
			}));
            // When SetAchievement reports true, character "1" has its state changed and its
            // current costume reapplied; the return only ends the method early, since nothing else
            // follows in this branch.
            if (Master.Use.SetAchievement(405, 10, 0))
            {
                Master.Use.CCDH("1").StateChange(1, 0);
                Master.Use.CCDH("1").SetCostume(Master.Use.CCDH("1").usecostume);
                return;
            }
        }
        else
        {
            // When nothing matched, the main OK button is disabled and its label is greyed with
            // color_set[4] in both remaining cases.
            obj_supply.transform.Find("Button_Ok").GetComponent<BoxCollider>().enabled = false;
            obj_supply.transform.Find("Button_Ok/Label").GetComponent<UILabel>().color = color_set[4];
            // Seven stored inputs is the try limit. At that count the digit-entry button is
            // disabled as well, num_state becomes 3 and a different sound plays.
            if (Master.Use.GetSI()[num_supply].num_inputcount >= 7)
            {
                obj_supply.transform.Find("Button_Ok/Label").GetComponent<UILabel>().text = Master.Use.GetLocal(1370);
                obj_supply.transform.Find("Count/Button_Ok").GetComponent<BoxCollider>().enabled = false;
                obj_supply.transform.Find("Label_Count").GetComponent<UILabel>().text = Master.Use.GetLocal(1169);
                obj_supply.transform.Find("Label_Count").GetComponent<UILabel>().color = color_set[4];
                Master.Use.GetSI()[num_supply].num_state = 3;
                csManager.obj_this.SendMessage("ActiveAudio", message(new object[]
				{
					"House_4",
					csManager.tr_player,
					false,
					false
				}));
                return;
            }
            // Tries remain, so the digit-entry button is enabled to accept another input.
            obj_supply.transform.Find("Button_Ok/Label").GetComponent<UILabel>().text = Master.Use.GetLocal(1368);
            obj_supply.transform.Find("Count/Button_Ok").GetComponent<BoxCollider>().enabled = true;
            // Remaining tries are 7 minus the inputs used; with four stored inputs the label reads
            // "3".
            obj_supply.transform.Find("Label_Count").GetComponent<UILabel>().text = (7 - Master.Use.GetSI()[num_supply].num_inputcount).ToString();
            obj_supply.transform.Find("Label_Count").GetComponent<UILabel>().color = color_set[3];
        }
    }

    /// <summary>
    /// num_temp is 1-based (1 to 3) and is turned into an index into num_supplychoice. The digit
    /// wraps, so 9 plus one becomes 0.
    /// </summary>
    private void PlayerSupplyUp(int num_temp)
    {
        num_temp--;
        this.num_supplychoice[num_temp]++;
        if (this.num_supplychoice[num_temp] > 9)
        {
            this.num_supplychoice[num_temp] = 0;
        }
        // All three labels are rewritten, not only the changed one, which keeps them in step with
        // num_supplychoice.
        for (int i = 0; i < 3; i++)
        {
            this.lab_supplychoice[i].text = this.num_supplychoice[i].ToString();
        }
        // The digit-entry OK button is enabled only when all three digits differ. For example,
        // 1-2-3 enables it, while 1-2-2 disables it and greys its label.
        if (this.num_supplychoice[0] != this.num_supplychoice[1] && this.num_supplychoice[0] != this.num_supplychoice[2] && this.num_supplychoice[1] != this.num_supplychoice[2])
        {
            this.obj_supply.transform.Find("Count/Button_Ok").GetComponent<BoxCollider>().enabled = true;
            this.obj_supply.transform.Find("Count/Button_Ok/Label").GetComponent<UILabel>().color = this.color_set[1];
            return;
        }
        this.obj_supply.transform.Find("Count/Button_Ok").GetComponent<BoxCollider>().enabled = false;
        this.obj_supply.transform.Find("Count/Button_Ok/Label").GetComponent<UILabel>().color = this.color_set[4];
    }

    /// <summary>
    /// Works like PlayerSupplyUp, with the same 1-based argument and the same rule that all three
    /// digits must differ; here the digit wraps so that 0 minus one becomes 9.
    /// </summary>
    private void PlayerSupplyDown(int num_temp)
    {
        num_temp--;
        this.num_supplychoice[num_temp]--;
        if (this.num_supplychoice[num_temp] < 0)
        {
            this.num_supplychoice[num_temp] = 9;
        }
        for (int i = 0; i < 3; i++)
        {
            this.lab_supplychoice[i].text = this.num_supplychoice[i].ToString();
        }
        if (this.num_supplychoice[0] != this.num_supplychoice[1] && this.num_supplychoice[0] != this.num_supplychoice[2] && this.num_supplychoice[1] != this.num_supplychoice[2])
        {
            this.obj_supply.transform.Find("Count/Button_Ok").GetComponent<BoxCollider>().enabled = true;
            this.obj_supply.transform.Find("Count/Button_Ok/Label").GetComponent<UILabel>().color = this.color_set[1];
            return;
        }
        this.obj_supply.transform.Find("Count/Button_Ok").GetComponent<BoxCollider>().enabled = false;
        this.obj_supply.transform.Find("Count/Button_Ok/Label").GetComponent<UILabel>().color = this.color_set[4];
    }

    /// <summary>
    /// Completes the opening of a matched box: the lock sound plays, the supply entry is removed
    /// from the GetSI() list, the right panel closes, and ActiveOpen opens num_supplybox.
    /// </summary>
    private void SupplyOpenOk()
    {
        csManager.obj_this.SendMessage("ActiveAudio", message(new object[]
            {
                "DoorLock",
                csManager.tr_player,
                false,
                false
            }));
        // RemoveAt shifts each later entry down by one index, so after this call num_supply names
        // the entry that followed the removed one.
        Master.Use.GetSI().RemoveAt(num_supply);
        RightClose();
        ActiveOpen(this.num_supplybox);
    }

    /// <summary>
    /// Shows the defence entry prompt and picks its text and button color from three checks in
    /// order: the "LabolatoryOpen" flag, a current building, and that building's type being 1. Only
    /// the last case colors the OK label with color_set[1]; every other case uses color_set[4] with
    /// one of two other texts. The button's collider is not touched here, so GoDefense repeats the
    /// same checks before acting.
    /// </summary>
    private void GoDefenseOpen()
    {
        ok_godefense = true;
        obj_godefense.SetActive(true);
        if (Master.Use.isMBOpen("LabolatoryOpen"))
        {
            if (csManager.buildinginfo.building != null)
            {
                if (Master.Use.GetBuildingInfo(csManager.buildinginfo.num_building).type == 1)
                {
                    obj_godefense.transform.Find("Label_In").GetComponent<UILabel>().text = Master.Use.GetLocal(1291);
                    obj_godefense.transform.Find("Button_Ok/Label").GetComponent<UILabel>().color = color_set[1];
                    return;
                }
                else
                {
                    obj_godefense.transform.Find("Label_In").GetComponent<UILabel>().text = Master.Use.GetLocal(1290);
                    obj_godefense.transform.Find("Button_Ok/Label").GetComponent<UILabel>().color = color_set[4];
                    return;
                }
            }
            else
            {
                obj_godefense.transform.Find("Label_In").GetComponent<UILabel>().text = Master.Use.GetLocal(1290);
                obj_godefense.transform.Find("Button_Ok/Label").GetComponent<UILabel>().color = color_set[4];
                return;
            }
        }
        else
        {
            obj_godefense.transform.Find("Label_In").GetComponent<UILabel>().text = Master.Use.GetLocal(1289);
            obj_godefense.transform.Find("Button_Ok/Label").GetComponent<UILabel>().color = color_set[4];
        }
    }

    /// <summary>
    /// Acts only under the same conditions that gave the OK label color_set[1] in GoDefenseOpen;
    /// otherwise a call does nothing. LeftClose(true) runs first, so the panel is already closed
    /// when the manager handles DefenceInRoom with the current door number and door object.
    /// </summary>
    private void GoDefense()
    {
        if (Master.Use.isMBOpen("LabolatoryOpen") && csManager.buildinginfo.building != null)
        {
            if (Master.Use.GetBuildingInfo(csManager.buildinginfo.num_building).type == 1)
            {
                LeftClose(true);
                csManager.obj_this.SendMessage("DefenceInRoom", message(new object[]
				{
					num_doorthis,
					obj_doorthis
				}));
            }
        }
    }

    /// <summary>
    /// Looks up and caches the defence widgets; the defence methods below read these caches, so
    /// this method has to run before them. It also needs obj_defenceitem to be set already, because
    /// that object's child label is looked up at the end.
    /// </summary>
    private void DefenceIn()
    {
        // The menu panel and its coin, bomb and stage labels are found by fixed child paths, so
        // renaming them in the scene breaks these lookups.
        obj_defence_menu = tr_this.Find("Root/DefenceUI_Menu").gameObject;
        panel_defence_menu = obj_defence_menu.GetComponent<UIPanel>();
        tr_defence_coinsub = obj_defence_menu.transform.Find("CoinSub");
        lab_defence_bomb = obj_defence_menu.transform.Find("Button_Bomb/Label").GetComponent<UILabel>();
        lab_defence_coin = obj_defence_menu.transform.Find("CoinSub/Label").GetComponent<UILabel>();
        lab_defence_stage = obj_defence_menu.transform.Find("Label_Stage").GetComponent<UILabel>();
        // Slot 0 holds the upgrade container and slots 1 to 4 hold its item panels. The per-item
        // arrays below are also indexed from 1, so index 0 of their item dimension stays empty.
        obj_defence_upgrade[0] = tr_this.Find("Root/Defence_Upgrade").gameObject;
        obj_defence_upgrade[1] = obj_defence_upgrade[0].transform.Find("Item_1").gameObject;
        obj_defence_upgrade[2] = obj_defence_upgrade[0].transform.Find("Item_2").gameObject;
        obj_defence_upgrade[3] = obj_defence_upgrade[0].transform.Find("Item_3").gameObject;
        obj_defence_upgrade[4] = obj_defence_upgrade[0].transform.Find("Item_4").gameObject;
        for (int i = 1; i <= 4; i++)
        {
            for (int j = 1; j <= 5; j++)
            {
                // Items 1 and 4 have three upgrade rows, while items 2 and 3 have five; the break
                // stops before a row lookup that those two panels cannot satisfy.
                if ((i == 1 || i == 4) && j >= 4)
                {
                    break;
                }
                // Each row's localization id is read from its csLocal, so the name can later be
                // rebuilt as the localized text plus the current level.
                this.num_defencelocal[i, j] = obj_defence_upgrade[i].transform.Find("Upgrade_" + j.ToString() + "/Label_Text").GetComponent<csLocal>().num_local;
                lab_defence_name[i, j] = obj_defence_upgrade[i].transform.Find("Upgrade_" + j.ToString() + "/Label_Text").GetComponent<UILabel>();
                lab_defene_upstate[i, j] = obj_defence_upgrade[i].transform.Find("Upgrade_" + j.ToString() + "/Label_Count").GetComponent<UILabel>();
                lab_defence_price[i, j] = obj_defence_upgrade[i].transform.Find("Upgrade_" + j.ToString() + "/Button_Ok/Label").GetComponent<UILabel>();
                spr_defence_upbutton[i, j] = obj_defence_upgrade[i].transform.Find("Upgrade_" + j.ToString() + "/Button_Ok/Sprite").GetComponent<UISprite>();
                obj_defence_up[i, j] = obj_defence_upgrade[i].transform.Find("Upgrade_" + j.ToString()).gameObject;
                // Each row has an Up object and a Max object; DefenceUpgradeUpdateNext shows one
                // of the two.
                obj_defence_max[i, j] = obj_defence_upgrade[i].transform.Find("UpgradeMax_" + j.ToString()).gameObject;
            }
        }
        for (int k = 1; k <= 4; k++)
        {
            for (int l = 1; l <= 6; l++)
            {
                // The info labels follow the same split: three for items 1 and 4, six for items 2
                // and 3.
                if ((k == 1 || k == 4) && l >= 4)
                {
                    break;
                }
                lab_defence_info[k, l] = obj_defence_upgrade[k].transform.Find("Info/Label_Text_" + l.ToString()).GetComponent<UILabel>();
            }
        }
        obj_defence_main = tr_this.Find("Root/DefenceUI_Main").gameObject;
        tr_joysub_d = obj_defence_main.transform.Find("BottomUI/JoystickSub");
        tr_joy_d = obj_defence_main.transform.Find("BottomUI/JoystickSub/JoystickImage");
        box_col_d = obj_defence_main.transform.Find("BottomUI/JoystickSub/JoystickMove").GetComponent<BoxCollider>();
        tr_joyback_d = obj_defence_main.transform.Find("BottomUI/JoystickSub/JoystickBack");
        tr_joyarrow_d = obj_defence_main.transform.Find("BottomUI/JoystickSub/JoystickArrow");
        spr_joyarrow_d = obj_defence_main.transform.Find("BottomUI/JoystickSub/JoystickArrow/Sprite_Front").GetComponent<UISprite>();
        // The defence joystick root starts hidden.
        obj_defence_main.transform.Find("BottomUI/JoystickSub").gameObject.SetActive(false);
        for (int m = 0; m < 2; m++)
        {
            obj_weaponquick_d[m] = obj_defence_main.transform.Find("BottomUI/Button_WeaponQuick_" + m.ToString()).gameObject;
            obj_useitemquick_d[m] = obj_defence_main.transform.Find("BottomUI/Button_Quick_" + m.ToString()).gameObject;
            // The weapon and item quick-slot strings for both buttons are reset to empty on every
            // call.
            num_weaponquick_d[m] = string.Empty;
            name_weaponquick_d[m] = string.Empty;
            num_useitemquick_d[m] = string.Empty;
            name_useitemquick_d[m] = string.Empty;
        }
        spr_life_defence = obj_defence_main.transform.Find("TopLeftUI/StateBoss/LifeSub/Life").GetComponent<UISprite>();
        spr_attack_defence = obj_defence_main.transform.Find("BottomUI/Button_WeaponQuick_0/Sprite_Back_Front").GetComponent<UISprite>();
        spr_reload_defence = obj_defence_main.transform.Find("BottomUI/Button_WeaponQuick_1/Sprite_Back_Front").GetComponent<UISprite>();
        spr_claymore_defence = obj_defence_main.transform.Find("BottomUI/Button_Quick_0/Sprite_Back_Front").GetComponent<UISprite>();
        lab_getcoin_defence = obj_defence_main.transform.Find("TopLeftUI/CoinSub/Label").GetComponent<UILabel>();
        lab_kill_defence = obj_defence_main.transform.Find("Label_Kill").GetComponent<UILabel>();
        // Ten coin popup labels are cached, each with its own alpha tween and position tween.
        for (int n = 0; n < 10; n++)
        {
            lab_defence_getcoin[n] = obj_defence_main.transform.Find("TopLeftUI/CoinSub/GetCoin/Label_" + n.ToString()).GetComponent<UILabel>();
            ta_defence_getcoin[n] = obj_defence_main.transform.Find("TopLeftUI/CoinSub/GetCoin/Label_" + n.ToString()).GetComponent<TweenAlpha>();
            tp_defence_getcoin[n] = obj_defence_main.transform.Find("TopLeftUI/CoinSub/GetCoin/Label_" + n.ToString()).GetComponent<TweenPosition>();
        }
        // The result panel has four rows, and each row's value string starts empty.
        obj_defence_result = obj_this.transform.Find("Root/Defence_Result").gameObject;
        for (int o = 0; o < 4; o++)
        {
            num_defence_result[o] = string.Empty;
            obj_defence_result_obj[o] = obj_defence_result.transform.Find("Result_" + o.ToString()).gameObject;
            lab_defence_result[o] = obj_defence_result.transform.Find("Result_" + o.ToString() + "/Label_Text").GetComponent<UILabel>();
        }
        lab_defenceitem_count = obj_defenceitem.transform.Find("Label_Count").GetComponent<UILabel>();
    }

    /// <summary>
    /// Sets the UI state to 101, switches the base UI, and fills the defence menu from saved data:
    /// coins from CountCal()[0], the bomb count from upgrade[4, 3], and the stage number under a
    /// localized heading on a new line.
    /// </summary>
    private void DefenceInit()
    {
        num_uistate = 101;
        BaseUIChange(2);
        lab_defence_coin.text = Master.Use.CCDH("1").CountCal()[0].ToString();
        lab_defence_bomb.text = (Master.Use.GetDI().upgrade[4, 3]).ToString();
        // The sniper model's laser is shown only when upgrade[3, 5] is non-zero.
        if (Master.Use.GetDI().upgrade[3, 5] == 0)
        {
            obj_defence_menu.transform.Find("Button_Sniper/Menu_Weapon_26/SA_Wep_Rifle01/Laser").gameObject.SetActive(false);
        }
        else
        {
            obj_defence_menu.transform.Find("Button_Sniper/Menu_Weapon_26/SA_Wep_Rifle01/Laser").gameObject.SetActive(true);
        }
        lab_defence_stage.text = Master.Use.GetLocal(1142) + "\n" + Master.Use.GetDI().stage.ToString();
        // The coin panel is moved back to a fixed position each time the menu is set up.
        tr_defence_coinsub.localPosition = new Vector3(0f, 320f, 0f);
    }

    /// <summary>
    /// Opens the upgrade panel for item num_temp (1 to 4). Choosing the item that is already
    /// selected does nothing, so its rows are not refreshed and num_d_upgradechoice is not reset.
    /// </summary>
    private void DefenceUpgrade(int num_temp)
    {
        if (this.num_d_upgradeitem != num_temp)
        {
            // All four item panels are hidden before the chosen one is shown, so only the selected
            // panel is active after this call.
            this.obj_defence_upgrade[1].SetActive(false);
            this.obj_defence_upgrade[2].SetActive(false);
            this.obj_defence_upgrade[3].SetActive(false);
            this.obj_defence_upgrade[4].SetActive(false);
            this.num_d_upgradeitem = num_temp;
            this.num_d_upgradechoice = 0;
            this.ok_d_upgrade = true;
            this.obj_defence_upgrade[0].SetActive(true);
            this.obj_defence_upgrade[this.num_d_upgradeitem].SetActive(true);
            this.DefenceUpgradeUpdate();
        }
    }

    /// <summary>
    /// Refreshes rows 1 to 6 of the selected item, updating each row's text, then its info, then
    /// its button, in that order. DefenceUpgradeUpdateNext changes nothing for a row number the
    /// item does not have, so passing 6 to every item has no effect there.
    /// </summary>
    private void DefenceUpgradeUpdate()
    {
        for (int i = 1; i <= 6; i++)
        {
            this.DefenceUpgradeUpdateNext(i);
            this.DefenceUpgradeUpdateInfo(i);
            this.DefenceUpgradeUpdateButton(i);
        }
    }

    /// <summary>
    /// Redraws one upgrade row of the selected item in two passes. The first pass sets the name
    /// with its level, the per-level gain and the price. The second pass chooses between the Up and
    /// Max objects and colors the price. A row number outside the item's range falls through both
    /// switches without changes.
    /// </summary>
    private void DefenceUpgradeUpdateNext(int num_choice)
    {
        int item = this.num_d_upgradeitem;
        switch (item)
        {
            case 1:
                if (num_choice == 1 || num_choice == 2 ||num_choice == 3)
                {
                    // The name is the localized text followed by the level in brackets, e.g. level
                    // 2 gives "Name(2)"; the gain comes from column 3 of the item's base upgrade
                    // table.
                    this.lab_defence_name[item, num_choice].text = Master.Use.GetLocal(this.num_defencelocal[item, num_choice]) + "(" + Master.Use.GetDI().upgrade[item, num_choice].ToString() + ")";
                    this.lab_defene_upstate[item, num_choice].text = "+" + Master.BaseData.DefenceItem[item].upgrade[num_choice, 3].ToString();
                    this.lab_defence_price[item, num_choice].text = this.DefenceUpgradePrice(num_choice).ToString();
                    
                }
                break;
            case 2:
                switch (num_choice)
                {
                    case 1:
                        this.lab_defence_name[item, num_choice].text = Master.Use.GetLocal(this.num_defencelocal[item, num_choice]) + "(" + Master.Use.GetDI().upgrade[item, num_choice].ToString() + ")";
                        // Some rows show a fixed gain string instead of a base table value, so
                        // editing the base data does not change what these rows display.
                        this.lab_defene_upstate[item, num_choice].text = "+" + "0.5";
                        this.lab_defence_price[item, num_choice].text = this.DefenceUpgradePrice(num_choice).ToString();
                        break;
                    case 2:
                        this.lab_defence_name[item, num_choice].text = Master.Use.GetLocal(this.num_defencelocal[item, num_choice]) + "(" + Master.Use.GetDI().upgrade[item, num_choice].ToString() + ")";
                        this.lab_defene_upstate[item, num_choice].text = "+" + Master.BaseData.DefenceItem[item].upgrade[num_choice, 3].ToString();
                        this.lab_defence_price[item, num_choice].text = this.DefenceUpgradePrice(num_choice).ToString();
                        break;
                    case 3:
                        this.lab_defence_name[item, num_choice].text = Master.Use.GetLocal(this.num_defencelocal[item, num_choice]) + "(" + Master.Use.GetDI().upgrade[item, num_choice].ToString() + ")";
                        this.lab_defene_upstate[item, num_choice].text = "+" + "1.0%";
                        this.lab_defence_price[item, num_choice].text = this.DefenceUpgradePrice(num_choice).ToString();
                        break;
                    case 4:
                        this.lab_defence_name[item, num_choice].text = Master.Use.GetLocal(this.num_defencelocal[item, num_choice]) + "(" + Master.Use.GetDI().upgrade[item, num_choice].ToString() + ")";
                        this.lab_defene_upstate[item, num_choice].text = "+" + "1.5%";
                        this.lab_defence_price[item, num_choice].text = this.DefenceUpgradePrice(num_choice).ToString();
                        break;
                    case 5:
                        this.lab_defence_name[item, num_choice].text = Master.Use.GetLocal(this.num_defencelocal[item, num_choice]) + "(" + Master.Use.GetDI().upgrade[item, num_choice].ToString() + ")";
                        this.lab_defene_upstate[item, num_choice].text = "+" + "1.5%";
                        this.lab_defence_price[item, num_choice].text = this.DefenceUpgradePrice(num_choice).ToString();
                        break;
                }
                break;
            case 3:
                switch (num_choice)
                {
                    case 1:
                        this.lab_defence_name[item, num_choice].text = Master.Use.GetLocal(this.num_defencelocal[item, num_choice]) + "(" + Master.Use.GetDI().upgrade[item, num_choice].ToString() + ")";
                        this.lab_defene_upstate[item, num_choice].text = "+" + "0.5";
                        this.lab_defence_price[item, num_choice].text = this.DefenceUpgradePrice(num_choice).ToString();
                        break;
                    case 2:
                        this.lab_defence_name[item, num_choice].text = Master.Use.GetLocal(this.num_defencelocal[item, num_choice]) + "(" + Master.Use.GetDI().upgrade[item, num_choice].ToString() + ")";
                        this.lab_defene_upstate[item, num_choice].text = "+" + "0.5%";
                        this.lab_defence_price[item, num_choice].text = this.DefenceUpgradePrice(num_choice).ToString();
                        break;
                    case 3:
                        this.lab_defence_name[item, num_choice].text = Master.Use.GetLocal(this.num_defencelocal[item, num_choice]) + "(" + Master.Use.GetDI().upgrade[item, num_choice].ToString() + ")";
                        this.lab_defene_upstate[item, num_choice].text = "+" + Master.BaseData.DefenceItem[item].upgrade[num_choice, 3].ToString();
                        this.lab_defence_price[item, num_choice].text = this.DefenceUpgradePrice(num_choice).ToString();
                        break;
                    case 4:
                        this.lab_defence_name[item, num_choice].text = Master.Use.GetLocal(this.num_defencelocal[item, num_choice]) + "(" + Master.Use.GetDI().upgrade[item, num_choice].ToString() + ")";
                        this.lab_defene_upstate[item, num_choice].text = "+" + "2.0%";
                        this.lab_defence_price[item, num_choice].text = this.DefenceUpgradePrice(num_choice).ToString();
                        break;
                    case 5:
                        {
                            // For this row the bracketed name is set and then replaced by one of
                            // five localized texts, chosen by level 0 to 4; a level outside that
                            // range keeps the bracketed form. No gain text is written for this
                            // row.
                            this.lab_defence_name[item, num_choice].text = Master.Use.GetLocal(this.num_defencelocal[item, num_choice]) + "(" + Master.Use.GetDI().upgrade[item, num_choice].ToString() + ")";
                            int level = Master.Use.GetDI().upgrade[item, num_choice];
                            switch (level)
                            {
                                case 0:
                                    this.lab_defence_name[item, num_choice].text = Master.Use.GetLocal(1120);
                                    break;
                                case 1:
                                    this.lab_defence_name[item, num_choice].text = Master.Use.GetLocal(1121);
                                    break;
                                case 2:
                                    this.lab_defence_name[item, num_choice].text = Master.Use.GetLocal(1143);
                                    break;
                                case 3:
                                    this.lab_defence_name[item, num_choice].text = Master.Use.GetLocal(1122);
                                    break;
                                case 4:
                                    this.lab_defence_name[item, num_choice].text = Master.Use.GetLocal(1123);
                                    break;
                            }
                            this.lab_defence_price[item, num_choice].text = this.DefenceUpgradePrice(num_choice).ToString();
                            break;
                        }
                }
                break;
            case 4:
                switch (num_choice)
                {
                    case 1:
                        this.lab_defence_name[item, num_choice].text = Master.Use.GetLocal(this.num_defencelocal[item, num_choice]) + "(" + Master.Use.GetDI().upgrade[item, num_choice].ToString() + ")";
                        this.lab_defene_upstate[item, num_choice].text = "+" + "0.5";
                        this.lab_defence_price[item, num_choice].text = this.DefenceUpgradePrice(num_choice).ToString();
                        break;
                    case 2:
                        this.lab_defence_name[item, num_choice].text = Master.Use.GetLocal(this.num_defencelocal[item, num_choice]) + "(" + Master.Use.GetDI().upgrade[item, num_choice].ToString() + ")";
                        // The base value is halved and shown with one decimal plus "m", e.g. a
                        // value of 3 becomes "+1.5m"; the "N1" format follows the current culture,
                        // so the decimal separator can differ.
                        this.lab_defene_upstate[item, num_choice].text = "+" + (Master.BaseData.DefenceItem[item].upgrade[num_choice, 3] * 0.5f).ToString("N1") + "m";
                        this.lab_defence_price[item, num_choice].text = this.DefenceUpgradePrice(num_choice).ToString();
                        break;
                    case 3:
                        // Only the price is updated for this row; its name and gain labels keep
                        // whatever the scene or earlier code put there.
                        this.lab_defence_price[item, num_choice].text = this.DefenceUpgradePrice(num_choice).ToString();
                        break;
                }
                break;
        }
        // In the second pass, column 4 of the base table is the level cap, and a cap of 0 means no
        // cap. Below the cap the Up object is shown and the price is colored by whether the coins
        // cover it; at or above the cap only the Max object is shown.
        switch (item)
        {
            case 1:
            case 4:
                if (num_choice == 1 || num_choice == 2 || num_choice == 3)
                {

                    // Example: with a cap of 5, level 4 keeps the row buyable and level 5 switches
                    // it to Max; with a cap of 0 the row stays buyable at any level.
                    if (Master.BaseData.DefenceItem[item].upgrade[num_choice, 4] == 0 || Master.Use.GetDI().upgrade[item, num_choice] < Master.BaseData.DefenceItem[item].upgrade[num_choice, 4])
                    {
                        this.obj_defence_up[item, num_choice].SetActive(true);
                        this.obj_defence_max[item, num_choice].SetActive(false);
                        int price = this.DefenceUpgradePrice(num_choice);
                        // Coins come from CountCal()[0]. With a price of 100, holding 100 coins
                        // gives color_set[1] and holding 99 gives color_set[4].
                        if (Master.Use.CCDH("1").CountCal()[0] >= price)
                        {
                            this.lab_defence_price[item, num_choice].color = this.color_set[1];
                        }
                        else
                        {
                            this.lab_defence_price[item, num_choice].color = this.color_set[4];
                        }
                    }
                    else
                    {
                        this.obj_defence_up[item, num_choice].SetActive(false);
                        this.obj_defence_max[item, num_choice].SetActive(true);
                    }
                }
                break;
            case 2:
            case 3:
                // Items 2 and 3 apply the same cap and coin test to all five of their rows.
                if (num_choice == 1 || num_choice == 2 || num_choice == 3 || num_choice == 4 || num_choice == 5)
                {
                    if (Master.BaseData.DefenceItem[item].upgrade[num_choice, 4] == 0 || Master.Use.GetDI().upgrade[item, num_choice] < Master.BaseData.DefenceItem[item].upgrade[num_choice, 4])
                    {
                        this.obj_defence_up[item, num_choice].SetActive(true);
                        this.obj_defence_max[item, num_choice].SetActive(false);
                        int price = this.DefenceUpgradePrice(num_choice);
                        if (Master.Use.CCDH("1").CountCal()[0] >= price)
                        {
                            this.lab_defence_price[item, num_choice].color = this.color_set[1];
                        }
                        else
                        {
                            this.lab_defence_price[item, num_choice].color = this.color_set[4];
                        }
                    }
                    else
                    {
                        this.obj_defence_up[item, num_choice].SetActive(false);
                        this.obj_defence_max[item, num_choice].SetActive(true);
                    }
                }
                break;
        }
    }
    #endregion
}
