/*
 * Thin static accessors over the global GameData and BaseData tables, looking up characters,
 * items, maps, localized text, journals, achievements, missions and subway entries by key. Lookups
 * come in two styles: helpers that check ContainsKey first and return null (or a default) on a
 * miss, and helpers that index directly and throw when the key is absent. ItemBankName builds a
 * resource-style name from a character or item record plus a context prefix. Two static float
 * accumulators, fed by GetTotalTime and GetTimeExp, turn per-frame time deltas into one-second
 * ticks.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Master
{
	public class Use
	{
		/// <summary>
		/// Running remainder for GetTotalTime; it keeps the fraction left over past each whole
		/// second.
		/// </summary>
		public static float TotalTimeCheck;
		/// <summary>
		/// Separate remainder for GetTimeExp, so the two tick counters advance independently.
		/// </summary>
		public static float TimeCheck;

		/// <summary>
		/// Returns null when the key is absent, unlike CCDH, which indexes directly and throws on a
		/// missing key.
		/// </summary>
		public static GameData.CharacterInfo CCD(string num)
		{
			GameData.CharacterInfo charinfo = null;
			if (GameData.CharDic.ContainsKey(num))
			{
				charinfo = GameData.CharDic[num];
			}
			return charinfo;
		}

		public static GameData.HumanData CCDH (string num)
		{
			return GameData.CharDic[num].humaninfo;
		}

		/// <summary>
		/// True only when an entry with this key existed and was removed.
		/// </summary>
		public static bool CCDD (string num)
		{
			return GameData.CharDic.Remove(num);
		}

		public static GameData.ItemInfo GID (string num)
		{
			GameData.ItemInfo iteminfo = null;
			if (GameData.ItemDic.ContainsKey(num))
			{
				iteminfo = GameData.ItemDic[num];
			}
			return iteminfo;
		}

		/// <summary>
		/// GIDW through GIDS index ItemDic directly, so a missing key throws rather than returning
		/// null.
		/// </summary>
		public static GameData.WeaponData GIDW (string num)
		{
			return GameData.ItemDic[num].weaponinfo;
		}

		public static GameData.UseItemData GIDU (string num)
		{
			return GameData.ItemDic[num].useiteminfo;
		}

		public static GameData.CostumeData GIDC (string num)
		{
			return GameData.ItemDic[num].costumeinfo;
		}

		public static GameData.ActiveData GIDA (string num)
		{
			return GameData.ItemDic[num].activeinfo;
		}

		public static GameData.DoorData GIDD (string num)
		{
			return GameData.ItemDic[num].doorinfo;
		}

		public static GameData.JournalData GIDJ (string num)
		{
			return GameData.ItemDic[num].journalinfo;
		}

		public static GameData.SubwayData GIDS (string num)
		{
			return GameData.ItemDic[num].subwayinfo;
		}

		/// <summary>
		/// Defaults to 1 slot for any itemtype other than 1, 2 or 3; for example, itemtype 4 yields
		/// 1. A missing key throws.
		/// </summary>
		public static int GetInvenSlot (string num)
		{
			int num2 = 1;
			switch (GameData.ItemDic[num].itemtype)
			{
				case 1:
					num2 = GameData.ItemDic[num].weaponinfo.inven;
					break;
				case 2:
					num2 = GameData.ItemDic[num].useiteminfo.inven;
					break;
				case 3:
					num2 = GameData.ItemDic[num].costumeinfo.inven;
					break;
			}
			return num2;
		}

		public static bool GIDR (string num)
		{
			return GameData.ItemDic.Remove(num);
		}

		public static bool ItemCheckSimple (string num_item)
		{
			return GameData.ItemDic.ContainsKey(num_item);
		}

		/// <summary>
		/// Body text comes from num_ori (1 = character table, 2 = item table) and the prefix from
		/// num_con. For example, num_ori 2, an itemtype 1 item whose weaponinfo.index is 7, and
		/// num_con 3 give "Hand_Weapon_7". A missing key or unmatched type leaves the body empty,
		/// so num_con 1 still returns "Drop_". An unmatched num_con adds no prefix.
		/// </summary>
		public static string ItemBankName (int num_ori, string num_item, int num_con)
		{
			string text = "";
			switch (num_ori)
			{
				case 1:
					if (GameData.CharDic.ContainsKey(num_item))
					{
						switch (GameData.CharDic[num_item].chartype)
						{
							case 1:
								text = "Player_" + GameData.CharDic[num_item].humaninfo.index.ToString();
								break;
							case 2:
								text = "Normal_" + GameData.CharDic[num_item].humaninfo.index.ToString();
								break;
							case 3:
								text = "Outlaw_" + GameData.CharDic[num_item].humaninfo.index.ToString();
								break;
							case 4:
								text = "Soldier_" + GameData.CharDic[num_item].humaninfo.index.ToString();
								break;
							case 5:
								text = "Zombie_" + GameData.CharDic[num_item].humaninfo.index.ToString();
								break;
							case 6:
								text = "Trader_" + GameData.CharDic[num_item].humaninfo.index.ToString();
								break;
						}
					}
					break;
				case 2:
					if (GameData.ItemDic.ContainsKey(num_item))
					{
						switch (GameData.ItemDic[num_item].itemtype)
						{
							case 1:
								text = "Weapon_" + GameData.ItemDic[num_item].weaponinfo.index.ToString();
								break;
							case 2:
								text = "UseItem_" + GameData.ItemDic[num_item].useiteminfo.index.ToString();
								break;
							case 3:
								text = "Costume_" + GameData.ItemDic[num_item].costumeinfo.index.ToString();
								break;
							case 4:
								text = "ActiveObj_" + GameData.ItemDic[num_item].activeinfo.index.ToString();
								break;
							case 5:
								text = "DoorObj";
								break;
							case 6:
								// Integer division: num 301500 gives 301 - 300 = 1, so
								// "Journal_1".
								text = "Journal_" + (GameData.ItemDic[num_item].journalinfo.num / 1000 - 300).ToString();
								break;
							case 7:
								text = "SubwayObj";
								break;
						}
					}
					break;
			}
			switch (num_con)
			{
				case 1:
					text = "Drop_" + text;
					break;
				case 2:
					text = "Menu_" + text;
					break;
				case 3:
					text = "Hand_" + text;
					break;
				case 4:
					text = "InGame_" + text;
					break;
			}
			return text;
		}

		public static GameData.PlayerInfo GetPI ()
		{
			return GameData.PI;
		}

		public static GameData.BaseInfo GetBI ()
		{
			return GameData.BI;
		}

		public static GameData.EnvironmentInfo GetEI ()
		{
			return GameData.EI;
		}

		public static GameData.EnvironmentInfo GetEID ()
		{
			return GameData.EID;
		}

		public static GameData.DefenceInfo GetDI ()
		{
			return GameData.DI;
		}

		public static GameData.DefenceInfoGame GetDIG ()
		{
			return GameData.DIG;
		}

		public static BaseData.MapInfo GetMapList(string num_mapindex)
		{
			BaseData.MapInfo mapInfo = null;
			if (BaseData.MapList.ContainsKey(num_mapindex))
			{
				mapInfo = BaseData.MapList[num_mapindex];
			}
			return mapInfo;
		}

		public static GameData.MapInfo GetMapInfo(string num_mapindex)
		{
			GameData.MapInfo mapInfo = null;
			if (GameData.MapDic.ContainsKey(num_mapindex))
			{
				mapInfo = GameData.MapDic[num_mapindex];
			}
			return mapInfo;
		}

		/// <summary>
		/// Acts as a set: the first call adds the name with value 0, and repeated calls leave it
		/// unchanged.
		/// </summary>
		public static void MBOpen (string name_map)
		{
			if (!GameData.MBOpen.ContainsKey(name_map))
			{
				GameData.MBOpen.Add(name_map, 0);
			}
		}

		public static bool isMBOpen (string name_map)
		{
			// Null or empty names are rejected before the dictionary lookup is reached.
			if (string.IsNullOrEmpty(name_map))
			{
				return false;
			}
			return GameData.MBOpen.ContainsKey(name_map);
		}

		/// <summary>
		/// On a miss, returns a new zero-filled 25-element array. On a hit, it returns the stored
		/// array reference itself, so changes the caller makes show up in BaseData.
		/// </summary>
		public static int[] GetMapColor (int num_map)
		{
			int[] result = new int[25];
			if (BaseData.SmallMapName.ContainsKey(num_map))
			{
				result = BaseData.SmallMapName[num_map].color;
			}
			return result;
		}

		public static GameData.BuildingInfo GetBuildingInfo(string num_buildingindex)
		{
			GameData.BuildingInfo buildingInfo = null;
			if (GameData.BuildingDic.ContainsKey(num_buildingindex))
			{
				buildingInfo = GameData.BuildingDic[num_buildingindex];
			}
			return buildingInfo;
		}

		/// <summary>
		/// Unlike GetLocal, which always uses BaseData.language, this takes the language index as
		/// an argument; both index directly and throw on an unknown key.
		/// </summary>
		public static string GetLocalOri (int num_temp, int language)
		{
			return BaseData.LocalData[num_temp].text[language];
		}

		public static string GetLocal (int num_temp)
		{
			return BaseData.LocalData[num_temp].text[BaseData.language];
		}

		public static string GetJournalLocal (int num_temp)
		{
			return BaseData.JournalDataText[num_temp].text[BaseData.language];
		}

		/// <summary>
		/// Walks indices 1 through LocalData.Count in order and collects each index whose entry's
		/// type equals num_temp. An empty list means no match.
		/// </summary>
		public static List<int> GetLocals (int num_temp)
		{
			List<int> list = new List<int>();
			for (int i = 1; i <= BaseData.LocalData.Count; i++)
			{
				if (BaseData.LocalData[i].type == num_temp)
				{
					list.Add(i);
				}
			}
			return list;
		}

		public static string GetLoadingTip ()
		{
			// A fresh Random is seeded from RandomGenerator.GetNext on each call. Next's upper
			// bound is exclusive, so the index stays in 0 to Count - 1.
			System.Random random = new System.Random(RandomGenerator.GetNext());
			return BaseData.LoadingTipDataText[random.Next(0, BaseData.LoadingTipDataText.Count)].text[BaseData.language];
		}

		public static string GetName (int num_temp)
		{
			return BaseData.NameData[num_temp].text[BaseData.language];
		}

		public static Dictionary<string, int> GJI ()
		{
			return GameData.JournalList;
		}

		public static BaseData.JournalInfo GetJournal (int num_temp)
		{
			BaseData.JournalInfo journalInfo = null;
			if (BaseData.JournalList.ContainsKey(num_temp))
			{
				journalInfo = BaseData.JournalList[num_temp];
			}
			return journalInfo;
		}

		public static int GetJournalCount (int num_temp)
		{
			return BaseData.JournalListCount[num_temp];
		}

		public static BaseData.AchievementInfo GetAchievement (int num_temp)
		{
			BaseData.AchievementInfo achievementInfo = null;
			if (BaseData.AchievementList.ContainsKey(num_temp))
			{
				achievementInfo = BaseData.AchievementList[num_temp];
			}
			return achievementInfo;
		}

		public static int GetAchievementCount (int num_temp)
		{
			return BaseData.AchievementListCount[num_temp];
		}

		public static Dictionary<string, GameData.AchievementInfo> GAI ()
		{
			return GameData.AchievementList;
		}

		public static List<GameData.SupplyInfo> GetSI ()
		{
			return GameData.SupplyList;
		}

		public static BaseData.MissionInfo GetMission (int num_temp)
		{
			BaseData.MissionInfo missionInfo = null;
			if (BaseData.MissionList.ContainsKey(num_temp))
			{
				missionInfo = BaseData.MissionList[num_temp];
			}
			return missionInfo;
		}

		public static Dictionary<string, int> GMI ()
		{
			return GameData.MissionList;
		}

		/// <summary>
		/// The &amp;&amp; short-circuits: AddAchievement runs only when GameData.BI.tutorial is 1;
		/// otherwise this returns false without calling it.
		/// </summary>
		public static bool SetAchievement (int num_type, int num_lowtype, int num_targetindex = 0)
		{
			return GameData.BI.tutorial == 1 && GameData.AddAchievement(num_type, num_lowtype, num_targetindex);
		}

		/// <summary>
		/// SetRepairItem, SetRemodelItem and SetImproveItem forward their arguments unchanged to
		/// GameData.
		/// </summary>
		public static void SetRepairItem (string num_item, int num_dex)
		{
			GameData.RepairItem(num_item, num_dex);
		}

		public static void SetRemodelItem (string num_item, int num_dex)
		{
			GameData.RemodelItem(num_item, num_dex);
		}

		public static void SetImproveItem (string num_item, int num_dex)
		{
			GameData.ImproveItem(num_item, num_dex);
		}

		public static BaseData.SubwayInfo GetSubway (int num_temp)
		{
			BaseData.SubwayInfo subwayInfo = null;
			if (BaseData.SubwayList.ContainsKey(num_temp))
			{
				subwayInfo = BaseData.SubwayList[num_temp];
			}
			return subwayInfo;
		}

		/// <summary>
		/// Keeps entries of the given type and sorts them by lowtype ascending. OrderBy is stable,
		/// so equal lowtypes keep dictionary enumeration order.
		/// </summary>
		public static List<BaseData.SubwayInfo> GetSubwayList (int num_type)
		{
			return (from item in BaseData.SubwayList
					where item.Value.type == num_type
					select item into item
					select item.Value).ToList().OrderBy((BaseData.SubwayInfo item) => item.lowtype)
				.ToList();
		}

		/// <summary>
		/// The loop does not stop at a match, so the last position with this index wins. When
		/// nothing matches it returns 0, the same value as a match at the first position.
		/// </summary>
		public static int GetSubwayListIndex (int num_index, List<BaseData.SubwayInfo> list)
		{
			int result = 0;
			for (int i = 0; i < list.Count; i++)
			{
				if (list[i].index == num_index)
				{
					result = i;
				}
			}
			return result;
		}

		/// <summary>
		/// Returns the first entry matching both type and lowtype, or null when none does.
		/// </summary>
		public static BaseData.SubwayInfo GetSubwayData (int num_type, int num_lowtype)
		{
			return (from item in BaseData.SubwayList
					where item.Value.type == num_type && item.Value.lowtype == num_lowtype
					select item into item
					select item.Value).FirstOrDefault();
		}

		/// <summary>
		/// An instance method, unlike the rest of the class, so calling it needs a Use object.
		/// </summary>
		public int GetSubwayMax (int num_type)
		{
			return (from item in BaseData.SubwayList
					where item.Value.type == num_type
					select item).ToList().Count;
		}

		public static GameData.AdInfo GetAd ()
		{
			return GameData.AI;
		}

		/// <summary>
		/// Returns true once the accumulated time reaches one second, and subtracting 1 keeps the
		/// remainder. Ticks of 0.4 three times give 0.4, 0.8, then 1.2: true, leaving 0.2. A tick
		/// of 2.5 returns true and leaves 1.5, so the next call returns true as well.
		/// </summary>
		public static bool GetTotalTime (float time_tick)
		{
			bool result = false;
			TotalTimeCheck += time_tick;
			if (TotalTimeCheck >= 1f)
			{
				TotalTimeCheck -= 1f;
				result = true;
			}
			return result;
		}

		/// <summary>
		/// Same one-second tick logic as GetTotalTime, but it uses TimeCheck, so the two never
		/// share progress.
		/// </summary>
		public static bool GetTimeExp (float time_tick)
		{
			bool result = false;
			TimeCheck += time_tick;
			if (TimeCheck >= 1f)
			{
				TimeCheck -= 1f;
				result = true;
			}
			return result;
		}
	}
}
