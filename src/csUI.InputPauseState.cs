/*
 * Drives the in-game HUD and keyboard shortcuts. InputUpdate reads the current UI screen number
 * (num_uistate) and the open-panel flags, then sends Escape, Return and similar keys to the
 * matching close or confirm method. PauseOn and PauseOff share ok_pause and ok_pausebefore, so
 * that leaving the pause restores the time scale the game had before it. StateUpdate and
 * StateUpdateDefence copy character and weapon values from Master.Use into sprites and labels for
 * the normal and defence modes. BuffUpdate draws up to ten buff icons, and BuffInfo shows the text
 * for the buff slot that was clicked.
 */
using UnityEngine;
using UnityEngine.UI;
using JsonFx.Json;
// UI 동작만 관리
public partial class csUI : MonoBehaviour {
	
	/// <summary>
	/// Meant to run once per frame. In every screen case a key press is checked against ok_pause
	/// first: while the pause panel is up, the key only calls PauseOff, so no menu underneath
	/// reacts to it. Screen numbers with no case still reach MousePoint at the end.
	/// </summary>
	void InputUpdate(){
		switch(num_uistate){
		case 0:
			// Escape and Return each run the pause/name branch and then, separately, the cloud
			// check. One key press can therefore close the name panel and also answer the cloud
			// save/load prompt.
			if(Input.GetKeyDown(KeyCode.Escape)){
				if(ok_pause){
					PauseOff();
				}else{
					if(ok_name){
						PlayerNameClose();
					}
				}
				if(ok_cloud){
					CloudSaveLoadNo();
				}
			}else if(Input.GetKeyDown(KeyCode.Return)){
				if(!ok_pause){
					if(ok_name){
						PlayerName();
					}
				}else{
					PauseOff();
				}
				if(ok_cloud){
					CloudSaveLoadOk();
				}
			}
			break;
		case 1:	// 타이틀
			// On the title screen any of the four keys starts the game. Escape is treated the same
			// as confirm here.
			if(Input.GetKeyDown(KeyCode.Escape)||Input.GetKeyDown(KeyCode.Return)||Input.GetKeyDown(KeyCode.Space)||Input.GetKeyDown(KeyCode.KeypadEnter)){
				if(!ok_pause){
					GameStart();
				}else{
					PauseOff();
				}
			}
			break;
		case 3:// 메뉴
			// Escape closes only the first match in this chain, in priority order: the count
			// popup, then right-side panels, then left-side panels, then the message. When nothing
			// is open it falls through to TotalMenuOpen(9). Panels are closed one per key press,
			// from the innermost outward.
			if(Input.GetKeyDown(KeyCode.Escape)){
				if(!ok_pause){
					if(ok_count){
						ok_count=false;
						obj_count.SetActive(false);
					}else if(ok_upstate||ok_nameinput||ok_playerinfosub){
						RightClose();
					}else if(!ok_journal&&ok_journalinfo){
						RightClose();
					}else if(ok_box||ok_vending||ok_ad||ok_subway||ok_trade||ok_sleep||ok_defenceitem||ok_secretkey||ok_hacking||ok_bench||ok_ammo||ok_bomb||ok_supply||ok_lockpassword){
						LeftClose(true);
					}else if(ok_playrinfo||ok_inven||ok_journal||ok_achievement||ok_save||ok_mission||ok_system||ok_getpro||ok_goother||ok_map||ok_godefense||ok_quickmenu){
						LeftClose(true);
					}else if(ok_getpro){
						if(obj_restoresub.activeSelf){
							GetRestoreClose();
						}else{
							LeftClose(true);
						}
					}else if(ok_message){
						PlayerMessageClose();
					}else{
						TotalMenuOpen (9);
					}
				}else{
					PauseOff();
				}
			}else if(Input.GetKeyDown(KeyCode.Return)){
				if(!ok_pause){
					if(ok_count){
						// Return does nothing on the count popup while the chosen count is zero or
						// less, so no empty amount is confirmed.
						if(num_count>0){
							PlayerCountOk();
						}
					}else if(ok_save){
						PlayerSaveOk();
					}else if(ok_trade){
						TradeDeal ();
					}else if(ok_upstate){
						PlayerUpStateOk();
					}else if(ok_nameinput){
						PlayerNameInput();
					}else if(ok_ad){
						AdViewActive();
					}else if(ok_sleep){
						SleepOk();
					}else if(ok_subway){
						SubwayOk();
					}else if(ok_secretkey){
						SecretOk();
					}else if(ok_hacking){
						HackingStart();
					}else if(ok_godefense){
						GoDefense();
					}else if(ok_quickmenu){
						QuickMenuOk();
					}else if(ok_getpro&&obj_restoresub.activeSelf){
						GetRestoreActive();
					}else if(ok_lockpassword){
						LockPasswordAnswer();
					}
				}else{
					PauseOff();
				}
			}
			break;
		case 4:	// 도움말
			// Escape and Return reach different help-close methods (HelpCloseActive and
			// HelpClose), but for the help sub-page, cutscene and tutorial they share the same
			// targets. The tutorial is closed only while the stored tutorial value is 0.
			if(Input.GetKeyDown(KeyCode.Escape)){
				if(!ok_pause){
					if(ok_help){
						HelpCloseActive();
					}else if(ok_helpsub){
						HelpSubClose();
					}else if(ok_cutscene){
						CutSceneClose();
					}else if(Master.Use.GetBI().tutorial==0){
						TutorialClose();
					}
				}else{
					PauseOff();
				}
			}else if(Input.GetKeyDown(KeyCode.Return)||Input.GetKeyDown(KeyCode.Space)||Input.GetKeyDown(KeyCode.KeypadEnter)){
				if(!ok_pause){
					if(ok_help){
						HelpClose();
					}else if(ok_helpsub){
						HelpSubClose();
					}else if(ok_cutscene){
						CutSceneClose();
					}else if(Master.Use.GetBI().tutorial==0){
						TutorialClose();
					}
				}else{
					PauseOff();
				}
			}
			break;
		case 5:	// 결과
			if(Input.GetKeyDown(KeyCode.Escape)||Input.GetKeyDown(KeyCode.Return)||Input.GetKeyDown(KeyCode.Space)||Input.GetKeyDown(KeyCode.KeypadEnter)){
				if(!ok_pause){
					PlayerReStart();
				}else{
					PauseOff();
				}
			}
			break;
		case 6:// 언어선택
			// On the language screen, both keys confirm the language that is currently highlighted
			// in num_languagechoice.
			if(Input.GetKeyDown(KeyCode.Escape)||Input.GetKeyDown(KeyCode.Return)){
				if(!ok_pause){
					LanguageChoice(num_languagechoice);
				}else{
					PauseOff();
				}
			}
			break;
		case 7:	// 설정
			// Both keys re-apply the stored quality or display value through GraphicOptionActive,
			// using whichever sub-panel flag is set.
			if(Input.GetKeyDown(KeyCode.Escape)||Input.GetKeyDown(KeyCode.Return)){
				if(!ok_pause){
					if(ok_graphic){
						GraphicOptionActive(Master.Use.GetBI().quality);
					}else if(ok_display){
						GraphicOptionActive(Master.Use.GetBI().display);
					}
				}else{
					PauseOff();
				}
			}
			break;
		case 19:// 점령지분양
			if(Input.GetKeyDown(KeyCode.Escape)||Input.GetKeyDown(KeyCode.Return)||Input.GetKeyDown(KeyCode.Space)||Input.GetKeyDown(KeyCode.KeypadEnter)){
				if(!ok_pause){
					SpotScreenClose();
				}else{
					PauseOff();
				}
			}
			break;
		case 101:
			// Escape handling for state 101 follows the same order as the menu screen, except that
			// the help sub-page, defence upgrade and defence result panels are checked first.
			if(Input.GetKeyDown(KeyCode.Escape)){
				if(!ok_pause){
					if(ok_helpsub){
						HelpSubClose();
					}else if(ok_d_upgrade){
						DefenceUpgradeClose();
					}else if(ok_result){
						DefenceResultClose();
					}else if(ok_upstate||ok_nameinput||ok_playerinfosub){
						RightClose();
					}else if(!ok_journal&&ok_journalinfo){
						RightClose();
					}else if(ok_box||ok_vending||ok_ad||ok_subway||ok_trade||ok_sleep||ok_defenceitem||ok_secretkey||ok_hacking||ok_bench||ok_ammo||ok_bomb||ok_supply||ok_lockpassword){
						LeftClose(true);
					}else if(ok_playrinfo||ok_inven||ok_journal||ok_achievement||ok_save||ok_mission||ok_system||ok_getpro||ok_goother||ok_map||ok_godefense||ok_quickmenu){
						LeftClose(true);
					}else{
						TotalMenuOpen (9);
					}
				}else{
					PauseOff();
				}
			}else if(Input.GetKeyDown(KeyCode.Return)){
				if(!ok_pause){
					if(ok_help){
						HelpClose();
					}else if(ok_helpsub){
						HelpSubClose();
					}else if(ok_save){
						PlayerSaveOk();
					}else if(ok_upstate){
						PlayerUpStateOk ();
					}else if(ok_nameinput){
						PlayerNameInput();
					}
				}else{
					PauseOff();
				}
			}
			break;
		case 102:
			// In state 102, Escape opens the pause only when no message is showing. Return acts
			// only on the message and calls PlayerDefenceStopGoRoom.
			if(Input.GetKeyDown(KeyCode.Escape)){
				if(!ok_pause){
					if(ok_message){
						PlayerMessageClose ();
					}else{
						PauseOn ();	
					}
				}else{
					PauseOff();
				}
			}else if(Input.GetKeyDown(KeyCode.Return)){
				if(!ok_pause){
					if(ok_message){
						PlayerDefenceStopGoRoom ();
					}
				}else{
					PauseOff();
				}
			}
			break;
		}
		//마우스 위치 검사
		
		MousePoint(num_uistate);
	}
	
