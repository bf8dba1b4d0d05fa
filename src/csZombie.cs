/*
 * Drives a zombie's AI on top of csHuman. Update checks the flat distance to the player every 0.51
 * seconds, and while the player is within 40 units it runs AIActiveUpdate every frame.
 * AIActiveUpdate is a timer-driven state machine over AIState: it wanders, rests, spots hostiles
 * with overlap-sphere and raycast scans, chases, attacks, sidesteps and flees, then hands movement
 * and animation to base.Update. The timing_* fields count Time.deltaTime up to the matching time_*
 * limits, and a state change resets them on the next active frame. SetCharNum fills the variant
 * flags, spawn point and hostile tag list that the scans and hit reactions read, and incoming hits
 * and noises arrive as object[] payloads that push the machine into detection or attack.
 */
using System;
using System.Collections.Generic;
using Pathfinding;
using UnityEngine;

public class csZombie : csHuman
{
	/// <summary>
	/// Sight distance used by the scans as both the sphere's radius and its forward offset. The
	/// base value per state is raised by mist, then compressed. In Search with MistInten returning
	/// 0, 12 becomes 12*0.65+1 = 8.8; if it returned 1, 12*1.7 = 20.4 becomes 14.26. States not
	/// listed keep 0 and give a radius of 1.
	/// </summary>
	private float dis_search
	{
		get
		{
			float dis_sight = 0f;
			switch (AI_state)
			{
			case AIState.Rest:
				dis_sight = 4f;
				break;
			case AIState.Sit:
				dis_sight = 4f;
				break;
			case AIState.ObjSearch:
				dis_sight = 7f;
				break;
			case AIState.ObjActive:
				dis_sight = 7f;
				break;
			case AIState.Search:
				dis_sight = 12f;
				break;
			case AIState.SearchMove:
				dis_sight = 9f;
				break;
			case AIState.Detect:
				dis_sight = 9f;
				break;
			case AIState.DetectMove:
				dis_sight = 9f;
				break;
			case AIState.DetectInPos:
				dis_sight = 12f;
				break;
			}
			dis_sight *= 1f + 0.7f * Master.Use.GetEI().MistInten(Master.Use.GetEI().miststate);
			dis_sight = dis_sight * 0.65f + 1f;
			return dis_sight;
		}
	}

	protected override void Awake()
	{
		base.Awake();
	}

	protected override void Start()
	{
		base.Start();
	}

	private void SetLifeStateOption()
	{
		SetLifeState();
	}

	/// <summary>
	/// Sets this zombie up for a character id. CCDH(num_mychar).index picks the variant: 25-30 is a
	/// bomber tinted red, 31-35 or 40 is big with no close-attack distance, and 36-39 is ranged,
	/// tinted green with its head particle effect cached. Stamina is filled, the spawn point is
	/// saved and the hostile tag list is built.
	/// </summary>
	private void SetCharNum(string num_init)
	{
		num_mychar = num_init;
		Reset();
		ok_bomber = false;
		if (Master.Use.CCDH(num_mychar).index >= 25 && Master.Use.CCDH(num_mychar).index <= 30)
		{
			ok_bomber = true;
		}
		ok_big = false;
		if (Master.Use.CCDH(num_mychar).index >= 31 && Master.Use.CCDH(num_mychar).index <= 35)
		{
			ok_big = true;
			dis_attackclose = 0f;
		}
		else if (Master.Use.CCDH(num_mychar).index == 40)
		{
			ok_big = true;
			dis_attackclose = 0f;
		}
		ok_range = false;
		if (Master.Use.CCDH(num_mychar).index >= 36 && Master.Use.CCDH(num_mychar).index <= 39)
		{
			ok_range = true;
		}
		if (ok_bomber)
		{
			for (int i = 0; i < this_ren.materials.Length; i++)
			{
				this_ren.materials[i].color = new Color(1f, 0.25f, 0.25f);
			}
		}
		if (ok_range)
		{
			for (int j = 0; j < this_ren.materials.Length; j++)
			{
				this_ren.materials[j].color = new Color(0.25f, 1f, 0.25f);
			}
			// The effect is found by a fixed bone path under the first child of CharacterObj; if
			// the model lacks that hierarchy, Find returns null and the GetComponent call throws.
			eff_zombierange = tr_this.Find("CharacterObj").transform.GetChild(0).Find("Hips_jnt/Spine_jnt/Spine_jnt 1/Chest_jnt/Neck_jnt/Head_jnt/ZombieRange_Eff").GetComponent<ParticleSystem>();
		}
		Master.Use.CCDH(num_mychar).steminahungry = Master.Use.CCDH(num_mychar).steminamax;
		Master.Use.CCDH(num_mychar).stemina = Master.Use.CCDH(num_mychar).steminamax;
		SetLifeState();
		name_bank = Master.Use.ItemBankName(1, num_mychar, 0);
		// vec_first keeps the spawn point, which GotoMove(5) walks back to.
		vec_first = tr_this.position;
		WeaponGen();
		SetFlash();
		list_hit.Add("PLAYER");
		list_hit.Add("NORMAL");
		// Random.Range(0,100) > 80 is true for 81 to 99, so about 19% of zombies also target
		// ZOMBIE-tagged objects.
		if (UnityEngine.Random.Range(0, 100) > 80)
		{
			list_hit.Add("ZOMBIE");
		}
		list_hit.Add("SOLDIER");
		list_hit.Add("OUTLAW");
		list_hit.Add("TRADER");
		ItemArray();
		// Character id "1" never starts the PosCheck_Co coroutine.
		if (num_mychar != "1")
		{
			StartCoroutine("PosCheck_Co");
		}
		SetOutline(false, 0);
	}

	private void SetActive()
	{
		ok_move = true;
	}

	/// <summary>
	/// Throttles the player distance check to once every 0.51 seconds, using only the XZ plane.
	/// Within range, the AI, the pathfinding Seeker, path smoothing and full animation are switched
	/// on. Out of range they are switched off and the Animator is fully culled, so a distant zombie
	/// does almost no work.
	/// </summary>
	public override void Update()
	{
		if (csManager.obj_player != null)
		{
			timing_player += Time.deltaTime;
			if (timing_player > 0.51f)
			{
				timing_player = 0f;
				vec_thispos = tr_this.position;
				vec_thispos.y = 0f;
				vec_player = csManager.tr_player.position;
				vec_player.y = 0f;
				dis_player = Vector3.Distance(vec_player, vec_thispos);
				// Example: a player 39.9 units away wakes the zombie, while one at exactly 40
				// leaves it asleep.
				if (dis_player < 40f)
				{
					if (!ok_move)
					{
						ok_move = true;
						ani_this.cullingMode = AnimatorCullingMode.AlwaysAnimate;
						seeker.enabled = true;
						GetComponent<SimpleSmoothModifier>().enabled = true;
					}
				}
				else if (ok_move)
				{
					ok_move = false;
					ani_this.cullingMode = AnimatorCullingMode.CullCompletely;
					seeker.enabled = false;
					GetComponent<SimpleSmoothModifier>().enabled = false;
				}
			}
		}
		// ok_move gates everything, including base.Update, which only AIActiveUpdate calls.
		if (ok_move)
		{
			AIActiveUpdate();
		}
	}

