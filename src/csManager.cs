/*
 * Boots the game and holds the scene handles that other scripts share. Awake sets the frame rate
 * and a small windowed size, then Start runs FirstLoad_Co. FirstLoad_Co caches child objects into
 * static fields, applies any saved display choice, and unpacks the InfoData table into
 * Master.BaseData. It then loads the save on a worker thread and upgrades the save data in steps
 * through FirstReset. Last, it sends Init to the UI and Bank objects, waiting on ok_loading after
 * each, before ending the splash. SecondLoad and RealLoad start further load coroutines by name.
 */
using Pathfinding.Serialization.JsonFx;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading;
using UnityEngine;

public partial class csManager : MonoBehaviour
{
	public static GameObject obj_this;

	public static Transform tr_this;

	public static GameObject obj_bank;

	public static GameObject obj_uiboss;

	public static GameObject obj_gameboss;

	public static GameObject obj_fieldboss;

	public static GameObject obj_houseboss;

	public static GameObject obj_pathsys;

	public static Transform tr_camerasys;

	public static GameObject obj_player;

	public static Transform tr_player;

	public static Transform tr_marker;

	public static Projector pro_marker;

	public static GameObject obj_missioncom;

	public static GameObject obj_aim;

	public static int pos_mapcenter_z;

	public static int pos_mapcenter_x;

	private GameObject obj_iap;

	private GameObject obj_save;

	private GameObject obj_steam;

	private float mapchange_timing;

	private bool ok_mapchange;

	private bool ok_game;

	/// <summary>
	/// Handshake flag for FirstLoad_Co: it is cleared before each SendMessage("Init") and polled
	/// every frame until it turns true.
	/// </summary>
	private bool ok_loading;

	private bool ok_cam;

	private Transform tr_listener;

	private Transform tr_cameragame;

	public static Camera camera_game;

	private int num_trans;

	private Vector3 pos_trans;

	private Vector3 vec_f;

	private Vector3 vec_s;

	private GameObject obj_f;

	private RaycastHit hit_trans;

	private float timing_trans;

	private float time_trans;

	private float cam_hitzoom;

	private int cam_move;

	private float cam_movetimer;

	private int cam_pos;

	private Transform tr_sun;

	private Light light_sun;

	private float inten_sun;

	private float bright_intenthis;

	private float inten_ambient;

	private Vector3 vec_rainmis;

	private Transform tr_rainsys;

	private float rain_brightintenthis;

	private float rain_inten;

	private float rain_audiosound;

	private float rain_audiodis;

	private float rain_inout;

	private ParticleSystem par_rain;

	private float rain_color;

	private Renderer ren_rain;

	private Renderer ren_rainexp;

	private Transform tr_mistsys;

	private float mist_brightintenthis;

	private float mist_inten;

	private ParticleSystem par_mist;

	private WindZone windzone;

	private float windchage_timing;

	private float windchage_time;

	private float wind_volume;

	private float inten_lightning;

	private Transform tr_envirsoundsys;

	private AudioSource audio_rainlight;

	private AudioSource audio_rainmedium;

	private AudioSource audio_rainheavy;

	private AudioSource audio_rainwind;

	private AudioSource audio_lightning;

	private int music_state;

	private float off_timing;

	private float nomal_timing;

	private float battle_timing;

	private float building_timing;

	private int num_mapchange;

	/// <summary>
	/// Final window size picked by Resolution or ResolutionFull_Co, kept as floats before it is
	/// floored to whole pixels.
	/// </summary>
	private float this_screenwidth;

	private float this_screenheight;

	private int num_poschekc;

	private float poscheck_timing;

	private float poscheck_timingreal;

	/// <summary>
	/// Holds Time.time at the start of FirstLoad_Co and, after both Init handshakes, the seconds
	/// the load took.
	/// </summary>
	private float time_loading;

	private float timing_poscheck;

	private bool ok_prosave;

	private int num_campos;

	private float time_environdefence;

	private Coroutine lightning_co;

	private int num_defence_limit;

	private int num_defence_kill;

	private int num_defence_stagedir;

	/// <summary>
	/// Set in the Inspector and copied to Master.BaseData.BuildType in Awake, so it is in place
	/// before FirstLoad_Co branches on it.
	/// </summary>
	public Master.BaseData.BUILDTYPE buildtype;

	/// <summary>
	/// FirstLoad_Co stores each object's name, 26 characters from index 2, as name text 100, 99, 98
	/// and so on, in array order.
	/// </summary>
	public GameObject[] obj_name;

	/// <summary>
	/// These object names must parse as integers. FirstLoad_Co passes element 0 to GetName for the
	/// InfoData decryption, and element 1 or 2 for save_key, chosen by build type.
	/// </summary>
	public GameObject[] obj_nameb;

	public float music_volume;

	public static Dictionary<string, GameObject> obj_marker_dic = new Dictionary<string, GameObject>();

	public static MapInfo[,] mapinfo = new MapInfo[3, 3];

	public static BuildingInfo buildinginfo = new BuildingInfo();

	private bool ok_new;

	/// <summary>
	/// A default Vector3Save, passed for both position arguments of NewItem when FirstLoad_Co and
	/// FirstReset create boxes.
	/// </summary>
	private Master.GameData.Vector3Save v3s = new Master.GameData.Vector3Save();