	/// <summary>
	/// Does nothing in state 0, or when both ok_dead and ok_title are set. It also does nothing
	/// when already paused, so ok_pausebefore is recorded only once per pause.
	/// </summary>
	void PauseOn(){
		if(num_uistate!=0){
			if(ok_dead&&ok_title){//플레이어 죽고 타이틀도 이면
				
			}else{
				if(!ok_pause){//일시정지가 아니면
					ok_pause = true;
					// Records whether the game was running at normal speed. If timeScale was 1,
					// ok_pausebefore becomes true and PauseOff later sets it back to 1. If it was
					// anything else, for example 0, PauseOff leaves timeScale at the 0 set below.
					if(Mathf.Approximately(Time.timeScale,1.0f)){
						ok_pausebefore=true;
					}else{
						ok_pausebefore=false;
					}
					Time.timeScale = 0f;
					obj_pause.SetActive(true);
					// hotkeyhelp values 0 and 2 share one localized label and value 1 uses
					// another. Any other value leaves the label text unchanged.
					switch (Master.Use.GetBI ().hotkeyhelp) {
					case 0:
					case 2:
						obj_pause.transform.Find ("Button_Start/Label_Text").GetComponent <UILabel> ().text = Master.Use.GetLocal (1388);
						obj_pause.transform.Find ("Button_Start/Label_Text").GetComponent <UILabel> ().SetDirty ();
						break;
					case 1:
						obj_pause.transform.Find ("Button_Start/Label_Text").GetComponent <UILabel> ().text = Master.Use.GetLocal (1389);
						obj_pause.transform.Find ("Button_Start/Label_Text").GetComponent <UILabel> ().SetDirty ();
						break;
					}
				}
			}
		}
	}
	/// <summary>
	/// Can be called when no pause is active. It then only hides the panel, and it may set
	/// timeScale to 1 again if the last pause started at normal speed.
	/// </summary>
	void PauseOff(){
		ok_pause = false;
		if (ok_pausebefore) {
			Time.timeScale = 1f;
		}
		obj_pause.SetActive(false);
	}

