/*
 * Runs an outlaw NPC as a timer-driven state machine. Update checks the player's distance about
 * every 0.54 s and turns animation culling and pathfinding on or off. While the NPC is active, it
 * runs AIActiveUpdate, which advances AIState with per-state timers, calls the base update, and
 * takes up new path end points. Search helpers scan a sphere ahead of the NPC, keep tagged and
 * visible objects, and switch state to Detect, Attack or ObjActive. GotoMove turns a numbered
 * movement pattern into a path target. Message handlers such as SendNoise, AttackHit and
 * AttackHelpGo rewrite state, target and timers directly, and the next active frame's state-change
 * check restarts the timers.
 */
using UnityEngine;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// Members such as tr_this, target, this_action, ok_weapon, seeker and obj_target are not declared
/// here and come from the base class, which also does the movement and attacks that the actions
/// chosen here call for.
/// </summary>
public class csOutlaw : csHuman
{
	/// <summary>
	/// Length in seconds of the current state's main timer, compared against timing_ai; nearly
	/// every transition rolls a new value.
	/// </summary>
	float time_ai = 5;
	/// <summary>
	/// Interval between target scans; SendNoise rolls a new value between 0.2 and 0.5.
	/// </summary>
	float time_searchtarget = 0.2f;
	/// <summary>
	/// Interval between short wander steps in the search states, and between ActiveSearchDetect
	/// rescans in Attack and AttackDetour.
	/// </summary>
	float time_searchrot = 3;
	/// <summary>
	/// Point that GotoMove(3) heads for: the last sighted target, noise source or chosen object.
	/// </summary>
	Vector3 vec_next = Vector3.zero;
	/// <summary>
	/// Position the NPC held when it last picked a target; GotoMove(4) returns here and
	/// ActiveSearchAttack measures chase distance from it.
	/// </summary>
	Vector3 vec_before = Vector3.zero;
	/// <summary>
	/// Home position captured in SetCharNum; GotoMove(5) returns here and SearchMove measures how
	/// far the NPC has wandered from it.
	/// </summary>
	Vector3 vec_first = Vector3.zero;
	/// <summary>
	/// Gate for all per-frame AI work; set by SetActive, toggled by player distance in Update and
	/// cleared on death.
	/// </summary>
	bool ok_move;

	/// <summary>
	/// Search radius, set by the current state and then scaled by light and mist. States without a
	/// case (Attack, RunAway, Fear and so on) start at 0, so the final line gives them exactly 1.
	/// Example: Search with ok_inout true and the flashlight on gives 12 * 0.8 = 9.6, then 9.6 *
	/// 1.2 + 1 = 12.52.
	/// </summary>
	float dis_search
	{
		// Example of the outdoor branch: in Detect with ok_inout false and num_daynight 1, the
		// light factor is skipped; if MistInten returns 0.5, the value is 9 * 0.8 = 7.2, and then
		// 7.2 * 1.2 + 1 = 9.64.
		get
		{
			float temp_dis = 0f;

			switch(AI_state)
			{
			case AIState.Rest:
				temp_dis = 4f;
				break;
			case AIState.Sit:
				temp_dis = 4f;
				break;
			case AIState.ObjSearch:
				temp_dis = 7f;
				break;
			case AIState.ObjActive:
				temp_dis = 7f;
				break;
			case AIState.ObjWait:
				temp_dis = 4f;
				break;
			case AIState.Search:
				temp_dis = 12f;
				break;
			case AIState.SearchMove:
				temp_dis = 9f;
				break;
			case AIState.Detect:
				temp_dis = 9f;
				break;
			case AIState.DetectMove:
				temp_dis = 9f;
				break;
			case AIState.DetectInPos:
				temp_dis = 12f;
				break;
			}

			// When ok_inout is false, the flashlight factor applies only while num_daynight is 0,
			// and mist shrinks the radius further by up to 40 percent. When it is true, the
			// flashlight factor always applies and mist is ignored.
			if(!ok_inout)
			{
				if(num_daynight == 0)
				{
					if(ok_flash)
					{
						temp_dis *= 0.8f;
					}
					else
					{
						temp_dis *= 0.6f;
					}
				}

				temp_dis *= 1f - (0.4f * Master.Use.GetEI().MistInten(Master.Use.GetEI().miststate));
			}
			else
			{
				if(ok_flash)
				{
					temp_dis *= 0.8f;
				}
				else
				{
					temp_dis *= 0.6f;
				}
			}

			temp_dis = temp_dis * 1.2f + 1f;

			return temp_dis;
		}
	}

	/// <summary>
	/// AIActiveUpdate has no case for Idle, Rest, Sit, Trade or Dead, so the NPC stays in those
	/// states until a message handler or another method sets a new one.
	/// </summary>
	public enum AIState
	{
		Choice = 0,		//선택
		Idle = 1,		//가만히
		Rest = 2,		//휴식
		Sit = 3,		//앉음
		ObjSearch = 4,	//움직이면서 근처에 물건이 있는지 확인
		ObjActive = 5,	//움직이면서 물건이 근처에 있는지 확인하다가 기준치안에 들면 이로 전환
		ObjWait = 6,	//물건을 조작하는중
		Search = 7,		//스스로 근처를 배회하면서 타겟튀는지 확인
		SearchMove = 8,	//제자리에서 맴돌다 멀리 이동
		Detect = 9,		//이상한 소리가 났을떄 주위를 두리번 거림
		DetectMove = 10,	//이상한 소리의 근원지로 이동
		DetectInPos = 11,	//이상한 소리의 근원지를 확인
		Attack = 12,	//타겟 범위에 포함되면 어탠더 모드로 변경
		AttackDetour = 13,	//타겟이 안보이면 타겟을 해제하고 무기 못든 상태로 전환
		RunAway = 14,	//도망가기.
		Fear = 15,		//도망가서 도착한뒤 무서워서 움직이지 못하는 상황.
		Trade = 16,		//상대와 트레이드 중임
		Dead = 17		//killed
	}

	public AIState AI_state;
	/// <summary>
	/// Last state that AIActiveUpdate acted on; a mismatch with AI_state triggers the stand-up
	/// helpers and resets the timers. Handlers that set both fields together skip that reset.
	/// </summary>
	AIState AI_statecheck;
	float timing_ai = 0;
	float timing_searchtarget = 0;
	float timing_searchrot = 0;
	/// <summary>
	/// Time spent in Attack without the AttackWeapon sub-action; it is compared against
	/// time_noattack to trigger a detour.
	/// </summary>
	float timing_noattack = 0;
	float time_noattack = 0;
	/// <summary>
	/// Count of consecutive hits from attackers sharing one tag; name_before holds that tag, and
	/// WoundAndAgrre uses the count to choose between searching and fighting back.
	/// </summary>
	int num_allyhit = 0;
	string name_before;

	protected override void Awake()
	{
		base.Awake();
	}

	protected override void Start()
	{
		base.Start();
	}

	void SetLifeStateOption()
	{
		SetLifeState();
	}

	/// <summary>
	/// num_mychar is assigned before the CCDH lookups that key on it. Stamina and hunger stamina
	/// are both filled to steminamax.
	/// </summary>
	void SetCharNum(string num_init)		//NPC를 등록함
	{
		num_mychar = num_init;

		Reset();

		Master.Use.CCDH(num_mychar).steminahungry = Master.Use.CCDH(num_mychar).steminamax;
		Master.Use.CCDH(num_mychar).stemina	= Master.Use.CCDH(num_mychar).steminamax;

		name_bank = Master.Use.ItemBankName(1, num_mychar, 0);

		// Spawn point becomes home for GotoMove(5) and for the wander-distance check in
		// SearchMove.
		vec_first = tr_this.position;

		WeaponGen();

		SetFlash();

		// Tags that ActiveSearch and ActiveSearchDetect accept as targets, and that SendNoise
		// accepts as noise sources.
		list_hit.Add("PLAYER");
		list_hit.Add("NORMAL");
		list_hit.Add("ZOMBIE");
		list_hit.Add("SOLDIER");


		// Random.Range with int arguments excludes the maximum, so values 91 to 99 pass: a 9 in
		// 100 chance that this outlaw also hunts other outlaws.
		if(Random.Range(0, 100) > 90)
		{
			list_hit.Add("OUTLAW");
		}

		list_hit.Add("TRADER");

		obj_signal = null;

		// PosCheck_Co is started for every character key except "1".
		if(num_mychar != "1")
		{
			StartCoroutine("PosCheck_Co");
		}

		SetOutline(false, 0);
	}

	/// <summary>
	/// Calls AIActiveFlash straight away so the flashlight matches the current day or night before
	/// the first frame.
	/// </summary>
	void SetActive()
	{
		ok_move = true;

		AIActiveFlash();
	}

	/// <summary>
	/// Fields for the throttled player-distance check in Update.
	/// </summary>
	float dis_player;
	float timing_player = 0;
	Vector3 vec_thispos;
	Vector3 vec_player;