	/// <summary>
	/// Runs one frame of the state machine in this order: check the target, stop if dead or busy,
	/// detect a state change, run the current state's timers, then let base.Update move and
	/// animate. Last, it copies a freshly computed path's end point into target.
	/// </summary>
	private void AIActiveUpdate()
	{
		if (AI_state == AIState.Attack || AI_state == AIState.AttackDetour || AI_state == AIState.ObjActive)
		{
			// The target is dropped if it no longer exists, if its tag is in list_hitall and its
			// CapsuleCollider is disabled, or, for any other object, if it is inactive. The zombie
			// then falls back to DetectInPos; during Delay only the follow-up action is queued, so
			// the running action can finish.
			bool ok_targetvalid = true;
			if (obj_target == null)
			{
				ok_targetvalid = false;
			}
			else if (list_hitall.Contains(obj_target.tag))
			{
				if (!obj_target.GetComponent<CapsuleCollider>().enabled)
				{
					ok_targetvalid = false;
				}
			}
			else if (!obj_target.activeSelf)
			{
				ok_targetvalid = false;
			}
			if (!ok_targetvalid)
			{
				obj_target = null;
				AI_state = AIState.DetectInPos;
				if (this_action != ActionState.Delay)
				{
					this_action = ActionState.Idle;
					this_actionbefore = ActionState.Idle;
					this_actionnext = ActionState.Idle;
					time_ai = UnityEngine.Random.Range(6f, 12f);
					time_searchrot = UnityEngine.Random.Range(1.5f, 3f);
				}
				else
				{
					this_actionnext = ActionState.Idle;
				}
			}
		}
		// This return also skips base.Update and path polling for the frame.
		if (this_action == ActionState.Dead || this_action == ActionState.NoAction || this_action == ActionState.Delay)
		{
			return;
		}
		// Catches any state change made since the last active frame. Leaving Sit or Fear plays the
		// matching get-up, and all four timers restart so the new state counts from zero.
		if (AI_state != AI_statecheck)
		{
			if (AI_statecheck == AIState.Sit)
			{
				AISitDownUp();
			}
			if (AI_statecheck == AIState.Fear)
			{
				AIFearDownUp();
			}
			AI_statecheck = AI_state;
			timing_searchtarget = 0f;
			timing_ai = 0f;
			timing_searchrot = 0f;
			timing_noattack = 0f;
		}
		switch (AI_state)
		{
		// Choice resolves in a single frame from a roll of 0-99. Below 40 (40%) it rests, or
		// searches if a bomber; 40-84 (45%) it searches on foot; 85-99 (15%) it wanders 5-15 units
		// ahead with GotoMove(2). If a big zombie's GMI() map lacks key "501055", that last branch
		// does nothing and the roll repeats next frame.
		case AIState.Choice:
		{
			int num_roll = UnityEngine.Random.Range(0, 100);
			if (num_roll < 40)
			{
				if (ok_bomber)
				{
					AI_state = AIState.Search;
					time_ai = UnityEngine.Random.Range(15f, 30f);
					time_searchrot = UnityEngine.Random.Range(8f, 15f);
					this_action = ActionState.Walk;
					ani_this.SetInteger("Animation_int", 0);
				}
				else
				{
					this_action = ActionState.Idle;
					AI_state = AIState.Rest;
					time_ai = UnityEngine.Random.Range(15f, 30f);
					ani_this.SetInteger("Animation_int", 1);
				}
			}
			else if (num_roll < 85)
			{
				AI_state = AIState.Search;
				time_ai = UnityEngine.Random.Range(15f, 30f);
				time_searchrot = UnityEngine.Random.Range(8f, 15f);
				this_action = ActionState.Walk;
				ani_this.SetInteger("Animation_int", 0);
			}
			else
			{
				if (!ok_big)
				{
					GotoMove(2);
					if (ok_bomber)
					{
						this_action = ActionState.Walk;
					}
					else if (UnityEngine.Random.Range(0, 20) > 16)
					{
						this_action = ActionState.Run;
					}
					else
					{
						this_action = ActionState.Walk;
					}
					time_ai = UnityEngine.Random.Range(15f, 30f);
					AI_state = AIState.SearchMove;
					ani_this.SetInteger("Animation_int", 0);
				}
				else if (Master.Use.GMI().ContainsKey("501055"))
				{
					GotoMove(2);
					if (ok_bomber)
					{
						this_action = ActionState.Walk;
					}
					else if (UnityEngine.Random.Range(0, 20) > 16)
					{
						this_action = ActionState.Run;
					}
					else
					{
						this_action = ActionState.Walk;
					}
					time_ai = UnityEngine.Random.Range(15f, 30f);
					AI_state = AIState.SearchMove;
					ani_this.SetInteger("Animation_int", 0);
				}
			}
			break;
		}
		case AIState.Rest:
			if (AI_state != AIState.Rest)
			{
				break;
			}
			if (timing_ai >= time_ai)
			{
				ani_this.SetInteger("Animation_int", 0);
				AI_state = AIState.Choice;
			}
			else
			{
				timing_ai += Time.deltaTime;
			}
			break;
		case AIState.Search:
		{
			// Search turns by taking a 1-unit step, mostly sideways or backward, with GotoMove(1).
			// The first turn waits 8-15 seconds from Choice; later turns wait 5-8 seconds.
			if (timing_searchrot >= time_searchrot)
			{
				time_searchrot = UnityEngine.Random.Range(5f, 8f);
				timing_searchrot = 0f;
				GotoMove(1);
				this_action = ActionState.Walk;
			}
			else
			{
				timing_searchrot += Time.deltaTime;
			}
			if (timing_searchtarget >= time_searchtarget)
			{
				timing_searchtarget = 0f;
				ActiveSearch();
			}
			else
			{
				timing_searchtarget += Time.deltaTime;
			}
			// ActiveSearch may already have switched to Detect; breaking here stops this state's
			// timeout from advancing against the new state.
			if (AI_state != AIState.Search)
			{
				break;
			}
			if (timing_ai >= time_ai)
			{
				AI_state = AIState.Choice;
			}
			else
			{
				timing_ai += Time.deltaTime;
			}
			break;
		}
		case AIState.SearchMove:
		{
			if (timing_searchtarget >= time_searchtarget)
			{
				timing_searchtarget = 0f;
				ActiveSearch();
			}
			else
			{
				timing_searchtarget += Time.deltaTime;
			}
			if (AI_state != AIState.SearchMove)
			{
				break;
			}
			// 0.36 units is the arrival radius every move-to-point state uses. At the end of the
			// previous frame, target may have been replaced by the path's last point.
			if (Vector3.Distance(tr_this.position, target) < 0.36f)
			{
				// The timers restart next frame through the change check, which gives a shorter
				// 10-15 second search at the destination.
				AI_state = AIState.Search;
				time_ai = UnityEngine.Random.Range(10f, 15f);
				time_searchrot = UnityEngine.Random.Range(3f, 5f);
			}
			if (timing_ai >= time_ai)
			{
				AI_state = AIState.Choice;
			}
			else
			{
				timing_ai += Time.deltaTime;
			}
			break;
		}
		// Detect waits in place for time_ai (0.5-3 s after ActiveSearch, 0.5-1 s after a noise)
		// while scanning for a visible hostile. If none turns up, it heads to vec_next. Bombers
		// always run; others run 15% of the time, except big ones, which walk unless the GMI() key
		// is present.
		case AIState.Detect:
		{
			if (timing_searchtarget >= time_searchtarget)
			{
				timing_searchtarget = 0f;
				ActiveSearchDetect();
			}
			else
			{
				timing_searchtarget += Time.deltaTime;
			}
			if (AI_state != AIState.Detect)
			{
				break;
			}
			if (timing_ai >= time_ai)
			{
				time_ai = UnityEngine.Random.Range(10f, 15f);
				AI_state = AIState.DetectMove;
				GotoMove(3);
				if (!ok_bomber)
				{
					if (!ok_big)
					{
						if (UnityEngine.Random.Range(0, 20) > 16)
						{
							this_action = ActionState.Run;
						}
						else
						{
							this_action = ActionState.Walk;
						}
					}
					else if (Master.Use.GMI().ContainsKey("501055"))
					{
						if (UnityEngine.Random.Range(0, 20) > 16)
						{
							this_action = ActionState.Run;
						}
						else
						{
							this_action = ActionState.Walk;
						}
					}
					else
					{
						this_action = ActionState.Walk;
					}
				}
				else
				{
					this_action = ActionState.Run;
				}
			}
			else
			{
				timing_ai += Time.deltaTime;
			}
			break;
		}
		case AIState.DetectMove:
		{
			if (timing_searchtarget >= time_searchtarget)
			{
				timing_searchtarget = 0f;
				ActiveSearchDetect();
				timing_input = 0f;
			}
			else
			{
				timing_searchtarget += Time.deltaTime;
			}
			if (AI_state != AIState.DetectMove)
			{
				break;
			}
			// Reaching the spot switches to looking around there. Running out of time instead
			// drops back to Detect, which waits and then tries to move again.
			if (Vector3.Distance(tr_this.position, target) < 0.36f)
			{
				AI_state = AIState.DetectInPos;
				time_ai = UnityEngine.Random.Range(6f, 12f);
				time_searchrot = UnityEngine.Random.Range(1.5f, 3f);
			}
			if (timing_ai >= time_ai)
			{
				AI_state = AIState.Detect;
			}
			else
			{
				timing_ai += Time.deltaTime;
			}
			break;
		}
		// DetectInPos looks around with 1-unit turns every 1.5-3 seconds. If its 6-12 seconds end
		// with no sighting, the zombie puts its weapon away and walks back to vec_before, where it
		// first noticed something, in SearchMove.
		case AIState.DetectInPos:
		{
			if (timing_searchrot >= time_searchrot)
			{
				time_searchrot = UnityEngine.Random.Range(1.5f, 3f);
				timing_searchrot = 0f;
				GotoMove(1);
				this_action = ActionState.Walk;
			}
			else
			{
				timing_searchrot += Time.deltaTime;
			}
			if (timing_searchtarget >= time_searchtarget)
			{
				timing_searchtarget = 0f;
				ActiveSearchDetect();
				timing_input = 0f;
			}
			else
			{
				timing_searchtarget += Time.deltaTime;
			}
			if (AI_state != AIState.DetectInPos)
			{
				break;
			}
			if (timing_ai >= time_ai)
			{
				target = vec_before;
				GotoMove(4);
				this_action = ActionState.Walk;
				WeaponInput();
				AI_state = AIState.SearchMove;
			}
			else
			{
				timing_ai += Time.deltaTime;
			}
			break;
		}
		case AIState.Attack:
		{
			// Resetting to 0.05 instead of 0 shortens every following interval. With
			// time_searchtarget at 0.2, line of sight is checked again after 0.15 seconds of
			// accumulated time.
			if (timing_searchtarget >= time_searchtarget)
			{
				timing_searchtarget = 0.05f;
				ActiveSearchAttack();
			}
			else
			{
				timing_searchtarget += Time.deltaTime;
			}
			if (AI_state != AIState.Attack)
			{
				break;
			}
			// Rescanning can switch to a nearer visible hostile, and that calls WeaponReady again.
			if (timing_searchrot >= time_searchrot)
			{
				time_searchrot = UnityEngine.Random.Range(0.5f, 1f);
				ActiveSearchDetect();
			}
			else
			{
				timing_searchrot += Time.deltaTime;
			}
			// While the weapon is actually attacking, the no-attack clock stays at zero.
			// Otherwise, after time_noattack (8-12 s), the zombie sidesteps 4-6 units with
			// GotoMove(6) at its saved pace, then engages again 1.5-2 seconds later.
			if (this_actionsub == ActionStateSub.AttackWeapon)
			{
				timing_noattack = 0f;
				break;
			}
			timing_noattack += Time.deltaTime;
			if (timing_noattack >= time_noattack)
			{
				timing_noattack = 0f;
				AI_state = AIState.AttackDetour;
				this_action = this_actionbefore;
				time_ai = UnityEngine.Random.Range(1.5f, 2f);
				GotoMove(6);
			}
			break;
		}
		case AIState.AttackDetour:
			if (timing_searchrot >= time_searchrot)
			{
				time_searchrot = UnityEngine.Random.Range(0.5f, 1f);
				ActiveSearchDetect();
			}
			else
			{
				timing_searchrot += Time.deltaTime;
			}
			if (AI_state != AIState.AttackDetour)
			{
				break;
			}
			if (timing_ai >= time_ai)
			{
				// obj_target is non-null here, because the check at the top of AIActiveUpdate
				// would have left AttackDetour if it were missing.
				WeaponReady(obj_target);
				AI_state = AIState.Attack;
				break;
			}
			timing_ai += Time.deltaTime;
			break;
		case AIState.RunAway:
			// On reaching the flee point, the zombie enters Fear for 5-10 seconds. AI_statecheck
			// is set directly, so the change check neither resets timers nor replays the
			// animation; AIFearDownUp is called here instead, and the change check calls it again
			// when Fear ends.
			if (Vector3.Distance(tr_this.position, target) < 0.36f)
			{
				AI_state = AIState.Fear;
				AI_statecheck = AIState.Fear;
				time_ai = 0f;
				time_ai = UnityEngine.Random.Range(5f, 10f);
				AIFearDownUp();
			}
			else if (this_action != ActionState.Run || this_action != ActionState.Walk)
			{
				this_action = this_actionnext;
			}
			break;
		// When Fear runs out, the zombie looks around where it stands.
		case AIState.Fear:
			if (timing_ai >= time_ai)
			{
				AI_state = AIState.DetectInPos;
				time_ai = UnityEngine.Random.Range(6f, 12f);
				time_searchrot = UnityEngine.Random.Range(1.5f, 3f);
			}
			else
			{
				timing_ai += Time.deltaTime;
			}
			break;
		}
		// csHuman's movement, actions and animation run after the state machine, so they act on
		// this frame's decisions.
		base.Update();
		// When a new path is ready, its last position replaces target, so the 0.36 arrival checks
		// measure against where the path really ends.
		if (GetNewPath())
		{
			target = GetLastPosition();
		}
	}

