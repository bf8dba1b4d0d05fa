/*
 * Handles the inventory action buttons and the quantity picker they can open. Each action reads
 * the selected entry id in num_invenchoice and the character data returned by
 * Master.Use.CCDH("1"), then sends a named message to csManager.obj_player through SendMessage.
 * Trash and box transfers that involve a stack open the count panel, and set state_count so that
 * PlayerCountOk later applies the chosen num_count to the matching case. After an entry leaves the
 * inventory, num_invenchoice falls back to the worn costume id, and any trade or bench view that
 * showed the entry is refreshed.
 */
using UnityEngine;

public partial class csUI : MonoBehaviour
{
	/// <summary>
	/// Puts the selected weapon into quick slot num_slot. Only two slots are assumed: the other
	/// slot index is found by flipping 0 and 1.
	/// </summary>
	void InventoryWeaponQuick (int num_slot)
	{
		// If the selected weapon already sits in this slot, nothing is sent.
		if (Master.Use.CCDH("1").weaponslot[num_slot] != num_invenchoice) {
			// Durability must be above a small epsilon rather than exactly zero, so a float that
			// is almost zero still counts as broken. In that case a localized system text is shown
			// instead.
			if (Master.Use.GIDW (num_invenchoice).durathis > 0.0001f) {
				// Example: num_slot 0 gives num_i 1, and num_slot 1 gives num_i 0.
				int num_i = (num_slot == 0) ? 1 : 0;
				// If the same weapon already sits in the other slot, it is removed from there
				// first, so one weapon never fills both slots.
				if (Master.Use.CCDH("1").weaponslot[num_i] == num_invenchoice) {
					csManager.obj_player.SendMessage ("InputWeaponQuickOut", num_i);
				}
				csManager.obj_player.SendMessage ("InputQuickWeaponIn", message(num_slot, num_invenchoice));
			} else {
				csManager.obj_uiboss.SendMessage ("ActiveSystemText", Master.Use.GetLocal (506));
			}
		}
	}

	/// <summary>
	/// Empties the quick slot that holds the selected weapon. If no slot matches, num_i stays 0, so
	/// slot 0 is the one sent.
	/// </summary>
	void InventoryWeaponQuickOut ()
	{
		string num_slotthisitem = num_invenchoice;
		int num_i = 0;
		for (int num_j = 0; num_j < Master.Use.CCDH("1").weaponslot.Length; num_j++) {
			if (Master.Use.CCDH("1").weaponslot[num_j] == num_slotthisitem) {
				num_i = num_j;
				break;
			}
		}
		csManager.obj_player.SendMessage ("InputWeaponQuickOut", num_i);
	}

	/// <summary>
	/// Unloading is asked for only when the weapon's magazine holds more than 0 ammo.
	/// </summary>
	void InventoryWeaponUnLoad ()
	{
		string num_slotthisitem = num_invenchoice;
		if (Master.Use.GIDW (num_slotthisitem).maginammo > 0) {
			csManager.obj_player.SendMessage ("InputUnLoad", num_slotthisitem);
		}
	}

	/// <summary>
	/// Same two-slot swap as InventoryWeaponQuick, but for the usable-item quick slots, and without
	/// a durability check.
	/// </summary>
	void InventoryUseQuick (int num_slot)
	{
		if (Master.Use.CCDH("1").quickslot[num_slot] != num_invenchoice) {
			int num_i = (num_slot == 0) ? 1 : 0;
			if (Master.Use.CCDH("1").quickslot[num_i] == num_invenchoice) {
				csManager.obj_player.SendMessage ("InputQuickUseOut", num_i);
			}
			csManager.obj_player.SendMessage ("InputQuickUseIn", message(num_slot, num_invenchoice));
		}
	}

	/// <summary>
	/// Like InventoryWeaponQuickOut, a failed search falls back to slot 0.
	/// </summary>
	void InventoryQuickOut ()
	{
		string num_slotthisitem = num_invenchoice;
		int num_i = 0;
		for (int num_j = 0; num_j < Master.Use.CCDH("1").quickslot.Length; num_j++) {
			if (Master.Use.CCDH("1").quickslot[num_j] == num_slotthisitem) {
				num_i = num_j;
				break;
			}
		}
		csManager.obj_player.SendMessage ("InputQuickUseOut", num_i);
	}

