/*
 * Runs a five-row paged list panel with two modes chosen by num_storagestate. Mode 0 lists the
 * carried items of the container picked by num_boxitem, and mode 1 lists GetDI().result.
 * DefenceListReset is the single redraw. It drops ids that GID cannot resolve, hands the models
 * shown last time back to csBank, rebuilds up to five rows from the current page start and enables
 * or greys the paging buttons. The paging methods and DefenceItemGet only change the 1-based page
 * starts num_storageitemlistpos or num_defenceitemlistpos and then call DefenceListReset, so each
 * mode keeps its own page position. MousePoint picks the cursor sprite from raycasts and moves the
 * cursor onto the pointer.
 */
using System.Collections.Generic;

using UnityEngine;

public partial class csUI : MonoBehaviour
{
	/// <summary>
	/// Redraws the whole panel from current state and should be called after any change to the
	/// lists, the mode or a page start. Any caller that moves a page start relies on this method to
	/// bring the buttons and rows back in line with it.
	/// </summary>
	private void DefenceListReset ()
	{
		// Ids whose GID lookup is null are gathered first and removed after the loop. Removing
		// them inside the forward index loop would shift later entries down and skip the one after
		// each removal.
		List<string> name_hold = new List<string>();
		int num_temp = 0;
		for (int i=0; i<Master.Use.GIDA(num_boxitem).carryitem.Count; i++) {
			if (Master.Use.GID(Master.Use.GIDA(num_boxitem).carryitem[i]) == null) {
				name_hold.Add(Master.Use.GIDA(num_boxitem).carryitem[i]);
			}
		}
		if (name_hold.Count > 0) {
			for (int i=0; i<name_hold.Count; i++) {
				Master.Use.GIDA(num_boxitem).carryitem.Remove(name_hold[i]);
			}
		}
		// The same buffer is reused to prune the second list the same way, so both lists are
		// cleaned whatever the current mode.
		name_hold.Clear();
		for (int i=0; i<Master.Use.GetDI().result.Count; i++) {
			if (Master.Use.GID(Master.Use.GetDI().result[i]) == null) {
				name_hold.Add(Master.Use.GetDI().result[i]);
			}
		}
		if (name_hold.Count > 0) {
			for (int i=0; i<name_hold.Count; i++) {
				Master.Use.GetDI().result.Remove(name_hold[i]);
			}
		}
		// Sets the title text and which toggle sprite is lit for the mode. A num_storagestate
		// other than 0 or 1 leaves both as they were.
		switch (num_storagestate) {
		case 0:
			obj_defenceitem.transform.Find("Label_Title").GetComponent<UILabel>().text = Master.Use.GetLocal(1149);
			obj_defenceitem.transform.Find("Button_Change/Sprite_Defence").GetComponent<UISprite>().enabled = true;
			obj_defenceitem.transform.Find("Button_Change/Sprite_Storage").GetComponent<UISprite>().enabled = false;
			break;
		case 1:
			obj_defenceitem.transform.Find("Label_Title").GetComponent<UILabel>().text = Master.Use.GetLocal(1162);
			obj_defenceitem.transform.Find("Button_Change/Sprite_Defence").GetComponent<UISprite>().enabled = false;
			obj_defenceitem.transform.Find("Button_Change/Sprite_Storage").GetComponent<UISprite>().enabled = true;
			break;
		}
		// Slots are cleared before new rows are drawn because rows reuse slots 0 to 4. A non-empty
		// name means the slot still holds a model from the last redraw, and that model is the
		// first child of its Obj node. It is returned with mode 1, and the name is then emptied so
		// the same model is never returned twice.
		for (int k=0; k<5; k++) {
			if (name_defenceitemobj[k].Length > 0) {
				csBank.BankInOut(name_defenceitemobj[k], 1, obj_defenceitemlist[k].transform.Find("Obj").GetChild(0).gameObject);
			}
			name_defenceitemobj[k] = string.Empty;
			obj_defenceitemlist[k].transform.Find("Label_Text_1").GetComponent<UILabel>().text = Master.Use.GetLocal(1151);
			obj_defenceitemlist[k].transform.Find("Label_Text_2").GetComponent<UILabel>().text = string.Empty;
			obj_defenceitemlist[k].transform.Find("Label_Text_3").GetComponent<UILabel>().text = string.Empty;
			obj_defenceitemlist[k].transform.Find("Button_Get").gameObject.SetActive(false);
		}
		// num_temp becomes the number of items from the page start to the end of the list. For
		// example, 12 items with page start 8 give 12 - 7 = 5.
		num_temp = 0;
		switch (num_storagestate) {
		case 0:
			num_temp = Master.Use.GIDA(num_boxitem).carryitem.Count;
			num_temp -= (num_storageitemlistpos - 1);
			// Page start 1 means there is nothing above, so both up buttons lose their colliders
			// and take color_set[4]. Otherwise they are clickable and take color_set[1].
			if (num_storageitemlistpos == 1) {
				obj_defenceitem.transform.Find("ListSub/Button_ListUp").GetComponent<BoxCollider>().enabled = false;
				obj_defenceitem.transform.Find("ListSub/Button_ListUp/Sprite_Front").GetComponent<UISprite>().color = color_set[4];
				obj_defenceitem.transform.Find("ListSub/Button_ListUpTen").GetComponent<BoxCollider>().enabled = false;
				obj_defenceitem.transform.Find("ListSub/Button_ListUpTen/Sprite_Front_0").GetComponent<UISprite>().color = color_set[4];
				obj_defenceitem.transform.Find("ListSub/Button_ListUpTen/Sprite_Front_1").GetComponent<UISprite>().color = color_set[4];
			} else {
				obj_defenceitem.transform.Find("ListSub/Button_ListUp").GetComponent<BoxCollider>().enabled = true;
				obj_defenceitem.transform.Find("ListSub/Button_ListUp/Sprite_Front").GetComponent<UISprite>().color = color_set[1];
				obj_defenceitem.transform.Find("ListSub/Button_ListUpTen").GetComponent<BoxCollider>().enabled = true;
				obj_defenceitem.transform.Find("ListSub/Button_ListUpTen/Sprite_Front_0").GetComponent<UISprite>().color = color_set[1];
				obj_defenceitem.transform.Find("ListSub/Button_ListUpTen/Sprite_Front_1").GetComponent<UISprite>().color = color_set[1];
			}
			break;
		case 1:
			num_temp = Master.Use.GetDI().result.Count;
			num_temp -= (num_defenceitemlistpos - 1);
			if (num_defenceitemlistpos == 1) {
				obj_defenceitem.transform.Find("ListSub/Button_ListUp").GetComponent<BoxCollider>().enabled = false;
				obj_defenceitem.transform.Find("ListSub/Button_ListUp/Sprite_Front").GetComponent<UISprite>().color = color_set[4];
				obj_defenceitem.transform.Find("ListSub/Button_ListUpTen").GetComponent<BoxCollider>().enabled = false;
				obj_defenceitem.transform.Find("ListSub/Button_ListUpTen/Sprite_Front_0").GetComponent<UISprite>().color = color_set[4];
				obj_defenceitem.transform.Find("ListSub/Button_ListUpTen/Sprite_Front_1").GetComponent<UISprite>().color = color_set[4];
			} else {
				obj_defenceitem.transform.Find("ListSub/Button_ListUp").GetComponent<BoxCollider>().enabled = true;
				obj_defenceitem.transform.Find("ListSub/Button_ListUp/Sprite_Front").GetComponent<UISprite>().color = color_set[1];
				obj_defenceitem.transform.Find("ListSub/Button_ListUpTen").GetComponent<BoxCollider>().enabled = true;
				obj_defenceitem.transform.Find("ListSub/Button_ListUpTen/Sprite_Front_0").GetComponent<UISprite>().color = color_set[1];
				obj_defenceitem.transform.Find("ListSub/Button_ListUpTen/Sprite_Front_1").GetComponent<UISprite>().color = color_set[1];
			}
			break;
		}
		// The down buttons work only when more than five items lie from the page start onward,
		// that is, when a later start exists. With 12 items, page start 7 leaves 6 (enabled) and
		// page start 8 leaves 5 (disabled).
		if (num_temp <= 5) {
			obj_defenceitem.transform.Find("ListSub/Button_ListDown").GetComponent<BoxCollider>().enabled = false;
			obj_defenceitem.transform.Find("ListSub/Button_ListDown/Sprite_Front").GetComponent<UISprite>().color = color_set[4];
			obj_defenceitem.transform.Find("ListSub/Button_ListDownTen").GetComponent<BoxCollider>().enabled = false;
			obj_defenceitem.transform.Find("ListSub/Button_ListDownTen/Sprite_Front_0").GetComponent<UISprite>().color = color_set[4];
			obj_defenceitem.transform.Find("ListSub/Button_ListDownTen/Sprite_Front_1").GetComponent<UISprite>().color = color_set[4];
		} else {
			obj_defenceitem.transform.Find("ListSub/Button_ListDown").GetComponent<BoxCollider>().enabled = true;
			obj_defenceitem.transform.Find("ListSub/Button_ListDown/Sprite_Front").GetComponent<UISprite>().color = color_set[1];
			obj_defenceitem.transform.Find("ListSub/Button_ListDownTen").GetComponent<BoxCollider>().enabled = true;
			obj_defenceitem.transform.Find("ListSub/Button_ListDownTen/Sprite_Front_0").GetComponent<UISprite>().color = color_set[1];
			obj_defenceitem.transform.Find("ListSub/Button_ListDownTen/Sprite_Front_1").GetComponent<UISprite>().color = color_set[1];
		}
		switch (num_storagestate) {
		case 0:
			// Mode 0 shows the count against a fixed 1000, and mode 1 shows the bare count.
			this.lab_defenceitem_count.text = Master.Use.GIDA (this.num_boxitem).carryitem.Count.ToString () + "/1000";
			break;
		case 1:
			this.lab_defenceitem_count.text = Master.Use.GetDI ().result.Count.ToString ();
			break;
		}
		// Caps the rows at five. If the page start lies past the end, num_temp is zero or negative
		// and no row is drawn.
		if (num_temp > 5) {
			num_temp = 5;
		}
		for (int i=0; i<num_temp; i++) {
			string itemid = string.Empty;
			switch (num_storagestate) {
			case 0:
				// Adding i to the page start minus one turns the 1-based page start into a 0-based
				// list index. Row 0 at page start 8 reads index 7.
				itemid = Master.Use.GIDA (this.num_boxitem).carryitem [i + (num_storageitemlistpos - 1)];
				break;
			case 1:
				itemid = Master.Use.GetDI ().result [i + (num_defenceitemlistpos - 1)];
				break;
			}
			// The bank name is stored for the slot so the next redraw can return this model. The
			// model fetched with mode 2 is parented under the slot's Obj node with unit scale,
			// zero position and zero rotation.
			string bankname = Master.Use.ItemBankName (2, itemid, 2);
			name_defenceitemobj [i] = bankname;
			GameObject wp_obj = csBank.BankInOut (bankname, 2, null);
			wp_obj.transform.SetParent (this.obj_defenceitemlist [i].transform.Find ("Obj"));
			wp_obj.transform.localScale = new Vector3 (1.0f, 1.0f, 1.0f);
			wp_obj.transform.localPosition = new Vector3 (0.0f, 0.0f, 0.0f);
			wp_obj.transform.localEulerAngles = new Vector3 (0.0f, 0.0f, 0.0f);
			// Type 1 takes its name from GIDW. For GIDW type 2, lowtype first hides some
			// attachment children, and then the gm entries 1, 2 and 4 show Reddot, Silencer and
			// Laser again. Lowtypes not listed leave the children as the bank gave them.
			switch (Master.Use.GID (itemid).itemtype) {
			case 1:
                    obj_defenceitemlist[i].transform.Find("Label_Text_1").GetComponent<UILabel>().text = Master.Use.GetLocal(Master.Use.GIDW(itemid).name);
                    switch (Master.Use.GIDW(itemid).type) {
                    case 1:
                        break;
                    case 2:
                        switch (Master.Use.GIDW(itemid).lowtype) {
                                case 4:
                                case 5:
                                    wp_obj.transform.GetChild(0).transform.Find("Reddot").gameObject.SetActive(false);
                                    wp_obj.transform.GetChild(0).transform.Find("Laser").gameObject.SetActive(false);
                                    wp_obj.transform.GetChild(0).transform.Find("Silencer").gameObject.SetActive(false);
                                    break;
                                case 6:
                                    wp_obj.transform.GetChild(0).transform.Find("Reddot").gameObject.SetActive(false);
                                    wp_obj.transform.GetChild(0).transform.Find("Laser").gameObject.SetActive(false);
                                    break;
                                case 7:
                                    wp_obj.transform.GetChild(0).transform.Find("Reddot").gameObject.SetActive(false);
                                    wp_obj.transform.GetChild(0).transform.Find("Laser").gameObject.SetActive(false);
                                    wp_obj.transform.GetChild(0).transform.Find("Silencer").gameObject.SetActive(false);
                                    break;
                                case 8:
                                    wp_obj.transform.GetChild(0).transform.Find("Silencer").gameObject.SetActive(false);
                                    wp_obj.transform.GetChild(0).transform.Find("Laser").gameObject.SetActive(false);
                                    break;
                            case 9:
                                    wp_obj.transform.GetChild(0).transform.Find("Laser").gameObject.SetActive(false);
                                    break;
                        }
                        // This has to come after the lowtype hiding, so that an attachment the
                        // item carries ends up visible even if its lowtype hid it. The gm values 5
                        // and 6 have no visible effect.
                        if (Master.Use.GIDW(itemid).gm.Count != 0) {
                            for (int ln=0; ln<Master.Use.GIDW(itemid).gm.Count; ln++) {
                                switch (Master.Use.GIDW(itemid).gm[ln]) {
                                case 5:
                                    break;
                                case 6:
                                    break;
                                case 1: // Reddot
                                    wp_obj.transform.GetChild(0).transform.Find("Reddot").gameObject.SetActive(true);
                                    break;
                                case 2: //Silencer
                                    wp_obj.transform.GetChild(0).transform.Find("Silencer").gameObject.SetActive(true);
                                    break;
                                case 4:
                                    wp_obj.transform.GetChild(0).transform.Find("Laser").gameObject.SetActive(true);
                                    break;
                                }
                            }
                        }
                            break;
                    }
                    break;
			// Type 2 shows its GIDU name and amount. Type 3 shows only its GIDC name. Any other
			// type leaves the label text cleared by the reset loop.
			case 2:
					obj_defenceitemlist[i].transform.Find("Label_Text_1").GetComponent<UILabel>().text = Master.Use.GetLocal(Master.Use.GIDU(itemid).name);
					obj_defenceitemlist[i].transform.Find("Label_Text_2").GetComponent<UILabel>().text = Master.Use.GIDU (itemid).amount.ToString ();
				break;
			case 3:
                    obj_defenceitemlist[i].transform.Find("Label_Text_1").GetComponent<UILabel>().text = Master.Use.GetLocal(Master.Use.GIDC(itemid).name);
				break;
			}
			// The model and its Get button are turned on only after the row is fully set up.
			wp_obj.SetActive (true);
			obj_defenceitemlist [i].transform.Find ("Button_Get").gameObject.SetActive (true);
			// The Get button's message_num is the 1-based position in the whole list, not in the
			// row. DefenceItemGet receives it and subtracts one. Label_Text_3 shows the same
			// number.
			switch (num_storagestate) {
			case 0:
				obj_defenceitemlist[i].transform.Find ("Button_Get").GetComponent<csButton>().message_num = num_storageitemlistpos + i;
				obj_defenceitemlist[i].transform.Find ("Label_Text_3").GetComponent<UILabel>().text = (num_storageitemlistpos + i).ToString ();
				break;
			case 1:
				obj_defenceitemlist[i].transform.Find ("Button_Get").GetComponent<csButton>().message_num = num_defenceitemlistpos + i;
				obj_defenceitemlist[i].transform.Find ("Label_Text_3").GetComponent<UILabel>().text = (num_defenceitemlistpos + i).ToString ();
				break;
			}
		}
	}//DefenceListReset () End

