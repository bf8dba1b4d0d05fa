/*
 * Plays the attached clip once, optionally tracking a target, then hands itself back via
 * csBank.BankInOut; SetAudioName starts it and Update counts the clip length down.
 */
using UnityEngine;

public class csAudio : MonoBehaviour {
GameObject obj_this;
Transform tr_target, tr_this;
AudioSource audio_this;
string name_bank = string.Empty;
bool ok_move, ok_active;
float active_timing;

void Awake ()
{
	obj_this = gameObject;
	tr_this = transform;
	audio_this = obj_this.GetComponent<AudioSource>();
}

void Update()
{
	if (!ok_active) return;

	if (active_timing >= 0)
	{
		if (ok_move && tr_target != null)
			tr_this.position = tr_target.position;
		active_timing -= Time.deltaTime;
	}
	else
		ReturnBank();
}

/// <summary>
/// obj holds a string bank name, a Transform (may be null) and a follow flag, in that order.
/// </summary>
void SetAudioName(object[] obj)
{
	ok_active = true;
	name_bank = (string)obj[0];
	tr_target = (Transform)obj[1];
		ok_move = (bool)obj[2];

	if (tr_target != null)
		tr_this.position = tr_target.position;

	active_timing = audio_this.clip.length;
	// A target named "Player", or no target, plays 2D (blend 0); others play 3D.
	if (tr_target != null) {
		if (tr_target.name == "Player")
			audio_this.spatialBlend = 0;
		else
			audio_this.spatialBlend = 1;
	}else
		audio_this.spatialBlend = 0;
	audio_this.Play ();
}

void ReturnBank()
{
	// Cleared first so Update stops returning it each frame.
	ok_active = false;
	csBank.BankInOut(name_bank,1,obj_this);
}
}
