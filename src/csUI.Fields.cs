/*
 * Holds the instance state of the csUI MonoBehaviour, declared as fields with no methods. The
 * fields are fixed-size arrays of UI widget references, tweens and coroutine handles, together
 * with arrays of item numbers, names and slot indices for the inventory, box, vending, trade,
 * workbench, buff, map, journal and defence panels. Each array's length is set here at
 * construction, so any index used into it must stay below that length.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Rendering;
using System.Collections;
using System.Collections.Generic;
using Pathfinding;
using Master;
using UnityEngine.Purchasing;

public partial class csUI : MonoBehaviour
{
    /// <summary>
    /// Created when the component is constructed, so it is never null before first use.
    /// </summary>
    private Master.GameData.Vector3Save v3s = new Master.GameData.Vector3Save();
    /// <summary>
    /// Starts true on every new instance.
    /// </summary>
    private bool ok_first = true;
    private UISprite[] spr_displaychoice = new UISprite[3];

    private UISprite[] spr_graphicchoice = new UISprite[4];
    private int num_graphicfpsbefore = 100;
    /// <summary>
    /// The list starts with capacity 0 and grows as entries are added.
    /// </summary>
    private List<float> time_graphiclist = new List<float>(0);
    private GameObject[] obj_menuchoicesub = new GameObject[2];
    private GameObject[] obj_menuchoicebutton = new GameObject[31];
    private GameObject[] obj_menuchoicebuttonbig = new GameObject[31];
    /// <summary>
    /// The pointer object, alpha tween and scale tween arrays below all have 20 entries, so one
    /// index addresses the matching entry in each.
    /// </summary>
    private GameObject[] obj_pointer = new GameObject[20];
    private TweenAlpha[] ta_pointer = new TweenAlpha[20];
    private TweenScale[] ts_pointer = new TweenScale[20];
    private GameObject[] obj_messagepopsub = new GameObject[40];
    private GameObject[] obj_helpinfo = new GameObject[8];
    /// <summary>
    /// The system text labels, position tweens, alpha tweens and coroutine handles all hold 10
    /// entries. The same index can pair a label with its tweens and its running coroutine.
    /// </summary>
    private UILabel[] lab_systemtext = new UILabel[10];
    private TweenPosition[] tp_systemtext = new TweenPosition[10];
    private TweenAlpha[] ta_systemtext = new TweenAlpha[10];
    /// <summary>
    /// Holds IEnumerator handles, so each entry can be kept as a reference to a coroutine started
    /// on that slot.
    /// </summary>
    private IEnumerator[] co_systemtext = new IEnumerator[10];
    private int base_lightstate = -1;
    private string num_infocostume = "";
    private string name_infocostume = "";
    private UILabel[] lab_infosub = new UILabel[20];

    /// <summary>
    /// Each quick slot group pairs a GameObject array with number and name string arrays of length
    /// 2, so each of the two slots is addressed by one shared index.
    /// </summary>
    private GameObject[] obj_weaponquick = new GameObject[2];
    private string[] num_weaponquick = new string[2];
    private string[] name_weaponquick = new string[2];
    private GameObject[] obj_useitemquick = new GameObject[2];
    private string[] num_useitemquick = new string[2];
    private string[] name_useitemquick = new string[2];

    /// <summary>
    /// A second set of quick slot arrays with the same layout and sizes as the set above. The two
    /// sets are kept separately.
    /// </summary>
    private GameObject[] obj_weaponquick_d = new GameObject[2];
    private string[] num_weaponquick_d = new string[2];
    private string[] name_weaponquick_d = new string[2];
    private GameObject[] obj_useitemquick_d = new GameObject[2];
    private string[] num_useitemquick_d = new string[2];
    private string[] name_useitemquick_d = new string[2];
    private string num_invenchoice = "";
    private string num_inventhisnum = "";
    private string name_inventhisitem = "";
    private GameObject[] obj_inveninfosub = new GameObject[3];
    private GameObject[] obj_invenactionsub = new GameObject[2];
    private GameObject[] obj_invenactionbutton = new GameObject[3];
    /// <summary>
    /// The inventory object, item number, item name and slot index arrays all have 21 entries, one
    /// set per index.
    /// </summary>
    private GameObject[] obj_invenitem = new GameObject[21];
    private string[] num_invenitemnum = new string[21];
    private string[] name_invenitem = new string[21];
    private int[] num_invenslot = new int[21];
    private GameObject[] obj_invenammolist = new GameObject[6];
    private UILabel[] lab_invenammocount = new UILabel[6];

    private GameObject[] obj_hackingbutton = new GameObject[17];
    private int[] num_hackingbutton = new int[17];
    private GameObject[] obj_lockpasswordsub = new GameObject[4];
    private List<int> list_hackingnum = new List<int>();

    private GameObject[] obj_missionlist = new GameObject[5];

    private string num_boxitem = "";
    private string num_boxthisitem = "";
    private string name_boxthisitem = "";
    private GameObject[] obj_boxinfosub = new GameObject[3];
    private GameObject[] obj_boxactionsub = new GameObject[2];
    private GameObject[] obj_boxactionbutton = new GameObject[9];
    /// <summary>
    /// Same 21-entry layout as the inventory arrays, for box slots.
    /// </summary>
    private GameObject[] obj_boxitem = new GameObject[21];
    private string[] num_boxitemnum = new string[21];
    private string[] name_boxitem = new string[21];
    private int[] num_boxslot = new int[21];

    private string num_vendingitem = "";
    /// <summary>
    /// The vending arrays hold 5 entries each. The matching 2D array below has 5 rows, so the same
    /// row index reaches a vending slot's two extra objects.
    /// </summary>
    private GameObject[] obj_vendingitem = new GameObject[5];
    private string[] num_vendingitemnum = new string[5];
    private string[] name_vendingitem = new string[5];
    private GameObject[,] obj_vendinggetsellout = new GameObject[5, 2];

    private string num_tradenum = "";
    /// <summary>
    /// The trade arrays have length 2, so index 0 and index 1 each describe one side of the trade.
    /// </summary>
    private GameObject[] obj_tradesub = new GameObject[2];
    private GameObject[,] obj_tradeinfosub = new GameObject[2, 3];
    private string[] num_tradethisitem = new string[2];
    private int[] num_tradethisitemamout = new int[2];
    private string[] name_tradethisitem = new string[2];
    private UILabel[] lab_tradeinfoplayer = new UILabel[2];
    private UILabel[] lab_tradeinfoname = new UILabel[2];
    private UILabel[] lab_tradeinfocustom = new UILabel[2];

    private string num_doorthis = "";

    private UILabel[] lab_countsleep = new UILabel[4];

    /// <summary>
    /// The buff objects, buff numbers, levels, level labels, time labels and sprites share 10
    /// entries per index.
    /// </summary>
    private GameObject[] obj_buff = new GameObject[10];
    private int[] buff_num = new int[10];
    private int[] buff_level = new int[10];
    private UILabel[] lab_bufflevel = new UILabel[10];
    private UILabel[] lab_bufftime = new UILabel[10];
    private UISprite[] spr_buff = new UISprite[10];

    /// <summary>
    /// The total grid is 135 by 135, while the current and temp grids are each 105 by 105. Because
    /// current and temp have the same shape, either can be copied cell by cell into the other
    /// without bounds checks.
    /// </summary>
    private int[,] map_colortotal = new int[135, 135];
    private int[,] map_colorthis = new int[105, 105];
    private int[,] map_colortemp = new int[105, 105];
    private UISprite[] spr_mapdoor = new UISprite[200];
    private Transform[] tr_mapdoor = new Transform[200];
    private Color32[] col_mam = new Color32[10];

    private GameObject[] obj_journalchoice = new GameObject[5];
    private GameObject[] obj_journallist = new GameObject[9];
    private GameObject[] obj_journalinfotext = new GameObject[20];
    private GameObject[] obj_journalinfoimage = new GameObject[33];
    private GameObject[] obj_journalinfoobj = new GameObject[28];
    private Vector4[] vec4_backpos = new Vector4[30];
    private string[] name_journalobj = new string[5];
    private GameObject[] obj_journalhanddis = new GameObject[3];
    private Transform[] tr_journalaudio = new Transform[7];

    private GameObject[] obj_achievementchoice = new GameObject[5];
    private GameObject[] obj_achievementlist = new GameObject[5];
    private string[] name_achievementobj = new string[5];
    private Color32[] color_set = new Color32[7];

    private UILabel[] lab_count = new UILabel[4];

    private string name_benchthisitem = "";
    private string num_benchthisitem = "";
    private GameObject[] obj_benchinfosub = new GameObject[3];
    private GameObject[] obj_benchproducts = new GameObject[4];
    /// <summary>
    /// Production and decomposition each pair an int array with a label array of 6 entries, one per
    /// shared index.
    /// </summary>
    private int[] num_ammoproduction = new int[6];
    private UILabel[] lab_ammoproduction = new UILabel[6];
    private int[] num_ammodecomposition = new int[6];
    private UILabel[] lab_ammodecomposition = new UILabel[6];

    private UISprite[] spr_bombcheck = new UISprite[3];
    /// <summary>
    /// The move values, button textures and move transforms each have 10 entries.
    /// </summary>
    private int[] num_bombmove = new int[10];
    private UITexture[] tex_bombbutton = new UITexture[10];
    private Transform[] tr_bombmove = new Transform[10];
    private UILabel[] lab_bombcount = new UILabel[4];

    private Vector3 vec_joyori = Vector3.zero;
    private Vector3 vec_joydir = Vector3.zero;
    private string[] nums = new string[62];

    private string num_supplybox = "";
    /// <summary>
    /// Three supply choice values with three matching labels.
    /// </summary>
    private int[] num_supplychoice = new int[3];
    private UILabel[] lab_supplychoice = new UILabel[3];
    private GameObject[] obj_supplyresult = new GameObject[6];

    private string[] num_secretlist = new string[10];
	private UILabel[] lab_secrettext = new UILabel[9];

    private GameObject[] obj_defence_upgrade = new GameObject[5];

    private UILabel[] lab_language = new UILabel[3];
    private UISprite[] spr_language = new UISprite[3];
    private UILabel[] lab_hotkey = new UILabel[3];
    private UISprite[] spr_hotkey = new UISprite[3];
    private int[] num_quickmenu = new int[5];

    private bool ok_mapmini = true;
    private int[] map_colorclean = new int[25];
    private string this_code = "";
    private Vector3[] vec_ja_this = new Vector3[7];
    private Vector3[] vec_ja_next = new Vector3[7];
    /// <summary>
    /// First-in, first-out: strings come out in the order they were queued, so a text queued second
    /// waits until the first is taken.
    /// </summary>
    private Queue<string> systemtext_next = new Queue<string>();
    /// <summary>
    /// None is set to 0, so a default CountState value is None. The other members follow in order
    /// as 1 through 5, for example BoxPutIn is 3.
    /// </summary>
    private enum CountState
    {
        None = 0,
        InvenTrash,
        BoxGet,
        BoxPutIn,
        BoxTrash,
        StorageBoxPutIn,
    }

    /// <summary>
    /// Starts empty with capacity 0.
    /// </summary>
    private List<Master.BaseData.SubwayInfo> listSubwayThisLine = new List<Master.BaseData.SubwayInfo>(0);
    private string num_subwaythisreal = "";
	private GameObject[] obj_adsub = new GameObject[3];
	private string ad_item = "";
	private string ad_itemname = "";
    private Vector3 vec_dircontroller = new Vector3(0.0f, 0.0f, 0.0f);
    private UILabel lab_defence_coin = new UILabel();
    private UILabel lab_defence_stage = new UILabel();
    /// <summary>
    /// The defence grids are 5 rows by 6 columns, so one row and column pair addresses an up
    /// object, max object, local value, name, state, price and button together. The info label grid
    /// has 7 columns, one more than the others.
    /// </summary>
    private GameObject[,] obj_defence_up = new GameObject[5, 6];
    private GameObject[,] obj_defence_max = new GameObject[5, 6];
    private int[,] num_defencelocal = new int[5, 6];
    private UILabel[,] lab_defence_name = new UILabel[5, 6];
    private UILabel[,] lab_defene_upstate = new UILabel[5, 6];
    private UILabel[,] lab_defence_price = new UILabel[5, 6];
    private UISprite[,] spr_defence_upbutton = new UISprite[5, 6];
    private UILabel[,] lab_defence_info = new UILabel[5, 7];

    /// <summary>
    /// The coin label, alpha tween and position tween arrays share 10 entries per index.
    /// </summary>
    private UILabel[] lab_defence_getcoin = new UILabel[10];
    private TweenAlpha[] ta_defence_getcoin = new TweenAlpha[10];
    private TweenPosition[] tp_defence_getcoin = new TweenPosition[10];

    /// <summary>
    /// Four result strings matched with four objects and four labels.
    /// </summary>
    private string[] num_defence_result = new string[4];
    private GameObject[] obj_defence_result_obj = new GameObject[4];
    private UILabel[] lab_defence_result = new UILabel[4];

    /// <summary>
    /// Five list objects with five matching object names.
    /// </summary>
    private GameObject[] obj_defenceitemlist = new GameObject[5];
    private string[] name_defenceitemobj = new string[5];

}
