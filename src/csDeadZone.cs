/*
 * Trigger volume that kills what enters it. The player gets InstanceDead with this zone's own tag
 * when that tag is VIRUS or WATER, and "Null" otherwise. NPCs with the four listed tags always get
 * "Null".
 */
using UnityEngine;
using JsonFx.Json;

public class csDeadZone : MonoBehaviour
{
	void OnTriggerEnter(Collider hit)
	{
		string hit_tag = hit.gameObject.tag;
		string my_tag = this.gameObject.tag;
		//============================================================
		if (hit_tag == "PLAYER")
		{
			switch (my_tag)
			{
				case "VIRUS":
				case "WATER":
					csManager.obj_player.SendMessage("InstanceDead", my_tag);
					break;
				default:
					csManager.obj_player.SendMessage("InstanceDead", "Null");
					break;
			}
		}
		else
		{
			if (hit_tag == "NORMAL" || hit_tag == "SOLDIER" || hit_tag == "OUTLAW" || hit_tag == "TRADER")
			{
				hit.gameObject.SendMessage("InstanceDead", "Null");
			}
		}
	}
}
