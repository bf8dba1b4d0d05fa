using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using Master;
using System.Threading;

public partial class csUI : MonoBehaviour {

	void TradeDeal() {
		// 아이템 보내기
				
		string item;
		int amount;
		int type;

		// Slot 1 holds what the player gives and slot 0 what the player receives. Both sides
		// follow the same steps per item type.
		item = num_tradethisitem[1];
		amount = num_tradethisitemamout[1];
		
		type = Use.GID(item).itemtype;
		
		switch (type)
		{
		case 1:
			// 장비
			// 준비도구 체크
			for (int i = 0; i <= 1; i++)
			{
				if (Use.CCDH("1").weaponslot[i] == item)
				{
					csManager.obj_player.SendMessage("InputWeaponQuickOut", i);
					break;
				}
			}
			
			// Loaded rounds are split off as a separate ammo item for the current owner, so the
			// weapon changes hands empty.
			if (Use.GIDW(item).maginammo > 0)
			{
				string itemnew = Master.GameData.NewItem(2,v3s,v3s,Use.GIDW(item).ammo,Use.GIDW(item).maginammo);
				Use.CCDH("1").GetItem(itemnew);
				Use.GIDW(item).maginammo = 0;
			}
			
			Use.CCDH("1").LeaveItem(item);
			Use.CCDH(num_tradenum).GetItem(item);
			break;
			
		case 2:
			// 소모
			if (Use.GIDU(item).amount > amount)
			{
				Use.GIDU(item).amount -= amount;
				
				string itemnew = Master.GameData.NewItem(2,v3s,v3s,Use.GIDU(item).index,amount);
				Use.CCDH(num_tradenum).GetItem(itemnew);
			}
			else if (Use.GID(item).itemtype == 2 && Use.GIDU(item).type == 101)
			{
				Use.GIDU(item).amount -= amount;
				
				string itemnew = Master.GameData.NewItem(2,v3s,v3s,Use.GIDU(item).index,amount);
				Use.CCDH(num_tradenum).GetItem(itemnew);
			}
			else
			{
				Use.CCDH("1").LeaveItem(item);
				Use.CCDH(num_tradenum).GetItem(item);
			}
			break;
		case 3:
			// 교환 아이템
			Use.CCDH("1").LeaveItem(item);
			Use.CCDH(num_tradenum).GetItem(item);
			break;
		}
		
		// 아이템 받기
		item = num_tradethisitem[0];
		amount = num_tradethisitemamout[0];
		
		type = Use.GID(item).itemtype;

		switch (type)
		{
		case 1:
			// 장비
			// 준비도구 체크
			for (int i = 0; i <= 1; i++)
			{
				if (Use.CCDH(num_tradenum).weaponslot[i] == item)
				{
					obj_trader.SendMessage("InputWeaponQuickOut", i);
					break;
				}
			}

			if (Use.GIDW(item).maginammo > 0)
			{
				string itemnew = Master.GameData.NewItem(2,v3s,v3s,Use.GIDW(item).ammo,Use.GIDW(item).maginammo);
				Use.CCDH(num_tradenum).GetItem(itemnew);
				Use.GIDW(item).maginammo = 0;
			}

			Use.CCDH(num_tradenum).LeaveItem(item);
			csManager.obj_player.SendMessage("GetTradeItem",item);

			break;

		case 2:
			// 소모
			if (Use.GIDU(item).amount > amount)
			{
				Use.GIDU(item).amount -= amount;

				string itemnew = Master.GameData.NewItem(2,v3s,v3s,Use.GIDU(item).index,amount);
				csManager.obj_player.SendMessage("GetTradeItem",itemnew);
			}
			else
			{
				Use.CCDH(num_tradenum).LeaveItem(item);
				csManager.obj_player.SendMessage("GetTradeItem",item);
			}
			break;

		case 3:
			// 교환 아이템
			Use.CCDH(num_tradenum).LeaveItem(item);
			csManager.obj_player.SendMessage("GetTradeItem",item);
			break;
		}
		
		// Resetting the proposal ends this trade offer.
		Use.CCDH(num_tradenum).tradeproposal = -1;
		
		ActiveSystemText(Use.GetLocal(410));
		
		if (Use.SetAchievement(402,6))
		{
			Use.CCDH("1").StateChange(1,0);
			Use.CCDH("1").SetCostume(Use.CCDH("1").usecostume);
		}

		RightClose();
	}

	void SleepChoice()
	{
		num_countsleep = 0;
		num_sleepmax = Mathf.FloorToInt(Use.CCDH("1").SleepOneHour());

		SleepTimerView();
	}

	void SleepStateUpdate()
	{
		int temp_max = Mathf.FloorToInt(Use.CCDH("1").SleepOneHour());

		// If the allowed maximum drops while the panel is open, the chosen hours are clamped down
		// to the new maximum.
		if (num_sleepmax != temp_max)
		{
			num_sleepmax = Mathf.FloorToInt(Use.CCDH("1").SleepOneHour());

			if (num_countsleep > num_sleepmax)
			{
				num_countsleep = num_sleepmax;
			}
		}

		// Slots 0, 1 and 5 are added to wound, life and mental, and slot 2 is taken off hunger.
		// Slot 3 is shown as the stamina value itself.
		float[] num_checknext = Use.CCDH("1").SleepCal(num_countsleep);

		spr_lifesleepnext.fillAmount = (Use.CCDH("1").life + num_checknext[1])/Use.CCDH("1").lifemax;
		spr_woundsleepnext.fillAmount = (Use.CCDH("1").lifewound + num_checknext[0])/Use.CCDH("1").lifemax;
		
		
		lab_lifesleepnext.text = (Use.CCDH("1").life + num_checknext[1]).ToString("N0") + "/" + (Use.CCDH("1").lifewound + num_checknext[0]).ToString("N0") + "(" + Use.CCDH("1").lifemax.ToString("N0") + ")";
		
		spr_steminasleepnext.fillAmount = num_checknext[3]/Use.CCDH("1").steminamax;
		spr_hungrysleepnext.fillAmount = (Use.CCDH("1").steminahungry - num_checknext[2])/Use.CCDH("1").steminamax;
		lab_steminasleepnext.text = num_checknext[3].ToString("N0") + "/" + (Use.CCDH("1").steminahungry - num_checknext[2]).ToString("N0") + "(" + Use.CCDH("1").steminamax.ToString("N0") + ")";
		
		spr_mentalsleepnext.fillAmount = (Use.CCDH("1").mental + num_checknext[5])/Use.CCDH("1").mentalmax;
		lab_mentalsleepnext.text = (Use.CCDH("1").mental + num_checknext[5]).ToString("N0") + "/" + Use.CCDH("1").mentalmax.ToString("N0");

		SleepTimerView();

		int hour;
		int min;
		
		hour = Use.GetEI().time_hour;
		// time_day is counted in seconds. For example, 30600 s at hour 8 gives (30600 - 28800) /
		// 60 = 30, which shows as "08:30".
		min = (int)((Use.GetEI().time_day - (Use.GetEI().time_hour * 3600.0f))/60.0f);

		lab_timesleep.text = Use.GetLocal(1363) + "\n" + hour.ToString("00") + ":" + min.ToString("00");
	}

