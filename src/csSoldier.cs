/*
 * Drives a non-player soldier on top of csHuman. Update wakes the AI only while the player is
 * within 40 horizontal units; AIActiveUpdate then runs a timer-based state machine over AIState
 * every frame and afterwards hands movement to base.Update. Perception sweeps (ActiveSearch,
 * ActiveSearchDetect, ActiveSearchObj, ActiveSearchAttack) and message handlers such as SendNoise,
 * AttackHit, FindSignal and AttackHelpGo change AI_state and the shared destinations target,
 * vec_next, vec_before and vec_first. GotoMove turns a numbered mode into a destination and a path
 * request. Each state compares a timing_ counter with a time_ limit set by whatever code entered
 * it, and SetCharNum binds the character record, spawn point and hostile tag list that the sweeps
 * read.
 */
using UnityEngine;
using System.Collections.Generic;

public class csSoldier : csHuman
{

	/// <summary>
	/// Length of the current state's phase in seconds, compared against timing_ai; nearly every
	/// transition draws a fresh random value for the state it enters.
	/// </summary>
	float time_ai = 5f;
	/// <summary>
	/// Seconds between perception sweeps in most states. SendNoise shortens or lengthens it to
	/// 0.2–0.5 s, and the new value stays in effect afterwards.
	/// </summary>
	float time_searchtarget = 0.2f;
	/// <summary>
	/// Seconds between small repositioning steps (GotoMove(1)) in Search, ObjSearch and
	/// DetectInPos, and between ActiveSearchDetect rechecks in Attack and AttackDetour.
	/// </summary>
	float time_searchrot = 3f;
	/// <summary>
	/// Destination that GotoMove(3) walks to, usually the last place a hostile, object, noise,
	/// signal or attacker was seen.
	/// </summary>
	Vector3 vec_next = Vector3.zero;
	/// <summary>
	/// Soldier position when it last noticed something. GotoMove(4) returns here, and
	/// ActiveSearchAttack measures how far a chase has gone from it.
	/// </summary>
	Vector3 vec_before = Vector3.zero;
	/// <summary>
	/// Spawn point captured in SetCharNum. GotoMove(5) returns here, and Rest and SearchMove use it
	/// as a 20–40 unit leash.
	/// </summary>
	Vector3 vec_first = Vector3.zero;
	/// <summary>
	/// Gates the whole AI in Update. It is set by SetActive or when the player comes within 40
	/// units, and cleared beyond 40 units or on death in AttackHit.
	/// </summary>
	bool ok_move;

	/// <summary>
	/// States with no case in AIActiveUpdate's switch (Idle, Trade, Dead) do nothing per frame, so
	/// they last until a message handler or another caller changes AI_state.
	/// </summary>
	public enum AIState
	{
		Choice,
		Idle,
		Rest,
		Sit,
		ObjSearch,
		ObjActive,
		ObjWait,
		Search,
		SearchMove,
		Detect,
		DetectMove,
		DetectInPos,
		Attack,
		AttackDetour,
		RunAway,
		Fear,
		Trade,
		Dead
	}

	public AIState AI_state;
	/// <summary>
	/// Last state AIActiveUpdate processed. A mismatch with AI_state marks a transition, which
	/// resets the four timers and runs stand-up logic when leaving Sit or Fear.
	/// </summary>
	AIState AI_statecheck;
	float timing_ai;
	float timing_searchtarget;
	float timing_searchrot;
	/// <summary>
	/// Seconds spent in Attack without the AttackWeapon sub-state. Reaching time_noattack (7–10 s,
	/// set whenever Attack starts) triggers a sideways AttackDetour.
	/// </summary>
	float timing_noattack;
	float time_noattack;
	/// <summary>
	/// Counts repeated hits from attackers sharing one tag. The first hit from a new tag stores 0,
	/// and each following hit with the same tag adds 1. WoundAndAgrre investigates on 0 and
	/// counterattacks directly on 1 or more.
	/// </summary>
	int num_allyhit;
	/// <summary>
	/// Tag of the previous attacker, compared in AttackHit to maintain num_allyhit.
	/// </summary>
	string name_before;

	/// <summary>
	/// Radius of the forward perception sphere, chosen by AI_state. States without a case start at
	/// 0, so after the final scaling they still get a radius of 1.
	/// </summary>
	float dis_search
	{
		get
		{
			float result = 0f;
			switch (this.AI_state)
			{
			case AIState.Rest:
				result = 4f;
				break;
			case AIState.Sit:
				result = 4f;
				break;
			case AIState.ObjSearch:
				result = 7f;
				break;
			case AIState.ObjActive:
				result = 7f;
				break;
			case AIState.ObjWait:
				result = 4f;
				break;
			case AIState.Search:
				result = 12f;
				break;
			case AIState.SearchMove:
				result = 9f;
				break;
			case AIState.Detect:
				result = 9f;
				break;
			case AIState.DetectMove:
				result = 9f;
				break;
			case AIState.DetectInPos:
				result = 12f;
				break;
			}
			// Outdoors, the light penalty applies only when num_daynight is 0, and mist then
			// shrinks the radius by up to 30% scaled by its intensity. Inside a building the light
			// penalty always applies.
			if (!this.ok_inout)
			{
				if (this.num_daynight == 0)
				{
					if (this.ok_flash)
					{
						result *= 0.8f;
					}
					else
					{
						result *= 0.6f;
					}
				}
				result *= 1f - 0.3f * Master.Use.GetEI().MistInten(Master.Use.GetEI().miststate);
			}
			else if (this.ok_flash)
			{
				result *= 0.8f;
			}
			else
			{
				result *= 0.6f;
			}
			// Example: in Search outdoors with num_daynight 0, the flashlight on and MistInten
			// returning 0, the radius is 12 × 0.8 = 9.6, then 9.6 × 1.2 + 1 = 12.52.
			result = result * 1.2f + 1f;
			return result;
		}
	}

