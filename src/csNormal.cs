/*
 * Drives a non-player human through a timer-driven state machine built on the csHuman base. Update
 * turns the AI on only while the player is within 40 horizontal units. AIActiveUpdate then
 * advances the current AIState each frame and passes movement to base.Update. The scan methods
 * pick targets from physics overlaps, filtered by tag and line of sight, and then change state and
 * call GotoMove, which turns a mode number into a target position and requests a path. Entry
 * points such as SendNoise, FindSignal, FindBomb, AttackHit and AttackHelpGo let outside events
 * push the NPC into detection, attack or flight. All of them share the AI_state, timer, target and
 * vec_* fields, so a state entered from outside runs on whatever time_ai it was given.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Pathfinding;

public class csNormal : csHuman
{
	protected override void Awake()
	{
		base.Awake();
	}

	// Use this for initialization
	protected override void Start ()
	{
		base.Start();
	}

	/// <summary>
	/// Wrapper that only forwards to the base SetLifeState.
	/// </summary>
	void SetLifeStateOption()
	{
		SetLifeState();
	}

	/// <summary>
	/// Initialises the NPC for character id num_init and must run before the AI does anything,
	/// because every later CCDH lookup keys on num_mychar. Both stamina values are filled to
	/// steminamax. The current position is stored as vec_first, the home point that GotoMove(5)
	/// returns to. list_hit receives the tags that scans treat as hostile.
	/// </summary>
	void SetCharNum(string num_init)
	{
		num_mychar = num_init;
		
		// Reset comes after num_mychar is assigned, so it runs with the new character id already
		// in place.
		Reset();

		Master.Use.CCDH(num_mychar).steminahungry = Master.Use.CCDH(num_mychar).steminamax;
		Master.Use.CCDH(num_mychar).stemina = Master.Use.CCDH(num_mychar).steminamax;

		name_bank = Master.Use.ItemBankName(1,num_mychar,0);

		// vec_first is the spawn position; Rest, SearchMove, DetectInPos and ActiveSearchAttack
		// all measure distance from it to decide whether to head home.
		vec_first = tr_this.position;

		WeaponGen();
		
		SetFlash();

		// These tags are the only ones ActiveSearch, ActiveSearchDetect and SendNoise react to.
		// Calling this method again adds duplicates, which Contains ignores.
		list_hit.Add("ZOMBIE");
		list_hit.Add("OUTLAW");

		// Clearing obj_signal makes the first FindSignal after setup count as a new signal.
		obj_signal = null;

		// Character "1" is the only id that skips PosCheck_Co.
		if (num_mychar != "1"){
			StartCoroutine("PosCheck_Co");
		}

		SetOutline(false,0);
	}

	/// <summary>
	/// Forces the AI on without waiting for the player-distance check in Update, and syncs the
	/// flashlight to the current day/night value straight away.
	/// </summary>
	void SetActive()
	{
		ok_move = true;
		AIActiveFlash();
	}


	//---------------------------------------------------------------------- NPC AI //
	// update ----------------------------------------------------------------- //
	float timing_ai = 0f;
	/// <summary>
	/// Each timing_* field counts elapsed seconds and the matching time_* field is its threshold;
	/// AIActiveUpdate zeroes the timing_* fields whenever AI_state changes. time_ai limits how long
	/// the current state lasts.
	/// </summary>
	float time_ai = 5f;

	float timing_searchtarget = 0f;
	/// <summary>
	/// Interval between target scans. SendNoise can set it to 0.2–0.5 s, and that value stays for
	/// all later scans.
	/// </summary>
	float time_searchtarget = 0.2f;
	
	float timing_searchrot = 0f;
	/// <summary>
	/// Interval between the small look-around steps of GotoMove(1), and between target re-checks
	/// while attacking.
	/// </summary>
	float time_searchrot = 3f;

	/// <summary>
	/// vec_next is the point to investigate (GotoMove(3)); vec_before is where the NPC stood when
	/// it noticed something (GotoMove(4)) and is the leash origin in ActiveSearchAttack.
	/// </summary>
	Vector3 vec_next = Vector3.zero;
	Vector3 vec_before = Vector3.zero;
	Vector3 vec_first = Vector3.zero;

	Vector3 vec_temp_0 = Vector3.zero;
	Vector3 vec_temp_1 = Vector3.zero;

	// noattacktiming
	float timing_noattack = 0f;
	/// <summary>
	/// Seconds the NPC may stay in Attack without AttackWeapon as its sub-action before it
	/// repositions through AttackDetour; set to 8–12 s or 7–10 s when an attack starts.
	/// </summary>
	float time_noattack = 0f;

	// allyhit
	int num_allyhit = 0;
	/// <summary>
	/// Tag of the last attacker. num_allyhit counts consecutive hits from that same tag and is
	/// reset to 0 when the tag changes; WoundAndAgrre reacts differently to a first hit and to
	/// repeated ones.
	/// </summary>
	string name_before = string.Empty;
	
	// ----------------------------------------------------------------- update //
	public enum AIState { Choice, Idle, Rest, Sit, ObjSearch, ObjActive, ObjWait, Search, SearchMove, Detect, DetectMove, DetectInPos, Attack, AttackDetour, RunAway, Fear, Trade, Dead };
	/// <summary>
	/// AI_statecheck holds the state seen on the previous update, so AIActiveUpdate can tell when
	/// AI_state was changed from anywhere and then reset timers and stand up from Sit or Fear.
	/// </summary>
	public AIState AI_state;
	public AIState AI_statecheck;

	// ---------------------------------------------------------------- divide // -//

	float dis_search
	{
		// Scan radius for the current state; states not listed (Choice, Attack, RunAway and
		// others) give 0, which ends as 1 after the final +1. Example: Search outdoors with
		// num_daynight 0, flash off and a mist intensity of 0 gives 12 × 0.6 = 7.2, plus 1 = 8.2.
		// The scans centre their sphere this far ahead, so coverage reaches roughly twice this
		// value in front.
		get
		{
			float disretu = 0f;

			switch (AI_state){
				case AIState.Rest: disretu = 4.0f; break;
				case AIState.Sit: disretu = 4.0f; break;

				case AIState.ObjSearch: disretu = 7.0f; break;
				case AIState.ObjActive: disretu = 7.0f; break;
				case AIState.ObjWait: disretu = 4.0f; break;

				case AIState.Search: disretu = 12.0f; break;
				case AIState.SearchMove: disretu = 9.0f; break;

				case AIState.Detect: disretu = 9.0f; break;
				case AIState.DetectMove: disretu = 9.0f; break;
				case AIState.DetectInPos: disretu = 12.0f; break;
			}

			// Outdoors the light factor applies only while num_daynight is 0 and mist always
			// scales the radius; indoors the light factor always applies and mist is ignored.
			if (!ok_inout){
				if (num_daynight == 0){
					if (ok_flash){
						disretu *= 0.8f;
					}
					else{
						disretu *= 0.6f;
					}
				}

				// 기상상황
				disretu *= (1.0f - 0.5f * Master.Use.GetEI().MistInten(Master.Use.GetEI().miststate));
			}
			else{
				if (ok_flash){
					disretu *= 0.8f;
				}
				else{
					disretu *= 0.6f;
				}
			}

			disretu = disretu * 1.0f + 1.0f;

			return disretu;
		}
	}

	// --- update --- //
	
	bool ok_move = false;
	/// <summary>
	/// Accumulates time so the player-distance check runs only every 0.5 s rather than every frame.
	/// </summary>
	float timing_player = 0f;
	float dis_player = 0f;

	Vector3 vec_thispos = Vector3.zero;
	Vector3 vec_player = Vector3.zero;

	/// <summary>
	/// Distance gating happens only while the player reports inout == 1; otherwise ok_move keeps
	/// its last value. Inside 40 units the animator, Seeker and SimpleSmoothModifier are switched
	/// on, and beyond it they are switched off. The ok_move flag makes each switch happen once per
	/// crossing and not on every check.
	/// </summary>
	public override void Update ()
	{
		// 거리 측정으로 AI 작동
		if (csManager.obj_player != null){
			timing_player += Time.deltaTime;
			
			if (timing_player > 0.5f){
				timing_player = 0f;
				
				if (Master.Use.GetPI().inout == 1){
					vec_thispos = tr_this.position;
					// Heights are zeroed so the 40-unit test is a horizontal distance only.
					vec_thispos.y = 0.0f;
					
					vec_player = csManager.obj_player.transform.position;
					vec_player.y = 0.0f;
					
					dis_player = Vector3.Distance(vec_player, vec_thispos);
					if (dis_player < 40.0f){
						if (ok_move == false){
							ok_move = true;
							ani_this.cullingMode = AnimatorCullingMode.AlwaysAnimate;
							seeker.enabled = true;
							GetComponent<SimpleSmoothModifier>().enabled = true;
						}
					}
					else{
						if (ok_move == true){
							ok_move = false;
							ani_this.cullingMode = AnimatorCullingMode.CullCompletely;
							seeker.enabled = false;
							GetComponent<SimpleSmoothModifier>().enabled = false;
						}
					}
				}
			}
		}

		
		if (ok_move){
			AIActiveUpdate();
			AIActiveFlash();
		}
	}



	int num_daynight = 0;

	/// <summary>
	/// Runs once per frame while ok_move is set. It first drops a target that has vanished, then
	/// runs the state branch, then base.Update. Nothing in the branch runs while the action is
	/// Dead, NoAction or Delay, but the target check above it always runs.
	/// </summary>
	void AIActiveUpdate()
	{
		// A target counts as gone when it is null, when its tag is in list_hitall and its
		// CapsuleCollider is disabled, or when it is otherwise inactive. The NPC then falls back
		// to looking around at DetectInPos. If it is in Delay, only the next action is queued as
		// Idle so the running action is not cut off.
		if (AI_state == AIState.Attack || AI_state == AIState.AttackDetour || AI_state == AIState.ObjActive){
			bool ok_container = true;
			if ((obj_target == null)){
				ok_container = false;
			}
			else{
				if (list_hitall.Contains(obj_target.tag)){
					if (!obj_target.GetComponent<CapsuleCollider>().enabled){
						ok_container = false;
					}
				}
				else{
					if (!obj_target.activeSelf){
						ok_container = false;
					}
				}
			}

			if (!ok_container){
				obj_target = null;
				AI_state = AIState.DetectInPos;

				if (this_action != ActionState.Delay){
					this_action = ActionState.Idle;
					this_actionbefore = ActionState.Idle;
					this_actionnext = ActionState.Idle;
					time_ai = UnityEngine.Random.Range(10f, 20f);
					time_searchrot = UnityEngine.Random.Range(1.5f, 3f);
				}
				else{
					this_actionnext = ActionState.Idle;
				}
			}
		}
		
		// ----------------- ai
		if (this_action != ActionState.Dead && this_action != ActionState.NoAction && this_action != ActionState.Delay){
			float tempfloat = 0;

			// Any change of AI_state, from this method or from a message handler, lands here on
			// the next update. Leaving Sit or Fear plays the stand-up, and all four timers restart
			// from 0. Code that sets AI_statecheck together with AI_state (Sit in Choice, Fear in
			// RunAway) skips this reset on purpose.
			if (AI_state != AI_statecheck){
				// 상황 변경 밑 주기에 따른 상황 전환
				if (AI_statecheck == AIState.Sit) AISitDownUp();
				if (AI_statecheck == AIState.Fear) AIFearDownUp();
				
				AI_statecheck = AI_state;

				timing_searchtarget = 0;
				timing_ai = 0;
				timing_searchrot = 0;
				timing_noattack = 0;
			}
			
			// --- branch --- //
			switch (AI_state){
				// --- move
				case AIState.ObjWait:
				// ObjWait only holds the NPC until the box or drop coroutine has had time_ai
				// (1.2–1.5 s) to play.
				if(timing_ai >= time_ai){
					AI_state = AIState.Choice;
				}
				else{
					timing_ai += Time.deltaTime;
				}
				break;
				
				// --- Choice
				case AIState.Choice:
				// A roll from 0 to 99 picks the idle activity: below 20 Sit, 20–59 Rest, 60–74
				// ObjSearch, 75–89 Search, 90 and above a 5–15 unit walk or run away from the
				// facing direction.
				int num_temp = UnityEngine.Random.Range(0, 100);

				num_temp = 70;
				
				if (num_temp < 20){
					AI_state = AIState.Sit;
					// AI_statecheck is set here too, so the change detection does not call
					// AISitDownUp a second time on the next frame; the same reason makes the
					// explicit timing_ai reset necessary.
					AI_statecheck = AIState.Sit;
					
					timing_ai = 0f;
					time_ai = UnityEngine.Random.Range(25.0f, 40f);
					time_ai = 5f;
					AISitDownUp();
				}
				else if (num_temp >= 20 && num_temp < 60){
					AI_state = AIState.Rest;
					time_ai = UnityEngine.Random.Range(20.0f, 30f);
					ani_this.SetInteger("Animation_int", UnityEngine.Random.Range(1,4));
				}
				else if (num_temp >= 60 && num_temp < 75){
					AI_state = AIState.ObjSearch;
					time_ai = UnityEngine.Random.Range(10.0f, 20f);
				}
				else if (num_temp >= 75 && num_temp < 90){
					AI_state = AIState.Search;
					time_ai = UnityEngine.Random.Range(20.0f, 30f);
					time_searchrot = UnityEngine.Random.Range(3.5f, 5f);
					this_action = ActionState.Walk;
				}
				else if (num_temp >= 90){
					GotoMove(2);
					
					// Range(0, 20) > 14 is true for 15–19, so the NPC runs 25% of the time.
					if ((UnityEngine.Random.Range(0, 20) > 14)){
						this_action = ActionState.Run;
					}
					else{
						this_action = ActionState.Walk;
					}
					
					time_ai = UnityEngine.Random.Range(10.0f, 15f);
					AI_state = AIState.SearchMove;
				}
				break;
				
				// --- sit
				case AIState.Sit:
				// Sit and Rest still scan for hostiles; a find moves AI_state to Detect, which the
				// following AI_state check respects.
				if(timing_searchtarget >= time_searchtarget){
					timing_searchtarget = 0f;
					ActiveSearch();
				}
				else{
					timing_searchtarget += Time.deltaTime;
				}

				if (AI_state == AIState.Sit){
					if(timing_ai >= time_ai){
						AI_state = AIState.Search;
						time_searchrot = UnityEngine.Random.Range(2f, 4f);
						timing_searchrot = 0;
					}
					else{
						timing_ai += Time.deltaTime;
					}
				}
				break;
				
				// --- rest
				case AIState.Rest:
				if(timing_searchtarget >= time_searchtarget){
					timing_searchtarget = 0f;
					ActiveSearch();
				}
				else{
					timing_searchtarget += Time.deltaTime;
				}

				if (AI_state == AIState.Rest){
					if(timing_ai >= time_ai){
						ani_this.SetInteger("Animation_int", 0);

						// A fresh 15–35 threshold is drawn each time, so an NPC 25 units from home
						// returns on some expirations and not on others. It runs 55% of the time
						// (Range(0, 20) > 8).
						if(Vector3.Distance(tr_this.position, vec_first) >= UnityEngine.Random.Range(15f,35f)){
							AI_state = AIState.SearchMove;
							GotoMove(5);
							
							if ((UnityEngine.Random.Range(0, 20) > 8)){
								this_action = ActionState.Run;
							}
							else{
								this_action = ActionState.Walk;
							}
						}
						else{
							AI_state = AIState.Choice;
						}
					}
					else{
						timing_ai += Time.deltaTime;
					}
				}
				break;
				
				// --- objsearch
				case AIState.ObjSearch:
				if(timing_ai >= time_ai){
					AI_state = AIState.Choice;
				}
				else{
					timing_ai += Time.deltaTime;
				}

				// ObjSearch takes a small step every time_searchrot. It looks for objects only
				// when the hostile scan found nothing, because hostiles take priority.
				if(AI_state == AIState.ObjSearch){
					if(timing_searchrot >= time_searchrot){
						time_searchrot = UnityEngine.Random.Range(2f, 4f);
						timing_searchrot = 0;
						GotoMove(1);
						this_action = ActionState.Walk;
					}
					else{
						timing_searchrot += Time.deltaTime;
					}

					if(timing_searchtarget >= time_searchtarget){
						timing_searchtarget = 0f;
						ActiveSearch();

						if (AI_state == AIState.ObjSearch){
							ActiveSearchObj();
						}
					}
					else{
						timing_searchtarget += Time.deltaTime;
					}
				}
				break;
				
				// --- objactive
				case AIState.ObjActive:
				// obj_target is not null here, because the check at the top of this method has
				// already moved a missing target out of ObjActive.
				vec_temp_0 = obj_target.transform.position;
				vec_temp_1 = tr_this.position;

				// Vertical offset of the target above the NPC, taken before heights are flattened.
				// Targets at most 0.5 above need a horizontal distance under 1.0; higher ones
				// count as reached under 2.7, so a box 1.2 up and 2.0 away is already in reach.
				float dis_vec_temp_1 = vec_temp_0.y - vec_temp_1.y;

				vec_temp_0.y = 0.0f;
				vec_temp_1.y = 0.0f;

				tempfloat = Vector3.Distance(vec_temp_0, vec_temp_1);

				bool ok_activeobj = false;

				if (dis_vec_temp_1 <= 0.5f){
					if (tempfloat < 1.0f){
						ok_activeobj = true;
					}
				}
				else{
					if (tempfloat < 2.7f){
						ok_activeobj = true;
					}
				}

				if (ok_activeobj){
					// 아이템 줍기
					if(obj_target != null){
						switch (obj_target.tag){
							case "ACTIVEBOX":
							// 바라보기
							Vector3 vec_lookat = (obj_target.transform.position - tr_this.position).normalized;
							RotateTowards(vec_lookat);
							
							// 바라보았나?
							bool ok_lookatend = false;
							// Facing counts as done when the x and z parts of the forward vector
							// and the look direction each differ by at most 0.05. Until then
							// RotateTowards keeps turning on later frames.
							Vector3 vec_heading = tr_this.TransformDirection(Vector3.forward);
							float tempfloat_sub0 = Mathf.Abs(vec_lookat.x - vec_heading.x);
							float tempfloat_sub1 = Mathf.Abs(vec_lookat.z - vec_heading.z);
							
							if (tempfloat_sub0 <= 0.05 && tempfloat_sub1 <= 0.05){
								ok_lookatend = true;
							}

							// The weapon is put away before the interaction. The action,
							// sub-action and ObjWait state are set before the coroutine starts, so
							// the coroutine sees them from its first step.
							if (ok_lookatend){
								// 무기가 꺼내져 있을 경우 강제로 넣기
								if (ok_weapon){
									WeaponInput();
								}
								
								this_action = ActionState.ActiveObj;
								this_actionbefore = ActionState.Idle;
								this_actionsub = ActionStateSub.ActiveObjWait;
								AI_state = AIState.ObjWait;
								
								StartCoroutineD("ActiveObj_Co");
								
								time_ai = UnityEngine.Random.Range(1.2f, 1.5f);
							}
							break;
							
							// 드랍 아이템
							case "DROPOBJ":
							// 무기가 꺼내져 있을 경우 강제로 넣기
							
							if (ok_weapon){
								// Drop objects need no facing check and are picked up as soon as
								// they are in reach.
								WeaponInput();
							}
							
							this_action = ActionState.DropObj;
							this_actionbefore = ActionState.Idle;
							this_actionsub = ActionStateSub.DropObjWait;
							AI_state = AIState.ObjWait;
							
							StartCoroutineD("DropObj_Co");
							
							time_ai = UnityEngine.Random.Range(1.2f, 1.5f);
							break;
						}
					}
					else if (timing_ai >= time_ai){
						this_action = ActionState.Idle;

						ani_this.SetInteger("MovingState", 0);
						ani_this.SetInteger("Animation_int", UnityEngine.Random.Range(1,4));

						AI_state = AIState.Rest;
						time_ai = UnityEngine.Random.Range(5.0f, 8.0f);
					}
					else{
						timing_ai += Time.deltaTime;
					}
				}
				else{
					if(timing_searchtarget >= time_searchtarget){
						timing_searchtarget = 0f;
						ActiveSearch();
					}
					else{
						timing_searchtarget += Time.deltaTime;
					}
				}

				// Even before the object is reached, ObjActive gives up and returns to Choice
				// after time_ai (15–20 s from ActiveSearchObj).
				if(AI_state == AIState.ObjActive){
					if(timing_ai >= time_ai){
						AI_state = AIState.Choice;
					}
					else{
						timing_ai += Time.deltaTime;
					}
				}
				break;
				
				// --- search
				case AIState.Search:
				// Search alternates a 1-unit step every 2–4 s with scans every time_searchtarget,
				// and falls back to Choice after time_ai.
				if(timing_searchrot >= time_searchrot){
					time_searchrot = UnityEngine.Random.Range(2f, 4f);
					timing_searchrot = 0;
					GotoMove(1);
					this_action = ActionState.Walk;
				}
				else{
					timing_searchrot += Time.deltaTime;
				}

				if(timing_searchtarget >= time_searchtarget){
					timing_searchtarget = 0f;
					ActiveSearch();
				}
				else{
					timing_searchtarget += Time.deltaTime;
				}

				if(AI_state == AIState.Search){
					if(timing_ai >= time_ai){
						AI_state = AIState.Choice;
					}
					else{
						timing_ai += Time.deltaTime;
					}
				}
				break;
				
				// --- searchmove
				case AIState.SearchMove:
				if(timing_searchtarget >= time_searchtarget){
					timing_searchtarget = 0f;
					ActiveSearch();
				}
				else{
					timing_searchtarget += Time.deltaTime;
				}

				if(AI_state == AIState.SearchMove){
					// 0.36 units counts as arrival at the path target; the same threshold is used
					// in DetectMove and RunAway.
					tempfloat = Vector3.Distance(tr_this.position, target);
					if(tempfloat < 0.36f){
						// At arrival a far NPC heads home. A nearer one starts a 20–30 s Search
						// around the spot.
						if(Vector3.Distance(tr_this.position, vec_first) >= UnityEngine.Random.Range(15f,35f)){
							AI_state = AIState.SearchMove;
							GotoMove(5);
							
							if ((UnityEngine.Random.Range(0, 20) > 8)){
								this_action = ActionState.Run;
							}
							else{
								this_action = ActionState.Walk;
							}
						}
						else{
							AI_state = AIState.Search;
							time_ai = UnityEngine.Random.Range(20.0f, 30f);
							time_searchrot = UnityEngine.Random.Range(2f, 4f);
						}
					}

					if(timing_ai >= time_ai){
						AI_state = AIState.Choice;
					}
					else{
						timing_ai += Time.deltaTime;
					}
				}
				break;
				
				// --- detect
				case AIState.Detect:
				// Detect uses ActiveSearchDetect, which can start an attack or a flight instead of
				// only noting a position.
				if(timing_searchtarget >= time_searchtarget){
					timing_searchtarget = 0f;
					ActiveSearchDetect();
				}
				else{
					timing_searchtarget += Time.deltaTime;
				}

				if(AI_state == AIState.Detect){
					if(timing_ai >= time_ai){
						time_ai = UnityEngine.Random.Range(15f, 25f);
						// When the pause ends the NPC walks or runs (45% run) to vec_next, the
						// spot where something was sensed.
						AI_state = AIState.DetectMove;
						GotoMove(3);

						if ((UnityEngine.Random.Range(0, 20) > 10)){
							this_action = ActionState.Run;
						}
						else{
							this_action = ActionState.Walk;
						}

						// 높은 확률로 무기를 꺼냄
						if ((UnityEngine.Random.Range(0, 10) > 6) && ok_weapon == false){
							// Range(0, 10) > 6 holds for 7–9, a 30% chance to draw the weapon if
							// it is holstered.
							WeaponOutput();
						}
					}
					else{
						timing_ai += Time.deltaTime;
					}
				}
				break;
				
				// --- detectmove
				case AIState.DetectMove:
				if(timing_searchtarget >= time_searchtarget){
					timing_searchtarget = 0f;
					ActiveSearchDetect();
					// timing_input is a base-class timer cleared after each detect scan while
					// moving.
					timing_input = 0.0f;
				}
				else{
					timing_searchtarget += Time.deltaTime;
				}

				if(AI_state == AIState.DetectMove){
					tempfloat = Vector3.Distance(tr_this.position, target);
					// Arriving at the sensed spot leads to a 10–15 s look-around. Running out of
					// time_ai first sends it back to Detect, which issues the move again.
					if(tempfloat < 0.36f){
						AI_state = AIState.DetectInPos;
						time_ai = UnityEngine.Random.Range(10f, 15f);
						time_searchrot = UnityEngine.Random.Range(1.5f, 3f);
					}

					if(timing_ai >= time_ai){
						AI_state = AIState.Detect;
					}
					else{
						timing_ai += Time.deltaTime;
					}
				}
				break;
				
				// --- detectinpos
				case AIState.DetectInPos:
				if(timing_searchrot >= time_searchrot){
					time_searchrot = UnityEngine.Random.Range(1.5f, 3f);
					timing_searchrot = 0;
					GotoMove(1);
					this_action = ActionState.Walk;
				}
				else{
					timing_searchrot += Time.deltaTime;
				}

				if(timing_searchtarget >= time_searchtarget){
					timing_searchtarget = 0f;
					ActiveSearchDetect();
					timing_input = 0.0f;
				}
				else{
					timing_searchtarget += Time.deltaTime;
				}

				if(AI_state == AIState.DetectInPos){
					if(timing_ai >= time_ai){
						// Once the look-around ends, 30% head home to vec_first and the rest
						// return to vec_before. Either way the weapon is holstered and the NPC
						// returns to SearchMove.
						target = vec_before;

						if (UnityEngine.Random.Range(0, 10) > 6){
							GotoMove(5);
							
							if ((UnityEngine.Random.Range(0, 20) > 8)){
								this_action = ActionState.Run;
							}
							else{
								this_action = ActionState.Walk;
							}
						}
						else{
							GotoMove(4);

							if ((UnityEngine.Random.Range(0, 20) > 14)){
								this_action = ActionState.Run;
							}
							else{
								this_action = ActionState.Walk;
							}
						}
						WeaponInput();
						AI_state = AIState.SearchMove;
					}
					else{
						timing_ai += Time.deltaTime;
					}
				}
				break;
				
				// --- attack
				case AIState.Attack:
				if(timing_searchtarget >= time_searchtarget){
					// Resetting to 0.05 and not 0 makes attack checks repeat slightly sooner than
					// the base interval.
					timing_searchtarget = 0.05f;
					ActiveSearchAttack();
				}
				else{
					timing_searchtarget += Time.deltaTime;
				}

				if(AI_state == AIState.Attack){
					// Every 0.5–1 s ActiveSearchDetect runs again and may switch to a closer or
					// zombie-tagged enemy.
					if(timing_searchrot >= time_searchrot){
						time_searchrot = UnityEngine.Random.Range(0.5f, 1f);
						timing_searchrot = 0;
						ActiveSearchDetect();
					}
					else{
						timing_searchrot += Time.deltaTime;
					}

					// 머무는 시간
					if (this_actionsub == ActionStateSub.AttackWeapon){
						// Time spent actually swinging or firing (sub-action AttackWeapon) does
						// not count toward the repositioning limit.
						timing_noattack = 0;
					}
					else{
						timing_noattack += Time.deltaTime;
						
						if (timing_noattack >= time_noattack){
							
							timing_noattack = 0;
							// After time_noattack without attacking, the previous movement mode is
							// restored and the NPC takes a 4–6 unit mostly sideways step
							// (GotoMove(6)). It gets 1.5–2 s before WeaponReady puts it back into
							// Attack.
							AI_state = AIState.AttackDetour;
							
							// 상황 변경
							this_action = this_actionbefore;
							
							time_ai = UnityEngine.Random.Range(1.5f, 2.0f);
							GotoMove(6);
						}
					}
				}
				break;
				
				// --- attack detour (it will changed to attack)
				case AIState.AttackDetour:
				if(timing_searchrot >= time_searchrot){
					time_searchrot = UnityEngine.Random.Range(0.5f, 1f);
					timing_searchrot = 0;
					ActiveSearchDetect();
				}
				else{
					timing_searchrot += Time.deltaTime;
				}

				if(AI_state == AIState.AttackDetour){
					if(timing_ai >= time_ai){
						// WeaponReady re-targets obj_target and repaths to it, so the NPC closes
						// in again after the detour.
						WeaponReady(obj_target);
						AI_state = AIState.Attack;
					}
					else{
						timing_ai += Time.deltaTime;
					}
				}
				break;
				
				// --- runaway
				case AIState.RunAway:
				tempfloat = Vector3.Distance(tr_this.position, target);
				// Fleeing ends only on reaching the flee point. Fear is entered with AI_statecheck
				// set so the crouch from AIFearDownUp is not immediately undone by the change
				// detection.
				if (tempfloat < 0.36f){
					AI_state = AIState.Fear;
					AI_statecheck = AIState.Fear;
					
					time_ai = 0f;
					time_ai = UnityEngine.Random.Range(10.0f, 15f);
					AIFearDownUp();
				}
				else{
					if (this_action != ActionState.Run || this_action != ActionState.Walk){
						this_action = this_actionnext;
					}
				}
				break;
				
				// --- fear
				case AIState.Fear:
				// After 10–15 s of fear the NPC stands and looks around at DetectInPos; the
				// stand-up is triggered by the change detection, since AI_statecheck is still
				// Fear.
				if(timing_ai >= time_ai){
					AI_state = AIState.DetectInPos;
					time_ai = UnityEngine.Random.Range(10f, 15f);
					time_searchrot = UnityEngine.Random.Range(1.5f, 3f);
				}
				else{
					timing_ai += Time.deltaTime;
				}
				break;
			}
			
			// --------------- update
			base.Update();
			
			// 반환해서 path => target => movestep
			if(GetNewPath()){
				target = GetLastPosition();
			}
		}
	}

	// update ---------------- //
	
	void AIActiveFlash()
	{
		// Acts only when the environment's num_daynight value changes, and caches it for
		// dis_search. Outdoors a value of 1 turns an active flashlight off. Any other value turns
		// it on with 9% chance (roll above 90) or off with 79% chance (roll above 20).
		if (num_daynight != Master.Use.GetEI().num_daynight){
			num_daynight = Master.Use.GetEI().num_daynight;
			
			if (ok_inout == false){
				if (num_daynight == 1){
					if (ok_flash){
						FlashOnOff();
					}
				}
				else{
					// 밤엔 확률에 따른 상태
					if (ok_flash == false){
						if(UnityEngine.Random.Range(0, 100) > 90){
							FlashOnOff();
						}
					}
					else{
						if(UnityEngine.Random.Range(0, 100) > 20){
							FlashOnOff();
						}
					}
				}
			}
			else{
				int num_buildingtype = Master.Use.GetBuildingInfo(obj_map.GetComponent<csBuilding>().num_mybuilding).type;
			}
		}
	}

	// 런어웨이 심사
	void AIRunAwayCheck()
	{
		// Low life (at most 35% of lifemax) or low mental (at most 30% of mentalmax) each give an
		// independent 50% roll to flee. With lifemax 100 and life 30 the life roll is made.
		bool ok_container = false;
		
		if(Master.Use.CCDH(num_mychar).life <= (Master.Use.CCDH(num_mychar).lifemax * 0.35f) && UnityEngine.Random.Range(0, 100) >= 50){
			ok_container = true;
		}
		
		if (Master.Use.CCDH(num_mychar).mental <= (Master.Use.CCDH(num_mychar).mentalmax * 0.3f) && UnityEngine.Random.Range(0, 100) >= 50){
			ok_container = true;
		}
		
		// Fleeing is set up before the item use, so ActiveUse runs while the NPC is already in
		// RunAway.
		if (ok_container){
			AIRunAway();
			AIUse();
		}
	}

	// 런어 웨이를 위한 행동
	void AIRunAway()
	{
		// 뛰어서 도망
		GotoMove(7);

		// 무기가 꺼내져 있을 경우 강제로 무기 넣기
		WeaponInput();

		// Clearing obj_target and the Run action fields lets the RunAway branch keep the NPC
		// running until it reaches the flee point.
		obj_target = null;
		time_ai = 60f;
		AI_state = AIState.RunAway;
		this_action = ActionState.Run;
		this_actionbefore = ActionState.Run;
		this_actionnext = ActionState.Run;

		ani_this.SetInteger("Animation_int", 0);
	}

	// npc useitem
	void AIUse()
	{
		// Uses only the first carried item whose GID itemtype is 2 and whose GIDU type is 102;
		// with none, nothing happens.
		bool ok_container = false;
		string num_useitem = string.Empty;
		
		for (int i = 0 ; i < Master.Use.CCDH(num_mychar).carryitem.Count ; i++){
			if (Master.Use.GID(Master.Use.CCDH(num_mychar).carryitem[i]).itemtype == 2){
				if (Master.Use.GIDU(Master.Use.CCDH(num_mychar).carryitem[i]).type == 102){
					ok_container = true;
					num_useitem = Master.Use.CCDH(num_mychar).carryitem[i];
					break;
				}
			}
		}

		if (ok_container){
			ActiveUse(num_useitem);
		}
	}


	// 앉았다가 일어설때
	void AISitDownUp()
	{
		// Interrupts anything in progress before SitDownUp. A readied weapon tells the current
		// target to drop its highlight, and box or drop coroutines are stopped. The target is
		// cleared before the posture change.
		if (this_action != ActionState.Dead && this_action != ActionState.NoAction && this_action != ActionState.Delay){
			if (this_action != ActionState.Sit){
				// 무기를 넣은 상태일때
				if (this_action == ActionState.Melee || this_action == ActionState.Gun){
					this_actionsub = ActionStateSub.ReadyWeapon;
					// This message goes to obj_target, so the Melee and Gun actions are expected
					// to have a target set.
					obj_target.SendMessage("DeActiveTarget");
				}
				else if (this_action == ActionState.ActiveObj || this_action == ActionState.DropObj){
					StopCoroutineD("ActiveObj_Co");
					StopCoroutineD("DropObj_Co");
				}

				obj_target = null;
				SitDownUp();
			}
			else{
				SitDownUp();
			}
		}
	}

	// 놀랐다가 일어설때
	void AIFearDownUp()
	{
		// Same interruption rules as AISitDownUp, ending in FearDownUp.
		if (this_action != ActionState.Dead && this_action != ActionState.NoAction && this_action != ActionState.Delay){
			if (this_action != ActionState.Sit){
				// 무기를 넣은 상태일때
				if (this_action == ActionState.Melee || this_action == ActionState.Gun){
					this_actionsub = ActionStateSub.ReadyWeapon;
					obj_target.SendMessage("DeActiveTarget");
				}
				else if (this_action == ActionState.ActiveObj || this_action == ActionState.DropObj){
					StopCoroutineD("ActiveObj_Co");
					StopCoroutineD("DropObj_Co");
				}

				obj_target = null;
				FearDownUp();
			}
			else{
				FearDownUp();
			}
		}
	}

	// 상황별 이동경로 결정하기
	void GotoMove(int num_state)
	{
		// Sets target to a position chosen by num_state and requests a path. Random modes draw a
		// local direction by rejection sampling, normalise it, convert it to world space with
		// TransformDirection and scale it by a distance. Any other num_state leaves the position
		// at Vector3.zero.
		float num_randomx = 0f;
		float num_randomz = 0f;
		
		float dis_move = 0f;
		
		Vector3 vec_movedir4 = Vector3.zero;
		Vector3 vec_move = Vector3.zero;
		
		switch (num_state){
			// 전방이동
			case 1:
			// Mode 1 is a 1-unit look-around step: x has magnitude at least 0.2, so the step is
			// never straight ahead or behind, and z from −1 to 0.3 leans backward. For example
			// (0.6, 0, −0.8) already has length 1 and moves one unit back-right.
			do {
				num_randomx = UnityEngine.Random.Range(-1.0f, 1.0f);
				num_randomz = UnityEngine.Random.Range(-1.0f, 0.3f);
			} while (!(Mathf.Abs(num_randomx) >= 0.2f));
			
			dis_move = 1.0f;
			
			vec_movedir4 = tr_this.TransformDirection(new Vector3(num_randomx, 0.0f, num_randomz).normalized);
			vec_move = tr_this.position + (vec_movedir4 * dis_move);
			break;
			
			// 전방아님
			case 2:
			// Mode 2 picks a 5–15 unit move with z from −0.2 to 1, so it mostly goes forward and
			// sideways.
			do {
				num_randomx = UnityEngine.Random.Range(-1.0f, 1.0f);
				num_randomz = UnityEngine.Random.Range(-0.2f, 1.0f);
			} while (!(Mathf.Abs(num_randomx) >= 0.2f));
			
			dis_move = UnityEngine.Random.Range(5f, 15f);
			
			vec_movedir4 = tr_this.TransformDirection(new Vector3(num_randomx, 0.0f, num_randomz).normalized);
			vec_move = tr_this.position + (vec_movedir4 * dis_move);
			break;
			
			// 소리로감
			case 3:
			// Modes 3, 4 and 5 go to vec_next, vec_before and vec_first, so callers must set those
			// fields first.
			vec_move = vec_next;
			break;
			
			// 원래위치로
			case 4:
			vec_move = vec_before;
			break;
			
			// 첫위치로
			case 5:
			vec_move = vec_first;
			break;
			
			// 공격시 뛰어다님
			case 6:
			// Mode 6 is the attack detour: |x| above 0.5 forces a strong sideways part over 4–6
			// units.
			do {
				num_randomx = UnityEngine.Random.Range(-1.0f, 1.0f);
				num_randomz = UnityEngine.Random.Range(-0.2f, 0.5f);
			} while (!(Mathf.Abs(num_randomx) > 0.5f));
			
			dis_move = UnityEngine.Random.Range(4f, 6f);
			
			vec_movedir4 = tr_this.TransformDirection(new Vector3(num_randomx, 0.0f, num_randomz).normalized);
			
			vec_move = tr_this.position + (vec_movedir4 * dis_move);
			break;
			
			// 런어웨이시
			case 7:
			// Mode 7 is flight: z from −1 to −0.7 with |x| at most 0.3 points almost straight back
			// over 15–25 units. The direction depends only on facing, not on target.
			do {
				num_randomx = UnityEngine.Random.Range(-1.0f, 1.0f);
				num_randomz = UnityEngine.Random.Range(-1.0f, -0.7f);
			} while (!(Mathf.Abs(num_randomx) <= 0.3f));
			
			dis_move = UnityEngine.Random.Range(15f, 25f);
			
			vec_movedir4 = tr_this.TransformDirection(new Vector3(num_randomx, 0.0f, num_randomz).normalized);
			
			vec_move = tr_this.position + (vec_movedir4 * dis_move);
			break;
			
			// 반시계 회전 후 위치
			case 8:
			// Mode 8 moves 15–25 units directly away from the current target, so FindBomb and
			// FindSignal set target to the threat before calling it.
			vec_movedir4 = (tr_this.position - target).normalized;
			
			dis_move = UnityEngine.Random.Range(15f, 25f);
			
			vec_move = tr_this.position + (vec_movedir4 * dis_move);
			break;
		}
		
		target = vec_move;
		SearchPath();
		
		// Base movement timers restart so progress toward the new target is measured from now.
		timing_targetcheck = 0;
		timing_nowmoving = 0;
	}
	
	/// <summary>
	/// Looks for interactable objects ahead. It does an overlap with a fixed layer mask and removes
	/// itself and duplicate hits, since several colliders can belong to one object. It keeps only
	/// objects whose 25-unit ray from head height is not blocked nearer than the object, and then
	/// walks to one of them.
	/// </summary>
	void ActiveSearchObj()
	{
		Vector3 pos = tr_this.position;
		pos.y = pos.y + 2.0f;

		Vector3 vec_heading = tr_this.TransformDirection(Vector3.forward);

		Collider[] hitColliders = Physics.OverlapSphere(pos + (vec_heading * dis_search), dis_search, 4206592);
		List<GameObject> list_tempobj = new List<GameObject>();
		
		for (int i = 0; i < hitColliders.Length; i++) {
			GameObject obj_temp = hitColliders[i].gameObject;
			
			bool ok_container = true;
			
			if (obj_temp != obj_this){
				for (int j = 0; j < list_tempobj.Count; j++){
					if (obj_temp == list_tempobj[j]){
						ok_container = false;
						break;
					}
				}
			}
			else{
				ok_container = false;
			}

			if (ok_container){
				list_tempobj.Add(obj_temp);
			}
		}

		if (list_tempobj.Count > 0){
			List<GameObject> list_tempobj2 = new List<GameObject>();
			RaycastHit hitinfo;
			
			Vector3 vec_temp = Vector3.zero;
			
			for (int i = 0; i < list_tempobj.Count; i++){
				float temp_dis = 0;

				temp_dis = Vector3.Distance(tr_this.position, list_tempobj[i].transform.position);
				
				vec_temp = (list_tempobj[i].transform.position - pos).normalized;
				
				// The ray starts 2 units up while the distance is measured from the feet. A ray
				// that hits nothing within 25 units counts as a clear view.
				if ((Physics.Raycast(pos, vec_temp, out hitinfo, 25.0f, 1024))){
					if (temp_dis < hitinfo.distance){
						list_tempobj2.Add(list_tempobj[i]);
					}
				}
				else{
					list_tempobj2.Add(list_tempobj[i]);
				}
			}

			if (list_tempobj2.Count > 0){
				// Only a roll of 71–99 (29%) picks an object; otherwise the NPC idles and returns
				// to Choice.
				if (UnityEngine.Random.Range(0, 100) > 70){
					// 탐색
					int temp = UnityEngine.Random.Range(0, list_tempobj2.Count);

					switch (list_tempobj2[temp].tag){
						case "ACTIVEBOX":
						// Boxes are approached at their child named Front, which must exist; drop
						// objects and doors are approached at their own position. Other tags keep
						// the previous target.
						target = list_tempobj2[temp].transform.Find("Front").position;
						obj_target = list_tempobj2[temp];
						break;
						
						case "DROPOBJ":
						target = list_tempobj2[temp].transform.position;
						obj_target = list_tempobj2[temp];
						break;
						
						case "DOOR":
						target = list_tempobj2[temp].transform.position;
						obj_target = list_tempobj2[temp];
						break;
					}

					// vec_next is copied from target because GotoMove(3) below reads vec_next.
					vec_next = target;
					vec_before = tr_this.position;

					AI_state = AIState.ObjActive;

					this_action = ActionState.Walk;

					time_ai = UnityEngine.Random.Range(15f, 20f);

					GotoMove(3);
				}
				else{
					this_action = ActionState.Idle;

					AI_state = AIState.Choice;
				}
			}
		}
	}
	
	// 서치
	void ActiveSearch()
	{
		// Looks ahead for colliders on the scan mask whose tag is in list_hit, keeps those in line
		// of sight, and switches to Detect on the nearest one.
		Vector3 pos = tr_this.position;
		pos.y = pos.y + 2.0f;

		Vector3 vec_heading = tr_this.TransformDirection(Vector3.forward);

		Collider[] hitColliders = Physics.OverlapSphere(pos + (vec_heading * dis_search), dis_search, 2048);
		List<GameObject> list_tempobj = new List<GameObject>();
		
		for (int i = 0; i < hitColliders.Length; i++) {
			GameObject obj_temp = hitColliders[i].gameObject;
			
			bool ok_container = true;
			
			if (obj_temp != obj_this){
				if (list_hit.Contains(obj_temp.tag)){

					for (int j = 0; j < list_tempobj.Count; j++){
						if (obj_temp == list_tempobj[j]){
							ok_container = false;
							break;
						}
					}
				}
				else{
					ok_container = false;
				}
			}
			else{
				ok_container = false;
			}

			if (ok_container){
				list_tempobj.Add(obj_temp);
			}
		}

		if (list_tempobj.Count > 0){
			List<GameObject> list_tempobj2 = new List<GameObject>();
			RaycastHit hitinfo;
			
			Vector3 vec_temp = Vector3.zero;
			
			for (int i = 0; i < list_tempobj.Count; i++){
				float temp_dis = 0;

				temp_dis = Vector3.Distance(tr_this.position, list_tempobj[i].transform.position);
				
				vec_temp = (list_tempobj[i].transform.position - pos).normalized;
				
				if ((Physics.Raycast(pos, vec_temp, out hitinfo, 25.0f, 1024))){
					if (temp_dis < hitinfo.distance){
						list_tempobj2.Add(list_tempobj[i]);
					}
				}
				else{
					list_tempobj2.Add(list_tempobj[i]);
				}
			}

			if (list_tempobj2.Count > 0){
				List<float> list_float = new List<float>();
				Dictionary<float, int> dic_float = new Dictionary<float,int>();

				float temp_dis;
				int temp_target;

				for (int i = 0 ; i < list_tempobj2.Count ; i++){
					temp_dis = Vector3.Distance(tr_this.position, list_tempobj2[i].transform.position);
					list_float.Add(temp_dis);
					// Distances are keys in a dictionary, so two candidates at exactly equal
					// distance both map to the later index.
					dic_float[temp_dis] = i;
				}
				list_float.Sort();

				// The sorted list's first entry is the smallest distance, so this selects the
				// nearest visible hostile.
				temp_target = dic_float[list_float[0]];

				// 발견!
				target = list_tempobj2[temp_target].transform.position;
				vec_next = list_tempobj2[temp_target].transform.position;
				vec_before = tr_this.position;

				AI_state = AIState.Detect;

				// A short 0.5–3 s Detect pause comes before the NPC moves toward the find.
				time_ai = UnityEngine.Random.Range(0.5f, 3f);

				this_action = ActionState.Idle;

				ani_this.SetInteger("Animation_int", 0);
			}
		}
	}

	// 다시 서치2
	void ActiveSearchDetect()
	{
		// Same scan and line-of-sight filter as ActiveSearch, but it prefers the nearest candidate
		// tagged ZOMBIE and may start an attack or a flight.
		Vector3 pos = tr_this.position;
		pos.y = pos.y + 2.0f;
		
		Vector3 vec_heading = tr_this.TransformDirection(Vector3.forward);

		Collider[] hitColliders = Physics.OverlapSphere(pos + (vec_heading * dis_search), dis_search, 2048);
		List<GameObject> list_tempobj = new List<GameObject>();
		
		for (int i = 0; i < hitColliders.Length; i++) {
			GameObject obj_temp = hitColliders[i].gameObject;
			
			bool ok_container = true;
			
			if (obj_temp != obj_this){
				if (list_hit.Contains(obj_temp.tag)){

					for (int j = 0; j < list_tempobj.Count; j++){
						if (obj_temp == list_tempobj[j]){
							ok_container = false;
							break;
						}
					}
				}
				else{
					ok_container = false;
				}
			}
			else{
				ok_container = false;
			}

			if (ok_container){
				list_tempobj.Add(obj_temp);
			}
		}
		
		if (list_tempobj.Count > 0){
			List<GameObject> list_tempobj2 = new List<GameObject>();
			RaycastHit hitinfo;
			
			Vector3 vec_temp = Vector3.zero;
			
			for (int i = 0; i < list_tempobj.Count; i++){
				float temp_dis = 0;

				temp_dis = Vector3.Distance(tr_this.position, list_tempobj[i].transform.position);
				
				vec_temp = (list_tempobj[i].transform.position - pos).normalized;
				
				if ((Physics.Raycast(pos, vec_temp, out hitinfo, 25.0f, 1024))){
					if (temp_dis < hitinfo.distance){
						list_tempobj2.Add(list_tempobj[i]);
					}
				}
				else{
					list_tempobj2.Add(list_tempobj[i]);
				}
			}

			if (list_tempobj2.Count > 0){
				List<float> list_float = new List<float>();
				Dictionary<float, int> dic_float = new Dictionary<float,int>();

				float temp_dis;
				int temp_target;

				for (int i = 0 ; i < list_tempobj2.Count ; i++){
					temp_dis = Vector3.Distance(tr_this.position, list_tempobj2[i].transform.position);
					list_float.Add(temp_dis);
					dic_float[temp_dis] = i;
				}
				list_float.Sort();

				bool ok_zombiefind = false;
				temp_target = 0;
				
				// The candidates are walked from nearest to farthest, so the first ZOMBIE match is
				// the nearest zombie. With no zombie the nearest candidate of any kind is used.
				for (int i = 0; i < list_tempobj2.Count; i++){
					if (list_tempobj2[dic_float[list_float[i]]].CompareTag("ZOMBIE")){
						temp_target = dic_float[list_float[i]];
						ok_zombiefind = true;
						break;
					}
				}

				if (ok_zombiefind == false){
					temp_target = dic_float[list_float[0]];
				}

				// Re-finding the current obj_target changes nothing, so repeated scans during an
				// attack do not re-roll fight or flight.
				if (obj_target != list_tempobj2[temp_target]){
					obj_target = list_tempobj2[temp_target];
				
					// 29% attack (roll 71–99) with 8–12 s allowed without attacking; the remaining
					// 71% flee.
					if (UnityEngine.Random.Range(0, 100) > 70){
						// 공격
						target = obj_target.transform.position;
						vec_next = obj_target.transform.position;
						vec_before = tr_this.position;

						AI_state = AIState.Attack;

						time_searchrot = UnityEngine.Random.Range(0.5f, 1f);
						
						time_noattack = UnityEngine.Random.Range(8f, 12f);

						WeaponReady(list_tempobj2[temp_target]);

						ani_this.SetInteger("Animation_int", 0);
					}
					else{
						target = obj_target.transform.position;
						AIRunAway();
					}
				}
			}
		}
	}

	/// <summary>
	/// Switches into combat against obj_temp. It remembers the movement mode to return to: Idle and
	/// Walk become Walk, and Run stays Run. It picks Melee or Gun from the weapon type in slot 0
	/// and draws the weapon if needed. It then targets obj_temp and paths to it.
	/// </summary>
	void WeaponReady(GameObject obj_temp)
	{
		if (this_action == ActionState.Idle || this_action == ActionState.Walk){
			this_actionbefore = ActionState.Walk;
		}
		else if (this_action == ActionState.Run){
			this_actionbefore = ActionState.Run;
		}

		string num_weaponitem = Master.Use.CCDH(num_mychar).weaponslot[0];
		
		// Type 2 maps to Gun; types 1, 3 and 4 map to Melee. Other types leave this_action
		// unchanged.
		switch (Master.Use.GIDW(num_weaponitem).type){
			case 1: // 근접
			this_action = ActionState.Melee;
			break;
			
			case 2: // 원거리
			this_action = ActionState.Gun;
			break;
			
			case 3: // 투척
			this_action = ActionState.Melee;
			break;
			
			case 4: // 설치
			this_action = ActionState.Melee;
			break;
		}

		// 무기 뽑기
		if (this_actionsub != ActionStateSub.ReadyWeapon){
			// Entering ReadyWeapon restarts the shot counter and the draw timer, and primes the
			// fire timer with the weapon's rof.
			num_shoot = 0;
			this_actionsub = ActionStateSub.ReadyWeapon;
			
			timing_output = 0.0f;
			
			timing_rof = Master.Use.GIDW(num_weaponitem).rof;
		}

		// A holstered weapon is drawn with the same counters reset, whether or not the sub-action
		// was already ReadyWeapon.
		if (ok_weapon == false){
			num_shoot = 0;

			timing_rof = Master.Use.GIDW(num_weaponitem).rof;
			timing_output = 0.0f;

			WeaponOutput();
		}
		
		ani_this.SetInteger("Animation_int", 0);
		
		// Animator parameters come from the slot 0 weapon so the pose matches the selected weapon.
		ani_this.SetInteger("WeaponType_i", (Master.Use.GIDW(num_weaponitem).type));
		ani_this.SetInteger("WeaponLowType_i", (Master.Use.GIDW(num_weaponitem).lowtype));
		ani_this.SetInteger("MovingState", 0);
		
		obj_target = obj_temp;
		target = obj_target.transform.position;
		SearchPath();
	}
	
	/// <summary>
	/// Checked every time_searchtarget during Attack. It may abandon the chase, check sight of
	/// obj_target, and swap weapons by range or ammo. It also sets Melee or Gun from slot 0, may
	/// switch the movement mode to Run, and repaths on long range. Losing sight sends the NPC to
	/// the last seen position.
	/// </summary>
	void ActiveSearchAttack()
	{
		bool ok_container = true;

		// Once the NPC is 30–50 units (drawn fresh each check) from where the fight began, each
		// check has a 50% chance to give up and run home.
		if (Vector3.Distance(tr_this.position, vec_before) >= UnityEngine.Random.Range(30f, 50f)){
			if (UnityEngine.Random.Range(0, 100) > 50){
				ok_container = false;
			}
		}
		
		if (ok_container){
			Vector3 pos = tr_this.position + new Vector3(0, 2.0f, 0);
			RaycastHit hit;
			
			Vector3 direction = (obj_target.transform.position - tr_this.position).normalized;
			
			bool ok_targetok = false;

			// Sight is blocked when the ray hits something before the target. With no hit, 18
			// units is the cutoff, so an unobstructed target 20 units away still counts as lost.
			float dis_raycast = 18f;
			
			if (Physics.Raycast(pos, direction, out hit, 25.0f, 1024)){
				dis_raycast = hit.distance;
			}
			
			if (Vector3.Distance(tr_this.position, obj_target.transform.position) < dis_raycast){
				ok_targetok = true;
			}

			if (ok_targetok){
				float temp_dis = Vector3.Distance(tr_this.position, obj_target.transform.position);

				// 무기선정
				string num_weaponitem = Master.Use.CCDH(num_mychar).weaponslot[0];

				string num_weaponitem2 = Master.Use.CCDH(num_mychar).weaponslot[1];
				
				
				// 원거리 조건
				if (temp_dis > 15f){
					// 근접을 원거리로 바꿀 수 있는가?
					if (Master.Use.GIDW(num_weaponitem).type == 1 || Master.Use.GIDW(num_weaponitem).type == 3){
						// 총기 이용가능? or 확률상 가능?
						if (Master.Use.GIDW(num_weaponitem2).type == 2 && Master.Use.GIDW(num_weaponitem2).maginammo > 0 && UnityEngine.Random.Range(0, 100) > 90){
							// At over 15 units, holding a melee or thrown weapon with a loaded gun
							// in slot 1 gives a 9% swap chance per check.
							QuickWeaponChange();
						}
					}
				}
				// 근거리 조건
				else if (temp_dis < 10f){
					// 총을 근접으로 바꿀 수 있는가?
					// 장전 중이 아니라면? 그리고 현재 총 무기? 그리고 근접 무기? 그리고 확률?
					if (ok_reload == false && Master.Use.GIDW(num_weaponitem).type == 2 && Master.Use.GIDW(num_weaponitem2).type == 1 && UnityEngine.Random.Range(0, 100) > 92){
						// Under 10 units, a gun in slot 0 with melee in slot 1 gives a 7% swap
						// chance when not reloading.
						QuickWeaponChange();
					}
				}

				// 총일 때 탄환이 없으면 바꾸는 조건
				if (Master.Use.GIDW(num_weaponitem).type == 2 && ok_reload == false && Master.Use.GIDW(num_weaponitem).maginammo <= 0){
					// 재장전이 가능한지
					bool ok_reloadcheck = false;
					
					// An empty gun is swapped out only when no carried item with GIDU type 101 has
					// a lowtype equal to the gun's ammo value.
					for (int i = 0 ; i < Master.Use.CCDH(num_mychar).carryitem.Count ; i++){
						if (Master.Use.GID(Master.Use.CCDH(num_mychar).carryitem[i]).itemtype == 2){
							if (Master.Use.GIDU(Master.Use.CCDH(num_mychar).carryitem[i]).type == 101){
								if (Master.Use.GIDU(Master.Use.CCDH(num_mychar).carryitem[i]).lowtype == Master.Use.GIDW(num_weaponitem).ammo){
									ok_reloadcheck = true;
									break;
								}
							}
						}
					}

					// 불가능!?
					if (ok_reloadcheck == false){
						QuickWeaponChange();
					}
				}



				// Slot 0 is read again because QuickWeaponChange may have changed it above.
				switch (Master.Use.GIDW(Master.Use.CCDH(num_mychar).weaponslot[0]).type){
					case 1: // 근접
					this_action = ActionState.Melee;
					break;
					
					case 2: // 원거리
					this_action = ActionState.Gun;
					break;
					
					case 3: // 투척
					this_action = ActionState.Melee;
					break;
					
					case 4: // 설치
					this_action = ActionState.Melee;
					break;
				}

				// These rolls change this_actionbefore, the mode AttackDetour restores. Under 15
				// units 10% pick Run, and at 5 units or more 70% pick Run; both apply only to
				// Melee. A target between 5 and 15 units gets both rolls.
				if (temp_dis < 15f){
					if(UnityEngine.Random.Range(0, 20) > 17){
						if(this_action == ActionState.Melee){
							this_actionbefore = ActionState.Run;
						}
					}
				}

				if (temp_dis >= 5f){
					if(UnityEngine.Random.Range(0, 20) > 5){
						if(this_action == ActionState.Melee){
							this_actionbefore = ActionState.Run;
						}
					}
				}

				// Beyond 20 units the path is refreshed toward the target's current position.
				if (temp_dis > 20f){
					target = obj_target.transform.position;
					SearchPath();
				}

				if (obj_target.tag == "PLAYER"){
					// Player targets are told they have been detected on every check that sees
					// them.
					obj_target.SendMessage("Detection");
				}
			}
			else{
				if (this_action != ActionState.Delay){
					// The last seen position is saved before the target is cleared, and
					// GotoMove(3) walks there for a 10–15 s DetectMove search (45% run).
					vec_next = obj_target.transform.position;
					obj_target = null;
					GotoMove(3);


					this_action = this_actionbefore;

					time_ai = UnityEngine.Random.Range(10f, 15f);
					AI_state = AIState.DetectMove;

					if ((UnityEngine.Random.Range(0, 20) > 10)){
						this_action = ActionState.Run;
						this_actionbefore = ActionState.Run;
						this_actionnext = ActionState.Run;
					}
					else{
						this_action = ActionState.Walk;
						this_actionbefore = ActionState.Walk;
						this_actionnext = ActionState.Walk;
					}
				}
			}
		}
		else{
			// Leash break: the target is dropped and the NPC runs back to vec_first.
			obj_target = null;
			GotoMove(5);
			AI_state = AIState.DetectMove;
			this_action = ActionState.Run;
			this_actionbefore = ActionState.Run;
			this_actionnext = ActionState.Run;
		}
	}

	// ---------------------------------------------------------------- interface // 외부 보통

	void GetDropObj(string num_item)
	{
		// 24% chance (roll 76–99) to take the offered item, followed by the inventory cap.
		if (UnityEngine.Random.Range(0, 100) > 75){
			ItemGet(num_item);
			ItemMax();
		}
	}

	/// <summary>
	/// Keeps the counted inventory at 20 or fewer. Melee and ranged weapons (GIDW type 1 or 2) and
	/// all itemtype 2 and 3 items count. While over 20, each pass trashes the last carried item, a
	/// whole stack for itemtype 2, and counts again.
	/// </summary>
	void ItemMax()
	{
		while(true){
			List<string> list_itemtemp = new List<string>();

			for (int i = 0 ; i < Master.Use.CCDH(num_mychar).carryitem.Count ; i++){
				string num_item = Master.Use.CCDH(num_mychar).carryitem[i];
				
				switch (Master.Use.GID(num_item).itemtype){
					case 1:
					if (Master.Use.GIDW(num_item).type == 1 || Master.Use.GIDW(num_item).type == 2){
						list_itemtemp.Add(num_item);
					}
					break;
					
					case 2:
					list_itemtemp.Add(num_item);
					break;
					
					case 3:
					list_itemtemp.Add(num_item);
					break;
				}
			}

			if (list_itemtemp.Count <= 20){
				break;
			}
			else{
				string num_dropitem = Master.Use.CCDH(num_mychar).carryitem[Master.Use.CCDH(num_mychar).carryitem.Count - 1];

				switch (Master.Use.GID(num_dropitem).itemtype){
					case 1:
					ItemTrash(message(new object[]{num_dropitem, 1, true}));
					break;
					
					case 2:
					ItemTrash(message(new object[]{num_dropitem, Master.Use.GIDU(num_dropitem).amount, true}));
					break;
					
					case 3:
					ItemTrash(message(new object[]{num_dropitem, 1, true}));
					break;
				}	
			}
		}
	}

	// box
	void GetActiveObj(string num_boxitem)
	{
		// 일반 컨테이너인가?
		if (Master.Use.GIDA(num_boxitem).type == 150){
			
			// 아이템을 꺼냄
			bool ok_getitem = false;
			// Taking an item needs a roll above 100 − 4 × item count: a box with 5 items needs
			// 81–99 (19%), and one with 25 or more always yields. A random item then leaves the
			// box through BoxLeave.
			if(UnityEngine.Random.Range(0, 100) > 100 - (Master.Use.GIDA(num_boxitem).carryitem.Count * 4)){
				ok_getitem = true;
				
				string num_targetitem = Master.Use.GIDA(num_boxitem).carryitem[UnityEngine.Random.Range(0, Master.Use.GIDA(num_boxitem).carryitem.Count)];
				
				Master.GameData.BoxLeave(num_boxitem, num_targetitem);
			}

			// 캐비넷(153)일때는 아이템을 넣는다
			if (Master.Use.GIDA(num_boxitem).type == 153 || Master.Use.GIDA(num_boxitem).type == 155){
				// 아이템을 넣음
				if (ok_getitem == false){
					// 넣을 작용치가 되고, 박스중 특정유형일때만 넣음
					if (Master.Use.GIDA(num_boxitem).carryitem.Count < 20){
						if (Master.Use.GIDA(num_boxitem).type == 155 && UnityEngine.Random.Range(0, 100) > (100 - (Master.Use.CCDH(num_mychar).carryitem.Count * 2))){
							int temp = UnityEngine.Random.Range(0, Master.Use.CCDH(num_mychar).carryitem.Count);

							string num_item = Master.Use.CCDH(num_mychar).carryitem[temp];

							Master.GameData.BoxIn(num_boxitem, num_item);
							
							Master.Use.CCDH(num_mychar).LeaveItem(num_item);
							Master.Use.CCDH(num_mychar).ArrayItem();
						}
					}
				}
			}
		}
	}

	// door
	void NPCInDoor(string num_door)
	{
		// 비활성화 후 이동
		if (AI_state == AIState.ObjActive){
			// Acts only while the NPC is busy with an object. A door with no connected building
			// sends the NPC out through the map slot at [1, 1]: it finds the DoorObj child there
			// whose connected building is the one this door belongs to and passes its position to
			// DoorOut. If none matches, Vector3.zero is passed.
			if(Master.Use.GIDD(num_door).building_conect == string.Empty){
				GameObject obj_slot = csManager.mapinfo[1,1].map;
				Debug.Log(obj_slot);
				GameObject obj_door = null;
				Vector3 vec_temp = Vector3.zero;
				string num_building = Master.Use.GIDD(num_door).building_this;


				for (int i = 0; i < obj_slot.transform.Find("Obj").childCount; i++){
					obj_door = obj_slot.transform.Find("Obj").GetChild(i).gameObject;

					if (obj_door.name == "DoorObj"){
						if (Master.Use.GIDD(obj_door.GetComponent<csDoorObj>().num_myitem).building_conect == num_building){
							vec_temp = obj_door.transform.position;
							break;
						}
					}
				}

				obj_slot.SendMessage("DoorOut"
				                     , new object[]{tr_this, vec_temp});
			}
			else{
				// Only connected buildings of type 2 or 4 take the NPC in. It is added to the
				// building's charlist, its stored position is zeroed and ReturnBank is called.
				if(Master.Use.GetBuildingInfo(Master.Use.GIDD(num_door).building_conect).type == 2
				   || Master.Use.GetBuildingInfo(Master.Use.GIDD(num_door).building_conect).type == 4){
					Master.Use.GetBuildingInfo(Master.Use.GIDD(num_door).building_conect).charlist.Add(num_mychar);
					Master.Use.CCD(num_mychar).pos.SetVector3(0, 0, 0);

					ReturnBank();
				}
			}
		}
	}
	
	////////////////////////////////////////////////////////
	
	void ActiveTarget()
	{
		// Highlights this NPC when something targets it; DeActiveTarget, sent from AISitDownUp and
		// AIFearDownUp, removes it.
		SetOutline(true,3);
	}
	
	void DeActiveTarget()
	{
		SetOutline(false,0);
	}
	
	////////////////////////////////////////////////////////
	
	void FindBomb(GameObject obj_bomb)
	{
		// 주변이탈
		target = obj_bomb.transform.position;
		// target is set to the bomb first because GotoMove(8) flees directly away from target,
		// then the NPC runs 15–25 units.
		GotoMove(8);
		AI_state = AIState.SearchMove;
		this_action = ActionState.Run;
		
		this_actionbefore = ActionState.Run;
		this_actionnext = ActionState.Run;
		
		ani_this.SetInteger("Animation_int", 0);
	}
	
	/// <summary>
	/// Last signal object reacted to; the same object sending again is ignored until a different
	/// one arrives.
	/// </summary>
	GameObject obj_signal;
	
	void FindSignal(GameObject obj_temp)
	{
		if (obj_signal != obj_temp){
			obj_signal = obj_temp;
			
			// 29% move to investigate the signal (34% running), with the signal as obj_target. The
			// rest run 15–25 units away from it.
			if (UnityEngine.Random.Range(0, 100) > 70){
				vec_next = obj_temp.transform.position;
				obj_target = obj_temp;
				
				GotoMove(3);
				
				AI_state = AIState.SearchMove;
				
				if ((UnityEngine.Random.Range(0, 100) > 65)){
					this_action = ActionState.Run;
					this_actionbefore = ActionState.Run;
					this_actionnext = ActionState.Run;
				}
				else{
					this_action = ActionState.Walk;
					this_actionbefore = ActionState.Walk;
					this_actionnext = ActionState.Walk;
				}
				
				ani_this.SetInteger("Animation_int", 0);
			}
			else{
				target = obj_temp.transform.position;
				GotoMove(8);
				AI_state = AIState.SearchMove;
				this_action = ActionState.Run;
				
				this_actionbefore = ActionState.Run;
				this_actionnext = ActionState.Run;
				
				ani_this.SetInteger("Animation_int", 0);
			}
		}
	}
	
	/// <summary>
	/// Expects obj[0] as the noise position, obj[1] as its range and obj[2] as a tag-like type. The
	/// noise is heard only inside 65% of the range: range 20 reaches 13 units. Only calm states
	/// react, and only to types in list_hit.
	/// </summary>
	void SendNoise(object[] obj)
	{
		Vector3 vec_temp = (Vector3)obj[0];
		float tempval = (float)obj[1];
		string num_type = (string)obj[2];

		float tempval2 = Vector3.Distance(tr_this.position, vec_temp);

		if (tempval * 0.65f > tempval2){
			if (this_action != ActionState.Delay && this_action != ActionState.NoAction){
				if (AI_state == AIState.Idle || AI_state == AIState.ObjActive || AI_state == AIState.ObjSearch ||
				    AI_state == AIState.Search || AI_state == AIState.SearchMove || AI_state == AIState.Sit || AI_state == AIState.Rest){
					if (list_hit.Contains(num_type)){
						// 34% turn toward the sound in Detect for 2–3 s, running 40% of the time.
						// The rest flee.
						if (UnityEngine.Random.Range(0, 100) > 65){
							target = vec_temp;
							vec_next = vec_temp;
							vec_before = tr_this.position;
							
							AI_state = AIState.Detect;
							
							time_ai = UnityEngine.Random.Range(2f, 3f);
							// This shorter scan interval stays in effect after the noise has been
							// handled.
							time_searchtarget = UnityEngine.Random.Range(0.2f, 0.5f);
							
							if (UnityEngine.Random.Range(0, 10) > 5){
								this_action = ActionState.Run;
								this_actionbefore = ActionState.Run;
								this_actionnext = ActionState.Run;
							}
							else{
								this_action = ActionState.Walk;
								this_actionbefore = ActionState.Walk;
								this_actionnext = ActionState.Walk;
							}
							
							ani_this.SetInteger("Animation_int", 0);
						}
						else{
							target = vec_temp;
							AIRunAway();
						}
					}
				}
			}
		}
	}

	// object func
	void AttackHit(object[] obj)
	{
		// obj carries the result kind, the attacker, a weapon id, the damage and a flag read by
		// WoundAndAgrre. Damage is reduced by resistance and applied through AttackHitReal, then
		// the NPC reacts. On death it sends a reward value to the attacker.
		string num_result = (string)obj[0];
		GameObject obj_attacker = (GameObject)obj[1];
		
		int num_type = Master.Use.CCDH(num_mychar).type;
		
		// Reward value floor((log10(level)² + 1) × 50): survivallevel 1 gives 50, 10 gives 100 and
		// 100 gives 250.
		int capital = Mathf.FloorToInt((Mathf.Log10(Master.Use.CCDH(num_mychar).survivallevel) * Mathf.Log10(Master.Use.CCDH(num_mychar).survivallevel) + 1f) * 50f);
		
		// Consecutive hits from attackers with the same tag raise num_allyhit; a different tag
		// resets it to 0.
		if (name_before != (string)obj_attacker.tag){
			num_allyhit = 0;
			name_before = (string)obj_attacker.tag;
		}
		else{
			num_allyhit += 1;
		}

		if (num_result != "Miss"){
			float num_damage = (float)obj[3];
			
			// Damage is multiplied by 1 − resistance for its kind: meleereg 0.25 turns 40 melee
			// damage into 30. The reduced value is written back into obj[3] before AttackHitReal
			// reads it.
			switch (num_result){
				case "Melee":
				num_damage *= (1f - Master.Use.CCDH(num_mychar).meleereg);
				break;
				
				case "Gun":
				num_damage *= (1f - Master.Use.CCDH(num_mychar).gunreg);
				break;
				
				case "Bio":
				num_damage *= (1f - Master.Use.CCDH(num_mychar).bioreg);
				break;
			}
			
			obj[3] = num_damage;
			AttackHitReal(obj);
		}
		else{
			ActiveText(Master.Use.GetLocal(1339), 0);
		}

		// Bio damage never interrupts behaviour. A sitting or frightened NPC stands and looks
		// around for 2–4 s; any other state reacts through WoundAndAgrre when a weapon id is
		// present.
		if (num_result != "Bio" && this_action != ActionState.Dead && this_action != ActionState.NoAction){
			
			if (AI_state == AIState.Sit){
				this_action = ActionState.Idle;
				
				AISitDownUp();
				
				AI_state = AIState.DetectInPos;
				time_ai = UnityEngine.Random.Range(2f, 4f);
				time_searchrot = UnityEngine.Random.Range(1.5f, 3f);
			}
			else if (AI_state == AIState.Fear){
				this_action = ActionState.Idle;
				
				AIFearDownUp();
				
				AI_state = AIState.DetectInPos;
				time_ai = UnityEngine.Random.Range(2f, 4f);
				time_searchrot = UnityEngine.Random.Range(1.5f, 3f);
			}
			else{
				if ((string)obj[2] != string.Empty){
					
					WoundAndAgrre(obj);
				}
			}
		}

		if (num_result != "Miss"){
			// 29% of hits that land call same-tag neighbours to attack the attacker.
			if (UnityEngine.Random.Range(0, 100) > 70){
				AttackHelp(obj_attacker);
			}
		}

		// this_action is Dead only after the damage applied above. The AI is then stopped and the
		// attacker receives the character type and reward.
		if (this_action == ActionState.Dead){
			AI_state = AIState.Dead;
			
			ok_move = false;
			
			obj_attacker.SendMessage("NpcKill", message(new object[]{num_type, capital}));
		}
	}
	
	// msg
	void NpcKill(object[] obj)
	{
		
	}
	
	// object func
	void WoundAndAgrre(object[] obj)
	{
		//town에서 넘겨주는 변수 세팅
		bool ok_wound = false;
		// Rolls bleeding (ok_wound) and retaliation (ok_agrre) by weapon type and lowtype. It then
		// plays a wound or small hit reaction, checks whether to flee, and decides whether to
		// retarget, investigate, attack or flee. A "Bomb" weapon id always wounds and skips the
		// weapon lookup.
		bool ok_agrre = false;
		
		string num_result = (string)obj[0];
		GameObject obj_attacker = (GameObject)obj[1];
		string num_weapon = (string)obj[2];
		
		if (num_weapon != "Bomb" && num_result != "Miss"){
			// obj[4] is read only for non-bomb hits; when true it forces the wound regardless of
			// the roll.
			bool ok_pencil = (bool)obj[4];
			
			float num_protect = (float)obj[3];
			
			// Each check is Range(0, 100) > n, so the chance is (99 − n)%: melee lowtype 2 wounds
			// with 34% (> 65) and retaliates with 29% (> 70).
			switch (Master.Use.GIDW(num_weapon).type){
				case 1://근거리
				switch (Master.Use.GIDW(num_weapon).lowtype){
					case 1://도끼
					if (UnityEngine.Random.Range(0, 100) > 80){
						ok_wound = true;
					}
					if (UnityEngine.Random.Range(0, 100) > 80){
						ok_agrre = true;
					}
					break;
					case 2://칼
					if (UnityEngine.Random.Range(0, 100) > 65){
						ok_wound = true;
					}
					if (UnityEngine.Random.Range(0, 100) > 70){
						ok_agrre = true;
					}
					break;
					case 3://파이프
					if (UnityEngine.Random.Range(0, 100) > 55){
						ok_wound = true;
					}
					if (UnityEngine.Random.Range(0, 100) > 60){
						ok_agrre = true;
					}
					break;
				}
				break;
				case 2://원거리
				switch (Master.Use.GIDW(num_weapon).lowtype){
					case 1://권총
					if (UnityEngine.Random.Range(0, 100) > 88){
						ok_wound = true;
					}
					if (UnityEngine.Random.Range(0, 100) > 97){
						ok_agrre = true;
					}
					break;
					case 2://소음권총
					if (UnityEngine.Random.Range(0, 100) > 90){
						ok_wound = true;
					}
					if (UnityEngine.Random.Range(0, 100) > 94){
						ok_agrre = true;
					}
					break;
					case 3://머스킷
					if (UnityEngine.Random.Range(0, 100) > 85){
						ok_wound = true;
					}
					if (UnityEngine.Random.Range(0, 100) > 90){
						ok_agrre = true;
					}
					break;
					case 4://산탄권총
					if (UnityEngine.Random.Range(0, 100) > 88){
						ok_wound = true;
					}
					if (UnityEngine.Random.Range(0, 100) > 92){
						ok_agrre = true;
					}
					break;
					case 5://중화기
					if (UnityEngine.Random.Range(0, 100) > 86){
						ok_wound = true;
					}
					if (UnityEngine.Random.Range(0, 100) > 90){
						ok_agrre = true;
					}
					break;
					case 6://저격총
					if (UnityEngine.Random.Range(0, 100) > 94){
						ok_wound = true;
					}
					if (UnityEngine.Random.Range(0, 100) > 97){
						ok_agrre = true;
					}
					break;
				}
				break;
				case 3://투척
				switch (Master.Use.GIDW(num_weapon).lowtype){
					case 1://방망이
					if (UnityEngine.Random.Range(0, 100) > 75){
						ok_wound = true;
					}
					if (UnityEngine.Random.Range(0, 100) > 75){
						ok_agrre = true;
					}
					break;
				}
				break;
				case 4://설치
				switch (Master.Use.GIDW(num_weapon).lowtype){
					case 1://return_battery
					if (UnityEngine.Random.Range(0, 100) > 85){
						ok_wound = true;
					}
					if (UnityEngine.Random.Range(0, 100) > 85){
						ok_agrre = true;
					}
					break;
					case 2://spiketrap
					if (UnityEngine.Random.Range(0, 100) > 75){
						ok_wound = true;
					}
					if (UnityEngine.Random.Range(0, 100) > 80){
						ok_agrre = true;
					}
					break;
					case 3://mine
					if (UnityEngine.Random.Range(0, 100) > 65){
						ok_wound = true;
					}
					if (UnityEngine.Random.Range(0, 100) > 75){
						ok_agrre = true;
					}
					break;
					case 4:
					if (UnityEngine.Random.Range(0, 100) > 55){
						ok_wound = true;
					}
					if (UnityEngine.Random.Range(0, 100) > 70){
						ok_agrre = true;
					}
					break;
				}
				break;
			}
			
			// 펜치일때는 무조건 출혈
			if (ok_pencil){
				ok_wound = true;
			}
			
			
			// 바디샷 출혈
			if (ok_wound){
				AttackWound();
			}
			else{
				AttackSmall();
			}
		}
		else if (num_weapon == "Bomb"){
			AttackWound();
		}

		// Fleeing is checked only outside Delay and when not already running away.
		if (this_action != ActionState.Delay){
			if (AI_state != AIState.RunAway){
				AIRunAwayCheck();
			}
		}

		// 공격편향
		if (AI_state != AIState.RunAway && AI_state != AIState.Fear){
			// While already fighting, a retaliation roll switches the target to the attacker, but
			// never to one with this NPC's own tag.
			if (AI_state == AIState.Attack || AI_state == AIState.AttackDetour){
				if (ok_agrre && obj_attacker.tag != obj_this.tag){
					obj_target = obj_attacker;
				}
			}
			else{
				// 서치 후 맞음
				ActiveSearchDetect();

				if (AI_state != AIState.Attack){
					// 편향
					if (num_allyhit < 1){
						// On the first hit from a new attacker tag, 39% run or walk (70% run) to
						// where the attacker stands, drawing the weapon 70% of the time. Otherwise
						// the current state only gets a 2–4 s time_ai.
						if (UnityEngine.Random.Range(0, 100) > 60){
							time_ai = UnityEngine.Random.Range(10.0f, 15.0f);
							AI_state = AIState.DetectMove;
							obj_target = null;
							vec_next = obj_attacker.transform.position;
							
							GotoMove(3);
							
							if (UnityEngine.Random.Range(0, 10) > 2){
								this_action = ActionState.Run;
								this_actionbefore = ActionState.Run;
								this_actionnext = ActionState.Run;
							}
							else{
								this_action = ActionState.Walk;
								this_actionbefore = ActionState.Walk;
								this_actionnext = ActionState.Walk;
							}
							
							if (UnityEngine.Random.Range(0, 10) > 2 && ok_weapon == false){
								WeaponOutput();
							}
							
							ani_this.SetInteger("Animation_int", 0);
						}
						else{
							time_ai = UnityEngine.Random.Range(2f, 4f);
						}
					}
					else{
						// After repeated hits from the same tag, 29% attack the attacker directly
						// and the rest flee.
						if (UnityEngine.Random.Range(0, 100) > 70){
							target = obj_attacker.transform.position;
							vec_next = obj_attacker.transform.position;
							vec_before = tr_this.position;

							AI_state = AIState.Attack;
							
							time_searchrot = UnityEngine.Random.Range(0.5f, 1f);
							time_noattack = UnityEngine.Random.Range(7f, 10f);
							
							WeaponReady(obj_attacker);

							ani_this.SetInteger("Animation_int", 0);
						}
						else{
							AIRunAway();
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Sends AttackHelpGo to every collider within 4 units of head height on the scan mask whose
	/// tag matches this NPC's tag.
	/// </summary>
	public void AttackHelp(GameObject obj_agrre)
	{
		Vector3 pos = tr_this.position;
		pos.y = pos.y + 2f;

		Collider[] hitColliders = Physics.OverlapSphere(pos, 4f, 2048);
		
		for (int i = 0; i < hitColliders.Length; i++) {
			if (hitColliders[i].tag == obj_this.tag){
				hitColliders[i].gameObject.SendMessage("AttackHelpGo", obj_agrre);
			}
		}
	}

	/// <summary>
	/// Responds to a help call unless already attacking. A sitting NPC first stands, and an Idle
	/// NPC ignores the call. Every other state attacks obj_agrre with 7–10 s allowed without
	/// attacking.
	/// </summary>
	public void AttackHelpGo(GameObject obj_agrre)
	{
		if (AI_state != AIState.Attack){
			if (AI_state == AIState.Sit){
				AISitDownUp();
				
				target = obj_agrre.transform.position;
				vec_next = obj_agrre.transform.position;
				vec_before = tr_this.position;

				AI_state = AIState.Attack;
				
				time_searchrot = UnityEngine.Random.Range(0.5f, 1f);
				time_noattack = UnityEngine.Random.Range(7f, 10f);
				
				WeaponReady(obj_agrre);
				
				ani_this.SetInteger("Animation_int", 0);
			}
			else if (AI_state != AIState.Idle){
				target = obj_agrre.transform.position;
				vec_next = obj_agrre.transform.position;
				vec_before = tr_this.position;

				AI_state = AIState.Attack;
				
				time_searchrot = UnityEngine.Random.Range(0.5f, 1f);
				time_noattack = UnityEngine.Random.Range(7f, 10f);
				
				WeaponReady(obj_agrre);
				ani_this.SetInteger("Animation_int", 0);
			}
		}
	}

	/////////////////////////////////////////////////////
	
	public void FireBuff()
	{
		// Returns early when no CCD record exists for num_mychar, before the CCDH record is used.
		if (Master.Use.CCD(num_mychar) == null)  return;

		Master.Use.CCDH(num_mychar).GetBuff(16, 1);	// 화상
	}
	
	public void VirusBuff()
	{
		if (Master.Use.CCD(num_mychar) == null)  return;

		// A bioreg of about 1.0 means full immunity, so no buff is applied and the NPC does not
		// move. Otherwise it steps 5–15 units away unless it is attacking.
		if(!Mathf.Approximately(Master.Use.CCDH(num_mychar).bioreg, 1.0f)){
			Master.Use.CCDH(num_mychar).GetBuff(17, 1);	// 바이러스
			
			if (AI_state != AIState.Attack){
				GotoMove(2);
			}
		}
	}

	
	public void FireDeBuff()
	{
		if (Master.Use.CCD(num_mychar) == null)  return;

		if (!Mathf.Approximately(Master.Use.CCDH(num_mychar).bioreg, 1.0f)){
			Master.Use.CCDH(num_mychar).GetBuff(18, 1);	// 화공
			
			if (AI_state != AIState.Attack){
				GotoMove(2);
			}
		}
	}
	
	public void ZombieRangeDeBuff()
	{
		if (Master.Use.CCD(num_mychar) == null)  return;

		if(!Mathf.Approximately(Master.Use.CCDH(num_mychar).bioreg, 1.0f)){
			Master.Use.CCDH(num_mychar).GetBuff(17, 1);
			
			// Besides buff 17, a roll of 91–99 (9%) also applies buff 13 with a value of 5.
			if (UnityEngine.Random.Range(0, 100) > 90){
				Master.Use.CCDH(num_mychar).GetBuff(13, 5);
			}
		}
	}
}
