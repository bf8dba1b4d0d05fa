/*
 * Runs a scripted destruction of a structure built from fourteen child boxes under Obj_1. Awake
 * caches each box's transform, start position, Rigidbody, Renderer and BoxCollider. SetActive
 * stores a variant from 1 to 3 and restores the boxes to their intact pose. DestoryObj then starts
 * a coroutine that throws the boxes as physics debris, spawns content into one map cell, opens a
 * named building through Master, plays effects, and hides the debris one box at a time. After that
 * ReturnBank banks the object. SetActive must run first, since the coroutine branches on
 * num_destory and uses the position SetActive stored.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using JsonFx.Json;

public class csDestroyObj : MonoBehaviour
{
    /// <summary>
    /// Wraps the arguments in one array so several values fit through a single SendMessage
    /// parameter.
    /// </summary>
    object message(params object[] args)
	{
		return args;
	}
	//============================================================
	GameObject[] obj_destory = new GameObject[2];
	/// <summary>
	/// Each of these parallel arrays has one slot per child Box_0 to Box_13. vec_bunker keeps the
	/// local positions read in Awake, so every SetActive can rebuild the intact layout.
	/// </summary>
	Transform[] tr_bunker = new Transform[14];
	Vector3[] vec_bunker = new Vector3[14];
	Rigidbody[] rig_bunker = new Rigidbody[14];
	Renderer[] ren_bunker = new Renderer[14];
	BoxCollider[] col_bunker = new BoxCollider[14];
	//============================================================
	public int num_destory = 0;
	//============================================================
	SphereCollider col_this;
	/// <summary>
	/// Position captured in SetActive and used as the spawn point for the variant 2 explosion
	/// effects.
	/// </summary>
	Vector3 vec_this = new Vector3();
	//============================================================
	void Awake()
	{
		//============================================================
		obj_destory[0] = this.gameObject;
		col_this = obj_destory[0].GetComponent<SphereCollider>();
		// Transform.Find returns null when a named child is missing, so Obj_1 and all fourteen
		// Box_ children must exist or Awake throws.
		obj_destory[1] = obj_destory[0].transform.Find("Obj_1").gameObject;
		//============================================================
		for (int i = 0; i < 14; i++)
		{
			tr_bunker[i] = obj_destory[1].transform.Find("Box_" + i.ToString());
			vec_bunker[i] = tr_bunker[i].localPosition;
			rig_bunker[i] = tr_bunker[i].GetComponent<Rigidbody>();
			ren_bunker[i] = tr_bunker[i].GetComponent<Renderer>();
			col_bunker[i] = tr_bunker[i].GetComponent<BoxCollider>();
		}
		//============================================================
	}
	//============================================================
	void AttackHit()
	{
	}
	//============================================================
	void SendNoise()
	{
		//============================================================
	}
	//============================================================
	void DeActiveTarget()
	{
		//============================================================
	}
	//============================================================
	void ActiveTarget()
	{
		//============================================================
	}
	//============================================================
	void SetActive(int num_temp)
	{
		num_destory = num_temp;
		obj_destory[1].SetActive(true);
		vec_this = this.transform.position;
		//============================================================
		switch (num_destory)
		{
			// All three variants restore the boxes the same way: home position, layer 9,
			// kinematic, visible and collidable. They differ only in the sphere collider, which is
			// off for variant 2.
			case 1:
				col_this.enabled = true;
				for (int i = 0; i < 14; i++)
				{
					tr_bunker[i].localPosition = vec_bunker[i];
					tr_bunker[i].gameObject.layer = 9;
					rig_bunker[i].isKinematic = true;
					ren_bunker[i].enabled = true;
					col_bunker[i].enabled = true;
				}
				break;
			case 2:
				col_this.enabled = false;
				for (int i = 0; i < 14; i++)
				{
					tr_bunker[i].localPosition = vec_bunker[i];
					tr_bunker[i].gameObject.layer = 9;
					rig_bunker[i].isKinematic = true;
					ren_bunker[i].enabled = true;
					col_bunker[i].enabled = true;
				}
				break;
			case 3:
				col_this.enabled = true;
				for (int i = 0; i < 14; i++)
				{
					tr_bunker[i].localPosition = vec_bunker[i];
					tr_bunker[i].gameObject.layer = 9;
					rig_bunker[i].isKinematic = true;
					ren_bunker[i].enabled = true;
					col_bunker[i].enabled = true;
				}
				break;
			default:
				break;
		}
		//============================================================
	}
	//============================================================
	void FindBomb(GameObject obj_temp)
	{
		//============================================================
	}
	//============================================================
	void DestoryObj()
	{
		StartCoroutine("DestoryObj_Co");
	}
	//============================================================
	IEnumerator DestoryObj_Co()
	{
		//============================================================
		col_this.enabled = false;
		//============================================================
		switch (num_destory)
		{
			case 1:
				for (int i = 0; i < 14; i++)
				{
					// Layer 19 plus a non-kinematic body hands each box to the physics engine.
					// SetActive later puts layer 9 and kinematic back.
					tr_bunker[i].gameObject.layer = 19;
					rig_bunker[i].isKinematic = false;
					// The y component lies between 0.7 and 0.85 and is scaled by 30 and then by
					// 0.75 to 1.15. That gives an upward speed from 0.7×30×0.75 = 15.75 up to
					// 0.85×30×1.15 ≈ 29.3.
					rig_bunker[i].velocity = new Vector3(Random.Range(-0.1f, -0.9f), Random.Range(0.7f, 0.85f), Random.Range(-0.1f, -0.9f)) * 30 * Random.Range(0.75f, 1.15f);
					rig_bunker[i].AddTorque(new Vector3(Random.Range(-1.0f, 1.0f), Random.Range(-1.0f, 1.0f), Random.Range(-1.0f, 1.0f)) * Random.Range(20.0f, 40.0f));
				}
				for (int i = 0; i < 3; i++)
				{
					for (int k = 0; k < 3; k++)
					{
						// Builds a 12-character key by padding map_x and map_z to six digits each.
						// For example, map_x 150037 and map_z 150038 give 150037150038, the key
						// this variant looks for in the 3 by 3 mapinfo grid.
						string MyMap = csManager.mapinfo[i, k].map_x.ToString("000000") + csManager.mapinfo[i, k].map_z.ToString("000000");
						if (MyMap == "150037150038")
						{
							csManager.mapinfo[i, k].map.SendMessage("InstanceGen", message(2, 5, 3, 139, new Vector3(-29.80f, 0, 29.80f), new Vector3(0, 135, 0)));
							// This break leaves only the k loop. The i loop keeps checking the
							// remaining rows, so another cell with the same key would also receive
							// InstanceGen.
							break;
						}
					}
				}
				//============================================================
				Master.Use.MBOpen("BunkerOpen");
				csManager.obj_pathsys.SendMessage("StartScanActive", false);
				yield return new WaitForSeconds(1.0f);
				csManager.obj_this.SendMessage("ActiveAudio", message("Bomb_3", this.transform, false, false));
				yield return new WaitForSeconds(6.0f);
				// Timing for variants 1 and 3: 1 s before the sound, then 6 s more, then 0.3 s per
				// box. The last box disappears about 7 + 14 × 0.3 = 11.2 s after the start.
				for (int i = 0; i < 14; i++)
				{
					col_bunker[i].enabled = false;
					ren_bunker[i].enabled = false;
					// Yielding inside the loop hides the boxes one by one, 0.3 s apart, instead of
					// all at once.
					yield return new WaitForSeconds(0.3f);
				}
				break;
			case 2:
				for (int i = 0; i < 14; i++)
				{
					tr_bunker[i].gameObject.layer = 19;
					rig_bunker[i].isKinematic = false;
					rig_bunker[i].velocity = new Vector3(Random.Range(-0.7f, 0.7f), Random.Range(0.7f, 0.85f), Random.Range(-0.4f, -0.8f)) * 25 * Random.Range(0.75f, 1.15f);
					rig_bunker[i].AddTorque(new Vector3(Random.Range(-1.0f, 1.0f), Random.Range(-1.0f, 1.0f), Random.Range(-1.0f, 1.0f)) * Random.Range(20.0f, 40.0f));
				}
				//============================================================
				Instantiate(csBank.Eff_Bank["Bomb_1"], vec_this, Quaternion.identity);
				Instantiate(csBank.Eff_Bank["Bomb_3"], vec_this, Quaternion.identity);
				csManager.obj_this.SendMessage("ActiveAudio", message("House_4", this.transform, false, false));
				for (int i=0; i < 3; i++)
				{
					for (int k=0; k < 3; k++)
					{ 
						string MyMap = csManager.mapinfo[i, k].map_x.ToString("000000") + csManager.mapinfo[i, k].map_z.ToString("000000");
						if(MyMap == "150040150040")
						{
							// The matching cell receives two InstanceGen requests, each with its
							// own argument set and position offset.
							csManager.mapinfo[i, k].map.SendMessage("InstanceGen", message(1, 5, 31, 2, new Vector3(-25.15f, 0.5f, -25.32f), Vector3.zero));
							csManager.mapinfo[i, k].map.SendMessage("InstanceGen", message(2, 5, 3, 145, new Vector3(-25.15f, 1.5f, -27.22f), Vector3.zero));
							break;
						}
					}
				}
				//============================================================
				Master.Use.MBOpen("CityHallOpen");
				csManager.obj_pathsys.SendMessage("StartScanActive", false);
				// A single 7 s wait matches the 1 s + 6 s of the other variants before the debris
				// starts to vanish.
				yield return new WaitForSeconds(7.0f);
				for (int i = 0; i < 14; i++)
				{
					col_bunker[i].enabled = false;
					ren_bunker[i].enabled = false;
					yield return new WaitForSeconds(0.3f);
				}
				break;
			case 3:
				for (int i = 0; i < 14; i++)
				{
					tr_bunker[i].gameObject.layer = 19;
					rig_bunker[i].isKinematic = false;
					rig_bunker[i].velocity = new Vector3(Random.Range(-0.8f, 0.8f), Random.Range(0.7f, 0.85f), Random.Range(-0.2f, -0.8f)) * 30 * Random.Range(0.75f, 1.15f);
					rig_bunker[i].AddTorque(new Vector3(Random.Range(-1.0f, 1.0f), Random.Range(-1.0f, 1.0f), Random.Range(-1.0f, 1.0f)) * Random.Range(20.0f, 40.0f));
				}
				for (int i = 0; i < 3; i++)
				{
					for (int k = 0; k < 3; k++)
					{
						string MyMap = csManager.mapinfo[i, k].map_x.ToString("000000") + csManager.mapinfo[i, k].map_z.ToString("000000");
						if (MyMap == "150045150035")
						{
							csManager.mapinfo[i, k].map.SendMessage("InstanceGen", message(2, 5, 3, 265, new Vector3(1.6f, -0.2f, 33.77f), new Vector3(0, 0, 0)));
							break;
						}
					}
				}
				//============================================================
				Master.Use.MBOpen("Tunnel");
				csManager.obj_pathsys.SendMessage("StartScanActive", false);
				yield return new WaitForSeconds(1.0f);
				csManager.obj_this.SendMessage("ActiveAudio", message("Bomb_3", this.transform, false, false));
				yield return new WaitForSeconds(6.0f);
				for (int i = 0; i < 14; i++)
				{
					col_bunker[i].enabled = false;
					ren_bunker[i].enabled = false;
					yield return new WaitForSeconds(0.3f);
				}
				break;
			default:
				break;
		}
		//============================================================
		ReturnBank();
		//============================================================
	}
	//============================================================
	void ReturnBank()
	{
		//============================================================
		StopCoroutine("DestoryObj_Co");
		// Banks under the fixed name DestoryObj rather than a name computed at activation.
		csBank.BankInOut("DestoryObj", 1, obj_destory[0]);
		//============================================================
	}
	//============================================================
}
