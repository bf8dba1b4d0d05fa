/*
 * Launches a pooled physics object and plays one impact sound. Active sets its velocity, a random
 * spin and the sound name. The first collision with a qualifying object sends that sound to the
 * manager, and after 15 to 20 seconds ReturnBank returns the object to the bank.
 */
using UnityEngine;
using JsonFx.Json;

public class csBullet : MonoBehaviour
{
    /// <summary>
    /// Packs any number of values into one array, so they can travel as the single argument
    /// SendMessage passes.
    /// </summary>
    public object[] message(params object[] args)
    {
		return args;
	}
	//============================================================
	GameObject obj_this;
	Transform tr_this;
	string name_bank = string.Empty;
	string name_sound = string.Empty;
	//============================================================
	Rigidbody rig_this;
	bool ok_sound = false;
	//============================================================
	void Awake()
	{
		//============================================================
		obj_this = this.gameObject;
		tr_this = this.transform;
		//============================================================
		rig_this = this.gameObject.GetComponent<Rigidbody>();
		//============================================================
	}
	//============================================================
	void Active(object[] obj)
	{
		// The bank name is whatever this object is called at the moment it is activated.
		name_bank = this.gameObject.name;
		// obj must hold at least three entries: a Vector3 velocity at index 1 and the sound name
		// at index 2. Entry 0 is not read.
		name_sound = (string)obj[2];
		rig_this.velocity = (Vector3)obj[1];
		rig_this.AddTorque(new Vector3(Random.Range(0, 360), Random.Range(0, 360), Random.Range(0, 360)));
		ok_sound = true;
		Invoke("ReturnBank", Random.Range(15.0f, 20.0f));
	}
	//============================================================
	void OnCollisionEnter(Collision collision)
	{
		if (ok_sound)
		{
			GameObject hit = collision.collider.gameObject;
			// ok_sound allows one sound per activation. Hits on layer 11 or on any of the five
			// ground tags never use it up.
			if (hit.layer != 11 && hit.tag != "GRASS" && hit.tag != "WATER" && hit.tag != "DIRTY" && hit.tag != "GLAY" && hit.tag != "DIRT")
			{
				ok_sound = false;
				//============================================================
				csManager.obj_this.SendMessage("ActiveAudio", message(name_sound, tr_this, false, false));
				//============================================================
			}
		}
	}
	//============================================================
	void ReturnBank()
	{
		csBank.BankInOut(name_bank, 1, obj_this);
	}
	//============================================================
}
