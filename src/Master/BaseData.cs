using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

namespace Master
{
/// <summary>
/// Shared lookup tables filled from comma-separated text tables. Each Init method expects its
/// tables to start empty: most use Dictionary.Add, so running one twice throws on the first
/// repeated key.
/// </summary>
public class BaseData
{
    #region 데이터
    
    /// <summary>
    /// BuildType is a plain static field that any code can overwrite before or after loading;
    /// nothing in this class reads it.
    /// </summary>
    public enum BUILDTYPE { Android_GooglePlay, Android_OneStore, iOS, Windows_Steam, Windows_StandAlone }

    public static BUILDTYPE BuildType = BUILDTYPE.Windows_StandAlone;                 

    public static string load_state;
    public static bool get_ready;

    public static string version;

    /// <summary>
    /// This is the index into each LocalDataOrigin.text array, and SetLanguage only ever sets it to
    /// 0, 1 or 2.
    /// </summary>
    public static int language = 0;
    /// <summary>
    /// Holds the raw code passed to SetLanguage, so the caller's value survives after it is folded
    /// into language.
    /// </summary>
    public static int language_ori;
    public static int language_count = 2;

    public static Dictionary<int, string> Name = new Dictionary<int, string>();

    public static Dictionary<int, LocalDataOrigin> LocalData = new Dictionary<int, LocalDataOrigin>();
    public static Dictionary<int, LocalDataOrigin> JournalDataText = new Dictionary<int, LocalDataOrigin>();
    public static List<LocalDataOrigin> LoadingTipDataText = new List<LocalDataOrigin>();

    public static Dictionary<int, WeaponDataOrigin> WeaponData = new Dictionary<int, WeaponDataOrigin>();

    public static Dictionary<int, UseItemDataOrigin> UseItemData = new Dictionary<int, UseItemDataOrigin>();

    public static Dictionary<int, CostumeDataOrigin> CostumeData = new Dictionary<int, CostumeDataOrigin>();

    /// <summary>
    /// The outer key is the character group: CharacterInit fills keys 2 to 6, one for each entry in
    /// its chara_type list, in order.
    /// </summary>
    public static Dictionary<int, Dictionary<int, CharacterDadaOrigin>> CharData = new Dictionary<int, Dictionary<int, CharacterDadaOrigin>>();

    public static Dictionary<int, BuffEffectOrigin> BuffData = new Dictionary<int, BuffEffectOrigin>();

    public static Dictionary<int, ActiveOrigin> ActiveData = new Dictionary<int, ActiveOrigin>();

    public static Dictionary<int, BigMapInfo> BigMapData = new Dictionary<int, BigMapInfo>();

    public static List<int> BigMapName = new List<int>();

    public static List<int> BigMapNameLoading = new List<int>();

    public static List<int> SmallMapNameList = new List<int>();

    public static Dictionary<int, SmallMapInfo> SmallMapName = new Dictionary<int, SmallMapInfo>();

    /// <summary>
    /// The key is two six-digit zero-padded world coordinates, x then z, as built in
    /// MapListLoading.
    /// </summary>
    public static Dictionary<string, MapInfo> MapList = new Dictionary<string, MapInfo>();

    public static Dictionary<int, BuildingInfo> BuildingList = new Dictionary<int, BuildingInfo>();

    public static List<int> BuildingIndexList = new List<int>();

    public static List<SoundInfo> SoundList = new List<SoundInfo>();

    public static Dictionary<int, NameInfo> NameData = new Dictionary<int, NameInfo>();

    public static List<MusicInfo> MusicList = new List<MusicInfo>();

    public static Dictionary<int, JournalInfo> JournalList = new Dictionary<int, JournalInfo>();

    /// <summary>
    /// Counts the stored journal rows for each journal type; rows skipped by Journalnit are not
    /// counted.
    /// </summary>
    public static Dictionary<int, int> JournalListCount = new Dictionary<int, int>();

    public static Dictionary<int, SubwayInfo> SubwayList = new Dictionary<int, SubwayInfo>();

    public static Dictionary<int, AchievementInfo> AchievementList = new Dictionary<int, AchievementInfo>();

    /// <summary>
    /// Counts the achievements for each achievement type, keyed by type alone and not by the
    /// combined type*1000+lowtype key.
    /// </summary>
    public static Dictionary<int, int> AchievementListCount = new Dictionary<int, int>();

    public static Dictionary<int, MissionInfo> MissionList = new Dictionary<int, MissionInfo>();

    public static Dictionary<int, string> InputDataList = new Dictionary<int, string>();

    public static Dictionary<int, DefenceItemInfo> DefenceItem = new Dictionary<int, DefenceItemInfo>();   

    
    #endregion

    #region 데이터 클래스
    /// <summary>
    /// One translated row: text holds one entry per language column, in column order, and language
    /// indexes into it.
    /// </summary>
    public class LocalDataOrigin
    {
        public int index;
        public int type;
        public string[] text;
    }

    public class WeaponDataOrigin
    {
        public int index;
        public int name;
        public int type;
        public int lowtype;
        public int mindam;
        public int maxdam;
        public int dura;
        public int duradecre;
        public int accuracy;
        public int noise;
        public int rof;
        public int us;
        public int dc;
        public int weight;
        public int critical;
        public int range;
        public int rt;
        public int mag;
        public int ammo;
        public int recoil;
        public int price;
        public int inven;
        public int pro;
    }

    public class UseItemDataOrigin
    {
        public int index;
        public int name;
        public int type;
        public int lowtype;
        public List<EffectInfo> effect = new List<EffectInfo>();
        public int dc;
        public int weight;
        public int maxcount;
        public int price;
        public int inven;
        public int info;
        public int exp;
    }
    public class EffectInfo
    {
        public int type;
        public int level;
    }

    public class CostumeDataOrigin
    {
        public int index;
        public int name;
        public int type;
        public int lowtype;
        public int dura;
        public int dc;
        public int weight;
        public int meleereg;
        public int gunreg;
        public int bioreg;
        public int walkspeedbonus;
        public int carrymax;
        public int price;
        public int inven;
        public int pro;
    }

