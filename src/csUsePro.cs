/*
 * Controls a blocking barrier whose look and behavior depend on num_pro. SetWall must run first:
 * it clears the state flags, hides all 21 cached child objects, reads the "LabolatoryOpen" flag
 * and calls OnOffCheck. OnOffCheck tests each case's unlock condition, which is a key in GMI(), an
 * IAP catalog entry or an isMBOpen flag. If the condition holds, it shows the opened variant with
 * the trigger off; otherwise it enables a sized trigger and shows the closed variant. On player
 * entry, OnTriggerEnter shows messages, cut scenes or password UI through csManager objects, and
 * two coroutines animate a fence door and a lock door open.
 */
using UnityEngine;
using System.Collections;

public class csUsePro : MonoBehaviour 
{	
	/// <summary>
	/// Case number read by OnOffCheck and OnTriggerEnter; set here only in SetWall.
	/// </summary>
	[HideInInspector]
	public int num_pro = 0;
	/// <summary>
	/// Set-up-once guard for case 1 only. The other cases use ok_change the same way, so a closed
	/// setup runs once until an unlock or SetWall clears the flag.
	/// </summary>
	private bool ok_onoff = true;
	private bool ok_change = true;
	
	private float onoff_timing = 0;
	
	private BoxCollider col_this;
	
	/// <summary>
	/// ok_view and ok_labo let the first player entry in cases 11 and 2 skip the key check.
	/// ok_laboopen caches the "LabolatoryOpen" flag. ok_opend is set by either door coroutine and
	/// blocks restarting them until SetWall clears it.
	/// </summary>
	private bool ok_view = false;
	private bool ok_labo = false;
	private bool ok_laboopen = false;
	private bool ok_opend = false;
	
	/// <summary>
	/// Last cut scene id picked in case 28; it starts at 0, which no pick can equal.
	/// </summary>
	private int num_horror = 0;
	
	/// <summary>
	/// Reset deactivates every slot, so Awake must fill all 21.
	/// </summary>
	private GameObject[] obj_wall = new GameObject[21]; 

	
	/// <summary>
	/// Packs arguments into one object array so SendMessage can pass several values.
	/// </summary>
	private object message(params object[] args)
	{
		return args;
	}	

	void Awake()
	{ 
		Transform tr_this = this.transform;
		
		// OnOffCheck resizes this trigger per case and Reset disables it.
		col_this = tr_this.GetComponent <BoxCollider> ();		
		
		obj_wall[0] = tr_this.Find ("Obj/Wall_Name").gameObject;
		obj_wall[1] = tr_this.Find ("Obj/Wall_Open").gameObject;
		obj_wall[2] = tr_this.Find ("Obj/Wall_Close").gameObject;
		
		obj_wall[3] = tr_this.Find ("Obj/MazeCityWall_0").gameObject;
		obj_wall[4] = tr_this.Find ("Obj/MazeCityWall_1").gameObject;
		obj_wall[5] = tr_this.Find ("Obj/MazeCityWall_2").gameObject;
		
		obj_wall[6] = tr_this.Find ("Obj/Warehouse_0").gameObject;
		obj_wall[7] = tr_this.Find ("Obj/Warehouse_1").gameObject;
		// Warehouse_2 goes to slot 9 and CityHallWall_0 to slot 8; cases 16 and 17 in OnOffCheck
		// use these slot numbers.
		obj_wall[9] = tr_this.Find ("Obj/Warehouse_2").gameObject;
		
		obj_wall[8] = tr_this.Find ("Obj/CityHallWall_0").gameObject;
		
		obj_wall[10] = tr_this.Find ("Obj/LaboratoryWall_0").gameObject;
		obj_wall[11] = tr_this.Find ("Obj/LaboratoryWall_1").gameObject;
		
		obj_wall[12] = tr_this.Find ("Obj/BridgeWall_0").gameObject;
		
		obj_wall[13] = tr_this.Find ("Obj/TerminusWall_0").gameObject;
		obj_wall[14] = tr_this.Find ("Obj/TerminusWall_1").gameObject;
		
		obj_wall[15] = tr_this.Find ("Obj/Lock_Open").gameObject;
		obj_wall[16] = tr_this.Find ("Obj/Lock_Close").gameObject;
		
		obj_wall[17] = tr_this.Find ("Obj/Door_Open").gameObject;
		obj_wall[18] = tr_this.Find ("Obj/Door_Close").gameObject;
		
		obj_wall[19] = tr_this.Find ("Obj/Car_Broken").gameObject;
		obj_wall[20] = tr_this.Find ("Obj/Car_Fixed").gameObject;
	}	
	