	/// <summary>
	/// Camera zoom factor from Resolution. It stays 1 at 16:9 or wider and grows as the screen gets
	/// narrower.
	/// </summary>
	private float screen_a = 1f;

	private Color[] color_day = new Color[5];

	private Color[] color_ambient = new Color[6];

	private Color color_sun;

	private Vector3[] vec_trans = new Vector3[41];

	private Vector3[] vec_campos = new Vector3[3];

	private Vector3[] rot_trans = new Vector3[2];

	private float[] dis_tran = new float[2];

	private float[] rad_tran = new float[2];

	private Vector3[,] vec_gen = new Vector3[3, 10];

	private List<GameObject> obj_trans = new List<GameObject>();

	private int num_quality;

	private string code_buildingfirst = string.Empty;

	private Dictionary<string, AudioSource> BGM = new Dictionary<string, AudioSource>();

	private string nomal_musicname = string.Empty;

	private string building_musingname = string.Empty;

	private string battle_musicname = string.Empty;

	/// <summary>
	/// Packs any arguments into one object so a single SendMessage parameter can carry several
	/// values; message(1, "a") returns an object[] of two.
	/// </summary>
	private object message(params object[] args) => args;

	/// <summary>
	/// One cell of the 3x3 grid of map tiles around the player: [1, 1] is the tile the player is
	/// on, x grows to +x and z to +z. map_x and map_z are the tile's indices in the map list.
	/// </summary>
	public class MapInfo
	{
		public GameObject map;

		public int map_x;

		public int map_z;

		/// <summary>
		/// Puts the cell back to no map at indices 0, 0.
		/// </summary>
		public void Reset()
		{
			map = null;
			map_x = 0;
			map_z = 0;
		}

		public void SetPosition(int x, int z)
		{
			map_x = x;
			map_z = z;
		}

		public void SetMapObj(GameObject obj)
		{
			map = obj;
		}
	}

	/// <summary>
	/// The building the player is inside: its key in the building list and its object. An empty
	/// num_building means none.
	/// </summary>
	public class BuildingInfo
	{
		public string num_building = string.Empty;

		public GameObject building;

		public void Reset()
		{
			num_building = string.Empty;
			building = null;
		}

		public void SetNum(string num_temp)
		{
			num_building = num_temp;
		}

		public void SetBuildingObj(GameObject obj)
		{
			building = obj;
		}
	}

	/// <summary>
	/// Named values for the SaveSettings and Defence parts; each equals the literal that the other
	/// parts use for the same thing.
	/// </summary>
	public static class Const
	{
		public const int MAP_X_MAX = 3;

		public const int MAP_Z_MAX = 3;

		public const int MAP_X_MID = 1;

		public const int MAP_Z_MID = 1;

		public const int GEN_MAXTRYCOUNT = 5;

		public enum INOUT { OUTDIE = -100, GAME = 1, HOUSE = 2, SCLAMP = 3 }

		// Half a tile: tiles are 100 apart.
		public enum MAPSIZE { X_MID = 50, Z_MID = 50 }

		// Tiles from 1 to 1000 are the normal ones; 2991 and 2999 are special tiles that can be
		// walked onto, so the blocked range lies between.
		public enum MAPNUM { OUTMAP_MIN = 1001, OUTMAP_MAX = 2990 }

		public enum MAPGEN_STATE { X_PLUS = 1, X_MINUS = 2, Z_PLUS = 3, Z_MINUS = 4 }

		// The camera follows outdoors above -5; the building floors are at -500 and their fall
		// limit is -600.
		public enum POSCHECK_Y { UW = -100, GOINSIDE = -5 }

		public enum POSCHECK_NUM { ALITTLE = 3 }

		public enum TUTORIAL { START = 1 }

		// The spawn searches elsewhere scatter up to 40; NOMAL plus GEN_MAXTRYCOUNT reaches it.
		public enum GEN_TEMPLENGTH { NOMAL = 35, LIMIT = 40 }

		public enum LAYER { GROUND = 8, FACE = 17 }

		public enum TYPE_DOOR { FREE = 0 }

		public enum TYPE_BUILDING { SHELTER = 1 }

		public enum PLAYMUSIC_STATE { CONTINUE = 1, EMER = 2 }

		public enum NOMAL_TIMING { RESET = 0, CONTINUE = 10 }

		public enum NUM_PERCENT { FULL = 100 }

		// The value with which BuildingOut_Co and MapGen_Co pick Field music.
		public enum DN_STATE { DAY = 0 }

		public enum MUSIC_CHECKTIME { FIELDMIN = 4, FIELDMAX = 9, BASEMIN = 3, BASEMAX = 7 }

		public enum NAMENUMBERING { PRODUCT = 99 }

		public enum PLAYERPREFS_VALUE_NUM { DISPLAY_HD = 0, DISPLAY_FULLHD = 1, DISPLAY_4K = 2, DISPLAY_NOMAL = 0, QUALITY_HIGH = 3 }

		public static class Building
		{
			// 8 is the defence room and 9 the defence map, as TimeUpdate reads them.
			public enum InOut { Bank_In = 2, Refresh = 8, DefenceMap = 9 }

			public enum ItemType { Door_In = 0 }
		}

		public static class Effect
		{
			public enum Transition { Circle_In = 1 }
		}

		public static class Define
		{
			public enum MusicCode { Defence = 4 }
		}