	/// <summary>
	/// The base Update is not called here. It runs only through AIActiveUpdate, so while ok_move is
	/// false or the action is Dead, NoAction or Delay, the base class gets no update at all.
	/// </summary>
	public override void Update()
	{
		if(csManager.obj_player != null)
		{
			timing_player += Time.deltaTime;

			// The timer is reset to zero rather than reduced by 0.54, so each check interval is
			// slightly longer than 0.54 s.
			if(timing_player > 0.54f)
			{
				timing_player = 0;

				// The distance is flattened to the ground plane. Within 40 units the NPC animates
				// and pathfinds; beyond that, culling and the seeker are switched off. Each branch
				// acts only on a change, so the components are not toggled every check. If the
				// player object is null or inout is not 1, ok_move keeps its last value.
				if(Master.Use.GetPI().inout == 1)
				{
					vec_thispos = tr_this.position;
					vec_thispos.y = 0f;

					vec_player = csManager.obj_player.transform.position;
					vec_player.y = 0f;

					dis_player = Vector3.Distance(vec_player, vec_thispos);

					if(dis_player < 40f)
					{
						if(!ok_move)
						{
							ok_move = true;
							ani_this.cullingMode = AnimatorCullingMode.AlwaysAnimate;
							seeker.enabled = true;
							GetComponent<Pathfinding.SimpleSmoothModifier>().enabled = true;
						}
					}
					else
					{
						if(ok_move)
						{
							ok_move = false;
							ani_this.cullingMode = AnimatorCullingMode.CullCompletely;
							seeker.enabled = false;
							GetComponent<Pathfinding.SimpleSmoothModifier>().enabled = false;
						}
					}
				}
			}
		}

		if(ok_move)
		{
			AIActiveUpdate();
			AIActiveFlash();
		}
	}
		

	/// <summary>
	/// Cached day or night value; AIActiveFlash acts only when the environment's value differs from
	/// it. It starts at 0.
	/// </summary>
	int num_daynight = 0;

