/*
 * Controls the player character in a stationary-defence setting. It turns mouse buttons, pointer
 * position and movement input into facing, auto-aimed or held attacks, and click-driven moves or
 * interactions, and it applies incoming hits to the durability of weapon record "101". Update runs
 * each frame, handling held attacks, mouse-facing, stale targets and path markers while ok_active
 * is set, and keeping the aim marker in step with ok_weapon. A click becomes a world object in
 * InputFirst, and MoveActive turns that object into new values of this_action (or this_actionnext
 * while in Delay), this_actionbefore, obj_target, the pointer icon and a path search. Awake must
 * find both cameras, SetCharNum or SetCharNumNew must fill list_hit, and GameStart must set
 * ok_active before any input takes effect.
 */
using System;
using System.Collections.Generic;
using Pathfinding;
using UnityEngine;

/// <summary>
/// Extends csHuman and drives its shared state (this_action, this_actionnext, this_actionbefore,
/// this_actionsub, obj_target, ok_weapon and the attack timers) from player input.
/// </summary>
public class csPlayerDefence : csHuman
{
	protected override void Awake()
	{
		base.Awake();
		// Both cameras come from fixed child paths under the manager roots; if a path is missing,
		// Find returns null and the GetComponent call throws here in Awake.
		this.cam_main = csManager.obj_gameboss.transform.Find("CameraSys/Camera").GetComponent<Camera>();
		this.cam_mainui = csManager.obj_uiboss.transform.Find("Root/Camera").GetComponent<Camera>();
	}

	protected override void Start()
	{
		base.Start();
	}

	/// <summary>
	/// Prepares the character with id num_init. Physics are parked (collider off, rigidbody
	/// kinematic) until SetMove, the marker is hidden, the model is re-centred and list_hit is
	/// filled through SetTarget. Unlike SetCharNum, it also calls ResetParameters and hides
	/// csManager.obj_aim.
	/// </summary>
	private void SetCharNumNew(string num_init)
	{
		this.num_mychar = num_init;
		base.Reset();
		this.capcol_this.enabled = false;
		this.ri_this.isKinematic = true;
		base.ResetParameters();
		csManager.pro_marker.enabled = false;
		this.ActivePointerIcon("PointerOff");
		csManager.pro_marker.ignoreLayers = this.pointer_target;
		this.tr_this.Find("CharacterObj").GetChild(0).localPosition = Vector3.zero;
		base.SetRen();
		base.SetFlash();
		this.SetTarget();
		base.WeaponGen();
		this.obj_lifesub.SetActive(false);
		csManager.obj_aim.SetActive(false);
	}

	/// <summary>
	/// Opens input handling: Update input and AttackHit do nothing until ok_active is true.
	/// Clearing ok_mental lets ActiveFlashOnOff work again.
	/// </summary>
	private void GameStart()
	{
		this.ok_active = true;
		this.ok_move = true;
		this.ok_mental = false;
	}

	/// <summary>
	/// Same setup as SetCharNumNew, but without ResetParameters and without hiding the aim object.
	/// </summary>
	private void SetCharNum(string num_init)
	{
		this.num_mychar = num_init;
		base.Reset();
		this.capcol_this.enabled = false;
		this.ri_this.isKinematic = true;
		csManager.pro_marker.enabled = false;
		this.ActivePointerIcon("PointerOff");
		csManager.pro_marker.ignoreLayers = this.pointer_target;
		this.tr_this.Find("CharacterObj").GetChild(0).localPosition = Vector3.zero;
		base.SetRen();
		base.SetFlash();
		this.SetTarget();
		base.WeaponGen();
		this.obj_lifesub.SetActive(false);
	}

	private void SetLifeStateOption()
	{
	}

	/// <summary>
	/// Lets movement input through again and turns the capsule collider back on; the rigidbody
	/// stays kinematic.
	/// </summary>
	private void SetMove()
	{
		this.ok_move = true;
		this.capcol_this.enabled = true;
		this.ri_this.isKinematic = true;
	}

	/// <summary>
	/// Freezes the player. It blocks input through ok_move, zeroes the animator's state integers,
	/// hides the marker, tells the current target to drop its highlight (no error if it lacks a
	/// receiver) and puts a drawn weapon away through WeaponInput, then parks physics.
	/// </summary>
	private void SetStop()
	{
		this.ok_move = false;
		this.this_action = csHuman.ActionState.Idle;
		this.ani_this.SetInteger("MovingState", 0);
		this.ani_this.SetInteger("WeaponType_i", 0);
		this.ani_this.SetInteger("WeaponLowType_i", 0);
		this.ani_this.SetInteger("Animation_int", 0);
		csManager.pro_marker.enabled = false;
		this.ActivePointerIcon("PointerOff");
		if (this.obj_target != null)
		{
			this.obj_target.SendMessage("DeActiveTarget", SendMessageOptions.DontRequireReceiver);
		}
		if (this.ok_weapon)
		{
			this.WeaponInput();
		}
		this.capcol_this.enabled = false;
		this.ri_this.isKinematic = true;
	}

	/// <summary>
	/// list_hit is the tag whitelist checked by every target filter in this class, so only objects
	/// tagged ZOMBIE or OUTLAW can be attacked or auto-targeted.
	/// </summary>
	private void SetTarget()
	{
		this.list_hit.Clear();
		this.list_hit.Add("ZOMBIE");
		this.list_hit.Add("OUTLAW");
	}

	private void SetCamera()
	{
	}

	/// <summary>
	/// obj[1] carries a 2D input vector: its y becomes world z, and the result is turned 45 degrees
	/// about the up axis and normalised. For example, input (0, 1) becomes (0, 0, 1) and then about
	/// (0.707, 0, 0.707). The method only computes a facing and passes it to RotateTowards. Setting
	/// ok_keyboard stops Update from overriding that facing with the mouse.
	/// </summary>
	private void PlayerMove(object[] obj)
	{
		if (!this.ok_move)
		{
			return;
		}
		this.ok_keyboard = true;
		// obj[0] must hold a boxed int and obj[1] a boxed Vector3, or these unboxing casts throw.
		int num_moveact = (int)obj[0];
		Vector3 vec_move = (Vector3)obj[1];
		vec_move = new Vector3(vec_move.x, 0f, vec_move.y);
		vec_move = (Quaternion.AngleAxis(45f, Vector3.up) * vec_move).normalized;
		base.RotateTowards(vec_move);
	}

	/// <summary>
	/// Ends keyboard steering: movement is cleared, target is set to the current position, and
	/// facing goes back to the mouse code in Update.
	/// </summary>
	private void PlayerStop()
	{
		this.this_action = csHuman.ActionState.Idle;
		this.this_actionnext = csHuman.ActionState.Idle;
		this.vec_movedir = Vector3.zero;
		this.target = this.tr_this.position;
		this.ok_keyboard = false;
	}

	private void WalkRunSwitch(int num_stat)
	{
	}