	void SetWall( int num_temp )
	{
		// Flags are cleared before Reset, so OnOffCheck treats the case as never set up and runs
		// its closed setup if it is still locked.
		num_pro = num_temp;
		ok_onoff = false;
		ok_change = false;
		ok_view = false;
		ok_labo = false;
		ok_opend = false;

		Reset ();
		
		// Read before OnOffCheck, because case 18 takes its unlocked branch from ok_laboopen.
		if( Master.Use.isMBOpen("LabolatoryOpen") == true )
		{
			ok_laboopen = true;
		}
		else
		{	
			ok_laboopen = false;
		}
		
		OnOffCheck ();
	}
	
	void Reset()
	{
		col_this.enabled = false;
		
		for (int i = 0; i < obj_wall.Length; i++) 
		{
			obj_wall [i].SetActive (false);
		}
		
		// Stopping by name halts both door coroutines, which are started by name. A door stopped
		// halfway keeps its current position.
		base.StopCoroutine( "DoorOpen_Co" );
		base.StopCoroutine( "LockOpen_Co" );
		
		// DoorOpen_Co turns this door collider off, so it is restored here for the next closed
		// setup.
		obj_wall[2].transform.Find ("Fence_4_10/Collider/Door").GetComponent<BoxCollider> ().enabled = true;
	}
	