	/// <summary>
	/// Each active frame runs in order: drop a dead or inactive target, stop if the action is Dead,
	/// NoAction or Delay, handle a state change, run the current state's case, call the base
	/// update, and adopt a new path's end point.
	/// </summary>
	void AIActiveUpdate()
	{
		// A target whose tag is in list_hitall counts as gone once its CapsuleCollider is
		// disabled; any other target counts as gone once it is inactive. A lost target sends the
		// NPC to DetectInPos with new timers, and during Delay only the next action is queued so
		// the delay is not cut short.
		if(AI_state == AIState.Attack || AI_state == AIState.AttackDetour || AI_state == AIState.ObjActive)
		{
			bool tempbool = true;

			if(obj_target == null)
			{
				tempbool = false;
			}
			else
			{
				if(list_hitall.Contains(obj_target.tag))
				{
					if(!obj_target.GetComponent<CapsuleCollider>().enabled)
					{
						tempbool = false;
					}
				}
				else
				{
					if(!obj_target.activeSelf)
					{
						tempbool = false;
					}
				}
			}

			if(!tempbool)
			{
				obj_target = null;
				AI_state = AIState.DetectInPos;

				if(this_action != ActionState.Delay)
				{
					this_action = ActionState.Idle;
					this_actionbefore = ActionState.Idle;
					this_actionnext = ActionState.Idle;

					time_ai = Random.Range(6f, 12f);
					time_searchrot = Random.Range(1.5f, 3f);
				}
				else
				{
					this_actionnext = ActionState.Idle;
				}
			}
		}

		timing_input = 0;

		// While the action is Dead, NoAction or Delay, no timer advances and no state case runs.
		if(this_action != ActionState.Dead && this_action != ActionState.NoAction && this_action != ActionState.Delay)
		{
			// On entering a new state, leaving Sit or Fear first restores the pose, and then all
			// four timers restart from zero.
			if(AI_state != AI_statecheck)
			{
				if(AI_statecheck == AIState.Sit)
				{
					AISitDownUp();
				}

				if(AI_statecheck == AIState.Fear)
				{
					AIFearDownUp();
				}

				AI_statecheck = AI_state;
				timing_searchtarget = 0;
				timing_ai = 0;
				timing_searchrot = 0;
				timing_noattack = 0;
			}

			
			switch(AI_state)
			{
			// Values 0 to 59 of 100 start a long Search of 15 to 25 s; the rest start a 5 to 15
			// unit forward wander in SearchMove, running when the roll is 15 to 19 of 20, which is
			// a 25 percent chance.
			case AIState.Choice:
				int num_p = Random.Range(0, 100);

				if(num_p < 60)
				{
					AI_state = AIState.Search;
					time_ai = Random.Range(15f, 25f);
					time_searchrot = Random.Range(7f, 10f);

					this_action = ActionState.Walk;

					if(!ok_weapon)
						WeaponOutput();
				}
				else if(num_p >= 60)
				{
					GotoMove(2);

					if(Random.Range(0, 20) > 14)
						this_action = ActionState.Run;
					else
						this_action = ActionState.Walk;

					time_ai = Random.Range(20f, 25f);
					AI_state = AIState.SearchMove;

					if(!ok_weapon)
						WeaponOutput();
				}
				break;
				
				
			// Times out to Choice. Otherwise it takes short wander steps and scans.
			// ActiveSearchObj runs only if ActiveSearch did not already switch the state to
			// Detect.
			case AIState.ObjSearch:
				if(timing_ai >= time_ai)
				{
					AI_state = AIState.Choice;
				}
				else
				{
					timing_ai += Time.deltaTime;
				}

				if(AI_state == AIState.ObjSearch)
				{
					if(timing_searchrot >= time_searchrot)
					{
						time_searchrot = Random.Range(2f, 4f);
						timing_searchrot = 0;

						GotoMove(1);

						this_action = ActionState.Walk;
					}
					else
					{
						timing_searchrot += Time.deltaTime;
					}

					if(timing_searchtarget >= time_searchtarget)
					{
						timing_searchtarget = 0;

						ActiveSearch();

						if(AI_state == AIState.ObjSearch)
						{
							ActiveSearchObj();
						}
					}
					else
					{
						timing_searchtarget += Time.deltaTime;
					}
				}
				break;

				
			// Arrival counts as within 0.36 units of target. Before arrival, the NPC keeps
			// scanning for characters while it walks.
			case AIState.ObjActive:

				if(Vector3.Distance(tr_this.position, target) < 0.36f)
				{
					if(obj_target != null)	//작동 해야 하는 물건이 도착 했을때
					{
						switch(obj_target.tag)
						{
						// The NPC turns toward the box every frame until its forward vector
						// matches the direction to the box within 0.05 on both x and z. For
						// example, differences of 0.03 and 0.04 pass, while 0.06 on either axis
						// waits for another frame of rotation.
						case "ACTIVEBOX":
							Vector3 target_temp = (obj_target.transform.position - tr_this.position).normalized;
							RotateTowards(target_temp);

							bool posok = false;

							Vector3 tdir = tr_this.TransformDirection(Vector3.forward);
							float tdirx = Mathf.Abs(target_temp.x - tdir.x);
							float tdirz = Mathf.Abs(target_temp.z - tdir.z);

							if(tdirx <= 0.05f && tdirz <= 0.05f)
								posok = true;

							if(posok)
							{
								if(ok_weapon)
									WeaponInput();

								this_action = ActionState.ActiveObj;

								this_actionbefore = ActionState.Idle;

								this_actionsub = ActionStateSub.ActiveObjWait;

								AI_state = AIState.ObjWait;

								StartCoroutineD("ActiveObj_Co");

								// Length of the following ObjWait, after which the NPC goes back
								// to Choice.
								time_ai = Random.Range(1.2f, 1.5f);
							}
							break;

						case "DROPOBJ":
							if(ok_weapon)
								WeaponInput();

							this_action = ActionState.DropObj;

							this_actionbefore = ActionState.Idle;

							this_actionsub = ActionStateSub.DropObjWait;

							AI_state = AIState.ObjWait;

							StartCoroutineD("DropObj_Co");

							time_ai = Random.Range(1.2f, 1.5f);
							break;
						}
					}
					else
					{
						// Arrived with no object to use: after time_ai the NPC idles in Rest with
						// a random idle animation from 1 to 3.
						if(timing_ai >= time_ai)
						{
							this_action = ActionState.Idle;
							ani_this.SetInteger("MovingState", 0);
							ani_this.SetInteger("Animation_int", Random.Range(1, 4));
							AI_state = AIState.Rest;
							time_ai = Random.Range(5f, 8f);
						}
						else
						{
							timing_ai += Time.deltaTime;
						}
					}
				}
				else
				{
					if(timing_searchtarget >= time_searchtarget)
					{
						timing_searchtarget = 0;

						ActiveSearch();
					}
					else
					{
						timing_searchtarget += Time.deltaTime;
					}
				}

				// Overall time limit for reaching and using the object; it falls back to Choice
				// when time_ai runs out.
				if(AI_state == AIState.ObjActive)
				{
					if(timing_ai >= time_ai)
					{
						AI_state = AIState.Choice;
					}
					else
					{
						timing_ai += Time.deltaTime;
					}
				}
				break;
				
				
			case AIState.ObjWait:
				if(timing_ai >= time_ai)
				{
					AI_state = AIState.Choice;
				}
				else
				{
					timing_ai += Time.deltaTime;
				}
				break;
				
				
			// Wanders in 1-unit steps; the first interval comes from whoever entered Search, and
			// later ones are 1 to 3 s.
			case AIState.Search:

				if(timing_searchrot >= time_searchrot)
				{
					time_searchrot = Random.Range(1f, 3f);
					timing_searchrot = 0;


					GotoMove(1);

					this_action = ActionState.Walk;
				}
				else
				{
					timing_searchrot += Time.deltaTime;
				}

				if(timing_searchtarget >= time_searchtarget)
				{
					timing_searchtarget = 0;

					ActiveSearch();
				}
				else
				{
					timing_searchtarget += Time.deltaTime;
				}

				if(AI_state == AIState.Search)
				{
					if(timing_ai >= time_ai)
					{
						AI_state = AIState.Choice;
					}
					else
					{
						timing_ai += Time.deltaTime;
					}
				}
				break;
				
				
			// On arrival, if the NPC is farther from home than a random 15 to 35 units, it heads
			// back (running on 9 to 19 of 20, a 55 percent chance); otherwise it settles into a 10
			// to 15 s Search.
			case AIState.SearchMove:

				if(timing_searchtarget >= time_searchtarget)
				{
					timing_searchtarget = 0;

					ActiveSearch();
				}
				else
				{
					timing_searchtarget += Time.deltaTime;
				}

				if(AI_state == AIState.SearchMove)
				{
					if(Vector3.Distance(tr_this.position, target) < 0.36f)
					{
						if(Vector3.Distance(tr_this.position, vec_first) >= Random.Range(15f, 35f))
						{
							AI_state = AIState.SearchMove;
							GotoMove(5);

							if(Random.Range(0, 20) > 8)
								this_action = ActionState.Run;
							else
								this_action = ActionState.Walk;
						}
						else
						{
							AI_state = AIState.Search;
							time_ai = Random.Range(10f, 15f);
							time_searchrot = Random.Range(3f, 5f);
						}
					}

					if(timing_ai >= time_ai)
					{
						AI_state = AIState.Choice;
					}
					else
					{
						timing_ai += Time.deltaTime;
					}
				}
				break;
				
				
			// Looks around in place; ActiveSearchDetect can switch the state to Attack. When
			// time_ai runs out, the NPC heads for vec_next, running on 5 to 19 of 20, a 75 percent
			// chance.
			case AIState.Detect:
				if(timing_searchtarget >= time_searchtarget)
				{
					timing_searchtarget = 0;

					ActiveSearchDetect();
				}
				else
				{
					timing_searchtarget += Time.deltaTime;
				}

				if(AI_state == AIState.Detect)
				{
					if(timing_ai >= time_ai)
					{
						time_ai = Random.Range(10f, 15f);
						AI_state = AIState.DetectMove;
						GotoMove(3);

						if(Random.Range(0, 20) > 4)
							this_action = ActionState.Run;
						else
							this_action = ActionState.Walk;

						if(!ok_weapon)
							WeaponOutput();
					}
					else
					{
						timing_ai += Time.deltaTime;
					}
				}
				break;
				
				
			// Reaching vec_next leads to a local search in DetectInPos. A timeout returns the NPC
			// to Detect, which will later send it toward vec_next again.
			case AIState.DetectMove:
				if(timing_searchtarget >= time_searchtarget)
				{
					timing_searchtarget = 0;

					ActiveSearchDetect();
					timing_input = 0;
				}
				else
				{
					timing_searchtarget += Time.deltaTime;
				}

				if(AI_state == AIState.DetectMove)
				{
					if(Vector3.Distance(tr_this.position, target) < 0.36f)
					{
						AI_state = AIState.DetectInPos;
						time_ai = Random.Range(6f, 12f);
						time_searchrot = Random.Range(1.5f, 3f);
					}

					if(timing_ai >= time_ai)
					{
						AI_state = AIState.Detect;
					}
					else
					{
						timing_ai += Time.deltaTime;
					}
				}
				break;
				
				
			// After short wander steps and time_ai, the NPC goes home on rolls 7 to 9 of 10 (30
			// percent), and otherwise goes back to vec_before; both paths continue in SearchMove.
			case AIState.DetectInPos:
				if(timing_searchrot >= time_searchrot)
				{
					time_searchrot = Random.Range(1f, 2f);
					timing_searchrot = 0;
					GotoMove(1);
					this_action = ActionState.Walk;
				}
				else
				{
					timing_searchrot += Time.deltaTime;
				}

				if(timing_searchtarget >= time_searchtarget)
				{
					timing_searchtarget = 0;

					ActiveSearchDetect();
					timing_input = 0;
				}
				else
				{
					timing_searchtarget += Time.deltaTime;
				}
				
				if(AI_state == AIState.DetectInPos)
				{
					if(timing_ai >= time_ai)
					{
						target = vec_before;

						if(Random.Range(0, 10) > 6)
						{
							GotoMove(5);

							if(Random.Range(0, 20) > 8)
								this_action = ActionState.Run;
							else
								this_action = ActionState.Walk;
						}
						else
						{
							GotoMove(4);

							if(Random.Range(0, 20) > 14)
								this_action = ActionState.Run;
							else
								this_action = ActionState.Walk;
						}

						AI_state = AIState.SearchMove;
					}
					else
					{
						timing_ai += Time.deltaTime;
					}
				}
				break;
				
				
			// The scan timer restarts at 0.05 instead of 0, so with time_searchtarget at 0.2 the
			// visibility check repeats every 0.15 s.
			case AIState.Attack:
				if(timing_searchtarget >= time_searchtarget)
				{
					timing_searchtarget = 0.05f;

					ActiveSearchAttack();
				}
				else
				{
					timing_searchtarget += Time.deltaTime;
				}

				if(AI_state == AIState.Attack)
				{
					// Periodic rescans can switch to a nearer target or to a zombie, since
					// ActiveSearchDetect prefers zombies.
					if(timing_searchrot >= time_searchrot)
					{
						time_searchrot = Random.Range(0.5f, 1f);
						timing_searchrot = 0;

						ActiveSearchDetect();
					}
					else
					{
						timing_searchrot += Time.deltaTime;
					}

					// Time spent not in AttackWeapon builds up. After time_noattack seconds (7 to
					// 10 s), the NPC resumes its stored movement action and sidesteps 4 to 6 units
					// in AttackDetour.
					if(this_actionsub == ActionStateSub.AttackWeapon)
					{
						timing_noattack = 0;
					}
					else
					{
						timing_noattack += Time.deltaTime;

						if(timing_noattack >= time_noattack)
						{
							timing_noattack = 0;

							AI_state = AIState.AttackDetour;

							this_action = this_actionbefore;

							time_ai = Random.Range(1f, 2f);

							GotoMove(6);
						}
					}
				}
				break;
				
				
			// After 1 to 2 s the NPC re-arms against obj_target and returns to Attack. A null
			// target was already moved to DetectInPos at the top of this method, unless the rescan
			// just above picked a new one.
			case AIState.AttackDetour:
				if(timing_searchrot >= time_searchrot)
				{
					time_searchrot = Random.Range(0.5f, 1f);
					timing_searchrot = 0;

					ActiveSearchDetect();
				}
				else
				{
					timing_searchrot += Time.deltaTime;
				}

				if(AI_state == AIState.AttackDetour)
				{
					if(timing_ai >= time_ai)
					{
						WeaponReady(obj_target);
						AI_state = AIState.Attack;
					}
					else
					{
						timing_ai += Time.deltaTime;
					}
				}
				break;
				
				
			// On arrival, AIFearDownUp sets the fear pose once. AI_statecheck is set to Fear as
			// well, so the next frame sees no state change and does not reset the timers. Leaving
			// Fear later calls AIFearDownUp again through the state-change check.
			case AIState.RunAway:
				if(Vector3.Distance(tr_this.position, target) < 0.36f)
				{
					AI_state = AIState.Fear;
					AI_statecheck = AIState.Fear;
					time_ai = 0;
					time_ai = Random.Range(5f, 10f);

					AIFearDownUp();
				}
				else
				{
					if(this_action != ActionState.Run || this_action != ActionState.Walk)
					{
						this_action = this_actionnext;
					}
				}
				break;
				
			// Fear lasts 5 to 10 s and then becomes a local search.
			case AIState.Fear:
				if(timing_ai >= time_ai)
				{
					AI_state = AIState.DetectInPos;

					time_ai = Random.Range(6f, 12f);
					time_searchrot = Random.Range(1.5f, 3f);
				}
				else
				{
					timing_ai += Time.deltaTime;
				}
				break;
			}
			
			
			// The base update runs after the state logic, so it acts on the action and target
			// chosen this frame.
			base.Update();
			
			
			// When a new path is ready, target becomes the position GetLastPosition returns, so
			// the 0.36 arrival checks measure against the end of that path.
			if(GetNewPath())
			{
				target = GetLastPosition();
			}
		}
	}