	/// <summary>
	/// Rolls whether to flee. Life at or below 20% of its max gives a 25% chance (roll 75-99), and
	/// mental at or below 10% gives a 50% chance; the two roll separately. Example: with lifemax
	/// 100, life 20 qualifies and life 21 does not.
	/// </summary>
	private void AIRunAwayCheck()
	{
		bool ok_runaway = false;
		if ((float)Master.Use.CCDH(num_mychar).life <= (float)Master.Use.CCDH(num_mychar).lifemax * 0.2f && UnityEngine.Random.Range(0, 100) >= 75)
		{
			ok_runaway = true;
		}
		if ((float)Master.Use.CCDH(num_mychar).mental <= (float)Master.Use.CCDH(num_mychar).mentalmax * 0.1f && UnityEngine.Random.Range(0, 100) >= 50)
		{
			ok_runaway = true;
		}
		if (ok_runaway)
		{
			AIRunAway();
		}
	}

	/// <summary>
	/// Fleeing picks a point 15-20 units roughly behind (GotoMove(7)), puts the weapon away and
	/// drops the target. It sets Run in all three action slots, so no queued action changes the
	/// pace.
	/// </summary>
	private void AIRunAway()
	{
		GotoMove(7);
		WeaponInput();
		obj_target = null;
		time_ai = UnityEngine.Random.Range(10f, 15f);
		AI_state = AIState.RunAway;
		this_action = ActionState.Run;
		this_actionbefore = ActionState.Run;
		this_actionnext = ActionState.Run;
		ani_this.SetInteger("Animation_int", 0);
	}

