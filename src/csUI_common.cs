/*
 * Drives the side menu that pauses the game and switches between the player's panels.
 * TotalMenuOpen stops game time and the player, rebinds the button array through TotalMenuReset,
 * opens the panel for the requested number and then calls TotalMenuButton. TotalMenuButton first
 * gives every bound button an enabled or locked look from the tutorial and game state, then shows
 * and places the buttons for the current page. The BI menutype sets the layout: type 0 is a
 * five-button column with up and down arrows, and type 1 is the selected item drawn large above a
 * two-column grid. TotalMenuUp and TotalMenuDown only move num_menuchoicelist to another page
 * start and redraw.
 */
using UnityEngine;

public partial class csUI : MonoBehaviour
{
	//이벤트 메세지 함수 조작법//
	void TotalMenuReset()
	{
		// Only menutype 0 and 1 are handled; any other value leaves both sub-panels and both
		// button arrays as they were.
		int GType = Master.Use.GetBI().menutype;
		switch(GType)
		{
		case 0:
			obj_menuchoicesub[0].SetActive(true);
			obj_menuchoicesub[1].SetActive(false);
			// Indices 1-13 and 21-25 are looked up by name under the active sub-panel, and 14-20
			// and 26-30 are set to null so the loops in TotalMenuButton can skip them with a null
			// check; element 0 is never written here.
			for(int i=1;i<=30;i++)
			{
				if(i <= 13)
				{
					// Transform.Find returns null for a missing child, and reading .gameObject
					// from it throws, so every Button_Choice_ name in these ranges has to exist
					// under the sub-panel.
					obj_menuchoicebutton[i] = obj_menuchoicesub[0].transform.Find("Button_Choice_" + i.ToString()).gameObject;
				}
				else if(i > 20 && i <= 25)
				{
					obj_menuchoicebutton[i] = obj_menuchoicesub[0].transform.Find("Button_Choice_" + i.ToString()).gameObject;
				}
				else
				{
					obj_menuchoicebutton[i] = null;
				}
			}
			// Type 0 leaves the big-button array untouched; only type 1 reads it.
			break;
		case 1:
			obj_menuchoicesub[0].SetActive(false);
			obj_menuchoicesub[1].SetActive(true);
			for(int i=1;i<=30;i++)
			{
				if(i <= 13)
				{
					obj_menuchoicebutton[i] = obj_menuchoicesub[1].transform.Find("Button_Choice_" + i.ToString()).gameObject;
					// Type 1 also binds the copy of each button under MenuChoiceSubBig, which
					// TotalMenuButton shows at full scale for the selected item.
					obj_menuchoicebuttonbig[i] = obj_menuchoicesub[1].transform.Find("MenuChoiceSubBig/Button_Choice_" + i.ToString()).gameObject;
				}
				else if(i > 20 && i <= 25)
				{
					obj_menuchoicebutton[i] = obj_menuchoicesub[1].transform.Find("Button_Choice_" + i.ToString()).gameObject;
					obj_menuchoicebuttonbig[i] = obj_menuchoicesub[1].transform.Find("MenuChoiceSubBig/Button_Choice_" + i.ToString()).gameObject;
				}
				else
				{
					obj_menuchoicebutton[i] = null;
					obj_menuchoicebuttonbig[i] = null;
				}
			}
			break;
		}
	}
	//이벤트 메세지 함수 조작법//
	void TotalMenuOpen(int num_temp)
	{
		//시간 멈춤//
		Time.timeScale = 0.0f;

		//열기//
		ok_menuchoice = true;
		obj_menuchoice.SetActive(true);

		//초기화//
		TotalMenuReset();

		//히어로 정지//
		csManager.obj_player.SendMessage("StopActive");

		// The pause, reset and player stop above run on every call, but a panel opens only when a
		// different number is requested; asking again for the one already open does nothing more.
		if(num_menuchoice != num_temp)
		{
			//다른 창 열려있으면 닫아줌//
			PlayerMessageClose();
			LeftClose(false);

			num_menuchoice = num_temp;
			// Each panel opens only while its own ok_ flag is false. A number outside 1-13 matches
			// no branch, so no panel opens, but the number is still stored.
			if(num_menuchoice == 1 && ok_playrinfo == false)
				PlayerInfoOpen();
			else if(num_menuchoice == 2 && ok_inven == false)
				PlayerInventoryOpen();
			else if(num_menuchoice == 3 && ok_map == false)
				PlayerMapOpen();
			else if(num_menuchoice == 4 && ok_save == false)
				PlayerSaveOpen();
			else if(num_menuchoice == 6 && ok_mission == false)
				PlayerMissionOpen();
			else if(num_menuchoice == 7 && ok_journal == false)
				PlayerJournalOpen();
			else if(num_menuchoice == 8 && ok_achievement == false)
				PlayerAchievementOpen();
			else if(num_menuchoice == 9 && ok_system == false)
				OpenSystem();
			else if(num_menuchoice == 5 && ok_goother == false)
				GoOtherOpen();
			else if(num_menuchoice == 10 && ok_getpro == false)
				GetProOpen();
			else if(num_menuchoice == 11 && ok_help == false)
				HelpOpen();
			else if(num_menuchoice == 12 && ok_quickmenu == false)
				QuickMenuOpen();
			else if(num_menuchoice == 13 && ok_godefense == false)
				GoDefenseOpen();

			// The page starts at the selected item, and TotalMenuButton maps any item number in a
			// range to the start of the page that holds it.
			num_menuchoicelist = num_menuchoice;
			TotalMenuButton();

			if(num_menuchoice > 0)
				obj_menuchoicebutton[num_menuchoice].transform.Find("Sprite").GetComponent<UISprite>().color = color_set[1];
		}
	}
	//이벤트 메세지 함수 조작법//
	void TotalMenuClose()
	{
		//시간 풀림//
		if(num_uistate == 3 || num_uistate == 101) Time.timeScale = 1;

		//닫기//
		ok_menuchoice = false;
		obj_menuchoice.SetActive(false);
		// -1 matches no menu number, so the next TotalMenuOpen call with any number counts as a
		// change and opens that panel.
		num_menuchoice = -1;
	}
	//이벤트 메세지 함수 조작법//
	void TotalMenuButton()
	{
		// The first pass hides every bound button, and the layout pass shows only those on the
		// current page, so buttons from an earlier page never stay visible.
		int i;

		//버튼 색깔 체크하기//
		if(Master.Use.GetBI().tutorial != 0)
		{
			// Once the tutorial is finished, every bound button starts clickable in color_set[3],
			// and the two checks below lock some of them in color_set[4]; both checks can apply
			// together.
			for(i=1;i<=30;i++)
			{
				if(obj_menuchoicebutton[i] != null)
				{
					obj_menuchoicebutton[i].SetActive(false);
					obj_menuchoicebutton[i].GetComponent<BoxCollider>().enabled = true;
					obj_menuchoicebutton[i].transform.Find("Sprite").GetComponent<UISprite>().color = color_set[3];
					obj_menuchoicebutton[i].transform.Find("Sprite_Front").GetComponent<UISprite>().color = color_set[3];
				}
			}

			// Button 13 has a third sprite, Sprite_Front_2, that is recoloured along with the
			// other two.
			obj_menuchoicebutton[13].transform.Find("Sprite_Front_2").GetComponent<UISprite>().color = color_set[3];

			// In num_uistate 101, buttons 2, 3, 5, 11, 12 and 13 lose their collider and are
			// greyed.
			if(num_uistate == 101)
			{
				obj_menuchoicebutton[2].GetComponent<BoxCollider>().enabled = false;
				obj_menuchoicebutton[2].transform.Find("Sprite").GetComponent<UISprite>().color = color_set[4];
				obj_menuchoicebutton[2].transform.Find("Sprite_Front").GetComponent<UISprite>().color = color_set[4];

				obj_menuchoicebutton[3].GetComponent<BoxCollider>().enabled = false;
				obj_menuchoicebutton[3].transform.Find("Sprite").GetComponent<UISprite>().color = color_set[4];
				obj_menuchoicebutton[3].transform.Find("Sprite_Front").GetComponent<UISprite>().color = color_set[4];

				obj_menuchoicebutton[5].GetComponent<BoxCollider>().enabled = false;
				obj_menuchoicebutton[5].transform.Find("Sprite").GetComponent<UISprite>().color = color_set[4];
				obj_menuchoicebutton[5].transform.Find("Sprite_Front").GetComponent<UISprite>().color = color_set[4];

				obj_menuchoicebutton[11].GetComponent<BoxCollider>().enabled = false;
				obj_menuchoicebutton[11].transform.Find("Sprite").GetComponent<UISprite>().color = color_set[4];
				obj_menuchoicebutton[11].transform.Find("Sprite_Front").GetComponent<UISprite>().color = color_set[4];

				obj_menuchoicebutton[12].GetComponent<BoxCollider>().enabled = false;
				obj_menuchoicebutton[12].transform.Find("Sprite").GetComponent<UISprite>().color = color_set[4];
				obj_menuchoicebutton[12].transform.Find("Sprite_Front").GetComponent<UISprite>().color = color_set[4];

				obj_menuchoicebutton[13].GetComponent<BoxCollider>().enabled = false;
				obj_menuchoicebutton[13].transform.Find("Sprite").GetComponent<UISprite>().color = color_set[4];
				obj_menuchoicebutton[13].transform.Find("Sprite_Front").GetComponent<UISprite>().color = color_set[4];
				obj_menuchoicebutton[13].transform.Find("Sprite_Front_2").GetComponent<UISprite>().color = color_set[4];
			}

			// If GMI holds key "501045" without "501047", buttons 3, 5, 12 and 13 are locked as
			// well.
			if(Master.Use.GMI().ContainsKey("501045") && !Master.Use.GMI().ContainsKey("501047"))
			{
				obj_menuchoicebutton[3].GetComponent<BoxCollider>().enabled = false;
				obj_menuchoicebutton[3].transform.Find("Sprite").GetComponent<UISprite>().color = color_set[4];
				obj_menuchoicebutton[3].transform.Find("Sprite_Front").GetComponent<UISprite>().color = color_set[4];

				obj_menuchoicebutton[5].GetComponent<BoxCollider>().enabled = false;
				obj_menuchoicebutton[5].transform.Find("Sprite").GetComponent<UISprite>().color = color_set[4];
				obj_menuchoicebutton[5].transform.Find("Sprite_Front").GetComponent<UISprite>().color = color_set[4];

				obj_menuchoicebutton[12].GetComponent<BoxCollider>().enabled = false;
				obj_menuchoicebutton[12].transform.Find("Sprite").GetComponent<UISprite>().color = color_set[4];
				obj_menuchoicebutton[12].transform.Find("Sprite_Front").GetComponent<UISprite>().color = color_set[4];

				obj_menuchoicebutton[13].GetComponent<BoxCollider>().enabled = false;
				obj_menuchoicebutton[13].transform.Find("Sprite").GetComponent<UISprite>().color = color_set[4];
				obj_menuchoicebutton[13].transform.Find("Sprite_Front").GetComponent<UISprite>().color = color_set[4];
				obj_menuchoicebutton[13].transform.Find("Sprite_Front_2").GetComponent<UISprite>().color = color_set[4];
			}
		}
		else
		{
			// During the tutorial every button starts locked, and the tutorial step decides which
			// few are unlocked again.
			for(i=1;i<=30;i++)
			{
				if(obj_menuchoicebutton[i] != null)
				{
					obj_menuchoicebutton[i].SetActive(false);
					obj_menuchoicebutton[i].GetComponent<BoxCollider>().enabled = false;
					obj_menuchoicebutton[i].transform.Find("Sprite").GetComponent<UISprite>().color = color_set[4];
					obj_menuchoicebutton[i].transform.Find("Sprite_Front").GetComponent<UISprite>().color = color_set[4];
				}
			}

			obj_menuchoicebutton[13].transform.Find("Sprite_Front_2").GetComponent<UISprite>().color = color_set[4];

			// Before csTutorial step 6 only buttons 1, 9 and 10 can be clicked; from step 6 on,
			// button 2 is added.
			if(csManager.obj_this.GetComponent<csTutorial>().num_stat < 6)
			{
				obj_menuchoicebutton[1].GetComponent<BoxCollider>().enabled = true;
				obj_menuchoicebutton[1].transform.Find("Sprite").GetComponent<UISprite>().color = color_set[3];
				obj_menuchoicebutton[1].transform.Find("Sprite_Front").GetComponent<UISprite>().color = color_set[3];
				
				obj_menuchoicebutton[9].GetComponent<BoxCollider>().enabled = true;
				obj_menuchoicebutton[9].transform.Find("Sprite").GetComponent<UISprite>().color = color_set[3];
				obj_menuchoicebutton[9].transform.Find("Sprite_Front").GetComponent<UISprite>().color = color_set[3];
				
				obj_menuchoicebutton[10].GetComponent<BoxCollider>().enabled = true;
				obj_menuchoicebutton[10].transform.Find("Sprite").GetComponent<UISprite>().color = color_set[3];
				obj_menuchoicebutton[10].transform.Find("Sprite_Front").GetComponent<UISprite>().color = color_set[3];
			}
			else
			{
				obj_menuchoicebutton[1].GetComponent<BoxCollider>().enabled = true;
				obj_menuchoicebutton[1].transform.Find("Sprite").GetComponent<UISprite>().color = color_set[3];
				obj_menuchoicebutton[1].transform.Find("Sprite_Front").GetComponent<UISprite>().color = color_set[3];
				
				obj_menuchoicebutton[2].GetComponent<BoxCollider>().enabled = true;
				obj_menuchoicebutton[2].transform.Find("Sprite").GetComponent<UISprite>().color = color_set[3];
				obj_menuchoicebutton[2].transform.Find("Sprite_Front").GetComponent<UISprite>().color = color_set[3];
				
				obj_menuchoicebutton[9].GetComponent<BoxCollider>().enabled = true;
				obj_menuchoicebutton[9].transform.Find("Sprite").GetComponent<UISprite>().color = color_set[3];
				obj_menuchoicebutton[9].transform.Find("Sprite_Front").GetComponent<UISprite>().color = color_set[3];
				
				obj_menuchoicebutton[10].GetComponent<BoxCollider>().enabled = true;
				obj_menuchoicebutton[10].transform.Find("Sprite").GetComponent<UISprite>().color = color_set[3];
				obj_menuchoicebutton[10].transform.Find("Sprite_Front").GetComponent<UISprite>().color = color_set[3];
			}
		}

		//버튼 체크//
		#region 버튼
		float y_temp = 220;
		// num_temp becomes the first item index of the visible page; a num_menuchoicelist outside
		// 1-13 leaves it 0, so the loop walks indices 0-4.
		int num_temp = 0;
		int GType = Master.Use.GetBI().menutype;
		switch(GType)
		{
		case 0:
			// Type 0 pages hold items 1-5, 6-11 and 12-13. The up arrow is hidden on the first
			// page and the down arrow on the last.
			switch(num_menuchoicelist)
			{
			case 1:
			case 2:
			case 3:
			case 4:
			case 5:
				obj_menuchoicesub[0].transform.Find("Button_Up").gameObject.SetActive(false);
				obj_menuchoicesub[0].transform.Find("Button_Down").gameObject.SetActive(true);
				num_temp = 1;
				break;
			case 6:
			case 7:
			case 8:
			case 9:
			case 10:
			case 11:
				obj_menuchoicesub[0].transform.Find("Button_Up").gameObject.SetActive(true);
				obj_menuchoicesub[0].transform.Find("Button_Down").gameObject.SetActive(true);
				num_temp = 6;
				break;
			case 12:
			case 13:
				num_temp = 12;
				obj_menuchoicesub[0].transform.Find("Button_Up").gameObject.SetActive(true);
				obj_menuchoicesub[0].transform.Find("Button_Down").gameObject.SetActive(false);
				break;
			}
			
			// There are five slots stepping down by 110 from y 220 (220, 110, 0, -110, -220).
			// Index 10 is replaced by 11, so page 6 shows 6, 7, 8, 9 and 11, and button 10 is
			// never placed. On page 12, indices 14-16 are null, so 12 sits at 220 and 13 at 110.
			for(i=num_temp;i<=num_temp+4;i++)
			{
				if(obj_menuchoicebutton[i] != null)
				{
					if(i != 10)
					{
						obj_menuchoicebutton[i].SetActive(true);
						obj_menuchoicebutton[i].transform.localPosition = new Vector3(-565,y_temp,0);
					}
					else
					{
						obj_menuchoicebutton[i+1].SetActive(true);
						obj_menuchoicebutton[i+1].transform.localPosition = new Vector3(-565,y_temp,0);
					}
				}
				// y steps even for a null slot, so each index keeps its fixed row.
				y_temp -= 110;
			}
			
			// The selected item is recoloured after the first pass, which had painted all buttons
			// in color_set[3] or [4].
			if(num_menuchoice > 0)
				obj_menuchoicebutton[num_menuchoice].transform.Find("Sprite").GetComponent<UISprite>().color = color_set[1];
			break;
		case 1:
			// Type 1 hides all big buttons and shows only the selected one; with num_menuchoice 0
			// or below, nothing in this branch is shown.
			for(i=1;i<=30;i++)
			{
				if(obj_menuchoicebuttonbig[i] != null) obj_menuchoicebuttonbig[i].SetActive(false);
			}
			
			if(num_menuchoice > 0)
			{
				obj_menuchoicebuttonbig[num_menuchoice].transform.localPosition = new Vector3(-565,240,0);
				obj_menuchoicebuttonbig[num_menuchoice].transform.localScale = Vector3.one;
				obj_menuchoicebuttonbig[num_menuchoice].SetActive(true);
				obj_menuchoicebuttonbig[num_menuchoice].transform.Find("Sprite").GetComponent<UISprite>().color = color_set[1];
				
				// Buttons 1-13 except 10 form a grid at 0.6 scale. An even count starts a new row
				// at x -600 and lowers y by 70, and an odd count sits at x -530. Rows fall at 100,
				// 30, -40, -110, -180 and -250; for example, button 11 is count 9, at (-530,
				// -180).
				float x_temp = 0;
				float y_temp2 = 170;
				int num_count = 0;
				for(i=1;i<=13;i++)
				{
					if(i != 10)
					{
						if(num_count%2 == 0)
						{
							y_temp2 -= 70;
							x_temp = -600;
						}
						else
						{
							x_temp = -530;
						}
						obj_menuchoicebutton[i].transform.localPosition = new Vector3(x_temp,y_temp2,0);
						obj_menuchoicebutton[i].transform.localScale = Vector3.one*0.6f;
						// SetActive only shows the button; the collider and colour from the first
						// pass stay, so locked items still cannot be clicked.
						obj_menuchoicebutton[i].SetActive(true);
						num_count++;
					}
				}
				
				obj_menuchoicebutton[num_menuchoice].transform.Find("Sprite").GetComponent<UISprite>().color = color_set[1];
			}
			break;
		}
		#endregion
	}
	//이벤트 메세지 함수 조작법//
	void TotalMenuUp()
	{
		// Moves num_menuchoicelist to the start of the previous type 0 page; on the first page it
		// stays put. num_menuchoice and its highlight are kept.
		switch(num_menuchoicelist)
		{
		case 6:
		case 7:
		case 8:
		case 9:
		case 10:
		case 11:
			num_menuchoicelist = 1;
			break;
		case 12:
		case 13:
			num_menuchoicelist = 6;
			break;
		}
		TotalMenuButton();
	}
	//이벤트 메세지 함수 조작법//
	void TotalMenuDown()
	{
		// 1-5 goes to 6 and 6-11 goes to 12; on the last page the value stays put.
		switch(num_menuchoicelist)
		{
		case 1:
		case 2:
		case 3:
		case 4:
		case 5:
			num_menuchoicelist = 6;
			break;
		case 6:
		case 7:
		case 8:
		case 9:
		case 10:
		case 11:
			num_menuchoicelist = 12;
			break;
		}
		TotalMenuButton();
	}
}