	/// <summary>
	/// Acts only when the environment's day or night value changes, and only when ok_inout is
	/// false. At value 1 an on flashlight is toggled; otherwise FlashOnOff is called on rolls 96 to
	/// 99 (4 in 100) when the light is off, or on rolls 6 to 99 (94 in 100) when it is on.
	/// </summary>
	void AIActiveFlash()
	{
		if(num_daynight != Master.Use.GetEI().num_daynight)
		{
			num_daynight = Master.Use.GetEI().num_daynight;

			if(!ok_inout)
			{
				if(num_daynight == 1)
				{
					if(ok_flash)
					{
						FlashOnOff();
					}
				}
				else
				{
					if(!ok_flash)
					{
						if(Random.Range(0, 100) > 95)
						{
							FlashOnOff();
						}
					}
					else
					{
						if(Random.Range(0, 100) > 5)
						{
							FlashOnOff();
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// There are two independent rolls. Life at or below 25 percent of lifemax flees on 75 to 99
	/// (25 in 100), and mental at or below 20 percent flees on 50 to 99 (50 in 100). For example,
	/// with lifemax 200, a life of 50 qualifies for the first roll.
	/// </summary>
	void AIRunAwayCheck()
	{
		bool ok_runaway = false;

		if(Master.Use.CCDH(num_mychar).life <= Master.Use.CCDH(num_mychar).lifemax * 0.25f && Random.Range(0, 100) >= 75)
		{
			ok_runaway = true;
		}

		if(Master.Use.CCDH(num_mychar).mental <= Master.Use.CCDH(num_mychar).mentalmax * 0.2f && Random.Range(0, 100) >= 50)
		{
			ok_runaway = true;
		}


		if(ok_runaway)
		{
			AIRunAway();
			AIUse();
		}
	}

	/// <summary>
	/// Picks a point 15 to 20 units almost straight behind, holsters the weapon and drops the
	/// target. RunAway ends only on arrival, since its case never reads time_ai.
	/// </summary>
	void AIRunAway()		//도망갈때
	{
		GotoMove(7);
		WeaponInput();

		obj_target = null;
		time_ai = 60f;
		AI_state = AIState.RunAway;
		this_action = ActionState.Run;
		this_actionbefore = ActionState.Run;
		this_actionnext = ActionState.Run;

		ani_this.SetInteger("Animation_int", 0);
	}

	/// <summary>
	/// Uses only the first carried item whose GID itemtype is 2 and whose GIDU type is 102; nothing
	/// happens if there is none.
	/// </summary>
	void AIUse()		//알약이 있을때.
	{
		bool ok_pain = false;
		string key_pain = string.Empty;

		for(int i=0; i<Master.Use.CCDH(num_mychar).carryitem.Count; i++)
		{
			if(Master.Use.GID(Master.Use.CCDH(num_mychar).carryitem[i]).itemtype == 2 && Master.Use.GIDU(Master.Use.CCDH(num_mychar).carryitem[i]).type == 102)
			{
				ok_pain = true;
				key_pain = Master.Use.CCDH(num_mychar).carryitem[i];
				break;
			}
		}

		if(ok_pain)
		{
			ActiveUse(key_pain);
		}
	}

	/// <summary>
	/// If the NPC is already sitting, the helper only toggles the pose. Otherwise it drops weapon
	/// readiness, tells the current target to remove its outline, stops object-use coroutines,
	/// clears the target and then toggles the sit pose.
	/// </summary>
	void AISitDownUp()		//스스로 수동 조작하기 위한 준비
	{
		if(this_action != ActionState.Dead && this_action != ActionState.NoAction && this_action != ActionState.Delay)
		{
			if(this_action == ActionState.Sit)
			{
				SitDownUp();
			}
			else
			{
				if(this_action == ActionState.Melee || this_action == ActionState.Gun)
				{
					this_actionsub = ActionStateSub.ReadyWeapon;
					obj_target.SendMessage("DeActiveTarget");
				}
				else if(this_action == ActionState.ActiveObj || this_action == ActionState.DropObj)
				{
					StopCoroutineD("ActiveObj_Co");
					StopCoroutineD("DropObj_Co");
				}

				obj_target = null;
				SitDownUp();
			}
		}
	}

	/// <summary>
	/// Mirrors AISitDownUp but toggles the fear pose; it is used when entering and leaving Fear and
	/// when hit while in Fear.
	/// </summary>
	void AIFearDownUp()
	{
		if(this_action != ActionState.Dead && this_action != ActionState.NoAction && this_action != ActionState.Delay)
		{
			if(this_action == ActionState.Sit)
			{
				FearDownUp();
			}
			else
			{
				if(this_action == ActionState.Melee || this_action == ActionState.Gun)
				{
					this_actionsub = ActionStateSub.ReadyWeapon;
					obj_target.SendMessage("DeActiveTarget");
				}
				else if(this_action == ActionState.ActiveObj || this_action == ActionState.DropObj)
				{
					StopCoroutineD("ActiveObj_Co");
					StopCoroutineD("DropObj_Co");
				}

				obj_target = null;
				FearDownUp();
			}
		}
	}

	/// <summary>
	/// Each pattern picks a local direction that TransformDirection turns into world space, so a
	/// negative local z means behind the NPC. The method sets target, requests a path and resets
	/// the base move timers. A pattern number with no case leaves tile at Vector3.zero.
	/// </summary>
	void GotoMove(int num_state)		//자연스럽게 이동하기 위한 함수
	{
		float randx = 0;
		float randz = 0;
		float disoff = 0;
		Vector3 vecdir = Vector3.zero;
		Vector3 tile = Vector3.zero;

		switch(num_state)
		{
		case 1:	//어슬렁거림
			// Redraws until the sideways part is at least 0.2. For example, randx 0.1 is rejected,
			// and randx -0.6 with randz -0.5 gives a 1-unit step back and to the left.
			do
			{
				randx = Random.Range(-1f, 1f);
				randz = Random.Range(-1f, 0.3f);
			} while(Mathf.Abs(randx) < 0.2f);

			disoff = 1f;
			vecdir = tr_this.TransformDirection(new Vector3(randx, 0f, randz).normalized);
			tile = tr_this.position + (vecdir * disoff);
			break;

		case 2:	//특정 포인트로 쐐기 이동
			// Forward-biased direction (z from -0.2 to 1) over 5 to 15 units, used for longer
			// roaming and for moving away from fire or virus effects.
			do
			{
				randx = Random.Range(-1f, 1f);
				randz = Random.Range(-0.2f, 1f);
			} while(Mathf.Abs(randx) < 0.2f);

			disoff = Random.Range(5f, 15f);
			vecdir = tr_this.TransformDirection(new Vector3(randx, 0f, randz).normalized);
			tile = tr_this.position + (vecdir * disoff);
			break;

		case 3:	//타겟대상 이동
			tile = vec_next;
			break;

		case 4:	//마지막타겟으로 이동
			tile = vec_before;
			break;

		case 5:	//처음 위치로 돌아감
			tile = vec_first;
			break;

		case 6:	//우회이동
			// A sideways part above 0.5 in size gives a clear sidestep of 4 to 6 units for
			// AttackDetour.
			do
			{
				randx = Random.Range(-1f, 1f);
				randz = Random.Range(-0.2f, 0.5f);
			} while(Mathf.Abs(randx) <= 0.5f);

			disoff = Random.Range(4f, 6f);
			vecdir = tr_this.TransformDirection(new Vector3(randx, 0f, randz).normalized);
			tile = tr_this.position + (vecdir * disoff);
			break;

		case 7:	//도망가기
			// Keeps the sideways part at or below 0.3 and z between -1 and -0.7, so the flee point
			// lies mostly behind the NPC, 15 to 20 units away.
			do
			{
				randx = Random.Range(-1f, 1f);
				randz = Random.Range(-1f, -0.7f);
			} while(Mathf.Abs(randx) > 0.3f);

			disoff = Random.Range(15f, 20f);
			vecdir = tr_this.TransformDirection(new Vector3(randx, 0f, randz).normalized);
			tile = tr_this.position + (vecdir * disoff);
			break;

		case 8:	//뛰어서 도망가기
			// Moves directly away from the current target point by 15 to 25 units.
			vecdir = (tr_this.position - target).normalized;
			disoff = Random.Range(15f, 25f);
			tile = tr_this.position + (vecdir * disoff);
			break;
		}

		target = tile;

		SearchPath();

		timing_targetcheck = 0;
		timing_nowmoving = 0;
	}

	/// <summary>
	/// The sphere's centre is dis_search ahead of a point 2 units above the feet, with radius
	/// dis_search, so it reaches from that point to twice dis_search in front. For example, with a
	/// radius of 9.4 it covers up to 18.8 units ahead.
	/// </summary>
	void ActiveSearchObj()
	{
		Vector3 pos_this = tr_this.position;
		pos_this.y += 2f;

		Vector3 pos_dir = tr_this.TransformDirection(Vector3.forward);

		Collider[] colls = Physics.OverlapSphere(pos_this + (pos_dir * dis_search), dis_search, 4206592);

		List<GameObject> searchobjs = new List<GameObject>();

		for(int i=0; i<colls.Length; i++)
		{
			GameObject obj_near = colls[i].gameObject;
			bool ok_near = true;

			// Skips this NPC and drops repeat entries when an object has several colliders.
			if(obj_near != obj_this)
			{
				for(int j=0; j<searchobjs.Count; j++)
				{
					if(obj_near == searchobjs[j])
					{
						ok_near = false;
						break;
					}
				}
			}
			else
			{
				ok_near = false;
			}

			if(ok_near)
			{
				searchobjs.Add(obj_near);
			}
		}

		if(searchobjs.Count > 0)
		{
			List<GameObject> listgo = new List<GameObject>();
			RaycastHit hit_point;
			Vector3 target_temp = Vector3.zero;

			for(int i=0; i<searchobjs.Count; i++)
			{
				float dis_temp = Vector3.Distance(tr_this.position, searchobjs[i].transform.position);
				target_temp = (searchobjs[i].transform.position - pos_this).normalized;

				// An object counts as visible unless the ray hits the masked layer closer than the
				// object. A ray that hits nothing within 25 units counts as clear.
				if(Physics.Raycast(pos_this, target_temp, out hit_point, 25f, 1024))
				{
					if(dis_temp < hit_point.distance)
					{
						listgo.Add(searchobjs[i]);
					}
				}
				else
				{
					listgo.Add(searchobjs[i]);
				}
			}

			if(listgo.Count > 0)
			{
				// Values 71 to 99 (29 in 100) walk to a random visible object with a 15 to 20 s
				// limit; otherwise the NPC goes back to Choice and picks a new plan.
				if(Random.Range(0, 100) > 70)
				{
					int choisenum = Random.Range(0, listgo.Count);

					switch(listgo[choisenum].tag)
					{
					case "ACTIVEBOX":
						// A box is approached at its child named "Front", not at its centre.
						target = listgo[choisenum].transform.Find("Front").position;
						obj_target = listgo[choisenum];
						break;

					case "DOOR":
						target = listgo[choisenum].transform.position;
						obj_target = listgo[choisenum];
						break;

					case "DROPOBJ":
						target = listgo[choisenum].transform.position;
						obj_target = listgo[choisenum];
						break;
					}

					vec_next = target;
					vec_before = tr_this.position;
					AI_state = AIState.ObjActive;
					this_action = ActionState.Walk;

					time_ai = Random.Range(15f, 20f);

					GotoMove(3);
				}
				else
				{
					this_action = ActionState.Idle;
					AI_state = AIState.Choice;
				}
			}
		}
	}

	/// <summary>
	/// Runs the same scan as ActiveSearchObj on another layer mask and keeps only tags in list_hit;
	/// the nearest visible character starts a short Detect look-around of 0.5 to 3 s.
	/// </summary>
	void ActiveSearch()		//타겟을 찾아냄
	{
		Vector3 pos_this = tr_this.position;
		pos_this.y += 2f;

		Vector3 pos_dir = tr_this.TransformDirection(Vector3.forward);

		Collider[] colls = Physics.OverlapSphere(pos_this + (pos_dir * dis_search), dis_search, 2048);

		List<GameObject> searchobjs = new List<GameObject>();

		for(int i=0; i<colls.Length; i++)
		{
			GameObject obj_near = colls[i].gameObject;
			bool ok_near = true;

			if(obj_near != obj_this)
			{
				if(list_hit.Contains(obj_near.tag))
				{
					for(int j=0; j<searchobjs.Count; j++)
					{
						if(obj_near == searchobjs[j])
						{
							ok_near = false;
							break;
						}
					}
				}
				else
				{
					ok_near = false;
				}
			}
			else
			{
				ok_near = false;
			}

			if(ok_near)
			{
				searchobjs.Add(obj_near);
			}
		}

		if(searchobjs.Count > 0)
		{
			List<GameObject> listgo = new List<GameObject>();
			RaycastHit hit_point;
			Vector3 target_temp = Vector3.zero;

			for(int i=0; i<searchobjs.Count; i++)
			{
				float dis_temp = Vector3.Distance(tr_this.position, searchobjs[i].transform.position);
				target_temp = (searchobjs[i].transform.position - pos_this).normalized;

				if(Physics.Raycast(pos_this, target_temp, out hit_point, 25f, 1024))
				{
					if(dis_temp < hit_point.distance)
					{
						listgo.Add(searchobjs[i]);
					}
				}
				else
				{
					listgo.Add(searchobjs[i]);
				}
			}

			if(listgo.Count > 0)
			{
				List<float> listdis = new List<float>();
				Dictionary<float, int> dicdis = new Dictionary<float, int>();
				int finalcon = 0;

				for(int i=0; i<listgo.Count; i++)
				{
					float tempdis = Vector3.Distance(tr_this.position, listgo[i].transform.position);
					listdis.Add(tempdis);
					// Distances are keyed to list indices, and when two distances are equal the
					// later index wins. For example, distances 7.2, 3.1 and 5.0 sort to 3.1 first,
					// which maps to index 1.
					dicdis[tempdis] = i;
				}

				listdis.Sort();

				finalcon = dicdis[listdis[0]];

				target = listgo[finalcon].transform.position;
				vec_next = listgo[finalcon].transform.position;
				vec_before = tr_this.position;
				AI_state = AIState.Detect;

				time_ai = Random.Range(0.5f, 3f);

				this_action = ActionState.Idle;

				ani_this.SetInteger("Animation_int", 0);
			}
		}
	}

	/// <summary>
	/// Unlike ActiveSearch, this goes straight to Attack, and it prefers the nearest zombie over
	/// any closer target of another tag.
	/// </summary>
	void ActiveSearchDetect()
	{
		Vector3 pos_this = tr_this.position;
		pos_this.y += 2f;

		Vector3 pos_dir = tr_this.TransformDirection(Vector3.forward);

		Collider[] colls = Physics.OverlapSphere(pos_this + (pos_dir * dis_search), dis_search, 2048);

		List<GameObject> searchobjs = new List<GameObject>();

		for(int i=0; i<colls.Length; i++)
		{
			GameObject obj_near = colls[i].gameObject;
			bool ok_near = true;

			if(obj_near != obj_this)
			{
				if(list_hit.Contains(obj_near.tag))
				{
					for(int j=0; j<searchobjs.Count; j++)
					{
						if(obj_near == searchobjs[j])
						{
							ok_near = false;
							break;
						}
					}
				}
				else
				{
					ok_near = false;
				}
			}
			else
			{
				ok_near = false;
			}

			if(ok_near)
			{
				searchobjs.Add(obj_near);
			}
		}

		if(searchobjs.Count > 0)
		{
			List<GameObject> listgo = new List<GameObject>();
			RaycastHit hit_point;
			Vector3 target_temp = Vector3.zero;

			for(int i=0; i<searchobjs.Count; i++)
			{
				float dis_temp = Vector3.Distance(tr_this.position, searchobjs[i].transform.position);
				target_temp = (searchobjs[i].transform.position - pos_this).normalized;

				if(Physics.Raycast(pos_this, target_temp, out hit_point, 25f, 1024))
				{
					if(dis_temp < hit_point.distance)
					{
						listgo.Add(searchobjs[i]);
					}
				}
				else
				{
					listgo.Add(searchobjs[i]);
				}
			}

			if(listgo.Count > 0)
			{
				List<float> listdis = new List<float>();
				Dictionary<float, int> dicdis = new Dictionary<float, int>();
				
				for(int i=0; i<listgo.Count; i++)
				{
					float tempdis = Vector3.Distance(tr_this.position, listgo[i].transform.position);
					listdis.Add(tempdis);
					dicdis[tempdis] = i;
				}

				listdis.Sort();

				bool ok_zombie = false;
				int finalcon = 0;

				// Walks the sorted distances from nearest outward and stops at the first zombie;
				// with no zombie in view, the nearest target is taken.
				for(int i=0; i<listgo.Count; i++)
				{
					if(listgo[dicdis[listdis[i]]].CompareTag("ZOMBIE"))
					{
						finalcon = dicdis[listdis[i]];
						ok_zombie = true;
						break;
					}
				}

				if(!ok_zombie)
					finalcon = dicdis[listdis[0]];


				// Re-arms only when the chosen object differs from the current target, so repeat
				// scans of the same target do not reset the attack timers.
				if(obj_target != listgo[finalcon])
				{
					obj_target = listgo[finalcon];
					target = obj_target.transform.position;
					vec_next = obj_target.transform.position;
					vec_before = tr_this.position;
					AI_state = AIState.Attack;

					time_searchrot = Random.Range(0.5f, 1f);
					time_noattack = Random.Range(8f, 10f);

					WeaponReady(listgo[finalcon]);

					ani_this.SetInteger("Animation_int", 0);
				}
			}
		}
	}

	/// <summary>
	/// Records which movement action to resume after fighting (Idle is stored as Walk). The action
	/// becomes Gun for a slot-0 weapon type of 2 and Melee for types 1, 3 and 4; any other type
	/// leaves the action unchanged.
	/// </summary>
	void WeaponReady(GameObject obj_temp)
	{
		if(this_action == ActionState.Idle || this_action == ActionState.Walk)
			this_actionbefore = ActionState.Walk;
		else if(this_action == ActionState.Run)
			this_actionbefore = ActionState.Run;

		string key_wp = Master.Use.CCDH(num_mychar).weaponslot[0];

		switch(Master.Use.GIDW(key_wp).type)
		{
		case 1:
			this_action = ActionState.Melee;
			break;
		case 2:
			this_action = ActionState.Gun;
			break;
		case 3:
			this_action = ActionState.Melee;
			break;
		case 4:
			this_action = ActionState.Melee;
			break;
		}

		// The shot count and fire-rate timer reset only when the weapon was not already ready or
		// not yet out, so re-arming against a new target in mid-fight keeps the current rhythm.
		if(this_actionsub != ActionStateSub.ReadyWeapon)
		{
			num_shoot = 0;
			this_actionsub = ActionStateSub.ReadyWeapon;
			timing_output = 0;
			timing_rof = Master.Use.GIDW(key_wp).rof;
		}

		if(!ok_weapon)
		{
			num_shoot = 0;
			timing_rof = Master.Use.GIDW(key_wp).rof;
			timing_output = 0;
			WeaponOutput();
		}

		ani_this.SetInteger("Animation_int", 0);
		ani_this.SetInteger("WeaponType_i", Master.Use.GIDW(key_wp).type);
		ani_this.SetInteger("WeaponLowType_i", Master.Use.GIDW(key_wp).lowtype);
		ani_this.SetInteger("MovingState", 0);

		obj_target = obj_temp;
		target = obj_target.transform.position;

		SearchPath();
	}

	/// <summary>
	/// Called every Attack scan. It may give up the chase, checks line of sight, chooses weapon and
	/// movement, and otherwise sends the NPC after the target's last seen position.
	/// </summary>
	void ActiveSearchAttack()
	{
		bool ok = true;

		// Leash check: farther than a random 30 to 50 units from vec_before, rolls 51 to 99 (49 in
		// 100) abandon the fight and run home.
		if(Vector3.Distance(tr_this.position, vec_before) >= Random.Range(30f, 50f))
		{
			if(Random.Range(0, 100) > 50)
				ok = false;
		}

		if(ok)
		{
			Vector3 pos_this = tr_this.position + new Vector3(0f, 2f, 0f);
			RaycastHit hit_point;
			Vector3 target_temp = (obj_target.transform.position - tr_this.position).normalized;
			bool attack_return = false;
			float dis_attack = 22f;

			// The target is lost if a wall lies closer than the target or if it is 22 or more
			// units away with no wall hit. For example, with no hit and a distance of 23, the NPC
			// gives up.
			if(Physics.Raycast(pos_this, target_temp, out hit_point, 25f, 1024))
			{
				dis_attack = hit_point.distance;
			}

			if(Vector3.Distance(tr_this.position, obj_target.transform.position) >= dis_attack)
			{
				attack_return = true;
			}

			if(!attack_return)
			{
				float temp_dis = Vector3.Distance(tr_this.position, obj_target.transform.position);
				string key_temp_main = Master.Use.CCDH(num_mychar).weaponslot[0];
				string key_temp_sub = Master.Use.CCDH(num_mychar).weaponslot[1];

				// Beyond 10 units, a melee main weapon with a loaded gun as the second slot swaps
				// on rolls 96 to 99. Within 5 units, a gun main with a melee second slot swaps on
				// 91 to 99 while not reloading.
				if(temp_dis > 10f)
				{
					if(Master.Use.GIDW(key_temp_main).type == 1 || Master.Use.GIDW(key_temp_main).type == 3)
					{
						if(Master.Use.GIDW(key_temp_sub).type == 2 && Master.Use.GIDW(key_temp_sub).maginammo > 0)
						{
							if(Random.Range(0, 100) > 95)
							{
								QuickWeaponChange();
							}
						}
					}
				}
				else if(temp_dis < 5f)
				{
					if(!ok_reload && Master.Use.GIDW(key_temp_main).type == 2 && Master.Use.GIDW(key_temp_sub).type == 1)
					{
						if(Random.Range(0, 100) > 90)
						{
							QuickWeaponChange();
						}
					}
				}
					
				// With an empty magazine and no carried item whose GIDU type is 101 and whose
				// lowtype matches the gun's ammo, the NPC always swaps weapons.
				if(Master.Use.GIDW(key_temp_main).type == 2 && !ok_reload && Master.Use.GIDW(key_temp_main).maginammo <= 0)
				{
					bool ok_temp = false;
					for(int i=0; i<Master.Use.CCDH(num_mychar).carryitem.Count; i++)
					{
						if(Master.Use.GID(Master.Use.CCDH(num_mychar).carryitem[i]).itemtype == 2 && Master.Use.GIDU(Master.Use.CCDH(num_mychar).carryitem[i]).type == 101 
							&& Master.Use.GIDU(Master.Use.CCDH(num_mychar).carryitem[i]).lowtype == Master.Use.GIDW(key_temp_main).ammo)
						{
							ok_temp = true;
							break;
						}
					}

					if(!ok_temp)
					{
						QuickWeaponChange();
					}
				}

				switch(Master.Use.GIDW(Master.Use.CCDH(num_mychar).weaponslot[0]).type)
				{
				case 1:
					this_action = ActionState.Melee;
					break;
				case 2:
					this_action = ActionState.Gun;
					break;
				case 3:
					this_action = ActionState.Melee;
					break;
				case 4:
					this_action = ActionState.Melee;
					break;
				}

				// Melee NPCs charge by running on rolls 16 to 19 of 20 when close, and on 9 to 19
				// of 20 when 10 or more units away.
				if(temp_dis < 10f && Random.Range(0, 20) > 15 && this_action == ActionState.Melee)
				{
					this_actionbefore = ActionState.Run;
				}

				if(temp_dis >= 10f && Random.Range(0, 20) > 8 && this_action == ActionState.Melee)
				{
					this_actionbefore = ActionState.Run;
				}

				// Beyond 20 units the path is rebuilt toward the target's current position.
				if(temp_dis > 20f)
				{
					target = obj_target.transform.position;

					SearchPath();
				}

				if(obj_target.tag == "PLAYER")
					obj_target.SendMessage("Detection");
			}
			else
			{
				// Line of sight lost: the NPC heads for where the target was and searches in
				// DetectMove, running on 5 to 19 of 20. During Delay nothing changes, and the next
				// scan tries again.
				if(this_action != ActionState.Delay)
				{
					vec_next = obj_target.transform.position;
					obj_target = null;

					GotoMove(3);
					this_action = this_actionbefore;

					time_ai = Random.Range(10f, 15f);
					AI_state = AIState.DetectMove;

					if(Random.Range(0, 20) > 4)
					{
						this_action = ActionState.Run;
						this_actionbefore = ActionState.Run;
						this_actionnext = ActionState.Run;
					}
					else
					{
						this_action = ActionState.Walk;
						this_actionbefore = ActionState.Walk;
						this_actionnext = ActionState.Walk;
					}
				}
			}
		}
		else
		{
			obj_target = null;

			GotoMove(5);

			AI_state = AIState.DetectMove;

			this_action = ActionState.Run;
			this_actionbefore = ActionState.Run;
			this_actionnext = ActionState.Run;
		}
	}

	/// <summary>
	/// Takes the dropped item only on rolls 76 to 99 (24 in 100), then trims the inventory.
	/// </summary>
	void GetDropObj(string num_item)
	{
		if(Random.Range(0, 100) > 75)
		{
			UnityEngine.Debug.Log("GetItem:" + num_item);
			ItemGet(num_item);
			ItemMax();
		}
	}

	/// <summary>
	/// Counts items of itemtype 1 with weapon type 1 or 2, plus all items of itemtype 2 and 3.
	/// While the count is above 20, it trashes the last entry of carryitem, using the full GIDU
	/// amount for itemtype 2 and 1 otherwise, then recounts.
	/// </summary>
	void ItemMax()
	{
		while(true)
		{
			List<string> arrayitem = new List<string>();
			
			for(int i=0; i<Master.Use.CCDH(num_mychar).carryitem.Count; i++)
			{
				string key = Master.Use.CCDH(num_mychar).carryitem[i];
				
				switch(Master.Use.GID(key).itemtype)
				{
				case 1:
					if(Master.Use.GIDW(key).type == 1 || Master.Use.GIDW(key).type == 2)
					{
						arrayitem.Add(key);
					}
					break;
					
				case 2:
					arrayitem.Add(key);
					break;
					
				case 3:
					arrayitem.Add(key);
					break;
				}
			}

			if(arrayitem.Count > 20)
			{
				string key = Master.Use.CCDH(num_mychar).carryitem[Master.Use.CCDH(num_mychar).carryitem.Count - 1];
				
				switch(Master.Use.GID(key).itemtype)
				{
				case 1:
					ItemTrash(message(key, 1, true));
					break;
					
				case 2:
					ItemTrash(message(key, Master.Use.GIDU(key).amount, true));
					break;
					
				case 3:
					ItemTrash(message(key, 1, true));
					break;
				}
			}
			else
			{
				break;
			}
		}
	}

	/// <summary>
	/// Only boxes whose GIDA type is 150 are handled.
	/// </summary>
	void GetActiveObj(string num_boxitem)		//내가 이 함수를 호출
	{
		if(Master.Use.GIDA(num_boxitem).type == 150)
		{
			bool ok_temp = false;

			// The take chance grows by 4 per item in the box. For example, with 5 items, values 81
			// to 99 pass, which is 19 in 100.
			if(Random.Range(0, 100) > 100 - (Master.Use.GIDA(num_boxitem).carryitem.Count * 4))
			{
				ok_temp = true;
				string key_temp = Master.Use.GIDA(num_boxitem).carryitem[Random.Range(0, Master.Use.GIDA(num_boxitem).carryitem.Count)];
				Master.GameData.BoxLeave(num_boxitem, key_temp);
			}
			
			if(Master.Use.GIDA(num_boxitem).type != 153 || Master.Use.GIDA(num_boxitem).type != 155)
			{
				//넣을지 여부

				if(!ok_temp && Master.Use.GIDA(num_boxitem).carryitem.Count < 20)
				{
					if(Master.Use.GIDA(num_boxitem).type == 155 && Random.Range(0, 100) > 100 - (Master.Use.CCDH(num_mychar).carryitem.Count * 2))
					{
						int num_rand = Random.Range(0, Master.Use.GIDA(num_boxitem).carryitem.Count);
						string key_temp = Master.Use.CCDH(num_mychar).carryitem[num_rand];
						Master.GameData.BoxIn(num_boxitem, key_temp);
						
						Master.Use.CCDH(num_mychar).LeaveItem(key_temp);
						Master.Use.CCDH(num_mychar).ArrayItem();
					}
				}
			}
		}
	}

	/// <summary>
	/// Acts only while the NPC is heading for an object.
	/// </summary>
	void NPCInDoor(string num_door)
	{
		if(AI_state == AIState.ObjActive)
		{
			// For an outdoor door, the method searches the children of "Obj" under the map at
			// mapinfo[1,1] for a DoorObj whose door record connects back to this building. It then
			// sends DoorOut with this transform and that door's position. If no door matches, the
			// position stays Vector3.zero.
			if(Master.Use.GIDD(num_door).building_conect == string.Empty)	//현재 내위치에 있는 도어가 야외와 연결 되있을때.
			{
				GameObject obj_temp = csManager.mapinfo[1,1].map;
				UnityEngine.Debug.Log(obj_temp);
				GameObject obj_temp2 = null;
				Vector3 vec_temp = Vector3.zero;
				string building_temp = Master.Use.GIDD(num_door).building_this;

				for(int j=0; j<obj_temp.transform.Find("Obj").childCount; j++)
				{
					obj_temp2 = obj_temp.transform.Find("Obj").GetChild(j).gameObject;

					if(obj_temp2.name == "DoorObj")
					{
						if(Master.Use.GIDD(obj_temp2.GetComponent<csDoorObj>().num_myitem).building_conect == building_temp)
						{
							vec_temp = obj_temp2.transform.position;
							break;
						}
					}
				}

				object[] tempobj = new object[2];
				tempobj[0] = tr_this;
				tempobj[1] = vec_temp;

				obj_temp.SendMessage("DoorOut", tempobj);
			}
			else	//현재 내위치에 있는 도어가 건물과 연결 되있을때.
			{
				// For a connected building of type 2 or 4, the character key joins the building's
				// charlist, its stored position is zeroed and ReturnBank is called.
				if(Master.Use.GetBuildingInfo(Master.Use.GIDD(num_door).building_conect).type == 2 || 
					Master.Use.GetBuildingInfo(Master.Use.GIDD(num_door).building_conect).type == 4)
				{
					Master.Use.GetBuildingInfo(Master.Use.GIDD(num_door).building_conect).charlist.Add(num_mychar);

					Master.Use.CCD(num_mychar).pos.SetVector3(0f, 0f, 0f);

					ReturnBank();
				}
			}
		}
	}

	/// <summary>
	/// Outline handlers for when another character targets this one; AISitDownUp and AIFearDownUp
	/// send DeActiveTarget in the same way.
	/// </summary>
	void ActiveTarget()
	{
		SetOutline(true, 3);
	}

	void DeActiveTarget()
	{
		SetOutline(false, 0);
	}

	/// <summary>
	/// Last signal object received; a repeat of the same object is ignored, and SetCharNum clears
	/// it.
	/// </summary>
	GameObject obj_signal = null;

	void FindSignal(GameObject obj_temp)
	{
		if(obj_signal != obj_temp)
		{
			obj_signal = obj_temp;

			// Follows a new signal on rolls 31 to 99 (69 in 100), running on 66 to 99.
			if(Random.Range(0, 100) > 30)
			{
				vec_next = obj_temp.transform.position;
				obj_target = obj_temp;
				GotoMove(3);

				AI_state = AIState.DetectMove;

				if(Random.Range(0, 100) > 65)
				{
					this_action = ActionState.Run;
					this_actionbefore = ActionState.Run;
					this_actionnext = ActionState.Run;
				}
				else
				{
					this_action = ActionState.Walk;
					this_actionbefore = ActionState.Walk;
					this_actionnext = ActionState.Walk;
				}

				ani_this.SetInteger("Animation_int", 0);
			}
		}
	}

	void FindBomb(GameObject obj_bomb)
	{
	}

	/// <summary>
	/// Payload: position, radius and the source's tag. The noise is heard only within 80 percent of
	/// the radius; for example, a radius of 20 reaches NPCs closer than 16 units.
	/// </summary>
	void SendNoise(object[] obj)
	{
		Vector3 vec_noise = (Vector3)obj[0];
		float dis_noise = (float)obj[1];
		string key_target = (string)obj[2];

		float realdis = Vector3.Distance(tr_this.position, vec_noise);

		if(dis_noise*0.8f > realdis)
		{
			if(this_action != ActionState.Delay && this_action != ActionState.NoAction)	//딜레이 상태가 아닐때.
			{
				// Only calm states react, and only while the action is not Delay or NoAction, so a
				// noise cannot pull the NPC out of a fight, a detection or a flight.
				if(AI_state == AIState.Idle || AI_state == AIState.ObjActive || AI_state == AIState.ObjSearch 
					|| AI_state == AIState.Search || AI_state == AIState.SearchMove 
					|| AI_state == AIState.Sit || AI_state == AIState.Rest)
				{
					if(list_hit.Contains(key_target))
					{
						target = vec_noise;
						vec_next = vec_noise;
						vec_before = tr_this.position;
						AI_state = AIState.Detect;
						time_ai = Random.Range(2f, 3f);

						time_searchtarget = Random.Range(0.2f, 0.5f);

						if(Random.Range(0, 10) > 4)
						{
							this_action = ActionState.Run;
							this_actionbefore = ActionState.Run;
							this_actionnext = ActionState.Run;
						}
						else
						{
							this_action = ActionState.Walk;
							this_actionbefore = ActionState.Walk;
							this_actionnext = ActionState.Walk;
						}

						ani_this.SetInteger("Animation_int", 0);
					}
				}
			}
		}
	}

	/// <summary>
	/// Payload: damage type, attacking object, item key, damage as a float and a parry flag, which
	/// WoundAndAgrre reads.
	/// </summary>
	void AttackHit(object[] obj)
	{
		string key_damagetype = (string)obj[0];
		GameObject obj_attack = (GameObject)obj[1];
		int num_return = Master.Use.CCDH(num_mychar).type;
		// Experience given to the killer is (log10(level)^2 + 1) * 75. For example, level 100
		// gives (4 + 1) * 75 = 375, and level 1 gives 75.
		int setexp = (int)(((Mathf.Log10(Master.Use.CCDH(num_mychar).survivallevel) * Mathf.Log10(Master.Use.CCDH(num_mychar).survivallevel)) + 1) * 75);

		// A hit from a new tag resets the count to zero, and each further hit from the same tag
		// adds one.
		if(name_before != obj_attack.tag)
		{
			num_allyhit = 0;
			name_before = obj_attack.tag;
		}
		else
		{
			++num_allyhit;
		}

		if(key_damagetype != "Miss")
		{
			float damage_temp = (float)obj[3];

			// Resistance reduces the damage in proportion. For example, 40 gun damage with a
			// gunreg of 0.25 becomes 30, which is written back into the payload before
			// AttackHitReal.
			switch(key_damagetype)
			{
			case "Hand":
			case "Melee":
				damage_temp *= 1f - Master.Use.CCDH(num_mychar).meleereg;
				break;
			case "Gun":
				damage_temp *= 1f - Master.Use.CCDH(num_mychar).gunreg;
				break;
			case "Bio":
				damage_temp *= 1f - Master.Use.CCDH(num_mychar).bioreg;
				break;
			}

			obj[3] = damage_temp;

			AttackHitReal(obj);
		}
		else
		{
			ActiveText(Master.Use.GetLocal(1339), 0);
		}

		// Reactions run only while alive. A Sit NPC stands and fights the attacker at once, a Fear
		// NPC starts a local search, and any other NPC reacts through WoundAndAgrre when the item
		// key is not empty.
		if(this_action != ActionState.Dead && this_action != ActionState.NoAction)//만약 죽은 상태가 아닐때 복귀
		{
			if(AI_state == AIState.Sit)	//앉은 상태에서 맞았을때
			{
				AISitDownUp();
				// Leaves Sit so the state check does not sit the outlaw down again.
				AI_statecheck = AIState.Idle;
				
				target = obj_attack.transform.position;
				vec_next = obj_attack.transform.position;
				vec_before = tr_this.position;
				AI_state = AIState.Attack;
				
				time_searchrot = Random.Range(0.5f, 1f);
				time_noattack = Random.Range(7f, 10f);
				
				WeaponReady(obj_attack);
				
				ani_this.SetInteger("Animation_int", 0);
			}
			else if(AI_state == AIState.Fear)	//무서워하는 상태에서 맞았을때
			{
				AIFearDownUp();

				AI_state = AIState.DetectInPos;
				time_ai = Random.Range(6f, 12f);
				time_searchrot = Random.Range(1.5f, 3f);
			}
			else if((string)obj[2] != string.Empty)
			{
				WoundAndAgrre(obj);
			}
		}

		// On death the AI stops and the attacker receives NpcKill with this character's type and
		// the experience value.
		if(this_action == ActionState.Dead)
		{
			AI_state = AIState.Dead;

			ok_move = false;

			obj_attack.SendMessage("NpcKill", message(num_return, setexp));
		}

		
	}

	void NpcKill(object[] obj)
	{
	}

	/// <summary>
	/// Rolls a knock-down chance and a retarget chance from the attacker's weapon type and lowtype.
	/// A parry forces the knock-down, and a bomb always wounds. For example, type 4 lowtype 4
	/// knocks down on 76 to 99 and retargets on 31 to 99.
	/// </summary>
	void WoundAndAgrre(object[] obj)
	{
		{
			bool ok_down = false;
			bool ok_killing = false;
			string key_attack_temp = (string)obj[0];
			GameObject obj_attack_temp = (GameObject)obj[1];
			string key_item_temp = (string)obj[2];

			if(key_item_temp != "Bomb" && key_attack_temp != "Miss")
			{
				bool ok_parry = (bool)obj[4];
				float damage_temp = (float)obj[3];

				int num_type = Master.Use.GIDW(key_item_temp).type;
				
				switch(num_type)
				{
				case 1:
					switch(Master.Use.GIDW(key_item_temp).lowtype)
					{
					case 1:
						if(Random.Range(0, 100) > 90)
						{
							ok_down = true;
						}

						if(Random.Range(0, 100) > 80)
						{
							ok_killing = true;
						}
						break;
						
					case 2:
						if(Random.Range(0, 100) > 80)
						{
							ok_down = true;
						}

						if(Random.Range(0, 100) > 70)
						{
							ok_killing = true;
						}
						break;
						
					case 3:
						if(Random.Range(0, 100) > 70)
						{
							ok_down = true;
						}

						if(Random.Range(0, 100) > 60)
						{
							ok_killing = true;
						}
						break;
					}
					break;
				
				case 2:
					switch(Master.Use.GIDW(key_item_temp).lowtype)
					{
					case 1:
						if(Random.Range(0, 100) > 94)
						{
							ok_down = true;
						}

						if(Random.Range(0, 100) > 96)
						{
							ok_killing = true;
						}
						break;
						
					case 2:
						if(Random.Range(0, 100) > 96)
						{
							ok_down = true;
						}

						if(Random.Range(0, 100) > 95)
						{
							ok_killing = true;
						}
						break;
						
					case 3:
						if(Random.Range(0, 100) > 92)
						{
							ok_down = true;
						}
						
						if(Random.Range(0, 100) > 92)
						{
							ok_killing = true;
						}
						break;
						
					case 4:
						if(Random.Range(0, 100) > 92)
						{
							ok_down = true;
						}

						if(Random.Range(0, 100) > 93)
						{
							ok_killing = true;
						}
						break;
						
					case 5:
						if(Random.Range(0, 100) > 90)
						{
							ok_down = true;
						}
						
						if(Random.Range(0, 100) > 90)
						{
							ok_killing = true;
						}
						break;
						
					case 6:
						if(Random.Range(0, 100) > 97)
						{
							ok_down = true;
						}

						if(Random.Range(0, 100) > 97)
						{
							ok_killing = true;
						}
						break;
					}
					break;
				
				case 3:
					if(Master.Use.GIDW(key_item_temp).lowtype == 1)
					{
						if(Random.Range(0, 100) > 95)
						{
							ok_down = true;
						}

						if(Random.Range(0, 100) > 95)
						{
							ok_killing = true;
						}
					}
					break;
				
				case 4:
					switch(Master.Use.GIDW(key_item_temp).lowtype)
					{
					case 1:
						if(Random.Range(0, 100) > 95)
						{
							ok_down = true;
						}

						if(Random.Range(0, 100) > 60)
						{
							ok_killing = true;
						}
						break;
						
					case 2:
						if(Random.Range(0, 100) > 90)
						{
							ok_down = true;
						}
						
						if(Random.Range(0, 100) > 50)
						{
							ok_killing = true;
						}
						break;
						
					case 3:
						if(Random.Range(0, 100) > 85)
						{
							ok_down = true;
						}
						
						if(Random.Range(0, 100) > 40)
						{
							ok_killing = true;
						}
						break;
						
					case 4:
						if(Random.Range(0, 100) > 75)
						{
							ok_down = true;
						}

						if(Random.Range(0, 100) > 30)
						{
							ok_killing = true;
						}
						break;
					}
					break;
				}

				if(ok_parry)
				{
					ok_down = true;
				}

				if(ok_down)
				{
					AttackWound();
				}
				else
				{
					AttackSmall();
				}
			}
			else if(key_item_temp == "Bomb")
			{
				AttackWound();
			}

			// A hit may trigger flight unless the NPC is in Delay or already running away.
			if(this_action != ActionState.Delay && AI_state != AIState.RunAway)
			{
				AIRunAwayCheck();
			}

			if(AI_state != AIState.RunAway && AI_state != AIState.Fear)
			{
				// While fighting, a successful retarget roll switches to the attacker, unless the
				// attacker shares this NPC's tag.
				if(AI_state == AIState.Attack || AI_state == AIState.AttackDetour)
				{
					if(ok_killing && obj_attack_temp.tag != obj_this.tag)
					{
						obj_target = obj_attack_temp;
					}
				}
				else
				{
					ActiveSearchDetect();

					// If the scan found no one, the first hit from a tag makes the NPC run to the
					// attacker's position without a target (drawing a weapon on 3 to 9 of 10);
					// repeated hits from that tag make it attack the attacker directly.
					if(AI_state != AIState.Attack)
					{
						if(num_allyhit < 1)
						{
							time_ai = Random.Range(10f, 15f);
							AI_state = AIState.DetectMove;
							obj_target = null;
							vec_next = obj_attack_temp.transform.position;
							GotoMove(3);

							this_action = ActionState.Run;
							this_actionbefore = ActionState.Run;
							this_actionnext = ActionState.Run;

							if(Random.Range(0, 10) > 2)
							{
								if(!ok_weapon)
								{
									WeaponOutput();
								}
							}

							ani_this.SetInteger("Animation_int", 0);
						}
						else
						{
							target = obj_attack_temp.transform.position;
							vec_next = obj_attack_temp.transform.position;
							vec_before = tr_this.position;
							AI_state = AIState.Attack;

							time_searchrot = Random.Range(0.5f, 1f);
							time_noattack = Random.Range(7f, 10f);

							WeaponReady(obj_attack_temp);

							ani_this.SetInteger("Animation_int", 0);
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Sends AttackHelpGo once for each collider within 10 units that shares this object's tag, so
	/// an object with several colliders in range receives it more than once.
	/// </summary>
	public void AttackHelp(GameObject obj_agrre)
	{
		Vector3 pos_this = tr_this.position;
		pos_this.y += 2f;

		Collider[] colls = Physics.OverlapSphere(pos_this, 10f, 2048);

		for(int i=0; i<colls.Length; i++)
		{
			if(colls[i].tag == obj_this.tag)
			{
				colls[i].gameObject.SendMessage("AttackHelpGo", obj_agrre);
			}
		}
	}

	/// <summary>
	/// Ignored while already attacking or while Idle. A seated NPC stands first, and AI_statecheck
	/// is set to Idle so that leaving Sit does not call AISitDownUp again.
	/// </summary>
	public void AttackHelpGo(GameObject obj_agrre)
	{
		if(AI_state != AIState.Attack)
		{
			if(AI_state == AIState.Sit)	//앉은 상태에서 맞았을때
			{
				AISitDownUp();
				// Leaves Sit so the state check does not sit the outlaw down again.
				AI_statecheck = AIState.Idle;

				target = obj_agrre.transform.position;
				vec_next = obj_agrre.transform.position;
				vec_before = tr_this.position;
				AI_state = AIState.Attack;
				
				time_searchrot = Random.Range(0.5f, 1f);
				time_noattack = Random.Range(7f, 10f);
				
				WeaponReady(obj_agrre);
				
				ani_this.SetInteger("Animation_int", 0);
			}
			else
			{
				if(AI_state != AIState.Idle)
				{
					target = obj_agrre.transform.position;
					vec_next = obj_agrre.transform.position;
					vec_before = tr_this.position;
					AI_state = AIState.Attack;
					
					time_searchrot = Random.Range(0.5f, 1f);
					time_noattack = Random.Range(7f, 10f);
					
					WeaponReady(obj_agrre);
					
					ani_this.SetInteger("Animation_int", 0);
				}
			}
		}
	}

	/// <summary>
	/// Every buff call first returns if CCD has no record for num_mychar.
	/// </summary>
	public void FireBuff()
	{
		if(Master.Use.CCD(num_mychar) == null)
			return;

		Master.Use.CCDH(num_mychar).GetBuff(16, 1);
	}

	public void VirusBuff()
	{
		if(Master.Use.CCD(num_mychar) == null)
			return;

		// Skipped when bioreg is about 1, the value at which AttackHit's bio damage becomes zero.
		// Outside Attack, the NPC also moves off 5 to 15 units.
		if(!Mathf.Approximately(Master.Use.CCDH(num_mychar).bioreg, 1f))
		{
			Master.Use.CCDH(num_mychar).GetBuff(17, 1);
			
			if(AI_state != AIState.Attack)
			{
				GotoMove(2);
			}
		}
	}

	public void FireDeBuff()
	{
		if(Master.Use.CCD(num_mychar) == null)
			return;

		// Uses the same bioreg check as VirusBuff and also moves off outside Attack.
		if(!Mathf.Approximately(Master.Use.CCDH(num_mychar).bioreg, 1f))
		{
			Master.Use.CCDH(num_mychar).GetBuff(18, 1);
			
			if(AI_state != AIState.Attack)
			{
				GotoMove(2);
			}
		}
	}

	public void ZombieRangeDeBuff()
	{
		if(Master.Use.CCD(num_mychar) == null)
			return;

		if(!Mathf.Approximately(Master.Use.CCDH(num_mychar).bioreg, 1f))
		{
			Master.Use.CCDH(num_mychar).GetBuff(17, 1);
			
			// Besides the first buff call, rolls 91 to 99 (9 in 100) also call GetBuff(13, 5).
			if(Random.Range(0, 100) > 90)
			{
				Master.Use.CCDH(num_mychar).GetBuff(13, 5);
			}
		}
	}
}
