/*
 * Runs a zombie enemy for a defence mode as a state machine built on csHuman. SetCharNum sets up
 * the variant (bomber, big or ranged, chosen by character index), scales life by stage and adds
 * the player tag as a hit target. Once per second, Update turns pathfinding and animation on or
 * off by horizontal distance to the player and, when the zombie is not already busy, sends it
 * toward a random point near the player through FixedGo. Every frame while ok_move is set,
 * AIActiveUpdate advances AI_state, whose timing_* counters run toward the matching time_* limits
 * and are reset on every state change, and then calls the base Update. Targets are found by
 * overlap-sphere scans with a raycast sight test, and WeaponReady and ActiveSearchAttack turn the
 * chosen target into melee or gun actions. Incoming hits arrive as AttackHit messages, which apply
 * resistances, slowdown and wound reactions, and award coins on death.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class csZombieDefence : csHuman
{
	/// <summary>
	/// Gates AIActiveUpdate. SetActive sets it true, and Update sets it true when the player is
	/// within 100 units and false when the player is farther away, switching the seeker and path
	/// smoother with it.
	/// </summary>
	private bool ok_move;

	public csZombieDefence.AIState AI_state;

	/// <summary>
	/// Last state AIActiveUpdate acted on. A mismatch with AI_state marks a transition: the
	/// timing_* counters are reset and, when the old state was Sit or Fear, that posture is toggled
	/// back.
	/// </summary>
	private csZombieDefence.AIState AI_statecheck;

	/// <summary>
	/// Seconds spent in the current state, compared against time_ai by most states to decide when
	/// to move on.
	/// </summary>
	private float timing_ai;

	private float timing_searchtarget;

	private float timing_searchrot;

	/// <summary>
	/// Seconds in Attack without the weapon sub-state reaching AttackWeapon. Once it reaches
	/// time_noattack, the zombie steps aside into AttackDetour.
	/// </summary>
	private float timing_noattack;

	private float time_noattack;

	private float dis_player;

	/// <summary>
	/// Accumulates frame time so the distance check and FixedGo push in Update run about once per
	/// second instead of every frame.
	/// </summary>
	private float timing_player;

	private Vector3 vec_thispos;

	private Vector3 vec_player;

	/// <summary>
	/// Per-state time limit. Every state that uses it assigns a fresh random value on entry; 5 is
	/// only the value before the first assignment.
	/// </summary>
	private float time_ai = 5f;

	/// <summary>
	/// Sight radius for the overlap scans. The same value is also used as the distance ahead at
	/// which the sphere is centred, so the sphere's back edge touches the eyes and it reaches twice
	/// this value forward.
	/// </summary>
	private float dis_search
	{
		get
		{
			float dis_sight = 0f;
			switch (this.AI_state)
			{
			case csZombieDefence.AIState.Rest:
				dis_sight = 4f;
				break;
			case csZombieDefence.AIState.Sit:
				dis_sight = 4f;
				break;
			case csZombieDefence.AIState.ObjSearch:
				dis_sight = 7f;
				break;
			case csZombieDefence.AIState.ObjActive:
				dis_sight = 7f;
				break;
			case csZombieDefence.AIState.Search:
				dis_sight = 12f;
				break;
			case csZombieDefence.AIState.SearchMove:
				dis_sight = 9f;
				break;
			case csZombieDefence.AIState.Detect:
				dis_sight = 9f;
				break;
			case csZombieDefence.AIState.DetectMove:
				dis_sight = 9f;
				break;
			case csZombieDefence.AIState.DetectInPos:
				dis_sight = 12f;
				break;
			}
			// Shrinks the per-state base and adds a floor. For example, Search gives 12 * 0.7 + 1
			// = 9.4 and Rest gives 4 * 0.7 + 1 = 3.8. States without a case, such as Attack, keep
			// 0 and end at 1.
			dis_sight = dis_sight * 0.7f + 1f;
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
		base.SetLifeState();
	}

	private void SetCharNum(string num_init)
	{
		// Stores the character key before base.Reset and before every Master.Use.CCDH lookup
		// below, since all of them read num_mychar.
		this.num_mychar = num_init;
		base.Reset();
		this.ok_bomber = false;
		// Character index picks the variant: 25–30 bomber, 31–35 big, 36–39 ranged. The ranges do
		// not overlap, so at most one flag ends up true.
		if (Master.Use.CCDH(this.num_mychar).index >= 25 && Master.Use.CCDH(this.num_mychar).index <= 30)
		{
			this.ok_bomber = true;
		}
		this.ok_big = false;
		if (Master.Use.CCDH(this.num_mychar).index >= 31 && Master.Use.CCDH(this.num_mychar).index <= 35)
		{
			this.ok_big = true;
			// Big zombies get zero close-attack distance.
			this.dis_attackclose = 0f;
		}
		this.ok_range = false;
		if (Master.Use.CCDH(this.num_mychar).index >= 36 && Master.Use.CCDH(this.num_mychar).index <= 39)
		{
			this.ok_range = true;
		}
		if (this.ok_bomber)
		{
			// Renderer.materials returns per-renderer material instances, so tinting them changes
			// only this zombie. Bombers are tinted red here and ranged zombies green below.
			for (int i = 0; i < this.this_ren.materials.Length; i++)
			{
				this.this_ren.materials[i].color = new Color(1f, 0.25f, 0.25f);
			}
		}
		if (this.ok_range)
		{
			for (int j = 0; j < this.this_ren.materials.Length; j++)
			{
				this.this_ren.materials[j].color = new Color(0.25f, 1f, 0.25f);
			}
			// Fetches the head particle effect by a fixed bone path. A model without this
			// hierarchy makes Find return null and the chained call throw.
			this.eff_zombierange = this.tr_this.Find("CharacterObj").transform.GetChild(0).Find("Hips_jnt/Spine_jnt/Spine_jnt 1/Chest_jnt/Neck_jnt/Head_jnt/ZombieRange_Eff").GetComponent<ParticleSystem>();
		}
		this.ok_defence = true;
		// Life multiplier grows with stage and is capped at 1.2. For example, stage 40 gives 0.7 +
		// 0.2 = 0.9, and any stage from 100 up gives 1.2.
		float num_lifescale = 0.7f + (float)Master.Use.GetDI().stage * 0.005f;
		if (num_lifescale > 1.2f)
		{
			num_lifescale = 1.2f;
		}
		// Scales lifemax in the character record itself, then fills life and lifewound from the
		// scaled value so the zombie starts at full health.
		Master.Use.CCDH(this.num_mychar).lifemax =  Master.Use.CCDH(this.num_mychar).lifemax * num_lifescale;
		Master.Use.CCDH(this.num_mychar).life = Master.Use.CCDH(this.num_mychar).lifemax;
		Master.Use.CCDH(this.num_mychar).lifewound = Master.Use.CCDH(this.num_mychar).lifemax;
		base.SetLifeState();
		// Writes a fixed range of 4.6 into the weapon record found from weapon slot 0.
		Master.Use.GIDW(Master.Use.CCDH(this.num_mychar).weaponslot[0]).range = 4.6f;
		this.name_bank = Master.Use.ItemBankName(1, this.num_mychar, 0);
		this.vec_first = this.tr_this.position;
		base.WeaponGen();
		base.SetFlash();
		// ActiveSearch and ActiveSearchDetect accept only colliders whose tag is in list_hit, so
		// this is what lets them pick the player.
		base.list_hit.Add("PLAYER");
		base.ItemArray();
		// Character "1" does not start PosCheck_Co. Every other key does.
		if (this.num_mychar != "1")
		{
			base.StartCoroutine("PosCheck_Co");
		}
		base.SetOutline(false, 0);
		// Restarts the once-per-second counter so the first distance check runs one second after
		// setup.
		this.timing_player = 0f;
	}

	private void SetActive()
	{
		this.ok_move = true;
	}

	/// <summary>
	/// Deletes every item the character carries, then the character record, and finally returns the
	/// object to the bank under name_bank. The bank return runs even when no record is found.
	/// </summary>
	private void ReturnBankDZ()
	{
		if (Master.Use.CCD(this.num_mychar) != null)
		{
			// Copies carryitem first so the delete loop walks a fixed snapshot, even if GIDD
			// changes the carried list while it runs.
			List<string> list_itemtemp = new List<string>();
			for (int i = 0; i < Master.Use.CCDH(this.num_mychar).carryitem.Count; i++)
			{
				list_itemtemp.Add(Master.Use.CCDH(this.num_mychar).carryitem[i]);
			}
			for (int j = 0; j < list_itemtemp.Count; j++)
			{
				Master.Use.GIDD(list_itemtemp[j]);
			}
			Master.Use.CCDD(this.num_mychar);
		}
		csBank.BankInOut(this.name_bank, 1, this.obj_this);
	}

	public override void Update()
	{
		if (csManager.obj_player != null)
		{
			this.timing_player += Time.deltaTime;
			// Throttle: the block runs once timing_player passes 1 second, and the counter then
			// restarts from zero.
			if (this.timing_player > 1f)
			{
				this.timing_player = 0f;
				// The distance-based activation only runs when the player's inout value is 1.
				// Otherwise ok_move keeps whatever value it had.
				if (Master.Use.GetPI().inout == 1)
				{
					this.vec_thispos = this.tr_this.position;
					// Zeroes both heights so only ground distance counts against the 100-unit
					// activation radius.
					this.vec_thispos.y = 0f;
					this.vec_player = csManager.obj_player.transform.position;
					this.vec_player.y = 0f;
					this.dis_player = Vector3.Distance(this.vec_player, this.vec_thispos);
					if (this.dis_player < 100f)
					{
						if (!this.ok_move)
						{
							this.ok_move = true;
							// Far zombies switch to CullCompletely and stop pathfinding. Near ones
							// are restored to AlwaysAnimate with the seeker and smoother enabled.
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
				// The push only reaches zombies that are not dead, locked, delayed, attacking or
				// already walking or running; for example, Idle and Sit zombies are pushed.
				if (this.this_action != csHuman.ActionState.Dead &&
                    this_action != ActionState.NoAction && this_action != ActionState.Delay && this_action != ActionState.Melee && this_action != ActionState.Gun && this_action != ActionState.Walk && this_action != ActionState.Run)
				{
					// Payload for FixedGo: a point within ±8 units of the player on x and z,
					// followed by a float and a tag that FixedGo reads and discards.
					FixedGo(new object[]
					{
						csManager.tr_player.position + new Vector3(UnityEngine.Random.Range(-8f, 8f), 0f, UnityEngine.Random.Range(-8f, 8f)),
						500f,
						"PLAYER"
					});
				}
			}
		}
		
		// State logic runs every frame, but only while the zombie is activated.
		if (this.ok_move)
		{
			this.AIActiveUpdate();
		}
	}

	private void AIActiveUpdate()
	{
		// Target check for states that chase a target object. It runs before the switch, so the
		// Attack and AttackDetour code below never sees a null obj_target in the same frame.
		if (this.AI_state == csZombieDefence.AIState.Attack || this.AI_state == csZombieDefence.AIState.AttackDetour || this.AI_state == csZombieDefence.AIState.ObjActive)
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
				this.AI_state = csZombieDefence.AIState.DetectInPos;
				// During Delay only the queued next action is set to Idle, leaving the current
				// action running. Otherwise all action fields are reset and new look-around timers
				// are drawn.
				if (this.this_action != csHuman.ActionState.Delay)
				{
					this.this_action = csHuman.ActionState.Idle;
					this.this_actionbefore = csHuman.ActionState.Idle;
					this.this_actionnext = csHuman.ActionState.Idle;
					this.time_ai = UnityEngine.Random.Range(6f, 12f);
					this.time_searchrot = UnityEngine.Random.Range(1.5f, 3f);
				}
				else
				{
					this.this_actionnext = csHuman.ActionState.Idle;
				}
			}
		}
		// Dead, NoAction and Delay freeze the whole state machine, including the base Update and
		// the path target refresh at the end.
		if (this.this_action != csHuman.ActionState.Dead && this.this_action != csHuman.ActionState.NoAction && this.this_action != csHuman.ActionState.Delay)
		{
			// Because the timers reset here, a time_ai assigned during the transition is measured
			// from zero in the new state.
			if (this.AI_state != this.AI_statecheck)
			{
				if (this.AI_statecheck == csZombieDefence.AIState.Sit)
				{
					this.AISitDownUp();
				}
				if (this.AI_statecheck == csZombieDefence.AIState.Fear)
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
			case csZombieDefence.AIState.Choice:
			{
				// Roll 0–99: below 40 (40%) rests, or searches if a bomber; 40–84 (45%) searches;
				// 85 and up (15%) wanders. A big zombie rolling 85 or more changes nothing and
				// rolls again next frame.
				int num_roll = UnityEngine.Random.Range(0, 100);
				if (num_roll < 40)
				{
					if (this.ok_bomber)
					{
						this.AI_state = csZombieDefence.AIState.Search;
						this.time_ai = UnityEngine.Random.Range(15f, 30f);
						this.time_searchrot = UnityEngine.Random.Range(8f, 15f);
						this.this_action = csHuman.ActionState.Walk;
						this.ani_this.SetInteger("Animation_int", 0);
					}
					else
					{
						this.this_action = csHuman.ActionState.Idle;
						this.AI_state = csZombieDefence.AIState.Rest;
						this.time_ai = UnityEngine.Random.Range(15f, 30f);
						this.ani_this.SetInteger("Animation_int", 1);
					}
				}
				else if (num_roll >= 40 && num_roll < 85)
				{
					this.AI_state = csZombieDefence.AIState.Search;
					this.time_ai = UnityEngine.Random.Range(15f, 30f);
					this.time_searchrot = UnityEngine.Random.Range(8f, 15f);
					this.this_action = csHuman.ActionState.Walk;
					this.ani_this.SetInteger("Animation_int", 0);
				}
				else if (num_roll >= 85 && !this.ok_big)
				{
					// Wander target is 5–15 units ahead-ish. Non-bombers run when Range(0, 20)
					// gives 17–19, a 15% chance.
					this.GotoMove(2);
					if (this.ok_bomber)
					{
						this.this_action = csHuman.ActionState.Walk;
					}
					else if (UnityEngine.Random.Range(0, 20) > 16)
					{
						this.this_action = csHuman.ActionState.Run;
					}
					else
					{
						this.this_action = csHuman.ActionState.Walk;
					}
					this.time_ai = UnityEngine.Random.Range(15f, 30f);
					this.AI_state = csZombieDefence.AIState.SearchMove;
					this.ani_this.SetInteger("Animation_int", 0);
				}
				break;
			}
			case csZombieDefence.AIState.Rest:
				if (this.AI_state == csZombieDefence.AIState.Rest)
				{
					// After resting 15–30 s, the idle animation is restored and control returns to
					// Choice.
					if (this.timing_ai >= this.time_ai)
					{
						this.ani_this.SetInteger("Animation_int", 0);
						this.AI_state = csZombieDefence.AIState.Choice;
					}
					else
					{
						this.timing_ai += Time.deltaTime;
					}
				}
				break;
			case csZombieDefence.AIState.Search:
				// Look-around step: every time_searchrot seconds a 1-unit step in a random
				// backward-biased direction.
				if (this.timing_searchrot >= this.time_searchrot)
				{
					this.time_searchrot = UnityEngine.Random.Range(5f, 8f);
					this.timing_searchrot = 0f;
					this.GotoMove(1);
					this.this_action = csHuman.ActionState.Walk;
				}
				else
				{
					this.timing_searchrot += Time.deltaTime;
				}
				// Target scan every time_searchtarget seconds. ActiveSearch may switch to Detect,
				// so the timeout check below re-tests the state first.
				if (this.timing_searchtarget >= this.time_searchtarget)
				{
					this.timing_searchtarget = 0f;
					this.ActiveSearch();
				}
				else
				{
					this.timing_searchtarget += Time.deltaTime;
				}
				if (this.AI_state == csZombieDefence.AIState.Search)
				{
					if (this.timing_ai >= this.time_ai)
					{
						this.AI_state = csZombieDefence.AIState.Choice;
					}
					else
					{
						this.timing_ai += Time.deltaTime;
					}
				}
				break;
			case csZombieDefence.AIState.SearchMove:
				if (this.timing_searchtarget >= this.time_searchtarget)
				{
					this.timing_searchtarget = 0f;
					this.ActiveSearch();
				}
				else
				{
					this.timing_searchtarget += Time.deltaTime;
				}
				if (this.AI_state == csZombieDefence.AIState.SearchMove)
				{
					// Counts as arrived within 0.36 units of the path target. The zombie then
					// searches again with shorter limits of 10–15 s total and 3–5 s per step.
					if (Vector3.Distance(this.tr_this.position, this.target) < 0.36f)
					{
						this.AI_state = csZombieDefence.AIState.Search;
						this.time_ai = UnityEngine.Random.Range(10f, 15f);
						this.time_searchrot = UnityEngine.Random.Range(3f, 5f);
					}
					if (this.timing_ai >= this.time_ai)
					{
						this.AI_state = csZombieDefence.AIState.Choice;
					}
					else
					{
						this.timing_ai += Time.deltaTime;
					}
				}
				break;
			case csZombieDefence.AIState.Detect:
				if (this.timing_searchtarget >= this.time_searchtarget)
				{
					this.timing_searchtarget = 0f;
					this.ActiveSearchDetect();
				}
				else
				{
					this.timing_searchtarget += Time.deltaTime;
				}
				if (this.AI_state == csZombieDefence.AIState.Detect)
				{
					// After the short Detect pause, the zombie heads to vec_next, the spot where
					// the target was seen. The move may take up to 30 s, and the chance of running
					// is 15%, only for non-bomber, non-big zombies.
					if (this.timing_ai >= this.time_ai)
					{
						this.time_ai = 30f;
						this.AI_state = csZombieDefence.AIState.DetectMove;
						this.GotoMove(3);
						if (!this.ok_bomber && !this.ok_big)
						{
							if (UnityEngine.Random.Range(0, 20) > 16)
							{
								this.this_action = csHuman.ActionState.Run;
							}
							else
							{
								this.this_action = csHuman.ActionState.Walk;
							}
						}
						else
						{
							this.this_action = csHuman.ActionState.Walk;
						}
					}
					else
					{
						this.timing_ai += Time.deltaTime;
					}
				}
				break;
			case csZombieDefence.AIState.DetectMove:
				if (this.timing_searchtarget >= this.time_searchtarget)
				{
					this.timing_searchtarget = 0f;
					this.ActiveSearchDetect();
					// Clears the inherited timing_input counter whenever a detect scan runs while
					// moving.
					this.timing_input = 0f;
				}
				else
				{
					this.timing_searchtarget += Time.deltaTime;
				}
				if (this.AI_state == csZombieDefence.AIState.DetectMove)
				{
					if (Vector3.Distance(this.tr_this.position, this.target) < 0.36f)
					{
						this.AI_state = csZombieDefence.AIState.DetectInPos;
						this.time_ai = UnityEngine.Random.Range(6f, 12f);
						this.time_searchrot = UnityEngine.Random.Range(1.5f, 3f);
					}
					// Timeout without arrival returns to Detect. time_ai is still 30 from the
					// Detect branch unless something reassigns it, so the next Detect wait is that
					// long.
					if (this.timing_ai >= this.time_ai)
					{
						this.AI_state = csZombieDefence.AIState.Detect;
					}
					else
					{
						this.timing_ai += Time.deltaTime;
					}
				}
				break;
			case csZombieDefence.AIState.DetectInPos:
				// Looks around in 1-unit steps every 1.5–3 s while repeatedly scanning for a
				// target to attack.
				if (this.timing_searchrot >= this.time_searchrot)
				{
					this.time_searchrot = UnityEngine.Random.Range(1.5f, 3f);
					this.timing_searchrot = 0f;
					this.GotoMove(1);
					this.this_action = csHuman.ActionState.Walk;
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
				if (this.AI_state == csZombieDefence.AIState.DetectInPos)
				{
					if (this.timing_ai >= this.time_ai)
					{
						// After the wait, the zombie walks back to vec_before, the position stored
						// when the target was first noticed, and resumes SearchMove.
						this.target = this.vec_before;
						this.GotoMove(4);
						this.this_action = csHuman.ActionState.Walk;
						base.WeaponInput();
						this.AI_state = csZombieDefence.AIState.SearchMove;
					}
					else
					{
						this.timing_ai += Time.deltaTime;
					}
				}
				break;
			case csZombieDefence.AIState.Attack:
				if (this.timing_searchtarget >= this.time_searchtarget)
				{
					// Restarts at 0.05 rather than 0, so attack checks come 0.05 s sooner than the
					// scan interval.
					this.timing_searchtarget = 0.05f;
					this.ActiveSearchAttack();
				}
				else
				{
					this.timing_searchtarget += Time.deltaTime;
				}
				if (this.AI_state == csZombieDefence.AIState.Attack)
				{
					// Once timing_searchrot reaches time_searchrot, a new 0.5–1 s threshold is
					// drawn and the nearest visible target is picked again, which may switch
					// obj_target.
					if (this.timing_searchrot >= this.time_searchrot)
					{
						this.time_searchrot = UnityEngine.Random.Range(0.5f, 1f);
						this.ActiveSearchDetect();
					}
					else
					{
						this.timing_searchrot += Time.deltaTime;
					}
					// Any frame in the AttackWeapon sub-state clears the no-attack counter. Only
					// an unbroken stretch of time_noattack seconds without it triggers the detour.
					if (this.this_actionsub == csHuman.ActionStateSub.AttackWeapon)
					{
						this.timing_noattack = 0f;
					}
					else
					{
						this.timing_noattack += Time.deltaTime;
						if (this.timing_noattack >= this.time_noattack)
						{
							this.timing_noattack = 0f;
							this.AI_state = csZombieDefence.AIState.AttackDetour;
							// Restores the movement style saved by WeaponReady and steps 4–6 units
							// mostly sideways for 1.5–2 s before readying the weapon again.
							this.this_action = this.this_actionbefore;
							this.time_ai = UnityEngine.Random.Range(1.5f, 2f);
							this.GotoMove(6);
						}
					}
				}
				break;
			case csZombieDefence.AIState.AttackDetour:
				if (this.timing_searchrot >= this.time_searchrot)
				{
					this.time_searchrot = UnityEngine.Random.Range(0.5f, 1f);
					this.ActiveSearchDetect();
				}
				else
				{
					this.timing_searchrot += Time.deltaTime;
				}
				if (this.AI_state == csZombieDefence.AIState.AttackDetour)
				{
					if (this.timing_ai >= this.time_ai)
					{
						// Re-readies against the same obj_target, which the check at the top of
						// this method guarantees is still valid.
						this.WeaponReady(this.obj_target);
						this.AI_state = csZombieDefence.AIState.Attack;
					}
					else
					{
						this.timing_ai += Time.deltaTime;
					}
				}
				break;
			case csZombieDefence.AIState.RunAway:
				// On arrival at the flee point, the zombie enters Fear directly. Setting
				// AI_statecheck as well skips transition handling, so timing_ai stays where
				// RunAway left it (RunAway never advances it) and AIFearDownUp is called here
				// instead.
				if (Vector3.Distance(this.tr_this.position, this.target) < 0.36f)
				{
					this.AI_state = csZombieDefence.AIState.Fear;
					this.AI_statecheck = csZombieDefence.AIState.Fear;
					this.time_ai = 0f;
					this.time_ai = UnityEngine.Random.Range(5f, 10f);
					this.AIFearDownUp();
				}
				else if (this.this_action != csHuman.ActionState.Run && this.this_action != csHuman.ActionState.Walk)
				{
					this.this_action = this.this_actionnext;
				}
				break;
			case csZombieDefence.AIState.Fear:
				// When fear times out, the state becomes DetectInPos. Because AI_statecheck still
				// holds Fear, the transition code calls AIFearDownUp to end the fear posture.
				if (this.timing_ai >= this.time_ai)
				{
					this.AI_state = csZombieDefence.AIState.DetectInPos;
					this.time_ai = UnityEngine.Random.Range(6f, 12f);
					this.time_searchrot = UnityEngine.Random.Range(1.5f, 3f);
				}
				else
				{
					this.timing_ai += Time.deltaTime;
				}
				break;
			}
			base.Update();
			// When the base class has a fresh path, target is synced to its last point so the
			// 0.36-unit arrival checks measure against the real path end.
			if (base.GetNewPath())
			{
				this.target = base.GetLastPosition();
			}
		}
	}

/// <summary>
/// Two independent rolls decide fleeing: life at or below 20% of max gives a 25% chance, and mental
/// at or below 10% of max gives a 50% chance. Either one succeeding calls AIRunAway.
/// </summary>
void AIRunAwayCheck()
{
    bool runAway = false;
    if (Master.Use.CCDH(num_mychar).life <= Master.Use.CCDH(num_mychar).lifemax * 0.2f && UnityEngine.Random.Range(0, 100) >= 75)
    {
        runAway = true;
    }
    if (Master.Use.CCDH(num_mychar).mental <= Master.Use.CCDH(num_mychar).mentalmax * 0.1f && UnityEngine.Random.Range(0, 100) >= 50)
    {
        runAway = true;
    }
    if (runAway)
    {
        AIRunAway();
    }
}

	private void AIRunAway()
	{
		// Picks a point 15–20 units mostly straight behind, drops the target and weapon, and runs
		// for it with all action fields set to Run so interruptions resume running.
		this.GotoMove(7);
		base.WeaponInput();
		this.obj_target = null;
		this.time_ai = UnityEngine.Random.Range(10f, 15f);
		this.AI_state = csZombieDefence.AIState.RunAway;
		this.this_action = csHuman.ActionState.Run;
		this.this_actionbefore = csHuman.ActionState.Run;
		this.this_actionnext = csHuman.ActionState.Run;
		this.ani_this.SetInteger("Animation_int", 0);
	}

	/// <summary>
	/// Leaves any weapon or object action before toggling the sit posture. A zombie already sitting
	/// just toggles.
	/// </summary>
	private void AISitDownUp()
	{
		if (this.this_action != csHuman.ActionState.Dead && this.this_action != csHuman.ActionState.NoAction && this.this_action != csHuman.ActionState.Delay)
		{
			if (this.this_action != csHuman.ActionState.Sit)
			{
				if (this.this_action == csHuman.ActionState.Melee || this.this_action == csHuman.ActionState.Gun)
				{
					this.this_actionsub = csHuman.ActionStateSub.ReadyWeapon;
					// When the action is Melee or Gun, obj_target must be non-null here, because
					// it is messaged before being cleared.
					this.obj_target.SendMessage("DeActiveTarget");
				}
				else if (this.this_action == csHuman.ActionState.ActiveObj || this.this_action == csHuman.ActionState.DropObj)
				{
					// Stops both object coroutines by name, since either may be running for
					// ActiveObj or DropObj.
					base.StopCoroutineD("ActiveObj_Co");
					base.StopCoroutineD("DropObj_Co");
				}
				this.obj_target = null;
				base.SitDownUp();
			}
			else
			{
				base.SitDownUp();
			}
		}
	}

	/// <summary>
	/// Same exit sequence as AISitDownUp, but toggles the fear posture through base.FearDownUp.
	/// </summary>
	private void AIFearDownUp()
	{
		if (this.this_action != csHuman.ActionState.Dead && this.this_action != csHuman.ActionState.NoAction && this.this_action != csHuman.ActionState.Delay)
		{
			if (this.this_action != csHuman.ActionState.Sit)
			{
				if (this.this_action == csHuman.ActionState.Melee || this.this_action == csHuman.ActionState.Gun)
				{
					this.this_actionsub = csHuman.ActionStateSub.ReadyWeapon;
					this.obj_target.SendMessage("DeActiveTarget");
				}
				else if (this.this_action == csHuman.ActionState.ActiveObj || this.this_action == csHuman.ActionState.DropObj)
				{
					base.StopCoroutineD("ActiveObj_Co");
					base.StopCoroutineD("DropObj_Co");
				}
				this.obj_target = null;
				base.FearDownUp();
			}
			else
			{
				base.FearDownUp();
			}
		}
	}

	/// <summary>
	/// Sets target from a movement mode and requests a path, then clears the inherited move-check
	/// timers. Random modes draw a local direction, reject it until its x part fits the mode, and
	/// convert it to world space. Any other number leaves vec_move at Vector3.zero.
	/// </summary>
	private void GotoMove(int num_state)
	{
		float num_randomx = 0f;
		float num_randomz = 0f;
		float dis_move = 0f;
		Vector3 vec_gotodir = Vector3.zero;
		Vector3 vec_move = Vector3.zero;
		switch (num_state)
		{
		case 1:
			// Mode 1: a 1-unit step, z between -1 and 0.3 (mostly backward or sideways), with |x|
			// at least 0.2 so it never goes straight back.
			do
			{
				num_randomx = UnityEngine.Random.Range(-1f, 1f);
				num_randomz = UnityEngine.Random.Range(-1f, 0.3f);
			}
			while (Mathf.Abs(num_randomx) < 0.2f);
			dis_move = 1f;
			vec_gotodir = this.tr_this.TransformDirection(new Vector3(num_randomx, 0f, num_randomz).normalized);
			vec_move = this.tr_this.position + vec_gotodir * dis_move;
			break;
		// Mode 2: wander 5–15 units with z between -0.2 and 1, so mostly forward.
		case 2:
			do
			{
				num_randomx = UnityEngine.Random.Range(-1f, 1f);
				num_randomz = UnityEngine.Random.Range(-0.2f, 1f);
			}
			while (Mathf.Abs(num_randomx) < 0.2f);
			dis_move = UnityEngine.Random.Range(5f, 15f);
			vec_gotodir = this.tr_this.TransformDirection(new Vector3(num_randomx, 0f, num_randomz).normalized);
			vec_move = this.tr_this.position + vec_gotodir * dis_move;
			break;
		case 3:
			// Modes 3–5 reuse stored points: vec_next (destination), vec_before (return point) and
			// vec_first (spawn position).
			vec_move = this.vec_next;
			break;
		case 4:
			vec_move = this.vec_before;
			break;
		case 5:
			vec_move = this.vec_first;
			break;
		// Mode 6: detour of 4–6 units with |x| above 0.5, so clearly sideways.
		case 6:
			do
			{
				num_randomx = UnityEngine.Random.Range(-1f, 1f);
				num_randomz = UnityEngine.Random.Range(-0.2f, 0.5f);
			}
			while (Mathf.Abs(num_randomx) <= 0.5f);
			dis_move = UnityEngine.Random.Range(4f, 6f);
			vec_gotodir = this.tr_this.TransformDirection(new Vector3(num_randomx, 0f, num_randomz).normalized);
			vec_move = this.tr_this.position + vec_gotodir * dis_move;
			break;
		// Mode 7: flee 15–20 units backward. For example, x = 0.1 and z = -0.8 normalize to about
		// (0.12, 0, -0.99), so 17 units lands about 16.9 units behind and 2 units to the side.
		case 7:
			do
			{
				num_randomx = UnityEngine.Random.Range(-1f, 1f);
				num_randomz = UnityEngine.Random.Range(-1f, -0.7f);
			}
			while (Mathf.Abs(num_randomx) > 0.3f);
			dis_move = UnityEngine.Random.Range(15f, 20f);
			vec_gotodir = this.tr_this.TransformDirection(new Vector3(num_randomx, 0f, num_randomz).normalized);
			vec_move = this.tr_this.position + vec_gotodir * dis_move;
			break;
		case 8:
			// Mode 8: directly away from the current target point, 15–25 units.
			vec_gotodir = (this.tr_this.position - this.target).normalized;
			dis_move = UnityEngine.Random.Range(15f, 25f);
			vec_move = this.tr_this.position + vec_gotodir * dis_move;
			break;
		}
		this.target = vec_move;
		base.SearchPath();
		this.timing_targetcheck = 0f;
		this.timing_nowmoving = 0f;
	}

	/// <summary>
	/// Scans the sight sphere for objects on layer mask 12288, keeps those in line of sight and
	/// picks one at random to walk to in ObjActive.
	/// </summary>
	private void ActiveSearchObj()
	{
		Vector3 pos = this.tr_this.position;
		pos.y += 2f;
		Vector3 vec_heading = this.tr_this.TransformDirection(Vector3.forward);
		// Sphere centre is dis_search ahead of a point 2 units above the feet, with radius
		// dis_search.
		Collider[] cols_found = Physics.OverlapSphere(pos + vec_heading * this.dis_search, this.dis_search, 12288);
		List<GameObject> list_tempobj = new List<GameObject>();
		for (int i = 0; i < cols_found.Length; i++)
		{
			GameObject obj_temp = cols_found[i].gameObject;
			bool ok_add = true;
			// Skips this zombie's own object and any object already listed, since one object can
			// own several colliders.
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
			List<GameObject> list_visible = new List<GameObject>();
			for (int k = 0; k < list_tempobj.Count; k++)
			{
				float temp_dis = Vector3.Distance(this.tr_this.position, list_tempobj[k].transform.position);
				// Line of sight is accepted when nothing on layer mask 1024 is hit within 25 units,
				// or when the hit is farther than the target.
				Vector3 vec_dir = (list_tempobj[k].transform.position - pos).normalized;
				RaycastHit hitinfo;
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
			if (list_visible.Count > 0)
			{
				int num_pick = UnityEngine.Random.Range(0, list_visible.Count);
				string text_tag = list_visible[num_pick].tag;
				if (text_tag != null)
				{
					// ACTIVEBOX targets walk to the box's "Front" child and always become
					// obj_target. Other tags leave target as it was.
					if (text_tag == "ACTIVEBOX")
					{
						this.target = list_visible[num_pick].transform.Find("Front").position;
						this.obj_target = list_visible[num_pick];
					}
					else if (text_tag == "DROPOBJ")
					{
						this.target = list_visible[num_pick].transform.position;
						// Range(0, 100) > 80 is true for 81–99, so a DROPOBJ becomes obj_target
						// 19% of the time. Otherwise it is only walked to.
						if (UnityEngine.Random.Range(0, 100) > 80)
						{
							this.obj_target = list_visible[num_pick];
						}
					}
				}
				this.vec_next = this.target;
				this.vec_before = this.tr_this.position;
				AI_state = AIState.ObjActive;
				this_action = ActionState.Walk;
				time_ai = UnityEngine.Random.Range(2f, 3f);
				GotoMove(3);
			}
		}
	}

	/// <summary>
	/// Looks for the nearest visible object on layer mask 2048 with a tag in list_hit and, if one
	/// exists, pauses 0.5–3 s in Detect before walking to where it stood. It does not set
	/// obj_target.
	/// </summary>
	private void ActiveSearch()
	{
		Vector3 pos = this.tr_this.position;
		pos.y += 2f;
		Vector3 vec_heading = this.tr_this.TransformDirection(Vector3.forward);
		Collider[] cols_found = Physics.OverlapSphere(pos + vec_heading * this.dis_search, this.dis_search, 2048);
		List<GameObject> list_tempobj = new List<GameObject>();
		for (int i = 0; i < cols_found.Length; i++)
		{
			GameObject obj_temp = cols_found[i].gameObject;
			bool ok_add = true;
			if (!(obj_temp != this.obj_this))
			{
				ok_add = false;
			}
			else if (this.list_hit.Contains(obj_temp.tag))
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
			List<GameObject> list_visible = new List<GameObject>();
			for (int k = 0; k < list_tempobj.Count; k++)
			{
				float temp_dis = Vector3.Distance(this.tr_this.position, list_tempobj[k].transform.position);
				Vector3 vec_dir = (list_tempobj[k].transform.position - pos).normalized;
				RaycastHit hitinfo;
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
			if (list_visible.Count > 0)
			{
				List<float> list_dis = new List<float>();
				// Maps each distance to its index. Equal distances overwrite, so the later index
				// wins the tie. After sorting, list_dis[0] is the smallest distance, which picks
				// the nearest object.
				Dictionary<float, int> dic_dis = new Dictionary<float, int>();
				for (int l = 0; l < list_visible.Count; l++)
				{
					float dis_visible = Vector3.Distance(this.tr_this.position, list_visible[l].transform.position);
					list_dis.Add(dis_visible);
					dic_dis[dis_visible] = l;
				}
				list_dis.Sort();
				int num_nearest = dic_dis[list_dis[0]];
				this.target = list_visible[num_nearest].transform.position;
				this.vec_next = list_visible[num_nearest].transform.position;
				this.vec_before = this.tr_this.position;
				this.AI_state = csZombieDefence.AIState.Detect;
				this.time_ai = UnityEngine.Random.Range(0.5f, 3f);
				this.this_action = csHuman.ActionState.Idle;
				this.ani_this.SetInteger("Animation_int", 0);
			}
		}
	}

	/// <summary>
	/// Uses the same scan as ActiveSearch, but switches straight to Attack. A new nearest target
	/// gets fresh timers and WeaponReady, while the current one only keeps the state at Attack.
	/// </summary>
	private void ActiveSearchDetect()
	{
		Vector3 pos = this.tr_this.position;
		pos.y += 2f;
		Vector3 vec_heading = this.tr_this.TransformDirection(Vector3.forward);
		Collider[] cols_found = Physics.OverlapSphere(pos + vec_heading * this.dis_search, this.dis_search, 2048);
		List<GameObject> list_tempobj = new List<GameObject>();
		for (int i = 0; i < cols_found.Length; i++)
		{
			GameObject obj_temp = cols_found[i].gameObject;
			bool ok_add = true;
			if (!(obj_temp != this.obj_this))
			{
				ok_add = false;
			}
			else if (this.list_hit.Contains(obj_temp.tag))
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
			List<GameObject> list_visible = new List<GameObject>();
			for (int k = 0; k < list_tempobj.Count; k++)
			{
				float temp_dis = Vector3.Distance(this.tr_this.position, list_tempobj[k].transform.position);
				Vector3 vec_dir = (list_tempobj[k].transform.position - pos).normalized;
				RaycastHit hitinfo;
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
			if (list_visible.Count > 0)
			{
				List<float> list_dis = new List<float>();
				Dictionary<float, int> dic_dis = new Dictionary<float, int>();
				for (int l = 0; l < list_visible.Count; l++)
				{
					float dis_visible = Vector3.Distance(this.tr_this.position, list_visible[l].transform.position);
					list_dis.Add(dis_visible);
					dic_dis[dis_visible] = l;
				}
				list_dis.Sort();
				int num_nearest = dic_dis[list_dis[0]];
				// Comparing against obj_target avoids re-readying the weapon, and redrawing the
				// retarget and no-attack timers, when the nearest target has not changed.
				if (this.obj_target != list_visible[num_nearest])
				{
					this.obj_target = list_visible[num_nearest];
					this.target = this.obj_target.transform.position;
					this.vec_next = this.obj_target.transform.position;
					this.vec_before = this.tr_this.position;
					this.AI_state = csZombieDefence.AIState.Attack;
					this.time_searchrot = UnityEngine.Random.Range(0.5f, 1f);
					this.time_noattack = UnityEngine.Random.Range(8f, 12f);
					this.WeaponReady(list_visible[num_nearest]);
					this.ani_this.SetInteger("Animation_int", 0);
				}
				else
				{
					this.AI_state = csZombieDefence.AIState.Attack;
				}
			}
		}
	}

	/// <summary>
	/// Puts the zombie into its attack action against obj_temp and paths to it. obj_temp must be
	/// non-null, since its transform is read.
	/// </summary>
	private void WeaponReady(GameObject obj_temp)
	{
		// Saves the movement style to use between attacks: Idle or Walk become Walk, Run stays
		// Run, and any other action leaves the old value.
		if (this.this_action == csHuman.ActionState.Idle || this.this_action == csHuman.ActionState.Walk)
		{
			this.this_actionbefore = csHuman.ActionState.Walk;
		}
		else if (this.this_action == csHuman.ActionState.Run)
		{
			this.this_actionbefore = csHuman.ActionState.Run;
		}
		if (!this.ok_range)
		{
			string num_weaponitem = Master.Use.CCDH(this.num_mychar).weaponslot[0];
			// Weapon type 2 means Gun, and types 1, 3 and 4 mean Melee. Any other type leaves
			// this_action unchanged.
			switch (Master.Use.GIDW(num_weaponitem).type)
			{
			case 1:
				this.this_action = csHuman.ActionState.Melee;
				break;
			case 2:
				this.this_action = csHuman.ActionState.Gun;
				break;
			case 3:
				this.this_action = csHuman.ActionState.Melee;
				break;
			case 4:
				this.this_action = csHuman.ActionState.Melee;
				break;
			}
			// Fire count, output timer and rate-of-fire timer reset only when the weapon was not
			// already in ReadyWeapon. An ongoing ready state keeps its timers.
			if (this.this_actionsub != csHuman.ActionStateSub.ReadyWeapon)
			{
				this.num_shoot = 0;
				this.this_actionsub = csHuman.ActionStateSub.ReadyWeapon;
				this.timing_output = 0f;
				this.timing_rof = Master.Use.GIDW(num_weaponitem).rof;
			}
			// If the weapon is not out yet, the counters are reset and base.WeaponOutput is
			// called.
			if (!this.ok_weapon)
			{
				this.num_shoot = 0;
				this.timing_rof = Master.Use.GIDW(num_weaponitem).rof;
				this.timing_output = 0f;
				base.WeaponOutput();
			}
			this.ani_this.SetInteger("Animation_int", 0);
			this.ani_this.SetInteger("WeaponType_i", Master.Use.GIDW(num_weaponitem).type);
			this.ani_this.SetInteger("WeaponLowType_i", Master.Use.GIDW(num_weaponitem).lowtype);
			this.ani_this.SetInteger("MovingState", 0);
			this.obj_target = obj_temp;
			this.target = this.obj_target.transform.position;
			base.SearchPath();
		}
		else
		{
			this.this_action = csHuman.ActionState.Gun;
			this.this_actionsub = csHuman.ActionStateSub.ReadyWeapon;
			this.timing_rof = 0f;
			this.ok_weaponrof = true;
			this.ok_weapon = true;
			this.ani_this.SetInteger("Animation_int", 0);
			this.ani_this.SetInteger("WeaponType_i", 4);
			this.ani_this.SetInteger("WeaponLowType_i", 14);
			this.ani_this.SetInteger("MovingState", 0);
			this.obj_target = obj_temp;
			this.target = this.obj_target.transform.position;
			base.SearchPath();
		}
	}

	/// <summary>
	/// Called on each attack scan tick. It re-derives the attack action from the weapon, may
	/// upgrade the movement style to Run, and re-paths only when the target is far away.
	/// </summary>
	private void ActiveSearchAttack()
	{
		// Needs a non-null obj_target. The check at the top of AIActiveUpdate ensures this before
		// the Attack case runs.
		float temp_dis = Vector3.Distance(this.tr_this.position, this.obj_target.transform.position);
		if (!this.ok_range)
		{
			int num_weapontype = Master.Use.GIDW(Master.Use.CCDH(this.num_mychar).weaponslot[0]).type;
			switch (num_weapontype)
			{
			case 1:
				this.this_action = csHuman.ActionState.Melee;
				break;
			case 2:
				this.this_action = csHuman.ActionState.Gun;
				break;
			case 3:
				this.this_action = csHuman.ActionState.Melee;
				break;
			case 4:
				this.this_action = csHuman.ActionState.Melee;
				break;
			}
		}
		else
		{
			this.this_action = csHuman.ActionState.Gun;
		}
		// Non-bomber, non-big melee zombies switch to running: a 25% chance when closer than 5
		// units (Range(0, 20) gives 15–19), and a 15% chance at 10 units or more (17–19).
		if (temp_dis < 5f && UnityEngine.Random.Range(0, 20) > 14 && this.this_action == csHuman.ActionState.Melee && !this.ok_bomber && !this.ok_big)
		{
			this.this_actionbefore = csHuman.ActionState.Run;
		}
		if (temp_dis >= 10f && UnityEngine.Random.Range(0, 20) > 16 && this.this_action == csHuman.ActionState.Melee && !this.ok_bomber && !this.ok_big)
		{
			this.this_actionbefore = csHuman.ActionState.Run;
		}
		// Beyond 30 units the path is recomputed to the target's current position. Nearer targets
		// keep the path from WeaponReady or the last refresh.
		if (temp_dis > 30f)
		{
			this.target = this.obj_target.transform.position;
			base.SearchPath();
		}
		// Player targets are told they are detected on every attack tick.
		if (this.obj_target.tag == "PLAYER")
		{
			this.obj_target.SendMessage("Detection");
		}
	}

	private void GetDropObj(string num_temp)
	{
		Debug.Log("GetItem:" + num_temp.ToString());
	}

	/// <summary>
	/// Message receivers that turn this zombie's outline on (mode 3) and off.
	/// </summary>
	private void ActiveTarget()
	{
		base.SetOutline(true, 3);
	}

	private void DeActiveTarget()
	{
		base.SetOutline(false, 0);
	}

	private void FindSignal(GameObject obj_bomb)
	{
	}

	private void FindBomb(GameObject obj_bomb)
	{
	}

	private void SendNoise(object[] obj)
	{
	}

	/// <summary>
	/// Takes a three-element array: a Vector3 destination, then a float and a string. The last two
	/// are only cast, so wrong types still throw. Outside Delay and NoAction, it enters Detect,
	/// waits 0.5–1 s and then walks to the destination through GotoMove(3), scanning every 0.2–0.5
	/// s.
	/// </summary>
	private void FixedGo(object[] obj)
	{
		Vector3 vec_dest = (Vector3)obj[0];
		_ = (float)obj[1];
		_ = (string)obj[2];
		if (this.this_action != ActionState.Delay && this_action != ActionState.NoAction)
		{
			this.target = vec_dest;
			this.vec_next = vec_dest;
			this.vec_before = this.tr_this.position;
			this.AI_state = csZombieDefence.AIState.Detect;
			this.time_ai = UnityEngine.Random.Range(0.5f, 1f);
			this.time_searchtarget = UnityEngine.Random.Range(0.2f, 0.5f);
			this.this_action = csHuman.ActionState.Idle;
			this.this_actionbefore = csHuman.ActionState.Idle;
			this.this_actionnext = csHuman.ActionState.Idle;
			this.ani_this.SetInteger("Animation_int", 0);
		}
	}

	/// <summary>
	/// Takes a hit message: [0] result string, [1] attacker, [2] weapon key, [3] damage, [4]
	/// forced-wound flag. Resistances are applied first, then reactions and slowdown if still
	/// alive, then kill counting and coins if dead.
	/// </summary>
	private void AttackHit(object[] obj)
	{
		string num_result = (string)obj[0];
		GameObject obj_attacker = (GameObject)obj[1];
		int num_type = Master.Use.CCDH(this.num_mychar).type;
		if (num_result != "Miss")
		{
			float num_damage = (float)obj[3];
			string num_weapon = (string)obj[2];
			switch (num_result)
			{
			case "Hand":
			case "Melee":
				// Melee resistance scales damage. For example, 40 damage with meleereg 0.25
				// becomes 40 * 0.75 = 30.
				num_damage *= 1f - Master.Use.CCDH(this.num_mychar).meleereg;
				break;
			case "Gun":
				// Sniper hits skip gun resistance when the sniper weapon's gm list contains 102.
				// All other gun hits are reduced by gunreg.
				if (num_weapon == Master.Use.GetDI().sniper)
				{
					if (!Master.Use.GIDW(num_weapon).gm.Contains(102))
					{
						num_damage *= 1f - Master.Use.CCDH(this.num_mychar).gunreg;
					}
				}
				else
				{
					num_damage *= 1f - Master.Use.CCDH(this.num_mychar).gunreg;
				}
				break;
			}
			// Writes the reduced damage back into the shared array, so AttackHitReal and
			// WoundAndAgrre both see the resisted value.
			obj[3] = num_damage;
			base.StopCoroutine("Slow_Co");
			this.AttackHitReal(obj);
		}
		// A Miss with a weapon key still reaches WoundAndAgrre, which ignores the miss except for
		// the Bomb branch and the run roll at its end.
		if (this.this_action != ActionState.Dead && this_action != ActionState.NoAction)
		{
			string num_hitweapon = (string)obj[2];
			if (num_hitweapon != string.Empty)
			{
				this.WoundAndAgrre(obj);
			}
			if (num_hitweapon != string.Empty)
			{
				float num_slow = 0f;
				// Slow strength is price * 0.01 for the minigun or sniper, for example price 50
				// gives 0.5, then 0.5 for Bomb and 0 otherwise. Slow_Co is restarted so only the
				// newest slow applies.
				if (num_hitweapon == Master.Use.GetDI().minigun || num_hitweapon == Master.Use.GetDI().sniper)
				{
					num_slow = Master.Use.GIDW(num_hitweapon).price * 0.01f;
				}
				else if (num_hitweapon == "Bomb")
				{
					num_slow = 0.5f;
				}
				base.StopCoroutine("Slow_Co");
				base.StartCoroutine("Slow_Co", num_slow);
			}
		}
		if (this.this_action == ActionState.Dead)
		{
			this.AI_state = csZombieDefence.AIState.Dead;
			// Counts a defence kill and rolls coins whenever the action is Dead after handling the
			// hit.
			Master.Use.GetDIG().num_defence_kill++;
			int num_coin = 0;
			if (!this.ok_big)
			{
				if (UnityEngine.Random.Range(0, 100) < 35)
				{
					// stage / 10 is integer division, and the upper bound is exclusive. For
					// example, stage 25 gives Range(1, 3), so 1 or 2 coins, while stages below 10
					// give Range(1, 1), which returns 1.
					num_coin = UnityEngine.Random.Range(1, 1 + Master.Use.GetDI().stage / 10);
				}
			}
			else
			{
				// Big zombies always drop coins: at stage 25, 5 or 6 coins, plus a 5% chance of
				// another 10 or 11.
				num_coin = UnityEngine.Random.Range(5, 5 + Master.Use.GetDI().stage / 10);
				if (UnityEngine.Random.Range(0, 100) < 5)
				{
					num_coin += UnityEngine.Random.Range(10, 10 + Master.Use.GetDI().stage / 10);
				}
			}
			if (num_coin > 0)
			{
				Master.Use.GetDIG().num_defence_coin += num_coin;
				csManager.obj_uiboss.SendMessage("DefenceGetCoin", num_coin);
			}
		}
	}

	/// <summary>
	/// Multiplies walk speed by 1 - num_slow, never below 0.1, for num_slow * 2 seconds. For
	/// example, 0.5 gives half speed for 1 s, and 3.0 is clamped to 0.1 for 6 s.
	/// </summary>
	private IEnumerator Slow_Co(float num_slow)
	{
		speed_walkslow = 1f - num_slow;
		if (speed_walkslow < 0.1f)
		{
			speed_walkslow = 0.1f;
		}
		yield return new WaitForSeconds(num_slow * 2f);
		speed_walkslow = 1f;
		yield break;
	}

	private void NpcKill(object[] obj)
	{
	}

	/// <summary>
	/// Decides the hit reaction. Bombs always wound, and other hits roll a wound chance by weapon
	/// type and subtype. Afterwards, normal zombies may start running (15% chance), and bombers and
	/// big zombies are forced to Walk.
	/// </summary>
	private void WoundAndAgrre(object[] obj)
	{
		bool ok_wound = false;
		string num_result = (string)obj[0];
		GameObject obj_attacker = (GameObject)obj[1];
		string num_weapon = (string)obj[2];
		if (num_weapon != "Bomb")
		{
			if (num_result != "Miss")
			{
				bool ok_forcewound = (bool)obj[4];
				float num_damage = (float)obj[3];
				int num_weapontype = Master.Use.GIDW(num_weapon).type;
				switch (num_weapontype)
				{
				case 1:
				{
					int lowtype = Master.Use.GIDW(num_weapon).lowtype;
					switch (lowtype)
					{
					// Melee subtypes wound when Range(0, 100) exceeds the threshold: subtype 1
					// gives 96–99 (4%), subtype 2 gives 86–99 (14%) and subtype 3 gives 66–99
					// (34%).
					case 1:
						if (UnityEngine.Random.Range(0, 100) > 95)
						{
							ok_wound = true;
						}
						if (UnityEngine.Random.Range(0, 100) <= 95)
						{
							break;
						}
						break;
					case 2:
						if (UnityEngine.Random.Range(0, 100) > 85)
						{
							ok_wound = true;
						}
						if (UnityEngine.Random.Range(0, 100) <= 90)
						{
							break;
						}
						break;
					case 3:
						if (UnityEngine.Random.Range(0, 100) > 65)
						{
							ok_wound = true;
						}
						if (UnityEngine.Random.Range(0, 100) <= 85)
						{
							break;
						}
						break;
					}
					break;
				}
				case 2:
				{
					int lowtype = Master.Use.GIDW(num_weapon).lowtype;
					switch (lowtype)
					{
					// Gun subtype chances: 3%, 2%, 24%, 4%, 7% and 2% for subtypes 1 to 6. Unknown
					// subtypes never wound.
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
				}
				case 3:
				{
					int lowtype = Master.Use.GIDW(num_weapon).lowtype;
					// Type 3 only wounds for subtype 1, at a 9% chance.
					if (lowtype == 1)
					{
						if (UnityEngine.Random.Range(0, 100) > 90)
						{
							ok_wound = true;
						}
						if (UnityEngine.Random.Range(0, 100) <= 90)
						{
							break;
						}
					}
					break;
				}
				case 4:
				{
					int lowtype = Master.Use.GIDW(num_weapon).lowtype;
					// Type 4 chances: 4%, 4%, 14% and 24% for subtypes 1 to 4.
					switch (lowtype)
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
				}
				// A forced-wound flag in obj[4] overrides every roll above.
				if (ok_forcewound)
				{
					ok_wound = true;
				}
				// During Delay no reaction is played, so a hit cannot interrupt the delay.
				if (this.this_action != csHuman.ActionState.Delay)
				{
					if (ok_wound)
					{
						base.AttackWound();
					}
					else
					{
						base.AttackSmall();
					}
				}
			}
		}
		else if (num_weapon == "Bomb")
		{
			base.AttackWound();
		}
		// Range(0, 20) > 16 is 17–19, a 15% chance that a normal zombie speeds up to Run. Bomber
		// and big zombies are set to Walk on every call.
		if (!this.ok_bomber && !this.ok_big)
		{
			if (UnityEngine.Random.Range(0, 20) > 16)
			{
				this.this_action = csHuman.ActionState.Run;
				this.this_actionbefore = csHuman.ActionState.Run;
				this.this_actionnext = csHuman.ActionState.Run;
			}
		}
		else
		{
			this.this_action = csHuman.ActionState.Walk;
			this.this_actionbefore = csHuman.ActionState.Walk;
			this.this_actionnext = csHuman.ActionState.Walk;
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
	/// Interval between target scans. FixedGo shortens it to 0.2–0.5 s.
	/// </summary>
	private float time_searchtarget = 0.2f;

	private float time_searchrot = 3f;

	/// <summary>
	/// Destination for GotoMove(3), set when a target or point is chosen.
	/// </summary>
	private Vector3 vec_next = Vector3.zero;

	/// <summary>
	/// Position when the current target was noticed. DetectInPos returns here through GotoMove(4).
	/// </summary>
	private Vector3 vec_before = Vector3.zero;

	/// <summary>
	/// Spawn position captured in SetCharNum, used by GotoMove(5).
	/// </summary>
	private Vector3 vec_first = Vector3.zero;

	/// <summary>
	/// Behaviour states for AIActiveUpdate. Idle, Sit, ObjSearch, ObjActive, Trade and Dead have no
	/// case there, so in those states only the target check, transition handling and base Update
	/// run.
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
}