	bool DiseaceCheck()
	{
		bool ok_disease = false;

		for (int i=0;i<Use.CCDH("1").buff.Count;i++)
		{
			if (Use.CCDH("1").buff[i].lowtype == 7)
			{
				ok_disease = true;
				break;
			}
		}

		return ok_disease;
	}

	void SleepMax()
	{
		num_countsleep = num_sleepmax;

		SleepTimerView();
	}

	void SleepDown(int num_choice)
	{
		switch (num_choice)
		{
		// Choice 1 steps by one hour and choice 2 by ten. Any other value only refreshes the view.
		case 1:
			num_countsleep--;
			break;
		case 2:
			num_countsleep-=10;
			break;
		}

		if (num_countsleep < 0)
		{
			num_countsleep = 0;
		}

		SleepTimerView();
	}

	void SleepUp(int num_choice)
	{
		switch (num_choice)
		{
		case 1:
			num_countsleep++;
			break;
		case 2:
			num_countsleep+=10;
			break;
		}

		// The chosen hours stay between 0 and num_sleepmax.
		if (num_countsleep > num_sleepmax)
		{
			num_countsleep = num_sleepmax;
		}

		SleepTimerView();
	}

	void SleepTimerView()
	{
		// The hours are shown as two digits, so 23 shows "2" and "3". Values of 100 or more would
		// put two digits in the tens label.
		lab_countsleep[2].text = (num_countsleep/10).ToString();
		lab_countsleep[1].text = (num_countsleep%10).ToString();

		// This uses the same test as SleepOk, so the colour shows whether confirming will start
		// sleep.
		if (num_countsleep > 0 && DiseaceCheck() == false)
		{
			lab_countsleep[0].color = color_set[1];
		}
		else
		{
			lab_countsleep[0].color = color_set[4];
		}
	}

	void SleepOk()
	{
		if (num_countsleep > 0 && DiseaceCheck() == false)
		{
			StartCoroutine("Sleep_Co");
		}
	}

	IEnumerator Sleep_Co()
	{
		LeftClose(true);
		PadeOnOff(true);
		csManager.obj_this.SendMessage("ActiveAudio",message("Sleep",csManager.tr_player,true,false));

		csManager.obj_player.SendMessage("SetStop");

		yield return new WaitForSeconds(1.0f);

		if (Use.GetBI().tutorial != 0)
		{
			csManager.obj_this.SendMessage("MapLoadingCount",5);
		}

		if (ok_inven == true)
		{
			ok_inven = false;
			obj_inven.SetActive(false);
		}

		// The sleep buff is set before the sleep itself, and both take the number of hours before
		// the clock moves.
		Use.CCDH("1").SetSleepBuff(num_countsleep);
		Use.CCDH("1").SetSleep(num_countsleep);

		// 시간 추가및 시간 체크
		for (int i=0;i<num_countsleep;i++)
		{
			Use.GetEI().TimeHourNext();
			Use.GetEI().TimeTic(0.0f);
			Use.GetEI().TimeHourActive();

			if (Use.SetAchievement(405,2))
			{
				Use.CCDH("1").StateChange(1,0);
				Use.CCDH("1").SetCostume(Use.CCDH("1").usecostume);
			}
		}

		// 잠십시간
		if (Use.SetAchievement(405,1))
		{
			Use.CCDH("1").StateChange(1,0);
			Use.CCDH("1").SetCostume(Use.CCDH("1").usecostume);
		}

		// 시간에 따른 레벨
		csManager.obj_this.SendMessage("SetEnviron");
		csManager.obj_this.SendMessage("EnvironTic");

		// 밤에 자면 시간 조절
		csManager.obj_this.SendMessage("MapLightChange");


		LeftClose(true);
		PadeOnOff(false);

		yield return new WaitForSeconds(1.0f);

		csManager.obj_player.SendMessage("SetMove");

		csManager.obj_uiboss.SendMessage("ActiveSystemText",Use.GetLocal(1019) + "(" + num_countsleep.ToString() + Use.GetLocal(181) + ")");
	}