	/// <summary>
	/// The use request goes out first. Afterwards, if the check on the selected id fails, the
	/// selection resets to the worn costume and, in inventory layout 1, the action sub-panel is
	/// hidden.
	/// </summary>
	void InventoryUse ()
	{
		csManager.obj_player.SendMessage ("InputUse", num_invenchoice);
		if (!Master.Use.ItemCheckSimple (num_invenchoice)) {
			num_invenchoice = Master.Use.CCDH("1").usecostume;
			if (Master.Use.GetBI().inventype == 1) {
				obj_invenactionsub [1].SetActive (false);
			}
		}
	}

	void InventoryDressUp ()
	{
		// Dressing up is skipped when the selected costume is already worn. LeftClose(true) runs
		// before the message is sent.
		if (Master.Use.CCDH("1").usecostume != num_invenchoice) {
			LeftClose (true);
			csManager.obj_player.SendMessage ("InputDressUp", num_invenchoice);
		}
	}

	/// <summary>
	/// Decides whether trashing needs a quantity. Only itemtype 2 entries with more than one unit
	/// open the count panel. Anything else is dropped at once as a single unit.
	/// </summary>
	void InventoryTrash ()
	{
		bool ok_temp = false;
		if (Master.Use.GID(num_invenchoice).itemtype == 2) {
			// Type 101 entries count as one pool across every carried entry with the same lowtype.
			// Example: two carried stacks of 30 and 20 with equal lowtype give num_total 50, so
			// the panel opens even if the selected stack holds 1.
			if (Master.Use.GIDU(num_invenchoice).type == 101)
			{
				int num_total = 0;
				for (int num_i = 0; num_i < Master.Use.CCDH("1").carryitem.Count; num_i++) {
					string this_item = Master.Use.CCDH("1").carryitem [num_i];
					if (Master.Use.GID(this_item).itemtype == 2 && Master.Use.GIDU(this_item).type == 101 && Master.Use.GIDU(this_item).lowtype == Master.Use.GIDU(num_invenchoice).lowtype) {
						num_total += Master.Use.GIDU (this_item).amount;
					}
				}
				if (num_total > 1) {
					ok_temp = true;
				}
			} else if (Master.Use.GIDU(num_invenchoice).amount > 1) {
				ok_temp = true;
			}
		}
		if (ok_temp) {
			// The panel state is set before the digits are reset. state_count tells PlayerCountOk
			// and PlayerCountView to treat the count as a trash of num_invenchoice.
			ok_count = true;
			obj_count.SetActive (true);
			PlayerCountReset ();
			state_count = CountState.InvenTrash;
			csManager.obj_this.SendMessage ("ActiveAudio", message ("Button_1", csManager.tr_player , true, false));
		} else {
			// Before the entry is dropped, trade and bench views that point at it are refreshed.
			// This keeps them from holding an id the player no longer carries. The bench falls
			// back to the worn costume.
			if (ok_trade && name_tradethisitem [1] == num_invenchoice) {
				TradeProposalActive ();
			}
			if (ok_bench && num_benchthisitem == num_invenchoice) {
				BenchInfoEmpty ();
				num_benchthisitem = Master.Use.CCDH("1").usecostume;
				BenchInfo ();
			}
			csManager.obj_player.SendMessage ("InputItemTrash", message (num_invenchoice, 1,true));
			csManager.obj_player.SendMessage ("DropItem");
			num_invenchoice = Master.Use.CCDH("1").usecostume;
		}
		// The inventory action sub-panel is closed in layout 1 on both paths, whether the count
		// panel opened or the item was dropped.
		if (Master.Use.GetBI().inventype == 1) {
			obj_invenactionsub [1].SetActive (false);
		}
	}

