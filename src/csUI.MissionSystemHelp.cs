/*
 * Builds several panels of the csUI screen: a five-row scrolling mission list, the panel that
 * offers to move to the shelter or set it, the emergency button, the pro-info popup and the system
 * menu. MissionListReset redraws the list from num_missionlistpos, and the four scroll methods
 * change that field and then call it. GoOtherOpen sets which panel buttons are enabled.
 * GoShelterActive repeats the same checks before it sends the move message, so the button state
 * and the action agree. Every panel is read from Master.Use data and filled through Transform.Find
 * paths, so renaming a child object in the scene breaks the lookup.
 */
using UnityEngine;

using Pathfinding;

public partial class csUI : MonoBehaviour {

	/// <summary>
	/// Redraws the five mission rows, starting at mission id 501000+num_missionlistpos, then tints
	/// the up and down buttons. It reads num_missionlistpos and sets num_missiontemp, which is
	/// shared scratch state.
	/// </summary>
	void MissionListReset(){
		// Ends up holding the highest id 501000+n that GMI() contains. Because the loop runs
		// upward, a later match overwrites an earlier one. Zero means no key matched.
		int tempmis=0;
		// The bound is Count+1, so n runs from 0 to MissionList.Count inclusive. With 3 missions,
		// ids 501000 to 501003 are checked.
		for(int count=0;count<Master.BaseData.MissionList.Count+1;count++){
			if(Master.Use.GMI().ContainsKey((501000+count).ToString())){
				tempmis=501000+count;
			}
		}
		// Row count runs from 0 to 4 and shows mission num_missionlistpos+count. Label_Count shows
		// that offset, not the full id.
		for(int count=0;count<5;count++){
			num_missiontemp=501000+num_missionlistpos+count;
			obj_missionlist[count].transform.Find("Label_Count").GetComponent<UILabel>().text=(num_missionlistpos+count).ToString();
			// A mission present in GMI() shows its localized title. The highest one, tempmis,
			// becomes the highlighted current row. Every other present mission is drawn as
			// cleared.
			if(Master.Use.GMI().ContainsKey((num_missiontemp).ToString())){
				obj_missionlist[count].transform.Find("Label_Text_1").GetComponent<UILabel>().text="[202020]"+Master.Use.GetLocal(Master.Use.GetMission(num_missiontemp).title)+"[-]";
				// The current row moves its title up to y=25 so that Label_Text_2 fits below it.
				// It shows Sprite_This instead of Sprite_Clear.
				if(num_missiontemp == tempmis){
					obj_missionlist[count].transform.Find("Label_Text_1").localPosition=new Vector3(25,25,0);
					obj_missionlist[count].transform.Find("Sprite_Clear").GetComponent<UISprite>().enabled=false;
					obj_missionlist[count].transform.Find("Sprite_This").GetComponent<UISprite>().enabled=true;
					obj_missionlist[count].transform.Find("Sprite_This").GetComponent<UISprite>().color=color_set[1];
					int num_enemy;
					switch(num_missiontemp){
					// Certain missions add a red (found/total) counter by testing fixed keys in
					// GJI(). Example: if GJI() holds 308003 and 301009 only, the line ends with
					// (2/4).
					case 501003:
						num_enemy=0;
						if(Master.Use.GJI().ContainsKey("308003")){
							num_enemy++;
						}
						if(Master.Use.GJI().ContainsKey("308004")){
							num_enemy++;
						}
						if(Master.Use.GJI().ContainsKey("308014")){
							num_enemy++;
						}
						if(Master.Use.GJI().ContainsKey("301009")){
							num_enemy++;
						}
						obj_missionlist[count].transform.Find("Label_Text_2").GetComponent<UILabel>().text="[202020]"+Master.Use.GetLocal(Master.Use.GetMission(num_missiontemp).text)+"[-]\n[9e0d0d]("+num_enemy.ToString()+"/4)[-]";
						break;
					case 501018:
						num_enemy=0;
						if(Master.Use.GJI().ContainsKey("308039")){
							num_enemy++;
						}
						if(Master.Use.GJI().ContainsKey("308044")){
							num_enemy++;
						}
						if(Master.Use.GJI().ContainsKey("308045")){
							num_enemy++;
						}
						// With all three keys present, the text goes to lab_mission instead of the
						// row. This row's Label_Text_2 is not written in that case.
						if(num_enemy>=3){
							lab_mission.text=Master.Use.GetLocal(691);
						}else{
							obj_missionlist[count].transform.Find("Label_Text_2").GetComponent<UILabel>().text="[202020]"+Master.Use.GetLocal(Master.Use.GetMission(num_missiontemp).text)+"[-]\n[9e0d0d]("+num_enemy.ToString()+"/3)[-]";
						}
						break;
					case 501024:
						num_enemy=0;
						if(Master.Use.GJI().ContainsKey("308051")){
							num_enemy++;
						}
						if(Master.Use.GJI().ContainsKey("308052")){
							num_enemy++;
						}
						obj_missionlist[count].transform.Find("Label_Text_2").GetComponent<UILabel>().text="[202020]"+Master.Use.GetLocal(Master.Use.GetMission(num_missiontemp).text)+"[-]\n[9e0d0d]("+num_enemy.ToString()+"/2)[-]";
						break;
					case 501026:
						if(Master.Use.GJI().ContainsKey("308055")){
							obj_missionlist[count].transform.Find("Label_Text_2").GetComponent<UILabel>().text="[202020]"+Master.Use.GetLocal(1450)+"[-]";
						}else{
							obj_missionlist[count].transform.Find("Label_Text_2").GetComponent<UILabel>().text="[202020]"+Master.Use.GetLocal(Master.Use.GetMission(num_missiontemp).text)+"[-]";
						}
						break;
					case 501037:
						if(Master.Use.GJI().ContainsKey("308072")){
							obj_missionlist[count].transform.Find("Label_Text_2").GetComponent<UILabel>().text="[9e0d0d]"+Master.Use.GetLocal(1323)+"[-]";
						}else{
							obj_missionlist[count].transform.Find("Label_Text_2").GetComponent<UILabel>().text="[202020]"+Master.Use.GetLocal(Master.Use.GetMission(num_missiontemp).text)+"[-]";
						}
						break;
					case 501038:
						// This counter starts at 2, not 0, so it reads (2/4) with neither key
						// present and (4/4) with both.
						num_enemy=2;
						if(Master.Use.GJI().ContainsKey("308063")){
							num_enemy++;
							}
						if(Master.Use.GJI().ContainsKey("308068")){
							num_enemy++;
							}
						obj_missionlist[count].transform.Find("Label_Text_2").GetComponent<UILabel>().text="[202020]"+Master.Use.GetLocal(Master.Use.GetMission(num_missiontemp).text)+"[-]\n[9e0d0d]("+num_enemy.ToString()+"/4)[-]";
						break;
					case 501052:
						num_enemy=0;
						if(Master.Use.GJI().ContainsKey("308088")){
							num_enemy++;
						}
						if(Master.Use.GJI().ContainsKey("308089")){
							num_enemy++;
						}
						if(Master.Use.GJI().ContainsKey("308090")){
							num_enemy++;
						}
						obj_missionlist[count].transform.Find("Label_Text_2").GetComponent<UILabel>().text="[202020]"+Master.Use.GetLocal(Master.Use.GetMission(num_missiontemp).text)+"[-]\n[9e0d0d]("+num_enemy.ToString()+"/3)[-]";
						break;
					default:
						obj_missionlist[count].transform.Find("Label_Text_2").GetComponent<UILabel>().text="[202020]"+Master.Use.GetLocal(Master.Use.GetMission(num_missiontemp).text)+"[-]";
						break;
					}
				}else{
					// A cleared row keeps its title at y=0, shows Sprite_Clear and blanks the
					// second line.
					obj_missionlist[count].transform.Find("Label_Text_1").localPosition=new Vector3(25,0,0);
					obj_missionlist[count].transform.Find("Sprite_Clear").GetComponent<UISprite>().enabled=true;
					obj_missionlist[count].transform.Find("Sprite_Clear").GetComponent<UISprite>().color=color_set[1];
					obj_missionlist[count].transform.Find("Sprite_This").GetComponent<UISprite>().enabled=false;
					obj_missionlist[count].transform.Find("Label_Text_2").GetComponent<UILabel>().text="";
				}
			}else{
				// A mission absent from GMI() hides its title. With pro 0 the title becomes ???.
				// Otherwise it becomes a localized label picked by pro, with values outside 1 to 4
				// also shown as ???. Both cases use the color_set[5] tint.
				if(Master.Use.GetMission(num_missiontemp).pro == 0){
					obj_missionlist[count].transform.Find("Label_Text_1").localPosition=new Vector3(25,0,0);
					obj_missionlist[count].transform.Find("Label_Text_1").GetComponent<UILabel>().text="[202020]???[-]";
					obj_missionlist[count].transform.Find("Label_Text_2").GetComponent<UILabel>().text="";
					obj_missionlist[count].transform.Find("Sprite_Clear").GetComponent<UISprite>().enabled=false;
					obj_missionlist[count].transform.Find("Sprite_This").GetComponent<UISprite>().enabled=true;
					obj_missionlist[count].transform.Find("Sprite_This").GetComponent<UISprite>().color=color_set[5];
				}else{
					obj_missionlist[count].transform.Find("Label_Text_1").localPosition=new Vector3(25,0,0);
					switch(Master.Use.GetMission(num_missiontemp).pro){
					case 1:
						obj_missionlist[count].transform.Find("Label_Text_1").GetComponent<UILabel>().text="[202020]"+Master.Use.GetLocal(311)+"[-]";
						break;
					case 2:
						obj_missionlist[count].transform.Find("Label_Text_1").GetComponent<UILabel>().text="[202020]"+Master.Use.GetLocal(412)+"[-]";
						break;
					case 3:
						obj_missionlist[count].transform.Find("Label_Text_1").GetComponent<UILabel>().text="[202020]"+Master.Use.GetLocal(414)+"[-]";
						break;
					case 4:
						obj_missionlist[count].transform.Find("Label_Text_1").GetComponent<UILabel>().text="[202020]"+Master.Use.GetLocal(413)+"[-]";
						break;
					default:
						obj_missionlist[count].transform.Find("Label_Text_1").GetComponent<UILabel>().text="[202020]???[-]";
						break;
					}
					obj_missionlist[count].transform.Find("Label_Text_2").GetComponent<UILabel>().text="";
					obj_missionlist[count].transform.Find("Sprite_Clear").GetComponent<UISprite>().enabled=false;
					obj_missionlist[count].transform.Find("Sprite_This").GetComponent<UISprite>().enabled=true;
					obj_missionlist[count].transform.Find("Sprite_This").GetComponent<UISprite>().color=color_set[5];
				}
			}
		}
		//Up 버튼 활성화 / 비활성화
		num_missiontemp=501000+num_missionlistpos-1;
		// Up is shown active (color_set[1]) only when the mission just above the window exists.
		// Otherwise it is greyed with color_set[4]. Only the tint changes here; the scroll methods
		// run their own existence check.
		if(Master.Use.GetMission(num_missiontemp) != null){
			obj_mission.transform.Find("ListSub/Button_ListUp/Sprite_Front").GetComponent<UISprite>().color=color_set[1];
			obj_mission.transform.Find("ListSub/Button_ListUpTen/Sprite_Front_0").GetComponent<UISprite>().color=color_set[1];
			obj_mission.transform.Find("ListSub/Button_ListUpTen/Sprite_Front_1").GetComponent<UISprite>().color=color_set[1];
		}else{
			obj_mission.transform.Find("ListSub/Button_ListUp/Sprite_Front").GetComponent<UISprite>().color=color_set[4];
			obj_mission.transform.Find("ListSub/Button_ListUpTen/Sprite_Front_0").GetComponent<UISprite>().color=color_set[4];
			obj_mission.transform.Find("ListSub/Button_ListUpTen/Sprite_Front_1").GetComponent<UISprite>().color=color_set[4];
		}
		//Down 버튼 활성화 / 비활성화
		num_missiontemp=501000+num_missionlistpos+5;
		// Down checks the id five past num_missionlistpos, which is the first mission below the
		// last visible row.
		if(Master.Use.GetMission(num_missiontemp) != null){
			obj_mission.transform.Find("ListSub/Button_ListDown/Sprite_Front").GetComponent<UISprite>().color=color_set[1];
			obj_mission.transform.Find("ListSub/Button_ListDownTen/Sprite_Front_0").GetComponent<UISprite>().color=color_set[1];
			obj_mission.transform.Find("ListSub/Button_ListDownTen/Sprite_Front_1").GetComponent<UISprite>().color=color_set[1];
		}else{
			obj_mission.transform.Find("ListSub/Button_ListDown/Sprite_Front").GetComponent<UISprite>().color=color_set[4];
			obj_mission.transform.Find("ListSub/Button_ListDownTen/Sprite_Front_0").GetComponent<UISprite>().color=color_set[4];
			obj_mission.transform.Find("ListSub/Button_ListDownTen/Sprite_Front_1").GetComponent<UISprite>().color=color_set[4];
		}
	}
	/// <summary>
	/// Scrolls one row only if the mission above exists, so num_missionlistpos never points past
	/// the first defined mission.
	/// </summary>
	void MissionListUp(){
		if(Master.Use.GetMission(501000+num_missionlistpos-1) != null){
			num_missionlistpos--;
			MissionListReset();
		}
	}
	/// <summary>
	/// Scrolls down one row only when a mission exists just past the fifth visible row.
	/// </summary>
	void MissionListDown(){
		if(Master.Use.GetMission(501000+num_missionlistpos+5) != null){
			num_missionlistpos++;
			MissionListReset();
		}
	}
	/// <summary>
	/// Moves up by at most five rows and stops at the first missing mission. It redraws even when
	/// it did not move.
	/// </summary>
	void MissionListUpTen(){
		for(int count=0;count<5;count++){
			if(Master.Use.GetMission(501000+num_missionlistpos-1) == null){
				break;
			}else{
				num_missionlistpos--;
			}
		}
		MissionListReset();
	}
	/// <summary>
	/// Moves down by at most five rows and checks before each step that the mission past the window
	/// exists. It redraws once at the end.
	/// </summary>
	void MissionListDownTen(){
		for(int count=0;count<5;count++){
			if(Master.Use.GetMission(501000+num_missionlistpos+5) == null){
				break;
			}else{
				num_missionlistpos++;
			}
		}
		MissionListReset();
	}