	/// <summary>
	/// Before the base class's SitDownUp runs, a zombie that isn't sitting cancels any weapon
	/// action, stops object coroutines and drops its target. During Melee or Gun, obj_target must
	/// be set, because it is sent DeActiveTarget.
	/// </summary>
	private void AISitDownUp()
	{
		if (this_action != ActionState.Dead && this_action != ActionState.NoAction && this_action != ActionState.Delay)
		{
			if (this_action != ActionState.Sit)
			{
				if (this_action == ActionState.Melee || this_action == ActionState.Gun)
				{
					this_actionsub = ActionStateSub.ReadyWeapon;
					obj_target.SendMessage("DeActiveTarget");
				}
				else if (this_action == ActionState.ActiveObj || this_action == ActionState.DropObj)
				{
					StopCoroutineD("ActiveObj_Co");
					StopCoroutineD("DropObj_Co");
				}
				obj_target = null;
			}
			SitDownUp();
		}
	}

	/// <summary>
	/// Does the same cleanup as AISitDownUp, then calls FearDownUp.
	/// </summary>
	private void AIFearDownUp()
	{
		if (this_action != ActionState.Dead && this_action != ActionState.NoAction && this_action != ActionState.Delay)
		{
			if (this_action != ActionState.Sit)
			{
				if (this_action == ActionState.Melee || this_action == ActionState.Gun)
				{
					this_actionsub = ActionStateSub.ReadyWeapon;
					obj_target.SendMessage("DeActiveTarget");
				}
				else if (this_action == ActionState.ActiveObj || this_action == ActionState.DropObj)
				{
					StopCoroutineD("ActiveObj_Co");
					StopCoroutineD("DropObj_Co");
				}
				obj_target = null;
			}
			FearDownUp();
		}
	}

	/// <summary>
	/// Picks a destination by mode and starts a path to it. Directions go through
	/// TransformDirection, so x is sideways and z is forward relative to facing. Modes 3, 4 and 5
	/// use vec_next, vec_before and vec_first, and mode 8 moves 15-25 units straight away from
	/// target. Any other number leaves vec_move at zero, which sends the zombie to the world
	/// origin.
	/// </summary>
	private void GotoMove(int num_state)
	{
		float num_randomx = 0f;
		float num_randomz = 0f;
		float dis_move = 0f;
		var vec_gotodir = Vector3.zero;
		var vec_move = Vector3.zero;
		switch (num_state)
		{
		case 1:
			// The loop retries until the sideways part is at least 0.2 (about 20% of draws are
			// rejected), so a turn is never straight back. A z of at most 0.3 keeps the step
			// behind or beside the zombie.
			do
			{
				num_randomx = UnityEngine.Random.Range(-1f, 1f);
				num_randomz = UnityEngine.Random.Range(-1f, 0.3f);
			}
			while (Mathf.Abs(num_randomx) < 0.2f);
			dis_move = 1f;
			vec_gotodir = tr_this.TransformDirection(new Vector3(num_randomx, 0f, num_randomz).normalized);
			vec_move = tr_this.position + vec_gotodir * dis_move;
			break;
		case 2:
			// Wander picks a forward-biased direction (z from -0.2 to 1) with sideways spread,
			// 5-15 units away.
			do
			{
				num_randomx = UnityEngine.Random.Range(-1f, 1f);
				num_randomz = UnityEngine.Random.Range(-0.2f, 1f);
			}
			while (Mathf.Abs(num_randomx) < 0.2f);
			dis_move = UnityEngine.Random.Range(5f, 15f);
			vec_gotodir = tr_this.TransformDirection(new Vector3(num_randomx, 0f, num_randomz).normalized);
			vec_move = tr_this.position + vec_gotodir * dis_move;
			break;
		case 3:
			vec_move = vec_next;
			break;
		case 4:
			vec_move = vec_before;
			break;
		case 5:
			vec_move = vec_first;
			break;
		case 6:
			// Detour requires the sideways part to exceed 0.5 in size, so the 4-6 unit step goes
			// mostly left or right of the facing.
			do
			{
				num_randomx = UnityEngine.Random.Range(-1f, 1f);
				num_randomz = UnityEngine.Random.Range(-0.2f, 0.5f);
			}
			while (Mathf.Abs(num_randomx) <= 0.5f);
			dis_move = UnityEngine.Random.Range(4f, 6f);
			vec_gotodir = tr_this.TransformDirection(new Vector3(num_randomx, 0f, num_randomz).normalized);
			vec_move = tr_this.position + vec_gotodir * dis_move;
			break;
		case 7:
			// Flee keeps the sideways part at most 0.3 and z from -1 to -0.7, so the point is
			// almost straight behind. Example: x 0.1 and z -0.9 normalize to about (0.11, 0,
			// -0.99); at 18 units that is 2 units aside and 17.9 back.
			do
			{
				num_randomx = UnityEngine.Random.Range(-1f, 1f);
				num_randomz = UnityEngine.Random.Range(-1f, -0.7f);
			}
			while (Mathf.Abs(num_randomx) > 0.3f);
			dis_move = UnityEngine.Random.Range(15f, 20f);
			vec_gotodir = tr_this.TransformDirection(new Vector3(num_randomx, 0f, num_randomz).normalized);
			vec_move = tr_this.position + vec_gotodir * dis_move;
			break;
		case 8:
			vec_gotodir = (tr_this.position - target).normalized;
			dis_move = UnityEngine.Random.Range(15f, 25f);
			vec_move = tr_this.position + vec_gotodir * dis_move;
			break;
		}
		// The target-check and moving timers are cleared with every new path, so the base class
		// times each destination from zero.
		target = vec_move;
		SearchPath();
		timing_targetcheck = 0f;
		timing_nowmoving = 0f;
	}

