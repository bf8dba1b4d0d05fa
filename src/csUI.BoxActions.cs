/*
 * Runs the panel for an open box: picking a slot shows that item's model, name, stats and action
 * buttons, and the action handlers use, unload, take or drop items and then redraw. The methods
 * share selection fields: num_boxitem is the open box, num_boxchoice the chosen slot index into
 * num_boxitemnum, and num_boxthisitem and name_boxthisitem the item now on display. BoxItem sets
 * the slot, then calls BoxCarryInfoEmpty, BoxCarryInfo and BoxCarryInfoText in that order: the
 * first hands the old model back to csBank and hides buttons, the second spawns the new model and
 * fills fixed details, and the third fills values and buttons that depend on state. Every branch
 * switches on the item's itemtype 1, 2 or 3 and reads it through GIDW, GIDU or GIDC. Handlers that
 * take an item out of the box reset num_boxchoice to 0, undo tr_boxrot, call BoxCarry and then
 * BoxCarryInfoEmpty.
 */
using Pathfinding;
using UnityEngine;

public partial class csUI : MonoBehaviour
{
	private void BoxItem(int num_box)
	{
		// Resetting num_boxdis to 0 makes BoxCarryInfoText tint the front sprite of button 8 with
		// color_set[1].
		this.num_boxdis = 0;
		// State 2 makes BoxCarryInfoText show buttons 3 and 4. For an itemtype 2 stack whose
		// amount is above 1 it also shows buttons 5 and 7.
		this.num_invenboxstate = 2;
		this.num_boxchoice = num_box;
		// The order matters. BoxCarryInfoEmpty must return the previous model while
		// name_boxthisitem still names it, and BoxCarryInfo then writes the new slot's item into
		// those fields.
		this.BoxCarryInfoEmpty();
		this.BoxCarryInfo();
		this.BoxCarryInfoText();
		this.num_invenchoice = Master.Use.CCDH("1").usecostume;
		// With inventype 1 the box action submenu floats beside the chosen slot, and the inventory
		// submenu is hidden.
		if (Master.Use.GetBI().inventype == 1)
		{
			this.obj_invenactionsub[1].SetActive(false);
			this.obj_boxactionsub[1].transform.Find("ActionSub").gameObject.SetActive(true);
			float num_menux = this.obj_boxitem[this.num_boxchoice].transform.localPosition.x;
			// The x offset moves the menu inward at the ends of rows. Indices 1, 6, 11 and so on
			// shift 38 right, indices 5, 10, 15 and so on shift 38 left, and the rest stay put.
			// For example, slot 6 gives 6 % 5 = 1, so it shifts +38.
			if (this.num_boxchoice % 5 == 1)
			{
				num_menux += 38f;
			}
			else if (this.num_boxchoice % 5 == 0)
			{
				num_menux -= 38f;
			}
			// The x and the y are both read from obj_boxitem, with the ItemSub offset
			// added to the y.
			float num_menuy = this.obj_boxitem[this.num_boxchoice].transform.localPosition.y + this.obj_inven.transform.Find("ItemSub").localPosition.y;
			// Slots up to 10 place the menu 125 below the slot, and later slots place it 125
			// above. For example, slot 3 gives y - 125 and slot 12 gives y + 125.
			if (this.num_boxchoice <= 10)
			{
				num_menuy -= 125f;
			}
			else
			{
				num_menuy += 125f;
			}
			// The z of -200 is set explicitly on the submenu along with its x and y.
			this.obj_boxactionsub[1].transform.Find("ActionSub").localPosition = new Vector3(num_menux, num_menuy, -200f);
		}
		this.PlayerCountClose();
		this.BoxCarry();
	}
	/// <summary>
	/// Hides every box action button and clears the info pane. It returns the displayed model only
	/// when an item was shown, so a second call in a row does nothing to csBank.
	/// </summary>
	private void BoxCarryInfoEmpty()
	{
		this.obj_boxinfo.transform.Find("Label_Text_1").GetComponent<UILabel>().text = string.Empty;
		this.obj_boxinfo.transform.Find("Sprite_Dura").GetComponent<UISprite>().enabled = false;
		// The loop hides buttons 0 to 8, nine in all. The code that follows may turn some of them
		// back on.
		for (int i = 0; i <= 8; i++)
		{
			this.obj_boxactionbutton[i].SetActive(false);
		}
		// Button 6 depends only on whether the open box still holds any entries.
		if (Master.Use.GIDA(this.num_boxitem).carryitem.Count > 0)
		{
			this.obj_boxactionbutton[6].SetActive(true);
		}
		else
		{
			this.obj_boxactionbutton[6].SetActive(false);
		}
		if (this.num_boxthisitem != string.Empty)
		{
			// Mode 1 hands child 0 of the Obj holder back to csBank. This is the model that
			// BoxCarryInfo attached there with mode 2.
			csBank.BankInOut(this.name_boxthisitem, 1, this.obj_boxinfo.transform.Find("Obj").GetChild(0).gameObject);
		}
		for (int j = 0; j < 3; j++)
		{
			this.obj_boxinfosub[j].SetActive(false);
		}
		this.lab_boxinfoname.text = string.Empty;
		this.lab_boxinfocustom.text = string.Empty;
		// After these fields are cleared, BoxCarryInfoText does nothing until BoxCarryInfo sets
		// them again.
		this.num_boxthisitem = string.Empty;
		this.name_boxthisitem = string.Empty;
	}
	/// <summary>
	/// Reads the chosen slot's item id, fetches its model from csBank in mode 2, and fills the
	/// static parts of the pane for that itemtype. It expects BoxCarryInfoEmpty to have cleared the
	/// Obj holder first.
	/// </summary>
	private void BoxCarryInfo()
	{
		this.num_boxthisitem = this.num_boxitemnum[this.num_boxchoice];
		this.name_boxthisitem = Master.Use.ItemBankName(2, this.num_boxthisitem, 2);
		string num_thisitem = this.num_boxthisitem;
		GameObject obj_model = csBank.BankInOut(this.name_boxthisitem, 2, null);
		// Parenting first and then resetting scale, position and rotation lays the model in the
		// holder's own space.
		obj_model.transform.SetParent(this.obj_boxinfo.transform.Find("Obj"));
		obj_model.transform.localScale = new Vector3(1f, 1f, 1f);
		obj_model.transform.localPosition = Vector3.zero;
		obj_model.transform.localEulerAngles = Vector3.zero;
		// These are the defaults for every itemtype. Only itemtype 2 with an amount above 1 turns
		// button 7 back on, and only itemtype 1 recolours the name.
		this.obj_boxactionbutton[7].SetActive(false);
		this.lab_boxinfoname.color = this.color_set[3];
		switch (Master.Use.GID(num_thisitem).itemtype)
		{
		case 1:
			this.obj_boxinfosub[0].SetActive(true);
			// Damage shows with one decimal as "min~max", for example "12.5~18.0". Accuracy is
			// multiplied by 100 and shown with no decimals, so 0.85 shows as "85".
			this.obj_boxinfosub[0].transform.Find("Label_0").GetComponent<UILabel>().text = Master.Use.GIDW(num_thisitem).dammin.ToString("N1") + "~" + Master.Use.GIDW(num_thisitem).dammax.ToString("N1");
			this.obj_boxinfosub[0].transform.Find("Label_1").GetComponent<UILabel>().text = (Master.Use.GIDW(num_thisitem).accuracy * 100f).ToString("N0");
			this.obj_boxinfosub[0].transform.Find("Label_3").GetComponent<UILabel>().text = Master.Use.GIDW(num_thisitem).rof.ToString("N2") + " " + Master.Use.GetLocal(153);
			// hm chooses a localized prefix joined to the name with a space. Values outside 1 to 7
			// show the bare name.
			switch (Master.Use.GIDW(num_thisitem).hm)
			{
			default:
				this.lab_boxinfoname.text = Master.Use.GetLocal(Master.Use.GIDW(num_thisitem).name);
				break;
			case 1:
				this.lab_boxinfoname.text = Master.Use.GetLocal(143) + " " + Master.Use.GetLocal(Master.Use.GIDW(num_thisitem).name);
				break;
			case 2:
				this.lab_boxinfoname.text = Master.Use.GetLocal(144) + " " + Master.Use.GetLocal(Master.Use.GIDW(num_thisitem).name);
				break;
			case 3:
				this.lab_boxinfoname.text = Master.Use.GetLocal(145) + " " + Master.Use.GetLocal(Master.Use.GIDW(num_thisitem).name);
				break;
			case 4:
				this.lab_boxinfoname.text = Master.Use.GetLocal(146) + " " + Master.Use.GetLocal(Master.Use.GIDW(num_thisitem).name);
				break;
			case 5:
				this.lab_boxinfoname.text = Master.Use.GetLocal(1349) + " " + Master.Use.GetLocal(Master.Use.GIDW(num_thisitem).name);
				break;
			case 6:
				this.lab_boxinfoname.text = Master.Use.GetLocal(1350) + " " + Master.Use.GetLocal(Master.Use.GIDW(num_thisitem).name);
				break;
			case 7:
				this.lab_boxinfoname.text = Master.Use.GetLocal(1351) + " " + Master.Use.GetLocal(Master.Use.GIDW(num_thisitem).name);
				break;
			}
			// um maps to a colour index: 0 goes to 3, 1 to 1, 2 to 2 and 3 to 0. Any other value
			// keeps the color_set[3] set above.
			switch (Master.Use.GIDW(num_thisitem).um)
			{
			case 0:
				this.lab_boxinfoname.color = this.color_set[3];
				break;
			case 1:
				this.lab_boxinfoname.color = this.color_set[1];
				break;
			case 2:
				this.lab_boxinfoname.color = this.color_set[2];
				break;
			case 3:
				this.lab_boxinfoname.color = this.color_set[0];
				break;
			}
			this.lab_boxinfocustom.text = string.Empty;
			int type = Master.Use.GIDW(num_thisitem).type;
			// For type 1 this method fills Label_5 with the plain weight. For type 2,
			// BoxCarryInfoText fills Label_5, because that weight includes the loaded rounds.
			// Other types fill neither.
			if (type != 1)
			{
				if (type == 2)
				{
					switch (Master.Use.GIDW(num_thisitem).ammo)
					{
					case 1:
						this.obj_boxinfosub[0].transform.Find("Label_2").GetComponent<UILabel>().text = Master.Use.GetLocal(33);
						break;
					case 2:
						this.obj_boxinfosub[0].transform.Find("Label_2").GetComponent<UILabel>().text = Master.Use.GetLocal(34);
						break;
					case 3:
						this.obj_boxinfosub[0].transform.Find("Label_2").GetComponent<UILabel>().text = Master.Use.GetLocal(35);
						break;
					case 4:
						this.obj_boxinfosub[0].transform.Find("Label_2").GetComponent<UILabel>().text = Master.Use.GetLocal(36);
						break;
					case 5:
						this.obj_boxinfosub[0].transform.Find("Label_2").GetComponent<UILabel>().text = Master.Use.GetLocal(37);
						break;
					}
					this.obj_boxinfosub[0].transform.Find("Label_4").GetComponent<UILabel>().text = Master.Use.GIDW(num_thisitem).us.ToString();
					this.obj_boxinfosub[0].transform.Find("Sprite_2").GetComponent<UISprite>().enabled = true;
					this.obj_boxinfosub[0].transform.Find("Sprite_4").GetComponent<UISprite>().enabled = true;
					// lowtype decides which attachment children start hidden, and the gm loop
					// below re-enables them. For lowtype 6 only Reddot and Laser are hidden, and
					// lowtypes outside 4 to 9 leave the children as the model came.
					switch (Master.Use.GIDW(num_thisitem).lowtype)
					{
					case 4:
					case 5:
						obj_model.transform.GetChild(0).transform.Find("Reddot").gameObject.SetActive(false);
						obj_model.transform.GetChild(0).transform.Find("Laser").gameObject.SetActive(false);
						obj_model.transform.GetChild(0).transform.Find("Silencer").gameObject.SetActive(false);
						break;
					case 6:
						obj_model.transform.GetChild(0).transform.Find("Reddot").gameObject.SetActive(false);
						obj_model.transform.GetChild(0).transform.Find("Laser").gameObject.SetActive(false);
						break;
					case 7:
						obj_model.transform.GetChild(0).transform.Find("Reddot").gameObject.SetActive(false);
						obj_model.transform.GetChild(0).transform.Find("Laser").gameObject.SetActive(false);
						obj_model.transform.GetChild(0).transform.Find("Silencer").gameObject.SetActive(false);
						break;
					case 8:
						obj_model.transform.GetChild(0).transform.Find("Silencer").gameObject.SetActive(false);
						obj_model.transform.GetChild(0).transform.Find("Laser").gameObject.SetActive(false);
						break;
					case 9:
						obj_model.transform.GetChild(0).transform.Find("Laser").gameObject.SetActive(false);
						break;
					}
					// Each gm entry appends its localized text and a space, so the label ends with
					// a space. For example, gm [1, 4] shows Reddot and Laser and yields "X Y ".
					// Entries 3, 5 and 6 only add text, and unknown values add just the space.
					if (Master.Use.GIDW(num_thisitem).gm.Count != 0)
					{
						string str_weaponcustom = string.Empty;
						for (int i = 0; i < Master.Use.GIDW(num_thisitem).gm.Count; i++)
						{
							switch (Master.Use.GIDW(num_thisitem).gm[i])
							{
							case 1:
								obj_model.transform.GetChild(0).transform.Find("Reddot").gameObject.SetActive(true);
								str_weaponcustom += Master.Use.GetLocal(147);
								break;
							case 2:
								obj_model.transform.GetChild(0).transform.Find("Silencer").gameObject.SetActive(true);
								str_weaponcustom += Master.Use.GetLocal(148);
								break;
							case 3:
								str_weaponcustom += Master.Use.GetLocal(149);
								break;
							case 4:
								obj_model.transform.GetChild(0).transform.Find("Laser").gameObject.SetActive(true);
								str_weaponcustom += Master.Use.GetLocal(150);
								break;
							case 5:
								str_weaponcustom += Master.Use.GetLocal(151);
								break;
							case 6:
								str_weaponcustom += Master.Use.GetLocal(152);
								break;
							}
							str_weaponcustom += " ";
						}
						this.lab_boxinfocustom.text = str_weaponcustom;
					}
				}
			}
			else
			{
				this.obj_boxinfosub[0].transform.Find("Label_2").GetComponent<UILabel>().text = string.Empty;
				this.obj_boxinfosub[0].transform.Find("Label_4").GetComponent<UILabel>().text = Master.Use.GIDW(num_thisitem).us.ToString();
				this.obj_boxinfosub[0].transform.Find("Label_5").GetComponent<UILabel>().text = Master.Use.GIDW(num_thisitem).weight.ToString("N1") + Master.Use.GetLocal(154);
				this.obj_boxinfosub[0].transform.Find("Sprite_2").GetComponent<UISprite>().enabled = false;
				this.obj_boxinfosub[0].transform.Find("Sprite_4").GetComponent<UISprite>().enabled = true;
			}
			break;
		case 2:
			this.lab_boxinfoname.text = Master.Use.GetLocal(Master.Use.GIDU(num_thisitem).name);
			this.lab_boxinfocustom.text = string.Empty;
			this.obj_boxinfosub[1].SetActive(true);
			this.obj_boxinfosub[1].transform.Find("Label_0").GetComponent<UILabel>().text = Master.Use.GetLocal(Master.Use.GIDU(num_thisitem).info);
			// Type 102 reveals button 1 and type 103 reveals button 0. Types 101 and 104 to 106,
			// and any others, reveal neither.
			switch (Master.Use.GIDU(num_thisitem).type)
			{
			case 101:
			case 104:
			case 105:
			case 106:
				break;
			case 102:
				this.obj_boxactionbutton[1].SetActive(true);
				break;
			case 103:
				this.obj_boxactionbutton[0].SetActive(true);
				break;
			}
			if (Master.Use.GIDU(num_thisitem).amount > 1)
			{
				this.obj_boxactionbutton[7].SetActive(true);
			}
			else
			{
				this.obj_boxactionbutton[7].SetActive(false);
			}
			break;
		case 3:
			// This uses the same prefix scheme as itemtype 1, with different localized ids. hm
			// values outside 1 to 5 show the bare name.
			switch (Master.Use.GIDC(num_thisitem).hm)
			{
			default:
				this.lab_boxinfoname.text = Master.Use.GetLocal(Master.Use.GIDC(num_thisitem).name);
				break;
			case 1:
				this.lab_boxinfoname.text = Master.Use.GetLocal(69) + " " + Master.Use.GetLocal(Master.Use.GIDC(num_thisitem).name);
				break;
			case 2:
				this.lab_boxinfoname.text = Master.Use.GetLocal(70) + " " + Master.Use.GetLocal(Master.Use.GIDC(num_thisitem).name);
				break;
			case 3:
				this.lab_boxinfoname.text = Master.Use.GetLocal(71) + " " + Master.Use.GetLocal(Master.Use.GIDC(num_thisitem).name);
				break;
			case 4:
				this.lab_boxinfoname.text = Master.Use.GetLocal(72) + " " + Master.Use.GetLocal(Master.Use.GIDC(num_thisitem).name);
				break;
			case 5:
				this.lab_boxinfoname.text = Master.Use.GetLocal(1351) + " " + Master.Use.GetLocal(Master.Use.GIDC(num_thisitem).name);
				break;
			}
			this.lab_boxinfocustom.text = string.Empty;
			if (Master.Use.GIDC(num_thisitem).gm.Count != 0)
			{
				string str_costumecustom = string.Empty;
				for (int j = 0; j < Master.Use.GIDC(num_thisitem).gm.Count; j++)
				{
					switch (Master.Use.GIDC(num_thisitem).gm[j])
					{
					case 1:
						str_costumecustom += Master.Use.GetLocal(74);
						break;
					case 2:
						str_costumecustom += Master.Use.GetLocal(75);
						break;
					case 3:
						str_costumecustom += Master.Use.GetLocal(76);
						break;
					case 4:
						str_costumecustom += Master.Use.GetLocal(77);
						break;
					}
					str_costumecustom += " ";
				}
				this.lab_boxinfocustom.text = str_costumecustom;
			}
			// Ratios are multiplied by 100 and shown with two decimals, so 0.125 shows as
			// "12.50%". BoxCarryInfoText writes these same six labels again.
			this.obj_boxinfosub[2].SetActive(true);
			this.obj_boxinfosub[2].transform.Find("Label_0").GetComponent<UILabel>().text = (Master.Use.GIDC(num_thisitem).meleereg * 100f).ToString("N2") + "%";
			this.obj_boxinfosub[2].transform.Find("Label_1").GetComponent<UILabel>().text = (Master.Use.GIDC(num_thisitem).bioreg * 100f).ToString("N2") + "%";
			this.obj_boxinfosub[2].transform.Find("Label_2").GetComponent<UILabel>().text = (Master.Use.GIDC(num_thisitem).walkspeedbonus * 100f).ToString("N2") + "%";
			this.obj_boxinfosub[2].transform.Find("Label_3").GetComponent<UILabel>().text = (Master.Use.GIDC(num_thisitem).gunreg * 100f).ToString("N2") + "%";
			this.obj_boxinfosub[2].transform.Find("Label_4").GetComponent<UILabel>().text = Master.Use.GIDC(num_thisitem).carrymax.ToString();
			this.obj_boxinfosub[2].transform.Find("Label_5").GetComponent<UILabel>().text = Master.Use.GIDC(num_thisitem).weight.ToString("N2") + Master.Use.GetLocal(154);
			break;
		}
		// The model is activated only after its attachment children have been toggled.
		obj_model.SetActive(true);
	}
	/// <summary>
	/// Fills the parts that change with state or use: the ammo or stack count, weight including
	/// contents, the durability marker, and button visibility. It does nothing when no item is
	/// displayed.
	/// </summary>
	private void BoxCarryInfoText()
	{
		if (this.num_boxthisitem != string.Empty)
		{
			string num_thisitem = this.num_boxthisitem;
			float num_durarate = 0f;
			switch (this.num_invenboxstate)
			{
			case 1:
				this.obj_boxactionbutton[3].SetActive(false);
				this.obj_boxactionbutton[4].SetActive(false);
				break;
			case 2:
				this.obj_boxactionbutton[3].SetActive(true);
				this.obj_boxactionbutton[4].SetActive(true);
				this.obj_boxactionbutton[6].SetActive(true);
				break;
			}
			// Whatever the state switch did, the final visibility of button 6 follows whether the
			// box holds any entries.
			if (Master.Use.GIDA(this.num_boxitem).carryitem.Count > 0)
			{
				this.obj_boxactionbutton[6].SetActive(true);
			}
			else
			{
				this.obj_boxactionbutton[6].SetActive(false);
			}
			switch (Master.Use.GID(num_thisitem).itemtype)
			{
			case 1:
			{
				int type = Master.Use.GIDW(num_thisitem).type;
				if (type != 1)
				{
					if (type == 2)
					{
						// The loaded-round weight comes from the first UseItemData entry,
						// searching from index 1 up to Count, whose type is 101 and whose lowtype
						// equals the weapon's ammo. That weight is multiplied by 0.0001 and by
						// maginammo. For example, weight 200 and 30 rounds give 0.6, and on a 3.2
						// weapon the label shows "3.8".
						float num_magweight = 0f;
						if (Master.Use.GIDW(num_thisitem).maginammo > 0)
						{
							int num_ammoindex = 0;
							for (int i = 1; i <= Master.BaseData.UseItemData.Count; i++)
							{
								if (Master.BaseData.UseItemData[i].type == 101 && Master.BaseData.UseItemData[i].lowtype == Master.Use.GIDW(num_thisitem).ammo)
								{
									num_ammoindex = i;
									break;
								}
							}
							num_magweight = Master.BaseData.UseItemData[num_ammoindex].weight * 0.0001f * (float)Master.Use.GIDW(num_thisitem).maginammo;
						}
						this.obj_boxinfosub[0].transform.Find("Label_5").GetComponent<UILabel>().text = (Master.Use.GIDW(num_thisitem).weight + num_magweight).ToString("N1") + Master.Use.GetLocal(154);
						// The magazine shows as loaded over capacity, for example "12/30". Button
						// 2 is shown only while rounds remain.
						this.obj_boxinfo.transform.Find("Label_Text_1").GetComponent<UILabel>().text = Master.Use.GIDW(num_thisitem).maginammo.ToString() + "/" + Master.Use.GIDW(num_thisitem).mag.ToString();
						if (Master.Use.GIDW(num_thisitem).maginammo > 0)
						{
							this.obj_boxactionbutton[2].SetActive(true);
						}
						else
						{
							this.obj_boxactionbutton[2].SetActive(false);
						}
					}
				}
				// At a ratio of 0.15 or less the durability sprite appears. It is white above
				// 0.0001 and color_set[0] at 0.0001 or less, so a ratio of 0.1 shows white and 0
				// shows color_set[0].
				num_durarate = Master.Use.GIDW(num_thisitem).durathis / Master.Use.GIDW(num_thisitem).dura;
				if (num_durarate <= 0.15f)
				{
					this.obj_boxinfo.transform.Find("Sprite_Dura").GetComponent<UISprite>().enabled = true;
					if (num_durarate <= 0.0001f)
					{
						this.obj_boxinfo.transform.Find("Sprite_Dura").GetComponent<UISprite>().color = this.color_set[0];
					}
					else
					{
						this.obj_boxinfo.transform.Find("Sprite_Dura").GetComponent<UISprite>().color = Color.white;
					}
				}
				else
				{
					this.obj_boxinfo.transform.Find("Sprite_Dura").GetComponent<UISprite>().enabled = false;
				}
				this.obj_boxactionbutton[8].SetActive(true);
				// num_boxdis chooses the tint of button 8: 0 gives color_set[1] and any other
				// value gives color_set[0].
				if (this.num_boxdis == 0)
				{
					this.obj_boxactionbutton[8].transform.Find("Sprite_Front").GetComponent<UISprite>().color = this.color_set[1];
				}
				else
				{
					this.obj_boxactionbutton[8].transform.Find("Sprite_Front").GetComponent<UISprite>().color = this.color_set[0];
				}
				break;
			}
			case 2:
			{
				this.obj_boxinfo.transform.Find("Label_Text_1").GetComponent<UILabel>().text = Master.Use.GIDU(num_thisitem).amount.ToString();
				int type = Master.Use.GIDU(num_thisitem).type;
				// Stack weight is amount times unit weight with two decimals, so 20 × 0.05 shows
				// "1.00". Types 104 and 105 hide the weight, and unlisted types leave Label_5 and
				// Sprite_5 as they were.
				switch (type)
				{
				case 101:
				case 102:
				case 103:
				case 106:
				case 107:
				case 108:
					this.obj_boxinfosub[1].transform.Find("Sprite_5").GetComponent<UISprite>().enabled = true;
					this.obj_boxinfosub[1].transform.Find("Label_5").GetComponent<UILabel>().text = ((float)Master.Use.GIDU(num_thisitem).amount * Master.Use.GIDU(num_thisitem).weight).ToString("N2") + Master.Use.GetLocal(154);
					break;
				case 104:
				case 105:
					this.obj_boxinfosub[1].transform.Find("Sprite_5").GetComponent<UISprite>().enabled = false;
					this.obj_boxinfosub[1].transform.Find("Label_5").GetComponent<UILabel>().text = "";
					break;
				}
				this.obj_boxinfo.transform.Find("Label_Text_1").GetComponent<UILabel>().text = Master.Use.GIDU(num_thisitem).amount.ToString();
				// Buttons 5 and 7 appear only in state 2 and only for stacks larger than one.
				switch (this.num_invenboxstate)
				{
				case 1:
					this.obj_boxactionbutton[5].SetActive(false);
					this.obj_boxactionbutton[7].SetActive(false);
					break;
				case 2:
					if (Master.Use.GIDU(num_thisitem).amount > 1)
					{
						this.obj_boxactionbutton[5].SetActive(true);
						this.obj_boxactionbutton[7].SetActive(true);
					}
					else
					{
						this.obj_boxactionbutton[5].SetActive(false);
						this.obj_boxactionbutton[7].SetActive(false);
					}
					break;
				}
				this.obj_boxactionbutton[8].SetActive(false);
				break;
			}
			case 3:
				this.obj_boxinfosub[2].transform.Find("Label_0").GetComponent<UILabel>().text = (Master.Use.GIDC(num_thisitem).meleereg * 100f).ToString("N2") + "%";
				this.obj_boxinfosub[2].transform.Find("Label_1").GetComponent<UILabel>().text = (Master.Use.GIDC(num_thisitem).bioreg * 100f).ToString("N2") + "%";
				this.obj_boxinfosub[2].transform.Find("Label_2").GetComponent<UILabel>().text = (Master.Use.GIDC(num_thisitem).walkspeedbonus * 100f).ToString("N2") + "%";
				this.obj_boxinfosub[2].transform.Find("Label_3").GetComponent<UILabel>().text = (Master.Use.GIDC(num_thisitem).gunreg * 100f).ToString("N2") + "%";
				this.obj_boxinfosub[2].transform.Find("Label_4").GetComponent<UILabel>().text = Master.Use.GIDC(num_thisitem).carrymax.ToString();
				this.obj_boxinfosub[2].transform.Find("Label_5").GetComponent<UILabel>().text = Master.Use.GIDC(num_thisitem).weight.ToString("N2") + Master.Use.GetLocal(154);
				// The durability and button 8 rules are the same as for itemtype 1.
				num_durarate = Master.Use.GIDC(num_thisitem).durathis / Master.Use.GIDC(num_thisitem).dura;
				if (num_durarate <= 0.15f)
				{
					this.obj_boxinfo.transform.Find("Sprite_Dura").GetComponent<UISprite>().enabled = true;
					if (num_durarate <= 0.0001f)
					{
						this.obj_boxinfo.transform.Find("Sprite_Dura").GetComponent<UISprite>().color = this.color_set[0];
					}
					else
					{
						this.obj_boxinfo.transform.Find("Sprite_Dura").GetComponent<UISprite>().color = Color.white;
					}
				}
				else
				{
					this.obj_boxinfo.transform.Find("Sprite_Dura").GetComponent<UISprite>().enabled = false;
				}
				this.obj_boxactionbutton[8].SetActive(true);
				if (this.num_boxdis == 0)
				{
					this.obj_boxactionbutton[8].transform.Find("Sprite_Front").GetComponent<UISprite>().color = this.color_set[1];
				}
				else
				{
					this.obj_boxactionbutton[8].transform.Find("Sprite_Front").GetComponent<UISprite>().color = this.color_set[0];
				}
				break;
			}
		}
	}
	/// <summary>
	/// The player uses the chosen item through InputUse. ItemCheckSimple then decides what happens
	/// next: if it returns false the item is removed from the box and the selection is cleared, and
	/// otherwise only the slot list is redrawn.
	/// </summary>
	private void BoxUse()
	{
		string num_choiceitem = this.num_boxitemnum[this.num_boxchoice];
		csManager.obj_player.SendMessage("InputUse", num_choiceitem);
		if (!Master.Use.ItemCheckSimple(num_choiceitem))
		{
			// BoxLeave runs before BoxCarry so that the redrawn list no longer contains the used
			// item.
			Master.GameData.BoxLeave(this.num_boxitem, num_choiceitem);
			this.num_boxchoice = 0;
			if (this.tr_boxrot != null)
			{
				this.tr_boxrot.localEulerAngles = Vector3.zero;
				this.tr_boxrot = null;
			}
			this.BoxCarry();
			this.BoxCarryInfoEmpty();
			// The floating submenu is hidden only on the removal path. A partly used item keeps
			// its menu open.
			if (Master.Use.GetBI().inventype == 1)
			{
				this.obj_boxactionsub[1].transform.Find("ActionSub").gameObject.SetActive(false);
				return;
			}
		}
		else
		{
			this.BoxCarry();
		}
	}
	/// <summary>
	/// Empties the chosen weapon's magazine into a new stack in the same box, then redraws. When
	/// maginammo is already 0 it only writes 0 back and refreshes nothing.
	/// </summary>
	private void BoxUnload()
	{
		string num_choiceitem = this.num_boxitemnum[this.num_boxchoice];
		int maginammo = Master.Use.GIDW(num_choiceitem).maginammo;
		// maginammo is zeroed before the new stack exists, and the saved count is used to size
		// that stack.
		Master.Use.GIDW(num_choiceitem).maginammo = 0;
		if (maginammo != 0)
		{
			int num_ammoindex = 0;
			for (int i = 1; i <= Master.BaseData.UseItemData.Count; i++)
			{
				if (Master.BaseData.UseItemData[i].type == 101 && Master.BaseData.UseItemData[i].lowtype == Master.Use.GIDW(num_choiceitem).ammo)
				{
					num_ammoindex = i;
					break;
				}
			}
			// The ammo entry is found by the same search BoxCarryInfoText uses, and NewItem builds
			// a stack of maginammo rounds of it. num_countbefore records the entry count before
			// BoxIn.
			string item = Master.GameData.NewItem(2, this.v3s, this.v3s, num_ammoindex, maginammo);
			int num_countbefore = Master.Use.GIDA(this.num_boxitem).carryitem.Count;
			Master.GameData.BoxIn(this.num_boxitem, item);
			int num_invensum = 0;
			// The loop sums the inven value of every entry, including the new stack, so the total
			// can be checked against the box's capacity.
			for (int j = 0; j < Master.Use.GIDA(this.num_boxitem).carryitem.Count; j++)
			{
				string num_boxentry = Master.Use.GIDA(this.num_boxitem).carryitem[j];
				switch (Master.Use.GID(num_boxentry).itemtype)
				{
				case 1:
					num_invensum += Master.Use.GIDW(num_boxentry).inven;
					break;
				case 2:
					num_invensum += Master.Use.GIDU(num_boxentry).inven;
					break;
				case 3:
					num_invensum += Master.Use.GIDC(num_boxentry).inven;
					break;
				}
			}
			// Most boxes compare the sum with size, but type 153 compares it with the entry count
			// from before the insert. For example, with size 10 and a sum of 11, the last entry in
			// carryitem goes to InputItemTrash with its full amount and is removed from the box.
			if (Master.Use.GIDA(this.num_boxitem).type != 153)
			{
				if (num_invensum > Master.Use.GIDA(this.num_boxitem).size)
				{
					string num_lastitem = Master.Use.GIDA(this.num_boxitem).carryitem[Master.Use.GIDA(this.num_boxitem).carryitem.Count - 1];
					csManager.obj_player.SendMessage("InputItemTrash", this.message(new object[]
					{
						num_lastitem,
						Master.Use.GIDU(num_lastitem).amount,
						false
					}));
					Master.GameData.BoxLeave(this.num_boxitem, num_lastitem);
				}
			}
			else if (num_invensum > num_countbefore)
			{
				string num_lastitem2 = Master.Use.GIDA(this.num_boxitem).carryitem[Master.Use.GIDA(this.num_boxitem).carryitem.Count - 1];
				csManager.obj_player.SendMessage("InputItemTrash", this.message(new object[]
				{
					num_lastitem2,
					Master.Use.GIDU(num_lastitem2).amount,
					false
				}));
				Master.GameData.BoxLeave(this.num_boxitem, num_lastitem2);
			}
			// The refresh also clears button 2 and shows "0/mag", because maginammo is now 0.
			this.BoxCarry();
			this.BoxCarryInfoText();
		}
	}
	/// <summary>
	/// Takes the chosen item out of the box and gives it to the player via GetBoxObj. The pane is
	/// cleared before the player receives the item.
	/// </summary>
	private void BoxGetAll()
	{
		string num_choiceitem = this.num_boxitemnum[this.num_boxchoice];
		Master.GameData.BoxLeave(this.num_boxitem, num_choiceitem);
		this.num_boxchoice = 0;
		if (this.tr_boxrot != null)
		{
			this.tr_boxrot.localEulerAngles = Vector3.zero;
			this.tr_boxrot = null;
		}
		this.BoxCarry();
		this.BoxCarryInfoEmpty();
		csManager.obj_player.SendMessage("GetBoxObj", num_choiceitem);
		if (Master.Use.GetBI().inventype == 1)
		{
			this.obj_boxactionsub[1].transform.Find("ActionSub").gameObject.SetActive(false);
		}
	}
	/// <summary>
	/// Repeatedly removes the first entry and sends it to the player until the box is empty, then
	/// closes the left panel. The body runs before the count check, so at least one entry is
	/// needed.
	/// </summary>
	private void BoxGetAllAll()
	{
		string num_firstitem = string.Empty;
		do
		{
			num_firstitem = Master.Use.GIDA(this.num_boxitem).carryitem[0];
			Master.GameData.BoxLeave(this.num_boxitem, num_firstitem);
			csManager.obj_player.SendMessage("GetBoxObj", num_firstitem);
		}
		while (Master.Use.GIDA(this.num_boxitem).carryitem.Count > 0);
		this.BoxCarry();
		this.BoxCarryInfoEmpty();
		this.LeftClose(true);
	}
	/// <summary>
	/// A stack with more than one unit opens the count dialog in BoxTrash state with a button
	/// sound, and the drop happens later. Anything else drops one unit at once and leaves the box.
	/// </summary>
	private void BoxTrash()
	{
		string num_choiceitem = this.num_boxitemnum[this.num_boxchoice];
		bool ok_askcount = false;
		if (Master.Use.GID(num_choiceitem).itemtype == 2 && Master.Use.GIDU(num_choiceitem).amount > 1)
		{
			ok_askcount = true;
		}
		if (ok_askcount)
		{
			// state_count tells the count dialog which action to finish once the player picks an
			// amount.
			this.state_count = csUI.CountState.BoxTrash;
			this.ok_count = true;
			this.obj_count.SetActive(true);
			this.PlayerCountReset();
			csManager.obj_this.SendMessage("ActiveAudio", this.message(new object[]
			{
				"Button_1",
				csManager.tr_player,
				true,
				false
			}));
		}
		else
		{
			// InputItemTrash is sent before BoxLeave, while the item is still in the box.
			csManager.obj_player.SendMessage("InputItemTrash", this.message(new object[]
			{
				num_choiceitem,
				1,
				false
			}));
			csManager.obj_player.SendMessage("DropItem");
			Master.GameData.BoxLeave(this.num_boxitem, num_choiceitem);
			this.num_boxchoice = 0;
			if (this.tr_boxrot != null)
			{
				this.tr_boxrot.localEulerAngles = Vector3.zero;
				this.tr_boxrot = null;
			}
			this.BoxCarry();
			this.BoxCarryInfoEmpty();
		}
		// The floating submenu is hidden on both the dialog path and the immediate-drop path.
		if (Master.Use.GetBI().inventype == 1)
		{
			this.obj_boxactionsub[1].transform.Find("ActionSub").gameObject.SetActive(false);
		}
	}
	/// <summary>
	/// Drops the whole chosen entry with no count prompt. For itemtype 1 and 3 the amount is 1, and
	/// for itemtype 2 it is the full stack.
	/// </summary>
	private void BoxTrashAll()
	{
		string num_choiceitem = this.num_boxitemnum[this.num_boxchoice];
		switch (Master.Use.GID(num_choiceitem).itemtype)
		{
		case 1:
		case 3:
			csManager.obj_player.SendMessage("InputItemTrash", this.message(new object[]
			{
				num_choiceitem,
				1,
				false
			}));
			break;
		case 2:
			csManager.obj_player.SendMessage("InputItemTrash", this.message(new object[]
			{
				num_choiceitem,
				Master.Use.GIDU(num_choiceitem).amount,
				false
			}));
			break;
		}
		// DropItem and BoxLeave run even for an itemtype outside 1 to 3, where no InputItemTrash
		// was sent.
		csManager.obj_player.SendMessage("DropItem");
		Master.GameData.BoxLeave(this.num_boxitem, num_choiceitem);
		this.num_boxchoice = 0;
		if (this.tr_boxrot != null)
		{
			this.tr_boxrot.localEulerAngles = Vector3.zero;
			this.tr_boxrot = null;
		}
		this.BoxCarry();
		this.BoxCarryInfoEmpty();
		if (Master.Use.GetBI().inventype == 1)
		{
			this.obj_boxactionsub[1].transform.Find("ActionSub").gameObject.SetActive(false);
		}
	}
}
