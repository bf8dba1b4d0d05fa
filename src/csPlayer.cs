/*
 * Drives the player character on top of csHuman. It turns keyboard, pad and mouse input into
 * action states, path targets and pointer markers. It also applies the player's own rules for
 * mental breaks, death, inventory limits, pickups and incoming damage. Input flows from Update or
 * PlayerMove into InputFirst, InputFirstMove or InputFirstObject, which choose obj_hitsave by
 * ordered raycasts; MoveActive then routes on that object's layer to set this_action,
 * this_actionbefore or this_actionnext, obj_target, target and the marker, and calls SearchPath.
 * Most cancel paths restore this_action from this_actionbefore. SetCharNum or SetCharNumNew leave
 * physics off until SetMove, and GameStart sets the ok_active, ok_move and ok_exp flags that
 * Update and the input handlers check.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using UnityStandardAssets.ImageEffects;
using UnityStandardAssets.Utility;
using Pathfinding;
using UnityEngine.UI;

using Pathfinding.Serialization.JsonFx;

/// <summary>
/// The action-state fields, obj_target, target, list_hit and the weapon and timing values used
/// throughout are inherited rather than declared here; the fields below hold the player-side input,
/// marker and mental-break state.
/// </summary>
public class csPlayer : csHuman {

	// GetPI().inout as the NPC scripts compare it: 1 is the outdoor map
	public enum IN_OUT { OUT = 1 };

	// 메인카메라
	Camera cam_main;
	/// <summary>
	/// UI camera; InputCheck casts through it onto layer 5 and lets a world click proceed only when
	/// the closest hit there carries the BACK tag.
	/// </summary>
	Camera cam_mainui;

	// 포인터 표시
	Vector3 vec_last	= Vector3.zero;
	/// <summary>
	/// Key in csManager.obj_marker_dic of the marker currently shown; empty means none.
	/// ActivePointerIcon reads it to hide the previous marker before showing a new one, and does
	/// nothing when the same name is asked for again.
	/// </summary>
	string name_pointer = string.Empty;
	/// <summary>
	/// Layer mask given to csManager.pro_marker.ignoreLayers in SetCharNum and SetCharNumNew, so
	/// the marker projector does not paint onto colliders on any of these eighteen layers.
	/// </summary>
	int pointer_target	= (1 << 0) | (1 << 1) | (1 << 2) | (1 << 4) | (1 << 5) | (1 << 9) | (1 << 10) | (1 << 11) | (1 << 12) | (1 << 13) | (1 << 14) | (1 << 15) | (1 << 16) | (1 << 19) | (1 << 20) | (1 << 21) | (1 << 22) | (1 << 24);
	/// <summary>
	/// Set when a fresh path arrives in Update; while it is set, Update keeps the marker on the
	/// current target or hides it once the walk ends. PlayerMove and the mental-break moves clear
	/// it.
	/// </summary>
	bool ok_newicon	= false;

	// 시스템 제어
	bool ok_active		= false;
	/// <summary>
	/// Gates PlayerMove, ActiveSearch, ActiveAttackSearch, DoorActive, SubwayActive and the input
	/// block of Update; SetMove sets it and SetStop clears it.
	/// </summary>
	bool ok_move		= false;
	/// <summary>
	/// Gates the timed experience block in Update, which also refreshes the flashlight and wears
	/// down the costume; SetStop and SetDead clear it.
	/// </summary>
	bool ok_exp			= false;
	/// <summary>
	/// Seconds left in the detected state. Detection sets 10, Update counts it down and hides
	/// obj_lifesub when it runs out, and SetLifeStateOption refreshes the life display only while
	/// it is above zero.
	/// </summary>
	public float timing_detection	= 0;
	/// <summary>
	/// Remaining length of a mental break in seconds; state 0 of MentalBreak ends the break when it
	/// reaches zero, and state 3 sizes its door run from it.
	/// </summary>
	float timing_mental		= 0;
	/// <summary>
	/// Countdown for the current step of the mental-break state machine; each running step leaves
	/// when it reaches zero, and state 0 then picks a new effect.
	/// </summary>
	float timing_mentaleff	= 0;
	/// <summary>
	/// State of the MentalBreak machine: 0 waits and picks, 1, 2 and 3 set up the fear, flee and
	/// door effects, and 11, 12 and 13 are those effects in progress.
	/// </summary>
	int num_mentaleff		= 0;
	/// <summary>
	/// The effect picked last, which selects the probability table for the next pick in state 0;
	/// DoorActive sets it to 3 so the following pick cannot choose the door effect again.
	/// </summary>
	int num_mentaleffbefore	= 0;

	// 기타
	float timing_doorcheck	= 0;

	// 위치 백터설정
	Vector3 vec_dir			= new Vector3(0.4949624f, -0.71416f, 0.4949624f);
	Vector3 vec_pos			= Vector3.zero;
	/// <summary>
	/// vec_p1, vec_p2, vec_movex, vec_movez and vec_p3 are scratch values overwritten by
	/// ModiMoveVec on each call.
	/// </summary>
	Vector3 vec_p1			= Vector3.zero;
	Vector3 vec_p2			= Vector3.zero;
	/// <summary>
	/// Ground point under the latest click, written by InputFirst and InputFirstMove; MoveActive
	/// uses it as the walk target when no object was chosen. A click that misses layer 8 leaves the
	/// previous point in place.
	/// </summary>
	Vector3 vec_movepos		= Vector3.zero;
	Vector3 vec_movex		= Vector3.zero;
	Vector3 vec_movez		= Vector3.zero;
	Vector3 vec_p3			= Vector3.zero;

	// 마우스 공격
	bool ok_mouseattack	= false;

	// Target
	GameObject obj_hitsave;

	/************************************************ 유니티 내부 함수 ************************************************/

	protected override void Awake() {
		// 상위친구 실행
		base.Awake();

		// 카메라 찾기
		cam_main	= csManager.obj_gameboss.transform.Find("CameraSys/Camera").GetComponent<Camera>();
		// Both cameras are reached by fixed child paths under the manager's game and UI roots; if
		// either path is missing, Find returns null and the GetComponent call throws, so Awake
		// fails.
		cam_mainui	= csManager.obj_uiboss.transform.Find("Root/Camera").GetComponent<Camera>();

		// Control state 2 makes new moves default to walking; 3 makes them run when ok_run allows
		// (see WalkRunSwitch and MoveActive).
		Master.GameData.num_contralstate = 2;
	}

	/// <summary>
	/// Start only forwards to the base class.
	/// </summary>
	protected override void Start() {
		// 상위친구 실행
		base.Start();

	}

	/************************************************ 유니티 내부 함수 ************************************************/



	// 캐릭터 설정 변경
	void SetCharNumNew(string num_init) {
		// Prepares the character for num_init with physics held off: collider disabled and body
		// kinematic until SetMove. Unlike SetCharNum it also calls ResetParameters and puts the
		// animator into the Death_i 5 pose with Death_b cleared; GameStart later sets Death_i back
		// to 0.
		num_mychar			= num_init;
		Reset();

		capcol_this.enabled	= false;
		ri_this.isKinematic	= true;

		ResetParameters();

		ani_this.SetInteger("Death_i", 5);
		ani_this.SetBool("Death_b", false);
		csManager.pro_marker.enabled		= false;
		ActivePointerIcon("PointerOff");
		// The marker starts hidden and gets its ignore mask here; ActivePointerIcon enables the
		// projector again when a named marker is shown.
		csManager.pro_marker.ignoreLayers	= pointer_target;
		// Recentres the first child of CharacterObj on the character root.
		tr_this.Find("CharacterObj").GetChild(0).localPosition	= Vector3.zero;

		SetRen();
		SetFlash();
		SetTarget();

		// Clears any carried-over detection so the life display is not held on by an old timer.
		timing_detection = 0;

		WeaponGen();
		obj_lifesub.SetActive(false);
	}

	//플레이어 시작
	void GameStart() {
		// Releases the character after setup: Death_i 0 leaves the death pose set by SetCharNumNew
		// or SetDeathStart, and the three flags let Update, the input handlers and the experience
		// block run.
		ani_this.SetInteger("Death_i", 0);

		ok_active		= true;
		ok_move			= true;
		ok_exp			= true;

		// With ok_mental false, MentalBreak checks each frame whether mental has dropped below
		// 0.001 and may start a new break.
		ok_mental		= false;
	}

	// 캐릭터 설정 변경
	void SetCharNum(string num_init) {
		// Same setup as SetCharNumNew without ResetParameters and without touching the Death_i and
		// Death_b animator values.
		num_mychar			= num_init;
		Reset();

		capcol_this.enabled	= false;
		ri_this.isKinematic	= true;

		csManager.pro_marker.enabled		= false;
		ActivePointerIcon("PointerOff");
		csManager.pro_marker.ignoreLayers	= pointer_target;
		tr_this.Find("CharacterObj").GetChild(0).localPosition	= Vector3.zero;

		SetRen();
		SetFlash();
		SetTarget();

		timing_detection = 0;

		WeaponGen();
		obj_lifesub.SetActive(false);

	}

	// 플레이어 죽기 시작
	void SetDeathStart() {
		// Puts the animator into Death_i 5, the same value SetCharNumNew uses; GameStart sets it
		// back to 0.
		ani_this.SetInteger("Death_i", 5);
	}

	// 라이프 상태
	void SetLifeStateOption() {
		// Refreshes the life state only while the detection timer is running.
		if(timing_detection > 0) {
			SetLifeState();
		}
	}

	// 행동 가능
	void SetMove() {
		// Re-enables input, experience and physics. Flashlight rule: outdoors (inout 1) it is on
		// at hour 4 and below or 19 and above and off in between; indoors it is on at any hour.
		// For example hour 20 outdoors turns it on, hour 12 outdoors turns it off.
		ok_exp		 = true;
		ok_move		 = true;
		capcol_this.enabled = true;
		ri_this.isKinematic = false;
		if(Master.Use.GetPI().inout == 1) {
			if(Master.Use.GetEI().time_hour <= 4 || Master.Use.GetEI().time_hour >= 19) {
				FlashOnOff(true);
			}else {
				FlashOnOff(false);
			}
		}else {
			FlashOnOff(true);
		}
	}

	// 행동 불가능
	void SetStop() {
		// Freezes the character: clears input and experience, returns to Idle, zeroes the four
		// animator ints, hides the marker and tells the current target to drop its highlight.
		// obj_target itself is kept; callers that need it gone set it to null afterwards.
		ok_exp		 = false;
		ok_move		 = false;
		this_action	 = ActionState.Idle;
		ani_this.SetInteger("MovingState", 0);
		ani_this.SetInteger("WeaponType_i", 0);
		ani_this.SetInteger("WeaponLowType_i", 0);
		ani_this.SetInteger("Animation_int", 0);
		csManager.pro_marker.enabled = false;
		ActivePointerIcon("PointerOff");
		if(obj_target != null) {
			obj_target.SendMessage("DeActiveTarget", SendMessageOptions.DontRequireReceiver);
		}

		// While a weapon is out, WeaponInput runs before physics is turned off.
		if(ok_weapon)			WeaponInput();
		capcol_this.enabled = false;
		ri_this.isKinematic = true;

	}

	// 타겟 설정
	void SetTarget() {
		// Rebuilds list_hit, the tags that count as attack targets for ActiveAttackSearch,
		// InputFirst and MoveActive. With safeNPC 0 only ZOMBIE and OUTLAW qualify; otherwise
		// NORMAL, SOLDIER and TRADER are added.
		list_hit.Clear();
		if(Master.Use.GetBI().safeNPC == 0) {
			list_hit.Add("ZOMBIE");
			list_hit.Add("OUTLAW");
		}else {
			list_hit.Add("NORMAL");
			list_hit.Add("ZOMBIE");
			list_hit.Add("SOLDIER");
			list_hit.Add("OUTLAW");
			list_hit.Add("TRADER");
		}
	}

	// 카메라 설정
	void SetCamera() {
		
	}

	/******************************* 행동패턴 *************************************************/
	// 마우스 움직임
	void PlayerMouse() {
		// Clears ok_keyboard so Update resumes handling mouse clicks; PlayerMove sets it again on
		// keyboard or pad movement.
		ok_keyboard = false;
	}

	// 플레이어 이동
	void PlayerMove(object[] obj) {
		// obj[0] is the move mode (2 walk, 3 run) and obj[1] a Vector3 whose x and y are the input
		// direction. Nothing happens while LeftShift is held, since Update then handles aiming.
		if(ok_move) {
			if(!Input.GetKey(KeyCode.LeftShift)) {
				ok_keyboard = true;

				// 앉아있으면 일어나기
				if(this_action == ActionState.Sit)	SitDownUp();

				int num_moveact = (int)obj[0];
				Vector3 vec_move = (Vector3) obj[1];
				// Maps the 2D input onto the XZ plane and turns it 45 degrees about the up axis.
				// For example input (0, 1) becomes (0, 0, 1), which turns into about (0.707, 0,
				// 0.707).
				vec_move = new Vector3(vec_move.x, 0, vec_move.y);
				vec_move = (Quaternion.AngleAxis(45, Vector3.up) * vec_move).normalized;

				// With the LeftTrigger axis at or below zero the input moves the character; with
				// the trigger held the other branch only turns it in place.
				if(Input.GetAxisRaw("LeftTrigger") <= 0) {
					// 움직임 방향 조정
					vec_moverot = vec_move;
					// vec_moverot keeps the raw direction for facing, while vec_movedir is the
					// wall- and step-adjusted one from ModiMoveVec.
					vec_movedir = ModiMoveVec(vec_move);

					// 적 추적 중일때
					switch(this_action) {
					// Any keyboard move cancels the interaction in progress. Delay keeps
					// this_action and sets this_actionnext instead, so the delay finishes first
					// and then returns to the previous movement.
					default:
						if(obj_target != null)		obj_target.SendMessage("DeActiveTarget", SendMessageOptions.DontRequireReceiver);
						break;
					case ActionState.Delay:
						if(obj_target != null)		obj_target.SendMessage("DeActiveTarget");
						this_actionsub	= ActionStateSub.ReadyWeapon;
						this_actionnext = this_actionbefore;
						break;
					case ActionState.Melee:
					case ActionState.Gun:
						if(obj_target != null)		obj_target.SendMessage("DeActiveTarget");
						this_actionsub	= ActionStateSub.ReadyWeapon;
						this_action		= this_actionbefore;
						break;
					// Active 상태일때
					case ActionState.ActiveObj:
					case ActionState.DropObj:
						StopCoroutineD("ActiveObj_Co");
						StopCoroutineD("DropObj_Co");
						StopCoroutineD("BombInstall_Co");
						this_actionsub	= ActionStateSub.NoWeapon;
						this_action		= this_actionbefore;
						break;
					case ActionState.Trade:
						if(this_actionsub	== ActionStateSub.TradeWait) {
							if(obj_target != null)		obj_target.SendMessage("DeActiveTrade");
						}else {
							if(obj_target != null)		obj_target.SendMessage("DeActiveTarget");
						}
						this_actionsub	= ActionStateSub.NoWeapon;
						this_action		= this_actionbefore;
						break;
					case ActionState.Dress:
						StopCoroutineD("DressUp_Co");
						this_action		= this_actionbefore;
						break;
					}
					// The target reference and shot count are cleared after the cancel so no
					// interaction resumes.
					obj_target = null;
					num_shoot = 0;
					// Promotes the movement state: Idle becomes Walk, Walk becomes Run in mode 3
					// when ok_run is set, and Run falls back to Walk in mode 2. Other states keep
					// their value.
					switch(this_action) {
					case ActionState.Idle:
						this_action		= ActionState.Walk;
						this_actionbefore	= ActionState.Walk;
						break;
					case ActionState.Walk:
						if(num_moveact == 3) {
							if(ok_run) {
								this_action		= ActionState.Run;
								this_actionbefore	= ActionState.Run;
							}
						}
						break;
					case ActionState.Run:
						if(num_moveact == 2) {
							this_action	= ActionState.Walk;
							this_actionbefore	= ActionState.Walk;
						}
						break;
					}
					// Resetting the target check, pointing target at the current position and
					// hiding the marker drop any click path, so movement comes from vec_movedir
					// alone.
					timing_targetcheck = 0;
					timing_nowmoving = 0;
					ok_newicon		= false;
					ActivePointerIcon("PointerOff");
					target			= tr_this.position;
				}else {
					// Trigger held: the character faces the input direction without moving, so
					// vec_movedir is zeroed and the same cancel logic runs.
					vec_moverot = vec_move;
					vec_movedir = Vector3.zero;
					// 적 추적 중일때
					switch(this_action) {
					default:
						if(obj_target != null)		obj_target.SendMessage("DeActiveTarget");
						break;
					case ActionState.Delay:
						if(obj_target != null)		obj_target.SendMessage("DeActiveTarget");
						this_actionsub	= ActionStateSub.ReadyWeapon;
						this_actionnext		= this_actionbefore;
						break;
					case ActionState.Melee:
					case ActionState.Gun:
						if(obj_target != null)		obj_target.SendMessage("DeActiveTarget");
						this_actionsub	= ActionStateSub.ReadyWeapon;
						this_action		= this_actionbefore;
						break;
					// Active 상태일때
					case ActionState.ActiveObj:
					case ActionState.DropObj:
						StopCoroutineD("ActiveObj_Co");
						StopCoroutineD("DropObj_Co");
						StopCoroutineD("BombInstall_Co");
						this_actionsub	= ActionStateSub.NoWeapon;
						this_action		= this_actionbefore;
						break;
					case ActionState.Trade:
						if(this_actionsub	== ActionStateSub.TradeWait) {
							if(obj_target != null)		obj_target.SendMessage("DeActiveTrade");
						}else {
							if(obj_target != null)		obj_target.SendMessage("DeActiveTarget");
						}
						this_actionsub	= ActionStateSub.NoWeapon;
						this_action		= this_actionbefore;
						break;
					case ActionState.Dress:
						StopCoroutineD("DressUp_Co");
						this_action		= this_actionbefore;
						break;
					}
					obj_target = null;

					// 걷고 있을 경우 이동 종료
					if(this_action == ActionState.Walk || this_action == ActionState.Run)	MoveStop();

					// As in the move branch, the click path and marker are dropped before
					// RotateTowards turns the character.
					timing_targetcheck = 0;
					timing_nowmoving = 0;
					ok_newicon		= false;
					ActivePointerIcon("PointerOff");
					target			= tr_this.position;

					//회전
					RotateTowards(vec_move);
				}
			}
		}
	}

	// 움직임 방향 조정
	Vector3 ModiMoveVec(Vector3 vec_dir) {
		// Lets movement slide along obstacles and climb low steps. A capsule from 0.75 to 2.25
		// above the feet, radius 0.55, is cast 1.15 ahead along the x part and the z part of the
		// direction separately, against layers 9, 10, 12 and 16; a blocked axis has its component
		// zeroed. For example moving (0.7, 0, 0.7) against a wall on +x returns (0, 0, 0.7).
		Vector3 vec_return = vec_dir;

		vec_p1 = tr_this.position;
		vec_p1.y += 0.75f;
		vec_p2 = tr_this.position;
		vec_p2.y += 2.25f;
		vec_movex = vec_dir;
		vec_movex.z = 0;
		vec_movez = vec_dir;
		vec_movez.x = 0;
		// 수직 캡슐 충돌체크
		if(Physics.CapsuleCastAll(vec_p1, vec_p2, 0.55f, vec_movex, 1.15f, (1 << 9) | (1 << 10) | (1 << 12) | (1 << 16)).Length > 0) {
			vec_return.x = 0;
		}
		if(Physics.CapsuleCastAll(vec_p1, vec_p2, 0.55f, vec_movez, 1.15f, (1 << 9) | (1 << 10) | (1 << 12) | (1 << 16)).Length > 0) {
			vec_return.z = 0;
		}

		// 지면 확인
		vec_p3 = tr_this.position;
		// Step check: a ray 0.05 above the feet along the move, 0.75 long on layer 8. On a hit a
		// second ray looks down from 1.0 above the feet, one move vector ahead, and lifts the
		// vector by the step height plus 0.3. Example: ground 0.4 above the feet there gives a hit
		// distance of 0.6, so y gains 0.4 and then 0.3. If the down ray misses, only the 0.3 is
		// added.
		vec_p3.y += 0.05f;
		if(Physics.Raycast(vec_p3, vec_return, 0.75f, 1 << 8)) {
			vec_p3.y += 0.95f;
			RaycastHit hit;
			if(Physics.Raycast(vec_p3 + vec_return, Vector3.down, out hit, 1, 1 << 8)) {
				vec_return.y  += 1 - hit.distance;
			}
			vec_return.y += 0.3f;
		}

		return vec_return;
	}

	// 플레이어 진행 멈춤
	void PlayerStop() {
		// Stops in place: action and queued action become Idle and the target moves to the current
		// position, but animator values, marker and obj_target are left as they are (compare
		// MoveStop).
		this_action			= ActionState.Idle;
		this_actionnext 	= ActionState.Idle;
		vec_movedir			= Vector3.zero;
		target				= tr_this.position;
	}

	// 마우스 입력값에 따른 걷기 달리기 전환
	void WalkRunSwitch() {
		// Applies the walk/run control setting to the current movement. State 2 turns Run into
		// Walk and sets this_actionbefore to Walk; state 3 turns Walk into Run and sets
		// this_actionbefore to Run only when ok_run is set. Non-moving actions change only in
		// this_actionbefore.
		switch(Master.GameData.num_contralstate) {
		case 2:
			if(this_action == ActionState.Walk || this_action == ActionState.Run) {
				this_action = ActionState.Walk;
			}
			this_actionbefore = ActionState.Walk;
			break;
		case 3:
			if(ok_run) {
				if(this_action == ActionState.Walk || this_action == ActionState.Run) {
					this_action = ActionState.Run;
				}
				this_actionbefore = ActionState.Run;
			}
			break;
		}
	}

	// 주변 탐색
	void ActiveSearch(int num_stat) {
		// Interact key: finds the best nearby thing and hands it to MoveActive as obj_hitsave.
		// Order: the closest visible trader within 3.5 units if it waits to trade, then the
		// closest visible drop object within 2.8 on layer 13, then the closest active object
		// within 2.8 on layers 12 and 15; with nothing found a system text is shown.
		if(ok_move) {
			if(obj_target != null)		obj_target.SendMessage("DeActiveTarget");

			obj_hitsave = null;

			// 활성화 되는 오브젝트 확인
			Vector3 vec_pos = tr_this.position;
			vec_pos.y += 1;
			// 2048 is 1 << 11, the layer the trader and NPC checks use elsewhere.
			Collider[] cols_act = Physics.OverlapSphere(vec_pos, 3.5f, 2048);
			GameObject obj_checksave = null;
			RaycastHit hit;
			// vec_input, 3 units above the feet, is the origin for line-of-sight rays; vec_pos, 1
			// unit up, is the origin for distance ranking.
			Vector3 vec_input = tr_this.position + new Vector3(0,3,0);
			Vector3 vec_check = Vector3.zero;
			float num_delgth = 0;

			// 가까운 상인 확인
			bool ok_trade = false;
			if(cols_act.Length > 0) {
				List<GameObject> list_check = new List<GameObject>();
				for(int i = 0; i < cols_act.Length; i ++) {
					if(cols_act[i].gameObject.tag == "TRADER") {
						vec_check = cols_act[i].transform.position - vec_input;
						vec_check = vec_check.normalized;
						num_delgth = Vector3.Distance(cols_act[i].transform.position, vec_input);
						// Candidates farther than 3 units count only if no layer 9 or 10 collider
						// lies between; nearer ones are taken without a ray.
						if(num_delgth > 3) {
							if(!Physics.Raycast(vec_input, vec_check, out hit, num_delgth, (1 << 9) | (1 << 10))) {
								list_check.Add(cols_act[i].gameObject);
							}
						}else {
							list_check.Add(cols_act[i].gameObject);
						}
					}
				}

				// Picks the nearest by distance to vec_pos; on equal distances the earlier
				// collider wins, since only a strictly smaller distance replaces it.
				if(list_check.Count > 0) {
					obj_checksave = list_check[0];
					float num_last = Vector3.Distance(list_check[0].transform.position, vec_pos);
					float num_comp = 0;
					for(int i = 1; i < list_check.Count; i ++) {
						num_comp = Vector3.Distance(list_check[i].transform.position, vec_pos);
						if(num_comp < num_last) {
							num_last = num_comp;
							obj_checksave = list_check[i];
						}
					}
				}
			}
			ok_trade = false;
			// Only the nearest visible trader is tested for TradeWait; if it is not waiting, the
			// search moves on to items even if a farther trader is waiting.
			if(obj_checksave != null && obj_checksave.GetComponent<csTrader>().AI_state == csTrader.AIState.TradeWait) {
				ok_trade = true;
				if(ok_trade) {
					StopCoroutineD("ActiveObj_Co");
					StopCoroutineD("DropObj_Co");
					StopCoroutineD("Reload_Co");
					StopCoroutineD("DressUp_Co");
					StopCoroutineD("BombInstall_Co");
					obj_target = null;
					ActivePointerIcon("PointerOff");
					// obj_hitsave is what MoveActive routes on; here it sees a layer 11 TRADER and
					// starts the trade approach.
					obj_hitsave = obj_checksave.gameObject;
					if(this_action == ActionState.Sit)	SitDownUp();
					MoveActive();
					// A value of 1 keeps MoveActive's double-click checks (below 0.3) from turning
					// this into a run; MoveActive resets it to 0 at the end.
					timing_doubleclick = 1;
					// num_stat is the same move mode as PlayerMove: 2 walks to the object, 3 runs
					// when ok_run is set.
					switch(num_stat) {
					case 2:
						this_actionbefore = ActionState.Walk;
						break;
					case 3:
						if(ok_run)		this_actionbefore = ActionState.Run;
						break;
					}
				}
			}else {
				// 가까운 오브젝트 찾기(우선확인)
				Collider[] hits = new Collider[0];
				List<GameObject> list_search = new List<GameObject>();
				int num_stasave = Master.Use.GetBI().search;
				// Layer 13 holds drop objects; BOMB-tagged ones are skipped below. Visibility uses
				// the same test as the traders, with the distance shortened by 0.5 and the ray
				// needed only beyond 2 units.
				hits = Physics.OverlapSphere(vec_pos, 2.8f, 1 << 13);
				list_search = new List<GameObject>();
				if(hits.Length > 0) {
					list_search = new List<GameObject>();
					for(int i = 0; i < hits.Length; i ++) {
						if(hits[i].tag != "BOMB") {
							vec_check = hits[i].transform.position - vec_input;
							vec_check = vec_check.normalized;
							num_delgth = Vector3.Distance(hits[i].transform.position, vec_input) - 0.5f;
							if(num_delgth > 2) {
								if(!Physics.Raycast(vec_input, vec_check, out hit, num_delgth, (1 << 9) | (1 << 10))) {
									list_search.Add(hits[i].gameObject);
								}
							}else {
								list_search.Add(hits[i].gameObject);
							}
						}
					}

					if(list_search.Count > 0) {
						StopCoroutineD("ActiveObj_Co");
						StopCoroutineD("DropObj_Co");
						StopCoroutineD("Reload_Co");
						StopCoroutineD("DressUp_Co");
						StopCoroutineD("BombInstall_Co");
						obj_target = null;
						ActivePointerIcon("PointerOff");
						GameObject hitsave = list_search[0].gameObject;
						float num_last = Vector3.Distance(list_search[0].gameObject.transform.position, vec_pos);
						float num_comp = 0;
						for(int i = 1; i < list_search.Count; i ++) {
							num_comp = Vector3.Distance(list_search[i].gameObject.transform.position, vec_pos);
							if(num_comp < num_last) {
								num_last = num_comp;
								hitsave = list_search[i].gameObject;
							}
						}
						obj_hitsave = hitsave.gameObject;
						if(this_action == ActionState.Sit)
							SitDownUp();
						MoveActive();
						timing_doubleclick = 1;
						switch(num_stat) {
						case 2:
							this_actionbefore = ActionState.Walk;
							break;
						case 3:
							if(ok_run)		this_actionbefore = ActionState.Run;
							break;
						}
					}
				}
				// The layer 12 and 15 pass runs only when the layer 13 query returned no colliders
				// at all; colliders that were filtered out as bombs or hidden still count as found
				// and stop this pass.
				if(hits.Length == 0) {
					hits = Physics.OverlapSphere(vec_pos, 2.8f, (1 << 12) | (1 << 15));
					list_search = new List<GameObject>();
					if(hits.Length > 0) {
						for(int i = 0; i < hits.Length; i ++) {
							vec_check = hits[i].transform.position - vec_input;
							vec_check = vec_check.normalized;
							num_delgth = Vector3.Distance(hits[i].transform.position, vec_input) - 0.5f;
							if(num_delgth > 2) {
								if(!Physics.Raycast(vec_input, vec_check, out hit, num_delgth, (1 << 9) | (1 << 10))) {
									list_search.Add(hits[i].gameObject);
								}
							}else {
								list_search.Add(hits[i].gameObject);
							}
						}

						if(list_search.Count > 0) {
							StopCoroutineD("ActiveObj_Co");
							StopCoroutineD("DropObj_Co");
							StopCoroutineD("Reload_Co");
							StopCoroutineD("DressUp_Co");
							StopCoroutineD("BombInstall_Co");
							obj_target = null;
							ActivePointerIcon("PointerOff");
							GameObject hitsave = list_search[0].gameObject;
							float num_last = Vector3.Distance(list_search[0].gameObject.transform.position, vec_pos);
							float num_comp = 0;
							for(int i = 1; i < list_search.Count; i ++) {
								num_comp = Vector3.Distance(list_search[i].gameObject.transform.position, vec_pos);
								if(num_comp < num_last) {
									num_last = num_comp;
									hitsave = list_search[i].gameObject;
								}
							}
							obj_hitsave = hitsave.gameObject;
							if(this_action == ActionState.Sit)
								SitDownUp();
							MoveActive();
							timing_doubleclick = 1;
							switch(num_stat) {
							case 2:
								this_actionbefore = ActionState.Walk;
								break;
							case 3:
								if(ok_run)		this_actionbefore = ActionState.Run;
								break;
							}
						}
					}
				}
				// The not-found text appears only when the last query made returned nothing.
				if(hits.Length == 0) {
					csManager.obj_uiboss.SendMessage("ActiveSystemText", Master.Use.GetLocal(534));
				}
			}
		}
	}

	// 가까운 문 열기
	void ActiveSearchDoor(int num_stat) {
		// Door key: looks for layer 22 colliders within 1.8 units of a point 1 unit above the
		// feet, cancels running coroutines and the target, and messages the first collider in the
		// result (not necessarily the nearest) by tag. Tags other than DOOR and SUBWAY get
		// nothing. With no collider a system text is shown. The periodic check in Update uses a
		// 1.7 radius for the door button.
		Vector3 vec_pos = tr_this.position;
		vec_pos.y++;
		Collider[] cols_act = Physics.OverlapSphere(vec_pos, 1.8f, 1 << 22);
		if(cols_act.Length > 0) {
			StopCoroutineD("MeleeAttack_Co");
			StopCoroutineD("ActiveObj_Co");
			StopCoroutineD("DropObj_Co");
			StopCoroutineD("Reload_Co");
			StopCoroutineD("DressUp_Co");
			StopCoroutineD("BombInstall_Co");
			obj_target = null;
			ActivePointerIcon("PointerOff");

			GameObject hitsave = cols_act[0].gameObject;

			switch(hitsave.tag) {
			case "DOOR":
				hitsave.SendMessage("ActiveSearchDoor");
				break;
			case "SUBWAY":
				hitsave.SendMessage("ActiveSearchSubway");
				break;
			}
		}else {
			csManager.obj_uiboss.SendMessage("ActiveSystemText", Master.Use.GetLocal(285));
		}
	}

	/// <summary>
	/// Actives the search box.
	/// </summary>
	public void ActiveSearchBox(int num_stat) {
		// Box key: runs unless already waiting at an active object. It finds the nearest visible
		// layer 12 or 15 object within 2.8 units, sets obj_hitsave to it, and starts MoveActive
		// only when that object's Front child is within 1.5 units on the ground plane. The object
		// needs a child named Front.
		if(this_actionsub != ActionStateSub.ActiveObjWait) {
			// 가까운 오브젝트 찾기(우선확인)
			Vector3 vec_pos = tr_this.position;
			vec_pos.y++;

			RaycastHit hit;
			Vector3 vec_input = tr_this.position + new Vector3(0, 3, 0);
			Vector3 vec_check = Vector3.zero;
			float num_delgth = 0;

			Collider[] hits = Physics.OverlapSphere(vec_pos, 2.8f, (1 << 12) | (1 << 15));
			List<GameObject> list_check = new List<GameObject>();
			if(hits.Length > 0) {
				for(int i = 0; i < hits.Length; i ++) {
					vec_check = hits[i].transform.position - vec_input;
					vec_check = vec_check.normalized;
					num_delgth = Vector3.Distance(hits[i].transform.position, vec_input) - 0.5f;
					if(num_delgth > 2) {
						if(!Physics.Raycast(vec_input, vec_check, out hit, num_delgth, (1 << 9) | (1 << 10))) {
							list_check.Add(hits[i].gameObject);
						}
					}else {
						list_check.Add(hits[i].gameObject);
					}
				}

				if(list_check.Count > 0) {
					GameObject hitsave = list_check[0].gameObject;
					float num_last = Vector3.Distance(list_check[0].gameObject.transform.position, vec_pos);
					float num_comp = 0;
					for(int i = 1; i < list_check.Count; i ++) {
						num_comp = Vector3.Distance(list_check[i].gameObject.transform.position, vec_pos);
						if(num_comp < num_last) {
							num_last = num_comp;
							hitsave = list_check[i].gameObject;
						}
					}
					obj_hitsave = hitsave.gameObject;

					Vector3 vecHit = obj_hitsave.transform.Find("Front").position;
					vecHit.y	= 0;
					Vector3 vecThis = tr_this.position;
					vecThis.y	= 0;

					// Heights were zeroed above, so only horizontal distance counts; a Front point
					// 1.2 units away but 2 units higher still passes.
					if(Vector3.Distance(vecThis, vecHit) <= 1.5f) {
						StopCoroutineD("ActiveObj_Co");
						StopCoroutineD("DropObj_Co");
						StopCoroutineD("Reload_Co");
						StopCoroutineD("DressUp_Co");
						StopCoroutineD("BombInstall_Co");
						obj_target = null;
						ActivePointerIcon("PointerOff");
						if(this_action == ActionState.Sit)
							SitDownUp();
						MoveActive();
						timing_doubleclick = 1;
						switch(num_stat) {
						case 2:
							this_actionbefore = ActionState.Walk;
							break;
						case 3:
							if(ok_run)		this_actionbefore = ActionState.Run;
							break;
						}
					}
				}
			}
		}
	}

	// 움직임/행동 종료
	void StopActive() {
		// Only the Dress action is cancelled here; other actions are left running.
		if(this_action == ActionState.Dress) {
			StopCoroutineD("DressUp_Co");
			obj_target = null;
			ActivePointerIcon("PointerOff");
			obj_hitsave = null;
			this_action = ActionState.Idle;
		}
	}

	/// <summary>
	/// 주위에 몬스터나 자동사격 객체 있는지 확인하여 공격한다.
	/// </summary>
	void ActiveAttackSearch(int num_stat) {
		if(ok_move) {
			// Attack key: picks the nearest visible hostile and clicks on it through InputFirst;
			// with none, attacks in place. vec_pos is 2.5 units above the feet and is the origin
			// for the search and the line-of-sight rays.
			Vector3 vec_pos = tr_this.position;
			vec_pos.y += 2.5f;
			Vector3 vec_look = tr_this.TransformDirection(Vector3.forward);
			Collider[] hits = new Collider[0];
			GameObject ob_hit = null;
			List<GameObject> list_pointhit = new List<GameObject>();

			// 객체 우선으로 확인
			switch(Master.Use.GetBI().attackauto) {
			// attackauto 0 casts a fan of seven layer 11 rays 22 units long from vec_pos; if none
			// hit, a radius 3 sphere 1.5 units ahead is searched. Ray hits are added without the
			// list_hit tag test that the sphere results go through.
			case 0:
				Vector3 vecray = Vector3.forward;
				vecray.x -= 0.12f;
				// The local direction runs from x = -0.12 to +0.12 in steps of 0.04 with z = 1,
				// giving seven rays about 6.8 degrees either side of forward. vec_look ends as the
				// last ray direction, which places the fallback sphere.
				for(int i = 0; i < 7; i ++) {
					vec_look = tr_this.TransformDirection(vecray);
					RaycastHit hit;
					if(Physics.Raycast(vec_pos, vec_look, out hit, 22f, 1 << 11)) {
						list_pointhit.Add(hit.collider.gameObject);
					}
					vecray.x += 0.04f;
				}
				// 범위로 확인
				if(list_pointhit.Count == 0) {
					hits = Physics.OverlapSphere(vec_pos + vec_look * 1.5f, 3, 1 << 11);
					for(int i = 0; i < hits.Length; i ++) {
						ob_hit = hits[i].gameObject;
						bool ok_add = true;
						// Sphere results must not be the player, must carry a list_hit tag and
						// must not already be listed.
						if(ob_hit != obj_this) {
							if(list_hit.Contains(ob_hit.tag)) {
								for(int j = 0; j < list_pointhit.Count; j ++) {
									if(ob_hit == list_pointhit[j]) {
										ok_add = false;
										break;
									}
								}
							}else {
								ok_add = false;
							}
						}else {
							ok_add = false;
						}

						if(ok_add) {
							list_pointhit.Add(ob_hit);
						}
					}
				}
				break;
			case 1:
				// attackauto 1 searches a radius 11 sphere centred 10 units straight ahead;
				// attackauto 2 a radius 20 sphere around the player. Other values find nothing, so
				// the character attacks in place.
				hits = Physics.OverlapSphere(vec_pos + vec_look * 10, 11, 1 << 11);
				for(int i = 0; i < hits.Length; i ++) {
					ob_hit = hits[i].gameObject;
					bool ok_add = true;
					if(ob_hit != obj_this) {
						if(list_hit.Contains(ob_hit.tag)) {
							for(int j = 0; j < list_pointhit.Count; j ++) {
								if(ob_hit == list_pointhit[j]) {
									ok_add = false;
									break;
								}
							}
						}else {
							ok_add = false;
						}
					}else {
						ok_add = false;
					}

					if(ok_add) {
						list_pointhit.Add(ob_hit);
					}
				}
				break;
			case 2:
				hits = Physics.OverlapSphere(vec_pos, 20, 1 << 11);
				for(int i = 0; i < hits.Length; i ++) {
					ob_hit = hits[i].gameObject;
					bool ok_add = true;
					if(ob_hit != obj_this) {
						if(list_hit.Contains(ob_hit.tag)) {
							for(int j = 0; j < list_pointhit.Count; j ++) {
								if(ob_hit == list_pointhit[j]) {
									ok_add = false;
									break;
								}
							}
						}else {
							ok_add = false;
						}
					}else {
						ok_add = false;
					}

					if(ok_add) {
						list_pointhit.Add(ob_hit);
					}
				}
				break;
			}
			
			// 대상 찾기
			obj_target = null;
			// Any earlier target is dropped before the new one is chosen.
			ActivePointerIcon("PointerOff");
			bool ok_near = true;
			if(list_pointhit.Count > 0) {
				List<GameObject> list_hitcheck = new List<GameObject>();
				Vector3 vec_check = Vector3.zero;
				RaycastHit hit;
				 float num_delgth = 0;
				for(int i = 0; i < list_pointhit.Count; i ++) {
					vec_check = (list_pointhit[i].transform.position - tr_this.position).normalized;
					num_delgth = Vector3.Distance(list_pointhit[i].transform.position, tr_this.position);
					// Keeps candidates with no layer 9 or 10 collider on the ray from vec_pos
					// toward them, over their distance from the feet.
					if(!Physics.Raycast(vec_pos, vec_check, out hit, num_delgth, (1 << 9) | (1 << 10))) {
						list_hitcheck.Add(list_pointhit[i]);
					}
				}

				// The nearest visible candidate by distance to vec_pos is chosen; only its
				// position is kept.
				if(list_hitcheck.Count > 0) {
					// 가까운 놈 조사
					Vector3 vec_last = list_hitcheck[0].transform.position;
					float num_length = Vector3.Distance(list_hitcheck[0].transform.position, vec_pos);
					float num_comp = 0;

					for(int i = 1; i < list_hitcheck.Count; i ++) {
						num_comp = Vector3.Distance(list_hitcheck[i].transform.position, vec_pos);
						if(num_comp < num_length) {
							num_length = num_comp;
							vec_last = list_hitcheck[i].transform.position;
						}
					}

					// The target's world position is turned into a screen point, raised 10 pixels,
					// and fed to InputFirst as if clicked, so it goes through the same picking and
					// MoveActive routing as a mouse click.
					InputFirst(cam_main.WorldToScreenPoint(vec_last) + new Vector3(0, 10, 0));
					timing_doubleclick = 1;
					switch(num_stat) {
					case 2:
						this_actionbefore = ActionState.Walk;
						break;
					case 3:
						if(ok_run)		this_actionbefore = ActionState.Run;
						break;
					}
				}else {
					ok_near = false;
				}
			}else {
				ok_near = false;
			}
			// No visible target: movement stops and the current weapon is used where the character
			// stands.
			if(!ok_near) {
				MoveStop();

				// 무기 핸들
				string num_gun = Master.Use.CCDH(num_mychar).weaponslot[0];
				// 무기 핸들링
				if(!ok_weapon) {
					// Drawing the weapon resets the shot counter and output timer first.
					num_shoot = 0;
					timing_output = 0;
					WeaponOutput();
				}

				// 무기에 따른 공격시도
				if(timing_rof >= Master.Use.GIDW(Master.Use.CCDH(num_mychar).weaponslot[0]).rof) {
					// An attack needs the rate-of-fire timer at or above the weapon's rof,
					// durathis above 0 and stamina at least the weapon's us value. Type 1 and 3
					// start MeleeAttack_Co; type 2 reloads when the magazine is empty and fires
					// otherwise. A weapon with no durability left is taken out of slot 0 by
					// QuickWeaponOut(0), then WeaponOutput runs.
					if(Master.Use.GIDW(Master.Use.CCDH(num_mychar).weaponslot[0]).durathis > 0) {
						if(Master.Use.CCDH(num_mychar).stemina >= Master.Use.GIDW(num_gun).us) {
							switch(Master.Use.GIDW(num_gun).type) {
							case 1:
								StartCoroutineD("MeleeAttack_Co");
								break;
							case 2:
								if(Master.Use.GIDW(Master.Use.CCDH(num_mychar).weaponslot[0]).maginammo <= 0) {
									GunReload();
								}else {
									GunFire();
								}
								break;
							case 3:
								StartCoroutineD("MeleeAttack_Co");
								break;
							}
						}
					}else {
						QuickWeaponOut(0);
						WeaponOutput();
					}
				}
			}

			// timing_input restarts after each attempt, whether or not a swing or shot happened.
			timing_input = 0;
		}
	}

	/// <summary>
	/// 연속 공격(마우스 누른 상태에서 처음)
	/// </summary>
	public void ActiveAttackContinueFirst() {
	}

	/// <summary>
	/// 연속 공격(마우스 뗀 경우)
	/// </summary>
	public void ActiveAttackContinueEnd() {
		// Releasing the attack button clears ok_movedir.
		ok_movedir = false;
	}

	/// <summary>
	/// 연속 공격
	/// </summary>
	public void ActiveAttackContinue() {
		// Each held frame sets ok_movedir and attacks, except while a reload is in progress.
		ok_movedir = true;

		if(!ok_reload)
			ActiveAttack();
	}

	/// <summary>
	/// 연속 공격
	/// </summary>
	public void ActiveAttack() {
		// 무기 핸들
		string num_gun = Master.Use.CCDH(num_mychar).weaponslot[0];

		// 무기 핸들링
		if(!ok_weapon) {
			// Same attack gating as the in-place branch of ActiveAttackSearch, without a target
			// search; the broken-weapon path also shows system text 547.
			num_shoot = 0;
			timing_output = 0;
			WeaponOutput();
		}

		// 무기에 따른 공격시도
		if(timing_rof >= Master.Use.GIDW(Master.Use.CCDH(num_mychar).weaponslot[0]).rof) {
			if(Master.Use.GIDW(Master.Use.CCDH(num_mychar).weaponslot[0]).durathis > 0) {
				if(Master.Use.CCDH(num_mychar).stemina >= Master.Use.GIDW(num_gun).us) {
					switch(Master.Use.GIDW(num_gun).type) {
					case 1:
						StartCoroutineD("MeleeAttack_Co");
						break;
					case 2:
						if(Master.Use.GIDW(Master.Use.CCDH(num_mychar).weaponslot[0]).maginammo <= 0) {
							GunReload();
						}else {
							GunFire();
						}
						break;
					case 3:
						StartCoroutineD("MeleeAttack_Co");
						break;
					}
				}
			}else {
				QuickWeaponOut(0);
				WeaponOutput();
				csManager.obj_uiboss.SendMessage("ActiveSystemText", Master.Use.GetLocal(547));
			}
		}

		timing_input = 0;
	}

	public override void Update() {
		// All of the frame's work depends on ok_active, which LostHope_Co and SetDead clear; the
		// input part also needs ok_move.
		if(ok_active) {
			if(ok_move) {
				// 단축키 상태
				if(Input.GetKeyDown(KeyCode.LeftShift)) {
					// Pressing LeftShift stops walking; holding it switches to attack-in-place
					// aiming toward the mouse; releasing it ends the continuous attack.
					MoveStop();
				}else if(Input.GetKey(KeyCode.LeftShift)) {
					// Mouse setting 0 or 1 attacks with the left button, setting 2 with the right.
					// ok_mouseattack records that the press began on the game view (InputCheck),
					// so a hold that started over other UI does not attack.
					switch(Master.Use.GetBI().mouse) {
					case 0:
					case 1:
						if(Input.GetMouseButtonDown(0)) {
							// InputCheck keeps clicks over UI other than the BACK collider from
							// reaching the world.
							if(InputCheck(Input.mousePosition)) {
								ok_mouseattack = true;
								ActiveAttackContinueFirst();
							}
						}else if(Input.GetMouseButtonUp(0)) {
							ok_mouseattack = false;
							ActiveAttackContinueEnd();
						}else if(Input.GetMouseButton(0)) {
							if(ok_mouseattack) {
								ActiveAttackContinue();
							}
						}
						break;
					case 2:
						if(Input.GetMouseButtonDown(1)) {
							if(InputCheck(Input.mousePosition)) {
								ok_mouseattack = true;
								ActiveAttackContinueFirst();
							}
						}else if(Input.GetMouseButtonUp(1)) {
							ok_mouseattack = false;
							ActiveAttackContinueEnd();
						}else if(Input.GetMouseButton(1)) {
							if(ok_mouseattack) {
								ActiveAttackContinue();
							}
						}
						break;
					}

					// Aim point: the mouse position is lowered by the on-screen length of a 2-unit
					// vertical segment at the player, then projected onto layer 8. For example if
					// those 2 units span 60 pixels, the ray starts 60 pixels below the cursor.
					Vector3 vecchar = tr_this.position;
					Vector3 vec1 = cam_main.WorldToScreenPoint(vecchar);
					float length2d = cam_main.WorldToScreenPoint(new Vector3(vecchar.x, vecchar.y + 2, vecchar.z)).y - vec1.y;
					Vector3 vecmouse = Input.mousePosition;
					vecmouse.y -= length2d;
					RaycastHit hit;
					if(Physics.Raycast(cam_main.ScreenPointToRay(vecmouse), out hit, 100, 1 << 8)) {
						vecmouse = hit.point;
					}
					Vector3 vecdir = vecmouse - vecchar;
					Vector3 vec_move = vecdir.normalized;
					RotateTowards(vec_move);
				}else if(Input.GetKeyUp(KeyCode.LeftShift)) {
					ActiveAttackContinueEnd();
				}else {
					// Click handling runs only while ok_keyboard is false. Setting 0: left press
					// goes to InputFirst, left hold to InputContinue. Setting 1: right press moves
					// through InputFirstMove, right hold re-paths, and a left press with the right
					// button up interacts through InputFirstObject. Setting 2 swaps the two
					// buttons.
					if(!ok_keyboard) {
						switch(Master.Use.GetBI().mouse) {
						case 0:
							if(Input.GetMouseButtonDown(0)) {
								if(InputCheck(Input.mousePosition)) {
									InputFirst(Input.mousePosition);
								}
							}else if(!Input.GetMouseButtonUp(0)) {
								if(Input.GetMouseButton(0)) {
									if(InputCheck(Input.mousePosition)) {
										InputContinue(Input.mousePosition);
									}
								}
							}
							break;
						case 1:
							if(Input.GetMouseButtonDown(1)) {
								if(InputCheck(Input.mousePosition)) {
									InputFirstMove(Input.mousePosition);
								}
							}else if(!Input.GetMouseButtonUp(1)) {
								if(Input.GetMouseButton(1)) {
									if(InputCheck(Input.mousePosition)) {
										InputContinue(Input.mousePosition);
									}
								}else if(Input.GetMouseButtonDown(0)) {
									if(InputCheck(Input.mousePosition)) {
										InputFirstObject(Input.mousePosition);
									}
								}
							}
							break;
						case 2:
							if(Input.GetMouseButtonDown(0)) {
								if(InputCheck(Input.mousePosition)) {
									InputFirstMove(Input.mousePosition);
								}
							}else if(!Input.GetMouseButtonUp(0)) {
								if(Input.GetMouseButton(0)) {
									if(InputCheck(Input.mousePosition)) {
										InputContinue(Input.mousePosition);
									}
								}else if(Input.GetMouseButtonDown(1)) {
									if(InputCheck(Input.mousePosition)) {
										InputFirstObject(Input.mousePosition);
									}
								}
							}
							break;
						}
					}
				}
			}

			// 행동불가 상황 제거
			if(obj_target != null) {
				// Drops a target that has become unusable. A layer 11 target whose CapsuleCollider
				// is disabled ends any waiting trade on both sides and returns to Idle, or queues
				// Idle when a Delay is running. Any other target that is inactive is dropped and
				// movement stops.
				if(obj_target.layer == 11) {
					if(!obj_target.GetComponent<CapsuleCollider>().enabled) {
						if(this_action == ActionState.Trade && this_actionsub == ActionStateSub.TradeWait) {
							DeActiveTrade();
							obj_target.SendMessage("DeActiveTrade");
						}
						if(this_action != ActionState.Delay) {
							this_action = ActionState.Idle;
						}else {
							this_actionnext = ActionState.Idle;
						}
						obj_target = null;
					}
				}else {
					if(!obj_target.activeSelf) {
						obj_target = null;
						MoveStop();
					}
				}
			}
			// Exceptions from the base Update are caught and discarded, so the marker, experience,
			// detection, mental and door steps below still run each frame.
			try {
			base.Update();
			}catch(Exception) {}
			
			// 움직이는 상황
			if(GetNewPath()) {
				// A new path shows the marker at the path's last point while walking or running; a
				// last point of Vector3.zero is treated as none.
				ok_newicon	= true;
				vec_last	= GetLastPosition();
				if(vec_last != Vector3.zero) {
					// 이동 혹은 걷고있을 경우
					if(this_action == ActionState.Walk || this_action == ActionState.Run) {
						csManager.tr_marker.position = vec_last;
					}
				}
			}

			// 포인터 전환
			if(ok_newicon) {
				// While ok_newicon holds, an attack, Delay or trade target keeps the marker 5
				// units above it. When walking, the marker hides once the character is within 0.45
				// of the path end and speed_this is below 0.03; any other state except Delay hides
				// it at once.
				if(obj_target != null) {
					if(this_action == ActionState.Gun || this_action == ActionState.Melee || this_action == ActionState.Delay) {
						csManager.tr_marker.position = new Vector3(obj_target.transform.position.x, obj_target.transform.position.y + 5, obj_target.transform.position.z);
					}else if(this_action == ActionState.Trade) {
						csManager.tr_marker.position = new Vector3(obj_target.transform.position.x, obj_target.transform.position.y + 5, obj_target.transform.position.z);
					}
				}else if(this_action == ActionState.Walk || this_action == ActionState.Run) {
					float num_check = Vector3.Distance(tr_this.position, vec_last);
					// target follows the path's last point while walking.
					target = vec_last;
					if(num_check < 0.45f && (speed_this < 0.03f)) {
						ok_newicon = false;
						ActivePointerIcon("PointerOff");
					}
				}else if(this_action != ActionState.Delay) {
					ok_newicon = false;
					ActivePointerIcon("PointerOff");
				}
			}

			if(ok_exp) {
				// Runs on the frames where GetTimeExp, given the frame time, returns true: +1
				// experience, achievement checks (sitting adds one), a flashlight refresh with the
				// same hour rule as SetMove, a 4 in 1000 chance of FlashBlink, and costume wear.
				if(Master.Use.GetTimeExp(Time.deltaTime)) {
					GetExp(1);
					// Each SetAchievement call that returns true is followed by StateChange and
					// SetCostume for character 1, a pattern repeated throughout.
					if(Master.Use.SetAchievement(402, 1, 0)) {
						Master.Use.CCDH("1").StateChange();
						Master.Use.CCDH("1").SetCostume(Master.Use.CCDH("1").usecostume);
					}
					if(Master.Use.SetAchievement(402, 2, 0)) {
						Master.Use.CCDH("1").StateChange();
						Master.Use.CCDH("1").SetCostume(Master.Use.CCDH("1").usecostume);
					}

					// 일정 행동 도전과제 달성
					if(this_action == ActionState.Sit) {
						if(Master.Use.SetAchievement(401, 13, 0)) {
							Master.Use.CCDH("1").StateChange();
							Master.Use.CCDH("1").SetCostume(Master.Use.CCDH("1").usecostume);
						}
					}

					if(ok_flash) {
						if(Master.Use.GetPI().inout == 1 && (Master.Use.GetEI().time_hour > 4 && Master.Use.GetEI().time_hour < 19)) {
							FlashOnOff(false);
						}
					}else if(Master.Use.GetPI().inout == 1) {
						if(Master.Use.GetEI().time_hour <= 4 || Master.Use.GetEI().time_hour >= 19) {
							FlashOnOff(true);
						}
					}else {
						FlashOnOff(true);								
					}
					if(ok_flash && UnityEngine.Random.Range(0, 1000) < 4) {
						FlashBlink();
					}

					// Costumes with hm other than 5 lose 0.4 durability per tick while above
					// 0.0001. Example: 1.0 becomes 0.6, 0.2, then -0.2, which is clamped to 0 and
					// triggers StateChange(1, 0), SetCostume and system text 546.
					if(Master.Use.GIDC(Master.Use.CCDH("1").usecostume).hm != 5 && (Master.Use.GIDC(Master.Use.CCDH("1").usecostume).durathis > 0.0001f)) {
						Master.Use.GIDC(Master.Use.CCDH("1").usecostume).durathis -= 0.4f;
						if((Master.Use.GIDC(Master.Use.CCDH("1").usecostume).durathis <= 0.0001f)) {
							Master.Use.GIDC(Master.Use.CCDH("1").usecostume).durathis = 0;
							Master.Use.CCDH("1").StateChange(1, 0);
							Master.Use.CCDH("1").SetCostume(Master.Use.CCDH("1").usecostume);
							csManager.obj_uiboss.SendMessage("ActiveSystemText", Master.Use.GetLocal(546));
						}
					}
				}
			}

			// Detect 제거 확인
			if(timing_detection > 0) {
				// At zero the life display is hidden and the timer pinned to 0 so it cannot drift
				// negative.
				timing_detection -= Time.deltaTime;
			}else {
				if(obj_lifesub.activeSelf)		obj_lifesub.SetActive(false);
				timing_detection = 0;
			}

			// 멘탈 상태
			MentalBreak();

			// 문 입력 확인
			if(timing_doorcheck > 0) {
				// The door proximity test runs every 0.1 seconds rather than each frame and
				// switches the UI door button on while a layer 22 collider is within 1.7 units of
				// a point 1 unit above the feet.
				timing_doorcheck -= Time.deltaTime;
			}else {
				Vector3 vecpos = tr_this.position;
				vecpos.y++;
				Collider[] cols_act = Physics.OverlapSphere(vecpos, 1.7f, 1 << 22);
				if(cols_act.Length > 0) {
					csManager.obj_uiboss.SendMessage("DoorButtonOnOff", true);
				}else {
					csManager.obj_uiboss.SendMessage("DoorButtonOnOff", false);
				}

				timing_doorcheck = 0.1f;
			}
		}
	}

	// 멘탈 붕괴
	void MentalBreak() {
		// Runs a mental break as a state machine on num_mentaleff while ok_mental holds; otherwise
		// checks whether one should start. State 0 counts down the break and picks the next
		// effect; 1, 2 and 3 set an effect up and move to 11, 12 or 13, which run until their
		// timer ends and return to 0.
		if(ok_mental) {
			timing_mental -= Time.deltaTime;
			timing_mentaleff -= Time.deltaTime;
			switch(num_mentaleff) {
			case 0:
				// 멘탈 붕괴 종료
				if(timing_mental <= 0) {
					// End of break: SetStop then SetMove restore control and physics, the effect
					// history resets and the UI is told.
					timing_mental = 0;
					SetStop();
					SetMove();
					num_mentaleffbefore	= 0;
					ok_mental			= false;
					csManager.obj_uiboss.SendMessage("StopMentalBreak");
				}

				if(timing_mentaleff <= 0) {
					// At each pick a 7 in 100 chance throws away the equipped weapon if it is
					// melee or gun type.
					if(UnityEngine.Random.Range(0, 100) < 7) {
						if(Master.Use.GIDW(Master.Use.CCDH("1").weaponslot[0]).type == 1 || Master.Use.GIDW(Master.Use.CCDH("1").weaponslot[0]).type == 2) {
							InputItemTrash(message(Master.Use.CCDH("1").weaponslot[0], 1, true));
							csManager.obj_uiboss.SendMessage("ActiveSystemText", Master.Use.GetLocal(291));
						}
					}

					// 종류 확률 조정
					int prob = UnityEngine.Random.Range(0, 100);
					// Next effect by the previous one, with prob in 0..99. After 0: 40% fear, 30%
					// flee, 30% door. After 1: 60/25/15. After 2: 30/40/30. After 3: 50% fear, 50%
					// flee, never the door. Example: previous 1 and prob 72 give flee (2).
					switch(num_mentaleffbefore) {
					case 0:
						if(prob < 40) {
							num_mentaleff = 1;
						}else if(prob >= 40 && prob < 70) {
							num_mentaleff = 2;
						}else if(prob >= 70) {
							num_mentaleff = 3;
						}
						break;
					case 1:
						if(prob < 60) {
							num_mentaleff = 1;
						}else if(prob >= 60 && prob < 85) {
							num_mentaleff = 2;
						}else if(prob >= 85) {
							num_mentaleff = 3;
						}
						break;
					case 2:
						if(prob < 30) {
							num_mentaleff = 1;
						}else if(prob >= 30 && prob < 70) {
							num_mentaleff = 2;
						}else if(prob >= 70) {
							num_mentaleff = 3;
						}
						break;
					case 3:
						if(prob < 50) {
							num_mentaleff = 1;
						}else if(prob >= 50) {
							num_mentaleff = 2;
						}
						break;
					}
					// Recorded as the previous effect for the next pick.
					num_mentaleffbefore = num_mentaleff;
				}
				break;
			case 1:
				// Fear: FearDownUp starts it, it lasts 4 to 7 seconds in state 11, then a second
				// FearDownUp ends it and a 0.6 second pause follows in state 0.
				FearDownUp();
				timing_mentaleff = UnityEngine.Random.Range(4f, 7f);
				num_mentaleff = 11;
				break;
			case 11:
				if(timing_mentaleff <= 0) {
					FearDownUp();
					timing_mentaleff = 0.6f;
					num_mentaleff = 0;
				}
				break;
			case 2:
				// Flee: a point 20 to 25 units away in the character's local frame. With previous
				// effect 2 the direction has |x| at least 0.2 and z from -0.2 to 1, mostly
				// sideways or forward; otherwise z is -1 to -0.7 with |x| at most 0.3, roughly
				// backward. The loops redraw until x fits.
				Vector3 vec = Vector3.zero;
				// vec 만들기
				if(num_mentaleffbefore == 2) {
					float randx = 0;
					float randz = 0;
					while(true) {
						randx = UnityEngine.Random.Range(-1f, 1f);
						randz = UnityEngine.Random.Range(-0.2f, 1f);
						if(UnityEngine.Mathf.Abs(randx) >= 0.2f)		break;
					}
					float randp = UnityEngine.Random.Range(20f, 25);
					Vector3 vecd = new Vector3(randx, 0, randz).normalized;
					vec = tr_this.position + tr_this.TransformDirection(vecd) * randp;
				}else {
					float randx = 0;
					float randz = 0;
					while(true) {
						randx = UnityEngine.Random.Range(-1f, 1f);
						randz = UnityEngine.Random.Range(-1f, -0.7f );
						if(UnityEngine.Mathf.Abs(randx) <= 0.3f)		break;
					}
					float randp = UnityEngine.Random.Range(20f, 25);
					Vector3 vecd = new Vector3(randx, 0, randz).normalized;
					vec = tr_this.position + tr_this.TransformDirection(vecd) * randp;
				}

				// 설정
				if(this_action == ActionState.Melee || this_action == ActionState.Gun) {
					// Any interaction is cancelled the same way PlayerMove cancels it before the
					// forced run.
					if(obj_target != null)		obj_target.SendMessage("DeActiveTarget");
					this_actionsub	= ActionStateSub.ReadyWeapon;
					this_action		= this_actionbefore;
				}else if(this_action == ActionState.ActiveObj || this_action == ActionState.DropObj) {
					StopCoroutineD("ActiveObj_Co");
					StopCoroutineD("DropObj_Co");
					StopCoroutineD("BombInstall_Co");
					this_actionsub	= ActionStateSub.NoWeapon;
					this_action		= this_actionbefore;
				}else if(this_action == ActionState.Trade) {
					if(this_actionsub	== ActionStateSub.TradeWait) {
						if(obj_target != null)		obj_target.SendMessage("DeActiveTrade");
					}else {
						if(obj_target != null)		obj_target.SendMessage("DeActiveTarget");
					}
					this_actionsub	= ActionStateSub.NoWeapon;
					this_action		= this_actionbefore;
				}else if(this_action == ActionState.Dress) {
					StopCoroutineD("DressUp_Co");
					this_action		= this_actionbefore;
				}
				obj_target = null;
				num_shoot = 0;

				// Forces a run toward the flee point for 5 to 8 seconds in state 12.
				this_action = ActionState.Run;
				this_actionbefore = ActionState.Run;
				target = vec;
				SearchPath();
				timing_targetcheck = 0;
				timing_nowmoving = 0;
				ok_newicon		= false;

				timing_mentaleff = UnityEngine.Random.Range(5f, 8f);
				num_mentaleff = 12;

				break;
			case 12:
				// When the flee timer ends the character is frozen and state 0 resumes after 0.6
				// seconds; SetStop also clears ok_move, which stays clear until the break ends
				// with SetMove.
				if(timing_mentaleff <= 0) {
					SetStop();
					timing_mentaleff = 0.6f;
					num_mentaleff = 0;
					break;
				}

				// 강제적으로 종료
				if(this_action != ActionState.Run) {
					// If something moves the character out of Run early, the flee ends and the
					// effect history resets to 0.
					num_mentaleff = 0;
					num_mentaleffbefore = num_mentaleff;
				}
				break;
			case 3:
				// Door effect: the first layer 22 collider within 20 units (not necessarily the
				// nearest) becomes both target and obj_target, and the run lasts the rest of the
				// break plus 0.2 seconds. With no door nearby the machine returns to state 0 and
				// num_mentaleffbefore stays 3.
				Collider[] cols_act = Physics.OverlapSphere(tr_this.position, 20, 1 << 22);
				if(cols_act.Length > 0) {
					if(this_action == ActionState.Melee || this_action == ActionState.Gun) {
						if(obj_target != null)		obj_target.SendMessage("DeActiveTarget");
						this_actionsub	= ActionStateSub.ReadyWeapon;
						this_action		= this_actionbefore;
					}else if(this_action == ActionState.ActiveObj || this_action == ActionState.DropObj) {
						StopCoroutineD("ActiveObj_Co");
						StopCoroutineD("DropObj_Co");
						StopCoroutineD("BombInstall_Co");
						this_actionsub	= ActionStateSub.NoWeapon;
						this_action		= this_actionbefore;
					}else if(this_action == ActionState.Trade) {
						if(this_actionsub	== ActionStateSub.TradeWait) {
							if(obj_target != null)		obj_target.SendMessage("DeActiveTrade");
						}else {
							if(obj_target != null)		obj_target.SendMessage("DeActiveTarget");
						}
						this_actionsub	= ActionStateSub.NoWeapon;
						this_action		= this_actionbefore;
					}else if(this_action == ActionState.Dress) {
						StopCoroutineD("DressUp_Co");
						this_action		= this_actionbefore;
					}
					obj_target = null;
					num_shoot = 0;
					this_action = ActionState.Run;
					this_actionbefore = ActionState.Run;
					target = cols_act[0].transform.position;
					obj_target = cols_act[0].gameObject;
					SearchPath();
					timing_targetcheck = 0;
					timing_nowmoving = 0;
					ok_newicon		= false;

					timing_mentaleff = timing_mental + 0.2f;
					num_mentaleff = 13;
				}else {
					num_mentaleff = 0;
				}
				break;
			case 13:
				// An early stop in the door run switches straight to the fear effect (state 1) on
				// the next frame.
				if(timing_mentaleff <= 0) {
					SetStop();
					timing_mentaleff = 0.6f;
					num_mentaleff = 0;
					break;
				}

				// 강제적으로 종료
				if(this_action != ActionState.Run) {
					num_mentaleff = 1;
					num_mentaleffbefore = num_mentaleff;
				}
				break;
			}
		}else {
			// Start check: mental below 0.001 outside tutorial 0. Range(0, 100) above 2 (97 of 100
			// values) starts a break; the other 3 start LostHope_Co unless buff 10 is active.
			if(Master.Use.CCDH("1").mental < 0.001f && Master.Use.GetBI().tutorial != 0) {
				if(UnityEngine.Random.Range(0, 100) > 2) {
					// 민을 길이 없다... 캐릭터로 멘탈 붕괴로 빠짐
					SetStop();
					ok_mental = true;
					// GetBuff(5, 3) applies buff 5, and the system text names that buff from
					// BaseData.
					Master.Use.CCDH("1").GetBuff(5, 3);
					csManager.obj_uiboss.SendMessage("ActiveSystemText", Master.Use.GetLocal(516) + ":" + Master.Use.GetLocal(Master.BaseData.BuffData[5].name));
					// Break length falls with willpower. Example: willpower 100 gives 15 × (1 −
					// 0.3) = 10.5 seconds; willpower 0 gives 15.
					timing_mental = 15f * (1f - 0.003f * Master.Use.CCDH("1").state_willpower);
					csManager.obj_uiboss.SendMessage("ActiveMentalBreak");
					if(Master.Use.SetAchievement(402, 5, 0)) {
						Master.Use.CCDH("1").StateChange();
						Master.Use.CCDH("1").SetCostume(Master.Use.CCDH("1").usecostume);
					}
				}else {
					if(Master.Use.CCDH("1").ActiveBuff(10))	return;		// 경건모드일 경우 넘기기
					StartCoroutine("LostHope_Co");
				}
			}
		}
	}

	// 멘탈 자살한다...
	IEnumerator LostHope_Co() {
		// Death from lost hope. ok_active goes false first so Update stops handling this character
		// while the coroutine runs; the death sequence and item split follow.
		ok_active = false;

		SetStop();

		csManager.obj_uiboss.SendMessage("ActiveSystemText", Master.Use.GetLocal(219));
		csManager.obj_uiboss.SendMessage("PlayerLostHope");

		// ok_gun chooses, at the end, between a gun-shot sound keyed by num_gun's index and a
		// melee hit sound; num_gun keeps the last item the loop examined.
		bool ok_gun = false;
		string num_gun = string.Empty;
		string num_ammo = string.Empty;
		for(int i = 0; i < Master.Use.CCDH("1").carryitem.Count; i ++) {
			num_gun = Master.Use.CCDH("1").carryitem[i];
			if(Master.Use.GID(num_gun).itemtype == 1 && Master.Use.GIDW(num_gun).type == 2) {
				for(int j = 0; j < Master.Use.CCDH("1").carryitem.Count; j ++) {
					num_ammo = Master.Use.CCDH("1").carryitem[i];
					if(Master.Use.GID(num_ammo).itemtype == 2 && Master.Use.GIDW(num_ammo).type == 101 && Master.Use.GIDW(num_ammo).lowtype == Master.Use.GIDW(num_gun).ammo) {
						ok_gun = true;
						break;
					}
				}
				if(ok_gun)		break;
			}
		}

		// 행동상태 DEAD
		StopCoroutineD("WeaponOutput_Co");
		// All action coroutines are stopped by name before the state becomes Dead, so none can
		// change state afterwards.
		StopCoroutineD("MeleeAttack_Co");
		StopCoroutineD("AttackWound_Co");
		StopCoroutineD("ActiveObj_Co");
		StopCoroutineD("DropObj_Co");
		StopCoroutineD("Reload_Co");
		StopCoroutineD("SitDown_Co");
		StopCoroutineD("SitUp_Co");
		StopCoroutineD("FearDown_Co");
		StopCoroutineD("FearUp_Co");
		StopCoroutineD("DressUp_Co");
		StopCoroutineD("BombInstall_Co");

		this_action = ActionState.Dead;
		this_actionsub = ActionStateSub.NoWeapon;
		// Life 0 and the Dead state mark the character as dead; both overlays are hidden and
		// physics is turned off.
		Master.Use.CCDH(num_mychar).life = 0;
		obj_activesub.SetActive(false);
		obj_lifesub.SetActive(false);

		capcol_this.enabled = false;
		ri_this.isKinematic = true;

		// AlwaysAnimate keeps the death animation playing while the character is off screen.
		ani_this.cullingMode = AnimatorCullingMode.AlwaysAnimate;
		ani_this.SetInteger("MovingState", 0);
		ani_this.SetInteger("WeaponType_i", (0));
		ani_this.SetInteger("WeaponLowType_i", (0));
		ani_this.SetBool("Death_b", true);

		ok_flash = false;
		obj_flash.SetActive(ok_flash);
		SetOutline(false);

		// Three tries, each with a 1 in 3 chance, spill blood within 3 units on x and z.
		for(int i = 0; i < 3; i ++) {
			if(UnityEngine.Random.Range(0, 3) == 0)
				Blood(tr_this.position + new Vector3(UnityEngine.Random.Range(-3f, 3f), 0, UnityEngine.Random.Range(-3f, 3f)));
		}

		// 무기에 따른 계서 사용중이던 이펙트 제거
		string num_tempgun = Master.Use.CCDH(num_mychar).weaponslot[0];
		string num_eff = string.Empty;
		// Melee (type 1) and gun (type 2) weapons name an effect child Trail or Fire. The hand
		// index is type × 100 + lowtype, e.g. type 2, lowtype 3 gives 203. When that hand has more
		// than one child, child 1 goes back to csBank if child 0 carries the effect name,
		// otherwise child 0 does.
		switch(Master.Use.GIDW(num_tempgun).type) {
		case 1:
			num_eff = "Trail";
			break;
		case 2:
			num_eff = "Fire";
			break;
		}
		if(num_eff != string.Empty) {
			int num_handnum = Master.Use.GIDW(num_tempgun).type * 100 + Master.Use.GIDW(num_tempgun).lowtype;
			if(obj_weaponhandD[num_handnum].transform.childCount > 1) {
				if(obj_weaponhandD[num_handnum].transform.GetChild(0).name == num_eff) {
					csBank.BankInOut(Master.Use.ItemBankName(2, num_tempgun, 3), 1, obj_weaponhandD[num_handnum].transform.GetChild(1).gameObject);
				}else {
					csBank.BankInOut(Master.Use.ItemBankName(2, num_tempgun, 3), 1, obj_weaponhandD[num_handnum].transform.GetChild(0).gameObject);
				}
			}
		}

		// 시체 뒤짐
		// 방향 설정
		Vector3 vecz = Vector3.zero;
		Vector3 vecly = Vector3.zero;;
		float num_rotate = tr_this.localEulerAngles.y;
		// Death pose 1 to 4 (Range's int maximum is exclusive); it places the bag and later drives
		// Death_i. Pose 1 puts the bag 1.5 behind, 2 puts it 1.5 ahead and slightly left with 15
		// degrees less rotation, 3 puts it 1.3 behind, 4 puts it 1.2 ahead.
		int num_daed = UnityEngine.Random.Range(1, 5);
		switch(num_daed) {
			case 1:
				// 등을 향해서 죽는 경우
				vecz = tr_this.TransformDirection(Vector3.forward);
				vecly = tr_this.position - (vecz * 1.5f);
				break;
			case 2:
				// 가슴을 향해서 죽는 경우
				vecz = tr_this.TransformDirection((Vector3.forward + new Vector3(-0.35f, 0, 0)).normalized);
				vecly = tr_this.position + vecz * 1.5f;
				num_rotate -= 15;
				break;
			case 3:
				// 얼굴을 향해서 죽는 경우3
				vecz = tr_this.TransformDirection(Vector3.forward);
				vecly = tr_this.position - vecz * 1.30f;
				break;
			case 4:
				// 얼굴을 향해서 죽는 경우4
				vecz = tr_this.TransformDirection(Vector3.forward.normalized);
				vecly = tr_this.position + (vecz * 1.2f);
				break;
		}
		// 시체 가방 하나 만들기
		string num_deadbag = string.Empty;
		// The bag uses item index 38 for the player, but only outside tutorial 0, and index 17 for
		// others; without a bag the item split below is skipped.
		if(num_mychar == "1") {
			if(Master.Use.GetBI().tutorial != 0) {
				num_deadbag = Master.GameData.NewItem(4, v3s, v3s, 38, 1);
			}
		}else {
			num_deadbag = Master.GameData.NewItem(4, v3s, v3s, 17, 1);
		}

		if(num_deadbag != string.Empty) {
			GameObject obj_bag = csBank.BankInOut(Master.Use.ItemBankName(2, num_deadbag, 4), 2);
			// The bag is parented to the Obj child of the character's grandparent and placed at
			// the pose offset with the character's yaw.
			obj_bag.transform.SetParent(tr_this.parent.parent.Find("Obj"));
			obj_bag.transform.position = vecly;
			obj_bag.transform.localEulerAngles = new Vector3(0, num_rotate, 0);
			obj_bag.transform.localScale = new Vector3(1, 1, 1);
			// templist is a copy, so the loop can blank entries with string.Empty as they are
			// handled while carryitem stays intact until it is cleared below.
			List<string> templist = new List<string>();
			for(int i = 0; i < Master.Use.CCDH(num_mychar).carryitem.Count; i ++) {
				templist.Add(Master.Use.CCDH(num_mychar).carryitem[i]);
			}
			for(int i = 0; i < templist.Count; i ++) {
				switch(Master.Use.GID(templist[i]).itemtype) {
				case 1:		//무기
					switch(Master.Use.GIDW(templist[i]).type) {
					// Weapons: unless hm is 7, durability drops by a random fraction of dura.
					// Melee: broken ones go into the bag for Range(0, 100) above 90 (9 of 100),
					// intact ones above 75 (24 of 100); the rest are deleted with GIDR. Guns use
					// 85 and 60 (14 and 39 of 100).
					case 1:
						if(Master.Use.GIDW(templist[i]).hm != 7)		Master.Use.GIDW(templist[i]).durathis -= Master.Use.GIDW(templist[i]).dura * UnityEngine.Random.Range(0f, 1f);
						if(Master.Use.GIDW(templist[i]).durathis <= 0) {
							Master.Use.GIDW(templist[i]).durathis = 0;
							if(UnityEngine.Random.Range(0, 100) > 90) {
								Master.Use.GIDA(num_deadbag).carryitem.Add(templist[i]);
							}else {
								Master.Use.GIDR(templist[i]);
							}
						}else {
							if(UnityEngine.Random.Range(0, 100) > 75) {
								Master.Use.GIDA(num_deadbag).carryitem.Add(templist[i]);
							}else {
								Master.Use.GIDR(templist[i]);
							}
						}
						templist[i] = string.Empty;
						break;
					case 2:
						if(Master.Use.GIDW(templist[i]).hm != 7)		Master.Use.GIDW(templist[i]).durathis -= Master.Use.GIDW(templist[i]).dura * UnityEngine.Random.Range(0f, 1f);
						if(Master.Use.GIDW(templist[i]).durathis <= 0) {
							Master.Use.GIDW(templist[i]).durathis = 0;
							if(UnityEngine.Random.Range(0, 100) > 85) {
								Master.Use.GIDA(num_deadbag).carryitem.Add(templist[i]);
							}else {
								Master.Use.GIDR(templist[i]);
							}
						}else {
							if(UnityEngine.Random.Range(0, 100) > 60) {
								Master.Use.GIDA(num_deadbag).carryitem.Add(templist[i]);
							}else {
								Master.Use.GIDR(templist[i]);
							}
						}
						templist[i] = string.Empty;
						break;
					// Type 3 weapons stay with the player but are deleted for other characters;
					// type 4 are deleted for everyone.
					case 3:
						if(num_mychar != "1") {
							Master.Use.GIDR(templist[i]);
							templist[i] = string.Empty;
						}
						break;
					case 4:
						Master.Use.GIDR(templist[i]);
						templist[i] = string.Empty;
						break;
					}
					break;
				case 2:		//소비
					// Consumables: each unit is lost when Range(0, 100) is above 50, 49 of 100 per
					// unit, so 10 units keep about 5. Type 101 moves survivors into a new item in
					// the bag and empties the original, which stays in templist; type 104 is
					// untouched; others move whole or are deleted when empty.
					int num_useloopcount = 0, num_useloop = 0;
					string num_useget = string.Empty;
					switch(Master.Use.GIDU(templist[i]).type) {
					case 101:
						num_useloopcount = Master.Use.GIDU(templist[i]).amount;
						for(int j = 0; j < num_useloopcount; j ++) {
							if(UnityEngine.Random.Range(0, 100) > 50)
								Master.Use.GIDU(templist[i]).amount -= 1;
						}
						if(Master.Use.GIDU(templist[i]).amount != 0) {
							num_useget = Master.GameData.NewItem(2, v3s, v3s, Master.Use.GIDU(templist[i]).index, Master.Use.GIDU(templist[i]).amount);
							Master.Use.GIDA(num_deadbag).carryitem.Add(num_useget);
						}
						Master.Use.GIDU(templist[i]).amount = 0;
						break;
					case 104:
						break;
					default:
						num_useloopcount = Master.Use.GIDU(templist[i]).amount;
						for(int j = 0; j < num_useloopcount; j ++) {
							if(UnityEngine.Random.Range(0, 100) > 50)
								Master.Use.GIDU(templist[i]).amount -= 1;
						}
						if(Master.Use.GIDU(templist[i]).amount != 0) {
							Master.Use.GIDA(num_deadbag).carryitem.Add(templist[i]);
						}else {
							Master.Use.GIDR(templist[i]);
						}
						templist[i] = string.Empty;
						break;
					}
					break;

				case 3:		//복장
					// Clothing loses durability like weapons unless hm is 5; the player's worn
					// costume never goes into the bag. Others use the gun odds: broken 14 of 100,
					// intact 39 of 100.
					if(Master.Use.GIDC(templist[i]).hm != 5)	Master.Use.GIDC(templist[i]).durathis -= Master.Use.GIDC(templist[i]).dura * UnityEngine.Random.Range(0f, 1f);
					bool ck_oktake = true;
					if(num_mychar == "1") {
						if(Master.Use.CCDH("1").usecostume == templist[i]) {
							ck_oktake = false;
						}
					}
					if(ck_oktake) {
						if(Master.Use.GIDC(templist[i]).durathis <= 0) {
							Master.Use.GIDC(templist[i]).durathis = 0;
							if(UnityEngine.Random.Range(0, 100) > 85) {
								Master.Use.GIDA(num_deadbag).carryitem.Add(templist[i]);
							}else {
								Master.Use.GIDR(templist[i]);
							}
						}else {
							if(UnityEngine.Random.Range(0, 100) > 60) {
								Master.Use.GIDA(num_deadbag).carryitem.Add(templist[i]);
							}else {
								Master.Use.GIDR(templist[i]);
							}
						}
						templist[i] = string.Empty;
					}
					break;
				}
			}
			// The player keeps every entry not blanked above, such as the worn costume, type 3
			// weapons and type 101 and 104 consumables; other characters keep nothing.
			Master.Use.CCDH(num_mychar).carryitem.Clear();
			if(num_mychar == "1") {
				for(int i = 0; i < templist.Count; i ++) {
					if(templist[i] != string.Empty)		Master.Use.CCDH(num_mychar).carryitem.Add(templist[i]);
				}
			}

			// SetActiveObjNum binds the bag object to its item number.
			obj_bag.SetActive(true);
			obj_bag.SendMessage("SetActiveObjNum", num_deadbag);

			// For the player the bag sits at the character's own local position with its Obj child
			// hidden; for others its Front child is set 0.5 forward (poses 1 and 3) or back (2 and
			// 4) and the bag takes the character's name.
			if(num_mychar == "1") {
				obj_bag.transform.localPosition = tr_this.localPosition;
				obj_bag.transform.Find("Obj").gameObject.SetActive(false);
			}else {
				switch(num_daed) {
				case 1:
					// 등을 향해서 죽는 경우
					obj_bag.transform.Find("Front").localPosition = new Vector3(0, 0, 0.5f);
					break;
				case 2:
					// 가슴을 향해서 죽는 경우
					obj_bag.transform.Find("Front").localPosition = new Vector3(0, 0, -0.5f);
					break;
				case 3:
					// 얼굴을 향해서 죽는 경우3
					obj_bag.transform.Find("Front").localPosition = new Vector3(0, 0, 0.5f);
					break;
				case 4:
					// 얼굴을 향해서 죽는 경우4
					obj_bag.transform.Find("Front").localPosition = new Vector3(0, 0, -0.5f);
					break;
				}
				Master.Use.GIDA(num_deadbag).name = Master.Use.CCDH(num_mychar).name;
			}
		}

		// 시체 뒤짐 종료
		// 플레이어인 경우
		if(num_mychar == "1") {
			// In tutorial 1 the player's death calls GetBI().Dead() and DeadExp; PlayerLostHope
			// goes to the manager unless buff 10 is active, while other characters go through
			// CCDD.
			if(Master.Use.GetBI().tutorial == 1) {
				Master.Use.GetBI().Dead();
				Master.Use.CCDH("1").DeadExp();
			}

			if(Master.Use.SetAchievement(402, 4, 0)) {
				Master.Use.CCDH("1").StateChange();
				Master.Use.CCDH("1").SetCostume(Master.Use.CCDH("1").usecostume);
			}

			if(!Master.Use.CCDH("1").ActiveBuff(10))		csManager.obj_this.SendMessage("PlayerLostHope");
		}else {
			Master.Use.CCDD(num_mychar);
		}

		// 죽기 상황 연출
		yield return new WaitForSeconds(4.5f);
		// Scene timing: 4.5 seconds, fade on, 2.5 seconds, blood, the pose animation and the final
		// sound, 3 seconds, fade off.
		csManager.obj_uiboss.SendMessage("PadeOnOff", true);
		yield return new WaitForSeconds(2.5f);
		Blood(tr_this.position);
		Blood(tr_this.position);
		ani_this.SetInteger("Death_i", num_daed);

		// 마지막 총기 발사 여부
		if(ok_gun) {
			string num_sound = string.Empty;
			// Sound by gun index with a random variant suffix; indices not listed leave the name
			// empty.
			switch(Master.Use.GIDW(num_gun).index) {
			case 15:
				num_sound = "Pistol_Bullet_" + UnityEngine.Random.Range(0, 2).ToString();
				break;
			case 16:
				num_sound = "Pistol_Bullet_" + UnityEngine.Random.Range(2, 4).ToString();
				break;
			case 17:
				num_sound = "Rifle_Bullet_" + UnityEngine.Random.Range(2, 4).ToString();
				break;
			case 18:
				num_sound = "Pistol_Bullet_" + UnityEngine.Random.Range(0, 2).ToString();
				break;
			case 19:
				num_sound = "SMG_Bullet_" + UnityEngine.Random.Range(0, 2).ToString();
				break;
			case 20:
				num_sound = "SMG_Bullet_" + UnityEngine.Random.Range(0, 2).ToString();
				break;
			case 21:
				num_sound = "Shotgun_Bullet_" + UnityEngine.Random.Range(0, 2).ToString();
				break;
			case 22:
				num_sound = "Shotgun_Bullet_" + UnityEngine.Random.Range(0, 2).ToString();
				break;
			case 23:
				num_sound = "Shotgun_Bullet_" + UnityEngine.Random.Range(0, 2).ToString();
				break;
			case 24:
				num_sound = "Rifle_Bullet_" + UnityEngine.Random.Range(0, 2).ToString();
				break;
			case 25:
				num_sound = "Rifle_Bullet_" + UnityEngine.Random.Range(2, 4).ToString();
				break;
			case 26:
				num_sound = "Rifle_Bullet_" + UnityEngine.Random.Range(0, 2).ToString();
				break;
			case 27:
				num_sound = "MiniGun_Bullet_" + UnityEngine.Random.Range(0, 2).ToString();
				break;
			}
			// 뒈진 놈이 사용중인 무기가 총류인 것은 그냥 사운드 출력
			csManager.obj_this.SendMessage("ActiveAudio", message(num_sound, tr_this, false, false));
		}else {
			csManager.obj_this.SendMessage("ActiveAudio", message("MeleeHit_0", tr_this, false, false));
		}

		yield return new WaitForSeconds(3f);
		csManager.obj_uiboss.SendMessage("PadeOnOff", false);
	}		

	// 포인터 모양을 변경
	void ActivePointerIcon(string name_temp) {					   
		// Shows one named marker at a time and does nothing without csManager.tr_marker.
		// PointerOff hides the current marker and disables the projector; any other name must be a
		// key in csManager.obj_marker_dic, hides the previous marker, plays the new one's
		// animation and sets the projector size.
		if(csManager.tr_marker != null) {
			if(name_temp != "PointerOff") {
				if(name_pointer != name_temp) {
					if(name_pointer != string.Empty) {
						csManager.obj_marker_dic[name_pointer].SetActive(false);
						csManager.obj_marker_dic[name_pointer].GetComponent<Animation>().Stop();
					}
					name_pointer = name_temp;
					csManager.obj_marker_dic[name_pointer].SetActive(true);
					csManager.obj_marker_dic[name_pointer].GetComponent<Animation>().Play();
					csManager.pro_marker.enabled = true;
					// Projector size per marker: 1.3 for Locator, GetItem, Target and Trade, 2 for
					// the others listed; a name not listed keeps the previous size.
					switch(name_pointer) {
					case "Locator":		csManager.pro_marker.orthographicSize = 1.3f;		break;
					case "Search":		csManager.pro_marker.orthographicSize = 2;		break;
					case "Vending":		csManager.pro_marker.orthographicSize = 2;		break;
					case "Box":			csManager.pro_marker.orthographicSize = 2;		break;
					case "Save":		csManager.pro_marker.orthographicSize = 2;		break;
					case "GetItem":		csManager.pro_marker.orthographicSize = 1.3f;		break;
					case "Target":		csManager.pro_marker.orthographicSize = 1.3f;		break;
					case "Trade":		csManager.pro_marker.orthographicSize = 1.3f;		break;
					case "Bed":			csManager.pro_marker.orthographicSize = 2;		break;
					case "Ad":			csManager.pro_marker.orthographicSize = 2;		break;
					case "Off":			csManager.pro_marker.orthographicSize = 2;		break;
					}
				}
			}else {
				if(name_pointer != string.Empty) {
					csManager.obj_marker_dic[name_pointer].SetActive(false);
					csManager.obj_marker_dic[name_pointer].GetComponent<Animation>().Stop();
					name_pointer = string.Empty;
					csManager.pro_marker.enabled = false;
				}else {
					name_pointer = string.Empty;
					csManager.pro_marker.enabled = false;
				}
			}
		}
	}

	/************************ 입력값 처리 ************************/
	void InputFirst(Vector3 pos_input) {
		// Click picking in priority order, each step only if nothing was chosen yet: the closest
		// layer 11 hit if its tag is in list_hit; else among all layer 11 hits the nearest waiting
		// trader or NORMAL, ZOMBIE, SOLDIER or OUTLAW; else a non-BOMB layer 13 object; else a
		// layer 12 or 15 object; else the ground point on layer 8. Sitting is ended first and
		// MoveActive acts on the result.
		if(this_action == ActionState.Sit)	SitDownUp();

		// obj_hitsave is reset so a result from an earlier click cannot carry into this one.
		obj_hitsave	= null;

		RaycastHit hit;
		if(Physics.Raycast(cam_main.ScreenPointToRay(pos_input), out hit, 100, 1 << 11)) {

			if(list_hit.Contains(hit.collider.tag)) {
				obj_hitsave = hit.collider.gameObject;
			}else {
				RaycastHit[] hits;
				// The closest layer 11 hit did not carry a list_hit tag, so every layer 11 hit
				// along the ray is checked for an accepted tag.
				hits = Physics.RaycastAll(cam_main.ScreenPointToRay(pos_input), 100, 1 << 11);
				List<int> list_look = new List<int>();
				for(int i = 0; i < hits.Length; i ++) {
					switch(hits[i].collider.tag) {
					case "TRADER":
						if(hits[i].collider.gameObject.GetComponent<csTrader>().AI_state == csTrader.AIState.TradeWait)		list_look.Add(i);
						break;
					case "NORMAL":
					case "ZOMBIE":
					case "SOLDIER":
					case "OUTLAW":
						list_look.Add(i);
						break;
					}

					if(list_look.Count > 0) {
						if(list_look.Count == 1) {
							obj_hitsave = hits[list_look[0]].collider.gameObject;
						}else {
							// Several accepted hits: the smallest ray distance wins; 1000 exceeds
							// the 100-unit ray, so the first accepted hit sets the starting value.
							int num_save = 0;
							float num_distancesave = 1000;
							for(int j = 0; j < list_look.Count; j ++) {
								if(hits[list_look[j]].distance < num_distancesave) {
									num_save = j;
									num_distancesave = hits[list_look[j]].distance;
								}
							}
							obj_hitsave = hits[list_look[num_save]].collider.gameObject;
						}
						
					}
				}
			}
		}
		// 공격가능 몬스터 조사
		if(obj_hitsave == null) {
			if(Physics.Raycast(cam_main.ScreenPointToRay(pos_input), out hit, 100, 1 << 13)) {
				if(hit.collider.tag != "BOMB") {
					obj_hitsave = hit.collider.gameObject;
				}
			}
		}
		// 장치 조사
		if(obj_hitsave == null) {
			if(Physics.Raycast(cam_main.ScreenPointToRay(pos_input), out hit, 100, (1 << 12) | (1 << 15))) {
				obj_hitsave = hit.collider.gameObject;
			}
		}

		if(obj_hitsave == null) {
			// The ground fallback writes vec_movepos only on a hit; with no hit MoveActive reuses
			// the previous point.
			if(Physics.Raycast(cam_main.ScreenPointToRay(pos_input), out hit, 100, 1 << 8)) {
				vec_movepos = hit.point;
			}
		}

		MoveActive();
	}

	/// <summary>
	/// Move-only click: only the ground point is taken and obj_hitsave is cleared, so MoveActive
	/// takes its plain-move path.
	/// </summary>
	void InputFirstMove(Vector3 pos_input) {
		if(this_action == ActionState.Sit)	SitDownUp();
		RaycastHit hit;
		if(Physics.Raycast(cam_main.ScreenPointToRay(pos_input), out hit, 100, 1 << 8)) {
			vec_movepos = hit.point;
		}

		obj_hitsave = null;
		MoveActive();
	}

	/// <summary>
	/// Object-only click: the same picking as InputFirst without the ground fallback.
	/// </summary>
	void InputFirstObject(Vector3 pos_input) {
		if(this_action == ActionState.Sit)	SitDownUp();

		obj_hitsave	= null;

		RaycastHit hit;
		if(Physics.Raycast(cam_main.ScreenPointToRay(pos_input), out hit, 100, 1 << 11)) {

			if(list_hit.Contains(hit.collider.tag)) {
				obj_hitsave = hit.collider.gameObject;
			}else {
				RaycastHit[] hits;
				hits = Physics.RaycastAll(cam_main.ScreenPointToRay(pos_input), 100, 1 << 11);
				List<int> list_look = new List<int>();
				for(int i = 0; i < hits.Length; i ++) {
					switch(hits[i].collider.tag) {
					case "TRADER":
						if(hits[i].collider.gameObject.GetComponent<csTrader>().AI_state == csTrader.AIState.TradeWait)		list_look.Add(i);
						break;
					case "NORMAL":
					case "ZOMBIE":
					case "SOLDIER":
					case "OUTLAW":
						list_look.Add(i);
						break;
					}

					if(list_look.Count > 0) {
						if(list_look.Count == 1) {
							obj_hitsave = hits[list_look[0]].collider.gameObject;
						}else {
							int num_save = 0;
							float num_distancesave = 1000;
							for(int j = 0; j < list_look.Count; j ++) {
								if(hits[list_look[j]].distance < num_distancesave) {
									num_save = j;
									num_distancesave = hits[list_look[j]].distance;
								}
							}
							obj_hitsave = hits[list_look[num_save]].collider.gameObject;
						}
						
					}
				}
			}
		}
		// 공격가능 몬스터 조사
		if(obj_hitsave == null) {
			if(Physics.Raycast(cam_main.ScreenPointToRay(pos_input), out hit, 100, 1 << 13)) {
				if(hit.collider.tag != "BOMB") {
					obj_hitsave = hit.collider.gameObject;
				}
			}
		}
		// 장치 조사
		if(obj_hitsave == null) {
			if(Physics.Raycast(cam_main.ScreenPointToRay(pos_input), out hit, 100, (1 << 12) | (1 << 15))) {
				obj_hitsave = hit.collider.gameObject;
			}
		}

		// Unlike InputFirst, a click on nothing neither moves the character nor cancels its
		// action.
		if(obj_hitsave != null) {
			MoveActive();
		}
	}
	/// <summary>
	/// Turns obj_hitsave into an action. During Delay the choice goes into this_actionnext, to take
	/// effect after the delay; otherwise this_action changes at once. Routing is by layer: 11 for
	/// attack targets and waiting traders, 13 for drop objects, 12 and 15 for active objects, null
	/// for a plain move to vec_movepos. Sit ignores the call. Clicking the current target again
	/// with timing_doubleclick below 0.3 only upgrades this_actionbefore to Run.
	/// </summary>
	void MoveActive() {
		switch(this_action) {
		case ActionState.Sit:
			break;
		case ActionState.Delay:
			#region
			if(obj_hitsave != null) {
				switch(obj_hitsave.layer) {
				case 11:
					if(list_hit.Contains(obj_hitsave.tag)) {
						// Hit List 확인
						if(obj_target != obj_hitsave) {
							// 다음 행동에 따른 분류
							if(this_actionnext == ActionState.Melee || this_actionnext == ActionState.Gun) {
								// The queued interaction is cancelled before the new target is
								// queued; its kind decides whether the old target gets
								// DeActiveTarget, DeActiveTrade or nothing.
								if(obj_target != null)		obj_target.SendMessage("DeActiveTarget");
								this_actionsub	= ActionStateSub.ReadyWeapon;
							}else if(this_actionnext == ActionState.ActiveObj || this_actionnext == ActionState.DropObj) {
								StopCoroutineD("ActiveObj_Co");
								StopCoroutineD("DropObj_Co");
								StopCoroutineD("BombInstall_Co");
								obj_target = null;
							}else if(this_actionnext == ActionState.Trade) {
								if(this_actionsub	== ActionStateSub.TradeWait) {
									if(obj_target != null)		obj_target.SendMessage("DeActiveTrade");
								}else {
									if(obj_target != null)		obj_target.SendMessage("DeActiveTarget");
								}
							}
							// this_actionbefore is the movement mode used while approaching and
							// returned to afterwards; Idle or Walk is reset from the control
							// setting, Run is kept.
							if(this_actionbefore == ActionState.Idle || this_actionbefore == ActionState.Walk) {
								switch(Master.GameData.num_contralstate) {
								case 2:
									this_actionbefore = ActionState.Walk;
									break;
								case 3:
									if(ok_run)		this_actionbefore = ActionState.Run;
									break;
								}
							}else if(this_actionbefore == ActionState.Run) {
								this_actionbefore = ActionState.Run;
							}

							string num_weap = Master.Use.CCDH("1").weaponslot[0];

							// Weapon types 1, 3 and 4 queue Melee and type 2 queues Gun; other
							// types leave the queue unchanged.
							switch(Master.Use.GIDW(num_weap).type) {
							case 1:
								// 근접 무기일 경우
								this_actionnext = ActionState.Melee;
								break;
							case 2:
								// 총기 무기일 경우
								this_actionnext = ActionState.Gun;
								break;
							case 3:
								// Knock Back
								this_actionnext = ActionState.Melee;
								break;
							case 4:
								// Critical
								this_actionnext = ActionState.Melee;
								break;
							}

							// When not already ready or attacking, the weapon is readied with the
							// rate-of-fire timer at 75% of rof; for example rof 0.8 starts
							// timing_rof at 0.6.
							if(this_actionsub != ActionStateSub.ReadyWeapon && this_actionsub != ActionStateSub.AttackWeapon) {
								this_actionsub		 = ActionStateSub.ReadyWeapon;
								num_shoot	= 0;
								timing_output = 0;
								timing_rof	= Master.Use.GIDW(num_weap).rof * 0.75f;
							}

							timing_input = 0;
							// The target is highlighted, the marker placed 5 units above it, and a
							// path started toward its position.
							ActivePointerIcon("Target");
							if(obj_target != null)		obj_target.SendMessage("DeActiveTarget");
							obj_target = obj_hitsave;
							if(obj_target != null)		obj_target.SendMessage("ActiveTarget");
							csManager.tr_marker.position = new Vector3(obj_target.transform.position.x, obj_target.transform.position.y + 5, obj_target.transform.position.z);
							target = obj_target.transform.position;
							SearchPath();
						}else {
							if(timing_doubleclick < 0.3f)	this_actionbefore = ActionState.Run;
						}
					}else if(obj_hitsave.tag == "TRADER") {
						// Traders are approached only while waiting to trade; TradeMove is the
						// approach sub-state before the trade opens.
						if(obj_hitsave.GetComponent<csTrader>().AI_state == csTrader.AIState.TradeWait) {
							// 다음 행동에 따른 분류
							if(this_actionnext == ActionState.Melee || this_actionnext == ActionState.Gun) {
								if(obj_target != null)		obj_target.SendMessage("DeActiveTarget");
								this_actionsub	= ActionStateSub.ReadyWeapon;
							}else if(this_actionnext == ActionState.ActiveObj || this_actionnext == ActionState.DropObj) {
								StopCoroutineD("ActiveObj_Co");
								StopCoroutineD("DropObj_Co");
								StopCoroutineD("BombInstall_Co");
								obj_target = null;
							}else if(this_actionnext == ActionState.Trade) {
								if(this_actionsub	== ActionStateSub.TradeWait) {
									if(obj_target != null)		obj_target.SendMessage("DeActiveTrade");
								}else {
									if(obj_target != null)		obj_target.SendMessage("DeActiveTarget");
								}
							}
							if(this_actionbefore == ActionState.Idle || this_actionbefore == ActionState.Walk) {
								switch(Master.GameData.num_contralstate) {
								case 2:
									this_actionbefore = ActionState.Walk;
									break;
								case 3:
									if(ok_run)		this_actionbefore = ActionState.Run;
									break;
								}
							}else if(this_actionbefore == ActionState.Run) {
								this_actionbefore = ActionState.Run;
							}

							this_actionnext = ActionState.Trade;
							this_actionsub	= ActionStateSub.TradeMove;
							ActivePointerIcon("Trade");
							if(obj_target != null)		obj_target.SendMessage("DeActiveTarget");
							obj_target = obj_hitsave;
							if(obj_target != null)		obj_target.SendMessage("ActiveTargetTrade");
							csManager.tr_marker.position = new Vector3(obj_target.transform.position.x, obj_target.transform.position.y + 5, obj_target.transform.position.z);
							target = obj_target.transform.position;
							SearchPath();
						}else {
							if(timing_doubleclick < 0.3f)	this_actionbefore = ActionState.Run;
						}
					}
					break;

				case 13:
					if(obj_target != obj_hitsave) {
						// 다음 행동에 따른 분류
						if(this_actionnext == ActionState.Melee || this_actionnext == ActionState.Gun) {
							if(obj_target != null)		obj_target.SendMessage("DeActiveTarget");
							this_actionsub	= ActionStateSub.ReadyWeapon;
						}else if(this_actionnext == ActionState.ActiveObj || this_actionnext == ActionState.DropObj) {
							StopCoroutineD("ActiveObj_Co");
							StopCoroutineD("DropObj_Co");
							StopCoroutineD("BombInstall_Co");
						}else if(this_actionnext == ActionState.Trade) {
							if(this_actionsub	== ActionStateSub.TradeWait) {
								if(obj_target != null)		obj_target.SendMessage("DeActiveTrade");
							}else {
								if(obj_target != null)		obj_target.SendMessage("DeActiveTarget");
							}
						}
						if(this_actionbefore == ActionState.Idle || this_actionbefore == ActionState.Walk) {
							switch(Master.GameData.num_contralstate) {
							case 2:
								this_actionbefore = ActionState.Walk;
								break;
							case 3:
								if(ok_run)		this_actionbefore = ActionState.Run;
								break;
							}
						}else if(this_actionbefore == ActionState.Run) {
							this_actionbefore = ActionState.Run;
						}

						this_actionnext = ActionState.DropObj;
						this_actionsub	= ActionStateSub.DropObjMove;

						obj_target = obj_hitsave;

						// Drop objects whose item has itemtype 6 show the Search marker; others
						// show GetItem.
						if(Master.Use.GID(obj_target.GetComponent<csDropObj>().num_myitem).itemtype != 6) {
							ActivePointerIcon("GetItem");
						}else {
							ActivePointerIcon("Search");
						}

						csManager.tr_marker.position = new Vector3(obj_target.transform.position.x, obj_target.transform.position.y + 5, obj_target.transform.position.z);
						target = obj_target.transform.position;
						SearchPath();
					}else {
						if(timing_doubleclick < 0.3f)	this_actionbefore = ActionState.Run;
					}
					break;

				case 12:
				case 15:
					if(obj_target != obj_hitsave) {
						// 다음 행동에 따른 분류
						if(this_actionnext == ActionState.Melee || this_actionnext == ActionState.Gun) {
							if(obj_target != null)		obj_target.SendMessage("DeActiveTarget");
							this_actionsub	= ActionStateSub.ReadyWeapon;
						}else if(this_actionnext == ActionState.ActiveObj || this_actionnext == ActionState.DropObj) {
							StopCoroutineD("ActiveObj_Co");
							StopCoroutineD("DropObj_Co");
							StopCoroutineD("BombInstall_Co");
						}else if(this_actionnext == ActionState.Trade) {
							if(this_actionsub	== ActionStateSub.TradeWait) {
								if(obj_target != null)		obj_target.SendMessage("DeActiveTrade");
							}else {
								if(obj_target != null)		obj_target.SendMessage("DeActiveTarget");
							}
						}
						if(this_actionbefore == ActionState.Idle || this_actionbefore == ActionState.Walk) {
							switch(Master.GameData.num_contralstate) {
							case 2:
								this_actionbefore = ActionState.Walk;
								break;
							case 3:
								if(ok_run)		this_actionbefore = ActionState.Run;
								break;
							}
						}else if(this_actionbefore == ActionState.Run) {
							this_actionbefore = ActionState.Run;
						}

						this_actionnext = ActionState.ActiveObj;
						this_actionsub	= ActionStateSub.ActiveObjMove;

						obj_target = obj_hitsave;

						// Active object type picks the marker: Box for 150, 153 and 156, Vending
						// for 151, Off for 154, 155, 157 and 158; any other type keeps the marker
						// already shown.
						switch(Master.Use.GIDA(obj_target.GetComponent<csActveObj>().num_myitem).type) {
						case 150:		ActivePointerIcon("Box");		break;
						case 151:		ActivePointerIcon("Vending");	break;
						case 153:		ActivePointerIcon("Box");		break;
						case 154:		ActivePointerIcon("Off");		break;
						case 155:		ActivePointerIcon("Off");		break;
						case 156:		ActivePointerIcon("Box");		break;
						case 157:		ActivePointerIcon("Off");		break;
						case 158:		ActivePointerIcon("Off");		break;
						}

						if(obj_target != null)		obj_target.SendMessage("ChoiceActive");
						csManager.tr_marker.position = new Vector3(obj_target.transform.position.x, obj_target.transform.position.y + 5, obj_target.transform.position.z);
						// Active objects are approached at their Front child rather than their
						// centre.
						target = obj_target.transform.Find("Front").position;
						SearchPath();
					}else {
						if(timing_doubleclick < 0.3f)	this_actionbefore = ActionState.Run;
					}
					break;
				}
			}else {
				// 다음 행동에 따른 분류
				if(this_actionnext == ActionState.Melee || this_actionnext == ActionState.Gun) {
					// Delay with no object clicked: the queued interaction is cancelled and the
					// queue becomes a move to vec_movepos.
					this_actionsub	= ActionStateSub.ReadyWeapon;
					if(obj_target != null)		obj_target.SendMessage("DeActiveTarget");
				}else if(this_actionnext == ActionState.ActiveObj || this_actionnext == ActionState.DropObj) {
					this_actionsub	= ActionStateSub.NoWeapon;
					StopCoroutineD("ActiveObj_Co");
					StopCoroutineD("DropObj_Co");
					StopCoroutineD("BombInstall_Co");
				}else if(this_actionnext == ActionState.Trade) {
					if(this_actionsub	== ActionStateSub.TradeWait) {
						if(obj_target != null)		obj_target.SendMessage("DeActiveTrade");
					}else {
						if(obj_target != null)		obj_target.SendMessage("DeActiveTarget");
					}
				}
				if(this_actionnext == ActionState.Idle || this_actionnext == ActionState.Walk) {
					if(timing_doubleclick < 0.3f) {
						this_actionnext		= ActionState.Run;
						this_actionbefore	= ActionState.Run;
					}else {
						switch(Master.GameData.num_contralstate) {
						case 2:
							this_actionnext		= ActionState.Walk;
							this_actionbefore	= ActionState.Walk;
							break;
						case 3:
							if(ok_run) {
								this_actionnext		= ActionState.Run;
								this_actionbefore	= ActionState.Run;
							}
							break;
						}
					}
				}else if(this_actionnext == ActionState.Run) {
					this_actionnext		= ActionState.Run;
					this_actionbefore	= ActionState.Run;
				}
				obj_target = null;
				if(this_actionnext == ActionState.Melee || this_actionnext == ActionState.Gun || this_actionnext == ActionState.ActiveObj || this_actionnext == ActionState.DropObj) {
					if(this_actionbefore == ActionState.Idle || this_actionbefore == ActionState.Walk) {
						if(timing_doubleclick < 0.3f) {
							this_actionnext		= ActionState.Run;
							this_actionbefore	= ActionState.Run;
						}else {
							switch(Master.GameData.num_contralstate) {
							case 2:
								this_actionnext		= ActionState.Walk;
								this_actionbefore	= ActionState.Walk;
								break;
							case 3:
								if(ok_run) {
									this_actionnext		= ActionState.Run;
									this_actionbefore	= ActionState.Run;
								}
								break;
							}
						}
					}else if(this_actionbefore == ActionState.Run) {
						this_actionnext		= ActionState.Run;
						this_actionbefore	= ActionState.Run;
					}
				}
				// The queued action ends up equal to this_actionbefore whatever the checks above
				// set, so after the delay the character moves in that mode.
				this_actionnext		= this_actionbefore;
				target				= vec_movepos;
				SearchPath();
				ActivePointerIcon("Locator");
				csManager.tr_marker.position = vec_movepos;
			}
			#endregion
			break;
		// Outside Delay the current action changes immediately.
		default:
			#region
			if(obj_hitsave != null) {
				switch(obj_hitsave.layer) {
				case 11:		// 적대 대상
					if(list_hit.Contains(obj_hitsave.tag)) {
						if(obj_target != obj_hitsave) {
							// 기존 행동에 따른 분류
							if(this_action == ActionState.Idle || this_action == ActionState.Walk) {
								switch(Master.GameData.num_contralstate) {
								case 2:
									this_actionbefore = ActionState.Walk;
									break;
								case 3:
									if(ok_run) {
										this_actionbefore = ActionState.Run;
									}
									break;

								}
							}else if(this_action == ActionState.Run) {
								this_actionbefore = ActionState.Run;
							}else if(this_action == ActionState.ActiveObj || this_action == ActionState.DropObj) {
								StopCoroutineD("ActiveObj_Co");
								StopCoroutineD("DropObj_Co");
								StopCoroutineD("BombInstall_Co");
								obj_target = null;
							}else if(this_action == ActionState.Trade) {
								if(this_actionsub	== ActionStateSub.TradeWait) {
									if(obj_target != null)		obj_target.SendMessage("DeActiveTrade");
								}else {
									if(obj_target != null)		obj_target.SendMessage("DeActiveTarget");
								}
								this_actionsub	= ActionStateSub.NoWeapon;
								this_action		= this_actionbefore;
							}else if(this_action == ActionState.Dress) {
								StopCoroutineD("DressUp_Co");
								this_action		= this_actionbefore;
							}
							if(this_actionbefore == ActionState.Idle || this_actionbefore == ActionState.Walk) {
								switch(Master.GameData.num_contralstate) {
								case 2:
									this_actionbefore = ActionState.Walk;
									break;
								case 3:
									if(ok_run) {
										this_actionbefore = ActionState.Run;
									}
									break;

								}
							}else if(this_actionbefore == ActionState.Run) {
								this_actionbefore = ActionState.Run;
							}

							string num_weap = Master.Use.CCDH("1").weaponslot[0];

							// Gun targets also zero MovingState so the character stops its walk
							// animation while aiming.
							switch(Master.Use.GIDW(num_weap).type) {
							case 1:
								// 근접 무기일 경우
								this_action = ActionState.Melee;
								break;
							case 2:
								// 총기 무기일 경우
								this_action = ActionState.Gun;
								ani_this.SetInteger("MovingState", 0);
								break;
							case 3:
								// Knock Back
								this_action = ActionState.Melee;
								break;
							case 4:
								// Critical
								this_action = ActionState.Melee;
								break;
							}

							this_actionsub		 = ActionStateSub.ReadyWeapon;
							// The weapon is drawn here if it is not already out.
							if(!ok_weapon) {
								num_shoot = 0;
								timing_output = 0;
								WeaponOutput();
							}
							ActivePointerIcon("Target");
							if(obj_target != null)		obj_target.SendMessage("DeActiveTarget");
							obj_target = obj_hitsave;
							// obj_hitsave was non-null on entry, so the new target needs no null
							// check.
							obj_target.SendMessage("ActiveTarget");
							csManager.tr_marker.position = new Vector3(obj_target.transform.position.x, obj_target.transform.position.y + 5, obj_target.transform.position.z);
							timing_targetcheck = 0;
							timing_nowmoving = 0;
							target = obj_target.transform.position;
							SearchPath();
						}else {
							if(timing_doubleclick < 0.3f)	this_actionbefore = ActionState.Run;
						}
					}else if(obj_hitsave.tag == "TRADER" && obj_hitsave.GetComponent<csTrader>().AI_state == csTrader.AIState.TradeWait) {
						if(obj_target != obj_hitsave) {
							// 기존 행동에 따른 분류
							if(this_action == ActionState.Idle || this_action == ActionState.Walk) {
								switch(Master.GameData.num_contralstate) {
								case 2:
									this_actionbefore = ActionState.Walk;
									break;
								case 3:
									if(ok_run) {
										this_actionbefore = ActionState.Run;
									}
									break;
								}
							}else if(this_action == ActionState.Run) {
								this_actionbefore = ActionState.Run;
							}else if(this_action == ActionState.ActiveObj || this_action == ActionState.DropObj) {
								StopCoroutineD("ActiveObj_Co");
								StopCoroutineD("DropObj_Co");
								StopCoroutineD("BombInstall_Co");
								obj_target = null;
							}else if(this_action == ActionState.Trade) {
								if(this_actionsub	== ActionStateSub.TradeWait) {
									if(obj_target != null)		obj_target.SendMessage("DeActiveTrade");
								}else {
									if(obj_target != null)		obj_target.SendMessage("DeActiveTarget");
								}
								this_actionsub	= ActionStateSub.NoWeapon;
								this_action		= this_actionbefore;
							}else if(this_action == ActionState.Dress) {
								StopCoroutineD("DressUp_Co");
								this_action		= this_actionbefore;
							}
							if(this_actionbefore == ActionState.Idle || this_actionbefore == ActionState.Walk) {
								switch(Master.GameData.num_contralstate) {
								case 2:
									this_actionbefore = ActionState.Walk;
									break;
								case 3:
									if(ok_run) {
										this_actionbefore = ActionState.Run;
									}
									break;
								}
							}else if(this_actionbefore == ActionState.Run) {
								this_actionbefore = ActionState.Run;
							}

							this_action		= ActionState.Trade;
							this_actionsub	= ActionStateSub.TradeMove;
							ActivePointerIcon("Trade");
							if(obj_target != null)		obj_target.SendMessage("DeActiveTarget");
							obj_target = obj_hitsave;
							if(obj_target != null)		obj_target.SendMessage("ActiveTargetTrade");
							csManager.tr_marker.position = new Vector3(obj_target.transform.position.x, obj_target.transform.position.y + 5, obj_target.transform.position.z);
							timing_targetcheck = 0;
							timing_nowmoving = 0;
							target = obj_target.transform.position;
							SearchPath();
						}else {
							if(timing_doubleclick < 0.3f)	this_actionbefore = ActionState.Run;
						}
					}
					break;
				case 13:
					if(obj_target != obj_hitsave) {
						// 기존 행동에 따른 분류
						if(this_action == ActionState.Idle || this_action == ActionState.Walk) {
							switch(Master.GameData.num_contralstate) {
							case 2:
								this_actionbefore = ActionState.Walk;
								break;
							case 3:
								if(ok_run) {
									this_actionbefore = ActionState.Run;
								}
								break;

							}
						}else if(this_action == ActionState.Run) {
							this_actionbefore = ActionState.Run;
						}else if(this_action == ActionState.Melee || this_action == ActionState.Gun) {
							this_actionsub	= ActionStateSub.ReadyWeapon;
							if(obj_target != null)		obj_target.SendMessage("DeActiveTarget");
						}else if(this_action == ActionState.ActiveObj || this_action == ActionState.DropObj) {
							StopCoroutineD("ActiveObj_Co");
							StopCoroutineD("DropObj_Co");
							StopCoroutineD("BombInstall_Co");
						}else if(this_action == ActionState.Trade) {
							if(this_actionsub	== ActionStateSub.TradeWait) {
								if(obj_target != null)		obj_target.SendMessage("DeActiveTrade");
							}else {
								if(obj_target != null)		obj_target.SendMessage("DeActiveTarget");
							}
							this_actionsub	= ActionStateSub.NoWeapon;
							this_action		= this_actionbefore;
						}else if(this_action == ActionState.Dress) {
							StopCoroutineD("DressUp_Co");
							this_action		= this_actionbefore;
						}
						if(this_actionbefore == ActionState.Idle || this_actionbefore == ActionState.Walk) {
							switch(Master.GameData.num_contralstate) {
							case 2:
								this_actionbefore = ActionState.Walk;
								break;
							case 3:
								if(ok_run) {
									this_actionbefore = ActionState.Run;
								}
								break;

							}
						}else if(this_actionbefore == ActionState.Run) {
							this_actionbefore = ActionState.Run;
						}

						this_action = ActionState.DropObj;
						this_actionsub	= ActionStateSub.DropObjMove;

						// MovingState 0 and num_shoot 0 clear walking and shooting before
						// approaching the item.
						ani_this.SetInteger("MovingState", 0);
						obj_target = obj_hitsave;
						num_shoot = 0;

						if(Master.Use.GID(obj_target.GetComponent<csDropObj>().num_myitem).itemtype != 6) {
							ActivePointerIcon("GetItem");
						}else {
							ActivePointerIcon("Search");
						}

						csManager.tr_marker.position = new Vector3(obj_target.transform.position.x, obj_target.transform.position.y + 5, obj_target.transform.position.z);
						timing_targetcheck = 0;
						timing_nowmoving = 0;
						target = obj_target.transform.position;
						SearchPath();
					}else {
						if(timing_doubleclick < 0.3f)	this_actionbefore = ActionState.Run;
					}
					break;
				case 12:
				case 15:
					if(obj_target != obj_hitsave) {
						// 기존 행동에 따른 분류
						if(this_action == ActionState.Idle || this_action == ActionState.Walk) {
							switch(Master.GameData.num_contralstate) {
							case 2:
								this_actionbefore = ActionState.Walk;
								break;
							case 3:
								if(ok_run) {
									this_actionbefore = ActionState.Run;
								}
								break;
							}
						}else if(this_action == ActionState.Run) {
							this_actionbefore = ActionState.Run;
						}else if(this_action == ActionState.Melee || this_action == ActionState.Gun) {
							this_actionsub		 = ActionStateSub.ReadyWeapon;
							if(obj_target != null)		obj_target.SendMessage("DeActiveTarget");
						}else if(this_action == ActionState.ActiveObj || this_action == ActionState.DropObj) {
							StopCoroutineD("ActiveObj_Co");
							StopCoroutineD("DropObj_Co");
							StopCoroutineD("BombInstall_Co");
						}else if(this_action == ActionState.Trade) {
							if(this_actionsub	== ActionStateSub.TradeWait) {
								if(obj_target != null)		obj_target.SendMessage("DeActiveTrade");
							}else {
								if(obj_target != null)		obj_target.SendMessage("DeActiveTarget");
							}
							this_actionsub	= ActionStateSub.NoWeapon;
							this_action		= this_actionbefore;
						}else if(this_action == ActionState.Dress) {
							StopCoroutineD("DressUp_Co");
							this_action		= this_actionbefore;
						}
						if(this_actionbefore == ActionState.Idle || this_actionbefore == ActionState.Walk) {
							switch(Master.GameData.num_contralstate) {
							case 2:
								this_actionbefore = ActionState.Walk;
								break;
							case 3:
								if(ok_run) {
									this_actionbefore = ActionState.Run;
								}
								break;

							}
						}else if(this_actionbefore == ActionState.Run) {
							this_actionbefore = ActionState.Run;
						}

						this_action = ActionState.ActiveObj;
						this_actionsub	= ActionStateSub.ActiveObjMove;

						ani_this.SetInteger("MovingState", 0);
						obj_target = obj_hitsave;
						num_shoot = 0;

						switch(Master.Use.GIDA(obj_target.GetComponent<csActveObj>().num_myitem).type) {
						case 150:		ActivePointerIcon("Box");		break;
						case 151:		ActivePointerIcon("Vending");	break;
						case 153:		ActivePointerIcon("Box");		break;
						case 154:		ActivePointerIcon("Off");		break;
						case 155:		ActivePointerIcon("Off");		break;
						case 156:		ActivePointerIcon("Box");		break;
						case 157:		ActivePointerIcon("Off");		break;
						case 158:		ActivePointerIcon("Off");		break;
						}

						if(obj_target != null)		obj_target.SendMessage("ChoiceActive");
						csManager.tr_marker.position = new Vector3(obj_target.transform.position.x, obj_target.transform.position.y + 5, obj_target.transform.position.z);
						timing_targetcheck = 0;
						timing_nowmoving = 0;
						target = obj_target.transform.Find("Front").position;
						SearchPath();
					}else {
						if(timing_doubleclick < 0.3f)	this_actionbefore = ActionState.Run;
					}
					break;
				}
			}else {
				// Plain move: the current interaction is cancelled and this_action falls back to
				// this_actionbefore.
				if(this_action == ActionState.Melee || this_action == ActionState.Gun) {
					if(obj_target != null)		obj_target.SendMessage("DeActiveTarget");
					this_actionsub	= ActionStateSub.ReadyWeapon;
					this_action		= this_actionbefore;
				}else if(this_action == ActionState.ActiveObj || this_action == ActionState.DropObj) {
					StopCoroutineD("ActiveObj_Co");
					StopCoroutineD("DropObj_Co");
					StopCoroutineD("BombInstall_Co");
					this_actionsub	= ActionStateSub.NoWeapon;
					this_action		= this_actionbefore;
				}else if(this_action == ActionState.Trade) {
					if(this_actionsub	== ActionStateSub.TradeWait) {
						if(obj_target != null)		obj_target.SendMessage("DeActiveTrade");
					}else {
						if(obj_target != null)		obj_target.SendMessage("DeActiveTarget");
					}
					this_actionsub	= ActionStateSub.NoWeapon;
					this_action		= this_actionbefore;
				}else if(this_action == ActionState.Dress) {
					StopCoroutineD("DressUp_Co");
					this_action		= this_actionbefore;
				}
				obj_target = null;
				num_shoot = 0;
				// Idle starts a path and takes Walk or Run from the control setting. Walk with
				// timing_doubleclick below 0.3 turns into Run without a new path, otherwise it
				// re-paths. Run re-paths. Other states get no path.
				switch(this_action) {
				case ActionState.Idle:
					target				= vec_movepos;
					SearchPath();
					switch(Master.GameData.num_contralstate) {
					case 2:
						this_action = ActionState.Walk;
						this_actionbefore = ActionState.Walk;
						break;
					case 3:
						if(ok_run) {
							this_action = ActionState.Run;
							this_actionbefore = ActionState.Run;
						}
						break;
					}
					break;
				case ActionState.Walk:
					if(timing_doubleclick < 0.3f) {
						this_action			= ActionState.Run;
						this_actionbefore	= ActionState.Run;
					}else {
						target				= vec_movepos;
						SearchPath();
					}
					break;
				case ActionState.Run:
					target				= vec_movepos;
					SearchPath();
					break;
				}
				timing_targetcheck = 0;
				timing_nowmoving = 0;
				// The Locator marker moves to the click only when timing_doubleclick is above 0.3;
				// with timing_doubleclick at 0.2 a Walk turns into Run and the marker stays where
				// it was.
				if(timing_doubleclick > 0.3f) {
					ActivePointerIcon("Locator");
					csManager.tr_marker.position = vec_movepos;
				}
			}
			#endregion
			break;
		}
		// Reset after every routing, so the next click's double-click test measures from here.
		timing_doubleclick		 = 0;
	}

	void InputContinue(Vector3 pos_input) {
		// Held button while walking or running: timing_targetcheck accumulates frame time and,
		// once above 0.2, the ground point under the cursor becomes the new target with a new path
		// and marker position. At 60 frames per second that is about every 13 frames.
		if(this_action == ActionState.Walk || this_action == ActionState.Run) {
			if(timing_targetcheck > 0.2f) {
				timing_targetcheck = 0;
				timing_nowmoving = 0;
				RaycastHit hit;
				if(Physics.Raycast(cam_main.ScreenPointToRay(pos_input), out hit, 100, 1 << 8)) {
					target = hit.point;
					SearchPath();															

					csManager.tr_marker.position = hit.point;
				}
			}else {
				timing_targetcheck += Time.deltaTime;
			}
		}
	}

	/// <summary>
	/// Returns true only when the UI camera ray hits a layer 5 collider tagged BACK within 100
	/// units, and false when cam_mainui is missing.
	/// </summary>
	bool InputCheck(Vector3 pos_input) {
		bool ok_return = false;

		if(cam_mainui != null) {
			RaycastHit hit;
			if(Physics.Raycast(cam_mainui.ScreenPointToRay(pos_input), out hit, 100, 1 << 5)) {
				if(hit.collider.CompareTag("BACK")) {
					ok_return = true;
				}
			}
		}

		return ok_return;
	}

	// 무기 출력&입력
	void InputWeaponHandOn() {
		// Draws the weapon unless in Delay, Sit or NoAction or already armed; leaving an object or
		// drop wait also drops the target and hides the marker.
		if(this_action != ActionState.Delay && this_action != ActionState.Sit && this_action != ActionState.NoAction && !ok_weapon) {
			if(this_actionsub == ActionStateSub.ActiveObjWait || this_actionsub == ActionStateSub.DropObjWait) {
				obj_target = null;
				ActivePointerIcon("PointerOff");
			}
			WeaponOutput();
		}
	}

	// 건리로더~
	void InputGunReload() {
		// Reload first leaves any object or drop wait.
		if(this_actionsub == ActionStateSub.ActiveObjWait || this_actionsub == ActionStateSub.DropObjWait) {
			obj_target = null;
			ActivePointerIcon("PointerOff");
		}
		GunReload();
	}

	void InputSitDownUp() {
		// 행동상태일 경우 행동하지 않기
		if(!(this_action == ActionState.Dead ||
			this_action == ActionState.NoAction || 
			this_action == ActionState.Delay)) {

			// 앉아있지 않았다면 기존 행동 취소
			if(this_action != ActionState.Sit) {
				// Attack and object interactions are cancelled and the target dropped before
				// sitting down.
				if(this_action == ActionState.Melee || this_action == ActionState.Gun) {
					this_actionsub	= ActionStateSub.ReadyWeapon;
					obj_target.SendMessage("DeActiveTarget");
				}else if(this_action == ActionState.ActiveObj || this_action == ActionState.DropObj) {
					StopCoroutineD("ActiveObj_Co");
					StopCoroutineD("DropObj_Co");
					StopCoroutineD("BombInstall_Co");
				}
				obj_target = null;
				ActivePointerIcon("PointerOff");
				SitDownUp();
			}else {
				SitDownUp();
			}
		}
	}

	// 퀵슬롯 무기 장착
	void InputQuickWeaponChange() {
		// The quick-slot and item handlers below play a cue sound where given and forward to the
		// matching inherited method.
		csManager.obj_this.SendMessage("ActiveAudio", message("WeaponChange", tr_this, true, false));
		QuickWeaponChange();
	}

	void InputQuickWeaponIn(object[] obj) {
		csManager.obj_this.SendMessage("ActiveAudio", message("WeaponQuick", tr_this, true, false));
		QuickWeaponIn(obj);
	}

	void InputWeaponQuickOut(int num_slot) {
		QuickWeaponOut(num_slot);
	}

	// 퀵슬롯 소비템 삽입
	void InputQuickUseIn(object[] obj) {
		csManager.obj_this.SendMessage("ActiveAudio", message("DropItem_1", tr_this, true, false));
		QuickUseIn(obj);
	}

	void InputQuickUseOut(int num_slot) {
		QuickUseOut(num_slot);
	}

	// 소비템 사용
	void InputUse(string num_item) {
		// 안내 문구
		if(Master.Use.GIDU(num_item).index >= 1 && Master.Use.GIDU(num_item).index < 11) {
			// Use text by item index: 1 to 10 and anything unlisted use text 168, 11 to 15 use
			// 167, 16 to 31 use 166, and index 40 shows nothing.
			csManager.obj_uiboss.SendMessage("ActiveSystemText", Master.Use.GetLocal(168) + ":" + Master.Use.GetLocal(Master.Use.GIDU(num_item).name));
		}else if(Master.Use.GIDU(num_item).index >= 11 && Master.Use.GIDU(num_item).index < 16) {
			csManager.obj_uiboss.SendMessage("ActiveSystemText", Master.Use.GetLocal(167) + ":" + Master.Use.GetLocal(Master.Use.GIDU(num_item).name));
		}else if(Master.Use.GIDU(num_item).index >= 16 && Master.Use.GIDU(num_item).index < 32) {
			csManager.obj_uiboss.SendMessage("ActiveSystemText", Master.Use.GetLocal(166) + ":" + Master.Use.GetLocal(Master.Use.GIDU(num_item).name));
		}else if(Master.Use.GIDU(num_item).index == 40) {
			// 40은 조건에서 제외
		}else {
			csManager.obj_uiboss.SendMessage("ActiveSystemText", Master.Use.GetLocal(168) + ":" + Master.Use.GetLocal(Master.Use.GIDU(num_item).name));
		}

		//사용
		if(Master.Use.GIDU(num_item).type != 102) {
			ActiveUse(num_item);
		}else {
			// Type 102 with lowtype 7 is used and then forces a mental break: stats are reset,
			// skill 401002 adds level × 2 to state_add, control stops, and the break lasts 15 × (1
			// − 0.003 × willpower) seconds, as in MentalBreak.
			if(Master.Use.GIDU(num_item).lowtype == 7) {
				// 담배면 멘탈 깎이게
				ActiveUse(num_item);
				Master.Use.CCDH("1").StateResetAll();
				if(Master.Use.GAI().ContainsKey("401002")) {
					Master.Use.CCDH("1").state_add += Master.Use.GAI()["401002"].level * 2;
				}
				SetStop();
				ok_mental = true;
				timing_mental = 15f * (1f - 0.003f * Master.Use.CCDH("1").state_willpower);
				csManager.obj_uiboss.SendMessage("ActiveMentalBreak");
				// Both branches refresh state and costume, so the achievement result affects only
				// the achievement itself.
				if(Master.Use.SetAchievement(402, 5, 0)) {
					Master.Use.CCDH("1").StateChange();
					Master.Use.CCDH("1").SetCostume(Master.Use.CCDH("1").usecostume);
				}else {
					Master.Use.CCDH("1").StateChange();
					Master.Use.CCDH("1").SetCostume(Master.Use.CCDH("1").usecostume);
				}
			}else {
				// 일반 자재류
				ActiveUse(num_item);
			}
		}
	}

	// 복장 변경
	void InputDressUp(string num_item) {
		// Restarts DressUp_Co with num_dressnext, so a second request replaces the first.
		StopCoroutineD("DressUp_Co");
		ActivePointerIcon("PointerOff");
		num_dressnext	= num_item;
		StartCoroutineD("DressUp_Co");
	}

	// 쓰레기 버리기
	void InputItemTrash(object[] obj) {
		csManager.obj_this.SendMessage("ActiveAudio", message("DropItem_0", tr_this, true, false));
		ItemTrash(obj);
	}

	// 아이템 버리기...
	void DropItem() {
		// The drop animation plays only when no weapon is out.
		if(!ok_weapon) {
			ani_this.SetTrigger("Drop_t");
		}
	}

	// 아이템 분해
	void InputItemDisassemble(string num_item) {
		// 인벤토리 아이템의 경우
		if(Master.Use.GID(num_item).itemtype == 1) {
			// Guns with rounds in the magazine go through GunUnLoad before disassembly; ItemMax
			// and ItemArray follow each inventory change so the limits apply at once.
			if(Master.Use.GIDW(num_item).maginammo > 0) {
				GunUnLoad(num_item);
				ItemMax();
				ItemArray();
			}
		}
		ItemDisassemble(num_item);
		ItemMax();
		ItemArray();
	}

	// 인스턴스 아이템 분해 (퀵슬롯에 장착시킴)
	void InputItemDisassembleInstance(string num_item) {
		// 인벤토리 아이템의 경우
		if(Master.Use.GID(num_item).itemtype == 1) {
			if(Master.Use.GIDW(num_item).maginammo > 0) {
				GunUnLoad(num_item);
				ItemMax();
				ItemArray();
			}
		}
		ItemDisassembleInstance(num_item);
		ItemMax();
		ItemArray();
	}

	// 일욜
	void BenchWork() {
		ani_this.SetTrigger("Work_t");
	}

	// 총알 빼기
	void InputUnLoad(string num_item) {
		csManager.obj_this.SendMessage("ActiveAudio", message("WeaponUnload", tr_this, true, false));
		GunUnLoad(num_item);
		ItemMax();
		ItemArray();
	}

	/*** 떨어진 거 확인 ***/
	// 아이템 먹는 경우
	void GetDropObj(string num_item) {
		// Picking up a drop object: types 1 to 3 go to the inventory with a system text, and
		// ItemMax then applies the quick-slot, count and weight limits. Type 6 is a journal entry
		// that is read and then deleted rather than kept.
		csManager.obj_this.SendMessage("ActiveAudio", message("GetItem", tr_this, true, false));
		ActivePointerIcon("PointerOff");
		switch(Master.Use.GID(num_item).itemtype) {
		case 1:
			csManager.obj_uiboss.SendMessage("ActiveSystemText", Master.Use.GetLocal(551) + ":" + Master.Use.GetLocal(Master.Use.GIDW(num_item).name));
			ItemGet(num_item);
			ItemMax();
			ItemArray();
			break;
		case 2:
			csManager.obj_uiboss.SendMessage("ActiveSystemText", Master.Use.GetLocal(551) + ":" + Master.Use.GetLocal(Master.Use.GIDU(num_item).name) + " " + Master.Use.GIDU(num_item).amount.ToString());
			ItemGet(num_item);
			ItemMax();
			ItemArray();
			break;
		case 3:
			csManager.obj_uiboss.SendMessage("ActiveSystemText", Master.Use.GetLocal(551) + ":" + Master.Use.GetLocal(Master.Use.GIDC(num_item).name));
			ItemGet(num_item);
			ItemMax();
			ItemArray();
			break;
		case 6:
			// Journal number to follow-up: most entries start a mission and show its title; pairs
			// and triples start theirs only once every listed entry is known in GJI, some also
			// need a mission known in GMI, and a few send analytics, a cutscene, music or a UI
			// update.
			Master.GameData.JournalInit(Master.Use.GIDJ(num_item).num);
			switch(Master.Use.GIDJ(num_item).num) {
			case 302001:			// 무시파 회사 쪽지
				Master.GameData.MissionInit(501002);
				csManager.obj_uiboss.SendMessage("MissionTitle", message(501002, true));
				csManager.obj_this.SendMessage("SendCustomAnalystics", "MyCompany");
				break;

			case 302007:			// 제작 관련 서류들 나오는게 301021~301033
			case 302008:
				if(Master.Use.GJI().ContainsKey("302007") && Master.Use.GJI().ContainsKey("302008")) {
					Master.GameData.MissionInit(501003);
					csManager.obj_uiboss.SendMessage("MissionTitle", message(501003, true));
				}
				break;

			case 308018:			// 캠핑카 쪽지
				csManager.obj_this.SendMessage("CutSceneActive", 301015);			// 시네마틱 커트씬 출력
				Master.GameData.MissionInit(501005);
				csManager.obj_uiboss.SendMessage("MissionTitle", message(501005, true));
				csManager.obj_this.SendMessage("SendCustomAnalystics", "MyHome");
				break;

			case 302022:			// 병원 80,81,89,90,91
				Master.GameData.MissionInit(501007);
				csManager.obj_uiboss.SendMessage("MissionTitle", message(501007, true));
				csManager.obj_this.SendMessage("SendCustomAnalystics", "Hospitel");
				break;

			case 303004:			// 신본부본부장 쪽지
				Master.GameData.MissionInit(501008);
				csManager.obj_uiboss.SendMessage("MissionTitle", message(501008, true));
				csManager.obj_this.SendMessage("SendCustomAnalystics", "Refuge");
				break;

			case 302028:			// 남자집 19, 20
				Master.GameData.MissionInit(501009);
				csManager.obj_uiboss.SendMessage("MissionTitle", message(501009, true));
				csManager.obj_this.SendMessage("SendCustomAnalystics", "Hermitage");
				break;

			case 303014:			// 모텔 92, 93, 95, 96
				Master.GameData.MissionInit(501012);
				csManager.obj_uiboss.SendMessage("MissionTitle", message(501012, true));
				csManager.obj_this.SendMessage("SendCustomAnalystics", "Motel");
				break;

			case 302034:			// 북쪽지부 17, 18
				Master.GameData.MissionInit(501014);
				csManager.obj_uiboss.SendMessage("MissionTitle", message(501014, true));
				csManager.obj_this.SendMessage("SendCustomAnalystics", "North");
				break;

			case 302037:			// 마굴 26, 27
				Master.GameData.MissionInit(501015);
				csManager.obj_uiboss.SendMessage("MissionTitle", message(501015, true));
				break;

			case 303018:			// 벙커 69, 70, 71
				Master.GameData.MissionInit(501016);
				csManager.obj_uiboss.SendMessage("MissionTitle", message(501016, true));
				csManager.obj_this.SendMessage("SendCustomAnalystics", "FindBunker");
				break;

			case 302040:			// 총기 슈퍼마켓 37, 38, 39
				Master.GameData.MissionInit(501018);
				csManager.obj_uiboss.SendMessage("MissionTitle", message(501018, true));
				break;

			case 303020:			// 자유 방어단 89,90,91
				Master.GameData.MissionInit(501021);
				csManager.obj_uiboss.SendMessage("MissionTitle", message(501021, true));
				break;

			case 308039:			// 현재 메모
			case 308044:
			case 308045:
				csManager.obj_uiboss.SendMessage("PlayerMissionSubUpdate");
				break;

			case 303017:			//베이스 습격 이벤트
				// 습격 아이템을 넣는다.
				csManager.buildinginfo.building.transform.Find("Eff");
				// Spawns instances at two fixed base positions, each with a dust effect created
				// 500 units below the point, plus a sound.
				csManager.buildinginfo.building.SendMessage("InstanceGen", message(1, 5, 0, 2, new Vector3(1.46f, 0f, 14.98f), Vector3.zero));
				Instantiate(csBank.Eff_Bank["Dust_0"], new Vector3(1.46f, 0, 14.98f) - new Vector3(0, 500f, 0), Quaternion.identity);
				csManager.buildinginfo.building.SendMessage("InstanceGen", message(1, 5, 0, 2, new Vector3(13.71f, 0f, 24.37f), Vector3.zero));
				Instantiate(csBank.Eff_Bank["Dust_0"], new Vector3(13.71f, 0, 24.37f) - new Vector3(0, 500f, 0), Quaternion.identity);
				csManager.obj_this.SendMessage("ActiveAudio", message("House_4", tr_this, true, false));
				break;

			case 302045:			// 검열교전소 94, 95, 96
				Master.GameData.MissionInit(501023);
				csManager.obj_uiboss.SendMessage("MissionTitle", message(501023, true));
				break;

			case 303023:			// 교회 96,97,98,99,100
				Master.GameData.MissionInit(501024);
				csManager.obj_uiboss.SendMessage("MissionTitle", message(501024, true));
				csManager.obj_this.SendMessage("SendCustomAnalystics", "Church");
				break;

			case 303025:			// 폐손님 전용 (발명가의 실험기록)
			case 308062:
				if(Master.Use.GJI().ContainsKey("303025") && Master.Use.GJI().ContainsKey("308062")) {
					Master.GameData.MissionInit(501031);
					csManager.obj_uiboss.SendMessage("MissionTitle", message(501031, true));
				}
				break;

			case 302056:		//G.O.O.G 서류
			case 302057:
			case 302058:
				if(Master.Use.GJI().ContainsKey("302056") && Master.Use.GJI().ContainsKey("302057") && Master.Use.GJI().ContainsKey("302058") && Master.Use.GMI().ContainsKey("501033")) {
					csManager.obj_this.SendMessage("CutSceneActive", 308069);
				}
				break;

			case 308070:			// 철사다리(304-05)
				Master.GameData.MissionInit(501035);
				csManager.obj_uiboss.SendMessage("MissionTitle", message(501035, true));
				break;

			case 302062:			// 땅굴 서류
				Master.GameData.MissionInit(501036);
				csManager.obj_uiboss.SendMessage("MissionTitle", message(501036, true));
				break;

			case 302063:			// 연구부장 증언록
				Master.GameData.MissionInit(501037);
				csManager.obj_uiboss.SendMessage("MissionTitle", message(501037, true));
				break;

			case 308074:		// 개발실험실 302번방 바닥에 보고서&편물
				// 308074 starts 501038, and also 501039 when 308063 and 308068 are already known;
				// 308063 and 308068 start 501039 only when 501038 is known and both are found, so
				// the order of finding does not matter.
				if(Master.Use.GJI().ContainsKey("308063") && Master.Use.GJI().ContainsKey("308068")) {
					Master.GameData.MissionInit(501038);
					Master.GameData.MissionInit(501039);
					csManager.obj_uiboss.SendMessage("MissionTitle", message(501039, true));
					csManager.obj_this.SendMessage("SendCustomAnalystics", "LaboIn");
				}else {
					Master.GameData.MissionInit(501038);
					csManager.obj_uiboss.SendMessage("MissionTitle", message(501038, true));
				}
				break;

			case 308063:
			case 308068:
				if(Master.Use.GMI().ContainsKey("501038") && Master.Use.GJI().ContainsKey("308063") && Master.Use.GJI().ContainsKey("308068")) {
					Master.GameData.MissionInit(501039);
					csManager.obj_uiboss.SendMessage("MissionTitle", message(501039, true));
					csManager.obj_this.SendMessage("SendCustomAnalystics", "LaboEnd");
				}
				csManager.obj_uiboss.SendMessage("PlayerMissionSubUpdate");
				break;

			case 303031:			// 고속도로 이벤트
				Master.GameData.MissionInit(501049);
				csManager.obj_uiboss.SendMessage("MissionTitle", message(501049, true));
				csManager.obj_this.SendMessage("ActiveMusic", message("Event", 1));
				break;

			case 302072:			// 지하공장까는 키드이기 쪽지
				Master.GameData.MissionInit(501052);
				csManager.obj_uiboss.SendMessage("MissionTitle", message(501052, true));
				break;

			case 303035:			// 개발실험실 상어운놀이
				Master.GameData.MissionInit(501056);
				csManager.obj_uiboss.SendMessage("MissionTitle", message(501056, true));
				break;
			}
			// After any journal, the journal UI is refreshed, 100 experience granted and an
			// achievement checked; the journal's type 302 to 307 selects one more achievement.
			csManager.obj_uiboss.SendMessage("JournalUpdate");
			csManager.obj_uiboss.SendMessage("JournalListReset");
			csManager.obj_uiboss.SendMessage("JournalList", Master.Use.GIDJ(num_item).num);
			csManager.obj_uiboss.SendMessage("ActiveSystemText", Master.Use.GetLocal(551) + ":[32ff32]" + Master.Use.GetJournalLocal(Master.Use.GetJournal(Master.Use.GIDJ(num_item).num).titlesub) + "[-]");
			
			// 경험치 추가
			GetExp(100);
			csManager.obj_uiboss.SendMessage("ActiveSystemText", Master.Use.GetLocal(552) + "+100");

			// 일기쓰기 도전과제
			if(Master.Use.SetAchievement(401, 6, 0)) {
				Master.Use.CCDH("1").StateChange();
				Master.Use.CCDH("1").SetCostume(Master.Use.CCDH("1").usecostume);
			}

			switch(Master.Use.GetJournal(Master.Use.GIDJ(num_item).num).type) {
			case 302:
				// 서바이벌-일기 획득 여부에 따른 도전과제
				if(Master.Use.SetAchievement(401, 7, 0)) {
					Master.Use.CCDH("1").StateChange();
					Master.Use.CCDH("1").SetCostume(Master.Use.CCDH("1").usecostume);
				}
				break;
			case 303:
				// 미스터리-일기 획득 여부에 따른 도전과제
				if(Master.Use.SetAchievement(401, 8, 0)) {
					Master.Use.CCDH("1").StateChange();
					Master.Use.CCDH("1").SetCostume(Master.Use.CCDH("1").usecostume);
				}
				break;
			case 304:
				// 로맨스-일기 획득 여부에 따른 도전과제
				if(Master.Use.SetAchievement(401, 9, 0)) {
					Master.Use.CCDH("1").StateChange();
					Master.Use.CCDH("1").SetCostume(Master.Use.CCDH("1").usecostume);
				}
				break;
			case 305:
				// 판타지-일기 획득 여부에 따른 도전과제
				if(Master.Use.SetAchievement(401, 10, 0)) {
					Master.Use.CCDH("1").StateChange();
					Master.Use.CCDH("1").SetCostume(Master.Use.CCDH("1").usecostume);
				}
				break;
			case 306:
				// 호러-일기 획득 여부에 따른 도전과제
				if(Master.Use.SetAchievement(401, 11, 0)) {
					Master.Use.CCDH("1").StateChange();
					Master.Use.CCDH("1").SetCostume(Master.Use.CCDH("1").usecostume);
				}
				break;
			case 307:
				// 대체역사-일기 획득 여부에 따른 도전과제
				if(Master.Use.SetAchievement(401, 12, 0)) {
					Master.Use.CCDH("1").StateChange();
					Master.Use.CCDH("1").SetCostume(Master.Use.CCDH("1").usecostume);
				}
				break;
			}

			// The journal item is deleted once read.
			Master.Use.GIDR(num_item);
			break;
		}
	}

	// 광고 얻기(아이템 받는 것으로 처리)
	void GetAdObj(string num_item) {
		// Same announce-and-add as the inventory branch of GetDropObj without a marker change;
		// GetBoxObj matches it and GetTradeItem differs only by playing no sound.
		csManager.obj_this.SendMessage("ActiveAudio", message("GetItem", tr_this, true, false));
		switch(Master.Use.GID(num_item).itemtype) {
		case 1:
			csManager.obj_uiboss.SendMessage("ActiveSystemText", Master.Use.GetLocal(551) + ":" + Master.Use.GetLocal(Master.Use.GIDW(num_item).name));
			break;
		case 2:
			csManager.obj_uiboss.SendMessage("ActiveSystemText", Master.Use.GetLocal(551) + ":" + Master.Use.GetLocal(Master.Use.GIDU(num_item).name) + " " + Master.Use.GIDU(num_item).amount.ToString());
			break;
		case 3:
			csManager.obj_uiboss.SendMessage("ActiveSystemText", Master.Use.GetLocal(551) + ":" + Master.Use.GetLocal(Master.Use.GIDC(num_item).name));
			break;
		}
		ItemGet(num_item);
		ItemMax();
		ItemArray();
	}

	// 획득 창고로 들어가는 거
	void GetBoxObj(string num_item) {
		csManager.obj_this.SendMessage("ActiveAudio", message("GetItem", tr_this, true, false));
		switch(Master.Use.GID(num_item).itemtype) {
		case 1:
			csManager.obj_uiboss.SendMessage("ActiveSystemText", Master.Use.GetLocal(551) + ":" + Master.Use.GetLocal(Master.Use.GIDW(num_item).name));
			break;
		case 2:
			csManager.obj_uiboss.SendMessage("ActiveSystemText", Master.Use.GetLocal(551) + ":" + Master.Use.GetLocal(Master.Use.GIDU(num_item).name) + " " + Master.Use.GIDU(num_item).amount.ToString());
			break;
		case 3:
			csManager.obj_uiboss.SendMessage("ActiveSystemText", Master.Use.GetLocal(551) + ":" + Master.Use.GetLocal(Master.Use.GIDC(num_item).name));
			break;
		}
		ItemGet(num_item);
		ItemMax();
		ItemArray();
	}

	// 거래중 얻음
	void GetTradeItem(string num_item) {
		switch(Master.Use.GID(num_item).itemtype) {
		case 1:
			csManager.obj_uiboss.SendMessage("ActiveSystemText", Master.Use.GetLocal(551) + ":" + Master.Use.GetLocal(Master.Use.GIDW(num_item).name));
			break;
		case 2:
			csManager.obj_uiboss.SendMessage("ActiveSystemText", Master.Use.GetLocal(551) + ":" + Master.Use.GetLocal(Master.Use.GIDU(num_item).name) + " " + Master.Use.GIDU(num_item).amount.ToString());
			break;
		case 3:
			csManager.obj_uiboss.SendMessage("ActiveSystemText", Master.Use.GetLocal(551) + ":" + Master.Use.GetLocal(Master.Use.GIDC(num_item).name));
			break;
		}
		ItemGet(num_item);
		ItemMax();
		ItemArray();
	}

	//인벤 확인(개수 및 무게)
	void ItemMax() {
		// Enforces three inventory limits in order, dropping items through ItemTrash with a system
		// text. Capacity is the worn costume's carrymax, or 20 when GID finds no costume. Too many
		// quick-slot items drops one; more items than capacity drops one; then weight is reduced
		// in a loop until WeightCal is within weightmax.
		int num_listmax = 20;

		if(Master.Use.GID(Master.Use.CCDH("1").usecostume) != null) {
			num_listmax = Master.Use.GIDC(Master.Use.CCDH("1").usecostume).carrymax;
		}

		int num_quicksize = 0;
		// Quick slots from capacity: below 4 gives 1, 4–6 gives 2, 7–8 gives 3, 9–11 gives 4,
		// 12–13 gives 5, 14–16 gives 6, 17–18 gives 7, 19 and up gives 8. For example carrymax 10
		// allows 4.
		if(num_listmax < 4) {
			num_quicksize = 1;
		}else if(num_listmax >= 4 && num_listmax < 7) {
			num_quicksize = 2;
		}else if(num_listmax >= 7 && num_listmax < 9) {
			num_quicksize = 3;
		}else if(num_listmax >= 9 && num_listmax < 12) {
			num_quicksize = 4;
		}else if(num_listmax >= 12 && num_listmax < 14) {
			num_quicksize = 5;
		}else if(num_listmax >= 14 && num_listmax < 17) {
			num_quicksize = 6;
		}else if(num_listmax >= 17 && num_listmax < 19) {
			num_quicksize = 7;
		}else if(num_listmax >= 19) {
			num_quicksize = 8;
		}

		int num_qcount = 0;
		for(int i = 0; i < Master.Use.CCDH("1").carryitem.Count; i ++) {
			if(Master.Use.GetInvenSlot(Master.Use.CCDH("1").carryitem[i]) == 2) {
				num_qcount ++;
			}
		}
		if(num_quicksize < num_qcount) {
			string num_drop = string.Empty;
			// Scans from the end, so the most recently added quick-slot item is the one dropped.
			for(int i = Master.Use.CCDH("1").carryitem.Count - 1; i >= 0; i --) {
				if(Master.Use.GetInvenSlot(Master.Use.CCDH("1").carryitem[i]) == 2) {
					num_drop = Master.Use.CCDH("1").carryitem[i];
					break;
				}
			}
			switch(Master.Use.GID(num_drop).itemtype) {
			case 1:
				ItemTrash(message(num_drop, 1, true));
				csManager.obj_uiboss.SendMessage("ActiveSystemText", Master.Use.GetLocal(550) + ":" + Master.Use.GetLocal(Master.Use.GIDW(num_drop).name));
				break;
			case 2:
				ItemTrash(message(num_drop, Master.Use.GIDU(num_drop).amount, true));
				csManager.obj_uiboss.SendMessage("ActiveSystemText", Master.Use.GetLocal(550) + ":" + Master.Use.GetLocal(Master.Use.GIDU(num_drop).name) + " " + Master.Use.GIDU(num_drop).amount.ToString());
				break;
			case 3:
				ItemTrash(message(num_drop, 1, true));
				csManager.obj_uiboss.SendMessage("ActiveSystemText", Master.Use.GetLocal(550) + ":" + Master.Use.GetLocal(Master.Use.GIDC(num_drop).name));
				break;
			}
		}

		if(Master.Use.CCDH("1").CarryCount() > num_listmax) {
			// Count over capacity: the last carried item is dropped, stacks at their full amount.
			string num_drop = Master.Use.CCDH("1").carryitem[Master.Use.CCDH("1").carryitem.Count - 1];
			switch(Master.Use.GID(num_drop).itemtype) {
			case 1:
				ItemTrash(message(num_drop, 1, true));
				csManager.obj_uiboss.SendMessage("ActiveSystemText", Master.Use.GetLocal(550) + ":" + Master.Use.GetLocal(Master.Use.GIDW(num_drop).name));
				break;
			case 2:
				ItemTrash(message(num_drop, Master.Use.GIDU(num_drop).amount, true));
				csManager.obj_uiboss.SendMessage("ActiveSystemText", Master.Use.GetLocal(550) + ":" + Master.Use.GetLocal(Master.Use.GIDU(num_drop).name) + " " + Master.Use.GIDU(num_drop).amount.ToString());
				break;
			case 3:
				ItemTrash(message(num_drop, 1, true));
				csManager.obj_uiboss.SendMessage("ActiveSystemText", Master.Use.GetLocal(550) + ":" + Master.Use.GetLocal(Master.Use.GIDC(num_drop).name));
				break;
			}
		}

		while(true) {
			float num_last = Master.Use.CCDH("1").WeightCal();
			if(num_last <= Master.Use.CCDH("1").weightmax)		break;

			string num_drop = string.Empty;
			int num_logcount = Master.Use.CCDH("1").carryitem.Count;
			// Looks from the end for the first droppable item: not the worn costume, and either a
			// weapon, clothing, or a consumable with amount above 0.
			for(int i = 0; i < num_logcount; i ++) {
				num_drop = Master.Use.CCDH("1").carryitem[Master.Use.CCDH("1").carryitem.Count - (1 + i)];
				if(Master.Use.CCDH("1").usecostume != num_drop) {
					int num_droptype = Master.Use.GID(num_drop).itemtype;
					if(num_droptype == 1 || num_droptype == 3)		break;
					if(num_droptype == 2 && Master.Use.GIDU(num_drop).amount != 0)		break;
				}
			}
			switch(Master.Use.GID(num_drop).itemtype) {
			case 1:
				ItemTrash(message(num_drop, 1, true));
				csManager.obj_uiboss.SendMessage("ActiveSystemText", Master.Use.GetLocal(549) + ":" + Master.Use.GetLocal(Master.Use.GIDW(num_drop).name));
				break;
			case 2:
				// Consumables drop only as many units as the excess needs: ceil(excess / unit
				// weight). Example: 2.5 over with unit weight 1 gives 3; a stack of 5 keeps 2 and
				// a new item of 3 is trashed, while a stack of 3 or fewer is trashed whole.
				int num_count = Mathf.CeilToInt((num_last - Master.Use.CCDH("1").weightmax) / Master.Use.GIDU(num_drop).weight);
				if(Master.Use.GIDU(num_drop).amount > num_count) {
					Master.Use.GIDU(num_drop).amount -= num_count;
					string num_temp = Master.GameData.NewItem(2, v3s, v3s, Master.Use.GIDU(num_drop).index, num_count);
					ItemTrash(message(num_temp, num_count, false));
					csManager.obj_uiboss.SendMessage("ActiveSystemText", Master.Use.GetLocal(549) + ":" + Master.Use.GetLocal(Master.Use.GIDU(num_temp).name) + " " + num_count.ToString());
				}else {
					ItemTrash(message(num_drop, num_count, true));
					csManager.obj_uiboss.SendMessage("ActiveSystemText", Master.Use.GetLocal(549) + ":" + Master.Use.GetLocal(Master.Use.GIDU(num_drop).name) + " " + num_count.ToString());
				}
				break;
			case 3:
				ItemTrash(message(num_drop, 1, true));
				csManager.obj_uiboss.SendMessage("ActiveSystemText", Master.Use.GetLocal(549) + ":" + Master.Use.GetLocal(Master.Use.GIDC(num_drop).name));
				break;
			}
		}
	}

	/// <summary>
	/// 상호작용 오브젝트 클릭에 따른 인터페이스 오픈
	/// </summary>
	/// <param name="num_item">상호작용 오브젝트의 유니크 번호</param>
	void GetActiveObj(string num_item) {
		// Opens the UI for the active object; type 153 also gives buff 11 at level 3 and type 156
		// at level 1.
		csManager.obj_uiboss.SendMessage("ActiveOpen", num_item);
		switch(Master.Use.GIDA(num_item).type) {
		case 153:		// 총기거치대
			Master.Use.CCDH("1").GetBuff(11, 3);		// 건몰지 3
			break;
		case 156:		// 탄거치대
			Master.Use.CCDH("1").GetBuff(11, 1);		// 건몰지 1
			break;
		}
	}

	// 창을 닫을 경우
	void CloseActiveObj() {
		// Closing the object window notifies the target, drops it and clears the sub-state;
		// without a target only the marker is hidden.
		ActivePointerIcon("PointerOff");
		if(obj_target != null) {
			obj_target.SendMessage("CloseActive", SendMessageOptions.DontRequireReceiver);
			obj_target = null;
			this_actionsub = ActionStateSub.NoWeapon;
		}
	}

	void CloseActiveObjBox() {
		// Same as CloseActiveObj but only while waiting at an active object, and the sub-state is
		// cleared even without a target.
		if(this_actionsub == ActionStateSub.ActiveObjWait) {
			ActivePointerIcon("PointerOff");
			if(obj_target != null) {
				obj_target.SendMessage("CloseActive", SendMessageOptions.DontRequireReceiver);
				obj_target = null;
			}
			obj_target = null;
			this_actionsub = ActionStateSub.NoWeapon;
		}
	}

	void ActiveTrade(object[] obj) {
		csManager.obj_uiboss.SendMessage("TradeOpen", obj);
	}

	void DeActiveTrade() {
		// DeActiveTrade closes only the UI side; CloseTrade notifies the target and drops it
		// instead. Both return to Idle.
		this_action			= ActionState.Idle;
		csManager.obj_uiboss.SendMessage("TradeClose");
	}

	void CloseTrade() {
		this_action			= ActionState.Idle;
		obj_target.SendMessage("DeActiveTrade");
		obj_target			= null;
	}

	// 플래쉬 확인
	void ActiveFlash() {
	}

	// 폭탄 신호 받기
	void FindSignal(GameObject obj_bomb) {

	}

	// 폭탄 찾기
	void FindBomb(GameObject obj_bomb) {

	}

	/// <summary>
	/// 내 캐릭터가 공격당한 상황 - csHuman에서 받아옴
	/// </summary>
	void AttackHit(object[] obj) {
		// Incoming hit: obj[0] is the kind (Hand, Melee, Gun or Miss), obj[2] the attacker's
		// weapon id or an empty string, obj[3] the float damage and obj[4] a bool read by
		// WoundAndAgrre. A fixed player name or a Miss skips damage, and Miss shows text 1339.
		string num_weap = (string)obj[0];

		if(Master.Use.GetPI().name != "테스트!TEST!" && num_weap != "Miss") {
		float num_damage = (float)obj[3];

		// 근접, 건별, 핸드에 따라 관통도 계산
		switch(num_weap) {
		case "Hand":
			// Costume resistance applies while the costume has durability left: Hand and Melee use
			// meleereg, Gun uses gunreg. Example: 20 damage with gunreg 0.3 becomes 14.
			if(Master.Use.GIDC(Master.Use.CCDH("1").usecostume).durathis > 0.0001f) {
				num_damage *= (1f - Master.Use.GIDC(Master.Use.CCDH("1").usecostume).meleereg);
			}
			if(Master.Use.SetAchievement(402, 8, 0)) {
				Master.Use.CCDH("1").StateChange();
				Master.Use.CCDH("1").SetCostume(Master.Use.CCDH("1").usecostume);
			}
			break;
		case "Melee":
			if(Master.Use.GIDC(Master.Use.CCDH("1").usecostume).durathis > 0.0001f) {
				num_damage *= (1f - Master.Use.GIDC(Master.Use.CCDH("1").usecostume).meleereg);
			}
			if(Master.Use.SetAchievement(402, 9, 0)) {
				Master.Use.CCDH("1").StateChange();
				Master.Use.CCDH("1").SetCostume(Master.Use.CCDH("1").usecostume);
			}
			break;
		case "Gun":
			if(Master.Use.GIDC(Master.Use.CCDH("1").usecostume).durathis > 0.0001f) {
				num_damage *= (1f - Master.Use.GIDC(Master.Use.CCDH("1").usecostume).gunreg);
			}
			if(Master.Use.SetAchievement(402, 10, 0)) {
				Master.Use.CCDH("1").StateChange();
				Master.Use.CCDH("1").SetCostume(Master.Use.CCDH("1").usecostume);
			}
			break;
		}

		// The reduced damage is written back into obj so AttackHitCostume, AttackHitReal and
		// WoundAndAgrre use it.
		obj[3] = num_damage;
		AttackHitCostume(obj);
		// Buff 10 absorbs the hit: no real damage, UI hit or experience.
		if(!Master.Use.CCDH("1").ActiveBuff(10)) {		// 경건모드일 경우 넘기기
			AttackHitReal(obj);
			if(this_action != ActionState.Dead)		csManager.obj_uiboss.SendMessage("ActiveHit", num_damage);
			// Damage taken also gives experience, rounded: 14 damage × 0.2 = 2.8, giving 3.
			int num_exp = Mathf.RoundToInt(num_damage * 0.2f);
			if(num_exp > 0) {
				GetExp(num_exp);
				num_battleexp += num_exp;
			}
		}
		}else {
			if(num_weap == "Miss") {
				ActiveText(Master.Use.GetLocal(1339));
			}
		}
		// Any hit, a miss included, ends a waiting trade.
		if(this_action == ActionState.Trade && this_actionsub == ActionStateSub.TradeWait) {
			DeActiveTrade();
		}
		// A seated character stands up instead of being wounded; otherwise a named weapon leads to
		// WoundAndAgrre.
		if(this_action != ActionState.Dead && this_action != ActionState.NoAction) {
			if(this_action == ActionState.Sit) {
				InputSitDownUp();
			}else if((string) obj[2] != string.Empty) {
				WoundAndAgrre(obj);
			}
		}
	}

	// 상처 만들고 대상 타고가기.
	void WoundAndAgrre(object[] obj) {
		// Chooses between a wound and a small hit reaction. Each weapon lowtype has a chance:
		// Range(0, 100) above N passes for 99 − N of 100 values, e.g. above 85 passes 14 of 100.
		// When obj[4] is true, a second 14 in 100 roll can also pass. Without a wound, damage
		// above 5 gives AttackSmall. Bomb always wounds; Miss does nothing.
		bool ok_ap = false;
		string num_weap = (string)obj[0];
		string num_gun = (string)obj[2];
		if(num_gun != "Bomb" && num_weap != "Miss") {
			bool ok_con = (bool)obj[4];
			float num_damagereal = (float)obj[3];
			switch(Master.Use.GIDW(num_gun).type) {
			case 1:
				//근접무기
				switch(Master.Use.GIDW(num_gun).lowtype) {
				case 1:		//목봉
					if(UnityEngine.Random.Range(0, 100) > 85)	ok_ap = true;
					break;
				case 2:		//석궁
					if(UnityEngine.Random.Range(0, 100) > 70)	ok_ap = true;
					break;
				case 3:		//스턴봉
					if(UnityEngine.Random.Range(0, 100) > 60)	ok_ap = true;
					break;
				}
				break;
			case 2:
				//총기
				switch(Master.Use.GIDW(num_gun).lowtype) {
				case 1:		//권총
					if(UnityEngine.Random.Range(0, 100) > 92)	ok_ap = true;
					break;
				case 2:		//돌격소총
					if(UnityEngine.Random.Range(0, 100) > 95)	ok_ap = true;
					break;
				case 3:		//샷건
					if(UnityEngine.Random.Range(0, 100) > 80)	ok_ap = true;
					break;
				case 4:		//베오우르프
					if(UnityEngine.Random.Range(0, 100) > 90)	ok_ap = true;
					break;
				case 5:		//SMG
					if(UnityEngine.Random.Range(0, 100) > 85)	ok_ap = true;
					break;
				case 6:		//미니건
					if(UnityEngine.Random.Range(0, 100) > 96)	ok_ap = true;
					break;
				}
				break;
			case 3:
				if(Master.Use.GIDW(num_gun).lowtype == 1 && UnityEngine.Random.Range(0, 100) > 90)	ok_ap = true;
				break;
			case 4:
				//스페셜무기
				switch(Master.Use.GIDW(num_gun).lowtype) {
				case 1:
				case 2:		//화염방사기,화염 병
					if(UnityEngine.Random.Range(0, 100) > 95)	ok_ap = true;
					break;
				case 3:
					if(UnityEngine.Random.Range(0, 100) > 85)	ok_ap = true;
					break;
				case 4:
					if(UnityEngine.Random.Range(0, 100) > 75)	ok_ap = true;
					break;
				}
				break;
			}
			if(ok_con) {
				if(UnityEngine.Random.Range(0, 100) > 85)		ok_ap = true;
			}
			if(ok_ap) {
				AttackWound();
			}else {
				if(num_damagereal > 5) {
					AttackSmall();
				}
			}
		}else if(num_gun == "Bomb") {
			AttackWound();
		}
	}

	// Npc가 죽이는 것
	void NpcKill(object[] obj) {
		// obj[0] is the kind killed and obj[1] the experience. Kinds 2 to 6 give buff 11 at levels
		// 5, 2, 3, 4 and 4.
		int num_type = (int)obj[0];
		int num_exp = (int)obj[1];

		// 경험치
		GetExp(num_exp);
		num_battleexp += num_exp;

		switch(num_type) {
		case 2:
			Master.Use.CCDH("1").GetBuff(11, 5);		// 건몰지 5
			break;
		case 3:
			Master.Use.CCDH("1").GetBuff(11, 2);		// 건몰지 2
			break;
		case 4:
			Master.Use.CCDH("1").GetBuff(11, 3);		// 건몰지 3
			break;
		case 5:
			Master.Use.CCDH("1").GetBuff(11, 4);		// 건몰지 4
			break;
		case 6:
			Master.Use.CCDH("1").GetBuff(11, 4);		// 건몰지 4
			break;
		// 일반인은 패쓰
		}
	}

	// Detection
	void Detection() {
		// Being detected: 10 seconds on the detection timer, battle music and a life state
		// refresh.
		timing_detection	= 10;
		csManager.obj_this.SendMessage("ActiveMusic", message("Battle", 0));
		SetLifeState();
	}

	// Detection
	void DetectionClear() {
		// Clears detection at once and hides the life display.
		timing_detection	= 0;
		obj_lifesub.SetActive(false);
	}

	// 타겟이 된 경우
	void ActiveTarget() {
	}

	void DeActiveTarget() {
	}
	// 문 열기
	void DoorActive(object[] obj) {
		// The UI receives the door data in every case. Outside a mental break the weapon is put
		// away, control stops and the door UI opens. During the door run (state 13) the door also
		// opens; with more than 4 seconds left on the run timer the break continues after a
		// 2-second pause with the door effect excluded from the next pick, otherwise the break
		// ends now.
		csManager.obj_uiboss.SendMessage("SetPlayerDoorActive", obj);

		// 강행문인 경우 멘탈 붕괴 해제
		if(ok_move) {
			if(!ok_mental) {
				if(ok_weapon)		WeaponInput();
				SetStop();
				csManager.obj_uiboss.SendMessage("PlayerDoorActive");
			}else {
				// 문 열기...할 경우 멘탈 안나감
				if(num_mentaleff == 13) {
					if(ok_weapon)		WeaponInput();
					SetStop();
					csManager.obj_uiboss.SendMessage("PlayerDoorActive");
					if(timing_mentaleff > 4) {
						timing_mentaleff = 2;
						num_mentaleff	= 0;
						num_mentaleffbefore	= 3;
					}else {
						timing_mental = 0;
						SetStop();
						SetMove();
						num_mentaleffbefore	= 0;
						ok_mental			= false;
						csManager.obj_uiboss.SendMessage("StopMentalBreak");
					}
				}
			}
		}
	}

	// 서브 웨이 이용
	void SubwayActive(object[] obj) {
		// Subways cannot be used during a mental break or while input is off.
		if(ok_move && !ok_mental) {
			if(ok_weapon)		WeaponInput();
			csManager.obj_uiboss.SendMessage("PlayerSubwayActive", obj);
		}

	}

	// 행동상태 IDLE에서 갱신됨
	// 행동 멈춤
	void MoveStop() {
		// Full stop: Idle, animator ints cleared, marker hidden, and the target told and dropped;
		// PlayerStop by contrast keeps the target.
		this_action			= ActionState.Idle;
		ani_this.SetInteger("MovingState", 0);
		ani_this.SetInteger("Animation_int", 0);
		ActivePointerIcon("PointerOff");
		if(obj_target != null) {
			obj_target.SendMessage("DeActiveTarget", SendMessageOptions.DontRequireReceiver);
			obj_target			= null;
		}
	}

	// 죽는 중
	void SetDead() {
		// Turns off Update and experience; the target is told but the reference is kept.
		ok_active			= false;
		ok_exp				= false;
		ActivePointerIcon("PointerOff");
		if(obj_target != null) {
			obj_target.SendMessage("DeActiveTarget");
		}
	}

	// 소음발령
	void SendNoise(object[] obj) {

	}

	/*** 질병에 걸리는 것들 분류 ***/
	/// <summary>
	/// 화염에 불타는 경우에 걸리는 질병
	/// </summary>
	public void FireBuff() {
		// Fire gives buff 16 without any resistance check; the methods below give buff 17 or 18
		// only when bioreg is not approximately 1.
		Master.Use.CCDH (num_mychar).GetBuff(16, 1);
		csManager.obj_uiboss.SendMessage ("ActiveSystemText", Master.Use.GetLocal(516) + ":" + Master.Use.GetLocal(Master.BaseData.BuffData[16].name));
		if(Master.Use.SetAchievement(401, 14, 0)) {
			Master.Use.CCDH("1").StateChange();
			Master.Use.CCDH("1").SetCostume(Master.Use.CCDH("1").usecostume);
		}
	}

	/// <summary>
	/// 바이러스에 감염되는 경우
	/// </summary>
	public void VirusBuff() {
		if(!Mathf.Approximately(Master.Use.CCDH(num_mychar).bioreg, 1)) {
			Master.Use.CCDH(num_mychar).GetBuff(17, 1);
			csManager.obj_uiboss.SendMessage("ActiveSystemText", Master.Use.GetLocal(516) + ":" + Master.Use.GetLocal(Master.BaseData.BuffData[17].name));
			if(Master.Use.SetAchievement(402, 11, 0)) {
				Master.Use.CCDH("1").StateChange();
				Master.Use.CCDH("1").SetCostume(Master.Use.CCDH("1").usecostume);
			}
		}
	}

	/// <summary>
	/// 불에 타는 중
	/// </summary>
	public void FireDeBuff() {
		if(!Mathf.Approximately(Master.Use.CCDH(num_mychar).bioreg, 1)) {
			Master.Use.CCDH(num_mychar).GetBuff(18, 1);
			csManager.obj_uiboss.SendMessage("ActiveSystemText", Master.Use.GetLocal(516) + ":" + Master.Use.GetLocal(Master.BaseData.BuffData[18].name));
			if(Master.Use.SetAchievement(402, 12, 0)) {
				Master.Use.CCDH("1").StateChange();
				Master.Use.CCDH("1").SetCostume(Master.Use.CCDH("1").usecostume);
			}
		}
	}

	/// <summary>
	/// 좀비에게 죽을 정도로 물린다면 걸릴 수 있는 병 오염되즈ㅏ!
	/// </summary>
	public void ZombieRangeDeBuff() {
		if(!Mathf.Approximately(Master.Use.CCDH(num_mychar).bioreg, 1)) {
			Master.Use.CCDH(num_mychar).GetBuff(17, 1);
			csManager.obj_uiboss.SendMessage("ActiveSystemText", Master.Use.GetLocal(516) + ":" + Master.Use.GetLocal(Master.BaseData.BuffData[17].name));
			if(Master.Use.SetAchievement(402, 11, 0)) {
				Master.Use.CCDH("1").StateChange();
				Master.Use.CCDH("1").SetCostume(Master.Use.CCDH("1").usecostume);
			}
			// On top of buff 17, a 9 in 100 chance (Range above 90) adds buff 13 at level 5 with
			// system text 529.
			if(UnityEngine.Random.Range(0, 100) > 90) {
				Master.Use.CCDH(num_mychar).GetBuff(13, 5);
				csManager.obj_uiboss.SendMessage("ActiveSystemText", Master.Use.GetLocal(516) + ":" + Master.Use.GetLocal(529));
			}
		}
	}
}
