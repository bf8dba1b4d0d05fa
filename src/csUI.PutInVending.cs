/*
 * Runs the container actions of a partial UI class: it breaks a box item down into a new item,
 * takes items out of a box, moves player items into a box or storage, buys from vending slots, and
 * opens the trade window. The methods share selection fields: num_boxitem, num_boxchoice and
 * num_boxitemnum for the open box, num_inventhisnum and num_invenchoice for the player's
 * inventory, num_storagestate for the storage mode, and the vending slot arrays. When the chosen
 * item is a stack of more than one, the single-item paths set state_count and open the count panel
 * instead of moving anything. After an item goes into a box, an overflow check may trash the item
 * left at the end of the box list, and then BoxCarry redraws the box.
 */
using UnityEngine;
using System.Collections.Generic;
using Vectrosity;
using JsonFx.Json;

public partial class csUI : MonoBehaviour {

	/// <summary>
	/// Works as a two-step confirm on num_boxdis. The first call sets it to 1, plays a sound and
	/// shows the info text. The second call resets it to 0 and does the disassembly.
	/// </summary>
	void BoxDisassamble () {

		if(num_boxdis == 0){
			num_boxdis += 1;

			csManager.obj_this.SendMessage ("ActiveAudio", message (new object[4]{"WeaponQuick",csManager.tr_player,true,false}));

			BoxCarryInfoText ();

		}else{

			num_boxdis = 0;

			string	num_this	=	num_boxitemnum[num_boxchoice];

			string	num_result	=	string.Empty;

			// The item type picks which item the new part is made from. Type 1 uses index 37 and
			// type 3 uses index 38, and both pass an amount of 1 to NewItem.
			switch(Master.Use.GID (num_this).itemtype){
			case 1:
				// A type 1 item whose weapon type is 2 calls BoxUnload before the new item is
				// created.
				if(Master.Use.GIDW (num_this).type == 2){

					BoxUnload ();

				}
				num_result	=	Master.GameData.NewItem (2,v3s,v3s,37,1);

				csManager.obj_this.SendMessage ("ActiveAudio", message (new object[4]{"DisassambleWeapon",csManager.tr_player,true,false}));

				ActiveSystemText (Master.Use.GetLocal (296));
				break;
			case 3:
				num_result	=	Master.GameData.NewItem (2,v3s,v3s,38,1);

				csManager.obj_this.SendMessage ("ActiveAudio", message (new object[4]{"DiassambleCloth",csManager.tr_player,true,false}));

				ActiveSystemText (Master.Use.GetLocal (298));
				break;
			}

			// The new item goes to the player first, and then the ItemMax and ItemArray messages
			// update the player. After that the source id leaves the box's carry list and is
			// passed to GIDR.
			Master.Use.CCDH ("1").GetItem (num_result);

			csManager.obj_player.SendMessage ("ItemMax");
			csManager.obj_player.SendMessage ("ItemArray");

			Master.Use.GIDA (num_boxitem).carryitem.Remove (num_this);

			Master.Use.GIDR (num_this);

			// When SetAchievement returns true, the state changes and the current costume is
			// applied again.
			if(Master.Use.SetAchievement (405,7,0)){

				Master.Use.CCDH("1").StateChange (1,0);
				Master.Use.CCDH("1").SetCostume (Master.Use.CCDH ("1").usecostume);

			}

			csManager.obj_player.SendMessage ("BenchWork");

			// Clears the box selection and the rotation of the selected slot model before BoxCarry
			// redraws the box. This keeps the old highlight from staying on whatever item now sits
			// in slot 0.
			num_boxchoice	=	0;

			if(tr_boxrot != null){
				tr_boxrot.localEulerAngles	=	Vector3.zero;
				tr_boxrot	=	null;
			}

			BoxCarry ();

			BoxCarryInfoEmpty ();

			if(Master.Use.GetBI ().inventype == 1){
				obj_boxactionsub[1].transform.Find ("ActionSub").gameObject.SetActive (false);
			}

		}

	}