	void PlayerDoorActive()
	{
		switch (Use.GIDD(num_doorthis).type)
		{
		case 0:
			// 건물 밖으로
			if (Use.GetBuildingInfo(Use.GIDD(num_doorthis).building_this).index == 270)
			{
				if (Use.GJI().ContainsKey("308082") == true)
				{
					csManager.obj_this.SendMessage("BuildingOut",num_doorthis);
				}
				else
				{
					MessageOpen(29);
				}
			}
			else
			{
				csManager.obj_this.SendMessage("BuildingOut",num_doorthis);
			}
			break;

		case 1:
			// 건물 안으로
			csManager.obj_this.SendMessage("BuildingIn",message(num_doorthis,obj_doorthis));
			break;

		case 2:
			// 건물 방
			csManager.obj_this.SendMessage("BuildingIn",message(num_doorthis,obj_doorthis));
			break;

		case 3:

			int index = Use.GetBuildingInfo(Use.GIDD(num_doorthis).building_conect).index;

			switch (index)
			{
			case 132:
				if (Use.GJI().ContainsKey("308017") == true)
				{
					csManager.obj_this.SendMessage("BuildingIn",message(num_doorthis,obj_doorthis));
				}
				else
				{
					MessageOpen(1);
				}
				break;
			case 137:
				if (Use.GJI().ContainsKey("302022") == true)
				{
					csManager.obj_this.SendMessage("BuildingIn",message(num_doorthis,obj_doorthis));
				}
				else
				{
					MessageOpen(2);
				}
				break;
			case 142:
				if (Use.GJI().ContainsKey("303020") == true)
				{
					csManager.obj_this.SendMessage("BuildingIn",message(num_doorthis,obj_doorthis));
				}
				else
				{
					MessageOpen(7);
				}
				break;

			case 143:
				if (Use.GJI().ContainsKey("308048") == true)
				{
					csManager.obj_this.SendMessage("BuildingIn",message(num_doorthis,obj_doorthis));
				}
				else
				{
					MessageOpen(6);
				}
				break;

			case 145:
				if (Use.GJI().ContainsKey("308057") == true)
				{
					csManager.obj_this.SendMessage("BuildingIn",message(num_doorthis,obj_doorthis));
				}
				else
				{
					MessageOpen(8);
				}
				break;

			case 147:
				if (Use.GJI().ContainsKey("308060") == true)
				{
					csManager.obj_this.SendMessage("BuildingIn",message(num_doorthis,obj_doorthis));
				}
				else
				{
					MessageOpen(9);
				}
				break;

			case 158:
			{
				// Two entries are checked in order. A missing 308077 shows pop-up 19, and a
				// missing 308078 shows pop-up 18.
				if (Use.GJI().ContainsKey("308077") == true)
				{
					if (Use.GJI().ContainsKey("308078") == true)
					{
						csManager.obj_this.SendMessage("BuildingIn",message(num_doorthis,obj_doorthis));
					}
					else
					{
						MessageOpen(18);
					}
				}
				else
				{
					MessageOpen(19);
				}
			}
				break;

			case 156:
				if (Use.GJI().ContainsKey("308075") == true)
				{
					csManager.obj_this.SendMessage("BuildingIn",message(num_doorthis,obj_doorthis));
				}
				else
				{
					MessageOpen(23);
				}
				break;

			case 157:
				if (Use.GJI().ContainsKey("308077") == true)
				{
					csManager.obj_this.SendMessage("BuildingIn",message(num_doorthis,obj_doorthis));
				}
				else
				{
					MessageOpen(20);
				}
				break;

			case 159:
				if (Use.GJI().ContainsKey("308079") == true)
				{
					csManager.obj_this.SendMessage("BuildingIn",message(num_doorthis,obj_doorthis));
				}
				else
				{
					MessageOpen(22);
				}
				break;

			case 161:
				if (Use.isMBOpen("LaboHacking") == true)
				{
					csManager.obj_this.SendMessage("BuildingIn",message(num_doorthis,obj_doorthis));
				}
				else
				{
					MessageOpen(21);
				}
				break;

			case 272:
				if (Use.GJI().ContainsKey("308086") == true)
				{
					csManager.obj_this.SendMessage("BuildingIn",message(num_doorthis,obj_doorthis));
				}
				else
				{
					// A failed try here also opens the HorrorHouse flag, once.
					if (!Use.isMBOpen("HorrorHouse"))
					{
						Use.MBOpen("HorrorHouse");
					}

					MessageOpen(27);
				}
				break;

			case 273:
				if (Use.GJI().ContainsKey("308092") == true)
				{
					csManager.obj_this.SendMessage("BuildingIn",message(num_doorthis,obj_doorthis));
				}
				else
				{
					MessageOpen(31);
				}
				break;

			case 274:
				if (Use.GJI().ContainsKey("308085") == true)
				{
					csManager.obj_this.SendMessage("BuildingIn",message(num_doorthis,obj_doorthis));
				}
				else
				{
					MessageOpen(30);
				}
				break;

			case 275:
				if (Use.GJI().ContainsKey("308091") == true)
				{
					csManager.obj_this.SendMessage("BuildingIn",message(num_doorthis,obj_doorthis));
				}
				else
				{
					MessageOpen(32);
				}
				break;
			
			// Buildings not listed here can always be entered.
			default:
				csManager.obj_this.SendMessage("BuildingIn",message(num_doorthis,obj_doorthis));
				break;
			}
			break;
		
		case 4:

			int index2 = Use.GetBuildingInfo(Use.GIDD(num_doorthis).building_conect).index;

			switch (index2)
			{
			// The first try only records journal entry 308038 and shows pop-up 4. Entry needs a
			// later try with 303017 present.
			case 243:
				// 해치로 들어가는 사인
				if (Use.GJI().ContainsKey("308038") == false)
				{
					GameData.JournalInit(308038);
					JournalUpdate();
					JournalListReset();
					JournalList(308038);

					MessageOpen(4);
				}
				else
				{
					if (Use.GJI().ContainsKey("303017") == true)
					{
						csManager.obj_this.SendMessage("BuildingIn",message(num_doorthis,obj_doorthis));
					}
					else
					{
						MessageOpen(5);
					}
				}

				break;

			case 265:
				if (Use.GJI().ContainsKey("302063") == true)
				{
					csManager.obj_this.SendMessage("BuildingIn",message(num_doorthis,obj_doorthis));
				}
				else
				{
					MessageOpen(15);
				}
				break;

			default:
				csManager.obj_this.SendMessage("BuildingIn",message(num_doorthis,obj_doorthis));
				break;
			}
			break;

		case 5:
			// 방안으로 들어가기
			csManager.obj_this.SendMessage("BuildingIn",message(num_doorthis,obj_doorthis));
			break;
		
		case 6:
			// 전이 문
			csManager.obj_this.SendMessage("BuildingOut",num_doorthis);
			break;
		
		case 7:
			// 이동
			csManager.obj_this.SendMessage("MapChange",7);
			break;

		case 8:
			// 이동
			csManager.obj_this.SendMessage("MapChange",8);
			break;

		case 9:
			// 이동
			if (Use.isMBOpen("LabolatoryOpen") == true)
			{
				csManager.obj_this.SendMessage("DefenceInRoom",message(num_doorthis,obj_doorthis));
			}
			else
			{
				// The player is released before the menu opens, since no room is entered.
				csManager.obj_player.SendMessage("SetMove");
				TotalMenuOpen(12);
			}
			break;

		}
	}

	void SetPlayerDoorActive(object[] obj)
	{
		// The previous pop-up is closed before the new door is stored. obj must hold a string and
		// then a GameObject, or the casts throw.
		PlayerMessageClose();
		num_doorthis = (string)obj[0];
		obj_doorthis = (GameObject)obj[1];
	}