	/// <summary>
	/// Opens the panel, sets ok_goother, and fills the GoShelter and Save sections. Those two
	/// buttons are enabled or disabled by the player's detection timer, by inout, and by whether
	/// the current building is the shelter.
	/// </summary>
	void GoOtherOpen(){
		string loctemp;
		ok_goother=true;
		obj_goother.SetActive(true);
		loctemp=string.Empty;
		// Turns the shelter building's index (111 to 128) into a localized name. Any other index,
		// or no shelter, leaves loctemp empty.
		if(Master.Use.GetPI().shelter_building!=string.Empty){
			switch(Master.Use.GetBuildingInfo(Master.Use.GetPI().shelter_building).index){
			case 111:
				loctemp=Master.Use.GetLocal(968);
				break;
			case 112:
				loctemp=Master.Use.GetLocal(969);
				break;
			case 113:
				loctemp=Master.Use.GetLocal(983);
				break;
			case 114:
				loctemp=Master.Use.GetLocal(995);
				break;
			case 115:
				loctemp=Master.Use.GetLocal(996);
				break;
			case 116:
				loctemp=Master.Use.GetLocal(992);
				break;
			case 117:
				loctemp=Master.Use.GetLocal(696);
				break;
			case 118:
				loctemp=Master.Use.GetLocal(697);
				break;
			case 119:
				loctemp=Master.Use.GetLocal(158);
				break;
			case 120:
				loctemp=Master.Use.GetLocal(161);
				break;
			case 121:
				loctemp=Master.Use.GetLocal(726);
				break;
			case 122:
				loctemp=Master.Use.GetLocal(1046);
				break;
			case 123:
				loctemp=Master.Use.GetLocal(1047);
				break;
			case 124:
				loctemp=Master.Use.GetLocal(1049);
				break;
			case 125:
				loctemp=Master.Use.GetLocal(1048);
				break;
			case 126:
				loctemp=Master.Use.GetLocal(1425);
				break;
			case 127:
				loctemp=Master.Use.GetLocal(1426);
				break;
			case 128:
				loctemp=Master.Use.GetLocal(1435);
				break;
			default:
				break;
			}
		}
		// While timing_detection is positive, both buttons are disabled and greyed. The GoShelter
		// text switches to the detection message.
		if(csManager.obj_player.GetComponent<csPlayer>().timing_detection>0){
			((BoxCollider)obj_goother.transform.Find("GoShelter/Button_Ok").GetComponent<BoxCollider>()).enabled=false;
			obj_goother.transform.Find("GoShelter/Button_Ok/Label").GetComponent<UILabel>().color=color_set[4];
			obj_goother.transform.Find("GoShelter/Label_In").GetComponent<UILabel>().text=Master.Use.GetLocal(701);
			((BoxCollider)obj_goother.transform.Find("Save/Button_Ok").GetComponent<BoxCollider>()).enabled=false;
			obj_goother.transform.Find("Save/Button_Ok/Label").GetComponent<UILabel>().color=color_set[4];
			if(Master.Use.GetPI().shelter_building!=string.Empty){
				obj_goother.transform.Find("Save/Label").GetComponent<UILabel>().text=Master.Use.GetLocal(1257)+":"+loctemp+"\n";
			}else{
				obj_goother.transform.Find("Save/Label").GetComponent<UILabel>().text=Master.Use.GetLocal(1257)+":"+Master.Use.GetLocal(486);
			}
		}else{
			// With inout equal to 1, GoShelter is always enabled and Save is always disabled. The
			// GoShelter text depends on whether a shelter is set.
			if(Master.Use.GetPI().inout == 1){
				if(Master.Use.GetPI().shelter_building!=string.Empty){
					((BoxCollider)obj_goother.transform.Find("GoShelter/Button_Ok").GetComponent<BoxCollider>()).enabled=true;
					obj_goother.transform.Find("GoShelter/Button_Ok/Label").GetComponent<UILabel>().color=color_set[1];
					obj_goother.transform.Find("GoShelter/Label_In").GetComponent<UILabel>().text=Master.Use.GetLocal(508)+"\n("+loctemp+")";
				}else{
					((BoxCollider)obj_goother.transform.Find("GoShelter/Button_Ok").GetComponent<BoxCollider>()).enabled=true;
					obj_goother.transform.Find("GoShelter/Button_Ok/Label").GetComponent<UILabel>().color=color_set[1];
					obj_goother.transform.Find("GoShelter/Label_In").GetComponent<UILabel>().text=Master.Use.GetLocal(507);
				}
				((BoxCollider)obj_goother.transform.Find("Save/Button_Ok").GetComponent<BoxCollider>()).enabled=false;
				obj_goother.transform.Find("Save/Button_Ok/Label").GetComponent<UILabel>().color=color_set[4];
				// This tests loctemp rather than shelter_building. A shelter whose index is
				// outside 111 to 128 therefore gets the red message, just as having no shelter
				// does.
				if(loctemp!=string.Empty){
					obj_goother.transform.Find("Save/Label").GetComponent<UILabel>().text=Master.Use.GetLocal(1257)+":"+loctemp+"\n";
				}else{
					obj_goother.transform.Find("Save/Label").GetComponent<UILabel>().text=Master.Use.GetLocal(1257)+":[9e0d0d]"+Master.Use.GetLocal(1373)+"[-]\n";
				}
			}else{
				// Otherwise the name of the current building is resolved with the same table, but
				// only for indexes 111 to 125. Other indexes leave curbuild empty.
				string curbuild=string.Empty;
				switch(Master.Use.GetBuildingInfo(csManager.buildinginfo.num_building).index){
				case 111:
					curbuild=Master.Use.GetLocal(968);
					break;
				case 112:
					curbuild=Master.Use.GetLocal(969);
					break;
				case 113:
					curbuild=Master.Use.GetLocal(983);
					break;
				case 114:
					curbuild=Master.Use.GetLocal(995);
					break;
				case 115:
					curbuild=Master.Use.GetLocal(996);
					break;
				case 116:
					curbuild=Master.Use.GetLocal(992);
					break;
				case 117:
					curbuild=Master.Use.GetLocal(696);
					break;
				case 118:
					curbuild=Master.Use.GetLocal(697);
					break;
				case 119:
					curbuild=Master.Use.GetLocal(158);
					break;
				case 120:
					curbuild=Master.Use.GetLocal(161);
					break;
				case 121:
					curbuild=Master.Use.GetLocal(726);
					break;
				case 122:
					curbuild=Master.Use.GetLocal(1046);
					break;
				case 123:
					curbuild=Master.Use.GetLocal(1047);
					break;
				case 124:
					curbuild=Master.Use.GetLocal(1049);
					break;
				case 125:
					curbuild=Master.Use.GetLocal(1048);
					break;
				default:
					break;
				}
				if(Master.Use.GetPI().shelter_building!=string.Empty){
					// GoShelter is disabled when the player already stands in the shelter
					// building.
					if(csManager.buildinginfo.num_building != Master.Use.GetPI().shelter_building){
						((BoxCollider)obj_goother.transform.Find("GoShelter/Button_Ok").GetComponent<BoxCollider>()).enabled=true;
						obj_goother.transform.Find("GoShelter/Button_Ok/Label").GetComponent<UILabel>().color=color_set[1];
						obj_goother.transform.Find("GoShelter/Label_In").GetComponent<UILabel>().text=Master.Use.GetLocal(508)+"\n("+loctemp+")";
					}else{
						obj_goother.transform.Find("GoShelter/Label_In").GetComponent<UILabel>().text=Master.Use.GetLocal(508)+"\n("+Master.Use.GetLocal(1287)+")";
						((BoxCollider)obj_goother.transform.Find("GoShelter/Button_Ok").GetComponent<BoxCollider>()).enabled=false;
						obj_goother.transform.Find("GoShelter/Button_Ok/Label").GetComponent<UILabel>().color=color_set[4];
					}
				}else{
					obj_goother.transform.Find("GoShelter/Label_In").GetComponent<UILabel>().text=Master.Use.GetLocal(507);
					((BoxCollider)obj_goother.transform.Find("GoShelter/Button_Ok").GetComponent<BoxCollider>()).enabled=true;
					obj_goother.transform.Find("GoShelter/Button_Ok/Label").GetComponent<UILabel>().color=color_set[1];
				}
				// Save is offered only in buildings of type 1 that are not already the shelter.
				// The label then shows both the shelter name and the current building's name.
				if(Master.Use.GetBuildingInfo(csManager.buildinginfo.num_building).type == 1){
					if(csManager.buildinginfo.num_building!=Master.Use.GetPI().shelter_building){
						((BoxCollider)obj_goother.transform.Find("Save/Button_Ok").GetComponent<BoxCollider>()).enabled=true;
						obj_goother.transform.Find("Save/Button_Ok/Label").GetComponent<UILabel>().color=color_set[1];
					}else{
						((BoxCollider)obj_goother.transform.Find("Save/Button_Ok").GetComponent<BoxCollider>()).enabled=false;
						obj_goother.transform.Find("Save/Button_Ok/Label").GetComponent<UILabel>().color=color_set[4];
					}
					if(Master.Use.GetPI().shelter_building!=string.Empty){
						obj_goother.transform.Find("Save/Label").GetComponent<UILabel>().text=Master.Use.GetLocal(1257)+":"+loctemp+"\n"+Master.Use.GetLocal(1178)+":"+curbuild;
					}else{
						obj_goother.transform.Find("Save/Label").GetComponent<UILabel>().text=Master.Use.GetLocal(1257)+":"+Master.Use.GetLocal(486)+"\n"+Master.Use.GetLocal(1178)+":"+curbuild;
					}
				}else{
					((BoxCollider)obj_goother.transform.Find("Save/Button_Ok").GetComponent<BoxCollider>()).enabled=false;
					obj_goother.transform.Find("Save/Button_Ok/Label").GetComponent<UILabel>().color=color_set[4];
					if(Master.Use.GetPI().shelter_building!=string.Empty){
						obj_goother.transform.Find("Save/Label").GetComponent<UILabel>().text=Master.Use.GetLocal(1257)+":"+loctemp+"\n";
					}else{
						obj_goother.transform.Find("Save/Label").GetComponent<UILabel>().text=Master.Use.GetLocal(1257)+":"+Master.Use.GetLocal(486);
					}
				}
			}
		}
		// The help sub-panel opens through the coroutine with argument 22, after all the labels
		// are set.
		StartCoroutine("HelpSubOpen_Co",22);
	}