	/// <summary>
	/// Takes the selected item out of the box. A type 2 stack with an amount above 1 opens the
	/// count panel with CountState.BoxGet and leaves the item where it is. Any other item leaves
	/// the box whole through BoxLeave and is handed to the player with the GetBoxObj message.
	/// </summary>
	void BoxGet () {

		string	num_this	=	num_boxitemnum[num_boxchoice];

		bool	ok	=	false;

		if(Master.Use.GID (num_this).itemtype == 2 && Master.Use.GIDU (num_this).amount > 1){
			ok	=	true;
		}

		if(ok){

			state_count	=	CountState.BoxGet;

			ok_count	=	true;
			obj_count.SetActive (true);
			PlayerCountReset ();

			csManager.obj_this.SendMessage ("ActiveAudio", message (new object[4]{"Button_1",csManager.tr_player,true,false}));

		}else{

			num_boxchoice	=	0;

			if(tr_boxrot != null){
				tr_boxrot.localEulerAngles	=	Vector3.zero;
				tr_boxrot	=	null;
			}

			Master.GameData.BoxLeave (num_boxitem,num_this);

			BoxCarry ();

			BoxCarryInfoEmpty ();

			csManager.obj_player.SendMessage ("GetBoxObj",num_this);

		}

		// With inventype 1 the action sub-panel is hidden on both paths, even when only the count
		// panel was opened.
		if(Master.Use.GetBI ().inventype == 1){
			obj_boxactionsub[1].transform.Find ("ActionSub").gameObject.SetActive (false);
		}

	}