	/// <summary>
	/// Moves the page up by one. At page start 1 nothing changes and no redraw happens.
	/// </summary>
	private void DefenceItemListUp ()
	{
		switch (num_storagestate) {
		case 0:
			if (num_storageitemlistpos > 1) {
				num_storageitemlistpos -= 1;
				DefenceListReset ();
			}
			break;
		case 1:
			if (num_defenceitemlistpos > 1) {
				num_defenceitemlistpos -= 1;
				DefenceListReset ();
			}
			break;
		}
	}//DefenceItemListUp () End

	/// <summary>
	/// Moves down by one only while more than five items remain from the page start. So a list of
	/// five or more never scrolls to a page that shows fewer than five rows.
	/// </summary>
	private void DefenceItemListDown ()
	{
		int temp = 0;
		switch (num_storagestate) {
		case 0:
			temp = Master.Use.GIDA(num_boxitem).carryitem.Count;
			temp -= (num_storageitemlistpos - 1);
			if (temp > 5) {
				num_storageitemlistpos += 1;
				DefenceListReset ();
			}
			break;
		case 1:
			temp = Master.Use.GetDI().result.Count;
			temp -= (num_defenceitemlistpos - 1);
			if (temp > 5) {
				num_defenceitemlistpos += 1;
				DefenceListReset ();
			}
			break;
		}
	}//DefenceItemListDown () End