    public class CharacterDadaOrigin
    {
        public int index;
        public int type;
        public int lowtype;
        public int minlevel;
        public int lifebonus;
        public int steminabonus;
        public int mentalbonus;
        public int walkspeedbonus;
        public int meleereg;
        public int gunreg;
        public int bioreg;
        /// <summary>
        /// Weapon indices given to the character, in the same order as the '_'-separated cell they
        /// were read from.
        /// </summary>
        public int[] weapon;
        public int gender;
    }

    public class BuffEffectOrigin
    {
        public int name;
        public int index;
        public int type;
        public int lowtype;
        public int goodbad;
        public int effect;
        public int timemin;
        public int timemax;
        public int maxlevel;
    }

    public class ActiveOrigin
    {
        public int name;
        public int index;
        public int type;
        public int lowtype;
        public int size;
        /// <summary>
        /// The meaning depends on the owner's type: for 150/155 each entry uses itemtype and type,
        /// for 151 each entry uses only index.
        /// </summary>
        public List<ActiveInfo> subinfo = new List<ActiveInfo>();
    }

    public class ActiveInfo
    {
        public int itemtype;
        public int type;
        public int index;
    }

    public class BigMapInfo
    {
        public string name;
    }

    public class SmallMapInfo
    {
        public int index;
        public int load;
        public int map;
        /// <summary>
        /// Always 25 single-digit values after SmallMapListData is loaded.
        /// </summary>
        public int[] color;
    }

    public class MapInfo
    {
        public int mapnum;
        public int rot_y;
        /// <summary>
        /// The defaults are 0/0, but MapListLoading always overwrites both from the cell.
        /// </summary>
        public MapInfo()
        {
            mapnum = 0;
            rot_y = 0;
        }
    }

    public class BuildingInfo
    {
        public int index;
        public int type;
        public int lowtype;
        public string genname;
    }

    public class SoundInfo
    {
        public int index;
        public int type;
        public string name;
    }

    public class NameInfo
    {
        public int index;
        public int type;
        public string[] text;
    }

    public class MusicInfo
    {
        public int index;
        public int type;
        public string name;
    }

    public class JournalInfo
    {
        public int index;
        public int type;
        public int lowtype;
        public int title;
        public int titlesub;
        public int text;
        public int texttype;
        public int textstyle;
        public int texturestyle;
        public int gentype;
        public string genname;
        public int pro;
    }

    public class SubwayInfo
    {
        public int index;
        public int type;
        public int lowtype;
        public int name;
        public int time;
        public float[] map_offset;
        public float[] map_marker;
        public string genname;
        public int pro;
    }

    public class AchievementInfo
    {
        public int index;
        public int type;
        public int lowtype;
        public int title;
        public int name;
        public int task;
        public int targettype;
        public int targetlowtype;
        public int maxlevel;
        public int count;
        public int counttype;
        public int effecttype;
    }

    public class MissionInfo
    {
        public int index;
        public int type;
        public int lowtype;
        public int title;
        public int text;
        public int pro;
        public int codetype;
        public string code;
    }

    public class DefenceItemInfo
    {
        public int index;
        public int type;
        public int lowtype;
        public int mindam;
        public int maxdam;
        public int dura;
        public int acc;
        public int rof;
        public int cri;
        public int slow;
        public int reload;
        public int magazine;
        public int recoil;
        /// <summary>
        /// Sized 7 by 5, but DefenceItemInfoInit only fills rows 1 to 5 and columns 1 to 4. Row 0,
        /// row 6 and column 0 stay 0, so readers must index from 1.
        /// </summary>
        public int[,] upgrade;
    }


    #endregion

    #region 함수

    /// <summary>
    /// Maps an outside language code to an internal text column. Example: 23 gives 1, 30 gives 2,
    /// and any other code, including unknown ones, falls back to column 0.
    /// </summary>
    public static void SetLanguage(int num_temp)
    {        
        language_ori = num_temp;
        switch (num_temp)
		{
            case 23: //pt-br
                language = 1; 
                break;
            case 30: //중국어(간체)
                language = 2;
                break;
            default:
                language = 0; //영어
                break;                             
        }              
    }

    /// <summary>
    /// The entry for num_temp is overwritten if it already exists. The CreatePassword results that
    /// follow are thrown away, so only the random calls they make have any effect.
    /// </summary>
    public static void SetNameText(int num_temp, string info_temp)
    {
        BaseData.Name[num_temp] = info_temp;
        // Next(1, 4) excludes its upper bound, so the loop runs 1 to 3 times.
        int delete_count = new System.Random(RandomGenerator.GetNext()).Next(1, 4);
        while(0 < delete_count --)
        {
            BaseData.CreatePassword(26);
        }
    }

    /// <summary>
    /// Throws KeyNotFoundException for an index that was never set, because it uses the indexer and
    /// not TryGetValue.
    /// </summary>
    public static string GetName(int num_temp)
    {
        return BaseData.Name[num_temp];
    }

    /// <summary>
    /// Builds a string of the given length from the 36 lowercase letters and digits. A length of 0
    /// or less gives an empty string.
    /// </summary>
    public static string CreatePassword(int length)
    {
        const string chars_number = "abcdefghijklmnopqrstuvwxyz1234567890";
        StringBuilder random_num = new StringBuilder();
        // A fresh System.Random is seeded each call from RandomGenerator.GetNext, so two calls
        // that get the same seed produce the same string.
        System.Random rnd = new System.Random(RandomGenerator.GetNext());
        while (0 < length--)
        {
            random_num.Append(chars_number[rnd.Next(chars_number.Length)]);
        }
        return random_num.ToString();
    }

