/*
 * Handles a character's death: named coroutines kept in the coruotineD dictionary are stopped with
 * cleanup for each name, the body is switched into its dead state, and the carried items are split
 * between a dropped bag and loss. InstanceDead chooses effects by cause and starts Dead_Co.
 * StartDead repeats the same teardown synchronously and applies the burn and darkening at once.
 * Dead_Co adds the rules for character "1", the ok_defence branch, and, for every other character,
 * hands off to DeadFire_Co for a delayed fire and a fade. Both death paths stop the running
 * coroutines before they change state, and all item state is read and written through Master.Use
 * lookups keyed by item strings.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class csHuman : AIPath
{
	/// <summary>
	/// Stops a coroutine registered in coruotineD under name_co, removes its entry, and then undoes
	/// whatever that coroutine leaves half done, such as effects, the progress bar or reload flags.
	/// </summary>
	public void StopCoroutineD(string name_co)
	{
		// A name that is not in the dictionary does nothing at all, so the death paths can call
		// this for every coroutine name whether or not it is running.
		if (coruotineD.ContainsKey(name_co))
		{
			StopCoroutine(coruotineD[name_co]);
			// The entry is removed before any early return below, so a stopped coroutine is never
			// left registered in the dictionary.
			coruotineD.Remove(name_co);
			
			string this_weapon = string.Empty;
			int weapon;
			// Names without a case here, such as WeaponOutput_Co or SitDown_Co, are only stopped
			// and removed, with no further cleanup.
			switch(name_co)
			{
				case "MeleeAttack_Co":
					// Slot 0 of weaponslot is the weapon whose hand object is cleaned up below.
					this_weapon = Master.Use.CCDH(num_mychar).weaponslot[0];
					// Only weapons of type 1 have a Trail to hide, and any other type returns
					// early. The hand object key is type*100+lowtype, so type 1 with lowtype 3
					// gives key 103.
					if(Master.Use.GIDW(this_weapon).type == 1)
						weapon = (Master.Use.GIDW(this_weapon).type*100) + Master.Use.GIDW(this_weapon).lowtype;
					else
						return;
					
					// Turns the Trail off so a swing cut short does not leave the trail visible on
					// the hand weapon.
					obj_weaponhandD[weapon].transform.Find("Trail").gameObject.SetActive(false);
					break;
				case "Reload_Co" :
					// A cancelled reload leaves ok_reload false and ok_weaponrof true, so firing
					// is allowed again straight away.
					StopAudio();
					
					ok_reload = false;
					ok_weaponrof = true;
					
					// Hides the progress UI and collapses the bar's x scale to 0 while keeping its
					// 0.15 height. The other action cases below reset the bar in the same way.
					obj_activesub.SetActive(false);
					obj_activestate.transform.localScale = new Vector3(0f, 0.15f, 1);
					
					// With no weapon out, there is no hand model to touch.
					if(ok_weapon == false)
						return;
					
					this_weapon = Master.Use.CCDH(num_mychar).weaponslot[0];
					
					// Only type 2 with lowtype 9 and rounds in the magazine passes this check,
					// which gives hand object key 2*100+9 = 209.
					if(Master.Use.GIDW(this_weapon).maginammo <= 0 || Master.Use.GIDW(this_weapon).type != 2 || Master.Use.GIDW(this_weapon).lowtype != 9)
						return;
						
					weapon = (Master.Use.GIDW(this_weapon).type*100) + Master.Use.GIDW(this_weapon).lowtype;
					// Plays the animation on the child at this exact path, so renaming that child
					// in the hand prefab would break this Find.
					obj_weaponhandD[weapon].transform.Find("Hand_Weapon_27/SA_Wep_Minigun").GetComponent<Animation>().Play();
					break;
				case "DropObj_Co" :
					obj_activesub.SetActive(false);
					obj_activestate.transform.localScale = new Vector3(0f, 0.15f, 1);
					break;
				case "ActiveObj_Co":
					StopAudio();
					
					obj_activesub.SetActive(false);
					obj_activestate.transform.localScale = new Vector3(0f, 0.15f, 1);
					break;
				case "DressUp_Co":
					// Putting MovingState back to 0 stops the dressing motion once the coroutine
					// is cut off.
					ani_this.SetInteger("MovingState",0);
					StopAudio();
					
					obj_activesub.SetActive(false);
					obj_activestate.transform.localScale = new Vector3(0f, 0.15f, 1);
					break;
				case "BombInstall_Co":
					obj_activesub.SetActive(false);
					obj_activestate.transform.localScale = new Vector3(0f, 0.15f, 1);
					break;
			}
		}
	}
	
	/// <summary>
	/// Starts death according to its cause, in name_state. WATER adds a splash sound and an effect,
	/// VIRUS is ignored for chartype 5, and every other value simply starts Dead_Co.
	/// </summary>
	public void InstanceDead(string name_state)
	{
		switch(name_state)
		{
			case "WATER":
				// Random.Range(0,2) on ints returns 0 or 1, so the sound name is WaterIn_0 or
				// WaterIn_1.
				csManager.obj_this.SendMessage("ActiveAudio", message(new object[]{"WaterIn_" + UnityEngine.Random.Range(0,2), tr_this,false,false}));
				// The splash effect spawns 6 units above the character's position.
				Instantiate(csBank.Eff_Bank["Water_0"], tr_this.position + new Vector3(0f,6f,0f), Quaternion.identity);
				StartCoroutineD("Dead_Co");
				break;
			case "VIRUS":
				// For chartype 5 a VIRUS death is skipped entirely and Dead_Co is never started.
				if(Master.Use.CCD(num_mychar).chartype == 5)
					break;
				
				StartCoroutineD("Dead_Co");
				break;
			default:
				StartCoroutineD("Dead_Co");
				break;
		}
	}
	
	/// <summary>
	/// Synchronous death. It performs the same teardown and bag split as Dead_Co, but it skips the
	/// ok_defence and character "1" rules, always creates the bag, and spawns the range and fire
	/// effects and darkens the body within this one call.
	/// </summary>
	public void StartDead()
	{
		// PosCheck_Co is stopped by name through Unity directly, not through coruotineD. Unity's
		// string overload only stops coroutines that were started by that same name.
		StopCoroutine("PosCheck_Co");
		StopCoroutineD("WeaponOutput_Co");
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
		StopCoroutineD("BomberDead_Co");
		
		// Setting ActionState.Dead here lets other code that checks this_action see the death at
		// once.
		this_action = ActionState.Dead;
		this_actionsub = ActionStateSub.NoWeapon;
		
		// Life is forced to 0 no matter how the death was triggered.
		Master.Use.CCDH(num_mychar).life = 0f;
		
		obj_activesub.SetActive(false);
		obj_lifesub.SetActive(false);
		
		// With the collider off and the rigidbody kinematic, the corpse neither blocks anything
		// nor gets pushed by physics.
		capcol_this.enabled = false;
		
		ri_this.isKinematic = true;
		
		// AlwaysAnimate keeps the death animation playing even when the renderer is off screen.
		ani_this.cullingMode = AnimatorCullingMode.AlwaysAnimate;
		ani_this.SetInteger("MovingState", 0);
		ani_this.SetInteger("WeaponType_i", 0);
		ani_this.SetInteger("WeaponLowType_i", 0);
		ani_this.SetBool("Death_b", true);
		
		// An int Random.Range(1,5) gives 1 to 4. The same value chooses the animator death clip,
		// the fire offset and the bag's Front offset below.
		int ani_Death = UnityEngine.Random.Range(1,5);
		ani_this.SetInteger("Death_i", ani_Death);
		// Running the animator at speed 5 here makes the fall play quickly in this synchronous
		// path, which Dead_Co does not do.
		ani_this.speed = 5f;
		
		ok_flash = false;
		obj_flash.SetActive(ok_flash);
		
		SetOutline( false , 0);
		
		Blood(tr_this.position);
		// Besides the splat at the feet, each of three tries adds a splat with a 1 in 3 chance,
		// placed up to 2.5 units away on x and z, so there are between 0 and 3 extra splats.
		for(int s=0;s<3;s++)
		{
			if(UnityEngine.Random.Range(0,3)==0)
				Blood(tr_this.position + new Vector3(UnityEngine.Random.Range(-2.5f,2.5f),0f, UnityEngine.Random.Range(-2.5f,2.5f)));
		}
		
		string this_weapon = Master.Use.CCDH(num_mychar).weaponslot[0];
		// For a weapon of type 1 or 2, the hand object usually has two children: the effect, named
		// Trail or Fire, and the model.
		if(Master.Use.GID(this_weapon) != null)
		{
		string DumbEffName = string.Empty;
			switch(Master.Use.GIDW(this_weapon).type)
			{
				case 1: DumbEffName = "Trail"; break;
				case 2: DumbEffName = "Fire"; break;
			}
			
			if(DumbEffName != string.Empty)
			{
				
				int weapon = (Master.Use.GIDW(this_weapon).type*100) + Master.Use.GIDW(this_weapon).lowtype;
				// With more than one child, the child that is not the effect is passed to
				// csBank.BankInOut in mode 1. For example, if child 0 is named Fire for a type 2
				// weapon, child 1 is the one passed.
				if(obj_weaponhandD[weapon].transform.childCount > 1)
				{
					if(obj_weaponhandD[weapon].transform.GetChild(0).name == DumbEffName)
						csBank.BankInOut(Master.Use.ItemBankName(2, this_weapon, 3), 1, obj_weaponhandD[weapon].transform.GetChild(1).gameObject);
					else
						csBank.BankInOut(Master.Use.ItemBankName(2, this_weapon, 3), 1, obj_weaponhandD[weapon].transform.GetChild(0).gameObject);
				}
			}
		}
		
		Vector3 dir_this = Vector3.zero;
		Vector3 dynamic_gen = Vector3.zero;
		Vector3 dynamic_Fire_gen = Vector3.zero;
		float this_rot = tr_this.localEulerAngles.y;
		
		// The death clip decides where fire spawns. Clips 1 and 3 put it 1.8 or 1.6 units behind
		// the body, and clips 2 and 4 put it 1.15 or 1.3 units ahead. The bag always sits at the
		// character's position.
		switch(ani_Death)
		{
			case 1:
				dir_this = tr_this.TransformDirection(Vector3.forward);
				dynamic_gen = tr_this.position;
				dynamic_Fire_gen = tr_this.position - (dir_this * 1.8f) ;
				break;
			case 2:
				// Normalising (-0.35,0,1) gives about (-0.33,0,0.94), a heading roughly 19 degrees
				// left of forward. The bag's yaw is also turned 15 degrees for this clip.
				dir_this = tr_this.TransformDirection((Vector3.forward + new Vector3(-0.35f, 0f, 0f)).normalized);
				dynamic_gen = tr_this.position;
				dynamic_Fire_gen = tr_this.position + (dir_this * 1.15f);
				this_rot -= 15;
				break;
			case 3:
				dir_this = tr_this.TransformDirection(Vector3.forward);
				dynamic_gen = tr_this.position;
				dynamic_Fire_gen = tr_this.position - (dir_this * 1.6f) ;
				break;
			case 4:
				dir_this = tr_this.TransformDirection((Vector3.forward).normalized);
				dynamic_gen = tr_this.position;
				dynamic_Fire_gen = tr_this.position + (dir_this * 1.3f);
				break;
		}
		
		string drop_item = string.Empty;
		// StartDead always asks for item 17, and the bag is built only when NewItem returns a
		// non-empty key.
		drop_item = Master.GameData.NewItem(4, v3s, v3s, 17, 1);	
		
		if(drop_item != string.Empty)
		{
			GameObject obj_dropbag = csBank.BankInOut(Master.Use.ItemBankName(2, drop_item, 4), 2, null);
			// The bag is parented under the Obj child of the character's grandparent, not under
			// the character, so it stays when the character is removed.
			Transform tr_dropbag = tr_this.parent.parent.Find("Obj");
			obj_dropbag.transform.SetParent(tr_dropbag);
			obj_dropbag.transform.position = dynamic_gen;
			obj_dropbag.transform.localEulerAngles = new Vector3(0f, this_rot, 0f);
			obj_dropbag.transform.localScale = new Vector3(1f, 1f, 1f);
			
			// Works on a copy, so each entry can be blanked once handled while the character's own
			// list is cleared afterward in one step.
			List<string> list_newcarryitem = new List<string>();
			for(int x=0;x<Master.Use.CCDH(num_mychar).carryitem.Count;x++)
			{
				list_newcarryitem.Add(Master.Use.CCDH(num_mychar).carryitem[x]);
			}
			
			for(int i=0;i<list_newcarryitem.Count;i++)
			{
				// Each carried item is sorted by itemtype. Type 4 is skipped, types 1 and 3 lose
				// durability and then roll to go to the bag or to GIDR, and type 2 loses units one
				// at a time.
				switch(Master.Use.GID(list_newcarryitem[i]).itemtype)
				{
					case 4:
						continue;
					case 1:
						switch(Master.Use.GIDW(list_newcarryitem[i]).type)
						{
							case 1:
								// Unless hm is 7, durability drops by 0 to 30 percent of dura. For
								// example, dura 100 and a roll of 0.2 take 20 off durathis.
								if(Master.Use.GIDW(list_newcarryitem[i]).hm != 7)
									Master.Use.GIDW(list_newcarryitem[i]).durathis -= Master.Use.GIDW(list_newcarryitem[i]).dura *UnityEngine.Random.Range(0f, 0.3f);

								if(Master.Use.GIDW(list_newcarryitem[i]).durathis <= 0f)
								{
									Master.Use.GIDW(list_newcarryitem[i]).durathis = 0f;
									
									// An int Range(0,100) gives 0 to 99, so > 50 succeeds 49 times
									// in 100. An intact weapon uses > 25, which succeeds 74 times
									// in 100.
									if(UnityEngine.Random.Range(0, 100) > 50)
										Master.Use.GIDA(drop_item).carryitem.Add(list_newcarryitem[i]);
									else
										Master.Use.GIDR(list_newcarryitem[i]);
								}
								else
								{
									if(UnityEngine.Random.Range(0, 100) > 25)
										Master.Use.GIDA(drop_item).carryitem.Add(list_newcarryitem[i]);
									else
										Master.Use.GIDR(list_newcarryitem[i]);
								}
								
								// A blanked entry marks the item as handled, whether it was bagged
								// or passed to GIDR.
								list_newcarryitem[i] = string.Empty;
								break;
							case 2:
								// Weapons of type 2 lose 10 to 40 percent of dura. They are bagged
								// 29 percent of the time when broken (> 70) and 64 percent of the
								// time when intact (> 35).
								if(Master.Use.GIDW(list_newcarryitem[i]).hm != 7)
									Master.Use.GIDW(list_newcarryitem[i]).durathis -= Master.Use.GIDW(list_newcarryitem[i]).dura *UnityEngine.Random.Range(0.1f, 0.4f);
								
								if(Master.Use.GIDW(list_newcarryitem[i]).durathis <= 0)
								{
									Master.Use.GIDW(list_newcarryitem[i]).durathis = 0f;
									
									if(UnityEngine.Random.Range(0, 100) > 70)
										Master.Use.GIDA(drop_item).carryitem.Add(list_newcarryitem[i]);
									else
										Master.Use.GIDR(list_newcarryitem[i]);
								}
								else
								{
									if(UnityEngine.Random.Range(0, 100) > 35)
										Master.Use.GIDA(drop_item).carryitem.Add(list_newcarryitem[i]);
									else
										Master.Use.GIDR(list_newcarryitem[i]);
								}
								
								list_newcarryitem[i] = string.Empty;
								break;
							case 3:
								Master.Use.GIDR(list_newcarryitem[i]);
								list_newcarryitem[i] = string.Empty;
								break;
							case 4:
								Master.Use.GIDR(list_newcarryitem[i]);
								list_newcarryitem[i] = string.Empty;
								break;
						}
						break;
					case 2:
						// Each unit is lost with a 24 percent chance (> 75). For example, 10 units
						// keep about 7.6 on average, and if none remain the item goes to GIDR
						// instead of the bag.
						int use_item = Master.Use.GIDU(list_newcarryitem[i]).amount;
						for(int j=0; j<use_item; j++)
						{
							if(UnityEngine.Random.Range(0, 100) > 75)
								Master.Use.GIDU(list_newcarryitem[i]).amount--;
						}
						
						if(Master.Use.GIDU(list_newcarryitem[i]).amount != 0)
							Master.Use.GIDA(drop_item).carryitem.Add(list_newcarryitem[i]);
						else
							Master.Use.GIDR(list_newcarryitem[i]);
						
						list_newcarryitem[i] = string.Empty;
						break;
					case 3:
						// Unless hm is 5, durability drops by 0 to 30 percent of dura. The item is
						// bagged 24 percent of the time when broken and 74 percent when intact.
						if(Master.Use.GIDC(list_newcarryitem[i]).hm != 5)
							Master.Use.GIDC(list_newcarryitem[i]).durathis -= Master.Use.GIDC(list_newcarryitem[i]).dura * UnityEngine.Random.Range(0f, 0.3f);
						
						if(Master.Use.GIDC(list_newcarryitem[i]).durathis <= 0)
						{
							Master.Use.GIDC(list_newcarryitem[i]).durathis = 0f;
							
							if(UnityEngine.Random.Range(0, 100) > 75)
								Master.Use.GIDA(drop_item).carryitem.Add(list_newcarryitem[i]);
							else
								Master.Use.GIDR(list_newcarryitem[i]);
						}
						else
						{
							if(UnityEngine.Random.Range(0, 100) > 25)
								Master.Use.GIDA(drop_item).carryitem.Add(list_newcarryitem[i]);
							else
								Master.Use.GIDR(list_newcarryitem[i]);
						}
						list_newcarryitem[i] = string.Empty;
						break;
				}
			}
			// Clearing the list happens only after the loop, because the loop reads items from the
			// copy, not from this list.
			Master.Use.CCDH(num_mychar).carryitem.Clear();
			
			// The bag is activated first because Unity does not deliver SendMessage to an inactive
			// object.
			obj_dropbag.SetActive(true);
			obj_dropbag.SendMessage("SetActiveObjNum", drop_item);
			// Odd clips, which place fire behind the body, move Front to +0.5 on z, and even clips
			// move it to -0.5.
			switch(ani_Death)
			{
				case 1:
					obj_dropbag.transform.Find("Front").localPosition = new Vector3(0, 0f, 0.5f);
					break;
				case 2:
					obj_dropbag.transform.Find("Front").localPosition = new Vector3(0, 0f, -0.5f);
					break;
				case 3:
					obj_dropbag.transform.Find("Front").localPosition = new Vector3(0, 0f, 0.5f);
					break;
				case 4:
					obj_dropbag.transform.Find("Front").localPosition = new Vector3(0, 0f, -0.5f);
					break;
			}
			
			// The name is copied from the character before CCDD is called with the same key.
			Master.Use.GIDA(drop_item).name = Master.Use.CCDH(num_mychar).name;
			
			Master.Use.CCDD(num_mychar);
			
			// Characters with ok_range leave a ZombieRangeVirus effect 1 time in 3. ok_inout sends
			// false to Active, and otherwise true is sent.
			if(ok_range)
			{
				if(UnityEngine.Random.Range(0,3) == 0)
				{
					obj_dropbag = csBank.BankInOut("ZombieRangeVirus", 2, null);
					obj_dropbag.transform.SetParent(obj_map.transform.Find("Eff"));
					obj_dropbag.transform.position = dynamic_gen;
					obj_dropbag.transform.localEulerAngles = new Vector3(0f , 0f, 0f);
					obj_dropbag.SetActive(true);
					if(ok_inout)
						obj_dropbag.SendMessage("Active", false);
					else
						obj_dropbag.SendMessage("Active", true);
				}
			}
			
			// Fire spawns at once 1 time in 3, at the clip's fire position, unlike the delayed
			// fire in DeadFire_Co.
			if(UnityEngine.Random.Range(0,3) == 0)
			{
				obj_dropbag = csBank.BankInOut("FireHuman", 2, null);
				obj_dropbag.transform.SetParent(obj_map.transform.Find("Eff"));
				obj_dropbag.transform.position = dynamic_Fire_gen;
				obj_dropbag.transform.localEulerAngles = new Vector3(0f , 0f, 0f);
				obj_dropbag.SetActive(true);
				obj_dropbag.SendMessage("Active");
			}
			
			// Every material is set to 0.2 times the colour of material 0, so a body whose
			// materials have different colours ends up with one darkened colour.
			Material[] this_mat = this_ren.materials;
			Color this_col = this_mat[0].color;
			
			for(int i=0; i < this_mat.Length; i++)
			{
				this_mat[i].color = this_col * 0.2f;
			}
		}
	}

	/// <summary>
	/// The main death path. The whole body runs before its only yield, so all of its work happens
	/// in the frame it is started and the coroutine ends on the next frame.
	/// </summary>
	IEnumerator Dead_Co()
	{
		StopCoroutine("PosCheck_Co");
		StopCoroutineD("WeaponOutput_Co");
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
		StopCoroutineD("BomberDead_Co");
		
		this_action = ActionState.Dead;
		this_actionsub = ActionStateSub.NoWeapon;
		
		Master.Use.CCDH(num_mychar).life = 0f;
		
		obj_activesub.SetActive(false);
		obj_lifesub.SetActive(false);
		
		capcol_this.enabled = false;
		
		ri_this.isKinematic = true;
		
		// Turns off the range effect and the laser line so neither keeps showing on the corpse.
		if(ok_range)
		{
			eff_zombierange.Stop();
		}
		if(ok_laser)
		{
			line_laser.enabled = false;
		}
		
		ani_this.cullingMode = AnimatorCullingMode.AlwaysAnimate;
		ani_this.SetInteger("MovingState", 0);
		ani_this.SetInteger("WeaponType_i", 0);
		ani_this.SetInteger("WeaponLowType_i", 0);
		ani_this.SetBool("Death_b", true);
		
		int ani_Death = UnityEngine.Random.Range(1,5);
		ani_this.SetInteger("Death_i", ani_Death);
		
		ok_flash = false;
		obj_flash.SetActive(ok_flash);
		
		SetOutline( false , 0);
		
		Blood(tr_this.position);
		for(int s=0;s<3;s++)
		{
			if(UnityEngine.Random.Range(0,3)==0)
				Blood(tr_this.position + new Vector3(UnityEngine.Random.Range(-2.5f,2.5f),0f, UnityEngine.Random.Range(-2.5f,2.5f)));
		}
		
		string this_weapon = Master.Use.CCDH(num_mychar).weaponslot[0];
		if(Master.Use.GID(this_weapon) != null)
		{
			string DumbEffName = string.Empty;
			switch(Master.Use.GIDW(this_weapon).type)
			{
				case 1: DumbEffName = "Trail"; break;
				case 2: DumbEffName = "Fire"; break;
			}
			
			if(DumbEffName != string.Empty)
			{
				int weapon = (Master.Use.GIDW(this_weapon).type*100) + Master.Use.GIDW(this_weapon).lowtype;
				if(obj_weaponhandD[weapon].transform.childCount > 1)
				{
					if(obj_weaponhandD[weapon].transform.GetChild(0).name == DumbEffName)
						csBank.BankInOut(Master.Use.ItemBankName(2, this_weapon, 3), 1, obj_weaponhandD[weapon].transform.GetChild(1).gameObject);
					else
						csBank.BankInOut(Master.Use.ItemBankName(2, this_weapon, 3), 1, obj_weaponhandD[weapon].transform.GetChild(0).gameObject);
				}
				// Unlike StartDead, this path also hides the whole hand weapon object after
				// handling its children.
				obj_weaponhandD[weapon].SetActive(false);
			}
		}
		
		Vector3 dir_this = Vector3.zero;
		Vector3 dynamic_gen = Vector3.zero;
		Vector3 dynamic_Fire_gen = Vector3.zero;
		float this_rot = tr_this.localEulerAngles.y;
		
		switch(ani_Death)
		{
			case 1:
				dir_this = tr_this.TransformDirection(Vector3.forward);
				dynamic_gen = tr_this.position;
				dynamic_Fire_gen = tr_this.position - (dir_this * 1.8f) ;
				break;
			case 2:
				dir_this = tr_this.TransformDirection((Vector3.forward + new Vector3(-0.35f, 0f, 0f)).normalized);
				dynamic_gen = tr_this.position;
				dynamic_Fire_gen = tr_this.position + (dir_this * 1.15f);
				this_rot -= 15;
				break;
			case 3:
				dir_this = tr_this.TransformDirection(Vector3.forward);
				dynamic_gen = tr_this.position;
				dynamic_Fire_gen = tr_this.position - (dir_this * 1.6f) ;
				break;
			case 4:
				dir_this = tr_this.TransformDirection((Vector3.forward).normalized);
				dynamic_gen = tr_this.position;
				dynamic_Fire_gen = tr_this.position + (dir_this * 1.3f);
				break;
		}
		
		// With ok_defence set, no bag is built, and every carried item goes to GIDD in the else
		// branch below.
		if(ok_defence == false)
		{
			string drop_item = string.Empty;
			
			// Character "1" gets item 38 only when tutorial is not 0, and any other character gets
			// item 17. When "1" has tutorial 0, drop_item stays empty, so there is no bag, but the
			// player death handling below still runs.
			if(num_mychar == "1" && Master.Use.GetBI().tutorial != 0)
				drop_item = Master.GameData.NewItem(4, v3s, v3s, 38, 1);
			else if(num_mychar != "1")
			drop_item = Master.GameData.NewItem(4, v3s, v3s, 17, 1);	
			
			if(drop_item != string.Empty)
			{
				GameObject obj_dropbag = csBank.BankInOut(Master.Use.ItemBankName(2, drop_item, 4), 2, null);
				Transform tr_dropbag = tr_this.parent.parent.Find("Obj");
				obj_dropbag.transform.SetParent(tr_dropbag);
				obj_dropbag.transform.position = dynamic_gen;
				obj_dropbag.transform.localEulerAngles = new Vector3(0f, this_rot, 0f);
				obj_dropbag.transform.localScale = new Vector3(1f, 1f, 1f);
				
				List<string> list_newcarryitem = new List<string>();
				for(int x=0;x<Master.Use.CCDH(num_mychar).carryitem.Count;x++)
				{
					list_newcarryitem.Add(Master.Use.CCDH(num_mychar).carryitem[x]);
				}
				
				for(int i=0; i < list_newcarryitem.Count; i++)
				{
					switch(Master.Use.GID(list_newcarryitem[i]).itemtype)
					{
						case 4:
							continue;
						case 1:
							switch(Master.Use.GIDW(list_newcarryitem[i]).type)
							{
								case 1:
									if(Master.Use.GIDW(list_newcarryitem[i]).hm != 7)
										Master.Use.GIDW(list_newcarryitem[i]).durathis -= Master.Use.GIDW(list_newcarryitem[i]).dura *UnityEngine.Random.Range(0f, 0.3f);
									
									// When character "1" passes the usepro check, the weapon
									// always goes into the bag and its durability is only clamped
									// at 0, with no random roll.
									if(num_mychar == "1" && Master.Use.GetBI().usepro[Master.SafeData.GetSafeMatch(9)] == Master.BaseData.GetName(Master.SafeData.GetSafeMatch(9)))
									{
										//전투교육 습득했으면 가방 드랍 100%
										if(Master.Use.GIDW(list_newcarryitem[i]).durathis <= 0f)
											Master.Use.GIDW(list_newcarryitem[i]).durathis = 0f;
										
										Master.Use.GIDA(drop_item).carryitem.Add(list_newcarryitem[i]);
									}
									else if(Master.Use.GIDW(list_newcarryitem[i]).durathis <= 0f)
									{
										Master.Use.GIDW(list_newcarryitem[i]).durathis = 0f;
										
										if(UnityEngine.Random.Range(0, 100) > 50)
											Master.Use.GIDA(drop_item).carryitem.Add(list_newcarryitem[i]);
										else
											Master.Use.GIDR(list_newcarryitem[i]);
									}
									else
									{
										if(UnityEngine.Random.Range(0, 100) > 25)
											Master.Use.GIDA(drop_item).carryitem.Add(list_newcarryitem[i]);
										else
											Master.Use.GIDR(list_newcarryitem[i]);
									}
									list_newcarryitem[i] = string.Empty;
									break;
								case 2:
									if(Master.Use.GIDW(list_newcarryitem[i]).hm != 7)
										Master.Use.GIDW(list_newcarryitem[i]).durathis -= Master.Use.GIDW(list_newcarryitem[i]).dura *UnityEngine.Random.Range(0.1f, 0.4f);
									
									if(num_mychar == "1" && Master.Use.GetBI().usepro[Master.SafeData.GetSafeMatch(9)] == Master.BaseData.GetName(Master.SafeData.GetSafeMatch(9)))
									{
										//전투교육 습득했으면 가방 드랍 100%
										if(Master.Use.GIDW(list_newcarryitem[i]).durathis <= 0f)
											Master.Use.GIDW(list_newcarryitem[i]).durathis = 0f;
										
										Master.Use.GIDA(drop_item).carryitem.Add(list_newcarryitem[i]);
									}
									else if(Master.Use.GIDW(list_newcarryitem[i]).durathis <= 0)
									{
										Master.Use.GIDW(list_newcarryitem[i]).durathis = 0f;
										
										if(UnityEngine.Random.Range(0, 100) > 70)
											Master.Use.GIDA(drop_item).carryitem.Add(list_newcarryitem[i]);
										else
											Master.Use.GIDR(list_newcarryitem[i]);
									}
									else
									{
										if(UnityEngine.Random.Range(0, 100) > 35)
											Master.Use.GIDA(drop_item).carryitem.Add(list_newcarryitem[i]);
										else
											Master.Use.GIDR(list_newcarryitem[i]);
									}
									
									list_newcarryitem[i] = string.Empty;
									break;
								case 3:
									// For character "1" a type 3 weapon is left unblanked, so it
									// is given back to the character after the clear below.
									if(num_mychar != "1")
									{
										Master.Use.GIDR(list_newcarryitem[i]);
										list_newcarryitem[i] = string.Empty;
									}
									break;
								case 4:
									Master.Use.GIDR(list_newcarryitem[i]);
									list_newcarryitem[i] = string.Empty;
									break;
							}
							break;
						case 2:
							// For character "1", consumables are sorted by their GIDU type. Type
							// 104 is kept, type 101 has its amount scaled, and the rest lose
							// units. Other characters lose each unit with a 49 percent chance (>
							// 50).
							if(num_mychar == "1")
							{
								int use_item = 0;
								switch(Master.Use.GIDU(list_newcarryitem[i]).type)
								{
									case 104 :	//무전기
										// continue leaves the entry unblanked, so the item is
										// given back to the character.
										continue;
									case 101 :	//영혼의 돌
										if(Master.Use.GetBI().usepro[Master.SafeData.GetSafeMatch(9)] != Master.BaseData.GetName(Master.SafeData.GetSafeMatch(9)))
										{
											// Without the usepro match, the amount is cut to a
											// random 50 to 100 percent and truncated. For example,
											// 7 units with a roll of 0.6 give (int)4.2 = 4.
											use_item = (int)(Master.Use.GIDU(list_newcarryitem[i]).amount*UnityEngine.Random.Range(0.5f, 1f));
											Master.Use.GIDU(list_newcarryitem[i]).amount = use_item;
										}
										
										if(Master.Use.GIDU(list_newcarryitem[i]).amount != 0)
										{
											// A new item with the same index and amount goes into
											// the bag. The original is set to 0 units and is not
											// blanked, so it stays with the character.
											string new_obj = Master.GameData.NewItem(2, v3s, v3s, Master.Use.GIDU(list_newcarryitem[i]).index, Master.Use.GIDU(list_newcarryitem[i]).amount);
											Master.Use.GIDA(drop_item).carryitem.Add(new_obj);
										}
										
										Master.Use.GIDU(list_newcarryitem[i]).amount = 0;
										break;
									default:
										if(Master.Use.GetBI().usepro[Master.SafeData.GetSafeMatch(9)] != Master.BaseData.GetName(Master.SafeData.GetSafeMatch(9)))
										{
											use_item = Master.Use.GIDU(list_newcarryitem[i]).amount;
											// Each unit is removed when the roll is over 50, which
											// happens 49 times in 100, so 10 units keep about 5 on
											// average.
											for(int j=0; j < use_item; j++)
											{
												if(UnityEngine.Random.Range(0, 100) > 50)
													Master.Use.GIDU(list_newcarryitem[i]).amount--;
											}
										}
										
										if(Master.Use.GIDU(list_newcarryitem[i]).amount != 0)
											Master.Use.GIDA(drop_item).carryitem.Add(list_newcarryitem[i]);
										else
											Master.Use.GIDR(list_newcarryitem[i]);
										
										list_newcarryitem[i] = string.Empty;
										break;
								}
							}
							else
							{
								int use_item = Master.Use.GIDU(list_newcarryitem[i]).amount;
								for(int j=0; j < use_item; j++)
								{
									if(UnityEngine.Random.Range(0, 100) > 50)
										Master.Use.GIDU(list_newcarryitem[i]).amount--;
								}
								
								if(Master.Use.GIDU(list_newcarryitem[i]).amount != 0)
									Master.Use.GIDA(drop_item).carryitem.Add(list_newcarryitem[i]);
								else
									Master.Use.GIDR(list_newcarryitem[i]);
								
								list_newcarryitem[i] = string.Empty;
							}
							break;
						case 3:
							if(Master.Use.GIDC(list_newcarryitem[i]).hm != 5)
								Master.Use.GIDC(list_newcarryitem[i]).durathis -= Master.Use.GIDC(list_newcarryitem[i]).dura * UnityEngine.Random.Range(0f, 0.3f);
							
							// ok_dropcos goes false only for character "1" when this item is the
							// costume in use. That item stays unblanked and is given back.
							bool ok_dropcos = true;
							
							if(num_mychar == "1")
							{
								//캐릭터 관련 코스튬은 가방에 드랍되지 않음
								if(Master.Use.CCDH("1").usecostume == list_newcarryitem[i])
								{
									ok_dropcos = false;
								}
							}
							if(ok_dropcos)
							{
								if(num_mychar == "1" && Master.Use.GetBI().usepro[Master.SafeData.GetSafeMatch(9)] == Master.BaseData.GetName(Master.SafeData.GetSafeMatch(9)))
								{
									//전투교육 습득했으면 가방 드랍 100%
									if(Master.Use.GIDC(list_newcarryitem[i]).durathis <= 0f)
										Master.Use.GIDC(list_newcarryitem[i]).durathis = 0f;
									
									Master.Use.GIDA(drop_item).carryitem.Add(list_newcarryitem[i]);
								}
								else if(Master.Use.GIDC(list_newcarryitem[i]).durathis <= 0)
								{
									Master.Use.GIDC(list_newcarryitem[i]).durathis = 0f;
									
									if(UnityEngine.Random.Range(0, 100) > 75)
										Master.Use.GIDA(drop_item).carryitem.Add(list_newcarryitem[i]);
									else
										Master.Use.GIDR(list_newcarryitem[i]);
								}
								else
								{
									if(UnityEngine.Random.Range(0, 100) > 25)
										Master.Use.GIDA(drop_item).carryitem.Add(list_newcarryitem[i]);
									else
										Master.Use.GIDR(list_newcarryitem[i]);
								}
								list_newcarryitem[i] = string.Empty;
							}
							break;
					}
				}
				// After the clear, the entries still holding a key are the items that were neither
				// bagged nor handed off, and only character "1" gets them back.
				Master.Use.CCDH(num_mychar).carryitem.Clear();
				
				if(num_mychar == "1")
				{
					for(int i=0; i < list_newcarryitem.Count; i++)
					{
						if(list_newcarryitem[i] != string.Empty)
						{
							Master.Use.CCDH(num_mychar).carryitem.Add(list_newcarryitem[i]);
						}
					}
				}
				
				obj_dropbag.SetActive(true);
				obj_dropbag.SendMessage("SetActiveObjNum", drop_item);
				// The player's bag takes the character's local position and has its Obj and
				// Item_Eff children hidden. The Front offset and name copy are applied only to
				// other characters.
				if(num_mychar == "1")
				{
					obj_dropbag.transform.localPosition = tr_this.localPosition;
					obj_dropbag.transform.Find("Obj").gameObject.SetActive(false);
					obj_dropbag.transform.Find("Item_Eff").gameObject.SetActive(false);
				}
				else
				{
					switch(ani_Death)
					{
						case 1:
							obj_dropbag.transform.Find("Front").localPosition = new Vector3(0, 0f, 0.5f);
							break;
						case 2:
							obj_dropbag.transform.Find("Front").localPosition = new Vector3(0, 0f, -0.5f);
							break;
						case 3:
							obj_dropbag.transform.Find("Front").localPosition = new Vector3(0, 0f, 0.5f);
							break;
						case 4:
							obj_dropbag.transform.Find("Front").localPosition = new Vector3(0, 0f, -0.5f);
							break;
					}

					Master.Use.GIDA(drop_item).name = Master.Use.CCDH(num_mychar).name;
				}
			}
			if(num_mychar == "1")	//유저 전용 죽음 컨트롤
			{
				// While tutorial is 1, the state reset, the DeadExp call, the achievement 402
				// check and the Save analytics message all run before PlayerDead is sent.
				if(Master.Use.GetBI().tutorial == 1)	//튜토 중이네~
				{
					Master.Use.GetBI().Dead();	//재시작한 상태로 만든다.
					Master.Use.CCDH("1").DeadExp();
					if(Master.Use.SetAchievement(402, 4, 0))
					{
						Master.Use.CCDH("1").StateChange(1, 0); //글로벌 업적 컨텐츠
						Master.Use.CCDH("1").SetCostume(Master.Use.CCDH("1").usecostume);
					}
					csManager.obj_this.SendMessage("SendCustomAnalystics", "Save");
				}
				// PlayerDead is sent after the inventory is already settled, so the receiver sees
				// the final carried items.
				csManager.obj_this.SendMessage("PlayerDead");	//처리된 내용으로 죽는 컨트롤을 호출
			}
			else
			{	//좀비의 경우
				// Journal drops depend on these exact keys and index values. The 501027 drop also
				// requires that GJI does not contain "308057".
				if(Master.Use.GMI().ContainsKey("501027") && Master.Use.GJI().ContainsKey("308057") == false && Master.Use.CCD(num_mychar).chartype == 5 && Master.Use.CCDH(num_mychar).index == 31)
				{
					obj_map.SendMessage("JournalGen",message(new object[]{2, 6, 308, 57, tr_this.localPosition, new Vector3(0, UnityEngine.Random.Range(0f, 360f), 0f)}));
				}
				if(Master.Use.GMI().ContainsKey("501055") && Master.Use.CCD(num_mychar).chartype == 5 && Master.Use.CCDH(num_mychar).index == 40)
				{
					obj_map.SendMessage("JournalGen",message(new object[]{2, 6, 308, 91, tr_this.localPosition + new Vector3(2f, 0, -1), new Vector3(0, UnityEngine.Random.Range(0f, 360f), 0f)}));
					obj_map.SendMessage("JournalGen",message(new object[]{2, 6, 308, 92, tr_this.localPosition + new Vector3(-2f, 0, -0.7f), new Vector3(0, UnityEngine.Random.Range(0f, 360f), 0f)}));
					obj_map.SendMessage("JournalGen",message(new object[]{2, 6, 303, 34, tr_this.localPosition + new Vector3(0, 0, 2), new Vector3(0, UnityEngine.Random.Range(0f, 360f), 0f)}));
				}
				// Only characters other than "1" call CCDD and start the delayed fire. The string
				// overload is used, so the fire can be stopped by the name DeadFire_Co.
				Master.Use.CCDD(num_mychar);
				StartCoroutine("DeadFire_Co", dynamic_Fire_gen);
			}
		}
		else
		{
			//각성 - 가방메이킹 안하고 없애버림
			List<string> list_newcarryitem = new List<string>();
			// Every carried key is passed to GIDD, but the character's own list is not cleared in
			// this branch.
			for(int x=0;x<Master.Use.CCDH(num_mychar).carryitem.Count;x++)
			{
				list_newcarryitem.Add(Master.Use.CCDH(num_mychar).carryitem[x]);
			}
			
			for(int i=0;i<list_newcarryitem.Count;i++)
			{
				Master.Use.GIDD(list_newcarryitem[i]);
			}
		}
		
		// This single yield is the only suspension point, and the coroutine ends when it resumes.
		yield return null;
	}

	/// <summary>
	/// Delayed burn for characters other than "1". It leaves an optional range virus at once, then
	/// after 6 to 10 seconds it spawns fire 1 unit higher and fades the body's materials.
	/// </summary>
	IEnumerator DeadFire_Co(Vector3 vec_gen)
	{
		GameObject dynamic_obj = null;
		if(ok_range)
		{
			dynamic_obj = csBank.BankInOut("ZombieRangeVirus", 2, null);
			dynamic_obj.transform.SetParent(obj_map.transform.Find("Eff"));
			dynamic_obj.transform.position = vec_gen;
			dynamic_obj.transform.localEulerAngles = new Vector3(0f , 0f, 0f);
			dynamic_obj.SetActive(true);
			// As in StartDead, ok_inout sends false to Active, and otherwise true is sent.
			if(ok_inout)
				dynamic_obj.SendMessage("Active", false);
			else
				dynamic_obj.SendMessage("Active", true);
		}
		
		yield return new WaitForSeconds(UnityEngine.Random.Range(6f, 10f));
		
		// vec_gen is a copy of the value, so raising y by 1 moves only this fire spawn point.
		vec_gen.y += 1;
		
		dynamic_obj = csBank.BankInOut("FireHuman", 2, null);
		dynamic_obj.transform.SetParent(obj_map.transform.Find("Eff"));
		dynamic_obj.transform.position = vec_gen;
		dynamic_obj.transform.localEulerAngles = new Vector3(0f , 0f, 0f);
		dynamic_obj.SetActive(true);
		dynamic_obj.SendMessage("Active");
		
		Material[] this_mat = this_ren.materials;
		Color this_col = this_mat[0].color;
		
		// Over 100 steps of 0.05 seconds, about 5 seconds in all, the multiplier falls from 1 to
		// 1-0.008*99 = 0.208. Every material is set from the colour of material 0.
		for(int i=0; i < 100; i++)
		{
			for(int j=0; j < this_mat.Length; j++)
			{
				this_mat[j].color = this_col * (1f - (0.008f*i));
			}
			
			yield return new WaitForSeconds(0.05f);
		}
	}
}