	/// <summary>
	/// Moves back five and clamps to 1. For example, page start 3 becomes -2 and then 1. At 1 there
	/// is no change and no redraw.
	/// </summary>
	private void DefenceItemListUpTen ()
	{
		switch (num_storagestate) {
		case 0:
			if (num_storageitemlistpos > 1) {
				num_storageitemlistpos -= 5;
				if (num_storageitemlistpos < 1) {
					num_storageitemlistpos = 1;
				}
				DefenceListReset ();
			}
			break;
		case 1:
			if (num_defenceitemlistpos > 1) {
				num_defenceitemlistpos -= 5;
				if (num_defenceitemlistpos < 1) {
					num_defenceitemlistpos = 1;
				}
				DefenceListReset ();
			}
			break;
		}
	}//DefenceItemListUpTen () End

	/// <summary>
	/// Moves forward five when more than ten remain. Otherwise it moves just far enough for the
	/// last item to fill the fifth row. For example, with 12 items, page start 1 (12 remain) goes
	/// to 6. From 6, 7 remain, so it adds 2 and reaches 8, which shows items 8 to 12.
	/// </summary>
	private void DefenceItemListDownTen ()
	{
		int num_temp = 0;
		switch (num_storagestate) {
		case 0:
			num_temp = Master.Use.GIDA(num_boxitem).carryitem.Count;
			num_temp -= (num_storageitemlistpos - 1);
			if (num_temp > 5) {
				if (num_temp > 10) {
					num_storageitemlistpos += 5;
					DefenceListReset ();
				} else {
					num_storageitemlistpos += (num_temp - 5);
					DefenceListReset ();
				}
			}
			break;
		case 1:
			num_temp = Master.Use.GetDI().result.Count;
			num_temp -= (num_defenceitemlistpos - 1);
			if (num_temp > 5) {
				if (num_temp > 10) {
					num_defenceitemlistpos += 5;
					DefenceListReset ();
				} else {
					num_defenceitemlistpos += (num_temp - 5);
					DefenceListReset ();
				}
			}
			break;
		}
	}//DefenceItemListDownTen () End