		public static class Item
		{
			public enum ITEM_LIST { MATERIAL = 2 }
		}

		public static class Env
		{
			// Rain states run 1 (none) to 8 and mist states 1 to 6; Light and Medium sit near a
			// third and two thirds of the intensity, as the rain sound layers do.
			public enum Rain { Light = 3, Medium = 6, SuperHeavy = 8 }

			public enum Mist { Light = 3, Medium = 4 }

			public enum DayNight { Day = 1 }
		}
	}

	/// <summary>
	/// Starts at 640x360 windowed, and FirstLoad_Co changes the size only if a display option was
	/// saved. Vsync is turned off so the 60 fps cap takes effect.
	/// </summary>
	private void Awake()
	{
		Master.BaseData.BuildType = buildtype;
		Cursor.visible = false;
		Application.targetFrameRate = 60;
		QualitySettings.vSyncCount = 0;
		Screen.SetResolution(640, 360, fullscreen: false);
	}

	/// <summary>
	/// Runs as a coroutine because a frame must pass between the reset to 640x360 and the final
	/// size change.
	/// </summary>
	private void ResolutionFull(int twi, int thi, bool full)
	{
		StartCoroutine(ResolutionFull_Co(twi, thi, full));
	}

	private IEnumerator ResolutionFull_Co(int twi, int thi, bool full)
	{
		// Drops to the small window and waits one frame before reading the monitor mode and
		// setting the final size.
		Screen.SetResolution(640, 360, fullscreen: false);
		yield return null;
		float width_target = twi;
		float height_target = thi;
		float ratio_target = width_target / height_target;
		Resolution resolution = default(Resolution);
		// Fullscreen starts from the monitor's current mode. Windowed starts from the target
		// itself, so its ratio matches and the result is exactly the target.
		if (full)
		{
			resolution = Screen.currentResolution;
		}
		else
		{
			resolution.width = twi;
			resolution.height = thi;
		}
		float width = resolution.width;
		float height = resolution.height;
		float ratio = width / height;
		float ratio_diff = ratio - ratio_target;
		// Same aspect within 0.01: the target size is used if the source is at least as tall. For
		// example, a 2560x1440 monitor with a 1600x900 target gives 1600x900; a smaller source is
		// kept as is.
		if (Mathf.Abs(ratio_diff) <= 0.01f)
		{
			if (height >= height_target)
			{
				height = height_target;
				width = width_target;
			}
		}
		else if (ratio_diff > 0.01f)
		{
			if (height >= height_target)
			{
				height = height_target;
				width = height * ratio;
			}
		}
		else if (ratio_diff < 0.01f && width >= width_target)
		{
			width = width_target;
			height = width / ratio;
		}
		_ = height_target * width / width_target / height;
		_ = width_target * height / height_target / width;
		this_screenwidth = width;
		this_screenheight = height;
		Application.targetFrameRate = 60;
		QualitySettings.vSyncCount = 0;
		if (full)
		{
			Screen.SetResolution(Mathf.FloorToInt(this_screenwidth), Mathf.FloorToInt(this_screenheight), fullscreen: true);
		}
		else
		{
			Screen.SetResolution(Mathf.FloorToInt(this_screenwidth), Mathf.FloorToInt(this_screenheight), fullscreen: false);
		}
	}

	/// <summary>
	/// Fits the current window to a 1280x720 target the same way ResolutionFull_Co does. This
	/// method always goes fullscreen and first rescales the game camera.
	/// </summary>
	private void Resolution()
	{
		float width_target = 1280f;
		float height_target = 720f;
		float ratio_target = width_target / height_target;
		float width = Screen.width;
		float height = Screen.height;
		float ratio = width / height;
		// Narrower than 16:9 zooms the orthographic camera out: at 4:3, screen_a = 1.777777 /
		// 1.3333, about 1.333, so the size becomes about 14.67. Wider screens keep a size of 11.
		if (ratio < 1.7777777f)
		{
			screen_a = 1.777777f * Mathf.Pow(ratio, -1f);
		}
		((Component)base.transform.Find("Game/CameraSys/Camera")).GetComponent<Camera>().orthographicSize = 11f * screen_a;
		float ratio_diff = ratio - ratio_target;
		if (Mathf.Abs(ratio_diff) <= 0.01f)
		{
			if (height >= height_target)
			{
				height = height_target;
				width = width_target;
			}
		}
		else if (ratio_diff > 0f)
		{
			if (height >= height_target)
			{
				height = height_target;
				width = height * ratio;
			}
		}
		else if (width >= width_target)
		{
			width = width_target;
			height = width / ratio;
		}
		this_screenwidth = width;
		this_screenheight = height;
		Application.targetFrameRate = 60;
		QualitySettings.vSyncCount = 0;
		Screen.SetResolution(Mathf.FloorToInt(this_screenwidth), Mathf.FloorToInt(this_screenheight), fullscreen: true);
	}

	/// <summary>
	/// Only FirstLoad_Co is started here, by name.
	/// </summary>
	private void Start()
	{
		StartCoroutine("FirstLoad_Co");
	}

