/*
 * Builds the cached state of the csUI controller in one coroutine. It finds each root panel under
 * Root by a fixed hierarchy path, then the NGUI labels, sprites, textures and tweens inside those
 * panels, and stores them in fields of the partial class. It also instantiates widget pools from
 * Resources prefabs and sets up their csButton components to target obj_this with a message name
 * and a slot number. The work is split into frames by yield return null. Root panels must be found
 * before anything searched under them, and UIReset runs before LoadingEnd is sent and the three
 * looping coroutines start.
 */
using UnityEngine;
using System.Collections.Generic;

public partial class csUI : MonoBehaviour
{
	//=================================================================
	// 초기화
	//=================================================================

	private System.Collections.IEnumerator Init_Co()
	{
		// Fills nums[0..60] with two-digit strings. The "00" format pads one-digit values with a
		// leading zero, so i = 7 gives "07" and i = 60 gives "60". The strings are built once
		// here, and nums needs at least 62 slots because index 61 is also written on the next
		// line.
		for(int i = 0; i <= 60; ++ i)					nums[i] = i.ToString("00");
		// Index 61 is set to "00" rather than "61", so reading one past 60 gives the same text as
		// index 0.
		nums[61] = "00";

		// Every path here is relative to tr_this. Transform.Find returns null when a path does not
		// exist, and reading .gameObject from that null throws. That stops the coroutine at this
		// step, so nothing after it runs, including LoadingEnd. These root panels are fetched
		// first because most later lookups search beneath them.
		obj_title         = tr_this.Find("Root/TitleUI"                        ).gameObject;
		// The same Sprite_Back node is searched three times to get its BoxCollider, TweenAlpha and
		// UITexture. GetComponent gives null instead of throwing when a component is absent, so a
		// missing one only shows up later when its field is used.
		col_pade          = tr_this.Find("Root/PadeUI/Sprite_Back"             ).GetComponent<BoxCollider>();
		ta_pade           = tr_this.Find("Root/PadeUI/Sprite_Back"             ).GetComponent<TweenAlpha>();
		tex_pade          = tr_this.Find("Root/PadeUI/Sprite_Back"             ).GetComponent<UITexture>();
		obj_base		  = tr_this.Find("Root/BaseUI"                         ).gameObject;
		obj_info          = tr_this.Find("Root/PlayerInfo"                     ).gameObject;
		obj_upstate       = tr_this.Find("Root/UpState"                        ).gameObject;
		obj_inven         = tr_this.Find("Root/Inventory"                      ).gameObject;
		obj_count         = tr_this.Find("Root/Count"                          ).gameObject;
		obj_box           = tr_this.Find("Root/Box"                            ).gameObject;
		obj_vending       = tr_this.Find("Root/Vending"                        ).gameObject;
        obj_trade         = tr_this.Find("Root/Trade"                          ).gameObject;
		obj_save          = tr_this.Find("Root/Save"                           ).gameObject;
		obj_sleep         = tr_this.Find("Root/Sleep"                          ).gameObject;
		obj_dead          = tr_this.Find("Root/Dead"                           ).gameObject;
		obj_map           = tr_this.Find("Root/Map"                            ).gameObject;
		obj_help          = tr_this.Find("Root/Help"                           ).gameObject;
		obj_journal       = tr_this.Find("Root/Journal"                        ).gameObject;
		obj_journalinfo   = tr_this.Find("Root/JournalInfo"                    ).gameObject;
		obj_ad            = tr_this.Find("Root/Ad"                             ).gameObject;
		obj_subway        = tr_this.Find("Root/Subway"                         ).gameObject;
		obj_subwaymap     = tr_this.Find("Root/SubwayMap"                      ).gameObject;
		obj_achievement   = tr_this.Find("Root/Achievement"                    ).gameObject;
		obj_helpsub       = tr_this.Find("Root/HelpSub"                        ).gameObject;
		obj_bench         = tr_this.Find("Root/Bench"                          ).gameObject;
		obj_graphic       = tr_this.Find("Root/Graphic"                        ).gameObject;
		obj_cutscene      = tr_this.Find("Root/CutScene"                       ).gameObject;
		obj_mission       = tr_this.Find("Root/Mission"                        ).gameObject;
		obj_nameinput     = tr_this.Find("Root/NameInput"                      ).gameObject;
		obj_message       = tr_this.Find("Root/Message"                        ).gameObject;
		obj_language      = tr_this.Find("Root/Language"                       ).gameObject;
		obj_tutorial      = tr_this.Find("Root/Tutorial"                       ).gameObject;
		obj_defenceitem   = tr_this.Find("Root/DefenceItem"                    ).gameObject;
		obj_supply        = tr_this.Find("Root/Supply"                         ).gameObject;
		obj_display       = tr_this.Find("Root/Display"                        ).gameObject;
		obj_secretkey     = tr_this.Find("Root/SecretKey"                      ).gameObject;
		obj_hacking       = tr_this.Find("Root/Hacking"                        ).gameObject;
		obj_menuchoice    = tr_this.Find("Root/MenuChoice"                     ).gameObject;
		obj_godefense     = tr_this.Find("Root/GoDefense"                      ).gameObject;
		obj_ammo          = tr_this.Find("Root/AmmoBench"                      ).gameObject;
		obj_bomb          = tr_this.Find("Root/BombBench"                      ).gameObject;
		obj_infosub       = tr_this.Find("Root/PlayerInfoSub"                  ).gameObject;
		obj_system        = tr_this.Find("Root/System"                         ).gameObject;
		obj_quickmenu     = tr_this.Find("Root/QuickMenu"                      ).gameObject;
		obj_goother       = tr_this.Find("Root/GoOther"                        ).gameObject;
		obj_hoykey        = tr_this.Find("Root/HotkeyChoice"                   ).gameObject;
		obj_lockpassword  = tr_this.Find("Root/LockPassword"                   ).gameObject;

		// yield return null suspends the coroutine until the next frame, which spreads the lookups
		// and prefab instantiation over many frames instead of one. Any field assigned after a
		// yield stays unassigned while the coroutine waits. A read of that field during those
		// frames finds it empty.
		yield return null;

		// DefenceIn and SetOption run only after every root panel above is cached. obj_buttondoor
		// is looked up between the two calls, so that field is already set when SetOption runs.
		DefenceIn();
		obj_buttondoor    = obj_base.transform.Find("BottomUI/Button_Door"     ).gameObject;
		SetOption();

		obj_messagepop    = tr_this.Find("Root/MessagePop"                     ).gameObject;
		// Fills obj_messagepopsub[1..32] from children named MessagePop_1 through MessagePop_32.
		// Index 0 is not assigned here, so the array needs at least 33 slots.
		for(int i = 1; i <= 32; ++ i)					obj_messagepopsub[i] = obj_messagepop.transform.Find("MessagePop_" + i.ToString()).gameObject;

		// The Label_In node under the title panel, and the one under the name-input panel, each
		// supply both a UILabel and a UIInput. They are kept in separate fields that point into
		// the same object.
		lab_name          = obj_title.transform.Find("NameSub/Label_In"        ).GetComponent<UILabel>();
		input_name        = obj_title.transform.Find("NameSub/Label_In"        ).GetComponent<UIInput>();
		lab_nameinput     = obj_nameinput.transform.Find("Label_In"            ).GetComponent<UILabel>();
		input_nameinput   = obj_nameinput.transform.Find("Label_In"            ).GetComponent<UIInput>();
		lab_graphictext   = obj_graphic.transform.Find("Label_In"              ).GetComponent<UILabel>();
		lab_graphicfps    = obj_graphic.transform.Find("Label_FPS"             ).GetComponent<UILabel>();
		// The graphic panel gives four option sprites and the display panel gives three, indexed
		// from 0 to match the child names Option_0, Option_1 and so on. The help panel below gives
		// eight pages, Help_0..Help_7.
		for(int i = 0; i < 4; ++ i)						spr_graphicchoice[i] = obj_graphic.transform.Find("Option_" + i.ToString() + "/Sprite_Back").GetComponent<UISprite>();
		for(int i = 0; i < 3; ++ i)						spr_displaychoice[i] = obj_display.transform.Find("Option_" + i.ToString() + "/Sprite_Back").GetComponent<UISprite>();
		for(int i = 0; i < 8; ++ i)						obj_helpinfo[i]      = obj_help.transform.Find("Help_" + i.ToString()                     ).gameObject;

		yield return null;

		tr_cutscenesub    = obj_cutscene.transform.Find("Sub"                  ).transform;
		ta_cutscene       = obj_cutscene.transform.Find("Texture"              ).GetComponent<TweenAlpha>();
		tex_cutscene      = obj_cutscene.transform.Find("Texture"              ).GetComponent<UITexture>();
		spr_cutscene      = obj_cutscene.transform.Find("Sub/Sprite"           ).GetComponent<UISprite>();
		lab_cutscene      = obj_cutscene.transform.Find("Sub/Label_Text"       ).GetComponent<UILabel>();
		lab_cutscenenext  = obj_cutscene.transform.Find("Sub/Label_In"         ).GetComponent<UILabel>();
		// Sets the cut-scene text label's vertical line spacing to 15 at startup, replacing
		// whatever value the label had in the scene.
		lab_cutscene.spacingY = 15;

		panel_base        = obj_base.GetComponent<UIPanel>();

		for(int i = 0; i < 10; ++ i)
		{
			// For each slot i in 0..9, one child named Label_Text_i provides the label and its
			// TweenPosition and TweenAlpha. So lab_systemtext[i], tp_systemtext[i] and
			// ta_systemtext[i] always belong to the same object.
			lab_systemtext[i] = obj_message.transform.Find("SystemTextSub/Label_Text_"            + i.ToString()).GetComponent<UILabel>();
			tp_systemtext[i]  = obj_message.transform.Find("SystemTextSub/Label_Text_"            + i.ToString()).GetComponent<TweenPosition>();
			ta_systemtext[i]  = obj_message.transform.Find("SystemTextSub/Label_Text_"            + i.ToString()).GetComponent<TweenAlpha>();
		}

		yield return null;

		// HUD widgets of the base panel are read from its BottomUI and TopLeftUI branches. The
		// life and wound sprites share LifeSub, and the stemina and hungry sprites share
		// SteminaSub, matching the layout of the player info panel further down.
		obj_reload        = obj_base.transform.Find("BottomUI/Button_Reload"                    ).gameObject;
		spr_reloadammo    = obj_base.transform.Find("BottomUI/Button_Reload/Sprite_Front"       ).GetComponent<UISprite>();
		lab_reloadammo    = obj_base.transform.Find("BottomUI/Button_Reload/Label_Text_1"       ).GetComponent<UILabel>();
		lab_invencount    = obj_base.transform.Find("TopLeftUI/Button_Inventory/Label_Text_1"   ).GetComponent<UILabel>();
		spr_life          = obj_base.transform.Find("TopLeftUI/StateBoss/LifeSub/Life"          ).GetComponent<UISprite>();
		spr_wound         = obj_base.transform.Find("TopLeftUI/StateBoss/LifeSub/Wound"         ).GetComponent<UISprite>();
		spr_stemina       = obj_base.transform.Find("TopLeftUI/StateBoss/SteminaSub/Stemina"    ).GetComponent<UISprite>();
		spr_hungry        = obj_base.transform.Find("TopLeftUI/StateBoss/SteminaSub/Hungry"     ).GetComponent<UISprite>();
		spr_mental        = obj_base.transform.Find("TopLeftUI/StateBoss/MentalSub/Mental"      ).GetComponent<UISprite>();
		spr_exp           = obj_base.transform.Find("TopLeftUI/StateBoss/ExpSub/Exp"            ).GetComponent<UISprite>();
		spr_runstate      = obj_base.transform.Find("BottomUI/Button_Run/Sprite_Front"          ).GetComponent<UISprite>();
		spr_weightpro     = obj_base.transform.Find("TopLeftUI/Button_Inventory/Sprite_FrontPro").GetComponent<UISprite>();
		spr_attack        = obj_base.transform.Find("BottomUI/Button_WeaponQuick_0/Sprite_Back_Front").GetComponent<UISprite>();
		obj_stateup       = obj_base.transform.Find("TopLeftUI/UpSub"                           ).gameObject;
		obj_buttonquickset= obj_base.transform.Find("TopLeftUI/FunctionSub"                     ).gameObject;
		obj_missiontitle  = obj_message.transform.Find("MissionTitleSub"                        ).gameObject;
		// The mission title group is found and hidden at once, so it starts inactive whatever its
		// state in the scene.
		obj_missiontitle.SetActive(false);
		lab_mission       = obj_base.transform.Find("TopRightUI/MissionSub/Label"               ).GetComponent<UILabel>();
		lab_code          = obj_base.transform.Find("TopRightUI/Label_Code"                     ).GetComponent<UILabel>();

		// tr_mapplayer and spr_mapplayer come from the same Sprite_Player node: one keeps its
		// transform, the other its UISprite.
		tr_mapplayer      = obj_map.transform.Find("MarkerSubPanel/MarkerSub/Sprite_Player"     );
		spr_mapplayer     = obj_map.transform.Find("MarkerSubPanel/MarkerSub/Sprite_Player"     ).GetComponent<UISprite>();
		map_code          = obj_map.transform.Find("Label_Code"                                 ).GetComponent<UILabel>();
		tex_map           = obj_map.transform.Find("MapSubPanel/MapSub/Texture_Map"             ).GetComponent<UITexture>();
		// Allocates a new 105 × 105 Texture2D. This method only creates it; it does not fill it or
		// assign it to tex_map.
		tex2d_map         = new Texture2D(105, 105);

		yield return null;

		// Loads the marker prefab once for the pool below. If the prefab is absent the load gives
		// null, and the first Instantiate throws, ending the coroutine before any marker exists.
		GameObject pre_mapmarker = Resources.Load("Prefab/Other/Marker_Obj") as GameObject;
		Transform tr_panel = obj_map.transform.Find("MarkerSubPanel/MarkerSub");
		GameObject tmp_marker = null;

		// Builds a fixed pool of 200 markers under MarkerSub, named SpriteMarker_0 to
		// SpriteMarker_199. Each marker's transform and its inner Sprite_Marker sprite are stored
		// at the same index i in tr_mapdoor and spr_mapdoor, so both arrays need 200 slots.
		for(int i = 0; i < 200; ++ i)
		{
			tmp_marker = Instantiate(pre_mapmarker, Vector3.zero, Quaternion.identity);
			// SetParent keeps the world transform by default, so the child's local scale, position
			// and rotation would be worked out from the panel's transform. Resetting them right
			// after gives every marker unit scale, zero offset and no rotation inside the panel.
			tmp_marker.transform.SetParent(tr_panel);
			tmp_marker.transform.localScale                = Vector3.one;
			tmp_marker.transform.localPosition             = Vector3.zero;
			tmp_marker.transform.localEulerAngles          = new Vector3(0.0f, 0.0f, 0.0f);
			tmp_marker.name                                = "SpriteMarker_" + i.ToString();
			spr_mapdoor[i]                                 = tmp_marker.transform.Find("Sprite_Marker").GetComponent<UISprite>();
			tr_mapdoor[i]                                  = tmp_marker.transform;
			// Each marker starts with its sprite disabled, so none is drawn until it is enabled
			// elsewhere.
			spr_mapdoor[i].enabled                         = false;
		}

		yield return null;

		// color_set gets seven fixed RGBA values, indexed 0..6, all with alpha 255 so each one is
		// fully opaque.
		color_set[0]                                       = new Color32(255,  50,  50, 255);
		color_set[1]                                       = new Color32( 50, 255,  50, 255);
		color_set[2]                                       = new Color32( 50,  50, 255, 255);
		color_set[3]                                       = new Color32(230, 230, 230, 255);
		color_set[4]                                       = new Color32(100, 100, 100, 255);
		color_set[5]                                       = new Color32( 20,  20,  20, 255);
		color_set[6]                                       = new Color32(230, 230,  20, 255);

		// col_mam gets ten entries indexed 0..9. Entry 0 has alpha 0 and so is fully transparent,
		// while entries 1..9 are opaque.
		col_mam[0]                                         = new Color32(  0,   0,   0,   0);
		col_mam[1]                                         = new Color32( 75,  75,  75, 255);
		col_mam[2]                                         = new Color32(178, 178, 178, 255);
		col_mam[3]                                         = new Color32(128,  75,   0, 255);
		col_mam[4]                                         = new Color32( 25, 175,   0, 255);
		col_mam[5]                                         = new Color32(  0,  25, 175, 255);
		col_mam[6]                                         = new Color32(225, 255,   0, 255);
		col_mam[7]                                         = new Color32(205,  50, 205, 255);
		col_mam[8]                                         = new Color32(175, 100,  25, 255);
		col_mam[9]                                         = new Color32(  0,   0,   0, 255);

		// Clears the 25 entries map_colorclean[0..24] to zero.
		for(int i = 0; i < 25; ++ i)					map_colorclean[i] = 0;

		// Player info panel widgets are grouped by branch. InfoMain holds the name, level and the
		// exp, life, stemina and mental bars with their labels. InfoSub holds the four stat
		// labels: strength, fitness, dexterity and willpower.
		obj_infoup        = obj_info.transform.Find("Button_Up"                                 ).gameObject;
		lab_infoname      = obj_info.transform.Find("InfoMain/Label_Name"                       ).GetComponent<UILabel>();
		lab_infolevel     = obj_info.transform.Find("InfoMain/Label_Level"                      ).GetComponent<UILabel>();
		spr_infoexp       = obj_info.transform.Find("InfoMain/ExpSub/Exp"                       ).GetComponent<UISprite>();
		lab_infoexp       = obj_info.transform.Find("InfoMain/ExpSub/Label"                     ).GetComponent<UILabel>();
		spr_infolife      = obj_info.transform.Find("InfoMain/LifeSub/Life"                     ).GetComponent<UISprite>();
		spr_infowound     = obj_info.transform.Find("InfoMain/LifeSub/Wound"                    ).GetComponent<UISprite>();
		lab_infolife      = obj_info.transform.Find("InfoMain/LifeSub/Label"                    ).GetComponent<UILabel>();
		spr_infostemina   = obj_info.transform.Find("InfoMain/SteminaSub/Stemina"               ).GetComponent<UISprite>();
		spr_infohungry    = obj_info.transform.Find("InfoMain/SteminaSub/Hungry"                ).GetComponent<UISprite>();
		lab_infostemina   = obj_info.transform.Find("InfoMain/SteminaSub/Label"                 ).GetComponent<UILabel>();
		spr_infomental    = obj_info.transform.Find("InfoMain/MentalSub/Mental"                 ).GetComponent<UISprite>();
		lab_infomental    = obj_info.transform.Find("InfoMain/MentalSub/Label"                  ).GetComponent<UILabel>();
		lab_infostrength  = obj_info.transform.Find("InfoSub/StrengthSub/Label"                 ).GetComponent<UILabel>();
		lab_infofitness   = obj_info.transform.Find("InfoSub/FitnessSub/Label"                  ).GetComponent<UILabel>();
		lab_infodexterity = obj_info.transform.Find("InfoSub/DexteritySub/Label"                ).GetComponent<UILabel>();
		lab_infowillpower = obj_info.transform.Find("InfoSub/WillpowerSub/Label"                ).GetComponent<UILabel>();

		// The stat-up panel has one point label, plus an add label (Label_Up) and a text label
		// (Label_Text) for each of the same four stats shown in the info panel.
		lab_point         = obj_upstate.transform.Find("Label_Point"                            ).GetComponent<UILabel>();
		lab_strengthadd   = obj_upstate.transform.Find("StrengthSub/Label_Up"                   ).GetComponent<UILabel>();
		lab_strengthtext  = obj_upstate.transform.Find("StrengthSub/Label_Text"                 ).GetComponent<UILabel>();
		lab_fitnessadd    = obj_upstate.transform.Find("FitnessSub/Label_Up"                    ).GetComponent<UILabel>();
		lab_fitnesstext   = obj_upstate.transform.Find("FitnessSub/Label_Text"                  ).GetComponent<UILabel>();
		lab_dexterityadd  = obj_upstate.transform.Find("DexteritySub/Label_Up"                  ).GetComponent<UILabel>();
		lab_dexteritytext = obj_upstate.transform.Find("DexteritySub/Label_Text"                ).GetComponent<UILabel>();
		lab_willpoweradd  = obj_upstate.transform.Find("WillpowerSub/Label_Up"                  ).GetComponent<UILabel>();
		lab_willpowertext = obj_upstate.transform.Find("WillpowerSub/Label_Text"                ).GetComponent<UILabel>();

		// Fills lab_infosub at index i * 4 + j. Rows InfoSub_0..InfoSub_3 each give
		// Label_0..Label_3, which covers indices 0..15. Row InfoSub_4 gives only Label_0. For
		// example, i = 2 and j = 3 reads InfoSub_2/Label_3 into index 11, and i = 4, j = 0 fills
		// index 16. That makes 17 labels, so the array needs at least 17 slots.
		for(int i = 0, tmpnum = 0; i < 5; ++ i)
		{
			for(int j = 0; j < 4; ++ j)
			{
				if(i != 4)
				{
					tmpnum = i * 4 + j;
					lab_infosub[tmpnum] = obj_infosub.transform.Find("InfoSub_" + i.ToString() + "/Label_" + j.ToString()).GetComponent<UILabel>();
				}
				else
				{
					// In the last row only j = 0 passes this test. For j = 1..3 no lookup is made,
					// so no InfoSub_4/Label_1..3 nodes are needed.
					if(j < 1)
					{
						tmpnum = i * 4 + j;
						lab_infosub[tmpnum] = obj_infosub.transform.Find("InfoSub_" + i.ToString() + "/Label_" + j.ToString()).GetComponent<UILabel>();
					}
				}
			}
		}

		yield return null;

		// Caches two weapon quick buttons and two use-item quick buttons, indexed 0 and 1. Their
		// number and name strings start as empty strings rather than null.
		for(int i = 0; i < 2; ++ i)
		{
			obj_weaponquick[i]                             = obj_base.transform.Find("BottomUI/Button_WeaponQuick_" + i.ToString()).gameObject;
			obj_useitemquick[i]                            = obj_base.transform.Find("BottomUI/Button_Quick_"        + i.ToString()).gameObject;
			num_weaponquick[i]                             = string.Empty;
			name_weaponquick[i]                            = string.Empty;
			num_useitemquick[i]                            = string.Empty;
			name_useitemquick[i]                           = string.Empty;
		}

		// Inventory detail widgets. obj_inveninfosub and obj_invenactionbutton both use the order
		// Weapon, UseItem, Costume at indices 0, 1 and 2. The action buttons are all taken from
		// ActionSub_0.
		obj_inveninfo      = obj_inven.transform.Find("InfoSub"                          ).gameObject;
		lab_inveninfoname  = obj_inven.transform.Find("InfoSub/Label_Name"               ).GetComponent<UILabel>();
		lab_inveninfocustom= obj_inven.transform.Find("InfoSub/Label_Custom"             ).GetComponent<UILabel>();
		obj_invenactionsub[0]= obj_inven.transform.Find("ActionSub_0"                    ).gameObject;
		obj_invenactionsub[1]= obj_inven.transform.Find("ActionSub_1"                    ).gameObject;
		lab_invenweight    = obj_inven.transform.Find("Label_Weight"                     ).GetComponent<UILabel>();
		lab_coin           = obj_inven.transform.Find("Label_Coin"                       ).GetComponent<UILabel>();
		lab_battery        = obj_inven.transform.Find("Label_Battery"                    ).GetComponent<UILabel>();
		obj_inveninfosub[0]= obj_inven.transform.Find("InfoSub/Weapon"                   ).gameObject;
		obj_inveninfosub[1]= obj_inven.transform.Find("InfoSub/UseItem"                  ).gameObject;
		obj_inveninfosub[2]= obj_inven.transform.Find("InfoSub/Costume"                  ).gameObject;
		obj_invenactionbutton[0]= obj_invenactionsub[0].transform.Find("Weapon"          ).gameObject;
		obj_invenactionbutton[1]= obj_invenactionsub[0].transform.Find("UseItem"         ).gameObject;
		obj_invenactionbutton[2]= obj_invenactionsub[0].transform.Find("Costume"         ).gameObject;

		obj_invenammosub   = obj_inven.transform.Find("AmmoPackSub"                      ).gameObject;
		// Ammo pack buttons and their count labels are indexed 1..5 from Button_Ammo_1..5. Index 0
		// of both arrays is not assigned here.
		for(int i = 1; i <= 5; ++ i)
		{
			obj_invenammolist[i] = obj_invenammosub.transform.Find("Button_Ammo_" + i.ToString()       ).gameObject;
			lab_invenammocount[i]= obj_invenammosub.transform.Find("Button_Ammo_" + i.ToString() + "/Label").GetComponent<UILabel>();
		}

		yield return null;

		// The Button_Item prefab is loaded once and reused for both the inventory grid and the box
		// grid below.
		GameObject pre_buttonitem = Resources.Load("Prefab/Other/Button_Item") as GameObject;
		Transform tr_panel2= obj_inven.transform.Find("ItemSub");
		// The grid starts at local (-182, 136). itemnum counts slots from 1, and each slot uses it
		// both as its array index and as its button's message_num.
		int xpos=-182, ypos=136;
		tmp_marker = null;
		int itemnum = 1;

		// Builds a 4-row by 5-column inventory grid with 20 slots numbered 1..20. Within a row x
		// steps by 91: -182, -91, 0, 91, 182. After each row x returns to -182 and y drops by 92:
		// 136, 44, -48, -140. Slot 7, for example, is row 1, column 1, at (-91, 44).
		for(int i = 0; i < 4; ++ i)
		{
			for(int j = 0; j < 5; ++ j)
			{
				tmp_marker = Instantiate(pre_buttonitem, Vector3.zero, Quaternion.identity);
				tmp_marker.transform.SetParent(tr_panel2);
				tmp_marker.transform.localScale                         = Vector3.one;
				tmp_marker.transform.localPosition=new Vector3(xpos, ypos);
				tmp_marker.transform.localEulerAngles                   = Vector3.zero;
				tmp_marker.name                                                  = "Button_Item_" + itemnum.ToString();
				// The Small and Large children of each slot get the same five csButton settings:
				// trigger OnClick, target obj_this, message name InventoryItem, send_num On, and
				// message_num equal to the slot number. The two children of one slot are therefore
				// set up identically.
				tmp_marker.transform.Find("Small").GetComponent<csButton>().trigger              = csButton.Trigger.OnClick;
				tmp_marker.transform.Find("Small").GetComponent<csButton>().target_obj           = obj_this;
				tmp_marker.transform.Find("Small").GetComponent<csButton>().message_name         = "InventoryItem";
				tmp_marker.transform.Find("Small").GetComponent<csButton>().send_num             = csButton.Send_Num.On;
				tmp_marker.transform.Find("Small").GetComponent<csButton>().message_num          = itemnum;
				tmp_marker.transform.Find("Large").GetComponent<csButton>().trigger              = csButton.Trigger.OnClick;
				tmp_marker.transform.Find("Large").GetComponent<csButton>().target_obj           = obj_this;
				tmp_marker.transform.Find("Large").GetComponent<csButton>().message_name         = "InventoryItem";
				tmp_marker.transform.Find("Large").GetComponent<csButton>().send_num             = csButton.Send_Num.On;
				tmp_marker.transform.Find("Large").GetComponent<csButton>().message_num          = itemnum;
				// Stores the slot object and resets its number and name strings to empty.
				// num_invenslot starts at 1 for every slot. These arrays are indexed 1..20, so
				// each needs 21 slots.
				obj_invenitem[itemnum]                                   = tmp_marker;
				num_invenitemnum[itemnum]                                        = string.Empty;
				name_invenitem[itemnum]                                          = string.Empty;
				num_invenslot[itemnum]                                           = 1;
				++ itemnum;
				xpos += 91;
			}

			// Ends a row: x goes back to the left edge and y moves down one row height before the
			// next five slots.
			xpos = -182;
			ypos -= 92;
		}

		yield return null;

		// Box panel widgets use the same InfoSub layout as the inventory, with the Weapon, UseItem
		// and Costume groups at indices 0, 1 and 2. The box also has its own title label.
		lab_boxname        = obj_box.transform.Find("Label_Title"                        ).GetComponent<UILabel>();
		obj_boxinfo        = obj_box.transform.Find("InfoSub"                            ).gameObject;
		lab_boxinfoname    = obj_box.transform.Find("InfoSub/Label_Name"                 ).GetComponent<UILabel>();
		lab_boxinfocustom  = obj_box.transform.Find("InfoSub/Label_Custom"               ).GetComponent<UILabel>();
		obj_boxactionsub[0]= obj_box.transform.Find("ActionSub_0"                        ).gameObject;
		obj_boxactionsub[1]= obj_box.transform.Find("ActionSub_1"                        ).gameObject;
		obj_boxinfosub[0]  = obj_box.transform.Find("InfoSub/Weapon"                     ).gameObject;
		obj_boxinfosub[1]  = obj_box.transform.Find("InfoSub/UseItem"                    ).gameObject;
		obj_boxinfosub[2]  = obj_box.transform.Find("InfoSub/Costume"                    ).gameObject;

		yield return null;

		// Reuses tr_panel2, xpos, ypos, tmp_marker and itemnum for the box grid. Each is reset to
		// the same start values as the inventory grid, so numbering begins at 1 again.
		tr_panel2          = obj_box.transform.Find("ItemSub"                            );
		xpos = -182; ypos=136;
		tmp_marker         = null;
		itemnum            = 1;

		// Builds the box grid with the same 4 × 5 layout and 1..20 numbering as the inventory, but
		// x steps by 92, giving -182, -90, 2, 94, 186 across a row. y still runs 136, 44, -48,
		// -140. The objects are named Button_ItemBox_1..20 and their buttons use the message name
		// BoxItem.
		for(int i = 0; i < 4; ++ i)
		{
			for(int j = 0; j < 5; ++ j)
			{
				tmp_marker = Instantiate(pre_buttonitem, Vector3.zero, Quaternion.identity);
				tmp_marker.transform.SetParent(tr_panel2);
				tmp_marker.transform.localScale                         = Vector3.one;
				tmp_marker.transform.localPosition=new Vector3(xpos, ypos);
				tmp_marker.transform.localEulerAngles                   = Vector3.zero;
				tmp_marker.name                                                  = "Button_ItemBox_" + itemnum.ToString();
				tmp_marker.transform.Find("Small").GetComponent<csButton>().trigger              = csButton.Trigger.OnClick;
				tmp_marker.transform.Find("Small").GetComponent<csButton>().target_obj           = obj_this;
				tmp_marker.transform.Find("Small").GetComponent<csButton>().message_name         = "BoxItem";
				tmp_marker.transform.Find("Small").GetComponent<csButton>().send_num             = csButton.Send_Num.On;
				tmp_marker.transform.Find("Small").GetComponent<csButton>().message_num          = itemnum;
				tmp_marker.transform.Find("Large").GetComponent<csButton>().trigger              = csButton.Trigger.OnClick;
				tmp_marker.transform.Find("Large").GetComponent<csButton>().target_obj           = obj_this;
				tmp_marker.transform.Find("Large").GetComponent<csButton>().message_name         = "BoxItem";
				tmp_marker.transform.Find("Large").GetComponent<csButton>().send_num             = csButton.Send_Num.On;
				tmp_marker.transform.Find("Large").GetComponent<csButton>().message_num          = itemnum;
				obj_boxitem[itemnum]                                     = tmp_marker;
				num_boxitemnum[itemnum]                                          = string.Empty;
				name_boxitem[itemnum]                                            = string.Empty;
				num_boxslot[itemnum]                                             = 1;
				++ itemnum;
				xpos += 92;
			}

			xpos = -182;
			ypos -= 92;
		}

		yield return null;

		// Places ten buff slots in one row under TopLeftUI/BuffSub at y = -50. x runs 425, 500,
		// 575 and so on, up to 1100 (425 + 9 × 75).
		GameObject pre_buffobj = Resources.Load("Prefab/Other/BuffObj") as GameObject;
		Transform tr_panel3    = obj_base.transform.Find("TopLeftUI/BuffSub");
		xpos = 425;
		tmp_marker             = null;
		for(int i = 0; i < 10; ++ i)
		{
			tmp_marker = Instantiate(pre_buffobj, Vector3.zero, Quaternion.identity);
			tmp_marker.transform.SetParent(tr_panel3);
			tmp_marker.transform.localScale    = Vector3.one;
			tmp_marker.transform.localPosition = new Vector3(xpos, -50);
			tmp_marker.transform.localEulerAngles = Vector3.zero;
			// Arrays here use i = 0..9, while message_num is i + 1, so obj_buff[3] gets
			// message_num 4. Only the target, message name and number are set on the csButton;
			// trigger and send_num keep the values the prefab has.
			tmp_marker.GetComponent<csButton>().target_obj    = obj_this;
			tmp_marker.GetComponent<csButton>().message_name  = "BuffInfo";
			tmp_marker.GetComponent<csButton>().message_num   = i + 1;
			tmp_marker.name                               = "BuffObj_" + i.ToString();
			lab_bufflevel[i]                              = tmp_marker.transform.Find("Label_Text_1").GetComponent<UILabel>();
			lab_bufftime[i]                               = tmp_marker.transform.Find("Label_Text_2").GetComponent<UILabel>();
			spr_buff[i]                                   = tmp_marker.transform.Find("Sprite_Front").GetComponent<UISprite>();
			obj_buff[i]                                   = tmp_marker;
			// Each buff object starts inactive, with buff_num and buff_level at zero.
			obj_buff[i].SetActive(false);
			buff_num[i]                                   = 0;
			buff_level[i]                                 = 0;
			xpos                                         += 75;
		}

		// lab_count[0] is the label of the OK button and lab_count[1..3] come from
		// Counter/Label_1..3. lab_countsleep below follows the same pattern with two counter
		// labels, 1 and 2, under Timer/Counter.
		lab_count[0]                                       = obj_count.transform.Find("Button_Ok/Label"                     ).GetComponent<UILabel>();
		for(int i = 1; i < 4; ++ i)
		{
			lab_count[i]                                   = obj_count.transform.Find("Counter/Label_" +     i.ToString()   ).GetComponent<UILabel>();
		}

		lab_countsleep[0]                                  = obj_sleep.transform.Find("Button_Ok/Label"                     ).GetComponent<UILabel>();
		for(int i = 1; i < 3; ++ i)
		{
			lab_countsleep[i]                              = obj_sleep.transform.Find("Timer/Counter/Label_" +     i.ToString()   ).GetComponent<UILabel>();
		}
		lab_timesleep                                      = obj_sleep.transform.Find("Label_Time"                          ).GetComponent<UILabel>();

		// The sleep panel's InfoNext group repeats the life, wound, stemina, hungry and mental
		// bars with labels. The subway panel further down repeats the same group.
		spr_lifesleepnext = obj_sleep.transform.Find("InfoNext/LifeSub/Life"                ).GetComponent<UISprite>();
		spr_woundsleepnext= obj_sleep.transform.Find("InfoNext/LifeSub/Wound"               ).GetComponent<UISprite>();
		lab_lifesleepnext = obj_sleep.transform.Find("InfoNext/LifeSub/Label"               ).GetComponent<UILabel>();
		spr_steminasleepnext=obj_sleep.transform.Find("InfoNext/SteminaSub/Stemina"         ).GetComponent<UISprite>();
		spr_hungrysleepnext=obj_sleep.transform.Find("InfoNext/SteminaSub/Hungry"           ).GetComponent<UISprite>();
		lab_steminasleepnext=obj_sleep.transform.Find("InfoNext/SteminaSub/Label"           ).GetComponent<UILabel>();
		spr_mentalsleepnext=obj_sleep.transform.Find("InfoNext/MentalSub/Mental"            ).GetComponent<UISprite>();
		lab_mentalsleepnext=obj_sleep.transform.Find("InfoNext/MentalSub/Label"             ).GetComponent<UILabel>();

		lab_vendingname                                    = obj_vending.transform.Find("Label_Title"                       ).GetComponent<UILabel>();

		yield return null;

		// Stacks four vending rows at x = 0, with y at 192, 43, -106 and -255 (stepping down by
		// 149), numbered 1..4. Only the Button_Get child of each row gets a csButton setup, with
		// the message name VendingGet and message_num set to the row number.
		GameObject pre_vendingsub = Resources.Load("Prefab/Other/VendingSub") as GameObject;
		Transform  tr_panel4      = obj_vending.transform;
		ypos                      = 192;
		itemnum                   = 1;
		tmp_marker                = null;
		for(int i = 0; i < 4; ++ i)
		{
			tmp_marker = Instantiate(pre_vendingsub, Vector3.zero, Quaternion.identity);
			tmp_marker.transform.SetParent(tr_panel4);
			tmp_marker.transform.localScale                    = Vector3.one;
			tmp_marker.transform.localPosition                 = new Vector3(0, ypos);
			tmp_marker.transform.localEulerAngles              = Vector3.zero;
			tmp_marker.transform.Find("Button_Get").GetComponent<csButton>().trigger = csButton.Trigger.OnClick;
			tmp_marker.transform.Find("Button_Get").GetComponent<csButton>().target_obj = obj_this;
			tmp_marker.transform.Find("Button_Get").GetComponent<csButton>().message_name = "VendingGet";
			tmp_marker.transform.Find("Button_Get").GetComponent<csButton>().send_num = csButton.Send_Num.On;
			tmp_marker.transform.Find("Button_Get").GetComponent<csButton>().message_num = itemnum;
			tmp_marker.name                                    = "VendingSub_" + itemnum.ToString();
			obj_vendingitem[itemnum]                           = tmp_marker;
			// For each row, obj_vendinggetsellout stores the Get button in column 0 and the
			// Obj_SellOut object in column 1. Row index 0 is not assigned, so the first dimension
			// needs at least 5 entries.
			obj_vendinggetsellout[itemnum,0]                   = obj_vendingitem[itemnum].transform.Find("Button_Get").gameObject;
			obj_vendinggetsellout[itemnum,1]                   = obj_vendingitem[itemnum].transform.Find("Obj_SellOut").gameObject;
			num_vendingitemnum[itemnum]                        = string.Empty;
			++ itemnum;
			ypos                                              -= 149;
		}

		yield return null;

		// Creates five journal choice buttons at x = 0, with y at 186, 93, 0, -93 and -186. Each
		// csButton gets trigger OnClick, target obj_this, message name JournalChoice and send_num
		// On. Each name_journalobj entry starts empty.
		GameObject pre_jchoice       = Resources.Load("Prefab/Other/Button_ChoiceJ") as GameObject;
		Transform tr_panel5          = obj_journal.transform.Find("ChoiceSub").transform;
		ypos                         = 186;
		tmp_marker                   = null;

		for(int i = 0; i < 5; ++ i)
		{
			tmp_marker = Instantiate(pre_jchoice, Vector3.zero, Quaternion.identity);
			tmp_marker.transform.SetParent(tr_panel5);
			tmp_marker.transform.localScale                = Vector3.one;
			tmp_marker.transform.localPosition=new Vector3(0, ypos);
			tmp_marker.transform.localEulerAngles          = Vector3.zero;
			tmp_marker.GetComponent<csButton>().trigger          = csButton.Trigger.OnClick;
			tmp_marker.GetComponent<csButton>().target_obj       = obj_this;
			tmp_marker.GetComponent<csButton>().message_name     = "JournalChoice";
			tmp_marker.GetComponent<csButton>().send_num         = csButton.Send_Num.On;
			tmp_marker.name                                      = "Button_Choice_" + i.ToString();
			obj_journalchoice[i]                                 = tmp_marker;
			name_journalobj[i]                                   = string.Empty;
			ypos                                                -= 93;
		}

		// Creates nine journal list buttons, from y = 208 down to -208 in steps of 52, with the
		// message name JournalList. They are named Button_Choice_0..8 under ListSub, separate from
		// the choice buttons under ChoiceSub.
		GameObject pre_jlist         = Resources.Load("Prefab/Other/Button_ListJ") as GameObject;
		Transform tr_panel6          = obj_journal.transform.Find("ListSub").transform;
		ypos                         = 208;
		tmp_marker                   = null;

		for(int i = 0; i < 9; ++ i)
		{
			tmp_marker = Instantiate(pre_jlist, Vector3.zero, Quaternion.identity);
			tmp_marker.transform.SetParent(tr_panel6);
			tmp_marker.transform.localScale                = Vector3.one;
			tmp_marker.transform.localPosition=new Vector3(0, ypos);
			tmp_marker.transform.localEulerAngles          = Vector3.zero;
			tmp_marker.GetComponent<csButton>().trigger          = csButton.Trigger.OnClick;
			tmp_marker.GetComponent<csButton>().target_obj       = obj_this;
			tmp_marker.GetComponent<csButton>().message_name     = "JournalList";
			tmp_marker.GetComponent<csButton>().send_num         = csButton.Send_Num.On;
			tmp_marker.name                                      = "Button_Choice_" + i.ToString();
			obj_journallist[i]                                   = tmp_marker;
			ypos                                                -= 52;
		}

		yield return null;

		// Five achievement choice buttons use the same layout as the journal choices, at y 186
		// down to -186, with the message name AchievementChoice and name_achievementobj entries
		// starting empty.
		GameObject pre_achievement   = Resources.Load("Prefab/Other/Button_ChoiceA") as GameObject;
		Transform tr_panel7          = obj_achievement.transform.Find("ChoiceSub").transform;
		ypos                         = 186;
		tmp_marker                   = null;

		for(int i = 0; i < 5; ++ i)
		{
			tmp_marker = Instantiate(pre_achievement, Vector3.zero, Quaternion.identity);
			tmp_marker.transform.SetParent(tr_panel7);
			tmp_marker.transform.localScale                = Vector3.one;
			tmp_marker.transform.localPosition=new Vector3(0, ypos);
			tmp_marker.transform.localEulerAngles          = Vector3.zero;
			tmp_marker.GetComponent<csButton>().trigger          = csButton.Trigger.OnClick;
			tmp_marker.GetComponent<csButton>().target_obj       = obj_this;
			tmp_marker.GetComponent<csButton>().message_name     = "AchievementChoice";
			tmp_marker.GetComponent<csButton>().send_num         = csButton.Send_Num.On;
			tmp_marker.name                                      = "Button_Choice_" + i.ToString();
			obj_achievementchoice[i]                             = tmp_marker;
			name_achievementobj[i]                               = string.Empty;
			ypos                                                -= 93;
		}

		yield return null;

		// The five achievement list rows are only positioned and named. No csButton field is set
		// here, so the rows keep whatever their prefab holds.
		GameObject pre_alist         = Resources.Load("Prefab/Other/Button_ListA") as GameObject;
		Transform tr_panel8          = obj_achievement.transform.Find("ListSub").transform;
		ypos                         = 186;
		tmp_marker                   = null;

		for(int i = 0; i < 5; ++ i)
		{
			tmp_marker = Instantiate(pre_alist, Vector3.zero, Quaternion.identity);
			tmp_marker.transform.SetParent(tr_panel8);
			tmp_marker.transform.localScale                = Vector3.one;
			tmp_marker.transform.localPosition=new Vector3(0, ypos);
			tmp_marker.transform.localEulerAngles          = Vector3.zero;
			tmp_marker.name                                      = "Button_Choice_" + i.ToString();
			obj_achievementlist[i]                               = tmp_marker;
			ypos                                                -= 93;
		}

		// Builds five defence item rows at y 186 down to -186. Only each row's Button_Get child
		// gets a csButton setup, with the message name DefenceItemGet. A separate loop below
		// clears the five name_defenceitemobj strings.
		GameObject pre_dchoice       = Resources.Load("Prefab/Other/Button_ListDI_PC") as GameObject;
		Transform tr_panel9          = obj_defenceitem.transform.Find("ListSub").transform;
		ypos                         = 186;
		tmp_marker                   = null;

		for(int i = 0; i < 5; ++ i)
		{
			tmp_marker = Instantiate(pre_dchoice, Vector3.zero, Quaternion.identity);
			tmp_marker.transform.SetParent(tr_panel9);
			tmp_marker.transform.localScale                                  = Vector3.one;
			tmp_marker.transform.localPosition                               = new Vector3(0, ypos);
			tmp_marker.transform.localEulerAngles                            = Vector3.zero;
			tmp_marker.name                                                  = "Button_Choice_" + i.ToString();
			tmp_marker.transform.Find("Button_Get").GetComponent<csButton>().trigger              = csButton.Trigger.OnClick;
			tmp_marker.transform.Find("Button_Get").GetComponent<csButton>().target_obj           = obj_this;
			tmp_marker.transform.Find("Button_Get").GetComponent<csButton>().message_name         = "DefenceItemGet";
			tmp_marker.transform.Find("Button_Get").GetComponent<csButton>().send_num             = csButton.Send_Num.On;
			obj_defenceitemlist[i]                                           = tmp_marker;
			ypos                                                            -= 93;
		}
		for(int i = 0; i < 5; ++ i)
		{
			name_defenceitemobj[i]                                           = string.Empty;
		}

		// Creates five mission list rows at the same y positions, 186 down to -186, stored in
		// obj_missionlist[0..4] with no csButton setup.
		GameObject pre_mlist         = Resources.Load("Prefab/Other/Button_ListM") as GameObject;
		Transform tr_panel10         = obj_mission.transform.Find("ListSub").transform;
		ypos                         = 186;
		tmp_marker                   = null;

		for(int i = 0; i < 5; ++ i)
		{
			tmp_marker = Instantiate(pre_mlist, Vector3.zero, Quaternion.identity);
			tmp_marker.transform.SetParent(tr_panel10);
			tmp_marker.transform.localScale                = Vector3.one;
			tmp_marker.transform.localPosition=new Vector3(0, ypos);
			tmp_marker.transform.localEulerAngles          = Vector3.zero;
			tmp_marker.name                                      = "Button_Choice_" + i.ToString();
			obj_missionlist[i]                                   = tmp_marker;
			ypos                                                -= 93;
		}
		yield return null;

		// Journal info children are indexed from 1: the displays as 1..2, text blocks as 1..14,
		// images as 1..32 and objects as 1..27. The seven audio bars are indexed 0..6 from
		// Bar_0..Bar_6.
		obj_journalhand                                    = obj_journalinfo.transform.Find("HandPhoneSub"                  ).gameObject;
		for(int i = 1; i <= 2;  ++ i)
		{
			obj_journalhanddis[i]                          = obj_journalhand.transform.Find("Display_" + i.ToString()       ).gameObject;
		}
		for(int i = 1; i <= 14; ++ i)
		{
			obj_journalinfotext[i]                         = obj_journalinfo.transform.Find("TextSub/Sub_" +  i.ToString()  ).gameObject;
		}
		for(int i = 1; i <= 32; ++ i)
		{
			obj_journalinfoimage[i]                        = obj_journalinfo.transform.Find("ImageSub/Sub_" + i.ToString()  ).gameObject;
		}
		obj_journalaudio                                   = obj_journalinfo.transform.Find("HandPhoneSub/AudioSub"         ).gameObject;
		for(int i = 0; i < 7; ++ i)
		{
			tr_journalaudio[i]                             = obj_journalaudio.transform.Find("Bar_" + i.ToString()          );
		}
		for(int i = 1; i <= 27; ++ i)
		{
			obj_journalinfoobj[i]                          = obj_journalinfo.transform.Find("ObjectSub/Obj_" + i.ToString() ).gameObject;
		}
		// JournalInfoTexPos is called right after tex_journalinfopaper is cached, so that field is
		// already set when it runs.
		tex_journalinfopaper                               = obj_journalinfo.transform.Find("Texture_Back"                  ).GetComponent<UITexture>();
		JournalInfoTexPos();

		yield return null;

		// Trade arrays use index 0 for TraderSub and index 1 for PlayerSub. In obj_tradeinfosub
		// the second index follows the same Weapon, UseItem, Costume order (0, 1, 2) as the
		// inventory and box panels. Both item strings start empty.
		obj_tradesub[0]                                    = obj_trade.transform.Find("TraderSub"                           ).gameObject;
		lab_tradeinfoname[0]                               = obj_trade.transform.Find("TraderSub/Label_Name"                ).GetComponent<UILabel>();
		lab_tradeinfocustom[0]                             = obj_trade.transform.Find("TraderSub/Label_Custom"              ).GetComponent<UILabel>();
		lab_tradeinfoplayer[0]                             = obj_trade.transform.Find("TraderSub/Label_NamePlayer"          ).GetComponent<UILabel>();
		num_tradethisitem[0]                               = string.Empty;
		name_tradethisitem[0]                              = string.Empty;
		obj_tradeinfosub[0,0]                              = obj_trade.transform.Find("TraderSub/Weapon"                    ).gameObject;
		obj_tradeinfosub[0,1]                              = obj_trade.transform.Find("TraderSub/UseItem"                   ).gameObject;
		obj_tradeinfosub[0,2]                              = obj_trade.transform.Find("TraderSub/Costume"                   ).gameObject;
		obj_tradesub[1]                                    = obj_trade.transform.Find("PlayerSub"                           ).gameObject;
		lab_tradeinfoname[1]                               = obj_trade.transform.Find("PlayerSub/Label_Name"                ).GetComponent<UILabel>();
		lab_tradeinfocustom[1]                             = obj_trade.transform.Find("PlayerSub/Label_Custom"              ).GetComponent<UILabel>();
		lab_tradeinfoplayer[1]                             = obj_trade.transform.Find("PlayerSub/Label_NamePlayer"          ).GetComponent<UILabel>();
		num_tradethisitem[1]                               = string.Empty;
		name_tradethisitem[1]                              = string.Empty;
		obj_tradeinfosub[1,0]                              = obj_trade.transform.Find("PlayerSub/Weapon"                    ).gameObject;
		obj_tradeinfosub[1,1]                              = obj_trade.transform.Find("PlayerSub/UseItem"                   ).gameObject;
		obj_tradeinfosub[1,2]                              = obj_trade.transform.Find("PlayerSub/Costume"                   ).gameObject;

		lab_subwayname     = obj_subway.transform.Find("Label_Name"                                                           ).GetComponent<UILabel>();
		lab_subwaytime     = obj_subway.transform.Find("Label_Time"                                                           ).GetComponent<UILabel>();
		spr_lifesubwaynext = obj_subway.transform.Find("InfoNext/LifeSub/Life"                                                ).GetComponent<UISprite>();
		spr_woundsubwaynext= obj_subway.transform.Find("InfoNext/LifeSub/Wound"                                               ).GetComponent<UISprite>();
		lab_lifesubwaynext = obj_subway.transform.Find("InfoNext/LifeSub/Label"                                               ).GetComponent<UILabel>();
		spr_steminasubwaynext=obj_subway.transform.Find("InfoNext/SteminaSub/Stemina"                                         ).GetComponent<UISprite>();
		spr_hungrysubwaynext=obj_subway.transform.Find("InfoNext/SteminaSub/Hungry"                                           ).GetComponent<UISprite>();
		lab_steminasubwaynext=obj_subway.transform.Find("InfoNext/SteminaSub/Label"                                           ).GetComponent<UILabel>();
		spr_mentalsubwaynext=obj_subway.transform.Find("InfoNext/MentalSub/Mental"                                            ).GetComponent<UISprite>();
		lab_mentalsubwaynext=obj_subway.transform.Find("InfoNext/MentalSub/Label"                                             ).GetComponent<UILabel>();
		// The subway map marker's transform and sprite come from the same Sprite_Marker node under
		// MarkerPos.
		tr_subwaymapmarker =obj_subwaymap.transform.Find("MarkerPos/Sprite_Marker"                                            );
		spr_subwaymapmarker=obj_subwaymap.transform.Find("MarkerPos/Sprite_Marker"                                            ).GetComponent<UISprite>();
		tex_subwaymap      =obj_subwaymap.transform.Find("MapSub/Texture_Map"                                                 ).GetComponent<UITexture>();

		yield return null;

		// The save panel has three groups, SaveSub, CloudSub and SavingSub. The transform of the
		// saving sprite is kept separately from its group.
		obj_savesub                                        = obj_save.transform.Find("SaveSub"                              ).gameObject;
		obj_saveloginsub                                   = obj_save.transform.Find("CloudSub"                             ).gameObject;
		obj_savingsub                                      = obj_save.transform.Find("SavingSub"                            ).gameObject;
		tr_savingsprite                                    = obj_save.transform.Find("SavingSub/Sprite_Saving"              );

		// Effect widgets sit under Root/Effect. The thunder sprite is cached as both a transform
		// and a UISprite, and the mental group's NoClick object is hidden right after lookup.
		spr_lightningflash                                 = tr_this.Find("Root/Effect/Lightning/Sprite"                    ).GetComponent<UISprite>();
		tr_lightning                                       = tr_this.Find("Root/Effect/Lightning/Sprite_Thunder"            );
		spr_lightning                                      = tr_this.Find("Root/Effect/Lightning/Sprite_Thunder"            ).GetComponent<UISprite>();
		spr_hit                                            = tr_this.Find("Root/Effect/Hit/Sprite"                          ).GetComponent<UISprite>();
		obj_mentalbreaknocol                               = tr_this.Find("Root/Effect/Mental/NoClick"                      ).gameObject;
		spr_mentalbreak                                    = tr_this.Find("Root/Effect/Mental/Sprite"                       ).GetComponent<UISprite>();
		tex_mentalbreak                                    = tr_this.Find("Root/Effect/Mental/Texture_MentalBreak"          ).GetComponent<UITexture>();
		obj_mentalbreaknocol.SetActive(false);

		obj_adsub[0]                                       = obj_ad.transform.Find("InfoSub/Weapon"                         ).gameObject;
		obj_adsub[1]                                       = obj_ad.transform.Find("InfoSub/UseItem"                        ).gameObject;
		obj_adsub[2]                                       = obj_ad.transform.Find("InfoSub/Costume"                        ).gameObject;

		// The bench info transform is cached first because the name, custom and durability labels
		// are searched under it. obj_benchinfosub gets only slots 0 (Weapon) and 2 (Costume) here.
		// Products are indexed 1..3.
		tr_benchinfo                                       = obj_bench.transform.Find("InfoSub"                             );
		obj_benchdisassemble                               = obj_bench.transform.Find("DisassembleSub"                      ).gameObject;
		obj_benchrepair                                    = obj_bench.transform.Find("RepairSub"                           ).gameObject;
		obj_benchproduction                                = obj_bench.transform.Find("ProductionSub"                       ).gameObject;
		obj_benchremodel                                   = obj_bench.transform.Find("RemodelSub"                          ).gameObject;
		obj_benchimprove                                   = obj_bench.transform.Find("ImproveSub"                          ).gameObject;
		lab_benchrepairchance                              = obj_bench.transform.Find("RepairSub/Label_Chance"              ).GetComponent<UILabel>();
		lab_benchitemname                                  = tr_benchinfo.Find("Label_Name"                                 ).GetComponent<UILabel>();
		lab_benchitemcustom                                = tr_benchinfo.Find("Label_Custom"                               ).GetComponent<UILabel>();
		lab_benchitemdura                                  = tr_benchinfo.Find("Label_Dura"                                 ).GetComponent<UILabel>();
		obj_benchinfosub[0]                                = tr_benchinfo.Find("Weapon"                                     ).gameObject;
		obj_benchinfosub[2]                                = tr_benchinfo.Find("Costume"                                    ).gameObject;
		for(int i = 1; i <= 3; ++ i)
		{
			obj_benchproducts[i]                           = obj_bench.transform.Find("ProductionSub/Production_"+ i.ToString()).gameObject;
		}

		// The FullVersion root is found here rather than with the other root panels at the top.
		// Every lookup under obj_getpro below depends on it and must come after.
		obj_getpro		  = tr_this.Find("Root/FullVersion"                    ).gameObject;

		yield return null;

		obj_getproloading = obj_getpro.transform.Find("GetProLoading"              ).gameObject;
		obj_getprice      = obj_getpro.transform.Find("Button_Inapp"               ).gameObject;
		obj_restoresub    = obj_getpro.transform.Find("RestoreSub"                 ).gameObject;
		obj_donatesub     = obj_getpro.transform.Find("DonateSub"                  ).gameObject;
		obj_donateloading = obj_donatesub.transform.Find("DonateLoading"           ).gameObject;
		obj_donatepop     = obj_donatesub.transform.Find("DonatePop"               ).gameObject;
		obj_donateend     = obj_donatesub.transform.Find("DonateEnd"               ).gameObject;
		obj_alarmcheck    = obj_getpro.transform.Find("Button_Check/Check"         ).gameObject;
		// The report, quit, graphic and display groups are children of the System panel found at
		// the start.
		obj_reportsub     = obj_system.transform.Find("ReportSub"                  ).gameObject;
		obj_quitsub       = obj_system.transform.Find("QuitSub"                    ).gameObject;
		obj_graphicsub    = obj_system.transform.Find("GraphicSub"                 ).gameObject;
		obj_displaysub    = obj_system.transform.Find("DisplaySub"                 ).gameObject;

		// Index 0 of both ammo label arrays holds the count label of its section. Indices 1..5
		// hold Label_Text_1 under Ammo_1..Ammo_5 in the production and decomposition sections.
		lab_ammoproduction[0]= obj_ammo.transform.Find("ProductionSub/Label_Count" ).GetComponent<UILabel>();
		lab_ammodecomposition[0]=obj_ammo.transform.Find("DecompositionSub/Label_Count").GetComponent<UILabel>();
		for(int i = 1; i <= 5; ++ i)
		{
			lab_ammoproduction[i]= obj_ammo.transform.Find("ProductionSub/InfoSub/Ammo_" + i.ToString() + "/Label_Text_1").GetComponent<UILabel>();
			lab_ammodecomposition[i]=obj_ammo.transform.Find("DecompositionSub/InfoSub/Ammo_" + i.ToString() + "/Label_Text_1").GetComponent<UILabel>();
		}

		// The bomb bench uses check sprites 0..2, bomb transforms and square textures 1..9, and
		// count labels 1..3. The No_Click collider is cached on its own.
		for(int i = 0; i < 3; ++ i)
		{
			spr_bombcheck[i]   = obj_bomb.transform.Find("CheckSub/Sprite_Check_" + i.ToString()).GetComponent<UISprite>();
		}

		for(int i = 1; i <= 9; ++ i)
		{
			tr_bombmove[i]     = obj_bomb.transform.Find("BombSub/BombMoveSub/Bomb_" + i.ToString()).transform;
			tex_bombbutton[i]  = obj_bomb.transform.Find("BombSub/BombMoveSub/Bomb_" + i.ToString() + "/Sprite_Square").GetComponent<UITexture>();
		}

		for(int i = 1; i <= 3; ++ i)
		{
			lab_bombcount[i]   = obj_bomb.transform.Find("SecondSub/Item_" + i.ToString() + "/Label_Count").GetComponent<UILabel>();
		}

		col_bombnoclick       = obj_bomb.transform.Find("BombSub/No_Click"        ).GetComponent<BoxCollider>();

		// Joystick parts under BottomUI/JoystickSub: the group transform, the image, the back and
		// the arrow transforms, the collider of the JoystickMove child, and the sprite of the
		// arrow's front.
		tr_joysub             = obj_base.transform.Find("BottomUI/JoystickSub");
		tr_joy                = obj_base.transform.Find("BottomUI/JoystickSub/JoystickImage");
		box_col               = obj_base.transform.Find("BottomUI/JoystickSub/JoystickMove").GetComponent<BoxCollider>();
		tr_joyback            = obj_base.transform.Find("BottomUI/JoystickSub/JoystickBack");

		tr_joyarrow           = obj_base.transform.Find("BottomUI/JoystickSub/JoystickArrow");
		spr_joyarrow          = obj_base.transform.Find("BottomUI/JoystickSub/JoystickArrow/Sprite_Front").GetComponent<UISprite>();
		
		// Fills secret key labels 1..8 from KeySub/Key_1..Key_8. Index 0 is not assigned.
		for(int i = 1; i <= 8; ++ i)
		{
			lab_secrettext[i] = obj_secretkey.transform.Find("KeySub/Key_" + i.ToString() + "/Label").GetComponent<UILabel>();
		}

		yield return null;

		obj_pause         = tr_this.transform.Find("Root/Pause"                ).gameObject;
		// Supply choice labels use index i = 0..2 but read Label_(i + 1), so index 0 maps to
		// Label_1. Result objects 0..5 and hacking buttons 1..16 follow their child names
		// directly.
		for(int i = 0; i < 3; ++ i)						lab_supplychoice[i]                              = obj_supply.transform.Find("Count/Counter/Label_" + (i+1).ToString()                ).GetComponent<UILabel>();
		for(int i = 0; i < 6; ++ i)						obj_supplyresult[i]                              = obj_supply.transform.Find("SupplyChoice_" + i.ToString()                            ).gameObject;
		for(int i = 1; i <=16; ++ i)					obj_hackingbutton[i]                             = obj_hacking.transform.Find("HackingSub/Hacking_" + i.ToString()                     ).gameObject;
		lab_hackingtimer  = obj_hacking.transform.Find("Label_Time"            ).GetComponent<UILabel>();
		obj_menuchoicesub[0]                             = obj_menuchoice.transform.Find("MenuChoiceSub_0"                     ).gameObject;
		obj_menuchoicesub[1]                             = obj_menuchoice.transform.Find("MenuChoiceSub_1"                     ).gameObject;
		// Lock password question groups are indexed 1..3, and the single answer label is cached
		// next.
		for(int i = 1; i <= 3; ++ i)						obj_lockpasswordsub[i]                           = obj_lockpassword.transform.Find("QuestionsSub/Questions_" + i.ToString()            ).gameObject;
		lab_lockpassword  = obj_lockpassword.transform.Find("AnswerSub/Label"  ).GetComponent<UILabel>();

		// MapOnOffInstance runs only when the collection returned by Master.Use.GMI() contains the
		// key "501045" and does not contain "501047". GMI() is called once for each check.
		if(Master.Use.GMI().ContainsKey("501045") && !Master.Use.GMI().ContainsKey("501047"))			MapOnOffInstance();

		// UIReset runs after every reference above has been cached and before LoadingEnd is sent.
		UIReset();

        yield return null;

		// SendMessage with default options requires a receiver on csManager.obj_this and logs an
		// error if no LoadingEnd method exists there. The message is sent only after the last
		// yield, so it always follows the whole setup.
		csManager.obj_this.SendMessage("LoadingEnd");
		// The three coroutines are started by string name, which Unity resolves to methods on this
		// MonoBehaviour; started this way, they can also be stopped by the same name. They begin
		// only after LoadingEnd has been sent.
		StartCoroutine("InventoryObjRot_Co");
		StartCoroutine("BoxObjRot_Co");
		StartCoroutine("SystemTextAuto_Co");
	}

}