	/// <summary>
	/// num_temp is the 1-based position in the whole list taken from a Get button. The id is sent
	/// to the player as GetBoxObj before RemoveAt, because after removal that index points at the
	/// next item.
	/// </summary>
	private void DefenceItemGet (int num_temp)
	{
		int num_ammount = 0;
		int num_remain = 0;
		switch (num_storagestate) {
		case 0:
			csManager.obj_player.SendMessage ("GetBoxObj", Master.Use.GIDA(num_boxitem).carryitem[num_temp - 1]);
			Master.Use.GIDA(num_boxitem).carryitem.RemoveAt(num_temp - 1);
			num_ammount = Master.Use.GIDA(num_boxitem).carryitem.Count;
			// num_remain counts the items from the page start after the removal. If more than five
			// items exist overall but fewer than five remain on the page, the start moves back one
			// so the page stays full. For example, 12 items at page start 8, after taking one,
			// give 11 - 7 = 4, so the start becomes 7 and items 7 to 11 are shown. Five or fewer
			// in total resets the start to 1.
			num_remain = Master.Use.GIDA(num_boxitem).carryitem.Count - (num_storageitemlistpos - 1);
			if (num_ammount > 5) {
				if (num_remain < 5) {
					num_storageitemlistpos -= 1;
				}
			} else if (num_ammount <= 5) {
				num_storageitemlistpos = 1;
			}
			DefenceListReset ();
			break;
		case 1:
			csManager.obj_player.SendMessage ("GetBoxObj", Master.Use.GetDI().result[num_temp - 1]);
			Master.Use.GetDI().result.RemoveAt(num_temp - 1);
			num_ammount = Master.Use.GetDI().result.Count;
			num_remain = Master.Use.GetDI().result.Count - (num_defenceitemlistpos - 1);
			if (num_ammount > 5) {
				if (num_remain < 5) {
					num_defenceitemlistpos -= 1;
				}
			} else if (num_ammount <= 5) {
				num_defenceitemlistpos = 1;
			}
			DefenceListReset ();
			break;
		}
	}//DefenceItemGet () End