    /// <summary>
    /// 다국어 번역 리스트 초기화
    /// </summary>
    /// <param name="info_ori">데이터 텍스트 정보리스트</param>
    public static void LocalInit(ref Dictionary<string, string> info_ori)
    {
        // Line 0 is the header. The loop also stops before the last split piece, which is the
        // empty piece after a final newline. A table saved without a trailing newline loses its
        // last real row.
        string[] data = info_ori["LocalData"].Split('\n');          //로컬 데이터 쪼개기
        LocalDataOrigin local_temp = new LocalDataOrigin();                  //로컬 데이터를 담을 class 생성
        for (int i = 1; i < data.Length - 1; i++)                   //로컬 데이터 배치 
        {
            string[] chara = data[i].Split(',');                    //로컬 데이터를 ','를 기준으로 나눔 
            local_temp = new LocalDataOrigin();                              //로컬 데이터 class 초기화  각 셀별로 이곳에 정보를 저장함
            int index = int.Parse(chara[0]);                        //로컬 데이터 각 셀의 인덱스값
            local_temp.index = index;                               //로컬 데이터 배열 인덱스값
            local_temp.type = int.Parse(chara[1]);                  //로컬 데이터 타입
            // Every cell after index and type counts as a language column. A row with 5 cells
            // gives 3 texts, so text.Length can differ from row to row.
            local_temp.text = new string[chara.Length - 2];         //언어별 리스트 생성
            for (int j = 0; j < chara.Length - 2; j++)              //데이터별 언어를 배열에 저장
            {
                // The sheet cannot hold commas inside a cell, so they are stored as "&&" and
                // restored here. This must happen after the Split(',') above, or the restored
                // commas would split the cell.
                local_temp.text[j] = (chara[j + 2]).Replace("&&", ",");  //뷰어 상의 ,는 사용할 수 없어서 프로필에서 ,를 &&로 바꾸고 꺼낼 때 ,로 바꿈
                // Turns the two characters backslash and n, as typed in the sheet, into a real
                // line break.
                local_temp.text[j] = (local_temp.text[j]).Replace("\\n", "\n");
            }          

            LocalData.Add(index, local_temp);                       //로컬 데이터 배열에 정보 저장
            // Type 2 rows are stored in both LocalData and LoadingTipDataText, as the same object.
            if (local_temp.type == 2)
            {
                LoadingTipDataText.Add(local_temp);
            }
        }

        // The journal text table has the same layout and escaping as LocalData but has no
        // loading-tip branch.
        data = info_ori["JournalDataText"].Split('\n');          //로컬 데이터 쪼개기       
        for (int i = 1; i < data.Length - 1; i++)                   //로컬 데이터 배치 
        {
            string[] chara = data[i].Split(',');                    //로컬 데이터를 ','를 기준으로 나눔 
            local_temp = new LocalDataOrigin();                              //로컬 데이터 class 초기화  각 셀별로 이곳에 정보를 저장함
            int index = int.Parse(chara[0]);                        //로컬 데이터 각 셀의 인덱스값
            local_temp.index = index;                               //로컬 데이터 배열 인덱스값
            local_temp.type = int.Parse(chara[1]);                  //로컬 데이터 타입
            local_temp.text = new string[chara.Length - 2];         //언어별 리스트 생성
            for (int j = 0; j < chara.Length - 2; j++)              //데이터별 언어를 배열에 저장
            {
                local_temp.text[j] = (chara[j + 2]).Replace("&&", ",");  //뷰어 상의 ,는 사용할 수 없어서 프로필에서 ,를 &&로 바꾸고 꺼낼 때 ,로 바꿈
                local_temp.text[j] = (local_temp.text[j]).Replace("\\n", "\n");
            }

            JournalDataText.Add(index, local_temp);                       //로컬 데이터 배열에 정보 저장            
        }
    }

    /// <summary>
    /// 무기 리스트 초기화
    /// </summary>
    /// <param name="info_ori">데이터 텍스트 정보리스트</param>
    public static void WeaponInit(ref Dictionary<string, string> info_ori)
    {
        // Columns 0 to 22 are read by fixed position, so a row with fewer than 23 cells throws
        // IndexOutOfRangeException and stops the whole load.
        string[] data = info_ori["WeaponData"].Split('\n');         //웨폰 데이터 쪼개기
        WeaponDataOrigin weapon_temp = new WeaponDataOrigin();               //무기 데이터에 담을 class 생성
        for (int i = 1; i < data.Length - 1; i++)                   //무기 데이터 배치
        {
            string[] chara = data[i].Split(',');                    //무기 데이터를 ','를 기준으로 나눔 
            weapon_temp = new WeaponDataOrigin();                            //무기 데이터 class 초기화 각 셀별로 이곳에 저장함
            int index = int.Parse(chara[0]);                        //무기 데이터 각 셀의 인덱스값
            weapon_temp.index = index;                              //무기 데이터 배열 인덱스값
            weapon_temp.name = int.Parse(chara[1]);                 //무기 데이터의 로컬데이터 연결 인덱스
            weapon_temp.type = int.Parse(chara[2]);                 //무기 타입
            weapon_temp.lowtype = int.Parse(chara[3]);              //무기 소분류 (나이프 클럽 사이드암 등등)
            weapon_temp.mindam = int.Parse(chara[4]);               //최소공격력
            weapon_temp.maxdam = int.Parse(chara[5]);               //최대공격력
            weapon_temp.dura = int.Parse(chara[6]);                 //내구도
            weapon_temp.duradecre = int.Parse(chara[7]);            //1회 사용시 내구도 감소치
            weapon_temp.accuracy = int.Parse(chara[8]);             //명중율
            weapon_temp.noise = int.Parse(chara[9]);                //발사시 노이즈
            weapon_temp.rof = int.Parse(chara[10]);                 //발사속도
            weapon_temp.us = int.Parse(chara[11]);                  //세균(사람 전염 위험도)
            weapon_temp.dc = int.Parse(chara[12]);                  //데미지 카운트
            weapon_temp.weight = int.Parse(chara[13]);              //무기 무게
            weapon_temp.critical = int.Parse(chara[14]);            //크리티컬 보정
            weapon_temp.range = int.Parse(chara[15]);               //총기 사용 거리 - 타격 못하는 거리에선 보정값이 있음
            weapon_temp.rt = int.Parse(chara[16]);                  //1발씩 쏴지는 지 (리볼버)

            weapon_temp.mag = int.Parse(chara[17]);                 //탄창
            weapon_temp.ammo = int.Parse(chara[18]);                //탄약
            weapon_temp.recoil = int.Parse(chara[19]);              //반동
            weapon_temp.price = int.Parse(chara[20]);               //가격
            weapon_temp.inven = int.Parse(chara[21]);               //인벤 가능 여부
            weapon_temp.pro = int.Parse(chara[22]);                 //작업용 (해금방식)

            WeaponData.Add(index, weapon_temp);                         //읽어낸 무기 데이터 정보를 무기 데이터 배열에 저장
        }
    }