	/// <summary>
	/// Trashes the whole selection in one step without the count panel. For type 101 the quantity
	/// is the pooled total of all matching lowtype stacks, as in InventoryTrash.
	/// </summary>
	void InventoryTrashAll ()
	{
		int num_temp = 0;
		if (Master.Use.GID(num_invenchoice).itemtype == 2) {
			if (Master.Use.GIDU(num_invenchoice).type == 101) {
				for (int num_i = 0; num_i < Master.Use.CCDH("1").carryitem.Count; num_i++) {
					string this_item = Master.Use.CCDH("1").carryitem [num_i];
					if (Master.Use.GID(this_item).itemtype == 2 && Master.Use.GIDU(this_item).type == 101 && Master.Use.GIDU(this_item).lowtype == Master.Use.GIDU(num_invenchoice).lowtype) {
						num_temp += Master.Use.GIDU (this_item).amount;
					}
				}
			} else {
				num_temp = Master.Use.GIDU (num_invenchoice).amount;
			}
		}
		if (ok_trade && name_tradethisitem [1] == num_invenchoice) {
			TradeProposalActive ();
		}
		if (ok_bench && num_benchthisitem == num_invenchoice) {
			BenchInfoEmpty ();
			num_benchthisitem = Master.Use.CCDH("1").usecostume;
			BenchInfo ();
		}
		csManager.obj_player.SendMessage ("InputItemTrash", message (num_invenchoice,num_temp,true));
		csManager.obj_player.SendMessage ("DropItem");
		num_invenchoice = Master.Use.CCDH("1").usecostume;
		if (Master.Use.GetBI().inventype == 1) {
			obj_invenactionsub [1].SetActive (false);
		}
	}

	/// <summary>
	/// Works in two presses. The first press only moves num_invendis from 0 to 1 and plays a cue.
	/// The second press resets it to 0 and does the disassembly.
	/// </summary>
	void InventoryDisassamble ()
	{
		if (num_invendis == 0) {
			num_invendis++;
			csManager.obj_this.SendMessage ("ActiveAudio", message ("WeaponQuick", csManager.tr_player , true, false));
		} else {
			num_invendis = 0;
			// Only itemtypes 1 and 3 get a sound and a system text here. Other types still go on
			// to the disassembly message.
			switch (Master.Use.GID(num_invenchoice).itemtype) {
			case 1:
				csManager.obj_this.SendMessage ("ActiveAudio", message ("DisassambleWeapon", csManager.tr_player , true, false));
				ActiveSystemText (Master.Use.GetLocal (296));
				break;
			case 3:
				csManager.obj_this.SendMessage ("ActiveAudio", message ("DiassambleCloth", csManager.tr_player , true, false));
				ActiveSystemText (Master.Use.GetLocal (298));
				break;
			};
			// When SetAchievement returns true, the character state is changed and the worn
			// costume is reapplied through SetCostume.
			if (Master.Use.SetAchievement (405, 7, 0)) {
				Master.Use.CCDH("1").StateChange (1, 0);
				Master.Use.CCDH("1").SetCostume (Master.Use.CCDH("1").usecostume);
			}
			// Disassembly is sent before BenchWork, and the selection then moves to the worn
			// costume, since the disassembled entry is no longer a valid choice.
			csManager.obj_player.SendMessage ("InputItemDisassembleInstance", num_invenchoice);
			csManager.obj_player.SendMessage ("BenchWork");
			num_invenchoice = Master.Use.CCDH("1").usecostume;
			if (Master.Use.GetBI().inventype == 1) {
				obj_invenactionsub [1].SetActive (false);
			}
		}
	}

	/// <summary>
	/// Resets the picker to zero. The first label shows color_set[4], the same color
	/// PlayerCountView uses for a zero count, and the three digit labels read 0.
	/// </summary>
	void PlayerCountReset ()
	{
		num_count = 0;
		lab_count [0].color = color_set [4];
		for (int num_i = 1; num_i < 4; num_i++) {
			lab_count [num_i].text = 0.ToString ();
		}
	}

