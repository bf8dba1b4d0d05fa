/*
 * Drives the player from the HUD, the keyboard and the gamepad, and the bench and cutscene
 * screens. Most actions reach the player object through SendMessage, usually with
 * Master.GameData.num_contralstate, which WalkRunSwitch flips between 2 and 3. The flags ok_joy
 * and ok_keyboard record whether the on-screen stick or keyboard movement is active; the reset
 * methods clear them and send PlayerStop only when movement was running. PlayerActiveAttack(1)
 * arms ok_attackcoutinue, PlayerActiveAttackUpdate repeats the attack while it stays set, and
 * PlayerActiveAttack with any other value clears it. CutSceneActive freezes time and starts
 * CutSceneActive_Co, which shows the first page and then moves num_uistate from 2 to 4.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class csUI : MonoBehaviour {
	/// <summary>
	/// When Master.Use.GJI() holds "308046", the cost is taken from the carried items first. A new
	/// item is then added, reported and given to CCDH("1"). If the key is still absent afterwards,
	/// the panels close and JournalInit and MissionInit run.
	/// </summary>
	private void BombProductionOk() {
		string name;
		if(Master.Use.GJI().ContainsKey("308046")) {
			// Cost still owed for item indexes 37, 38 and 39, in that order. Each entry shrinks as
			// stacks are drained, so several stacks of one index share the cost. Example for index
			// 39: stacks of 4 and 8 leave the first at 0 with 6 owed, then the second at 2 with 0
			// owed. Any later stack is skipped by the greater-than-zero guard.
			int[] inumamount=new int[]{5,5,10};
			string inumitem=string.Empty;
			for(int i1=0;i1<Master.Use.CCDH("1").carryitem.Count;i1++) {
				inumitem=Master.Use.CCDH("1").carryitem[i1];
				// Only carried entries whose GID itemtype is 2 can pay the cost.
				if(Master.Use.GID(inumitem).itemtype==2) {
					switch(Master.Use.GIDU(inumitem).index) {
					case 37:
						if(inumamount[0]>0) {
							if(Master.Use.GIDU(inumitem).amount>=inumamount[0]) {
								Master.Use.GIDU(inumitem).amount-=inumamount[0];
								inumamount[0]=0;
							} else {
								inumamount[0]-=Master.Use.GIDU(inumitem).amount;
								Master.Use.GIDU(inumitem).amount=0;
							}
						}
						break;
					case 38:
						if(inumamount[1]>0) {
							if(Master.Use.GIDU(inumitem).amount>=inumamount[1]) {
								Master.Use.GIDU(inumitem).amount-=inumamount[1];
								inumamount[1]=0;
							} else {
								inumamount[1]-=Master.Use.GIDU(inumitem).amount;
								Master.Use.GIDU(inumitem).amount=0;
							}
						}
						break;
					case 39:
						if(inumamount[2]>0) {
							if(Master.Use.GIDU(inumitem).amount>=inumamount[2]) {
								Master.Use.GIDU(inumitem).amount-=inumamount[2];
								inumamount[2]=0;
							} else {
								inumamount[2]-=Master.Use.GIDU(inumitem).amount;
								Master.Use.GIDU(inumitem).amount=0;
							}
						}
						break;
					}
				}
			}
		}
		// The string returned by NewItem is the key that the next lines pass to GIDU and GetItem.
		name=Master.GameData.NewItem(2,v3s,v3s,40,1);
		// The text is local string 551, a colon, the localized item name, a space and the stack
		// amount.
		csManager.obj_uiboss.SendMessage("ActiveSystemText",Master.Use.GetLocal(551)+":"+Master.Use.GetLocal(Master.Use.GIDU(name).name)+" "+Master.Use.GIDU(name).amount);
		Master.Use.CCDH("1").GetItem(name);
		csManager.obj_player.SendMessage("ItemMax");
		csManager.obj_player.SendMessage("ItemArray");
		csManager.obj_this.SendMessage("ActiveAudio",message("RepairWeapon",csManager.tr_player,false,false));
		// This block runs only when the key is absent at this point, which is also the case where
		// the deduction above was skipped.
		if(!Master.Use.GJI().ContainsKey("308046")) {
			LeftClose(true);
			Master.GameData.JournalInit(308046);
			JournalUpdate();
			JournalListReset();
			JournalList(308046);
			Master.GameData.MissionInit(501019);
			csManager.obj_uiboss.SendMessage("MissionTitle",message(501019,true));
		}
		// Runs last so the bench view reads the amounts after deduction and the new item.
		BombBenchInfo();
	}
	/// <summary>
	/// Each search or attack action first clears the stick and keyboard movement state, so the
	/// player stops before the action message arrives.
	/// </summary>
	private void PlayerActiveSearch() {
		PlayerMoveDeActiveOhter();
		csManager.obj_player.SendMessage("ActiveSearch",Master.GameData.num_contralstate);
	}
	private void PlayerActiveSearchDoor() {
		PlayerMoveDeActiveOhter();
		csManager.obj_player.SendMessage("ActiveSearchDoor",Master.GameData.num_contralstate);
	}
	private void PlayerActiveAttackSearch() {
		PlayerMoveDeActiveOhter();
		csManager.obj_player.SendMessage("ActiveAttackSearch",Master.GameData.num_contralstate);
	}
	/// <summary>
	/// A value of 1 starts continuous attack. Any other value ends it, and DontRequireReceiver lets
	/// the end message go out even when no component handles it.
	/// </summary>
	private void PlayerActiveAttack(int num_temp) {
		if(num_temp==1) {
			ok_attackcoutinue=true;
			csManager.obj_player.SendMessage("ActiveAttackContinueFirst",Master.GameData.num_contralstate);
		} else {
			ok_attackcoutinue=false;
			csManager.obj_player.SendMessage("ActiveAttackContinueEnd",SendMessageOptions.DontRequireReceiver);
		}
	}
	/// <summary>
	/// Sends ActiveAttackContinue on every call while the flag set by PlayerActiveAttack(1) remains
	/// true.
	/// </summary>
	private void PlayerActiveAttackUpdate() {
		if(ok_attackcoutinue) {
			csManager.obj_player.SendMessage("ActiveAttackContinue",Master.GameData.num_contralstate);
		}
	}
	/// <summary>
	/// Works only once per press because ok_joy guards it. With joystick setting 0, both stick
	/// bases jump to the press point, converted through cam_ui; with setting 1 they stay where they
	/// are. The knobs are recentred either way.
	/// </summary>
	private void PlayerMoveActive() {
		if(!ok_joy) {
			ok_joy=true;
			box_col.enabled=true;
			box_col_d.enabled=true;
			Vector3 vec_temp=Input.mousePosition;
			switch(Master.Use.GetBI().joystick) {
			case 0:
				vec_temp=cam_ui.ScreenToWorldPoint(vec_temp);
				tr_joysub.position=new Vector3(vec_temp.x,vec_temp.y,0.0f);
				tr_joysub_d.position=new Vector3(vec_temp.x,vec_temp.y,0.0f);
				break;
			case 1:
				break;
			}
			tr_joy.localPosition=Vector3.zero;
			tr_joyback.localPosition=Vector3.zero;
			tr_joy_d.localPosition=Vector3.zero;
			tr_joyback_d.localPosition=Vector3.zero;
		}
	}
	/// <summary>
	/// Does nothing when ok_joy is already false. Otherwise it returns both stick bases to local
	/// (-430,195), stops the player and hides the arrows.
	/// </summary>
	private void PlayerMoveDeActive() {
		if(ok_joy) {
			tr_joysub.localPosition=new Vector3(-430.0f,195.0f,0.0f);
			tr_joysub_d.localPosition=new Vector3(-430.0f,195.0f,0.0f);
			tr_joy.localPosition=Vector3.zero;
			tr_joy_d.localPosition=Vector3.zero;
			csManager.obj_player.SendMessage("PlayerStop");
			ok_joy=false;
			box_col.enabled=false;
			box_col_d.enabled=false;
			spr_joyarrow.enabled=false;
			spr_joyarrow_d.enabled=false;
		}
	}
	/// <summary>
	/// Unlike PlayerMoveDeActive, this resets the stick unconditionally. It sends PlayerStop only
	/// when keyboard movement had latched.
	/// </summary>
	private void PlayerMoveDeActiveOhter() {
		tr_joysub.localPosition=new Vector3(-430.0f,195.0f,0.0f);
		tr_joysub_d.localPosition=new Vector3(-430.0f,195.0f,0.0f);
		tr_joy.localPosition=Vector3.zero;
		tr_joy_d.localPosition=Vector3.zero;
		ok_joy=false;
		box_col.enabled=false;
		box_col_d.enabled=false;
		spr_joyarrow.enabled=false;
		spr_joyarrow_d.enabled=false;
		if(ok_keyboard) {
			ok_keyboard=false;
			csManager.obj_player.SendMessage("PlayerStop");
		}
	}
	private void JoysticMoveUpdate() {
		PlayerMoveDeActive();
	}
	/// <summary>
	/// ok_keyboard latches once the raw axes exceed 0.01 in magnitude. It clears only when input
	/// returns to zero while the action is Idle, Walk or Run, so PlayerStop never cuts off other
	/// actions. While it is unlatched, PlayerMouse is sent on every call.
	/// </summary>
	private void KeyboardUpate() {
		pad_h=Input.GetAxisRaw("Horizontal");
		pad_v=Input.GetAxisRaw("Vertical");
		vec_dircontroller=new Vector3(pad_h,pad_v,0.0f);
		csHuman.ActionState action=csManager.obj_player.GetComponent<csPlayer>().this_action;
		if(!ok_keyboard&&vec_dircontroller.magnitude>0.01f) {
			ok_keyboard=true;
		}
		if(ok_keyboard) {
			if(vec_dircontroller.magnitude>0.01f) {
				// Normalizing keeps diagonals at the same speed: (1,1) has magnitude about 1.414
				// and becomes about (0.707,0.707).
				vec_dircontroller=vec_dircontroller.normalized;
				csManager.obj_player.SendMessage("PlayerMove",message(Master.GameData.num_contralstate,vec_dircontroller));
			} else if(action==csHuman.ActionState.Idle||action==csHuman.ActionState.Walk||action==csHuman.ActionState.Run) {
				tr_joy.localPosition=Vector3.zero;
				csManager.obj_player.SendMessage("PlayerStop");
				ok_keyboard=false;
			}
		} else {
			csManager.obj_player.SendMessage("PlayerMouse");
		}
		// Several gamepad bindings fire on button release (GetKeyUp), while their keyboard keys
		// fire on press.
		if(Input.GetKeyDown(KeyCode.V)||Input.GetKeyUp(KeyCode.JoystickButton9)) {
			WalkRunSwitch();
		}
		if(Input.GetKeyDown(KeyCode.E)||Input.GetKeyDown(KeyCode.JoystickButton4)) {
			PlayerActiveSearch();
		}
		if(Input.GetKeyDown(KeyCode.F)||Input.GetKeyDown(KeyCode.JoystickButton5)) {
			PlayerActiveSearchDoor();
		}
		// With attackauto 3, Space alone starts continuous attack. Otherwise continuous attack
		// needs LeftShift or a full left trigger, and plain Space runs PlayerActiveAttackSearch.
		// Releasing the button ends the attack in every branch.
		if(Master.Use.GetBI().attackauto!=3) {
			if(Input.GetKey(KeyCode.LeftShift)||Input.GetAxisRaw("LeftTrigger")>=1.0f) {
				if(Input.GetKeyDown(KeyCode.Space)||Input.GetKeyDown(KeyCode.JoystickButton0)) {
					PlayerActiveAttack(1);
				}
				if(Input.GetKeyUp(KeyCode.Space)||Input.GetKeyUp(KeyCode.JoystickButton0)) {
					PlayerActiveAttack(2);
				}
			} else {
				if(Input.GetKeyUp(KeyCode.Space)||Input.GetKeyUp(KeyCode.JoystickButton0)) {
					PlayerActiveAttack(2);
				}
				if(Input.GetKeyDown(KeyCode.Space)||Input.GetKeyDown(KeyCode.JoystickButton0)) {
					PlayerActiveAttackSearch();
				}
			}
		} else {
			if(Input.GetKeyDown(KeyCode.Space)||Input.GetKeyDown(KeyCode.JoystickButton0)) {
				PlayerActiveAttack(1);
			}
			if(Input.GetKeyUp(KeyCode.Space)||Input.GetKeyUp(KeyCode.JoystickButton0)) {
				PlayerActiveAttack(2);
			}
		}
		if(Input.GetKeyDown(KeyCode.Alpha1)||Input.GetKeyUp(KeyCode.JoystickButton2)) {
			UseQuickItem(0);
		}
		if(Input.GetKeyDown(KeyCode.Alpha2)||Input.GetKeyUp(KeyCode.JoystickButton3)) {
			UseQuickItem(1);
		}
		// The trigger test reads the axis level rather than an edge, so WeaponReload is called on
		// every update while the trigger stays fully pressed.
		if(Input.GetKeyDown(KeyCode.R)||Input.GetAxisRaw("RightTrigger")>=1.0f) {
			WeaponReload();
		}
		if(Input.GetKeyDown(KeyCode.Q)||Input.GetKeyDown(KeyCode.JoystickButton1)) {
			WeaponChange();
		}
		if(Input.GetKeyDown(KeyCode.G)||Input.GetKeyUp(KeyCode.JoystickButton8)) {
			PlayerSit();
		}
		// C first closes whatever is open, in this order: the character panel, then the journal
		// info, then the message. Only when none is open does it open menu 1.
		if(Input.GetKeyDown(KeyCode.C)||Input.GetKeyDown(KeyCode.JoystickButton6)) {
			if(ok_playrinfo) {
				LeftClose(true);
			} else if(ok_journalinfo) {
				ok_journalinfo=false;
				obj_journalinfo.SetActive(false);
			} else if(ok_message) {
				PlayerMessageClose();
			} else if(!ok_playrinfo) {
				TotalMenuOpen(1);
				csManager.obj_this.SendMessage("ActiveAudio",message("Button_1",csManager.tr_player,true,false));
			}
		}
		if(Input.GetKeyDown(KeyCode.I)||Input.GetKeyDown(KeyCode.Tab)||Input.GetKeyDown(KeyCode.JoystickButton7)) {
			if(ok_inven) {
				LeftClose(true);
			} else if(ok_journalinfo) {
				ok_journalinfo=false;
				obj_journalinfo.SetActive(false);
			} else if(ok_message) {
				PlayerMessageClose();
			} else {
				TotalMenuOpen(2);
				csManager.obj_this.SendMessage("ActiveAudio",message("Button_1",csManager.tr_player,true,false));
			}
		}
		// The map key is ignored while GMI() holds "501045" but not "501047".
		if(Input.GetKeyDown(KeyCode.M)) {
			if(Master.Use.GMI().ContainsKey("501045")&&!Master.Use.GMI().ContainsKey("501047")) {
				return;
			}
			if(!ok_map) {
				TotalMenuOpen(3);
				csManager.obj_this.SendMessage("ActiveAudio",message("Button_1",csManager.tr_player,true,false));
			}
		}
		if(Input.GetKeyDown(KeyCode.X)) {
			MissionCompassActive();
		}
		// Turns the Up axis into a one-shot: num_padswitch is set on the first full press and
		// cleared when the axis returns to 0.
		if(Mathf.Approximately(Input.GetAxisRaw("Up"),0.0f)) {
			num_padswitch=false;
		} else {
			if(Input.GetAxisRaw("Up")>=1.0f&&!num_padswitch) {
				num_padswitch=true;
				MissionCompassActive();
				csManager.obj_this.SendMessage("ActiveAudio",message("Button_1",csManager.tr_player,true,false));
			}
		}
	}
	/// <summary>
	/// A right click in the inventory resets the choice to the worn costume and hides the action
	/// sub-panels, and also resets the box view when ok_box is set. Each key then closes only its
	/// own panel, while gamepad buttons 6 and 7 close whichever is open.
	/// </summary>
	private void KeyboardUpateOther() {
		if(Input.GetMouseButtonDown(1)&&ok_inven) {
			num_invenchoice=Master.Use.CCDH("1").usecostume;
			obj_invenactionsub[0].SetActive(false);
			obj_invenactionsub[1].SetActive(false);
			if(ok_box) {
				BoxReset();
				BoxCarry();
				BoxCarryInfoEmpty();
			}
		}
		if(Input.GetKeyDown(KeyCode.JoystickButton7)||Input.GetKeyDown(KeyCode.JoystickButton6)) {
			LeftClose(true);
		} else if(Input.GetKeyDown(KeyCode.C)) {
			if(ok_playrinfo) {
				LeftClose(true);
			}
		} else if(Input.GetKeyDown(KeyCode.I)||Input.GetKeyDown(KeyCode.Tab)) {
			if(ok_inven) {
				LeftClose(true);
			}
		} else if(Input.GetKeyDown(KeyCode.M)) {
			if(ok_map) {
				LeftClose(true);
			}
		}
	}
	private void KeyboardUpateDefenceOther() {
		if(Input.GetKeyDown(KeyCode.JoystickButton7)||Input.GetKeyDown(KeyCode.JoystickButton6)) {
			PlayerMessageClose();
		}
	}
	private void JoysticMoveUpdateDefence() {
		PlayerMoveDeActive();
	}
	private void KeyboardUpateDefence() {
		pad_h=Input.GetAxisRaw("Horizontal");
		pad_v=Input.GetAxisRaw("Vertical");
		vec_dircontroller=new Vector3(pad_h,pad_v,0.0f);
		csHuman.ActionState action=csManager.obj_player.GetComponent<csPlayerDefence>().this_action;
		if(!ok_keyboard&&vec_dircontroller.magnitude>0.01f) {
			ok_keyboard=true;
		}
		if(ok_keyboard) {
			if(vec_dircontroller.magnitude>0.01f) {
				vec_dircontroller=vec_dircontroller.normalized;
				csManager.obj_player.SendMessage("PlayerMove",message(Master.GameData.num_contralstate,vec_dircontroller));
			} else if(action==csHuman.ActionState.Idle||action==csHuman.ActionState.Walk||action==csHuman.ActionState.Run) {
				tr_joy.localPosition=Vector3.zero;
				csManager.obj_player.SendMessage("PlayerStop");
				ok_keyboard=false;
			}
		}
		if(Input.GetKeyDown(KeyCode.Space)||Input.GetKeyDown(KeyCode.JoystickButton0)) {
			PlayerActiveAttack(1);
		}
		if(Input.GetKeyUp(KeyCode.Space)||Input.GetKeyUp(KeyCode.JoystickButton0)) {
			PlayerActiveAttack(2);
		}
		if(Input.GetKeyDown(KeyCode.Alpha1)||Input.GetKeyUp(KeyCode.JoystickButton2)) {
			UseQuickItem(0);
		}
		if(Input.GetKeyDown(KeyCode.Alpha2)||Input.GetKeyUp(KeyCode.JoystickButton3)) {
			UseQuickItem(1);
		}
		if(Input.GetKeyDown(KeyCode.R)||Input.GetAxisRaw("RightTrigger")>=1.0f) {
			WeaponReload();
		}
		if(Input.GetKeyDown(KeyCode.Q)||Input.GetKeyUp(KeyCode.JoystickButton1)) {
			WeaponChange();
		}
		if(Input.GetKeyDown(KeyCode.C)||Input.GetKeyDown(KeyCode.JoystickButton6)) {
			if(ok_message) {
				PlayerMessageClose();
			} else {
				PlayerDefenceStop();
			}
		}
		if(Input.GetKeyDown(KeyCode.I)||Input.GetKeyDown(KeyCode.Tab)||Input.GetKeyDown(KeyCode.JoystickButton7)) {
			if(ok_message) {
				PlayerMessageClose();
			} else {
				PlayerDefenceReset();
			}
		}
	}
	/// <summary>
	/// Control states other than 2 and 3 are left unchanged, but the player is still sent
	/// WalkRunSwitch.
	/// </summary>
	private void WalkRunSwitch() {
		switch(Master.GameData.num_contralstate) {
		case 2:
			Master.GameData.num_contralstate=3;
			break;
		case 3:
			Master.GameData.num_contralstate=2;
			break;
		}
		csManager.obj_player.SendMessage("WalkRunSwitch");
	}
	/// <summary>
	/// Sets num_uistate to 2 and timeScale to 0, swaps the base UI for the cutscene UI, and closes
	/// open panels and messages. The prompt text depends on hotkeyhelp, and values 0 and 2 share
	/// string 1388. Page 0 starts hidden, and no_click blocks input until the coroutine finishes.
	/// </summary>
	private void CutSceneActive(int num_temp) {
		num_uistate=2;
		ok_cutscene=true;
		PlayerMoveDeActive();
		csManager.obj_player.SendMessage("PlayerStop");
		csManager.obj_player.SendMessage("MoveStop");
		Time.timeScale=0.0f;
		obj_cutscene.SetActive(true);
		obj_base.SetActive(false);
		switch(Master.Use.GetBI().hotkeyhelp) {
		case 0:
		case 2:
			obj_cutscene.transform.Find("Sub/Label_In").GetComponent<UILabel>().text=Master.Use.GetLocal(1388);
			break;
		case 1:
			obj_cutscene.transform.Find("Sub/Label_In").GetComponent<UILabel>().text=Master.Use.GetLocal(1389);
			break;
		}
		LeftClose(true);
		PlayerMessageClose();
		num_cutscene=num_temp;
		num_cutscenepage=0;
		tex_cutscene.alpha=0.0f;
		spr_cutscene.enabled=false;
		lab_cutscene.text=string.Empty;
		lab_cutscenenext.enabled=false;
		no_click.enabled=true;
		StartCoroutine("CutSceneActive_Co");
	}
	/// <summary>
	/// Only WaitForSecondsRealtime is used, because timeScale is 0 and scaled waits would never
	/// end. The overlay fades from 0 to 0.7 alpha over 1.2 seconds before the first page appears.
	/// </summary>
	private IEnumerator CutSceneActive_Co() {
		ta_cutscene.enabled=true;
		ta_cutscene.from=0.0f;
		ta_cutscene.to=0.7f;
		ta_cutscene.duration=1.2f;
		ta_cutscene.ResetToBeginning();
		ta_cutscene.PlayForward();
		yield return new WaitForSecondsRealtime(1.2f);
		string[] strSplit=new string[]{"^&^"};
		// The journal text is split on "^&^" into pages. For example, "A^&^B" gives two pages, and
		// page 0 shows as "[202020]A[-]", which is an NGUI colour tag around the sentence.
		string[] strSentences=Master.Use.GetJournalLocal(Master.Use.GetJournal(num_cutscene).text).Split(strSplit,System.StringSplitOptions.None);
		string str_temp=string.Empty;
		str_temp="[202020]"+strSentences[num_cutscenepage]+"[-]";
		lab_cutscene.text=str_temp;
		spr_cutscene.enabled=true;
		// Journal types 301 to 308 place the text box at y -200, and the listed 371 and 390 to 398
		// place it at y 200. Any other type leaves its position unchanged.
		switch(Master.Use.GetJournal(num_cutscene).type) {
		case 301:
		case 302:
		case 303:
		case 304:
		case 305:
		case 306:
		case 307:
		case 308:
			tr_cutscenesub.localPosition=new Vector3(0.0f,-200.0f,0.0f);
			break;
		case 371:
		case 390:
		case 391:
		case 393:
		case 394:
		case 395:
		case 396:
		case 397:
		case 398:
			tr_cutscenesub.localPosition=new Vector3(0.0f,200.0f,0.0f);
			break;
		}
		// After another 0.4 seconds, num_uistate becomes 4, the next prompt appears and clicks are
		// accepted again.
		yield return new WaitForSecondsRealtime(0.4f);
		num_uistate=4;
		lab_cutscenenext.enabled=true;
		no_click.enabled=false;
	}
}