	void MessageOpen(int num_temp)
	{
		ok_message = true;
		obj_messagepop.SetActive(true);

		// Sub-pop-ups 1 to 32 are hidden, so num_temp must lie in that range and the array needs
		// at least 33 entries.
		for (int i=1; i<=32; i++)
		{
			obj_messagepopsub[i].SetActive(false);
		}
		num_messagethis = num_temp;
		obj_messagepopsub[num_temp].SetActive(true);

		csManager.obj_player.SendMessage("SetMove");
	}

	void PlayerMessageClose()
	{
		// Closing pop-up 3 opens pop-up 10 in its place, so the panel stays open.
		if (num_messagethis == 3)
		{
			MessageOpen(10);
		}
		else
		{
			// Pop-ups 16 and 24 restore normal game speed when they close.
			if (num_messagethis == 16 || num_messagethis == 24)
			{
				Time.timeScale = 1.0f;
			}

			num_messagethis = 0;
			ok_message = false;
			obj_messagepop.SetActive(false);
		}
	}

	void PlayerSaveDeskOk()
	{
		// Saving again in the building already set as the shelter does nothing.
		if (Use.GetPI().shelter_building != csManager.buildinginfo.num_building)
		{
			csManager.obj_this.SendMessage("ActiveAudio",message("Save",csManager.tr_player,false,false));
			// SendMessage runs SaveDesk before it returns, so the shelter read below reflects any
			// change it made.
			csManager.obj_this.SendMessage("SaveDesk");

			// sector 변경시 시스템 메시지 출력


			string temp = string.Empty;

			if (Use.GetPI().shelter_building != string.Empty)
			{

				// Only shelter indices 111 to 128 have a name. Any other index leaves temp empty,
				// and that empty text is still sent.
				switch (Use.GetBuildingInfo(Use.GetPI().shelter_building).index)
				{
				case 111:
					temp = Use.GetLocal(968);
					break;
				case 112:
					temp = Use.GetLocal(969);
					break;
				case 113:
					temp = Use.GetLocal(983);
					break;
				case 114:
					temp = Use.GetLocal(995);
					break;
				case 115:
					temp = Use.GetLocal(996);
					break;
				case 116:
					temp = Use.GetLocal(992);
					break;
				case 117:
					temp = Use.GetLocal(696);
					break;
				case 118:
					temp = Use.GetLocal(697);
					break;
				case 119:
					temp = Use.GetLocal(158);
					break;
				case 120:
					temp = Use.GetLocal(161);
					break;
				case 121:
					temp = Use.GetLocal(726);
					break;
				case 122:
					temp = Use.GetLocal(1046);
					break;
				case 123:
					temp = Use.GetLocal(1047);
					break;
				case 124:
					temp = Use.GetLocal(1049);
					break;
				case 125:
					temp = Use.GetLocal(1048);
					break;
				case 126:
					temp = Use.GetLocal(1425);
					break;
				case 127:
					temp = Use.GetLocal(1426);
					break;
				case 128:
					temp = Use.GetLocal(1435);
					break;
				}
			}

			csManager.obj_uiboss.SendMessage("ActiveSystemText",Use.GetLocal(1374));
			csManager.obj_uiboss.SendMessage("ActiveSystemText",temp);
			
			LeftClose(true);



		}
	}

	void PlayerSaveOpen()
	{
		ok_save = true;
		obj_save.SetActive(true);

		// While timing_detection is above 0, the OK button cannot be clicked and its label is
		// drawn in the disabled colour.
		if (csManager.obj_player.GetComponent<csPlayer>().timing_detection > 0 )
		{
			// 저장 불가
			obj_savesub.transform.Find("Label_In").GetComponent<UILabel>().text = Use.GetLocal(1018);
			obj_savesub.transform.Find("Button_Ok").GetComponent<BoxCollider>().enabled = false;
			obj_savesub.transform.Find("Button_Ok/Label").GetComponent<UILabel>().color = color_set[4];
		}
		else
		{
			// 저장 허기
			obj_savesub.transform.Find("Label_In").GetComponent<UILabel>().text = Use.GetLocal(170);
			obj_savesub.transform.Find("Button_Ok").GetComponent<BoxCollider>().enabled = true;
			obj_savesub.transform.Find("Button_Ok/Label").GetComponent<UILabel>().color = color_set[1];
		}

		obj_savesub.transform.Find("Button_Login").gameObject.SetActive(false);
		obj_savesub.transform.Find("Button_Ok").transform.localPosition = new Vector3(0.0f,-100.0f,0.0f);

		// 로그인 관련은 모두 끈다
		obj_saveloginsub.SetActive(false);

		// 저장
		obj_savesub.SetActive(true);
		obj_savingsub.SetActive(false);

		StartCoroutine("HelpSubOpen_Co",11);

	}

	void PlayerSaveOk()
	{
		csManager.obj_player.SendMessage("CloseActiveObj");

		// ok_saving stays false until PlayerSaveOk_Co ends.
		ok_saving = false;

		ok_save = false;
		obj_save.SetActive(false);

		// 퍼스트 데이터 세이브 체크에 따른 데이터 변경
		Use.GetPI().SetFirstSave();

		LoadingOnOff(true,true);
		StartCoroutine("PlayerSaveOk_Co",true);

		csManager.obj_this.SendMessage("SendCustomAnalystics","Save");
	}