	/// <summary>
	/// Moves the selected player item into the open box, one unit at a time.
	/// </summary>
	void InventoryPutIn () {

		string num_this	=	num_inventhisnum;

		bool	ok	=	false;

		// A type 101 item opens the count panel if any type 101 stack in the player's carry list
		// has the same lowtype and an amount above 1, and that stack can be the selected item
		// itself. Any other type 2 item opens the panel only when its own amount is above 1.
		if(Master.Use.GID (num_this).itemtype == 2 && Master.Use.GIDU (num_this).type == 101){

			for (int i = 0; i < Master.Use.CCDH("1").carryitem.Count; i++) {

				string	num_try	=	Master.Use.CCDH("1").carryitem[i];

				if(Master.Use.GID (num_try).itemtype == 2 && Master.Use.GIDU (num_try).type == 101 && Master.Use.GIDU (num_try).lowtype == Master.Use.GIDU (num_this).lowtype && Master.Use.GIDU (num_try).amount > 1){
					ok	=	true;
					break;
				}

			}

		}else if(Master.Use.GID (num_this).itemtype == 2 && Master.Use.GIDU (num_this).amount > 1){
			ok	=	true;
		}

		if(ok){

			state_count	=	CountState.BoxPutIn;

			ok_count	=	true;
			obj_count.SetActive (true);
			PlayerCountReset ();

		}else{

			// If the item sits in quick weapon slot 0 or 1, it is taken out of that slot before it
			// leaves the inventory.
			for (int i = 0; i < 2; i++) {
				if(Master.Use.CCDH ("1").weaponslot[i] == num_this){
					csManager.obj_player.SendMessage ("InputWeaponQuickOut",i);
					break;
				}
			}

			// A type 101 item is not moved as it stands. A fresh item with the same index and an
			// amount of 1 is created, the original's amount is set to 0, and num_this now points
			// at the new item, so the box receives the new id.
			if(Master.Use.GID (num_this).itemtype == 2 && Master.Use.GIDU (num_this).type == 101){

				string	num_set	=	Master.GameData.NewItem (2,v3s,v3s,Master.Use.GIDU (num_this).index,1);

				Master.Use.GIDU (num_this).amount	=	0;

				num_this	=	num_set;

			}else{
				Master.Use.CCDH ("1").LeaveItem (num_this);
			}

			// ArrayItem runs only for type 2. On the type 101 path num_this already holds the new
			// type 2 item, so that path always reaches it.
			if(Master.Use.GID (num_this).itemtype == 2){
				Master.Use.CCDH ("1").ArrayItem ();
			}
			num_invenchoice	=	Master.Use.CCDH ("1").usecostume;

			// The item enters the box before the limits are checked. BoxArrayItem may reorder the
			// list, so the item dropped later is whatever ends up last, which is not always the
			// item just added.
			Master.GameData.BoxIn (num_boxitem,num_this);
			Master.GameData.BoxArrayItem (num_boxitem);

			int count_size	=	0;

			// Maps the box size to a cap on items whose inventory slot is 2. Sizes 0 to 3 give 1,
			// 4 to 6 give 2, 7 to 8 give 3, 9 to 11 give 4, 12 to 13 give 5 and 14 to 20 give 6.
			// Sizes of 21 or more leave the cap at 0. For example, a size 5 box holding three slot
			// 2 items has a cap of 2, so its last item is trashed.
			if(Master.Use.GIDA (num_boxitem).size < 4){
				count_size	=	1;
			}else if(Master.Use.GIDA (num_boxitem).size >= 4 && Master.Use.GIDA (num_boxitem).size < 7){
				count_size	=	2;
			}else if(Master.Use.GIDA (num_boxitem).size >= 7 && Master.Use.GIDA (num_boxitem).size < 9){
				count_size	=	3;
			}else if(Master.Use.GIDA (num_boxitem).size >= 9 && Master.Use.GIDA (num_boxitem).size < 12){
				count_size	=	4;
			}else if(Master.Use.GIDA (num_boxitem).size >= 12 && Master.Use.GIDA (num_boxitem).size < 14){
				count_size	=	5;
			}else if(Master.Use.GIDA (num_boxitem).size >= 14 && Master.Use.GIDA (num_boxitem).size < 21){
				count_size	=	6;
			}

			int	count_num	=	0;

			for (int i = 0; i < Master.Use.GIDA (num_boxitem).carryitem.Count; i++) {

				if(Master.Use.GetInvenSlot(Master.Use.GIDA (num_boxitem).carryitem[i]) == 2){
					count_num	++;
				}

			}

			if(count_size < count_num){

				string	num_drop	=	Master.Use.GIDA (num_boxitem).carryitem[Master.Use.GIDA (num_boxitem).carryitem.Count-1];

				// Trashes one unit of the last item through the player's InputItemTrash message,
				// and then removes that item from the box.
				csManager.obj_player.SendMessage ("InputItemTrash",message (new object[3]{num_drop,1,false}));

				Master.GameData.BoxLeave (num_boxitem,num_drop);

			}

			// Adds up the inven value of each item in the box by item type, and type 4 adds
			// nothing. If the total goes over the box size, one item is dropped. For example, a
			// size 6 box with values 3, 2 and 2 totals 7, so its last item is trashed. Only one
			// item is dropped per call.
			int count_weight	=	0;

			for (int i = 0; i < Master.Use.GIDA (num_boxitem).carryitem.Count; i++) {
				string	num_this_try	=	Master.Use.GIDA (num_boxitem).carryitem[i];
				switch(Master.Use.GID (num_this_try).itemtype){
				case 1:
					count_weight	+=	Master.Use.GIDW (num_this_try).inven;
					break;
				case 2:
					count_weight	+=	Master.Use.GIDU (num_this_try).inven;
					break;
				case 3:
					count_weight	+=	Master.Use.GIDC (num_this_try).inven;
					break;
				case 4:
					break;
				}
			}

			if(count_weight > Master.Use.GIDA (num_boxitem).size){

				string	num_drop	=	Master.Use.GIDA (num_boxitem).carryitem[Master.Use.GIDA (num_boxitem).carryitem.Count-1];

				switch(Master.Use.GID (num_drop).itemtype){
				case 1:
					csManager.obj_player.SendMessage ("InputItemTrash",message (new object[3]{num_drop,1,false}));
					break;
				case 2:
					// A type 2 item is trashed with its full amount, and weapon and clothing items
					// are trashed as 1.
					csManager.obj_player.SendMessage ("InputItemTrash",message (new object[3]{num_drop,Master.Use.GIDU (num_drop).amount,false}));
					break;
				case 3:
					csManager.obj_player.SendMessage ("InputItemTrash",message (new object[3]{num_drop,1,false}));
					break;
				}

				Master.GameData.BoxLeave (num_boxitem,num_drop);

			}

			BoxCarry ();

		}

		if(Master.Use.GetBI ().inventype == 1){
			obj_invenactionsub[1].SetActive (false);
		}

	}

