/*
 * Fills the bench panel for the item id in num_benchthisitem, taking every stat from Master and
 * branching on item type: type 1 reads its record through GIDW and type 3 through GIDC. The same
 * four action groups (repair, disassemble, remodel, improve) are set up in both branches. Each
 * button is enabled by switching its BoxCollider on and colouring its label color_set[1], or
 * disabled with the collider off and color_set[4]. WeaponRemodelCount and ClothRemodelCount are
 * lookup tables giving the required count for remodel and improve. BenchInfo compares that count
 * with the summed amount of matching items the character carries. num_benchthisitem and
 * num_benchchoice must be set before BenchInfo runs, and num_disassamcount is reset to 0 on every
 * rebuild.
 */
using UnityEngine;
using System.Timers;

public partial class csUI : MonoBehaviour
{
	// Bench system
	/// <summary>
	/// Rebuilds the bench panel for num_benchthisitem: a new slot object from the bank is parented
	/// under Obj, then stats, name, modifications, durability and the four action buttons are
	/// filled in by item type. Item types other than 1 and 3 get only the slot, with no text
	/// updated.
	/// </summary>
	void BenchInfo()
	{
		// Every lookup below goes through this local copy, while the worn-item check in the type 3
		// branch compares the field itself.
		string num_id = num_benchthisitem;
		// The bank name is stored in the name_benchthisitem field, and csBank uses it to hand out
		// the slot object.
		name_benchthisitem = Master.Use.ItemBankName(2,num_id,2);
		GameObject obj_itemslot = csBank.BankInOut(name_benchthisitem,2,null);
		// SetParent keeps the world transform by default, so scale, position and rotation are
		// reset afterwards to place the slot exactly at Obj's origin at unit size.
		obj_itemslot.transform.SetParent(tr_benchinfo.Find("Obj"));
		obj_itemslot.transform.localScale = new Vector3(1f,1f,1f);
		obj_itemslot.transform.localPosition = Vector3.zero;
		obj_itemslot.transform.localEulerAngles = Vector3.zero;
		float num_benchrate = 0f;
		// This is the default name colour; the um switch below can override it for type 1, and
		// type 3 always keeps it.
		lab_benchitemname.color = color_set[3];
		switch (Master.Use.GID(num_id).itemtype)
		{
		case 1:
			obj_benchinfosub[0].SetActive(true);
			// Damage is shown as a range with one decimal, e.g. dammin 12.34 and dammax 20 display
			// as "12.3~20.0".
			obj_benchinfosub[0].transform.Find("Label_0").GetComponent<UILabel>().text = Master.Use.GIDW(num_id).dammin.ToString("N1") + "~" + Master.Use.GIDW(num_id).dammax.ToString("N1");
			// Accuracy is stored as a fraction and shown as a whole percent, e.g. 0.856 displays
			// "86".
			obj_benchinfosub[0].transform.Find("Label_1").GetComponent<UILabel>().text = (Master.Use.GIDW(num_id).accuracy * 100f).ToString("N0");
			obj_benchinfosub[0].transform.Find("Label_3").GetComponent<UILabel>().text = Master.Use.GIDW(num_id).rof.ToString("N2") + " " + Master.Use.GetLocal(153);
			// Non-default hm values put a localized prefix and a space before the name; hm 0 or
			// any unlisted value shows the bare name.
			switch (Master.Use.GIDW(num_id).hm)
			{
			default:
				lab_benchitemname.text = Master.Use.GetLocal(Master.Use.GIDW(num_id).name);
				break;
			case 1:
				lab_benchitemname.text = Master.Use.GetLocal(143) + " " + Master.Use.GetLocal(Master.Use.GIDW(num_id).name);
				break;
			case 2:
				lab_benchitemname.text = Master.Use.GetLocal(144) + " " + Master.Use.GetLocal(Master.Use.GIDW(num_id).name);
				break;
			case 3:
				lab_benchitemname.text = Master.Use.GetLocal(145) + " " + Master.Use.GetLocal(Master.Use.GIDW(num_id).name);
				break;
			case 4:
				lab_benchitemname.text = Master.Use.GetLocal(146) + " " + Master.Use.GetLocal(Master.Use.GIDW(num_id).name);
				break;
			case 5:
				lab_benchitemname.text = Master.Use.GetLocal(1349) + " " + Master.Use.GetLocal(Master.Use.GIDW(num_id).name);
				break;
			case 6:
				lab_benchitemname.text = Master.Use.GetLocal(1350) + " " + Master.Use.GetLocal(Master.Use.GIDW(num_id).name);
				break;
			case 7:
				lab_benchitemname.text = Master.Use.GetLocal(1351) + " " + Master.Use.GetLocal(Master.Use.GIDW(num_id).name);
				break;
			}
			// Maps um to a palette entry (0→3, 1→1, 2→2, 3→0); any other value keeps color_set[3]
			// from above.
			switch (Master.Use.GIDW(num_id).um)
			{
			case 0:
				lab_benchitemname.color = color_set[3];
				break;
			case 1:
				lab_benchitemname.color = color_set[1];
				break;
			case 2:
				lab_benchitemname.color = color_set[2];
				break;
			case 3:
				lab_benchitemname.color = color_set[0];
				break;
			}
			// Cleared first so an earlier item's modification list does not stay on screen; only
			// type 2 writes it again.
			lab_benchitemcustom.text = string.Empty;
			// Type 1 blanks Label_2 and hides Sprite_2, while type 2 fills them with ammo data and
			// also adds the loaded ammo to the weight.
			switch (Master.Use.GIDW(num_id).type)
			{
			case 1:
				obj_benchinfosub[0].transform.Find("Label_2").GetComponent<UILabel>().text = string.Empty;
				obj_benchinfosub[0].transform.Find("Label_4").GetComponent<UILabel>().text = Master.Use.GIDW(num_id).us.ToString();
				obj_benchinfosub[0].transform.Find("Label_5").GetComponent<UILabel>().text = Master.Use.GIDW(num_id).weight.ToString("N1") + Master.Use.GetLocal(154);
				obj_benchinfosub[0].transform.Find("Sprite_2").GetComponent<UISprite>().enabled = false;
				obj_benchinfosub[0].transform.Find("Sprite_4").GetComponent<UISprite>().enabled = true;
				break;
			case 2:
				float num_ammoweight = 0f;
				// Ammo weight counts only when maginammo is above 0; otherwise num_ammoweight
				// stays 0 and the plain weight is shown.
				if(Master.Use.GIDW(num_id).maginammo > 0)
				{
					int num_mag = 0;
					// Takes the first UseItemData entry of type 101 whose lowtype equals this
					// weapon's ammo code, scanning keys 1 through Count; if none matches, num_mag
					// stays 0 and entry 0 is read.
					for (int num_i = 1;num_i <= Master.BaseData.UseItemData.Count;num_i++)
					{
						if (Master.BaseData.UseItemData[num_i].type == 101 && Master.BaseData.UseItemData[num_i].lowtype == Master.Use.GIDW(num_id).ammo)
						{
							num_mag = num_i;
							break;
						}
					}
					// Per-round weight is the entry's weight scaled by 0.0001, e.g. weight 100
					// with maginammo 30 adds 100 × 0.0001 × 30 = 0.3.
					num_ammoweight = Master.BaseData.UseItemData[num_mag].weight * 0.0001f * Master.Use.GIDW(num_id).maginammo;
				}
				obj_benchinfosub[0].transform.Find("Label_5").GetComponent<UILabel>().text = (Master.Use.GIDW(num_id).weight + num_ammoweight).ToString("N2") + Master.Use.GetLocal(154);
				// Ammo codes 1 to 5 pick a localized label; any other code leaves Label_2 with
				// whatever text it already had.
				switch (Master.Use.GIDW(num_id).ammo)
				{
				case 1:
					obj_benchinfosub[0].transform.Find("Label_2").GetComponent<UILabel>().text = Master.Use.GetLocal(33);
					break;
				case 2:
					obj_benchinfosub[0].transform.Find("Label_2").GetComponent<UILabel>().text = Master.Use.GetLocal(34);
					break;
				case 3:
					obj_benchinfosub[0].transform.Find("Label_2").GetComponent<UILabel>().text = Master.Use.GetLocal(35);
					break;
				case 4:
					obj_benchinfosub[0].transform.Find("Label_2").GetComponent<UILabel>().text = Master.Use.GetLocal(36);
					break;
				case 5:
					obj_benchinfosub[0].transform.Find("Label_2").GetComponent<UILabel>().text = Master.Use.GetLocal(37);
					break;
				}
				obj_benchinfosub[0].transform.Find("Label_4").GetComponent<UILabel>().text = Master.Use.GIDW(num_id).us.ToString();
				obj_benchinfosub[0].transform.Find("Sprite_2").GetComponent<UISprite>().enabled = true;		
				obj_benchinfosub[0].transform.Find("Sprite_4").GetComponent<UISprite>().enabled = true;
				
				// Hides the attachment children that this lowtype starts without; unlisted
				// lowtypes leave the slot's children as the bank supplied them.
				switch(Master.Use.GIDW(num_id).lowtype)
				{
				case 4:
				case 5:
					obj_itemslot.transform.GetChild(0).transform.Find("Reddot").gameObject.SetActive(false);
					obj_itemslot.transform.GetChild(0).transform.Find("Laser").gameObject.SetActive(false);
					obj_itemslot.transform.GetChild(0).transform.Find("Silencer").gameObject.SetActive(false);
					break;
				case 6:
					obj_itemslot.transform.GetChild(0).transform.Find("Reddot").gameObject.SetActive(false);
					obj_itemslot.transform.GetChild(0).transform.Find("Laser").gameObject.SetActive(false);
					break;
				case 7:
					obj_itemslot.transform.GetChild(0).transform.Find("Reddot").gameObject.SetActive(false);
					obj_itemslot.transform.GetChild(0).transform.Find("Laser").gameObject.SetActive(false);
					obj_itemslot.transform.GetChild(0).transform.Find("Silencer").gameObject.SetActive(false);
					break;
				case 8:
					obj_itemslot.transform.GetChild(0).transform.Find("Silencer").gameObject.SetActive(false);
					obj_itemslot.transform.GetChild(0).transform.Find("Laser").gameObject.SetActive(false);
					break;
				case 9:
					obj_itemslot.transform.GetChild(0).transform.Find("Laser").gameObject.SetActive(false);
					break;
				}
				// Each gm code re-enables its attachment child (1 Reddot, 2 Silencer, 4 Laser) and
				// appends a localized name; codes 3, 5 and 6 add text only, and unknown codes add
				// just the separator space.
				if(Master.Use.GIDW(num_id).gm.Count != 0)
				{
					string str_custom = string.Empty;
					for (int num_i = 0;num_i < Master.Use.GIDW(num_id).gm.Count;num_i++)
					{
						switch (Master.Use.GIDW(num_id).gm[num_i])
						{
						case 1:
							obj_itemslot.transform.GetChild(0).transform.Find("Reddot").gameObject.SetActive(true);
							str_custom += Master.Use.GetLocal(147);
							break;
						case 2:
							obj_itemslot.transform.GetChild(0).transform.Find("Silencer").gameObject.SetActive(true);
							str_custom += Master.Use.GetLocal(148);
							break;
						case 3:
							str_custom += Master.Use.GetLocal(149);
							break;
						case 4:
							obj_itemslot.transform.GetChild(0).transform.Find("Laser").gameObject.SetActive(true);
							str_custom += Master.Use.GetLocal(150);
							break;
						case 5:
							str_custom += Master.Use.GetLocal(151);
							break;
						case 6:
							str_custom += Master.Use.GetLocal(152);
							break;
						}
						// The space separates names, so the finished text always ends with one
						// trailing space.
						str_custom += " ";
					}
					lab_benchitemcustom.text = str_custom;
				}
				break;
			}
			// Both durability values are floored for display, e.g. 845.7 of 1000 shows "845/1000".
			lab_benchitemdura.text = Master.Use.GetLocal(307) + " " + Mathf.FloorToInt(Master.Use.GIDW(num_id).durathis).ToString() + "/" + Mathf.FloorToInt(Master.Use.GIDW(num_id).dura).ToString();
			bool isPossibleR = false;
			int maxdura = 0;
			// Sums the amount of every carried item with itemtype 2 and index 37 across all
			// stacks; isPossibleR becomes true if at least one is found, and maxdura holds the
			// total.
			for (int num_i = 0;num_i < Master.Use.CCDH("1").carryitem.Count;num_i++)
			{
				if (Master.Use.GID(Master.Use.CCDH("1").carryitem[num_i]).itemtype == 2 && Master.Use.GIDU(Master.Use.CCDH("1").carryitem[num_i]).index == 37)
				{
					isPossibleR = true;
					maxdura += Master.Use.GIDU(Master.Use.CCDH("1").carryitem[num_i]).amount;
				}
			}
			// The Weapon child is shown and the Costume child hidden here; the type 3 branch does
			// the reverse for the same panels.
			obj_benchrepair.transform.Find("Obj/Weapon").gameObject.SetActive(true);
			obj_benchrepair.transform.Find("Obj/Costume").gameObject.SetActive(false);
			// Willpower raises the low end and dexterity the high end by 0.5% per point, e.g.
			// willpower 20 gives 600 + 60 = 660 and dexterity 40 gives 1000 + 200 = 1200, shown as
			// "+660 ~ +1200".
			int num_repairmin = Mathf.FloorToInt(600f + 600f * Master.Use.CCDH("1").state_willpower * 0.005f);
			int num_repairmax = Mathf.FloorToInt(1000f + 1000f * Master.Use.CCDH("1").state_dexterity * 0.005f);
			obj_benchrepair.transform.Find("Label_Text").GetComponent<UILabel>().text = "+" + num_repairmin.ToString() + " ~ +" + num_repairmax.ToString();
			obj_benchrepair.transform.Find("Label_Count").GetComponent<UILabel>().enabled = true;
			// The comparison uses floored values, so durathis 999.6 against dura 1000 (999 < 1000)
			// allows repair, but 1000.4 does not.
			if (isPossibleR && Mathf.FloorToInt(Master.Use.GIDW(num_id).durathis) < Mathf.FloorToInt(Master.Use.GIDW(num_id).dura))
			{
				obj_benchrepair.transform.Find("Button_Ok").GetComponent<BoxCollider>().enabled = true;
				obj_benchrepair.transform.Find("Button_Ok/Label").GetComponent<UILabel>().color = color_set[1];
			} else 		{
				obj_benchrepair.transform.Find("Button_Ok").GetComponent<BoxCollider>().enabled = false;
				obj_benchrepair.transform.Find("Button_Ok/Label").GetComponent<UILabel>().color = color_set[4];
			}
			
			obj_benchdisassemble.transform.Find("Obj/Weapon").gameObject.SetActive(true);
			obj_benchdisassemble.transform.Find("Obj/Costume").gameObject.SetActive(false);
			obj_benchdisassemble.transform.Find("Label_Text").GetComponent<UILabel>().enabled = true;
			// One extra part per started 1000 durability, plus one, e.g. durathis 2500 gives
			// ceil(2.5) + 1 = 4 and durathis 0 gives 1.
			int num_disasscount = Mathf.CeilToInt(Master.Use.GIDW(num_id).durathis * 0.001f) + 1;
			obj_benchdisassemble.transform.Find("Label_Count").GetComponent<UILabel>().text = num_disasscount.ToString();
			// For type 1, disassemble is enabled unconditionally.
			obj_benchdisassemble.transform.Find("Button_Ok").GetComponent<BoxCollider>().enabled = true;
			obj_benchdisassemble.transform.Find("Button_Ok/Label").GetComponent<UILabel>().color = color_set[1];
			
			
			num_disassamcount = 0;
			
			// Start at 10%, add 2% per count, subtract 0.1% per dexterity point and up to 5% by
			// remaining durability; e.g. count 3, dexterity 50 and half durability give 0.1 + 0.06
			// − 0.05 − 0.025 = 0.085, shown as "8.50%".
			num_benchrate = 0.1f + Master.Use.GIDW(num_id).count * 0.02f - 0.001f * Master.Use.CCDH("1").state_dexterity - (Master.Use.GIDW(num_id).durathis / Master.Use.GIDW(num_id).dura) * 0.05f;
			// Negative results are clamped so the displayed chance never drops below 0.00%.
			if (num_benchrate < 0)
			{
				num_benchrate = 0;
			}
			// The bracketed hex code and [-] are NGUI label colour markup that tint the percentage
			// and then restore the previous colour.
			lab_benchrepairchance.text = Master.Use.GetLocal(82) + "\n" + "[9e0d0d]" + "(" + (num_benchrate * 100f).ToString("N2") + "%)" + "[-]";
			// Type 1 of the table gives the remodel requirement, checked against the carried total
			// in maxdura.
			int maxremodel = WeaponRemodelCount(1,Master.Use.GIDW(num_id).index);
			obj_benchremodel.transform.Find("Obj/Weapon").gameObject.SetActive(true);
			obj_benchremodel.transform.Find("Obj/Costume").gameObject.SetActive(false);
			obj_benchremodel.transform.Find("Label_Text").GetComponent<UILabel>().text = Master.Use.GetLocal(1331);
			obj_benchremodel.transform.Find("Label_Count").GetComponent<UILabel>().text = maxremodel.ToString();
			// E.g. weapon index 17 needs 2, so two carried stacks of amount 1 enable remodel;
			// unlisted indices need 0, so any matching carried item is enough.
			if (isPossibleR && maxdura >= maxremodel)
			{
				obj_benchremodel.transform.Find("Button_Ok").GetComponent<BoxCollider>().enabled = true;
				obj_benchremodel.transform.Find("Button_Ok/Label").GetComponent<UILabel>().color = color_set[1];
			} else 		{
				obj_benchremodel.transform.Find("Button_Ok").GetComponent<BoxCollider>().enabled = false;
				obj_benchremodel.transform.Find("Button_Ok/Label").GetComponent<UILabel>().color = color_set[4];
			}
			
			// The same table with type 2 gives the improve requirement; indices below 15 need 0
			// here.
			maxremodel = WeaponRemodelCount(2,Master.Use.GIDW(num_id).index);
			obj_benchimprove.transform.Find("Obj/Weapon").gameObject.SetActive(true);
			obj_benchimprove.transform.Find("Obj/Costume").gameObject.SetActive(false);
			obj_benchimprove.transform.Find("Label_Text").GetComponent<UILabel>().text = Master.Use.GetLocal(1332);
			obj_benchimprove.transform.Find("Label_Count").GetComponent<UILabel>().text = maxremodel.ToString();
			if (isPossibleR && maxdura >= maxremodel)
			{
				obj_benchimprove.transform.Find("Button_Ok").GetComponent<BoxCollider>().enabled = true;
				obj_benchimprove.transform.Find("Button_Ok/Label").GetComponent<UILabel>().color = color_set[1];
			} else 		{
				obj_benchimprove.transform.Find("Button_Ok").GetComponent<BoxCollider>().enabled = false;
				obj_benchimprove.transform.Find("Button_Ok/Label").GetComponent<UILabel>().color = color_set[4];
			}
			// With num_benchchoice 2, ImproveSub is hidden for type 1 and shown for type 2; any
			// other type value leaves it unchanged.
			if (num_benchchoice == 2)
			{
				switch (Master.Use.GID(num_id).itemtype)
				{
				case 1:
					switch (Master.Use.GIDW(num_id).type) {
					case 1:
						obj_bench.transform.Find("ImproveSub").gameObject.SetActive(false);
						break;
					case 2:
						obj_bench.transform.Find("ImproveSub").gameObject.SetActive(true);
						break;
					}
					break;
				case 3:
					obj_bench.transform.Find("ImproveSub").gameObject.SetActive(true);
					break;
				}
			}
			break;
		// Type 3 reads everything through GIDC and uses a different set of localized prefixes and
		// modification names.
		case 3:
			switch (Master.Use.GIDC(num_id).hm)
			{
			default:
				lab_benchitemname.text = Master.Use.GetLocal(Master.Use.GIDC(num_id).name);
				break;
			case 1:
				lab_benchitemname.text = Master.Use.GetLocal(69) + " " + Master.Use.GetLocal(Master.Use.GIDC(num_id).name);
				break;
			case 2:
				lab_benchitemname.text = Master.Use.GetLocal(70) + " " + Master.Use.GetLocal(Master.Use.GIDC(num_id).name);
				break;
			case 3:
				lab_benchitemname.text = Master.Use.GetLocal(71) + " " + Master.Use.GetLocal(Master.Use.GIDC(num_id).name);
				break;
			case 4:
				lab_benchitemname.text = Master.Use.GetLocal(72) + " " + Master.Use.GetLocal(Master.Use.GIDC(num_id).name);
				break;
			case 5:
				lab_benchitemname.text = Master.Use.GetLocal(1351) + " " + Master.Use.GetLocal(Master.Use.GIDC(num_id).name);
				break;
			}
			// Type 3 modifications only produce text; no slot children are toggled.
			lab_benchitemcustom.text = string.Empty;
			if(Master.Use.GIDC(num_id).gm.Count != 0)
			{
				string str_custom = string.Empty;
				for (int num_i = 0;num_i < Master.Use.GIDC(num_id).gm.Count;num_i++)
				{
					switch (Master.Use.GIDC(num_id).gm[num_i])
					{
					case 1:
						str_custom += Master.Use.GetLocal(74);
						break;
					case 2:
						str_custom += Master.Use.GetLocal(75);
						break;
					case 3:
						str_custom += Master.Use.GetLocal(76);
						break;
					case 4:
						str_custom += Master.Use.GetLocal(77);
						break;
					}
					str_custom += " ";
				}
				lab_benchitemcustom.text = str_custom;
			}
			obj_benchinfosub[2].SetActive(true);
			// Stored fractions are shown as percents with two decimals, e.g. 0.125 displays
			// "12.50%".
			obj_benchinfosub[2].transform.Find("Label_0").GetComponent<UILabel>().text = (Master.Use.GIDC(num_id).meleereg * 100f).ToString("N2") + "%";
			obj_benchinfosub[2].transform.Find("Label_1").GetComponent<UILabel>().text = (Master.Use.GIDC(num_id).bioreg * 100f).ToString("N2") + "%";
			obj_benchinfosub[2].transform.Find("Label_2").GetComponent<UILabel>().text = (Master.Use.GIDC(num_id).walkspeedbonus * 100f).ToString("N2") + "%";
			obj_benchinfosub[2].transform.Find("Label_3").GetComponent<UILabel>().text = (Master.Use.GIDC(num_id).gunreg * 100f).ToString("N2") + "%";
			obj_benchinfosub[2].transform.Find("Label_4").GetComponent<UILabel>().text = Master.Use.GIDC(num_id).carrymax.ToString();
			obj_benchinfosub[2].transform.Find("Label_5").GetComponent<UILabel>().text = Master.Use.GIDC(num_id).weight.ToString("N2") + Master.Use.GetLocal(154);
			lab_benchitemdura.text = Master.Use.GetLocal(307) + " " + Mathf.FloorToInt(Master.Use.GIDC(num_id).durathis).ToString() + "/" + Mathf.FloorToInt(Master.Use.GIDC(num_id).dura).ToString();
			// These locals were declared in the type 1 section; all switch sections share one
			// scope, so they are reassigned here. The required carried item index is 38 instead of
			// 37.
			isPossibleR = false;
			maxdura = 0;
			for (int num_i = 0;num_i < Master.Use.CCDH("1").carryitem.Count; num_i++)
			{
				if (Master.Use.GID(Master.Use.CCDH("1").carryitem[num_i]).itemtype == 2 && Master.Use.GIDU(Master.Use.CCDH("1").carryitem[num_i]).index == 38)
				{
					isPossibleR = true;
					maxdura += Master.Use.GIDU(Master.Use.CCDH("1").carryitem[num_i]).amount;
				}
			}
			obj_benchrepair.transform.Find("Obj/Weapon").gameObject.SetActive(false);
			obj_benchrepair.transform.Find("Obj/Costume").gameObject.SetActive(true);
			// Same formula with larger bases, e.g. willpower 20 gives 2000 + 200 = 2200.
			num_repairmin = Mathf.FloorToInt(2000f + 2000f * Master.Use.CCDH("1").state_willpower * 0.005f);
			num_repairmax = Mathf.FloorToInt(3000f + 3000f * Master.Use.CCDH("1").state_dexterity * 0.005f);
			obj_benchrepair.transform.Find("Label_Text").GetComponent<UILabel>().text = "+" + num_repairmin.ToString() + " ~ +" + num_repairmax.ToString();
			obj_benchrepair.transform.Find("Label_Count").GetComponent<UILabel>().enabled = true;
			// Besides carrying index 38 and missing durability, hm 4 blocks repair entirely.
			if (isPossibleR && Mathf.FloorToInt(Master.Use.GIDC(num_id).durathis) < Mathf.FloorToInt(Master.Use.GIDC(num_id).dura) && Master.Use.GIDC(num_id).hm != 4)
			{
				obj_benchrepair.transform.Find("Button_Ok").GetComponent<BoxCollider>().enabled = true;
				obj_benchrepair.transform.Find("Button_Ok/Label").GetComponent<UILabel>().color = color_set[1];
			} else 		{
				obj_benchrepair.transform.Find("Button_Ok").GetComponent<BoxCollider>().enabled = false;
				obj_benchrepair.transform.Find("Button_Ok/Label").GetComponent<UILabel>().color = color_set[4];
			}
			
			obj_benchdisassemble.transform.Find("Obj/Weapon").gameObject.SetActive(false);
			obj_benchdisassemble.transform.Find("Obj/Costume").gameObject.SetActive(true);
			obj_benchdisassemble.transform.Find("Label_Text").GetComponent<UILabel>().enabled = true;
			// Uses a smaller factor than type 1, e.g. durathis 2500 gives ceil(0.5) + 1 = 2.
			num_disasscount = Mathf.CeilToInt(Master.Use.GIDC(num_id).durathis * 0.0002f) + 1;
			obj_benchdisassemble.transform.Find("Label_Count").GetComponent<UILabel>().text = num_disasscount.ToString();
			num_disassamcount = 0;
			// Disassembly is disabled while this item is the character's current usecostume.
			if (num_benchthisitem != Master.Use.CCDH("1").usecostume)
			{
				obj_benchdisassemble.transform.Find("Button_Ok").GetComponent<BoxCollider>().enabled = true;
				obj_benchdisassemble.transform.Find("Button_Ok/Label").GetComponent<UILabel>().color = color_set[1];
			} else {
				obj_benchdisassemble.transform.Find("Button_Ok").GetComponent<BoxCollider>().enabled = false;
				obj_benchdisassemble.transform.Find("Button_Ok/Label").GetComponent<UILabel>().color = color_set[4];
			}
			// For hm 4 no chance is computed, and a fixed localized text replaces it.
			if (Master.Use.GIDC(num_id).hm != 4)
			{
				num_benchrate = 0.1f + Master.Use.GIDC(num_id).count * 0.02f - 0.001f * Master.Use.CCDH("1").state_dexterity - (Master.Use.GIDC(num_id).durathis / Master.Use.GIDC(num_id).dura) * 0.05f;
				if (num_benchrate < 0f)
				{
					num_benchrate = 0f;
				}
				lab_benchrepairchance.text = Master.Use.GetLocal(82) + "\n" + "[9e0d0d]" + "(" + (num_benchrate * 100).ToString("N2") + "%)" + "[-]";	
			} else {
				lab_benchrepairchance.text = Master.Use.GetLocal(79);
			}
			// ClothRemodelCount uses its own index table, and hm 4 again disables both remodel and
			// improve.
			maxremodel = ClothRemodelCount(1,Master.Use.GIDC(num_id).index);
			obj_benchremodel.transform.Find("Obj/Weapon").gameObject.SetActive(false);
			obj_benchremodel.transform.Find("Obj/Costume").gameObject.SetActive(true);
			obj_benchremodel.transform.Find("Label_Text").GetComponent<UILabel>().text = Master.Use.GetLocal(1333);
			obj_benchremodel.transform.Find("Label_Count").GetComponent<UILabel>().text = maxremodel.ToString();
			if (isPossibleR && maxdura >= maxremodel && Master.Use.GIDC(num_id).hm != 4)
			{
				obj_benchremodel.transform.Find("Button_Ok").GetComponent<BoxCollider>().enabled = true;
				obj_benchremodel.transform.Find("Button_Ok/Label").GetComponent<UILabel>().color = color_set[1];
			} else 		{
				obj_benchremodel.transform.Find("Button_Ok").GetComponent<BoxCollider>().enabled = false;
				obj_benchremodel.transform.Find("Button_Ok/Label").GetComponent<UILabel>().color = color_set[4];
			}
			
			maxremodel = ClothRemodelCount(2,Master.Use.GIDC(num_id).index);
			obj_benchimprove.transform.Find("Obj/Weapon").gameObject.SetActive(false);
			obj_benchimprove.transform.Find("Obj/Costume").gameObject.SetActive(true);
			obj_benchimprove.transform.Find("Label_Text").GetComponent<UILabel>().text = Master.Use.GetLocal(1334);
			obj_benchimprove.transform.Find("Label_Count").GetComponent<UILabel>().text = maxremodel.ToString();
			if (isPossibleR && maxdura >= maxremodel && Master.Use.GIDC(num_id).hm != 4)
			{
				obj_benchimprove.transform.Find("Button_Ok").GetComponent<BoxCollider>().enabled = true;
				obj_benchimprove.transform.Find("Button_Ok/Label").GetComponent<UILabel>().color = color_set[1];
			} else 		{
				obj_benchimprove.transform.Find("Button_Ok").GetComponent<BoxCollider>().enabled = false;
				obj_benchimprove.transform.Find("Button_Ok/Label").GetComponent<UILabel>().color = color_set[4];
			}
			
			// For type 3, ImproveSub is shown whenever num_benchchoice is 2.
			if (num_benchchoice == 2)
			{
				obj_bench.transform.Find("ImproveSub").gameObject.SetActive(true);
			}
			break;
		}
		// The slot is activated only after its children and labels are configured; for types other
		// than 1 and 3 it is activated with no other change.
		obj_itemslot.SetActive(true);
	}
	/// <summary>
	/// Maps a weapon index to a pair (maxamount, maxdura) and returns the first for num_type 1 or
	/// the second for 2; e.g. index 20 returns 2 or 3. Unlisted indices leave both at 0.
	/// </summary>
	int WeaponRemodelCount(int num_type, int num_index)
	{
		int maxamount = 0;
		int maxdura = 0;
		
		switch (num_index)
		{
		case 1:case 2:case 3:case 33:
			maxamount = 1;
			maxdura = 0;
			break;
		case 4:case 5:case 6:case 34:case 35:case 38:
			maxamount = 2;
			maxdura = 0;
			break;
		case 7:case 8:case 9:case 10:case 36:case 37:case 44:
			maxamount = 3;
			maxdura = 0;
			break;
		case 11:case 12:case 39:case 40:case 45:
			maxamount = 4;
			maxdura = 0;
			break;
		case 13:case 14:
			maxamount = 4;
			maxdura = 0;
			break;
		// From this group on the second value is non-zero; every earlier group requires 0 for type
		// 2.
		case 15:case 16:
			maxamount = 1;
			maxdura = 2;
			break;
		case 17:case 18:case 19:case 41:
			maxamount = 2;
			maxdura = 2;
			break;
		case 20:case 21:
			maxamount = 2;
			maxdura = 3;
			break;
		case 22:case 23:case 42:
			maxamount = 3;
			maxdura = 3;
			break;
		case 24:case 25:
			maxamount = 3;
			maxdura = 4;
			break;
		case 26:case 27:case 43:
			maxamount = 4;
			maxdura = 4;
			break;
		}
		
		switch (num_type)
		{
		case 1:
			return maxamount;
		case 2:
			return maxdura;
		}
		// Reached only when num_type is neither 1 nor 2.
		return 1;
	}
	/// <summary>
	/// Same shape as WeaponRemodelCount but keyed by cloth index, e.g. index 8 returns 2 for type 1
	/// and 3 for type 2. Unlisted indices give 0, and any other num_type gives 1.
	/// </summary>
	int ClothRemodelCount(int num_type, int num_index)
	{
		int maxamount = 0;
		int maxdura = 0;
		
		switch (num_index)
		{
		case 3:case 4:
			maxamount = 1;
			maxdura = 2;
			break;
		case 9:
			maxamount = 1;
			maxdura = 2;
			break;
		case 10:
			maxamount = 1;
			maxdura = 2;
			break;
		case 11:
			maxamount = 1;
			maxdura = 2;
			break;
		case 15:
			maxamount = 1;
			maxdura = 2;
			break;
		case 7:
			maxamount = 2;
			maxdura = 2;
			break;
		case 28:
			maxamount = 2;
			maxdura = 2;
			break;
		case 29:
			maxamount = 2;
			maxdura = 2;
			break;	 
		case 26:
			maxamount = 2;
			maxdura = 2;
			break;
		case 21:
			maxamount = 1;
			maxdura = 2;
			break;
		case 8:
			maxamount = 2;
			maxdura = 3;
			break;
		case 13:
			maxamount = 2;
			maxdura = 3;
			break;
		case 22:
			maxamount = 2;
			maxdura = 3;
			break;
		case 27:
			maxamount = 2;
			maxdura = 3;
			break;
		case 5:
			maxamount = 3;
			maxdura = 3;
			break;
		case 6:
			maxamount = 3;
			maxdura = 3;
			break;
		case 20:
			maxamount = 3;
			maxdura = 3;
			break;
		case 23:
			maxamount = 3;
			maxdura = 3;
			break;
		case 24:
			maxamount = 3;
			maxdura = 3;
			break;
		case 1:
			maxamount = 3;
			maxdura = 4;
			break;
		case 2:
			maxamount = 3;
			maxdura = 4;
			break;
		case 12:
			maxamount = 3;
			maxdura = 4;
			break;
		case 14:
			maxamount = 3;
			maxdura = 4;
			break;
		case 16:
			maxamount = 3;
			maxdura = 4;
			break;
		case 17:
			maxamount = 3;
			maxdura = 4;
			break;
		case 18:
			maxamount = 3;
			maxdura = 4;
			break;
		case 19:
			maxamount = 3;
			maxdura = 4;
			break;
		case 25:
			maxamount = 4;
			maxdura = 4;
			break;
        case 30:
			maxamount = 4;
			maxdura = 4;
			break;
		}
		
		switch (num_type)
		{
		case 1:
			return maxamount;
		case 2:
			return maxdura;
		}
		return 1;
	}
}