    public static void UseItemInit(ref Dictionary<string, string> info_ori)
    {
        string[] data = info_ori["UseItemData"].Split('\n');        //아이템 데이터 정리
        UseItemDataOrigin UseItem_temp = new UseItemDataOrigin();              //아이템 클래스 선언
        EffectInfo effect_temp = new EffectInfo();
        for (int i = 1; i < data.Length - 1; i++)                   //아이템 데이터 중 첫줄 정렬
        {
            string[] chara = data[i].Split(',');                    //아이템 데이터를 ,를 기준으로 쪼갬
            UseItem_temp = new UseItemDataOrigin();                            //아이템 데이터 양식 초기화
            int index = int.Parse(chara[0]);                        //아이템 인덱스
            UseItem_temp.index = index;                             //아이템 인덱스 대입
            UseItem_temp.name = int.Parse(chara[1]);                //아이템 로컬테이블 및 사진매치용
            UseItem_temp.type = int.Parse(chara[2]);                //아이템 타입
            UseItem_temp.lowtype = int.Parse(chara[3]);             //아이템 소분류
            // Effect types and effect levels are parallel '_' lists. For example, "10_20_30" with
            // "1_2_1" gives three effects: (10,1), (20,2) and (30,1). The level list must have at
            // least as many parts as the type list.
            string[] effect = chara[4].Split('_');                  //아이템 효과를 _기준으로 쪼갬 ex) 10_20_30
            string[] effect_level = chara[5].Split('_');            //아이템 효과 레벨을 _기준으로 쪼갬
            for (int j = 0; j < effect.Length; j++)                 //쪼갠 효과 돌림
            {
                effect_temp = new EffectInfo();
                effect_temp.type = int.Parse(effect[j]);            //효과 타입을 int로 바꿔서 class에 넣음
                effect_temp.level = int.Parse(effect_level[j]);     //효과 레벨을 int로 바꿔서 class에 넣음
                UseItem_temp.effect.Add(effect_temp);               //효과 정보 추가            
            }

            UseItem_temp.dc = int.Parse(chara[6]);                  //데미지 카운트 (대강 위험도)
            UseItem_temp.weight = int.Parse(chara[7]);              //무게
            UseItem_temp.maxcount = int.Parse(chara[8]);            //소지 갯수
            UseItem_temp.price = int.Parse(chara[9]);               //가격
            UseItem_temp.inven = int.Parse(chara[10]);              //잠겼는지 보여지는지 인벤에 가능한지
            UseItem_temp.info = int.Parse(chara[11]);               //아이템 설명용 로컬번호 연결
            UseItem_temp.exp = int.Parse(chara[12]);                //사용 감소치            

            UseItemData.Add(index, UseItem_temp);                        //데이터 배열에 넣음
        }
    }

    public static void CostumeInit(ref Dictionary<string, string> info_ori)
    {
        string[] data = info_ori["CostumeData"].Split('\n');        //의상 데이터 쪼개기
        CostumeDataOrigin costume_temp = new CostumeDataOrigin();              //의상 데이터 담을 class 생성
        for (int i = 1; i < data.Length - 1; i++)                   //의상데이터 배치
        {
            string[] chara = data[i].Split(',');                    //의상 데이터 ','를 기준으로 나눔 
            costume_temp = new CostumeDataOrigin();                            //배열 초기화
            int index = int.Parse(chara[0]);                        //인덱스
            costume_temp.index = index;                             //의상데이터 배열 인덱스
            costume_temp.name = int.Parse(chara[1]);                //이름
            costume_temp.type = int.Parse(chara[2]);                //의상 타입
            costume_temp.lowtype = int.Parse(chara[3]);             //의상 소분류
            costume_temp.dura = int.Parse(chara[4]);                //내구도
            costume_temp.dc = int.Parse(chara[5]);                  //감소 피해도 (내구도 100% 일 경우)
            costume_temp.weight = int.Parse(chara[6]);              //무게
            costume_temp.meleereg = int.Parse(chara[7]);            //근접 방어도
            costume_temp.gunreg = int.Parse(chara[8]);              //탄환 방어도
            costume_temp.bioreg = int.Parse(chara[9]);              //세균 방어도
            costume_temp.walkspeedbonus = int.Parse(chara[10]);     //이동속도 증감
            costume_temp.carrymax = int.Parse(chara[11]);           //소지량 증가
            costume_temp.price = int.Parse(chara[12]);              //가격
            costume_temp.inven = int.Parse(chara[13]);              //인벤토리 조건 및 인벤넣기 여부 
            costume_temp.pro = int.Parse(chara[14]);                //작업용 (해금조건)            
            CostumeData.Add(index, costume_temp);                        //배열에 넣기
        }
    }

    public static void CharacterInit(ref Dictionary<string, string> info_ori)
    {
        // The order of this list decides the CharData key: Normal=2, Outlaw=3, Soldier=4,
        // Zombie=5, Trader=6. Reordering it changes every key.
        string[] chara_type = new string[] { "NormalData", "OutlawData", "SoldierData", "ZombieData", "TraderData" };   //캐릭터 타입을 리스트로
        
        CharacterDadaOrigin chara_temp = new CharacterDadaOrigin();

        for (int i = 0; i < chara_type.Length; i++)
        {
            string[] data = info_ori[chara_type[i]].Split('\n');            //캐릭터 데이터 쪼갬
            // Assigning a new dictionary here replaces any group already loaded under this key.
            CharData[i + 2] = new Dictionary<int, CharacterDadaOrigin>();           //캐릭터 데이터 배열에 dictionary 추가

            #region 캐릭터별 데이터
            for (int j = 1; j < data.Length - 1; j++)                   //캐릭터 데이터 배치
            {
                string[] chara = data[j].Split(',');                    //캐릭터 데이터를 ','를 기준으로 나눔 
                chara_temp = new CharacterDadaOrigin();                            //캐릭터 정보를 담을 class 초기화
                int index = int.Parse(chara[0]);                        //인덱스
                chara_temp.index = index;                               //인덱스 값
                chara_temp.type = int.Parse(chara[1]);                  //성격
                chara_temp.lowtype = int.Parse(chara[2]);               //마크유무
                chara_temp.minlevel = int.Parse(chara[3]);              //최소 레벨
                chara_temp.lifebonus = int.Parse(chara[4]);             //체력 보너스
                chara_temp.steminabonus = int.Parse(chara[5]);          //스테미너 보너스
                chara_temp.mentalbonus = int.Parse(chara[6]);           //정신력 보너스
                chara_temp.walkspeedbonus = int.Parse(chara[7]);        //이동속도 보너스
                // Column 9 holds melee defence and column 8 holds gun defence; the order is
                // reversed from the field order here.
                chara_temp.meleereg = int.Parse(chara[9]);              //근접방어도
                chara_temp.gunreg = int.Parse(chara[8]);                //탄환방어도
                chara_temp.bioreg = int.Parse(chara[10]);               //세균방어도
                string[] wp = chara[11].Split('_');                     //지급무기 _ 기준으로 나눔
                chara_temp.weapon = new int[wp.Length];                 //지급무기 보유 갯수대로 저장할 공간 생성
                for (int k = 0; k < wp.Length; k++)                     //지급무기 돌림
                {
                    chara_temp.weapon[k] = int.Parse(wp[k]);            //지급무기 정보 빼옴
                }
                chara_temp.gender = int.Parse(chara[12]);               //성별. 0 = 남 1 = 여 2 = 무(주인공 전용)
                // Uses the indexer, not Add, so a repeated index inside one group keeps the last
                // row instead of throwing.
                CharData[i + 2][index] = chara_temp;                    //캐릭터 데이터에 읽어낸 데이터 저장
            }
            #endregion
        }
    }