	/// <summary>
	/// Searches a sphere whose center is dis_search ahead of a point 2 units above the feet, with
	/// radius dis_search. The sphere runs from that eye point out to twice the sight distance, so
	/// with dis_search 8.8 it reaches 17.6 units ahead.
	/// </summary>
	private void ActiveSearchObj()
	{
		var pos = tr_this.position;
		pos.y += 2f;
		var vec_heading = tr_this.TransformDirection(Vector3.forward);
		var cols_found = Physics.OverlapSphere(pos + vec_heading * dis_search, dis_search, 12288);
		var list_tempobj = new List<GameObject>();
		// A linear scan reduces colliders to distinct GameObjects and leaves out the zombie
		// itself, so an object with several colliders counts once.
		for (int i = 0; i < cols_found.Length; i++)
		{
			var obj_temp = cols_found[i].gameObject;
			bool ok_add = true;
			if (obj_temp != obj_this)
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
		if (list_tempobj.Count <= 0)
		{
			return;
		}
		var list_visible = new List<GameObject>();
		RaycastHit hitinfo;
		var vec_dir = Vector3.zero;
		// An object is visible if a ray toward it hits nothing within 25 units on the blocking
		// mask, or hits only beyond the object. The distance is measured from the feet, but the
		// ray starts at the raised point.
		for (int k = 0; k < list_tempobj.Count; k++)
		{
			float temp_dis = Vector3.Distance(tr_this.position, list_tempobj[k].transform.position);
			vec_dir = (list_tempobj[k].transform.position - pos).normalized;
			if (Physics.Raycast(pos, vec_dir, out hitinfo, 25f, 1024))
			{
				if (temp_dis < hitinfo.distance)
				{
					list_visible.Add(list_tempobj[k]);
				}
			}
			else
			{
				list_visible.Add(list_tempobj[k]);
			}
		}
		if (list_visible.Count <= 0)
		{
			return;
		}
		// A random visible object is picked. ACTIVEBOX aims at its child named Front; DROPOBJ aims
		// at its position and keeps it as obj_target only 19% of the time. Any other tag leaves
		// target unchanged, and the state still becomes ObjActive.
		int num_pick = UnityEngine.Random.Range(0, list_visible.Count);
		string text_tag = list_visible[num_pick].tag;
		switch (text_tag)
		{
		case "ACTIVEBOX":
			target = list_visible[num_pick].transform.Find("Front").position;
			obj_target = list_visible[num_pick];
			break;
		case "DROPOBJ":
			target = list_visible[num_pick].transform.position;
			if (UnityEngine.Random.Range(0, 100) > 80)
			{
				obj_target = list_visible[num_pick];
			}
			break;
		}
		vec_next = target;
		// vec_before saves where the zombie stood; GotoMove(4) returns there.
		vec_before = tr_this.position;
		AI_state = AIState.ObjActive;
		this_action = ActionState.Walk;
		time_ai = UnityEngine.Random.Range(2f, 3f);
		GotoMove(3);
	}

	/// <summary>
	/// Uses the same sphere and visibility test as ActiveSearchObj, but on the character mask and
	/// keeping only tags in list_hit. The nearest visible hostile becomes target and vec_next, and
	/// the zombie waits in Detect for 0.5-3 seconds before closing in. If nothing is found, the
	/// state is left alone.
	/// </summary>
	private void ActiveSearch()
	{
		var pos = tr_this.position;
		pos.y += 2f;
		var vec_heading = tr_this.TransformDirection(Vector3.forward);
		var cols_found = Physics.OverlapSphere(pos + vec_heading * dis_search, dis_search, 2048);
		var list_tempobj = new List<GameObject>();
		for (int i = 0; i < cols_found.Length; i++)
		{
			var obj_temp = cols_found[i].gameObject;
			bool ok_add = true;
			if (obj_temp != obj_this)
			{
				if (list_hit.Contains(obj_temp.tag))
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
		if (list_tempobj.Count <= 0)
		{
			return;
		}
		var list_visible = new List<GameObject>();
		RaycastHit hitinfo;
		var vec_dir = Vector3.zero;
		for (int k = 0; k < list_tempobj.Count; k++)
		{
			float temp_dis = Vector3.Distance(tr_this.position, list_tempobj[k].transform.position);
			vec_dir = (list_tempobj[k].transform.position - pos).normalized;
			if (Physics.Raycast(pos, vec_dir, out hitinfo, 25f, 1024))
			{
				if (temp_dis < hitinfo.distance)
				{
					list_visible.Add(list_tempobj[k]);
				}
			}
			else
			{
				list_visible.Add(list_tempobj[k]);
			}
		}
		if (list_visible.Count <= 0)
		{
			return;
		}
		// Finds the nearest by sorting the distances and mapping the smallest back through a
		// dictionary keyed by distance. Two candidates at exactly the same distance share one key,
		// and the later index wins.
		var list_dis = new List<float>();
		var dic_dis = new Dictionary<float, int>();
		for (int l = 0; l < list_visible.Count; l++)
		{
			float dis_visible = Vector3.Distance(tr_this.position, list_visible[l].transform.position);
			list_dis.Add(dis_visible);
			dic_dis[dis_visible] = l;
		}
		list_dis.Sort();
		int num_nearest = dic_dis[list_dis[0]];
		target = list_visible[num_nearest].transform.position;
		vec_next = list_visible[num_nearest].transform.position;
		vec_before = tr_this.position;
		AI_state = AIState.Detect;
		time_ai = UnityEngine.Random.Range(0.5f, 3f);
		this_action = ActionState.Idle;
		ani_this.SetInteger("Animation_int", 0);
	}

	/// <summary>
	/// Runs the same scan as ActiveSearch but goes straight to Attack on the nearest visible
	/// hostile. A new target resets the retarget and no-attack limits and readies the weapon; the
	/// same target just stays in Attack. If nothing is visible, the state is left as it is, and
	/// callers check that to pick a fallback.
	/// </summary>
	private void ActiveSearchDetect()
	{
		var pos = tr_this.position;
		pos.y += 2f;
		var vec_heading = tr_this.TransformDirection(Vector3.forward);
		var cols_found = Physics.OverlapSphere(pos + vec_heading * dis_search, dis_search, 2048);
		var list_tempobj = new List<GameObject>();
		for (int i = 0; i < cols_found.Length; i++)
		{
			var obj_temp = cols_found[i].gameObject;
			bool ok_add = true;
			if (obj_temp != obj_this)
			{
				if (list_hit.Contains(obj_temp.tag))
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
		if (list_tempobj.Count <= 0)
		{
			return;
		}
		var list_visible = new List<GameObject>();
		RaycastHit hitinfo;
		var vec_dir = Vector3.zero;
		for (int k = 0; k < list_tempobj.Count; k++)
		{
			float temp_dis = Vector3.Distance(tr_this.position, list_tempobj[k].transform.position);
			vec_dir = (list_tempobj[k].transform.position - pos).normalized;
			if (Physics.Raycast(pos, vec_dir, out hitinfo, 25f, 1024))
			{
				if (temp_dis < hitinfo.distance)
				{
					list_visible.Add(list_tempobj[k]);
				}
			}
			else
			{
				list_visible.Add(list_tempobj[k]);
			}
		}
		if (list_visible.Count <= 0)
		{
			return;
		}
		var list_dis = new List<float>();
		var dic_dis = new Dictionary<float, int>();
		for (int l = 0; l < list_visible.Count; l++)
		{
			float dis_visible = Vector3.Distance(tr_this.position, list_visible[l].transform.position);
			list_dis.Add(dis_visible);
			dic_dis[dis_visible] = l;
		}
		list_dis.Sort();
		int num_nearest = dic_dis[list_dis[0]];
		if (obj_target != list_visible[num_nearest])
		{
			obj_target = list_visible[num_nearest];
			target = obj_target.transform.position;
			vec_next = obj_target.transform.position;
			vec_before = tr_this.position;
			AI_state = AIState.Attack;
			time_searchrot = UnityEngine.Random.Range(0.5f, 1f);
			time_noattack = UnityEngine.Random.Range(8f, 12f);
			WeaponReady(list_visible[num_nearest]);
			ani_this.SetInteger("Animation_int", 0);
		}
		else
		{
			AI_state = AIState.Attack;
		}
	}

	/// <summary>
	/// Prepares to fight obj_temp. The current pace is saved in this_actionbefore, with Idle
	/// counted as Walk, so a detour can resume it. A non-ranged zombie takes its action from weapon
	/// slot 0's type: 2 means Gun and 1, 3 or 4 mean Melee; any other type leaves this_action as it
	/// was. Ranged zombies always use Gun, with fixed animator values and a fire-rate timer of
	/// zero.
	/// </summary>
	private void WeaponReady(GameObject obj_temp)
	{
		if (this_action == ActionState.Idle || this_action == ActionState.Walk)
		{
			this_actionbefore = ActionState.Walk;
		}
		else if (this_action == ActionState.Run)
		{
			this_actionbefore = ActionState.Run;
		}
		if (!ok_range)
		{
			string num_weaponitem = Master.Use.CCDH(num_mychar).weaponslot[0];
			switch (Master.Use.GIDW(num_weaponitem).type)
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
			// The shot counter and fire-rate timer reset only when entering ReadyWeapon, so a
			// retarget in the middle of a fight keeps its rhythm.
			if (this_actionsub != ActionStateSub.ReadyWeapon)
			{
				num_shoot = 0;
				this_actionsub = ActionStateSub.ReadyWeapon;
				timing_output = 0f;
				timing_rof = Master.Use.GIDW(num_weaponitem).rof;
			}
			if (!ok_weapon)
			{
				num_shoot = 0;
				timing_rof = Master.Use.GIDW(num_weaponitem).rof;
				timing_output = 0f;
				WeaponOutput();
			}
			ani_this.SetInteger("Animation_int", 0);
			ani_this.SetInteger("WeaponType_i", Master.Use.GIDW(num_weaponitem).type);
			ani_this.SetInteger("WeaponLowType_i", Master.Use.GIDW(num_weaponitem).lowtype);
			ani_this.SetInteger("MovingState", 0);
			obj_target = obj_temp;
			target = obj_target.transform.position;
			SearchPath();
		}
		else
		{
			this_action = ActionState.Gun;
			this_actionsub = ActionStateSub.ReadyWeapon;
			timing_rof = 0f;
			ok_weaponrof = true;
			ok_weapon = true;
			ani_this.SetInteger("Animation_int", 0);
			ani_this.SetInteger("WeaponType_i", 4);
			ani_this.SetInteger("WeaponLowType_i", 14);
			ani_this.SetInteger("MovingState", 0);
			obj_target = obj_temp;
			target = obj_target.transform.position;
			SearchPath();
		}
	}

	/// <summary>
	/// Runs at each scan interval during Attack, and starts with a leash. Once the zombie is 35-60
	/// units from vec_before (rolled on every call), a roll above 65 (34%) makes it give up.
	/// Example: at 50 units the threshold falls below 50 in 15 of 25 cases, so each check ends the
	/// chase about 0.6 × 0.34 ≈ 20% of the time.
	/// </summary>
	private void ActiveSearchAttack()
	{
		bool ok_active = true;
		if (Vector3.Distance(tr_this.position, vec_before) >= UnityEngine.Random.Range(35f, 60f) && UnityEngine.Random.Range(0, 100) > 65)
		{
			ok_active = false;
		}
		if (ok_active)
		{
			Vector3 pos = tr_this.position + new Vector3(0f, 2f, 0f);
			RaycastHit hitinfo;
			// Requires obj_target to be set; AIActiveUpdate's check earlier in the same frame
			// makes sure of that in Attack.
			Vector3 vec_dir = (obj_target.transform.position - tr_this.position).normalized;
			bool ok_lost = false;
			// With no wall hit, sight is capped at 22, so a target 22 or more units away counts as
			// lost even in the open. With a hit, a target at or beyond the wall is lost: a wall at
			// 8 hides a target at 10.
			float dis_raycast = 22f;
			if (Physics.Raycast(pos, vec_dir, out hitinfo, 25f, 1024))
			{
				dis_raycast = hitinfo.distance;
			}
			if (Vector3.Distance(tr_this.position, obj_target.transform.position) >= dis_raycast)
			{
				ok_lost = true;
			}
			if (!ok_lost)
			{
				float temp_dis = Vector3.Distance(tr_this.position, obj_target.transform.position);
				if (!ok_range)
				{
					switch (Master.Use.GIDW(Master.Use.CCDH(num_mychar).weaponslot[0]).type)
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
				}
				else
				{
					this_action = ActionState.Gun;
				}
				// A melee chaser may switch to running: within 5 units on a roll of 15-19 (25%),
				// or at 10 units or more on 17-19 (15%). Big zombies do this only when the GMI()
				// key is present, and bombers always run.
				if (!ok_bomber)
				{
					if (temp_dis < 5f && UnityEngine.Random.Range(0, 20) > 14 && this_action == ActionState.Melee)
					{
						if (!ok_big)
						{
							this_actionbefore = ActionState.Run;
						}
						else if (Master.Use.GMI().ContainsKey("501055"))
						{
							this_actionbefore = ActionState.Run;
						}
					}
					if (temp_dis >= 10f && UnityEngine.Random.Range(0, 20) > 16 && this_action == ActionState.Melee)
					{
						if (!ok_big)
						{
							this_actionbefore = ActionState.Run;
						}
						else if (Master.Use.GMI().ContainsKey("501055"))
						{
							this_actionbefore = ActionState.Run;
						}
					}
				}
				else
				{
					this_actionbefore = ActionState.Run;
				}
				if (temp_dis > 30f)
				{
					target = obj_target.transform.position;
					SearchPath();
				}
				// A PLAYER target is sent Detection on every successful check.
				if (obj_target.tag == "PLAYER")
				{
					obj_target.SendMessage("Detection");
				}
			}
			else if (this_action != ActionState.Delay)
			{
				// After losing sight, the zombie goes to the last seen position in DetectMove. It
				// runs 45% of the time (roll 11-19), walks if big without the key, and always runs
				// if a bomber. A Delay action is allowed to finish first.
				vec_next = obj_target.transform.position;
				obj_target = null;
				GotoMove(3);
				this_action = this_actionbefore;
				time_ai = UnityEngine.Random.Range(10f, 15f);
				AI_state = AIState.DetectMove;
				if (!ok_bomber)
				{
					if (!ok_big)
					{
						if (UnityEngine.Random.Range(0, 20) > 10)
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
					else if (Master.Use.GMI().ContainsKey("501055"))
					{
						if (UnityEngine.Random.Range(0, 20) > 10)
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
					else
					{
						this_action = ActionState.Walk;
						this_actionbefore = ActionState.Walk;
						this_actionnext = ActionState.Walk;
					}
				}
				else
				{
					this_action = ActionState.Run;
					this_actionbefore = ActionState.Run;
					this_actionnext = ActionState.Run;
				}
			}
		}
		else
		{
			// Giving up drops obj_target but keeps the current target point and path, so the
			// zombie finishes that move in DetectMove with no foe.
			obj_target = null;
			AI_state = AIState.DetectMove;
			if (!ok_bomber && !ok_big)
			{
				this_action = ActionState.Run;
				this_actionbefore = ActionState.Run;
				this_actionnext = ActionState.Run;
			}
			else if (!ok_big)
			{
				this_action = ActionState.Walk;
				this_actionbefore = ActionState.Walk;
				this_actionnext = ActionState.Walk;
			}
			else if (Master.Use.GMI().ContainsKey("501055"))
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

	private void GetDropObj(string num_temp)
	{
		Debug.Log("GetItem:" + num_temp);
	}

	private void ActiveTarget()
	{
		SetOutline(true, 3);
	}

	private void DeActiveTarget()
	{
		SetOutline(false, 0);
	}

	/// <summary>
	/// Sends the zombie toward obj_bomb's position in SearchMove, with obj_target set to it. Normal
	/// non-bombers run, bombers walk, and big zombies run only when the GMI() key "501055" is
	/// present.
	/// </summary>
	private void FindSignal(GameObject obj_bomb)
	{
		if (this_action != ActionState.NoAction)
		{
			vec_next = obj_bomb.transform.position;
			obj_target = obj_bomb;
			GotoMove(3);
			AI_state = AIState.SearchMove;
			if (!ok_bomber && !ok_big)
			{
				this_action = ActionState.Run;
				this_actionbefore = ActionState.Run;
				this_actionnext = ActionState.Run;
			}
			else if (!ok_big)
			{
				this_action = ActionState.Walk;
				this_actionbefore = ActionState.Walk;
				this_actionnext = ActionState.Walk;
			}
			else if (Master.Use.GMI().ContainsKey("501055"))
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

	/// <summary>
	/// Does the same steps as FindSignal.
	/// </summary>
	private void FindBomb(GameObject obj_bomb)
	{
		if (this_action != ActionState.NoAction)
		{
			vec_next = obj_bomb.transform.position;
			obj_target = obj_bomb;
			GotoMove(3);
			AI_state = AIState.SearchMove;
			if (!ok_bomber && !ok_big)
			{
				this_action = ActionState.Run;
				this_actionbefore = ActionState.Run;
				this_actionnext = ActionState.Run;
			}
			else if (!ok_big)
			{
				this_action = ActionState.Walk;
				this_actionbefore = ActionState.Walk;
				this_actionnext = ActionState.Walk;
			}
			else if (Master.Use.GMI().ContainsKey("501055"))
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

	/// <summary>
	/// The payload is [0] noise position, [1] audible range and [2] source tag. The noise is
	/// ignored if the source is at or beyond that range, during Delay or NoAction, in any alert or
	/// combat state, or if the tag isn't in list_hit. Example: with range 10, a zombie 8 units away
	/// hears it and one 10 away does not.
	/// </summary>
	private void SendNoise(object[] obj)
	{
		var vec_noise = (Vector3)obj[0];
		float dis_noise = (float)obj[1];
		string text_sourcetag = (string)obj[2];
		float dis_source = Vector3.Distance(tr_this.position, vec_noise);
		if (dis_noise <= dis_source || this_action == ActionState.Delay || this_action == ActionState.NoAction || (AI_state != AIState.Idle && AI_state != AIState.ObjActive && AI_state != AIState.ObjSearch && AI_state != AIState.Search && AI_state != AIState.SearchMove && AI_state != AIState.Sit && AI_state != AIState.Rest) || !list_hit.Contains(text_sourcetag))
		{
			return;
		}
		target = vec_noise;
		vec_next = vec_noise;
		vec_before = tr_this.position;
		AI_state = AIState.Detect;
		time_ai = UnityEngine.Random.Range(0.5f, 1f);
		// time_searchtarget is a field assigned only here and in its initializer, so the shorter
		// scan interval stays after this detection.
		time_searchtarget = UnityEngine.Random.Range(0.2f, 0.5f);
		this_action = ActionState.Idle;
		this_actionbefore = ActionState.Idle;
		this_actionnext = ActionState.Idle;
		ani_this.SetInteger("Animation_int", 0);
	}

	/// <summary>
	/// The payload is [0] result ("Miss", "Hand", "Melee", "Gun" or others), [1] attacker, [2]
	/// weapon id or "Bomb", [3] damage when not a miss and [4] a force-wound flag read by
	/// WoundAndAgrre. The kill reward is floor((log10(level)^2 + 1) × 70): level 10 gives 140 and
	/// level 100 gives 350. Indices 31-35 multiply it by four, and index 40 sets it to 10000.
	/// </summary>
	private void AttackHit(object[] obj)
	{
		string num_result = (string)obj[0];
		var objEnemy = (GameObject)obj[1];
		string num_weapon = (string)obj[2];
		int num_type = Master.Use.CCDH(num_mychar).type;
		int num_reward = Mathf.FloorToInt((Mathf.Log10(Master.Use.CCDH(num_mychar).survivallevel) * Mathf.Log10(Master.Use.CCDH(num_mychar).survivallevel) + 1f) * 70f);
		if (Master.Use.CCDH(num_mychar).index >= 31 && Master.Use.CCDH(num_mychar).index <= 35)
		{
			num_reward *= 4;
		}
		else if (Master.Use.CCDH(num_mychar).index == 40)
		{
			num_reward = 10000;
		}
		if (num_result != "Miss")
		{
			// Resistance removes a fraction: damage 20 with meleereg 0.25 becomes 15. A weapon
			// whose hm is 6 then multiplies by 1.5, giving 22.5; "Bomb" skips that lookup.
			float num_damage = (float)obj[3];
			if (num_result == "Hand" || num_result == "Melee")
			{
				num_damage *= 1f - Master.Use.CCDH(num_mychar).meleereg;
			}
			else if (num_result == "Gun")
			{
				num_damage *= 1f - Master.Use.CCDH(num_mychar).gunreg;
			}
			if (num_weapon != "Bomb" && Master.Use.GIDW(num_weapon).hm == 6)
			{
				num_damage *= 1.5f;
			}
			obj[3] = num_damage;
			AttackHitReal(obj);
		}
		else
		{
			// A miss shows local text 1339.
			ActiveText(Master.Use.GetLocal(1339), 0);
		}
		if (this_action != ActionState.Dead && this_action != ActionState.NoAction)
		{
			// Any hit or miss interrupts sitting or fear and leaves the zombie looking around.
			// Otherwise, any named weapon, even on a miss, goes to WoundAndAgrre for the hit
			// reaction and retaliation.
			if (AI_state == AIState.Sit)
			{
				AISitDownUp();
				AI_state = AIState.DetectInPos;
				time_ai = UnityEngine.Random.Range(6f, 12f);
				time_searchrot = UnityEngine.Random.Range(1.5f, 3f);
			}
			else if (AI_state == AIState.Fear)
			{
				AIFearDownUp();
				AI_state = AIState.DetectInPos;
				time_ai = UnityEngine.Random.Range(6f, 12f);
				time_searchrot = UnityEngine.Random.Range(1.5f, 3f);
			}
			else if (num_weapon != string.Empty)
			{
				WoundAndAgrre(obj);
			}
		}
		// The reward message uses num_type and num_reward captured before damage was applied.
		if (this_action == ActionState.Dead)
		{
			// Dead is also set in the AI, and the attacker is sent NpcKill with the type and
			// reward.
			AI_state = AIState.Dead;
			objEnemy.SendMessage("NpcKill", message(num_type, num_reward));
		}
	}

	private void NpcKill(object[] obj)
	{
	}

	/// <summary>
	/// Wound chance depends on weapon type and lowtype, with thresholds out of 0-99. For example,
	/// &gt; 95 is about 4%. ok_agrre lets the zombie switch target to the attacker during a fight.
	/// Big zombies never play hit reactions. Bombs always wound.
	/// </summary>
	private void WoundAndAgrre(object[] obj)
	{
		bool ok_wound = false;
		bool ok_agrre = false;
		string num_result = (string)obj[0];
		var obj_attacker = (GameObject)obj[1];
		string num_weapon = (string)obj[2];
		// Non-bomb hits roll a wound chance by weapon type and lowtype. Only types 1 and 3 can set
		// ok_agrre, and a lowtype with no case leaves both flags false.
		if (num_weapon != "Bomb" && num_result != "Miss")
		{
			bool ok_forcewound = (bool)obj[4];
			float num_damage = (float)obj[3];
			int num_weapontype = Master.Use.GIDW(num_weapon).type;
			switch (num_weapontype)
			{
			case 1:
				switch (Master.Use.GIDW(num_weapon).lowtype)
				{
				case 1:
					if (UnityEngine.Random.Range(0, 100) > 95)
					{
						ok_wound = true;
					}
					if (UnityEngine.Random.Range(0, 100) > 95)
					{
						ok_agrre = true;
					}
					break;
				case 2:
					if (UnityEngine.Random.Range(0, 100) > 85)
					{
						ok_wound = true;
					}
					if (UnityEngine.Random.Range(0, 100) > 90)
					{
						ok_agrre = true;
					}
					break;
				case 3:
					if (UnityEngine.Random.Range(0, 100) > 65)
					{
						ok_wound = true;
					}
					if (UnityEngine.Random.Range(0, 100) > 85)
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
					if (UnityEngine.Random.Range(0, 100) > 96)
					{
						ok_wound = true;
					}
					break;
				case 2:
					if (UnityEngine.Random.Range(0, 100) > 97)
					{
						ok_wound = true;
					}
					break;
				case 3:
					if (UnityEngine.Random.Range(0, 100) > 75)
					{
						ok_wound = true;
					}
					break;
				case 4:
					if (UnityEngine.Random.Range(0, 100) > 95)
					{
						ok_wound = true;
					}
					break;
				case 5:
					if (UnityEngine.Random.Range(0, 100) > 92)
					{
						ok_wound = true;
					}
					break;
				case 6:
					if (UnityEngine.Random.Range(0, 100) > 97)
					{
						ok_wound = true;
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
					break;
				case 2:
					if (UnityEngine.Random.Range(0, 100) > 95)
					{
						ok_wound = true;
					}
					break;
				case 3:
					if (UnityEngine.Random.Range(0, 100) > 85)
					{
						ok_wound = true;
					}
					break;
				case 4:
					if (UnityEngine.Random.Range(0, 100) > 75)
					{
						ok_wound = true;
					}
					break;
				}
				break;
			}
			if (ok_forcewound)
			{
				ok_wound = true;
			}
			// Non-big zombies play AttackWound or AttackSmall here; the bomb branch below calls
			// AttackWound for every variant.
			if (!ok_big)
			{
				if (ok_wound)
				{
					AttackWound();
				}
				else
				{
					AttackSmall();
				}
			}
		}
		else if (num_weapon == "Bomb")
		{
			AttackWound();
		}
		// A zombie that is fleeing or afraid ignores the attacker. In combat it switches to the
		// attacker only on an aggro roll and when the tags differ, so a hit from the same tag
		// never redirects it.
		if (AI_state != AIState.RunAway && AI_state != AIState.Fear)
		{
			if (AI_state == AIState.Attack || AI_state == AIState.AttackDetour)
			{
				if (ok_agrre && obj_attacker.tag != obj_this.tag)
				{
					obj_target = obj_attacker;
				}
				return;
			}
			// Otherwise it first looks for any visible hostile. If that doesn't start Attack, it
			// heads to the attacker's position in DetectMove, running unless it is big and the
			// GMI() key is missing.
			ActiveSearchDetect();
			if (AI_state != AIState.Attack)
			{
				time_ai = UnityEngine.Random.Range(10f, 15f);
				AI_state = AIState.DetectMove;
				obj_target = null;
				vec_next = obj_attacker.transform.position;
				GotoMove(3);
				if (!ok_big)
				{
					this_action = ActionState.Run;
					this_actionbefore = ActionState.Run;
					this_actionnext = ActionState.Run;
				}
				else if (Master.Use.GMI().ContainsKey("501055"))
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

	public void FireBuff()
	{
	}

	public void VirusBuff()
	{
	}

	public void FireDeBuff()
	{
	}

	/// <summary>
	/// Choice lasts one frame. Every other state lasts until a timer, an arrival, a scan or an
	/// incoming message moves it on.
	/// </summary>
	public enum AIState
	{
		Choice,
		Idle,
		Rest,
		Sit,
		ObjSearch,
		ObjActive,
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

	/// <summary>
	/// Because the field is public, a change is picked up by AIActiveUpdate's change check on the
	/// next active frame.
	/// </summary>
	public AIState AI_state;

	/// <summary>
	/// Holds the state seen on the last active frame; a mismatch with AI_state triggers the timer
	/// reset and any get-up.
	/// </summary>
	private AIState AI_statecheck;

	/// <summary>
	/// Each time_* field is a limit in seconds that the matching timing_* field counts toward;
	/// time_ai bounds how long the current state lasts.
	/// </summary>
	private float time_ai = 5f;

	private float time_searchtarget = 0.2f;

	private float time_searchrot = 3f;

	/// <summary>
	/// vec_next is where GotoMove(3) goes: a sighting, a noise, a signal or bomb, or the last place
	/// a target was seen.
	/// </summary>
	private Vector3 vec_next = Vector3.zero;

	/// <summary>
	/// vec_before is where the zombie stood when a detection began. DetectInPos walks back to it,
	/// and ActiveSearchAttack's leash measures from it.
	/// </summary>
	private Vector3 vec_before = Vector3.zero;

	private Vector3 vec_first = Vector3.zero;

	/// <summary>
	/// ok_move is true while the player is within 40 units and gates the whole AI.
	/// </summary>
	private bool ok_move;

	private float timing_ai;

	private float timing_searchtarget;

	private float timing_searchrot;

	private float timing_noattack;

	private float time_noattack;

	/// <summary>
	/// dis_player is the last flat distance to the player, refreshed every 0.51 seconds.
	/// </summary>
	private float dis_player;

	private float timing_player;

	private Vector3 vec_thispos;

	private Vector3 vec_player;
}