	/// <summary>
	/// Each case follows one pattern. If unlocked, it clears the flags, calls Reset, shows the
	/// opened object and returns. Otherwise, only while ok_change (ok_onoff for case 1) is false,
	/// it sets that flag, enables and sizes the trigger and shows the closed object. Values without
	/// a case change nothing.
	/// </summary>
	void OnOffCheck()
	{
		switch( num_pro )
		{
		// Case 1's unlocked branch only hides BridgeWall_0, which Reset already hid, so no wall
		// remains.
		case 1 : if( Master.Use.GMI().ContainsKey("501003") == true )
			{
				ok_onoff = false;
				ok_change = false;
				Reset();
				obj_wall[12].SetActive(false);
				return;
			}
				
			if(ok_onoff == false)
			{
				ok_onoff = true;
				col_this.enabled = true;
				col_this.size = new Vector3(20.0f, 10.0f, 6.0f);
				obj_wall[12].SetActive(true);
			}
			break;
		
		case 2 : if( Master.Use.GMI().ContainsKey("501031") == true )
			{
				ok_onoff = false;
				ok_change = false;
				Reset();
				obj_wall[1].SetActive(true);
				obj_wall[2].SetActive(false);
				return;
			}
				
			if(ok_change == false)
			{
				ok_change = true;
				col_this.enabled = true;
				col_this.size = new Vector3(20.0f, 10.0f, 6.0f);
				obj_wall[1].SetActive(false);
				obj_wall[2].SetActive(true);
			}
			break;
			
		case 3 : if( Master.Use.GMI().ContainsKey("501042") == true )
			{
				ok_onoff = false;
				ok_change = false;
				Reset();
				obj_wall[1].SetActive(true);
				obj_wall[2].SetActive(false);
				return;
			}
				
			if(ok_change == false)
			{
				ok_change = true;
				col_this.enabled = true;
				col_this.size = new Vector3(20.0f, 10.0f, 6.0f);
				obj_wall[1].SetActive(false);
				obj_wall[2].SetActive(true);
			}
			break;
			
		// Case 4 unlocks when the IAP catalog entry at row num_pro (4), column 2, equals "YES".
		case 4 : if( Master.UseIAP.catalogs[num_pro,2] == "YES" )
			{
				ok_onoff = false;
				ok_change = false;
				Reset();
				obj_wall[1].SetActive(true);
				obj_wall[2].SetActive(false);
				return;
			}
				
			if(ok_change == false)
			{
				ok_change = true;
				col_this.enabled = true;
				col_this.size = new Vector3(20.0f, 10.0f, 6.0f);
				obj_wall[1].SetActive(false);
				obj_wall[2].SetActive(true);
			}
			break;
		
		case 11 : if( Master.Use.GMI().ContainsKey("501012") == true )
			{
				ok_onoff = false;
				ok_change = false;
				Reset();
				obj_wall[3].SetActive(false);
				return;
			}
				
			if(ok_change == false)
			{
				ok_change = true;
				col_this.enabled = true;
				col_this.size = new Vector3(205.0f, 10.0f, 6.0f);
				obj_wall[3].SetActive(true);
			}
			break;
		
		// Cases 12 and 13 share one branch, and both show MazeCityWall_0.
		case 12 : 
		case 13 : if( Master.Use.GMI().ContainsKey("501022") == true )
			{
				ok_onoff = false;
				ok_change = false;
				Reset();
				obj_wall[3].SetActive(false);
				return;
			}
				
			if(ok_change == false)
			{
				ok_change = true;
				col_this.enabled = true;
				col_this.size = new Vector3(205.0f, 10.0f, 6.0f);
				obj_wall[3].SetActive(true);
			}
			break;
		
		case 14 : if( Master.Use.GMI().ContainsKey("501022") == true )
			{
				ok_onoff = false;
				ok_change = false;
				Reset();
				obj_wall[4].SetActive(false);
				return;
			}
				
			if(ok_change == false)
			{
				ok_change = true;
				col_this.enabled = true;
				col_this.size = new Vector3(150.0f, 10.0f, 6.0f);
				obj_wall[4].SetActive(true);
			}
			break;
		
		case 15 : if( Master.Use.GMI().ContainsKey("501022") == true )
			{
				ok_onoff = false;
				ok_change = false;
				Reset();
				obj_wall[5].SetActive(false);
				return;
			}
				
			if(ok_change == false)
			{
				ok_change = true;
				col_this.enabled = true;
				col_this.size = new Vector3(50.0f, 10.0f, 6.0f);
				obj_wall[5].SetActive(true);
			}
			break;
			
		// Cases 16 and 17 only swap visible objects; their trigger stays disabled from Reset.
		case 16 : if( Master.Use.GMI().ContainsKey("501027") == true )
			{
				ok_onoff = false;
				ok_change = false;
				Reset();
				obj_wall[8].SetActive(false);
				return;
			}
				
			if(ok_change == false)
			{
				ok_change = true;
				obj_wall[8].SetActive(true);
			}
			break;
		
		// When unlocked, it shows Warehouse_2 if 501027 is also held, otherwise Warehouse_1; when
		// locked, it shows Warehouse_0.
		case 17 : if( Master.Use.GMI().ContainsKey("501025") == true )
			{
				ok_onoff = false;
				ok_change = false;
				Reset();
				
				if( Master.Use.GMI().ContainsKey("501027") == true )
				{
					obj_wall[9].SetActive(true);
				}
				else
				{
					obj_wall[7].SetActive(true);
				}
				return;
			}
				
			if(ok_change == false)
			{
				ok_change = true;
				obj_wall[6].SetActive(true);
			}
			break;
		
		case 18 : if( ok_laboopen == true )
			{				
				ok_onoff = false;
				ok_change = false;		
				Reset();				
				obj_wall[1].SetActive(true);
				obj_wall[2].SetActive(false);				
				return;
			}
				
			if(ok_change == false)
			{
				ok_change = true;
				col_this.enabled = true;
				col_this.size = new Vector3(16.0f, 8.0f, 6.0f);
				obj_wall[1].SetActive(false);
				obj_wall[2].SetActive(true);
			}
			
			// On a call from SetWall this flag matches ok_laboopen and is false here. So the door
			// starts only on a later call after "LabolatoryOpen" is set, and ok_opend prevents a
			// restart.
			if( Master.Use.isMBOpen("LabolatoryOpen") == true )
			{
				ok_laboopen = true;
				if(ok_opend == false)
				{							
					base.StartCoroutine( "DoorOpen_Co" );
				}
			}
			break;
		
		case 19 : if( Master.Use.GMI().ContainsKey("501057") == true )
			{
				ok_onoff = false;
				ok_change = false;
				Reset();
				obj_wall[1].SetActive(true);
				obj_wall[2].SetActive(false);
				return;
			}
				
			if(ok_change == false)
			{
				ok_change = true;
				col_this.enabled = true;
				col_this.size = new Vector3(205.0f, 10.0f, 6.0f);
				obj_wall[1].SetActive(false);
				obj_wall[2].SetActive(true);
			}
			break;
		
		case 20 : if( Master.Use.GMI().ContainsKey("501034") == true )
			{
				ok_onoff = false;
				ok_change = false;
				Reset();
				obj_wall[10].SetActive(false);
				return;
			}
				
			if(ok_change == false)
			{
				ok_change = true;
				col_this.enabled = true;
				col_this.size = new Vector3(50.0f, 10.0f, 6.0f);
				obj_wall[10].SetActive(true);
			}
			break;
		
		case 21 : if( Master.Use.GMI().ContainsKey("501034") == true )
			{
				ok_onoff = false;
				ok_change = false;
				Reset();
				obj_wall[11].SetActive(false);
				return;
			}
				
			if(ok_change == false)
			{
				ok_change = true;
				col_this.enabled = true;
				col_this.size = new Vector3(230.0f, 10.0f, 6.0f);
				obj_wall[11].SetActive(true);
			}
			break;
		
		case 23 : if( Master.Use.GMI().ContainsKey("501047") == true )
			{
				ok_onoff = false;
				ok_change = false;
				Reset();
				obj_wall[13].SetActive(false);
				return;
			}
				
			if(ok_change == false)
			{
				ok_change = true;
				col_this.enabled = true;
				col_this.size = new Vector3(200.0f, 10.0f, 6.0f);
				obj_wall[13].SetActive(true);
			}
			break;
		
		case 24 : if( Master.Use.GMI().ContainsKey("501047") == true )
			{
				ok_onoff = false;
				ok_change = false;
				Reset();
				obj_wall[14].SetActive(false);
				return;
			}
				
			if(ok_change == false)
			{
				ok_change = true;
				col_this.enabled = true;
				col_this.size = new Vector3(100.0f, 10.0f, 6.0f);
				obj_wall[14].SetActive(true);
			}
			break;
			
		// Cases 25 to 27 share the lock objects: Lock_Open once their HorrorHouse flag is set,
		// otherwise Lock_Close with a 5 x 10 x 3 trigger.
		case 25 : if( Master.Use.isMBOpen("HorrorHouse_1") == true )
			{
				ok_onoff = false;
				ok_change = false;
				Reset();
				obj_wall[15].SetActive(true);

				return;
			}
				
			if(ok_change == false)
			{
				ok_change = true;
				col_this.enabled = true;
				col_this.size = new Vector3(5.0f, 10.0f, 3.0f);
				obj_wall[16].SetActive(true);
			}
			break;
			
		case 26 : if( Master.Use.isMBOpen("HorrorHouse_2") == true )
			{
				ok_onoff = false;
				ok_change = false;
				Reset();
				obj_wall[15].SetActive(true);

				return;
			}
				
			if(ok_change == false)
			{
				ok_change = true;
				col_this.enabled = true;
				col_this.size = new Vector3(5.0f, 10.0f, 3.0f);
				obj_wall[16].SetActive(true);
			}
			break;
			
		case 27 : if( Master.Use.isMBOpen("HorrorHouse_3") == true )
			{
				ok_onoff = false;
				ok_change = false;
				Reset();
				obj_wall[15].SetActive(true);

				return;
			}
				
			if(ok_change == false)
			{
				ok_change = true;
				col_this.enabled = true;
				col_this.size = new Vector3(5.0f, 10.0f, 3.0f);
				obj_wall[16].SetActive(true);
			}
			break;
			
		// Case 28 uses the door pair, Door_Open and Door_Close, in the same way.
		case 28 : if( Master.Use.isMBOpen("HorrorHouse_4") == true )
			{
				ok_onoff = false;
				ok_change = false;
				Reset();
				obj_wall[17].SetActive(true);

				return;
			}
				
			if(ok_change == false)
			{
				ok_change = true;
				col_this.enabled = true;
				col_this.size = new Vector3(5.0f, 10.0f, 3.0f);
				obj_wall[18].SetActive(true);
			}
			break;
			
		// Shows Car_Fixed once "CarFixedEnd" is set (OnTriggerEnter case 29 sets it), otherwise
		// Car_Broken.
		case 29 :
			if( Master.Use.isMBOpen("CarFixedEnd") == true )
			{
				ok_onoff = false;
				ok_change = false;
				Reset();
				obj_wall[20].SetActive(true);

				return;
			}
				
			if(ok_change == false)
			{
				ok_change = true;
				col_this.enabled = true;
				col_this.size = new Vector3(14.0f, 10.0f, 7.0f);
				obj_wall[19].SetActive(true);
			}
			break;
		}
	}
	