	/// <summary>
	/// Unity calls this when the application window gains or loses focus. Only regaining focus
	/// pauses the game, and not while the name field is being typed into or an ad is active, so
	/// those flows are not broken by the pause panel.
	/// </summary>
	void OnApplicationFocus(bool hasFocus) {
		if(hasFocus){
			if(!ok_nametypeing&&!ok_adactive){
				PauseOn();
			}
		}
	}

	 /// <summary>
	 /// The timer gate keeps the bar, quick-menu and inventory refresh to about twenty times per
	 /// second. The attack bar and run-state colour below the gate are updated on every call.
	 /// </summary>
	 void StateUpdate(){
		state_timing+=Time.deltaTime;
		if(state_timing>0.05f){
			state_timing=0f;
			// Each bar is the ratio of current to maximum. For example, life 30 with lifemax 120
			// gives fillAmount 0.25.
			spr_life.fillAmount=Master.Use.CCDH("1").life/Master.Use.CCDH("1").lifemax;
			spr_wound.fillAmount=Master.Use.CCDH("1").lifewound/Master.Use.CCDH("1").lifemax;
			spr_stemina.fillAmount=Master.Use.CCDH("1").stemina/Master.Use.CCDH("1").steminamax;
			spr_hungry.fillAmount=Master.Use.CCDH("1").steminahungry/Master.Use.CCDH("1").steminamax;
			spr_mental.fillAmount=Master.Use.CCDH("1").mental/Master.Use.CCDH("1").mentalmax;
			num_infothisexp = Master.Use.CCDH("1").survivalexp;
			num_infonextexp = Master.Use.CCDH("1").survivalexpnext;
			// Both operands are cast to float so the division is not done in integers. For
			// example, 45 of 100 gives 0.45 rather than 0.
			spr_exp.fillAmount = (float)num_infothisexp/(float)num_infonextexp;
			
			if(Master.Use.CCDH("1").state_add > 0){
				obj_stateup.SetActive(true);
			}else{
				obj_stateup.SetActive(false);
			}

			//퀵메뉴 세팅
			int num_visible = 0;
			// Quick-menu slots are indices 1 to 4 of the array, and a value of 0 marks an empty
			// slot. Index 0 is not read here.
			for(int i=1;i<=4;i++){
				if(Master.Use.GetBI().quickmenu[i]!=0){
					num_visible++;
				}
			}
			// Having key 501045 in GMI without key 501047 hides the whole quick bar, whatever the
			// slots hold.
			if(Master.Use.GMI().ContainsKey("501045")&&!Master.Use.GMI().ContainsKey("501047")){
				num_visible=0;
			}
			if(num_visible>0){
				obj_buttonquickset.SetActive(true);
				// Only filled slots are placed, left to right, 70 units apart, so empty slots
				// leave no gaps. For example, with slots 1 and 3 filled, button 1 sits at x 0 and
				// button 3 at x 70, and button 2 is hidden.
				float num_position = 0f;
				for(int i=1;i<=4;i++){
					if(Master.Use.GetBI().quickmenu[i]!=0){
						obj_buttonquickset.transform.Find ("Button_Quick_"+i).gameObject.SetActive(true);
						obj_buttonquickset.transform.Find ("Button_Quick_"+i).localPosition = new Vector3(num_position,0f,0f);
						// Slot values without a case here keep whatever sprite and size the button
						// had before.
						switch(Master.Use.GetBI().quickmenu[i]){
						case 3:
							obj_buttonquickset.transform.Find ("Button_Quick_"+i+"/Sprite_Front").GetComponent<UISprite>().spriteName="Icon_59";
							obj_buttonquickset.transform.Find ("Button_Quick_"+i+"/Sprite_Front").GetComponent<UISprite>().width=40;
							obj_buttonquickset.transform.Find ("Button_Quick_"+i+"/Sprite_Front").GetComponent<UISprite>().height=40;
							break;
						case 4:
							obj_buttonquickset.transform.Find ("Button_Quick_"+i+"/Sprite_Front").GetComponent<UISprite>().spriteName="Icon_73";
							obj_buttonquickset.transform.Find ("Button_Quick_"+i+"/Sprite_Front").GetComponent<UISprite>().width=55;
							obj_buttonquickset.transform.Find ("Button_Quick_"+i+"/Sprite_Front").GetComponent<UISprite>().height=55;
							break;
						case 6:
							obj_buttonquickset.transform.Find ("Button_Quick_"+i+"/Sprite_Front").GetComponent<UISprite>().spriteName="Icon_72";
							obj_buttonquickset.transform.Find ("Button_Quick_"+i+"/Sprite_Front").GetComponent<UISprite>().width=45;
							obj_buttonquickset.transform.Find ("Button_Quick_"+i+"/Sprite_Front").GetComponent<UISprite>().height=45;
							break;
						case 7:
							obj_buttonquickset.transform.Find ("Button_Quick_"+i+"/Sprite_Front").GetComponent<UISprite>().spriteName="Icon_54";
							obj_buttonquickset.transform.Find ("Button_Quick_"+i+"/Sprite_Front").GetComponent<UISprite>().width=45;
							obj_buttonquickset.transform.Find ("Button_Quick_"+i+"/Sprite_Front").GetComponent<UISprite>().height=45;
							break;
						case 8:
							obj_buttonquickset.transform.Find ("Button_Quick_"+i+"/Sprite_Front").GetComponent<UISprite>().spriteName="Icon_60";
							obj_buttonquickset.transform.Find ("Button_Quick_"+i+"/Sprite_Front").GetComponent<UISprite>().width=45;
							obj_buttonquickset.transform.Find ("Button_Quick_"+i+"/Sprite_Front").GetComponent<UISprite>().height=45;
							break;
						case 9:
							obj_buttonquickset.transform.Find ("Button_Quick_"+i+"/Sprite_Front").GetComponent<UISprite>().spriteName="Icon_66";
							obj_buttonquickset.transform.Find ("Button_Quick_"+i+"/Sprite_Front").GetComponent<UISprite>().width=45;
							obj_buttonquickset.transform.Find ("Button_Quick_"+i+"/Sprite_Front").GetComponent<UISprite>().height=45;
							break;
						case 5:
							obj_buttonquickset.transform.Find ("Button_Quick_"+i+"/Sprite_Front").GetComponent<UISprite>().spriteName="Icon_58";
							obj_buttonquickset.transform.Find ("Button_Quick_"+i+"/Sprite_Front").GetComponent<UISprite>().width=45;
							obj_buttonquickset.transform.Find ("Button_Quick_"+i+"/Sprite_Front").GetComponent<UISprite>().height=45;
							break;
						}
						num_position+=70f;
					}else{
						obj_buttonquickset.transform.Find ("Button_Quick_"+i).gameObject.SetActive(false);
					}
				}
			}else{
				obj_buttonquickset.SetActive(false);
			}
			// The reload panel and the PC/pad hotkey label 6 are shown only when weapon slot 0
			// holds a weapon of type 2. In every other case both labels are switched off.
			if(Master.Use.CCDH("1").weaponslot[0]!=string.Empty){
				if(Master.Use.GIDW(Master.Use.CCDH("1").weaponslot[0]).type==2){
					if(!obj_reload.activeSelf){
						obj_reload.SetActive(true);
					}
					
					switch(Master.Use.GetBI().hotkeyhelp){
					case 0:
						obj_base.transform.Find("BottomUI/Button_HotKeyPC/Label_Text_6").GetComponent<UILabel>().enabled = true;
						obj_base.transform.Find("BottomUI/Button_HotKeyPad/Label_Text_6").GetComponent<UILabel>().enabled = false;
						break;
					case 1:
						obj_base.transform.Find("BottomUI/Button_HotKeyPC/Label_Text_6").GetComponent<UILabel>().enabled = false;
						obj_base.transform.Find("BottomUI/Button_HotKeyPad/Label_Text_6").GetComponent<UILabel>().enabled = true;
						break;
					case 2:
						obj_base.transform.Find("BottomUI/Button_HotKeyPC/Label_Text_6").GetComponent<UILabel>().enabled = false;
						obj_base.transform.Find("BottomUI/Button_HotKeyPad/Label_Text_6").GetComponent<UILabel>().enabled = false;
						break;
					}
					obj_weaponquick [0].transform.Find ("Label_Text_1").GetComponent<UILabel> ().text = Master.Use.GIDW (Master.Use.CCDH ("1").weaponslot [0]).maginammo.ToString () + "/" + Master.Use.GIDW (Master.Use.CCDH ("1").weaponslot [0]).mag.ToString ();

					bool isammo = false;
					string weaponid = Master.Use.CCDH("1").weaponslot [0];
					int inventoryammo = 0;
					// Adds up the amounts of carried items with itemtype 2, type 101 and a lowtype
					// equal to the weapon's ammo value. If no stack has an amount above 0, the
					// icon is tinted with color_set[4] and the count shows 0.
					for(int i = 0;i<Master.Use.CCDH("1").carryitem.Count;i++){
						string itemid = Master.Use.CCDH("1").carryitem[i];
						if(Master.Use.GID(itemid).itemtype == 2 && Master.Use.GIDU(itemid).type == 101 && Master.Use.GIDU(itemid).lowtype == Master.Use.GIDW(weaponid).ammo &&Master.Use.GIDU(itemid).amount>0){
							inventoryammo += Master.Use.GIDU(itemid).amount;
							isammo = true;
						}
					}
					if(isammo){
						spr_reloadammo.color = Color.white;
					}else{
						spr_reloadammo.color = color_set[4];
					}
					lab_reloadammo.text = inventoryammo.ToString();
				}else{
					if(obj_reload.activeSelf){
						obj_reload.SetActive(false);
					}
					obj_base.transform.Find("BottomUI/Button_HotKeyPC/Label_Text_6").GetComponent<UILabel>().enabled = false;
					obj_base.transform.Find("BottomUI/Button_HotKeyPad/Label_Text_6").GetComponent<UILabel>().enabled = false;
				}
			}else{
				if(obj_reload.activeSelf){
					obj_reload.SetActive(false);
				}
				obj_base.transform.Find("BottomUI/Button_HotKeyPC/Label_Text_6").GetComponent<UILabel>().enabled = false;
				obj_base.transform.Find("BottomUI/Button_HotKeyPad/Label_Text_6").GetComponent<UILabel>().enabled = false;
			}

			
			// The weight bar is scaled into the range 0.1 to 0.87 for loads between empty and
			// weightmax. For example, weight 50 with weightmax 100 gives 50/100*0.77+0.1 = 0.485.
			// The sprite is written only when that value changes.
			if(Master.Use.GID(Master.Use.CCDH("1").usecostume)!=null){
				float num_weightpro = (Master.Use.CCDH ("1").WeightCal()/Master.Use.CCDH ("1").weightmax*0.77f)+0.1f;
				if(base_weightpro!=num_weightpro){
					base_weightpro=num_weightpro;
					spr_weightpro.fillAmount = base_weightpro;
				}

				// The label stacks the carried count and the costume's carry limit on three lines,
				// with a dash line between them.
				lab_invencount.text = Master.Use.CCDH ("1").CarryCount ()+"\n-\n"+Master.Use.GIDC(Master.Use.CCDH ("1").usecostume).carrymax;
			}else{
				spr_weightpro.fillAmount=0f;
				lab_invencount.text = "";
			}
		}

		// With no weapon out, the attack bar is held at 0.75. Otherwise it shows the player's
		// rate-of-fire timer as a fraction of the weapon's rof.
		if(!csManager.obj_player.GetComponent<csPlayer>().ok_weapon){
			spr_attack.fillAmount = 0.75f;
		}else{
			spr_attack.fillAmount = csManager.obj_player.GetComponent<csPlayer>().timing_rof/Master.Use.GIDW(Master.Use.CCDH("1").weaponslot[0]).rof;
		}

		// The run-state colour is updated only when the control state changes. States 0 and 1
		// leave the colour as it was.
		if(Master.GameData.num_contralstate!=num_contralstatetemp){
			num_contralstatetemp = Master.GameData.num_contralstate;
			switch(Master.GameData.num_contralstate){
			case 0:
				break;
			case 1:
				break;
			case 2:
				spr_runstate.color=color_set[3];
				break;
			case 3:
				spr_runstate.color=color_set[1];
				break;
			}
		}
	}