	/// <summary>
	/// Starts FirstLoad_Co once the storage permission is known. If the permission must be
	/// requested, each of the three callbacks starts the coroutine, whatever the answer.
	/// </summary>
	private void PermissionCheck()
	{
		if (!AndroidPermissionsManager.IsPermissionGranted("android.permission.WRITE_EXTERNAL_STORAGE"))
		{
			AndroidPermissionsManager.RequestPermission(new string[1]
			{
				"android.permission.WRITE_EXTERNAL_STORAGE"
			}, new AndroidPermissionCallback(delegate
			{
				StartCoroutine("FirstLoad_Co");
			}, delegate
			{
				StartCoroutine("FirstLoad_Co");
			}, delegate
			{
				StartCoroutine("FirstLoad_Co");
			}));
		}
		else
		{
			StartCoroutine("FirstLoad_Co");
		}
	}

	private IEnumerator FirstLoad_Co()
	{
		time_loading = Time.time;
		// The Transform.Find paths are fixed child names. A missing child makes the cast to
		// Component null, and the .gameObject access then throws, ending the coroutine.
		obj_this = base.gameObject;
		tr_this = base.transform;
		obj_bank = ((Component)obj_this.transform.Find("Bank")).gameObject;
		obj_uiboss = ((Component)obj_this.transform.Find("UI")).gameObject;
		obj_gameboss = ((Component)obj_this.transform.Find("Game")).gameObject;
		obj_iap = ((Component)obj_this.transform.Find("IAP")).gameObject;
		obj_save = ((Component)obj_this.transform.Find("Save")).gameObject;
		obj_steam = ((Component)obj_this.transform.Find("Steam")).gameObject;
		tr_listener = obj_this.transform.Find("Game/Listener");
		yield return null;
		// The Windows_Steam build adds csSteamManager, sends it Init, and polls each frame until
		// m_bInitialized is true. Other builds skip this wait.
		if (Master.BaseData.BuildType == Master.BaseData.BUILDTYPE.Windows_Steam)
		{
			obj_steam.AddComponent<csSteamManager>();
			obj_steam.SendMessage("Init");
			do
			{
				yield return null;
			}
			while (!csSteamManager.instance.m_bInitialized);
		}
		yield return null;
		// -1 means no display choice was saved, so Awake's 640x360 window stays. Options 0, 1 and
		// 2 pick 1280x720, 1600x900 and 1920x1080, and a nonzero DisplayOptionFull picks
		// fullscreen. Any other option changes nothing.
		if (PlayerPrefs.GetInt("DisplayOption", -1) != -1)
		{
			switch (PlayerPrefs.GetInt("DisplayOption", 0))
			{
			case 0:
				if (PlayerPrefs.GetInt("DisplayOptionFull", 0) == 0)
				{
					ResolutionFull(1280, 720, full: false);
				}
				else
				{
					ResolutionFull(1280, 720, full: true);
				}
				break;
			case 1:
				if (PlayerPrefs.GetInt("DisplayOptionFull", 0) == 0)
				{
					ResolutionFull(1600, 900, full: false);
				}
				else
				{
					ResolutionFull(1600, 900, full: true);
				}
				break;
			case 2:
				if (PlayerPrefs.GetInt("DisplayOptionFull", 0) != 0)
				{
					ResolutionFull(1920, 1080, full: true);
				}
				else
				{
					ResolutionFull(1920, 1080, full: false);
				}
				break;
			}
		}
		obj_uiboss.SendMessage("Splash");
		yield return new WaitForSeconds(1.7f);
		// Substring(2, 26) needs each name to be at least 28 characters long. The loop yields
		// after every second entry to spread the work over frames.
		for (int i = 0; i < obj_name.Length; i++)
		{
			Master.BaseData.SetNameText(100 - i, obj_name[i].name.Substring(2, 26));
			if (i % 2 == 0)
			{
				yield return null;
			}
		}
		string save_path = string.Empty;
		string path_info = string.Empty;
		bool ok_first = false;
		// The save folder sits under My Documents and is created if absent. ok_first is set only
		// when its SaveOld subfolder had to be created, and it later forces ok_new to true.
		string folderPath = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
		if (!Directory.Exists(folderPath + "/NearEscpaeSave"))
		{
			Directory.CreateDirectory(folderPath + "/NearEscpaeSave");
		}
		folderPath += "/NearEscpaeSave";
		save_path = folderPath;
		if (!Directory.Exists(folderPath + "/SaveOld"))
		{
			Directory.CreateDirectory(folderPath + "/SaveOld");
			ok_first = true;
		}
		// A file: URL into StreamingAssets, so WWW can read the local InfoData file.
		path_info = "file:" + Application.dataPath + "/StreamingAssets/";
		Master.SaveLoad.save_path_new = save_path;
		// Only the two Windows build types set save_key here; any other build type leaves it
		// unchanged.
		switch (Master.BaseData.BuildType)
		{
		case Master.BaseData.BUILDTYPE.Windows_Steam:
			Master.SaveLoad.save_key = Master.BaseData.GetName(int.Parse(obj_nameb[2].name));
			break;
		case Master.BaseData.BUILDTYPE.Windows_StandAlone:
			Master.SaveLoad.save_key = Master.BaseData.GetName(int.Parse(obj_nameb[1].name));
			break;
		}
		path_info += "InfoData";
		WWW data;
		// The read is retried each time it reports an error, so the coroutine stays here until the
		// file can be read.
		do
		{
			data = new WWW(path_info);
			yield return data;
		}
		while (!string.IsNullOrEmpty(data.error));
		// InfoData is AES-256 decrypted, then LZ4 decompressed, then parsed as UTF-8 JSON into one
		// string-to-string dictionary. Every Init call below receives that dictionary by
		// reference.
		byte[] bytes = data.bytes;
		bytes = Master.SaveLoad.AESDecrypt256(bytes, Master.BaseData.GetName(int.Parse(obj_nameb[0].name)));
		yield return null;
		bytes = LZ4.decompressBuffer(bytes, true, 0);
		yield return null;
		Dictionary<string, string> info_ori = JsonReader.Deserialize<Dictionary<string, string>>(Encoding.UTF8.GetString(bytes));
		// One yield between steps spreads the table setup over many frames.
		yield return null;
		Master.BaseData.LocalInit(ref info_ori);
		yield return null;
		Master.BaseData.WeaponInit(ref info_ori);
		yield return null;
		Master.BaseData.UseItemInit(ref info_ori);
		yield return null;
		Master.BaseData.CharacterInit(ref info_ori);
		yield return null;
		Master.BaseData.CostumeInit(ref info_ori);
		yield return null;
		Master.BaseData.BuffInit(ref info_ori);
		yield return null;
		Master.BaseData.BoxInit(ref info_ori);
		yield return null;
		Master.BaseData.MapInit(ref info_ori);
		yield return null;
		Master.BaseData.Buildinginit(ref info_ori);
		yield return null;
		Master.BaseData.Soundinit(ref info_ori);
		yield return null;
		Master.BaseData.Nameinit(ref info_ori);
		yield return null;
		Master.BaseData.Musicinit(ref info_ori);
		yield return null;
		Master.BaseData.Journalnit(ref info_ori);
		yield return null;
		Master.BaseData.Subwaylnit(ref info_ori);
		yield return null;
		Master.BaseData.AchievementInit(ref info_ori);
		yield return null;
		Master.BaseData.MissionInit(ref info_ori);
		yield return null;
		Master.BaseData.InputData(ref info_ori);
		yield return null;
		Master.BaseData.DefenceItemInfoInit(ref info_ori);
		yield return null;
		// The table is cleared only after the last Init call has run.
		info_ori.Clear();
		Master.UseIAP.Reset();
		ok_new = true;
		int num_state = 0;
		// LoadGame runs on a worker thread while the coroutine polls its state each frame. The
		// delegate writes num_state, and the coroutine reads it only after the thread has stopped.
		Thread load_ga = new Thread((ThreadStart)delegate
		{
			num_state = Master.SaveLoad.LoadGame();
		});
		load_ga.Start();
		while (load_ga.ThreadState != ThreadState.Stopped)
		{
			yield return null;
		}
		yield return null;
		// ok_new starts true and becomes false when LoadGame, LoadBi or LoadPi returns nonzero. A
		// first run (ok_first) then forces it back to true. For example, LoadGame 0 and LoadBi 1
		// with an existing SaveOld folder gives false.
		if (num_state != 0 && !ok_first)
		{
			ok_new = false;
		}
		if (Master.SaveLoad.LoadBi(num_state) != 0)
		{
			ok_new = false;
		}
		if (Master.SaveLoad.LoadPi(num_state) != 0)
		{
			ok_new = false;
		}
		if (ok_first)
		{
			ok_new = true;
		}
		// On the first start, the language comes from the system language's enum value and is
		// stored in the save, with inventory and menu set to 1. Later starts copy the saved
		// language back.
		if (!Master.Use.GetBI().languagefirst)
		{
			Master.BaseData.SetLanguage((int)Application.systemLanguage);
			Master.Use.GetBI().language = Master.BaseData.language;
			Master.Use.GetBI().SetInven(1);
			Master.Use.GetBI().SetMenu(1);
		}
		else
		{
			Master.BaseData.language = Master.Use.GetBI().language;
		}
		// A newgame value of 0 clears the achievements and sets TimeCheck to 0.
		if (Master.Use.GetPI().newgame == 0)
		{
			Master.GameData.ResetAchievement();
			Master.Use.TimeCheck = 0f;
		}
		FirstReset();
		// Tops the supply list up to four entries; with four or more, nothing is added. Each new
		// entry gets a box item and a map key made of two numbers joined, e.g. 150030 and 150040
		// give "150030150040". The numbers are drawn from 150023 to 150048 and 150024 to 150045,
		// and drawing repeats until GetMapList knows the key.
		int supply_need = 4 - Master.Use.GetSI().Count;
		for (int j = 0; j < supply_need; j++)
		{
			Master.GameData.SupplyInfo supplyInfo = new Master.GameData.SupplyInfo();
			string map_key = string.Empty;
			bool ok_map = default(bool);
			while (true)
			{
				ok_map = true;
				int map_first = UnityEngine.Random.Range(23, 49) + 150000;
				map_key = map_first.ToString() + (UnityEngine.Random.Range(24, 46) + 150000);
				if (Master.Use.GetMapList(map_key) == null)
				{
					ok_map = false;
				}
				if (ok_map)
				{
					break;
				}
			}
			string box_key = Master.GameData.NewItem(4, v3s, v3s, 46, 1);
			supplyInfo.SetSupply(box_key, map_key);
			Master.Use.GetSI().Add(supplyInfo);
		}
		Master.Use.GetAd().AdOnoff(0);
		// Init goes to UI and then to Bank. ok_loading is cleared before each one, so an earlier
		// true cannot end the next wait.
		obj_uiboss.SendMessage("Init");
		ok_loading = false;
		while (true)
		{
			if (ok_loading)
			{
				break;
			}
			yield return null;
		}
		obj_bank.SendMessage("Init");
		ok_loading = false;
		while (true)
		{
			if (ok_loading)
			{
				break;
			}
			yield return null;
		}
		// time_loading now holds the seconds since the coroutine began.
		time_loading = Time.time - time_loading;
		obj_uiboss.SendMessage("SplashEnd");
	}