	IEnumerator PlayerSaveOk_Co(bool ok_savebutton)
	{
		bool ok_savenew = false;

		while (true)
		{
			int num_container_load=0;
			int num_container_max=0;

			for (int i=0;i<3;i++)
			{
				for (int j=0;j<3;j++)
				{
					if (csManager.mapinfo[i,j].map != null)
					{
						num_container_max++;
					}
				}
			}

			for (int i=0;i<3;i++)
			{
				for (int j=0;j<3;j++)
				{
					if (csManager.mapinfo[i,j].map != null)
					{
						if (csManager.mapinfo[i,j].map.GetComponent<csMap>().ok_loading == true)
						{
							num_container_load++;
						}
					}
				}
			}

			// If no map tile is loaded, both counts are 0 and the wait ends at once. Real-time
			// waits are used so the loop still advances while the death screen has slowed
			// Time.timeScale to 0.2.
			if (num_container_load >= num_container_max)
			{
				break;
			}

			yield return new WaitForSecondsRealtime(0.02f);
		}

		if (Use.GetBI().tutorial != 0)
		{
			Use.CCD("1").pos.SetVector3(csManager.tr_player.localPosition.x,csManager.tr_player.localPosition.y,csManager.tr_player.localPosition.z);

			for (int i=0;i<3;i++)
			{
				for (int j=0;j<3;j++)
				{
					if (csManager.mapinfo[i,j].map != null)
					{
						csManager.mapinfo[i,j].map.SendMessage("Collect");
						yield return new WaitForSecondsRealtime(0.05f);
					}
				}
			}

			if (csManager.buildinginfo.building != null)
			{
				csManager.buildinginfo.building.SendMessage("Collect");

				if (ok_savebutton == true)
				{
					// The building is recorded only for a save made with the button. A save after
					// death leaves it as it was.
					Use.GetPI().SetBuilding(csManager.buildinginfo.num_building);
				}
			}

			// The centre tile of the 3x3 grid gives the saved map position.
			Use.GetPI().SetMap(csManager.mapinfo[1,1].map_x, csManager.mapinfo[1,1].map_z);

			// A save after death also resets the death state.
			if (ok_savebutton == false)
			{
				Use.GetPI().DeadReset();
			}
		}

		int count = 0;
		// SaveGame runs on a worker thread so the frame loop keeps going; ok_savenew is read only
		// after the thread reports Stopped, and count records how many 0.02 s polls that took.
		Thread save_ga = new Thread(() => {
			ok_savenew = SaveLoad.SaveGame();
		} );

		save_ga.Start();

		while (true)
		{
			if (save_ga.ThreadState == System.Threading.ThreadState.Stopped)
			{
				break;
			}


			yield return new WaitForSecondsRealtime(0.02f);
			count++;
		}



		// The later save files are written only while every earlier write has succeeded. One
		// failure skips the rest and shows pop-up 11 below.
		if (ok_savenew == true)
		{
			ok_savenew = SaveLoad.SaveBi();
		}

		if (ok_savenew == true)
		{
			ok_savenew = SaveLoad.SavePi();
		}

		// This counter goes up whether or not the save succeeded.
		SaveLoad.save_old_default++;

		if (ok_savebutton == true)
		{
			// The save button keeps the saving screen up for at least 2.5 s in all. For example,
			// 50 polls is about 1 s of saving, which leaves a 1.5 s wait.
			float num_waitsec = 2.5f - (count * 0.02f);

			if (num_waitsec > 0)
			{
				yield return new WaitForSecondsRealtime(num_waitsec);
			}
		}
		
		// 최초 세이브의 경우
		PlayerPrefs.SetInt("FirstSave",1);
		PlayerPrefs.Save();


		if (ok_savenew == false)
		{
			MessageOpen(11);
		}
		else
		{
			yield return new WaitForSecondsRealtime(1.0f); 
		}

		if (ok_savebutton == true)
		{
			LoadingOnOff(false,true);
			TotalMenuClose();
		}

		// This is set on every path, including a failed save. PlayerDead_Co waits on this flag, so
		// every return from this coroutine must pass through here.
		ok_saving = true;
	}

	void TutoEnd()
	{
		// UI state 9 covers the teardown, and 0 is set once every UI has been reset.
		num_uistate = 9;
		
		ok_saving = false;

		MissionCompassClose();
		// 기지 UI 제거
		StopCoroutine("BaseUIActive_Co");
		BaseUIChange(0);
		csManager.obj_player.SendMessage("SetStop");

		// Dead을
		ok_attackcoutinue = false;

		// 열린 모든 UI를 닫고 State 체크
		LeftClose(true);
		PlayerMessageClose();

		UIReset(); // 모든 UI를 정리후

		num_uistate = 0;

		csManager.obj_this.SendMessage("TutoEnd");
	}

	void PlayerDead()
	{
		num_uistate = 9;

		ok_saving = false;

		MissionCompassClose();
		// 기지 UI 제거
		StopCoroutine("BaseUIActive_Co");
		StartCoroutine("PlayerDead_Co");

		// The death position is stored before the save coroutine can write it.
		Use.GetPI().SetDeadPos(this_code);
		
		if (Use.GetBI().tutorial != 0)
		{
			StartCoroutine("PlayerSaveOk_Co",false);
		}
	}

	IEnumerator PlayerDead_Co()
	{
		// 레프트 오프
		// 중앙 스테이터스 오프
		// Dead을
		ok_attackcoutinue = false;

		// 열린 모든 UI를 닫고 State 체크
		LeftClose(true);
		PlayerMessageClose();
		// Game time slows to 0.2 during the death screen. It goes back to 1 below, once the save
		// has finished when one was started.
		Time.timeScale = 0.2f;
	
		UIReset(); // 모든 UI를 정리후
		ActiveDead();

		// Dead
		obj_dead.SetActive(true);
		obj_dead.transform.Find("Label_Text").gameObject.SetActive(true);
		obj_dead.transform.Find("Button_ReStart").gameObject.SetActive(false);
		obj_dead.transform.Find("Label_Dead").GetComponent<UILabel>().alpha = 0;
		obj_dead.transform.Find("Label_Dead").GetComponent<TweenAlpha>().from = 0;
		obj_dead.transform.Find("Label_Dead").GetComponent<TweenAlpha>().to =1;
		obj_dead.transform.Find("Label_Dead").GetComponent<TweenAlpha>().duration = 5.0f;
		obj_dead.transform.Find("Label_Dead").GetComponent<TweenAlpha>().delay = 2;
		obj_dead.transform.Find("Label_Dead").GetComponent<TweenAlpha>().enabled = true;
		obj_dead.transform.Find("Label_Dead").GetComponent<TweenAlpha>().ResetToBeginning();
		obj_dead.transform.Find("Label_Dead").GetComponent<TweenAlpha>().PlayForward();

		// The title tween takes its 2 s delay plus 5 s to fade in, so 8 s of real time lets it
		// finish. Scaled time would run five times slower at a time scale of 0.2.
		yield return new WaitForSecondsRealtime(8.0f); 

		if (Use.GetBI().tutorial != 0)
		{
			// This waits for PlayerSaveOk_Co, which PlayerDead starts in the same case, to set
			// ok_saving.
			while (true)
			{
				yield return new WaitForSecondsRealtime(0.02f); 

				if (ok_saving == true)
				{
					break;
				}
			}
		}

		Time.timeScale = 1.0f;
		obj_dead.transform.Find("Label_Text").gameObject.SetActive(false);

		yield return new WaitForSecondsRealtime(1.0f); 

		obj_dead.transform.Find("Label_Dead").GetComponent<TweenAlpha>().enabled = false;
		obj_dead.transform.Find("Button_ReStart").gameObject.SetActive(true);

		// The restart button becomes usable only after the title has faded in and any save has
		// ended.
		num_uistate = 5;
		ok_dead = true;
	}
	
