/*
 * Builds and shows a random barter offer between the trading character chosen by num_tradenum and
 * the character with key "1". TradeProposalActive spends one of the trader's proposal charges and
 * clears both display slots with TradeReset. It then asks TradeProposal to fill num_tradethisitem
 * and num_tradethisitemamout: slot 0 with an item from the trader's inventory, slot 1 with an item
 * from key "1"'s inventory. Finally it renders each slot with TradeGen. TradeGen takes a model
 * from csBank and parents it under the slot's "Obj" node, and TradeReset hands that node's first
 * child back to csBank, so resetting a slot before generating it again keeps one model per slot.
 */
using UnityEngine;
using System.Collections.Generic;

public partial class csUI: MonoBehaviour{

//**交易**//
	
void TradeProposal(){
	int q_range = 10;
	do{
		// list_x takes candidates matching the trader's tradestate and list_xx takes the other
		// candidates; items of types not listed go into neither. Tradestate mapping: 1 and 2 for
		// weapon types 1 and 2, 3 for 101, 4 for 102/105/108, 5 for 103 (not lowtype 23)/106/107,
		// 6 for 104, 7 for 103 with lowtype 23, and 8 for type-50 costumes.
		List<string> list_x = new List<string>();
		List<string> list_xx = new List<string>();
		
		for(int i=0;i<Master.Use.CCDH("1").carryitem.Count;i++){//對方
			string name_work = Master.Use.CCDH("1").carryitem[i];
			switch(Master.Use.GID(name_work).itemtype){
				case 1:
					switch(Master.Use.GIDW(name_work).type){
						case 1:
							if(Master.Use.CCDH(num_tradenum).tradestate==1) list_x.Add(name_work);
							else list_xx.Add(name_work);
							break;
						case 2:
							if(Master.Use.CCDH(num_tradenum).tradestate==2) list_x.Add(name_work);
							else list_xx.Add(name_work);
							break;
					}
					break;
				case 2:
					switch(Master.Use.GIDU(name_work).type){
						case 101:
							// Type 101 stacks with an amount of zero or less are skipped; continue
							// here moves to the next inventory item, not just out of the switch.
							if(Master.Use.GIDU(name_work).amount <=0)continue;
							if(Master.Use.CCDH(num_tradenum).tradestate==3) list_x.Add(name_work);
							else list_xx.Add(name_work);
							break;
						case 102:
							if(Master.Use.CCDH(num_tradenum).tradestate==4) list_x.Add(name_work);
							else list_xx.Add(name_work);
							break;
						case 103:
							if(Master.Use.GIDU(name_work).lowtype == 23){//HP_C
								if(Master.Use.CCDH(num_tradenum).tradestate==7) list_x.Add(name_work);
								else list_xx.Add(name_work);
							}else{
								if(Master.Use.CCDH(num_tradenum).tradestate==5) list_x.Add(name_work);
								else list_xx.Add(name_work);
							}
							break;
						case 104:
							if(Master.Use.CCDH(num_tradenum).tradestate==6) list_x.Add(name_work);
							else list_xx.Add(name_work);
							break;
						case 105:
							if(Master.Use.CCDH(num_tradenum).tradestate==4) list_x.Add(name_work);
							else list_xx.Add(name_work);
							break;
						case 106:
							if(Master.Use.CCDH(num_tradenum).tradestate==5) list_x.Add(name_work);
							else list_xx.Add(name_work);
							break;
						case 107:
							if(Master.Use.CCDH(num_tradenum).tradestate==5) list_x.Add(name_work);
							else list_xx.Add(name_work);
							break;
						case 108:
							if(Master.Use.CCDH(num_tradenum).tradestate==4) list_x.Add(name_work);
							else list_xx.Add(name_work);
							break;
					}
					break;
				case 3:
					if(Master.Use.GIDC(name_work).type == 50){
						// The costume key "1" is currently wearing is never asked for.
						if(Master.Use.CCDH("1").usecostume==name_work)continue;
						if(Master.Use.CCDH(num_tradenum).tradestate==8) list_x.Add(name_work);
						else list_xx.Add(name_work);
					}
					break;
			}
			
		}
		
		string item_need = string.Empty;
		int needgold = 0;
		int needamout = 1;
		bool isbonus = false;
		// Matching items win over the rest, and isbonus records this. When isbonus is false, the
		// balancing below doubles the value of each offered unit or halves the value of the asked
		// stack, so a non-matching request buys less.
		if(list_x.Count>0){
			isbonus = true;
			item_need = list_x[UnityEngine.Random.Range(0,list_x.Count)];
		}else if(list_xx.Count>0){
			item_need = list_xx[UnityEngine.Random.Range(0,list_xx.Count)];
		}
		
		
		// With no candidate in either list, nothing is written and this attempt leaves slot 0
		// empty.
		if(item_need != string.Empty){
			// Weapons and costumes are valued at price times current durability, truncated to int.
			// A consumable is valued as the whole stack (unit price times amount), and needamout
			// starts at the full amount.
			switch(Master.Use.GID(item_need).itemtype){
				case 1:
					needgold = (int)(Master.Use.GIDW(item_need).price * Master.Use.GIDW(item_need).durathis);
					break;
				case 2:
					needgold = Master.Use.GIDU(item_need).price * Master.Use.GIDU(item_need).amount;
					needamout = Master.Use.GIDU(item_need).amount;
					break;
				case 3:
					needgold = (int)(Master.Use.GIDC(item_need).price * Master.Use.GIDC(item_need).durathis);
					break;
			}
			
			
			
			
			
			// list_y gathers the trader's own items in its tradestate category, skipping whatever
			// sits in its first two weapon slots. It is used only to remove those items from the
			// offer pool below.
			List<string> list_y = new List<string>();
			for(int i=0;i<Master.Use.CCDH(num_tradenum).carryitem.Count;i++){//自己
				string name_work = Master.Use.CCDH(num_tradenum).carryitem[i];
				switch(Master.Use.GID(name_work).itemtype){
					case 1:
						if(Master.Use.CCDH(num_tradenum).weaponslot[0]== name_work || Master.Use.CCDH(num_tradenum).weaponslot[1]== name_work)continue;
						switch(Master.Use.GIDW(name_work).type){
							case 1:
								if(Master.Use.CCDH(num_tradenum).tradestate!=1)continue;
								list_y.Add(name_work);break;
							case 2:
								if(Master.Use.CCDH(num_tradenum).tradestate!=2)continue;
								list_y.Add(name_work);break;
						}break;
					case 2:
						switch(Master.Use.GIDU(name_work).type){
							case 101:
								if(Master.Use.CCDH(num_tradenum).tradestate!=3)continue;
								list_y.Add(name_work);break;
							case 102:
								if(Master.Use.CCDH(num_tradenum).tradestate!=4)continue;
								list_y.Add(name_work);break;
							case 103:
								if(Master.Use.GIDU(name_work).lowtype == 23){//HP_C
									if(Master.Use.CCDH(num_tradenum).tradestate!=7)continue;
									list_y.Add(name_work);
								}else{
									if(Master.Use.CCDH(num_tradenum).tradestate!=5)continue;
									list_y.Add(name_work);
								}
								break;
							case 104:
								if(Master.Use.CCDH(num_tradenum).tradestate!=6)continue;
								list_y.Add(name_work);break;
							case 105:
								if(Master.Use.CCDH(num_tradenum).tradestate!=4)continue;
								list_y.Add(name_work);break;
							case 106:
								if(Master.Use.CCDH(num_tradenum).tradestate!=5)continue;
								list_y.Add(name_work);break;
							case 107:
								if(Master.Use.CCDH(num_tradenum).tradestate!=5)continue;
								list_y.Add(name_work);break;
							case 108:
								if(Master.Use.CCDH(num_tradenum).tradestate!=4)continue;
								list_y.Add(name_work);break;
						}break;
					case 3:
						if(Master.Use.GIDC(name_work).type == 50){
							if(Master.Use.CCDH(num_tradenum).tradestate!=8)continue;
							list_y.Add(name_work);
						}
						break;
				}
			}
			
			// list_x2 is the trader's offer pool: its items minus list_y, minus any item with the
			// same item type and index as item_need, minus type-3 weapons. Items in the weapon
			// slots never enter list_y, so this loop does not remove them.
			List<string> list_x2 = new List<string>();
			for(int i=0;i<Master.Use.CCDH(num_tradenum).carryitem.Count;i++){
				string name_work = Master.Use.CCDH(num_tradenum).carryitem[i];
				if(list_y.Contains(name_work))continue;
				bool isbreakthis = true;
				if(Master.Use.GID(name_work).itemtype == Master.Use.GID(item_need).itemtype){
					switch(Master.Use.GID(name_work).itemtype){
						case 1:
							if(Master.Use.GIDW(name_work).index == Master.Use.GIDW(item_need).index)isbreakthis = false;
							break;
						case 2:
							if(Master.Use.GIDU(name_work).index == Master.Use.GIDU(item_need).index)isbreakthis = false;
							break;
						case 3:
							if(Master.Use.GIDC(name_work).index == Master.Use.GIDC(item_need).index)isbreakthis = false;
							break;
					}
				}
				if(Master.Use.GID(name_work).itemtype==1 && Master.Use.GIDW(name_work).type == 3)isbreakthis = false;
				if(isbreakthis) list_x2.Add(name_work);
			}
			// wantamout defaults to 1, so a non-stack offer goes to slot 0 with a count of one.
			string item_want = string.Empty;
			int wantgold = 0;
			int wantamout = 1;
			if(list_x2.Count>0){
				item_want = list_x2[UnityEngine.Random.Range(0,list_x2.Count)];
				// For a consumable, wantgold here is the unit price only, while needgold holds the
				// value of the whole asked stack.
				switch(Master.Use.GID(item_want).itemtype){
					case 1:
						wantgold = Mathf.FloorToInt(Master.Use.GIDW(item_want).price * Master.Use.GIDW(item_want).durathis);
						break;
					case 2:
						wantgold = Master.Use.GIDU(item_want).price;
						break;
					case 3:
						wantgold = Mathf.FloorToInt(Master.Use.GIDC(item_want).price * Master.Use.GIDC(item_want).durathis);
						break;
				}
				
				// Weapon or costume asked, consumable offered: the offered count grows from 1
				// while needgold covers the value of the current count (doubled without bonus),
				// capped at the stack amount by the loop bound. Example: needgold 100, price 15,
				// amount 10, bonus: 15 through 90 pass, 105 fails, wantamout 7. The test uses the
				// count before the increment, so the final count can be worth one unit more than
				// needgold.
				if(Master.Use.GID(item_need).itemtype == 1 || Master.Use.GID(item_need).itemtype == 3){
					if(Master.Use.GID(item_want).itemtype == 2){
						for(int i=1;i<Master.Use.GIDU(item_want).amount;i++){
							int xxx = Master.Use.GIDU(item_want).price * wantamout;
							if(!isbonus)xxx = Mathf.FloorToInt(xxx*2);
							if(needgold < xxx )break;
							wantamout ++;
						}
					}
				}else if(Master.Use.GID(item_need).itemtype == 2){
					// Consumable asked, weapon or costume offered: needamout shrinks from the full
					// stack while the stack's value (halved without bonus) is still at least
					// wantgold, and never goes below 1. Example: price 10, amount 8, wantgold 35,
					// bonus: 80 down to 40 pass, 30 fails, needamout 3. needgold keeps the last
					// value computed.
					if(Master.Use.GID(item_want).itemtype == 1 || Master.Use.GID(item_want).itemtype == 3){
						for(int i=1;i<Master.Use.GIDU(item_need).amount;i++){
							needgold = Master.Use.GIDU(item_need).price * needamout;
							if(!isbonus)needgold = Mathf.FloorToInt(needgold*0.5f);
							if(needgold < wantgold )break;
							needamout--;
						}
					}else{
						// Both items are consumables. The asked stack's value (halved without
						// bonus) is compared with the value of the whole offered stack. Then
						// either the asked count shrinks or the offered count restarts at 1 and
						// grows, using the same loops as the two branches above.
						needgold = Master.Use.GIDU(item_need).price * needamout;
						wantgold = Master.Use.GIDU(item_want).price * Master.Use.GIDU(item_want).amount;
						wantamout = Master.Use.GIDU(item_want).amount;
						if(!isbonus) needgold = (int)(needgold*0.5f);
						if(needgold > wantgold ){
							for(int i=1;i<Master.Use.GIDU(item_need).amount;i++){
								needgold = Master.Use.GIDU(item_need).price * needamout;
								if(!isbonus)needgold = Mathf.FloorToInt(needgold*0.5f);
								if(needgold < wantgold )break;
								needamout--;
							}
						}else{
							wantamout = 1;
							for(int i=1;i<Master.Use.GIDU(item_want).amount;i++){
								int xxx = Master.Use.GIDU(item_want).price * wantamout;
								if(!isbonus)xxx = Mathf.FloorToInt(xxx*2);
								if(needgold < xxx )break;
								wantamout ++;
							}
						}
					}
				}
			}
			
			
			
			
			// Slot 0 is written even when list_x2 was empty, because wantamout defaults to 1;
			// item_want is then empty, so the retry test below fails. needamout is not positive
			// only when the asked stack's amount was not positive.
			if(wantamout>0){
				num_tradethisitem[0] = item_want;
				num_tradethisitemamout[0] = wantamout;
			}
			if(needamout>0){
				num_tradethisitem[1] = item_need;
				num_tradethisitemamout[1] = needamout;
			}
		}
		
		// A filled slot 0 ends the retries. Slot 1 may already have been written on a failed
		// attempt; in that case the next attempt overwrites it.
		if(num_tradethisitem[0] != string.Empty)break;
		q_range ++;
	}while(q_range<=20);
}

/// <summary>
/// Each press spends one tradeproposal charge; with no charges left, it closes the menus and shows
/// message 26 instead. Both slots are reset first, so their models go back to csBank and
/// TradeProposal starts from empty slots.
/// </summary>
void TradeProposalActive(){//提案btn
	if(Master.Use.CCDH(num_tradenum).tradeproposal >0){
		for(int i=0;i<2;i++)TradeReset(i);
		Master.Use.CCDH(num_tradenum).tradeproposal --;
		TradeProposal();
		// The display and the button state change only when an offer was found, but the charge is
		// spent either way. When the charge count reaches zero, the button's collider is disabled
		// and its label is recoloured.
		if(num_tradethisitem[0] != string.Empty ){
			if(Master.Use.CCDH(num_tradenum).tradeproposal !=0){
				obj_trade.transform.Find("Button_Proposal").GetComponent<BoxCollider>().enabled = true;
				obj_trade.transform.Find("Button_Proposal/Label").GetComponent<UILabel>().color = color_set[1];
			}else{
				obj_trade.transform.Find("Button_Proposal").GetComponent<BoxCollider>().enabled = false;
				obj_trade.transform.Find("Button_Proposal/Label").GetComponent<UILabel>().color = color_set[4];
			}
			for(int i=0;i<2;i++)TradeGen(i);
		}
		// The trader object is notified after every spent charge, whether or not an offer was
		// found.
		obj_trader.SendMessage("ChangeTradeGood");
	}else{
		TotalMenuClose();
		MessageOpen(26);
	}
}

/// <summary>
/// Hides the window and clears ok_trade; the slots are not reset here, so their models stay
/// parented until TradeReset runs.
/// </summary>
void TradeDeActive(){//交易視窗關閉
	obj_trade.SetActive (false);
	ok_trade = false;
}

void TradeClose(){//不做事
	
}

/// <summary>
/// Clears one side's labels, durability sprite and three info panels, then empties its slot state.
/// The csBank return in mode 1 must run before name_tradethisitem is cleared, since it needs that
/// name; an empty name means no model was placed, so the call is skipped.
/// </summary>
void TradeReset(int num_who){//交易初始化
	obj_tradesub [num_who].transform.Find ("Label_Text_1").GetComponent<UILabel>().text = "";
	lab_tradeinfoplayer[num_who].text = "";
	lab_tradeinfoname[num_who].text = "";
	lab_tradeinfocustom[num_who].text = "";
	obj_tradesub[num_who].transform.Find ("Sprite_Dura").GetComponent<UISprite>().enabled = false;
	
	if(name_tradethisitem[num_who].Length > 0)csBank.BankInOut(name_tradethisitem[num_who],1,obj_tradesub[num_who].transform.Find("Obj").GetChild(0).gameObject);
	
	for(int i=0;i<3;i++)obj_tradeinfosub[num_who,i].SetActive (false);
	
	num_tradethisitem[num_who] = "";
	name_tradethisitem[num_who] = "";
	num_tradethisitemamout[num_who] = 0;
}

/// <summary>
/// Renders one side from num_tradethisitem and num_tradethisitemamout, which TradeProposal must
/// already have set for that index. It fetches a model from csBank in mode 2, parents it under
/// "Obj" with a reset transform, and fills the info panel for the item type (panel 0 weapon, 1
/// consumable, 2 costume). The model is activated last.
/// </summary>
void TradeGen(int num_who){//交易資訊生成
	
	if (num_who == 0) {
		// The trader's name value packs two name indices; for example, 12034 shows GetName(12) and
		// GetName(34) joined by a space.
		lab_tradeinfoplayer[num_who].text = Master.Use.GetName(Master.Use.CCDH(num_tradenum).name / 1000) + " " + Master.Use.GetName(Master.Use.CCDH(num_tradenum).name % 1000);
	} else {
		lab_tradeinfoplayer[num_who].text = Master.Use.GetPI ().name;
	}
	
	// name_tradethisitem keeps the bank key for this model so TradeReset can return it later.
	name_tradethisitem[num_who] = Master.Use.ItemBankName(2,num_tradethisitem[num_who],2);
	
	string name = num_tradethisitem [num_who];
	float dura_this = 0f;
	
	GameObject gun = csBank.BankInOut(name_tradethisitem[num_who],2,null);
	gun.transform.SetParent(obj_tradesub[num_who].transform.Find("Obj"));
	gun.transform.localScale = new Vector3(1f,1f,1f);
	gun.transform.localPosition = Vector3.zero;
	gun.transform.localEulerAngles = Vector3.zero;
	lab_tradeinfoname[num_who].color = color_set[3];
	
	switch(Master.Use.GID(name).itemtype){
	case 1:
		obj_tradeinfosub[num_who,0].SetActive(true);
		obj_tradeinfosub[num_who,0].transform.Find("Label_0").GetComponent<UILabel>().text =  Master.Use.GIDW(name).dammin.ToString("N1")+ "~" + Master.Use.GIDW(name).dammax.ToString("N1");
		obj_tradeinfosub[num_who,0].transform.Find("Label_1").GetComponent<UILabel>().text =  (Master.Use.GIDW(name).accuracy*100).ToString("N0");
		obj_tradeinfosub[num_who,0].transform.Find("Label_3").GetComponent<UILabel>().text =  Master.Use.GIDW(name).rof.ToString("N2")+" "+Master.Use.GetLocal(153);
		// hm adds a localised prefix to the weapon name; any value without a case, 0 included,
		// shows the bare name.
		switch(Master.Use.GIDW(name).hm){
		default:
			lab_tradeinfoname[num_who].text = Master.Use.GetLocal(Master.Use.GIDW(name).name);
			break;
		case 1:
			lab_tradeinfoname[num_who].text = Master.Use.GetLocal(143) + " " + Master.Use.GetLocal(Master.Use.GIDW(name).name);
			break;
		case 2:
			lab_tradeinfoname[num_who].text = Master.Use.GetLocal(144) + " " + Master.Use.GetLocal(Master.Use.GIDW(name).name);
			break;
		case 3:
			lab_tradeinfoname[num_who].text = Master.Use.GetLocal(145) + " " + Master.Use.GetLocal(Master.Use.GIDW(name).name);
			break;
		case 4:
			lab_tradeinfoname[num_who].text = Master.Use.GetLocal(146) + " " + Master.Use.GetLocal(Master.Use.GIDW(name).name);
			break;
		case 5:
			lab_tradeinfoname[num_who].text = Master.Use.GetLocal(1349) + " " + Master.Use.GetLocal(Master.Use.GIDW(name).name);
			break;
		case 6:
			lab_tradeinfoname[num_who].text = Master.Use.GetLocal(1350) + " " + Master.Use.GetLocal(Master.Use.GIDW(name).name);
			break;
		case 7:
			lab_tradeinfoname[num_who].text = Master.Use.GetLocal(1351) + " " + Master.Use.GetLocal(Master.Use.GIDW(name).name);
			break;
		}
		
		switch(Master.Use.GIDW(name).um){
		case 0:
			lab_tradeinfoname[num_who].color = color_set[3];
			break;
		case 1:
			lab_tradeinfoname[num_who].color = color_set[1];
			break;
		case 2:
			lab_tradeinfoname[num_who].color = color_set[2];
			break;
		case 3:
			lab_tradeinfoname[num_who].color = color_set[0];
			break;
		}
		
		lab_tradeinfocustom[num_who].text = "";
		
		// Weapon type 1 has no ammo text and hides Sprite_2; Label_5 is written twice and ends up
		// with two decimals.
		switch(Master.Use.GIDW(name).type){
		case 1:
			obj_tradeinfosub[num_who,0].transform.Find("Label_2").GetComponent<UILabel>().text =  "";
			obj_tradeinfosub[num_who,0].transform.Find("Label_4").GetComponent<UILabel>().text =  Master.Use.GIDW(name).us.ToString();
			obj_tradeinfosub[num_who,0].transform.Find("Label_5").GetComponent<UILabel>().text =  Master.Use.GIDW(name).weight.ToString("N1")+Master.Use.GetLocal(154);
			obj_tradeinfosub[num_who,0].transform.Find("Sprite_2").GetComponent<UISprite>().enabled = false;
			obj_tradeinfosub[num_who,0].transform.Find("Sprite_4").GetComponent<UISprite>().enabled = true;
			obj_tradeinfosub[num_who,0].transform.Find("Label_5").GetComponent<UILabel>().text =  Master.Use.GIDW(name).weight.ToString("N2")+Master.Use.GetLocal(154);
			break;
		case 2:
			// Ammo kinds 1–5 map to localised labels; other values leave Label_2 unchanged.
			switch(Master.Use.GIDW(name).ammo){
			case 1:
				obj_tradeinfosub[num_who,0].transform.Find("Label_2").GetComponent<UILabel>().text =  Master.Use.GetLocal(33);
				break;
			case 2:
				obj_tradeinfosub[num_who,0].transform.Find("Label_2").GetComponent<UILabel>().text =  Master.Use.GetLocal(34);
				break;
			case 3:
				obj_tradeinfosub[num_who,0].transform.Find("Label_2").GetComponent<UILabel>().text =  Master.Use.GetLocal(35);
				break;
			case 4:
				obj_tradeinfosub[num_who,0].transform.Find("Label_2").GetComponent<UILabel>().text =  Master.Use.GetLocal(36);
				break;
			case 5:
				obj_tradeinfosub[num_who,0].transform.Find("Label_2").GetComponent<UILabel>().text =  Master.Use.GetLocal(37);
				break;
			}
			obj_tradeinfosub[num_who,0].transform.Find("Label_4").GetComponent<UILabel>().text =  Master.Use.GIDW(name).us.ToString();
			obj_tradeinfosub[num_who,0].transform.Find("Sprite_2").GetComponent<UISprite>().enabled = true;
			obj_tradeinfosub[num_who,0].transform.Find("Sprite_4").GetComponent<UISprite>().enabled = true;
			// lowtype first hides attachment nodes under the model's first child, and the gm loop
			// below turns back on the ones this weapon has. Lowtypes without a case leave the
			// nodes as the model came.
			switch(Master.Use.GIDW(name).lowtype){
			case 4://微型消音，光學，長型消音，全長消音
			case 5:
				gun.transform.GetChild (0).transform.Find ("Reddot").gameObject.SetActive (false);
				gun.transform.GetChild (0).transform.Find ("Laser").gameObject.SetActive (false);
				gun.transform.GetChild (0).transform.Find ("Silencer").gameObject.SetActive (false);
				break;
			case 6://微型消音，光學，全長消音
				gun.transform.GetChild (0).transform.Find ("Reddot").gameObject.SetActive (false);
				gun.transform.GetChild (0).transform.Find ("Laser").gameObject.SetActive (false);
				break;
			case 7://微型消音，光學，長型消音
				gun.transform.GetChild (0).transform.Find ("Reddot").gameObject.SetActive (false);
				gun.transform.GetChild (0).transform.Find ("Laser").gameObject.SetActive (false);
				gun.transform.GetChild (0).transform.Find ("Silencer").gameObject.SetActive (false);
				break;
			case 8://長型消音，光學，全長消音
				gun.transform.GetChild (0).transform.Find ("Silencer").gameObject.SetActive (false);
				gun.transform.GetChild (0).transform.Find ("Laser").gameObject.SetActive (false);
				break;
			case 9://長型消音，光學
				gun.transform.GetChild (0).transform.Find ("Laser").gameObject.SetActive (false);
				break;
			}
			if(Master.Use.GIDW(name).gm.Count != 0){
				string str_x = "";
				// The loop's increment appends a space after every entry, including gm values that
				// have no case. Example: gm [1,4] shows the two localised names, each followed by
				// a space, and turns on Reddot and Laser.
				for(int i=0;i<Master.Use.GIDW(name).gm.Count;i++,str_x+=" "){
					switch(Master.Use.GIDW(name).gm[i]){
					case 1:
						gun.transform.GetChild (0).transform.Find ("Reddot").gameObject.SetActive (true);
						str_x +=  Master.Use.GetLocal(147);
						break;
					case 2:
						gun.transform.GetChild (0).transform.Find ("Silencer").gameObject.SetActive (true);
						str_x +=  Master.Use.GetLocal(148);
						break;
					case 3:
						str_x +=  Master.Use.GetLocal(149);
						break;
					case 4:
						gun.transform.GetChild (0).transform.Find ("Laser").gameObject.SetActive (true);
						str_x +=  Master.Use.GetLocal(150);
						break;
					case 5:
						str_x +=  Master.Use.GetLocal(151);
						break;
					case 6:
						str_x +=  Master.Use.GetLocal(152);
						break;
					}
				}
				lab_tradeinfocustom[num_who].text = str_x;
			}
			obj_tradesub[num_who].transform.Find ("Label_Text_1").GetComponent<UILabel>().text = "";
			obj_tradeinfosub[num_who,0].transform.Find("Label_5").GetComponent<UILabel>().text =  Master.Use.GIDW(name).weight.ToString("N2")+Master.Use.GetLocal(154);
			break;
		}
		// Durability ratio: at or below 0.15 the warning sprite shows in white, and at or below
		// 0.0001 it takes color_set[0]. Example: durathis 12 of dura 100 gives 0.12, so a white
		// warning.
		dura_this = Master.Use.GIDW(name).durathis / Master.Use.GIDW(name).dura;
		if(dura_this <= 0.15f){
			obj_tradesub[num_who].transform.Find ("Sprite_Dura").GetComponent<UISprite>().enabled = true;
			if(dura_this <= 0.0001f)obj_tradesub[num_who].transform.Find ("Sprite_Dura").GetComponent<UISprite>().color = color_set[0];
			else obj_tradesub[num_who].transform.Find ("Sprite_Dura").GetComponent<UISprite>().color = Color.white;
		}else obj_tradesub[num_who].transform.Find ("Sprite_Dura").GetComponent<UISprite>().enabled = false;
		break;
	case 2:
		lab_tradeinfoname[num_who].text = Master.Use.GetLocal(Master.Use.GIDU(name).name);
		lab_tradeinfocustom[num_who].text = "";
		obj_tradeinfosub[num_who,1].SetActive(true);
		obj_tradeinfosub[num_who,1].transform.Find("Label_0").GetComponent<UILabel>().text =  "";
		// The count label shows the traded count, while the weight below uses the item's whole
		// amount.
		obj_tradesub[num_who].transform.Find ("Label_Text_1").GetComponent<UILabel>().text = num_tradethisitemamout[num_who].ToString();
		switch(Master.Use.GIDU(name).type){
		case 101:
		case 102:
		case 103:
		case 106:
		case 107:
		case 108:
			obj_tradeinfosub[num_who,1].transform.Find("Sprite_5").GetComponent<UISprite>().enabled = true;
			obj_tradeinfosub[num_who,1].transform.Find("Label_5").GetComponent<UILabel>().text = (Master.Use.GIDU(name).amount*Master.Use.GIDU(name).weight).ToString("N2")+Master.Use.GetLocal(154);
			break;
		case 104:
		case 105:
			// Types 104 and 105 show no weight.
			obj_tradeinfosub[num_who,1].transform.Find("Sprite_5").GetComponent<UISprite>().enabled = false;
			obj_tradeinfosub[num_who,1].transform.Find("Label_5").GetComponent<UILabel>().text = "";
			break;
		}
		break;
	case 3:
		// Same prefix scheme as weapons, with hm values 1–5 mapped to other localised strings.
		switch(Master.Use.GIDC(name).hm){
		default:
			lab_tradeinfoname[num_who].text = Master.Use.GetLocal(Master.Use.GIDC(name).name);
			break;
		case 1:
			lab_tradeinfoname[num_who].text = Master.Use.GetLocal(69) + " " + Master.Use.GetLocal(Master.Use.GIDC(name).name);
			break;
		case 2:
			lab_tradeinfoname[num_who].text = Master.Use.GetLocal(70) + " " + Master.Use.GetLocal(Master.Use.GIDC(name).name);
			break;
		case 3:
			lab_tradeinfoname[num_who].text = Master.Use.GetLocal(71) + " " + Master.Use.GetLocal(Master.Use.GIDC(name).name);
			break;
		case 4:
			lab_tradeinfoname[num_who].text = Master.Use.GetLocal(72) + " " + Master.Use.GetLocal(Master.Use.GIDC(name).name);
			break;
		case 5:
			lab_tradeinfoname[num_who].text = Master.Use.GetLocal(1351) + " " + Master.Use.GetLocal(Master.Use.GIDC(name).name);
			break;
		}
		
		lab_tradeinfocustom[num_who].text = "";
		if(Master.Use.GIDC(name).gm.Count != 0){
			string str_x = "";
			for(int i=0;i<Master.Use.GIDC(name).gm.Count;i++,str_x+=" "){
				switch(Master.Use.GIDC(name).gm[i]){
				case 1:
					str_x += Master.Use.GetLocal(74);
					break;
				case 2:
					str_x += Master.Use.GetLocal(75);
					break;
				case 3:
					str_x += Master.Use.GetLocal(76);
					break;
				case 4:
					str_x += Master.Use.GetLocal(77);
					break;
				}
			}
			lab_tradeinfocustom[num_who].text = str_x;
		}
		obj_tradeinfosub[num_who,2].SetActive(true);
		// Fractions are shown as percentages with two decimals; for example, 0.125 shows as
		// 12.50%.
		obj_tradeinfosub[num_who,2].transform.Find("Label_0").GetComponent<UILabel>().text =  (Master.Use.GIDC(name).meleereg*100).ToString("N2")+"%";
		obj_tradeinfosub[num_who,2].transform.Find("Label_1").GetComponent<UILabel>().text =  (Master.Use.GIDC(name).bioreg*100).ToString("N2")+"%";
		obj_tradeinfosub[num_who,2].transform.Find("Label_2").GetComponent<UILabel>().text =  (Master.Use.GIDC(name).walkspeedbonus*100).ToString("N2")+"%";
		obj_tradeinfosub[num_who,2].transform.Find("Label_3").GetComponent<UILabel>().text =  (Master.Use.GIDC(name).gunreg *100).ToString("N2")+"%";
		obj_tradeinfosub[num_who,2].transform.Find("Label_4").GetComponent<UILabel>().text =  Master.Use.GIDC(name).carrymax.ToString();
		obj_tradeinfosub[num_who,2].transform.Find("Label_5").GetComponent<UILabel>().text =  Master.Use.GIDC(name).weight.ToString("N2")+Master.Use.GetLocal(154);
		
		obj_tradesub[num_who].transform.Find ("Label_Text_1").GetComponent<UILabel>().text = "";
		// Same durability warning thresholds as for weapons.
		dura_this = Master.Use.GIDC(name).durathis / Master.Use.GIDC(name).dura;
		if(dura_this <= 0.15f){
			obj_tradesub[num_who].transform.Find ("Sprite_Dura").GetComponent<UISprite>().enabled = true;
			if(dura_this <= 0.0001f)obj_tradesub[num_who].transform.Find ("Sprite_Dura").GetComponent<UISprite>().color = color_set[0];
			else obj_tradesub[num_who].transform.Find ("Sprite_Dura").GetComponent<UISprite>().color = Color.white;
		}else obj_tradesub[num_who].transform.Find ("Sprite_Dura").GetComponent<UISprite>().enabled = false;
		break;
	}
	// Activates the model only after it is parented and its attachments are set.
	gun.SetActive (true);
}


}