	/// <summary>
	/// Only num_state 3 or 102 get the context cursors, and every other state gets Icon_104 with a
	/// top-left pivot. With ok_mental set, the default cursor is forced too. Holding LeftShift
	/// shows Icon_109 and enables no_clickshift, and releasing it disables no_clickshift again.
	/// </summary>
	private void MousePoint (int num_state)
	{
		if (num_state == 3 || num_state == 102) {
			if (ok_mental) {
				spr_mouse.spriteName = "Icon_104";
				spr_mouse.pivot = UIWidget.Pivot.TopLeft;
			} else {
				if (UnityEngine.Input.GetKey (KeyCode.LeftShift)) {
					spr_mouse.spriteName = "Icon_109";
					spr_mouse.pivot = UIWidget.Pivot.Center;
					this.no_clickshift.enabled = true;
				} else {
					this.no_clickshift.enabled = false;
					 RaycastHit hit_map;
					// The scene is checked only when the ray from the UI camera hits a collider on
					// layer 5 that is tagged BACK. When this ray hits nothing, the sprite and
					// pivot keep whatever the last call set.
					if (Physics.Raycast (cam_ui.ScreenPointToRay (Input.mousePosition), out hit_map, 100.0f, 1 << 5)) {
						if (hit_map.collider.CompareTag("BACK")) {
							if (num_state == 3) {
								// Mode 3 casts through the main camera against the layer mask
								// 47360 out to 200 units and takes the first hit that qualifies.
								// RaycastAll does not sort its results, so the first match in
								// array order wins, which may not be the nearest.
								RaycastHit[] hitAll_main = Physics.RaycastAll (cam_main.ScreenPointToRay (Input.mousePosition), 200.0f, 47360);
								bool ok_found = false;
								for (int i=0; i<hitAll_main.Length; i++) {
									// When safeNPC is 0, only a trader in TradeWait (Icon_108), a
									// zombie or an outlaw (Icon_109) give a tag cursor. Otherwise
									// the wider tag set, traders included, all give Icon_109.
									if (Master.Use.GetBI().safeNPC == 0) {
										switch (hitAll_main[i].collider.tag) {
										case "TRADER":
											if (hitAll_main [i].collider.gameObject.GetComponent<csTrader> ().AI_state == csTrader.AIState.TradeWait) {
												spr_mouse.spriteName = "Icon_108";
												ok_found = true;
											}
											break;
										case "ZOMBIE":
										case "OUTLAW":
											spr_mouse.spriteName = "Icon_109";
											ok_found = true;
											break;
										}
									} else {
										switch (hitAll_main[i].collider.tag) {
										case "NOMAL":
										case "TRADER":
										case "SOLDIER":
										case "ZOMBIE":
										case "OUTLAW":
											spr_mouse.spriteName = "Icon_109";
											ok_found = true;
											break;
										}
									}
									if (ok_found) {
										break;
									}
									// The tag test runs first, so a tagged collider wins over its
									// layer. Colliders on layers 12, 13 or 15 give Icon_105.
									if (hitAll_main[i].collider.gameObject.layer == 13) {
										spr_mouse.spriteName = "Icon_105";
										ok_found = true;
										break;
									} else if (hitAll_main [i].collider.gameObject.layer == 12 || hitAll_main [i].collider.gameObject.layer == 15) {
										spr_mouse.spriteName = "Icon_105";
										ok_found = true;
										break;
									}
								}
								// With no qualifying hit, mode 3 falls back to Icon_107. Mode 102
								// always shows Icon_109 over BACK.
								if (!ok_found) {
									spr_mouse.spriteName = "Icon_107";
								}
								spr_mouse.pivot = UIWidget.Pivot.Center;
							} else if (num_state == 102) {
								spr_mouse.spriteName = "Icon_109";
								spr_mouse.pivot = UIWidget.Pivot.Center;
							} else {
								spr_mouse.spriteName = "Icon_104";
								spr_mouse.pivot = UIWidget.Pivot.TopLeft;
							}
						} else {
							spr_mouse.spriteName = "Icon_104";
							spr_mouse.pivot = UIWidget.Pivot.TopLeft;
						}
					}
				}
			}
		} else {
			spr_mouse.spriteName = "Icon_104";
			spr_mouse.pivot = UIWidget.Pivot.TopLeft;
		}
		// Maps the pointer into the cursor's local space. The pointer goes from screen to UI
		// world, has this object's position subtracted and is divided by the Root x scale. For
		// example, a Root scale of 0.5 gives a factor of 2. This runs on every call, whatever
		// branch chose the sprite.
		float size_root = 1 / csManager.obj_uiboss.transform.Find("Root").localScale.x;
		Vector3 pos_mouse = cam_ui.ScreenToWorldPoint (new Vector3 (Input.mousePosition.x, Input.mousePosition.y, 0));
		pos_mouse -= tr_this.position;
		pos_mouse *= size_root;
		tr_mouse.localPosition = new Vector3 (pos_mouse.x, pos_mouse.y, 0);
	}// MousePoint () End

}