	/// <summary>
	/// Sets ok_opend first so neither caller can start it twice. It then disables the door's
	/// collider so the player can pass, tells the path system to rescan and plays FenceOpen at the
	/// door.
	/// </summary>
	IEnumerator DoorOpen_Co()
	{		
		ok_opend = true;
		float ltimer = 0;
		
		Transform tr_door = obj_wall[2].transform.Find ("Fence_4_10/BuildingObj/Door");
		
		obj_wall[2].transform.Find ("Fence_4_10/Collider/Door").GetComponent<BoxCollider> ().enabled = false;
		
		csManager.obj_pathsys.SendMessage ("StartScanActive", true);
		
		csManager.obj_this.SendMessage ("ActiveAudio", this.message("FenceOpen", tr_door, true, false));
		
		do
		{ 									
			// Lerp's t is ltimer * 0.5, so z moves from 0 to -6.5 over 2 seconds; at 1 s, z is
			// -3.25.
			tr_door.localPosition = new Vector3(0.2737849f, 2.274069f, Mathf.Lerp(0f, -6.5f, ltimer *0.5f));
			yield return null;
			ltimer += Time.deltaTime;
		}while(ltimer < 2.0f);
		
		// The last frame's t is below 1, so the door is snapped to its end position.
		tr_door.localPosition = new Vector3(0.2737849f, 2.274069f, -6.5f);
	}
	
