/*
 * Fills the player info window and its two sub-panels from the HumanData returned by
 * Master.Use.CCDH("1"). InfoUpdate writes the name, level, experience, gauges and the four main
 * stats, and swaps the displayed character model when the costume changes. PlayerInfoSubUpdate
 * turns those stats into derived percentages, and UpStateUpdate previews what the points being
 * assigned would add. Each stat shown is its base state_ value plus the matching AHD achi_ bonus.
 */
using UnityEngine;

public partial class csUI : MonoBehaviour
{
	//이벤트 메세지 함수//
	void InfoUpdate()
	{
		// The stored name is shown only after the tutorial and only when it is neither null nor
		// empty; otherwise localized text 407 is used.
		if(Master.Use.GetBI().tutorial != 0 && Master.Use.GetPI().name != null && Master.Use.GetPI().name.Length > 0)
		{
			lab_infoname.text = Master.Use.GetPI().name;
		}
		else
		{
			lab_infoname.text = Master.Use.GetLocal(407);
		}
		
		Master.GameData.HumanData TempHD = Master.Use.CCDH("1");
		
		// num_infocostume caches the costume whose model is on display, so the model is swapped
		// only when usecostume differs.
		if(num_infocostume != TempHD.usecostume)
		{
			Transform Transchr = obj_info.transform.Find("InfoMain/Obj");
			// An empty cache skips the return; otherwise child 0 of InfoMain/Obj is handed back to
			// csBank with argument 1 before a new model is taken out with argument 2.
			if(num_infocostume != string.Empty)
				csBank.BankInOut(name_infocostume,1,Transchr.GetChild(0).gameObject);
			
			num_infocostume = TempHD.usecostume;
			name_infocostume = Master.Use.ItemBankName(2,num_infocostume,2);
			GameObject TempObj = csBank.BankInOut(name_infocostume,2,null);
			// The new model is parented under InfoMain/Obj, and its local scale, position and
			// rotation are reset to sit at the holder's origin.
			TempObj.transform.SetParent(Transchr);
			TempObj.transform.localScale = new Vector3(1,1,1);
			TempObj.transform.localPosition = Vector3.zero;
			TempObj.transform.localEulerAngles = Vector3.zero;
			TempObj.SetActive(true);
		}
		
		lab_infolevel.text = "(" + TempHD.survivallevel.ToString() + ")";
		num_infothisexp = TempHD.survivalexp;
		num_infonextexp = TempHD.survivalexpnext;
		lab_infoexp.text = num_infothisexp.ToString() + "/" + num_infonextexp.ToString();
		// Current experience over next-level experience as floats; for example, 30 of 120 fills
		// 0.25.
		spr_infoexp.fillAmount = (float)num_infothisexp / (float)num_infonextexp;
		
		// obj_infoup shows while state_add is above 0.
		if(TempHD.state_add > 0)
			obj_infoup.SetActive(true);
		else
			obj_infoup.SetActive(false);
		
		spr_infolife.fillAmount = TempHD.life / TempHD.lifemax;
		spr_infowound.fillAmount = TempHD.lifewound / TempHD.lifemax;
		// Life reads current/wound(max) and stamina reads current/hungry(max), matching the two
		// bars drawn for each.
		lab_infolife.text = TempHD.life.ToString("N0") + "/" + TempHD.lifewound.ToString("N0") + "(" + TempHD.lifemax.ToString("N0") + ")";
		
		spr_infostemina.fillAmount = TempHD.stemina / TempHD.steminamax;
		spr_infohungry.fillAmount = TempHD.steminahungry / TempHD.steminamax;
		lab_infostemina.text = TempHD.stemina.ToString("N0") + "/" + TempHD.steminahungry.ToString("N0") + "(" + TempHD.steminamax.ToString("N0") + ")";
		
		spr_infomental.fillAmount = TempHD.mental / TempHD.mentalmax;
		lab_infomental.text = TempHD.mental.ToString("N0") + "/" + TempHD.mentalmax.ToString("N0");

		// For example, state_strength 10 with achi_strength 2 shows 12.
		lab_infostrength.text = (TempHD.state_strength+TempHD.AHD.achi_strength).ToString();
		lab_infofitness.text = (TempHD.state_fitness+TempHD.AHD.achi_fitness).ToString();
		lab_infodexterity.text = (TempHD.state_dexterity+TempHD.AHD.achi_dexterity).ToString();
		lab_infowillpower.text = (TempHD.state_willpower+TempHD.AHD.achi_willpower).ToString();

	}
	//이벤트 메세지 함수//
	void PlayerInfoSubOpen()
	{
		// The stat-raise and name-input panels are hidden and their flags cleared before the
		// sub-panel is shown and filled.
		if(ok_upstate == true)
		{
			ok_upstate = false;
			obj_upstate.SetActive(false);
		}
		if(ok_nameinput == true)
		{
			ok_nameinput = false;
			obj_nameinput.SetActive(false);
		}

		ok_playerinfosub = true;
		obj_infosub.SetActive(true);
		PlayerInfoSubUpdate();
	}
	//이벤트 메세지 함수//
	void PlayerInfoSubUpdate()
	{
		// Each value uses effective stats, and percentages are the ratio times 100 with N2;
		// regeneration is the stored increment times 10. For example, fitness 20 with
		// achi_meleereg 0.01 gives defence (20×0.0015+0.01)×100 = 4.00%, and strength 10 gives a
		// melee bonus of (0.2+10×0.0075)×100 = 27.50%. The last line prints a fixed 125% low end
		// and dexterity×1+175 as the top, so dexterity 10 reads 125%~185.00%.
		Master.GameData.HumanData TempHD = Master.Use.CCDH("1");

		//체력재생력/초//
		lab_infosub[0].text = Master.Use.GetLocal(1311) + ":" + (TempHD.lifeinc*10).ToString("N2") + "(" + Master.Use.GetLocal(153) + ")";
		//스테미너재생력/초//
		lab_infosub[1].text = Master.Use.GetLocal(1312) + ":" + (TempHD.steminainc*10).ToString("N2") + "(" + Master.Use.GetLocal(153) + ")";
		//기동성 km/s//
		lab_infosub[2].text = Master.Use.GetLocal(196) + ":" + TempHD.walkspeed.ToString("N2") + "(" + Master.Use.GetLocal(1320) + ")";
		//무게 kg//
		lab_infosub[3].text = Master.Use.GetLocal(195) + ":" + TempHD.weightmax.ToString("N2") + "(" + Master.Use.GetLocal(154) + ")";
		//방어력//
		lab_infosub[4].text = Master.Use.GetLocal(193) + ":" + (((TempHD.state_fitness+TempHD.AHD.achi_fitness)*0.0015f+TempHD.AHD.achi_meleereg)*100).ToString("N2") + "%";
		//방탄성//
		lab_infosub[5].text = Master.Use.GetLocal(194) + ":" + (((TempHD.state_fitness+TempHD.AHD.achi_fitness)*0.00075f+TempHD.AHD.achi_gunreg)*100).ToString("N2") + "%";
		//약물저항//
		lab_infosub[6].text = Master.Use.GetLocal(1314) + ":" + (((TempHD.state_willpower+TempHD.AHD.achi_willpower)*0.003f+TempHD.AHD.achi_bioreg)*100).ToString("N2") + "%";
		//원소내성//
		lab_infosub[7].text = Master.Use.GetLocal(1315) + ":" + ((TempHD.state_willpower+TempHD.AHD.achi_willpower)*0.003f*100).ToString("N2") + "%";
		//근접 데미지 보너스//
		lab_infosub[8].text = Master.Use.GetLocal(192) + ":" + ((0.2f+(TempHD.state_strength+TempHD.AHD.achi_strength)*0.0075f)*100).ToString("N2") + "%";
		//근접 명중률//
		lab_infosub[9].text = Master.Use.GetLocal(222) + ":" + ((TempHD.state_dexterity+TempHD.AHD.achi_dexterity)*0.002f*100).ToString("N2") + "%";
		//원거리 명중률//
		lab_infosub[10].text = Master.Use.GetLocal(197) + ":" + (((TempHD.state_dexterity+TempHD.AHD.achi_dexterity)*0.002f)*100).ToString("N2") + "%";
		//치료효과 상승//
		lab_infosub[11].text = Master.Use.GetLocal(1316) + ":" + (((TempHD.state_willpower+TempHD.AHD.achi_willpower)*0.003f)*100).ToString("N2") + "%";
		//함정해제율//
		lab_infosub[12].text = Master.Use.GetLocal(1317) + ":" + (((TempHD.state_dexterity+TempHD.AHD.achi_dexterity)*0.002f)*100).ToString("N2") + "%";
		//자물쇠 해제//
		lab_infosub[13].text = Master.Use.GetLocal(198) + ":" + (((TempHD.state_dexterity+TempHD.AHD.achi_dexterity)*0.0015f)*100).ToString("N2") + "%";
		//소지량 증가율//
		lab_infosub[14].text = Master.Use.GetLocal(1318) + ":" + (((TempHD.state_willpower+TempHD.AHD.achi_willpower)*0.003f)*100).ToString("N2") + "%";
		//크리티컬 발생률//
		lab_infosub[15].text = Master.Use.GetLocal(1441) + ":" + (((TempHD.state_dexterity+TempHD.AHD.achi_dexterity)*0.004f+(TempHD.state_willpower+TempHD.AHD.achi_willpower)*0.002f)*100).ToString("N2") + "%";
		//스테미나 배고픔 변화량//
		lab_infosub[16].text = Master.Use.GetLocal(1343) + ":125%~" + (((TempHD.state_dexterity+TempHD.AHD.achi_dexterity)*0.01f)*100+175).ToString("N2") + "%";
	}