	/// <summary>
	/// Upgrades loaded save data by labo_first. Steps 0 and 1 need nonzero tutorial and firstgame;
	/// they set subway indices and reach 2. Step 2 recounts journal achievements, 3 merges the 403
	/// and 404 series, and 4 changes carried type-105 items. Each step ends with SetLabo of the
	/// next number, and the checks run in rising order, so one call can pass several steps.
	/// </summary>
	private void FirstReset()
	{
		if (Master.Use.GetBI().tutorial != 0 && Master.Use.GetBI().firstgame != 0)
		{
			if (Master.Use.GetBI().labo_first == 0)
			{
				if (Master.Use.GMI().ContainsKey("501031") && !Master.Use.GJI().ContainsKey("308063"))
				{
					Master.GameData.JournalInit(308063);
				}
				SubwayChange("150032150026");
				SubwayChange("150033150029");
				SubwayChange("150033150031");
				SubwayChange("150033150033");
				SubwayChange("150035150037");
				SubwayChange("150039150038");
				SubwayChange("150041150038");
				SubwayChange("150042150041");
				SubwayChange("150041150043");
				Master.Use.GetBI().SetLabo(1);
				Master.Use.GetBI().SetLabo(2);
			}
			else if (Master.Use.GetBI().labo_first == 1)
			{
				SubwayChange("150032150026");
				SubwayChange("150033150029");
				SubwayChange("150033150031");
				SubwayChange("150033150033");
				SubwayChange("150035150037");
				SubwayChange("150039150038");
				SubwayChange("150041150038");
				SubwayChange("150042150041");
				SubwayChange("150041150043");
				Master.Use.GetBI().SetLabo(2);
			}
		}
		if (Master.Use.GetBI().labo_first == 2)
		{
			Dictionary<int, int> journal_count = new Dictionary<int, int>();
			// Journals are grouped by key / 1000, so "302015" counts toward group 302.
			foreach (KeyValuePair<string, int> item in Master.Use.GJI())
			{
				int group = int.Parse(item.Key) / 1000;
				if (journal_count.ContainsKey(group))
				{
					journal_count[group]++;
				}
				else
				{
					journal_count[group] = 1;
				}
			}
			// Groups 302 to 307 are summed for achievement 401006.
			int journal_total = 0;
			for (int i = 0; i < 6; i++)
			{
				int group_key = 302 + i;
				if (journal_count.ContainsKey(group_key))
				{
					journal_total += journal_count[group_key];
				}
			}
			int count_add = 0;
			// Only the shortfall is added. With 9 journals and a stored count of 6,
			// SetAchievement(401, 6, 0) runs 3 times; a stored count at or above the total adds
			// nothing.
			count_add = ((!Master.Use.GAI().ContainsKey("401006")) ? journal_total : (journal_total - Master.Use.GAI()["401006"].count));
			if (count_add > 0)
			{
				for (int j = 0; j < count_add; j++)
				{
					Master.Use.SetAchievement(401, 6, 0);
				}
			}
			// Groups 302 to 307 feed 401007 to 401012 one by one, by the same shortfall rule.
			if (journal_count.ContainsKey(302))
			{
				count_add = ((!Master.Use.GAI().ContainsKey("401007")) ? journal_count[302] : (journal_count[302] - Master.Use.GAI()["401007"].count));
				if (count_add > 0)
				{
					for (int k = 0; k < count_add; k++)
					{
						Master.Use.SetAchievement(401, 7, 0);
					}
				}
			}
			if (journal_count.ContainsKey(303))
			{
				count_add = ((!Master.Use.GAI().ContainsKey("401008")) ? journal_count[303] : (journal_count[303] - Master.Use.GAI()["401008"].count));
				if (count_add > 0)
				{
					for (int l = 0; l < count_add; l++)
					{
						Master.Use.SetAchievement(401, 8, 0);
					}
				}
			}
			if (journal_count.ContainsKey(304))
			{
				count_add = ((!Master.Use.GAI().ContainsKey("401009")) ? journal_count[304] : (journal_count[304] - Master.Use.GAI()["401009"].count));
				if (count_add > 0)
				{
					for (int m = 0; m < count_add; m++)
					{
						Master.Use.SetAchievement(401, 9, 0);
					}
				}
			}
			if (journal_count.ContainsKey(305))
			{
				count_add = ((!Master.Use.GAI().ContainsKey("401010")) ? journal_count[305] : (journal_count[305] - Master.Use.GAI()["401010"].count));
				if (count_add > 0)
				{
					for (int n = 0; n < count_add; n++)
					{
						Master.Use.SetAchievement(401, 10, 0);
					}
				}
			}
			if (journal_count.ContainsKey(306))
			{
				count_add = ((!Master.Use.GAI().ContainsKey("401011")) ? journal_count[306] : (journal_count[306] - Master.Use.GAI()["401011"].count));
				if (count_add > 0)
				{
					for (int o = 0; o < count_add; o++)
					{
						Master.Use.SetAchievement(401, 11, 0);
					}
				}
			}
			if (journal_count.ContainsKey(307))
			{
				count_add = ((!Master.Use.GAI().ContainsKey("401012")) ? journal_count[307] : (journal_count[307] - Master.Use.GAI()["401012"].count));
				if (count_add > 0)
				{
					for (int p = 0; p < count_add; p++)
					{
						Master.Use.SetAchievement(401, 12, 0);
					}
				}
			}
			Master.Use.GetBI().SetLabo(3);
		}
		if (Master.Use.GetBI().labo_first == 3)
		{
			int key_id = 0;
			// The row is the merged achievement, 1 to 8; column 0 sums level and column 1 sums
			// count. Row 0 is never filled.
			int[,] sum403 = new int[9, 2];
			// Each of 403001 to 403040 is removed, present or not, after its level and count are
			// added to its group. For example, 403001, 403006 and 403028 all add to group 1.
			for (int idx = 1; idx <= 40; idx++)
			{
				key_id = 403000 + idx;
				if (Master.Use.GAI().ContainsKey(key_id.ToString()))
				{
					switch (idx)
					{
					case 1:
					case 2:
					case 3:
					case 4:
					case 5:
					case 6:
					case 28:
					case 29:
					case 30:
						sum403[1, 0] += Master.Use.GAI()[key_id.ToString()].level;
						sum403[1, 1] += Master.Use.GAI()[key_id.ToString()].count;
						break;
					case 7:
					case 8:
					case 9:
					case 10:
					case 11:
					case 31:
					case 32:
					case 33:
					case 39:
						sum403[2, 0] += Master.Use.GAI()[key_id.ToString()].level;
						sum403[2, 1] += Master.Use.GAI()[key_id.ToString()].count;
						break;
					case 12:
					case 13:
					case 14:
					case 34:
					case 35:
					case 40:
						sum403[3, 0] += Master.Use.GAI()[key_id.ToString()].level;
						sum403[3, 1] += Master.Use.GAI()[key_id.ToString()].count;
						break;
					case 15:
					case 16:
					case 17:
					case 36:
						sum403[4, 0] += Master.Use.GAI()[key_id.ToString()].level;
						sum403[4, 1] += Master.Use.GAI()[key_id.ToString()].count;
						break;
					case 18:
					case 19:
					case 20:
						sum403[5, 0] += Master.Use.GAI()[key_id.ToString()].level;
						sum403[5, 1] += Master.Use.GAI()[key_id.ToString()].count;
						break;
					case 21:
					case 22:
					case 23:
					case 37:
					case 38:
						sum403[6, 0] += Master.Use.GAI()[key_id.ToString()].level;
						sum403[6, 1] += Master.Use.GAI()[key_id.ToString()].count;
						break;
					case 24:
					case 25:
					case 26:
						sum403[7, 0] += Master.Use.GAI()[key_id.ToString()].level;
						sum403[7, 1] += Master.Use.GAI()[key_id.ToString()].count;
						break;
					case 27:
						sum403[8, 0] += Master.Use.GAI()[key_id.ToString()].level;
						sum403[8, 1] += Master.Use.GAI()[key_id.ToString()].count;
						break;
					}
				}
				Master.Use.GAI().Remove(key_id.ToString());
			}
			// Writes the eight merged entries 403001 to 403008 back, with their type taken from
			// the achievement table. A group with no old entries gets level and count 0.
			for (int idx = 1; idx <= 8; idx++)
			{
				Master.GameData.AchievementInfo value = new Master.GameData.AchievementInfo();
				value.type = Master.Use.GetAchievement(403000 + idx).effecttype;
				value.level = sum403[idx, 0];
				value.count = sum403[idx, 1];
				Master.Use.GAI()[(403000 + idx).ToString()] = value;
			}
			// The 404 series is merged the same way, from 404001 to 404029 into 404001 to 404007.
			int[,] sum404 = new int[8, 2];
			for (int idx = 1; idx <= 29; idx++)
			{
				key_id = 404000 + idx;
				if (Master.Use.GAI().ContainsKey(key_id.ToString()))
				{
					switch (idx)
					{
					case 1:
					case 2:
					case 3:
					case 4:
					case 5:
					case 28:
						sum404[1, 0] += Master.Use.GAI()[key_id.ToString()].level;
						sum404[1, 1] += Master.Use.GAI()[key_id.ToString()].count;
						break;
					case 6:
					case 7:
					case 8:
						sum404[2, 0] += Master.Use.GAI()[key_id.ToString()].level;
						sum404[2, 1] += Master.Use.GAI()[key_id.ToString()].count;
						break;
					case 9:
					case 10:
						sum404[3, 0] += Master.Use.GAI()[key_id.ToString()].level;
						sum404[3, 1] += Master.Use.GAI()[key_id.ToString()].count;
						break;
					case 11:
					case 12:
					case 13:
						sum404[4, 0] += Master.Use.GAI()[key_id.ToString()].level;
						sum404[4, 1] += Master.Use.GAI()[key_id.ToString()].count;
						break;
					case 14:
					case 15:
					case 16:
					case 17:
					case 18:
					case 19:
					case 20:
					case 21:
					case 22:
					case 27:
						sum404[5, 0] += Master.Use.GAI()[key_id.ToString()].level;
						sum404[5, 1] += Master.Use.GAI()[key_id.ToString()].count;
						break;
					case 23:
					case 24:
					case 25:
					case 26:
						sum404[6, 0] += Master.Use.GAI()[key_id.ToString()].level;
						sum404[6, 1] += Master.Use.GAI()[key_id.ToString()].count;
						break;
					case 29:
						sum404[7, 0] += Master.Use.GAI()[key_id.ToString()].level;
						sum404[7, 1] += Master.Use.GAI()[key_id.ToString()].count;
						break;
					}
				}
				Master.Use.GAI().Remove(key_id.ToString());
			}
			for (int idx = 1; idx <= 7; idx++)
			{
				Master.GameData.AchievementInfo value2 = new Master.GameData.AchievementInfo();
				value2.type = Master.Use.GetAchievement(404000 + idx).effecttype;
				value2.level = sum404[idx, 0];
				value2.count = sum404[idx, 1];
				Master.Use.GAI()[(404000 + idx).ToString()] = value2;
			}
			Master.Use.GetBI().SetLabo(4);
		}
		if (Master.Use.GetBI().labo_first == 4)
		{
			// Each item of type 105 carried by character "1" gets weight 0 and a max count of
			// 999999.
			for (int idx = 0; idx < Master.Use.CCDH("1").carryitem.Count; idx++)
			{
				string item_key = Master.Use.CCDH("1").carryitem[idx];
				if (Master.Use.GID(item_key).itemtype == 105)
				{
					Master.Use.GIDU(item_key).weight = 0f;
					Master.Use.GIDU(item_key).maxcount = 999999;
				}
			}
			Master.Use.GetBI().SetLabo(5);
		}
		// A missing quick menu becomes five slots holding 0.
		if (Master.Use.GetBI().quickmenu == null)
		{
			int[] quick = new int[5];
			for (int idx = 0; idx < 5; idx++)
			{
				quick[idx] = 0;
			}
			Master.Use.GetBI().SetQuickMenu(quick);
		}
		// A new shelter box is made when none is stored or ItemCheckSimple rejects the stored key.
		// In either case, its size is then set to 1000 if the item exists.
		if (Master.Use.GetBI().shelterbox == null || Master.Use.GetBI().shelterbox == string.Empty)
		{
			string box_key = Master.GameData.NewItem(4, v3s, v3s, 48, 1);
			Master.Use.GetBI().SetShelterBox(box_key);
		}
		else if (!Master.Use.ItemCheckSimple(Master.Use.GetBI().shelterbox))
		{
			string box_key = Master.GameData.NewItem(4, v3s, v3s, 48, 1);
			Master.Use.GetBI().SetShelterBox(box_key);
		}
		if (Master.Use.GID(Master.Use.GetBI().shelterbox) != null)
		{
			Master.Use.GIDA(Master.Use.GetBI().shelterbox).size = 1000;
		}
	}