	/// <summary>
	/// Auto-aim attack. Depending on the attackauto setting, it gathers candidates on layer 11
	/// (mask 2048 is bit 11) and keeps those with a clear line of sight. If one remains, it clicks
	/// that target's screen position through InputFirst, so MoveActive sets up a normal targeted
	/// attack. With no usable target, the player stops and attacks straight ahead, gated by rate of
	/// fire, durability and stamina.
	/// </summary>
	private void ActiveAttackSearch(int num_stat)
	{
		if (!this.ok_move)
		{
			return;
		}
		Vector3 vec_origin = this.tr_this.position;
		// Rays and spheres start 2.5 units above the player's feet.
		vec_origin.y += 2.5f;
		Vector3 direction = this.tr_this.TransformDirection(Vector3.forward);
		Collider[] hits = new Collider[0];
		GameObject obj_hit = null;
		List<GameObject> list_pointhit = new List<GameObject>();
		switch (Master.Use.GetBI().attackauto)
		{
		// Mode 0 casts a fan of seven forward rays, each 22 units long. vec_ray.x steps through
		// -0.12, -0.08, -0.04, 0, 0.04, 0.08 and 0.12 against z = 1, so the fan spans about 6.8
		// degrees on either side of forward. Ray hits are added directly; the self and tag checks
		// below apply only to the sphere fallback.
		case 0:
		{
			Vector3 vec_ray = Vector3.forward;
			vec_ray.x -= 0.12f;
			for (int i = 0; i < 7; i++)
			{
				direction = this.tr_this.TransformDirection(vec_ray);
				RaycastHit raycastHit;
				if (Physics.Raycast(vec_origin, direction, out raycastHit, 22f, 2048))
				{
					list_pointhit.Add(raycastHit.collider.gameObject);
				}
				vec_ray.x += 0.04f;
			}
			// A short sphere (radius 3, centred 1.5 along direction) is used only when no ray in
			// the fan hit anything.
			if (list_pointhit.Count == 0)
			{
				hits = Physics.OverlapSphere(vec_origin + direction * 1.5f, 3f, 2048);
				foreach (Collider collider in hits)
				{
					obj_hit = collider.gameObject;
					// A collider is accepted only if it is not this player, its tag is in list_hit
					// and its object is not already listed, so an object with several colliders is
					// added once.
					bool ok_addnear = true;
					if (obj_hit != this.obj_this)
					{
						if (this.list_hit.Contains(obj_hit.tag))
						{
							for (int j = 0; j < list_pointhit.Count; j++)
							{
								if (obj_hit == list_pointhit[j])
								{
									ok_addnear = false;
									break;
								}
							}
						}
						else
						{
							ok_addnear = false;
						}
					}
					else
					{
						ok_addnear = false;
					}
					if (ok_addnear)
					{
						list_pointhit.Add(obj_hit);
					}
				}
			}
			break;
		}
		// Mode 1 uses one sphere of radius 11 centred 10 units ahead. It covers from about 1 unit
		// behind the raised origin to 21 units in front.
		case 1:
		{
			hits = Physics.OverlapSphere(vec_origin + direction * 10f, 11f, 2048);
			foreach (Collider collider2 in hits)
			{
				obj_hit = collider2.gameObject;
				bool ok_addahead = true;
				if (obj_hit != this.obj_this)
				{
					if (this.list_hit.Contains(obj_hit.tag))
					{
						for (int k = 0; k < list_pointhit.Count; k++)
						{
							if (obj_hit == list_pointhit[k])
							{
								ok_addahead = false;
								break;
							}
						}
					}
					else
					{
						ok_addahead = false;
					}
				}
				else
				{
					ok_addahead = false;
				}
				if (ok_addahead)
				{
					list_pointhit.Add(obj_hit);
				}
			}
			break;
		}
		// Mode 2 uses a sphere of radius 20 around the raised origin, so candidates can lie in any
		// direction.
		case 2:
		{
			hits = Physics.OverlapSphere(vec_origin, 20f, 2048);
			foreach (Collider collider3 in hits)
			{
				obj_hit = collider3.gameObject;
				bool ok_addaround = true;
				if (obj_hit != this.obj_this)
				{
					if (this.list_hit.Contains(obj_hit.tag))
					{
						for (int l = 0; l < list_pointhit.Count; l++)
						{
							if (obj_hit == list_pointhit[l])
							{
								ok_addaround = false;
								break;
							}
						}
					}
					else
					{
						ok_addaround = false;
					}
				}
				else
				{
					ok_addaround = false;
				}
				if (ok_addaround)
				{
					list_pointhit.Add(obj_hit);
				}
			}
			break;
		}
		}
		// Running interaction coroutines, the current target and the pointer are cleared whether
		// or not a new target is found below.
		this.StopCoroutineD("ActiveObj_Co");
		this.StopCoroutineD("DropObj_Co");
		this.StopCoroutineD("Reload_Co");
		this.StopCoroutineD("DressUp_Co");
		this.StopCoroutineD("BombInstall_Co");
		this.obj_target = null;
		this.ActivePointerIcon("PointerOff");
		bool ok_near = true;
		if (list_pointhit.Count > 0)
		{
			List<GameObject> list_hitcheck = new List<GameObject>();
			RaycastHit raycastHit2;
			float num_distance = 0f;
			// Line-of-sight test: a ray from the raised origin toward each candidate, as long as
			// the distance from the feet to it, checked against layers 9 and 10 (1536). Any hit
			// counts as blocked and drops the candidate.
			for (int m = 0; m < list_pointhit.Count; m++)
			{
				direction = (list_pointhit[m].transform.position - this.tr_this.position).normalized;
				num_distance = Vector3.Distance(list_pointhit[m].transform.position, this.tr_this.position);
				if (!Physics.Raycast(vec_origin, direction, out raycastHit2, num_distance, 1536))
				{
					list_hitcheck.Add(list_pointhit[m]);
				}
			}
			if (list_hitcheck.Count > 0)
			{
				// Picks the visible candidate nearest to the raised origin; on a tie the earlier
				// one is kept.
				Vector3 vec_nearest = list_hitcheck[0].transform.position;
				float num_length = Vector3.Distance(list_hitcheck[0].transform.position, vec_origin);
				for (int n = 1; n < list_hitcheck.Count; n++)
				{
					float num_comp = Vector3.Distance(list_hitcheck[n].transform.position, vec_origin);
					if (num_comp < num_length)
					{
						num_length = num_comp;
						vec_nearest = list_hitcheck[n].transform.position;
					}
				}
				// The target is passed on as a screen point 10 pixels above its projection, so
				// InputFirst's camera ray can find it again.
				this.InputFirst(this.cam_main.WorldToScreenPoint(vec_nearest) + new Vector3(0f, 10f, 0f));
				// This is set after InputFirst, whose MoveActive cleared it. The next real click
				// is therefore not taken as a double click against this synthetic one.
				this.timing_doubleclick = 1f;
				// Runs after MoveActive and overrides the this_actionbefore it chose. A num_stat
				// of 2 forces Walk, and 3 forces Run only when ok_run is set; any other value
				// keeps MoveActive's choice.
				switch (num_stat)
				{
				case 2:
					this.this_actionbefore = csHuman.ActionState.Walk;
					break;
				case 3:
					if (this.ok_run)
					{
						this.this_actionbefore = csHuman.ActionState.Run;
					}
					break;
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
		// No visible target: the player stands still and attacks forward with weapon slot 0.
		if (!ok_near)
		{
			this.MoveStop();
			string weapon = Master.Use.CCDH(this.num_mychar).weaponslot[0];
			if (!this.ok_weapon)
			{
				this.num_shoot = 0;
				this.timing_output = 0f;
				base.WeaponOutput();
			}
			// Checks run in order: rate-of-fire timer, then durability (durathis), then stamina
			// against the weapon's us cost. Types 1 and 3 start MeleeAttack_Co; type 2 fires, or
			// reloads when the magazine is empty; other types do nothing. A weapon with durathis
			// at or below 0 is swapped through QuickWeaponOut(0) and drawn again instead of
			// attacking.
			if (this.timing_rof >= Master.Use.GIDW(Master.Use.CCDH(this.num_mychar).weaponslot[0]).rof)
			{
				if (Master.Use.GIDW(Master.Use.CCDH(this.num_mychar).weaponslot[0]).durathis > 0f)
				{
					if (Master.Use.CCDH(this.num_mychar).stemina >= Master.Use.GIDW(weapon).us)
					{
						if (Master.Use.GIDW(weapon).type == 1 || Master.Use.GIDW(weapon).type == 3)
						{
							this.StartCoroutineD("MeleeAttack_Co");
						}
						else if (Master.Use.GIDW(weapon).type == 2)
						{
							if (Master.Use.GIDW(Master.Use.CCDH(this.num_mychar).weaponslot[0]).maginammo <= 0)
							{
								this.GunReload();
							}
							else
							{
								this.GunFire();
							}
						}
					}
				}
				else
				{
					this.QuickWeaponOut(0);
					base.WeaponOutput();
				}
			}
		}
		// Every path past the ok_move check ends by clearing timing_input.
		this.timing_input = 0f;
	}

	public void ActiveAttackContinueFirst()
	{
	}

	/// <summary>
	/// Called each frame while the attack button is held; it does nothing while ok_reload is set.
	/// </summary>
	public void ActiveAttackContinue()
	{
		if (!this.ok_reload)
		{
			this.ActiveAttack();
		}
	}

	public void ActiveAttackContinueEnd()
	{
	}

	/// <summary>
	/// Forward attack without a target search, used for held-button attacks. It draws the weapon if
	/// needed, then returns early (still clearing timing_input) when timing_rof is below rof or
	/// stamina is below us. Unlike ActiveAttackSearch, it has no durability check, and it resets
	/// num_fastshot before each gun shot. Weapon type 4 takes no branch here.
	/// </summary>
	public void ActiveAttack()
	{
		string weapon = Master.Use.CCDH(this.num_mychar).weaponslot[0];
		if (!this.ok_weapon)
		{
			this.num_shoot = 0;
			this.timing_output = 0f;
			base.WeaponOutput();
		}
		if (this.timing_rof < Master.Use.GIDW(Master.Use.CCDH(this.num_mychar).weaponslot[0]).rof || Master.Use.CCDH(this.num_mychar).stemina < Master.Use.GIDW(weapon).us)
		{
			this.timing_input = 0f;
			return;
		}
		if (Master.Use.GIDW(weapon).type == 1 || Master.Use.GIDW(weapon).type == 3)
		{
			this.StartCoroutineD("MeleeAttack_Co");
		}
		else if (Master.Use.GIDW(weapon).type == 2)
		{
			if (Master.Use.GIDW(Master.Use.CCDH(this.num_mychar).weaponslot[0]).maginammo <= 0)
			{
				this.GunReload();
			}
			else
			{
				this.num_fastshot = 0;
				this.GunFire();
			}
		}
		this.timing_input = 0f;
	}

	/// <summary>
	/// Per-frame order: button input and facing first, then target validity, then base.Update, then
	/// marker bookkeeping for any path base.Update produced. The aim marker is handled last and
	/// runs even when ok_active is false.
	/// </summary>
	public override void Update()
	{
		if (this.ok_active)
		{
			if (this.ok_move)
			{
				// Mouse setting 0 or 1 attacks with the left button and 2 with the right; other
				// values disable mouse attacks. A press starts a hold only when InputCheck reports
				// a BACK hit. Because of the else-if order, the press frame is not also handled as
				// a held frame.
				int mouse = Master.Use.GetBI().mouse;
				if (mouse == 0 || mouse == 1)
				{
					if (Input.GetMouseButtonDown(0))
					{
						if (this.InputCheck(Input.mousePosition))
						{
							this.ok_mouseattack = true;
							this.ActiveAttackContinueFirst();
						}
					}
					else if (Input.GetMouseButtonUp(0))
					{
						this.ok_mouseattack = false;
					}
					else if (Input.GetMouseButton(0) && this.ok_mouseattack)
					{
						this.ActiveAttackContinue();
					}
				}
				else if (mouse == 2)
				{
					if (Input.GetMouseButtonDown(1))
					{
						if (this.InputCheck(Input.mousePosition))
						{
							this.ok_mouseattack = true;
							this.ActiveAttackContinueFirst();
						}
					}
					else if (Input.GetMouseButtonUp(1))
					{
						this.ok_mouseattack = false;
					}
					else if (Input.GetMouseButton(1) && this.ok_mouseattack)
					{
						this.ActiveAttackContinue();
					}
				}
			}
			// Mouse-facing runs only while keyboard steering is off and the pointer has moved
			// since vec_mouse was stored, so a still pointer causes no rotation.
			if (this.ok_move && !this.ok_keyboard)
			{
				Vector3 vec_char = this.tr_this.position;
				Vector3 vec_charscreen = this.cam_main.WorldToScreenPoint(vec_char);
				Vector3 vec_chestscreen = this.cam_main.WorldToScreenPoint(new Vector3(vec_char.x, vec_char.y + 2f, vec_char.z));
				// num_length2d is the screen height of 2 world units at the player. Taking it off
				// the mouse y aims at chest height instead of the floor point under the cursor.
				float num_length2d = vec_chestscreen.y - vec_charscreen.y;
				Vector3 mousePosition = Input.mousePosition;
				if (!Mathf.Approximately(Vector3.Distance(this.vec_mouse, mousePosition), 0f))
				{
					this.vec_mouse = mousePosition;
					mousePosition.y -= num_length2d;
					RaycastHit raycastHit;
					// The shifted pointer is cast onto layer 8 (mask 256) up to 100 units away,
					// and the player turns toward the hit point.
					if (Physics.Raycast(this.cam_main.ScreenPointToRay(mousePosition), out raycastHit, 100f, 256))
					{
						mousePosition = raycastHit.point;
					}
					Vector3 vec_face = (mousePosition - vec_char).normalized;
					base.RotateTowards(vec_face);
				}
			}
			// A layer-11 target is dropped once its capsule collider is disabled; in Delay, the
			// return to Idle is queued in this_actionnext instead. Any other target is dropped
			// when its GameObject goes inactive, and movement stops with it.
			if (this.obj_target != null)
			{
				if (this.obj_target.layer == 11)
				{
					if (!this.obj_target.GetComponent<CapsuleCollider>().enabled)
					{
						if (this.this_action != csHuman.ActionState.Delay)
						{
							this.this_action = csHuman.ActionState.Idle;
						}
						else
						{
							this.this_actionnext = csHuman.ActionState.Idle;
						}
						this.obj_target = null;
					}
				}
				else if (!this.obj_target.activeSelf)
				{
					this.obj_target = null;
					this.MoveStop();
				}
			}
			base.Update();
			// When base.Update produced a new path, its last point is kept in vec_last, and the
			// marker moves there while walking or running. Vector3.zero is treated as no point.
			if (base.GetNewPath())
			{
				this.ok_newicon = true;
				this.vec_last = base.GetLastPosition();
				if (this.vec_last != Vector3.zero && (this.this_action == csHuman.ActionState.Walk || this.this_action == csHuman.ActionState.Run))
				{
					csManager.tr_marker.position = this.vec_last;
				}
			}
			// Marker upkeep. With a target, the marker floats 5 units above it during Gun, Melee,
			// Delay or Trade. While walking or running without a target, target follows vec_last
			// and the pointer hides within 0.45 units of it. Any other state except Delay hides
			// the pointer.
			if (this.ok_newicon)
			{
				if (this.obj_target != null)
				{
					if (this.this_action == csHuman.ActionState.Gun || this.this_action == csHuman.ActionState.Melee || this.this_action == csHuman.ActionState.Delay)
					{
						csManager.tr_marker.position = new Vector3(this.obj_target.transform.position.x, this.obj_target.transform.position.y + 5f, this.obj_target.transform.position.z);
					}
					else if (this.this_action == csHuman.ActionState.Trade)
					{
						csManager.tr_marker.position = new Vector3(this.obj_target.transform.position.x, this.obj_target.transform.position.y + 5f, this.obj_target.transform.position.z);
					}
				}
				else if (this.this_action == csHuman.ActionState.Walk || this.this_action == csHuman.ActionState.Run)
				{
					float distance = Vector3.Distance(this.tr_this.position, this.vec_last);
					this.target = this.vec_last;
					if (distance < 0.45f)
					{
						this.ActivePointerIcon("PointerOff");
					}
				}
				else if (this.this_action != csHuman.ActionState.Delay)
				{
					this.ActivePointerIcon("PointerOff");
				}
			}
		}
		// The aim marker sits where a 5-unit forward ray from the weapon's Fire child meets layers
		// 9 to 12 (7680). On a miss, it sits 5 units ahead of that point.
		if (this.ok_weapon)
		{
			if (!csManager.obj_aim.activeSelf)
			{
				csManager.obj_aim.SetActive(true);
			}
			Vector3 vec_fire = this.obj_weaponhandD[this.num_weaponpos].transform.Find("Fire").position;
			Vector3 direction = this.tr_this.TransformDirection(Vector3.forward);
			Vector3 vec_aim = Vector3.zero;
			RaycastHit raycastHit2;
			if (Physics.Raycast(vec_fire, direction, out raycastHit2, 5f, 7680))
			{
				vec_aim = raycastHit2.point;
			}
			else
			{
				vec_aim = vec_fire + this.tr_this.TransformDirection(Vector3.forward) * 5f;
			}
			csManager.obj_aim.transform.position = vec_aim;
		}
		else if (csManager.obj_aim.activeSelf)
		{
			csManager.obj_aim.SetActive(false);
		}
	}

	/// <summary>
	/// Shows one named marker at a time from csManager.obj_marker_dic, tracked by name_pointer,
	/// where string.Empty means none is shown. A new name hides and stops the old marker, shows and
	/// plays the new one, enables pro_marker and sets its size: 1.3 for Locator, GetItem, Target
	/// and Trade, 2 for the other listed names, unchanged for any other name. Requesting the name
	/// already shown does nothing, and "PointerOff" hides the marker. All of this is skipped when
	/// tr_marker is null.
	/// </summary>
	private void ActivePointerIcon(string name_temp)
	{
		if (csManager.tr_marker != null)
		{
			if (name_temp != "PointerOff")
			{
				if (this.name_pointer != name_temp)
				{
					if (this.name_pointer != string.Empty)
					{
						csManager.obj_marker_dic[this.name_pointer].SetActive(false);
						csManager.obj_marker_dic[this.name_pointer].GetComponent<Animation>().Stop();
					}
					this.name_pointer = name_temp;
					csManager.obj_marker_dic[this.name_pointer].SetActive(true);
					csManager.obj_marker_dic[this.name_pointer].GetComponent<Animation>().Play();
					csManager.pro_marker.enabled = true;
					string str_icon = this.name_pointer;
					switch (str_icon)
					{
					case "Locator":
					case "GetItem":
					case "Target":
					case "Trade":
						csManager.pro_marker.orthographicSize = 1.3f;
						break;
					case "Search":
					case "Vending":
					case "Box":
					case "Save":
					case "Bed":
					case "Ad":
					case "Off":
						csManager.pro_marker.orthographicSize = 2f;
						break;
					}
				}
			}
			else
			{
				if (this.name_pointer != string.Empty)
				{
					csManager.obj_marker_dic[this.name_pointer].SetActive(false);
					csManager.obj_marker_dic[this.name_pointer].GetComponent<Animation>().Stop();
					this.name_pointer = string.Empty;
					csManager.pro_marker.enabled = false;
					return;
				}
				this.name_pointer = string.Empty;
				csManager.pro_marker.enabled = false;
			}
		}
	}

	/// <summary>
	/// Resolves a screen point to the object a click refers to, stores it in obj_hitsave, then
	/// calls MoveActive. Direct camera rays are tried in order: layer 11 (2048), layer 13 (8192),
	/// then layers 12 and 15 (36864). A layer-11 hit that is tagged PLAYER or is not a list_hit
	/// target leaves obj_hitsave null, and the later rays are not tried.
	/// </summary>
	private void InputFirst(Vector3 pos_input)
	{
		if (this.this_action == csHuman.ActionState.Sit)
		{
			base.SitDownUp();
		}
		this.obj_hitsave = null;
		RaycastHit raycastHit;
		if (Physics.Raycast(this.cam_main.ScreenPointToRay(pos_input), out raycastHit, 100f, 2048))
		{
			if (this.list_hit.Contains(raycastHit.collider.tag) && raycastHit.collider.gameObject.tag != "PLAYER")
			{
				this.obj_hitsave = raycastHit.collider.gameObject;
			}
		}
		else if (Physics.Raycast(this.cam_main.ScreenPointToRay(pos_input), out raycastHit, 100f, 8192))
		{
			this.obj_hitsave = raycastHit.collider.gameObject;
		}
		else if (Physics.Raycast(this.cam_main.ScreenPointToRay(pos_input), out raycastHit, 100f, 36864))
		{
			this.obj_hitsave = raycastHit.collider.gameObject;
		}
		// Near-miss fallback: a radius-1 sphere cast from the click's world point along vec_dir
		// over layers 11, 12, 13 and 15 (47104). Hits are counted per kind, and the first hit of
		// the highest-ranked kind wins: layer 11 enemies or TRADER, then layer 13, then 12, then
		// 15. For example, with hits on layers 12 and 13, the layer-13 hit is chosen even if the
		// layer-12 hit comes first in the array.
		if (this.obj_hitsave == null)
		{
			this.vec_pos = this.cam_main.ScreenToWorldPoint(pos_input);
			RaycastHit[] hits = Physics.SphereCastAll(this.vec_pos, 1f, this.vec_dir, 100f, 47104);
			if (hits.Length != 0)
			{
				int[] num_layercount = new int[4];
				for (int i = 0; i < hits.Length; i++)
				{
					if (!(hits[i].collider.tag == "PLAYER"))
					{
						switch (hits[i].collider.gameObject.layer)
						{
						case 11:
							if (!(this.list_hit.Contains(hits[i].collider.tag) | (hits[i].collider.tag == "TRADER")))
							{
								continue;
							}
							num_layercount[0]++;
							break;
						case 12:
							num_layercount[2]++;
							break;
						case 13:
							num_layercount[1]++;
							break;
						case 15:
							num_layercount[3]++;
							break;
						}
					}
				}
				if (num_layercount[0] > 0)
				{
					for (int j = 0; j < hits.Length; j++)
					{
						if (!(hits[j].collider.tag == "PLAYER") && hits[j].collider.gameObject.layer == 11 && (this.list_hit.Contains(hits[j].collider.tag) || hits[j].collider.tag == "TRADER"))
						{
							this.obj_hitsave = hits[j].collider.gameObject;
							break;
						}
					}
				}
				else if (num_layercount[1] > 0)
				{
					for (int k = 0; k < hits.Length; k++)
					{
						if (!(hits[k].collider.tag == "PLAYER") && hits[k].collider.gameObject.layer == 13)
						{
							this.obj_hitsave = hits[k].collider.gameObject;
							break;
						}
					}
				}
				else if (num_layercount[2] > 0)
				{
					for (int l = 0; l < hits.Length; l++)
					{
						if (!(hits[l].collider.tag == "PLAYER") && hits[l].collider.gameObject.layer == 12)
						{
							this.obj_hitsave = hits[l].collider.gameObject;
							break;
						}
					}
				}
				else if (num_layercount[3] > 0)
				{
					for (int m = 0; m < hits.Length; m++)
					{
						if (!(hits[m].collider.tag == "PLAYER") && hits[m].collider.gameObject.layer == 15)
						{
							this.obj_hitsave = hits[m].collider.gameObject;
							break;
						}
					}
				}
			}
		}
		// With no object found, a ground ray on layer 8 sets vec_movepos. If that ray also misses,
		// vec_movepos keeps its previous value and MoveActive moves there.
		if (this.obj_hitsave == null)
		{
			if (Physics.Raycast(this.cam_main.ScreenPointToRay(pos_input), out raycastHit, 100f, 256))
			{
				this.vec_movepos = raycastHit.point;
			}
		}
		this.MoveActive();
	}

	/// <summary>
	/// Applies obj_hitsave to the action state; nothing changes in Sit. Outside Delay, the current
	/// action is ended (coroutines stopped, trade or target released, MoveClose sent to the UI) and
	/// this_action switches at once to Melee or Gun, Trade, ActiveObj, DropObj, or Walk/Run,
	/// followed by a path search. In Delay, the same choice is written to this_actionnext instead.
	/// Clicking the object that is already obj_target matters only as a double click under 0.3,
	/// which sets this_actionbefore to Run.
	/// </summary>
	private void MoveActive()
	{
		csHuman.ActionState action_now = this.this_action;
		if (action_now != csHuman.ActionState.Sit)
		{
			if (action_now != csHuman.ActionState.Delay)
			{
				if (this.obj_hitsave != null)
				{
					switch (this.obj_hitsave.layer)
					{
					case 11:
						if (this.list_hit.Contains(this.obj_hitsave.tag))
						{
							if (this.obj_target != this.obj_hitsave)
							{
								if (this.this_action == csHuman.ActionState.Idle || this.this_action == csHuman.ActionState.Walk)
								{
									this.this_actionbefore = csHuman.ActionState.Walk;
								}
								else if (this.this_action == csHuman.ActionState.Run)
								{
									this.this_actionbefore = csHuman.ActionState.Run;
								}
								else if (this.this_action == csHuman.ActionState.ActiveObj || this.this_action == csHuman.ActionState.DropObj)
								{
									this.StopCoroutineD("ActiveObj_Co");
									this.StopCoroutineD("DropObj_Co");
									this.StopCoroutineD("BombInstall_Co");
									this.obj_target = null;
								}
								else if (this.this_action == csHuman.ActionState.Trade)
								{
									// A trade in TradeWait is cancelled with DeActiveTrade; a
									// trader that is still being approached only loses its
									// highlight.
									if (this.this_actionsub == csHuman.ActionStateSub.TradeWait)
									{
										if (this.obj_target != null)
										{
											this.obj_target.SendMessage("DeActiveTrade");
										}
									}
									else if (this.obj_target != null)
									{
										this.obj_target.SendMessage("DeActiveTarget");
									}
									this.this_actionsub = csHuman.ActionStateSub.NoWeapon;
									this.this_action = this.this_actionbefore;
								}
								else if (this.this_action == csHuman.ActionState.Dress)
								{
									this.StopCoroutineD("DressUp_Co");
									this.this_action = this.this_actionbefore;
								}
								csManager.obj_uiboss.SendMessage("MoveClose");
								// Normalises this_actionbefore: Idle becomes Walk and Run stays
								// Run; other values are left as they are.
								if (this.this_actionbefore == csHuman.ActionState.Idle || this.this_actionbefore == csHuman.ActionState.Walk)
								{
									this.this_actionbefore = csHuman.ActionState.Walk;
								}
								else if (this.this_actionbefore == csHuman.ActionState.Run)
								{
									this.this_actionbefore = csHuman.ActionState.Run;
								}
								// The attack style comes from slot 0 of character "2". Type 2
								// means Gun; types 1, 3 and 4 mean Melee; any other type leaves
								// this_action unchanged.
								switch (Master.Use.GIDW(Master.Use.CCDH("2").weaponslot[0]).type)
								{
								case 1:
									this.this_action = csHuman.ActionState.Melee;
									break;
								case 2:
									this.this_action = csHuman.ActionState.Gun;
									this.ani_this.SetInteger("MovingState", 0);
									break;
								case 3:
									this.this_action = csHuman.ActionState.Melee;
									break;
								case 4:
									this.this_action = csHuman.ActionState.Melee;
									break;
								}
								this.this_actionsub = csHuman.ActionStateSub.ReadyWeapon;
								if (!this.ok_weapon)
								{
									this.num_shoot = 0;
									this.timing_output = 0f;
									base.WeaponOutput();
								}
								// The old target gets DeActiveTarget before the new one gets
								// ActiveTarget. These SendMessage calls do not pass
								// DontRequireReceiver, so Unity reports an error if the object has
								// no such method.
								this.ActivePointerIcon("Target");
								if (this.obj_target != null)
								{
									this.obj_target.SendMessage("DeActiveTarget");
								}
								this.obj_target = this.obj_hitsave;
								this.obj_target.SendMessage("ActiveTarget");
								csManager.tr_marker.position = new Vector3(this.obj_target.transform.position.x, this.obj_target.transform.position.y + 5f, this.obj_target.transform.position.z);
								this.timing_targetcheck = 0f;
								this.timing_nowmoving = 0f;
								this.target = this.obj_target.transform.position;
								base.SearchPath();
							}
							else if (this.timing_doubleclick < 0.3f)
							{
								this.this_actionbefore = csHuman.ActionState.Run;
							}
						}
						else if ((this.obj_hitsave.tag == "TRADER") && this.obj_hitsave.GetComponent<csTrader>().AI_state == csTrader.AIState.TradeWait)
						{
							// A trader is engaged only while its csTrader AI_state is TradeWait;
							// otherwise the click changes nothing.
							if (this.obj_target != this.obj_hitsave)
							{
								if (this.this_action == csHuman.ActionState.Idle || this.this_action == csHuman.ActionState.Walk)
								{
									this.this_actionbefore = csHuman.ActionState.Walk;
								}
								else if (this.this_action == csHuman.ActionState.Run)
								{
									this.this_actionbefore = csHuman.ActionState.Run;
								}
								else if (this.this_action == csHuman.ActionState.ActiveObj || this.this_action == csHuman.ActionState.DropObj)
								{
									this.StopCoroutineD("ActiveObj_Co");
									this.StopCoroutineD("DropObj_Co");
									this.StopCoroutineD("BombInstall_Co");
									this.obj_target = null;
								}
								else if (this.this_action == csHuman.ActionState.Trade)
								{
									if (this.this_actionsub == csHuman.ActionStateSub.TradeWait)
									{
										if (this.obj_target != null)
										{
											this.obj_target.SendMessage("DeActiveTrade");
										}
									}
									else if (this.obj_target != null)
									{
										this.obj_target.SendMessage("DeActiveTarget");
									}
									this.this_actionsub = csHuman.ActionStateSub.NoWeapon;
									this.this_action = this.this_actionbefore;
								}
								else if (this.this_action == csHuman.ActionState.Dress)
								{
									this.StopCoroutineD("DressUp_Co");
									this.this_action = this.this_actionbefore;
								}
								csManager.obj_uiboss.SendMessage("MoveClose");
								if (this.this_actionbefore == csHuman.ActionState.Idle || this.this_actionbefore == csHuman.ActionState.Walk)
								{
									this.this_actionbefore = csHuman.ActionState.Walk;
								}
								else if (this.this_actionbefore == csHuman.ActionState.Run)
								{
									this.this_actionbefore = csHuman.ActionState.Run;
								}
								this.this_action = csHuman.ActionState.Trade;
								this.this_actionsub = csHuman.ActionStateSub.TradeMove;
								this.ActivePointerIcon("Trade");
								if (this.obj_target != null)
								{
									this.obj_target.SendMessage("DeActiveTarget");
								}
								this.obj_target = this.obj_hitsave;
								if (this.obj_target != null)
								{
									this.obj_target.SendMessage("ActiveTargetTrade");
								}
								csManager.tr_marker.position = new Vector3(this.obj_target.transform.position.x, this.obj_target.transform.position.y + 5f, this.obj_target.transform.position.z);
								this.timing_targetcheck = 0f;
								this.timing_nowmoving = 0f;
								this.target = this.obj_target.transform.position;
								base.SearchPath();
							}
							else if (this.timing_doubleclick < 0.3f)
							{
								this.this_actionbefore = csHuman.ActionState.Run;
							}
						}
						break;
					// Layers 12 and 15 hold interactive objects. The pointer depends on the GIDA
					// item type: 150, 153 and 156 show Box; 151 shows Vending; 154, 155, 157 and
					// 158 show Off; any other type keeps the current pointer.
					case 12:
					case 15:
						if (this.obj_target != this.obj_hitsave)
						{
							if (this.this_action == csHuman.ActionState.Idle || this.this_action == csHuman.ActionState.Walk)
							{
								this.this_actionbefore = csHuman.ActionState.Walk;
							}
							else if (this.this_action == csHuman.ActionState.Run)
							{
								this.this_actionbefore = csHuman.ActionState.Run;
							}
							else if (this.this_action == csHuman.ActionState.Melee || this.this_action == csHuman.ActionState.Gun)
							{
								// Leaving an attack keeps the weapon ready (ReadyWeapon) and
								// releases the old target's highlight.
								this.this_actionsub = csHuman.ActionStateSub.ReadyWeapon;
								if (this.obj_target != null)
								{
									this.obj_target.SendMessage("DeActiveTarget");
								}
							}
							else if (this.this_action == csHuman.ActionState.ActiveObj || this.this_action == csHuman.ActionState.DropObj)
							{
								this.StopCoroutineD("ActiveObj_Co");
								this.StopCoroutineD("DropObj_Co");
								this.StopCoroutineD("BombInstall_Co");
							}
							else if (this.this_action == csHuman.ActionState.Trade)
							{
								if (this.this_actionsub == csHuman.ActionStateSub.TradeWait)
								{
									if (this.obj_target != null)
									{
										this.obj_target.SendMessage("DeActiveTrade");
									}
								}
								else if (this.obj_target != null)
								{
									this.obj_target.SendMessage("DeActiveTarget");
								}
								this.this_actionsub = csHuman.ActionStateSub.NoWeapon;
								this.this_action = this.this_actionbefore;
							}
							else if (this.this_action == csHuman.ActionState.Dress)
							{
								this.StopCoroutineD("DressUp_Co");
								this.this_action = this.this_actionbefore;
							}
							csManager.obj_uiboss.SendMessage("MoveClose");
							if (this.this_actionbefore == csHuman.ActionState.Idle || this.this_actionbefore == csHuman.ActionState.Walk)
							{
								this.this_actionbefore = csHuman.ActionState.Walk;
							}
							else if (this.this_actionbefore == csHuman.ActionState.Run)
							{
								this.this_actionbefore = csHuman.ActionState.Run;
							}
							this.this_action = csHuman.ActionState.ActiveObj;
							this.this_actionsub = csHuman.ActionStateSub.ActiveObjMove;
							this.ani_this.SetInteger("MovingState", 0);
							this.obj_target = this.obj_hitsave;
							this.num_shoot = 0;
							switch (Master.Use.GIDA(this.obj_target.GetComponent<csActveObj>().num_myitem).type)
							{
							case 150:
								this.ActivePointerIcon("Box");
								break;
							case 151:
								this.ActivePointerIcon("Vending");
								break;
							case 153:
								this.ActivePointerIcon("Box");
								break;
							case 154:
								this.ActivePointerIcon("Off");
								break;
							case 155:
								this.ActivePointerIcon("Off");
								break;
							case 156:
								this.ActivePointerIcon("Box");
								break;
							case 157:
								this.ActivePointerIcon("Off");
								break;
							case 158:
								this.ActivePointerIcon("Off");
								break;
							}
							if (this.obj_target != null)
							{
								this.obj_target.SendMessage("ChoiceActive");
							}
							csManager.tr_marker.position = new Vector3(this.obj_target.transform.position.x, this.obj_target.transform.position.y + 5f, this.obj_target.transform.position.z);
							this.timing_targetcheck = 0f;
							this.timing_nowmoving = 0f;
							// The walk goal is the object's child named Front, not its centre.
							// Without that child, Find returns null and reading position throws.
							this.target = this.obj_target.transform.Find("Front").position;
							base.SearchPath();
						}
						else if (this.timing_doubleclick < 0.3f)
						{
							this.this_actionbefore = csHuman.ActionState.Run;
						}
						break;
					// Layer 13 holds dropped objects: itemtype 6 shows the Search pointer, and any
					// other type shows GetItem.
					case 13:
						if (this.obj_target != this.obj_hitsave)
						{
							if (this.this_action == csHuman.ActionState.Idle || this.this_action == csHuman.ActionState.Walk)
							{
								this.this_actionbefore = csHuman.ActionState.Walk;
							}
							else if (this.this_action == csHuman.ActionState.Run)
							{
								this.this_actionbefore = csHuman.ActionState.Run;
							}
							else if (this.this_action == csHuman.ActionState.Melee || this.this_action == csHuman.ActionState.Gun)
							{
								this.this_actionsub = csHuman.ActionStateSub.ReadyWeapon;
								if (this.obj_target != null)
								{
									this.obj_target.SendMessage("DeActiveTarget");
								}
							}
							else if (this.this_action == csHuman.ActionState.ActiveObj || this.this_action == csHuman.ActionState.DropObj)
							{
								this.StopCoroutineD("ActiveObj_Co");
								this.StopCoroutineD("DropObj_Co");
								this.StopCoroutineD("BombInstall_Co");
							}
							else if (this.this_action == csHuman.ActionState.Trade)
							{
								if (this.this_actionsub == csHuman.ActionStateSub.TradeWait)
								{
									if (this.obj_target != null)
									{
										this.obj_target.SendMessage("DeActiveTrade");
									}
								}
								else if (this.obj_target != null)
								{
									this.obj_target.SendMessage("DeActiveTarget");
								}
								this.this_actionsub = csHuman.ActionStateSub.NoWeapon;
								this.this_action = this.this_actionbefore;
							}
							else if (this.this_action == csHuman.ActionState.Dress)
							{
								this.StopCoroutineD("DressUp_Co");
								this.this_action = this.this_actionbefore;
							}
							csManager.obj_uiboss.SendMessage("MoveClose");
							if (this.this_actionbefore == csHuman.ActionState.Idle || this.this_actionbefore == csHuman.ActionState.Walk)
							{
								this.this_actionbefore = csHuman.ActionState.Walk;
							}
							else if (this.this_actionbefore == csHuman.ActionState.Run)
							{
								this.this_actionbefore = csHuman.ActionState.Run;
							}
							this.this_action = csHuman.ActionState.DropObj;
							this.this_actionsub = csHuman.ActionStateSub.DropObjMove;
							this.ani_this.SetInteger("MovingState", 0);
							this.obj_target = this.obj_hitsave;
							this.num_shoot = 0;
							if (Master.Use.GID(this.obj_target.GetComponent<csDropObj>().num_myitem).itemtype != 6)
							{
								this.ActivePointerIcon("GetItem");
							}
							else
							{
								this.ActivePointerIcon("Search");
							}
							csManager.tr_marker.position = new Vector3(this.obj_target.transform.position.x, this.obj_target.transform.position.y + 5f, this.obj_target.transform.position.z);
							this.timing_targetcheck = 0f;
							this.timing_nowmoving = 0f;
							this.target = this.obj_target.transform.position;
							base.SearchPath();
						}
						else if (this.timing_doubleclick < 0.3f)
						{
							this.this_actionbefore = csHuman.ActionState.Run;
						}
						break;
					}
				}
				else
				{
					// Ground click. The current action is ended and the target dropped, and the
					// switch below then picks the gait.
					if (this.this_action == csHuman.ActionState.Melee || this.this_action == csHuman.ActionState.Gun)
					{
						if (this.obj_target != null)
						{
							this.obj_target.SendMessage("DeActiveTarget");
						}
						this.this_actionsub = csHuman.ActionStateSub.ReadyWeapon;
						this.this_action = this.this_actionbefore;
					}
					else if (this.this_action == csHuman.ActionState.ActiveObj || this.this_action == csHuman.ActionState.DropObj)
					{
						this.StopCoroutineD("ActiveObj_Co");
						this.StopCoroutineD("DropObj_Co");
						this.StopCoroutineD("BombInstall_Co");
						this.this_actionsub = csHuman.ActionStateSub.NoWeapon;
						this.this_action = this.this_actionbefore;
					}
					else if (this.this_action == csHuman.ActionState.Trade)
					{
						if (this.this_actionsub == csHuman.ActionStateSub.TradeWait)
						{
							if (this.obj_target != null)
							{
								this.obj_target.SendMessage("DeActiveTrade");
							}
						}
						else if (this.obj_target != null)
						{
							this.obj_target.SendMessage("DeActiveTarget");
						}
						this.this_actionsub = csHuman.ActionStateSub.NoWeapon;
						this.this_action = this.this_actionbefore;
					}
					else if (this.this_action == csHuman.ActionState.Dress)
					{
						this.StopCoroutineD("DressUp_Co");
						this.this_action = this.this_actionbefore;
					}
					csManager.obj_uiboss.SendMessage("MoveClose");
					this.obj_target = null;
					this.num_shoot = 0;
					// Idle starts walking to vec_movepos. Walk becomes Run on a double click
					// (under 0.3) without a new path search. Run re-paths to the new point.
					switch (this.this_action)
					{
					case csHuman.ActionState.Idle:
						this.target = this.vec_movepos;
						base.SearchPath();
						this.this_action = csHuman.ActionState.Walk;
						this.this_actionbefore = csHuman.ActionState.Walk;
						break;
					case csHuman.ActionState.Walk:
						if (this.timing_doubleclick < 0.3f)
						{
							this.this_action = csHuman.ActionState.Run;
							this.this_actionbefore = csHuman.ActionState.Run;
						}
						else
						{
							this.target = this.vec_movepos;
							base.SearchPath();
						}
						break;
					case csHuman.ActionState.Run:
						this.target = this.vec_movepos;
						base.SearchPath();
						break;
					}
					this.timing_targetcheck = 0f;
					this.timing_nowmoving = 0f;
					// ok_newicon is cleared so Update's marker upkeep leaves the Locator where it
					// was placed until a new path arrives.
					this.ok_newicon = false;
					this.ActivePointerIcon("Locator");
					csManager.tr_marker.position = this.vec_movepos;
				}
			}
			else if (this.obj_hitsave != null)
			{
				// Delay branch: the same kinds of target are handled, but the change goes into
				// this_actionnext, and cleanup is keyed off the queued action rather than
				// this_action.
				switch (this.obj_hitsave.layer)
				{
				case 11:
					if (this.list_hit.Contains(this.obj_hitsave.tag))
					{
						if (this.obj_target != this.obj_hitsave)
						{
							if (this.this_actionnext == csHuman.ActionState.Melee || this.this_actionnext == csHuman.ActionState.Gun)
							{
								if (this.obj_target != null)
								{
									this.obj_target.SendMessage("DeActiveTarget");
								}
								this.this_actionsub = csHuman.ActionStateSub.ReadyWeapon;
							}
							else if (this.this_actionnext == csHuman.ActionState.ActiveObj || this.this_actionnext == csHuman.ActionState.DropObj)
							{
								this.StopCoroutineD("ActiveObj_Co");
								this.StopCoroutineD("DropObj_Co");
								this.StopCoroutineD("BombInstall_Co");
								this.obj_target = null;
							}
							else if (this.this_actionnext == csHuman.ActionState.Trade)
							{
								if (this.this_actionsub == csHuman.ActionStateSub.TradeWait)
								{
									if (this.obj_target != null)
									{
										this.obj_target.SendMessage("DeActiveTrade");
									}
								}
								else if (this.obj_target != null)
								{
									this.obj_target.SendMessage("DeActiveTarget");
								}
							}
							csManager.obj_uiboss.SendMessage("MoveClose");
							if (this.this_actionbefore == csHuman.ActionState.Idle || this.this_actionbefore == csHuman.ActionState.Walk)
							{
								this.this_actionbefore = csHuman.ActionState.Walk;
							}
							else if (this.this_actionbefore == csHuman.ActionState.Run)
							{
								this.this_actionbefore = csHuman.ActionState.Run;
							}
							// As in the immediate branch, the weapon comes from slot 0 of
							// character "2".
							string weapon = Master.Use.CCDH("2").weaponslot[0];
							switch (Master.Use.GIDW(weapon).type)
							{
							case 1:
								this.this_actionnext = csHuman.ActionState.Melee;
								break;
							case 2:
								this.this_actionnext = csHuman.ActionState.Gun;
								break;
							case 3:
								this.this_actionnext = csHuman.ActionState.Melee;
								break;
							case 4:
								this.this_actionnext = csHuman.ActionState.Melee;
								break;
							}
							// Readying the weapon fresh resets the shot count and starts
							// timing_rof at three quarters of rof. For example, with rof 0.8,
							// timing_rof starts at 0.6, so only 0.2 remains below the timing_rof
							// >= rof check used by ActiveAttack. A weapon already in ReadyWeapon
							// or AttackWeapon keeps its timer.
							if (this.this_actionsub != csHuman.ActionStateSub.ReadyWeapon && this.this_actionsub != csHuman.ActionStateSub.AttackWeapon)
							{
								this.this_actionsub = csHuman.ActionStateSub.ReadyWeapon;
								this.num_shoot = 0;
								this.timing_output = 0f;
								this.timing_rof = Master.Use.GIDW(weapon).rof * 0.75f;
							}
							this.timing_input = 0f;
							this.ActivePointerIcon("Target");
							if (this.obj_target != null)
							{
								this.obj_target.SendMessage("DeActiveTarget");
							}
							this.obj_target = this.obj_hitsave;
							if (this.obj_target != null)
							{
								this.obj_target.SendMessage("ActiveTarget");
							}
							csManager.tr_marker.position = new Vector3(this.obj_target.transform.position.x, this.obj_target.transform.position.y + 5f, this.obj_target.transform.position.z);
							this.target = this.obj_target.transform.position;
							base.SearchPath();
						}
						else if (this.timing_doubleclick < 0.3f)
						{
							this.this_actionbefore = csHuman.ActionState.Run;
						}
					}
					else if (this.obj_hitsave.tag == "TRADER")
					{
						if (this.obj_hitsave.GetComponent<csTrader>().AI_state == csTrader.AIState.TradeWait)
						{
							// The trader is queued only while it waits to trade; otherwise this
							// click changes nothing.
							if (this.this_actionnext == csHuman.ActionState.Melee || this.this_actionnext == csHuman.ActionState.Gun)
							{
								if (this.obj_target != null)
								{
									this.obj_target.SendMessage("DeActiveTarget");
								}
								this.this_actionsub = csHuman.ActionStateSub.ReadyWeapon;
							}
							else if (this.this_actionnext == csHuman.ActionState.ActiveObj || this.this_actionnext == csHuman.ActionState.DropObj)
							{
								this.StopCoroutineD("ActiveObj_Co");
								this.StopCoroutineD("DropObj_Co");
								this.StopCoroutineD("BombInstall_Co");
								this.obj_target = null;
							}
							else if (this.this_actionnext == csHuman.ActionState.Trade)
							{
								if (this.this_actionsub == csHuman.ActionStateSub.TradeWait)
								{
									if (this.obj_target != null)
									{
										this.obj_target.SendMessage("DeActiveTrade");
									}
								}
								else if (this.obj_target != null)
								{
									this.obj_target.SendMessage("DeActiveTarget");
								}
							}
							csManager.obj_uiboss.SendMessage("MoveClose");
							if (this.this_actionbefore == csHuman.ActionState.Idle || this.this_actionbefore == csHuman.ActionState.Walk)
							{
								this.this_actionbefore = csHuman.ActionState.Walk;
							}
							else if (this.this_actionbefore == csHuman.ActionState.Run)
							{
								this.this_actionbefore = csHuman.ActionState.Run;
							}
							this.this_actionnext = csHuman.ActionState.Trade;
							this.this_actionsub = csHuman.ActionStateSub.TradeMove;
							this.ActivePointerIcon("Trade");
							if (this.obj_target != null)
							{
								this.obj_target.SendMessage("DeActiveTarget");
							}
							this.obj_target = this.obj_hitsave;
							if (this.obj_target != null)
							{
								this.obj_target.SendMessage("ActiveTargetTrade");
							}
							csManager.tr_marker.position = new Vector3(this.obj_target.transform.position.x, this.obj_target.transform.position.y + 5f, this.obj_target.transform.position.z);
							this.target = this.obj_target.transform.position;
							base.SearchPath();
						}
						else if (this.timing_doubleclick < 0.3f)
						{
							this.this_actionbefore = csHuman.ActionState.Run;
						}
					}
					break;
				case 12:
				case 15:
					if (this.obj_target != this.obj_hitsave)
					{
						if (this.this_actionnext == csHuman.ActionState.Melee || this.this_actionnext == csHuman.ActionState.Gun)
						{
							if (this.obj_target != null)
							{
								this.obj_target.SendMessage("DeActiveTarget");
							}
							this.this_actionsub = csHuman.ActionStateSub.ReadyWeapon;
						}
						else if (this.this_actionnext == csHuman.ActionState.ActiveObj || this.this_actionnext == csHuman.ActionState.DropObj)
						{
							this.StopCoroutineD("ActiveObj_Co");
							this.StopCoroutineD("DropObj_Co");
							this.StopCoroutineD("BombInstall_Co");
						}
						else if (this.this_actionnext == csHuman.ActionState.Trade)
						{
							if (this.this_actionsub == csHuman.ActionStateSub.TradeWait)
							{
								if (this.obj_target != null)
								{
									this.obj_target.SendMessage("DeActiveTrade");
								}
							}
							else if (this.obj_target != null)
							{
								this.obj_target.SendMessage("DeActiveTarget");
							}
						}
						csManager.obj_uiboss.SendMessage("MoveClose");
						if (this.this_actionbefore == csHuman.ActionState.Idle || this.this_actionbefore == csHuman.ActionState.Walk)
						{
							this.this_actionbefore = csHuman.ActionState.Walk;
						}
						else if (this.this_actionbefore == csHuman.ActionState.Run)
						{
							this.this_actionbefore = csHuman.ActionState.Run;
						}
						this.this_actionnext = csHuman.ActionState.ActiveObj;
						this.this_actionsub = csHuman.ActionStateSub.ActiveObjMove;
						this.obj_target = this.obj_hitsave;
						switch (Master.Use.GIDA(this.obj_target.GetComponent<csActveObj>().num_myitem).type)
						{
						case 150:
							this.ActivePointerIcon("Box");
							break;
						case 151:
							this.ActivePointerIcon("Vending");
							break;
						case 153:
							this.ActivePointerIcon("Box");
							break;
						case 154:
							this.ActivePointerIcon("Off");
							break;
						case 155:
							this.ActivePointerIcon("Off");
							break;
						case 156:
							this.ActivePointerIcon("Box");
							break;
						case 157:
							this.ActivePointerIcon("Off");
							break;
						case 158:
							this.ActivePointerIcon("Off");
							break;
						}
						if (this.obj_target != null)
						{
							this.obj_target.SendMessage("ChoiceActive");
						}
						csManager.tr_marker.position = new Vector3(this.obj_target.transform.position.x, this.obj_target.transform.position.y + 5f, this.obj_target.transform.position.z);
						this.target = this.obj_target.transform.Find("Front").position;
						base.SearchPath();
					}
					else if (this.timing_doubleclick < 0.3f)
					{
						this.this_actionbefore = csHuman.ActionState.Run;
					}
					break;
				case 13:
					if (this.obj_target != this.obj_hitsave)
					{
						if (this.this_actionnext == csHuman.ActionState.Melee || this.this_actionnext == csHuman.ActionState.Gun)
						{
							if (this.obj_target != null)
							{
								this.obj_target.SendMessage("DeActiveTarget");
							}
							this.this_actionsub = csHuman.ActionStateSub.ReadyWeapon;
						}
						else if (this.this_actionnext == csHuman.ActionState.ActiveObj || this.this_actionnext == csHuman.ActionState.DropObj)
						{
							this.StopCoroutineD("ActiveObj_Co");
							this.StopCoroutineD("DropObj_Co");
							this.StopCoroutineD("BombInstall_Co");
						}
						else if (this.this_actionnext == csHuman.ActionState.Trade)
						{
							if (this.this_actionsub == csHuman.ActionStateSub.TradeWait)
							{
								if (this.obj_target != null)
								{
									this.obj_target.SendMessage("DeActiveTrade");
								}
							}
							else if (this.obj_target != null)
							{
								this.obj_target.SendMessage("DeActiveTarget");
							}
						}
						csManager.obj_uiboss.SendMessage("MoveClose");
						if (this.this_actionbefore == csHuman.ActionState.Idle || this.this_actionbefore == csHuman.ActionState.Walk)
						{
							this.this_actionbefore = csHuman.ActionState.Walk;
						}
						else if (this.this_actionbefore == csHuman.ActionState.Run)
						{
							this.this_actionbefore = csHuman.ActionState.Run;
						}
						this.this_actionnext = csHuman.ActionState.DropObj;
						this.this_actionsub = csHuman.ActionStateSub.DropObjMove;
						this.obj_target = this.obj_hitsave;
						if (Master.Use.GID(this.obj_target.GetComponent<csDropObj>().num_myitem).itemtype != 6)
						{
							this.ActivePointerIcon("GetItem");
						}
						else
						{
							this.ActivePointerIcon("Search");
						}
						csManager.tr_marker.position = new Vector3(this.obj_target.transform.position.x, this.obj_target.transform.position.y + 5f, this.obj_target.transform.position.z);
						this.target = this.obj_target.transform.position;
						base.SearchPath();
					}
					else if (this.timing_doubleclick < 0.3f)
					{
						this.this_actionbefore = csHuman.ActionState.Run;
					}
					break;
				}
			}
			else
			{
				// Ground click during Delay: the queued action's target and coroutines are
				// released, and the gait is chosen from this_actionnext and this_actionbefore,
				// where a double click under 0.3 chooses Run.
				if (this.this_actionnext == csHuman.ActionState.Melee || this.this_actionnext == csHuman.ActionState.Gun)
				{
					this.this_actionsub = csHuman.ActionStateSub.ReadyWeapon;
					if (this.obj_target != null)
					{
						this.obj_target.SendMessage("DeActiveTarget");
					}
				}
				else if (this.this_actionnext == csHuman.ActionState.ActiveObj || this.this_actionnext == csHuman.ActionState.DropObj)
				{
					this.this_actionsub = csHuman.ActionStateSub.NoWeapon;
					this.StopCoroutineD("ActiveObj_Co");
					this.StopCoroutineD("DropObj_Co");
					this.StopCoroutineD("BombInstall_Co");
				}
				else if (this.this_actionnext == csHuman.ActionState.Trade)
				{
					if (this.this_actionsub == csHuman.ActionStateSub.TradeWait)
					{
						if (this.obj_target != null)
						{
							this.obj_target.SendMessage("DeActiveTrade");
						}
					}
					else if (this.obj_target != null)
					{
						this.obj_target.SendMessage("DeActiveTarget");
					}
				}
				csManager.obj_uiboss.SendMessage("MoveClose");
				if (this.this_actionnext == csHuman.ActionState.Idle || this.this_actionnext == csHuman.ActionState.Walk)
				{
					if (this.timing_doubleclick < 0.3f)
					{
						this.this_actionnext = csHuman.ActionState.Run;
						this.this_actionbefore = csHuman.ActionState.Run;
					}
					else
					{
						this.this_actionnext = csHuman.ActionState.Walk;
						this.this_actionbefore = csHuman.ActionState.Walk;
					}
				}
				else if (this.this_actionnext == csHuman.ActionState.Run)
				{
					this.this_actionnext = csHuman.ActionState.Run;
					this.this_actionbefore = csHuman.ActionState.Run;
				}
				this.obj_target = null;
				if (this.this_actionnext == csHuman.ActionState.Melee || this.this_actionnext == csHuman.ActionState.Gun || this.this_actionnext == csHuman.ActionState.ActiveObj || this.this_actionnext == csHuman.ActionState.DropObj)
				{
					if (this.this_actionbefore == csHuman.ActionState.Idle || this.this_actionbefore == csHuman.ActionState.Walk)
					{
						if (this.timing_doubleclick < 0.3f)
						{
							this.this_actionnext = csHuman.ActionState.Run;
							this.this_actionbefore = csHuman.ActionState.Run;
						}
						else
						{
							this.this_actionnext = csHuman.ActionState.Walk;
							this.this_actionbefore = csHuman.ActionState.Walk;
						}
					}
					else if (this.this_actionbefore == csHuman.ActionState.Run)
					{
						this.this_actionnext = csHuman.ActionState.Run;
						this.this_actionbefore = csHuman.ActionState.Run;
					}
				}
				// this_actionnext takes the gait held in this_actionbefore, so after Delay the
				// player walks or runs to vec_movepos.
				this.this_actionnext = this.this_actionbefore;
				this.target = this.vec_movepos;
				base.SearchPath();
				this.ok_newicon = false;
				this.ActivePointerIcon("Locator");
				csManager.tr_marker.position = this.vec_movepos;
			}
		}
		// Each MoveActive call clears timing_doubleclick, so a second click counts as a double
		// click only while the timer is still below 0.3 at that next call.
		this.timing_doubleclick = 0f;
	}

	/// <summary>
	/// While walking or running, re-aims the path at the ground under pos_input about five times a
	/// second. timing_targetcheck builds up with Time.deltaTime and resets once it passes 0.2, even
	/// when the ground ray misses.
	/// </summary>
	private void InputContinue(Vector3 pos_input)
	{
		if (this.this_action == csHuman.ActionState.Walk || this.this_action == csHuman.ActionState.Run)
		{
			if (this.timing_targetcheck > 0.2f)
			{
				this.timing_targetcheck = 0f;
				this.timing_nowmoving = 0f;
				RaycastHit raycastHit;
				if (Physics.Raycast(this.cam_main.ScreenPointToRay(pos_input), out raycastHit, 100f, 256))
				{
					this.target = raycastHit.point;
					base.SearchPath();
					csManager.tr_marker.position = raycastHit.point;
				}
			}
			else
			{
				this.timing_targetcheck += Time.deltaTime;
			}
		}
	}

	/// <summary>
	/// Returns true only when the UI camera's ray through pos_input first hits a layer-5 collider
	/// (mask 32) tagged BACK within 100 units.
	/// </summary>
	private bool InputCheck(Vector3 pos_input)
	{
		bool result = false;
		RaycastHit raycastHit;
		if (Physics.Raycast(this.cam_mainui.ScreenPointToRay(pos_input), out raycastHit, 100f, 32) && raycastHit.collider.CompareTag("BACK"))
		{
			result = true;
		}
		return result;
	}

	/// <summary>
	/// Draws the weapon unless the player is in Delay, Sit or NoAction, or is already armed. If the
	/// player is waiting at an active or dropped object, that target is released first.
	/// </summary>
	private void InputWeaponHandOn()
	{
		if (this.this_action != csHuman.ActionState.Delay && this.this_action != csHuman.ActionState.Sit && this.this_action != csHuman.ActionState.NoAction && !this.ok_weapon)
		{
			if (this.this_actionsub == csHuman.ActionStateSub.ActiveObjWait || this.this_actionsub == csHuman.ActionStateSub.DropObjWait)
			{
				this.obj_target = null;
				this.ActivePointerIcon("PointerOff");
			}
			base.WeaponOutput();
		}
	}

	/// <summary>
	/// The reload always runs; an active-object or drop wait is released first, as in
	/// InputWeaponHandOn.
	/// </summary>
	private void InputGunReload()
	{
		if (this.this_actionsub == csHuman.ActionStateSub.ActiveObjWait || this.this_actionsub == csHuman.ActionStateSub.DropObjWait)
		{
			this.obj_target = null;
			this.ActivePointerIcon("PointerOff");
		}
		this.GunReload();
	}

	/// <summary>
	/// Plays the WeaponChange sound at the player before switching weapons.
	/// </summary>
	private void InputQuickWeaponChange()
	{
		csManager.obj_this.SendMessage("ActiveAudio", base.message(new object[]
		{
			"WeaponChange",
			this.tr_this,
			true,
			false
		}));
		this.QuickWeaponChange();
	}

	private void InputQuickWeaponIn(object[] obj)
	{
	}

	private void InputWeaponQuickOut(int num_slot)
	{
	}

	private void InputQuickUseIn(object[] obj)
	{
	}

	private void InputQuickUseOut(int num_slot)
	{
	}

	/// <summary>
	/// Shows a system line of the form "prefix:item name" before using the item. The prefix text
	/// depends on the GIDU index: 1 to 10 use text 168, 11 to 15 use 167, 16 to 31 use 166, any
	/// other value except 40 uses 168, and 40 shows nothing. For example, index 12 shows text 167.
	/// ActiveUse runs in every case.
	/// </summary>
	private void InputUse(string num_item)
	{
		if (Master.Use.GIDU(num_item).index >= 1 && Master.Use.GIDU(num_item).index < 11)
		{
			csManager.obj_uiboss.SendMessage("ActiveSystemText", Master.Use.GetLocal(168) + ":" + Master.Use.GetLocal(Master.Use.GIDU(num_item).name));
		}
		else if (Master.Use.GIDU(num_item).index >= 11 && Master.Use.GIDU(num_item).index < 16)
		{
			csManager.obj_uiboss.SendMessage("ActiveSystemText", Master.Use.GetLocal(167) + ":" + Master.Use.GetLocal(Master.Use.GIDU(num_item).name));
		}
		else if (Master.Use.GIDU(num_item).index >= 16 && Master.Use.GIDU(num_item).index < 32)
		{
			csManager.obj_uiboss.SendMessage("ActiveSystemText", Master.Use.GetLocal(166) + ":" + Master.Use.GetLocal(Master.Use.GIDU(num_item).name));
		}
		else if (Master.Use.GIDU(num_item).index != 40)
		{
			csManager.obj_uiboss.SendMessage("ActiveSystemText", Master.Use.GetLocal(168) + ":" + Master.Use.GetLocal(Master.Use.GIDU(num_item).name));
		}
		this.ActiveUse(num_item);
	}

	private void InputDressUp(string num_item)
	{
	}

	private void InputItemTrash(object[] obj)
	{
	}

	private void DropItem()
	{
	}

	private void InputItemDisassemble(string num_item)
	{
	}

	private void BenchWork()
	{
	}

	private void InputUnLoad(string num_item)
	{
	}

	private void GetDropObj(string num_item)
	{
	}

	private void GetAdObj(string num_item)
	{
	}

	private void GetBoxObj(string num_item)
	{
	}

	private void GetTradeItem(string num_item)
	{
	}

	private void ItemMax()
	{
	}

	private void GetActiveObj(string num_item)
	{
	}

	private void CloseActiveObj()
	{
	}

	private void CloseActiveObjBox()
	{
	}

	private void ActiveTrade(object[] obj)
	{
	}

	private void DeActiveTrade()
	{
	}

	private void CloseTrade()
	{
	}

	/// <summary>
	/// Toggles the flashlight when battery is above 0; otherwise it shows text 543 and leaves the
	/// light as it is.
	/// </summary>
	private void ActiveFlash()
	{
		if (Master.Use.GetPI().battery > 0)
		{
			this.FlashOnOff();
			return;
		}
		csManager.obj_uiboss.SendMessage("ActiveSystemText", Master.Use.GetLocal(543));
	}

	/// <summary>
	/// Brings the light to onoff, toggling only when ok_flash differs from it. Turning on needs
	/// battery above 0; turning off does not. ok_mental blocks both.
	/// </summary>
	private void ActiveFlashOnOff(bool onoff)
	{
		if (this.ok_mental)
		{
			return;
		}
		if (this.ok_flash)
		{
			if (!onoff)
			{
				this.FlashOnOff();
			}
		}
		else if (onoff)
		{
			if (Master.Use.GetPI().battery > 0)
			{
				this.FlashOnOff();
			}
			else
			{
				csManager.obj_uiboss.SendMessage("ActiveSystemText", Master.Use.GetLocal(543));
			}
		}
	}

	private void FindSignal(GameObject obj_bomb)
	{
	}

	private void FindBomb(GameObject obj_bomb)
	{
	}

	/// <summary>
	/// obj[0] must be a string and obj[3] a boxed float; a "Miss" hit, or any hit while ok_active
	/// is false, is ignored. Damage wears down weapon record "101": obj[3] minus a random reduction
	/// between 0 and that record's range, floored at 1. For example, 12 damage with range 5 and a
	/// roll of 3.4 removes 8.6, while 3 damage with a roll of 4 removes 1.
	/// </summary>
	private void AttackHit(object[] obj)
	{
		if ((string)obj[0] == "Miss")
		{
			return;
		}
		if (!this.ok_active)
		{
			return;
		}
		float num_damage = (float)obj[3];
		float num_reduce = UnityEngine.Random.Range(0f, (float)Master.Use.GIDW("101").range);
		num_damage -= num_reduce;
		if (num_damage <= 1f)
		{
			num_damage = 1f;
		}
		Master.Use.GIDW("101").durathis -= num_damage;
		// At durathis 0 or below, DefenceDead is sent, the UI gets a fixed hit value of 200, the
		// action becomes Dead, and ok_active goes false so later hits are ignored.
		if (Master.Use.GIDW("101").durathis <= 0f)
		{
			csManager.obj_this.SendMessage("DefenceDead");
			csManager.obj_uiboss.SendMessage("ActiveHit", 200f);
			this.this_action = csHuman.ActionState.Dead;
			this.ok_active = false;
		}
		else
		{
			csManager.obj_uiboss.SendMessage("ActiveHit", num_damage);
		}
	}

	/// <summary>
	/// Stops input and hit handling without going through the death path.
	/// </summary>
	private void DefenceEnd()
	{
		this.ok_active = false;
	}

	/// <summary>
	/// Uses one charge from upgrade[4, 3], or shows text 1146 when the count is 0 or below. Targets
	/// are gathered like ActiveAttackSearch but from a sphere sized by weapon record "104": radius
	/// equal to its range, centred half the range ahead. For example, range 8 covers from 4 units
	/// behind the raised origin to 12 ahead. The charge is spent whether or not any target is
	/// found.
	/// </summary>
	private void ClaymoreUse()
	{
		if (Master.Use.GetDI().upgrade[4, 3] <= 0)
		{
			csManager.obj_uiboss.SendMessage("ActiveSystemText", Master.Use.GetLocal(1146));
			return;
		}
		int[,] upgrade = Master.Use.GetDI().upgrade;
		int num = 4;
		int num2 = 3;
		int num_claymore = upgrade[num, num2];
		// upgrade is the same array GetDI() holds, so the decrement is stored there.
		upgrade[num, num2] = num_claymore - 1;
		Vector3 vec_origin = this.tr_this.position;
		vec_origin.y += 2.5f;
		Vector3 direction = this.tr_this.TransformDirection(Vector3.forward);
		Collider[] hits = new Collider[0];
		GameObject obj_hit = null;
		List<GameObject> list_pointhit = new List<GameObject>();
		hits = Physics.OverlapSphere(vec_origin + direction * (Master.Use.GIDW("104").range * 0.5f), (float)Master.Use.GIDW("104").range, 2048);
		foreach (Collider collider in hits)
		{
			obj_hit = collider.gameObject;
			bool ok_add = true;
			if (obj_hit != this.obj_this)
			{
				if (this.list_hit.Contains(obj_hit.tag))
				{
					for (int j = 0; j < list_pointhit.Count; j++)
					{
						if (obj_hit == list_pointhit[j])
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
				list_pointhit.Add(obj_hit);
			}
		}
		if (list_pointhit.Count > 0)
		{
			List<GameObject> list_hitcheck = new List<GameObject>();
			RaycastHit raycastHit;
			float num_distance = 0f;
			for (int k = 0; k < list_pointhit.Count; k++)
			{
				direction = (list_pointhit[k].transform.position - this.tr_this.position).normalized;
				num_distance = Vector3.Distance(list_pointhit[k].transform.position, this.tr_this.position);
				if (!Physics.Raycast(vec_origin, direction, out raycastHit, num_distance, 1536))
				{
					list_hitcheck.Add(list_pointhit[k]);
				}
			}
			if (list_hitcheck.Count > 0)
			{
				for (int l = 0; l < list_hitcheck.Count; l++)
				{
					// Damage is uniform between dammin and dammax. A 10% roll multiplies it by 1.5
					// to 2.5 and sets the last payload slot to true.
					float num_damage = UnityEngine.Random.Range((float)Master.Use.GIDW("104").dammin, (float)Master.Use.GIDW("104").dammax);
					if (UnityEngine.Random.Range(0f, 100f) < 10f)
					{
						num_damage *= UnityEngine.Random.Range(1.5f, 2.5f);
						list_hitcheck[l].SendMessage("AttackHit", base.message(new object[]
						{
							"Gun",
							this.obj_this,
							"Bomb",
							num_damage,
							true
						}));
					}
					else
					{
						list_hitcheck[l].SendMessage("AttackHit", base.message(new object[]
						{
							"Gun",
							this.obj_this,
							"Bomb",
							num_damage,
							false
						}));
					}
				}
			}
		}
		// When SetAchievement returns true, character "1" gets StateChange(1, 0) and its current
		// costume is applied again.
		if (Master.Use.SetAchievement(402, 16, 0))
		{
			Master.Use.CCDH("1").StateChange(1, 0);
			Master.Use.CCDH("1").SetCostume(Master.Use.CCDH("1").usecostume);
		}
		// Plays the Bomb_4 sound, spawns two effects 0.4 and 1.5 units along direction, and tells
		// the UI UseClaymore.
		csManager.obj_this.SendMessage("ActiveAudio", base.message(new object[]
		{
			"Bomb_4",
			this.obj_this.transform,
			false,
			false
		}));
		UnityEngine.Object.Instantiate(csBank.Eff_Bank["Bomb_6"], this.tr_this.position + direction * 0.4f, Quaternion.LookRotation(direction));
		UnityEngine.Object.Instantiate(csBank.Eff_Bank["Bomb_7"], this.tr_this.position + direction * 1.5f, Quaternion.LookRotation(direction));
		csManager.obj_uiboss.SendMessage("UseClaymore");
	}

	private void NpcKill(object[] obj)
	{
	}

	private void Detection()
	{
	}

	private void DetectionClear()
	{
	}

	private void ActiveTarget()
	{
	}

	private void DeActiveTarget()
	{
	}

	private void DoorActive(object[] obj)
	{
	}

	private void SubwayActive(object[] obj)
	{
	}

	/// <summary>
	/// Stops in place: sets Idle, zeroes the animator integers, hides the pointer, and releases the
	/// target (with DontRequireReceiver) before clearing it. Unlike SetStop, it leaves ok_move and
	/// physics unchanged.
	/// </summary>
	private void MoveStop()
	{
		this.this_action = csHuman.ActionState.Idle;
		this.ani_this.SetInteger("MovingState", 0);
		this.ani_this.SetInteger("Animation_int", 0);
		this.ActivePointerIcon("PointerOff");
		if (this.obj_target != null)
		{
			this.obj_target.SendMessage("DeActiveTarget", SendMessageOptions.DontRequireReceiver);
			this.obj_target = null;
		}
	}

	private void SetDead()
	{
	}

	private void SendNoise(object[] obj)
	{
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

	public void ZombieRangeDeBuff()
	{
	}

	/// <summary>
	/// Last point of the newest path; Vector3.zero means there is none.
	/// </summary>
	private Vector3 vec_last = Vector3.zero;

	/// <summary>
	/// Key of the marker currently shown in csManager.obj_marker_dic; string.Empty when none is
	/// shown.
	/// </summary>
	private string name_pointer = string.Empty;

	/// <summary>
	/// Layer mask given to pro_marker.ignoreLayers during character setup.
	/// </summary>
	private int pointer_target = 24772151;

	/// <summary>
	/// Pointer position at the last mouse-facing update, used to detect pointer movement.
	/// </summary>
	private Vector3 vec_mouse = Vector3.zero;

	/// <summary>
	/// Fixed direction for InputFirst's near-miss sphere cast. It points downward (negative y),
	/// with equal x and z parts.
	/// </summary>
	private Vector3 vec_dir = new Vector3(0.4949624f, -0.71416f, 0.4949624f);

	/// <summary>
	/// World point of the last unresolved click, where the sphere cast starts.
	/// </summary>
	private Vector3 vec_pos = Vector3.zero;

	/// <summary>
	/// Ground destination for moves; it keeps its old value when a ground ray misses.
	/// </summary>
	private Vector3 vec_movepos = Vector3.zero;

	/// <summary>
	/// Set when a new path exists; a ground click clears it, which pauses marker upkeep in Update.
	/// </summary>
	private bool ok_newicon;

	/// <summary>
	/// Master switch for Update input and AttackHit; GameStart sets it, and death or DefenceEnd
	/// clears it.
	/// </summary>
	private bool ok_active;

	/// <summary>
	/// Gates attack and movement input; SetMove and GameStart set it, and SetStop clears it.
	/// </summary>
	private bool ok_move;

	private Camera cam_main;

	private Camera cam_mainui;

	private float timing_doorcheck;

	/// <summary>
	/// True while keyboard steering is active; it suppresses mouse-facing in Update.
	/// </summary>
	private bool ok_keyboard;

	/// <summary>
	/// Latch for a held attack button; it is set only when the press passed InputCheck.
	/// </summary>
	private bool ok_mouseattack;

	/// <summary>
	/// InputFirst's result, consumed by MoveActive; null means a ground click.
	/// </summary>
	private GameObject obj_hitsave;
}
