/*
 * Drives the menu screens of the player UI: opening the full menu on a chosen tab, editing four
 * quick-menu slots, and filling the inventory info panel for one item. TotalMenuButtonNum pauses
 * scaled time, resets the menu, opens the player-info or inventory panel and highlights the chosen
 * tab button in the layout that menutype selects. The quick-menu methods edit a local
 * num_quickmenu copy that is loaded from GetBI().quickmenu and written back through SetQuickMenu.
 * CarryInfoUpdate picks the item to describe and calls PlayerInventoryInfoReset before
 * PlayerInventoryInfoGen, so the previous preview object goes back through csBank.BankInOut before
 * a new one is taken out.
 */
using UnityEngine;

public partial class csUI : MonoBehaviour {

	/// <summary>
	/// num_temp is the tab number and also the index into the button arrays; the chosen entry is
	/// used without a null check, so it must name an assigned button between 1 and 30.
	/// </summary>
	private void TotalMenuButtonNum(int num_temp){
		// A timeScale of 0 stops every time-scaled update while the menu is shown.
		Time.timeScale = 0;
		ok_menuchoice = true;
		obj_menuchoice.SetActive(true);
		// The reset and message close run before num_menuchoice changes, so the panels of the
		// earlier tab are cleared first.
		TotalMenuReset();
		PlayerMessageClose();

		num_menuchoice = num_temp;
		switch (num_menuchoice) {
			case 1:
				// The open flag keeps an already open panel from being built a second time.
				if(!ok_playrinfo) {
					PlayerInfoOpen();
				}
				break;
			case 2:
				if(!ok_inven){
					PlayerInventoryOpen();
				}
				// If any of these twelve interaction flags is set, an open journal info panel is
				// hidden and its flag cleared.
				if(ok_box || ok_vending || ok_bench || ok_ammo || ok_bomb || ok_ad || ok_subway || ok_getpro || ok_hacking || ok_secretkey || ok_supply || ok_lockpassword){
					if(ok_journalinfo){
						ok_journalinfo = false;
						obj_journalinfo.SetActive(false);
					}
				}
				break;
		}
		// menutype picks the button layout: 0 uses the small buttons, 1 the big ones; any other
		// value leaves the buttons as they were.
		switch (Master.Use.GetBI().menutype) {
			case 0:
				// Indexes run 1 to 30 inclusive and slot 0 is never read, so the array needs at
				// least 31 entries; each assigned button is hidden, made clickable and given the
				// unselected color_set[3] on both sprites.
				for (int a=1; a<=30; a++){
					if(obj_menuchoicebutton[a] != null){
						obj_menuchoicebutton[a].SetActive(false);
						obj_menuchoicebutton[a].GetComponent<BoxCollider>().enabled = true;
						obj_menuchoicebutton[a].transform.Find("Sprite").GetComponent<UISprite>().color = color_set[3];
						obj_menuchoicebutton[a].transform.Find("Sprite_Front").GetComponent<UISprite>().color = color_set[3];
					}
				}
				// Only the chosen button is shown again, its Sprite in color_set[1] as the
				// selection mark, moved to x = -565.
				obj_menuchoicebutton[num_temp].SetActive(true);
				obj_menuchoicebutton[num_temp].GetComponent<BoxCollider>().enabled = true;
				obj_menuchoicebutton[num_temp].transform.Find("Sprite").GetComponent<UISprite>().color = color_set[1];
				obj_menuchoicebutton[num_temp].transform.Find("Sprite_Front").GetComponent<UISprite>().color = color_set[3];
				obj_menuchoicebutton[num_temp].transform.localPosition = new Vector3(-565, 0, 0);
				// The up and down buttons of the first sub object are hidden in this layout.
				obj_menuchoicesub[0].transform.Find("Button_Up").gameObject.SetActive(false);
				obj_menuchoicesub[0].transform.Find("Button_Down").gameObject.SetActive(false);
				break;
			case 1:
				for (int a=1; a<=30; a++){
					if(obj_menuchoicebutton[a] != null){
						obj_menuchoicebutton[a].SetActive(false);
						obj_menuchoicebutton[a].GetComponent<BoxCollider>().enabled = true;
						obj_menuchoicebutton[a].transform.Find("Sprite").GetComponent<UISprite>().color = color_set[3];
						obj_menuchoicebutton[a].transform.Find("Sprite_Front").GetComponent<UISprite>().color = color_set[3];
					}
					// Both arrays are reset here, so a small button left visible by layout 0 is
					// hidden as well.
					if(obj_menuchoicebuttonbig[a] != null){
						obj_menuchoicebuttonbig[a].SetActive(false);
						obj_menuchoicebuttonbig[a].GetComponent<BoxCollider>().enabled = true;
						obj_menuchoicebuttonbig[a].transform.Find("Sprite").GetComponent<UISprite>().color = color_set[3];
						obj_menuchoicebuttonbig[a].transform.Find("Sprite_Front").GetComponent<UISprite>().color = color_set[3];
					}
				}
				obj_menuchoicebuttonbig[num_temp].SetActive(true);
				obj_menuchoicebuttonbig[num_temp].GetComponent<BoxCollider>().enabled = true;
				obj_menuchoicebuttonbig[num_temp].transform.Find("Sprite").GetComponent<UISprite>().color = color_set[1];
				obj_menuchoicebuttonbig[num_temp].transform.Find("Sprite_Front").GetComponent<UISprite>().color = color_set[3];
				// The big button sits at (-565, 240), and its scale is set back to one.
				obj_menuchoicebuttonbig[num_temp].transform.localPosition = new Vector3(-565, 240, 0);
				obj_menuchoicebuttonbig[num_temp].transform.localScale = Vector3.one;
				break;
		}
	}
	/// <summary>
	/// The coroutine is started by name with argument 30, so only StopCoroutine with the same
	/// string can end it.
	/// </summary>
	private void QuickMenuOpen(){
		ok_quickmenu = true;
		obj_quickmenu.SetActive(true);
		QuickMenuSet();
		StartCoroutine("HelpSubOpen_Co", 30);
	}
	private void QuickMenuSet(){
		// A choice of 0 means no slot is selected; QuickMenuChoiceSet then changes no slot.
		num_quickchoice = 0;
		// Five entries, 0 to 4, are copied, but the buttons use only slots 1 to 4.
		for (int a=0; a<5; a++){
			num_quickmenu[a] = Master.Use.GetBI().quickmenu[a];  
		}
		QuickMenuChoiceButton();
		QuickMenuSetButton();
	}