	/// <summary>
	/// Does the same job as InventoryPutIn but for storage, with the same stack test for the count
	/// panel. num_storagestate picks where the item goes.
	/// </summary>
	void StorageBoxPutIn () {

		string num_this	=	num_inventhisnum;

		bool	ok	=	false;

		if(Master.Use.GID (num_this).itemtype == 2 && Master.Use.GIDU (num_this).type == 101){

			for (int i = 0; i < Master.Use.CCDH("1").carryitem.Count; i++) {

				string	num_try	=	Master.Use.CCDH("1").carryitem[i];

				if(Master.Use.GID (num_try).itemtype == 2 && Master.Use.GIDU (num_try).type == 101 && Master.Use.GIDU (num_try).lowtype == Master.Use.GIDU (num_this).lowtype && Master.Use.GIDU (num_try).amount > 1){
					ok	=	true;
					break;
				}

			}

		}else if(Master.Use.GID (num_this).itemtype == 2 && Master.Use.GIDU (num_this).amount > 1){
			ok	=	true;
		}

		if(ok){

			state_count	=	CountState.StorageBoxPutIn;

			ok_count	=	true;
			obj_count.SetActive (true);
			PlayerCountReset ();

		}else{

			// State 0 puts the item into the box and splits off a single unit for type 101, as
			// InventoryPutIn does. Here the box limit is the number of entries, not a weight
			// total. For example, 6 entries in a size 5 box trashes the last one. DefenceListReset
			// then runs before BoxCarry.
			switch(num_storagestate){
			case 0:

				for (int i = 0; i < 2; i++) {
					if(Master.Use.CCDH ("1").weaponslot[i] == num_this){
						csManager.obj_player.SendMessage ("InputWeaponQuickOut",i);
						break;
					}
				}

				if(Master.Use.GID (num_this).itemtype == 2 && Master.Use.GIDU (num_this).type == 101){

					string	num_set	=	Master.GameData.NewItem (2,v3s,v3s,Master.Use.GIDU (num_this).index,1);

					Master.Use.GIDU (num_this).amount	=	0;

					num_this	=	num_set;

				}else{
					Master.Use.CCDH ("1").LeaveItem (num_this);
				}

				if(Master.Use.GID (num_this).itemtype == 2){
					Master.Use.CCDH ("1").ArrayItem ();
				}
				num_invenchoice	=	Master.Use.CCDH ("1").usecostume;

				if(Master.Use.GetBI ().inventype == 1){
					obj_invenactionsub[1].SetActive (false);
				}

				Master.GameData.BoxIn (num_boxitem,num_this);
				Master.GameData.BoxArrayItem (num_boxitem);

				if(Master.Use.GIDA (num_boxitem).carryitem.Count > Master.Use.GIDA (num_boxitem).size){

					string	num_drop	=	Master.Use.GIDA (num_boxitem).carryitem[Master.Use.GIDA (num_boxitem).carryitem.Count-1];

					switch(Master.Use.GID (num_drop).itemtype){
					case 1:
						csManager.obj_player.SendMessage ("InputItemTrash",message (new object[3]{num_drop,1,false}));
						break;
					case 2:
						csManager.obj_player.SendMessage ("InputItemTrash",message (new object[3]{num_drop,Master.Use.GIDU (num_drop).amount,false}));
						break;
					case 3:
						csManager.obj_player.SendMessage ("InputItemTrash",message (new object[3]{num_drop,1,false}));
						break;
					}

					Master.GameData.BoxLeave (num_boxitem,num_drop);

				}

				DefenceListReset ();

				BoxCarry ();
				break;
			// State 1 does not split type 101 items. The whole item leaves the player, and its id
			// is added to the result list from GetDI instead of going into a box.
			case 1:

				for (int i = 0; i < 2; i++) {
					if(Master.Use.CCDH ("1").weaponslot[i] == num_this){
						csManager.obj_player.SendMessage ("InputWeaponQuickOut",i);
						break;
					}
				}

				Master.Use.CCDH ("1").LeaveItem (num_this);

				if(Master.Use.GID (num_this).itemtype == 2){
					Master.Use.CCDH ("1").ArrayItem ();
				}

				num_invenchoice	=	Master.Use.CCDH ("1").usecostume;

				Master.Use.GetDI ().result.Add (num_this);

				DefenceListReset ();

				break;
			}

			if(Master.Use.GetBI ().inventype == 1){
				obj_invenactionsub[1].SetActive (false);
			}

		}
	}