	/// <summary>
	/// Applies the chosen quantity according to state_count. A count of 0 does nothing and leaves
	/// the panel open. Any positive count runs its case and then closes the panel.
	/// </summary>
	void PlayerCountOk ()
	{
		if (num_count > 0) {
			string num_temp = string.Empty;
			int num_temp1 = 0;
			switch (state_count) {
			case CountState.InvenTrash:
				csManager.obj_player.SendMessage ("InputItemTrash", message (num_invenchoice, num_count,true));
				csManager.obj_player.SendMessage ("DropItem");
				// The references are cleared only if the trash removed the entry completely. A
				// partial trash keeps the same selection.
				if (!Master.Use.CCDH("1").carryitem.Contains (num_invenchoice)) {
					if (ok_trade && name_tradethisitem [1] == num_invenchoice) {
						TradeProposalActive ();
					}
					if (ok_bench && num_benchthisitem == num_invenchoice) {
						BenchInfoEmpty ();
						num_benchthisitem = Master.Use.CCDH("1").usecostume;
						BenchInfo ();
					}
					num_invenchoice = Master.Use.CCDH("1").usecostume;
					if (Master.Use.GetBI().inventype == 1) {
						obj_invenactionsub [1].SetActive (false);
					}
				}
				break;
			// Taking from a box: if the count equals the whole stack, the entry itself leaves the
			// box, and the box selection and rotation preview reset.
			case CountState.BoxGet:
				num_temp = num_boxitemnum [num_boxchoice];
				if (Master.Use.GIDU(num_temp).amount == num_count) {
					Master.GameData.BoxLeave (num_boxitem, num_temp);
					Master.GameData.BoxArrayItem (num_boxitem);
					num_boxchoice = 0;
					if (tr_boxrot != null) {
						tr_boxrot.localEulerAngles = Vector3.zero;
						tr_boxrot = null;
					}
					BoxCarry ();
					BoxCarryInfoEmpty ();
					csManager.obj_player.SendMessage ("GetBoxObj", num_temp);
					if (Master.Use.GetBI().inventype == 1) {
						obj_boxactionsub [1].transform.Find ("ActionSub").gameObject.SetActive (false);
					}
				} else {
					// Partial take: the box stack shrinks and a new stack of num_count is created
					// for the player. Example: a box stack of 10 with count 4 leaves 6 in the box
					// and hands over a new entry of 4.
					Master.Use.GIDU(num_temp).amount -= num_count;
					Master.GameData.BoxArrayItem (num_boxitem);
					BoxCarry ();
					string num_new  = Master.GameData.NewItem (2, v3s, v3s, Master.Use.GIDU(num_temp).index, num_count);
					csManager.obj_player.SendMessage ("GetBoxObj", num_new);
				}
				break;
			case CountState.BoxPutIn:
				num_temp1 = 0;
				// Computes how much is available to put into the box. Type 101 uses the pooled
				// lowtype total, and other stacks use their own amount.
				if (Master.Use.GIDU(num_inventhisnum).type == 101) {
					for (int num_i = 0; num_i < Master.Use.CCDH("1").carryitem.Count; num_i++) {
						string this_item = Master.Use.CCDH("1").carryitem [num_i];
						if (Master.Use.GID(this_item).itemtype == 2 && Master.Use.GIDU(this_item).type == 101 && Master.Use.GIDU(this_item).lowtype == Master.Use.GIDU(num_invenchoice).lowtype) {
							num_temp1 += Master.Use.GIDU (this_item).amount;
						}
					}
				} else {
					num_temp1 = Master.Use.GIDU (num_inventhisnum).amount;
				}
				// When the whole amount moves, any weapon slot holding the entry is emptied first.
				// Only the first matching slot of the two is cleared.
				if (num_temp1 == num_count) {
					// 새로 넣을 아이템이 장착중인지 확인 중이면 장착 해제
					for (int num_i = 0; num_i < 2; num_i++) {
						if (Master.Use.CCDH("1").weaponslot [num_i] == num_inventhisnum) {
							csManager.obj_player.SendMessage ("InputWeaponQuickOut", num_i);
							break;
						}
					}
					// Type 101 pools are moved as one new box entry. Every matching carried stack
					// is set to amount 0 and the inventory is rearranged. Example: stacks of 30
					// and 20 with count 50 become one box entry of 50.
					if (Master.Use.GIDU(num_inventhisnum).type == 101)
					{
						for (int num_i = 0; num_i < Master.Use.CCDH("1").carryitem.Count; num_i++) {
							string this_item = Master.Use.CCDH("1").carryitem [num_i];
							if (Master.Use.GID(this_item).itemtype == 2 && Master.Use.GIDU(this_item).type == 101 && Master.Use.GIDU(this_item).lowtype == Master.Use.GIDU(num_invenchoice).lowtype) {
								Master.Use.GIDU (this_item).amount = 0;
							}
						}
						string num_new  = Master.GameData.NewItem (2, v3s, v3s, Master.Use.GIDU(num_inventhisnum).index, num_count);
						Master.GameData.BoxIn (num_boxitem, num_new);
						Master.Use.CCDH("1").ArrayItem ();
						num_invenchoice = Master.Use.CCDH("1").usecostume;
						if (Master.Use.GetBI().inventype == 1) {
							obj_invenactionsub [1].SetActive (false);
						}
					}else {
						// Other stacks move as the same entry id. It leaves the inventory and goes
						// into the box unchanged.
						Master.Use.CCDH("1").LeaveItem (num_inventhisnum);
						Master.Use.CCDH("1").ArrayItem ();
						num_invenchoice = Master.Use.CCDH("1").usecostume;
						Master.GameData.BoxIn (num_boxitem, num_inventhisnum);
						if (Master.Use.GetBI().inventype == 1) {
							obj_invenactionsub [1].SetActive (false);
						}
					}

					// Box capacity check: the inven values of all box entries are summed by
					// itemtype and compared with the box size. If the sum is over size, the last
					// entry after BoxArrayItem is trashed with the false flag and then removed
					// from the box.
					Master.GameData.BoxArrayItem (num_boxitem);
					// 용량이 넉넉한지 확인
					num_temp1 = 0;
					for (int num_i = 0; num_i < Master.Use.GIDA(num_boxitem).carryitem.Count; num_i++) {
						string this_item = Master.Use.GIDA (num_boxitem).carryitem [num_i];
						switch (Master.Use.GID(this_item).itemtype) {
						case 1:
							num_temp1 += Master.Use.GIDW (this_item).inven;
							break;
						case 2:
							num_temp1 += Master.Use.GIDU (this_item).inven;
							break;
						case 3:
							num_temp1 += Master.Use.GIDC (this_item).inven;
							break;
						}
					}
					if (num_temp1 > Master.Use.GIDA(num_boxitem).size) {
						num_temp = Master.Use.GIDA (num_boxitem).carryitem [Master.Use.GIDA (num_boxitem).carryitem.Count - 1];
						switch (Master.Use.GID(num_temp).itemtype) {
						case 1:
							csManager.obj_player.SendMessage ("InputItemTrash", message (num_temp, 1, false));
							break;
						case 2:
							csManager.obj_player.SendMessage ("InputItemTrash", message (num_temp, Master.Use.GIDU(num_temp).amount, false));
							break;
						case 3:
							csManager.obj_player.SendMessage ("InputItemTrash", message (num_temp, 1, false));
							break;
						}
						Master.GameData.BoxLeave (num_boxitem, num_temp);
					}
					BoxCarry ();
				} else {
					// Partial put-in: the carried stack shrinks by num_count, and a new entry of
					// that count goes into the box. The box then gets the same capacity check.
					Master.Use.GIDU(num_inventhisnum).amount -= num_count;
					Master.Use.CCDH("1").ArrayItem ();

					string num_new  = Master.GameData.NewItem (2, v3s, v3s, Master.Use.GIDU(num_inventhisnum).index, num_count);
					Master.GameData.BoxIn (num_boxitem, num_new);
					Master.GameData.BoxArrayItem (num_boxitem);
					// 용량이 넉넉한지 확인
					num_temp1 = 0;
					for (int num_i = 0; num_i < Master.Use.GIDA(num_boxitem).carryitem.Count; num_i++) {
						string this_item = Master.Use.GIDA (num_boxitem).carryitem [num_i];
						switch (Master.Use.GID(this_item).itemtype) {
						case 1:
							num_temp1 += Master.Use.GIDW (this_item).inven;
							break;
						case 2:
							num_temp1 += Master.Use.GIDU (this_item).inven;
							break;
						case 3:
							num_temp1 += Master.Use.GIDC (this_item).inven;
							break;
						}
					}
					if (num_temp1 > Master.Use.GIDA(num_boxitem).size) {
						num_temp = Master.Use.GIDA (num_boxitem).carryitem [Master.Use.GIDA (num_boxitem).carryitem.Count - 1];
						switch (Master.Use.GID(num_temp).itemtype) {
						case 1:
							csManager.obj_player.SendMessage ("InputItemTrash", message (num_temp, 1, false));
							break;
						case 2:
							csManager.obj_player.SendMessage ("InputItemTrash", message (num_temp, Master.Use.GIDU(num_temp).amount, false));
							break;
						case 3:
							csManager.obj_player.SendMessage ("InputItemTrash", message (num_temp, 1, false));
							break;
						}
						Master.GameData.BoxLeave (num_boxitem, num_temp);
					}
					BoxCarry ();
				}
				break;
			// Same flow as BoxPutIn while num_storagestate is 0. Here capacity compares the number
			// of box entries with size instead of summing inven. Storage state 1 does nothing.
			// DefenceListReset runs after each state-0 transfer.
			case CountState.StorageBoxPutIn:
				num_temp1 = 0;
				if (Master.Use.GIDU(num_inventhisnum).type == 101) {
					for (int num_i = 0; num_i < Master.Use.CCDH("1").carryitem.Count; num_i++) {
						string this_item = Master.Use.CCDH("1").carryitem [num_i];
						if (Master.Use.GID(this_item).itemtype == 2 && Master.Use.GIDU(this_item).type == 101 && Master.Use.GIDU(this_item).lowtype == Master.Use.GIDU(num_invenchoice).lowtype) {
							num_temp1 += Master.Use.GIDU (this_item).amount;
						}
					}
				} else {
					num_temp1 = Master.Use.GIDU (num_inventhisnum).amount;
				}

				switch (num_storagestate)
				{
				case 0:
					if (num_temp1 == num_count) {
						for (int num_i = 0; num_i < 2; num_i++) {
							if (Master.Use.CCDH("1").weaponslot [num_i] == num_inventhisnum) {
								csManager.obj_player.SendMessage ("InputWeaponQuickOut", num_i);
								break;
							}
						}
						if (Master.Use.GIDU(num_inventhisnum).type == 101)
						{
							for (int num_i = 0; num_i < Master.Use.CCDH("1").carryitem.Count; num_i++) {
								string this_item = Master.Use.CCDH("1").carryitem [num_i];
								if (Master.Use.GID(this_item).itemtype == 2 && Master.Use.GIDU(this_item).type == 101 && Master.Use.GIDU(this_item).lowtype == Master.Use.GIDU(num_invenchoice).lowtype) {
									Master.Use.GIDU (this_item).amount = 0;
								}
							}
							string num_new  = Master.GameData.NewItem (2, v3s, v3s, Master.Use.GIDU(num_inventhisnum).index, num_count);
							Master.GameData.BoxIn (num_boxitem, num_new);
							Master.Use.CCDH("1").ArrayItem ();
							num_invenchoice = Master.Use.CCDH("1").usecostume;
							if (Master.Use.GetBI().inventype == 1) {
								obj_invenactionsub [1].SetActive (false);
							}
						}else {
							Master.Use.CCDH("1").LeaveItem (num_inventhisnum);
							Master.Use.CCDH("1").ArrayItem ();
							num_invenchoice = Master.Use.CCDH("1").usecostume;
							Master.GameData.BoxIn (num_boxitem, num_inventhisnum);
							if (Master.Use.GetBI().inventype == 1) {
								obj_invenactionsub [1].SetActive (false);
							}
						}

						Master.GameData.BoxArrayItem (num_boxitem);
						// 용량이 넉넉한지 확인
						if (Master.Use.GIDA(num_boxitem).carryitem.Count > Master.Use.GIDA(num_boxitem).size) {
							num_temp = Master.Use.GIDA (num_boxitem).carryitem [Master.Use.GIDA (num_boxitem).carryitem.Count - 1];
							switch (Master.Use.GID(num_temp).itemtype) {
							case 1:
								csManager.obj_player.SendMessage ("InputItemTrash", message (num_temp, 1, false));
								break;
							case 2:
								csManager.obj_player.SendMessage ("InputItemTrash", message (num_temp, Master.Use.GIDU(num_temp).amount, false));
								break;
							case 3:
								csManager.obj_player.SendMessage ("InputItemTrash", message (num_temp, 1, false));
								break;
							}
							Master.GameData.BoxLeave (num_boxitem, num_temp);
						}
						BoxCarry ();
					} else {
						Master.Use.GIDU(num_inventhisnum).amount -= num_count;
						Master.Use.CCDH("1").ArrayItem ();
						string num_new  = Master.GameData.NewItem (2, v3s, v3s, Master.Use.GIDU(num_inventhisnum).index, num_count);
						Master.GameData.BoxIn (num_boxitem, num_new);
						Master.GameData.BoxArrayItem (num_boxitem);
						// 용량이 넉넉한지 확인
						if (Master.Use.GIDA(num_boxitem).carryitem.Count > Master.Use.GIDA(num_boxitem).size) {
							num_temp = Master.Use.GIDA (num_boxitem).carryitem [Master.Use.GIDA (num_boxitem).carryitem.Count - 1];
							switch (Master.Use.GID(num_temp).itemtype) {
							case 1:
								csManager.obj_player.SendMessage ("InputItemTrash", message (num_temp, 1, false));
								break;
							case 2:
								csManager.obj_player.SendMessage ("InputItemTrash", message (num_temp, Master.Use.GIDU(num_temp).amount, false));
								break;
							case 3:
								csManager.obj_player.SendMessage ("InputItemTrash", message (num_temp, 1, false));
								break;
							}
							Master.GameData.BoxLeave (num_boxitem, num_temp);
						}
						BoxCarry ();
					}
					DefenceListReset ();
					break;
				case 1:
					break;
				}
				break;
			// Trashing from a box: a full count drops the box entry itself and resets the box
			// selection. A partial count creates a new entry of num_count, drops it, and reduces
			// the box stack.
			case CountState.BoxTrash:
				num_temp = num_boxitemnum [num_boxchoice];
				if (num_count == Master.Use.GIDU(num_temp).amount) {
					csManager.obj_player.SendMessage ("InputItemTrash", message (num_temp, Master.Use.GIDU(num_temp).amount, false));
					csManager.obj_player.SendMessage ("DropItem");
					Master.GameData.BoxLeave (num_boxitem, num_temp);
					Master.GameData.BoxArrayItem (num_boxitem);
					num_boxchoice = 0;
					if (tr_boxrot != null) {
						tr_boxrot.localEulerAngles = Vector3.zero;
						tr_boxrot = null;
					}
					BoxCarry ();
					BoxCarryInfoEmpty ();
					if (Master.Use.GetBI().inventype == 1) {
						obj_boxactionsub [1].transform.Find ("ActionSub").gameObject.SetActive (false);
					}
				} else {
					string num_new  = Master.GameData.NewItem (2, v3s, v3s, Master.Use.GIDU(num_temp).index, num_count);
					csManager.obj_player.SendMessage ("InputItemTrash", message (num_new, num_count, false));
					csManager.obj_player.SendMessage ("DropItem");
					Master.Use.GIDU(num_temp).amount -= num_count;
					Master.GameData.BoxArrayItem (num_boxitem);
					BoxCarry ();
				}
				break;
			}
			ok_count = false;
			obj_count.SetActive (false);
		}
	}