	/// <summary>
	/// Starts LockOpen_Co at most once per SetWall, because the coroutine sets ok_opend.
	/// </summary>
	void LockOpen()
	{
		if( ok_opend == false )
		{
			base.StartCoroutine( "LockOpen_Co" );
		}
	}
	
	/// <summary>
	/// Swings the Door child of Lock_Close from 0 to 105 degrees of yaw over 2 seconds (52.5 at 1
	/// s), then snaps it to 105.
	/// </summary>
	IEnumerator LockOpen_Co()
	{		
		ok_opend = true;
		float ltimer = 0;
		
		Transform tr_door = obj_wall[16].transform.Find ("Door");	
		
		csManager.obj_pathsys.SendMessage ("StartScanActive", true);
		
		csManager.obj_this.SendMessage ("ActiveAudio", this.message("FenceOpen", tr_door, true, false));
		
		do
		{ 									
			tr_door.localEulerAngles = new Vector3(0f, Mathf.Lerp(0f, 105f, ltimer *0.5f), 0f);
			yield return null;
			ltimer += Time.deltaTime;
		}while(ltimer < 2.0f);
		
		tr_door.localEulerAngles = new Vector3(0f, 105f, 0f);
	}
	
	void OnTriggerEnter( Collider hit ) 
	{
		// Only PLAYER-tagged colliders act, and OnOffCheck enables the trigger only while a case
		// is locked.
		if( hit.gameObject.tag == "PLAYER" )
		{
			switch(num_pro)
			{
			case 1 :
				csManager.obj_uiboss.SendMessage("ActiveSystemText", Master.Use.GetLocal(316));
				csManager.obj_uiboss.SendMessage("ActiveSystemText", Master.Use.GetLocal(670));
				break;
				
			// The first entry after SetWall opens GetProversionOpen 9 without checking 501031.
			// Later entries show messages 316 and 1057 until that key is held.
			case 2 : if(ok_labo == false)
				{
					ok_labo = true;
					csManager.obj_uiboss.SendMessage ("GetProversionOpen", 9);
					break;
				}
				
				if(Master.Use.GMI().ContainsKey("501031") == false)
				{
					csManager.obj_uiboss.SendMessage("ActiveSystemText", Master.Use.GetLocal(316));
					csManager.obj_uiboss.SendMessage("ActiveSystemText", Master.Use.GetLocal(1057));
					break;
				}
				
				csManager.obj_uiboss.SendMessage ("GetProversionOpen", 9);
				break;
				
			case 3 : if(Master.Use.GMI().ContainsKey("501042") == false)
				{
					csManager.obj_uiboss.SendMessage("ActiveSystemText", Master.Use.GetLocal(316));
					csManager.obj_uiboss.SendMessage("ActiveSystemText", Master.Use.GetLocal(414));
					break;
				}
				
				// A key gained after setup leaves the trigger on. Entering then starts the door,
				// but only while Wall_Close is shown and the door has not opened yet.
				if(obj_wall[2].activeSelf == true && ok_opend == false)
				{
					base.StartCoroutine( "DoorOpen_Co" );
				}
				break;
				
			case 4 : if(Master.Use.GMI().ContainsKey("501099") == false)
				{
					csManager.obj_uiboss.SendMessage("ActiveSystemText", Master.Use.GetLocal (1440));
					break;
				}
				break;
				
			// Cases 5 to 10, 16 and 17 do nothing on entry.
			case 5 :
				break;
			case 6 :
				break;
			case 7 :
				break;
			case 8 :
				break;	
			case 9 :
				break;
			case 10 :
				break;
				
			// Same first-entry pattern as case 2, using ok_view and key 501012.
			case 11 : if(ok_view == false)
				{
					ok_view = true;
					csManager.obj_uiboss.SendMessage ("GetProversionOpen", 9);
					break;
				}
				
				if(Master.Use.GMI().ContainsKey("501012") == false)
				{
					csManager.obj_uiboss.SendMessage("ActiveSystemText", Master.Use.GetLocal(316));
					csManager.obj_uiboss.SendMessage("ActiveSystemText", Master.Use.GetLocal(680));
					break;
				}
				
				csManager.obj_uiboss.SendMessage ("GetProversionOpen", 9);
				break;
				
			case 12 :case 13 :case 14 :case 15 : if(Master.Use.GMI().ContainsKey("501022") == false)
				{
					csManager.obj_uiboss.SendMessage("ActiveSystemText", Master.Use.GetLocal(316));
					csManager.obj_uiboss.SendMessage("ActiveSystemText", Master.Use.GetLocal(315));
					break;
				}
				break;
				
			case 16 :case 17 :
				break;
				
				
			// Checks in order: needs 501031, then plays cut scene 308065 once, with analytics, if
			// GJI() lacks it. After 308066 it plays 308067 if missing, then requires 501039, then
			// opens SecretKeyOpen while the lab is closed. Before 308066 it shows text 362.
			case 18 : if( Master.Use.GMI().ContainsKey("501031") == false )
				{
					break;
				}

				if( Master.Use.GJI().ContainsKey("308065") == false )
				{
					csManager.obj_this.SendMessage("SendCustomAnalystics", "FirstLabolatory" );
					csManager.obj_this.SendMessage("CutSceneActive", 308065);
					break;
				}
				if( Master.Use.GJI().ContainsKey("308066") == true )
				{
					if(Master.Use.GJI().ContainsKey("308067") == false)
					{
						csManager.obj_this.SendMessage("CutSceneActive", 308067);
						break;
					}
	
					if(Master.Use.GMI().ContainsKey("501039") == false)
					{
						csManager.obj_uiboss.SendMessage("ActiveSystemText", Master.Use.GetLocal(1042));
						break;
					}
	
					if(ok_laboopen == false)
					{
						csManager.obj_uiboss.SendMessage("SecretKeyOpen", this.message(1, this.transform));
						break;
					}
				}
				else
				{
					csManager.obj_uiboss.SendMessage("ActiveSystemText", Master.Use.GetLocal(362));
					break;
				}
				break;
				
			case 19 : if(Master.Use.GMI().ContainsKey("501060") == false)
				{
					csManager.obj_uiboss.SendMessage("ActiveSystemText", Master.Use.GetLocal(316));
					break;
				}
				break;
				
			case 20 :case 21 : if(Master.Use.GMI().ContainsKey("501034") == false)
				{
					csManager.obj_uiboss.SendMessage("ActiveSystemText", Master.Use.GetLocal(316));
					csManager.obj_uiboss.SendMessage("ActiveSystemText", Master.Use.GetLocal(671));
					break;
				}
				break;
				
			case 23 :case 24 : if(Master.Use.GMI().ContainsKey("501047") == false)
				{
					csManager.obj_uiboss.SendMessage("ActiveSystemText", Master.Use.GetLocal(316));
					break;
				}
				break;
				
			// Skipped once the flag is set or the lock coroutine has run; otherwise opens the
			// password UI with lock number 1 and this transform.
			case 25 : if(Master.Use.isMBOpen("HorrorHouse_1") == true ||ok_opend == true )
				{
					break;
				}
				csManager.obj_uiboss.SendMessage("LockPasswordActive", this.message(1, this.transform));
				break;
				
			case 26 : if(Master.Use.isMBOpen("HorrorHouse_2") == true ||ok_opend == true )
				{
					break;
				}
				csManager.obj_uiboss.SendMessage("LockPasswordActive", this.message(2, this.transform));
				break;
				
			case 27 : if(Master.Use.isMBOpen("HorrorHouse_3") == true ||ok_opend == true )
				{
					break;
				}
				csManager.obj_uiboss.SendMessage("LockPasswordActive", this.message(3, this.transform));
				break;
				
			case 28 :
				// The int Random.Range excludes its max, so ids run 371001 to 371004. The loop
				// redraws until the id differs from the last one, so the same cut scene never
				// plays twice in a row.
				int num_temp;
				do
				{
					num_temp = Random.Range(371001, 371005);
				}while(num_temp == this.num_horror);
				
				this.num_horror = num_temp;
				// This cut scene goes to obj_uiboss, while cases 18 and 29 send theirs to
				// csManager.obj_this.
				csManager.obj_uiboss.SendMessage("CutSceneActive", num_horror);
				break;
				
			case 29 :
				// Requires 501051 and all three GJI() keys, and 501053 must be absent.
				if(  Master.Use.GMI().ContainsKey("501051") == true 
					&& Master.Use.GJI().ContainsKey("308088") == true
					&& Master.Use.GJI().ContainsKey("308089") == true
					&& Master.Use.GJI().ContainsKey("308090") == true
					&& Master.Use.GMI().ContainsKey("501053") == false 
					)
				{
					// The flag is set before OnOffCheck so its case 29 branch sees it, resets the
					// object and shows Car_Fixed.
					Master.Use.MBOpen( "CarFixedEnd" );
					
					this.OnOffCheck();
					
					csManager.obj_this.SendMessage("CutSceneActive", 301041 );
				}
				break;
			}
		}
	}
}