	/// <summary>
	/// Moves a whole item into the box. For type 101 it first merges every matching stack the
	/// player carries into one new box item.
	/// </summary>
	void InventoryPutInAll () {

		int	count_num	=	0;

		// For type 101 the amounts are added up across all type 101 stacks whose lowtype matches
		// the item held by num_invenchoice. For example, stacks of 3 and 5 become a single box
		// item of 8.
		if(Master.Use.GIDU (num_inventhisnum).type == 101){
			
			for (int i = 0; i < Master.Use.CCDH("1").carryitem.Count; i++) {
				
				string	num_try	=	Master.Use.CCDH("1").carryitem[i];
				
				if(Master.Use.GID (num_try).itemtype == 2 && Master.Use.GIDU (num_try).type == 101 && Master.Use.GIDU (num_try).lowtype == Master.Use.GIDU (num_invenchoice).lowtype){

					count_num	+=	Master.Use.GIDU (num_try).amount;

				}
			}
			
		}else{
			
			count_num	=	Master.Use.GIDU (num_inventhisnum).amount;
			
		}
		
		for (int i = 0; i < 2; i++) {
			if(Master.Use.CCDH ("1").weaponslot[i] == num_inventhisnum){
				csManager.obj_player.SendMessage ("InputWeaponQuickOut",i);
				break;
			}
		}
		
		// Each matching stack is set to 0 before the merged item is created from the selected
		// item's index. The box gets the new id, and ArrayItem then updates the player's list.
		if(Master.Use.GIDU (num_inventhisnum).type == 101){
			
			for (int i = 0; i < Master.Use.CCDH("1").carryitem.Count; i++) {
				
				string	num_try	=	Master.Use.CCDH("1").carryitem[i];
				
				if(Master.Use.GID (num_try).itemtype == 2 && Master.Use.GIDU (num_try).type == 101 && Master.Use.GIDU (num_try).lowtype == Master.Use.GIDU (num_invenchoice).lowtype){
					
					Master.Use.GIDU (num_try).amount	=	0;
					
				}
			}
			
			string	num_set	=	Master.GameData.NewItem (2,v3s,v3s,Master.Use.GIDU (num_inventhisnum).index,count_num);
			
			Master.GameData.BoxIn (num_boxitem,num_set);
			
			Master.Use.CCDH ("1").ArrayItem ();
			
			num_invenchoice	=	Master.Use.CCDH ("1").usecostume;
			
			if(Master.Use.GetBI ().inventype == 1){
				obj_invenactionsub[1].SetActive (false);
			}
			
		}else{
			
			// Items that are not type 101 leave the player whole, and the same id goes into the
			// box.
			Master.Use.CCDH ("1").LeaveItem (num_inventhisnum);

			Master.Use.CCDH ("1").ArrayItem ();
			
			num_invenchoice	=	Master.Use.CCDH ("1").usecostume;
			
			Master.GameData.BoxIn (num_boxitem,num_inventhisnum);
			
			if(Master.Use.GetBI ().inventype == 1){
				obj_invenactionsub[1].SetActive (false);
			}
		}



			// The weight check works as it does in InventoryPutIn. If the total is over the box
			// size, the last item is trashed. There is no slot 2 cap here.
			Master.GameData.BoxArrayItem (num_boxitem);

			int count_num2	=	0;
			
			for (int i = 0; i < Master.Use.GIDA (num_boxitem).carryitem.Count; i++) {
				string	num_this_try	=	Master.Use.GIDA (num_boxitem).carryitem[i];
				switch(Master.Use.GID (num_this_try).itemtype){
				case 1:
					count_num2	+=	Master.Use.GIDW (num_this_try).inven;
					break;
				case 2:
					count_num2	+=	Master.Use.GIDU (num_this_try).inven;
					break;
				case 3:
					count_num2	+=	Master.Use.GIDC (num_this_try).inven;
					break;
				case 4:
					break;
				}
			}
			
			if(count_num2 > Master.Use.GIDA (num_boxitem).size){
				
				string	num_drop	=	Master.Use.GIDA (num_boxitem).carryitem[Master.Use.GIDA (num_boxitem).carryitem.Count-1];
				
				switch(Master.Use.GID (num_drop).itemtype){
				case 1:
					csManager.obj_player.SendMessage ("InputItemTrash",message (new object[3]{num_drop,1,false}));
					break;
				case 2:
					csManager.obj_player.SendMessage ("InputItemTrash",message (new object[3]{num_drop,Master.Use.GIDU (num_drop).amount,false}));
					break;
				case 3:
					csManager.obj_player.SendMessage ("InputItemTrash",message (new object[3]{num_drop,1,false}));
					break;
				}
				
				Master.GameData.BoxLeave (num_boxitem,num_drop);
				
			}
			
			BoxCarry ();

	}