	/// <summary>
	/// Paints all four slot backgrounds in color_set[3], removing any highlight.
	/// </summary>
	private void QuickMenuChoiceButton(){
		for (int a=1; a<=4; a++){
			obj_quickmenu.transform.Find("Quick_Choice_"+a+"/Sprite").GetComponent<UISprite>().color = color_set[3];
		}
	}
	private void QuickMenuSetButton(){
		for (int a=1; a<=4; a++){
			// Each slot value maps to an icon and size; values 3 to 9 show an icon, and any other
			// value, 0 included, hides the front sprite. For example, a slot holding 4 shows
			// Icon_73 at 75 by 75.
			switch (num_quickmenu[a]) {
				default:
					obj_quickmenu.transform.Find("Quick_Choice_"+a+"/Sprite_Front").GetComponent<UISprite>().enabled = false;
					break;
				case 3:
					obj_quickmenu.transform.Find("Quick_Choice_"+a+"/Sprite_Front").GetComponent<UISprite>().enabled = true;
					obj_quickmenu.transform.Find("Quick_Choice_"+a+"/Sprite_Front").GetComponent<UISprite>().spriteName = "Icon_59";
					obj_quickmenu.transform.Find("Quick_Choice_"+a+"/Sprite_Front").GetComponent<UISprite>().width = 60;
					obj_quickmenu.transform.Find("Quick_Choice_"+a+"/Sprite_Front").GetComponent<UISprite>().height = 60;
					break;
				case 4:
					obj_quickmenu.transform.Find("Quick_Choice_"+a+"/Sprite_Front").GetComponent<UISprite>().enabled = true;
					obj_quickmenu.transform.Find("Quick_Choice_"+a+"/Sprite_Front").GetComponent<UISprite>().spriteName = "Icon_73";
					obj_quickmenu.transform.Find("Quick_Choice_"+a+"/Sprite_Front").GetComponent<UISprite>().width = 75;
					obj_quickmenu.transform.Find("Quick_Choice_"+a+"/Sprite_Front").GetComponent<UISprite>().height = 75;
					break;
				case 5:
					obj_quickmenu.transform.Find("Quick_Choice_"+a+"/Sprite_Front").GetComponent<UISprite>().enabled = true;
					obj_quickmenu.transform.Find("Quick_Choice_"+a+"/Sprite_Front").GetComponent<UISprite>().spriteName = "Icon_58";
					obj_quickmenu.transform.Find("Quick_Choice_"+a+"/Sprite_Front").GetComponent<UISprite>().width = 70;
					obj_quickmenu.transform.Find("Quick_Choice_"+a+"/Sprite_Front").GetComponent<UISprite>().height = 70;
					break;
				case 6:
					obj_quickmenu.transform.Find("Quick_Choice_"+a+"/Sprite_Front").GetComponent<UISprite>().enabled = true;
					obj_quickmenu.transform.Find("Quick_Choice_"+a+"/Sprite_Front").GetComponent<UISprite>().spriteName = "Icon_72";
					obj_quickmenu.transform.Find("Quick_Choice_"+a+"/Sprite_Front").GetComponent<UISprite>().width = 70;
					obj_quickmenu.transform.Find("Quick_Choice_"+a+"/Sprite_Front").GetComponent<UISprite>().height = 70;
					break;
				case 7:
					obj_quickmenu.transform.Find("Quick_Choice_"+a+"/Sprite_Front").GetComponent<UISprite>().enabled = true;
					obj_quickmenu.transform.Find("Quick_Choice_"+a+"/Sprite_Front").GetComponent<UISprite>().spriteName = "Icon_54";
					obj_quickmenu.transform.Find("Quick_Choice_"+a+"/Sprite_Front").GetComponent<UISprite>().width = 70;
					obj_quickmenu.transform.Find("Quick_Choice_"+a+"/Sprite_Front").GetComponent<UISprite>().height = 70;
					break;
				case 8:
					obj_quickmenu.transform.Find("Quick_Choice_"+a+"/Sprite_Front").GetComponent<UISprite>().enabled = true;
					obj_quickmenu.transform.Find("Quick_Choice_"+a+"/Sprite_Front").GetComponent<UISprite>().spriteName = "Icon_60";
					obj_quickmenu.transform.Find("Quick_Choice_"+a+"/Sprite_Front").GetComponent<UISprite>().width = 70;
					obj_quickmenu.transform.Find("Quick_Choice_"+a+"/Sprite_Front").GetComponent<UISprite>().height = 70;
					break;
				case 9:
					obj_quickmenu.transform.Find("Quick_Choice_"+a+"/Sprite_Front").GetComponent<UISprite>().enabled = true;
					obj_quickmenu.transform.Find("Quick_Choice_"+a+"/Sprite_Front").GetComponent<UISprite>().spriteName = "Icon_66";
					obj_quickmenu.transform.Find("Quick_Choice_"+a+"/Sprite_Front").GetComponent<UISprite>().width = 70;
					obj_quickmenu.transform.Find("Quick_Choice_"+a+"/Sprite_Front").GetComponent<UISprite>().height = 70;
					break;
			}
		}
	}
	/// <summary>
	/// Writes the local slot array back to the stored quick menu.
	/// </summary>
	private void QuickMenuOk(){
		Master.Use.GetBI().SetQuickMenu(num_quickmenu);
	}
	/// <summary>
	/// Zeroes all five entries, stores them, then clears the highlight; every slot hits the default
	/// case, so all icons are hidden.
	/// </summary>
	private void QuickMenuReset(){
		for (int a=0; a<5; a++){
			num_quickmenu[a] = 0;
		}
		Master.Use.GetBI().SetQuickMenu(num_quickmenu);
		QuickMenuChoiceButton();
		QuickMenuSetButton();
	}
	/// <summary>
	/// num_temp must be 1 to 4, or Find returns null and the GetComponent call throws a
	/// NullReferenceException.
	/// </summary>
	private void QuickMenuChoice(int num_temp){
		QuickMenuChoiceButton();
		num_quickchoice = num_temp;
		obj_quickmenu.transform.Find("Quick_Choice_"+num_quickchoice+"/Sprite").GetComponent<UISprite>().color = color_set[1];
	}
	/// <summary>
	/// Puts value num_temp in the selected slot after clearing it from the first other slot holding
	/// it, so a value shows in one slot at most. Example: slots 1 to 4 = {3,5,0,0}, slot 3
	/// selected, value 5: slot 2 becomes 0 and slot 3 becomes 5, giving {3,0,5,0}.
	/// </summary>
	private void QuickMenuChoiceSet(int num_temp){
		if (num_quickchoice != 0) {
			for (int a=1; a<=4; a++){
				if(num_quickmenu[a] == num_temp){
					num_quickmenu[a] = 0;
					break;
				}
			}
			// If the selected slot already held num_temp, the loop cleared it and this line puts
			// it back.
			num_quickmenu[num_quickchoice] = num_temp;
			QuickMenuSetButton();
		}
		// The array is stored even when no slot is selected and nothing changed.
		Master.Use.GetBI().SetQuickMenu(num_quickmenu);
	}
	/// <summary>
	/// Reads the stored quick menu, not the local copy, and opens the menu with that entry; an
	/// empty slot passes 0 through.
	/// </summary>
	private void PlayerQuickMenu(int num_temp){
		TotalMenuOpen(Master.Use.GetBI().quickmenu[num_temp]);
	}
	/// <summary>
	/// Compares the cached limit with carrymax of the costume in CCDH("1").usecostume; the GID null
	/// check comes first so GIDC is only read for a known id. On a change the limit is cached and
	/// ItemMax is sent to the player object.
	/// </summary>
	private void CarryMaxUpdate(){
		if (Master.Use.GID(Master.Use.CCDH("1").usecostume) != null && num_inventorymax != Master.Use.GIDC(Master.Use.CCDH("1").usecostume).carrymax) {
			num_inventorymax = Master.Use.GIDC(Master.Use.CCDH("1").usecostume).carrymax;
			csManager.obj_player.SendMessage("ItemMax");
		}
	}
	/// <summary>
	/// num_invenchoice is the selected item id; when it is empty the equipped costume is shown
	/// instead.
	/// </summary>
	private void CarryInfoUpdate(){
		if (num_invenchoice != string.Empty) {
			// The preview is rebuilt only when the shown id differs; for the same id just the text
			// is refreshed, so no new preview object is taken.
			if(num_inventhisnum != num_invenchoice){
				PlayerInventoryInfoReset();
				PlayerInventoryInfoGen(num_invenchoice);
				PlayerInventoryInfoText();
			} else {
				PlayerInventoryInfoText();
			}
		} else {
			if(num_inventhisnum != Master.Use.CCDH("1").usecostume){
				PlayerInventoryInfoReset();
				PlayerInventoryInfoGen(Master.Use.CCDH("1").usecostume);
				PlayerInventoryInfoText();
			} else {
				PlayerInventoryInfoText();
			}
		}
	}
	/// <summary>
	/// Clears both labels, hides the durability and slot sprites and all three action groups and
	/// info panels.
	/// </summary>
	private void PlayerInventoryInfoReset(){
		obj_inveninfo.transform.Find("Label_Text_1").GetComponent<UILabel>().text = string.Empty;
		obj_inveninfo.transform.Find("Label_Text_2").GetComponent<UILabel>().text = string.Empty;
		obj_inveninfo.transform.Find("Sprite_Dura").GetComponent<UISprite>().enabled = false;
		obj_inveninfo.transform.Find("Sprite_Slot").GetComponent<UISprite>().enabled = false;
		for (int a=0; a<3; a++) {
			obj_invenactionbutton[a].SetActive(false);
			obj_inveninfosub[a].SetActive(false);
		}
		// The old preview is handed back under name_inventhisitem, so the two fields must be
		// cleared only after this call; only the first child of Obj is passed.
		if (num_inventhisnum != string.Empty) {
			if(obj_inveninfo.transform.Find("Obj").childCount != 0){
				csBank.BankInOut(name_inventhisitem, 1, obj_inveninfo.transform.Find("Obj").GetChild(0).gameObject);
			}
		}
		num_inventhisnum = string.Empty;
		name_inventhisitem = string.Empty;
	}
	/// <summary>
	/// Must follow PlayerInventoryInfoReset, since it places a new object under Obj without
	/// removing any earlier one.
	/// </summary>
	private void PlayerInventoryInfoGen(string num_invenitem){
		num_inventhisnum = num_invenitem;
		// The bank name is looked up from the id and kept for the hand-back in
		// PlayerInventoryInfoReset.
		name_inventhisitem = Master.Use.ItemBankName(2, num_inventhisnum, 2);

		string temp1 = num_inventhisnum;
		// The object from the bank is parented under Obj with unit scale, zero position and zero
		// rotation.
		GameObject obj_temp = csBank.BankInOut(name_inventhisitem, 2, null);
		obj_temp.transform.SetParent(obj_inveninfo.transform.Find("Obj"));
		obj_temp.transform.localScale = new Vector3(1, 1, 1);
		obj_temp.transform.localPosition = Vector3.zero;
		obj_temp.transform.localEulerAngles = Vector3.zero;

		lab_inveninfoname.color = color_set[3];
		// itemtype picks the data and panel: 1 uses GIDW with panel and action group 0, 2 uses
		// GIDU with group 1, 3 uses GIDC with group 2. Any other value shows no panel and leaves
		// the name text unchanged.
		int temp12 = Master.Use.GID(temp1).itemtype;
		switch (temp12) {
			case 1:
				obj_inveninfosub[0].SetActive(true);
				// Damage shows one decimal, e.g. 12.5~18.0; accuracy is a fraction times 100 with
				// no decimals, so 0.756 shows 76; rof has two decimals followed by local text 153.
				obj_inveninfosub[0].transform.Find("Label_0").GetComponent<UILabel>().text = Master.Use.GIDW(temp1).dammin.ToString("N1")+"~"+Master.Use.GIDW(temp1).dammax.ToString("N1");
				obj_inveninfosub[0].transform.Find("Label_1").GetComponent<UILabel>().text = (Master.Use.GIDW(temp1).accuracy * 100).ToString("N0");
				obj_inveninfosub[0].transform.Find("Label_3").GetComponent<UILabel>().text = Master.Use.GIDW(temp1).rof.ToString("N2")+" "+Master.Use.GetLocal(153);
				obj_invenactionbutton[0].transform.Find("Button_PutIn").gameObject.SetActive(false);
				obj_invenactionbutton[0].transform.Find("Button_Quick_0").gameObject.SetActive(false);
				obj_invenactionbutton[0].transform.Find("Button_Quick_1").gameObject.SetActive(false);
				obj_invenactionbutton[0].transform.Find("Button_Clear").gameObject.SetActive(false);
				obj_invenactionbutton[0].transform.Find("Button_Unload").gameObject.SetActive(false);
				obj_invenactionbutton[0].transform.Find("Button_Trash").gameObject.SetActive(true);
				
				obj_invenactionbutton[0].transform.Find("Button_BenchIn").gameObject.SetActive(false);
				obj_invenactionbutton[0].transform.Find("Button_BenchOut").gameObject.SetActive(false);
				obj_invenactionbutton[0].transform.Find("Button_Disassamble").gameObject.SetActive(false);

				// hm chooses a localized prefix joined to the name with a space; values outside 1
				// to 7 show the bare name.
				switch(Master.Use.GIDW(temp1).hm){
					default:
						lab_inveninfoname.text = Master.Use.GetLocal(Master.Use.GIDW(temp1).name);
						break;
					case 1:
						lab_inveninfoname.text = Master.Use.GetLocal(143)+" "+Master.Use.GetLocal(Master.Use.GIDW(temp1).name);
						break;
					case 2:
						lab_inveninfoname.text = Master.Use.GetLocal(144)+" "+Master.Use.GetLocal(Master.Use.GIDW(temp1).name);
						break;
					case 3:
						lab_inveninfoname.text = Master.Use.GetLocal(145)+" "+Master.Use.GetLocal(Master.Use.GIDW(temp1).name);
						break;
					case 4:
						lab_inveninfoname.text = Master.Use.GetLocal(146)+" "+Master.Use.GetLocal(Master.Use.GIDW(temp1).name);
						break;
					case 5:
						lab_inveninfoname.text = Master.Use.GetLocal(1349)+" "+Master.Use.GetLocal(Master.Use.GIDW(temp1).name);
						break;
					case 6:
						lab_inveninfoname.text = Master.Use.GetLocal(1350)+" "+Master.Use.GetLocal(Master.Use.GIDW(temp1).name);
						break;
					case 7:
						lab_inveninfoname.text = Master.Use.GetLocal(1351)+" "+Master.Use.GetLocal(Master.Use.GIDW(temp1).name);
						break;
				}
				// um picks the name color; other values keep color_set[3] set above.
				switch(Master.Use.GIDW(temp1).um){
					case 0:
						lab_inveninfoname.color = color_set[3];
						break;
					case 1:
						lab_inveninfoname.color = color_set[1];
						break;
					case 2:
						lab_inveninfoname.color = color_set[2];
						break;
					case 3:
						lab_inveninfoname.color = color_set[0];
						break;
				}
				lab_inveninfocustom.text = string.Empty;
				switch(Master.Use.GIDW(temp1).type){
					case 1:
						obj_inveninfosub[0].transform.Find("Label_2").GetComponent<UILabel>().text = string.Empty;
						obj_inveninfosub[0].transform.Find("Label_4").GetComponent<UILabel>().text = Master.Use.GIDW(temp1).us.ToString();
						obj_inveninfosub[0].transform.Find("Label_5").GetComponent<UILabel>().text = Master.Use.GIDW(temp1).weight.ToString("N1")+Master.Use.GetLocal(154);
						obj_inveninfosub[0].transform.Find("Sprite_2").GetComponent<UISprite>().enabled = false;
						obj_inveninfosub[0].transform.Find("Sprite_4").GetComponent<UISprite>().enabled = true;
						break;
					case 2:
						switch(Master.Use.GIDW(temp1).ammo){
							case 1:
								obj_inveninfosub[0].transform.Find("Label_2").GetComponent<UILabel>().text = Master.Use.GetLocal(33);
								break;
							case 2:
								obj_inveninfosub[0].transform.Find("Label_2").GetComponent<UILabel>().text = Master.Use.GetLocal(34);
								break;
							case 3:
								obj_inveninfosub[0].transform.Find("Label_2").GetComponent<UILabel>().text = Master.Use.GetLocal(35);
								break;
							case 4:
								obj_inveninfosub[0].transform.Find("Label_2").GetComponent<UILabel>().text = Master.Use.GetLocal(36);
								break;
							case 5:
								obj_inveninfosub[0].transform.Find("Label_2").GetComponent<UILabel>().text = Master.Use.GetLocal(37);
								break;
						}
						obj_inveninfosub[0].transform.Find("Label_4").GetComponent<UILabel>().text = Master.Use.GIDW(temp1).us.ToString();
						obj_inveninfosub[0].transform.Find("Sprite_2").GetComponent<UISprite>().enabled = true;
						obj_inveninfosub[0].transform.Find("Sprite_4").GetComponent<UISprite>().enabled = true;
						// lowtype hides the attachment parts on the model's first child, and the
						// gm loop below shows the fitted ones again. For example, lowtype 6 hides
						// Reddot and Laser but leaves Silencer as the model has it.
						switch(Master.Use.GIDW(temp1).lowtype){
							case 4:
							case 5:
								obj_temp.transform.GetChild(0).transform.Find("Reddot").gameObject.SetActive(false);
								obj_temp.transform.GetChild(0).transform.Find("Laser").gameObject.SetActive(false);
								obj_temp.transform.GetChild(0).transform.Find("Silencer").gameObject.SetActive(false);
								break;
							case 6:
								obj_temp.transform.GetChild(0).transform.Find("Reddot").gameObject.SetActive(false);
								obj_temp.transform.GetChild(0).transform.Find("Laser").gameObject.SetActive(false);
								break;
							case 7:
								obj_temp.transform.GetChild(0).transform.Find("Reddot").gameObject.SetActive(false);
								obj_temp.transform.GetChild(0).transform.Find("Laser").gameObject.SetActive(false);
								obj_temp.transform.GetChild(0).transform.Find("Silencer").gameObject.SetActive(false);
								break;
							case 8:
								obj_temp.transform.GetChild(0).transform.Find("Silencer").gameObject.SetActive(false);
								obj_temp.transform.GetChild(0).transform.Find("Laser").gameObject.SetActive(false);
								break;
							case 9:
								obj_temp.transform.GetChild(0).transform.Find("Laser").gameObject.SetActive(false);
								break;
						}
						// Each gm entry adds its local text and a space; entries 1, 2 and 4 also
						// show the matching part. For gm {1,4}, Reddot and Laser are shown and the
						// text is local 147, a space, local 150 and a trailing space.
						if(Master.Use.GIDW(temp1).gm.Count != 0){
							string temp2 = string.Empty;
							for (int a=0; a<Master.Use.GIDW(temp1).gm.Count; a++) {
								switch(Master.Use.GIDW(temp1).gm[a]){
									case 1:
										obj_temp.transform.GetChild(0).transform.Find("Reddot").gameObject.SetActive(true);
										temp2 = temp2+Master.Use.GetLocal(147);
										break;
									case 2:
										obj_temp.transform.GetChild(0).transform.Find("Silencer").gameObject.SetActive(true);
										temp2 = temp2+Master.Use.GetLocal(148);
										break;
									case 3:
										temp2 = temp2+Master.Use.GetLocal(149);
										break;
									case 4:
										obj_temp.transform.GetChild(0).transform.Find("Laser").gameObject.SetActive(true);
										temp2 = temp2+Master.Use.GetLocal(150);
										break;
									case 5:
										temp2 = temp2+Master.Use.GetLocal(151);
										break;
									case 6:
										temp2 = temp2+Master.Use.GetLocal(152);
										break;
								}
								temp2 = temp2+" ";
							}
							lab_inveninfocustom.text = temp2;
						}
						break;
				}
				break;
			case 2:
				lab_inveninfoname.text = Master.Use.GetLocal(Master.Use.GIDU(temp1).name);
				lab_inveninfocustom.text = string.Empty;
				obj_inveninfosub[1].SetActive(true);
				obj_inveninfosub[1].transform.Find("Label_0").GetComponent<UILabel>().text = Master.Use.GetLocal(Master.Use.GIDU(temp1).info);
				obj_invenactionbutton[1].transform.Find("Button_PutIn").gameObject.SetActive(false);
				obj_invenactionbutton[1].transform.Find("Button_Quick_0").gameObject.SetActive(false);
				obj_invenactionbutton[1].transform.Find("Button_Quick_1").gameObject.SetActive(false);
				obj_invenactionbutton[1].transform.Find("Button_Clear").gameObject.SetActive(false);
				obj_invenactionbutton[1].transform.Find("Button_Use").gameObject.SetActive(false);
				obj_invenactionbutton[1].transform.Find("Button_Eat").gameObject.SetActive(false);
				obj_invenactionbutton[1].transform.Find("Button_PutInAll").gameObject.SetActive(false);
				obj_invenactionbutton[1].transform.Find("Button_Trash").gameObject.SetActive(false);
				obj_invenactionbutton[1].transform.Find("Button_TrashAll").gameObject.SetActive(false);
				// All nine buttons were hidden first; types 102, 105, 107 and 108 show Use, 103
				// shows Eat, and 101 or any other type shows none.
				switch(Master.Use.GIDU(temp1).type){
					case 101:
						break;
					case 102:
						obj_invenactionbutton[1].transform.Find("Button_Use").gameObject.SetActive(true);
						break;
					case 103:
						obj_invenactionbutton[1].transform.Find("Button_Eat").gameObject.SetActive(true);
						break;
					case 105:
						obj_invenactionbutton[1].transform.Find("Button_Use").gameObject.SetActive(true);
						break;
					case 107:
						obj_invenactionbutton[1].transform.Find("Button_Use").gameObject.SetActive(true);
						break;
					case 108:
						obj_invenactionbutton[1].transform.Find("Button_Use").gameObject.SetActive(true);
						break;
				}
				break;
			case 3:
				// Costume names take prefixes from local 69 to 72 or 1351; other hm values show
				// the bare name.
				switch(Master.Use.GIDC(temp1).hm){
					default:
						lab_inveninfoname.text = Master.Use.GetLocal(Master.Use.GIDC(temp1).name);
						break;
					case 1:
						lab_inveninfoname.text = Master.Use.GetLocal(69)+" "+Master.Use.GetLocal(Master.Use.GIDC(temp1).name);
						break;
					case 2:
						lab_inveninfoname.text = Master.Use.GetLocal(70)+" "+Master.Use.GetLocal(Master.Use.GIDC(temp1).name);
						break;
					case 3:
						lab_inveninfoname.text = Master.Use.GetLocal(71)+" "+Master.Use.GetLocal(Master.Use.GIDC(temp1).name);
						break;
					case 4:
						lab_inveninfoname.text = Master.Use.GetLocal(72)+" "+Master.Use.GetLocal(Master.Use.GIDC(temp1).name);
						break;
					case 5:
						lab_inveninfoname.text = Master.Use.GetLocal(1351)+" "+Master.Use.GetLocal(Master.Use.GIDC(temp1).name);
						break;
				}
				lab_inveninfocustom.text = string.Empty;
				// Costume gm entries only add text; unlike weapons, no model parts change.
				if(Master.Use.GIDC(temp1).gm.Count != 0){
					string temp2 = string.Empty;
					for (int a=0; a<Master.Use.GIDC(temp1).gm.Count; a++) {
						switch(Master.Use.GIDC(temp1).gm[a]){
							case 1:
								temp2 = temp2+Master.Use.GetLocal(74);
								break;
							case 2:
								temp2 = temp2+Master.Use.GetLocal(75);
								break;
							case 3:
								temp2 = temp2+Master.Use.GetLocal(76);
								break;
							case 4:
								temp2 = temp2+Master.Use.GetLocal(77);
								break;
						}
						temp2 = temp2+" ";
					}
					lab_inveninfocustom.text = temp2;
				}
				obj_inveninfosub[2].SetActive(true);
				// Rates are fractions shown times 100 with two decimals and a percent sign, so
				// 0.125 shows 12.50%.
				obj_inveninfosub[2].transform.Find("Label_0").GetComponent<UILabel>().text = (Master.Use.GIDC(temp1).meleereg * 100).ToString("N2")+"%";
				obj_inveninfosub[2].transform.Find("Label_1").GetComponent<UILabel>().text = (Master.Use.GIDC(temp1).bioreg * 100).ToString("N2")+"%";
				obj_inveninfosub[2].transform.Find("Label_2").GetComponent<UILabel>().text = (Master.Use.GIDC(temp1).walkspeedbonus * 100).ToString("N2")+"%";
				obj_inveninfosub[2].transform.Find("Label_3").GetComponent<UILabel>().text = (Master.Use.GIDC(temp1).gunreg * 100).ToString("N2")+"%";
				obj_inveninfosub[2].transform.Find("Label_4").GetComponent<UILabel>().text = Master.Use.GIDC(temp1).carrymax.ToString();
				obj_inveninfosub[2].transform.Find("Label_5").GetComponent<UILabel>().text = Master.Use.GIDC(temp1).weight.ToString("N2")+Master.Use.GetLocal(154);
				// Of these six buttons in group 2, only Trash is shown.
				obj_invenactionbutton[2].transform.Find("Button_PutIn").gameObject.SetActive(false);
				obj_invenactionbutton[2].transform.Find("Button_DressUp").gameObject.SetActive(false);
				obj_invenactionbutton[2].transform.Find("Button_Trash").gameObject.SetActive(true); 
				obj_invenactionbutton[2].transform.Find("Button_BenchIn").gameObject.SetActive(false);
				obj_invenactionbutton[2].transform.Find("Button_BenchOut").gameObject.SetActive(false);
				obj_invenactionbutton[2].transform.Find("Button_Disassamble").gameObject.SetActive(false);
				break;
		}

		// The preview is activated only after all part toggles and panel texts are set.
		obj_temp.SetActive(true);
	}
}