	/// <summary>
	/// Horizontal distance to the player from the last throttled check.
	/// </summary>
	float dis_player;
	/// <summary>
	/// Accumulates frame time so the player distance is measured only about every 0.53 s instead of
	/// every frame.
	/// </summary>
	float timing_player;
	Vector3 vec_thispos = Vector3.zero;
	Vector3 vec_player = Vector3.zero;
	/// <summary>
	/// Cached day/night value from the environment. AIActiveFlash reacts only when it differs from
	/// the live value, and dis_search reads it for the outdoor light penalty.
	/// </summary>
	int num_daynight;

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
		this.SetLifeState();
	}

	/// <summary>
	/// Binds this soldier to character record num_init and prepares it for the AI. It refills
	/// stemina and steminahungry to steminamax, records the spawn point, generates weapons, sets
	/// the flashlight and registers ZOMBIE and OUTLAW as hostile tags.
	/// </summary>
	void SetCharNum(string num_init)
	{
		this.num_mychar = num_init;
		this.Reset();
		Master.Use.CCDH(this.num_mychar).steminahungry = Master.Use.CCDH(this.num_mychar).steminamax;
		Master.Use.CCDH(this.num_mychar).stemina = Master.Use.CCDH(this.num_mychar).steminamax;
		this.name_bank = Master.Use.ItemBankName(1, this.num_mychar, 0);
		// Read later by the leash checks in Rest and SearchMove and by GotoMove(5), so it must be
		// taken after the object has been placed.
		this.vec_first = this.tr_this.position;
		this.WeaponGen();
		this.SetFlash();
		// list_hit is the tag filter used by ActiveSearch, ActiveSearchDetect and SendNoise; a tag
		// missing here is never noticed by those sweeps.
		this.list_hit.Add("ZOMBIE");
		this.list_hit.Add("OUTLAW");
		// Clearing the remembered signal lets the first FindSignal or FindBomb call after setup
		// react.
		this.obj_signal = null;
		// Character "1" is the one record that does not start PosCheck_Co.
		if (this.num_mychar != "1")
		{
			base.StartCoroutine("PosCheck_Co");
		}
		this.SetOutline(false, 0);
	}

	/// <summary>
	/// Forces the AI on and syncs the flashlight immediately. The next throttled distance check in
	/// Update can still switch it off again if the player is 40 or more units away.
	/// </summary>
	void SetActive()
	{
		this.ok_move = true;
		this.AIActiveFlash();
	}

	public override void Update()
	{
		if (csManager.obj_player != null)
		{
			// The check runs once the accumulator passes 0.53 s. Heights are zeroed, so only
			// horizontal distance counts: player (30, 10, 30) and soldier (0, 0, 0) are 42.4
			// apart, which switches the AI off.
			this.timing_player += Time.deltaTime;
			if (this.timing_player > 0.53f)
			{
				this.timing_player = 0f;
				this.vec_thispos = this.tr_this.position;
				this.vec_thispos.y = 0f;
				this.vec_player = csManager.obj_player.transform.position;
				this.vec_player.y = 0f;
				this.dis_player = Vector3.Distance(this.vec_player, this.vec_thispos);
				// Components are toggled only when ok_move actually changes, so a soldier that
				// stays near or far is not reconfigured on every check. Near soldiers animate
				// while off-screen and keep pathfinding; far ones are culled and stop path
				// smoothing.
				if (this.dis_player < 40f)
				{
					if (!this.ok_move)
					{
						this.ok_move = true;
						this.ani_this.cullingMode = AnimatorCullingMode.AlwaysAnimate;
						this.seeker.enabled = true;
						base.GetComponent<Pathfinding.SimpleSmoothModifier>().enabled = true;
					}
				}
				else if (this.ok_move)
				{
					this.ok_move = false;
					this.ani_this.cullingMode = AnimatorCullingMode.CullCompletely;
					this.seeker.enabled = false;
					base.GetComponent<Pathfinding.SimpleSmoothModifier>().enabled = false;
				}
			}
		}
		// When csManager.obj_player is null, the distance check is skipped and ok_move keeps its
		// last value.
		if (this.ok_move)
		{
			this.AIActiveUpdate();
			this.AIActiveFlash();
		}
	}

	void AIActiveUpdate()
	{
		// Only the three states that depend on obj_target validate it. A tagged target listed in
		// list_hitall counts as gone when its CapsuleCollider is disabled; any other target counts
		// as gone when inactive.
		if (this.AI_state == AIState.Attack || this.AI_state == AIState.AttackDetour || this.AI_state == AIState.ObjActive)
		{
			bool ok_targetvalid = true;
			if (this.obj_target == null)
			{
				ok_targetvalid = false;
			}
			else if (this.list_hitall.Contains(this.obj_target.tag))
			{
				if (!this.obj_target.GetComponent<CapsuleCollider>().enabled)
				{
					ok_targetvalid = false;
				}
			}
			else if (!this.obj_target.activeSelf)
			{
				ok_targetvalid = false;
			}
			if (!ok_targetvalid)
			{
				this.obj_target = null;
				this.AI_state = AIState.DetectInPos;
				// Mid-Delay the current action is not interrupted; only the next action is queued
				// as Idle. Otherwise the soldier idles and spends 6–12 s in DetectInPos looking
				// around.
				if (this.this_action != ActionState.Delay)
				{
					this.this_action = ActionState.Idle;
					this.this_actionbefore = ActionState.Idle;
					this.this_actionnext = ActionState.Idle;
					this.time_ai = UnityEngine.Random.Range(6f, 12f);
					this.time_searchrot = UnityEngine.Random.Range(1.5f, 3f);
				}
				else
				{
					this.this_actionnext = ActionState.Idle;
				}
			}
		}
		// Dead, NoAction and Delay freeze the whole state machine, including base.Update and the
		// path refresh below.
		if (this.this_action != ActionState.Dead && this.this_action != ActionState.NoAction && this.this_action != ActionState.Delay)
		{
			// Leaving Sit or Fear calls the same helper that entered the pose. Resetting the
			// timers gives every state a full time_ai and an immediate wait before its first
			// sweep.
			if (this.AI_state != this.AI_statecheck)
			{
				if (this.AI_statecheck == AIState.Sit)
				{
					this.AISitDownUp();
				}
				if (this.AI_statecheck == AIState.Fear)
				{
					this.AIFearDownUp();
				}
				this.AI_statecheck = this.AI_state;
				this.timing_searchtarget = 0f;
				this.timing_ai = 0f;
				this.timing_searchrot = 0f;
				this.timing_noattack = 0f;
			}
			switch (this.AI_state)
			{
			case AIState.Choice:
			{
				// Roll 0–99: 0–9 Sit (10%), 10–29 Rest (20%), 30–59 Search (30%), 60–99 SearchMove
				// (40%).
				int num_roll = UnityEngine.Random.Range(0, 100);
				if (num_roll < 10)
				{
					this.AI_state = AIState.Sit;
					// Setting AI_statecheck here stops the transition check on the next frame from
					// calling AISitDownUp a second time, because this branch already made the
					// soldier sit.
					this.AI_statecheck = AIState.Sit;
					this.timing_ai = 0f;
					this.time_ai = UnityEngine.Random.Range(15f, 30f);
					this.time_ai = 5f;
					this.AISitDownUp();
				}
				else if (num_roll >= 10 && num_roll < 30)
				{
					this.AI_state = AIState.Rest;
					this.time_ai = UnityEngine.Random.Range(10f, 20f);
					// The int overload of Random.Range excludes its upper bound, so Animation_int
					// gets 1, 2 or 3.
					this.ani_this.SetInteger("Animation_int", UnityEngine.Random.Range(1, 4));
				}
				else if (num_roll >= 30 && num_roll < 60)
				{
					this.AI_state = AIState.Search;
					this.time_ai = UnityEngine.Random.Range(25f, 35f);
					this.time_searchrot = UnityEngine.Random.Range(2.5f, 4f);
					this.this_action = ActionState.Walk;
				}
				else if (num_roll >= 60)
				{
					this.GotoMove(2);
					// Values 15–19 out of 0–19 mean a 25% chance to run to the forward wander
					// point.
					if (UnityEngine.Random.Range(0, 20) > 14)
					{
						this.this_action = ActionState.Run;
					}
					else
					{
						this.this_action = ActionState.Walk;
					}
					this.time_ai = UnityEngine.Random.Range(15f, 25f);
					this.AI_state = AIState.SearchMove;
				}
				break;
			}
			case AIState.Sit:
				if (this.timing_searchtarget >= this.time_searchtarget)
				{
					this.timing_searchtarget = 0f;
					this.ActiveSearch();
				}
				else
				{
					this.timing_searchtarget += Time.deltaTime;
				}
				// ActiveSearch may already have switched to Detect; the recheck keeps the Sit
				// timeout from overwriting that.
				if (this.AI_state == AIState.Sit)
				{
					if (this.timing_ai >= this.time_ai)
					{
						this.AI_state = AIState.Search;
						this.time_searchrot = UnityEngine.Random.Range(2f, 5f);
						this.timing_searchrot = 0f;
					}
					else
					{
						this.timing_ai += Time.deltaTime;
					}
				}
				break;
			case AIState.Rest:
				if (this.timing_searchtarget >= this.time_searchtarget)
				{
					this.timing_searchtarget = 0f;
					this.ActiveSearch();
				}
				else
				{
					this.timing_searchtarget += Time.deltaTime;
				}
				if (this.AI_state == AIState.Rest)
				{
					if (this.timing_ai >= this.time_ai)
					{
						this.ani_this.SetInteger("Animation_int", 0);
						// Leash: if the soldier is farther from spawn than a fresh 20–40 unit
						// draw, it heads home, running 55% of the time (11 of 20 values above 8).
						// Otherwise it picks a new activity.
						if (Vector3.Distance(this.tr_this.position, this.vec_first) >= UnityEngine.Random.Range(20f, 40f))
						{
							this.AI_state = AIState.SearchMove;
							this.GotoMove(5);
							if (UnityEngine.Random.Range(0, 20) > 8)
							{
								this.this_action = ActionState.Run;
							}
							else
							{
								this.this_action = ActionState.Walk;
							}
						}
						else
						{
							this.AI_state = AIState.Choice;
						}
					}
					else
					{
						this.timing_ai += Time.deltaTime;
					}
				}
				break;
			case AIState.ObjSearch:
				// ObjSearch is bounded by time_ai. Within it, the soldier steps every 1–3 s and
				// sweeps for hostiles first, then for objects.
				if (this.timing_ai >= this.time_ai)
				{
					this.AI_state = AIState.Choice;
				}
				else
				{
					this.timing_ai += Time.deltaTime;
				}
				if (this.AI_state == AIState.ObjSearch)
				{
					if (this.timing_searchrot >= this.time_searchrot)
					{
						this.time_searchrot = UnityEngine.Random.Range(1f, 3f);
						this.timing_searchrot = 0f;
						this.GotoMove(1);
						this.this_action = ActionState.Walk;
					}
					else
					{
						this.timing_searchrot += Time.deltaTime;
					}
					if (this.timing_searchtarget >= this.time_searchtarget)
					{
						this.timing_searchtarget = 0f;
						this.ActiveSearch();
						// Objects are considered only if the hostile sweep left the soldier in
						// ObjSearch, so a visible hostile always takes priority.
						if (this.AI_state == AIState.ObjSearch)
						{
							this.ActiveSearchObj();
						}
					}
					else
					{
						this.timing_searchtarget += Time.deltaTime;
					}
				}
				break;
			case AIState.ObjActive:
				// Arrival is counted within 0.36 units of target, which GetNewPath keeps equal to
				// the last point of the current path.
				if (Vector3.Distance(this.tr_this.position, this.target) < 0.36f)
				{
					if (this.obj_target != null)
					{
						string tag = this.obj_target.tag;
						if (tag != null)
						{
							if (tag == "ACTIVEBOX")
							{
								// For an ACTIVEBOX the soldier first turns toward the box and
								// starts ActiveObj_Co only once the flat facing matches within
								// 0.05 on x and z. Example: look (0.6, 0, 0.8) against heading
								// (0.58, 0, 0.81) differs by 0.02 and 0.01, so it starts.
								Vector3 vec_lookat = (this.obj_target.transform.position - this.tr_this.position).normalized;
								this.RotateTowards(vec_lookat);
								bool ok_lookatend = false;
								Vector3 vec_heading = this.tr_this.TransformDirection(Vector3.forward);
								float num_diffx = Mathf.Abs(vec_lookat.x - vec_heading.x);
								float num_diffz = Mathf.Abs(vec_lookat.z - vec_heading.z);
								if (num_diffx <= 0.05f && num_diffz <= 0.05f)
								{
									ok_lookatend = true;
								}
								if (ok_lookatend)
								{
									this.this_action = ActionState.ActiveObj;
									this.this_actionbefore = ActionState.Idle;
									this.this_actionsub = ActionStateSub.ActiveObjWait;
									this.AI_state = AIState.ObjWait;
									this.StartCoroutineD("ActiveObj_Co");
									this.time_ai = UnityEngine.Random.Range(1.2f, 1.5f);
								}
							}
							else if (tag == "DROPOBJ")
							{
								this.this_action = ActionState.DropObj;
								this.this_actionbefore = ActionState.Idle;
								this.this_actionsub = ActionStateSub.DropObjWait;
								// ObjWait then holds for 1.2–1.5 s while the coroutine runs,
								// before returning to Choice.
								this.AI_state = AIState.ObjWait;
								this.StartCoroutineD("DropObj_Co");
								this.time_ai = UnityEngine.Random.Range(1.2f, 1.5f);
							}
						}
					}
					else if (this.timing_ai >= this.time_ai)
					{
						this.this_action = ActionState.Idle;
						this.ani_this.SetInteger("MovingState", 0);
						this.ani_this.SetInteger("Animation_int", UnityEngine.Random.Range(1, 4));
						this.AI_state = AIState.Rest;
						this.time_ai = UnityEngine.Random.Range(5f, 8f);
					}
					else
					{
						this.timing_ai += Time.deltaTime;
					}
				}
				else if (this.timing_searchtarget >= this.time_searchtarget)
				{
					this.timing_searchtarget = 0f;
					this.ActiveSearch();
				}
				else
				{
					this.timing_searchtarget += Time.deltaTime;
				}
				// Overall timeout for the trip. A walk that never reaches the object within
				// time_ai (15–20 s from ActiveSearchObj) falls back to Choice.
				if (this.AI_state == AIState.ObjActive)
				{
					if (this.timing_ai >= this.time_ai)
					{
						this.AI_state = AIState.Choice;
					}
					else
					{
						this.timing_ai += Time.deltaTime;
					}
				}
				break;
			case AIState.ObjWait:
				if (this.timing_ai >= this.time_ai)
				{
					this.AI_state = AIState.Choice;
				}
				else
				{
					this.timing_ai += Time.deltaTime;
				}
				break;
			case AIState.Search:
				// The first step comes after the entry delay set by whoever entered Search; later
				// steps come every 0.5–1.5 s, each a 1-unit shuffle from GotoMove(1).
				if (this.timing_searchrot >= this.time_searchrot)
				{
					this.time_searchrot = UnityEngine.Random.Range(0.5f, 1.5f);
					this.timing_searchrot = 0f;
					this.GotoMove(1);
					this.this_action = ActionState.Walk;
				}
				else
				{
					this.timing_searchrot += Time.deltaTime;
				}
				if (this.timing_searchtarget >= this.time_searchtarget)
				{
					this.timing_searchtarget = 0f;
					this.ActiveSearch();
				}
				else
				{
					this.timing_searchtarget += Time.deltaTime;
				}
				if (this.AI_state == AIState.Search)
				{
					if (this.timing_ai >= this.time_ai)
					{
						this.AI_state = AIState.Choice;
					}
					else
					{
						this.timing_ai += Time.deltaTime;
					}
				}
				break;
			case AIState.SearchMove:
				if (this.timing_searchtarget >= this.time_searchtarget)
				{
					this.timing_searchtarget = 0f;
					this.ActiveSearch();
				}
				else
				{
					this.timing_searchtarget += Time.deltaTime;
				}
				if (this.AI_state == AIState.SearchMove)
				{
					// Arriving far from spawn repeats the trip toward home. Arriving within the
					// leash switches to Search for 10–15 s.
					if (Vector3.Distance(this.tr_this.position, this.target) < 0.36f)
					{
						if (Vector3.Distance(this.tr_this.position, this.vec_first) >= UnityEngine.Random.Range(20f, 40f))
						{
							this.AI_state = AIState.SearchMove;
							this.GotoMove(5);
							if (UnityEngine.Random.Range(0, 20) > 8)
							{
								this.this_action = ActionState.Run;
							}
							else
							{
								this.this_action = ActionState.Walk;
							}
						}
						else
						{
							this.AI_state = AIState.Search;
							this.time_ai = UnityEngine.Random.Range(10f, 15f);
							this.time_searchrot = UnityEngine.Random.Range(1f, 3f);
						}
					}
					// If the move takes longer than time_ai, the soldier abandons it for Choice
					// without arriving.
					if (this.timing_ai >= this.time_ai)
					{
						this.AI_state = AIState.Choice;
					}
					else
					{
						this.timing_ai += Time.deltaTime;
					}
				}
				break;
			case AIState.Detect:
				if (this.timing_searchtarget >= this.time_searchtarget)
				{
					this.timing_searchtarget = 0f;
					this.ActiveSearchDetect();
				}
				else
				{
					this.timing_searchtarget += Time.deltaTime;
				}
				if (this.AI_state == AIState.Detect)
				{
					// After the alert pause the soldier moves to vec_next, running 35% of the time
					// (values 13–19 of 20), and draws its weapon 70% of the time (3–9 of 10) if
					// none is out.
					if (this.timing_ai >= this.time_ai)
					{
						this.time_ai = UnityEngine.Random.Range(10f, 15f);
						this.AI_state = AIState.DetectMove;
						this.GotoMove(3);
						if (UnityEngine.Random.Range(0, 20) > 12)
						{
							this.this_action = ActionState.Run;
						}
						else
						{
							this.this_action = ActionState.Walk;
						}
						if (UnityEngine.Random.Range(0, 10) > 2)
						{
							if (!this.ok_weapon)
							{
								this.WeaponOutput();
							}
						}
					}
					else
					{
						this.timing_ai += Time.deltaTime;
					}
				}
				break;
			case AIState.DetectMove:
				if (this.timing_searchtarget >= this.time_searchtarget)
				{
					this.timing_searchtarget = 0f;
					this.ActiveSearchDetect();
					// timing_input, inherited from csHuman, restarts after every sweep while
					// moving to the spot.
					this.timing_input = 0f;
				}
				else
				{
					this.timing_searchtarget += Time.deltaTime;
				}
				if (this.AI_state == AIState.DetectMove)
				{
					// On arrival the soldier lingers 6–12 s, looking around every 1–2 s. If the
					// trip exceeds time_ai it drops back to Detect, which reissues the move after
					// its own timer.
					if (Vector3.Distance(this.tr_this.position, this.target) < 0.36f)
					{
						this.AI_state = AIState.DetectInPos;
						this.time_ai = UnityEngine.Random.Range(6f, 12f);
						this.time_searchrot = UnityEngine.Random.Range(1f, 2f);
					}
					if (this.timing_ai >= this.time_ai)
					{
						this.AI_state = AIState.Detect;
					}
					else
					{
						this.timing_ai += Time.deltaTime;
					}
				}
				break;
			case AIState.DetectInPos:
				if (this.timing_searchrot >= this.time_searchrot)
				{
					this.time_searchrot = UnityEngine.Random.Range(1f, 2f);
					this.timing_searchrot = 0f;
					this.GotoMove(1);
					this.this_action = ActionState.Walk;
				}
				else
				{
					this.timing_searchrot += Time.deltaTime;
				}
				if (this.timing_searchtarget >= this.time_searchtarget)
				{
					this.timing_searchtarget = 0f;
					this.ActiveSearchDetect();
					this.timing_input = 0f;
				}
				else
				{
					this.timing_searchtarget += Time.deltaTime;
				}
				if (this.AI_state == AIState.DetectInPos)
				{
					if (this.timing_ai >= this.time_ai)
					{
						this.target = this.vec_before;
						// 20% (8 or 9 of 10) head back to spawn and run 45% of the time (11–19 of
						// 20). The other 80% return to vec_before and run only 15% of the time
						// (17–19 of 20).
						if (UnityEngine.Random.Range(0, 10) > 7)
						{
							this.GotoMove(5);
							if (UnityEngine.Random.Range(0, 20) > 10)
							{
								this.this_action = ActionState.Run;
							}
							else
							{
								this.this_action = ActionState.Walk;
							}
						}
						else
						{
							this.GotoMove(4);
							if (UnityEngine.Random.Range(0, 20) > 16)
							{
								this.this_action = ActionState.Run;
							}
							else
							{
								this.this_action = ActionState.Walk;
							}
						}
						// The alert ends here: WeaponInput is called and the soldier wanders home
						// through SearchMove, whose leash logic applies on arrival.
						this.WeaponInput();
						this.AI_state = AIState.SearchMove;
					}
					else
					{
						this.timing_ai += Time.deltaTime;
					}
				}
				break;
			case AIState.Attack:
				if (this.timing_searchtarget >= this.time_searchtarget)
				{
					// Resetting to 0.05 instead of 0 shortens the attack sweep interval. With
					// time_searchtarget at 0.2 s, ActiveSearchAttack runs about every 0.15 s.
					this.timing_searchtarget = 0.05f;
					this.ActiveSearchAttack();
				}
				else
				{
					this.timing_searchtarget += Time.deltaTime;
				}
				if (this.AI_state == AIState.Attack)
				{
					// Every 0.5–1 s the soldier rescans. ActiveSearchDetect changes obj_target
					// only when the preferred visible hostile differs from the current one.
					if (this.timing_searchrot >= this.time_searchrot)
					{
						this.time_searchrot = UnityEngine.Random.Range(0.5f, 1f);
						this.timing_searchrot = 0f;
						this.ActiveSearchDetect();
					}
					else
					{
						this.timing_searchrot += Time.deltaTime;
					}
					// Any frame in the AttackWeapon sub-state resets the stall counter, so only
					// continuous time without attacking triggers the detour.
					if (this.this_actionsub == ActionStateSub.AttackWeapon)
					{
						this.timing_noattack = 0f;
					}
					else
					{
						this.timing_noattack += Time.deltaTime;
						// Stalled for 7–10 s: the soldier restores its pre-attack movement action
						// and sidesteps 4–6 units for 1.5–2 s before engaging again.
						if (this.timing_noattack >= this.time_noattack)
						{
							this.timing_noattack = 0f;
							this.AI_state = AIState.AttackDetour;
							this.this_action = this.this_actionbefore;
							this.time_ai = UnityEngine.Random.Range(1.5f, 2f);
							this.GotoMove(6);
						}
					}
				}
				break;
			case AIState.AttackDetour:
				if (this.timing_searchrot >= this.time_searchrot)
				{
					this.time_searchrot = UnityEngine.Random.Range(0.5f, 1f);
					this.timing_searchrot = 0f;
					this.ActiveSearchDetect();
				}
				else
				{
					this.timing_searchrot += Time.deltaTime;
				}
				if (this.AI_state == AIState.AttackDetour)
				{
					// WeaponReady re-aims at the same obj_target and repaths. If that target
					// became invalid, the check at the top of AIActiveUpdate has already moved the
					// soldier to DetectInPos.
					if (this.timing_ai >= this.time_ai)
					{
						this.WeaponReady(this.obj_target);
						this.AI_state = AIState.Attack;
					}
					else
					{
						this.timing_ai += Time.deltaTime;
					}
				}
				break;
			case AIState.RunAway:
				// On reaching the flee point the soldier cowers for 5–10 s. AI_statecheck is set
				// here so the transition check does not call AIFearDownUp a second time.
				if (Vector3.Distance(this.tr_this.position, this.target) < 0.36f)
				{
					this.AI_state = AIState.Fear;
					this.AI_statecheck = AIState.Fear;
					this.time_ai = 0f;
					this.time_ai = UnityEngine.Random.Range(5f, 10f);
					this.AIFearDownUp();
				}
				else if (this.this_action != ActionState.Run || this.this_action != ActionState.Walk)
				{
					this.this_action = this.this_actionnext;
				}
				break;
			case AIState.Fear:
				// After cowering, the soldier spends 6–12 s looking around where it stopped.
				if (this.timing_ai >= this.time_ai)
				{
					this.AI_state = AIState.DetectInPos;
					this.time_ai = UnityEngine.Random.Range(6f, 12f);
					this.time_searchrot = UnityEngine.Random.Range(1.5f, 3f);
				}
				else
				{
					this.timing_ai += Time.deltaTime;
				}
				break;
			}
			// base.Update runs after the state logic so movement uses this frame's target and
			// action. When a new path is ready, target becomes its last point, and every 0.36-unit
			// arrival check compares against that point.
			base.Update();
			if (this.GetNewPath())
			{
				this.target = this.GetLastPosition();
			}
		}
	}

	/// <summary>
	/// Changes the flashlight only on the frame the day/night value changes, so each soldier rolls
	/// once per change instead of every frame.
	/// </summary>
	void AIActiveFlash()
	{
		if (this.num_daynight != Master.Use.GetEI().num_daynight)
		{
			this.num_daynight = Master.Use.GetEI().num_daynight;
			if (!this.ok_inout)
			{
				// Outdoors a value of 1 always turns an active flashlight off. Any other value
				// turns a dark one on 64% of the time (36–99) and turns a lit one off 19% of the
				// time (81–99).
				if (this.num_daynight == 1)
				{
					if (this.ok_flash)
					{
						this.FlashOnOff();
					}
				}
				else if (!this.ok_flash)
				{
					if (UnityEngine.Random.Range(0, 100) > 35)
					{
						this.FlashOnOff();
					}
				}
				else if (UnityEngine.Random.Range(0, 100) > 80)
				{
					this.FlashOnOff();
				}
			}
			else
			{
				int num_buildingtype = Master.Use.GetBuildingInfo(this.obj_map.GetComponent<csBuilding>().num_mybuilding).type;
			}
		}
	}

	void AIRunAwayCheck()
	{
		bool ok_runaway = false;
		// Flight needs life at or below 15% of lifemax plus a 25% roll (75–99). With lifemax 200,
		// only hits that leave 30 life or less can trigger it.
		if (Master.Use.CCDH(this.num_mychar).life <= Master.Use.CCDH(this.num_mychar).lifemax * 0.15f && UnityEngine.Random.Range(0, 100) >= 75)
		{
			ok_runaway = true;
		}
		if (ok_runaway)
		{
			this.AIRunAway();
			this.AIUse();
		}
	}

	void AIRunAway()
	{
		// GotoMove(7) picks a point 10–15 units mostly behind the soldier. All three action slots
		// become Run so RunAway keeps it running until arrival, and time_ai is set to 60.
		this.GotoMove(7);
		this.obj_target = null;
		this.time_ai = 60f;
		this.AI_state = AIState.RunAway;
		this.this_action = ActionState.Run;
		this.this_actionbefore = ActionState.Run;
		this.this_actionnext = ActionState.Run;
		this.ani_this.SetInteger("Animation_int", 0);
	}

	void AIUse()
	{
		bool ok_founditem = false;
		string num_useitem = string.Empty;
		// Uses the first carried item, in carryitem order, whose itemtype is 2 and whose GIDU type
		// is 102; with no match nothing is used.
		for (int i = 0; i < Master.Use.CCDH(this.num_mychar).carryitem.Count; i++)
		{
			if (Master.Use.GID(Master.Use.CCDH(this.num_mychar).carryitem[i]).itemtype == 2)
			{
				if (Master.Use.GIDU(Master.Use.CCDH(this.num_mychar).carryitem[i]).type == 102)
				{
					ok_founditem = true;
					num_useitem = Master.Use.CCDH(this.num_mychar).carryitem[i];
					break;
				}
			}
		}
		if (ok_founditem)
		{
			this.ActiveUse(num_useitem);
		}
	}

	void AISitDownUp()
	{
		// Does nothing while dead, in NoAction or in Delay. Otherwise it cancels any fight or
		// object interaction before changing pose.
		if (this.this_action != ActionState.Dead && this.this_action != ActionState.NoAction && this.this_action != ActionState.Delay)
		{
			if (this.this_action != ActionState.Sit)
			{
				// An armed soldier returns to ReadyWeapon and tells its target DeActiveTarget,
				// which needs obj_target to be non-null at this point.
				if (this.this_action == ActionState.Melee || this.this_action == ActionState.Gun)
				{
					this.this_actionsub = ActionStateSub.ReadyWeapon;
					this.obj_target.SendMessage("DeActiveTarget");
				}
				else if (this.this_action == ActionState.ActiveObj || this.this_action == ActionState.DropObj)
				{
					// Both object coroutines are stopped whichever of the two actions is running.
					this.StopCoroutineD("ActiveObj_Co");
					this.StopCoroutineD("DropObj_Co");
				}
				// Dropping the target keeps the Attack and ObjActive validation from acting on it
				// after the pose change.
				this.obj_target = null;
				this.SitDownUp();
			}
			else
			{
				this.SitDownUp();
			}
		}
	}

	/// <summary>
	/// Same cancel-then-change-pose sequence as AISitDownUp, ending in FearDownUp.
	/// </summary>
	void AIFearDownUp()
	{
		if (this.this_action != ActionState.Dead && this.this_action != ActionState.NoAction && this.this_action != ActionState.Delay)
		{
			if (this.this_action != ActionState.Sit)
			{
				if (this.this_action == ActionState.Melee || this.this_action == ActionState.Gun)
				{
					this.this_actionsub = ActionStateSub.ReadyWeapon;
					this.obj_target.SendMessage("DeActiveTarget");
				}
				else if (this.this_action == ActionState.ActiveObj || this.this_action == ActionState.DropObj)
				{
					this.StopCoroutineD("ActiveObj_Co");
					this.StopCoroutineD("DropObj_Co");
				}
				this.obj_target = null;
				this.FearDownUp();
			}
			else
			{
				this.FearDownUp();
			}
		}
	}

	/// <summary>
	/// Chooses a destination by mode, stores it in target and requests a path. Random modes redraw
	/// until the sideways component passes the mode's threshold, then turn the flat offset from
	/// local to world space.
	/// </summary>
	void GotoMove(int num_state)
	{
		float num_randomx = 0f;
		float num_randomz = 0f;
		float dis_move = 0f;
		Vector3 vec_dir = Vector3.zero;
		Vector3 vec_move = Vector3.zero;
		switch (num_state)
		{
		// Mode 1: a 1-unit shuffle with local x in [-1, 1] and |x| ≥ 0.2, and z in [-1, 0.3], so
		// it goes sideways or backward. Example: x 0.5, z −0.5 normalises to (0.707, 0, −0.707),
		// one unit back and to the right.
		case 1:
			do
			{
				num_randomx = UnityEngine.Random.Range(-1f, 1f);
				num_randomz = UnityEngine.Random.Range(-1f, 0.3f);
			}
			while (!(Mathf.Abs(num_randomx) >= 0.2f));
			dis_move = 1f;
			vec_dir = this.tr_this.TransformDirection(new Vector3(num_randomx, 0f, num_randomz).normalized);
			vec_move = this.tr_this.position + vec_dir * dis_move;
			break;
		// Mode 2: a wander of 5–15 units leaning forward, with z in [-0.2, 1] and |x| ≥ 0.2.
		case 2:
			do
			{
				num_randomx = UnityEngine.Random.Range(-1f, 1f);
				num_randomz = UnityEngine.Random.Range(-0.2f, 1f);
			}
			while (!(Mathf.Abs(num_randomx) >= 0.2f));
			dis_move = UnityEngine.Random.Range(5f, 15f);
			vec_dir = this.tr_this.TransformDirection(new Vector3(num_randomx, 0f, num_randomz).normalized);
			vec_move = this.tr_this.position + vec_dir * dis_move;
			break;
		// Modes 3–5 reuse stored points: 3 is vec_next, 4 is vec_before and 5 is vec_first
		// (spawn).
		case 3:
			vec_move = this.vec_next;
			break;
		case 4:
			vec_move = this.vec_before;
			break;
		case 5:
			vec_move = this.vec_first;
			break;
		// Mode 6: a 4–6 unit sidestep with |x| > 0.5 and z in [-0.2, 0.5], used when an attack
		// stalls.
		case 6:
			do
			{
				num_randomx = UnityEngine.Random.Range(-1f, 1f);
				num_randomz = UnityEngine.Random.Range(-0.2f, 0.5f);
			}
			while (!(Mathf.Abs(num_randomx) > 0.5f));
			dis_move = UnityEngine.Random.Range(4f, 6f);
			vec_dir = this.tr_this.TransformDirection(new Vector3(num_randomx, 0f, num_randomz).normalized);
			vec_move = this.tr_this.position + vec_dir * dis_move;
			break;
		// Mode 7: a 10–15 unit retreat mostly straight back, with |x| ≤ 0.3 and z in [-1, -0.7].
		case 7:
			do
			{
				num_randomx = UnityEngine.Random.Range(-1f, 1f);
				num_randomz = UnityEngine.Random.Range(-1f, -0.7f);
			}
			while (!(Mathf.Abs(num_randomx) <= 0.3f));
			dis_move = UnityEngine.Random.Range(10f, 15f);
			vec_dir = this.tr_this.TransformDirection(new Vector3(num_randomx, 0f, num_randomz).normalized);
			vec_move = this.tr_this.position + vec_dir * dis_move;
			break;
		// Mode 8: flee 15–25 units directly away from the current target, so callers set target to
		// the threat first. If the soldier stands exactly on it, the normalised zero vector keeps
		// the destination at its own position.
		case 8:
			vec_dir = (this.tr_this.position - this.target).normalized;
			dis_move = UnityEngine.Random.Range(15f, 25f);
			vec_move = this.tr_this.position + vec_dir * dis_move;
			break;
		}
		// Any unlisted mode leaves vec_move at zero, the world origin. The inherited
		// timing_targetcheck and timing_nowmoving restart for the new trip.
		this.target = vec_move;
		base.SearchPath();
		this.timing_targetcheck = 0f;
		this.timing_nowmoving = 0f;
	}

	/// <summary>
	/// Looks for interactive objects in the forward sphere. With a 29% roll it commits to walking
	/// to one random visible object; otherwise it returns to Choice. When nothing is visible the
	/// state is left unchanged.
	/// </summary>
	void ActiveSearchObj()
	{
		Vector3 pos = this.tr_this.position;
		pos.y += 2f;
		Vector3 vec_heading = this.tr_this.TransformDirection(Vector3.forward);
		// The sphere is centred dis_search ahead of a point 2 units above the feet, with radius
		// dis_search, so it reaches from the soldier out to twice the radius in front.
		Collider[] hitcol_temp = Physics.OverlapSphere(pos + vec_heading * this.dis_search, this.dis_search, 4206592);
		List<GameObject> list_tempobj = new List<GameObject>();
		// One object can own several colliders; the inner loop keeps each GameObject once and
		// skips the soldier itself.
		for (int i = 0; i < hitcol_temp.Length; i++)
		{
			GameObject obj_temp = hitcol_temp[i].gameObject;
			bool ok_add = true;
			if (obj_temp != this.obj_this)
			{
				for (int j = 0; j < list_tempobj.Count; j++)
				{
					if (obj_temp == list_tempobj[j])
					{
						ok_add = false;
						break;
					}
				}
			}
			else
			{
				ok_add = false;
			}
			if (ok_add)
			{
				list_tempobj.Add(obj_temp);
			}
		}
		if (list_tempobj.Count > 0)
		{
			List<GameObject> list_seeobj = new List<GameObject>();
			for (int k = 0; k < list_tempobj.Count; k++)
			{
				float temp_dis = Vector3.Distance(this.tr_this.position, list_tempobj[k].transform.position);
				RaycastHit hitinfo;
				Vector3 vec_raydir = (list_tempobj[k].transform.position - pos).normalized;
				// Line of sight: a 25-unit ray against layer mask 1024. The object is visible when
				// it is closer than the first hit or when the ray hits nothing. Example: object 8
				// away with a hit at 5 is hidden; with a hit at 10 it is seen.
				if (Physics.Raycast(pos, vec_raydir, out hitinfo, 25f, 1024))
				{
					if (temp_dis < hitinfo.distance)
					{
						list_seeobj.Add(list_tempobj[k]);
					}
				}
				else
				{
					list_seeobj.Add(list_tempobj[k]);
				}
			}
			if (list_seeobj.Count > 0)
			{
				// Values 71–99 give a 29% chance to pick a random visible object; the rest drop
				// back to Choice.
				if (UnityEngine.Random.Range(0, 100) > 70)
				{
					int num_pick = UnityEngine.Random.Range(0, list_seeobj.Count);
					string tag = list_seeobj[num_pick].tag;
					if (tag != null)
					{
						if (!(tag == "ACTIVEBOX"))
						{
							if (!(tag == "DROPOBJ"))
							{
								if (tag == "DOOR")
								{
									this.target = list_seeobj[num_pick].transform.position;
									this.obj_target = list_seeobj[num_pick];
								}
							}
							else
							{
								this.target = list_seeobj[num_pick].transform.position;
								this.obj_target = list_seeobj[num_pick];
							}
						}
						else
						{
							// An ACTIVEBOX is approached at its child "Front", a DROPOBJ or DOOR
							// at its own position. ObjActive later checks the tag again when the
							// soldier arrives.
							this.target = list_seeobj[num_pick].transform.Find("Front").position;
							this.obj_target = list_seeobj[num_pick];
						}
					}
					this.vec_next = this.target;
					this.vec_before = this.tr_this.position;
					this.AI_state = AIState.ObjActive;
					this.this_action = ActionState.Walk;
					this.time_ai = UnityEngine.Random.Range(15f, 20f);
					this.GotoMove(3);
				}
				else
				{
					this.this_action = ActionState.Idle;
					this.AI_state = AIState.Choice;
				}
			}
		}
	}

	/// <summary>
	/// Hostile sweep used by calm states: it finds the nearest visible object whose tag is in
	/// list_hit and puts the soldier into a short Detect pause aimed at it, without setting
	/// obj_target.
	/// </summary>
	void ActiveSearch()
	{
		Vector3 pos = this.tr_this.position;
		pos.y += 2f;
		Vector3 vec_heading = this.tr_this.TransformDirection(Vector3.forward);
		// Same forward sphere as ActiveSearchObj but with mask 2048, and only tags listed in
		// list_hit pass.
		Collider[] hitcol_temp = Physics.OverlapSphere(pos + vec_heading * this.dis_search, this.dis_search, 2048);
		List<GameObject> list_tempobj = new List<GameObject>();
		for (int i = 0; i < hitcol_temp.Length; i++)
		{
			GameObject obj_temp = hitcol_temp[i].gameObject;
			bool ok_add = true;
			if (obj_temp != this.obj_this)
			{
				if (this.list_hit.Contains(obj_temp.tag))
				{
					for (int j = 0; j < list_tempobj.Count; j++)
					{
						if (obj_temp == list_tempobj[j])
						{
							ok_add = false;
							break;
						}
					}
				}
				else
				{
					ok_add = false;
				}
			}
			else
			{
				ok_add = false;
			}
			if (ok_add)
			{
				list_tempobj.Add(obj_temp);
			}
		}
		if (list_tempobj.Count > 0)
		{
			List<GameObject> list_seeobj = new List<GameObject>();
			for (int k = 0; k < list_tempobj.Count; k++)
			{
				float temp_dis = Vector3.Distance(this.tr_this.position, list_tempobj[k].transform.position);
				RaycastHit hitinfo;
				Vector3 vec_raydir = (list_tempobj[k].transform.position - pos).normalized;
				if (Physics.Raycast(pos, vec_raydir, out hitinfo, 25f, 1024))
				{
					if (temp_dis < hitinfo.distance)
					{
						list_seeobj.Add(list_tempobj[k]);
					}
				}
				else
				{
					list_seeobj.Add(list_tempobj[k]);
				}
			}
			if (list_seeobj.Count > 0)
			{
				// Nearest pick: distances are sorted and mapped back through a dictionary.
				// Example: distances [6.2, 3.1, 9.0] sort to 3.1, which maps to index 1. Equal
				// distances map to the later index.
				List<float> list_dis = new List<float>();
				Dictionary<float, int> dic_dis = new Dictionary<float, int>();
				for (int l = 0; l < list_seeobj.Count; l++)
				{
					float dis_seeobj = Vector3.Distance(this.tr_this.position, list_seeobj[l].transform.position);
					list_dis.Add(dis_seeobj);
					dic_dis[dis_seeobj] = l;
				}
				list_dis.Sort();
				int num_pick = dic_dis[list_dis[0]];
				this.target = list_seeobj[num_pick].transform.position;
				this.vec_next = list_seeobj[num_pick].transform.position;
				this.vec_before = this.tr_this.position;
				// Detect then waits 0.5–3 s before moving to vec_next, giving the target time to
				// come into a direct sweep.
				this.AI_state = AIState.Detect;
				this.time_ai = UnityEngine.Random.Range(0.5f, 3f);
				this.this_action = ActionState.Idle;
				this.ani_this.SetInteger("Animation_int", 0);
			}
		}
	}

	/// <summary>
	/// Combat sweep: among visible hostiles it prefers the nearest ZOMBIE, else the nearest of any
	/// tag, and starts or retargets Attack when that choice differs from obj_target.
	/// </summary>
	void ActiveSearchDetect()
	{
		Vector3 pos = this.tr_this.position;
		pos.y += 2f;
		Vector3 vec_heading = this.tr_this.TransformDirection(Vector3.forward);
		Collider[] hitcol_temp = Physics.OverlapSphere(pos + vec_heading * this.dis_search, this.dis_search, 2048);
		List<GameObject> list_tempobj = new List<GameObject>();
		for (int i = 0; i < hitcol_temp.Length; i++)
		{
			GameObject obj_temp = hitcol_temp[i].gameObject;
			bool ok_add = true;
			if (obj_temp != this.obj_this)
			{
				if (this.list_hit.Contains(obj_temp.tag))
				{
					for (int j = 0; j < list_tempobj.Count; j++)
					{
						if (obj_temp == list_tempobj[j])
						{
							ok_add = false;
							break;
						}
					}
				}
				else
				{
					ok_add = false;
				}
			}
			else
			{
				ok_add = false;
			}
			if (ok_add)
			{
				list_tempobj.Add(obj_temp);
			}
		}
		if (list_tempobj.Count > 0)
		{
			List<GameObject> list_seeobj = new List<GameObject>();
			for (int k = 0; k < list_tempobj.Count; k++)
			{
				float temp_dis = Vector3.Distance(this.tr_this.position, list_tempobj[k].transform.position);
				RaycastHit hitinfo;
				Vector3 vec_raydir = (list_tempobj[k].transform.position - pos).normalized;
				if (Physics.Raycast(pos, vec_raydir, out hitinfo, 25f, 1024))
				{
					if (temp_dis < hitinfo.distance)
					{
						list_seeobj.Add(list_tempobj[k]);
					}
				}
				else
				{
					list_seeobj.Add(list_tempobj[k]);
				}
			}
			if (list_seeobj.Count > 0)
			{
				List<float> list_dis = new List<float>();
				Dictionary<float, int> dic_dis = new Dictionary<float, int>();
				for (int l = 0; l < list_seeobj.Count; l++)
				{
					float dis_seeobj = Vector3.Distance(this.tr_this.position, list_seeobj[l].transform.position);
					list_dis.Add(dis_seeobj);
					dic_dis[dis_seeobj] = l;
				}
				list_dis.Sort();
				// Walks the sorted distances and stops at the first ZOMBIE, so an OUTLAW at 3
				// units loses to a ZOMBIE at 6. With no ZOMBIE visible, the nearest object wins.
				bool ok_zombiefind = false;
				int num_pick = 0;
				for (int m = 0; m < list_seeobj.Count; m++)
				{
					if (list_seeobj[dic_dis[list_dis[m]]].CompareTag("ZOMBIE"))
					{
						num_pick = dic_dis[list_dis[m]];
						ok_zombiefind = true;
						break;
					}
				}
				if (!ok_zombiefind)
				{
					num_pick = dic_dis[list_dis[0]];
				}
				// Re-seeing the current target changes nothing, so the frequent rescans during
				// Attack do not reset its timers or repath.
				if (this.obj_target != list_seeobj[num_pick])
				{
					this.obj_target = list_seeobj[num_pick];
					this.target = this.obj_target.transform.position;
					this.vec_next = this.obj_target.transform.position;
					this.vec_before = this.tr_this.position;
					this.AI_state = AIState.Attack;
					this.time_searchrot = UnityEngine.Random.Range(0.5f, 1f);
					this.time_noattack = UnityEngine.Random.Range(7f, 10f);
					this.WeaponReady(list_seeobj[num_pick]);
					this.ani_this.SetInteger("Animation_int", 0);
				}
			}
		}
	}

	/// <summary>
	/// Switches into attack mode against obj_temp using the weapon in slot 0 and requests a path to
	/// it.
	/// </summary>
	void WeaponReady(GameObject obj_temp)
	{
		// Remembers how the soldier was moving (Idle counts as Walk) so AttackDetour and a lost
		// target can restore it.
		if (this.this_action == ActionState.Idle || this.this_action == ActionState.Walk)
		{
			this.this_actionbefore = ActionState.Walk;
		}
		else if (this.this_action == ActionState.Run)
		{
			this.this_actionbefore = ActionState.Run;
		}
		string num_weaponitem = Master.Use.CCDH(this.num_mychar).weaponslot[0];
		int num_weapontype = Master.Use.GIDW(num_weaponitem).type;
		// Slot 0 weapon type 2 means Gun; types 1, 3 and 4 mean Melee. Any other type leaves
		// this_action as it was.
		switch (num_weapontype)
		{
		case 1:
			this.this_action = ActionState.Melee;
			break;
		case 2:
			this.this_action = ActionState.Gun;
			break;
		case 3:
			this.this_action = ActionState.Melee;
			break;
		case 4:
			this.this_action = ActionState.Melee;
			break;
		}
		// A fresh readiness resets the shot count and output timer and preloads the rate-of-fire
		// timer with the weapon's rof. Re-readying an already ready soldier keeps its firing
		// rhythm.
		if (this.this_actionsub != ActionStateSub.ReadyWeapon)
		{
			this.num_shoot = 0;
			this.this_actionsub = ActionStateSub.ReadyWeapon;
			this.timing_output = 0f;
			this.timing_rof = Master.Use.GIDW(num_weaponitem).rof;
		}
		if (!this.ok_weapon)
		{
			this.num_shoot = 0;
			this.timing_rof = Master.Use.GIDW(num_weaponitem).rof;
			this.timing_output = 0f;
			this.WeaponOutput();
		}
		// Animator parameters are pushed every call so the pose matches slot 0 even after a
		// QuickWeaponChange.
		this.ani_this.SetInteger("Animation_int", 0);
		this.ani_this.SetInteger("WeaponType_i", Master.Use.GIDW(num_weaponitem).type);
		this.ani_this.SetInteger("WeaponLowType_i", Master.Use.GIDW(num_weaponitem).lowtype);
		this.ani_this.SetInteger("MovingState", 0);
		this.obj_target = obj_temp;
		this.target = this.obj_target.transform.position;
		base.SearchPath();
	}

	/// <summary>
	/// Runs every attack sweep: decides whether to keep chasing, checks line of sight, may swap or
	/// reload-swap weapons, picks the approach action, and hands a lost target to DetectMove.
	/// </summary>
	void ActiveSearchAttack()
	{
		bool ok_chase = true;
		// After 40–60 units of chasing from vec_before, each sweep has a 29% chance to give up and
		// run back to spawn.
		if (Vector3.Distance(this.tr_this.position, this.vec_before) >= UnityEngine.Random.Range(40f, 60f))
		{
			if (UnityEngine.Random.Range(0, 100) > 70)
			{
				ok_chase = false;
			}
		}
		if (ok_chase)
		{
			Vector3 pos = this.tr_this.position + new Vector3(0f, 2f, 0f);
			RaycastHit hitinfo;
			Vector3 vec_raydir = (this.obj_target.transform.position - this.tr_this.position).normalized;
			bool ok_outofsight = false;
			// When the ray hits nothing, the sight limit defaults to 22, so a target 22 or more
			// units away counts as out of sight even in the open. Example: no wall and the target
			// 23 away makes the soldier lose it.
			float dis_wall = 22f;
			if (Physics.Raycast(pos, vec_raydir, out hitinfo, 25f, 1024))
			{
				dis_wall = hitinfo.distance;
			}
			if (Vector3.Distance(this.tr_this.position, this.obj_target.transform.position) >= dis_wall)
			{
				ok_outofsight = true;
			}
			if (!ok_outofsight)
			{
				float temp_dis = Vector3.Distance(this.tr_this.position, this.obj_target.transform.position);
				string num_weaponitem = Master.Use.CCDH(this.num_mychar).weaponslot[0];
				string num_weaponitem2 = Master.Use.CCDH(this.num_mychar).weaponslot[1];
				// More than 7 units away with a type 1 or 3 weapon in slot 0 and a loaded gun in
				// slot 1: 4% chance per sweep (96–99) to swap. Under 4 units with a gun out, not
				// reloading, and a type 1 weapon in slot 1: the same 4%.
				if (temp_dis > 7f)
				{
					if (Master.Use.GIDW(num_weaponitem).type == 1 || Master.Use.GIDW(num_weaponitem).type == 3)
					{
						if (Master.Use.GIDW(num_weaponitem2).type == 2 && Master.Use.GIDW(num_weaponitem2).maginammo > 0)
						{
							if (UnityEngine.Random.Range(0, 100) > 95)
							{
								this.QuickWeaponChange();
							}
						}
					}
				}
				else if (temp_dis < 4f && !this.ok_reload && Master.Use.GIDW(num_weaponitem).type == 2 && Master.Use.GIDW(num_weaponitem2).type == 1)
				{
					if (UnityEngine.Random.Range(0, 100) > 95)
					{
						this.QuickWeaponChange();
					}
				}
				// An empty magazine swaps weapons at once unless a carried item with itemtype 2,
				// GIDU type 101 and lowtype equal to the weapon's ammo exists.
				if (Master.Use.GIDW(num_weaponitem).type == 2 && !this.ok_reload)
				{
					if (Master.Use.GIDW(num_weaponitem).maginammo <= 0)
					{
						bool ok_ammo = false;
						for (int i = 0; i < Master.Use.CCDH(this.num_mychar).carryitem.Count; i++)
						{
							if (Master.Use.GID(Master.Use.CCDH(this.num_mychar).carryitem[i]).itemtype == 2)
							{
								if (Master.Use.GIDU(Master.Use.CCDH(this.num_mychar).carryitem[i]).type == 101)
								{
									if (Master.Use.GIDU(Master.Use.CCDH(this.num_mychar).carryitem[i]).lowtype == Master.Use.GIDW(num_weaponitem).ammo)
									{
										ok_ammo = true;
										break;
									}
								}
							}
						}
						if (!ok_ammo)
						{
							this.QuickWeaponChange();
						}
					}
				}
				// Re-reads slot 0 because a QuickWeaponChange above may have swapped the weapons.
				switch (Master.Use.GIDW(Master.Use.CCDH(this.num_mychar).weaponslot[0]).type)
				{
				case 1:
					this.this_action = ActionState.Melee;
					break;
				case 2:
					this.this_action = ActionState.Gun;
					break;
				case 3:
					this.this_action = ActionState.Melee;
					break;
				case 4:
					this.this_action = ActionState.Melee;
					break;
				}
				// Between them the two checks give a melee soldier a 70% chance per sweep (6–19 of
				// 20), at any distance, of recording Run as its movement action.
				if (temp_dis < 10f && UnityEngine.Random.Range(0, 20) > 5 && this.this_action == ActionState.Melee)
				{
					this.this_actionbefore = ActionState.Run;
				}
				if (temp_dis >= 10f && UnityEngine.Random.Range(0, 20) > 5 && this.this_action == ActionState.Melee)
				{
					this.this_actionbefore = ActionState.Run;
				}
				// Past 25 units the path is refreshed to the target's current position; closer
				// targets keep the existing path.
				if (temp_dis > 25f)
				{
					this.target = this.obj_target.transform.position;
					base.SearchPath();
				}
				if (this.obj_target.tag == "PLAYER")
				{
					this.obj_target.SendMessage("Detection");
				}
			}
			else if (this.this_action != ActionState.Delay)
			{
				// Lost sight outside Delay: the soldier heads for the last seen spot in DetectMove
				// for 10–15 s, running 75% of the time (5–19 of 20).
				this.vec_next = this.obj_target.transform.position;
				this.obj_target = null;
				this.GotoMove(3);
				this.this_action = this.this_actionbefore;
				this.time_ai = UnityEngine.Random.Range(10f, 15f);
				this.AI_state = AIState.DetectMove;
				if (UnityEngine.Random.Range(0, 20) > 4)
				{
					this.this_action = ActionState.Run;
					this.this_actionbefore = ActionState.Run;
					this.this_actionnext = ActionState.Run;
				}
				else
				{
					this.this_action = ActionState.Walk;
					this.this_actionbefore = ActionState.Walk;
					this.this_actionnext = ActionState.Walk;
				}
			}
		}
		else
		{
			// Chase abandoned: the target is dropped and the soldier runs back to spawn in
			// DetectMove, which leads into DetectInPos on arrival.
			this.obj_target = null;
			this.GotoMove(5);
			this.AI_state = AIState.DetectMove;
			this.this_action = ActionState.Run;
			this.this_actionbefore = ActionState.Run;
			this.this_actionnext = ActionState.Run;
		}
	}

	void GetDropObj(string num_item)
	{
		// Only 24% of offered items (76–99) are taken, and ItemMax then trims the inventory back
		// under its limit.
		if (UnityEngine.Random.Range(0, 100) > 75)
		{
			Debug.Log("GetItem:" + num_item);
			this.ItemGet(num_item);
			this.ItemMax();
		}
	}

	/// <summary>
	/// Repeats until at most 20 counted items remain. Weapons count only when their type is 1 or 2;
	/// every itemtype 2 and 3 item counts. Each pass trashes the last carried item, whole stack for
	/// itemtype 2. Example: 22 counted means at least two passes.
	/// </summary>
	void ItemMax()
	{
		while (true)
		{
			List<string> list_countitem = new List<string>();
			for (int i = 0; i < Master.Use.CCDH(this.num_mychar).carryitem.Count; i++)
			{
				string num_item = Master.Use.CCDH(this.num_mychar).carryitem[i];
				int itemtype = Master.Use.GID(num_item).itemtype;
				switch (itemtype)
				{
				case 1:
					if (Master.Use.GIDW(num_item).type == 1)
					{
						list_countitem.Add(num_item);
					}
					else if (Master.Use.GIDW(num_item).type == 2)
					{
						list_countitem.Add(num_item);
					}
					break;
				case 2:
					list_countitem.Add(num_item);
					break;
				case 3:
					list_countitem.Add(num_item);
					break;
				}
			}
			if (list_countitem.Count <= 20)
			{
				break;
			}
			string num_lastitem = Master.Use.CCDH(this.num_mychar).carryitem[Master.Use.CCDH(this.num_mychar).carryitem.Count - 1];
			int itemtype_last = Master.Use.GID(num_lastitem).itemtype;
			switch (itemtype_last)
			{
			case 1:
				this.ItemTrash(this.message(new object[]
				{
					num_lastitem,
					1,
					true
				}));
				break;
			case 2:
				this.ItemTrash(this.message(new object[]
				{
					num_lastitem,
					Master.Use.GIDU(num_lastitem).amount,
					true
				}));
				break;
			case 3:
				this.ItemTrash(this.message(new object[]
				{
					num_lastitem,
					1,
					true
				}));
				break;
			}
		}
	}

	void GetActiveObj(string num_boxitem)
	{
		Debug.Log("GetActive:" + num_boxitem);
		if (Master.Use.GIDA(num_boxitem).type == 150)
		{
			bool ok_getitem = false;
			// Only type 150 boxes are handled. The chance rises 4% per item in the box: 5 items
			// require a roll above 80, 19 of 100. A random item is then passed to
			// Master.GameData.BoxLeave.
			if (UnityEngine.Random.Range(0, 100) > 100 - Master.Use.GIDA(num_boxitem).carryitem.Count * 4)
			{
				ok_getitem = true;
				string item = Master.Use.GIDA(num_boxitem).carryitem[UnityEngine.Random.Range(0, Master.Use.GIDA(num_boxitem).carryitem.Count)];
				Master.GameData.BoxLeave(num_boxitem, item);
			}
			if (Master.Use.GIDA(num_boxitem).type != 153)
			{
				if (Master.Use.GIDA(num_boxitem).type != 155)
				{
					if (!ok_getitem)
					{
						if (Master.Use.GIDA(num_boxitem).carryitem.Count < 20)
						{
							if (Master.Use.GIDA(num_boxitem).type == 155)
							{
								if (UnityEngine.Random.Range(0, 100) > 100 - Master.Use.CCDH(this.num_mychar).carryitem.Count * 2)
								{
									int index = UnityEngine.Random.Range(0, Master.Use.GIDA(num_boxitem).carryitem.Count);
									string num_putitem = Master.Use.CCDH(this.num_mychar).carryitem[index];
									Master.GameData.BoxIn(num_boxitem, num_putitem);
									Master.Use.CCDH(this.num_mychar).LeaveItem(num_putitem);
									Master.Use.CCDH(this.num_mychar).ArrayItem();
								}
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Handles reaching a door while in ObjActive, either leaving through the centre map tile or
	/// being absorbed into a connected building.
	/// </summary>
	void NPCInDoor(string num_door)
	{
		if (this.AI_state == AIState.ObjActive)
		{
			// With no connected building, the code searches mapinfo[1, 1]'s "Obj" children named
			// DoorObj for the door whose building_conect matches this door's building_this, then
			// sends DoorOut with this transform and that position. If no door matches, the
			// position stays Vector3.zero.
			if (Master.Use.GIDD(num_door).building_conect == string.Empty)
			{
				GameObject obj_mapcenter = csManager.mapinfo[1, 1].map;
				Debug.Log(obj_mapcenter);
				GameObject obj_door = null;
				Vector3 vec_door = Vector3.zero;
				string building_this = Master.Use.GIDD(num_door).building_this;
				for (int i = 0; i < obj_mapcenter.transform.Find("Obj").childCount; i++)
				{
					obj_door = obj_mapcenter.transform.Find("Obj").GetChild(i).gameObject;
					if (obj_door.name == "DoorObj")
					{
						if (Master.Use.GIDD(obj_door.GetComponent<csDoorObj>().num_myitem).building_conect == building_this)
						{
							vec_door = obj_door.transform.position;
							break;
						}
					}
				}
				object[] value = new object[]
				{
					this.tr_this,
					vec_door
				};
				obj_mapcenter.SendMessage("DoorOut", value);
			}
			else if (Master.Use.GetBuildingInfo(Master.Use.GIDD(num_door).building_conect).type == 2 || Master.Use.GetBuildingInfo(Master.Use.GIDD(num_door).building_conect).type == 4)
			{
				// For connected buildings of type 2 or 4, the character is listed in the
				// building's charlist, its stored position is zeroed and ReturnBank runs.
				Master.Use.GetBuildingInfo(Master.Use.GIDD(num_door).building_conect).charlist.Add(this.num_mychar);
				Master.Use.CCD(this.num_mychar).pos.SetVector3(0f, 0f, 0f);
				this.ReturnBank();
			}
		}
	}

	/// <summary>
	/// Outline toggles, sent by an attacker as it takes or drops this soldier as a target;
	/// AISitDownUp sends DeActiveTarget the same way.
	/// </summary>
	void ActiveTarget()
	{
		this.SetOutline(true, 3);
	}

	void DeActiveTarget()
	{
		this.SetOutline(false, 0);
	}

	/// <summary>
	/// Last signal or bomb reacted to, shared by FindSignal and FindBomb, so repeated notifications
	/// about the same object are ignored until a different one arrives.
	/// </summary>
	GameObject obj_signal;

	void FindSignal(GameObject obj_temp)
	{
		if (this.obj_signal != obj_temp)
		{
			this.obj_signal = obj_temp;
			// The soldier investigates with a 24% chance. Otherwise it runs 15 to 25 units away
			// from the signal.
			if (UnityEngine.Random.Range(0, 100) > 75)
			{
				this.vec_next = obj_temp.transform.position;
				this.obj_target = obj_temp;
				this.GotoMove(3);
				this.AI_state = AIState.SearchMove;
				// When investigating, the soldier runs 34% of the time (66–99) and walks
				// otherwise.
				if (UnityEngine.Random.Range(0, 100) > 65)
				{
					this.this_action = ActionState.Run;
					this.this_actionbefore = ActionState.Run;
					this.this_actionnext = ActionState.Run;
				}
				else
				{
					this.this_action = ActionState.Walk;
					this.this_actionbefore = ActionState.Walk;
					this.this_actionnext = ActionState.Walk;
				}
				this.ani_this.SetInteger("Animation_int", 0);
			}
			else
			{
				// Setting target to the signal first is required because GotoMove(8) flees along
				// the line from target to the soldier.
				this.target = obj_temp.transform.position;
				this.GotoMove(8);
				this.AI_state = AIState.SearchMove;
				this.this_action = ActionState.Run;
				this.this_actionbefore = ActionState.Run;
				this.this_actionnext = ActionState.Run;
				this.ani_this.SetInteger("Animation_int", 0);
			}
		}
	}

	void FindBomb(GameObject obj_bomb)
	{
		if (this.obj_signal != obj_bomb)
		{
			this.obj_signal = obj_bomb;
			// 49% (51–99) flee 15–25 units. Otherwise the soldier approaches only if the bomb is
			// under 5 units away, and flees in every other case.
			if (UnityEngine.Random.Range(0, 100) > 50)
			{
				this.target = obj_bomb.transform.position;
				this.GotoMove(8);
				this.AI_state = AIState.SearchMove;
				this.this_action = ActionState.Run;
				this.this_actionbefore = ActionState.Run;
				this.this_actionnext = ActionState.Run;
				this.ani_this.SetInteger("Animation_int", 0);
			}
			else if (Vector3.Distance(this.tr_this.position, obj_bomb.transform.position) < 5f)
			{
				this.vec_next = obj_bomb.transform.position;
				this.obj_target = obj_bomb;
				this.GotoMove(3);
				this.AI_state = AIState.DetectMove;
				this.this_action = ActionState.Run;
				this.this_actionbefore = ActionState.Run;
				this.this_actionnext = ActionState.Run;
				this.ani_this.SetInteger("Animation_int", 0);
			}
			else
			{
				this.target = obj_bomb.transform.position;
				this.GotoMove(8);
				this.AI_state = AIState.SearchMove;
				this.this_action = ActionState.Run;
				this.this_actionbefore = ActionState.Run;
				this.this_actionnext = ActionState.Run;
				this.ani_this.SetInteger("Animation_int", 0);
			}
		}
	}

	/// <summary>
	/// Hearing handler. obj holds [0] the noise position, [1] its range and [2] the source tag. A
	/// noise is heard within 90% of its range: a range of 20 reaches 18 units.
	/// </summary>
	void SendNoise(object[] obj)
	{
		Vector3 vec_noise = (Vector3)obj[0];
		float num_range = (float)obj[1];
		string tag_noise = (string)obj[2];
		float temp_dis = Vector3.Distance(this.tr_this.position, vec_noise);
		if (num_range * 0.9f > temp_dis && this.this_action != ActionState.Delay && this.this_action != ActionState.NoAction)
		{
			// Only calm states react, so combat, alert and flight are not interrupted, and only to
			// tags in list_hit.
			if (this.AI_state == AIState.Idle || this.AI_state == AIState.ObjActive || this.AI_state == AIState.ObjSearch || this.AI_state == AIState.Search || this.AI_state == AIState.SearchMove || this.AI_state == AIState.Sit || this.AI_state == AIState.Rest)
			{
				if (this.list_hit.Contains(tag_noise))
				{
					this.target = vec_noise;
					this.vec_next = vec_noise;
					this.vec_before = this.tr_this.position;
					this.AI_state = AIState.Detect;
					this.time_ai = UnityEngine.Random.Range(1f, 2f);
					// Sweeps speed up to every 0.2–0.5 s, and this interval persists after the
					// Detect ends. The soldier runs toward the noise 30% of the time (7–9 of 10).
					this.time_searchtarget = UnityEngine.Random.Range(0.2f, 0.5f);
					if (UnityEngine.Random.Range(0, 10) > 6)
					{
						this.this_action = ActionState.Run;
						this.this_actionbefore = ActionState.Run;
						this.this_actionnext = ActionState.Run;
					}
					else
					{
						this.this_action = ActionState.Walk;
						this.this_actionbefore = ActionState.Walk;
						this.this_actionnext = ActionState.Walk;
					}
					this.ani_this.SetInteger("Animation_int", 0);
				}
			}
		}
	}

	/// <summary>
	/// Hit handler. obj holds [0] the result string, [1] the attacker, [2] the weapon id (or "Bomb"
	/// or empty), [3] the damage and [4] a force-wound flag that WoundAndAgrre reads.
	/// </summary>
	void AttackHit(object[] obj)
	{
		string str_result = (string)obj[0];
		GameObject obj_attacker = (GameObject)obj[1];
		int num_chartype = Master.Use.CCDH(this.num_mychar).type;
		// Kill experience is floor((log10(level)² + 1) × 85): level 1 gives 85 and level 10 gives
		// 170.
		int exp = Mathf.FloorToInt((Mathf.Log10((float)Master.Use.CCDH(this.num_mychar).survivallevel) * Mathf.Log10((float)Master.Use.CCDH(this.num_mychar).survivallevel) + 1f) * 85f);
		if (this.name_before != obj_attacker.tag)
		{
			this.num_allyhit = 0;
			this.name_before = obj_attacker.tag;
		}
		else
		{
			this.num_allyhit++;
		}
		if (str_result != "Miss")
		{
			float num_damage = (float)obj[3];
			// Resistances scale damage down before AttackHitReal sees it. Example: meleereg 0.25
			// turns 40 melee damage into 30. Other result strings keep full damage.
			switch (str_result)
			{
			case "Hand":
			case "Melee":
				num_damage *= 1f - Master.Use.CCDH(this.num_mychar).meleereg;
				break;
			case "Gun":
				num_damage *= 1f - Master.Use.CCDH(this.num_mychar).gunreg;
				break;
			}
			// Writing back into obj passes the reduced damage on in the same array AttackHitReal
			// receives.
			obj[3] = num_damage;
			this.AttackHitReal(obj);
		}
		else
		{
			this.ActiveText(Master.Use.GetLocal(1339), 0);
		}
		if (this.this_action != ActionState.Dead && this.this_action != ActionState.NoAction)
		{
			// A sitting soldier stands and counterattacks; a cowering one stands and looks around
			// for 6–12 s. In any other state a non-empty weapon id leads to WoundAndAgrre.
			if (this.AI_state == AIState.Sit)
			{
				this.AISitDownUp();
				// Leaves Sit so the state check does not sit the soldier down again.
				this.AI_statecheck = AIState.Idle;
				this.target = obj_attacker.transform.position;
				this.vec_next = obj_attacker.transform.position;
				this.vec_before = this.tr_this.position;
				this.AI_state = AIState.Attack;
				this.time_searchrot = UnityEngine.Random.Range(0.5f, 1f);
				this.time_noattack = UnityEngine.Random.Range(7f, 10f);
				this.WeaponReady(obj_attacker);
				this.ani_this.SetInteger("Animation_int", 0);
			}
			else if (this.AI_state == AIState.Fear)
			{
				this.AIFearDownUp();
				this.AI_state = AIState.DetectInPos;
				this.time_ai = UnityEngine.Random.Range(6f, 12f);
				this.time_searchrot = UnityEngine.Random.Range(1.5f, 3f);
			}
			else if ((string)obj[2] != string.Empty)
			{
				this.WoundAndAgrre(obj);
			}
		}
		if (str_result != "Miss")
		{
			// Any landed hit has a 49% chance (51–99) to call nearby same-tag soldiers to attack
			// the attacker.
			if (UnityEngine.Random.Range(0, 100) > 50)
			{
				this.AttackHelp(obj_attacker);
			}
		}
		// When this_action reads Dead after the hit, the AI stops and the attacker receives
		// NpcKill with the character type and the experience computed above.
		if (this.this_action == ActionState.Dead)
		{
			this.AI_state = AIState.Dead;
			this.ok_move = false;
			obj_attacker.SendMessage("NpcKill", this.message(new object[]
			{
				num_chartype,
				exp
			}));
		}
	}

	/// <summary>
	/// Receives the NpcKill message that AttackHit sends to an attacker; a soldier takes no action
	/// on it.
	/// </summary>
	void NpcKill(object[] obj)
	{
	}

	/// <summary>
	/// Rolls a wound (ok_wound) and a target switch (ok_agrre) with odds that depend on the
	/// weapon's type and lowtype. Bombs always wound, and a true obj[4] forces a wound. After that
	/// the soldier may flee, switch to the attacker if already fighting, or react to the hit.
	/// </summary>
	void WoundAndAgrre(object[] obj)
	{
		bool ok_wound = false;
		bool ok_agrre = false;
		string str_result = (string)obj[0];
		GameObject obj_attacker = (GameObject)obj[1];
		string num_weapon = (string)obj[2];
		if (num_weapon != "Bomb")
		{
			if (str_result != "Miss")
			{
				bool ok_forcewound = (bool)obj[4];
				float num_damage = (float)obj[3];
				int num_weapontype = Master.Use.GIDW(num_weapon).type;
				// The wound and retarget odds come from the weapon's type and lowtype. Example:
				// type 1 lowtype 2 wounds on 71–99 (29%) and retargets on 66–99 (34%). Unlisted
				// combinations roll neither.
				switch (num_weapontype)
				{
				case 1:
					switch (Master.Use.GIDW(num_weapon).lowtype)
					{
					case 1:
						if (UnityEngine.Random.Range(0, 100) > 85)
						{
							ok_wound = true;
						}
						if (UnityEngine.Random.Range(0, 100) > 75)
						{
							ok_agrre = true;
						}
						break;
					case 2:
						if (UnityEngine.Random.Range(0, 100) > 70)
						{
							ok_wound = true;
						}
						if (UnityEngine.Random.Range(0, 100) > 65)
						{
							ok_agrre = true;
						}
						break;
					case 3:
						if (UnityEngine.Random.Range(0, 100) > 60)
						{
							ok_wound = true;
						}
						if (UnityEngine.Random.Range(0, 100) > 55)
						{
							ok_agrre = true;
						}
						break;
					}
					break;
				case 2:
					switch (Master.Use.GIDW(num_weapon).lowtype)
					{
					case 1:
						if (UnityEngine.Random.Range(0, 100) > 92)
						{
							ok_wound = true;
						}
						if (UnityEngine.Random.Range(0, 100) > 95)
						{
							ok_agrre = true;
						}
						break;
					case 2:
						if (UnityEngine.Random.Range(0, 100) > 95)
						{
							ok_wound = true;
						}
						if (UnityEngine.Random.Range(0, 100) > 90)
						{
							ok_agrre = true;
						}
						break;
					case 3:
						if (UnityEngine.Random.Range(0, 100) > 80)
						{
							ok_wound = true;
						}
						if (UnityEngine.Random.Range(0, 100) > 85)
						{
							ok_agrre = true;
						}
						break;
					case 4:
						if (UnityEngine.Random.Range(0, 100) > 90)
						{
							ok_wound = true;
						}
						if (UnityEngine.Random.Range(0, 100) > 90)
						{
							ok_agrre = true;
						}
						break;
					case 5:
						if (UnityEngine.Random.Range(0, 100) > 85)
						{
							ok_wound = true;
						}
						if (UnityEngine.Random.Range(0, 100) > 85)
						{
							ok_agrre = true;
						}
						break;
					case 6:
						if (UnityEngine.Random.Range(0, 100) > 96)
						{
							ok_wound = true;
						}
						if (UnityEngine.Random.Range(0, 100) > 95)
						{
							ok_agrre = true;
						}
						break;
					}
					break;
				case 3:
					if (Master.Use.GIDW(num_weapon).lowtype == 1)
					{
						if (UnityEngine.Random.Range(0, 100) > 90)
						{
							ok_wound = true;
						}
						if (UnityEngine.Random.Range(0, 100) > 90)
						{
							ok_agrre = true;
						}
					}
					break;
				case 4:
					switch (Master.Use.GIDW(num_weapon).lowtype)
					{
					case 1:
						if (UnityEngine.Random.Range(0, 100) > 95)
						{
							ok_wound = true;
						}
						if (UnityEngine.Random.Range(0, 100) > 75)
						{
							ok_agrre = true;
						}
						break;
					case 2:
						if (UnityEngine.Random.Range(0, 100) > 90)
						{
							ok_wound = true;
						}
						if (UnityEngine.Random.Range(0, 100) > 65)
						{
							ok_agrre = true;
						}
						break;
					case 3:
						if (UnityEngine.Random.Range(0, 100) > 85)
						{
							ok_wound = true;
						}
						if (UnityEngine.Random.Range(0, 100) > 55)
						{
							ok_agrre = true;
						}
						break;
					case 4:
						if (UnityEngine.Random.Range(0, 100) > 75)
						{
							ok_wound = true;
						}
						if (UnityEngine.Random.Range(0, 100) > 45)
						{
							ok_agrre = true;
						}
						break;
					}
					break;
				}
				// The flag in obj[4] overrides a failed wound roll. Without a wound the lighter
				// AttackSmall reaction plays.
				if (ok_forcewound)
				{
					ok_wound = true;
				}
				if (ok_wound)
				{
					this.AttackWound();
				}
				else
				{
					this.AttackSmall();
				}
			}
		}
		else if (num_weapon == "Bomb")
		{
			this.AttackWound();
		}
		// The flight check is skipped in Delay and while already fleeing, so a fleeing soldier
		// does not repeat its GotoMove(7) or item use.
		if (this.this_action != ActionState.Delay)
		{
			if (this.AI_state != AIState.RunAway)
			{
				this.AIRunAwayCheck();
			}
		}
		if (this.AI_state != AIState.RunAway)
		{
			if (this.AI_state != AIState.Fear)
			{
				// Already fighting: the soldier switches to the attacker only on a successful
				// retarget roll and only when the attacker's tag differs from its own.
				if (this.AI_state == AIState.Attack || this.AI_state == AIState.AttackDetour)
				{
					if (ok_agrre)
					{
						if (obj_attacker.tag != this.obj_this.tag)
						{
							this.obj_target = obj_attacker;
						}
					}
				}
				else
				{
					// Not fighting: a sweep may find a visible hostile first. Otherwise a first
					// hit from this tag sends the soldier to investigate for 10–15 s, and repeated
					// hits make it attack the attacker directly.
					this.ActiveSearchDetect();
					if (this.AI_state != AIState.Attack)
					{
						if (this.num_allyhit < 1)
						{
							this.time_ai = UnityEngine.Random.Range(10f, 15f);
							this.AI_state = AIState.DetectMove;
							this.obj_target = null;
							this.vec_next = obj_attacker.transform.position;
							this.GotoMove(3);
							// Runs 70% of the time (3–9 of 10) and, in a separate 70% roll, draws
							// its weapon if none is out.
							if (UnityEngine.Random.Range(0, 10) > 2)
							{
								this.this_action = ActionState.Run;
								this.this_actionbefore = ActionState.Run;
								this.this_actionnext = ActionState.Run;
							}
							else
							{
								this.this_action = ActionState.Walk;
								this.this_actionbefore = ActionState.Walk;
								this.this_actionnext = ActionState.Walk;
							}
							if (UnityEngine.Random.Range(0, 10) > 2)
							{
								if (!this.ok_weapon)
								{
									this.WeaponOutput();
								}
							}
							this.ani_this.SetInteger("Animation_int", 0);
						}
						else
						{
							this.target = obj_attacker.transform.position;
							this.vec_next = obj_attacker.transform.position;
							this.vec_before = this.tr_this.position;
							this.AI_state = AIState.Attack;
							this.time_searchrot = UnityEngine.Random.Range(0.5f, 1f);
							this.time_noattack = UnityEngine.Random.Range(7f, 10f);
							this.WeaponReady(obj_attacker);
							this.ani_this.SetInteger("Animation_int", 0);
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Broadcasts AttackHelpGo to every collider on mask 2048 within 7 units of a point 2 units
	/// above the feet whose tag equals this soldier's tag.
	/// </summary>
	public void AttackHelp(GameObject obj_agrre)
	{
		Vector3 pos = this.tr_this.position;
		pos.y += 2f;
		foreach (Collider collider in Physics.OverlapSphere(pos, 7f, 2048))
		{
			if (collider.tag == this.obj_this.tag)
			{
				collider.gameObject.SendMessage("AttackHelpGo", obj_agrre);
			}
		}
	}

	/// <summary>
	/// Makes a nearby same-tag soldier join the fight against obj_agrre. Those already attacking
	/// keep their own target; sitting ones stand first; those in Idle do not join.
	/// </summary>
	public void AttackHelpGo(GameObject obj_agrre)
	{
		if (this.AI_state != AIState.Attack)
		{
			if (this.AI_state == AIState.Sit)
			{
				this.AISitDownUp();
				// Leaves Sit so the state check does not sit the soldier down again.
				this.AI_statecheck = AIState.Idle;
				this.target = obj_agrre.transform.position;
				this.vec_next = obj_agrre.transform.position;
				this.vec_before = this.tr_this.position;
				this.AI_state = AIState.Attack;
				this.time_searchrot = UnityEngine.Random.Range(0.5f, 1f);
				this.time_noattack = UnityEngine.Random.Range(7f, 10f);
				this.WeaponReady(obj_agrre);
				this.ani_this.SetInteger("Animation_int", 0);
			}
			else if (this.AI_state != AIState.Idle)
			{
				this.target = obj_agrre.transform.position;
				this.vec_next = obj_agrre.transform.position;
				this.vec_before = this.tr_this.position;
				this.AI_state = AIState.Attack;
				this.time_searchrot = UnityEngine.Random.Range(0.5f, 1f);
				this.time_noattack = UnityEngine.Random.Range(7f, 10f);
				this.WeaponReady(obj_agrre);
				this.ani_this.SetInteger("Animation_int", 0);
			}
		}
	}

	/// <summary>
	/// Applies buff 0x10 to this character; the call is skipped when Master.Use.CCD has no record
	/// for num_mychar.
	/// </summary>
	public void FireBuff()
	{
		if (Master.Use.CCD(this.num_mychar) == null)
		{
			return;
		}
		Master.Use.CCDH(this.num_mychar).GetBuff(0x10, 1);
	}

	public void VirusBuff()
	{
		if (Master.Use.CCD(this.num_mychar) == null)
		{
			return;
		}
		// When bioreg is approximately 1 the buff and the reaction are skipped. Otherwise a
		// soldier not attacking also takes a 5–15 unit forward-leaning step via GotoMove(2).
		if (!Mathf.Approximately(Master.Use.CCDH(this.num_mychar).bioreg, 1f))
		{
			Master.Use.CCDH(this.num_mychar).GetBuff(0x11, 1);
			if (this.AI_state != AIState.Attack)
			{
				this.GotoMove(2);
			}
		}
	}

	/// <summary>
	/// Same pattern as VirusBuff with buff 0x12: skipped without a record or when bioreg is
	/// approximately 1, and a step away unless attacking.
	/// </summary>
	public void FireDeBuff()
	{
		if (Master.Use.CCD(this.num_mychar) == null)
		{
			return;
		}
		if (!Mathf.Approximately(Master.Use.CCDH(this.num_mychar).bioreg, 1f))
		{
			Master.Use.CCDH(this.num_mychar).GetBuff(0x12, 1);
			if (this.AI_state != AIState.Attack)
			{
				this.GotoMove(2);
			}
		}
	}

	public void ZombieRangeDeBuff()
	{
		if (Master.Use.CCD(this.num_mychar) == null)
		{
			return;
		}
		if (!Mathf.Approximately(Master.Use.CCDH(this.num_mychar).bioreg, 1f))
		{
			Master.Use.CCDH(this.num_mychar).GetBuff(0x11, 1);
			// After buff 0x11, a further 9% roll (91–99) also applies buff 0xD with a value of 5.
			if (UnityEngine.Random.Range(0, 100) > 90)
			{
				Master.Use.CCDH(this.num_mychar).GetBuff(0xD, 5);
			}
		}
	}
}
