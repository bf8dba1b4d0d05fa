/*
 * Builds the game's UI setup and its start-up screens: Awake caches cameras, the NoClick colliders
 * and a pool of 20 pointer sprites, and the other methods run the splash, loading and cloud-backup
 * screens through coroutines started by name. Splash fades the logo in, and SplashEnd fades it
 * out, opens the loading screen and sends "SecondLoad" to the manager object. Loading_Co keeps the
 * loading screen up, spinning its indicator and showing Master.BaseData.load_state, for as long as
 * ok_loading stays true. LoadingOnOff(false) clears that flag to close the screen. obj_loading is
 * assigned in SplashEnd_Co just before its first LoadingOnOff call, and Loading_Co and the cloud
 * methods all read it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class csUI : MonoBehaviour
{
	GameObject obj_this;
	Transform tr_this;
	BoxCollider no_click;
	BoxCollider no_clickshift;
	BoxCollider col_pade;
	TweenAlpha ta_pade;
	UITexture tex_pade;
	int num_uistate;
	bool ok_title;
	GameObject obj_title;
	bool ok_name;
	UILabel lab_name;
	UIInput input_name;
	/// <summary>
	/// Loop condition of Loading_Co. When it is cleared, the spinner stops and obj_loading is
	/// hidden on the loop's next check, up to about 0.02 s of real time later.
	/// </summary>
	bool ok_loading;
	GameObject obj_loading;
	bool ok_pause;
	GameObject obj_pause;
	bool ok_language;
	GameObject obj_language;
	bool ok_hoykey;
	GameObject obj_hoykey;
	bool ok_display;
	GameObject obj_display;
	bool ok_graphic;
	GameObject obj_graphic;
	UILabel lab_graphictext;
	UILabel lab_graphicfps;
	int num_graphicfps;
	float time_graphictotal;
	bool ok_dead;
	GameObject obj_dead;
	bool ok_menuchoice;
	GameObject obj_menuchoice;
	int num_menuchoice;
	int num_menuchoicelist;
	GameObject obj_upstate;
	GameObject obj_inven;
	GameObject obj_count;
	GameObject obj_box;
	GameObject obj_vending;
	GameObject obj_trade;
	GameObject obj_save;
	GameObject obj_sleep;
	GameObject obj_map;
	GameObject obj_journal;
	GameObject obj_journalinfo;
	GameObject obj_ad;
	GameObject obj_subway;
	GameObject obj_subwaymap;
	GameObject obj_achievement;
	GameObject obj_helpsub;
	GameObject obj_bench;
	GameObject obj_mission;
	GameObject obj_tutorial;
	GameObject obj_ammo;
	GameObject obj_bomb;
	GameObject obj_secretkey;
	GameObject obj_hacking;
	GameObject obj_lockpassword;
	int num_pointer;
	bool ok_message;
	GameObject obj_messagepop;
	int num_messagethis;
	bool ok_cutscene;
	GameObject obj_cutscene;
	Transform tr_cutscenesub;
	UILabel lab_cutscene;
	UISprite spr_cutscene;
	UITexture tex_cutscene;
	int num_cutscene;
	int num_cutscenepage;
	TweenAlpha ta_cutscene;
	UILabel lab_cutscenenext;
	bool ok_help;
	GameObject obj_help;
	int num_helppage;
	bool ok_godefense;
	GameObject obj_godefense;
	GameObject obj_message;
	GameObject obj_missiontitle;
	int num_systemtext;
	bool ok_quickmenu;
	GameObject obj_quickmenu;
	bool ok_nameinput;
	GameObject obj_nameinput;
	UILabel lab_nameinput;
	UIInput input_nameinput;
	GameObject obj_base;
	UIPanel panel_base;
	GameObject obj_buttondoor;
	GameObject obj_reload;
	UISprite spr_reloadammo;
	UILabel lab_reloadammo;
	UILabel lab_invencount;
	float base_weightpro;
	UISprite spr_weightpro;
	UISprite spr_life;
	UISprite spr_wound;
	UISprite spr_stemina;
	UISprite spr_hungry;
	UISprite spr_mental;
	UISprite spr_exp;
	UISprite spr_light;
	UILabel lab_light;
	UISprite spr_attack;
	float state_timing;
	GameObject obj_stateup;
	GameObject obj_buttonquickset;
	UISprite spr_runstate;
	UILabel lab_mission;
	UILabel lab_code;
	bool ok_playrinfo;
	GameObject obj_info;
	UILabel lab_infoname;
	UILabel lab_infolevel;
	UISprite spr_infoexp;
	UILabel lab_infoexp;
	GameObject obj_infoup;
	UISprite spr_infolife;
	UISprite spr_infowound;
	UILabel lab_infolife;
	UISprite spr_infostemina;
	UISprite spr_infohungry;
	UILabel lab_infostemina;
	UISprite spr_infomental;
	UILabel lab_infomental;
	UILabel lab_infostrength;
	UILabel lab_infofitness;
	UILabel lab_infodexterity;
	UILabel lab_infowillpower;
	bool ok_playerinfosub;
	GameObject obj_infosub;
	bool ok_upstate;
	UILabel lab_point;
	UILabel lab_strengthadd;
	UILabel lab_strengthtext;
	UILabel lab_fitnessadd;
	UILabel lab_fitnesstext;
	UILabel lab_dexterityadd;
	UILabel lab_dexteritytext;
	UILabel lab_willpoweradd;
	UILabel lab_willpowertext;
	int num_inventorymax;
	bool ok_inven;
	GameObject obj_inveninfo;
	UILabel lab_inveninfoname;
	UILabel lab_inveninfocustom;
	UILabel lab_invenweight;
	UILabel lab_coin;
	UILabel lab_battery;
	GameObject obj_invenammosub;
	bool ok_hacking;
	bool ok_hackingstart;
	int num_hacking;
	int num_hackingthis;
	float timer_hacking;
	float timing_hacking;
	UILabel lab_hackingtimer;
	bool ok_lockpassword;
	int num_lockpassword;
	UILabel lab_lockpassword;
	bool ok_mission;
	int num_missionlistpos;
	bool ok_box;
	UILabel lab_boxname;
	int num_boxchoice;
	GameObject obj_boxinfo;
	UILabel lab_boxinfoname;
	UILabel lab_boxinfocustom;
	bool ok_vending;
	UILabel lab_vendingname;
	bool ok_trade;
	bool ok_system;
	GameObject obj_system;
	GameObject obj_graphicsub;
	GameObject obj_displaysub;
	GameObject obj_quitsub;
	GameObject obj_reportsub;
	bool ok_getpro;
	GameObject obj_getpro;
	GameObject obj_getproloading;
	GameObject obj_getprice;
	GameObject obj_restoresub;
	GameObject obj_donatesub;
	GameObject obj_donateloading;
	GameObject obj_donatepop;
	GameObject obj_donateend;
	GameObject obj_alarmcheck;
	bool ok_goother;
	GameObject obj_goother;
	bool ok_save;
	bool ok_saving;
	GameObject obj_savesub;
	GameObject obj_saveloginsub;
	GameObject obj_savingsub;
	Transform tr_savingsprite;
	bool ok_sleep;
	int num_sleepmax;
	int num_countsleep;
	UILabel lab_timesleep;
	UISprite spr_lifesleepnext;
	UISprite spr_woundsleepnext;
	UILabel lab_lifesleepnext;
	UISprite spr_steminasleepnext;
	UISprite spr_hungrysleepnext;
	UILabel lab_steminasleepnext;
	UISprite spr_mentalsleepnext;
	UILabel lab_mentalsleepnext;
	int com_pos_x;
	int com_pos_z;
	float com_this;
	float com_before;
	bool ok_map;
	int map_pos_x;
	int map_pos_z;
	float map_timing;
	UILabel map_code;
	UITexture tex_map;
	Texture2D tex2d_map;
	Transform tr_mapplayer;
	UISprite spr_mapplayer;
	Camera cam_maponly;
	UITexture tex_mapmini;
	RenderTexture rt_mapmini;
	bool ok_journal;
	bool ok_journalinfo;
	UITexture tex_journalinfopaper;
	int num_journalchoicepos;
	int num_journallistpos;
	int num_journalchoice;
	int num_journallist;
	GameObject obj_journalhand;
	GameObject obj_journalaudio;
	bool ok_achievement;
	int num_achievementchoicepos;
	int num_achievementlistpos;
	int num_achievementchoice;
	bool ok_subway;
	int num_subwaybattery;
	UILabel lab_subwayname;
	UILabel lab_subwaytime;
	int num_subwayindexthis;
	int num_subwaychange;
	int num_subwaytimetotal;
	int num_subwaytimetotalmax;
	UISprite spr_lifesubwaynext;
	UISprite spr_woundsubwaynext;
	UILabel lab_lifesubwaynext;
	UISprite spr_steminasubwaynext;
	UISprite spr_hungrysubwaynext;
	UILabel lab_steminasubwaynext;
	UISprite spr_mentalsubwaynext;
	UILabel lab_mentalsubwaynext;
	bool ok_subwaymap;
	Transform tr_subwaymapmarker;
	UISprite spr_subwaymapmarker;
	UITexture tex_subwaymap;
	bool ok_count;
	CountState state_count;
	int num_count;
	Transform tr_lightning;
	UISprite spr_lightningflash;
	UISprite spr_lightning;
	UISprite spr_hit;
	bool ok_mental;
	UISprite spr_mentalbreak;
	UITexture tex_mentalbreak;
	GameObject obj_mentalbreaknocol;
	float campos_timing;
	bool ok_helpsub;
	int num_helpsub;
	bool ok_bench;
	Transform tr_benchinfo;
	UILabel lab_benchrepairchance;
	UILabel lab_benchitemname;
	UILabel lab_benchitemcustom;
	UILabel lab_benchitemdura;
	GameObject obj_benchrepair;
	GameObject obj_benchdisassemble;
	GameObject obj_benchremodel;
	GameObject obj_benchimprove;
	GameObject obj_benchproduction;
	bool ok_ammo;
	bool ok_bomb;
	BoxCollider col_bombnoclick;
	GameObject obj_joystic;
	bool ok_joy;
	bool ok_keyboard;
	Camera cam_ui;
	Camera cam_main;
	int num_contralstatetemp;
	Transform tr_joysub;
	Transform tr_joy;
	Transform tr_joyback;
	BoxCollider box_col;
	Transform tr_joyarrow;
	UISprite spr_joyarrow;
	Transform tr_joysub_d;
	Transform tr_joy_d;
	Transform tr_joyback_d;
	BoxCollider box_col_d;
	Transform tr_joyarrow_d;
	UISprite spr_joyarrow_d;
	float dis_joymove;
	bool ok_supply;
	GameObject obj_supply;
	int num_supply;
	bool ok_secretkey;
	int num_secretactive;
	Transform tr_secret;
	GameObject obj_defence_menu;
	GameObject obj_defence_main;
	UIPanel panel_defence_menu;
	UILabel lab_defence_bomb;
	bool ok_d_upgrade;
	UISprite spr_life_defence;
	UISprite spr_attack_defence;
	UISprite spr_reload_defence;
	float timing_claymoredefence;
	UISprite spr_claymore_defence;
	UILabel lab_getcoin_defence;
	UILabel lab_kill_defence;
	Transform tr_mouse;
	UISprite spr_mouse;
	/// <summary>
	/// True while the BackUp prompt on the loading screen is visible. CloudSaveLoadOk and
	/// CloudSaveLoadNo both clear it.
	/// </summary>
	bool ok_cloud;
	bool ok_nametypeing;
	int num_languagechoice;
	int num_hotkeychoice;
	int num_uistatebefore;
	bool ok_pausebefore;
	int num_infothisexp;
	int num_infonextexp;
	int num_quickchoice;
	Transform tr_invenrot;
	int num_invenboxstate;
	int num_invendis;
	Transform tr_boxrot;
	int num_boxdis;
	GameObject obj_trader;
	GameObject obj_doorthis;
	int map_x_add;
	int map_z_add;
	int num_mapx;
	int num_mapz;
	int num_playerx;
	int nun_playerz;
	int dir_map;
	int num_journaltemp;
	int num_achievementtemp;
	int num_missiontemp;
	float timing_evergency;
	int num_graphicsave;
	int num_displaysave;
	string num_subwaythis;
	int num_subwaylistindex;
	bool ok_subwaymove;
	bool ok_ad;
	float ad_timing;
	bool ok_adactive;
	bool ok_hackingbest;
	bool ok_hackstartreal;
	int num_lockpassword_level;
	Transform tr_lockpassword_this;
	int num_disassamcount;
	int num_benchchoice;
	int num_ammodecomcount;
	int num_bombchoice;
	bool ok_attackcoutinue;
	RaycastHit joy_hit;
	float pad_h;
	float pad_v;
	bool num_padswitch;
	bool ok_missioncompass;
	float timing_missioncompass;
	int num_compossmission;
	float this_code_x;
	float this_code_z;
	float mission_code_x;
	float mission_code_z;
	Vector3 vec_dir;
	Renderer ren_missioncompass;
	Renderer ren_missioncompassback;
	Transform tr_missioncompass;
	TextMesh text_missioncompass;
	bool ok_missioncompassactive;
	int num_d_upgradeitem;
	int num_d_upgradechoice;
	float timing_defence_autoreload;
	Transform tr_defence_coinsub;
	int num_defence_getcoin_label;
	bool ok_result;
	GameObject obj_defence_result;
	bool ok_defenceitem;
	GameObject obj_defenceitem;
	int num_defenceitemlistpos;
	int num_storageitemlistpos;
	UILabel lab_defenceitem_count;
	int num_storagestate;

	/// <summary>
	/// Returns its params array as it is, so message(3, "x") gives a two-element object[]. This
	/// lets several values travel through SendMessage, which carries only one argument.
	/// </summary>
	object[] message( params object[] args){
		return args;
	}
	#region === Awake ================
	/// <summary>
	/// Unity calls this before Start, so the references and the pointer pool exist before any other
	/// method on this component runs.
	/// </summary>
	void Awake() 
	{
		// basic

		obj_this = gameObject;
		tr_this = transform;
		// Transform.Find returns null for a missing path, and GetComponent on that null then
		// throws. The hierarchy must therefore contain Root/Camera under this object.
		cam_ui = tr_this.Find("Root/Camera").GetComponent<Camera>();
		// Searches from the top of the hierarchy, so this UI must sit under the same root that
		// holds Game/CameraSys/Camera.
		cam_main = tr_this.root.Find("Game/CameraSys/Camera").GetComponent<Camera>();
		
		// point

		GameObject obj_point_prefab = Resources.Load( "Prefab/Other/Sprite_Point") as GameObject;
		Transform tr_point = transform.Find( "Root/Point" );
		no_click = tr_this.Find("Root/NoClick").GetComponent<BoxCollider>();
		no_clickshift = tr_this.Find("Root/NoClickShift").GetComponent<BoxCollider>();

		GameObject obj_temp = null;
		// Fills slots 0 to 19 of obj_pointer, ta_pointer and ts_pointer, so those arrays need at
		// least 20 elements. Each instance is parked inactive until something shows it.
		for( int i=0; i<20; i++ )
		{
			obj_temp = Instantiate( obj_point_prefab, Vector3.zero, Quaternion.identity ) as GameObject;
			// SetParent keeps the world transform by default, so the local scale, position and
			// rotation are reset on the next lines to sit at the Point origin.
			obj_temp.transform.SetParent( tr_point );
			obj_temp.transform.localScale = Vector3.one;
			obj_temp.transform.localPosition = new Vector3( 0, 0, 0 );
			obj_temp.transform.localEulerAngles = Vector3.zero;
			obj_temp.name = "Sprite_Point";
			
			obj_pointer[i] = obj_temp;
			ta_pointer[i] = obj_temp.GetComponent<TweenAlpha>();
			ts_pointer[i] = obj_temp.GetComponent<TweenScale>();
			obj_temp.SetActive( false );
		}

		// mouse

		tr_mouse = transform.Find("Root/Point/Mouse_Point");
		spr_mouse = transform.Find("Root/Point/Mouse_Point").GetComponent<UISprite>();
		// Makes the mouse pointer sprite visible whatever state the scene saved it in.
		spr_mouse.enabled = true;

	}
	#endregion

	#region === Init ======================

	/// <summary>
	/// Starting the coroutine by its name also lets it be stopped by that name with
	/// StopCoroutine("Init_Co").
	/// </summary>
	void Init()
	{
		StartCoroutine( "Init_Co" );
	}
	#endregion

	#region === Loading ===========

	/// <summary>
	/// ok_text chooses whether Loading_Co fills the tip label from Master.Use.GetLoadingTip or
	/// leaves it blank. Passing false for ok_temp only clears the flag, and the running coroutine
	/// then hides the screen.
	/// </summary>
	void LoadingOnOff( bool ok_temp, bool ok_text )
	{
		if( ok_temp == true )
		{
			ok_loading = true;
			StartCoroutine( "Loading_Co", ok_text );
		}
		else
		{
			ok_loading = false;
		}
	}

	/// <summary>
	/// Same as LoadingOnOff(ok_temp, true), so opening through this method always shows a tip.
	/// </summary>
	void LoadingOnOffInstance( bool ok_temp )
	{
		if( ok_temp == true )
		{
			ok_loading = true;
			StartCoroutine( "Loading_Co", true );
		}
		else
		{
			ok_loading = false;
		}
	}
	#endregion

	#region === Splash ===========

	void Splash()
	{
		StartCoroutine( "Splash_Co" );
	}
	IEnumerator Splash_Co()
	{
		GameObject obj_splash = transform.Find("Root/Splash").gameObject;

		UITexture tex_front = obj_splash.transform.Find("Sprite_Front").GetComponent<UITexture>();
		TweenAlpha al_logo = obj_splash.transform.Find("Sprite_Front").GetComponent<TweenAlpha>();
		// The logo is zeroed before the wait, so it is invisible when the splash object is
		// switched on 0.5 s later.
		tex_front.alpha = 0;
		
		yield return new WaitForSeconds( 0.5f );
		obj_splash.SetActive( true );
		al_logo.enabled = true;
		al_logo.from = 0;
		al_logo.to = 1;
		al_logo.duration = 1.5f;
		al_logo.delay = 0;
		// ResetToBeginning puts the tween back at alpha 0 before PlayForward, so the fade-in to 1
		// always runs the full 1.5 s, even if the tween ran before.
		al_logo.ResetToBeginning();
		al_logo.PlayForward();

	}
	void SplashEnd()
	{
		StartCoroutine( "SplashEnd_Co" );
	}
	IEnumerator SplashEnd_Co()
	{
		GameObject obj_splash = transform.Find("Root/Splash").gameObject;

		TweenAlpha al_logo = obj_splash.transform.Find("Sprite_Front").GetComponent<TweenAlpha>();
		// Reverses the same tween used by Splash_Co, fading from 1 to 0 over 1.0 s.
		al_logo.from = 1;
		al_logo.to = 0;
		al_logo.duration = 1.0f;
		al_logo.delay = 0;
		al_logo.ResetToBeginning();
		al_logo.PlayForward();

		// Waits 0.1 s longer than the fade, so the logo is fully transparent before the loading
		// screen replaces it.
		yield return new WaitForSeconds( 1.1f );

		obj_loading = transform.Find("Root/Loading").gameObject;
		// StartCoroutine runs Loading_Co up to its first yield straight away, so obj_loading is
		// active by the time this returns.
		LoadingOnOff( true, true );
		// Hiding the splash and messaging the manager happen one frame after the loading screen is
		// turned on.
		yield return null;

		obj_splash.SetActive( false );
		// Hands control to whatever the manager object runs for "SecondLoad". The loading screen
		// stays up until LoadingOnOff(false) is called.
		csManager.obj_this.SendMessage( "SecondLoad" );
	}
	void CloudSaveLoad()
	{
		ok_cloud = true;
		// Shows the BackUp child of the loading screen. The player's answer comes back through
		// CloudSaveLoadOk or CloudSaveLoadNo.
		obj_loading.transform.Find("BackUp").gameObject.SetActive( true );
	}
	void CloudSaveLoadOk()
	{
		ok_cloud = false;
		obj_loading.transform.Find("BackUp").gameObject.SetActive( false );
		// Hides the prompt and tells the manager to run "RealLoad" with true, the accepting
		// answer.
		csManager.obj_this.SendMessage( "RealLoad", true );
	}
	void CloudSaveLoadNo()
	{
		ok_cloud = false;
		obj_loading.transform.Find("BackUp").gameObject.SetActive( false );
		// Same as CloudSaveLoadOk but passes false to "RealLoad", so the manager gets the
		// declining choice.
		csManager.obj_this.SendMessage( "RealLoad", false );
	}
	IEnumerator Loading_Co( bool ok_text )
	{
		obj_loading.SetActive( true );
		Transform tr_loading = obj_loading.transform.Find("Sprite_Loading");
		UITexture tex_front = obj_loading.transform.Find("Sprite_Front").GetComponent<UITexture>();
		// The front texture covers the screen while the tip is set up. When ok_text is true, that
		// lasts one frame, while GetLoadingTip fills the label.
		tex_front.enabled = true;
		UILabel lab_tip = obj_loading.transform.Find("Label_Text").GetComponent<UILabel>();
		UILabel lab_load = obj_loading.transform.Find("Label_Load").GetComponent<UILabel>();
		// Cleared on each opening, so an earlier load_state message is not shown again before a
		// new one arrives.
		lab_load.text = "";


		if( ok_text == true )
		{
			lab_tip.text = Master.Use.GetLoadingTip();
			yield return null;
		}
		else
		{
			lab_tip.text = "";
		}

		tex_front.enabled = false;

		// A while loop is used instead of a fixed wait, so the screen lasts exactly as long as
		// ok_loading stays true.
		while( ok_loading == true )
		{
			// Real-time waits keep the spinner moving even when Time.timeScale is 0.
			yield return new WaitForSecondsRealtime( 0.02f );
			// Only non-empty states overwrite the label, so the last reported state stays on
			// screen until a new one arrives.
			if( Master.BaseData.load_state != "" )
			{
				lab_load.text = Master.BaseData.load_state;
			}
			// Turns the indicator -8 degrees every 0.02 s, about 400 degrees a second clockwise
			// around Z.
			tr_loading.localEulerAngles += new Vector3( 0, 0, -8 );
		}
		// Reached only after ok_loading is cleared. The screen then closes whichever of the two
		// Loading methods opened it.
		obj_loading.SetActive( false );
	}

	void LoadingTip( int num )
	{
		// Replaces the tip that Loading_Co chose with the localized text Master.Use.GetLocal(1261)
		// returns, whatever value num has.
		obj_loading.transform.Find("Label_Text").GetComponent<UILabel>().text = Master.Use.GetLocal( 1261 );
	}

	#endregion
}