	/// <summary>
	/// Formats an "a:b" code. Each half has its dots removed, is parsed as an int, is offset by
	/// -14990000, and is printed as thousands "00.000". Example: "15.000.123" becomes 15000123,
	/// then 10123, then "10.123". A half without digits makes int.Parse throw.
	/// </summary>
	string CodeToSimple(string code_temp){
		int num1=int.Parse(code_temp.Split(new char[]{':'})[0].Replace(".",""));
		int num2=int.Parse(code_temp.Split(new char[]{':'})[1].Replace(".",""));
		// Both halves use the same offset, so results below zero are possible and take the branch
		// below.
		num1-=14990000;
		num2-=14990000;
		
		string codetemp=string.Empty;
		// C# division and modulo truncate toward zero, so a negative value has a negative
		// remainder. Its minus sign is stripped, and only the quotient keeps the sign. Example:
		// -1500 gives "-01" and "500", which reads "-01.500".
		if(num1>=0){
			codetemp=(num1/1000).ToString("00")+"."+(num1%1000).ToString("000");
		}else{
			codetemp=(num1/1000).ToString("00")+"."+((num1%1000)).ToString("000").Replace("-","");
		}
		codetemp+=":";
		
		if(num2>=0){
			codetemp+=(num2/1000).ToString("00")+"."+(num2%1000).ToString("000");
		}else{
			codetemp+=(num2/1000).ToString("00")+"."+((num2%1000)).ToString("000").Replace("-","");
		}
		
		return codetemp;
	}

