/*
 * Opens and closes the interaction panels of this UI class and lays out the contents of an opened
 * container. ActiveOpen reads the type of the object record for a key and branches on it. A panel
 * branch sets its ok_ flag, shows the panel, runs that panel's setup, starts a help coroutine and
 * sets the menu button count. RightClose and LeftClose undo this: they clear each set flag and
 * hide its panel, and most world-object panels also send "CloseActiveObj" to the player. For
 * containers, BoxReset must run before BoxCarry. BoxCarry fills slots 1 to 20 through
 * BoxCarryReset, BoxCarryGen and BoxCarryGenText, which share num_boxitemnum, name_boxitem and
 * num_boxslot as the record of each slot, while BoxObjRot_Co spins whatever tr_boxrot points at.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public partial class csUI : MonoBehaviour
{


	/// <summary>
	/// Entry point for interacting with a world object: num_item is the key of its record, and the
	/// record's type picks the panel; unknown types open nothing but still reach the tutorial check
	/// at the end.
	/// </summary>
	void ActiveOpen(string num_item)
	{
        // Player movement is switched off first, for every type including the ones that open no
        // panel.
        PlayerMoveDeActive();
        switch (Master.Use.GIDA(num_item).type)
		{


            case 150:// ui상자열 때
                {
                // Types 150, 153, 156 and the unmatched path of 162 all open the container panel
                // the same way. The key is stored in num_boxitem before BoxReset and BoxCarry,
                // which both read it and need the new layout and button bindings.
                ok_box = true;
                obj_box.SetActive(true);
                num_boxitem = num_item;
                BoxReset();
                BoxCarry();
                BoxCarryInfoEmpty();
                StartCoroutine("HelpSubOpen_Co", 3);
                    TotalMenuButtonNum(2);

                }
                break;


            case 151:// 판매기
                {
                // The vending panel keeps its own key in num_vendingitem, which VendingCarry
                // reads.
                ok_vending = true;
                obj_vending.SetActive(true);
                num_vendingitem = num_item;
                VendingCarry();
                StartCoroutine("HelpSubOpen_Co", 9);
                    TotalMenuButtonNum(2);
                }
                break;


            case 153:// 시체
                {
                    ok_box = true;
                    obj_box.SetActive(true);
                    num_boxitem = num_item;
                    BoxReset();
                    BoxCarry();
                    BoxCarryInfoEmpty();
                    StartCoroutine("HelpSubOpen_Co", 3);
                    TotalMenuButtonNum(2);
                }
                break;


            case 154:// 방어시설 아이템
                {
                    PlayerDefenceItemOpen();
                }
                break;


            case 155:// 수면상태 열 때
                {
                    ok_sleep = true;
                    obj_sleep.SetActive(true);
                    SleepChoice();
                    StartCoroutine("HelpSubOpen_Co", 5);
                    TotalMenuButtonNum(1);
                }
                break;


            case 156:// ui상자열 때
                {


                    // Same container opening as types 150 and 153, but without the help coroutine.
                    ok_box = true;
                    obj_box.SetActive(true);
                    num_boxitem = num_item;
                    BoxReset();
                    BoxCarry();
                    BoxCarryInfoEmpty();
                    TotalMenuButtonNum(2);

				}
				break;


            case 157:// 광고정보
                {
                    AdOpen();
                }
                break;


            case 158:// 방어벤치
                {
                ok_bench = true;
                obj_bench.SetActive(true);
                BenchInfoEmpty();
                    // The bench starts on the costume in use by the record fetched with "1";
                    // BenchInfoEmpty runs before it so BenchChange and BenchInfo fill a cleared
                    // panel.
                    num_benchthisitem = Master.Use.CCDH("1").usecostume;
                    BenchChange(1);
                    BenchInfo();

                    StartCoroutine("HelpSubOpen_Co", 16);
                    TotalMenuButtonNum(2);
                }
                break;


            case 159:// 재건 총알 제조기
                {
                ok_ammo = true;
                obj_ammo.SetActive(true);
                AmmoBenchInfo();
                    StartCoroutine("HelpSubOpen_Co", 20);
                    TotalMenuButtonNum(2);
                }
                break;


            case 160:// 연습용 배낭 시체
                {
                ok_bomb = true;
                obj_bomb.SetActive(true);
                BombBenchInfo();
                    StartCoroutine("HelpSubOpen_Co", 21);
                    TotalMenuButtonNum(2);
                }
                break;


            case 161:// 위장시체
                {
                        // The branches below are tested in order, so a player holding "501029"
                        // always takes the reward path, even if the later conditions also hold.
                        if (Master.Use.GMI().ContainsKey("501029"))// 태양의 조각
                        {
                            // Rewards need at least 1200 units of totaltime since the last one;
                            // for example, a last time of 5000 allows a new drop from 6200 on.
                            if (Master.Use.GetBI().totaltime - Master.Use.GIDA(num_item).time >= 1200)
                            {
                                // The record's time is stamped before the roll, so the next
                                // interaction within 1200 units takes the cutscene branch instead.
                                Master.Use.GIDA(num_item).time = Master.Use.GetBI().totaltime;
                                int _Rand = 0;
                                int _Num = 0;
                                int _Num2 = 0;
                                int _Num3 = 0;
                                // Range(0, 100) yields 0 to 99: below 20 picks group 1 (20%), 20
                                // to 79 picks group 2 (60%), 80 to 99 picks group 3 (20%).
                                _Rand = UnityEngine.Random.Range(0, 100);
                                if (_Rand < 20)
                                    _Num = 1;
                                else if (_Rand >= 20 && _Rand < 80)
                                    _Num = 2;
                                else
                                    _Num = 3;
                                switch (_Num)
                                {
                                    case 1:
                                        // Inside group 1 a second roll splits the kind 75% / 25%
                                        // between ItemGenNum(1, 1) and ItemGenNum(1, 2).
                                        _Rand = UnityEngine.Random.Range(0, 100);
                                        if (_Rand < 75)
                                            _Num2 = Master.GameData.ItemGenNum(_Num, 1);
                                        else
                                            _Num2 = Master.GameData.ItemGenNum(_Num, 2);

                                        // The drop is spawned through the building object at a
                                        // fixed local position and rotation, with a count of 0.
                                        csManager.buildinginfo.building.SendMessage("InstanceGen", message(2, _Num, _Num2, 0, new Vector3(-7.65f, 0, -2.6f),
                                    new Vector3(0, -117, 0)));
                                        break;
                                    case 2:
                                        // Integer Range excludes its upper bound, so this draws
                                        // 101 to 108; 107 is redrawn, leaving seven equally likely
                                        // kinds.
                                        int _Type = 0;
                                        do
                                        {
                                            _Type = UnityEngine.Random.Range(101, 109);
                                        } while (_Type == 107);  //플레미안은 정비용 연료 확률, 나머지 수리킷은 숫자 확률
                                        _Num2 = Master.GameData.ItemGenNum(_Num, _Type);
                                        // The amount range depends on the kind; upper bounds are
                                        // exclusive, so 101 gives 5 to 14 and 105 always gives 1.
                                        switch (_Type)
                                        {
                                            case 101:
                                                _Num3 = UnityEngine.Random.Range(5, 15);
                                                break;
                                            case 102:
                                                _Num3 = UnityEngine.Random.Range(1, 3);
                                                break;
                                            case 103:
                                                _Num3 = UnityEngine.Random.Range(2, 5);
                                                break;
                                            case 104:
                                                _Num3 = UnityEngine.Random.Range(2, 5);
                                                break;
                                            case 105:
                                                _Num3 = UnityEngine.Random.Range(1, 2);
                                                break;
                                            case 106:
                                                _Num3 = UnityEngine.Random.Range(5, 10);
                                                break;
                                            case 108:
                                                _Num3 = UnityEngine.Random.Range(1, 3);
                                                break;
                                        }
                                        // Unlike groups 1 and 3, group 2 passes the rolled amount
                                        // _Num3 as the count.
                                        csManager.buildinginfo.building.SendMessage("InstanceGen", message(2, _Num, _Num2, _Num3, new Vector3(-7.65f, 0, -2.6f),
                                    new Vector3(0, -117, 0)));
                                        break;
                                    case 3:
                                        _Num2 = Master.GameData.ItemGenNum(_Num, 50);
                                        csManager.buildinginfo.building.SendMessage("InstanceGen", message(2, _Num, _Num2, 0, new Vector3(-7.65f, 0, -2.6f),
                                    new Vector3(0, -117, 0)));
                                        break;
                                }
                                // The drop sound plays once for any of the three groups.
                                csManager.obj_this.SendMessage("ActiveAudio", message("DropItem_0", csManager.tr_player, true, false));
                            }
                            else
                            {
                                // Range(1, 11) yields 1 to 10, so the cooldown cutscene is one of
                                // 391001 to 391010.
                                int _Rand = UnityEngine.Random.Range(1, 11);
                                CutSceneActive(391000 + _Rand);
                            }
                        }
                        else if (Master.Use.isMBOpen("CityHallOpen") && !Master.Use.GJI().ContainsKey("308057"))
                        {
                            // Shown only while "CityHallOpen" is open and journal "308057" is not
                            // yet owned; spawning that journal makes this branch stop matching on
                            // later visits.
                            CutSceneActive(390001);
                            csManager.buildinginfo.building.SendMessage("JournalGen", message(2, 6, 308, 57, new Vector3(-7.65f, 0, -2.6f),
                                new Vector3(0, -117, 0)));
                            csManager.obj_this.SendMessage("ActiveAudio", message("DropItem_0", csManager.tr_player, true, false));
                        }
                        else if (Master.Use.GMI().ContainsKey("501028"))
                        {
                            CutSceneActive(393001);
                        }
                        else
                        {
                            CutSceneActive(394001);
                        }
                }
                break;


            case 162:// 보급사이
                {
                // _Bool records whether a supply entry is bound to this object; num_supplybox is
                // stored whatever the outcome.
                bool _Bool = false;

                num_supplybox = num_item;

                int _count = Master.Use.GetSI().Count;

                    for (int i = 0; i < _count; ++i)
                    {
                       
                        // Linear search for the first supply entry whose num_box equals the key;
                        // its index goes to num_supply for SupplySet and later reads. If none
                        // matches, num_supply keeps its previous value.
                        if (Master.Use.GetSI()[i].num_box == num_item)
						{
                            num_supply = i;
                            _Bool = true;
                            break;
                        }
                    }

                if (_Bool)
                {
                    int num_state = Master.Use.GetSI()[num_supply].num_state;
                    // States 1 and 2 open the supply panel, state 3 shows message 17, and any
                    // other state does nothing.
                    if (num_state == 1 || num_state == 2)
                    {
                        ok_supply = true;
                        obj_supply.SetActive(true);
                        SupplySet();
                        StartCoroutine("HelpSubOpen_Co", 27);
                        TotalMenuButtonNum(24);
                    }
                    else if (num_state == 3)
                    {
                        MessageOpen(17);
                    }
                }
                else
                {
                    // Objects of type 162 without a supply entry behave like an ordinary
                    // container.
                    ok_box = true;
                    obj_box.SetActive(true);
                    num_boxitem = num_item;
                    BoxReset();
                    BoxCarry();
                    BoxCarryInfoEmpty();
                    StartCoroutine("HelpSubOpen_Co", 3);
                    TotalMenuButtonNum(2);
                }

			}
                break;


            case 163:// 정보실
            {
                ok_hacking = true;
                obj_hacking.SetActive(true);
                // Opens the information room panel at page 1.
                HackingOpen(1);
                StartCoroutine("HelpSubOpen_Co", 29);
                TotalMenuButtonNum(22);
            }
                break;


			default:
				break;
		}


		// 처음하기 버튼만 잠궈놓기
		if (Master.Use.GetBI().tutorial != 0)
			csManager.obj_this.SendMessage("MapLoadingCount", 1);
        
	}


	/// <summary>
	/// Closes the right-hand panels. Each of the first three checks closes one overlay and returns,
	/// so a call with an overlay open closes only that overlay and leaves the world-object panels
	/// open.
	/// </summary>
	void RightClose()
	{
        if (ok_nameinput)
        {
            ok_nameinput = false;
            obj_nameinput.SetActive(false);
            return;
        }
        else if (ok_upstate)
        {
            ok_upstate = false;
            obj_upstate.SetActive(false);
            return;
        }
        else if (ok_playerinfosub)
        {
            ok_playerinfosub = false;
            obj_infosub.SetActive(false);
            return;
        }
        else
        {
            // With no overlay left, an open info or inventory panel resets the menu selection to
            // its own entry. Execution then goes on to close the world-object panels as well.
            if (ok_playrinfo)
            {
                num_menuchoice = 1;
                num_menuchoicelist = num_menuchoice;
                TotalMenuButton();
            }
            else if (ok_inven)
            {
                num_menuchoice = 2;
                num_menuchoicelist = num_menuchoice;
                TotalMenuButton();
            }
        }


        if (ok_box)
        {
            obj_box.SetActive(false);
            ok_box = false;
            // Clearing tr_boxrot makes BoxObjRot_Co stop turning the model of the closed box.
            tr_boxrot = null;
            csManager.obj_player.SendMessage("CloseActiveObj");
        }


        if (ok_vending)
        {
            obj_vending.SetActive(false);
            ok_vending = false;
            csManager.obj_player.SendMessage("CloseActiveObj");
        }


        if (ok_trade)
        {
            obj_trade.SetActive(false);
            ok_trade = false;

            // The trade panel sends "CloseTrade" to the player rather than "CloseActiveObj".
            csManager.obj_player.SendMessage("CloseTrade");
        }


        if (ok_ad)
        {
            ok_ad = false;
            obj_ad.SetActive(false);
            csManager.obj_player.SendMessage("CloseActiveObj");
        }


        if (ok_bench)
        {
            ok_bench = false;
            obj_bench.SetActive(false);
            csManager.obj_player.SendMessage("CloseActiveObj");
        }


        if (ok_ammo)
        {
            ok_ammo = false;
            obj_ammo.SetActive(false);
            csManager.obj_player.SendMessage("CloseActiveObj");
        }


        if (ok_bomb)
        {
            ok_bomb = false;
            obj_bomb.SetActive(false);
            csManager.obj_player.SendMessage("CloseActiveObj");
        }


        if (ok_sleep)
        {
            ok_sleep = false;
            obj_sleep.SetActive(false);
            csManager.obj_player.SendMessage("CloseActiveObj");
        }


        if (ok_hacking)
        {
            ok_hacking = false;
            // Closing the information room also clears ok_hackstartreal, so a later open begins
            // from the stopped state.
            ok_hackstartreal = false;
            obj_hacking.SetActive(false);
            csManager.obj_player.SendMessage("CloseActiveObj");
            TotalMenuClose();
        }

        if (ok_lockpassword)
        {
            ok_lockpassword = false;
            obj_lockpassword.SetActive(false);
        }


        if (ok_supply)
        {
            ok_supply = false;
            obj_supply.SetActive(false);
            csManager.obj_player.SendMessage("CloseActiveObj");
            TotalMenuClose();
        }


        if (ok_subway)
        {
            ok_subway = false;
            obj_subway.SetActive(false);
            // The subway map can only stay open alongside the subway panel, so it is closed here
            // together with it.
            if (ok_subwaymap)
            {
                ok_subwaymap = false;
                obj_subwaymap.SetActive(false);
            }
            TotalMenuClose();
        }


        if (ok_defenceitem)
        {
            ok_defenceitem = false;
            obj_defenceitem.SetActive(false);
        }


        if (ok_journalinfo)
        {
            ok_journalinfo = false;
            obj_journalinfo.SetActive(false);
            // num_journallist goes back to 0 and the audio bar coroutine is stopped so nothing
            // keeps playing for a hidden entry.
            num_journallist = 0;

            StopCoroutine("JournalAudioBar_Co");
        }


        if (ok_secretkey)
        {
            ok_secretkey = false;
            obj_secretkey.SetActive(false);
            TotalMenuClose();
        }

        if (ok_lockpassword)
        {
            ok_lockpassword = false;
            obj_lockpassword.SetActive(false);
            TotalMenuClose();
        }

    }


	/// <summary>
	/// Closes every left-hand menu panel and then the right-hand ones; ok_close decides whether the
	/// whole menu is also closed through TotalMenuClose.
	/// </summary>
	void LeftClose(bool ok_close)
	{
		if (ok_playrinfo)
		{
			ok_playrinfo = false;
			obj_info.SetActive(false);
			// The info sub-panels are closed here while info is open. RightClose, called below,
			// then passes its early returns and goes on to close the world-object panels.
			if (ok_upstate)
			{
				ok_upstate = false;
				obj_upstate.SetActive(false);
			}
			if (ok_nameinput)
			{
				ok_nameinput = false;
				obj_nameinput.SetActive(false);
			}
			if(ok_playerinfosub)
			{
				ok_playerinfosub = false;
				obj_infosub.SetActive(false);
			}
		}




		if (ok_inven)
		{
			ok_inven = false;
			obj_inven.SetActive(false);
			// Dropping tr_invenrot stops any inventory model from being turned after the panel is
			// hidden.
			tr_invenrot = null;
		}



        
            // The map is not deactivated: scroll offsets and direction are reset, it is moved to a
            // far local position, and map_code is disabled.
            if (ok_map)
            {
                ok_map = false;
                map_x_add = 0;
                map_z_add = 0;
                PlayerMapDir(0);
                obj_map.transform.localPosition = new Vector3(-230, 5000, -300);
                map_code.enabled = false;
            }


            if (ok_save)
            {
                ok_save = false;
                obj_save.SetActive(false);
            }


            if (ok_journal)
            {
                ok_journal = false;
                obj_journal.SetActive(false);
                // A journal entry panel open over the journal is closed with it, with the same
                // reset as in RightClose.
                if (ok_journalinfo)
                {
                    num_journallist = 0;
                    ok_journalinfo = false;
                    obj_journalinfo.SetActive(false);
					StopCoroutine("JournalAudioBar_Co");
                }
            }


            if (ok_mission)
            {
                ok_mission = false;
                obj_mission.SetActive(false);
            }


            if (ok_achievement)
            {
                ok_achievement = false;
                obj_achievement.SetActive(false);
            }


            if (ok_system)
            {
                ok_system = false;
                obj_system.SetActive(false);
            }


            if (ok_goother)
            {
                ok_goother = false;
                obj_goother.SetActive(false);
            }


            if (ok_getpro)
            {
                ok_getpro = false;
                obj_getpro.SetActive(false);
            }


            if (ok_godefense)
            {
                ok_godefense = false;
                obj_godefense.SetActive(false);
            }


            if (ok_quickmenu)
                {
                    ok_quickmenu = false;
                    obj_quickmenu.SetActive(false);
                }
           
        
        
        

		// Runs after the left-hand flags are cleared, so RightClose sees ok_playrinfo and ok_inven
		// as false and skips its menu-button reset.
		RightClose();

		if (ok_close)
			TotalMenuClose();
	}


	void PlayerLeftClose()
	{
		// Always closes the whole menu as well.
		LeftClose(true);
	}

	/// <summary>
	/// The defence player has started to move away: the panel it had opened closes.
	/// </summary>
	void MoveClose()
	{
		RightClose();
	}

	
	/// <summary>
	/// Prepares the container panel for a new open: clears the selection, stops and straightens any
	/// spinning model, and picks the button layout from inventype.
	/// </summary>
	void BoxReset()
	{
		num_boxchoice = 0;
		// The model under tr_boxrot is set back to zero rotation before the reference is dropped;
		// otherwise it would stay at whatever angle BoxObjRot_Co left it.
		if (tr_boxrot != null)
		{
			tr_boxrot.localEulerAngles = Vector3.zero;
			tr_boxrot = null;
		}
		// inventype 0 shows the flat button row (sub 0), and 1 shows the layout with a hidden
		// ActionSub submenu (sub 1). Any other value keeps the previous layout and bindings.
		switch (Master.Use.GetBI().inventype)
		{
			case 0:
				obj_box.transform.Find("ItemSub").localPosition = new Vector3(0, -138, 0);
				obj_boxactionsub[0].SetActive(true);
				obj_boxactionsub[1].SetActive(false);

				// obj_boxactionbutton is rebound to the current layout's buttons, so later code
				// can use index 0 to 8 without knowing which layout is active.
				obj_boxactionbutton[0] = obj_boxactionsub[0].transform.Find("Button_Eat").gameObject;
				obj_boxactionbutton[1] = obj_boxactionsub[0].transform.Find("Button_Use").gameObject;
				obj_boxactionbutton[2] = obj_boxactionsub[0].transform.Find("Button_Unload").gameObject;
				obj_boxactionbutton[3] = obj_boxactionsub[0].transform.Find("Button_Trash").gameObject;
				obj_boxactionbutton[4] = obj_boxactionsub[0].transform.Find("Button_Get").gameObject;
				obj_boxactionbutton[5] = obj_boxactionsub[0].transform.Find("Button_GetAll").gameObject;
				obj_boxactionbutton[6] = obj_boxactionsub[0].transform.Find("Button_GetAllAll").gameObject;
				obj_boxactionbutton[7] = obj_boxactionsub[0].transform.Find("Button_TrashAll").gameObject;
				obj_boxactionbutton[8] = obj_boxactionsub[0].transform.Find("Button_Disassamble").gameObject;
				break;
			case 1:
				obj_box.transform.Find("ItemSub").localPosition = new Vector3(0, -110, 0);
				obj_boxactionsub[0].SetActive(false);
				obj_boxactionsub[1].SetActive(true);
				obj_boxactionsub[1].transform.Find("ActionSub").gameObject.SetActive(false);

				obj_boxactionbutton[0] = obj_boxactionsub[1].transform.Find("ActionSub/Button_Eat").gameObject;
				obj_boxactionbutton[1] = obj_boxactionsub[1].transform.Find("ActionSub/Button_Use").gameObject;
				obj_boxactionbutton[2] = obj_boxactionsub[1].transform.Find("ActionSub/Button_Unload").gameObject;
				obj_boxactionbutton[3] = obj_boxactionsub[1].transform.Find("ActionSub/Button_Trash").gameObject;
				obj_boxactionbutton[4] = obj_boxactionsub[1].transform.Find("ActionSub/Button_Get").gameObject;
				obj_boxactionbutton[5] = obj_boxactionsub[1].transform.Find("ActionSub/Button_GetAll").gameObject;
				// In layout 1, Button_GetAllAll sits outside ActionSub, so it stays visible while
				// the submenu is hidden.
				obj_boxactionbutton[6] = obj_boxactionsub[1].transform.Find("Button_GetAllAll").gameObject;
				obj_boxactionbutton[7] = obj_boxactionsub[1].transform.Find("ActionSub/Button_TrashAll").gameObject;
				obj_boxactionbutton[8] = obj_boxactionsub[1].transform.Find("ActionSub/Button_Disassamble").gameObject;
				break;
		}
	}

	/// <summary>
	/// Fills the container panel from the record under num_boxitem: sets the title, then walks the
	/// sorted item list into slots 1 to 20, rebuilding only slots whose item key changed.
	/// </summary>
	void BoxCarry()
	{
		if (Master.Use.GIDA(num_boxitem).type == 153)
		{
			// For type 153 with lowtype 1, name packs two parts: for example 12034 shows
			// GetName(12) + " " + GetName(34). Both language branches build this the same way, and
			// name 101 uses local text 1443 instead.
			if (Master.Use.GIDA(num_boxitem).lowtype == 1)
			{
				if (Master.Use.GIDA(num_boxitem).name != 101)
				{
					if (Master.BaseData.language != 2)
					{
                        lab_boxname.text = Master.Use.GetName(Master.Use.GIDA(num_boxitem).name / 1000) + " " + Master.Use.GetName(Master.Use.GIDA(num_boxitem).name % 1000);
                    }
					else
					{
                        lab_boxname.text = Master.Use.GetName(Master.Use.GIDA(num_boxitem).name / 1000) + " " + Master.Use.GetName(Master.Use.GIDA(num_boxitem).name % 1000);
                    }
                }
				else 	
				{
					lab_boxname.text = Master.Use.GetLocal(1443);
				}
			}
			else
			{
				lab_boxname.text = Master.Use.GetLocal(Master.Use.GIDA(num_boxitem).name);
			}


			

		}
		else
		{
			lab_boxname.text = Master.Use.GetLocal(Master.Use.GIDA(num_boxitem).name);
		}

		


		// The carried keys are copied into a new list so ItemArray can reorder it without touching
		// the record's own list.
		List<string> _ItmA = new List<string>();
		for (int i = 0; i < Master.Use.GIDA(num_boxitem).carryitem.Count; ++i)
		{
			_ItmA.Add(Master.Use.GIDA(num_boxitem).carryitem[i]);
		}


		_ItmA = ItemArray(_ItmA);
		string _Object = string.Empty;
		// i2 is the slot index and starts at 1; it can run ahead of i because a two-slot item uses
		// two slots.
		int i2 = 1;
		for (int i = 0; i < _ItmA.Count; ++i)
		{
			_Object = _ItmA[i];
			// An empty entry in the sorted list leaves its slot blank and moves to the next slot.
			if (_Object == string.Empty)
			{
				BoxCarryReset(i2);
				i2++;
			}
			else
			{
				// Stops filling when the slot index reaches the end of num_boxitemnum, so extra
				// items are not shown.
				if (num_boxitemnum.Length == i2)
					break;

				// A slot holding the same key keeps its model and only has its text refreshed; a
				// different key returns the old model and builds a new one.
				if (_Object != num_boxitemnum[i2])
				{
					BoxCarryReset(i2);
					BoxCarryGen(_Object, i2);
					BoxCarryGenText(_Object, i2);
				}
				else
				{
					BoxCarryGenText(_Object, i2);
				}

				if (Master.Use.GetInvenSlot(_Object) == 1)
				{
					i2++;
				}
				else if (Master.Use.GetInvenSlot(_Object) == 2)
				{
					i2++;
					BoxCarryOff(i2);
					i2++;
				}

			}
			
		}
		// Every slot from i2 to 20 is reset, so items from an earlier fill are cleared.
		for (int i3 = i2; i3 < 21; ++i3)
		{
			BoxCarryReset(i2);
			i2++;
		}

		// The get-all-all button is shown only while the panel is open and the container holds at
		// least one entry.
		if (ok_box)
		{
			if (Master.Use.GIDA(num_boxitem).carryitem.Count > 0)
			{
				obj_boxactionbutton[6].SetActive(true);
			}
			else
			{
				obj_boxactionbutton[6].SetActive(false);
			}
		}
	}
	/// <summary>
	/// Hides the action submenu of layout 1; with layout 0 it only hides that hidden layout's
	/// submenu.
	/// </summary>
	void BoxActionClose()
	{
		obj_boxactionsub[1].transform.Find("ActionSub").gameObject.SetActive(false);
	}


	/// <summary>
	/// Hides both faces of a slot, used for the second slot covered by a two-slot item.
	/// </summary>
	void BoxCarryOff(int num_box)
	{
		obj_boxitem[num_box].transform.Find("Small").gameObject.SetActive(false);
		obj_boxitem[num_box].transform.Find("Large").gameObject.SetActive(false);
	}

	/// <summary>
	/// Returns a slot to blank: the small face shown without collider, texts and icons cleared,
	/// rotation zeroed, and any held model handed back.
	/// </summary>
	void BoxCarryReset(int num_box)
	{
		obj_boxitem[num_box].transform.Find("Small").gameObject.SetActive(true);
		obj_boxitem[num_box].transform.Find("Large").gameObject.SetActive(false);

		obj_boxitem[num_box].transform.Find("Small").GetComponent<BoxCollider>().enabled = false;
		// Slots numbered up to the container's size get a white background, and later slots get
		// color_set[4]. With size 8, slots 1 to 8 are white and 9 to 20 are tinted.
		if (num_box <= Master.Use.GIDA(num_boxitem).size)
			obj_boxitem[num_box].transform.Find("Small/Sprite_Back").GetComponent<UISprite>().color = Color.white;
		else
			obj_boxitem[num_box].transform.Find("Small/Sprite_Back").GetComponent<UISprite>().color = color_set[4];
		obj_boxitem[num_box].transform.Find("Small/Label_Text_1").GetComponent<UILabel>().text = string.Empty;
		obj_boxitem[num_box].transform.Find("Small/Label_Text_2").GetComponent<UILabel>().text = string.Empty;
		obj_boxitem[num_box].transform.Find("Small/Sprite_Dura").GetComponent<UISprite>().enabled = false;
		obj_boxitem[num_box].transform.Find("Small/Sprite_Slot").GetComponent<UISprite>().enabled = false;

		obj_boxitem[num_box].transform.Find("Large/Label_Text_1").GetComponent<UILabel>().text = string.Empty;
		obj_boxitem[num_box].transform.Find("Large/Label_Text_2").GetComponent<UILabel>().text = string.Empty;
		obj_boxitem[num_box].transform.Find("Large/Sprite_Dura").GetComponent<UISprite>().enabled = false;
		obj_boxitem[num_box].transform.Find("Large/Sprite_Slot").GetComponent<UISprite>().enabled = false;

		obj_boxitem[num_box].transform.Find("Small/Obj").localEulerAngles = Vector3.zero;
		obj_boxitem[num_box].transform.Find("Large/Obj").localEulerAngles = Vector3.zero;



        // A slot that held an item passes the model under its Small or Large Obj back to BankInOut
        // in mode 1, using the name stored when BoxCarryGen fetched it in mode 2.
        if (num_boxitemnum[num_box] != string.Empty)
        {
            if (num_boxslot[num_box] == 1)
            {
                csBank.BankInOut(name_boxitem[num_box], 1, obj_boxitem[num_box].transform.Find("Small/Obj").transform.GetChild(0).gameObject);
            }
            else if (num_boxslot[num_box] == 2)
            {
                csBank.BankInOut(name_boxitem[num_box], 1, obj_boxitem[num_box].transform.Find("Large/Obj").transform.GetChild(0).gameObject);
            }
        }

        // The slot record is cleared after the model is returned, since the return above needs
        // name_boxitem and num_boxslot.
        num_boxitemnum[num_box] = string.Empty;
		name_boxitem[num_box] = string.Empty;
		num_boxslot[num_box] = 1;
	}

	/// <summary>
	/// Builds the model for one slot: records the key, fetches the model by bank name, parents it
	/// under the matching face, then sets weapon attachments before showing it.
	/// </summary>
	void BoxCarryGen(string num_item, int num_box)
	{
		num_boxitemnum[num_box] = num_item;



		// Two-slot items use the same bank name with "_Big" appended, and the slot size is stored
		// in num_boxslot for BoxCarryReset.
		string _Str = Master.Use.ItemBankName(2, num_item, 2);
		if (Master.Use.GetInvenSlot(num_item) == 1)
		{
			num_boxslot[num_box] = 1;
		}
		else if (Master.Use.GetInvenSlot(num_item) == 2)
		{
			_Str += "_Big";
			num_boxslot[num_box] = 2;
		}
		name_boxitem[num_box] = _Str;
		GameObject _From = null;
		if (Master.Use.GetInvenSlot(num_item) == 1)
		{
            _From = obj_boxitem[num_box].transform.Find("Small").gameObject;
        }
		else if (Master.Use.GetInvenSlot(num_item) == 2)
		{
			// Both faces are hidden before the large one is chosen, so the small face of a reused
			// slot does not stay visible.
			obj_boxitem[num_box].transform.Find("Small").gameObject.SetActive(false);
			obj_boxitem[num_box].transform.Find("Large").gameObject.SetActive(false);
			_From = obj_boxitem[num_box].transform.Find("Large").gameObject;
		}
        _From.SetActive(true);
        // BankInOut in mode 2 supplies the model; its transform is reset after parenting so it
        // sits centred and unscaled under Obj.
        GameObject _Ins = csBank.BankInOut(_Str, 2, null);
		_Ins.transform.SetParent(_From.transform.Find("Obj"));
		_Ins.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		_Ins.transform.localPosition = Vector3.zero;
		_Ins.transform.localEulerAngles = Vector3.zero;

		// Only the face holding an item gets an enabled collider, so blank slots do not take
		// clicks.
		_From.GetComponent<BoxCollider>().enabled = true;
		_From.transform.Find("Sprite_Back").GetComponent<UISprite>().color = Color.white;
		obj_boxitem[num_box].transform.Find("Small/Obj").localEulerAngles = Vector3.zero;
		obj_boxitem[num_box].transform.Find("Large/Obj").localEulerAngles = Vector3.zero;


		switch (Master.Use.GID(num_item).itemtype)
		{
			case 1:
				switch (Master.Use.GIDW(num_item).type)
				{
					case 1:
						break;
					case 2:
						{
							// For weapons of type 2, the lowtype decides which attachment objects
							// are hidden first; lowtypes not listed keep the model's own defaults.
							switch (Master.Use.GIDW(num_item).lowtype)
							{
								case 4:
									{
										_Ins.transform.GetChild(0).transform.Find("Reddot").gameObject.SetActive(false);
										_Ins.transform.GetChild(0).transform.Find("Laser").gameObject.SetActive(false);
										_Ins.transform.GetChild(0).transform.Find("Silencer").gameObject.SetActive(false);
									}
									break;
								case 5:
									{
										_Ins.transform.GetChild(0).transform.Find("Reddot").gameObject.SetActive(false);
										_Ins.transform.GetChild(0).transform.Find("Laser").gameObject.SetActive(false);
										_Ins.transform.GetChild(0).transform.Find("Silencer").gameObject.SetActive(false);
									}
									break;
								case 6:
									{
										_Ins.transform.GetChild(0).transform.Find("Reddot").gameObject.SetActive(false);
										_Ins.transform.GetChild(0).transform.Find("Laser").gameObject.SetActive(false);
									}
									break;
								case 7:
									{
										_Ins.transform.GetChild(0).transform.Find("Reddot").gameObject.SetActive(false);
										_Ins.transform.GetChild(0).transform.Find("Laser").gameObject.SetActive(false);
										_Ins.transform.GetChild(0).transform.Find("Silencer").gameObject.SetActive(false);
									}
									break;
								case 8:
									{
										_Ins.transform.GetChild(0).transform.Find("Silencer").gameObject.SetActive(false);
										_Ins.transform.GetChild(0).transform.Find("Laser").gameObject.SetActive(false);
									}
									break;
								case 9:
									{
										_Ins.transform.GetChild(0).transform.Find("Laser").gameObject.SetActive(false);
									}
									break;
							}
							// Each code in gm turns its attachment back on: 1 shows Reddot, 2
							// Silencer, 4 Laser.
							if (Master.Use.GIDW(num_item).gm.Count != 0)
							{
								string _Mod = string.Empty;
								for (int i = 0; i < Master.Use.GIDW(num_item).gm.Count; ++i)
								{
									switch (Master.Use.GIDW(num_item).gm[i])
									{
										case 1:	_Mod = "Reddot";		break;
										case 2:	_Mod = "Silencer";		break;
										case 4:	_Mod = "Laser";		break;
									}
									_Ins.transform.GetChild(0).transform.Find(_Mod).gameObject.SetActive(true);
								}
							}
						}
						break;
				}
				break;
			case 2:
				break;
			case 3:
				break;
		}

		// The model is made visible only after its attachments are set.
		_Ins.SetActive(true);
	}
	/// <summary>
	/// Every 0.02 s of real time, unaffected by time scale, it adds 5 degrees around Y to
	/// tr_boxrot, about 250 degrees a second. It loops forever and turns nothing while tr_boxrot is
	/// null.
	/// </summary>
	IEnumerator BoxObjRot_Co()
	{
		while (true)
		{
			yield return new WaitForSecondsRealtime(0.02f);
			if (tr_boxrot != null)
				tr_boxrot.localEulerAngles += new Vector3(0, 5, 0);
		}
	}

	/// <summary>
	/// Refreshes one slot's look without rebuilding the model: highlight and rotation target, count
	/// or ammo text, and low-durability icon.
	/// </summary>
	void BoxCarryGenText(string num_item, int num_box)
	{
		GameObject _Small = null;
		if (Master.Use.GetInvenSlot(num_item) == 1)
		{
			_Small = obj_boxitem[num_box].transform.Find("Small").gameObject;
		}
		else if (Master.Use.GetInvenSlot(num_item) == 2)
		{
			_Small = obj_boxitem[num_box].transform.Find("Large").gameObject;
		}
		if (!_Small.activeSelf)
			_Small.SetActive(true);

		// When num_invenboxstate is 2, the item whose key matches the chosen slot becomes the spin
		// target with color_set[1]. Other slots, and any other state, get zero rotation and
		// color_set[3].
		if (num_invenboxstate == 2)
		{
			if (num_item == num_boxitemnum[num_boxchoice])
			{
				tr_boxrot = _Small.transform.Find("Obj");
				_Small.transform.Find("Sprite_Back").GetComponent<UISprite>().color = color_set[1];
			}
			else
			{
				_Small.transform.Find("Obj").localEulerAngles = Vector3.zero;
				_Small.transform.Find("Sprite_Back").GetComponent<UISprite>().color = color_set[3];
			}
		}
		else
		{
			tr_boxrot = null;
			_Small.transform.Find("Obj").localEulerAngles = Vector3.zero;
			_Small.transform.Find("Sprite_Back").GetComponent<UISprite>().color = color_set[3];
		}


		float _Value = 0;
		switch (Master.Use.GID(num_item).itemtype)
		{
			case 1:
				switch (Master.Use.GIDW(num_item).type)
				{
					case 1:
						break;
					case 2:
						{
							// Weapons of type 2 show loaded ammo over magazine size, for example
							// "12/30".
							_Small.transform.Find("Label_Text_1").GetComponent<UILabel>().text = Master.Use.GIDW(num_item).maginammo.ToString() + "/" + Master.Use.GIDW(num_item).mag.ToString();
						}
						break;
				}
				if (Master.Use.GIDW(num_item).type == 1 || Master.Use.GIDW(num_item).type == 2)
				{
					// The durability icon appears when remaining over maximum is at most 0.15: a
					// ratio of 0.1 shows it white, and a ratio at or below 0.0001 shows it in
					// color_set[0].
					_Value = Master.Use.GIDW(num_item).durathis / Master.Use.GIDW(num_item).dura;
					if (_Value <= 0.15f)
					{
						_Small.transform.Find("Sprite_Dura").GetComponent<UISprite>().enabled = true;
						if (_Value <= 0.0001)
						{
							_Small.transform.Find("Sprite_Dura").GetComponent<UISprite>().color = color_set[0];
						}
						else
							_Small.transform.Find("Sprite_Dura").GetComponent<UISprite>().color = Color.white;
					}
					else
					{
						_Small.transform.Find("Sprite_Dura").GetComponent<UISprite>().enabled = false;
					}
				}
				break;
			case 2:
				{
					// Items of type 2 show their amount as the slot text.
					_Small.transform.Find("Label_Text_1").GetComponent<UILabel>().text = Master.Use.GIDU(num_item).amount.ToString();
				}
				break;
			case 3:
				// Items of type 3 use the same durability thresholds as weapons.
				_Value = Master.Use.GIDC(num_item).durathis / Master.Use.GIDC(num_item).dura;
				if (_Value <= 0.15f)
				{
					_Small.transform.Find("Sprite_Dura").GetComponent<UISprite>().enabled = true;
					if (_Value <= 0.0001)
					{
						_Small.transform.Find("Sprite_Dura").GetComponent<UISprite>().color = color_set[0];
					}
					else
						_Small.transform.Find("Sprite_Dura").GetComponent<UISprite>().color = Color.white;
				}
				else
				{
					_Small.transform.Find("Sprite_Dura").GetComponent<UISprite>().enabled = false;
				}
				break;
		}
	}
	
	
}