	/// <summary>
	/// Each AHD state_*add holds the points pending on one stat, and the text multiplies per-point
	/// gains by that count.
	/// </summary>
	void UpStateUpdate()
	{
		// Remaining points are state_add minus the four pending adds; for example, 5 points with 2
		// on strength and 1 on dexterity leaves 3.
		Master.GameData.HumanData TempHD = Master.Use.CCDH("1");

		//남은포인트//
		lab_point.text = Master.Use.GetLocal(188) + " " + (TempHD.state_add-(TempHD.AHD.state_strengthadd+TempHD.AHD.state_fitnessadd+TempHD.AHD.state_dexterityadd+TempHD.AHD.state_willpoweradd)).ToString();
			
		//힘//
		lab_strengthadd.text = TempHD.AHD.state_strengthadd.ToString();
		// The per-point percentages equal PlayerInfoSubUpdate's coefficients times 100 (melee 0.75
		// matches 0.0075), so changing one set without the other makes the preview disagree; for
		// example, 4 strength points show melee +3.00%.
		lab_strengthtext.text = Master.Use.GetLocal(189) + " +" + (((float)TempHD.AHD.state_strengthadd)*0.25f).ToString("N2")
			+ "\n" + Master.Use.GetLocal(195) + " +" + (((float)TempHD.AHD.state_strengthadd)*0.1f).ToString("N2") + Master.Use.GetLocal(154)
				+ "\n" + Master.Use.GetLocal(192) + " +" + (((float)TempHD.AHD.state_strengthadd)*0.75f).ToString("N2")+"%\n"
				+ "\n";
			
		//내구력//
		lab_fitnessadd.text = TempHD.AHD.state_fitnessadd.ToString();
		// Defence +0.15% and bulletproofing +0.075% per point mirror the 0.0015 and 0.00075
		// fitness factors.
		lab_fitnesstext.text = Master.Use.GetLocal(189) + "," + Master.Use.GetLocal(190) + " +" + (((float)TempHD.AHD.state_fitnessadd)*1).ToString("N2")
			+ "\n" + Master.Use.GetLocal(195) + " +" + (((float)TempHD.AHD.state_fitnessadd)*0.15f).ToString("N2") + Master.Use.GetLocal(154)
				+ "\n" + Master.Use.GetLocal(193) + " +" + (((float)TempHD.AHD.state_fitnessadd)*0.15f).ToString("N2")+"%"
				+ "\n" + Master.Use.GetLocal(194) + " +" + (((float)TempHD.AHD.state_fitnessadd)*0.075f).ToString("N2")+"%\n";
			
		//민첩성//
		lab_dexterityadd.text = TempHD.AHD.state_dexterityadd.ToString();
		// The 0.2% lines mirror 0.002, the 1343 line's 1% mirrors 0.01, and critical 0.4% mirrors
		// 0.004.
		lab_dexteritytext.text = Master.Use.GetLocal(196) + " +" + (((float)TempHD.AHD.state_dexterityadd)*0.2f).ToString("N2") + "%"
			+ "\n" + Master.Use.GetLocal(177) + " +" + (((float)TempHD.AHD.state_dexterityadd)*0.2f).ToString("N2") + "%"
				+ "\n" + Master.Use.GetLocal(222) + " +" + (((float)TempHD.AHD.state_dexterityadd)*0.2f).ToString("N2")+"%"
				+ "\n" + Master.Use.GetLocal(1343) + " +" + (((float)TempHD.AHD.state_dexterityadd)*1).ToString("N2")+"%"
					+ "\n" + Master.Use.GetLocal(1441) + " +" + (((float)TempHD.AHD.state_dexterityadd)*0.4f).ToString("N2")+"%";
			
		//신념//
		lab_willpoweradd.text = TempHD.AHD.state_willpoweradd.ToString();
		// The first line adds 1 per point; the 0.3% lines mirror the 0.003 willpower factor, and
		// critical 0.2% mirrors 0.002.
		lab_willpowertext.text = Master.Use.GetLocal(191) + " +" + ((float)TempHD.AHD.state_willpoweradd).ToString("N2")
			+ "\n" + Master.Use.GetLocal(237) + " +" + (((float)TempHD.AHD.state_willpoweradd)*0.4f).ToString("N2") + "%"
				+ "\n" + Master.Use.GetLocal(277) + " +" + (((float)TempHD.AHD.state_willpoweradd)*0.3f).ToString("N2")+"%"
				+ "\n" + Master.Use.GetLocal(278) + " +" + (((float)TempHD.AHD.state_willpoweradd)*0.3f).ToString("N2")+"%"
					+ "\n" + Master.Use.GetLocal(1441) + " +" + (((float)TempHD.AHD.state_willpoweradd)*0.2f).ToString("N2")+"%";

	}
}