	/// <summary>
	/// Does the move that the GoShelter button offers. It runs only when timing_detection is 0 or
	/// less, which mirrors the conditions GoOtherOpen uses to enable that button.
	/// </summary>
	void GoShelterActive(){
		if(csManager.obj_player.GetComponent<csPlayer>().timing_detection<=0){
			if(Master.Use.GetPI().inout == 1){
				PadeOnOff(true);
				LeftClose(true);
				if(Master.Use.GetPI().shelter_building!=string.Empty){
					csManager.obj_this.SendMessage("GoShelter");
				}else{
					// With no shelter set, it sends a map change to a fixed map code with false
					// and Vector3.zero, instead of GoShelter.
					csManager.obj_this.SendMessage("GoMapChange",message(new object[]{"150026150026",false,Vector3.zero}));
				}
			}else{
				// Inside a building, nothing happens when that building is already the shelter.
				// PadeOnOff and LeftClose are called only when a move is sent.
				if(csManager.buildinginfo.num_building!=Master.Use.GetPI().shelter_building){
					PadeOnOff(true);
					LeftClose(true);
					if(Master.Use.GetPI().shelter_building!=string.Empty){
						csManager.obj_this.SendMessage("GoShelter");
					}else{
						csManager.obj_this.SendMessage("GoMapChange",message(new object[]{"150026150026",false,Vector3.zero}));
					}
				}
			}
		}
	}

