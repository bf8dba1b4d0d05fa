/*
 * Runs a timed signal beacon. Active starts a coroutine of ten one-second pulses. Each pulse
 * flashes a child light, plays a sound through csManager and sends FindSignal with this object to
 * every collider on layer 11 within 20 units. The object goes back to csBank under "Signal" when
 * the pulses end, when an OUTLAW-tagged collider is within 1 unit, or when DestoryItem arrives.
 */
using UnityEngine;
using System.Collections;

public class csSignal : MonoBehaviour 
{		
	private Light this_light;
	private GameObject obj_this;

	/// <summary>
	/// Packs the arguments into one object array, since SendMessage passes a single value.
	/// </summary>
	private object message(params object[] args)
	{
		return args;
	}


	void Awake() 
	{
		obj_this = this.gameObject;
		
		this_light = obj_this.transform.Find ("Light").GetComponent <Light> ();
		this_light.enabled = false;
	}
	

	void Active( GameObject obj_installertemp ) 
	{
		this_light.enabled = false;
		StartCoroutine ("SignalActive_Co");
	}


	IEnumerator SignalActive_Co() 
	{
		Collider[] coll_list = new Collider[0];
	
		// Each pass waits 0.5 s twice, so ten passes last about 10 seconds.
		for (int comelight = 0; comelight < 10; comelight++) 
		{
			coll_list = Physics.OverlapSphere (obj_this.transform.position, 1.0f, 1 << 11);
	
			foreach (Collider cs in coll_list) 
			{
				if (cs.gameObject.tag == "OUTLAW") 
				{
					this.ReturnBank ();
					break;
				}
			}		
	
			yield return new WaitForSeconds (0.5f);
	
			this_light.enabled = true;
			csManager.obj_this.SendMessage ("ActiveAudio", this.message("Bomb_0", obj_this.transform, false, false));
	
			coll_list = Physics.OverlapSphere (obj_this.transform.position, 20.0f, 1 << 11);
			
			foreach (Collider cs in coll_list) 
			{
				cs.gameObject.SendMessage ("FindSignal", obj_this);
			}			
	
			yield return new WaitForSeconds (0.5f);
			this_light.enabled = false;
		}
		
		this.ReturnBank ();
	}  


	void DestoryItem() 
	{
		this.ReturnBank ();
	}





	void ReturnBank() 
	{
		StopCoroutine ("SignalActive_Co");
		csBank.BankInOut ("Signal", 1, obj_this);
	}

}