	/// <summary>
	/// Storage version of InventoryPutInAll. Only state 0 moves anything. For any other
	/// num_storagestate, only the quick-slot removal runs.
	/// </summary>
	void StorageBoxPutInAll () {
		
		int	count_num	=	0;
		
		if(Master.Use.GIDU (num_inventhisnum).type == 101){
			
			for (int i = 0; i < Master.Use.CCDH("1").carryitem.Count; i++) {
				
				string	num_try	=	Master.Use.CCDH("1").carryitem[i];
				
				if(Master.Use.GID (num_try).itemtype == 2 && Master.Use.GIDU (num_try).type == 101 && Master.Use.GIDU (num_try).lowtype == Master.Use.GIDU (num_invenchoice).lowtype){
					
					count_num	+=	Master.Use.GIDU (num_try).amount;
					
				}
			}
			
		}else{
			
			count_num	=	Master.Use.GIDU (num_inventhisnum).amount;
			
		}
		
		for (int i = 0; i < 2; i++) {
			if(Master.Use.CCDH ("1").weaponslot[i] == num_inventhisnum){
				csManager.obj_player.SendMessage ("InputWeaponQuickOut",i);
				break;
			}
		}
		
		switch(num_storagestate){
		case 0:
			if(Master.Use.GIDU (num_inventhisnum).type == 101){
				
				for (int i = 0; i < Master.Use.CCDH("1").carryitem.Count; i++) {
					
					string	num_try	=	Master.Use.CCDH("1").carryitem[i];
					
					if(Master.Use.GID (num_try).itemtype == 2 && Master.Use.GIDU (num_try).type == 101 && Master.Use.GIDU (num_try).lowtype == Master.Use.GIDU (num_invenchoice).lowtype){
						
						Master.Use.GIDU (num_try).amount	=	0;
						
					}
				}
				
				string	num_set	=	Master.GameData.NewItem (2,v3s,v3s,Master.Use.GIDU (num_inventhisnum).index,count_num);
				
				Master.GameData.BoxIn (num_boxitem,num_set);
				
				Master.Use.CCDH ("1").ArrayItem ();
				
				num_invenchoice	=	Master.Use.CCDH ("1").usecostume;
				
				if(Master.Use.GetBI ().inventype == 1){
					obj_invenactionsub[1].SetActive (false);
				}
				
			}else{
				
				Master.Use.CCDH ("1").LeaveItem (num_inventhisnum);
				
				Master.Use.CCDH ("1").ArrayItem ();
				
				num_invenchoice	=	Master.Use.CCDH ("1").usecostume;
				
				Master.GameData.BoxIn (num_boxitem,num_inventhisnum);
				
				if(Master.Use.GetBI ().inventype == 1){
					obj_invenactionsub[1].SetActive (false);
				}
			}
			
			Master.GameData.BoxArrayItem (num_boxitem);
			
			// As in StorageBoxPutIn, the limit here is the entry count against the size, not a
			// weight total.
			if(Master.Use.GIDA (num_boxitem).carryitem.Count > Master.Use.GIDA (num_boxitem).size){
				
				string	num_drop	=	Master.Use.GIDA (num_boxitem).carryitem[Master.Use.GIDA (num_boxitem).carryitem.Count-1];
				
				switch(Master.Use.GID (num_drop).itemtype){
				case 1:
					csManager.obj_player.SendMessage ("InputItemTrash",message (new object[3]{num_drop,1,false}));
					break;
				case 2:
					csManager.obj_player.SendMessage ("InputItemTrash",message (new object[3]{num_drop,Master.Use.GIDU (num_drop).amount,false}));
					break;
				case 3:
					csManager.obj_player.SendMessage ("InputItemTrash",message (new object[3]{num_drop,1,false}));
					break;
				}
				
				Master.GameData.BoxLeave (num_boxitem,num_drop);
				
			}

			DefenceListReset ();
			
			break;
		}



	}