	void PlayerReStart()
	{
		StartCoroutine("PlayerReStart_Co");
	}

	IEnumerator PlayerReStart_Co()
	{
		num_uistate = 9;

		obj_dead.transform.Find("Button_ReStart").gameObject.SetActive(false);
		obj_dead.transform.Find("Label_Dead").GetComponent<UILabel>().alpha = 1;
		obj_dead.transform.Find("Label_Dead").GetComponent<TweenAlpha>().from = 1.0f;
		obj_dead.transform.Find("Label_Dead").GetComponent<TweenAlpha>().to =0;
		obj_dead.transform.Find("Label_Dead").GetComponent<TweenAlpha>().duration = 2.0f;
		obj_dead.transform.Find("Label_Dead").GetComponent<TweenAlpha>().delay = 0;
		obj_dead.transform.Find("Label_Dead").GetComponent<TweenAlpha>().enabled = true;
		obj_dead.transform.Find("Label_Dead").GetComponent<TweenAlpha>().ResetToBeginning();
		obj_dead.transform.Find("Label_Dead").GetComponent<TweenAlpha>().PlayForward();

		yield return new WaitForSeconds(2.0f); 

		// 멘탈이라면 멘탈을 끈다
		if (ok_mental == true)
		{
			// A running mental break is stopped before the scene reloads.
			StopCoroutine("StopMentalBreak");
			StopMentalBreak();
		}

		obj_dead.SetActive(false);

		PadeOnOff(true);

		yield return new WaitForSeconds(1.0f); 

		ok_dead = false;

		if (Use.GetBI().tutorial != 0)
		{
			// Tutorial 0 takes the tutorial restart path.
			csManager.obj_this.SendMessage("ReStart");
		}
		else
		{
			csManager.obj_this.SendMessage("TutoReStart");
		}
		PadeAlpha(false);

		// The load state is cleared before the loading screen opens.
		BaseData.load_state = string.Empty;
		LoadingOnOff(true,true);
	}

	/// <summary>
	/// The despair death has begun: input stops and every open panel is closed, while the player
	/// character plays out its end.
	/// </summary>
	void PlayerLostHope()
	{
		num_uistate = 9;

		ok_attackcoutinue = false;

		MissionCompassClose();
		LeftClose(true);
		PlayerMessageClose();
	}

	/// <summary>
	/// The despair death ends as any death does: the dead screen, and the save when not in the
	/// tutorial.
	/// </summary>
	void PlayerLostHopeSave()
	{
		PlayerDead();
	}

	void MapOnOffInstance()
	{
		ok_mapmini = true;
		MapOnOff();
	}

	/// <summary>
	/// Turns the minimap in the top right on or off. The map object stays active either way; only
	/// its camera, the HUD frame, the code label place and the hotkey hint follow the switch.
	/// </summary>
	void MapOnOff()
	{
		ok_mapmini = !ok_mapmini;

		obj_map.transform.Find("Camera").gameObject.SetActive(ok_mapmini);
		obj_base.transform.Find("TopRightUI/MapSub").gameObject.SetActive(ok_mapmini);

		if (ok_mapmini)
		{
			obj_base.transform.Find("TopRightUI/Label_Code").localPosition = new Vector3(-115.0f, -268.0f, 0.0f);
			obj_base.transform.Find("TopRightUI/Button_MapOnOff/Sprite_Front").GetComponent<UISprite>().spriteName = "Icon_100";
			MapUpdate();
		}
		else
		{
			obj_base.transform.Find("TopRightUI/Label_Code").localPosition = new Vector3(-83.0f, -152.0f, 0.0f);
			obj_base.transform.Find("TopRightUI/Button_MapOnOff/Sprite_Front").GetComponent<UISprite>().spriteName = "Icon_117";
		}

		switch (Use.GetBI().hotkeyhelp)
		{
		case 0:
			obj_base.transform.Find("TopRightUI/Button_HotKeyPC/Label_Text_0").gameObject.SetActive(ok_mapmini);
			break;
		case 1:
			obj_base.transform.Find("TopRightUI/Button_HotKeyPad/Label_Text_0").gameObject.SetActive(ok_mapmini);
			break;
		}
	}

	/// <summary>
	/// The map panel is never switched off, because its camera also draws the minimap. Opening
	/// brings it back on screen from where LeftClose parked it, centred on the player.
	/// </summary>
	void PlayerMapOpen()
	{
		ok_map = true;
		map_x_add = 0;
		map_z_add = 0;
		PlayerMapDir(0);
		obj_map.transform.localPosition = new Vector3(-230, 0, -300);
		map_code.enabled = true;

		map_timing = 1.0f;
		MapUpdate();

		StartCoroutine("HelpSubOpen_Co", 14);

		if (Use.GetBI().tutorial != 0)
		{
			csManager.obj_this.SendMessage("MapLoadingCount", 1);
		}
	}

	/// <summary>
	/// The held map arrows: 1 up, 2 down, 3 left, 4 right, and 0 on release. MapUpdate moves the
	/// view while one is held.
	/// </summary>
	void PlayerMapDir(int num_dir)
	{
		dir_map = num_dir;
	}

	/// <summary>
	/// After the player is put somewhere else, the map and the code are checked again on the next
	/// update instead of waiting for their timers.
	/// </summary>
	void PlayerMapTiming()
	{
		map_timing = 1.0f;
		com_pos_x = -1000;
		com_pos_z = -1000;
	}

