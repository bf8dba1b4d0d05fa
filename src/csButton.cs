/*
 * Turns one UI event into a SendMessage call on target_obj. It can play a sound first and can pass
 * message_num when send_num is On.
 */
using UnityEngine;

public class csButton : MonoBehaviour {
	object[] message(params object[] args) { return args; }

	// On = true, off = false
	public enum Send_Num {
		On = 0,
		Off = 1
	}

	/// <summary>
	/// Selects which of the event handlers below sends the message.
	/// </summary>
	public enum Trigger {
		OnClick,
		OnPress,
		OnRelease,
		OnMouseOver,
		OnMouseOut,
	}
	
	public Trigger trigger;
	public GameObject target_obj;
	public string message_name = "";
	public Send_Num send_num;
	public int message_num;
	public string button_sound = string.Empty;
	
	void OnSelect(bool isSelected) {
		if (isSelected && trigger == Trigger.OnMouseOver) Message_Send();
		else if (!isSelected && trigger == Trigger.OnMouseOut) Message_Send();
	}
	

	/// <summary>
	/// Only the left mouse button counts.
	/// </summary>
	void OnClick() { if(trigger == Trigger.OnClick && UICamera.currentKey == KeyCode.Mouse0) { Message_Send(); } }

	void OnPress(bool isPressed) {
		if (isPressed && trigger == Trigger.OnPress) { if (UICamera.currentKey == KeyCode.Mouse0) { Message_Send(); } }
		else if (!isPressed && trigger == Trigger.OnRelease) { if (UICamera.currentKey == KeyCode.Mouse0) { Message_Send(); } }
	}

	void Message_Send() {
		// Checks that the component is enabled, so a disabled button sends nothing even if events
		// still arrive.
		if(GetComponent<csButton>().enabled) {
			if(button_sound != string.Empty) { csManager.obj_this.SendMessage("ActiveAudio", message(button_sound, csManager.tr_player, false, false)); }

			if(send_num == Send_Num.On) { target_obj.SendMessage(message_name, message_num); }
			else { target_obj.SendMessage(message_name); }
		}
	}
}