    public static void BuffInit(ref Dictionary<string, string> info_ori)
    {
        string[] data = info_ori["BuffData"].Split('\n');           //버프 데이터 쪼개기
        BuffEffectOrigin buff_temp = new BuffEffectOrigin();                   //버프 데이터 담을 class 생성
        for (int i = 1; i < data.Length - 1; i++)                   //버프 데이터 배치
        {
            string[] chara = data[i].Split(',');                    //버프 데이터 ','를 기준으로 나눔 
            buff_temp = new BuffEffectOrigin();                                     //버프 데이터 class 초기화
            int index = int.Parse(chara[0]);                        //버프 데이터 배열에 들어갈 인덱스 번호
            buff_temp.index = index;                                //인덱스 번호 class에 넣기
            buff_temp.name = int.Parse(chara[1]);                   //이름 번호
            buff_temp.type = int.Parse(chara[2]);                   //몬스터 전용 버프인지  아니면 전부 쓸 수 있는 버프인지
            buff_temp.lowtype = int.Parse(chara[3]);                //이펙트 번호 연결용
            buff_temp.goodbad = int.Parse(chara[4]);                //아이템 분류 0 = 좋은 것 1 = 나쁜 것 2 = 상관없음
            buff_temp.effect = int.Parse(chara[5]);                 //타입
            buff_temp.timemin = int.Parse(chara[6]);                //최소시간
            buff_temp.timemax = int.Parse(chara[7]);                //최대시간
            buff_temp.maxlevel = int.Parse(chara[8]);               //최대레벨            

            BuffData.Add(index, buff_temp);                         //버프 정리해서 정보 넣기
        }
    }

    public static void BoxInit(ref Dictionary<string, string> info_ori)
    {
        string[] data = info_ori["ActiveObjData"].Split('\n');      //액티브 상자 데이터 쪼개기
        ActiveOrigin active_temp = new ActiveOrigin();                         //액티브 상자 담을 class 생성
        ActiveInfo active_info_temp = new ActiveInfo();                     //액티브 오브젝트 item 정보 class 생성
        for (int i = 1; i < data.Length - 1; i++)                   //액티브 데이터 배치
        {
            string[] chara = data[i].Split(',');                    //액티브 데이터 ','를 기준으로 나눔 
            active_temp = new ActiveOrigin();                                   //액티브 상자 class 초기화
            int index = int.Parse(chara[0]);                        //인덱스
            active_temp.index = index;                              //인덱스 넣기
            active_temp.name = int.Parse(chara[1]);                 //이름 넣기
            active_temp.type = int.Parse(chara[2]);                 //액티브 타입
            active_temp.lowtype = int.Parse(chara[3]);              //액티브 lowtype

            active_temp.size = int.Parse(chara[4]);                 //컨테이너 사이즈
            // Only types 150 and 155 read columns 5 and 6, and only type 151 reads column 7. Any
            // other type gets an empty subinfo list.
            if (active_temp.type == 150 || active_temp.type == 155) //오브젝트가 컨테이너 일 시 처리
            {
                string[] item_type = chara[5].Split('_');             //아이템 타입
                // This list is read in step with item_type, so it needs at least as many '_'
                // parts.
                string[] item_rand = chara[6].Split('_');             //아이템 랜덤 여부
                for (int j = 0; j < item_type.Length; j++)          //아이템 수만큼
                {
                    active_info_temp = new ActiveInfo();                        //클래스 정보 초기화
                    active_info_temp.itemtype = int.Parse(item_type[j]);    //아이템 타입 넣기
                    active_info_temp.type = int.Parse(item_rand[j]);        //아이템 지정 여부 넣기
                    active_temp.subinfo.Add(active_info_temp);              //최종 넣기
                }
            }
            else if (active_temp.type == 151)
            {
                string[] index_temp = chara[7].Split('_');          //파밍 지점 인덱스

                for (int j = 0; j < index_temp.Length; j++)
                {
                    active_info_temp = new ActiveInfo();                        //클래스 정보 초기화                                    
                    active_info_temp.index = int.Parse(index_temp[j]);      //파밍지점 인덱스 넣기
                    active_temp.subinfo.Add(active_info_temp);              //최종 넣기
                }

            }

            ActiveData.Add(index, active_temp);                        //저장            
        }
    }

