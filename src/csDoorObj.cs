/*
 * Shows an animated marker at an entrance and passes entry on to the player or to NPCs. SetDoorNum
 * binds the object to an item id, looks up its type and bank name, stores its position and calls
 * SetMarker, which clears all markers and then picks one by type. Update polls the player's
 * distance every half second to show the marker within 50 units. It also switches the point light
 * by game hour for type 1, and tints the ground every frame depending on whether the connected
 * building is open. Trigger contacts send the id to the player through DoorActive or to NPCs
 * through NPCInDoor.
 */
using UnityEngine;
using JsonFx.Json;

public class csDoorObj : MonoBehaviour
{
	object[] message(params object[] args) {
		return args;
	}
	//============================================================
	bool ok_active;
	/// <summary>
	/// Item id set by SetDoorNum. Update and the trigger handler look up item data through it on
	/// every call.
	/// </summary>
	public string num_myitem = string.Empty;
	float dis_player = 0;
	float timing_player = 0;
	int num_hour = 0;
	//============================================================
	GameObject[] obj_marker = new GameObject[6];
	public int num_mytype = 0;
	GameObject obj_groundmarker;
	Animation ani_groundmarker;
	GameObject obj_this;
	Transform tr_this;
	Vector3 vec_this;
	//============================================================
	Material mat_ground;
	string name_bank = string.Empty;
	//============================================================
	float light_timing = 0;
	Light light_point;
	//============================================================
	void Awake()
	{
		//============================================================
		obj_this = this.gameObject;
		tr_this = this.transform;
		//============================================================
		obj_groundmarker = tr_this.transform.Find("Ground_Ani").gameObject;
		// Reading Renderer.material gives this object its own material instance, so the tints
		// below change only this door's ground.
		mat_ground = tr_this.transform.Find("Ground_Ani/Ground").GetComponent<Renderer>().material;
		obj_marker[0] = tr_this.transform.Find("Shelter_Ani").gameObject;
		obj_marker[1] = tr_this.transform.Find("House_Ani").gameObject;
		obj_marker[2] = tr_this.transform.Find("Field_Ani").gameObject;
		obj_marker[3] = tr_this.transform.Find("Exit_Ani").gameObject;
		obj_marker[4] = tr_this.transform.Find("Defence_Ani").gameObject;
		obj_marker[5] = tr_this.transform.Find("Ammo_Ani").gameObject;
		light_point = tr_this.transform.Find("Point").GetComponent<Light>();
		ani_groundmarker = obj_groundmarker.GetComponent<Animation>();
		//============================================================
	}
	//============================================================
	void SetDoorNum(string num_temp)
	{
		// Bank name computed once here. ReturnBank uses it to put the object back.
		name_bank = Master.Use.ItemBankName(2, num_temp, 5);
		num_myitem = num_temp;
		num_mytype = Master.Use.GIDD(num_myitem).type;
		// Position fixed at binding. The distance check never re-reads the transform.
		vec_this = tr_this.position;
		// Starts from opaque white. Update replaces this on the next frame if the connected
		// building is open.
		mat_ground.color = new Color32((byte)255, (byte)255, (byte)255, (byte)255);
		//============================================================
		SetMarker();
		//============================================================
	}
	//============================================================
	void SetMarker()
	{
		//============================================================
		DeActive();
		ActiveObj();
		//============================================================
	}
	//============================================================
	void ActiveObj()
	{
		//============================================================
		ok_active = true;
		//============================================================
		int num_temp = 0;
		// Type to marker: 1 gives Shelter, 5 Ammo, 9 Defence and 6 Field. Type 0 gives Field when
		// there is no connected building and Exit when there is one. Any other type gives House.
		switch (Master.Use.GIDD(num_myitem).type)
		{
			case 0:
				if (Master.Use.GIDD(num_myitem).building_conect == string.Empty)
				{
					num_temp = 2;
				}
				else
				{
					num_temp = 3;
				}
				break;
			case 1:
				num_temp = 0;
				break;
			case 5:
				num_temp = 5;
				break;
			case 6:
				num_temp = 2;
				break;
			case 9:
				num_temp = 4;
				break;
			default:
				num_temp = 1;
				break;
		}
		obj_marker[num_temp].SetActive(true);
		// The light is forced on for type 1 even in daytime. Update's hour check switches it off
		// again within 5 seconds.
		ani_groundmarker.Play();
		if (Master.Use.GIDD(num_myitem).type == 1)
		{
			light_point.enabled = true;
		}
		//============================================================
	}
	//============================================================
	void DeActive()
	{
		//============================================================
		ok_active = false;
		for (int i = 0; i < 6; i++)
		{
			obj_marker[i].SetActive(false);
		}
		ani_groundmarker.Stop();
		light_point.enabled = false;
		//============================================================
	}
	//============================================================
	void Update()
	{
		//============================================================
		if (csManager.obj_player != null)
		{
			timing_player += Time.deltaTime;
			// Distance checks run at most twice a second.
			if (timing_player > 0.5f)
			{
				timing_player = 0;
				//============================================================
				dis_player = Vector3.Distance(csManager.tr_player.position, vec_this);
				//============================================================
				if (dis_player < 50)
				{
					if (!ok_active) { ActiveObj(); }
					//============================================================
				}
				else
				{
					if (ok_active) { DeActive(); }
				}
				//============================================================
			}
		}
		//============================================================
		if (num_mytype == 1)
		{
			light_timing += Time.deltaTime;
			// Every 5 seconds, type 1 doors read the in-game hour. The light is on from hour 18
			// through 3 and off from 4 through 17, so hour 20 is on and hour 10 is off.
			if (light_timing > 5)
			{
				light_timing = 0;
				num_hour = Master.Use.GetEI().time_hour;
				//============================================================
				if (num_hour < 4 || num_hour >= 18)
				{
					if (!light_point.enabled) { light_point.enabled = true; }
				}
				else
				{
					if (light_point.enabled) { light_point.enabled = false; }
				}
				//============================================================
			}
		}
		//============================================================
		if (Master.Use.isMBOpen(Master.Use.GIDD(num_myitem).building_conect))
		{
			mat_ground.color = new Color32((byte)100, (byte)100, (byte)20, (byte)255);
		}
		else
		{
			mat_ground.color = new Color32((byte)255, (byte)255, (byte)255, (byte)255);
		}
		//============================================================
	}
	//============================================================
	void ReturnBank()
	{
		//============================================================
		csBank.BankInOut(name_bank, 1, obj_this);
		//============================================================
	}
	//============================================================
	void OnTriggerEnter(Collider hit)
	{
		//============================================================
		string str_target = hit.gameObject.tag;
		//============================================================
		if (str_target == "PLAYER")
		{
			// The player is offered the door only when its ok_mental flag is set and the connected
			// building's index is not 299.
			if (csManager.obj_player.GetComponent<csPlayer>().ok_mental && Master.Use.GetBuildingInfo(Master.Use.GIDD(num_myitem).building_conect).index != 299)
			{
				csManager.obj_player.SendMessage("DoorActive", message(num_myitem, obj_this));
			}
		}
		else
		{
			// Only these four NPC tags get NPCInDoor. Any other non-player collider is ignored.
			if (str_target == "NORMAL" || str_target == "SOLDIER" || str_target == "OUTLAW" || str_target == "TRADER")
			{
				hit.gameObject.SendMessage("NPCInDoor", num_myitem);
			}
		}
		//============================================================
	}
	//============================================================
	void ActiveSearchDoor()
	{
		// Sends the same DoorActive message as the trigger, but without the ok_mental and building
		// checks.
		csManager.obj_player.SendMessage("DoorActive", message(num_myitem, obj_this));
	}
	//============================================================
}