	/// <summary>
	/// Sets num_count to the largest valid quantity for the current state_count, using the same
	/// rules as PlayerCountView, and then refreshes the digits.
	/// </summary>
	void PlayerCountMax ()
	{
		switch (state_count) {
		case CountState.InvenTrash:
			num_count = Master.Use.GIDU(num_invenchoice).amount;
			if (Master.Use.GID(num_invenchoice).itemtype == 2 && Master.Use.GIDU(num_invenchoice).type == 101) {
				int num_total = 0;
				for (int num_i = 0; num_i < Master.Use.CCDH("1").carryitem.Count; num_i++) {
					string this_item = Master.Use.CCDH("1").carryitem [num_i];
					if (Master.Use.GID(this_item).itemtype == 2 && Master.Use.GIDU(this_item).type == 101 && Master.Use.GIDU(this_item).lowtype == Master.Use.GIDU(num_invenchoice).lowtype) {
						num_total += Master.Use.GIDU (this_item).amount;
					}
				}
				num_count = num_total;
			}
			break;
		case CountState.BoxGet:
			num_count = Master.Use.GIDU(num_boxitemnum [num_boxchoice]).amount;
			break;
		case CountState.BoxPutIn:
		case CountState.StorageBoxPutIn:
			num_count = Master.Use.GIDU(num_invenchoice).amount;
			if (Master.Use.GID(num_invenchoice).itemtype == 2 && Master.Use.GIDU(num_invenchoice).type == 101) {
				int num_total = 0;
				for (int num_i = 0; num_i < Master.Use.CCDH("1").carryitem.Count; num_i++) {
					string this_item = Master.Use.CCDH("1").carryitem [num_i];
					if (Master.Use.GID(this_item).itemtype == 2 && Master.Use.GIDU(this_item).type == 101 && Master.Use.GIDU(this_item).lowtype == Master.Use.GIDU(num_invenchoice).lowtype) {
						num_total += Master.Use.GIDU (this_item).amount;
					}
				}
				num_count = num_total;
			}
			break;
		case CountState.BoxTrash:
			num_count = Master.Use.GIDU(num_boxitemnum [num_boxchoice]).amount;
			break;
		}
		PlayerCountView ();
	}