    public static void MapInit(ref Dictionary<string, string> info_ori)
    {        
        string[] temp = info_ori["BigMapListData"].Split('\n');     //빅맵 리스트 쪼개기
        BigMapInfo bigmap_temp = new BigMapInfo();                          //빅맵 리스트 class 생성
        for (int i = 1; i < temp.Length - 1; i++)                   //빅맵 리스트 배치
        {
            string[] chara = temp[i].Split(',');                    //빅맵 리스트 데이터를 ','를 기준으로 나눔
            bigmap_temp = new BigMapInfo();                                 //빅맵 리스트 class 초기화
            // The map name cell looks like "x_z". For example, "3_7" gives map_x 3 and map_z 7.
            int map_x = int.Parse(chara[1].Split('_')[0]);          //빅맵 이름 ex) 1_1.  '_'기준으로 앞 숫자만
            int map_z = int.Parse(chara[1].Split('_')[1]);          //빅맵 이름 ex) 1_1.  '_'기준으로 뒷 숫자만
            // Packs the pair into one key, so "3_7" becomes 30007. Keys stay unique only while
            // map_z is below 10000.
            int num_temp = (int)(map_x * 10000 + map_z);            //빅맵 이름 합체
            BigMapName.Add(num_temp);                               //빅맵 이름 리스트 추가
            bigmap_temp.name = chara[1];                            //빅맵 정보 리스트에 정보 넣기
            BigMapData.Add(num_temp, bigmap_temp);                  //빅맵 정보 리스트에서 정보 전달

            // Each big map's tile table is loaded right after its row, so every listed map needs a
            // matching "MapData_x_z" entry in info_ori.
            MapListLoading(info_ori, map_x, map_z);                 //맵 데이터 로드            
        }

        temp = info_ori["SmallMapListData"].Split('\n');            //작은 지도 리스트 정리
        SmallMapInfo smallmap_temp = new SmallMapInfo();                        //작은지도 리스트 class 생성
        for (int i = 1; i < temp.Length - 1; i++)                   //작은맵 리스트 배치
        {
            string[] chara = temp[i].Split(',');                    //작은 지도 리스트 데이터를 ','를 기준으로 나눔
            smallmap_temp = new SmallMapInfo();                             //class 초기화
            smallmap_temp.index = int.Parse(chara[0]);              //데이터 인덱스
            smallmap_temp.map = int.Parse(chara[1]);                //맵 번호 
            // Column 3 is read before column 2 because column 2 is the colour string handled
            // below.
            smallmap_temp.load = int.Parse(chara[3]);               //맵 로드 여부            
            smallmap_temp.color = new int[25];                      //색깔 칠하는 배열 수 만큼 공간 잡기
            string char_temp = chara[2];                            //색칠하는 문자
            // The first character of the colour cell is skipped, and characters 1 to 25 are each
            // parsed as one digit. The cell therefore needs at least 26 characters, all digits
            // after the first.
            for (int j = 0; j < 25; j++)                            //색칠하는 배열 수 만큼
            {
                smallmap_temp.color[j] = System.Convert.ToInt32(new string(char_temp[j + 1], 1));  //문자열을 int형변수로 바꾸기
            }
            // Keyed by map number (column 1), not by row index, so two rows with the same map
            // number throw.
            SmallMapName.Add(smallmap_temp.map, smallmap_temp);     //작은 지도 정보 리스트에 정보 넣기
            SmallMapNameList.Add(smallmap_temp.map);                //작은 지도 이름 리스트에 정보 추가
        }               
    }

    /// <summary>
    /// 지도 데이터
    /// </summary>
    /// <param name="info_ori">데이터 리스트</param>
    /// <param name="big_x">x좌표</param>
    /// <param name="big_z">z좌표</param>
    public static void MapListLoading(Dictionary<string, string> info_ori, int big_x, int big_z)
    {
        // For example, big_x 1 and big_z 2 read the table "MapData_1_2".
        string test = "MapData_" + big_x + "_" + big_z;                     //맵 지도 지정 데이터
        string[] temp = info_ori[test].Split('\n');                         //맵 지도 쪼개기
        // Each big map covers a 30 by 30 tile block. For example, big_x 1 and big_z 2 start at
        // tile x 30, z 60.
        int temp_x = 30 * big_x;                                            //x 좌표
        int temp_z = 30 * big_z;                                            //z 좌표
        StringBuilder str = new StringBuilder();                            //map 번호 중복안되게 만들기 위한 조합 정리
        MapInfo map_temp = new MapInfo();                                            //맵 정보 클래스 생성

        // File rows are read from row 30 up to row 1. The bottom row of the sheet gets the lowest
        // z, and row 0 is never read. The table needs at least 31 lines.
        for (int i = 30; i >= 1; i--)
        {
            string[] chara = temp[i].Split(',');
            // Column 0 is skipped and columns 1 to 30 become the x tiles.
            for (int j = 1; j <= 30; j++)
            {
                // An empty cell stores nothing, but the x counter below still advances, so
                // positions stay aligned.
                if (chara[j].Length > 0)
                {
                    str = new StringBuilder();                                      //스트링 초기화
                    map_temp = new MapInfo();                                               //맵 번호 초기화
                    // A cell such as "12_90" gives map number 12 with y rotation 90.
                    string[] chara2 = chara[j].Split('_');                          //맵 번호 '_'기준으로 나눔
                    map_temp.mapnum = int.Parse(chara2[0]);                         //맵 번호 앞에 숫자 넣기
                    map_temp.rot_y = int.Parse(chara2[1]);                          //맵 회전값 넣기              
                    // For example, x 30 and z 60 give the key "000030000060". Negative coordinates
                    // would not keep a fixed width.
                    str.Append(temp_x.ToString("000000"));
                    str.Append(temp_z.ToString("000000"));
                    MapList.Add(str.ToString(), map_temp);                          //맵 번호 리스트에 ex)000060000019  추가
                }
                // Outside the if block, so the x position follows the column and not the count of
                // filled cells.
                temp_x++;
            }
            temp_x = 30 * big_x;
            temp_z = temp_z + 1;
        }
        // Recorded only after all 30 rows have parsed, so a map that throws partway is not listed
        // here.
        BigMapNameLoading.Add((int)(big_x * 10000 + big_z));

    }
    public static void Buildinginit(ref Dictionary<string, string> info_ori)
    {
        string[] info_ori2 = info_ori["BuildingData"].Split('\n');
        BuildingInfo Building_temp = new BuildingInfo();
        for (int i = 1; i < info_ori2.Length - 1; i++)
        {
            Building_temp = new BuildingInfo();
            string[] chara = info_ori2[i].Split(',');
            int index = int.Parse(chara[0]);
            Building_temp.index = index;
            // Column 1 is not read.
            Building_temp.type = int.Parse(chara[2]);
            Building_temp.lowtype = int.Parse(chara[3]);
            // Drops the first character of the cell, so an empty cell throws here.
            Building_temp.genname = chara[4].Remove(0, 1);
            BuildingIndexList.Add(index);
            BuildingList.Add(index, Building_temp);
        }
    }

