/*
 * Per-frame behaviour for a character built on the AIPath base class. Update first advances its
 * timers, then runs a state machine on this_action, with this_actionsub for the multi-stage
 * actions. The states move the character along its path or by keyboard direction, aim at
 * obj_target, and start attack, drop, activate or trade steps once range and facing checks pass.
 * After the switch, unless the character is dead, it handles the weapon timeout, the status UI and
 * life bar, the laser, the tick hooks and footsteps. Character data comes from Master.Use lookups
 * keyed by num_mychar, and all other state is kept in shared fields.
 */
using UnityEngine;

public partial class csHuman : AIPath
{
	public override void Update()
	{
		// With no character data for num_mychar the whole frame is skipped, including the
		// light-quality poll at the end.
		if (Master.Use.CCD(num_mychar) == null)
		{
			return ;
		}
		else if (timing_doubleclick <= 0.3f)
		{
			// Grows only while at or below 0.3, so it stops at most one frame's delta past 0.3.
			timing_doubleclick += Time.deltaTime;
		}
		// Counts down only while above 0.001; the inner check fires on the frame the timer drops
		// to 0.001 or below, then resets it to zero and sets ok_restore.
		if (timing_restore > 0.001f)
		{
			timing_restore -= Time.deltaTime;
			if (timing_restore <= 0.001f)
			{
				timing_restore = 0.0f;
				ok_restore = true;
				// Only for character "1" during tutorial 1; clearing num_battleexp makes the gain
				// message appear once.
				if (num_mychar == "1" && Master.Use.GetBI().tutorial == 1 && num_battleexp > 0)
				{
					csManager.obj_uiboss.SendMessage("ActiveSystemText",Master.Use.GetLocal(552) + "+" + num_battleexp.ToString());
					num_battleexp = 0;
				}
			}
		}
		if (timing_shoot > 0.0f)
		{
			timing_shoot -= Time.deltaTime;
			if (timing_shoot < 0.0f)
			{
				// Parking the timer at -1 keeps the outer > 0 test false, so num_shoot is cleared
				// once per expiry. For example, 0.01 minus a 0.016 frame gives -0.006, which
				// becomes -1.
				timing_shoot = -1.0f;
				num_shoot = 0;
			}
		}
		// The rate-of-fire timer accumulates only while ok_weaponrof is set; the attack states
		// compare it against the weapon's rof.
		if (ok_weaponrof)
		{
			timing_rof += Time.deltaTime;
		}
		
		// Runs before the state switch, so the switch sees whatever state this call leaves.
		WalkAndRun();
		switch (this_action)
		{
		case csHuman.ActionState.Idle:
			// Character "2" keeps turning toward vec_moverot while idle.
			if (num_mychar == "2")
			{
				base.RotateTowards(vec_moverot);
			}
			break;
		case csHuman.ActionState.Walk:
			// Character "1" without ok_mental follows its path unless ok_keyboard is set; with
			// keyboard input it moves along vec_movedir at walkspeed times speed_walkadd.
			if (num_mychar == "1" && !ok_mental)
			{
				if (!ok_keyboard)
				{
					ok_moving = true;
					// Stall detection starts once 0.5 s of movement has accumulated. After that
					// the timer is not advanced, and every frame compares the position to
					// vec_thisbefore; under 0.03 units in one frame stops the move. At 60 fps, 1.5
					// units per second is 0.025 per frame, which counts as stalled.
					if (timing_nowmoving > 0.5f)
					{
						// With time paused, displacement would read zero, so the 0.5 s wait
						// restarts instead of reporting a stall.
						if (Time.timeScale != 0.0f)
						{
							speed_this = Vector3.Distance(vec_thisbefore, tr_this.position);
							vec_thisbefore = tr_this.position;
							if (speed_this < 0.03f)
							{
								speed_this = 0.0f;
								ok_moving = false;
							}
						}
						else
						{
							timing_nowmoving = 0.0f;
						}
					}
					else
					{
						timing_nowmoving += Time.deltaTime;
					}
					dis_target = Vector3.Distance(tr_this.position, target);
					// Within 0.35 units of the path target counts as arrived, and the state drops
					// to Idle.
					if (dis_target < 0.35f)
					{
						ok_moving = false;
					}
					if (ok_moving)
					{
						// Translate with 0 means Space.World, so the path velocity is applied in
						// world axes without regard to the current rotation.
						tr_this.Translate(CalculateVelocity(base.GetFeetPosition()) * Time.deltaTime, 0);
						base.RotateTowards(targetDirection);
					}
					else
					{
						this_action = csHuman.ActionState.Idle;
					}
				}
				else
				{
					// ok_movedir suppresses the translation but the character still turns toward
					// vec_moverot.
					if (!ok_movedir)
					{
						tr_this.Translate(vec_movedir * Time.deltaTime * Master.Use.CCDH("1").walkspeed * speed_walkadd, 0);
					}
					base.RotateTowards(vec_moverot);
				}
			}
			else
			{
				// Other characters, and character "1" while ok_mental is set, always use the same
				// path-following steps as the branch above.
				ok_moving = true;
				if (timing_nowmoving > 0.5f)
				{
					if (Time.timeScale != 0.0f)
					{
						speed_this = Vector3.Distance(vec_thisbefore, tr_this.position);
						vec_thisbefore = tr_this.position;
						if (speed_this < 0.03f)
						{
							speed_this = 0.0f;
							ok_moving = false;
						}
					}
					else
					{
						timing_nowmoving = 0.0f;
					}
				}
				else
				{
					timing_nowmoving += Time.deltaTime;
				}
				dis_target = Vector3.Distance(tr_this.position, target);
				if (dis_target < 0.35f)
				{
					ok_moving = false;
				}
				if (ok_moving)
				{
					tr_this.Translate(CalculateVelocity(base.GetFeetPosition()) * Time.deltaTime, 0);
					base.RotateTowards(targetDirection);
				}
				else
				{
					this_action = csHuman.ActionState.Idle;
				}
			}
			break;
		case csHuman.ActionState.Run:
			// Mirrors Walk; only the keyboard speed changes, using runspeed instead of walkspeed.
			if (num_mychar == "1" && !ok_mental)
			{
				if (!ok_keyboard)
				{
					ok_moving = true;
					if (timing_nowmoving > 0.5f)
					{
						if (Time.timeScale != 0.0f)
						{
							speed_this = Vector3.Distance(vec_thisbefore, tr_this.position);
							vec_thisbefore = tr_this.position;
							if (speed_this < 0.03f)
							{
								speed_this = 0.0f;
								ok_moving = false;
							}
						}
						else
						{
							timing_nowmoving = 0.0f;
						}
					}
					else
					{
						timing_nowmoving += Time.deltaTime;
					}
					dis_target = Vector3.Distance(tr_this.position, target);
					if (dis_target < 0.35f)
					{
						ok_moving = false;
					}
					if (ok_moving)
					{
						tr_this.Translate(CalculateVelocity(base.GetFeetPosition()) * Time.deltaTime, 0);
						base.RotateTowards(targetDirection);
					}
					else
					{
						this_action = csHuman.ActionState.Idle;
					}
				}
				else
				{
					if (!ok_movedir)
					{
						tr_this.Translate(vec_movedir * Time.deltaTime * Master.Use.CCDH("1").runspeed * speed_walkadd, 0);
					}
					base.RotateTowards(vec_moverot);
				}
			}
			else
			{
				ok_moving = true;
				if (timing_nowmoving > 0.5f)
				{
					if (Time.timeScale != 0.0f)
					{
						speed_this = Vector3.Distance(vec_thisbefore, tr_this.position);
						vec_thisbefore = tr_this.position;
						if (speed_this < 0.03f)
						{
							speed_this = 0.0f;
							ok_moving = false;
						}
					}
					else
					{
						timing_nowmoving = 0.0f;
					}
				}
				else
				{
					timing_nowmoving += Time.deltaTime;
				}
				dis_target = Vector3.Distance(tr_this.position, target);
				if (dis_target < 0.35f)
				{
					ok_moving = false;
				}
				if (ok_moving)
				{
					tr_this.Translate(CalculateVelocity(base.GetFeetPosition()) * Time.deltaTime, 0);
					base.RotateTowards(targetDirection);
				}
				else
				{
					this_action = csHuman.ActionState.Idle;
				}
			}
			break;
		case csHuman.ActionState.Melee:
			if (obj_target != null)
			{
				// vec_dir_0 and vec_dir_1 hold the target and own positions; they are flattened
				// below, and AttackWeapon reuses them in later frames.
				vec_dirtarget = (obj_target.transform.position - tr_this.position).normalized;
				vec_dir_0 = obj_target.transform.position;
				vec_dir_1 = tr_this.position;
				dis_target = Vector3.Distance(vec_dir_0, vec_dir_1);
				if (this_actionsub == csHuman.ActionStateSub.ReadyWeapon)
				{
					ok_outpot = false;
					// ok_outpot becomes true only after 0.3 s in timing_output, which delays the
					// first swing after the weapon is ready.
					if (timing_output >= 0.3f)
					{
						ok_outpot = true;
					}
					else
					{
						timing_output += Time.deltaTime;
					}
					ok_shoot = false;
					// The target must lie between 0.5 below and 1.5 above. Facing is then tested
					// on the flattened direction: each of the x and z components must be within
					// 0.05 of the forward vector. Straight ahead gives 0, while 3 degrees off
					// gives an x gap of about 0.052, which fails.
					float heightDiff = vec_dir_0.y - vec_dir_1.y;
					vec_dir_0.y = 0.0f;
					vec_dir_1.y = 0.0f;
					if (heightDiff >= -0.5f && heightDiff <= 1.5f)
					{
						Vector3 dirFlat = (vec_dir_0 - vec_dir_1).normalized;
						vec_rotthis = tr_this.TransformDirection(Vector3.forward);
						float diffX = Mathf.Abs(dirFlat.x - vec_rotthis.x);
						float diffZ = Mathf.Abs(dirFlat.z - vec_rotthis.z);
						if (diffX <= 0.05f && diffZ <= 0.05f)
						{
							ok_shoot = true;
						}
					}
					dis_target = Vector3.Distance(vec_dir_0, vec_dir_1);
					// A weapon at zero durability is put away through QuickWeaponOut(0) and
					// WeaponOutput, and character "1" gets a system text.
					if (Master.Use.GIDW(Master.Use.CCDH(num_mychar).weaponslot[0]).durathis > 0.0f)
					{
						// The attack starts only inside range minus dis_attackclose, while
						// AttackWeapon continues up to the full range. With range 2 and
						// dis_attackclose 0.5, it starts below 1.5 and stops at 2.
						if (dis_target < Master.Use.GIDW(Master.Use.CCDH(num_mychar).weaponslot[0]).range - dis_attackclose)
						{
							if (ok_outpot && ok_shoot)
							{
								this_actionsub = csHuman.ActionStateSub.AttackWeapon;
							}
							base.RotateTowards(vec_dirtarget);
							timing_targetcheck = 0.0f;
						}
						else
						{
							// While out of range, the path is recomputed toward the target's
							// current position every 0.2 s, and the character keeps moving along
							// the old path in between.
							if (timing_targetcheck > 0.2f)
							{
								timing_targetcheck = 0.0f;
								target = obj_target.transform.position;
								base.SearchPath();
							}
							else
							{
								timing_targetcheck += Time.deltaTime;
							}
							tr.Translate(CalculateVelocity(base.GetFeetPosition()) * Time.deltaTime, 0);
							base.RotateTowards(targetDirection);
						}
					}
					else
					{
						QuickWeaponOut(0);
						WeaponOutput();
						if (num_mychar == "1")
						{
							csManager.obj_uiboss.SendMessage("ActiveSystemText",Master.Use.GetLocal(547));
						}
					}
				}
				else if (this_actionsub == csHuman.ActionStateSub.AttackWeapon)
				{
					base.RotateTowards(vec_dirtarget);
					dis_target = Vector3.Distance(vec_dir_0, vec_dir_1);
					if (dis_target < Master.Use.GIDW(Master.Use.CCDH(num_mychar).weaponslot[0]).range)
					{
						// The coroutine is started only once timing_rof reaches the weapon's rof;
						// ok_bomber selects BomberDead_Co instead of the melee attack.
						if (timing_rof >= Master.Use.GIDW(Master.Use.CCDH(num_mychar).weaponslot[0]).rof)
						{
							if (ok_bomber)
							{
								StartCoroutineD("BomberDead_Co");
							}
							else
							{
								StartCoroutineD("MeleeAttack_Co");
							}
						}
					}
					else
					{
						// Leaving range resets the repath timer and returns to ReadyWeapon, so
						// chasing resumes on the next frame.
						timing_targetcheck = 0.0f;
						this_actionsub = csHuman.ActionStateSub.ReadyWeapon;
					}
				}
			}
			break;
		case csHuman.ActionState.Gun:
			if (obj_target != null)
			{
				vec_dirtarget = (obj_target.transform.position - tr_this.position).normalized;
				// In Gun the character turns toward the target in every sub-state, not only while
				// aiming.
				RotateTowards(vec_dirtarget);
				if (this_actionsub == csHuman.ActionStateSub.ReadyWeapon)
				{
					ok_outpot = false;
					if (timing_output >= 0.3f)
					{
						ok_outpot = true;
					}
					else
					{
						timing_output += Time.deltaTime;
					}
					ok_shoot = false;
					vec_dir_0 = obj_target.transform.position;
					vec_dir_1 = tr_this.position;
					vec_dir_0.y = 0.0f;
					vec_dir_1.y = 0.0f;
					Vector3 dirFlat = (vec_dir_0 - vec_dir_1).normalized;
					vec_rotthis = tr_this.TransformDirection(Vector3.forward);
					float diffX = Mathf.Abs(dirFlat.x - vec_rotthis.x);
					float diffZ = Mathf.Abs(dirFlat.z - vec_rotthis.z);
					if (diffX <= 0.05f && diffZ <= 0.05f)
					{
						ok_shoot = true;
					}
					// When ok_range is false the equipped gun is used; when it is true the
					// eff_zombierange/ZombieFire timing below applies.
					if (!ok_range)
					{
						if (Master.Use.GIDW(Master.Use.CCDH(num_mychar).weaponslot[0]).durathis > 0.0f)
						{
							if (!ok_reload)
							{
								// An empty magazine calls GunReload instead of aiming, and while
								// ok_reload is set no attack can start.
								if (Master.Use.GIDW(Master.Use.CCDH(num_mychar).weaponslot[0]).maginammo <= 0)
								{
									GunReload();
								}
								else
								{
									RaycastHit raycastHit=new RaycastHit();
									// The ray starts 2 units above the feet and reaches 35 units
									// on the given layer mask. The first collider hit must carry a
									// tag from list_hitall, so a miss or a blocking object keeps
									// the state in ReadyWeapon.
									if (ok_outpot && ok_shoot && Physics.Raycast(tr_this.position + new Vector3(0f, 2f, 0f), vec_dirtarget, out raycastHit, 35f, 7680) && this.list_hitall.Contains(raycastHit.collider.tag))
									{
										this_actionsub = csHuman.ActionStateSub.AttackWeapon;
									}
								}
							}
						}
						else
						{
							QuickWeaponOut(0);
							WeaponOutput();
							if (num_mychar == "1")
							{
								csManager.obj_uiboss.SendMessage("ActiveSystemText",Master.Use.GetLocal(547));
							}
							// After the broken gun is put away, the character switches to Melee
							// against the same target.
							this_action = csHuman.ActionState.Melee;
						}
					}
					else
					{
						// The charge effect starts at 3 s of timing_rof, while still aiming.
						if (timing_rof >= 3f && !eff_zombierange.isPlaying)
						{
							eff_zombierange.Play();
						}
						RaycastHit raycastHit=new RaycastHit();
						// The test is negated: the attack starts only when the 13-unit ray finds
						// nothing on its mask between the character and the target.
						if (ok_outpot && ok_shoot && !Physics.Raycast(tr_this.position + new Vector3(0f, 2f, 0f), vec_dirtarget, out raycastHit, 13f, 5632))
						{
							this_actionsub = csHuman.ActionStateSub.AttackWeapon;
						}
					}
				}
				else if (this_actionsub == csHuman.ActionStateSub.AttackWeapon)
				{
					if (!ok_range)
					{
						// GunFire runs each time timing_rof reaches the weapon's rof, and
						// num_fastshot is cleared after each shot.
						if (timing_rof >= Master.Use.GIDW(Master.Use.CCDH(num_mychar).weaponslot[0]).rof)
						{
							GunFire();
							num_fastshot = 0;
						}
					}
					else
					{
						// With key "501055" present, the effect starts at 1 s and ZombieFire at 2
						// s; otherwise the times are 2 s and 3.5 s.
						if (Master.Use.GMI().ContainsKey("501055"))
						{
							if (timing_rof >= 1f && !eff_zombierange.isPlaying)
							{
								eff_zombierange.Play();
							}
							if (timing_rof >= 2f)
							{
								ZombieFire();
							}
						}
						else
						{
							if (timing_rof >= 2f && !eff_zombierange.isPlaying)
							{
								eff_zombierange.Play();
							}
							if (timing_rof >= 3.5f)
							{
								ZombieFire();
							}
						}
					}
				}
			}
			break;
		case csHuman.ActionState.DropObj:
			if (this_actionsub == csHuman.ActionStateSub.DropObjMove)
			{
				ok_goal = false;
				vec_dir_0 = obj_target.transform.position;
				vec_dir_1 = tr_this.position;
				float heightDiff = vec_dir_0.y - vec_dir_1.y;
				vec_dir_0.y = 0.0f;
				vec_dir_1.y = 0.0f;
				dis_target = Vector3.Distance(vec_dir_0, vec_dir_1);
				// Targets no more than 0.5 above, including any below, need a flat distance under
				// 1. Higher targets accept under 2.7, so a target 1 unit up and 2 units away
				// counts as reached.
				if (heightDiff <= 0.5f)
				{
					if (dis_target < 1f)
					{
						ok_goal = true;
					}
				}
				else if (dis_target < 2.7f)
				{
					ok_goal = true;
				}
				if (ok_goal)
				{
					this_actionsub = csHuman.ActionStateSub.DropObjActive;
					WeaponInput();
				}
				else
				{
					ok_moving = true;
					if (timing_nowmoving > 0.5f)
					{
						if (Time.timeScale != 0.0f)
						{
							speed_this = Vector3.Distance(vec_thisbefore, tr_this.position);
							vec_thisbefore = tr_this.position;
							if (speed_this < 0.03f)
							{
								speed_this = 0.0f;
								ok_moving = false;
							}
						}
						else
						{
							timing_nowmoving = 0.0f;
						}
					}
					else
					{
						timing_nowmoving += Time.deltaTime;
					}
					// Unlike Walk, there is no distance-based arrival here: the move stops only
					// when a stall is detected, which drops the state to Idle.
					if (ok_moving)
					{
						tr.Translate(CalculateVelocity(base.GetFeetPosition()) * Time.deltaTime, 0);
						base.RotateTowards(targetDirection);
					}
					else
					{
						this_action = csHuman.ActionState.Idle;
					}
				}
			}
			else if (this_actionsub == csHuman.ActionStateSub.DropObjActive)
			{
				vec_dirtarget = (obj_target.transform.position - tr_this.position).normalized;
				ok_shoot = false;
				vec_dir_0 = obj_target.transform.position;
				vec_dir_1 = tr_this.position;
				float heightDiff = vec_dir_0.y - vec_dir_1.y;
				// The height window is -0.5 to 2.5 with a 0.1 facing tolerance. Outside the window
				// the action is abandoned and obj_target is cleared, which leaves ok_shoot false.
				if (heightDiff >= -0.5f && heightDiff <= 2.5f)
				{
					vec_dir_0.y = 0.0f;
					vec_dir_1.y = 0.0f;
					Vector3 dirFlat = (vec_dir_0 - vec_dir_1).normalized;
					vec_rotthis = tr_this.TransformDirection(Vector3.forward);
					float diffX = Mathf.Abs(dirFlat.x - vec_rotthis.x);
					float diffZ = Mathf.Abs(dirFlat.z - vec_rotthis.z);
					if (diffX <= 0.1f && diffZ <= 0.1f)
					{
						ok_shoot = true;
					}
				}
				else
				{
					this_action = csHuman.ActionState.Idle;
					obj_target = null;
				}
				if (ok_shoot)
				{
					// DropObjWait matches neither sub-branch, so Update does nothing more in this
					// state while DropObj_Co runs.
					this_actionbefore = csHuman.ActionState.Idle;
					this_actionsub = csHuman.ActionStateSub.DropObjWait;
					StartCoroutineD("DropObj_Co");
				}
				else
				{
					RotateTowards(vec_dirtarget);
				}
			}
			break;
		case csHuman.ActionState.ActiveObj:
			if (this_actionsub == csHuman.ActionStateSub.ActiveObjMove)
			{
				ok_goal = false;
				// The approach uses the path target rather than obj_target, and arrival is a flat
				// distance under 0.65.
				vec_dir_0 = target;
				vec_dir_1 = tr_this.position;
				vec_dir_0.y = 0.0f;
				vec_dir_1.y = 0.0f;
				dis_target = Vector3.Distance(vec_dir_0, vec_dir_1);
				if (dis_target < 0.65f)
				{
					ok_goal = true;
				}
				if (ok_goal)
				{
					this_actionsub = csHuman.ActionStateSub.ActiveObjActive;
					WeaponInput();
				}
				else
				{
					ok_moving = true;
					if (timing_nowmoving > 0.5f)
					{
						if (Time.timeScale != 0.0f)
						{
							speed_this = Vector3.Distance(vec_thisbefore, tr_this.position);
							vec_thisbefore = tr_this.position;
							if (speed_this < 0.03f)
							{
								speed_this = 0.0f;
								ok_moving = false;
							}
						}
						else
						{
							timing_nowmoving = 0.0f;
						}
					}
					else
					{
						timing_nowmoving += Time.deltaTime;
					}
					if (ok_moving)
					{
						tr.Translate(CalculateVelocity(base.GetFeetPosition()) * Time.deltaTime, 0);
						base.RotateTowards(targetDirection);
					}
					else
					{
						this_action = csHuman.ActionState.Idle;
					}
				}
			}
			else if (this_actionsub == csHuman.ActionStateSub.ActiveObjActive)
			{
				vec_dirtarget = (obj_target.transform.position - tr_this.position).normalized;
				ok_shoot = false;
				vec_dir_0 = obj_target.transform.position;
				vec_dir_1 = tr_this.position;
				float heightDiff = vec_dir_0.y - vec_dir_1.y;
				// The checks match DropObjActive, with a narrower height window of up to 2 and a
				// looser facing tolerance of 0.15.
				if (heightDiff >= -0.5f && heightDiff <= 2f)
				{
					vec_dir_0.y = 0.0f;
					vec_dir_1.y = 0.0f;
					Vector3 dirFlat = (vec_dir_0 - vec_dir_1).normalized;
					vec_rotthis = tr_this.TransformDirection(Vector3.forward);
					float diffX = Mathf.Abs(dirFlat.x - vec_rotthis.x);
					float diffZ = Mathf.Abs(dirFlat.z - vec_rotthis.z);
					if (diffX <= 0.15f && diffZ <= 0.15f)
					{
						ok_shoot = true;
					}
				}
				else
				{
					this_action = csHuman.ActionState.Idle;
					obj_target = null;
				}
				if (ok_shoot)
				{
					this_actionbefore = csHuman.ActionState.Idle;
					this_actionsub = csHuman.ActionStateSub.ActiveObjWait;
					StartCoroutineD("ActiveObj_Co");
				}
				else
				{
					RotateTowards(vec_dirtarget);
				}
			}
			break;
		case csHuman.ActionState.Trade:
			if (this_actionsub == csHuman.ActionStateSub.TradeMove)
			{
				ok_goal = false;
				vec_dir_0 = obj_target.transform.position;
				vec_dir_1 = tr_this.position;
				vec_dir_0.y = 0.0f;
				vec_dir_1.y = 0.0f;
				dis_target = Vector3.Distance(vec_dir_0, vec_dir_1);
				// A trade partner counts as reached within 2.5 flat units.
				if (dis_target < 2.5f)
				{
					ok_goal = true;
				}
				if (ok_goal)
				{
					this_actionsub = csHuman.ActionStateSub.TradeActive;
					WeaponInput();
				}
				else
				{
					ok_moving = true;
					if (timing_nowmoving > 0.5f)
					{
						if (Time.timeScale != 0.0f)
						{
							speed_this = Vector3.Distance(vec_thisbefore, tr_this.position);
							vec_thisbefore = tr_this.position;
							if (speed_this < 0.03f)
							{
								speed_this = 0.0f;
								ok_moving = false;
							}
						}
						else
						{
							timing_nowmoving = 0.0f;
						}
					}
					else
					{
						timing_nowmoving += Time.deltaTime;
					}
					if (ok_moving)
					{
						tr.Translate(CalculateVelocity(base.GetFeetPosition()) * Time.deltaTime, 0);
						base.RotateTowards(targetDirection);
					}
					else
					{
						this_action = csHuman.ActionState.Idle;
					}
				}
			}
			else if (this_actionsub == csHuman.ActionStateSub.TradeActive)
			{
				vec_dirtarget = (obj_target.transform.position - tr_this.position).normalized;
				ok_shoot = false;
				vec_dir_0 = obj_target.transform.position;
				vec_dir_1 = tr_this.position;
				float heightDiff = vec_dir_0.y - vec_dir_1.y;
				if (heightDiff >= -0.5f && heightDiff <= 2f)
				{
					vec_dir_0.y = 0.0f;
					vec_dir_1.y = 0.0f;
					Vector3 dirFlat = (vec_dir_0 - vec_dir_1).normalized;
					vec_rotthis = tr_this.TransformDirection(Vector3.forward);
					float diffX = Mathf.Abs(dirFlat.x - vec_rotthis.x);
					float diffZ = Mathf.Abs(dirFlat.z - vec_rotthis.z);
					if (diffX <= 0.05f && diffZ <= 0.05f)
					{
						ok_shoot = true;
					}
				}
				else
				{
					this_action = csHuman.ActionState.Idle;
					obj_target = null;
				}
				if (ok_shoot)
				{
					this_actionbefore = csHuman.ActionState.Idle;
					this_actionsub = csHuman.ActionStateSub.TradeWait;
					// The partner receives this object and num_mychar through ActiveTrade, and
					// TradeWait stops further processing in this state.
					obj_target.SendMessage("ActiveTrade",message(new object[] { obj_this, num_mychar }));
				}
				else
				{
					RotateTowards(vec_dirtarget);
				}
			}
			break;
		}
		if (this_action != csHuman.ActionState.Dead)
		{
			// A weapon left out for 15 s in Idle, Walk or Run is handled according to mode.
			// Without ok_range it calls WeaponInput. With ok_range it clears ok_weapon and resets
			// both weapon animator integers. Any other state resets the count.
			if (this_action == csHuman.ActionState.Idle || this_action == csHuman.ActionState.Walk || this_action == csHuman.ActionState.Run)
			{
				if (!ok_range)
				{
					if (ok_weapon)
					{
						if (timing_input >= 15f)
						{
							WeaponInput();
						}
						else
						{
							timing_input += Time.deltaTime;
						}
					}
				}
				else if (ok_weapon)
				{
					if (timing_input >= 15f)
					{
						ok_weapon = false;
						ani_this.SetInteger("WeaponType_i", 0);
						ani_this.SetInteger("WeaponLowType_i", 0);
					}
					else
					{
						timing_input += Time.deltaTime;
					}
				}
			}
			else
			{
				timing_input = 0.0f;
			}
			csHuman.ActionState state_moving = this.MovingSpeed();
			// The status UI keeps a fixed 45-degree pitch and turns with the camera's yaw plus 45.
			Vector3 eulerAngles = new Vector3(45f, csManager.tr_camerasys.localEulerAngles.y + 45f, 0f);
			this.obj_stateui.transform.eulerAngles = eulerAngles;
			// The life bar's x scale is life divided by lifemax; height and depth stay fixed.
			this.obj_lifestate.transform.localScale = new Vector3(Master.Use.CCDH(num_mychar).life / Master.Use.CCDH(num_mychar).lifemax, 0.15f, 1f);
			if (this.ok_laser)
			{
				this.GunLaser();
			}
			if (num_mychar == "1")
			{
				this.ActivePlayerTic(Time.deltaTime);
			}
			this.ActiveHumanTic(state_moving, Time.deltaTime);
			this.ActiveFootStep(state_moving);
			// Pins the model under CharacterObj to the root every frame, cancelling any local
			// offset on that child.
			this.tr_this.transform.Find("CharacterObj").GetChild(0).localPosition = Vector3.zero;
		}
		// Unscaled time keeps this poll running while the game is paused and after death.
		// SetLightQuality runs only when the quality setting has changed since the last check, at
		// most every 0.1 s.
		this.light_setttingtimer += Time.unscaledDeltaTime;
		if (this.light_setttingtimer > 0.1f)
		{
			this.light_setttingtimer = 0f;
			if (num_quality != Master.Use.GetBI().quality)
			{
				this.num_quality = Master.Use.GetBI().quality;
				this.SetLightQuality();
			}
		}
	}
	/// <summary>
	/// Draws the aim line from the weapon's Fire child straight along the character's forward
	/// direction.
	/// </summary>
	private void GunLaser()
	{
		RaycastHit raycastHit=new RaycastHit();
		Vector3 origin = this.obj_weaponhandD[num_weaponpos].transform.Find("Fire").position;
		Vector3 direction = this.tr_this.TransformDirection(Vector3.forward);
		float laserRange = 0f;
		// The length depends on the weapon index; indices not listed keep a length of 0.
		switch (Master.Use.GIDW(Master.Use.CCDH(num_mychar).weaponslot[0]).index)
		{
			case 15:
				laserRange = 4f;
				break;
			case 16:
				laserRange = 4f;
				break;
			case 17:
				laserRange = 4f;
				break;
			case 18:
				laserRange = 7f;
				break;
			case 19:
				laserRange = 7f;
				break;
			case 20:
				laserRange = 7f;
				break;
			case 21:
				laserRange = 3f;
				break;
			case 22:
				laserRange = 3f;
				break;
			case 23:
				laserRange = 3f;
				break;
			case 24:
				laserRange = 15f;
				break;
			case 25:
				laserRange = 15f;
				break;
			case 26:
				laserRange = 20f;
				break;
			case 27:
				laserRange = 3f;
				break;
		}
		// Character "2" gets 15 extra units, so index 18 gives 22.
		if (this.num_mychar == "2")
		{
			laserRange += 15f;
		}
		Vector3 laserEnd;
		// The line ends at the first hit on the mask, or at full length when nothing is hit.
		if (Physics.Raycast(origin, direction, out raycastHit, laserRange, 7680))
		{
			laserEnd = raycastHit.point;
		}
		else
		{
			laserEnd = origin + this.tr_this.TransformDirection(Vector3.forward) * laserRange;
		}
		this.line_laser.SetPosition(0, origin);
		this.line_laser.SetPosition(1, laserEnd);
	}
	public void ActiveFootStep(csHuman.ActionState state_moving)
	{
		
		if (Master.Use.CCD(num_mychar) != null)
		{
			bool ok_step = false;
			bool ok_running = false;
			// Sit and Idle preset the timer to 0.2, so the first step after starting comes after
			// 0.2 s of walking or 0.1 s of running. After that, steps come at intervals above 0.4
			// s when walking and above 0.3 s when running.
			switch (state_moving)
			{
			case csHuman.ActionState.Sit:
				this.timing_step = 0.2f;
				break;
			case csHuman.ActionState.Idle:
				this.timing_step = 0.2f;
				break;
			case csHuman.ActionState.Walk:
				this.timing_step += Time.deltaTime;
				if (this.timing_step > 0.4f)
				{
					ok_step = true;
					this.timing_step = 0f;
				}
				break;
			case csHuman.ActionState.Run:
				this.timing_step += Time.deltaTime;
				if (this.timing_step > 0.3f)
				{
					ok_step = true;
					ok_running = true;
					this.timing_step = 0f;
				}
				break;
			}
			
			if (ok_step)
			{
				
				Vector3 origin = this.tr_this.position + new Vector3(0f, 1f, 0f);
				RaycastHit raycastHit=new RaycastHit();
				Vector3 down = Vector3.down;
				// Probes from 1 unit above the feet for 1.4 units, so ground up to 0.4 below the
				// feet counts; with no ground hit, no sound plays.
				if (Physics.Raycast(origin, down, out raycastHit, 1.4f, 256))
				{
					string stepSound = string.Empty;
					float noise = 0f;
					// Noise is a base value per surface tag, reduced by dexterity times 0.005.
					// Character "1" adds achi_dexterity to its dexterity. CLAY uses grass clips 3
					// to 5. Unknown or null tags play grass clips 0 to 2 and leave the noise at 0.
					if (this.num_mychar == "1")
					{
						string tag = raycastHit.collider.tag;
						if (tag != null)
						{
							if (!(tag == "CONCRETE"))
							{
								if (!(tag == "GRASS"))
								{
									if (!(tag == "WOOD"))
									{
										if (!(tag == "WATER"))
										{
											if (!(tag == "DIRTY"))
											{
												if (tag == "CLAY")
												{
													stepSound = "StepGrass_" + UnityEngine.Random.Range(3, 6).ToString();
													noise = 2.5f - (Master.Use.CCDH(this.num_mychar).state_dexterity + (float)Master.Use.CCDH(this.num_mychar).AHD.achi_dexterity) * 0.005f;
												}
												else
												{
													stepSound = "StepGrass_" + UnityEngine.Random.Range(0, 3).ToString();
												}
											}
											else
											{
												stepSound = "StepDirty_" + UnityEngine.Random.Range(0, 4).ToString();
												noise = 3.6f - (Master.Use.CCDH(this.num_mychar).state_dexterity + (float)Master.Use.CCDH(this.num_mychar).AHD.achi_dexterity) * 0.005f;
											}
										}
										else
										{
											stepSound = "StepWater_" + UnityEngine.Random.Range(0, 4).ToString();
											noise = 5.5f - (Master.Use.CCDH(this.num_mychar).state_dexterity + (float)Master.Use.CCDH(this.num_mychar).AHD.achi_dexterity) * 0.005f;
										}
									}
									else
									{
										stepSound = "StepWood_" + UnityEngine.Random.Range(0, 3).ToString();
										noise = 4.2f - (Master.Use.CCDH(this.num_mychar).state_dexterity + (float)Master.Use.CCDH(this.num_mychar).AHD.achi_dexterity) * 0.005f;
									}
								}
								else
								{
									stepSound = "StepGrass_" + UnityEngine.Random.Range(0, 3).ToString();
									noise = 1.8f - (Master.Use.CCDH(this.num_mychar).state_dexterity + (float)Master.Use.CCDH(this.num_mychar).AHD.achi_dexterity) * 0.005f;
								}
							}
							else
							{
								stepSound = "StepConc_" + UnityEngine.Random.Range(0, 2).ToString();
								noise = 3f - (Master.Use.CCDH(this.num_mychar).state_dexterity + (float)Master.Use.CCDH(this.num_mychar).AHD.achi_dexterity) * 0.005f;
							}
						}
						else
						{
							stepSound = "StepGrass_" + UnityEngine.Random.Range(0, 3).ToString();
						}
					}
					else if (this.num_mychar.Length > 0)
					{
						// Other characters use state_dexterity alone. An empty num_mychar skips
						// both branches, leaving stepSound empty and the noise at 0.
						string tag = raycastHit.collider.tag;
						if (tag != null)
						{
							if (!(tag == "CONCRETE"))
							{
								if (!(tag == "GRASS"))
								{
									if (!(tag == "WOOD"))
									{
										if (!(tag == "WATER"))
										{
											if (!(tag == "DIRTY"))
											{
												if (tag == "CLAY")
												{
													stepSound = "StepGrass_" + UnityEngine.Random.Range(3, 6).ToString();
													noise = 2.5f - Master.Use.CCDH(this.num_mychar).state_dexterity * 0.005f;
												}
												else
												{
													stepSound = "StepGrass_" + UnityEngine.Random.Range(0, 3).ToString();
												}
											}
											else
											{
												stepSound = "StepDirty_" + UnityEngine.Random.Range(0, 4).ToString();
												noise = 3.6f - Master.Use.CCDH(this.num_mychar).state_dexterity * 0.005f;
											}
										}
										else
										{
											stepSound = "StepWater_" + UnityEngine.Random.Range(0, 4).ToString();
											noise = 5.5f - Master.Use.CCDH(this.num_mychar).state_dexterity * 0.005f;
										}
									}
									else
									{
										stepSound = "StepWood_" + UnityEngine.Random.Range(0, 3).ToString();
										noise = 4.2f - Master.Use.CCDH(this.num_mychar).state_dexterity * 0.005f;
									}
								}
								else
								{
									stepSound = "StepGrass_" + UnityEngine.Random.Range(0, 3).ToString();
									noise = 1.8f - Master.Use.CCDH(this.num_mychar).state_dexterity * 0.005f;
								}
							}
							else
							{
								stepSound = "StepConc_" + UnityEngine.Random.Range(0, 2).ToString();
								noise = 3f - Master.Use.CCDH(this.num_mychar).state_dexterity * 0.005f;
							}
						}
						else
						{
							stepSound = "StepGrass_" + UnityEngine.Random.Range(0, 3).ToString();
						}
					}
					// The extra 1 is added before the thresholds. Grass with a total dexterity of
					// 100 gives 1.8 - 0.5 + 1 = 2.3.
					noise += 1f;
					csManager.obj_this.SendMessage("ActiveAudio", message(new object[]
					{
						stepSound,
						this.tr_this,
						false,
						false
					}));
					// A running step raises noise at three times the value whenever it is above
					// 0.01, while a walking step raises noise only above 2.5. The grass example is
					// silent when walking and gives 6.9 when running.
					if (ok_running)
					{
						if (noise > 0.01f)
						{
							this.ActiveNoise(noise * 3f);
						}
					}
					else if (noise > 2.5f)
					{
						this.ActiveNoise(noise);
					}
				}
			}
		}
	}
}