	/// <summary>
	/// Draws the 105 by 105 map texture: the 21 by 21 tiles around the centre tile, 5 pixels each.
	/// A tile that has been entered shows its small-map colours, turned with the tile; every other
	/// tile stays clear.
	/// </summary>
	void MapTextureSet()
	{
		map_pos_x = csManager.mapinfo[1,1].map_x;
		map_pos_z = csManager.mapinfo[1,1].map_z;

		Color32[] col_pixel = new Color32[105 * 105];
		string str_mapid = string.Empty;
		int[] map_color = null;
		int num_rot = 0;
		int num_x = 0;
		int num_z = 0;
		int num_temp = 0;

		for (int i = 0; i < 21; i++)
		{
			for (int j = 0; j < 21; j++)
			{
				str_mapid = (map_pos_x - 10 + i).ToString("000000") + (map_pos_z - 10 + j).ToString("000000");
				map_color = map_colorclean;
				num_rot = 0;
				if (Use.GetMapList(str_mapid) != null && Use.isMBOpen(str_mapid) && BaseData.SmallMapName.ContainsKey(Use.GetMapList(str_mapid).mapnum))
				{
					map_color = BaseData.SmallMapName[Use.GetMapList(str_mapid).mapnum].color;
					num_rot = ((Use.GetMapList(str_mapid).rot_y / 90) % 4 + 4) % 4;
				}

				// The 25 colours run row by row from the top (north) row; each quarter turn of the
				// tile turns the pattern with it.
				for (int a = 0; a < 5; a++)
				{
					for (int b = 0; b < 5; b++)
					{
						num_x = a;
						num_z = b;
						for (int r = 0; r < num_rot; r++)
						{
							num_temp = num_x;
							num_x = 4 - num_z;
							num_z = num_temp;
						}
						col_pixel[(j * 5 + b) * 105 + i * 5 + a] = col_mam[map_color[(4 - num_z) * 5 + num_x]];
					}
				}
			}
		}

		tex2d_map.SetPixels32(col_pixel);
		tex2d_map.Apply();
		tex_map.mainTexture = tex2d_map;
	}

	/// <summary>
	/// Puts a marker on each entered building whose code lies on the drawn map, up to the 200
	/// markers of the pool; the unused ones are hidden.
	/// </summary>
	void MapMarkerSet()
	{
		float num_scale = tex_map.width / 2100.0f;
		int num_marker = 0;
		int num_x = 0;
		int num_z = 0;

		foreach (KeyValuePair<string, GameData.BuildingInfo> kvp_building in GameData.BuildingDic)
		{
			if (num_marker < 200 && !string.IsNullOrEmpty(kvp_building.Value.code) && Use.isMBOpen(kvp_building.Key))
			{
				// A code is in metres, map x times 100 plus the place on the tile, written with a
				// dot before the last three digits; the drawn map is centred on its centre tile.
				num_x = int.Parse(kvp_building.Value.code.Split(':')[0].Replace(".", "")) - (map_pos_x * 100 + 50);
				num_z = int.Parse(kvp_building.Value.code.Split(':')[1].Replace(".", "")) - (map_pos_z * 100 + 50);
				if (Mathf.Abs(num_x) <= 1050 && Mathf.Abs(num_z) <= 1050)
				{
					tr_mapdoor[num_marker].localPosition = new Vector3(num_x * num_scale, num_z * num_scale, 0.0f);
					spr_mapdoor[num_marker].enabled = true;
					num_marker++;
				}
			}
		}

		for (int i = num_marker; i < 200; i++)
		{
			spr_mapdoor[i].enabled = false;
		}
	}

	/// <summary>
	/// The player is put straight into a building (a load, the shelter, the defence room): the map
	/// is drawn for the field around it and the code becomes the building's.
	/// </summary>
	void MapBuildingIn(string code)
	{
		MapTextureSet();
		MapMarkerSet();
		SetCompassUpdate(code);
	}

	/// <summary>
	/// Keeps the map, and the minimap drawn from it, centred on the player: the map and marker
	/// layers move under the player marker, and by the pan offset while the map is open. The
	/// texture is redrawn, at most once a second, when the centre tile has changed.
	/// </summary>
	void MapUpdate()
	{
		map_timing += Time.unscaledDeltaTime;
		if (map_timing >= 1.0f)
		{
			map_timing = 0.0f;
			if (csManager.mapinfo[1,1].map_x != map_pos_x || csManager.mapinfo[1,1].map_z != map_pos_z)
			{
				MapTextureSet();
				MapMarkerSet();
			}
		}

		float num_scale = tex_map.width / 2100.0f;
		Vector3 vec_player = new Vector3((num_playerx - ((map_pos_x - 150000) * 100 + 50)) * num_scale, (nun_playerz - ((map_pos_z - 150000) * 100 + 50)) * num_scale, 0.0f);
		tr_mapplayer.localPosition = vec_player;
		tr_mapplayer.localEulerAngles = new Vector3(0.0f, 0.0f, -csManager.tr_player.eulerAngles.y);

		if (ok_map)
		{
			switch (dir_map)
			{
			case 1:
				map_z_add += 5;
				break;
			case 2:
				map_z_add -= 5;
				break;
			case 3:
				map_x_add -= 5;
				break;
			case 4:
				map_x_add += 5;
				break;
			}
			// The view moves at most half the map away from the player.
			if (map_x_add > tex_map.width / 2)		map_x_add = tex_map.width / 2;
			if (map_x_add < -tex_map.width / 2)		map_x_add = -tex_map.width / 2;
			if (map_z_add > tex_map.height / 2)		map_z_add = tex_map.height / 2;
			if (map_z_add < -tex_map.height / 2)	map_z_add = -tex_map.height / 2;
		}

		tex_map.transform.parent.localPosition = -vec_player - new Vector3(map_x_add, map_z_add, 0.0f);
		tr_mapplayer.parent.localPosition = tex_map.transform.parent.localPosition;
	}

	/// <summary>
	/// The player's code in the HUD and on the map. Outside it is read from the player's place on
	/// the centre tile, in metres from the first map tile (150000); in a building it stays where
	/// SetCompassUpdate put it. The labels and this_code change only when the place does, or after
	/// com_pos is reset to -1000.
	/// </summary>
	void CompassUpdate()
	{
		if (Use.GetPI().inout == 1 && csManager.mapinfo[1,1].map != null)
		{
			Vector3 vec_temp = csManager.tr_player.position - csManager.mapinfo[1,1].map.transform.position;
			num_playerx = (csManager.mapinfo[1,1].map_x - 150000) * 100 + Mathf.RoundToInt(vec_temp.x) + 50;
			nun_playerz = (csManager.mapinfo[1,1].map_z - 150000) * 100 + Mathf.RoundToInt(vec_temp.z) + 50;
		}

		if (num_playerx != com_pos_x || nun_playerz != com_pos_z)
		{
			com_pos_x = num_playerx;
			com_pos_z = nun_playerz;
			// Kilometres with three decimals, e.g. 2665 m shows "02.665", the form the mission
			// codes are compared in.
			this_code = (com_pos_x / 1000).ToString("00") + "." + (com_pos_x % 1000).ToString("000") + ":" + (com_pos_z / 1000).ToString("00") + "." + (com_pos_z % 1000).ToString("000");
			lab_code.text = this_code;
			map_code.text = this_code;
		}
	}