	/// <summary>
	/// Fills the vending slots in list order, starting at slot 1, so the third item goes to slot 3.
	/// A slot whose stored id differs from the list gets its old model returned and a new one
	/// built. A slot that already matches only has its text updated. Slots past the end of the list
	/// are not touched.
	/// </summary>
	void VendingCarry () {

		lab_vendingname.text	=	Master.Use.GetLocal (Master.Use.GIDA (num_vendingitem).name);

		// Works from a copy of the machine's carry list, not from the live list.
		List<string>	temp	=	new List<string>();

		for (int i = 0; i < Master.Use.GIDA (num_vendingitem).carryitem.Count; i++) {
			temp.Add (Master.Use.GIDA (num_vendingitem).carryitem[i]);
		}

		string	num_this	=	string.Empty;
		int		num_count	=	1;

		for (int i = 0; i < temp.Count; i++) {

			num_this	=	temp[i];

			if(num_this != num_vendingitemnum[num_count]){

				VendingCarryReset (num_count);

				VendingCarryGen (num_this,num_count);

				VendingCarryText (num_this,num_count);

			}else{
				VendingCarryText (num_this,num_count);
			}

			num_count	++;
		}
	}

	/// <summary>
	/// If the slot holds an id, its model, the first child of "Obj", goes back through BankInOut
	/// with mode 1. Then the slot's id and bank name are cleared.
	/// </summary>
	void VendingCarryReset (int num_slot) {

		if(num_vendingitemnum[num_slot] != string.Empty){
			csBank.BankInOut (name_vendingitem[num_slot],1,obj_vendingitem[num_slot].transform.Find ("Obj").GetChild(0).gameObject);
		}

		num_vendingitemnum[num_slot]	=	string.Empty;
		
		name_vendingitem[num_slot]	=	string.Empty;

	}

	/// <summary>
	/// Records the id in the slot, builds the model through BankInOut with mode 2, and parents it
	/// under the slot's "Obj" with a unit transform. The name and price labels are filled only for
	/// type 2 items.
	/// </summary>
	void VendingCarryGen (string num_item,int num_slot) {

		num_vendingitemnum[num_slot]	=	num_item;

		name_vendingitem[num_slot]	=	Master.Use.ItemBankName (2,num_item,2);

		GameObject	obj_gen	=	csBank.BankInOut (name_vendingitem[num_slot],2,null);

		obj_gen.transform.SetParent (obj_vendingitem[num_slot].transform.Find ("Obj"));
		obj_gen.transform.localScale	=	new Vector3 (1,1,1);
		obj_gen.transform.localPosition	=	Vector3.zero;
		obj_gen.transform.localEulerAngles	=	Vector3.zero;

		switch(Master.Use.GID (num_item).itemtype){
		case 2:
			obj_vendingitem[num_slot].transform.Find("Label_Name").GetComponent<UILabel>().text	=	Master.Use.GetLocal (Master.Use.GIDU (num_item).name);
			obj_vendingitem[num_slot].transform.Find("Label_Price").GetComponent<UILabel>().text	=	Master.Use.GIDU (num_item).price.ToString ();
			break;
		}

		obj_gen.SetActive (true);

	}

	/// <summary>
	/// A stock amount that is not 0 shows the buy element (index 0) and hides the sold-out element
	/// (index 1). At 0 the reverse happens.
	/// </summary>
	void VendingCarryText (string num_item,int num_slot) {

		switch(Master.Use.GID (num_item).itemtype){
		case 2:
			if(Master.Use.GIDU (num_item).amount != 0){

				obj_vendinggetsellout[num_slot,0].SetActive (true);
				obj_vendinggetsellout[num_slot,1].SetActive (false);

				int	num_have	=	0;

				// The player's money is the total amount of all carried type 104 items. The buy
				// label uses color_set[1] when that total is at least the price, and color_set[4]
				// when it is not.
				for (int i = 0; i < Master.Use.CCDH ("1").carryitem.Count; i++) {

					if(Master.Use.GID (Master.Use.CCDH ("1").carryitem[i]).itemtype == 2 && Master.Use.GIDU (Master.Use.CCDH ("1").carryitem[i]).type == 104){
						num_have	+=	Master.Use.GIDU (Master.Use.CCDH ("1").carryitem[i]).amount;
					}

				}

				if(num_have >= Master.Use.GIDU (num_item).price){

					obj_vendinggetsellout[num_slot,0].transform.Find ("Label").GetComponent<UILabel>().color = color_set[1];

				}else{

					obj_vendinggetsellout[num_slot,0].transform.Find ("Label").GetComponent<UILabel>().color = color_set[4];

				}

			}else{
				obj_vendinggetsellout[num_slot,0].SetActive (false);
				obj_vendinggetsellout[num_slot,1].SetActive (true);
			}
			break;
		}

	}