	/// <summary>
	/// Reads character "2" and weapon "101" for the defence-mode HUD and runs on every call, with
	/// no timer gate. The life bar uses durathis divided by dura of weapon "101".
	/// </summary>
	void StateUpdateDefence(){
		spr_life_defence.fillAmount=Master.Use.GIDW("101").durathis/Master.Use.GIDW("101").dura;

		string weaponid = Master.Use.CCDH("2").weaponslot [0];
		obj_weaponquick_d [0].transform.Find ("Label_Text_1").GetComponent<UILabel> ().text = Master.Use.GIDW (weaponid).maginammo.ToString () + "/" + Master.Use.GIDW (weaponid).mag.ToString ();
		if(!csManager.obj_player.GetComponent<csPlayerDefence>().ok_weapon){
			spr_attack_defence.fillAmount = 0.75f;
		}else{
			spr_attack_defence.fillAmount = csManager.obj_player.GetComponent<csPlayerDefence>().timing_rof/Master.Use.GIDW(Master.Use.CCDH("2").weaponslot[0]).rof;
		}
		// The claymore cooldown fills over 10 seconds. For example, at 4 seconds the bar is 0.4,
		// and from 10 seconds on it stays full. The timer is not reset in this method.
		timing_claymoredefence+=Time.deltaTime;
		if(timing_claymoredefence>=10f){
			spr_claymore_defence.fillAmount=1f;
		}else{
			spr_claymore_defence.fillAmount=timing_claymoredefence/10f;
		}

		// weaponid is switched to weapon slot 1 here, so the auto-reload below and the label at
		// slot 1 refer to the second weapon.
		weaponid = Master.Use.CCDH("2").weaponslot [1];
		if(Master.Use.GIDW(weaponid).maginammo!=Master.Use.GIDW(weaponid).mag){
			// Time adds up only while the magazine is not full. Once the timer reaches 8 seconds,
			// maginammo is set back to mag. The bar shows timer/8, so 2 seconds gives 0.25.
			timing_defence_autoreload+=Time.deltaTime;
			if(timing_defence_autoreload >= 8f){
				Master.Use.GIDW (weaponid).maginammo = Master.Use.GIDW (weaponid).mag;
			}
			spr_reload_defence.fillAmount=timing_defence_autoreload/8f;
		}else{
			spr_reload_defence.fillAmount=1f;
		}

		obj_weaponquick_d [1].transform.Find ("Label_Text_1").GetComponent<UILabel> ().text = Master.Use.GIDW (weaponid).maginammo.ToString () + "/" + Master.Use.GIDW (weaponid).mag.ToString ();
		lab_getcoin_defence.text=Master.Use.GetDIG().num_defence_coin.ToString();
		lab_kill_defence.text=Master.Use.GetDIG().num_defence_kill.ToString()+"/"+Master.Use.GetDIG().num_defence_limit.ToString();
	}