	/// <summary>
	/// Takes a building code (the door's place, e.g. "15002.665:15002.659") as the player's place.
	/// </summary>
	void SetCompassUpdate(string code)
	{
		num_playerx = int.Parse(code.Split(':')[0].Replace(".", "")) - 15000000;
		nun_playerz = int.Parse(code.Split(':')[1].Replace(".", "")) - 15000000;
		CompassUpdate();
	}

	/// <summary>
	/// Opens the subway panel at a station: obj holds the station item at 0 and its object at 1.
	/// Using a station registers it; the stations of the same line that have been registered are
	/// the ones that can be ridden to, and the first of them after this one is chosen.
	/// </summary>
	void PlayerSubwayActive(object[] obj)
	{
		PlayerMoveDeActive();

		num_subwaythis = (string)obj[0];
		BaseData.SubwayInfo subway_this = Use.GetSubway(Use.GIDS(num_subwaythis).index);
		num_subwaythisreal = (subway_this.type * 1000 + subway_this.lowtype).ToString();
		Use.MBOpen(num_subwaythisreal);

		listSubwayThisLine = Use.GetSubwayList(subway_this.type);
		num_subwaylistindex = Use.GetSubwayListIndex(subway_this.index, listSubwayThisLine);
		num_subwaychange = num_subwaylistindex;
		for (int i = 1; i < listSubwayThisLine.Count; i++)
		{
			int num_next = (num_subwaylistindex + i) % listSubwayThisLine.Count;
			if (Use.isMBOpen((listSubwayThisLine[num_next].type * 1000 + listSubwayThisLine[num_next].lowtype).ToString()))
			{
				num_subwaychange = num_next;
				break;
			}
		}

		ok_subway = true;
		obj_subway.SetActive(true);
		SubwayStateUpdate();
		StartCoroutine("HelpSubOpen_Co", 6);
		TotalMenuButtonNum(21);
	}

	/// <summary>
	/// Shows the chosen station, the ride time (the times of the stations passed, up to the
	/// destination) and the player's state after the ride, as the sleep panel does. The ride is
	/// possible to another registered station when the player can bear its hours.
	/// </summary>
	void SubwayStateUpdate()
	{
		BaseData.SubwayInfo subway_next = listSubwayThisLine[num_subwaychange];
		num_subwayindexthis = subway_next.index;

		num_subwaytimetotal = 0;
		for (int i = System.Math.Min(num_subwaylistindex, num_subwaychange) + 1; i <= System.Math.Max(num_subwaylistindex, num_subwaychange); i++)
		{
			num_subwaytimetotal += listSubwayThisLine[i].time;
		}
		num_subwaytimetotalmax = Mathf.FloorToInt(Use.CCDH("1").SubwayOneHour());

		ok_subwaymove = num_subwaychange != num_subwaylistindex && num_subwaytimetotal <= num_subwaytimetotalmax
			&& Use.isMBOpen((subway_next.type * 1000 + subway_next.lowtype).ToString());

		// Slots 0 and 1 are added to wound and life, slot 2 is taken off hunger, slot 3 is the
		// stamina itself and slot 5 is taken off mental.
		float[] num_checknext = Use.CCDH("1").SubwayCal(num_subwaytimetotal);

		spr_lifesubwaynext.fillAmount = (Use.CCDH("1").life + num_checknext[1])/Use.CCDH("1").lifemax;
		spr_woundsubwaynext.fillAmount = (Use.CCDH("1").lifewound + num_checknext[0])/Use.CCDH("1").lifemax;
		lab_lifesubwaynext.text = (Use.CCDH("1").life + num_checknext[1]).ToString("N0") + "/" + (Use.CCDH("1").lifewound + num_checknext[0]).ToString("N0") + "(" + Use.CCDH("1").lifemax.ToString("N0") + ")";

		spr_steminasubwaynext.fillAmount = num_checknext[3]/Use.CCDH("1").steminamax;
		spr_hungrysubwaynext.fillAmount = (Use.CCDH("1").steminahungry - num_checknext[2])/Use.CCDH("1").steminamax;
		lab_steminasubwaynext.text = num_checknext[3].ToString("N0") + "/" + (Use.CCDH("1").steminahungry - num_checknext[2]).ToString("N0") + "(" + Use.CCDH("1").steminamax.ToString("N0") + ")";

		spr_mentalsubwaynext.fillAmount = (Use.CCDH("1").mental - num_checknext[5])/Use.CCDH("1").mentalmax;
		lab_mentalsubwaynext.text = (Use.CCDH("1").mental - num_checknext[5]).ToString("N0") + "/" + Use.CCDH("1").mentalmax.ToString("N0");

		lab_subwayname.text = Use.GetLocal(subway_next.name);
		lab_subwaytime.text = num_subwaytimetotal.ToString() + Use.GetLocal(181);

		if (ok_subwaymove)
		{
			obj_subway.transform.Find("Button_Ok/Label").GetComponent<UILabel>().color = color_set[1];
		}
		else
		{
			obj_subway.transform.Find("Button_Ok/Label").GetComponent<UILabel>().color = color_set[4];
		}

		// On the line map the marker stands at the chosen station and the map is moved by its
		// offset.
		if (ok_subwaymap)
		{
			tr_subwaymapmarker.localPosition = new Vector3(subway_next.map_marker[0], subway_next.map_marker[1], 0.0f);
			tex_subwaymap.uvRect = new Rect(subway_next.map_offset[0], subway_next.map_offset[1], tex_subwaymap.uvRect.width, tex_subwaymap.uvRect.height);
		}
	}

	/// <summary>
	/// Starts the ride: the manager is sent the destination's subway index and the ride hours.
	/// </summary>
	void SubwayOk()
	{
		if (ok_subwaymove)
		{
			LeftClose(true);
			csManager.obj_this.SendMessage("SubwayActive", message(num_subwayindexthis, num_subwaytimetotal));
		}
	}
}