	/// <summary>
	/// The Emergency button is enabled only while timing_evergency is negative. A value of 0 or
	/// more shows the waiting text and disables the collider.
	/// </summary>
	void EmergencyUpdate(){
		if(timing_evergency<0){
			obj_goother.transform.Find("Emergency/Label_In").GetComponent<UILabel>().text=Master.Use.GetLocal(1286);
			((BoxCollider)obj_goother.transform.Find("Emergency/Button_Ok").GetComponent<BoxCollider>()).enabled=true;
			obj_goother.transform.Find("Emergency/Button_Ok/Label").GetComponent<UILabel>().color=color_set[1];
		}else{
			obj_goother.transform.Find("Emergency/Label_In").GetComponent<UILabel>().text=Master.Use.GetLocal(1310);
			((BoxCollider)obj_goother.transform.Find("Emergency/Button_Ok").GetComponent<BoxCollider>()).enabled=false;
			obj_goother.transform.Find("Emergency/Button_Ok/Label").GetComponent<UILabel>().color=color_set[4];
		}
	}

	/// <summary>
	/// Resetting timing_evergency to 10 makes the next EmergencyUpdate disable the button until the
	/// value drops below zero again.
	/// </summary>
	void EmergencyActive(){
		timing_evergency=10;
		LeftClose(true);
		csManager.obj_this.SendMessage("PosCheckEmergency");
	}