	/// <summary>
	/// Buys one unit from a slot. Payment comes from the player's type 104 stacks, and nothing is
	/// bought when their total is below the price.
	/// </summary>
	void VendingGet (int num_slot) {

		string	num_this	=	num_vendingitemnum[num_slot];

		List<string>	temp	=	new List<string>();
	
		for (int i = 0; i < Master.Use.CCDH ("1").carryitem.Count; i++) {
			if(Master.Use.GID (Master.Use.CCDH ("1").carryitem[i]).itemtype == 2 && Master.Use.GIDU (Master.Use.CCDH ("1").carryitem[i]).type == 104){
				temp.Add (Master.Use.CCDH ("1").carryitem[i]);
			}
		}

		int		num_have	=	0;

		for (int i = 0; i < temp.Count; i++) {
			num_have	+=	Master.Use.GIDU (temp[i]).amount;
		}

		if(num_have > 0){

			int	num_price	=	0;

			switch(Master.Use.GID (num_this).itemtype){
			case 2:

				if(num_have >= Master.Use.GIDU (num_this).price){

					// The machine's stock goes down by 1 only while it is above 0.
					if(Master.Use.GIDU (num_this).amount > 0){
						Master.Use.GIDU (num_this).amount	--;
					}

					num_price	=	Master.Use.GIDU (num_this).price;

					// Pays in carry list order. A stack that covers what is still owed is reduced
					// and is removed once it reaches 0. A smaller stack is used up, and its amount
					// comes off what is owed. For example, a price of 10 paid from stacks of 4 and
					// 8 removes the first stack and leaves 2 in the second.
					for (int i = 0; i < temp.Count; i++) {
						if(Master.Use.GIDU (temp[i]).amount >= num_price){

							Master.Use.GIDU (temp[i]).amount -= num_price;

							if(Master.Use.GIDU (temp[i]).amount == 0){
								Master.Use.CCDH ("1").LeaveItem (temp[i]);
								Master.Use.GIDR (temp[i]);
							}

							num_price	=	0;

							break;

						}else{
							num_price -= Master.Use.GIDU (temp[i]).amount;
							Master.Use.CCDH ("1").LeaveItem (temp[i]);
							Master.Use.GIDR (temp[i]);
						}

						if(num_price == 0){
							break;
						}

					}

					// The bought item is a new item with the slot's index and an amount of 1,
					// handed to the player through GetBoxObj.
					string	num_set	=	Master.GameData.NewItem (2,v3s,v3s,Master.Use.GIDU (num_vendingitemnum[num_slot]).index,1);
					csManager.obj_player.SendMessage ("GetBoxObj",num_set);
				}

				break;
			}

			// The slot text is updated and the achievement is checked whenever the player has any
			// money, even if the price was not met.
			VendingCarryText (num_this,num_slot);
			if(Master.Use.SetAchievement (405,5,0)){

				Master.Use.CCDH("1").StateChange (1,0);
				Master.Use.CCDH("1").SetCostume (Master.Use.CCDH ("1").usecostume);

			}

		}

	}

	/// <summary>
	/// obj[0] must be the trader GameObject and obj[1] the trader's id string. The player info
	/// panel is closed first, and both trade slots are reset.
	/// </summary>
	void TradeOpen (object[] obj) {

		if(ok_playrinfo){
			PlayerInfoClose ();
		}

		obj_trader			=	(GameObject)obj[0];
		num_tradenum		=	(string)obj[1];

		for (int i = 0; i < 2; i++) {

			TradeReset (i);

		}

		// The trade window opens only when tradeproposal is at least 0 and TradeProposal leaves an
		// id in the first trade slot. Otherwise message 26 and help page 12 are shown.
		if(Master.Use.CCDH (num_tradenum).tradeproposal >= 0){

			TradeProposal ();

			if(num_tradethisitem[0] != string.Empty){

				ok_trade	=	true;
				obj_trade.SetActive (true);

				for (int i = 0; i < 2; i++) {
					TradeGen (i);
				}

				StartCoroutine ("HelpSubOpen_Co",7);
				TotalMenuButtonNum (2);

		   }else{

				MessageOpen (26);

				StartCoroutine ("HelpSubOpen_Co",12);

			}
		}else{

			MessageOpen (26);

			StartCoroutine ("HelpSubOpen_Co",12);

		}

	}


}