	void PlayerCountMaxInput ()
	{
		PlayerCountMax ();
		PlayerCountView ();
	}

	void PlayerCountClose ()
	{
		obj_count.SetActive (false);
	}

	/// <summary>
	/// Adds 1, 10 or 50 for button codes 1, 2 and 3. Any other code leaves the count unchanged.
	/// PlayerCountView then caps the result at the real maximum.
	/// </summary>
	void PlayerCountUp (int num_temp)
	{
		switch (num_temp) {
		case 1:
			num_count++;
			break;
		case 2:
			num_count += 10;
			break;
		case 3:
			num_count += 50;
			break;
		}
		if (num_count > 1000) {
			num_count = 999;
		}
		PlayerCountView ();
	}

	/// <summary>
	/// Subtracts by button code and clamps at 0, so the count never goes negative.
	/// </summary>
	void PlayerCountDown (int num_temp)
	{
		switch (num_temp) {
		case 1:
			num_count--;
			break;
		case 2:
			num_count -= 10;
			break;
		case 3:
			num_count -= 100;
			break;
		}
		if (num_count < 0) {
			num_count = 0;
		}
		PlayerCountView ();
	}

	/// <summary>
	/// Recomputes the maximum the same way PlayerCountMax does. If the count exceeds it,
	/// PlayerCountMax sets the count to the maximum, and the digits are drawn by that call instead.
	/// </summary>
	void PlayerCountView ()
	{
		int num_max = 0;
		switch (state_count) {
		case CountState.InvenTrash:
			num_max = Master.Use.GIDU(num_invenchoice).amount;
			if (Master.Use.GID(num_invenchoice).itemtype == 2 && Master.Use.GIDU(num_invenchoice).type == 101) {
				int num_total = 0;
				for (int num_i = 0; num_i < Master.Use.CCDH("1").carryitem.Count; num_i++) {
					string this_item = Master.Use.CCDH("1").carryitem [num_i];
					if (Master.Use.GID(this_item).itemtype == 2 && Master.Use.GIDU(this_item).type == 101 && Master.Use.GIDU(this_item).lowtype == Master.Use.GIDU(num_invenchoice).lowtype) {
						num_total += Master.Use.GIDU (this_item).amount;
					}
				}
				num_max = num_total;
			}
			break;
		case CountState.BoxGet:
			num_max = Master.Use.GIDU(num_boxitemnum [num_boxchoice]).amount;
			break;
		case CountState.BoxPutIn:
		case CountState.StorageBoxPutIn:
			num_max = Master.Use.GIDU(num_invenchoice).amount;
			if (Master.Use.GID(num_invenchoice).itemtype == 2 && Master.Use.GIDU(num_invenchoice).type == 101) {
				int num_total = 0;
				for (int num_i = 0; num_i < Master.Use.CCDH("1").carryitem.Count; num_i++) {
					string this_item = Master.Use.CCDH("1").carryitem [num_i];
					if (Master.Use.GID(this_item).itemtype == 2 && Master.Use.GIDU(this_item).type == 101 && Master.Use.GIDU(this_item).lowtype == Master.Use.GIDU(num_invenchoice).lowtype) {
						num_total += Master.Use.GIDU (this_item).amount;
					}
				}
				num_max = num_total;
			}
			break;
		case CountState.BoxTrash:
			num_max = Master.Use.GIDU(num_boxitemnum [num_boxchoice]).amount;
			break;
		}
		if (num_max < num_count) {
			PlayerCountMax ();
		} else {
			// Shows three digits. Example: num_count 347 shows 3 in lab_count[3], 4 in
			// lab_count[2] and 7 in lab_count[1].
			lab_count [3].text = (num_count / 100).ToString ();
			lab_count [2].text = (num_count % 100 / 10).ToString ();
			lab_count [1].text = (num_count % 10).ToString ();
			// The first label uses color_set[1] for a count above 0 and color_set[4] for 0,
			// matching PlayerCountReset.
			if (num_count > 0) {
				lab_count [0].color = color_set [1];
			} else {
				lab_count [0].color = color_set [4];
			}
		}
	}
}