	/// <summary>
	/// ok_getpro makes a second call a no-op while the popup is open. It resets the restore
	/// sub-panel, the loading view and the restore button before filling the info.
	/// </summary>
	void GetProOpen(){
		if(!ok_getpro){
			ok_getpro=true;
			obj_getpro.SetActive(true);
			obj_restoresub.SetActive(false);
			obj_getproloading.SetActive(false);
			obj_getpro.transform.Find("Button_Restore").gameObject.SetActive(false);
			OpenProInfo();
		}
	}
	
	/// <summary>
	/// Fills the pro popup. When IAP is ready, it first stores GetName(99) in safe slot 9. Slot 9
	/// then serves both as an index into usepro and as the argument to GetName for the comparison.
	/// </summary>
	void OpenProInfo(){
		if(Master.UseIAP.isReady){
			Master.SafeData.SetSafeMatch(Master.BaseData.GetName(99),9);
		}
		obj_alarmcheck.SetActive(false);
		// When the stored entry matches, the price, restore button and donate sub-panel are hidden
		// and text 984 is shown. Otherwise text 987 is shown along with a price line.
		if(Master.Use.GetBI().usepro[Master.SafeData.GetSafeMatch(9)] == Master.BaseData.GetName(Master.SafeData.GetSafeMatch(9))){
			obj_getprice.SetActive(false);
			obj_getpro.transform.Find("Info/Label_Open").GetComponent<UILabel>().text=Master.Use.GetLocal(984);
			obj_getpro.transform.Find("Button_Restore").gameObject.SetActive(false);
			obj_donatesub.SetActive(false);
		}else if(Master.UseIAP.isReady){
			obj_getpro.transform.Find("Info/Label_Open").GetComponent<UILabel>().text=Master.Use.GetLocal(987);
			// The price text comes from row 9, column 1 of the IAP catalogs table. It is used only
			// when IAP is ready; the fallback shows localized text 477 and hides restore.
			obj_getprice.transform.Find("Label").GetComponent<UILabel>().text=Master.UseIAP.catalogs[9,1];
			obj_getprice.SetActive(true);
		}else{
			obj_getpro.transform.Find("Info/Label_Open").GetComponent<UILabel>().text=Master.Use.GetLocal(987);
			obj_getprice.transform.Find("Label").GetComponent<UILabel>().text=Master.Use.GetLocal(477);
			obj_getprice.SetActive(true);
			obj_getpro.transform.Find("Button_Restore").gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// Shows the help sub-panel of the system menu, which OpenSystem leaves hidden.
	/// </summary>
	void SystemHelpOpen(){
		obj_system.transform.Find("HelpSub").gameObject.SetActive(true);
	}
	
	void SystemHelpClose(){
		obj_system.transform.Find("HelpSub").gameObject.SetActive(false);
	}

	/// <summary>
	/// Opens the system menu with ok_system set. It prepares the Help_4 icon, then hides HelpSub,
	/// so the help is filled in but only appears through SystemHelpOpen.
	/// </summary>
	void OpenSystem(){
		ok_system=true;
		obj_system.SetActive(true);
		obj_system.transform.Find("HelpSub/Help_4/Label_Icon").GetComponent<UILabel>().text=Master.Use.GetLocal(1282);
		obj_system.transform.Find("HelpSub/Help_4/Sprite_Icon_0").GetComponent<UISprite>().enabled=false;
		obj_system.transform.Find("HelpSub/Help_4/Sprite_Icon_1").GetComponent<UISprite>().enabled=true;
		obj_system.transform.Find("HelpSub").gameObject.SetActive(false);
		// SetOption runs before the quit and report panels are reset. Each opening starts with the
		// quit panel visible and both popups closed.
		SetOption();
		obj_quitsub.SetActive(true);
		obj_reportsub.SetActive(false);
		obj_quitsub.transform.Find("QuitPop").gameObject.SetActive(false);
		obj_reportsub.transform.Find("ReportPop").gameObject.SetActive(false);
	}
}