	//버프/디버프
	void BuffUpdate(){
		Master.GameData.HumanData human_temp = Master.Use.CCDH ("1");
		int num_buff = human_temp.buff.Count;
		// Only the first ten buffs get icons, because obj_buff, spr_buff and the caches hold ten
		// slots.
		if(num_buff > 10){
			num_buff = 10;
		}
		for(int i = 0;i<num_buff;i++){
			if(!obj_buff[i].activeSelf){
				obj_buff[i].SetActive(true);
			}
			// Packs lowtype and goodbad into one number for the change check. For example, lowtype
			// 3 with goodbad 2 gives 32. The icon is redrawn when this number or the level differs
			// from the cached value.
			int num_value = human_temp.buff[i].lowtype*10+human_temp.buff[i].goodbad;
			if(buff_num[i] != num_value||buff_level[i]!=human_temp.buff[i].level){
				buff_num[i] = num_value;
				// Each lowtype picks its own icon. goodbad 1 uses color_set[1] and goodbad 2 uses
				// color_set[0], while lowtype 10 always uses color_set[0]. Other goodbad values
				// keep the previous colour.
				switch(human_temp.buff[i].lowtype){
				case 1:
					spr_buff [i].spriteName = "Icon_42";
					switch (human_temp.buff[i].goodbad) {
					case 1:
						spr_buff [i].color = color_set [1];
						break;
					case 2:
						spr_buff [i].color = color_set [0];
						break;
					}
					break;
				case 2:
					spr_buff [i].spriteName = "Icon_41";
					switch (human_temp.buff[i].goodbad) {
					case 1:
						spr_buff [i].color = color_set [1];
						break;
					case 2:
						spr_buff [i].color = color_set [0];
						break;
					}
					break;
				case 3:
					spr_buff [i].spriteName = "Icon_43";
					switch (human_temp.buff[i].goodbad) {
					case 1:
						spr_buff [i].color = color_set [1];
						break;
					case 2:
						spr_buff [i].color = color_set [0];
						break;
					}
					break;
				case 4:
					spr_buff [i].spriteName = "Icon_34";
					switch (human_temp.buff[i].goodbad) {
					case 1:
						spr_buff [i].color = color_set [1];
						break;
					case 2:
						spr_buff [i].color = color_set [0];
						break;
					}
					break;
				case 5:
					spr_buff [i].spriteName = "Icon_45";
					switch (human_temp.buff[i].goodbad) {
					case 1:
						spr_buff [i].color = color_set [1];
						break;
					case 2:
						spr_buff [i].color = color_set [0];
						break;
					}
					break;
				case 6:
					spr_buff [i].spriteName = "Icon_44";
					switch (human_temp.buff[i].goodbad) {
					case 1:
						spr_buff [i].color = color_set [1];
						break;
					case 2:
						spr_buff [i].color = color_set [0];
						break;
					}
					break;
				case 7:
					spr_buff [i].spriteName = "Icon_47";
					switch (human_temp.buff[i].goodbad) {
					case 1:
						spr_buff [i].color = color_set [1];
						break;
					case 2:
						spr_buff [i].color = color_set [0];
						break;
					}
					break;
				case 8:
					spr_buff [i].spriteName = "Icon_48";
					switch (human_temp.buff[i].goodbad) {
					case 1:
						spr_buff [i].color = color_set [1];
						break;
					case 2:
						spr_buff [i].color = color_set [0];
						break;
					}
					break;
				case 9:
					spr_buff [i].spriteName = "Icon_50";
					switch (human_temp.buff[i].goodbad) {
					case 1:
						spr_buff [i].color = color_set [1];
						break;
					case 2:
						spr_buff [i].color = color_set [0];
						break;
					}
					break;
				case 10:
					spr_buff [i].spriteName = "Icon_46";
					spr_buff [i].color = color_set [0];
					break;
				}
				buff_level [i] = human_temp.buff [i].level;
				lab_bufflevel [i].text = buff_level [i].ToString ();
				// This break leaves the for loop, not only the switch. So at most one changed slot
				// is redrawn per call, and the time labels of that slot and the slots after it are
				// updated on a later call.
				break;
			}
			// The remaining time is shown as effecttime times 0.1, rounded up. For example, 25
			// shows as 3.
			lab_bufftime[i].text = Mathf.CeilToInt(human_temp.buff[i].effecttime*0.1f).ToString();
		}
		// Slots beyond the current buff count are hidden. Their buff_num is reset to 0, so the
		// icon is redrawn when the slot is used again.
		for(int i = num_buff;i<10;i++){
			if(obj_buff[i].activeSelf){
				obj_buff[i].SetActive(false);
				buff_num[i]=0;
			}
		}
	}
	/// <summary>
	/// num_temp is a 1-based slot number and is turned into a list index, so 1 reads buff[0]. Each
	/// description is local text 516, then ":", then the text for that lowtype and goodbad.
	/// Lowtypes 7 to 9 have text only for goodbad 2, and lowtype 8 joins two texts with a comma. A
	/// combination with no case passes an empty string to ActiveSystemText.
	/// </summary>
	void BuffInfo(int num_temp){
		Master.GameData.HumanData human = Master.Use.CCDH ("1");
		string temp_lang = string.Empty;
		num_temp--;
		switch (human.buff [num_temp].lowtype) {
		case 1:
			switch (human.buff [num_temp].goodbad) {
			case 1:
				temp_lang = Master.Use.GetLocal (516) + ":" + Master.Use.GetLocal (1292);
				break;
			case 2:
				temp_lang = Master.Use.GetLocal (516) + ":" + Master.Use.GetLocal (1293);
				break;
			}
			break;
		case 2:
			switch (human.buff [num_temp].goodbad) {
			case 1:
				temp_lang = Master.Use.GetLocal (516) + ":" + Master.Use.GetLocal (1294);
				break;
			case 2:
				temp_lang = Master.Use.GetLocal (516) + ":" + Master.Use.GetLocal (1295);
				break;
			}
			break;
		case 3:
			switch (human.buff [num_temp].goodbad) {
			case 1:
				temp_lang = Master.Use.GetLocal (516) + ":" + Master.Use.GetLocal (1296);
				break;
			case 2:
				temp_lang = Master.Use.GetLocal (516) + ":" + Master.Use.GetLocal (1297);
				break;
			}
			break;
		case 4:
			switch (human.buff [num_temp].goodbad) {
			case 1:
				temp_lang = Master.Use.GetLocal (516) + ":" + Master.Use.GetLocal (1298);
				break;
			case 2:
				temp_lang = Master.Use.GetLocal (516) + ":" + Master.Use.GetLocal (1299);
				break;
			}
			break;
		case 5:
			switch (human.buff [num_temp].goodbad) {
			case 1:
				temp_lang = Master.Use.GetLocal (516) + ":" + Master.Use.GetLocal (1300);
				break;
			case 2:
				temp_lang = Master.Use.GetLocal (516) + ":" + Master.Use.GetLocal (1301);
				break;
			}
			break;
		case 6:
			switch (human.buff [num_temp].goodbad) {
			case 1:
				temp_lang = Master.Use.GetLocal (516) + ":" + Master.Use.GetLocal (1302);
				break;
			case 2:
				temp_lang = Master.Use.GetLocal (516) + ":" + Master.Use.GetLocal (1303);
				break;
			}
			break;
		case 7:
			switch (human.buff [num_temp].goodbad) {
			case 2:
				temp_lang = Master.Use.GetLocal (516) + ":" + Master.Use.GetLocal (1304);
				break;
			}
			break;
		case 8:
			switch (human.buff [num_temp].goodbad) {
			case 2:
				temp_lang = Master.Use.GetLocal (516) + ":" + Master.Use.GetLocal (1295) + "," + Master.Use.GetLocal (1299);
				break;
			}
			break;
		case 9:
			switch (human.buff [num_temp].goodbad) {
			case 2:
				temp_lang = Master.Use.GetLocal (516) + ":" + Master.Use.GetLocal (1295);
				break;
			}
			break;
		case 10:
			temp_lang = Master.Use.GetLocal (516) + ":" + Master.Use.GetLocal (1427);
			break;
		}
		ActiveSystemText(temp_lang);
	}
}