    public static void Soundinit(ref Dictionary<string, string> info_ori)
    {
        string[] info_ori2 = info_ori["SoundListData"].Split('\n');
        SoundInfo Sound_temp = new SoundInfo();
        for (int i = 1; i < info_ori2.Length - 1; i++)
        {
            Sound_temp = new SoundInfo();
            string[] chara = info_ori2[i].Split(',');
            int index = int.Parse(chara[0]);
            Sound_temp.index = index;
            Sound_temp.type = int.Parse(chara[1]);
            Sound_temp.name = chara[2].ToString();
            // Stored in a list in file order, not keyed, so a repeated index adds a second entry.
            SoundList.Add(Sound_temp);
        }
    }

    public static void Nameinit(ref Dictionary<string, string> info_ori)
    {
        string[] data = info_ori["NameData"].Split('\n');           //이름 데이터 정리
        NameInfo name_temp = new NameInfo();                                   //이름 클래스 선언
        for (int i = 1; i < data.Length - 1; i++)                   //이름 데이터 중 첫줄 정렬
        {
            string[] chara = data[i].Split(',');                    //이름 데이터를 ,를 기준으로 쪼갬
            name_temp = new NameInfo();                                             //이름 데이터 양식 초기화
            int index = int.Parse(chara[0]);                        //이름 인덱스
            name_temp.index = index;                                //이름 인덱스 대입                        
            name_temp.type = int.Parse(chara[1]);                   //이름 타입        
            name_temp.text = new string[chara.Length - 2];          //언어별 리스트 생성
            for (int j = 0; j < chara.Length - 2; j++)              //데이터별 언어를 배열에 저장
            {
                // Unlike LocalInit, no "&&" or "\n" unescaping is done for names.
                name_temp.text[j] = (chara[j + 2]);
            }
            NameData.Add(index, name_temp);                         //데이터 배열에 넣음
        }
    }

    public static void Musicinit(ref Dictionary<string, string> info_ori)
    {
        string[] info_ori2 = info_ori["MusicListData"].Split('\n');
        MusicInfo Music_temp = new MusicInfo();
        for (int i = 1; i < info_ori2.Length - 1; i++)
        {
            Music_temp = new MusicInfo();
            string[] chara = info_ori2[i].Split(',');
            int index = int.Parse(chara[0]);
            Music_temp.index = index;
            Music_temp.type = int.Parse(chara[1]);
            Music_temp.name = chara[2].ToString();
            MusicList.Add(Music_temp);
        }
    }

    public static void Journalnit(ref Dictionary<string, string> info_ori)
    {
        string[] data = info_ori["JournalData"].Split('\n');           //저널 데이터 정리
        JournalInfo journal_temp = new JournalInfo();                                   //저널 클래스 선언
        for (int i = 1; i < data.Length - 1; i++)                   //저널 데이터 중 첫줄 정렬
        {
            string[] chara = data[i].Split(',');                    //저널 데이터를 ,를 기준으로 쪼갬
            journal_temp = new JournalInfo();                                             //저널 데이터 양식 초기화
            int index = int.Parse(chara[0]);                        //저널 인덱스
            journal_temp.index = index;                                //저널 인덱스 대입                        
            journal_temp.type = int.Parse(chara[1]);                   //저널 타입    
            journal_temp.lowtype = int.Parse(chara[2]);                   //저널 로우타입

            int num_temp = int.Parse(chara[3]);
            if (num_temp != 0)
            {
                journal_temp.title = num_temp;
            }
            journal_temp.titlesub = int.Parse(chara[4]);
            journal_temp.text = int.Parse(chara[5]);

            journal_temp.gentype = int.Parse(chara[6]);
            // A row whose column 7 is exactly "Null" is parsed up to here and then dropped. It is
            // not stored and not counted.
            if (chara[7] != "Null")
            {
                journal_temp.genname = chara[7].Remove(0, 1);
                journal_temp.texttype = int.Parse(chara[8]);
                journal_temp.textstyle = int.Parse(chara[9]);
                journal_temp.texturestyle = int.Parse(chara[10]);
                journal_temp.pro = int.Parse(chara[11]);
                // Combined key example: type 3 with lowtype 12 gives 3012. It stays unique only
                // while lowtype is below 1000. The row index from column 0 is not the key.
                int data2 = journal_temp.type * 1000 + journal_temp.lowtype;    //핸드북/오디오 특보/명부                   
                JournalList.Add(data2, journal_temp);                         //데이터 배열에 넣음
                if (JournalListCount.ContainsKey(journal_temp.type))
                    JournalListCount[journal_temp.type]++;
                else
                    JournalListCount[journal_temp.type] = 1;
            }
        }
    }

    public static void Subwaylnit(ref Dictionary<string, string> info_ori)
    {
        string[] data = info_ori["SubwayData"].Split('\n');           //지하철 데이터 정리
        SubwayInfo subway_temp = new SubwayInfo();                                   //지하철 클래스 선언
        for (int i = 1; i < data.Length - 1; i++)                   //지하철 데이터 중 첫줄 정렬
        {
            string[] chara = data[i].Split(',');                    //지하철 데이터를 ,를 기준으로 쪼갬
            subway_temp = new SubwayInfo();                                             //지하철 데이터 양식 초기화
            int index = int.Parse(chara[0]);                        //지하철 인덱스
            subway_temp.index = index;                                //지하철 인덱스 대입                        
            subway_temp.type = int.Parse(chara[1]);                   //지하철 타입    
            subway_temp.lowtype = int.Parse(chara[2]);                   //지하철 로우타입
            subway_temp.name = int.Parse(chara[3]);                   //지하철 명칭
            subway_temp.time = int.Parse(chara[4]);                   //소요시간
            subway_temp.genname = chara[5].Remove(0, 1);              //소환 오브젝트 이름
            subway_temp.map_offset = new float[2];
            subway_temp.map_offset[0] = float.Parse(chara[6].Remove(0, 1).Split(':')[0], CultureInfo.InvariantCulture);
            subway_temp.map_offset[1] = float.Parse(chara[6].Remove(0, 1).Split(':')[1], CultureInfo.InvariantCulture);
            subway_temp.map_marker = new float[2];
            subway_temp.map_marker[0] = float.Parse(chara[7].Remove(0, 1).Split(':')[0], CultureInfo.InvariantCulture);
            subway_temp.map_marker[1] = float.Parse(chara[7].Remove(0, 1).Split(':')[1], CultureInfo.InvariantCulture);

            subway_temp.pro = int.Parse(chara[8]);
            SubwayList.Add(index, subway_temp);                         //데이터 배열에 넣음
        }
    }