	/// <summary>
	/// Gives the first type-7 item on the named map a fixed index, from 12 for "150032150026" up to
	/// 20 for "150041150043", in the order FirstReset calls them. A map without info is left alone,
	/// and items of other types are skipped.
	/// </summary>
	private void SubwayChange(string num_map)
	{
		if (Master.Use.GetMapInfo(num_map) == null)
		{
			return;
		}
		List<string> itemlist = Master.Use.GetMapInfo(num_map).itemlist;
		for (int i = 0; i < itemlist.Count; i++)
		{
			if (Master.Use.GID(itemlist[i]) == null || Master.Use.GID(itemlist[i]).itemtype != 7)
			{
				continue;
			}
			switch (num_map)
			{
			case "150032150026":
				Master.Use.GIDS(itemlist[i]).index = 12;
				break;
			case "150033150029":
				Master.Use.GIDS(itemlist[i]).index = 13;
				break;
			case "150033150031":
				Master.Use.GIDS(itemlist[i]).index = 14;
				break;
			case "150033150033":
				Master.Use.GIDS(itemlist[i]).index = 15;
				break;
			case "150035150037":
				Master.Use.GIDS(itemlist[i]).index = 16;
				break;
			case "150039150038":
				Master.Use.GIDS(itemlist[i]).index = 17;
				break;
			case "150041150038":
				Master.Use.GIDS(itemlist[i]).index = 18;
				break;
			case "150042150041":
				Master.Use.GIDS(itemlist[i]).index = 19;
				break;
			case "150041150043":
				Master.Use.GIDS(itemlist[i]).index = 20;
				break;
			}
			// Leaves the loop after the first type-7 item, so any later type-7 items on that map
			// keep their index.
			break;
		}
	}

	/// <summary>
	/// SecondLoad_Co waits one frame, then starts RealLoad_Co with ok_cloud false.
	/// </summary>
	private void SecondLoad()
	{
		StartCoroutine("SecondLoad_Co");
	}

	private IEnumerator SecondLoad_Co()
	{
		yield return null;
		RealLoad(ok_cloud: false);
	}

	private void RealLoad(bool ok_cloud)
	{
		// Started by name, with the bool passed as the coroutine's single argument.
		StartCoroutine("RealLoad_Co", ok_cloud);
	}
}
