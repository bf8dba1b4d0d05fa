/*
 * Drives csUI's defence-mode screens: the upgrade panel for four defence items, the start, end and
 * result screens, the coin pop-ups and the storage panel. The upgrade flow shares
 * num_d_upgradeitem and num_d_upgradechoice. DefenceUpgradeChoice first marks a choice. A second
 * tap on the same choice prices it with DefenceUpgradePrice, spends carried material of character
 * "1", records the level with SetUpgrade and redraws the rows through DefenceUpgradeUpdateInfo.
 * Stat text combines base values from Master.BaseData.DefenceItem with levels in
 * Master.Use.GetDI().upgrade, indexed [item, choice]. Screen changes go through BaseUIChange and
 * num_uistate, and game-side work is requested from csManager objects by SendMessage.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public partial class csUI : MonoBehaviour {

    /// <summary>
    /// Writes one stat row of the open item's upgrade panel. A row the current item has no case for
    /// is left untouched, so callers can loop over rows 1..6 for every item. Most rows show a base
    /// value plus a per-level step times the current level, with the step taken from column 3 of
    /// the item's upgrade table.
    /// </summary>
    private void DefenceUpgradeUpdateInfo(int num_choice) {
        switch ( num_d_upgradeitem ) {
            // Row 1 here is base dura plus step times level, e.g. dura 100, step 10, level 3 gives
            // "130". Row 2 shows only the accumulated step, and row 3 shows the bare level.
            case 1: //가슴갑옷
                switch ( num_choice ) {
                    case 1 :
                        lab_defence_info[num_d_upgradeitem, num_choice].text = Master.Use.GetLocal(1124) + ":" + (Master.BaseData.DefenceItem[num_d_upgradeitem].dura+Master.BaseData.DefenceItem[num_d_upgradeitem].upgrade[num_choice,3]*Master.Use.GetDI().upgrade[num_d_upgradeitem,num_choice]).ToString();
                        break;
                    case 2 :
                        lab_defence_info[num_d_upgradeitem, num_choice].text = Master.Use.GetLocal(1125) + ":" + (Master.BaseData.DefenceItem[num_d_upgradeitem].upgrade[num_choice,3]*Master.Use.GetDI().upgrade[num_d_upgradeitem,num_choice]).ToString();
                        break;
                    case 3 :
                        lab_defence_info[num_d_upgradeitem, num_choice].text = Master.Use.GetLocal(1126) + ":" + Master.Use.GetDI().upgrade[num_d_upgradeitem,num_choice].ToString();
                        break;
                }
                break;
            case 2: // 저격총
                switch ( num_choice ) {
                    case 1 :
                        // Only the upper damage bound grows, by 0.5 per level: maxdam 20 at level
                        // 4 shows "mindam~22.0".
                        lab_defence_info[num_d_upgradeitem, num_choice].text = Master.Use.GetLocal(1127) + ":" + Master.BaseData.DefenceItem[num_d_upgradeitem].mindam.ToString("N1") + "~" + (Master.BaseData.DefenceItem[num_d_upgradeitem].maxdam + 0.5f*Master.Use.GetDI().upgrade[num_d_upgradeitem,num_choice]).ToString("N1");
                        break;
                    case 2 :
                        lab_defence_info[num_d_upgradeitem, num_choice].text = Master.Use.GetLocal(1128) + ":" + (Master.BaseData.DefenceItem[num_d_upgradeitem].magazine+Master.BaseData.DefenceItem[num_d_upgradeitem].upgrade[num_choice,3]*Master.Use.GetDI().upgrade[num_d_upgradeitem,num_choice]).ToString();
                        break;
                    case 3 :
                        // rof is divided by 1000 and cut by 1% per level, then shown in seconds:
                        // rof 1500 at level 10 gives 1.5 × 0.9 = "1.350s".
                        lab_defence_info[num_d_upgradeitem, num_choice].text = Master.Use.GetLocal(1129) + ":" + (Master.BaseData.DefenceItem[num_d_upgradeitem].rof*0.001f*(1-0.01f*Master.Use.GetDI().upgrade[num_d_upgradeitem,num_choice])).ToString("N3") + "s";
                        break;
                    case 4 :
                        // acc grows 1.5% per level, multiplicatively: acc 60 at level 10 gives
                        // "69.0%".
                        lab_defence_info[num_d_upgradeitem, num_choice].text = Master.Use.GetLocal(1130) + ":" + (Master.BaseData.DefenceItem[num_d_upgradeitem].acc*(1+0.015f*Master.Use.GetDI().upgrade[num_d_upgradeitem,num_choice])).ToString("N1") + "%";
                        break;
                    case 5 :
                        lab_defence_info[num_d_upgradeitem, num_choice].text = Master.Use.GetLocal(1131) + ":" + Master.BaseData.DefenceItem[num_d_upgradeitem].cri.ToString("N1") + "%";
                        break;
                    case 6 :
                        // This row reads no level of its own. It scales slow by the level of row
                        // 5, at 1.5% per level.
                        lab_defence_info[num_d_upgradeitem, num_choice].text = Master.Use.GetLocal(1132) + ":" + (Master.BaseData.DefenceItem[num_d_upgradeitem].slow*(1+0.015f*Master.Use.GetDI().upgrade[num_d_upgradeitem,num_choice-1])).ToString("N0");
                        break;
                }
                break;
            case 3: // 돌격소총
                switch ( num_choice ) {
                    case 1 :
                        // Both bounds are multiplied by 1 + 0.5% per level of row 2, and the upper
                        // bound first gains 0.5 per level of row 1. Example: mindam 10, maxdam 20,
                        // row 1 level 4 and row 2 level 10 give "10.5~23.1".
                        lab_defence_info[num_d_upgradeitem, num_choice].text = Master.Use.GetLocal(1127) + ":" + (Master.BaseData.DefenceItem[num_d_upgradeitem].mindam*(1+0.005f*Master.Use.GetDI().upgrade[num_d_upgradeitem,num_choice+1])).ToString("N1") + "~" + ((Master.BaseData.DefenceItem[num_d_upgradeitem].maxdam + 0.5f*Master.Use.GetDI().upgrade[num_d_upgradeitem,num_choice])*(1+0.005f*Master.Use.GetDI().upgrade[num_d_upgradeitem,num_choice+1])).ToString("N1");
                        break;
                    case 2 :
                        // Rows are shifted for this item: the magazine row reads the step and
                        // level of row 3, not row 2.
                        lab_defence_info[num_d_upgradeitem, num_choice].text = Master.Use.GetLocal(1128) + ":" + (Master.BaseData.DefenceItem[num_d_upgradeitem].magazine+Master.BaseData.DefenceItem[num_d_upgradeitem].upgrade[num_choice+1,3]*Master.Use.GetDI().upgrade[num_d_upgradeitem,num_choice+1]).ToString();
                        break;
                    case 3 :
                        // Shows the unmodified rof with two decimals; no level affects it.
                        lab_defence_info[num_d_upgradeitem, num_choice].text = Master.Use.GetLocal(1129) + ":" + (Master.BaseData.DefenceItem[num_d_upgradeitem].rof*0.001f).ToString("N2") + "s";
                        break;
                    case 4 :
                        // cri grows 2% per level of row 4, relative to its base value.
                        lab_defence_info[num_d_upgradeitem, num_choice].text = Master.Use.GetLocal(1131) + ":" + (Master.BaseData.DefenceItem[num_d_upgradeitem].cri*(1+0.02f*Master.Use.GetDI().upgrade[num_d_upgradeitem,num_choice])).ToString("N1") + "%";
                        break;
                    case 5 :
                        lab_defence_info[num_d_upgradeitem, num_choice].text = Master.Use.GetLocal(1132) + ":" + Master.BaseData.DefenceItem[num_d_upgradeitem].slow.ToString();
                        break;
                    case 6 :
                        // Row 6 lists texts by the level of row 5, adding one localized entry per
                        // level up to 4. From level 3 the text breaks onto a second line, so the
                        // label is made 40 high instead of 25. A level above 4 leaves the previous
                        // text in place.
                        switch ( Master.Use.GetDI().upgrade[num_d_upgradeitem, num_choice-1] ) {
                            case 0 :
                                lab_defence_info[num_d_upgradeitem, num_choice].text = Master.Use.GetLocal(1135);
                                lab_defence_info[num_d_upgradeitem, num_choice].height = 25;
                                break;
                            case 1 :
                                lab_defence_info[num_d_upgradeitem, num_choice].text = Master.Use.GetLocal(1120);
                                lab_defence_info[num_d_upgradeitem, num_choice].height = 25;
                                break;
                            case 2 :
                                lab_defence_info[num_d_upgradeitem, num_choice].text = Master.Use.GetLocal(1120)+","+Master.Use.GetLocal(1121);
                                lab_defence_info[num_d_upgradeitem, num_choice].height = 25;
                                break;
                            case 3 :
                                lab_defence_info[num_d_upgradeitem, num_choice].text = Master.Use.GetLocal(1120)+","+Master.Use.GetLocal(1121)+ "\n" + Master.Use.GetLocal(1143);
                                lab_defence_info[num_d_upgradeitem, num_choice].height = 40;
                                break;
                            case 4 :
                                lab_defence_info[num_d_upgradeitem, num_choice].text = Master.Use.GetLocal(1120)+","+Master.Use.GetLocal(1121)+"\n" + Master.Use.GetLocal(1143)+","+Master.Use.GetLocal(1122);
                                lab_defence_info[num_d_upgradeitem, num_choice].height = 40;
                                break;
                        }
                        break;
                }
                break;
            case 4 : // 헬멧
                switch ( num_choice ) {
                    case 1 :
                        // Both bounds rise by 0.5 per level of row 1.
                        lab_defence_info[num_d_upgradeitem, num_choice].text = Master.Use.GetLocal(1127) + ":" + (Master.BaseData.DefenceItem[num_d_upgradeitem].mindam + 0.5f*Master.Use.GetDI().upgrade[num_d_upgradeitem,num_choice]).ToString("N1") + "~" + (Master.BaseData.DefenceItem[num_d_upgradeitem].maxdam + 0.5f*Master.Use.GetDI().upgrade[num_d_upgradeitem,num_choice]).ToString("N1");
                        break;
                    case 2 :
                        // slow is scaled by 0.1 and gains 0.5 per level, then shown in metres:
                        // slow 50 at level 2 gives "6.0m".
                        lab_defence_info[num_d_upgradeitem, num_choice].text = Master.Use.GetLocal(1133) + ":" + (Master.BaseData.DefenceItem[num_d_upgradeitem].slow * 0.1f + 0.5f*Master.Use.GetDI().upgrade[num_d_upgradeitem,num_choice]).ToString("N1") +"m";
                        break;
                    case 3 :
                        lab_defence_info[num_d_upgradeitem, num_choice].text = Master.Use.GetLocal(1134) + ":" + (Master.Use.GetDI().upgrade[num_d_upgradeitem,num_choice]).ToString();
                        break;
                }
                break;
        }
    }
    /// <summary>
    /// Returns one upgrade button to the unselected colour color_set[3]. Items 1 and 4 accept
    /// buttons 1..3, items 2 and 3 accept buttons 1..5, and any other index is skipped.
    /// </summary>
    private void DefenceUpgradeUpdateButton(int num_choice) {
        switch ( num_d_upgradeitem ) {
            case 1: //가슴갑옷
            case 4 : // 헬멧
                if ( num_choice >= 1 && num_choice <= 3 )
                    spr_defence_upbutton[num_d_upgradeitem, num_choice].color = color_set[3];
                break;
            case 2: // 저격총
            case 3: // 돌격소총
                if ( num_choice >= 1 && num_choice <= 5 )
                    spr_defence_upbutton[num_d_upgradeitem, num_choice].color = color_set[3];
                break;
        }
    }
    /// <summary>
    /// Resets num_d_upgradeitem to 0, a value that matches none of the per-item switches.
    /// </summary>
    private void DefenceUpgradeClose() {
        ok_d_upgrade = false;
        num_d_upgradeitem = 0;
        obj_defence_upgrade[0].SetActive(false);
    }
    /// <summary>
    /// Works as a two-tap control: a tap on a new choice only highlights it, and a tap on the
    /// already selected choice buys the upgrade. num_d_upgradechoice is kept after a purchase, so
    /// further taps on the same choice keep buying levels.
    /// </summary>
    private void DefenceUpgradeChoice(int num_choice) {
        if ( num_d_upgradechoice==num_choice ) {
            if ( num_d_upgradechoice == num_choice ) {
                // Gathers the codes of every carried item of character "1" whose GID itemtype is 2
                // and whose GIDU type is 104. These stacks pay for upgrades.
                List<string> temp_itemcode = new List<string>();
                for ( int i = 0 ; i < Master.Use.CCDH("1").carryitem.Count ; i++ ) {
                    if ( Master.Use.GID(Master.Use.CCDH("1").carryitem[i]).itemtype == 2 && Master.Use.GIDU(Master.Use.CCDH("1").carryitem[i]).type == 104 )  {
                        temp_itemcode.Add(Master.Use.CCDH("1").carryitem[i]);
                    }
                }
                
                // Affordability is judged on the total over all matching stacks, so one price may
                // be paid from several stacks.
                int temp_itemcount = 0;
                for ( int i = 0 ; i < temp_itemcode.Count ; i++ ) {
                    temp_itemcount += Master.Use.GIDU(temp_itemcode[i]).amount;
                }
                
                // A price of 0, from a row with no price case, passes this check even when no
                // material is carried.
                int temp_price = DefenceUpgradePrice(num_choice);
                if ( temp_itemcount>=temp_price ) {
                    // Pays in carry order. A stack that covers the remaining price is reduced and
                    // dropped once it is empty; a smaller stack is consumed whole. Example: stacks
                    // 3 and 5 with price 6: the first stack goes, 3 remains to pay, and the second
                    // stack keeps 2.
                    for ( int i = 0 ; i < temp_itemcode.Count ; i++ ) {
                        if ( Master.Use.GIDU(temp_itemcode[i]).amount >= temp_price ) { // 차감치가 해당 재료 소유치보다 낮거나 같으면
                            Master.Use.GIDU(temp_itemcode[i]).amount -= temp_price;
                            if ( Master.Use.GIDU(temp_itemcode[i]).amount == 0 ) {
                                // An emptied stack is removed from the carry list and then passed
                                // to GIDR, the same pair used below for stacks consumed whole.
                                Master.Use.CCDH("1").LeaveItem(temp_itemcode[i]);
                                Master.Use.GIDR(temp_itemcode[i]);
                            }
                            temp_price = 0;
                            break;
                        } else { // 차감치가 해당 재료 소유치보다 높으면
                            temp_price -= Master.Use.GIDU(temp_itemcode[i]).amount;
                            Master.Use.CCDH("1").LeaveItem(temp_itemcode[i]);
                            Master.Use.GIDR(temp_itemcode[i]);
                            if ( temp_price == 0 )
                                break;
                        }
                    }
                    // The level is raised only after the material is spent, and before the rows
                    // are redrawn, so the redraw shows the new level.
                    Master.Use.GetDI().SetUpgrade(num_d_upgradeitem, num_d_upgradechoice);
                    // When SetAchievement returns true, character "1" gets a state change and a
                    // costume refresh. For item 4, only rows 1 and 2 count toward this.
                    if ( num_d_upgradeitem == 2 || num_d_upgradeitem == 3 ) { // 소총을 개조할 경우
                        if ( Master.Use.SetAchievement(402, 15, 0) ) { // 업적
                            Master.Use.CCDH("1").StateChange(1,0);
                            Master.Use.CCDH("1").SetCostume(Master.Use.CCDH("1").usecostume);
                        }
                    } else if ( num_d_upgradeitem == 4 ) {
                        if ( num_d_upgradechoice == 1 || num_d_upgradechoice == 2 ) {
                            if ( Master.Use.SetAchievement(402, 15, 0) ) { // 업적
                                Master.Use.CCDH("1").StateChange(1,0);
                                Master.Use.CCDH("1").SetCostume(Master.Use.CCDH("1").usecostume);
                            }
                        }
                    }
                    // Redraws rows 1..6 regardless of the item; DefenceUpgradeUpdateInfo ignores
                    // rows the item lacks.
                    for ( int i = 1 ; i <= 6 ; i++) {
                        DefenceUpgradeUpdateInfo(i);
                        DefenceUpgradeUpdateNext(i);
                    }
                    // 레이저 개조가 있을경우에는 레이저이미지를 보여줘야한다.
                    if ( Master.Use.GetDI().upgrade[3,5] == 0 ) {
                        obj_defence_menu.transform.Find("Button_Sniper/Menu_Weapon_26/SA_Wep_Rifle01/Laser").gameObject.SetActive(false);
                    } else {
                        obj_defence_menu.transform.Find("Button_Sniper/Menu_Weapon_26/SA_Wep_Rifle01/Laser").gameObject.SetActive(true);
                    }
                    // 재정은 다시 보여줘야한다.
                    lab_defence_coin.text = Master.Use.CCDH("1").CountCal()[0].ToString();
                    lab_defence_bomb.text = Master.Use.GetDI().upgrade[4,3].ToString();
                    
                    csManager.obj_this.SendMessage("ActiveAudio", message("RepairWeapon", csManager.tr_player, false, false));
                } else {
                    csManager.obj_uiboss.SendMessage("ActiveSystemText", Master.Use.GetLocal(1147));
                }
            
            }
        } else {
            // Resets the buttons before highlighting the new choice with color_set[1]. Items 2 and
            // 3 accept choices up to 6 here.
            for ( int i = 1 ; i <= 6 ; i++ ) {
                DefenceUpgradeUpdateButton(i);
            }
            num_d_upgradechoice = num_choice;
            switch ( num_d_upgradeitem ) {
                case 1: // 가슴갑옷
                case 4 : // 헬멧
                    if ( num_d_upgradechoice >= 1 && num_d_upgradechoice <= 3 )
                        spr_defence_upbutton[num_d_upgradeitem,num_d_upgradechoice].color = color_set[1];
                    break;
                case 2: // 저격총
                case 3: // 돌격소총
                    if ( num_d_upgradechoice >= 1 && num_d_upgradechoice <= 6 )
                        spr_defence_upbutton[num_d_upgradeitem,num_d_upgradechoice].color = color_set[1];
                    break;
            }
            csManager.obj_this.SendMessage("ActiveAudio", message("Button_1", csManager.tr_player, false, false));
        }
        
    }
    /// <summary>
    /// Computes the cost of the next level of a row: a base from column 1 of the item's upgrade
    /// table plus a per-level extra built from column 2. Rows without a case cost 0, e.g. row 6 of
    /// item 2.
    /// </summary>
    private int DefenceUpgradePrice(int num_choice) {
        int temp_obj = num_d_upgradeitem;
        int temp_1 = 0; // 기본 비용
        int temp_2 = 0; // 추가 비용
        switch ( temp_obj ) {
            case 1: // 가슴갑옷
                switch ( num_choice ) {
                    case 1: // 내구성
                    case 2: // 무게감소
                        // Each bought level adds column 2 minus level/5 (integer division), never
                        // below zero, so the increments shrink over time. Example: step 4 at level
                        // 7 adds 4×5 + 3×2 = 26 to the base.
                        temp_1 = Master.BaseData.DefenceItem[temp_obj].upgrade[num_choice,1];
                        for ( int i = 0 ; i < Master.Use.GetDI().upgrade[temp_obj,num_choice] ; i++ ) {
                            int num_temp2 = Master.BaseData.DefenceItem[temp_obj].upgrade[num_choice,2] - i/5;
                            if ( num_temp2 > 0 )
                                temp_2 += num_temp2;
                        }
                        break;
                    case 3: // 부력
                        // This row's cost grows linearly: base plus step times level, e.g. base
                        // 10, step 5, level 2 costs 20.
                        temp_1 = Master.BaseData.DefenceItem[temp_obj].upgrade[num_choice,1] + Master.BaseData.DefenceItem[temp_obj].upgrade[num_choice,2]*Master.Use.GetDI().upgrade[temp_obj,num_choice];
                        break;
                }
                break;
            case 4 : // 헬멧
                switch ( num_choice ) {
                    case 1 : // 보호력
                        temp_1 = Master.BaseData.DefenceItem[temp_obj].upgrade[num_choice,1];
                        for ( int i = 0 ; i < Master.Use.GetDI().upgrade[temp_obj,num_choice] ; i++ ) {
                            // Uses the same scheme with divisor 3 here and divisor 4 for row 2, so
                            // these increments shrink faster than those using 5.
                            int num_temp2 = Master.BaseData.DefenceItem[temp_obj].upgrade[num_choice,2] - i/3;
                            if ( num_temp2 > 0 )
                                temp_2 += num_temp2;
                        }
                        break;
                    case 2 : // 무게감소
                        temp_1 = Master.BaseData.DefenceItem[temp_obj].upgrade[num_choice,1];
                        for ( int i = 0 ; i < Master.Use.GetDI().upgrade[temp_obj,num_choice] ; i++ ) {
                            int num_temp2 = Master.BaseData.DefenceItem[temp_obj].upgrade[num_choice,2] - i/4;
                            if ( num_temp2 > 0 )
                                temp_2 += num_temp2;
                        }
                        break;
                    case 3 : // 착용감
                        temp_1 = Master.BaseData.DefenceItem[temp_obj].upgrade[num_choice,1] + Master.BaseData.DefenceItem[temp_obj].upgrade[num_choice,2]*Master.Use.GetDI().upgrade[temp_obj,num_choice];
                        break;
                }
                break;
            case 2: // 저격총
                switch ( num_choice ) {
                    case 1: // 공격력
                    case 2: // 장탄수
                    case 3: // 공격속도
                    case 4: // 정확도
                    case 5: // 치명률
                        temp_1 = Master.BaseData.DefenceItem[temp_obj].upgrade[num_choice,1];
                        for ( int i = 0 ; i < Master.Use.GetDI().upgrade[temp_obj,num_choice] ; i++ ) {
                            int num_temp2 = Master.BaseData.DefenceItem[temp_obj].upgrade[num_choice,2] - i/5;
                            if ( num_temp2 > 0 )
                                temp_2 += num_temp2;
                        }
                        break;
                }
                break;
            case 3: // 돌격소총
                switch ( num_choice ) {
                    case 1:
                    case 2:
                    case 3:
                    case 4:
                        temp_1 = Master.BaseData.DefenceItem[temp_obj].upgrade[num_choice,1];
                        for ( int i = 0 ; i < Master.Use.GetDI().upgrade[temp_obj,num_choice] ; i++ ) {
                            int num_temp2 = Master.BaseData.DefenceItem[temp_obj].upgrade[num_choice,2] - i/5;
                            if ( num_temp2 > 0 )
                                temp_2 += num_temp2;
                        }
                        break;
                    case 5: // 개조
                        temp_1 = Master.BaseData.DefenceItem[temp_obj].upgrade[num_choice,1] + Master.BaseData.DefenceItem[temp_obj].upgrade[num_choice,2]*Master.Use.GetDI().upgrade[temp_obj,num_choice];
                        break;
                }
                break;
        }
        
        return temp_1 + temp_2;
    }
    /// <summary>
    /// Leaves defence mode by setting num_uistate to 9 and sending DefenceOutRoom to the manager.
    /// </summary>
    private void DefenceQuit() {
        num_uistate = 9;
        csManager.obj_this.SendMessage("DefenceOutRoom");
    }
    /// <summary>
    /// Pauses time before message 24 opens. PlayerDefenceResetOk then closes the message and asks
    /// the manager for DefenceReset.
    /// </summary>
    private void PlayerDefenceReset() {
        Time.timeScale = 0;
        MessageOpen(24);
    }
    private void PlayerDefenceResetOk() {
        PlayerMessageClose();
        csManager.obj_this.SendMessage("DefenceReset");
    }
    /// <summary>
    /// Hides the base, menu and main panels, then shows at most one: 1 shows the base (state 3), 2
    /// the menu (state 101), 3 the main screen (state 102). Any other value, such as 0 from
    /// DefenceEnd_Co, hides all three and keeps num_uistate.
    /// </summary>
    private void BaseUIChange(int num_temp) {
        obj_base.SetActive(false);
        obj_defence_menu.SetActive(false);
        obj_defence_main.SetActive(false);

        switch ( num_temp ) {
            case 1 :
                num_uistate = 3;
                obj_base.SetActive(true);
                break;
            case 2 : // 선택창입니다.
                num_uistate = 101;
                obj_defence_menu.SetActive(true);
                break;
            case 3 : // 디펜스화면입니다.
                num_uistate = 102;
                obj_defence_main.SetActive(true);
                break;
        }
    }
    /// <summary>
    /// Clears all ten coin pop-ups and disables their tweens before the round starts, and sets
    /// timing_claymoredefence to 10.
    /// </summary>
    private void DefencStart() {
        num_uistate = 9;
        for ( int i = 0 ; i < 10 ; i++ ) {
            lab_defence_getcoin[i].text = string.Empty;
            ta_defence_getcoin[i].enabled = false;
            tp_defence_getcoin[i].enabled = false;
        }
        timing_claymoredefence = 10;
        csManager.obj_this.SendMessage("DefenceStart");
    }
    /// <summary>
    /// The ten pop-ups form a ring. Each coin gain writes "+n" into the current label, restarts
    /// both of its tweens and advances the index, wrapping 9 back to 0, so an eleventh gain reuses
    /// the oldest label.
    /// </summary>
    private void DefenceGetCoin(int num_temp) {
        lab_defence_getcoin[num_defence_getcoin_label].text = "+" + num_temp.ToString();
        ta_defence_getcoin[num_defence_getcoin_label].enabled = true;
        ta_defence_getcoin[num_defence_getcoin_label].ResetToBeginning();
        ta_defence_getcoin[num_defence_getcoin_label].PlayForward();
        tp_defence_getcoin[num_defence_getcoin_label].enabled = true;
        tp_defence_getcoin[num_defence_getcoin_label].ResetToBeginning();
        tp_defence_getcoin[num_defence_getcoin_label].PlayForward();
        num_defence_getcoin_label += 1;
        if ( num_defence_getcoin_label >= 10 )
            num_defence_getcoin_label = 0;
    }
    /// <summary>
    /// Both end paths clear ok_attackcoutinue and start DefenceEnd_Co by name. This path passes 2
    /// for the fail title; DefenceClear passes 1 for the clear title.
    /// </summary>
    private void DefenceDead() {
        ok_attackcoutinue = false;
        StartCoroutine("DefenceEnd_Co" , 2);
    }
    private void DefenceClear() {
        ok_attackcoutinue = false;
        StartCoroutine("DefenceEnd_Co" , 1);
    }
    /// <summary>
    /// The achievement and sound depend on GetDIG().ok_clear, while the title depends on num_temp.
    /// </summary>
    private IEnumerator DefenceEnd_Co(int num_temp) {
        if ( Master.Use.GetDIG().ok_clear ) { // 방어 성공시
            if ( Master.Use.SetAchievement(402, 13, 0) ) { // 업적
                Master.Use.CCDH("1").StateChange(1,0);
                Master.Use.CCDH("1").SetCostume(Master.Use.CCDH("1").usecostume);
            }
            csManager.obj_this.SendMessage("ActiveAudio", message("DefenceWin", csManager.tr_player, false, false));
        } else {
            if ( Master.Use.SetAchievement(402, 14, 0) ) { // 업적
                Master.Use.CCDH("1").StateChange(1,0);
                Master.Use.CCDH("1").SetCostume(Master.Use.CCDH("1").usecostume);
            }
            csManager.obj_this.SendMessage("ActiveAudio", message("DefenceFail", csManager.tr_player, false, false));
        }

        // BaseUIChange(0) hides every panel, so only the title remains visible.
        num_uistate = 10;
        BaseUIChange(0);
        obj_missiontitle.SetActive(true);
        switch ( num_temp ) {
            case 1 : // 성공시
                obj_missiontitle.transform.Find("Label_Title").GetComponent<UILabel>().text = Master.Use.GetLocal(1144);
                break;
            case 2 : // 실패시
                obj_missiontitle.transform.Find("Label_Title").GetComponent<UILabel>().text = Master.Use.GetLocal(1145);
                break;
        }
        // Fades the title in over 2.5 s; the 4 s wait then holds it at full alpha for 1.5 s.
        // WaitForSeconds counts scaled time, so this sequence does not advance while
        // Time.timeScale is 0.
        obj_missiontitle.transform.Find("Label_Title").GetComponent<UILabel>().alpha = 0;
        obj_missiontitle.transform.Find("Label_Title").GetComponent<TweenAlpha>().duration = 2.5f;
        obj_missiontitle.transform.Find("Label_Title").GetComponent<TweenAlpha>().from = 0;
        obj_missiontitle.transform.Find("Label_Title").GetComponent<TweenAlpha>().to = 1;
        obj_missiontitle.transform.Find("Label_Title").GetComponent<TweenAlpha>().enabled = true;
        obj_missiontitle.transform.Find("Label_Title").GetComponent<TweenAlpha>().ResetToBeginning();
        obj_missiontitle.transform.Find("Label_Title").GetComponent<TweenAlpha>().PlayForward();
        
        yield return new WaitForSeconds(4.0f);
        
        // Fades out over 2.5 s and waits the same time before hiding the title and sending
        // DefenceEnd to the manager.
        obj_missiontitle.transform.Find("Label_Title").GetComponent<TweenAlpha>().duration = 2.5f;
        obj_missiontitle.transform.Find("Label_Title").GetComponent<TweenAlpha>().from = 1;
        obj_missiontitle.transform.Find("Label_Title").GetComponent<TweenAlpha>().to = 0;
        obj_missiontitle.transform.Find("Label_Title").GetComponent<TweenAlpha>().enabled = true;
        obj_missiontitle.transform.Find("Label_Title").GetComponent<TweenAlpha>().ResetToBeginning();
        obj_missiontitle.transform.Find("Label_Title").GetComponent<TweenAlpha>().PlayForward();
        yield return new WaitForSeconds(2.5f);
        obj_missiontitle.SetActive(false);
        csManager.obj_this.SendMessage("DefenceEnd");
    }
    /// <summary>
    /// Fills the result panel: stage, coin and bomb labels, coins earned, and up to three reward
    /// slots from GetDIG().result.
    /// </summary>
    private void DefenceResult() {
        ok_result = true;
        lab_defence_stage.text = Master.Use.GetLocal(1142)+"\n"+Master.Use.GetDI().stage.ToString();
        lab_defence_coin.text = Master.Use.CCDH("1").CountCal()[0].ToString();
        lab_defence_bomb.text = Master.Use.GetDI().upgrade[4,3].ToString();
        // num_defence_result keeps the name used for each slot's object, so that object can be
        // handed to csBank.BankInOut with mode 1 before the slot is refilled. The object handed
        // over is the first child of the slot's Obj.
        for ( int i = 1 ; i < 4 ; i++ ) {
            if ( num_defence_result[i].Length > 0 )
                csBank.BankInOut(num_defence_result[i], 1, obj_defence_result_obj[i].transform.Find("Obj").GetChild(0).gameObject);
            num_defence_result[i] = string.Empty;
            lab_defence_result[i].text = string.Empty;
        }
        // A zero or negative coin count shows "0".
        if ( Master.Use.GetDIG().num_defence_coin > 0 ) {
            lab_defence_result[0].text = Master.Use.GetDIG().num_defence_coin.ToString();
        } else {
            lab_defence_result[0].text =  "0";
        }
        for ( int i = 1 ; i < 4 ; i++ ) {
            // Slot i shows result entry i-1; a slot without an entry shows local text 1151.
            if ( Master.Use.GetDIG().result.Count > i-1 ) {
                string temp_i = Master.Use.GetDIG().result[i-1];
                string temp_name = Master.Use.ItemBankName(2,temp_i,2);
                num_defence_result[i] = temp_name;
                
                // BankInOut with mode 2 returns the object to show, which is placed at the slot's
                // origin with unit scale and no rotation.
                GameObject newitem = (GameObject)csBank.BankInOut(temp_name, 2, null);
                newitem.transform.SetParent(obj_defence_result_obj[i].transform.Find("Obj"));
                newitem.transform.localScale = new Vector3(1,1,1);
                newitem.transform.localPosition = Vector3.zero;
                newitem.transform.localEulerAngles = Vector3.zero;
                // For type 2 weapons, attachment models are first hidden per lowtype, then turned
                // back on for each gm code 1, 2 or 4; codes 5 and 6 have no model here. Materials
                // show their amount, and consumables show no label.
                switch ( Master.Use.GID(temp_i).itemtype ) {
                    case 1 : // weapon
                        if ( Master.Use.GIDW(temp_i).type == 2 ) {
                            switch ( Master.Use.GIDW(temp_i).lowtype ) {
                                case 4 : // 돌격소총
                                case 5 : // 소음 돌격소총
                                    newitem.transform.GetChild(0).transform.Find("Reddot").gameObject.SetActive(false);
                                    newitem.transform.GetChild(0).transform.Find("Laser").gameObject.SetActive(false);
                                    newitem.transform.GetChild(0).transform.Find("Silencer").gameObject.SetActive(false);
                                    break;
                                case 6 : // 저격소총
                                    newitem.transform.GetChild(0).transform.Find("Reddot").gameObject.SetActive(false);
                                    newitem.transform.GetChild(0).transform.Find("Laser").gameObject.SetActive(false);
                                    break;
                                case 7 : // 산탄총
                                    newitem.transform.GetChild(0).transform.Find("Reddot").gameObject.SetActive(false);
                                    newitem.transform.GetChild(0).transform.Find("Laser").gameObject.SetActive(false);
                                    newitem.transform.GetChild(0).transform.Find("Silencer").gameObject.SetActive(false);
                                    break;
                                case 8 : // 권총
                                    newitem.transform.GetChild(0).transform.Find("Silencer").gameObject.SetActive(false);
                                    newitem.transform.GetChild(0).transform.Find("Laser").gameObject.SetActive(false);
                                    break;
                                case 9 : // 머신건
                                    newitem.transform.GetChild(0).transform.Find("Laser").gameObject.SetActive(false);
                                    break;
                            }
                            if ( Master.Use.GIDW(temp_i).gm.Count != 0 ) { // 개조된 총이면
                                for ( int j = 0 ; j < Master.Use.GIDW(temp_i).gm.Count ; j++ ) {
                                    switch ( Master.Use.GIDW(temp_i).gm[j] ) {
                                        case 5 : // 후방손잡이
                                        case 6 : // 확장장전
                                            break;
                                        case 1 : // 레드닷
                                            newitem.transform.GetChild(0).transform.Find("Reddot").gameObject.SetActive(true);
                                            break;
                                        case 2 : // 사일런서
                                            newitem.transform.GetChild(0).transform.Find("Silencer").gameObject.SetActive(true);
                                            break;
                                        case 4 : // 레이저
                                            newitem.transform.GetChild(0).transform.Find("Laser").gameObject.SetActive(true);
                                            break;
                                    }
                                }
                            }
                        }
                        break;
                    case 2 : // material
                        lab_defence_result[i].text = Master.Use.GIDU(temp_i).amount.ToString();
                        break;
                    case 3 : // consumable
                        break;
                }
                newitem.SetActive(true);
            } else {
                lab_defence_result[i].text = Master.Use.GetLocal(1151);
            }
        }
        
        obj_defence_result.SetActive(true);
    }
    private void DefenceResultClose() {
        ok_result = false;
        obj_defence_result.SetActive(false);
    }
    /// <summary>
    /// Pauses time before message 16 opens. PlayerDefenceStopGoRoom closes it and sends DefenceEnd
    /// to both the player and the manager.
    /// </summary>
    private void PlayerDefenceStop() {
        Time.timeScale = 0;
        MessageOpen(16);
    }
    private void PlayerDefenceStopGoRoom() {
        PlayerMessageClose();
        csManager.obj_player.SendMessage("DefenceEnd");
        csManager.obj_this.SendMessage("DefenceEnd");
    }
    /// <summary>
    /// Sets num_uistate to 102, the same value BaseUIChange(3) assigns.
    /// </summary>
    private void DefenceStartInit() {
        num_uistate = 102;
        BaseUIChange(3);
    }
    /// <summary>
    /// Runs only while ok_defenceitem is false. It starts at storage state 0 and list positions 1,
    /// takes num_boxitem from GetBI().shelterbox, then builds the list with DefenceListReset.
    /// </summary>
    private void PlayerDefenceItemOpen() {
        if ( ok_defenceitem == false ) {
            num_storagestate = 0;
            ok_defenceitem = true;
            obj_defenceitem.SetActive(true);
            num_defenceitemlistpos = 1;
            num_storageitemlistpos = 1;
            num_boxitem = Master.Use.GetBI().shelterbox;
            DefenceListReset();
            StartCoroutine("HelpSubOpen_Co", 26);
            TotalMenuButtonNum( 2 );
        }
    }
    /// <summary>
    /// Sets num_storagestate to 1 only when it is 0; any other value becomes 0. The list is then
    /// rebuilt.
    /// </summary>
    private void StorageResultCange() {
        if ( num_storagestate == 0 )
            num_storagestate = 1;
        else
            num_storagestate = 0;
        DefenceListReset();
    }
}