    public static void AchievementInit(ref Dictionary<string, string> info_ori)
    {
        string[] data = info_ori["AchievementData"].Split('\n');           //업적 데이터 정리
        AchievementInfo achievement_temp = new AchievementInfo();                                   //업적 클래스 선언
        for (int i = 1; i < data.Length - 1; i++)                   //업적 데이터 중 첫줄 정렬
        {
            string[] chara = data[i].Split(',');                    //업적 데이터를 ,를 기준으로 쪼갬
            achievement_temp = new AchievementInfo();                                             //업적 데이터 양식 초기화
            int index = int.Parse(chara[0]);                        //업적 인덱스
            achievement_temp.index = index;                                //업적 인덱스 대입                        
            achievement_temp.type = int.Parse(chara[1]);                   //업적 타입    
            achievement_temp.lowtype = int.Parse(chara[2]);                   //업적 로우타입
            int num_temp = int.Parse(chara[3]);
            if (num_temp != 0)
            {
                achievement_temp.title = num_temp;
            }
            achievement_temp.name = int.Parse(chara[4]);
            achievement_temp.task = int.Parse(chara[5]);

            achievement_temp.targettype = int.Parse(chara[6]);
            achievement_temp.targetlowtype = int.Parse(chara[7]);
            achievement_temp.maxlevel = int.Parse(chara[8]);
            achievement_temp.count = int.Parse(chara[9]);
            achievement_temp.counttype = int.Parse(chara[10]);
            achievement_temp.effecttype = int.Parse(chara[11]);

            // Uses the same type*1000+lowtype key as journals, so a repeated type/lowtype pair
            // throws on Add.
            int data2 = achievement_temp.type * 1000 + achievement_temp.lowtype;
            {
                AchievementList.Add(data2, achievement_temp);                         //데이터 배열에 넣음
                if (AchievementListCount.ContainsKey(achievement_temp.type))
                    AchievementListCount[achievement_temp.type]++;
                else
                    AchievementListCount[achievement_temp.type] = 1;
            }
        }
    }

    public static void MissionInit(ref Dictionary<string, string> info_ori)
    {
        string[] data = info_ori["MissionData"].Split('\n');           //미션 데이터 정리
        MissionInfo mission_temp = new MissionInfo();                                   //미션 클래스 선언
        for (int i = 1; i < data.Length - 1; i++)                   //미션 데이터 중 첫줄 정렬
        {
            string[] chara = data[i].Split(',');                    //미션 데이터를 ,를 기준으로 쪼갬
            mission_temp = new MissionInfo();                                             //미션 데이터 양식 초기화
            int index = int.Parse(chara[0]);                        //미션 인덱스
            mission_temp.index = index;                                //미션 인덱스 대입                        
            // The comparison is case-sensitive and checks for lowercase "null", unlike the "Null"
            // check used in Journalnit. A matching row is not stored.
            if (chara[1] != "null")
            {
                mission_temp.type = int.Parse(chara[1]);                   //미션 타입    
                mission_temp.lowtype = int.Parse(chara[2]);                   //미션 로우타입
                mission_temp.title = int.Parse(chara[3]);
                mission_temp.text = int.Parse(chara[4]);
                mission_temp.pro = int.Parse(chara[5]);
                mission_temp.codetype = int.Parse(chara[6]);
                mission_temp.code = chara[7];

                int data2 = mission_temp.type * 1000 + mission_temp.lowtype;
                {
                    MissionList.Add(data2, mission_temp);                         //데이터 배열에 넣음
                }
            }
        }
    }

    public static void InputData(ref Dictionary<string, string> info_ori)
    {
        string[] data = info_ori["InputData"].Split('\n');
        for (int i = 1; i < data.Length - 1; i++)
        {
            string[] chara = data[i].Split(',');
            int index = int.Parse(chara[0]);
            // Indices 20 and below are handed to SafeData as integers. Higher indices are kept as
            // raw strings.
            if (index <= 20)
                SafeData.SetSafeMatch(index, int.Parse(chara[1]));
            else
                InputDataList.Add(index, chara[1]);
        }
    }

    public static void DefenceItemInfoInit(ref Dictionary<string, string> info_ori)
    {
        string[] data = info_ori["DefenceData"].Split('\n');

        DefenceItemInfo DefenceItemInfo_temp = new DefenceItemInfo();
        for (int i = 1; i < data.Length - 1; i++)
        {
            DefenceItemInfo_temp = new DefenceItemInfo();
            string[] chara = data[i].Split(',');
            int index = int.Parse(chara[0]);
            DefenceItemInfo_temp.index = index;
            DefenceItemInfo_temp.type = int.Parse(chara[1]);
            DefenceItemInfo_temp.lowtype = int.Parse(chara[2]);
            DefenceItemInfo_temp.mindam = int.Parse(chara[3]);
            DefenceItemInfo_temp.maxdam = int.Parse(chara[4]);
            DefenceItemInfo_temp.dura = int.Parse(chara[5]);
            DefenceItemInfo_temp.acc = int.Parse(chara[6]);
            DefenceItemInfo_temp.rof = int.Parse(chara[7]);
            DefenceItemInfo_temp.cri = int.Parse(chara[8]);
            DefenceItemInfo_temp.slow = int.Parse(chara[9]);
            DefenceItemInfo_temp.reload = int.Parse(chara[10]);
            DefenceItemInfo_temp.magazine = int.Parse(chara[11]);
            DefenceItemInfo_temp.recoil = int.Parse(chara[12]);
            // Upgrade values start at column 13 and fill rows 1 to 5, four values per row, so
            // columns 13 to 32 are read. Row 1 takes columns 13 to 16, and row 5 takes columns 29
            // to 32.
            DefenceItemInfo_temp.upgrade = new int[7, 5];

            int point = 13;
            for (int j = 1; j <= 5; j++)
            {
                for (int k = 1; k <= 4; k++)
                {
                    DefenceItemInfo_temp.upgrade[j, k] = int.Parse(chara[point]);
                    point = point + 1;
                }
            }
            // Uses the indexer, so a repeated index replaces the earlier row instead of throwing.
            DefenceItem[index] = DefenceItemInfo_temp;
        }
    }

    #endregion
}
}
