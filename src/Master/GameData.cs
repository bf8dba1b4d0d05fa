/*
 * Holds the game's saved state in static collections and builds the objects that fill them. Items
 * live in ItemDic and characters in CharDic, keyed by random nine-digit strings, apart from fixed
 * keys: "1" for the player, "2" for the defence character, and "101" and "104" for defence items.
 * NewItem copies a BaseData row for a weapon, use item, costume, active object, door, journal or
 * subway entry, then rolls random values for hm, um and gm. Active objects fill their carryitem
 * lists by calling ItemGenNum and NewItem again. NewCharacter rolls attributes, gear and loot, and
 * the nested HumanData class handles inventory stacking, buffs, sleep and levelling; other nested
 * serializable classes keep settings, player, defence, supply, weather and ad state.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace Master {
	public class GameData {
		public static int num_contralstate;

		/// <summary>
		/// Stores 1 under the mission number's decimal string only when no entry exists, so a
		/// repeated call keeps whatever value is already there. ItemGenNum and NewCharacter only
		/// test whether the key "501022" exists, never its value.
		/// </summary>
		public static void MissionInit(int num_temp) {
			if (!GameData.MissionList.ContainsKey(num_temp.ToString())) {
				GameData.MissionList[num_temp.ToString()] = 1;
			}
		}

		/// <summary>
		/// Counts one event toward an achievement and returns true only on the call that raised its
		/// level. The key is num_type*1000 plus a sub-number, which is usually num_lowtype.
		/// AchievementInfo.Add decides whether the level rises and, if it does, applies the reward
		/// through SetAchievement.
		/// </summary>
		public static bool AddAchievement(int num_type, int num_lowtype, int num_targetindex = 0) {
			bool ok_achievementcounts = false;
			// E.g. type 402 with lowtype 1 gives 402001, which is the only key ResetAchievement
			// clears.
			int num_achievementkey = num_type * 1000 + num_lowtype;
			switch (num_type) {
				// Types 403 and 404 build the key from num_targetindex instead, e.g. 404 with
				// target 12 gives 404012, and they drop the event unless BaseData defines that
				// exact key. Every other type is accepted without a check, so its key must exist
				// in BaseData.AchievementList, or the BaseData lookups below throw.
				case 403:
				num_achievementkey = num_type * 1000 + num_targetindex;
				if (BaseData.AchievementList.ContainsKey(num_achievementkey)) {
					ok_achievementcounts = true;
				}
				break;
				case 404:
				num_achievementkey = num_type * 1000 + num_targetindex;
				if (BaseData.AchievementList.ContainsKey(num_achievementkey)) {
					ok_achievementcounts = true;
				}
				break;
				default:
				ok_achievementcounts = true;
				break;
			}
			if (ok_achievementcounts) {
				// The first event for a key creates its progress entry and copies the effect type
				// from BaseData; Add later hands that type to SetAchievement on every level-up.
				// GameData keys are the decimal string of the BaseData integer key.
				if (!GameData.AchievementList.ContainsKey(num_achievementkey.ToString())) {
					GameData.AchievementList[num_achievementkey.ToString()] = new GameData.AchievementInfo();
					GameData.AchievementList[num_achievementkey.ToString()].SetAchievementType(BaseData.AchievementList[num_achievementkey].effecttype);
				}
				// Returns Add's result, so callers learn whether this particular event raised the
				// achievement's level.
				return GameData.AchievementList[num_achievementkey.ToString()].Add(num_achievementkey);
			}
			return false;
		}

		/// <summary>
		/// Zeroes the count of achievement 402001 and keeps its level, so the next level again
		/// needs base count*(level+1) events counted from zero. E.g. at level 2 with base count 5,
		/// fifteen new events are needed. Missing entries are ignored.
		/// </summary>
		public static void ResetAchievement() {
			if (GameData.AchievementList.ContainsKey("402001")) {
				GameData.AchievementList["402001"].count = 0;
			}
		}

		/// <summary>
		/// Applies one level's reward for an achievement effect type to the player (CharDic key
		/// "1"), which must exist. Type 1 adds unspent points, types 2-5 add to attribute bonuses,
		/// 6-8 add to life, stemina and mental maximum bonuses, 9-15 add small fractions, and 17
		/// adds battery. Type 16 and unknown types do nothing. The AHD bonuses only show in derived
		/// stats after StateChange(1) runs again.
		/// </summary>
		public static void SetAchievement(int num_type) {
			// Every case adds this single step, and some cases scale it: 9-11 add 0.001
			// resistance, 12 adds 0.1 carry weight, 13 adds 0.013 to the walk speed factor, and
			// 14-15 add 0.002 to the buff and debuff scaling used by SetSleepBuff.
			int num_levelgain = 1;
			switch (num_type) {
				case 1:
				// Type 1 grants two points to state_add, the pool that StateUp spends; it changes
				// no AHD field.
				GameData.CharDic["1"].humaninfo.state_add += 2;
				return;
				case 2: {
				// PlayerHumanData is a class, so the local variable refers to the player's own
				// object and the increment updates the player directly.
				GameData.PlayerHumanData achi = GameData.CharDic["1"].humaninfo.AHD;
				achi.achi_strength += num_levelgain;
				return;
			}
				case 3: {
				GameData.PlayerHumanData achi2 = GameData.CharDic["1"].humaninfo.AHD;
				achi2.achi_dexterity += num_levelgain;
				return;
			}
				case 4: {
				GameData.PlayerHumanData achi3 = GameData.CharDic["1"].humaninfo.AHD;
				achi3.achi_fitness += num_levelgain;
				return;
			}
				case 5: {
				GameData.PlayerHumanData achi4 = GameData.CharDic["1"].humaninfo.AHD;
				achi4.achi_willpower += num_levelgain;
				return;
			}
				case 6: {
				GameData.PlayerHumanData achi5 = GameData.CharDic["1"].humaninfo.AHD;
				achi5.achi_life += (float)num_levelgain;
				return;
			}
				case 7: {
				GameData.PlayerHumanData achi6 = GameData.CharDic["1"].humaninfo.AHD;
				achi6.achi_stemina += (float)num_levelgain;
				return;
			}
				case 8: {
				GameData.PlayerHumanData achi7 = GameData.CharDic["1"].humaninfo.AHD;
				achi7.achi_mental += (float)num_levelgain;
				return;
			}
				case 9: {
				GameData.PlayerHumanData achi8 = GameData.CharDic["1"].humaninfo.AHD;
				achi8.achi_meleereg += (float)num_levelgain * 0.001f;
				return;
			}
				case 10: {
				GameData.PlayerHumanData achi9 = GameData.CharDic["1"].humaninfo.AHD;
				achi9.achi_gunreg += (float)num_levelgain * 0.001f;
				return;
			}
				case 11: {
				GameData.PlayerHumanData achi10 = GameData.CharDic["1"].humaninfo.AHD;
				achi10.achi_bioreg += (float)num_levelgain * 0.001f;
				return;
			}
				case 12: {
				GameData.PlayerHumanData achi11 = GameData.CharDic["1"].humaninfo.AHD;
				achi11.achi_weightmax += (float)num_levelgain * 0.1f;
				return;
			}
				case 13: {
				GameData.PlayerHumanData achi12 = GameData.CharDic["1"].humaninfo.AHD;
				achi12.achi_walkspeed += (float)num_levelgain * 0.013f;
				return;
			}
				case 14: {
				GameData.PlayerHumanData achi13 = GameData.CharDic["1"].humaninfo.AHD;
				achi13.achi_buff += (float)num_levelgain * 0.002f;
				return;
			}
				case 15: {
				GameData.PlayerHumanData achi14 = GameData.CharDic["1"].humaninfo.AHD;
				achi14.achi_debuff += (float)num_levelgain * 0.002f;
				return;
			}
				case 17: {
				GameData.PlayerHumanData achi15 = GameData.CharDic["1"].humaninfo.AHD;
				achi15.achi_battery += num_levelgain;
				return;
			}
				default:
				return;
			}
		}

		/// <summary>
		/// Adds the journal entry with value 1 only when absent, so calling it after JournalOld
		/// leaves the value 2 in place.
		/// </summary>
		public static void JournalInit(int num_temp) {
			if (!GameData.JournalList.ContainsKey(num_temp.ToString())) {
				GameData.JournalList.Add(num_temp.ToString(), 1);
			}
		}

		/// <summary>
		/// Sets value 2 unconditionally; the indexer creates the entry if JournalInit never ran.
		/// </summary>
		public static void JournalOld(int num_temp) {
			GameData.JournalList[num_temp.ToString()] = 2;
		}

		/// <summary>
		/// Creates an item of category input_gentype, registers it in ItemDic under a fresh key and
		/// returns that key. Category 1 sets weaponinfo, 2 useiteminfo, 3 costumeinfo, 4
		/// activeinfo, 5 doorinfo, 6 journalinfo and 7 subwayinfo; any other value stores a bare
		/// ItemInfo holding only type, position and rotation. Use item index 35 returns an empty
		/// string and stores nothing. Category 4 and door type 2 can call this method again and
		/// touch BuildingDic and MBOpen.
		/// </summary>
		public static string NewItem(int input_gentype, GameData.Vector3Save input_pos, GameData.Vector3Save input_rot, int input_index, int input_amount) {
			string text_itemkey = string.Empty;
			// The key is a random nine-digit number, redrawn until ItemDic lacks it. Each pass
			// seeds a new Random from RandomGenerator, and the last one also drives every stat
			// roll of the weapon and costume cases.
			System.Random random = new System.Random(RandomGenerator.GetNext());
			int num_keyroll;
			do {
				random = new System.Random(RandomGenerator.GetNext());
				num_keyroll = random.Next(100000000, 1000000000);
				text_itemkey = num_keyroll.ToString();
			} while (GameData.ItemDic.ContainsKey(text_itemkey));
			GameData.ItemInfo itemInfo = new GameData.ItemInfo();
			itemInfo.itemtype = input_gentype;
			// pos and rot get new Vector3Save objects, so the item never shares a vector object
			// with the caller.
			itemInfo.pos = new GameData.Vector3Save();
			itemInfo.pos.SetVector3(input_pos.x, input_pos.y, input_pos.z);
			itemInfo.rot = new GameData.Vector3Save();
			itemInfo.rot.SetVector3(input_rot.z, input_rot.y, input_rot.z);
			// A zero vector used as both position and rotation for every item created to fill an
			// active object, so contents have no world placement of their own.
			GameData.Vector3Save input_pos2 = new GameData.Vector3Save();
			// For cases 1 to 4, input_index is a row number in the matching BaseData table and
			// must exist, or the lookups throw. Cases 5 to 7 store input_index and input_amount
			// directly or combine them.
			switch (input_gentype) {
				case 1: {
				GameData.WeaponData weaponData = new GameData.WeaponData();
				weaponData.index = BaseData.WeaponData[input_index].index;
				weaponData.name = BaseData.WeaponData[input_index].name;
				weaponData.type = BaseData.WeaponData[input_index].type;
				weaponData.lowtype = BaseData.WeaponData[input_index].lowtype;
				// Damage and durability are rolled around the base row: minimum damage times
				// 0.9-1.1, maximum damage times 0.88-1.18, maximum durability times 0.85-1.15.
				// Current durability is a random fraction of the unrolled base durability. E.g.
				// base maxdam 10 with NextDouble 0.5 gives 10*(0.15+0.88) = 10.3.
				weaponData.dammin = BaseData.WeaponData[input_index].mindam * ((float)random.NextDouble() * 0.2f + 0.9f);
				weaponData.dammax = BaseData.WeaponData[input_index].maxdam * ((float)random.NextDouble() * 0.3f + 0.88f);
				weaponData.dura = BaseData.WeaponData[input_index].dura * ((float)random.NextDouble() * 0.3f + 0.85f);
				weaponData.durathis = BaseData.WeaponData[input_index].dura * (float)random.NextDouble();
				weaponData.duradecre = BaseData.WeaponData[input_index].duradecre;
				// Base values are converted by fixed factors: accuracy divided by 100, rate of
				// fire by 1000, us and weight by 10.
				weaponData.accuracy = BaseData.WeaponData[input_index].accuracy * 0.01f;
				weaponData.noise = BaseData.WeaponData[input_index].noise;
				weaponData.rof = BaseData.WeaponData[input_index].rof * 0.001f;
				weaponData.us = BaseData.WeaponData[input_index].us * 0.1f;
				weaponData.weight = BaseData.WeaponData[input_index].weight * 0.1f;
				weaponData.critical = BaseData.WeaponData[input_index].critical;
				weaponData.price = BaseData.WeaponData[input_index].price;
				weaponData.inven = BaseData.WeaponData[input_index].inven;
				weaponData.count = 0;
				// Creation time is BaseInfo.totaltime, the counter GetTotalTime increments;
				// costumes take the same stamp after their mods.
				weaponData.time = GameData.BI.totaltime;
				// Range is set only for weapon types 1, 3 and 4, so type 2 weapons keep range 0.
				if (weaponData.type == 1 || weaponData.type == 3 || weaponData.type == 4) {
					weaponData.range = BaseData.WeaponData[input_index].range * 0.1f;
				}
				// hm starts at 1, and only weapon types 1 and 2 roll it. A 0-99 roll picks a band:
				// below 50 gives 1, 50-64 gives 2, 65-74 gives 0 (level over 15), 75-79 gives 3
				// (over 25), 80-83 gives 4 (over 40), 84-89 gives 5 (over 30), 90-94 gives 6 (over
				// 20), 95-99 gives 7 (over 35).
				weaponData.hm = 1;
				if (weaponData.type == 1 || weaponData.type == 2) {
					int num_hmroll = random.Next(0, 100);
					if (num_hmroll < 50) {
						weaponData.hm = 1;
					} else if (num_hmroll >= 50 && num_hmroll < 65) {
						weaponData.hm = 2;
					} else if (num_hmroll >= 65 && num_hmroll < 75) {
						// Each band past the first two also needs the player (CharDic key "1") to
						// exist and to exceed that survival level; otherwise hm stays 1. A player
						// at level 15 or below therefore only ever sees 1 and 2.
						if (GameData.CharDic.ContainsKey("1") && GameData.CharDic["1"].humaninfo.survivallevel > 15) {
							weaponData.hm = 0;
						}
					} else if (num_hmroll >= 75 && num_hmroll < 80) {
						if (GameData.CharDic.ContainsKey("1") && GameData.CharDic["1"].humaninfo.survivallevel > 25) {
							weaponData.hm = 3;
						}
					} else if (num_hmroll >= 80 && num_hmroll < 84) {
						if (GameData.CharDic.ContainsKey("1") && GameData.CharDic["1"].humaninfo.survivallevel > 40) {
							weaponData.hm = 4;
						}
					} else if (num_hmroll >= 84 && num_hmroll < 90) {
						if (GameData.CharDic.ContainsKey("1") && GameData.CharDic["1"].humaninfo.survivallevel > 30) {
							weaponData.hm = 5;
						}
					} else if (num_hmroll >= 90 && num_hmroll < 95) {
						if (GameData.CharDic.ContainsKey("1") && GameData.CharDic["1"].humaninfo.survivallevel > 20) {
							weaponData.hm = 6;
						}
					} else if (num_hmroll >= 95 && GameData.CharDic.ContainsKey("1") && GameData.CharDic["1"].humaninfo.survivallevel > 35) {
						weaponData.hm = 7;
					}
				}
				// Applies the hm value's factors. 0 changes nothing; 1 cuts damage and durability
				// and takes 3 from price; 2 trades damage for a higher rof and takes 2; 7 resets
				// damage and durability to the unrolled base values, discarding the rolls, and
				// adds 8. E.g. a rolled dammin of 5 under hm 1 becomes 5*0.65 = 3.25.
				switch (weaponData.hm) {
					case 1:
					weaponData.dammin *= 0.65f;
					weaponData.dammax *= 0.85f;
					weaponData.dura *= 0.7f;
					weaponData.durathis *= 0.7f;
					weaponData.price -= 3;
					break;
					case 2:
					weaponData.dammin *= 0.85f;
					weaponData.dammax *= 0.95f;
					weaponData.rof *= 1.1f;
					weaponData.price -= 2;
					break;
					case 3:
					weaponData.dammax *= 1.1f;
					weaponData.duradecre *= 0.7f;
					weaponData.us *= 1.1f;
					weaponData.price += 2;
					break;
					case 4:
					weaponData.dammin *= 1.1f;
					weaponData.dammax *= 1.2f;
					weaponData.price += 4;
					break;
					case 5:
					weaponData.price += 3;
					break;
					case 6:
					weaponData.price += 4;
					break;
					case 7:
					weaponData.dammin = BaseData.WeaponData[input_index].mindam;
					weaponData.dammax = BaseData.WeaponData[input_index].maxdam;
					weaponData.dura = BaseData.WeaponData[input_index].dura;
					weaponData.durathis = BaseData.WeaponData[input_index].dura;
					weaponData.price += 8;
					break;
				}
				// um starts at 0 for every weapon type. Rolls 0-83 keep 0, 84-93 give 1 (level
				// over 15), 94-97 give 2 (over 25), 98-99 give 3 (over 45); a failed level check
				// also keeps 0. um 1, 2 and 3 multiply both damage bounds by 1.1, 1.25 or 1.5 and
				// add 2, 4 or 6 to price.
				weaponData.um = 0;
				int num_umroll = random.Next(0, 100);
				if (num_umroll >= 0 && num_umroll < 84) {
					if (GameData.CharDic.ContainsKey("1")) {
						weaponData.um = 0;
					}
				} else if (num_umroll >= 84 && num_umroll < 94) {
					if (GameData.CharDic.ContainsKey("1") && GameData.CharDic["1"].humaninfo.survivallevel > 15) {
						weaponData.um = 1;
					}
				} else if (num_umroll >= 94 && num_umroll < 98) {
					if (GameData.CharDic.ContainsKey("1") && GameData.CharDic["1"].humaninfo.survivallevel > 25) {
						weaponData.um = 2;
					}
				} else if (num_umroll >= 98 && num_umroll < 100 && GameData.CharDic.ContainsKey("1") && GameData.CharDic["1"].humaninfo.survivallevel > 45) {
					weaponData.um = 3;
				}
				switch (weaponData.um) {
					case 1:
					weaponData.dammin *= 1.1f;
					weaponData.dammax *= 1.1f;
					weaponData.price += 2;
					break;
					case 2:
					weaponData.dammin *= 1.25f;
					weaponData.dammax *= 1.25f;
					weaponData.price += 4;
					break;
					case 3:
					weaponData.dammin *= 1.5f;
					weaponData.dammax *= 1.5f;
					weaponData.price += 6;
					break;
				}
				// Only type 2 weapons get recoil, reload time rt, magazine size, ammo type, ammo
				// weight, gm mods and a magazine load; the other types keep those fields at their
				// defaults.
				if (weaponData.type == 2) {
					weaponData.recoil = BaseData.WeaponData[input_index].recoil * 0.001f;
					weaponData.rt = BaseData.WeaponData[input_index].rt * 0.001f;
					weaponData.mag = BaseData.WeaponData[input_index].mag;
					weaponData.ammo = BaseData.WeaponData[input_index].ammo;
					// Finds the first use item row of type 101 whose lowtype equals the weapon's
					// ammo value and takes its weight divided by 10000 as the weight of one loaded
					// round, which WeightCal multiplies by maginammo. num_ammoindex stays 0 when
					// no row matches.
					int num_ammoindex = 0;
					for (int i = 1; i <= BaseData.UseItemData.Count; i++) {
						if (BaseData.UseItemData[i].type == 101 && BaseData.UseItemData[i].lowtype == weaponData.ammo) {
							num_ammoindex = i;
							break;
						}
					}
					weaponData.ammoweight = BaseData.UseItemData[num_ammoindex].weight * 0.0001f;
					// Six mod attempts. Attempt j needs a 0-99 roll over 70 and also a 1-in-(j+1)
					// draw of 0, so attempt 0 passes that gate every time and attempt 5 only one
					// time in six. Rolls 71-79 give mod 1 (level over 5), 80-85 mod 2 (over 15),
					// 86-89 mod 3 (over 40), 90-93 mod 4 (over 25), 94-96 mod 5 (over 35), 97-99
					// mod 6 (over 50).
					List<int> list_modroll = new List<int>();
					for (int j = 0; j < 6; j++) {
						int k = random.Next(0, 100);
						if (random.Next(0, j + 1) == 0 && k > 70) {
							if (k >= 70 && k < 80) {
								if (GameData.CharDic.ContainsKey("1") && GameData.CharDic["1"].humaninfo.survivallevel > 5) {
									list_modroll.Add(1);
								}
							} else if (k >= 80 && k < 86) {
								if (GameData.CharDic.ContainsKey("1") && GameData.CharDic["1"].humaninfo.survivallevel > 15) {
									list_modroll.Add(2);
								}
							} else if (k >= 86 && k < 90) {
								if (GameData.CharDic.ContainsKey("1") && GameData.CharDic["1"].humaninfo.survivallevel > 40) {
									list_modroll.Add(3);
								}
							} else if (k >= 90 && k < 94) {
								if (GameData.CharDic.ContainsKey("1") && GameData.CharDic["1"].humaninfo.survivallevel > 25) {
									list_modroll.Add(4);
								}
							} else if (k >= 94 && k < 97) {
								if (GameData.CharDic.ContainsKey("1") && GameData.CharDic["1"].humaninfo.survivallevel > 35) {
									list_modroll.Add(5);
								}
							} else if (k >= 97 && GameData.CharDic.ContainsKey("1") && GameData.CharDic["1"].humaninfo.survivallevel > 50) {
								list_modroll.Add(6);
							}
						}
					}
					// Duplicate rolls collapse: each mod number from 1 to 6 found in the list is
					// kept once, in ascending order, so no effect is applied twice and the order
					// of effects is fixed.
					if (list_modroll.Count > 0) {
						List<int> list_modsorted = new List<int>();
						for (int l = 1; l <= 6; l++) {
							if (list_modroll.Contains(l)) {
								list_modsorted.Add(l);
							}
						}
						// Some weapon lowtypes refuse certain mods: lowtype 6 refuses 2 and 3, 7
						// refuses 5, 8 refuses 1 and 4, 9 refuses 1 and 2. A refused mod is
						// dropped and not replaced by another.
						for (int m = 0; m < list_modsorted.Count; m++) {
							bool ok_modallowed = true;
							int lowtype = weaponData.lowtype;
							switch (lowtype) {
								case 6:
								if (list_modsorted[m] == 2 || list_modsorted[m] == 3) {
									ok_modallowed = false;
								}
								break;
								case 7:
								if (list_modsorted[m] == 5) {
									ok_modallowed = false;
								}
								break;
								case 8:
								if (list_modsorted[m] == 1 || list_modsorted[m] == 4) {
									ok_modallowed = false;
								}
								break;
								case 9:
								if (list_modsorted[m] == 1 || list_modsorted[m] == 2) {
									ok_modallowed = false;
								}
								break;
							}
							// Accepted mods are recorded in gm and their effects applied in
							// ascending order; the variable lowtype is reused here to hold the mod
							// number. ImproveItem undoes exactly these effects, so a change here
							// must be mirrored there.
							if (ok_modallowed) {
								weaponData.gm.Add(list_modsorted[m]);
								lowtype = list_modsorted[m];
								switch (lowtype) {
									case 1:
									weaponData.accuracy *= 1.1f;
									weaponData.weight += 0.4f;
									weaponData.price += 2;
									break;
									case 2:
									weaponData.noise *= 0.5f;
									weaponData.weight += 0.4f;
									weaponData.recoil *= 0.9f;
									weaponData.price += 3;
									break;
									case 3:
									// Mod 3 enlarges the magazine by 30% with rounding, e.g. 20
									// becomes 26 and 8 becomes 10, and multiplies reload time rt
									// by 1.15.
									weaponData.mag = (int)Math.Round((double)(weaponData.mag * 1.3f));
									weaponData.rt *= 1.15f;
									weaponData.weight += 0.6f;
									weaponData.price += 5;
									break;
									case 4:
									weaponData.accuracy *= 1.1f;
									weaponData.weight += 0.4f;
									weaponData.price += 4;
									break;
									// Mod 5 multiplies the current weight by 0.7, so it also
									// shrinks the weight already added by mods 1 to 4, which come
									// first in the ascending order.
									case 5:
									weaponData.weight *= 0.7f;
									weaponData.rt *= 0.8f;
									weaponData.recoil *= 0.8f;
									weaponData.dura *= 0.85f;
									weaponData.durathis *= 0.85f;
									weaponData.price += 3;
									break;
									case 6:
									weaponData.dammin *= 0.9f;
									weaponData.dammax *= 1.15f;
									weaponData.accuracy *= 0.8f;
									weaponData.duradecre *= 1.2f;
									weaponData.weight += 0.8f;
									weaponData.price += 6;
									break;
								}
							}
						}
					}
					// The magazine load is random from 0 to mag inclusive, except base index 27,
					// which draws 0 to 34 whatever its magazine size; SetDefence later sets that
					// weapon's load to its full magazine.
					if (BaseData.WeaponData[input_index].index != 27) {
						weaponData.maginammo = random.Next(0, weaponData.mag + 1);
					} else {
						weaponData.maginammo = random.Next(0, 35);
					}
				}
				itemInfo.weaponinfo = weaponData;
				break;
			}
				case 2:
				// Index 35 becomes no item: the key is cleared, nothing is added to ItemDic and
				// the caller gets an empty string. ItemGenNum likewise leaves 35 out of its use
				// item draws.
				if (input_index != 35) {
					GameData.UseItemData useItemData = new GameData.UseItemData();
					useItemData.index = BaseData.UseItemData[input_index].index;
					useItemData.name = BaseData.UseItemData[input_index].name;
					useItemData.type = BaseData.UseItemData[input_index].type;
					useItemData.lowtype = BaseData.UseItemData[input_index].lowtype;
					useItemData.time = GameData.BI.totaltime;
					// Effects are copied into new EffectInfo objects, so the item's list holds its
					// own objects rather than the BaseData row's.
					for (int n = 0; n < BaseData.UseItemData[input_index].effect.Count; n++) {
						GameData.EffectInfo effectInfo = new GameData.EffectInfo();
						effectInfo.type = BaseData.UseItemData[input_index].effect[n].type;
						effectInfo.level = BaseData.UseItemData[input_index].effect[n].level;
						useItemData.effect.Add(effectInfo);
					}
					// Use item weight is the base value divided by 1000 per unit; WeightCal
					// multiplies it by the stack amount.
					useItemData.weight = BaseData.UseItemData[input_index].weight * 0.001f;
					useItemData.maxcount = BaseData.UseItemData[input_index].maxcount;
					// input_amount sets the stack size. A positive value is used as given, with no
					// cap at maxcount; BoxIn and GetItem split oversized stacks later. 0 asks for
					// a default by type: 101 gives 3-7, 103 and 106 give 1-2, 104 gives 1-4, other
					// types 1. A negative value creates an empty stack of 0, as GetAmmoZero does
					// with -1.
					if (input_amount <= 0) {
						if (input_amount == 0) {
							int num_defaultamount = 1;
							int type = useItemData.type;
							switch (type) {
								case 101:
								num_defaultamount = random.Next(3, 8);
								break;
								case 102:
								num_defaultamount = 1;
								break;
								case 103:
								num_defaultamount = random.Next(1, 3);
								break;
								case 104:
								num_defaultamount = random.Next(1, 5);
								break;
								case 105:
								num_defaultamount = 1;
								break;
								case 106:
								num_defaultamount = random.Next(1, 3);
								break;
								case 108:
								num_defaultamount = 1;
								break;
							}
							useItemData.amount = num_defaultamount;
						} else {
							useItemData.amount = 0;
						}
					} else {
						useItemData.amount = input_amount;
					}
					// Price, inventory size, info and exp are copied unchanged; apart from the
					// default amount, use items get no random rolls.
					useItemData.price = BaseData.UseItemData[input_index].price;
					useItemData.inven = BaseData.UseItemData[input_index].inven;
					useItemData.info = BaseData.UseItemData[input_index].info;
					useItemData.exp = BaseData.UseItemData[input_index].exp;
					itemInfo.useiteminfo = useItemData;
				} else {
					text_itemkey = string.Empty;
				}
				break;
				case 3: {
				// Costume durability rolls as for weapons, and the three resistances are the base
				// value divided by 100 and scaled by 0.9-1.1, e.g. base 40 with NextDouble 0.5
				// gives 0.4. Weight is divided by 10 and the walk speed bonus by 100.
				GameData.CostumeData costumeData = new GameData.CostumeData();
				costumeData.index = BaseData.CostumeData[input_index].index;
				costumeData.name = BaseData.CostumeData[input_index].name;
				costumeData.type = BaseData.CostumeData[input_index].type;
				costumeData.lowtype = BaseData.CostumeData[input_index].lowtype;
				costumeData.dura = BaseData.CostumeData[input_index].dura * ((float)random.NextDouble() * 0.3f + 0.85f);
				costumeData.durathis = BaseData.CostumeData[input_index].dura * (float)random.NextDouble();
				costumeData.meleereg = (float)BaseData.CostumeData[input_index].meleereg * 0.01f * ((float)random.NextDouble() * 0.2f + 0.9f);
				costumeData.gunreg = (float)BaseData.CostumeData[input_index].gunreg * 0.01f * ((float)random.NextDouble() * 0.2f + 0.9f);
				costumeData.bioreg = (float)BaseData.CostumeData[input_index].bioreg * 0.01f * ((float)random.NextDouble() * 0.2f + 0.9f);
				costumeData.weight = BaseData.CostumeData[input_index].weight * 0.1f;
				costumeData.walkspeedbonus = (float)BaseData.CostumeData[input_index].walkspeedbonus * 0.01f;
				costumeData.carrymax = BaseData.CostumeData[input_index].carrymax;
				costumeData.price = BaseData.CostumeData[input_index].price;
				costumeData.inven = BaseData.CostumeData[input_index].inven;
				costumeData.count = 0;
				// Costume hm bands: below 50 gives 1; 50-74 gives 0 (level over 15); 75-89 gives 2
				// (over 30); 90-93 gives 3 (over 45); 94-97 gives 5 (over 35); 98-99 give 4 with
				// no level check and no player needed. A failed level check keeps 1.
				costumeData.hm = 1;
				int num_costumehmroll = random.Next(0, 100);
				if (num_costumehmroll < 50) {
					costumeData.hm = 1;
				} else if (num_costumehmroll >= 50 && num_costumehmroll < 75) {
					if (GameData.CharDic.ContainsKey("1") && GameData.CharDic["1"].humaninfo.survivallevel > 15) {
						costumeData.hm = 0;
					}
				} else if (num_costumehmroll >= 75 && num_costumehmroll < 90) {
					if (GameData.CharDic.ContainsKey("1") && GameData.CharDic["1"].humaninfo.survivallevel > 30) {
						costumeData.hm = 2;
					}
				} else if (num_costumehmroll >= 90 && num_costumehmroll < 94) {
					if (GameData.CharDic.ContainsKey("1") && GameData.CharDic["1"].humaninfo.survivallevel > 45) {
						costumeData.hm = 3;
					}
				} else if (num_costumehmroll >= 94 && num_costumehmroll < 98) {
					if (GameData.CharDic.ContainsKey("1") && GameData.CharDic["1"].humaninfo.survivallevel > 35) {
						costumeData.hm = 5;
					}
				} else {
					costumeData.hm = 4;
				}
				// hm 1 to 3 rescale maximum durability and redraw current durability against the
				// new maximum. hm 4 overwrites the costume with fixed values (no durability or
				// resistances, weight 0.5, carrymax 5, price 2), the same values CostumeDestory
				// writes. hm 5 restores the unrolled base durability and resistances and adds 5 to
				// price.
				switch (costumeData.hm) {
					case 1:
					costumeData.dura *= 0.7f;
					costumeData.durathis = (float)costumeData.dura * (float)random.NextDouble();
					costumeData.price -= 3;
					break;
					case 2:
					costumeData.dura *= 0.7f;
					costumeData.durathis = (float)costumeData.dura * (float)random.NextDouble();
					costumeData.weight -= 0.3f;
					costumeData.walkspeedbonus += 0.03f;
					break;
					case 3:
					costumeData.dura *= 1.3f;
					costumeData.durathis = (float)costumeData.dura * (float)random.NextDouble();
					costumeData.weight += 0.5f;
					costumeData.price += 4;
					break;
					case 4:
					costumeData.dura = 0f;
					costumeData.durathis = 0f;
					costumeData.weight = 0.5f;
					costumeData.walkspeedbonus = 0f;
					costumeData.gunreg = 0f;
					costumeData.meleereg = 0f;
					costumeData.bioreg = 0f;
					costumeData.carrymax = 5;
					costumeData.price = 2;
					break;
					case 5:
					costumeData.dura = BaseData.CostumeData[input_index].dura;
					costumeData.durathis = BaseData.CostumeData[input_index].dura;
					costumeData.meleereg = (float)BaseData.CostumeData[input_index].meleereg * 0.01f;
					costumeData.gunreg = (float)BaseData.CostumeData[input_index].gunreg * 0.01f;
					costumeData.bioreg = (float)BaseData.CostumeData[input_index].bioreg * 0.01f;
					costumeData.price += 5;
					break;
				}
				// Costumes with hm 4 get no mods. There are four attempts with the same shrinking
				// 1-in-(n+1) gate as weapons and a roll over 70: 71-79 give mod 1 (level over 15),
				// 80-89 mod 2 (over 35), 90-95 mod 3 (over 30), 96-99 mod 4 (over 30).
				if (costumeData.hm != 4) {
					List<int> list_costumemodroll = new List<int>();
					for (int num_costumemodtry = 0; num_costumemodtry < 4; num_costumemodtry++) {
						int num_costumemodroll = random.Next(0, 100);
						if (random.Next(0, num_costumemodtry + 1) == 0 && num_costumemodroll > 70) {
							if (num_costumemodroll >= 70 && num_costumemodroll < 80) {
								if (GameData.CharDic.ContainsKey("1") && GameData.CharDic["1"].humaninfo.survivallevel > 15) {
									list_costumemodroll.Add(1);
								}
							} else if (num_costumemodroll >= 80 && num_costumemodroll < 90) {
								// Mod 2 is not rolled for a costume that already has carrymax 20,
								// since its gain would be cut off by the cap below.
								if (GameData.CharDic.ContainsKey("1") && GameData.CharDic["1"].humaninfo.survivallevel > 35 && costumeData.carrymax != 20) {
									list_costumemodroll.Add(2);
								}
							} else if (num_costumemodroll >= 90 && num_costumemodroll < 96) {
								if (GameData.CharDic.ContainsKey("1") && GameData.CharDic["1"].humaninfo.survivallevel > 30) {
									list_costumemodroll.Add(3);
								}
							} else if (num_costumemodroll >= 96 && GameData.CharDic.ContainsKey("1") && GameData.CharDic["1"].humaninfo.survivallevel > 30) {
								list_costumemodroll.Add(4);
							}
						}
					}
					if (list_costumemodroll.Count > 0) {
						List<int> list_costumemodsorted = new List<int>();
						for (int num_costumemodcandidate = 1; num_costumemodcandidate <= 4; num_costumemodcandidate++) {
							if (list_costumemodroll.Contains(num_costumemodcandidate)) {
								list_costumemodsorted.Add(num_costumemodcandidate);
							}
						}
						for (int num_costumemodpos = 0; num_costumemodpos < list_costumemodsorted.Count; num_costumemodpos++) {
							costumeData.gm.Add(list_costumemodsorted[num_costumemodpos]);
							int num_costumemodid = list_costumemodsorted[num_costumemodpos];
							switch (num_costumemodid) {
								case 1:
								costumeData.weight += 0.4f;
								break;
								case 2:
								// Adds two carry slots but clamps at 20, e.g. a base carrymax of
								// 19 ends at 20, not 21.
								costumeData.carrymax += 2;
								if (costumeData.carrymax > 20) {
									costumeData.carrymax = 20;
								}
								costumeData.weight += 0.6f;
								costumeData.price += 3;
								break;
								case 3:
								costumeData.meleereg += 0.15f;
								costumeData.weight += 0.4f;
								costumeData.price += 4;
								break;
								case 4:
								costumeData.gunreg += 0.1f;
								costumeData.weight += 0.4f;
								costumeData.price += 4;
								break;
							}
						}
					}
				}
				// Resistances are capped at 1 after mods, e.g. a rolled 0.95 plus mod 3's 0.15
				// gives 1.1, stored as 1.
				if (costumeData.meleereg > 1f) {
					costumeData.meleereg = 1f;
				}
				if (costumeData.gunreg > 1f) {
					costumeData.gunreg = 1f;
				}
				if (costumeData.bioreg > 1f) {
					costumeData.bioreg = 1f;
				}
				costumeData.time = GameData.BI.totaltime;
				itemInfo.costumeinfo = costumeData;
				break;
			}
				case 4: {
				// Copies the base fields, then fills carryitem according to type: 150 and 156 fill
				// up to size slots, 151 creates four use items from a listed set, and 162 rolls
				// random loot until ten entries exist. Every other type starts empty.
				GameData.ActiveData activeData = new GameData.ActiveData();
				activeData.index = BaseData.ActiveData[input_index].index;
				activeData.name = BaseData.ActiveData[input_index].name;
				activeData.type = BaseData.ActiveData[input_index].type;
				activeData.lowtype = BaseData.ActiveData[input_index].lowtype;
				activeData.size = BaseData.ActiveData[input_index].size;
				activeData.time = GameData.BI.totaltime;
				// subinfo gives per-slot rules: an item category and a subtype. Slots past the end
				// of subinfo roll a random category instead.
				if (activeData.type == 150 || activeData.type == 156) {
					for (int num_slotsubinfo = 0; num_slotsubinfo < BaseData.ActiveData[input_index].subinfo.Count; num_slotsubinfo++) {
						GameData.ActiveInfo activeInfo = new GameData.ActiveInfo();
						activeInfo.itemtype = BaseData.ActiveData[input_index].subinfo[num_slotsubinfo].itemtype;
						activeInfo.type = BaseData.ActiveData[input_index].subinfo[num_slotsubinfo].type;
						activeData.subinfo.Add(activeInfo);
					}
					int num_slotitemtype = 0;
					int num_slotitemindex = 0;
					int num_slotamount = 0;
					// Each slot rolls separately, and an unlucky roll leaves it empty, so the
					// object can end with fewer entries than size.
					for (int num_slotpos = 0; num_slotpos < activeData.size; num_slotpos++) {
						num_slotitemtype = 0;
						num_slotitemindex = 0;
						num_slotamount = 0;
						// Each slot uses its own Random seeded from RandomGenerator, separate from
						// the one used for the object's own fields.
						System.Random random2 = new System.Random(RandomGenerator.GetNext());
						if (activeData.subinfo.Count > num_slotpos) {
							num_slotitemtype = activeData.subinfo[num_slotpos].itemtype;
							int type = activeData.subinfo[num_slotpos].type;
							// Weapon slots: subtype 0 fills on a roll over 50, 1 over 70 and 2
							// over 80, and the subtype also filters ItemGenNum's candidates. Any
							// other subtype leaves the slot empty.
							switch (num_slotitemtype) {
								case 1:
								switch (type) {
									case 0:
									if (random2.Next(0, 100) > 50) {
										num_slotitemindex = GameData.ItemGenNum(num_slotitemtype, type);
									}
									break;
									case 1:
									if (random2.Next(0, 100) > 70) {
										num_slotitemindex = GameData.ItemGenNum(num_slotitemtype, type);
									}
									break;
									case 2:
									if (random2.Next(0, 100) > 80) {
										num_slotitemindex = GameData.ItemGenNum(num_slotitemtype, type);
									}
									break;
								}
								break;
								// Use item slots: the index is drawn on a roll over 60, and the
								// amount is rolled separately by subtype, e.g. 101 gives 1-4 above
								// a roll of 60, else 3-7. A subtype without a case keeps amount 0,
								// which leaves the slot empty below.
								case 2:
								if (random2.Next(0, 100) > 60) {
									num_slotitemindex = GameData.ItemGenNum(num_slotitemtype, type);
								}
								switch (type) {
									case 101:
									if (random2.Next(0, 100) > 60) {
										num_slotamount = random2.Next(1, 5);
									} else {
										num_slotamount = random2.Next(3, 8);
									}
									break;
									case 102:
									if (random2.Next(0, 100) > 50) {
										num_slotamount = random2.Next(0, 2);
									} else {
										num_slotamount = random2.Next(1, 3);
									}
									break;
									case 103:
									if (random2.Next(0, 100) > 50) {
										num_slotamount = 1;
									} else {
										num_slotamount = random2.Next(1, 3);
									}
									break;
									case 104:
									if (random2.Next(0, 100) > 40) {
										num_slotamount = random2.Next(2, 4);
									} else {
										num_slotamount = random2.Next(3, 7);
									}
									break;
									case 105:
									if (random2.Next(0, 100) > 20) {
										num_slotamount = 1;
									} else {
										num_slotamount = random2.Next(1, 3);
									}
									break;
									case 106:
									if (random2.Next(0, 100) > 50) {
										num_slotamount = random2.Next(1, 3);
									} else {
										num_slotamount = random2.Next(2, 5);
									}
									break;
								}
								break;
								case 3:
								// Costume slots fill on a roll over 85, about one time in seven,
								// with the rule's subtype.
								if (random2.Next(0, 100) > 85) {
									num_slotitemindex = GameData.ItemGenNum(num_slotitemtype, type);
								}
								break;
							}
						} else {
							// A slot without a rule picks category 1-3. Weapons use subtype 0,
							// which allows any weapon type, and fill on a roll over 90. Use items
							// take a random subtype and fill on a roll over 75, and costumes use
							// subtype 50 and fill on a roll over 93.
							num_slotitemtype = random2.Next(1, 4);
							int num_slottype = 0;
							switch (num_slotitemtype) {
								case 1:
								num_slottype = 0;
								switch (num_slottype) {
									case 0:
									if (random2.Next(0, 100) > 90) {
										num_slotitemindex = GameData.ItemGenNum(num_slotitemtype, num_slottype);
									}
									break;
									case 1:
									if (random2.Next(0, 100) > 92) {
										num_slotitemindex = GameData.ItemGenNum(num_slotitemtype, num_slottype);
									}
									break;
									case 2:
									if (random2.Next(0, 100) > 96) {
										num_slotitemindex = GameData.ItemGenNum(num_slotitemtype, num_slottype);
									}
									break;
								}
								break;
								case 2:
								// Redrawing until the value is not 107 keeps use item subtype 107
								// out of random rolls.
								do {
									num_slottype = random2.Next(101, 109);
								} while (num_slottype == 107);
								if (random2.Next(0, 100) > 75) {
									num_slotitemindex = GameData.ItemGenNum(num_slotitemtype, num_slottype);
								}
								switch (num_slottype) {
									case 101:
									if (random2.Next(0, 100) > 65) {
										num_slotamount = random2.Next(0, 4);
									} else {
										num_slotamount = random2.Next(2, 6);
									}
									break;
									case 102:
									if (random2.Next(0, 100) > 25) {
										num_slotamount = random2.Next(0, 2);
									} else {
										num_slotamount = random2.Next(1, 3);
									}
									break;
									case 103:
									if (random2.Next(0, 100) > 60) {
										num_slotamount = 0;
									} else {
										num_slotamount = random2.Next(1, 3);
									}
									break;
									case 104:
									if (random2.Next(0, 100) > 60) {
										num_slotamount = random2.Next(0, 2);
									} else {
										num_slotamount = random2.Next(1, 4);
									}
									break;
									case 105:
									if (random2.Next(0, 100) > 50) {
										num_slotamount = 0;
									} else {
										num_slotamount = random2.Next(0, 3);
									}
									break;
									case 106:
									if (random2.Next(0, 100) > 60) {
										num_slotamount = random2.Next(0, 2);
									} else {
										num_slotamount = random2.Next(1, 4);
									}
									break;
									case 108:
									if (random2.Next(0, 100) > 60) {
										num_slotamount = random2.Next(0, 2);
									} else {
										num_slotamount = random2.Next(1, 3);
									}
									break;
								}
								// An amount of 0 cancels the item, so a slot can draw an index yet
								// stay empty.
								if (num_slotamount == 0) {
									num_slotitemindex = 0;
								}
								break;
								case 3:
								num_slottype = 50;
								if (random2.Next(0, 100) > 93) {
									num_slotitemindex = GameData.ItemGenNum(num_slotitemtype, num_slottype);
								}
								break;
							}
						}
						string text_slotitemkey = string.Empty;
						if (num_slotitemindex != 0) {
							// Weapons and costumes are created with amount 1. The nested NewItem
							// call registers each content item in ItemDic before this object
							// itself is registered at the end.
							if (num_slotitemtype == 1 || num_slotitemtype == 3) {
								text_slotitemkey = GameData.NewItem(num_slotitemtype, input_pos2, input_pos2, num_slotitemindex, 1);
							} else if (num_slotitemtype == 2 && num_slotamount != 0) {
								// Before a new use item stack is made, the amount goes into any
								// stack of the same use item already in this object. If the whole
								// amount fits into one such stack it is added there, set to 0, and
								// no new stack is created.
								for (int num_slotcarrypos = 0; num_slotcarrypos < activeData.carryitem.Count; num_slotcarrypos++) {
									if (GameData.ItemDic[activeData.carryitem[num_slotcarrypos]].itemtype == num_slotitemtype && GameData.ItemDic[activeData.carryitem[num_slotcarrypos]].useiteminfo.index == num_slotitemindex) {
										if (GameData.ItemDic[activeData.carryitem[num_slotcarrypos]].useiteminfo.maxcount >= GameData.ItemDic[activeData.carryitem[num_slotcarrypos]].useiteminfo.amount + num_slotamount) {
											GameData.ItemInfo itemInfo2 = GameData.ItemDic[activeData.carryitem[num_slotcarrypos]];
											itemInfo2.useiteminfo.amount += num_slotamount;
											num_slotamount = 0;
											break;
										}
										int num_slotoverflow = num_slotamount + GameData.ItemDic[activeData.carryitem[num_slotcarrypos]].useiteminfo.amount - GameData.ItemDic[activeData.carryitem[num_slotcarrypos]].useiteminfo.maxcount;
										GameData.ItemDic[activeData.carryitem[num_slotcarrypos]].useiteminfo.amount = GameData.ItemDic[activeData.carryitem[num_slotcarrypos]].useiteminfo.maxcount;
										num_slotamount -= num_slotoverflow;
									}
								}
								// Any amount still above zero becomes a new stack of its own.
								if (num_slotamount > 0) {
									text_slotitemkey = GameData.NewItem(num_slotitemtype, input_pos2, input_pos2, num_slotitemindex, num_slotamount);
								}
							}
						}
						// Comparing with text_itemkey keeps the container's own key out of its
						// contents.
						if (text_slotitemkey != string.Empty && text_slotitemkey != text_itemkey) {
							activeData.carryitem.Add(text_slotitemkey);
						}
					}
				} else if (activeData.type == 151) {
					for (int num_picksubinfo = 0; num_picksubinfo < BaseData.ActiveData[input_index].subinfo.Count; num_picksubinfo++) {
						GameData.ActiveInfo activeInfo2 = new GameData.ActiveInfo();
						activeInfo2.index = BaseData.ActiveData[input_index].subinfo[num_picksubinfo].index;
						activeData.subinfo.Add(activeInfo2);
					}
					System.Random random3 = new System.Random(RandomGenerator.GetNext());
					List<int> list_subinfoindex = new List<int>();
					for (int num_subinfoindexpos = 0; num_subinfoindexpos < activeData.subinfo.Count; num_subinfoindexpos++) {
						list_subinfoindex.Add(activeData.subinfo[num_subinfoindexpos].index);
					}
					List<int> list_pickedindex = new List<int>();
					// The four indexes are drawn with replacement, so one index can appear more
					// than once. subinfo must be non-empty: Next(0, 0) returns 0, and index 0 of
					// an empty list throws.
					for (int num_pick = 0; num_pick < 4; num_pick++) {
						list_pickedindex.Add(activeData.subinfo[random3.Next(0, activeData.subinfo.Count)].index);
					}
					int num_pickedpos = 0;
					// The loop runs until carryitem holds four keys. num_pickedpos advances only
					// when a key comes back, so an empty result leaves the position unchanged and
					// the same index is tried again.
					do {
						int num_pickamount = 0;
						int num_amountroll = random3.Next(0, 100);
						if (num_amountroll > 15 && num_amountroll <= 50) {
							num_pickamount = 1;
						} else if (num_amountroll > 50 && num_amountroll <= 80) {
							num_pickamount = 2;
						} else if (num_amountroll > 80 && num_amountroll <= 95) {
							num_pickamount = 3;
						} else if (num_amountroll > 95) {
							num_pickamount = 4;
						}
						string text_pickeditemkey = GameData.NewItem(2, input_pos2, input_pos2, list_pickedindex[num_pickedpos], num_pickamount);
						if (text_pickeditemkey != string.Empty && text_pickeditemkey != text_itemkey) {
							num_pickedpos++;
							activeData.carryitem.Add(text_pickeditemkey);
						}
					} while (activeData.carryitem.Count <= 3);
				} else if (activeData.type == 162) {
					do {
						System.Random random4 = new System.Random(RandomGenerator.GetNext());
						int num_fillitemindex = 0;
						int num_fillitemtype = 0;
						int num_filltype = 0;
						int num_fillamount = 0;
						// The category draw favours use items: a first roll of 1 or 3 is rerolled,
						// and a 1 after that is rerolled again. That gives use items 17 in 27,
						// costumes 8 in 27 and weapons 2 in 27.
						num_fillitemtype = random4.Next(1, 4);
						if (num_fillitemtype != 2) {
							num_fillitemtype = random4.Next(1, 4);
						}
						if (num_fillitemtype == 1) {
							num_fillitemtype = random4.Next(1, 4);
						}
						// Weapons fill on a roll over 92 with subtype 0, use items on a roll over
						// 75 with a random subtype other than 107, and costumes on a roll over 94
						// with subtype 50. A pass that fills nothing just leads to another pass.
						switch (num_fillitemtype) {
							case 1:
							num_filltype = 0;
							switch (num_filltype) {
								case 0:
								if (random4.Next(0, 100) > 92) {
									num_fillitemindex = GameData.ItemGenNum(num_fillitemtype, num_filltype);
								}
								break;
								case 1:
								if (random4.Next(0, 100) > 90) {
									num_fillitemindex = GameData.ItemGenNum(num_fillitemtype, num_filltype);
								}
								break;
								case 2:
								if (random4.Next(0, 100) > 94) {
									num_fillitemindex = GameData.ItemGenNum(num_fillitemtype, num_filltype);
								}
								break;
							}
							break;
							case 2:
							do {
								num_filltype = random4.Next(101, 109);
							} while (num_filltype == 107);
							if (random4.Next(0, 100) > 75) {
								num_fillitemindex = GameData.ItemGenNum(num_fillitemtype, num_filltype);
							}
							switch (num_filltype) {
								case 101:
								if (random4.Next(0, 100) > 65) {
									num_fillamount = random4.Next(1, 4);
								} else {
									num_fillamount = random4.Next(2, 6);
								}
								break;
								case 102:
								if (random4.Next(0, 100) > 25) {
									num_fillamount = random4.Next(0, 2);
								} else {
									num_fillamount = random4.Next(1, 3);
								}
								break;
								case 103:
								if (random4.Next(0, 100) > 60) {
									num_fillamount = 1;
								} else {
									num_fillamount = random4.Next(1, 3);
								}
								break;
								case 104:
								if (random4.Next(0, 100) > 60) {
									num_fillamount = random4.Next(0, 2);
								} else {
									num_fillamount = random4.Next(1, 4);
								}
								break;
								case 105:
								if (random4.Next(0, 100) > 50) {
									num_fillamount = 0;
								} else {
									num_fillamount = random4.Next(0, 3);
								}
								break;
								case 106:
								if (random4.Next(0, 100) > 60) {
									num_fillamount = random4.Next(0, 2);
								} else {
									num_fillamount = random4.Next(1, 4);
								}
								break;
								case 108:
								if (random4.Next(0, 100) > 60) {
									num_fillamount = random4.Next(0, 2);
								} else {
									num_fillamount = random4.Next(1, 3);
								}
								break;
							}
							if (num_fillamount == 0) {
								num_fillitemindex = 0;
							}
							break;
							case 3:
							num_filltype = 50;
							if (random4.Next(0, 100) > 94) {
								num_fillitemindex = GameData.ItemGenNum(num_fillitemtype, num_filltype);
							}
							break;
						}
						string text_fillitemkey = string.Empty;
						if (num_fillitemindex != 0) {
							if (num_fillitemtype == 1 || num_fillitemtype == 3) {
								text_fillitemkey = GameData.NewItem(num_fillitemtype, input_pos2, input_pos2, num_fillitemindex, 1);
							} else if (num_fillitemtype == 2 && num_fillamount != 0) {
								for (int num_fillcarrypos = 0; num_fillcarrypos < activeData.carryitem.Count; num_fillcarrypos++) {
									if (GameData.ItemDic[activeData.carryitem[num_fillcarrypos]].itemtype == num_fillitemtype && GameData.ItemDic[activeData.carryitem[num_fillcarrypos]].useiteminfo.index == num_fillitemindex) {
										if (GameData.ItemDic[activeData.carryitem[num_fillcarrypos]].useiteminfo.maxcount >= GameData.ItemDic[activeData.carryitem[num_fillcarrypos]].useiteminfo.amount + num_fillamount) {
											GameData.ItemInfo itemInfo3 = GameData.ItemDic[activeData.carryitem[num_fillcarrypos]];
											itemInfo3.useiteminfo.amount += num_fillamount;
											num_fillamount = 0;
											break;
										}
										int num_filloverflow = num_fillamount + GameData.ItemDic[activeData.carryitem[num_fillcarrypos]].useiteminfo.amount - GameData.ItemDic[activeData.carryitem[num_fillcarrypos]].useiteminfo.maxcount;
										GameData.ItemDic[activeData.carryitem[num_fillcarrypos]].useiteminfo.amount = GameData.ItemDic[activeData.carryitem[num_fillcarrypos]].useiteminfo.maxcount;
										num_fillamount -= num_filloverflow;
									}
								}
								if (num_fillamount > 0) {
									text_fillitemkey = GameData.NewItem(num_fillitemtype, input_pos2, input_pos2, num_fillitemindex, num_fillamount);
								}
							}
						}
						if (text_fillitemkey != string.Empty && text_fillitemkey != text_itemkey) {
							activeData.carryitem.Add(text_fillitemkey);
						}
					} while (activeData.carryitem.Count <= 9);
				}
				itemInfo.activeinfo = activeData;
				break;
			}
				case 5: {
				// Doors store input_index as their type and, for nonzero types, link to a building
				// record in BuildingDic through building_conect. input_amount selects that
				// building.
				GameData.DoorData doorData = new GameData.DoorData();
				doorData.type = input_index;
				// Type 0 doors get no building, and building_conect keeps its default null.
				if (input_index != 0) {
					string key;
					// The key is only checked against BuildingDic; nothing is stored under it
					// until the switch below, and when num_doorbuilding ends as 0 nothing is
					// stored at all.
					do {
						num_keyroll = new System.Random(RandomGenerator.GetNext()).Next(100000000, 1000000000);
						key = num_keyroll.ToString();
					} while (GameData.BuildingDic.ContainsKey(key.ToString()));
					doorData.building_conect = key;
					int num_doorbuilding = 0;
					int num_buildingrot = 0;
					string input_code = string.Empty;
					// Door types 1 and 3 to 9 use input_amount directly as the building number.
					// Type 2 treats it as a lowtype and picks a random matching building.
					switch (input_index) {
						case 1:
						case 3:
						case 4:
						case 5:
						case 7:
						case 8:
						case 9:
						num_doorbuilding = input_amount;
						break;
						case 2: {
						// Candidates are BuildingList entries of type 2 whose lowtype equals
						// input_amount, taken in BuildingIndexList order. With no candidates,
						// num_doorbuilding stays 0 and no building record is made.
						List<int> list_buildingcandidate = new List<int>();
						int num_buildingcandidate = 0;
						for (int num_buildingindexpos = 0; num_buildingindexpos < BaseData.BuildingIndexList.Count; num_buildingindexpos++) {
							num_buildingcandidate = BaseData.BuildingIndexList[num_buildingindexpos];
							if (BaseData.BuildingList[num_buildingcandidate].type == input_index && BaseData.BuildingList[num_buildingcandidate].lowtype == input_amount) {
								list_buildingcandidate.Add(num_buildingcandidate);
							}
						}
						if (list_buildingcandidate.Count > 0) {
							// Up to 20 draws pick a candidate and a rotation 0-3, then stop at the
							// first code not yet in MBOpen; e.g. building 7 with rotation 1 gives
							// "BIN0071". After 20 misses the last draw is kept even though its
							// code is already open.
							for (int num_buildingtry = 0; num_buildingtry < 20; num_buildingtry++) {
								System.Random random5 = new System.Random(RandomGenerator.GetNext());
								num_doorbuilding = list_buildingcandidate[random5.Next(0, list_buildingcandidate.Count)];
								random5 = new System.Random(RandomGenerator.GetNext());
								num_buildingrot = random5.Next(0, 4);
								input_code = "BIN" + num_doorbuilding.ToString("000") + num_buildingrot.ToString();
								if (!GameData.MBOpen.ContainsKey(input_code)) {
									break;
								}
							}
						}
						break;
					}
						case 6:
						num_doorbuilding = input_amount;
						break;
					}
					// num_doorbuilding 0 creates no building record. 1001 and 1002 are fixed
					// records with no base table entry. Anything else is looked up in BuildingList
					// and its code is marked as opened in MBOpen.
					switch (num_doorbuilding) {
						case 0:
						break;
						case 1001: {
						GameData.BuildingInfo buildingInfo = new GameData.BuildingInfo();
						buildingInfo.index = 1001;
						buildingInfo.type = 6;
						buildingInfo.lowtype = 1001;
						GameData.BuildingDic[key] = buildingInfo;
						break;
					}
						case 1002: {
						GameData.BuildingInfo buildingInfo2 = new GameData.BuildingInfo();
						buildingInfo2.index = 1002;
						buildingInfo2.type = 6;
						buildingInfo2.lowtype = 1002;
						GameData.BuildingDic[key] = buildingInfo2;
						break;
					}
						default: {
						GameData.BuildingInfo buildingInfo3 = new GameData.BuildingInfo();
						// Only door type 2 rolls a rotation; the other types store 0.
						buildingInfo3.firstin = 0;
						buildingInfo3.index = BaseData.BuildingList[num_doorbuilding].index;
						buildingInfo3.type = BaseData.BuildingList[num_doorbuilding].type;
						buildingInfo3.lowtype = BaseData.BuildingList[num_doorbuilding].lowtype;
						buildingInfo3.rot = num_buildingrot;
						GameData.BuildingDic[key] = buildingInfo3;
						input_code = "BIN" + num_doorbuilding.ToString("000") + num_buildingrot.ToString();
						GameData.MBOpen[input_code] = 1;
						break;
					}
					}
				}
				// Every door is stored as an item, including type 0 doors that only carry their
				// type.
				itemInfo.doorinfo = doorData;
				break;
			}
				case 6: {
				GameData.JournalData journalData = new GameData.JournalData();
				// Packs both inputs into one number, index*1000 + amount, e.g. 12 and 3 give
				// 12003; the two parts only separate cleanly while amount stays between 0 and 999.
				journalData.num = input_index * 1000 + input_amount;
				itemInfo.journalinfo = journalData;
				break;
			}
				case 7: {
				GameData.SubwayData subwayData = new GameData.SubwayData();
				// Subway entries store both inputs unchanged, input_amount as openclose.
				subwayData.index = input_index;
				subwayData.openclose = input_amount;
				itemInfo.subwayinfo = subwayData;
				break;
			}
			}
			// Registration comes last, after any contents were created. Dictionary.Add throws when
			// the key is already present, and an empty key means nothing is stored.
			if (text_itemkey != string.Empty) {
				GameData.ItemDic.Add(text_itemkey, itemInfo);
			}
			return text_itemkey;
		}

		/// <summary>
		/// Adds at most one new item to the active object num_item, which must exist in ItemDic
		/// with activeinfo set. One roll picks a subinfo rule or a random category, a second
		/// decides whether an item appears, and use items merge into matching stacks first.
		/// </summary>
		public static void AddItemGen(string num_item) {
			GameData.Vector3Save input_pos = new GameData.Vector3Save();
			int num_genitemtype = 0;
			int num_genitemindex = 0;
			int num_genamount = 0;
			System.Random random = new System.Random(RandomGenerator.GetNext());
			int count = GameData.ItemDic[num_item].activeinfo.subinfo.Count;
			bool ok_randomcategory = true;
			// A coin flip (Next(0, 2) == 0) chooses a random subinfo rule, and only when subinfo
			// has entries; otherwise a random category is used.
			if (count > 0 && random.Next(0, 2) == 0) {
				ok_randomcategory = false;
			}
			if (!ok_randomcategory) {
				int num_subinfopick = random.Next(0, count);
				num_genitemtype = GameData.ItemDic[num_item].activeinfo.subinfo[num_subinfopick].itemtype;
				int num_subinfotype = GameData.ItemDic[num_item].activeinfo.subinfo[num_subinfopick].type;
				// For weapon rules the subtype is set to 0, so any weapon type can appear and the
				// roll must exceed 70.
				switch (num_genitemtype) {
					case 1:
					num_subinfotype = 0;
					switch (num_subinfotype) {
						case 0:
						if (random.Next(0, 100) > 70) {
							num_genitemindex = GameData.ItemGenNum(num_genitemtype, num_subinfotype);
						}
						break;
						case 1:
						if (random.Next(0, 100) > 80) {
							num_genitemindex = GameData.ItemGenNum(num_genitemtype, num_subinfotype);
						}
						break;
						case 2:
						if (random.Next(0, 100) > 90) {
							num_genitemindex = GameData.ItemGenNum(num_genitemtype, num_subinfotype);
						}
						break;
					}
					break;
					case 2:
					// Use item rules: the index is drawn on a roll over 50, and the amount depends
					// on the subtype, e.g. 101 gives 1-4 on a roll over 30, else 2-5. A subtype
					// without a case keeps amount 0, and nothing is created.
					if (random.Next(0, 100) > 50) {
						num_genitemindex = GameData.ItemGenNum(num_genitemtype, num_subinfotype);
					}
					switch (num_subinfotype) {
						case 101:
						if (random.Next(0, 100) > 30) {
							num_genamount = random.Next(1, 5);
						} else {
							num_genamount = random.Next(2, 6);
						}
						break;
						case 102:
						if (random.Next(0, 100) > 50) {
							num_genamount = random.Next(0, 2);
						} else {
							num_genamount = random.Next(1, 3);
						}
						break;
						case 103:
						if (random.Next(0, 100) > 40) {
							num_genamount = 1;
						} else {
							num_genamount = random.Next(1, 3);
						}
						break;
						case 104:
						if (random.Next(0, 100) > 40) {
							num_genamount = random.Next(1, 3);
						} else {
							num_genamount = random.Next(2, 5);
						}
						break;
						case 105:
						if (random.Next(0, 100) > 35) {
							num_genamount = 1;
						} else {
							num_genamount = random.Next(1, 3);
						}
						break;
						case 106:
						if (random.Next(0, 100) > 30) {
							num_genamount = random.Next(1, 3);
						} else {
							num_genamount = random.Next(2, 5);
						}
						break;
					}
					break;
					case 3:
					// Costume rules keep their own subtype and need a roll over 92.
					if (random.Next(0, 100) > 92) {
						num_genitemindex = GameData.ItemGenNum(num_genitemtype, num_subinfotype);
					}
					break;
				}
			} else {
				// The random category is 1-4, and category 4 has no case, so a quarter of these
				// calls create nothing. Weapons need over 90, use items over 80, and costumes over
				// 94 with subtype 50.
				num_genitemtype = random.Next(1, 5);
				int num_randomtype = 0;
				switch (num_genitemtype) {
					case 1:
					num_randomtype = 0;
					switch (num_randomtype) {
						case 0:
						if (random.Next(0, 100) > 90) {
							num_genitemindex = GameData.ItemGenNum(num_genitemtype, num_randomtype);
						}
						break;
						case 1:
						if (random.Next(0, 100) > 94) {
							num_genitemindex = GameData.ItemGenNum(num_genitemtype, num_randomtype);
						}
						break;
						case 2:
						if (random.Next(0, 100) > 96) {
							num_genitemindex = GameData.ItemGenNum(num_genitemtype, num_randomtype);
						}
						break;
					}
					break;
					case 2:
					do {
						num_randomtype = random.Next(101, 109);
					} while (num_randomtype == 107);
					if (random.Next(0, 100) > 80) {
						num_genitemindex = GameData.ItemGenNum(num_genitemtype, num_randomtype);
					}
					switch (num_randomtype) {
						case 101:
						if (random.Next(0, 100) > 50) {
							num_genamount = random.Next(0, 4);
						} else {
							num_genamount = random.Next(2, 6);
						}
						break;
						case 102:
						if (random.Next(0, 100) > 25) {
							num_genamount = random.Next(0, 2);
						} else {
							num_genamount = random.Next(1, 3);
						}
						break;
						case 103:
						if (random.Next(0, 100) > 60) {
							num_genamount = 0;
						} else {
							num_genamount = random.Next(1, 3);
						}
						break;
						case 104:
						if (random.Next(0, 100) > 60) {
							num_genamount = random.Next(0, 2);
						} else {
							num_genamount = random.Next(1, 4);
						}
						break;
						case 105:
						if (random.Next(0, 100) > 35) {
							num_genamount = 0;
						} else {
							num_genamount = random.Next(0, 3);
						}
						break;
						case 106:
						if (random.Next(0, 100) > 25) {
							num_genamount = random.Next(0, 2);
						} else {
							num_genamount = random.Next(1, 4);
						}
						break;
						case 108:
						if (random.Next(0, 100) > 25) {
							num_genamount = random.Next(0, 2);
						} else {
							num_genamount = random.Next(1, 3);
						}
						break;
					}
					if (num_genamount == 0) {
						num_genitemindex = 0;
					}
					break;
					case 3:
					num_randomtype = 50;
					if (random.Next(0, 100) > 94) {
						num_genitemindex = GameData.ItemGenNum(num_genitemtype, num_randomtype);
					}
					break;
				}
			}
			string text_genitemkey = string.Empty;
			// Weapons and costumes are created with amount 1; use items first try the stacks
			// already held by the object.
			if (num_genitemindex != 0) {
				if (num_genitemtype == 1 || num_genitemtype == 3) {
					text_genitemkey = GameData.NewItem(num_genitemtype, input_pos, input_pos, num_genitemindex, 1);
				} else if (num_genitemtype == 2 && num_genamount != 0) {
					// ok_newstack turns false only when the whole amount fits into one existing
					// stack; after a partial fill a new stack is still created.
					bool ok_newstack = true;
					for (int i = 0; i < GameData.ItemDic[num_item].activeinfo.carryitem.Count; i++) {
						if (GameData.ItemDic[GameData.ItemDic[num_item].activeinfo.carryitem[i]].itemtype == num_genitemtype && GameData.ItemDic[GameData.ItemDic[num_item].activeinfo.carryitem[i]].useiteminfo.index == num_genitemindex) {
							if (GameData.ItemDic[GameData.ItemDic[num_item].activeinfo.carryitem[i]].useiteminfo.maxcount >= GameData.ItemDic[GameData.ItemDic[num_item].activeinfo.carryitem[i]].useiteminfo.amount + num_genamount) {
								GameData.ItemInfo itemInfo = GameData.ItemDic[GameData.ItemDic[num_item].activeinfo.carryitem[i]];
								itemInfo.useiteminfo.amount += num_genamount;
								ok_newstack = false;
								break;
							}
							int num_genoverflow = num_genamount - (GameData.ItemDic[GameData.ItemDic[num_item].activeinfo.carryitem[i]].useiteminfo.maxcount - GameData.ItemDic[GameData.ItemDic[num_item].activeinfo.carryitem[i]].useiteminfo.amount);
							GameData.ItemDic[GameData.ItemDic[num_item].activeinfo.carryitem[i]].useiteminfo.amount = GameData.ItemDic[GameData.ItemDic[num_item].activeinfo.carryitem[i]].useiteminfo.maxcount;
							num_genamount -= num_genoverflow;
						}
					}
					if (ok_newstack) {
						text_genitemkey = GameData.NewItem(num_genitemtype, input_pos, input_pos, num_genitemindex, num_genamount);
					}
				}
			}
			// The new key is added unless it is empty or equals the object's own key.
			if (text_genitemkey != string.Empty && text_genitemkey != num_item) {
				GameData.ItemDic[num_item].activeinfo.carryitem.Add(text_genitemkey);
			}
		}

		/// <summary>
		/// Removes only the ItemDic entry; carryitem lists, weapon and quick slots, and map lists
		/// that still hold the key have to be cleared separately.
		/// </summary>
		public static void RemoveItem(string num_item) {
			GameData.ItemDic.Remove(num_item);
		}

		/// <summary>
		/// Picks a BaseData row number for category 1 (weapon), 2 (use item) or 3 (costume) by
		/// weighted random choice. input_type filters on the row's type, and for weapons 0 accepts
		/// every type. Returns 0 for other categories or when no row qualifies.
		/// </summary>
		public static int ItemGenNum(int input_gentype, int input_type) {
			int result = 0;
			int num_subtype = input_type;
			List<int> list_candidate = new List<int>();
			int num_dctotal = 0;
			int num_roll = 0;
			int num_runningdc = 0;
			System.Random random = new System.Random(RandomGenerator.GetNext());
			switch (input_gentype) {
				case 1: {
				// Rows are read by position 1..Count, so the tables are assumed to be numbered
				// from 1 without gaps.
				for (int i = 1; i <= BaseData.WeaponData.Count; i++) {
					if (num_subtype == 0) {
						// Rows whose pro is not 0 are eligible only once MissionList contains
						// "501022".
						if (BaseData.WeaponData[i].pro == 0) {
							list_candidate.Add(i);
						} else if (GameData.MissionList.ContainsKey("501022")) {
							list_candidate.Add(i);
						}
					} else if (BaseData.WeaponData[i].type == num_subtype) {
						if (BaseData.WeaponData[i].pro == 0) {
							list_candidate.Add(i);
						} else if (GameData.MissionList.ContainsKey("501022")) {
							list_candidate.Add(i);
						}
					}
				}
				// Weighted draw: the dc values are summed, a roll from 1 to the total is taken,
				// and the first candidate whose running sum reaches the roll wins. E.g. dc 5, 3
				// and 2 give total 10; a roll of 7 passes the first (5) and is reached at the
				// second (8). A row with dc 0 never wins. With no candidates, Next(0, 0) returns 0
				// and the result stays 0.
				for (int j = 0; j < list_candidate.Count; j++) {
					num_dctotal += BaseData.WeaponData[list_candidate[j]].dc;
				}
				num_roll = random.Next(0, num_dctotal) + 1;
				num_runningdc = 0;
				for (int k = 0; k < list_candidate.Count; k++) {
					num_runningdc += BaseData.WeaponData[list_candidate[k]].dc;
					if (num_roll <= num_runningdc) {
						result = list_candidate[k];
						break;
					}
				}
				break;
			}
				case 2: {
				for (int l = 1; l <= BaseData.UseItemData.Count; l++) {
					// Use items have no pro check, filter on exact type, and never include index
					// 35.
					if (BaseData.UseItemData[l].type == num_subtype && BaseData.UseItemData[l].index != 35) {
						list_candidate.Add(l);
					}
				}
				for (int m = 0; m < list_candidate.Count; m++) {
					num_dctotal += BaseData.UseItemData[list_candidate[m]].dc;
				}
				num_roll = random.Next(0, num_dctotal) + 1;
				num_runningdc = 0;
				for (int n = 0; n < list_candidate.Count; n++) {
					num_runningdc += BaseData.UseItemData[list_candidate[n]].dc;
					if (num_roll <= num_runningdc) {
						result = list_candidate[n];
						break;
					}
				}
				break;
			}
				case 3: {
				// Costumes filter on exact type, with no wildcard for 0, and follow the same pro
				// rule as weapons.
				for (int num_costumeindex = 1; num_costumeindex <= BaseData.CostumeData.Count; num_costumeindex++) {
					if (BaseData.CostumeData[num_costumeindex].type == num_subtype) {
						if (BaseData.CostumeData[num_costumeindex].pro == 0) {
							list_candidate.Add(num_costumeindex);
						} else if (GameData.MissionList.ContainsKey("501022")) {
							list_candidate.Add(num_costumeindex);
						}
					}
				}
				for (int num6 = 0; num6 < list_candidate.Count; num6++) {
					num_dctotal += BaseData.CostumeData[list_candidate[num6]].dc;
				}
				num_roll = random.Next(0, num_dctotal) + 1;
				num_runningdc = 0;
				for (int num7 = 0; num7 < list_candidate.Count; num7++) {
					num_runningdc += BaseData.CostumeData[list_candidate[num7]].dc;
					if (num_roll <= num_runningdc) {
						result = list_candidate[num7];
						break;
					}
				}
				break;
			}
			}
			return result;
		}

		/// <summary>
		/// Removes the first occurrence of num_carryitem from the object's carryitem list; the
		/// ItemDic entry stays. If the key is absent, index stays 0 and RemoveAt(0) takes the first
		/// entry; with an empty list it throws.
		/// </summary>
		public static void BoxLeave(string num_item, string num_carryitem) {
			int index = 0;
			for (int i = 0; i < GameData.ItemDic[num_item].activeinfo.carryitem.Count; i++) {
				if (GameData.ItemDic[num_item].activeinfo.carryitem[i] == num_carryitem) {
					index = i;
					break;
				}
			}
			GameData.ItemDic[num_item].activeinfo.carryitem.RemoveAt(index);
		}

		/// <summary>
		/// Puts num_carryitem into the active object num_item. A use item is first poured into
		/// stacks inside that match its type and lowtype, and if fully absorbed its ItemDic entry
		/// is deleted and the method ends. Whatever remains is added, split into maxcount stacks
		/// while free slots last.
		/// </summary>
		public static void BoxIn(string num_item, string num_carryitem) {
			GameData.Vector3Save input_pos = new GameData.Vector3Save();
			if (GameData.ItemDic[num_carryitem].itemtype == 2) {
				List<string> list_samestack = new List<string>();
				for (int i = 0; i < GameData.ItemDic[num_item].activeinfo.carryitem.Count; i++) {
					// Stacks match on use item type and lowtype, not on index.
					if (GameData.ItemDic[GameData.ItemDic[num_item].activeinfo.carryitem[i]].itemtype == 2 && GameData.ItemDic[GameData.ItemDic[num_item].activeinfo.carryitem[i]].useiteminfo.type == GameData.ItemDic[num_carryitem].useiteminfo.type && GameData.ItemDic[GameData.ItemDic[num_item].activeinfo.carryitem[i]].useiteminfo.lowtype == GameData.ItemDic[num_carryitem].useiteminfo.lowtype) {
						list_samestack.Add(GameData.ItemDic[num_item].activeinfo.carryitem[i]);
					}
				}
				if (list_samestack.Count > 0) {
					for (int j = 0; j < list_samestack.Count; j++) {
						// For each matching stack with room: if the room takes everything, the
						// amounts merge and the incoming entry is deleted; otherwise the stack is
						// filled and the incoming amount shrinks by the room. E.g. room 4 with 10
						// incoming fills that stack and leaves 6 for the next one.
						if (GameData.ItemDic[list_samestack[j]].useiteminfo.amount < GameData.ItemDic[list_samestack[j]].useiteminfo.maxcount) {
							int num_room = GameData.ItemDic[list_samestack[j]].useiteminfo.maxcount - GameData.ItemDic[list_samestack[j]].useiteminfo.amount;
							if (num_room >= GameData.ItemDic[num_carryitem].useiteminfo.amount) {
								GameData.ItemInfo itemInfo = GameData.ItemDic[list_samestack[j]];
								itemInfo.useiteminfo.amount += GameData.ItemDic[num_carryitem].useiteminfo.amount;
								GameData.ItemDic.Remove(num_carryitem);
								break;
							} else {
								GameData.ItemDic[list_samestack[j]].useiteminfo.amount = GameData.ItemDic[list_samestack[j]].useiteminfo.maxcount;
								GameData.ItemInfo itemInfo2 = GameData.ItemDic[num_carryitem];
								itemInfo2.useiteminfo.amount -= num_room;
							}
						}
					}
				}
			}
			// The incoming key still exists if it was not a use item or was not fully merged.
			if (GameData.ItemDic.ContainsKey(num_carryitem)) {
				if (GameData.ItemDic[num_carryitem].itemtype == 2) {
					int num_usedslot = 0;
					for (int k = 0; k < GameData.ItemDic[num_item].activeinfo.carryitem.Count; k++) {
						string key = GameData.ItemDic[num_item].activeinfo.carryitem[k];
						// In this switch, continue skips to the next entry; only case 3 breaks out
						// and reaches the costume addition after the switch.
						switch (GameData.ItemDic[key].itemtype) {
							case 1:
							if (GameData.ItemDic[key].weaponinfo.type == 1 || GameData.ItemDic[key].weaponinfo.type == 2) {
								num_usedslot += GameData.ItemDic[key].weaponinfo.inven;
								continue;
							}
							continue;
							case 2:
							num_usedslot += GameData.ItemDic[key].useiteminfo.inven;
							continue;
							case 3:
							break;
							default:
							continue;
						}
						num_usedslot += GameData.ItemDic[key].costumeinfo.inven;
					}
					// num_usedslot counts the slots in use. Weapons count only for weapon types 1
					// and 2, use items count their inven, and costumes count their inven.
					if (num_usedslot >= GameData.ItemDic[num_item].activeinfo.size) {
						// An object already at or above its size still takes the item whole,
						// without splitting.
						GameData.ItemDic[num_item].activeinfo.carryitem.Add(num_carryitem);
					} else {
						// With free slots, an oversized stack is cut into new full stacks, each
						// counted as one slot, until the rest fits or slots run out; the rest is
						// then added anyway. E.g. 25 units, maxcount 10 and two free slots: two
						// stacks of 10 are split off and the original, now 5, is added too.
						do {
							if (GameData.ItemDic[num_carryitem].useiteminfo.amount > GameData.ItemDic[num_carryitem].useiteminfo.maxcount) {
								string num_splitstack = GameData.NewItem(2, input_pos, input_pos, GameData.ItemDic[num_carryitem].useiteminfo.index, GameData.ItemDic[num_carryitem].useiteminfo.maxcount);
								GameData.ItemDic[num_item].activeinfo.carryitem.Add(num_splitstack);
								GameData.ItemInfo itemInfo3 = GameData.ItemDic[num_carryitem];
								itemInfo3.useiteminfo.amount -= GameData.ItemDic[num_carryitem].useiteminfo.maxcount;
								num_usedslot++;
							} else {
								GameData.ItemDic[num_item].activeinfo.carryitem.Add(num_carryitem);
								return;
							}
						} while (num_usedslot < GameData.ItemDic[num_item].activeinfo.size);
						GameData.ItemDic[num_item].activeinfo.carryitem.Add(num_carryitem);
					}
				} else {
					// Weapons, costumes and other categories are added without any slot check.
					GameData.ItemDic[num_item].activeinfo.carryitem.Add(num_carryitem);
				}
			}
		}

		/// <summary>
		/// Compacts the use item stacks inside an active object: each stack takes units from later
		/// stacks of the same index, and stacks left at 0 or below are deleted from both carryitem
		/// and ItemDic.
		/// </summary>
		public static void BoxArrayItem(string num_itembox) {
			List<string> list_useitem = new List<string>();
			for (int i = 0; i < GameData.ItemDic[num_itembox].activeinfo.carryitem.Count; i++) {
				if (GameData.ItemDic[GameData.ItemDic[num_itembox].activeinfo.carryitem[i]].itemtype == 2) {
					list_useitem.Add(GameData.ItemDic[num_itembox].activeinfo.carryitem[i]);
				}
			}
			for (int j = 0; j < list_useitem.Count; j++) {
				string key = list_useitem[j];
				// Stacks are compared pairwise in list order, so earlier stacks fill first. E.g.
				// stacks of 7 and 6 with maxcount 10: the room of 3 is less than 6, so they become
				// 10 and 3.
				for (int k = j + 1; k < list_useitem.Count; k++) {
					if (GameData.ItemDic[key].useiteminfo.index == GameData.ItemDic[list_useitem[k]].useiteminfo.index && GameData.ItemDic[key].useiteminfo.amount < GameData.ItemDic[key].useiteminfo.maxcount) {
						int num_room = GameData.ItemDic[key].useiteminfo.maxcount - GameData.ItemDic[key].useiteminfo.amount;
						if (num_room < GameData.ItemDic[list_useitem[k]].useiteminfo.amount) {
							GameData.ItemDic[key].useiteminfo.amount = GameData.ItemDic[key].useiteminfo.maxcount;
							GameData.ItemInfo itemInfo = GameData.ItemDic[list_useitem[k]];
							itemInfo.useiteminfo.amount -= num_room;
						} else {
							GameData.ItemInfo itemInfo2 = GameData.ItemDic[key];
							itemInfo2.useiteminfo.amount += GameData.ItemDic[list_useitem[k]].useiteminfo.amount;
							GameData.ItemDic[list_useitem[k]].useiteminfo.amount = 0;
						}
					}
				}
			}
			for (int l = 0; l < list_useitem.Count; l++) {
				string num_stackitem = list_useitem[l];
				// The inner while only confirms that the key is present before List.Remove deletes
				// its first occurrence and ItemDic drops the entry.
				if (GameData.ItemDic[num_stackitem].useiteminfo.amount <= 0) {
					int index = 0;
					while (index < GameData.ItemDic[num_itembox].activeinfo.carryitem.Count) {
						if (GameData.ItemDic[num_itembox].activeinfo.carryitem[index] == num_stackitem) {
							GameData.ItemDic[num_itembox].activeinfo.carryitem.Remove(num_stackitem);
							GameData.ItemDic.Remove(num_stackitem);
							break;
						}
						index++;
					}
				}
			}
		}

		/// <summary>
		/// Restores durability of a weapon (category 1) or costume (category 3), capped at the
		/// item's maximum; other categories are untouched. The base amount grows 0.5% per dex
		/// point.
		/// </summary>
		public static void RepairItem(string num_item, float dex) {
			System.Random random = new System.Random(RandomGenerator.GetNext());
			switch (GameData.ItemDic[num_item].itemtype) {
				case 1: {
				// The divisor is always twice the base, so the random part adds at most 0.5. E.g.
				// dex 20: 600*1.1 = 660 for weapons and 1500*1.1 = 1650 for costumes.
				float num_weaponbase = 600f + 600f * dex * 0.005f;
				float num2 = 1200f + 1200f * dex * 0.005f;
				float num_weaponrepair = num_weaponbase / num2 * (float)random.NextDouble() + num_weaponbase;
				GameData.ItemDic[num_item].weaponinfo.durathis += num_weaponrepair;
				if (GameData.ItemDic[num_item].weaponinfo.durathis > GameData.ItemDic[num_item].weaponinfo.dura) {
					GameData.ItemDic[num_item].weaponinfo.durathis = GameData.ItemDic[num_item].weaponinfo.dura;
				}
				break;
			}
				case 3: {
				float num_costumebase = 1500f + 1500f * dex * 0.005f;
				float num5 = 3000f + 3000f * dex * 0.005f;
				float num_costumerepair = num_costumebase / num5 * (float)random.NextDouble() + num_costumebase;
				GameData.ItemDic[num_item].costumeinfo.durathis += num_costumerepair;
				if (GameData.ItemDic[num_item].costumeinfo.durathis > GameData.ItemDic[num_item].costumeinfo.dura) {
					GameData.ItemDic[num_item].costumeinfo.durathis = GameData.ItemDic[num_item].costumeinfo.dura;
				}
				break;
			}
			}
		}

		/// <summary>
		/// Rebuilds a weapon or costume from its BaseData row with fresh rolls, replacing
		/// weaponinfo or costumeinfo. It keeps the old gm list, the magazine load and, for
		/// costumes, the creation time. Other categories are untouched.
		/// </summary>
		public static void RemodelItem(string num_item, int dex) {
			System.Random random = new System.Random(RandomGenerator.GetNext());
			int num_baseindex = 0;
			int itemtype = GameData.ItemDic[num_item].itemtype;
			switch (itemtype) {
				case 1: {
				num_baseindex = GameData.ItemDic[num_item].weaponinfo.index;
				GameData.WeaponData weaponData = new GameData.WeaponData();
				weaponData.index = BaseData.WeaponData[num_baseindex].index;
				weaponData.name = BaseData.WeaponData[num_baseindex].name;
				weaponData.type = BaseData.WeaponData[num_baseindex].type;
				weaponData.lowtype = BaseData.WeaponData[num_baseindex].lowtype;
				weaponData.dammin = BaseData.WeaponData[num_baseindex].mindam * ((float)random.NextDouble() * 0.2f + 0.9f);
				weaponData.dammax = BaseData.WeaponData[num_baseindex].maxdam * ((float)random.NextDouble() * 0.3f + 0.88f);
				weaponData.dura = BaseData.WeaponData[num_baseindex].dura * ((float)random.NextDouble() * 0.3f + 0.85f);
				weaponData.durathis = BaseData.WeaponData[num_baseindex].dura * (float)random.NextDouble();
				weaponData.duradecre = BaseData.WeaponData[num_baseindex].duradecre;
				weaponData.accuracy = BaseData.WeaponData[num_baseindex].accuracy * 0.01f;
				weaponData.noise = BaseData.WeaponData[num_baseindex].noise;
				weaponData.rof = BaseData.WeaponData[num_baseindex].rof * 0.001f;
				weaponData.us = BaseData.WeaponData[num_baseindex].us * 0.1f;
				weaponData.weight = BaseData.WeaponData[num_baseindex].weight * 0.1f;
				weaponData.critical = BaseData.WeaponData[num_baseindex].critical;
				weaponData.price = BaseData.WeaponData[num_baseindex].price;
				weaponData.inven = BaseData.WeaponData[num_baseindex].inven;
				weaponData.count = 0;
				// A remodelled weapon gets the current totaltime as its new time, while costumes
				// keep their old time.
				weaponData.time = GameData.BI.totaltime;
				if (weaponData.type == 1 || weaponData.type == 3 || weaponData.type == 4) {
					weaponData.range = BaseData.WeaponData[num_baseindex].range * 0.1f;
				}
				weaponData.hm = 1;
				if (weaponData.type == 1 || weaponData.type == 2) {
					// The roll starts at dex*5 instead of 0, so more dex skips the low bands, and
					// each band only needs the player to exist. Results: 0-59 give 1, 60-79 give
					// 2, 80-84 give 4, 85-89 give 5, 90-94 give 6, 95-99 give 7. With dex 20 the
					// roll is fixed at 100, and above 20 Next throws because its minimum passes
					// 100.
					int num_hmroll = random.Next(dex * 5, 100);
					if (num_hmroll < 60) {
						weaponData.hm = 1;
					} else if (num_hmroll >= 60 && num_hmroll < 80) {
						weaponData.hm = 2;
					} else if (num_hmroll >= 80 && num_hmroll < 75) {
						if (GameData.CharDic.ContainsKey("1")) {
							weaponData.hm = 0;
						}
					} else if (num_hmroll >= 75 && num_hmroll < 80) {
						if (GameData.CharDic.ContainsKey("1")) {
							weaponData.hm = 3;
						}
					} else if (num_hmroll >= 80 && num_hmroll < 85) {
						if (GameData.CharDic.ContainsKey("1")) {
							weaponData.hm = 4;
						}
					} else if (num_hmroll >= 85 && num_hmroll < 90) {
						if (GameData.CharDic.ContainsKey("1")) {
							weaponData.hm = 5;
						}
					} else if (num_hmroll >= 90 && num_hmroll < 95) {
						if (GameData.CharDic.ContainsKey("1")) {
							weaponData.hm = 6;
						}
					} else if (num_hmroll >= 95 && GameData.CharDic.ContainsKey("1")) {
						weaponData.hm = 7;
					}
				}
				int hm = weaponData.hm;
				switch (hm) {
					case 1:
					weaponData.dammin *= 0.65f;
					weaponData.dammax *= 0.85f;
					weaponData.dura *= 0.7f;
					weaponData.durathis *= 0.7f;
					weaponData.price -= 3;
					break;
					case 2:
					weaponData.dammin *= 0.85f;
					weaponData.dammax *= 0.95f;
					weaponData.rof *= 1.1f;
					weaponData.price -= 2;
					break;
					case 3:
					weaponData.dammax *= 1.1f;
					weaponData.duradecre *= 0.7f;
					weaponData.us *= 1.1f;
					weaponData.price += 2;
					break;
					case 4:
					weaponData.dammin *= 1.1f;
					weaponData.dammax *= 1.2f;
					weaponData.price += 4;
					break;
					case 5:
					weaponData.price += 3;
					break;
					case 6:
					weaponData.price += 4;
					break;
					case 7:
					weaponData.dammin = BaseData.WeaponData[num_baseindex].mindam;
					weaponData.dammax = BaseData.WeaponData[num_baseindex].maxdam;
					weaponData.dura = BaseData.WeaponData[num_baseindex].dura;
					weaponData.durathis = BaseData.WeaponData[num_baseindex].dura;
					weaponData.price += 8;
					break;
				}
				weaponData.um = 0;
				// The um roll starts at dex/10 with integer division, e.g. dex 15 gives 1, so dex
				// shifts it only a little; the bands and level checks match NewItem.
				int num_umroll = random.Next(dex / 10, 100);
				if (num_umroll >= 0 && num_umroll < 84) {
					if (GameData.CharDic.ContainsKey("1")) {
						weaponData.um = 0;
					}
				} else if (num_umroll >= 84 && num_umroll < 94) {
					if (GameData.CharDic.ContainsKey("1") && GameData.CharDic["1"].humaninfo.survivallevel > 15) {
						weaponData.um = 1;
					}
				} else if (num_umroll >= 94 && num_umroll < 98) {
					if (GameData.CharDic.ContainsKey("1") && GameData.CharDic["1"].humaninfo.survivallevel > 25) {
						weaponData.um = 2;
					}
				} else if (num_umroll >= 98 && num_umroll < 100 && GameData.CharDic.ContainsKey("1") && GameData.CharDic["1"].humaninfo.survivallevel > 45) {
					weaponData.um = 3;
				}
				switch (weaponData.um) {
					case 1:
					weaponData.dammin *= 1.1f;
					weaponData.dammax *= 1.1f;
					weaponData.price += 2;
					break;
					case 2:
					weaponData.dammin *= 1.25f;
					weaponData.dammax *= 1.25f;
					weaponData.price += 4;
					break;
					case 3:
					weaponData.dammin *= 1.5f;
					weaponData.dammax *= 1.5f;
					weaponData.price += 6;
					break;
				}
				if (weaponData.type == 2) {
					weaponData.recoil = BaseData.WeaponData[num_baseindex].recoil * 0.001f;
					weaponData.rt = BaseData.WeaponData[num_baseindex].rt * 0.001f;
					weaponData.mag = BaseData.WeaponData[num_baseindex].mag;
					weaponData.ammo = BaseData.WeaponData[num_baseindex].ammo;
					int num_ammoindex = 0;
					for (int i = 1; i <= BaseData.UseItemData.Count; i++) {
						if (BaseData.UseItemData[i].type == 101 && BaseData.UseItemData[i].lowtype == weaponData.ammo) {
							num_ammoindex = i;
							break;
						}
					}
					weaponData.ammoweight = BaseData.UseItemData[num_ammoindex].weight * 0.0001f;
					// The old mods are applied again, not rerolled: the previous gm list is
					// deduplicated, sorted and filtered by lowtype as in NewItem, then its effects
					// act on the fresh stats.
					List<int> list_oldgm = new List<int>();
					for (int j = 0; j < GameData.ItemDic[num_item].weaponinfo.gm.Count; j++) {
						list_oldgm.Add(GameData.ItemDic[num_item].weaponinfo.gm[j]);
					}
					if (list_oldgm.Count > 0) {
						List<int> list_sortgm = new List<int>();
						for (int k = 1; k <= 6; k++) {
							if (list_oldgm.Contains(k)) {
								list_sortgm.Add(k);
							}
						}
						for (int l = 0; l < list_sortgm.Count; l++) {
							bool ok_gmfit = true;
							int lowtype = weaponData.lowtype;
							switch (lowtype) {
								case 6:
								if (list_sortgm[l] == 2 || list_sortgm[l] == 3) {
									ok_gmfit = false;
								}
								break;
								case 7:
								if (list_sortgm[l] == 5) {
									ok_gmfit = false;
								}
								break;
								case 8:
								if (list_sortgm[l] == 1 || list_sortgm[l] == 4) {
									ok_gmfit = false;
								}
								break;
								case 9:
								if (list_sortgm[l] == 1 || list_sortgm[l] == 2) {
									ok_gmfit = false;
								}
								break;
							}
							if (ok_gmfit) {
								weaponData.gm.Add(list_sortgm[l]);
								lowtype = list_sortgm[l];
								switch (lowtype) {
									case 1:
									weaponData.accuracy *= 1.1f;
									weaponData.weight += 0.4f;
									weaponData.price += 2;
									break;
									case 2:
									weaponData.noise *= 0.5f;
									weaponData.weight += 0.4f;
									weaponData.recoil *= 0.9f;
									weaponData.price += 3;
									break;
									case 3:
									weaponData.mag = (int)Math.Round((double)(weaponData.mag * 1.3f));
									weaponData.rt *= 1.15f;
									weaponData.weight += 0.6f;
									weaponData.price += 5;
									break;
									case 4:
									weaponData.accuracy *= 1.1f;
									weaponData.weight += 0.4f;
									weaponData.price += 4;
									break;
									case 5:
									weaponData.weight *= 0.7f;
									weaponData.rt *= 0.8f;
									weaponData.recoil *= 0.8f;
									weaponData.dura *= 0.85f;
									weaponData.durathis *= 0.85f;
									weaponData.price += 3;
									break;
									case 6:
									weaponData.dammin *= 0.9f;
									weaponData.dammax *= 1.15f;
									weaponData.accuracy *= 0.8f;
									weaponData.duradecre *= 1.2f;
									weaponData.weight += 0.8f;
									weaponData.price += 6;
									break;
								}
							}
						}
					}
				}
				// Carries the old magazine load over before the new weapon object replaces the
				// stored one.
				weaponData.maginammo = GameData.ItemDic[num_item].weaponinfo.maginammo;
				GameData.ItemDic[num_item].weaponinfo = weaponData;
				break;
			}
				case 3: {
				num_baseindex = GameData.ItemDic[num_item].costumeinfo.index;
				GameData.CostumeData costumeData = new GameData.CostumeData();
				costumeData.index = BaseData.CostumeData[num_baseindex].index;
				costumeData.name = BaseData.CostumeData[num_baseindex].name;
				costumeData.type = BaseData.CostumeData[num_baseindex].type;
				costumeData.lowtype = BaseData.CostumeData[num_baseindex].lowtype;
				costumeData.dura = BaseData.CostumeData[num_baseindex].dura * ((float)random.NextDouble() * 0.3f + 0.85f);
				costumeData.durathis = BaseData.CostumeData[num_baseindex].dura * (float)random.NextDouble();
				costumeData.meleereg = (float)BaseData.CostumeData[num_baseindex].meleereg * 0.01f * ((float)random.NextDouble() * 0.2f + 0.9f);
				costumeData.gunreg = (float)BaseData.CostumeData[num_baseindex].gunreg * 0.01f * ((float)random.NextDouble() * 0.2f + 0.9f);
				costumeData.bioreg = (float)BaseData.CostumeData[num_baseindex].bioreg * 0.01f * ((float)random.NextDouble() * 0.2f + 0.9f);
				costumeData.weight = BaseData.CostumeData[num_baseindex].weight * 0.1f;
				costumeData.walkspeedbonus = (float)BaseData.CostumeData[num_baseindex].walkspeedbonus * 0.01f;
				costumeData.carrymax = BaseData.CostumeData[num_baseindex].carrymax;
				costumeData.price = BaseData.CostumeData[num_baseindex].price;
				costumeData.inven = BaseData.CostumeData[num_baseindex].inven;
				costumeData.count = 0;
				costumeData.hm = 1;
				// Costume bands with the dex offset: 0-59 give 1, 60-79 give 0, 80-89 give 2,
				// 90-94 give 3, 95-99 give 5, each needing only that the player exists; hm 4
				// cannot come from this roll. dex above 20 makes Next throw.
				int num_costumehmroll = random.Next(dex * 5, 100);
				if (num_costumehmroll < 60) {
					costumeData.hm = 1;
				} else if (num_costumehmroll >= 60 && num_costumehmroll < 80) {
					if (GameData.CharDic.ContainsKey("1")) {
						costumeData.hm = 0;
					}
				} else if (num_costumehmroll >= 80 && num_costumehmroll < 90) {
					if (GameData.CharDic.ContainsKey("1")) {
						costumeData.hm = 2;
					}
				} else if (num_costumehmroll >= 90 && num_costumehmroll < 95) {
					if (GameData.CharDic.ContainsKey("1")) {
						costumeData.hm = 3;
					}
				} else if (num_costumehmroll >= 95 && GameData.CharDic.ContainsKey("1")) {
					costumeData.hm = 5;
				}
				int hm2 = costumeData.hm;
				switch (hm2) {
					case 1:
					costumeData.dura *= 0.7f;
					costumeData.durathis = (float)costumeData.dura * (float)random.NextDouble();
					costumeData.price -= 3;
					break;
					case 2:
					costumeData.dura *= 0.7f;
					costumeData.durathis = (float)costumeData.dura * (float)random.NextDouble();
					costumeData.weight -= 0.3f;
					costumeData.walkspeedbonus += 0.03f;
					break;
					case 3:
					costumeData.dura *= 1.3f;
					costumeData.durathis = (float)costumeData.dura * (float)random.NextDouble();
					costumeData.weight += 0.5f;
					costumeData.price += 4;
					break;
					case 4:
					costumeData.dura = 0f;
					costumeData.durathis = 0f;
					costumeData.weight = 0.5f;
					costumeData.walkspeedbonus = 0f;
					costumeData.gunreg = 0f;
					costumeData.meleereg = 0f;
					costumeData.bioreg = 0f;
					costumeData.carrymax = 5;
					costumeData.price = 2;
					break;
					case 5:
					costumeData.dura = BaseData.CostumeData[num_baseindex].dura;
					costumeData.durathis = BaseData.CostumeData[num_baseindex].dura;
					costumeData.meleereg = (float)BaseData.CostumeData[num_baseindex].meleereg * 0.01f;
					costumeData.gunreg = (float)BaseData.CostumeData[num_baseindex].gunreg * 0.01f;
					costumeData.bioreg = (float)BaseData.CostumeData[num_baseindex].bioreg * 0.01f;
					costumeData.price += 5;
					break;
				}
				// The old costume mods 1-4 are applied again in ascending order.
				if (costumeData.hm != 4) {
					List<int> list_oldcostumegm = new List<int>();
					for (int m = 0; m < GameData.ItemDic[num_item].costumeinfo.gm.Count; m++) {
						list_oldcostumegm.Add(GameData.ItemDic[num_item].costumeinfo.gm[m]);
					}
					if (list_oldcostumegm.Count > 0) {
						List<int> list_sortcostumegm = new List<int>();
						for (int n = 1; n <= 4; n++) {
							if (list_oldcostumegm.Contains(n)) {
								list_sortcostumegm.Add(n);
							}
						}
						for (int num6 = 0; num6 < list_sortcostumegm.Count; num6++) {
							costumeData.gm.Add(list_sortcostumegm[num6]);
							int num_costumegm = list_sortcostumegm[num6];
							switch (num_costumegm) {
								case 1:
								costumeData.weight += 0.4f;
								break;
								case 2:
								costumeData.carrymax += 2;
								if (costumeData.carrymax > 20) {
									costumeData.carrymax = 20;
								}
								costumeData.weight += 0.6f;
								costumeData.price += 3;
								break;
								case 3:
								costumeData.meleereg += 0.15f;
								costumeData.weight += 0.4f;
								costumeData.price += 4;
								break;
								case 4:
								costumeData.gunreg += 0.1f;
								costumeData.weight += 0.4f;
								costumeData.price += 4;
								break;
							}
						}
					}
				}
				if (costumeData.meleereg > 1f) {
					costumeData.meleereg = 1f;
				}
				if (costumeData.gunreg > 1f) {
					costumeData.gunreg = 1f;
				}
				if (costumeData.bioreg > 1f) {
					costumeData.bioreg = 1f;
				}
				// The costume keeps its original creation time.
				costumeData.time = GameData.ItemDic[num_item].costumeinfo.time;
				GameData.ItemDic[num_item].costumeinfo = costumeData;
				break;
			}
			}
		}

		/// <summary>
		/// Rerolls the mods of a type 2 weapon or of a costume without hm 4, in place. The current
		/// mods' effects are undone by inverse factors, the list is cleared, and new mods are
		/// rolled with dex extra attempts and a looser gate. Other weapon types stay unchanged, and
		/// other categories are ignored.
		/// </summary>
		public static void ImproveItem(string num_item, int dex) {
			System.Random random = new System.Random(RandomGenerator.GetNext());
			int num_baseindex = 0;
			int itemtype = GameData.ItemDic[num_item].itemtype;
			switch (itemtype) {
				case 1: {
				num_baseindex = GameData.ItemDic[num_item].weaponinfo.index;
				// weaponData is the stored object, not a copy, so every change below lands on the
				// item directly.
				GameData.WeaponData weaponData = GameData.ItemDic[num_item].weaponinfo;
				if (weaponData.type == 2) {
					for (int i = 0; i < weaponData.gm.Count; i++) {
						int num_oldgm = weaponData.gm[i];
						switch (num_oldgm) {
							case 1:
							// Each undo divides by the factor that was applied, e.g. accuracy
							// times 1/1.1, and subtracts the added weight and price. The magazine
							// undo multiplies by 1/1.3 and rounds, so 20 grown to 26 returns to
							// 20.
							weaponData.accuracy *= 1f / 1.1f;
							weaponData.weight -= 0.4f;
							weaponData.price -= 2;
							break;
							case 2:
							weaponData.noise *= 2f;
							weaponData.weight -= 0.4f;
							weaponData.recoil *= 1f / 0.9f;
							weaponData.price -= 3;
							break;
							case 3:
							weaponData.mag = (int)Math.Round((double)(weaponData.mag * 0.7692308f));
							weaponData.rt *= 1f / 1.15f;
							weaponData.weight -= 0.6f;
							weaponData.price -= 5;
							break;
							case 4:
							weaponData.accuracy *= 1f / 1.1f;
							weaponData.weight -= 0.4f;
							weaponData.price -= 4;
							break;
							case 5:
							weaponData.weight *= 1f / 0.7f;
							weaponData.rt *= 1f / 0.8f;
							weaponData.recoil *= 1f / 0.8f;
							weaponData.dura *= 1f / 0.85f;
							weaponData.durathis *= 1f / 0.85f;
							weaponData.price -= 3;
							break;
							case 6:
							weaponData.dammin *= 1f / 0.9f;
							weaponData.dammax *= 1f / 1.15f;
							weaponData.accuracy *= 1f / 0.8f;
							weaponData.duradecre *= 1f / 1.2f;
							weaponData.weight -= 0.8f;
							weaponData.price -= 6;
							break;
						}
					}
					// Clearing gm after the undo returns the stats to their values without mods,
					// up to float and rounding error, before the new mods are rolled.
					weaponData.gm.Clear();
					List<int> list_newgm = new List<int>();
					// 6 + dex attempts. The gate Next(0, j+1) <= 2 passes every time for the first
					// three attempts and then with odds 3/(j+1), and the roll must exceed 75.
					// Bands: 76-81 give mod 1, 82-86 mod 2, 87-90 mod 3, 91-94 mod 4, 95-97 mod 5,
					// 98-99 mod 6, with only the player's existence checked.
					for (int j = 0; j < 6 + dex; j++) {
						int num_gmroll = random.Next(0, 100);
						if (random.Next(0, j + 1) <= 2 && num_gmroll > 75) {
							if (num_gmroll >= 75 && num_gmroll < 82) {
								if (GameData.CharDic.ContainsKey("1")) {
									list_newgm.Add(1);
								}
							} else if (num_gmroll >= 82 && num_gmroll < 87) {
								if (GameData.CharDic.ContainsKey("1")) {
									list_newgm.Add(2);
								}
							} else if (num_gmroll >= 87 && num_gmroll < 91) {
								if (GameData.CharDic.ContainsKey("1")) {
									list_newgm.Add(3);
								}
							} else if (num_gmroll >= 91 && num_gmroll < 95) {
								if (GameData.CharDic.ContainsKey("1")) {
									list_newgm.Add(4);
								}
							} else if (num_gmroll >= 95 && num_gmroll < 98) {
								if (GameData.CharDic.ContainsKey("1")) {
									list_newgm.Add(5);
								}
							} else if (num_gmroll >= 98 && GameData.CharDic.ContainsKey("1")) {
								list_newgm.Add(6);
							}
						}
					}
					if (list_newgm.Count > 0) {
						List<int> list_sortgm = new List<int>();
						for (int k = 1; k <= 6; k++) {
							if (list_newgm.Contains(k)) {
								list_sortgm.Add(k);
							}
						}
						// New mods go through the same lowtype filter and the same effects as in
						// NewItem.
						for (int l = 0; l < list_sortgm.Count; l++) {
							bool ok_gmfit = true;
							int lowtype = weaponData.lowtype;
							switch (lowtype) {
								case 6:
								if (list_sortgm[l] == 2 || list_sortgm[l] == 3) {
									ok_gmfit = false;
								}
								break;
								case 7:
								if (list_sortgm[l] == 5) {
									ok_gmfit = false;
								}
								break;
								case 8:
								if (list_sortgm[l] == 1 || list_sortgm[l] == 4) {
									ok_gmfit = false;
								}
								break;
								case 9:
								if (list_sortgm[l] == 1 || list_sortgm[l] == 2) {
									ok_gmfit = false;
								}
								break;
							}
							if (ok_gmfit) {
								weaponData.gm.Add(list_sortgm[l]);
								lowtype = list_sortgm[l];
								switch (lowtype) {
									case 1:
									weaponData.accuracy *= 1.1f;
									weaponData.weight += 0.4f;
									weaponData.price += 2;
									break;
									case 2:
									weaponData.noise *= 0.5f;
									weaponData.weight += 0.4f;
									weaponData.recoil *= 0.9f;
									weaponData.price += 3;
									break;
									case 3:
									weaponData.mag = (int)Math.Round((double)(weaponData.mag * 1.3f));
									weaponData.rt *= 1.15f;
									weaponData.weight += 0.6f;
									weaponData.price += 5;
									break;
									case 4:
									weaponData.accuracy *= 1.1f;
									weaponData.weight += 0.4f;
									weaponData.price += 4;
									break;
									case 5:
									weaponData.weight *= 0.7f;
									weaponData.rt *= 0.8f;
									weaponData.recoil *= 0.8f;
									weaponData.dura *= 0.85f;
									weaponData.durathis *= 0.85f;
									weaponData.price += 3;
									break;
									case 6:
									weaponData.dammin *= 0.9f;
									weaponData.dammax *= 1.15f;
									weaponData.accuracy *= 0.8f;
									weaponData.duradecre *= 1.2f;
									weaponData.weight += 0.8f;
									weaponData.price += 6;
									break;
								}
							}
						}
					}
				}
				weaponData.maginammo = GameData.ItemDic[num_item].weaponinfo.maginammo;
				GameData.ItemDic[num_item].weaponinfo = weaponData;
				break;
			}
				case 3: {
				num_baseindex = GameData.ItemDic[num_item].costumeinfo.index;
				// costumeData is the stored object, so the undo and the new mods change the item
				// directly.
				GameData.CostumeData costumeData = GameData.ItemDic[num_item].costumeinfo;
				if (costumeData.hm != 4) {
					for (int m = 0; m < costumeData.gm.Count; m++) {
						int num_oldcostumegm = costumeData.gm[m];
						switch (num_oldcostumegm) {
							case 1:
							costumeData.weight -= 0.4f;
							break;
							case 2:
							// Undoing mod 2 resets carrymax to the base value rather than
							// subtracting 2, so the 20 cap's clamp is undone too.
							costumeData.carrymax = BaseData.CostumeData[num_baseindex].carrymax;
							costumeData.weight -= 0.6f;
							costumeData.price -= 3;
							break;
							case 3:
							costumeData.meleereg -= 0.15f;
							costumeData.weight -= 0.4f;
							costumeData.price -= 4;
							break;
							case 4:
							costumeData.gunreg -= 0.1f;
							costumeData.weight -= 0.4f;
							costumeData.price -= 4;
							break;
						}
					}
					costumeData.gm.Clear();
					List<int> list_newcostumegm = new List<int>();
					// 4 + dex attempts with the same gate, and the roll must exceed 80: 81-87 give
					// mod 1, 88-91 mod 2 (only when carrymax is not 20), 92-95 mod 3, 96-99 mod 4.
					for (int n = 0; n < 4 + dex; n++) {
						int num_costumegmroll = random.Next(0, 100);
						if (random.Next(0, n + 1) <= 2 && num_costumegmroll > 80) {
							if (num_costumegmroll >= 80 && num_costumegmroll < 88) {
								if (GameData.CharDic.ContainsKey("1")) {
									list_newcostumegm.Add(1);
								}
							} else if (num_costumegmroll >= 88 && num_costumegmroll < 92) {
								if (GameData.CharDic.ContainsKey("1") && costumeData.carrymax != 20) {
									list_newcostumegm.Add(2);
								}
							} else if (num_costumegmroll >= 92 && num_costumegmroll < 96) {
								if (GameData.CharDic.ContainsKey("1")) {
									list_newcostumegm.Add(3);
								}
							} else if (num_costumegmroll >= 96 && GameData.CharDic.ContainsKey("1")) {
								list_newcostumegm.Add(4);
							}
						}
					}
					if (list_newcostumegm.Count > 0) {
						List<int> list_sortcostumegm = new List<int>();
						for (int num6 = 1; num6 <= 4; num6++) {
							if (list_newcostumegm.Contains(num6)) {
								list_sortcostumegm.Add(num6);
							}
						}
						for (int num7 = 0; num7 < list_sortcostumegm.Count; num7++) {
							costumeData.gm.Add(list_sortcostumegm[num7]);
							int num_costumegm = list_sortcostumegm[num7];
							switch (num_costumegm) {
								case 1:
								costumeData.weight += 0.4f;
								break;
								case 2:
								costumeData.carrymax += 2;
								if (costumeData.carrymax > 20) {
									costumeData.carrymax = 20;
								}
								costumeData.weight += 0.6f;
								costumeData.price += 3;
								break;
								case 3:
								costumeData.meleereg += 0.15f;
								costumeData.weight += 0.4f;
								costumeData.price += 4;
								break;
								case 4:
								costumeData.gunreg += 0.1f;
								costumeData.weight += 0.4f;
								costumeData.price += 4;
								break;
							}
						}
					}
				}
				// The caps apply to every costume reaching this point, including hm 4 costumes
				// that skipped the reroll.
				if (costumeData.meleereg > 1f) {
					costumeData.meleereg = 1f;
				}
				if (costumeData.gunreg > 1f) {
					costumeData.gunreg = 1f;
				}
				if (costumeData.bioreg > 1f) {
					costumeData.bioreg = 1f;
				}
				costumeData.time = GameData.ItemDic[num_item].costumeinfo.time;
				GameData.ItemDic[num_item].costumeinfo = costumeData;
				break;
			}
			}
		}

		/// <summary>
		/// Builds or refreshes the defence setup from BaseData.DefenceItem and the DI.upgrade
		/// counters. The first call, when no character "2" exists, creates items "101" and "104",
		/// two weapons from base rows 27 and 26 whose keys go to DI.minigun and DI.sniper, and
		/// character "2" holding them. Later calls rewrite those items' stats and refill character
		/// 2's vitals. The first call needs player "1".
		/// </summary>
		public static void SetDefence() {
			if (!GameData.CharDic.ContainsKey("2")) {
				GameData.ItemInfo itemInfo = new GameData.ItemInfo();
				itemInfo.itemtype = 1;
				itemInfo.weaponinfo = new GameData.WeaponData();
				itemInfo.weaponinfo.type = 1;
				// DI.upgrade[item, choice] counts SetUpgrade calls, and each step adds a per-step
				// value from the base table. E.g. base dura 100, a step of 20 and 3 upgrades give
				// 160.
				itemInfo.weaponinfo.dura = BaseData.DefenceItem[1].dura + (float)BaseData.DefenceItem[1].upgrade[1, 2] * (float)GameData.DI.upgrade[1, 1];
				itemInfo.weaponinfo.durathis = itemInfo.weaponinfo.dura;
				itemInfo.weaponinfo.range = (float)BaseData.DefenceItem[1].upgrade[2, 2] * (float)GameData.DI.upgrade[1, 2];
				itemInfo.weaponinfo.mag = GameData.DI.upgrade[1, 3];
				// Item "101" is stored under a fixed key, bypassing NewItem, and has no position
				// or BaseData index.
				GameData.ItemDic["101"] = itemInfo;
				// The weapon is made through NewItem with amount 0, so it gets a normal key and
				// rolls, and then most of its fields are overwritten: hm 0, an empty gm list, and
				// zero us and duradecre.
				string num_minigunitem = GameData.NewItem(1, new GameData.Vector3Save(), new GameData.Vector3Save(), 27, 0);
				GameData.ItemDic[num_minigunitem].weaponinfo.dammin = BaseData.DefenceItem[2].mindam;
				GameData.ItemDic[num_minigunitem].weaponinfo.dammax = BaseData.DefenceItem[2].maxdam + (float)BaseData.DefenceItem[2].upgrade[1, 2] * 0.5f;
				GameData.ItemDic[num_minigunitem].weaponinfo.accuracy = (float)BaseData.DefenceItem[2].acc * 0.01f * (1f + 0.015f * (float)GameData.DI.upgrade[2, 4]);
				GameData.ItemDic[num_minigunitem].weaponinfo.mag = BaseData.DefenceItem[2].magazine + BaseData.DefenceItem[2].upgrade[2, 3] * GameData.DI.upgrade[2, 2];
				GameData.ItemDic[num_minigunitem].weaponinfo.recoil = (float)BaseData.DefenceItem[2].recoil * 0.001f * (1f - 0.015f * (float)GameData.DI.upgrade[2, 4]);
				GameData.ItemDic[num_minigunitem].weaponinfo.rof = (float)BaseData.DefenceItem[2].rof * 0.001f * (1f - 0.015f * (float)GameData.DI.upgrade[2, 3]);
				GameData.ItemDic[num_minigunitem].weaponinfo.rt = (float)BaseData.DefenceItem[2].reload * 0.001f;
				GameData.ItemDic[num_minigunitem].weaponinfo.critical = BaseData.DefenceItem[2].cri;
				GameData.ItemDic[num_minigunitem].weaponinfo.price = (int)((float)BaseData.DefenceItem[2].slow * (1f + 0.015f * (float)GameData.DI.upgrade[2, 5]));
				// The defence weapons start with a full magazine.
				GameData.ItemDic[num_minigunitem].weaponinfo.maginammo = GameData.ItemDic[num_minigunitem].weaponinfo.mag;
				GameData.ItemDic[num_minigunitem].weaponinfo.us = 0f;
				GameData.ItemDic[num_minigunitem].weaponinfo.hm = 0;
				GameData.ItemDic[num_minigunitem].weaponinfo.gm = new List<int>();
				GameData.ItemDic[num_minigunitem].weaponinfo.duradecre = 0f;
				GameData.DI.SetMinigun(num_minigunitem);
				string num_sniperitem = GameData.NewItem(1, new GameData.Vector3Save(), new GameData.Vector3Save(), 26, 0);
				GameData.ItemDic[num_sniperitem].weaponinfo.dammin = BaseData.DefenceItem[3].mindam * (1f + 0.005f * (float)GameData.DI.upgrade[3, 2]);
				GameData.ItemDic[num_sniperitem].weaponinfo.dammax = (BaseData.DefenceItem[3].maxdam + 0.5f * (float)GameData.DI.upgrade[3, 1]) * (1f + 0.005f * (float)GameData.DI.upgrade[3, 2]);
				GameData.ItemDic[num_sniperitem].weaponinfo.accuracy = (float)BaseData.DefenceItem[2].acc * 0.01f;
				GameData.ItemDic[num_sniperitem].weaponinfo.mag = BaseData.DefenceItem[3].magazine + BaseData.DefenceItem[3].upgrade[3, 3] * GameData.DI.upgrade[3, 3];
				GameData.ItemDic[num_sniperitem].weaponinfo.recoil = (float)BaseData.DefenceItem[3].recoil * 0.001f;
				GameData.ItemDic[num_sniperitem].weaponinfo.rof = (float)BaseData.DefenceItem[3].rof * 0.001f;
				GameData.ItemDic[num_sniperitem].weaponinfo.rt = (float)BaseData.DefenceItem[3].reload * 0.001f;
				GameData.ItemDic[num_sniperitem].weaponinfo.critical = (int)((float)BaseData.DefenceItem[3].cri * (1f + 0.02f * (float)GameData.DI.upgrade[3, 4]));
				GameData.ItemDic[num_sniperitem].weaponinfo.price = BaseData.DefenceItem[3].slow;
				GameData.ItemDic[num_sniperitem].weaponinfo.maginammo = GameData.ItemDic[num_sniperitem].weaponinfo.mag;
				GameData.ItemDic[num_sniperitem].weaponinfo.us = 0f;
				// The sniper's hm equals the upgrade count at [3, 5], and gm gains the entries 4,
				// 101, 102 and 103 as that count reaches 1 to 4.
				GameData.ItemDic[num_sniperitem].weaponinfo.hm = GameData.DI.upgrade[3, 5];
				GameData.ItemDic[num_sniperitem].weaponinfo.gm = new List<int>();
				GameData.ItemDic[num_sniperitem].weaponinfo.duradecre = 0f;
				if (GameData.ItemDic[num_sniperitem].weaponinfo.hm >= 1) {
					GameData.ItemDic[num_sniperitem].weaponinfo.gm.Add(4);
				}
				if (GameData.ItemDic[num_sniperitem].weaponinfo.hm >= 2) {
					GameData.ItemDic[num_sniperitem].weaponinfo.gm.Add(101);
				}
				if (GameData.ItemDic[num_sniperitem].weaponinfo.hm >= 3) {
					GameData.ItemDic[num_sniperitem].weaponinfo.gm.Add(102);
				}
				if (GameData.ItemDic[num_sniperitem].weaponinfo.hm >= 4) {
					GameData.ItemDic[num_sniperitem].weaponinfo.gm.Add(103);
				}
				GameData.DI.SetSniper(num_sniperitem);
				// Item "104" is another fixed-key type 4 weapon whose damage and range come from
				// DefenceItem[3] and upgrade row 4.
				itemInfo = new GameData.ItemInfo();
				itemInfo.itemtype = 1;
				itemInfo.weaponinfo = new GameData.WeaponData();
				itemInfo.weaponinfo.type = 4;
				itemInfo.weaponinfo.dammin = BaseData.DefenceItem[3].mindam + 0.5f * (float)GameData.DI.upgrade[4, 1];
				itemInfo.weaponinfo.dammax = BaseData.DefenceItem[3].maxdam + 0.5f * (float)GameData.DI.upgrade[4, 1];
				itemInfo.weaponinfo.range = (float)BaseData.DefenceItem[3].slow * 0.1f + 0.5f * (float)GameData.DI.upgrade[4, 2];
				GameData.ItemDic["104"] = itemInfo;
				// Character "2" copies the player's four attributes and their AHD bonuses, but
				// StateChange is not called for it here; its vitals are fixed values set below.
				GameData.CharacterInfo characterInfo = new GameData.CharacterInfo();
				characterInfo.chartype = 1;
				characterInfo.humaninfo = new GameData.HumanData();
				characterInfo.humaninfo.state_strength = GameData.CharDic["1"].humaninfo.state_strength;
				characterInfo.humaninfo.state_dexterity = GameData.CharDic["1"].humaninfo.state_dexterity;
				characterInfo.humaninfo.state_fitness = GameData.CharDic["1"].humaninfo.state_fitness;
				characterInfo.humaninfo.state_willpower = GameData.CharDic["1"].humaninfo.state_willpower;
				characterInfo.humaninfo.AHD = new GameData.PlayerHumanData();
				characterInfo.humaninfo.AHD.achi_strength = GameData.CharDic["1"].humaninfo.AHD.achi_strength;
				characterInfo.humaninfo.AHD.achi_fitness = GameData.CharDic["1"].humaninfo.AHD.achi_fitness;
				characterInfo.humaninfo.AHD.achi_dexterity = GameData.CharDic["1"].humaninfo.AHD.achi_dexterity;
				characterInfo.humaninfo.AHD.achi_willpower = GameData.CharDic["1"].humaninfo.AHD.achi_willpower;
				// Fixed vitals, with current values equal to their maxima.
				characterInfo.humaninfo.life = 1000f;
				characterInfo.humaninfo.lifemax = 1000f;
				characterInfo.humaninfo.lifewound = 1000f;
				characterInfo.humaninfo.stemina = 10000f;
				characterInfo.humaninfo.steminahungry = 10000f;
				characterInfo.humaninfo.steminamax = 10000f;
				characterInfo.humaninfo.mental = 1000f;
				characterInfo.humaninfo.mentalhope = 1000f;
				characterInfo.humaninfo.mentalmax = 1000f;
				characterInfo.humaninfo.weaponslot[0] = num_minigunitem;
				characterInfo.humaninfo.weaponslot[1] = num_sniperitem;
				characterInfo.humaninfo.quickslot[0] = string.Empty;
				characterInfo.humaninfo.quickslot[1] = string.Empty;
				GameData.CharDic["2"] = characterInfo;
			} else {
				// The refresh path repeats the same formulas on the existing items, looked up
				// through DI.minigun and DI.sniper, and leaves the items' keys unchanged.
				GameData.ItemDic["101"].weaponinfo.dura = BaseData.DefenceItem[1].dura + (float)BaseData.DefenceItem[1].upgrade[1, 2] * (float)GameData.DI.upgrade[1, 1];
				GameData.ItemDic["101"].weaponinfo.durathis = GameData.ItemDic["101"].weaponinfo.dura;
				GameData.ItemDic["101"].weaponinfo.range = (float)BaseData.DefenceItem[1].upgrade[2, 2] * (float)GameData.DI.upgrade[1, 2];
				GameData.ItemDic["101"].weaponinfo.mag = GameData.DI.upgrade[1, 3];
				GameData.ItemDic[GameData.DI.minigun].weaponinfo.dammin = BaseData.DefenceItem[2].mindam;
				GameData.ItemDic[GameData.DI.minigun].weaponinfo.dammax = BaseData.DefenceItem[2].maxdam + (float)BaseData.DefenceItem[2].upgrade[1, 2] * 0.5f;
				GameData.ItemDic[GameData.DI.minigun].weaponinfo.accuracy = (float)BaseData.DefenceItem[2].acc * 0.01f * (1f + 0.015f * (float)GameData.DI.upgrade[2, 4]);
				GameData.ItemDic[GameData.DI.minigun].weaponinfo.mag = BaseData.DefenceItem[2].magazine + BaseData.DefenceItem[2].upgrade[2, 3] * GameData.DI.upgrade[2, 2];
				GameData.ItemDic[GameData.DI.minigun].weaponinfo.recoil = (float)BaseData.DefenceItem[2].recoil * 0.001f * (1f - 0.015f * (float)GameData.DI.upgrade[2, 4]);
				GameData.ItemDic[GameData.DI.minigun].weaponinfo.rof = (float)BaseData.DefenceItem[2].rof * 0.001f * (1f - 0.015f * (float)GameData.DI.upgrade[2, 3]);
				GameData.ItemDic[GameData.DI.minigun].weaponinfo.rt = (float)BaseData.DefenceItem[2].reload * 0.001f;
				GameData.ItemDic[GameData.DI.minigun].weaponinfo.critical = BaseData.DefenceItem[2].cri;
				GameData.ItemDic[GameData.DI.minigun].weaponinfo.price = (int)((float)BaseData.DefenceItem[2].slow * (1f + 0.015f * (float)GameData.DI.upgrade[2, 5]));
				GameData.ItemDic[GameData.DI.minigun].weaponinfo.maginammo = GameData.ItemDic[GameData.DI.minigun].weaponinfo.mag;
				GameData.ItemDic[GameData.DI.minigun].weaponinfo.us = 0f;
				GameData.ItemDic[GameData.DI.minigun].weaponinfo.hm = 0;
				GameData.ItemDic[GameData.DI.minigun].weaponinfo.gm = new List<int>();
				GameData.ItemDic[GameData.DI.sniper].weaponinfo.dammin = BaseData.DefenceItem[3].mindam * (1f + 0.005f * (float)GameData.DI.upgrade[3, 2]);
				GameData.ItemDic[GameData.DI.sniper].weaponinfo.dammax = (BaseData.DefenceItem[3].maxdam + 0.5f * (float)GameData.DI.upgrade[3, 1]) * (1f + 0.005f * (float)GameData.DI.upgrade[3, 2]);
				GameData.ItemDic[GameData.DI.sniper].weaponinfo.accuracy = (float)BaseData.DefenceItem[2].acc * 0.01f;
				GameData.ItemDic[GameData.DI.sniper].weaponinfo.mag = BaseData.DefenceItem[3].magazine + BaseData.DefenceItem[3].upgrade[3, 3] * GameData.DI.upgrade[3, 3];
				GameData.ItemDic[GameData.DI.sniper].weaponinfo.recoil = (float)BaseData.DefenceItem[3].recoil * 0.001f;
				GameData.ItemDic[GameData.DI.sniper].weaponinfo.rof = (float)BaseData.DefenceItem[3].rof * 0.001f;
				GameData.ItemDic[GameData.DI.sniper].weaponinfo.rt = (float)BaseData.DefenceItem[3].reload * 0.001f;
				GameData.ItemDic[GameData.DI.sniper].weaponinfo.critical = (int)((float)BaseData.DefenceItem[3].cri * (1f + 0.02f * (float)GameData.DI.upgrade[3, 4]));
				GameData.ItemDic[GameData.DI.sniper].weaponinfo.price = BaseData.DefenceItem[3].slow;
				GameData.ItemDic[GameData.DI.sniper].weaponinfo.maginammo = GameData.ItemDic[GameData.DI.sniper].weaponinfo.mag;
				GameData.ItemDic[GameData.DI.sniper].weaponinfo.us = 0f;
				GameData.ItemDic[GameData.DI.sniper].weaponinfo.hm = GameData.DI.upgrade[3, 5];
				GameData.ItemDic[GameData.DI.sniper].weaponinfo.gm = new List<int>();
				// gm was just replaced by a new empty list, so each Contains check is false and
				// the entries are added by the same hm thresholds as on the first call.
				if (GameData.ItemDic[GameData.DI.sniper].weaponinfo.hm >= 1 && !GameData.ItemDic[GameData.DI.sniper].weaponinfo.gm.Contains(4)) {
					GameData.ItemDic[GameData.DI.sniper].weaponinfo.gm.Add(4);
				}
				if (GameData.ItemDic[GameData.DI.sniper].weaponinfo.hm >= 2 && !GameData.ItemDic[GameData.DI.sniper].weaponinfo.gm.Contains(101)) {
					GameData.ItemDic[GameData.DI.sniper].weaponinfo.gm.Add(101);
				}
				if (GameData.ItemDic[GameData.DI.sniper].weaponinfo.hm >= 3 && !GameData.ItemDic[GameData.DI.sniper].weaponinfo.gm.Contains(102)) {
					GameData.ItemDic[GameData.DI.sniper].weaponinfo.gm.Add(102);
				}
				if (GameData.ItemDic[GameData.DI.sniper].weaponinfo.hm >= 4 && !GameData.ItemDic[GameData.DI.sniper].weaponinfo.gm.Contains(103)) {
					GameData.ItemDic[GameData.DI.sniper].weaponinfo.gm.Add(103);
				}
				GameData.ItemDic["104"].weaponinfo.dammin = BaseData.DefenceItem[3].mindam + 0.5f * (float)GameData.DI.upgrade[4, 1];
				GameData.ItemDic["104"].weaponinfo.dammax = BaseData.DefenceItem[3].maxdam + 0.5f * (float)GameData.DI.upgrade[4, 1];
				GameData.ItemDic["104"].weaponinfo.range = (float)BaseData.DefenceItem[3].slow * 0.1f + 0.5f * (float)GameData.DI.upgrade[4, 2];
				// Character 2's vitals are refilled on every refresh; its attributes are not
				// copied again.
				GameData.CharDic["2"].humaninfo.life = 1000f;
				GameData.CharDic["2"].humaninfo.lifemax = 1000f;
				GameData.CharDic["2"].humaninfo.lifewound = 1000f;
				GameData.CharDic["2"].humaninfo.stemina = 10000f;
				GameData.CharDic["2"].humaninfo.steminahungry = 10000f;
				GameData.CharDic["2"].humaninfo.steminamax = 10000f;
				GameData.CharDic["2"].humaninfo.mental = 1000f;
				GameData.CharDic["2"].humaninfo.mentalhope = 1000f;
				GameData.CharDic["2"].humaninfo.mentalmax = 1000f;
			}
		}

		/// <summary>
		/// Creates a character and returns its CharDic key: "1" for gentype 1, otherwise a fresh
		/// nine-digit key. Gentype 7 becomes chartype 5 with a level taken from DI.stage and no
		/// loot. Type 1 rolls player attributes and a starting costume; types 2 to 6 roll a level
		/// near a reference level, attributes from a per-type budget, a BaseData.CharData entry,
		/// gear and loot. CharDic.Add throws when key "1" is already taken.
		/// </summary>
		public static string NewCharacter(int input_gentype, GameData.Vector3Save vec_pos, int input_index) {
			GameData.Vector3Save input_pos = new GameData.Vector3Save();
			string num_charkey = string.Empty;
			System.Random random = new System.Random(RandomGenerator.GetNext());
			if (input_gentype == 1) {
				num_charkey = "1";
			} else {
				int num_randkey;
				do {
					random = new System.Random(RandomGenerator.GetNext());
					num_randkey = random.Next(100000000, 1000000000);
					num_charkey = num_randkey.ToString();
				} while (GameData.CharDic.ContainsKey(num_charkey));
			}
			GameData.CharacterInfo characterInfo = new GameData.CharacterInfo();
			characterInfo.chartype = input_gentype;
			characterInfo.pos = new GameData.Vector3Save();
			characterInfo.pos.SetVector3(vec_pos.x, vec_pos.y, vec_pos.z);
			GameData.HumanData humanData = new GameData.HumanData();
			humanData.index = 0;
			humanData.type = 0;
			humanData.lowtype = 0;
			// Both weapon and quick slots start as empty strings, and the code compares slots
			// against string.Empty.
			for (int i = 0; i < 2; i++) {
				humanData.weaponslot[i] = string.Empty;
				humanData.quickslot[i] = string.Empty;
			}
			int num_reflevel = 0;
			int num_levelmin = 0;
			int num_levelmax = 0;
			List<int> list_charcandidate = new List<int>();
			// NPCs scale to the player's survival level when a player exists, else to a random
			// 1-3.
			if (input_gentype != 1) {
				if (GameData.CharDic.ContainsKey("1")) {
					num_reflevel = GameData.CharDic["1"].humaninfo.survivallevel;
				} else {
					num_reflevel = random.Next(1, 4);
				}
			}
			bool ok_defencezombie = false;
			// Gentype 7 takes its reference level from DI.stage: stage plus Next(1, 5 + stage/5).
			// E.g. stage 10 gives 10 + Next(1, 7), so 11 to 16.
			if (input_gentype == 7) {
				characterInfo.chartype = 5;
				input_gentype = 5;
				num_reflevel = GameData.DI.stage + random.Next(1, 5 + GameData.DI.stage / 5);
				ok_defencezombie = true;
			}
			// num_statretry is shared by the attribute loops below; only one case runs, so each
			// loop gets up to 21 attempts.
			int num_statretry = 0;
			switch (characterInfo.chartype) {
				case 1:
				// The player gets a new AHD, level 1, no unspent or pending points and the level 1
				// experience target, CalExp(1) = 60.
				humanData.AHD = new GameData.PlayerHumanData();
				humanData.survivallevel = 1;
				humanData.state_add = 0;
				humanData.StateReset();
				humanData.survivalexp = 0;
				humanData.survivalexpnext = humanData.CalExp(1);
				// Strength, fitness and dexterity each roll 5-14, and willpower takes the rest of
				// 40, rerolled until it lies in 5-14. E.g. 10 + 12 + 9 = 31 leaves willpower 9.
				do {
					humanData.state_strength = random.Next(5, 15);
					humanData.state_fitness = random.Next(5, 15);
					humanData.state_dexterity = random.Next(5, 15);
					humanData.state_willpower = 40 - (humanData.state_strength + humanData.state_fitness + humanData.state_dexterity);
				}
				while (humanData.state_willpower <= 4 || humanData.state_willpower >= 15);
				{
					// The starting costume is costume row 11, added to carryitem and worn at once;
					// SetCostume applies it after StateChange below.
					string num_startcostume = GameData.NewItem(3, input_pos, input_pos, 11, 1);
					humanData.GetItem(num_startcostume);
					humanData.usecostume = num_startcostume;
				}
				break;
				case 2:
				// NPC level is drawn from [num_levelmin, num_levelmax), which spreads around the
				// reference level num_reflevel. A negative roll is clamped to 1, and an empty range
				// is widened, so Next never gets max below min.
				num_levelmin = num_reflevel - random.Next(0, num_reflevel / 2 + 1);
				if (num_levelmin < 1) {
					num_levelmin = 1;
				}
				num_levelmax = num_reflevel + random.Next(0, num_reflevel / 5 + 1);
				if (num_levelmax < num_levelmin) {
					num_levelmax = num_levelmin + 1;
				}
				// E.g. reference 10: min is 10 - Next(0, 6), say 7, max is 10 + Next(0, 3), say
				// 11, and the level is 7 to 10, since Next excludes its upper bound. If both
				// bounds equal 10, Next(10, 10) returns 10.
				humanData.survivallevel = random.Next(num_levelmin, num_levelmax);
				// Type 2: strength, fitness and dexterity each roll 5-9 plus the level, and
				// willpower takes the rest of 28 + level. At level 1 the three sum to 18-30, so
				// willpower ends between -1 and 11. From level 6 on the three alone exceed the
				// budget, so willpower always falls back to 10.
				do {
					int num_normalbudget = 30 + (humanData.survivallevel - 2);
					humanData.state_strength = random.Next(5, 10) + humanData.survivallevel;
					humanData.state_fitness = random.Next(5, 10) + humanData.survivallevel;
					humanData.state_dexterity = random.Next(5, 10) + humanData.survivallevel;
					humanData.state_willpower = num_normalbudget - (humanData.state_strength + humanData.state_fitness + humanData.state_dexterity);
					if (humanData.state_willpower > 2) {
						break;
					}
					num_statretry++;
				}
				while (num_statretry <= 20);
				if (humanData.state_willpower <= 2) {
					humanData.state_willpower = 10;
				}
				// NPCs have no AHD; StateChange and SetNPC for non-player types never read it.
				humanData.AHD = null;
				break;
				case 3:
				// Type 3: the level spreads from -level/5 to +level/3. Dexterity rolls 5-14 plus
				// level/2, willpower 5-9 plus level/2, and strength 10-19 plus twice the level,
				// while fitness takes the rest of 45 + 2*(level-1) and falls back to 10 when it
				// stays at 5 or below.
				num_levelmin = num_reflevel - random.Next(0, num_reflevel / 5 + 1);
				if (num_levelmin < 1) {
					num_levelmin = 1;
				}
				num_levelmax = num_reflevel + random.Next(0, num_reflevel / 3 + 1);
				if (num_levelmax < num_levelmin) {
					num_levelmax = num_levelmin + 2;
				}
				humanData.survivallevel = random.Next(num_levelmin, num_levelmax);
				do {
					int num_outlawbudget = 45 + (humanData.survivallevel - 1) * 2;
					humanData.state_dexterity = random.Next(5, 15) + humanData.survivallevel / 2;
					humanData.state_willpower = random.Next(5, 10) + humanData.survivallevel / 2;
					humanData.state_strength = random.Next(10, 20) + humanData.survivallevel * 2;
					humanData.state_fitness = num_outlawbudget - (humanData.state_strength + humanData.state_willpower + humanData.state_dexterity);
					if (humanData.state_fitness > 5) {
						break;
					}
					num_statretry++;
				}
				while (num_statretry <= 20);
				if (humanData.state_fitness <= 5) {
					humanData.state_fitness = 10;
				}
				humanData.AHD = null;
				break;
				case 4:
				// Type 4: a narrow downward spread (level/10) and a wide upward one (level/2).
				// Strength, dexterity and willpower each roll from a window that moves up by
				// level/4, plus the level; fitness takes the rest of 50 + 2*(level-1) and falls
				// back to 20.
				num_levelmin = num_reflevel - random.Next(0, num_reflevel / 10 + 1);
				if (num_levelmin < 1) {
					num_levelmin = 1;
				}
				num_levelmax = num_reflevel + random.Next(0, num_reflevel / 2 + 1);
				if (num_levelmax < num_levelmin) {
					num_levelmax = num_levelmin + 3;
				}
				humanData.survivallevel = random.Next(num_levelmin, num_levelmax);
				do {
					int num_soldierbudget = 50 + (humanData.survivallevel - 1) * 2;
					humanData.state_strength = random.Next(5 + humanData.survivallevel / 4, 12 + humanData.survivallevel / 4) + humanData.survivallevel;
					humanData.state_dexterity = random.Next(5 + humanData.survivallevel / 4, 12 + humanData.survivallevel / 4) + humanData.survivallevel;
					humanData.state_willpower = random.Next(5 + humanData.survivallevel / 4, 12 + humanData.survivallevel / 4) + humanData.survivallevel;
					humanData.state_fitness = num_soldierbudget - (humanData.state_strength + humanData.state_willpower + humanData.state_dexterity);
					if (humanData.state_fitness > 5) {
						break;
					}
					num_statretry++;
				}
				while (num_statretry <= 20);
				if (humanData.state_fitness <= 5) {
					humanData.state_fitness = 20;
				}
				humanData.AHD = null;
				break;
				case 5:
				// Type 5: the level spreads by level/5 either way. Dexterity rolls 5-9 plus
				// level/3, willpower 5-9 plus level/2 and fitness 10-24 plus twice the level;
				// strength takes the rest of 40 + 2*(level-1) and falls back to 10.
				num_levelmin = num_reflevel - random.Next(0, num_reflevel / 5 + 1);
				if (num_levelmin < 1) {
					num_levelmin = 1;
				}
				num_levelmax = num_reflevel + random.Next(0, num_reflevel / 5 + 1);
				if (num_levelmax < num_levelmin) {
					num_levelmax = num_levelmin + 1;
				}
				humanData.survivallevel = random.Next(num_levelmin, num_levelmax);
				do {
					int num_zombiebudget = 40 + (humanData.survivallevel - 1) * 2;
					humanData.state_dexterity = random.Next(5, 10) + humanData.survivallevel / 3;
					humanData.state_willpower = random.Next(5, 10) + humanData.survivallevel / 2;
					humanData.state_fitness = random.Next(10, 25) + humanData.survivallevel * 2;
					humanData.state_strength = num_zombiebudget - (humanData.state_fitness + humanData.state_willpower + humanData.state_dexterity);
					if (humanData.state_strength > 5) {
						break;
					}
					num_statretry++;
				}
				while (num_statretry <= 20);
				if (humanData.state_strength <= 5) {
					humanData.state_strength = 10;
				}
				humanData.AHD = null;
				break;
				case 6:
				// Type 6 rolls attributes like type 4 but with a -level/5 to +level/3 level
				// spread.
				num_levelmin = num_reflevel - random.Next(0, num_reflevel / 5 + 1);
				if (num_levelmin < 1) {
					num_levelmin = 1;
				}
				num_levelmax = num_reflevel + random.Next(0, num_reflevel / 3 + 1);
				if (num_levelmax < num_levelmin) {
					num_levelmax = num_levelmin + 3;
				}
				humanData.survivallevel = random.Next(num_levelmin, num_levelmax);
				do {
					int num_traderbudget = 50 + (humanData.survivallevel - 1) * 2;
					humanData.state_strength = random.Next(5 + humanData.survivallevel / 4, 12 + humanData.survivallevel / 4) + humanData.survivallevel;
					humanData.state_dexterity = random.Next(5 + humanData.survivallevel / 4, 12 + humanData.survivallevel / 4) + humanData.survivallevel;
					humanData.state_willpower = random.Next(5 + humanData.survivallevel / 4, 12 + humanData.survivallevel / 4) + humanData.survivallevel;
					humanData.state_fitness = num_traderbudget - (humanData.state_strength + humanData.state_willpower + humanData.state_dexterity);
					if (humanData.state_fitness > 5) {
						break;
					}
					num_statretry++;
				}
				while (num_statretry <= 20);
				if (humanData.state_fitness <= 5) {
					humanData.state_fitness = 20;
				}
				// Type 6 also gets tradestate 1-7 and tradeproposal 2-4.
				humanData.tradestate = random.Next(1, 8);
				humanData.tradeproposal = random.Next(2, 5);
				humanData.AHD = null;
				break;
			}
			// Derived stats come from the final attributes, and for NPC types the reference level
			// adds level/8 (types 2, 3, 4, 6) or level/5 (type 5) to maximum life.
			humanData.StateChange(characterInfo.chartype, num_reflevel);
			// Types 1 to 4 and 6 start with weapon row 28 and type 5 with row 29, placed in both
			// slots; NPC slot choice below can replace it.
			if (input_gentype == 1 || input_gentype == 2 || input_gentype == 3 || input_gentype == 4 || input_gentype == 6) {
				string num_humanweapon = GameData.NewItem(1, input_pos, input_pos, 28, 1);
				humanData.GetItem(num_humanweapon);
				humanData.weaponslot[0] = num_humanweapon;
				humanData.weaponslot[1] = num_humanweapon;
			} else if (input_gentype == 5) {
				string num_zombieweapon = GameData.NewItem(1, input_pos, input_pos, 29, 1);
				humanData.GetItem(num_zombieweapon);
				humanData.weaponslot[0] = num_zombieweapon;
				humanData.weaponslot[1] = num_zombieweapon;
			}
			// Only the player wears a costume item here; NPC stats and looks come from SetNPC.
			if (input_gentype == 1) {
				humanData.SetCostume(humanData.usecostume);
			}
			if (input_gentype == 2 || input_gentype == 3 || input_gentype == 4 || input_gentype == 5 || input_gentype == 6) {
				int num_charindex = 0;
				// With input_index 0, a CharData entry is drawn at random from those of this type
				// whose minlevel is at most the reference level, and that candidate list must not
				// be empty. A nonzero index is used when CharData has it; otherwise the same
				// random draw applies.
				if (input_index == 0) {
					if (input_gentype != 5) {
						for (int i = 1; i <= BaseData.CharData[input_gentype].Count; i++) {
							if (BaseData.CharData[input_gentype][i].type == input_gentype && BaseData.CharData[input_gentype][i].minlevel <= num_reflevel) {
								list_charcandidate.Add(i);
							}
						}
						num_charindex = list_charcandidate[random.Next(0, list_charcandidate.Count)];
					} else if (num_reflevel > 30) {
						if (random.Next(0, 100) > 10) {
							int num_rerollcount = 0;
							while (true) {
								for (int j = 1; j <= BaseData.CharData[input_gentype].Count; j++) {
									if (BaseData.CharData[input_gentype][j].type == input_gentype && BaseData.CharData[input_gentype][j].minlevel <= num_reflevel) {
										list_charcandidate.Add(j);
									}
								}
								num_charindex = list_charcandidate[random.Next(0, list_charcandidate.Count)];
								if (num_charindex != 31) {
									if (num_charindex < 32 || num_charindex > 35 || num_rerollcount == 1) {
										break;
									}
									num_rerollcount++;
								}
							}
						} else {
							num_charindex = random.Next(32, 36);
						}
					} else {
						// At reference 30 or below, entries 31-35 are redrawn until an entry below
						// 31 or above 35 comes up.
						do {
							for (int k = 1; k <= BaseData.CharData[input_gentype].Count; k++) {
								if (BaseData.CharData[input_gentype][k].type == input_gentype && BaseData.CharData[input_gentype][k].minlevel <= num_reflevel) {
									list_charcandidate.Add(k);
								}
							}
							num_charindex = list_charcandidate[random.Next(0, list_charcandidate.Count)];
							if (num_charindex < 31) {
								break;
							}
						}
						while (num_charindex <= 35);
					}
				} else if (BaseData.CharData[input_gentype].ContainsKey(input_index)) {
					num_charindex = input_index;
				} else {
					for (int l = 1; l <= BaseData.CharData[input_gentype].Count; l++) {
						if (BaseData.CharData[input_gentype][l].type == input_gentype && BaseData.CharData[input_gentype][l].minlevel <= num_reflevel) {
							list_charcandidate.Add(l);
						}
					}
					num_charindex = list_charcandidate[random.Next(0, list_charcandidate.Count)];
				}
				// A result of 0 falls back to entry 1.
				if (num_charindex == 0) {
					num_charindex = 1;
				}
				// usecostume holds the CharData index as text here because SetNPC parses it; it is
				// cleared once gear has been handed out.
				humanData.usecostume = num_charindex.ToString();
				humanData.SetNPC(input_gentype);
				// Each CharData weapon entry may be handed out by weapon type: type 1 after a roll
				// over 30, type 2 after a roll over 50, type 4 directly, then a chance scaled by
				// the reference level decides. Rows with pro set count for types 1 and 2 only once
				// MissionList holds "501022", and type 1 checks that flag in a second, separate
				// draw that ignores pro, so one entry can yield two copies. Entries of 0 and other
				// types are skipped.
				for (int m = 0; m < BaseData.CharData[input_gentype][num_charindex].weapon.Length; m++) {
					int num_weaponindex = BaseData.CharData[input_gentype][num_charindex].weapon[m];
					if (num_weaponindex != 0) {
						int type = BaseData.WeaponData[num_weaponindex].type;
						if (type != 1) {
							if (type != 2) {
								if (type == 4) {
									// E.g. reference 10: Next(0, 60) > 35 passes 24 times in 60.
									if (random.Next(0, 50 + num_reflevel) > 35) {
										string num_gearitem = GameData.NewItem(1, input_pos, input_pos, num_weaponindex, 1);
										if (num_gearitem != string.Empty) {
											humanData.GetItem(num_gearitem);
										}
									}
								}
							} else if (random.Next(0, 100) > 50) {
								if (BaseData.WeaponData[num_weaponindex].pro == 0) {
									// Next(0, 50 + level) > 60 needs a reference level of at least
									// 12; level 12 passes 1 time in 62.
									if (random.Next(0, 50 + num_reflevel) > 60) {
										string num_gearitem = GameData.NewItem(1, input_pos, input_pos, num_weaponindex, 1);
										if (num_gearitem != string.Empty) {
											humanData.GetItem(num_gearitem);
											// The ammo row is found as in NewItem, and a stack of
											// it goes straight into carryitem without GetItem's
											// merging: 0-9 rounds for type 2, 0-4 for type 3, 5-19
											// for type 4, with 0 becoming a default stack in
											// NewItem. Type 6 gets no ammo.
											int num_ammoindex = 0;
											for (int n = 1; n <= BaseData.UseItemData.Count; n++) {
												if (BaseData.UseItemData[n].type == 101 && BaseData.UseItemData[n].lowtype == GameData.ItemDic[num_gearitem].weaponinfo.ammo) {
													num_ammoindex = n;
													break;
												}
											}
											switch (input_gentype) {
												case 2:
												num_gearitem = GameData.NewItem(2, input_pos, input_pos, num_ammoindex, random.Next(0, 10));
												humanData.carryitem.Add(num_gearitem);
												break;
												case 3:
												num_gearitem = GameData.NewItem(2, input_pos, input_pos, num_ammoindex, random.Next(0, 5));
												humanData.carryitem.Add(num_gearitem);
												break;
												case 4:
												num_gearitem = GameData.NewItem(2, input_pos, input_pos, num_ammoindex, random.Next(5, 20));
												humanData.carryitem.Add(num_gearitem);
												break;
											}
										}
									}
								} else if (GameData.MissionList.ContainsKey("501022")) {
									if (random.Next(0, 50 + num_reflevel) > 60) {
										string num_gearitem = GameData.NewItem(1, input_pos, input_pos, num_weaponindex, 1);
										if (num_gearitem != string.Empty) {
											humanData.GetItem(num_gearitem);
											int num_proammoindex = 0;
											for (int num15 = 1; num15 <= BaseData.UseItemData.Count; num15++) {
												if (BaseData.UseItemData[num15].type == 101 && BaseData.UseItemData[num15].lowtype == GameData.ItemDic[num_gearitem].weaponinfo.ammo) {
													num_proammoindex = num15;
													break;
												}
											}
											switch (input_gentype) {
												case 2:
												num_gearitem = GameData.NewItem(2, input_pos, input_pos, num_proammoindex, random.Next(0, 10));
												humanData.carryitem.Add(num_gearitem);
												break;
												case 3:
												num_gearitem = GameData.NewItem(2, input_pos, input_pos, num_proammoindex, random.Next(0, 5));
												humanData.carryitem.Add(num_gearitem);
												break;
												case 4:
												num_gearitem = GameData.NewItem(2, input_pos, input_pos, num_proammoindex, random.Next(5, 20));
												humanData.carryitem.Add(num_gearitem);
												break;
											}
										}
									}
								}
							}
						} else if (random.Next(0, 100) > 30) {
							// E.g. reference 10: Next(0, 35) > 25 passes 9 times in 35, and a
							// reference of at least 2 is needed to pass at all.
							if (BaseData.WeaponData[num_weaponindex].pro == 0 && random.Next(0, 25 + num_reflevel) > 25) {
								string num_gearitem = GameData.NewItem(1, input_pos, input_pos, num_weaponindex, 1);
								if (num_gearitem != string.Empty) {
									humanData.GetItem(num_gearitem);
								}
							}
							if (GameData.MissionList.ContainsKey("501022") && random.Next(0, 25 + num_reflevel) > 25) {
								string num_gearitem = GameData.NewItem(1, input_pos, input_pos, num_weaponindex, 1);
								if (num_gearitem != string.Empty) {
									humanData.GetItem(num_gearitem);
								}
							}
						}
					}
				}
				// The CharData index is no longer needed after SetNPC, so NPCs end with no worn
				// costume.
				humanData.usecostume = string.Empty;
				// Three passes over the carried weapons assign the two slots: type 2 weapons
				// first, then type 1, then type 3.
				if (input_gentype == 2 || input_gentype == 3 || input_gentype == 4 || input_gentype == 6) {
					for (int num16 = 0; num16 < humanData.carryitem.Count; num16++) {
						if (GameData.ItemDic[humanData.carryitem[num16]].itemtype == 1 && GameData.ItemDic[humanData.carryitem[num16]].weaponinfo.type == 2) {
							if (humanData.weaponslot[0] != string.Empty) {
								if (GameData.ItemDic[humanData.carryitem[0]].weaponinfo.type == 2) {
									if (GameData.ItemDic[humanData.carryitem[num16]].weaponinfo.dammin > GameData.ItemDic[humanData.carryitem[0]].weaponinfo.dammin) {
										humanData.weaponslot[0] = humanData.carryitem[num16];
									}
								} else {
									humanData.weaponslot[0] = humanData.carryitem[num16];
								}
							} else {
								humanData.weaponslot[0] = humanData.carryitem[num16];
							}
						}
					}
					for (int num17 = 0; num17 < humanData.carryitem.Count; num17++) {
						if (GameData.ItemDic[humanData.carryitem[num17]].itemtype == 1 && GameData.ItemDic[humanData.carryitem[num17]].weaponinfo.type == 1) {
							if (humanData.weaponslot[0] != string.Empty) {
								if (GameData.ItemDic[humanData.carryitem[0]].weaponinfo.type == 1) {
									if (GameData.ItemDic[humanData.carryitem[num17]].weaponinfo.dammin > GameData.ItemDic[humanData.carryitem[0]].weaponinfo.dammin) {
										humanData.weaponslot[1] = humanData.weaponslot[0];
										humanData.weaponslot[0] = humanData.carryitem[num17];
									}
								} else if (GameData.ItemDic[humanData.carryitem[0]].weaponinfo.type == 2) {
									if (humanData.weaponslot[1] != string.Empty) {
										if (GameData.ItemDic[humanData.carryitem[1]].weaponinfo.type == 1) {
											if (GameData.ItemDic[humanData.carryitem[1]].weaponinfo.dammin > GameData.ItemDic[humanData.carryitem[1]].weaponinfo.dammin) {
												humanData.weaponslot[1] = humanData.carryitem[num17];
											}
										} else {
											humanData.weaponslot[1] = humanData.carryitem[num17];
										}
									} else {
										humanData.weaponslot[1] = humanData.carryitem[num17];
									}
								} else if (GameData.ItemDic[humanData.carryitem[0]].weaponinfo.type == 3) {
									humanData.weaponslot[0] = humanData.carryitem[num17];
								}
							} else {
								humanData.weaponslot[0] = humanData.carryitem[num17];
							}
						}
					}
					for (int num18 = 0; num18 < humanData.carryitem.Count; num18++) {
						if (GameData.ItemDic[humanData.carryitem[num18]].itemtype == 1 && GameData.ItemDic[humanData.carryitem[num18]].weaponinfo.type == 3) {
							if (humanData.weaponslot[0] == string.Empty) {
								humanData.weaponslot[0] = humanData.carryitem[num18];
							}
							if (humanData.weaponslot[1] != string.Empty) {
								break;
							}
							humanData.weaponslot[1] = humanData.carryitem[num18];
							break;
						}
					}
				} else if (input_gentype == 5) {
					// Type 5 only considers type 4 weapons for its slots.
					for (int num19 = 0; num19 < humanData.carryitem.Count; num19++) {
						if (GameData.ItemDic[humanData.carryitem[num19]].itemtype == 1 && GameData.ItemDic[humanData.carryitem[num19]].weaponinfo.type == 4) {
							if (humanData.weaponslot[0] != string.Empty) {
								if (GameData.ItemDic[humanData.carryitem[0]].weaponinfo.type == 4 && GameData.ItemDic[humanData.carryitem[num19]].weaponinfo.dammin > GameData.ItemDic[humanData.carryitem[0]].weaponinfo.dammin) {
									humanData.weaponslot[1] = humanData.weaponslot[0];
									humanData.weaponslot[0] = humanData.carryitem[num19];
								}
							} else {
								humanData.weaponslot[0] = humanData.carryitem[num19];
							}
						}
					}
				}
				// The number of loot rolls starts at 20 and grows with the reference level and
				// type. E.g. reference 12: 20 + 2 + Next(1, 4) gives 23-25, and a type 6 then adds
				// 5 + Next(0, 4).
				int num_lootcount = 20;
				if (num_reflevel > 2 && num_reflevel <= 8) {
					num_lootcount += 1 + random.Next(0, num_reflevel / 2);
				} else if (num_reflevel > 8 && num_reflevel <= 16) {
					num_lootcount += 2 + random.Next(1, num_reflevel / 3);
				} else if (num_reflevel > 16) {
					num_lootcount += 3 + random.Next(2, num_reflevel / 4);
				}
				if (input_gentype == 5) {
					num_lootcount += 2 + random.Next(0, num_reflevel / 4);
				} else if (input_gentype == 6) {
					num_lootcount += 5 + random.Next(0, num_reflevel / 3);
				}
				// Type 5 entries 31-35 roll 200 times and entry 40 300 times, but they stop once
				// their carried load reaches 20.
				if (input_gentype == 5) {
					if (humanData.index >= 31 && humanData.index <= 35) {
						num_lootcount = 200;
					} else if (humanData.index == 40) {
						num_lootcount = 300;
					}
				}
				// Gentype 7 characters skip all loot, including the extra items below.
				if (!ok_defencezombie) {
					for (int num21 = 0; num21 < num_lootcount; num21++) {
						System.Random random2 = new System.Random(RandomGenerator.GetNext());
						int num_lootgentype = random2.Next(1, 4);
						int num_lootsubtype = 0;
						int num_lootindex = 0;
						int num_lootamount = 0;
						// Each roll picks category 1-3 with a new Random: weapons need over 93,
						// use items over 65, costumes over 94 with subtype 50. Rolls that create
						// nothing are not repeated, so the loop count is an upper bound.
						switch (num_lootgentype) {
							case 1:
							num_lootsubtype = 0;
							switch (num_lootsubtype) {
								case 0:
								if (random2.Next(0, 100) > 93) {
									num_lootindex = GameData.ItemGenNum(num_lootgentype, num_lootsubtype);
								}
								break;
								case 1:
								if (random2.Next(0, 100) > 89) {
									num_lootindex = GameData.ItemGenNum(num_lootgentype, num_lootsubtype);
								}
								break;
								case 2:
								if (random2.Next(0, 100) > 94) {
									num_lootindex = GameData.ItemGenNum(num_lootgentype, num_lootsubtype);
								}
								break;
							}
							break;
							case 2:
							if (random2.Next(0, 100) > 65) {
								do {
									num_lootsubtype = random2.Next(101, 109);
								} while (num_lootsubtype == 107);
								// Unlike the active object fillers, the use item index is drawn as
								// soon as the 65 roll passes; only an amount of 0 cancels it.
								num_lootindex = GameData.ItemGenNum(num_lootgentype, num_lootsubtype);
								switch (num_lootsubtype) {
									case 101:
									if (random2.Next(0, 100) > 60) {
										num_lootamount = random2.Next(0, 4);
									} else {
										num_lootamount = random2.Next(2, 6);
									}
									break;
									case 102:
									if (random2.Next(0, 100) > 50) {
										num_lootamount = random2.Next(0, 2);
									} else {
										num_lootamount = random2.Next(0, 3);
									}
									break;
									case 103:
									if (random2.Next(0, 100) > 65) {
										num_lootamount = 0;
									} else {
										num_lootamount = random2.Next(1, 3);
									}
									break;
									case 104:
									if (random2.Next(0, 100) > 70) {
										num_lootamount = random2.Next(0, 2);
									} else {
										num_lootamount = random2.Next(1, 4);
									}
									break;
									case 105:
									if (random2.Next(0, 100) > 50) {
										num_lootamount = 0;
									} else {
										num_lootamount = random2.Next(0, 3);
									}
									break;
									case 106:
									if (random2.Next(0, 100) > 75) {
										num_lootamount = random2.Next(0, 2);
									} else {
										num_lootamount = random2.Next(1, 4);
									}
									break;
									case 108:
									if (random2.Next(0, 100) > 75) {
										num_lootamount = random2.Next(0, 2);
									} else {
										num_lootamount = random2.Next(1, 3);
									}
									break;
								}
								if (num_lootamount == 0) {
									num_lootindex = 0;
								}
							}
							break;
							case 3:
							num_lootsubtype = 50;
							if (random2.Next(0, 100) > 94) {
								num_lootindex = GameData.ItemGenNum(num_lootgentype, num_lootsubtype);
							}
							break;
						}
						string num_lootitem = string.Empty;
						if (num_lootindex != 0) {
							if (num_lootgentype == 1 || num_lootgentype == 3) {
								num_lootitem = GameData.NewItem(num_lootgentype, input_pos, input_pos, num_lootindex, 1);
							} else if (num_lootgentype == 2 && num_lootamount != 0 && num_lootamount != 0) {
								num_lootitem = GameData.NewItem(num_lootgentype, input_pos, input_pos, num_lootindex, num_lootamount);
							}
						}
						if (num_lootitem != string.Empty) {
							humanData.GetItem(num_lootitem);
							// For those special type 5 entries the load counts weapon inven plus
							// one per use item or costume, and reaching 20 ends the loop early.
							if (input_gentype == 5) {
								if (humanData.index >= 31 && humanData.index <= 35) {
									int num26 = 0;
									for (int num27 = 0; num27 < humanData.carryitem.Count; num27++) {
										int itemtype = GameData.ItemDic[humanData.carryitem[num27]].itemtype;
										if (itemtype != 1) {
											if (itemtype == 2 || itemtype == 3) {
												num26++;
											}
										} else {
											num26 += GameData.ItemDic[humanData.carryitem[num27]].weaponinfo.inven;
										}
									}
									if (num26 >= 20) {
										break;
									}
								} else if (humanData.index == 40) {
									int num28 = 0;
									for (int num29 = 0; num29 < humanData.carryitem.Count; num29++) {
										int itemtype = GameData.ItemDic[humanData.carryitem[num29]].itemtype;
										if (itemtype != 1) {
											if (itemtype == 2 || itemtype == 3) {
												num28++;
											}
										} else {
											num28 += GameData.ItemDic[humanData.carryitem[num29]].weaponinfo.inven;
										}
									}
									if (num28 >= 20) {
										break;
									}
								}
							}
						}
					}
					// Use item 34 is added: 0-2 units for types 2 to 5, where 0 gives a default
					// stack, and 7 to 13 + level/5 units for type 6.
					string num_extraitem = string.Empty;
					if (input_gentype == 2 || input_gentype == 3 || input_gentype == 4 || input_gentype == 5) {
						num_extraitem = GameData.NewItem(2, input_pos, input_pos, 34, random.Next(0, 3));
						if (num_extraitem != string.Empty) {
							humanData.GetItem(num_extraitem);
						}
					} else if (input_gentype == 6) {
						num_extraitem = GameData.NewItem(2, input_pos, input_pos, 34, random.Next(7, 14 + num_reflevel / 5));
						humanData.GetItem(num_extraitem);
					}
					// One subtype 103 item with 1-2 units is added when Next(0, level + 50) > 30;
					// e.g. reference 10 passes 29 times in 60.
					if (random.Next(0, num_reflevel + 50) > 30) {
						int input_index2 = GameData.ItemGenNum(2, 103);
						string text8 = GameData.NewItem(2, input_pos, input_pos, input_index2, random.Next(1, 3));
						humanData.GetItem(text8);
					}
				}
			}
			// Current vitals start below their maxima: the player at 70% life and mental, NPCs at
			// their randomized ceilings.
			if (input_gentype == 1) {
				humanData.FirstChange();
			} else {
				humanData.FirstChangeNPC();
			}
			characterInfo.humaninfo = humanData;
			GameData.CharDic.Add(num_charkey, characterInfo);
			return num_charkey;
		}

		/// <summary>
		/// Resets the existing player "1" at a new position, keeping carried items, attributes,
		/// level and AHD. It clears buffs and slots, recomputes derived stats, puts a type 3 weapon
		/// in both slots, applies the worn costume again and redraws vitals through FirstChange.
		/// </summary>
		public static void NewPlayer(GameData.Vector3Save vec_pos) {
			GameData.CharDic["1"].pos.SetVector3(vec_pos.x, vec_pos.y, vec_pos.z);
			GameData.HumanData humanData = GameData.CharDic["1"].humaninfo;
			humanData.index = 0;
			humanData.type = 0;
			humanData.lowtype = 0;
			for (int i = 0; i < 2; i++) {
				humanData.weaponslot[i] = string.Empty;
				humanData.quickslot[i] = string.Empty;
			}
			humanData.buff.Clear();
			humanData.StateChange(1, 0);
			string text_slotweapon = string.Empty;
			// The last type 3 weapon in carryitem wins; with none, both slots become empty.
			for (int j = 0; j < humanData.carryitem.Count; j++) {
				if (GameData.ItemDic[humanData.carryitem[j]].itemtype == 1 && GameData.ItemDic[humanData.carryitem[j]].weaponinfo.type == 3) {
					text_slotweapon = humanData.carryitem[j];
				}
			}
			humanData.weaponslot[0] = text_slotweapon;
			humanData.weaponslot[1] = text_slotweapon;
			humanData.SetCostume(humanData.usecostume);
			humanData.FirstChange();
			GameData.CharDic["1"].humaninfo = humanData;
		}

		/// <summary>
		/// Mission numbers as strings; only presence is read in this class.
		/// </summary>
		public static Dictionary<string, int> MissionList = new Dictionary<string, int>();

		/// <summary>
		/// Progress keyed by the decimal form of the int key built in AddAchievement.
		/// </summary>
		public static Dictionary<string, GameData.AchievementInfo> AchievementList = new Dictionary<string, GameData.AchievementInfo>();

		/// <summary>
		/// Values are 1 after JournalInit and 2 after JournalOld.
		/// </summary>
		public static Dictionary<string, int> JournalList = new Dictionary<string, int>();

		public static GameData.BaseInfo BI = new GameData.BaseInfo();

		public static GameData.PlayerInfo PI = new GameData.PlayerInfo();

		public static GameData.DefenceInfoGame DIG = new GameData.DefenceInfoGame();

		public static GameData.DefenceInfo DI = new GameData.DefenceInfo();

		public static List<GameData.SupplyInfo> SupplyList = new List<GameData.SupplyInfo>();

		/// <summary>
		/// Every item by key. Active objects, characters and slots hold only these keys, so
		/// removing an entry here does not update them.
		/// </summary>
		public static Dictionary<string, GameData.ItemInfo> ItemDic = new Dictionary<string, GameData.ItemInfo>();

		/// <summary>
		/// "1" is the player and "2" the defence character; every other key is a nine-digit key
		/// from NewCharacter.
		/// </summary>
		public static Dictionary<string, GameData.CharacterInfo> CharDic = new Dictionary<string, GameData.CharacterInfo>();

		public static Dictionary<string, GameData.MapInfo> MapDic = new Dictionary<string, GameData.MapInfo>();

		/// <summary>
		/// Codes "BIN" + three-digit building number + rotation digit, set to 1 when NewItem places
		/// that building behind a door; type 2 door draws avoid codes already present.
		/// </summary>
		public static Dictionary<string, int> MBOpen = new Dictionary<string, int>();

		/// <summary>
		/// Building records keyed by a door's building_conect value.
		/// </summary>
		public static Dictionary<string, GameData.BuildingInfo> BuildingDic = new Dictionary<string, GameData.BuildingInfo>();

		public static GameData.EnvironmentInfo EI = new GameData.EnvironmentInfo();

		public static GameData.EnvironmentInfo EID = new GameData.EnvironmentInfo();

		public static GameData.AdInfo AI = new GameData.AdInfo();

		/// <summary>
		/// Progress of one achievement: the cumulative event count, the level reached, and the
		/// effect type passed to SetAchievement on each level-up.
		/// </summary>
		[Serializable]
		public class AchievementInfo {
			public AchievementInfo() {
				this.level = 0;
				this.count = 0;
				this.type = 0;
			}

			public void SetAchievementType(int num_efftype) {
				this.type = num_efftype;
			}

			/// <summary>
			/// Counts one event and raises the level by at most one per call. Level n+1 needs the
			/// cumulative count to reach base count*(n+1): with base count 5, levels come at 5, 10
			/// and 15 events until maxlevel. At maxlevel counting goes on but returns false.
			/// </summary>
			public bool Add(int num_name) {
				this.count++;
				int maxlevel = BaseData.AchievementList[num_name].maxlevel;
				if (this.level < maxlevel) {
					// Reads the BaseData entry on every call, so the key must exist there.
					int num_needcount = BaseData.AchievementList[num_name].count * (this.level + 1);
					if (this.count >= num_needcount) {
						this.level++;
						GameData.SetAchievement(this.type);
						return true;
					}
				}
				return false;
			}

			public int level;

			public int count;

			public int type;
		}

		/// <summary>
		/// Settings and progress flags saved with the game. Most Switch methods cycle an int
		/// through a fixed order; values outside that order stay unchanged.
		/// </summary>
		[Serializable]
		public class BaseInfo {
			public BaseInfo() {
				this.tutorial = 0;
				this.firstgame = 0;
				this.deadcount = 0;
				this.safeNPC = 0;
				this.quality = 1;
				this.qualityfirst = false;
				this.soundonoff = 1;
				this.flash = 1;
				this.camera = 1;
				this.name = 1;
				this.language = 0;
				this.languagefirst = false;
				this.totaltime = 0;
				this.lifeonoff = 1;
				this.attackauto = 2;
				this.mouse = 1;
				this.music = 1;
				this.search = 0;
				this.joystick = 0;
				this.labo_first = 0;
				this.inventype = 0;
				this.menutype = 0;
				this.hotkeyhelp = 0;
				this.hotkeyfirst = 0;
				this.display = 0;
				this.displayfull = 0;
				this.difficulty = 0;
				// usepro starts as 100 random 26-character strings from CreatePassword.
				this.usepro = new string[100];
				for (int i = 0; i < 100; i++) {
					this.usepro[i] = this.CreatePassword(26);
				}
				this.ad_itemnum = string.Empty;
				this.ad_change = 0;
				this.helpsub = new int[40];
				for (int j = 0; j < 40; j++) {
					this.helpsub[j] = 0;
				}
				this.quickmenu = new int[5];
				for (int k = 0; k < 5; k++) {
					this.quickmenu[k] = 0;
				}
				this.hackingtime = 0f;
				this.shelterbox = string.Empty;
			}

			/// <summary>
			/// Replaces one usepro entry, whose position comes from SafeData.GetSafeMatch applied
			/// twice to BaseData.GetName(99), with a new random string.
			/// </summary>
			public void UseProReset() {
				this.usepro[SafeData.GetSafeMatch(SafeData.GetSafeMatch(BaseData.GetName(99)))] = this.CreatePassword(26);
			}

			/// <summary>
			/// Builds a string of length characters, each drawn uniformly from the 26 lowercase
			/// letters and 10 digits; a length of 0 or less gives an empty string.
			/// </summary>
			public string CreatePassword(int length) {
				StringBuilder stringBuilder = new StringBuilder();
				System.Random random = new System.Random(RandomGenerator.GetNext());
				while (0 < length--) {
					stringBuilder.Append("abcdefghijklmnopqrstuvwxyz1234567890"[random.Next("abcdefghijklmnopqrstuvwxyz1234567890".Length)]);
				}
				return stringBuilder.ToString();
			}

			/// <summary>
			/// Adds one to totaltime, the stamp NewItem gives new items.
			/// </summary>
			public void GetTotalTime() {
				this.totaltime++;
			}

			/// <summary>
			/// Cycles difficulty in the order 0, 2, 3, 4, 1 and back to 0.
			/// </summary>
			public void SwitchLevel() {
				switch (this.difficulty) {
					case 0:
					this.difficulty = 2;
					break;
					case 1:
					this.difficulty = 0;
					break;
					case 2:
					this.difficulty = 3;
					break;
					case 3:
					this.difficulty = 4;
					break;
					case 4:
					this.difficulty = 1;
					break;
				}
			}

			/// <summary>
			/// Cycles hotkeyhelp 0, 1, 2 and back to 0.
			/// </summary>
			public void SwitchHotkeyHelp() {
				switch (this.hotkeyhelp) {
					case 0:
					this.hotkeyhelp = 1;
					break;
					case 1:
					this.hotkeyhelp = 2;
					break;
					case 2:
					this.hotkeyhelp = 0;
					break;
				}
			}

			/// <summary>
			/// Cycles display 0, 1, 2 and back to 0; SetDisplay can store any value.
			/// </summary>
			public void SwitchDisplay() {
				switch (this.display) {
					case 0:
					this.display = 1;
					break;
					case 1:
					this.display = 2;
					break;
					case 2:
					this.display = 0;
					break;
				}
			}

			public void SetDisplay(int num_temp) {
				this.display = num_temp;
			}

			public void SetHotkeyFirst() {
				this.hotkeyfirst = 1;
			}

			/// <summary>
			/// Like the other two-state toggles here, only 0 becomes 1; any other value, not just
			/// 1, becomes 0.
			/// </summary>
			public void SwitchJoystick() {
				if (this.joystick == 0) {
					this.joystick = 1;
					return;
				}
				this.joystick = 0;
			}

			public void SetDisplayFull() {
				if (this.displayfull == 0) {
					this.displayfull = 1;
					return;
				}
				this.displayfull = 0;
			}

			public void SwitchFlash() {
				if (this.flash == 0) {
					this.flash = 1;
					return;
				}
				this.flash = 0;
			}

			/// <summary>
			/// Cycles mouse 0, 1, 2 and back to 0.
			/// </summary>
			public void SwitchMouse() {
				switch (this.mouse) {
					case 0:
					this.mouse = 1;
					break;
					case 1:
					this.mouse = 2;
					break;
					case 2:
					this.mouse = 0;
					break;
				}
			}

			public void SwitchSafe() {
				if (this.safeNPC == 0) {
					this.safeNPC = 1;
					return;
				}
				this.safeNPC = 0;
			}

			public void SwitchSound() {
				if (this.soundonoff == 0) {
					this.soundonoff = 1;
					return;
				}
				this.soundonoff = 0;
			}

			public void SwitchMusic() {
				if (this.music == 0) {
					this.music = 1;
					return;
				}
				this.music = 0;
			}

			public void SwitchSearch() {
				if (this.search == 0) {
					this.search = 1;
					return;
				}
				this.search = 0;
			}

			public void SetQuality(int num_temp) {
				this.quality = num_temp;
			}

			/// <summary>
			/// Steps quality up and wraps to 0 after 3, so any value of 3 or more becomes 0.
			/// </summary>
			public void SwitchQuality() {
				this.quality++;
				if (this.quality > 3) {
					this.quality = 0;
				}
			}

			public void SwitchCamera() {
				if (this.camera == 0) {
					this.camera = 1;
					return;
				}
				this.camera = 0;
			}

			public void SwitchLife() {
				if (this.lifeonoff == 0) {
					this.lifeonoff = 1;
					return;
				}
				this.lifeonoff = 0;
			}

			/// <summary>
			/// Cycles attackauto 0, 1, 2, 3 and back to 0; the constructor's default is 2.
			/// </summary>
			public void SwitchAttackAuto() {
				switch (this.attackauto) {
					case 0:
					this.attackauto = 1;
					break;
					case 1:
					this.attackauto = 2;
					break;
					case 2:
					this.attackauto = 3;
					break;
					case 3:
					this.attackauto = 0;
					break;
				}
			}

			public void SetQualityFirst() {
				this.qualityfirst = true;
			}

			public void SetLanguage(int num_temp) {
				this.language = num_temp;
			}

			public void SetLanguageFirst() {
				this.languagefirst = true;
			}

			/// <summary>
			/// Writes into the same usepro entry as UseProReset the value BaseData.GetName returns
			/// for that entry's position.
			/// </summary>
			public void SetPro() {
				this.usepro[SafeData.GetSafeMatch(SafeData.GetSafeMatch(BaseData.GetName(99)))] = BaseData.GetName(SafeData.GetSafeMatch(SafeData.GetSafeMatch(BaseData.GetName(99))));
			}

			public void SetRestore() {
			}

			public void TutorialClear() {
				this.tutorial = 1;
			}

			public void SetFirstGame() {
				this.firstgame = 1;
			}

			public void SwitchName() {
				if (this.name == 0) {
					this.name = 1;
					return;
				}
				this.name = 0;
			}

			public void Dead() {
				this.deadcount++;
			}

			/// <summary>
			/// num_tem must be 0-39, the size of helpsub.
			/// </summary>
			public void HelpSubSet(int num_tem) {
				this.helpsub[num_tem] = 1;
			}

			public void SetLabo(int num_temp) {
				this.labo_first = num_temp;
			}

			public void SetHackingTime(float num_temp) {
				this.hackingtime = num_temp;
			}

			public void SetShelterBox(string num_temp) {
				this.shelterbox = num_temp;
			}

			/// <summary>
			/// Copies the first five values into a new array, so later changes to the caller's
			/// array do not reach it; the input needs at least five entries.
			/// </summary>
			public void SetQuickMenu(int[] num_temp) {
				this.quickmenu = new int[5];
				for (int i = 0; i < 5; i++) {
					this.quickmenu[i] = num_temp[i];
				}
			}

			public void SetInven(int num_temp) {
				this.inventype = num_temp;
			}

			public void SwitchInven() {
				if (this.inventype == 0) {
					this.inventype = 1;
					return;
				}
				this.inventype = 0;
			}

			public void SetMenu(int num_temp) {
				this.menutype = num_temp;
			}

			public void SwitchMenu() {
				if (this.menutype == 0) {
					this.menutype = 1;
					return;
				}
				this.menutype = 0;
			}

			public int tutorial;

			public int firstgame;

			public string[] usepro;

			public int safeNPC;

			public int soundonoff;

			public bool qualityfirst;

			public int quality;

			public int flash;

			public int camera;

			public int name;

			public int language;

			public bool languagefirst;

			public int lifeonoff;

			public int attackauto;

			public int music;

			public int search;

			public int joystick;

			public int mouse;

			public int inventype;

			public int menutype;

			public int display;

			public int displayfull;

			public int difficulty;

			public int hotkeyfirst;

			public int hotkeyhelp;

			public string ad_itemnum;

			public int ad_change;

			public int totaltime;

			public int deadcount;

			public int[] helpsub;

			public int labo_first;

			public int labo_sec;

			public float hackingtime;

			public string shelterbox;

			public int[] quickmenu;
		}

		/// <summary>
		/// Player session state: map cell, building, shelter and defence locations, and the battery
		/// counter used by the Flash methods.
		/// </summary>
		[Serializable]
		public class PlayerInfo {
			public PlayerInfo() {
				this.Reset();
			}

			public void Reset() {
				this.name = string.Empty;
				this.goshelter = 0;
				this.newgame = 0;
				this.mapx = 0;
				this.mapz = 0;
				this.inout = -100;
				this.batterystate = 2;
				System.Random random = new System.Random(RandomGenerator.GetNext());
				// The battery starts at 500-1499.
				this.battery = random.Next(500, 1500);
				this.building = string.Empty;
				this.lastdoor = string.Empty;
				this.deadpos = string.Empty;
				this.shelter_building = string.Empty;
				this.shelter_mapx = 0;
				this.shelter_mapz = 0;
				this.defence_building = string.Empty;
				this.shelter_building_d = string.Empty;
				this.shelter_mapx_d = 0;
				this.shelter_mapz_d = 0;
				this.alarmcheck = 0;
			}

			/// <summary>
			/// Keeps the name, shelter and defence locations and map cell, and resets only the
			/// new-game flag, inout, battery and current building.
			/// </summary>
			public void DeadReset() {
				this.newgame = 0;
				this.inout = -100;
				this.batterystate = 2;
				System.Random random = new System.Random(RandomGenerator.GetNext());
				this.battery = random.Next(500, 1500);
				this.building = string.Empty;
			}

			public void SetNewGame() {
				this.newgame = 0;
			}

			/// <summary>
			/// Lowers the battery by one per call and stops at 0.
			/// </summary>
			public void FlashTime() {
				if (this.battery > 0) {
					this.battery--;
				}
			}

			public void FlashReset() {
				this.batterystate = 0;
				this.battery = 0;
			}

			/// <summary>
			/// Refills the battery to 0-3599 plus 72 per achi_battery point, e.g. 3 points add 216;
			/// player "1" with AHD must exist.
			/// </summary>
			public void FlashTimeCharge() {
				this.batterystate = 2;
				System.Random random = new System.Random(RandomGenerator.GetNext());
				this.battery = random.Next(0, 3600);
				this.battery += 72 * GameData.CharDic["1"].humaninfo.AHD.achi_battery;
			}

			public void FlashState(int num_state) {
				this.batterystate = num_state;
			}

			public void SetMap(int mapx_temp, int mapz_temp) {
				this.mapx = mapx_temp;
				this.mapz = mapz_temp;
			}

			public void SetBuilding(string building_temp) {
				this.building = building_temp;
			}

			public void SetShelter(string shelter_temp, int mapx, int mapz) {
				this.shelter_building = shelter_temp;
				this.shelter_mapx = mapx;
				this.shelter_mapz = mapz;
			}

			public void SetShelterDefense(string shelter_temp, int mapx, int mapz) {
				this.shelter_building_d = shelter_temp;
				this.shelter_mapx_d = mapx;
				this.shelter_mapz_d = mapz;
			}

			public void SetDefenceBuilding(string num_temp) {
				this.defence_building = num_temp;
			}

			public void SetFirstSave() {
				this.newgame = 1;
			}

			public void SetInOut(int num_temp) {
				this.inout = num_temp;
			}

			public void Setname(string temp) {
				this.name = temp;
			}

			public void SetDeadPos(string temp) {
				this.deadpos = temp;
			}

			public void SetLastDoor(string temp) {
				this.lastdoor = temp;
			}

			public void SetAlarm(int temp) {
				this.alarmcheck = temp;
			}

			public int newgame;

			public int inout;

			public int mapx;

			public int mapz;

			public string building;

			public string lastdoor;

			public int batterystate;

			public int battery;

			public string shelter_building;

			public int shelter_mapx;

			public int shelter_mapz;

			public string defence_building;

			public string shelter_building_d;

			public int shelter_mapx_d;

			public int shelter_mapz_d;

			public string name;

			public int goshelter;

			public string deadpos;

			public int alarmcheck;
		}

		/// <summary>
		/// Defence mode progress: stage number, upgrade counters, keys of the two weapons
		/// SetDefence builds, and reward keys.
		/// </summary>
		[Serializable]
		public class DefenceInfo {
			public DefenceInfo() {
				this.Reset();
			}

			/// <summary>
			/// Starts at stage 1 with every upgrade counter at 0 and an empty result list.
			/// </summary>
			public void Reset() {
				this.stage = 1;
				this.building = string.Empty;
				this.outdoor = string.Empty;
				this.minigun = string.Empty;
				this.sniper = string.Empty;
				this.upgrade = new int[5, 6];
				for (int i = 0; i < 5; i++) {
					for (int j = 0; j < 6; j++) {
						this.upgrade[i, j] = 0;
					}
				}
				this.result = new List<string>();
			}

			/// <summary>
			/// Adds one to a counter; indexes must be within 0-4 and 0-5.
			/// </summary>
			public void SetUpgrade(int num_item, int num_choice) {
				this.upgrade[num_item, num_choice]++;
			}

			public void SetMinigun(string num_temp) {
				this.minigun = num_temp;
			}

			public void SetSniper(string num_temp) {
				this.sniper = num_temp;
			}

			public void StageClear() {
				this.stage++;
			}

			public void AddResult(string num_item) {
				this.result.Add(num_item);
			}

			/// <summary>
			/// Removes one occurrence of the key from result; the ItemDic entry stays.
			/// </summary>
			public void GetResult(string num_item) {
				this.result.Remove(num_item);
			}

			public int stage;

			public string building;

			public string outdoor;

			public int[,] upgrade;

			public string minigun;

			public string sniper;

			public List<string> result;
		}

		/// <summary>
		/// Results of the current defence run; unlike the other nested types it is not marked
		/// Serializable.
		/// </summary>
		public class DefenceInfoGame {
			/// <summary>
			/// Rewards a cleared stage, then advances DI.stage. Coins rise by a stage-based amount,
			/// a few reward rolls are made, use items of type 104 become coins, and other rewards
			/// go into both this result list and DI.result.
			/// </summary>
			public void Clear() {
				this.result = new List<string>();
				// Coins grow with the stage and are capped at 200, e.g. stage 10 gives 25 and
				// stage 98 or later gives 200.
				int num_coin = GameData.DI.stage * 2 + 5;
				if (num_coin > 200) {
					num_coin = 200;
				}
				this.num_defence_coin += num_coin;
				// One roll per ten stages plus one, capped at 3, e.g. stage 15 gives 2.
				int num_rollcount = GameData.DI.stage / 10 + 1;
				if (num_rollcount > 3) {
					num_rollcount = 3;
				}
				GameData.Vector3Save input_pos = new GameData.Vector3Save();
				for (int i = 0; i < num_rollcount; i++) {
					System.Random random = new System.Random(RandomGenerator.GetNext());
					int num_rewardtype = random.Next(1, 4);
					int num_rewardsubtype = 0;
					int num_rewardindex = 0;
					int num_rewardamount = 0;
					switch (num_rewardtype) {
						case 1:
						num_rewardsubtype = random.Next(0, 3);
						// The drawn subtype is overwritten with 1, so weapon rewards are always
						// weapon type 1 and need no extra roll.
						num_rewardsubtype = 1;
						switch (num_rewardsubtype) {
							case 0:
							if (random.Next(0, 100) > 90) {
								num_rewardindex = GameData.ItemGenNum(num_rewardtype, num_rewardsubtype);
							}
							break;
							case 1:
							num_rewardindex = GameData.ItemGenNum(num_rewardtype, num_rewardsubtype);
							break;
							case 2:
							if (random.Next(0, 100) > 93) {
								num_rewardindex = GameData.ItemGenNum(num_rewardtype, num_rewardsubtype);
							}
							break;
						}
						break;
						case 2:
						// Use item rewards need a roll over 40, take a subtype other than 107, and
						// an amount of 0 cancels the reward.
						if (random.Next(0, 100) > 40) {
							do {
								num_rewardsubtype = random.Next(101, 109);
							} while (num_rewardsubtype == 107);
							num_rewardindex = GameData.ItemGenNum(num_rewardtype, num_rewardsubtype);
							switch (num_rewardsubtype) {
								case 101:
								if (random.Next(0, 100) > 50) {
									num_rewardamount = random.Next(0, 7);
								} else {
									num_rewardamount = random.Next(4, 10);
								}
								break;
								case 102:
								if (random.Next(0, 100) > 40) {
									num_rewardamount = random.Next(0, 2);
								} else {
									num_rewardamount = random.Next(0, 3);
								}
								break;
								case 103:
								if (random.Next(0, 100) > 50) {
									num_rewardamount = 1;
								} else {
									num_rewardamount = random.Next(1, 4);
								}
								break;
								case 104:
								if (random.Next(0, 100) > 50) {
									num_rewardamount = random.Next(6, 12);
								} else {
									num_rewardamount = random.Next(8, 16);
								}
								if (GameData.DI.stage <= 5 && GameData.DI.stage > 15) {
									num_rewardamount *= 2;
								} else if (GameData.DI.stage <= 15 && GameData.DI.stage > 25) {
									num_rewardamount *= 3;
								} else if (GameData.DI.stage <= 25 && GameData.DI.stage > 40) {
									num_rewardamount *= 4;
								} else {
									num_rewardamount *= 5;
								}
								break;
								case 105:
								if (random.Next(0, 100) > 50) {
									num_rewardamount = 0;
								} else {
									num_rewardamount = random.Next(0, 3);
								}
								break;
								case 106:
								if (random.Next(0, 100) > 75) {
									num_rewardamount = random.Next(0, 2);
								} else {
									num_rewardamount = random.Next(1, 4);
								}
								break;
								case 108:
								if (random.Next(0, 100) > 75) {
									num_rewardamount = random.Next(0, 2);
								} else {
									num_rewardamount = random.Next(1, 3);
								}
								break;
							}
							if (num_rewardamount == 0) {
								num_rewardindex = 0;
							}
						}
						break;
						case 3:
						num_rewardsubtype = 50;
						if (random.Next(0, 100) > 94) {
							num_rewardindex = GameData.ItemGenNum(num_rewardtype, num_rewardsubtype);
						}
						break;
					}
					string text_reward = string.Empty;
					if (num_rewardindex != 0) {
						// Weapon and costume rewards come with amount 1.
						if (num_rewardtype == 1 || num_rewardtype == 3) {
							text_reward = GameData.NewItem(num_rewardtype, input_pos, input_pos, num_rewardindex, 1);
						} else if (num_rewardtype == 2 && num_rewardamount != 0 && num_rewardamount != 0) {
							text_reward = GameData.NewItem(num_rewardtype, input_pos, input_pos, num_rewardindex, num_rewardamount);
						}
					}
					if (text_reward != string.Empty) {
						// Use item type 104 rewards turn into coins equal to their amount and are
						// deleted from ItemDic, so only other rewards reach the result lists.
						if (GameData.ItemDic[text_reward].itemtype == 2 && GameData.ItemDic[text_reward].useiteminfo.type == 104) {
							this.num_defence_coin += GameData.ItemDic[text_reward].useiteminfo.amount;
							GameData.ItemDic.Remove(text_reward);
						} else {
							this.result.Add(text_reward);
							GameData.DI.AddResult(text_reward);
						}
					}
				}
				// The stage advances after the rewards, so the coin and roll counts use the
				// cleared stage's number.
				GameData.DI.stage++;
			}

			public void Fail() {
				this.result = new List<string>();
			}

			public bool ok_clear;

			public int num_defence_limit;

			public int num_defence_kill;

			public int num_defence_coin;

			public List<string> result;
		}

		/// <summary>
		/// Holds three distinct random digits, a 7x3 input grid, and the keys of a box and a map.
		/// The value 100 marks unset cells, since digits are 0-9.
		/// </summary>
		[Serializable]
		public class SupplyInfo {
			public SupplyInfo() {
				this.num_state = 0;
				this.num_result = new int[3];
				this.num_inputcount = 0;
				this.num_input = new int[7, 3];
				this.num_box = string.Empty;
				this.num_map = string.Empty;
			}

			/// <summary>
			/// Draws three distinct digits: each 0-9 candidate is redrawn while it equals any slot,
			/// and slots start at 100, so unfilled ones never match.
			/// </summary>
			public void SetSupply(params object[] obj) {
				System.Random random = new System.Random(RandomGenerator.GetNext());
				this.num_state = 0;
				for (int i = 0; i < 3; i++) {
					this.num_result[i] = 100;
				}
				for (int j = 0; j < 3; j++) {
					bool ok_unique = true;
					int num_digit = 0;
					do {
						ok_unique = true;
						num_digit = random.Next(0, 10);
						for (int k = 0; k < 3; k++) {
							if (num_digit == this.num_result[k]) {
								ok_unique = false;
							}
						}
					} while (!ok_unique);
					this.num_result[j] = num_digit;
				}
				this.num_inputcount = 0;
				for (int l = 0; l < 7; l++) {
					for (int m = 0; m < 3; m++) {
						this.num_input[l, m] = 100;
					}
				}
				// obj[0] and obj[1] are cast to string, so they must be strings or null.
				this.num_box = (string)obj[0];
				this.num_map = (string)obj[1];
			}

			public int num_state;

			public int[] num_result;

			public int num_inputcount;

			public int[,] num_input;

			public string num_box;

			public string num_map;
		}

		/// <summary>
		/// One item of any category: itemtype tells which info field NewItem set; the others stay
		/// null.
		/// </summary>
		[Serializable]
		public class ItemInfo {
			public int itemtype;

			public GameData.Vector3Save pos;

			public GameData.Vector3Save rot;

			public GameData.WeaponData weaponinfo;

			public GameData.UseItemData useiteminfo;

			public GameData.CostumeData costumeinfo;

			public GameData.ActiveData activeinfo;

			public GameData.DoorData doorinfo;

			public GameData.JournalData journalinfo;

			public GameData.SubwayData subwayinfo;
		}

		/// <summary>
		/// One weapon's stats after the rolls in NewItem, RemodelItem and ImproveItem.
		/// </summary>
		[Serializable]
		public class WeaponData {
			public int index;

			public int name;

			public int type;

			public int lowtype;

			public float dammin;

			public float dammax;

			public float dura;

			public float durathis;

			public float duradecre;

			public float accuracy;

			public float noise;

			public float rof;

			public float us;

			public float rt;

			public int ammo;

			public float ammoweight;

			public int maginammo;

			public int mag;

			public float recoil;

			public float weight;

			public float range;

			public int critical;

			public int price;

			public int inven;

			public int count;

			public int hm;

			public int time;

			public int um;

			/// <summary>
			/// Applied mod numbers in ascending order; SetDefence also stores 101-103 here for the
			/// sniper.
			/// </summary>
			public List<int> gm = new List<int>();
		}

		/// <summary>
		/// One use item stack.
		/// </summary>
		[Serializable]
		public class UseItemData {
			public int index;

			public int name;

			public int type;

			public int lowtype;

			public float weight;

			/// <summary>
			/// amount is the stack size and maxcount the limit used when stacks merge or split in
			/// BoxIn, GetItem and the compaction methods.
			/// </summary>
			public int amount;

			public int maxcount;

			public int price;

			public int inven;

			public int info;

			public int exp;

			public int time;

			public List<GameData.EffectInfo> effect = new List<GameData.EffectInfo>();
		}

		[Serializable]
		public class EffectInfo {
			public EffectInfo() {
			}

			public int type;

			public int level;
		}

		/// <summary>
		/// One costume's stats after rolls; carrymax is capped at 20 by mod 2, and the resistances
		/// at 1.
		/// </summary>
		[Serializable]
		public class CostumeData {
			public int index;

			public int name;

			public int type;

			public int lowtype;

			public float dura;

			public float durathis;

			public float weight;

			public float meleereg;

			public float gunreg;

			public float bioreg;

			public float walkspeedbonus;

			public int carrymax;

			public int price;

			public int inven;

			public int count;

			public int hm;

			public int time;

			public List<int> gm = new List<int>();
		}

		/// <summary>
		/// Data of an object with contents: carryitem holds ItemDic keys, subinfo the per-slot or
		/// listed rules, and size is both the slot count for types 150 and 156 and the free-slot
		/// limit in BoxIn.
		/// </summary>
		[Serializable]
		public class ActiveData {
			public int index;

			public int name;

			public int type;

			public int lowtype;

			public int size;

			public int time;

			public List<GameData.ActiveInfo> subinfo = new List<GameData.ActiveInfo>();

			public List<string> carryitem = new List<string>();
		}

		[Serializable]
		public class ActiveInfo {
			public int itemtype;

			public int type;

			public int index;
		}

		[Serializable]
		public class DoorData {
			public int type;

			/// <summary>
			/// The BuildingDic key reserved by NewItem for a nonzero door type.
			/// </summary>
			public string building_conect;

			public string building_this;
		}

		[Serializable]
		public class JournalData {
			public int num;
		}

		[Serializable]
		public class SubwayData {
			public int index;

			public int openclose;
		}

		/// <summary>
		/// Serializable x, y and z floats; GetVector3 returns them boxed in an object array.
		/// </summary>
		[Serializable]
		public class Vector3Save {
			public Vector3Save() {
				this.x = 0f;
				this.y = 0f;
				this.z = 0f;
			}

			public void SetVector3(float x_temp, float y_temp, float z_temp) {
				this.x = x_temp;
				this.y = y_temp;
				this.z = z_temp;
			}

			public object[] GetVector3() {
				return new object[]{
					this.x,
					this.y,
					this.z
				};
			}

			public float x;

			public float y;

			public float z;
		}

		/// <summary>
		/// chartype holds the type NewCharacter used, with gentype 7 stored as 5.
		/// </summary>
		[Serializable]
		public class CharacterInfo {
			public int chartype;

			public GameData.Vector3Save pos;

			public GameData.HumanData humaninfo;
		}

		/// <summary>
		/// level multiplies the effect in SetSleepBuff, and effecttime is the sum of one random
		/// duration per level granted in GetBuff.
		/// </summary>
		[Serializable]
		public class HumanBuff {
			public HumanBuff() {
			}

			public int name;

			public int type;

			public int lowtype;

			public int goodbad;

			public float effect;

			public float effecttime;

			public int level;
		}

		/// <summary>
		/// Player-only data: achi_* bonuses from SetAchievement, and pending attribute points from
		/// StateControl that StateUp commits.
		/// </summary>
		[Serializable]
		public class PlayerHumanData {
			public PlayerHumanData() {
			}

			public int achi_strength;

			public int achi_fitness;

			public int achi_dexterity;

			public int achi_willpower;

			public float achi_life;

			public float achi_stemina;

			public float achi_mental;

			public float achi_walkspeed;

			public float achi_weightmax;

			public float achi_meleereg;

			public float achi_gunreg;

			public float achi_bioreg;

			public float achi_buff;

			public float achi_debuff;

			public int achi_battery;

			public int state_strengthadd;

			public int state_fitnessadd;

			public int state_dexterityadd;

			public int state_willpoweradd;
		}

		/// <summary>
		/// Stats, inventory and buffs of one character. AHD is null for NPCs, so StateChange(1),
		/// StateUp, StateControl and type 50 branches need a player.
		/// </summary>
		[Serializable]
		public class HumanData {
			public int index;

			public int name;

			public int type;

			public int lowtype;

			public int survivallevel;

			public int survivalexp;

			public int survivalexpnext;

			public int state_add;

			public int state_strength;

			public int state_fitness;

			public int state_dexterity;

			public int state_willpower;

			public float lifemax;

			public float lifewound;

			public float life;

			public float lifeinc;

			public float steminamax;

			public float steminahungry;

			public float stemina;

			public float steminainc;

			public float steminahungrydec;

			public float mentalmax;

			public float mentalhope;

			public float mental;

			public float mentalinc;

			public float walkspeed;

			public float runspeed;

			public float weightmax;

			public float weight;

			public float meleereg;

			public float gunreg;

			public float bioreg;

			public string usecostume;

			public int heatcostume;

			public int tradestate;

			public int tradeproposal;

			public GameData.PlayerHumanData AHD;

			/// <summary>
			/// Only adds experience; LevelUp converts it into levels.
			/// </summary>
			public void GetExp(int num_temp) {
				this.survivalexp += num_temp;
			}

			/// <summary>
			/// Rebuilds state_add as the sum of LevelUpState over every level reached and sets all
			/// four attributes to 10. E.g. level 7 gives 5*1 + 2*2 = 9 points.
			/// </summary>
			public void StateResetAll() {
				this.state_add = 0;
				for (int i = 1; i <= this.survivallevel; i++) {
					this.LevelUpState(i);
				}
				this.state_strength = 10;
				this.state_fitness = 10;
				this.state_dexterity = 10;
				this.state_willpower = 10;
			}

			/// <summary>
			/// Derives maxima, regeneration rates, speeds, carry weight and resistances from
			/// attributes, leaving current values untouched. num_gentype 1 adds AHD bonuses; 2, 3,
			/// 4, 6 and 5 use their own formulas and extra life from num_level. Other types keep
			/// the previous values.
			/// </summary>
			public void StateChange(int num_gentype = 1, int num_level = 0) {
				if (num_gentype == 1) {
					// E.g. a player with fitness 10, strength 10 and no bonuses gets lifemax 40 +
					// 10 + 2.5 = 52.5.
					this.lifemax = 40f + ((float)this.state_fitness + this.AHD.achi_fitness) * 1f + ((float)this.state_strength + this.AHD.achi_strength) * 0.25f + this.AHD.achi_life;
					this.lifeinc = ((float)this.state_fitness + this.AHD.achi_fitness) * 0.001f;
					this.steminamax = 45f + ((float)this.state_fitness + this.AHD.achi_fitness) * 0.5f + this.AHD.achi_stemina;
					this.steminainc = ((float)this.state_fitness + this.AHD.achi_fitness) * 0.015f;
					this.steminahungrydec = 0.0075f;
					this.mentalmax = 45f + ((float)this.state_willpower + this.AHD.achi_willpower) * 1f + this.AHD.achi_mental;
					this.mentalinc = ((float)this.state_willpower + this.AHD.achi_willpower) * 0.001f;
					this.walkspeed = (2.7f + ((float)this.state_dexterity + this.AHD.achi_dexterity) * 0.005f) * (1f + this.AHD.achi_walkspeed);
					// The run speed is 2.4 times walk speed; SetCostume recomputes it with the
					// same factor after applying the costume.
					this.runspeed = this.walkspeed * 2.4f;
					this.weightmax = 18f + ((float)this.state_fitness + this.AHD.achi_fitness) * 0.15f + ((float)this.state_strength + this.AHD.achi_strength) * 0.1f + this.AHD.achi_weightmax;
					this.meleereg = ((float)this.state_fitness + this.AHD.achi_fitness) * 0.0015f + this.AHD.achi_meleereg;
					this.gunreg = ((float)this.state_fitness + this.AHD.achi_fitness) * 0.00075f + this.AHD.achi_gunreg;
					this.bioreg = ((float)this.state_willpower + this.AHD.achi_willpower) * 0.003f + this.AHD.achi_bioreg;
				} else if (num_gentype == 2 || num_gentype == 3 || num_gentype == 4 || num_gentype == 6) {
					this.lifemax = 40f + (float)this.state_fitness * 0.5f + (float)this.state_strength * 0.5f;
					this.lifeinc = (float)this.state_fitness * 0.001f;
					this.steminamax = 200f + (float)this.state_fitness * 5f;
					this.steminainc = (float)this.state_fitness * 0.015f;
					this.steminahungrydec = 0f;
					this.mentalmax = 200f + (float)this.state_willpower * 5f;
					this.mentalinc = (float)this.state_willpower * 0.001f;
					this.walkspeed = 2.8f + (float)this.state_dexterity * 0.005f;
					this.runspeed = this.walkspeed * 2.3f;
					this.weightmax = 25f + (float)this.state_fitness * 0.15f + (float)this.state_strength * 0.1f;
					this.meleereg = 0.1f + (float)this.state_fitness * 0.002f;
					this.gunreg = 0.1f + (float)this.state_fitness * 0.002f;
					this.bioreg = 0f;
					// E.g. num_level 20 adds 20/8 = 2 to lifemax by integer division.
					this.lifemax += (float)(num_level / 8);
				} else if (num_gentype == 5) {
					this.lifemax = 25f + (float)this.state_fitness * 1f + (float)this.state_strength * 1f;
					this.lifeinc = 0f;
					this.steminamax = 300f + (float)this.state_fitness * 10f;
					this.steminainc = 1f;
					this.steminahungrydec = 0f;
					this.mentalmax = 500f + (float)this.state_willpower * 10f;
					this.mentalinc = (float)this.state_willpower * 0.01f;
					this.walkspeed = 2.1f + (float)this.state_dexterity * 0.004f;
					this.runspeed = this.walkspeed * 3.1f;
					this.weightmax = 30f + (float)this.state_fitness * 0.25f;
					this.meleereg = 0.2f + (float)this.state_fitness * 0.002f;
					this.gunreg = 0.05f + (float)this.state_fitness * 0.002f;
					this.lifemax += (float)(num_level / 5);
				}
			}

			/// <summary>
			/// Turns the worn costume into the hm 4 state with the same fixed values NewItem uses
			/// and clears its mods; the key in usecostume must exist.
			/// </summary>
			public void CostumeDestory() {
				string text_costume = this.usecostume;
				GameData.ItemDic[text_costume].costumeinfo.hm = 4;
				GameData.ItemDic[text_costume].costumeinfo.gm.Clear();
				GameData.ItemDic[text_costume].costumeinfo.dura = 0f;
				GameData.ItemDic[text_costume].costumeinfo.durathis = 0f;
				GameData.ItemDic[text_costume].costumeinfo.weight = 0.5f;
				GameData.ItemDic[text_costume].costumeinfo.walkspeedbonus = 0f;
				GameData.ItemDic[text_costume].costumeinfo.gunreg = 0f;
				GameData.ItemDic[text_costume].costumeinfo.meleereg = 0f;
				GameData.ItemDic[text_costume].costumeinfo.bioreg = 0f;
				GameData.ItemDic[text_costume].costumeinfo.carrymax = 5;
				GameData.ItemDic[text_costume].costumeinfo.price = 2;
			}

			/// <summary>
			/// The ceilings lifewound, steminahungry and mentalhope start at 75-100% of their
			/// maxima, current life and mental at 70% of max, and stemina equals its ceiling.
			/// </summary>
			public void FirstChange() {
				System.Random random = new System.Random(RandomGenerator.GetNext());
				this.lifewound = this.lifemax * ((float)random.NextDouble() * 0.25f + 0.75f);
				this.life = this.lifemax * 0.7f;
				this.steminahungry = this.steminamax * ((float)random.NextDouble() * 0.25f + 0.75f);
				this.stemina = this.steminahungry;
				this.mentalhope = this.mentalmax * ((float)random.NextDouble() * 0.25f + 0.75f);
				this.mental = this.mentalmax * 0.7f;
			}

			/// <summary>
			/// NPC ceilings start at 70-100% of max, and current values equal the ceilings.
			/// </summary>
			public void FirstChangeNPC() {
				System.Random random = new System.Random(RandomGenerator.GetNext());
				this.lifewound = this.lifemax * ((float)random.NextDouble() * 0.3f + 0.7f);
				this.life = this.lifewound;
				this.steminahungry = this.steminamax * ((float)random.NextDouble() * 0.3f + 0.7f);
				this.stemina = this.steminahungry;
				this.mentalhope = this.mentalmax * ((float)random.NextDouble() * 0.3f + 0.7f);
				this.mental = this.mentalhope;
			}

			/// <summary>
			/// Needs usecostume to hold the CharData index as text. It picks a family name row of
			/// NameData type 3 and a given name row matching the entry's gender whose text differs
			/// in the current language, then adds CharData bonuses on top of the values StateChange
			/// produced. Melee and gun resistance are capped at 0.8 and bio at 1, and type 5
			/// entries 31-35 get 70 extra strength.
			/// </summary>
			public void SetNPC(int input_gentype) {
				int num_charindex = int.Parse(this.usecostume);
				int gender = BaseData.CharData[input_gentype][num_charindex].gender;
				System.Random random = new System.Random(RandomGenerator.GetNext());
				int num_givenname = 0;
				int num_familyname = 0;
				int num_namepick = 0;
				do {
					num_namepick = random.Next(1, BaseData.NameData.Count + 1);
				} while (BaseData.NameData[num_namepick].type != 3);
				num_familyname = num_namepick;
				do {
					num_namepick = random.Next(1, BaseData.NameData.Count + 1);
				} while (BaseData.NameData[num_namepick].type != gender || BaseData.NameData[num_familyname].text[BaseData.language] == BaseData.NameData[num_namepick].text[BaseData.language]);
				num_givenname = num_namepick;
				// Packs both rows into one number, e.g. given name row 12 and family row 7 give
				// 12007.
				this.name = num_givenname * 1000 + num_familyname;
				this.index = BaseData.CharData[input_gentype][num_charindex].index;
				this.type = BaseData.CharData[input_gentype][num_charindex].type;
				this.lowtype = BaseData.CharData[input_gentype][num_charindex].lowtype;
				this.lifemax += (float)BaseData.CharData[input_gentype][num_charindex].lifebonus;
				this.steminamax += (float)BaseData.CharData[input_gentype][num_charindex].steminabonus;
				this.mentalmax += (float)BaseData.CharData[input_gentype][num_charindex].mentalbonus;
				this.meleereg += (float)BaseData.CharData[input_gentype][num_charindex].meleereg * 0.01f;
				if (this.meleereg > 0.8f) {
					this.meleereg = 0.8f;
				}
				this.gunreg += (float)BaseData.CharData[input_gentype][num_charindex].gunreg * 0.01f;
				if (this.gunreg > 0.8f) {
					this.gunreg = 0.8f;
				}
				this.bioreg += (float)BaseData.CharData[input_gentype][num_charindex].bioreg * 0.01f;
				if (this.bioreg > 1f) {
					this.bioreg = 1f;
				}
				this.runspeed *= (float)BaseData.CharData[input_gentype][num_charindex].walkspeedbonus * 0.01f + 1f;
				if (input_gentype == 5 && num_charindex >= 31 && num_charindex <= 35) {
					this.state_strength += 70;
				}
				this.heatcostume = 0;
			}

			/// <summary>
			/// Adds a worn costume's bonuses on top of the values StateChange produced, so
			/// StateChange must run first or a second call stacks them again. A costume with hm 4
			/// or zero durability only sets index, type, lowtype and heatcostume.
			/// </summary>
			public void SetCostume(string num_item) {
				this.index = GameData.ItemDic[num_item].costumeinfo.index;
				this.type = GameData.ItemDic[num_item].costumeinfo.type;
				this.lowtype = GameData.ItemDic[num_item].costumeinfo.lowtype;
				// Resistance caps match SetNPC: 0.8 for melee and gun, 1 for bio.
				if (GameData.ItemDic[num_item].costumeinfo.hm != 4 && GameData.ItemDic[num_item].costumeinfo.dura > 0f) {
					this.meleereg += GameData.ItemDic[num_item].costumeinfo.meleereg;
					if (this.meleereg > 0.8f) {
						this.meleereg = 0.8f;
					}
					this.gunreg += GameData.ItemDic[num_item].costumeinfo.gunreg;
					if (this.gunreg > 0.8f) {
						this.gunreg = 0.8f;
					}
					this.bioreg += GameData.ItemDic[num_item].costumeinfo.bioreg;
					if (this.bioreg > 1f) {
						this.bioreg = 1f;
					}
					// E.g. walkspeed 2.75 with bonus 0.03 gives 2.8325, and runspeed becomes
					// 6.798.
					this.walkspeed *= GameData.ItemDic[num_item].costumeinfo.walkspeedbonus + 1f;
					this.runspeed = this.walkspeed * 2.4f;
				}
				// heatcostume is 1 exactly when the costume carries mod 1.
				if (GameData.ItemDic[num_item].costumeinfo.gm.Contains(1)) {
					this.heatcostume = 1;
				} else {
					this.heatcostume = 0;
				}
			}

			public void SetExp(int num_temp) {
				this.survivalexp = num_temp;
			}

			public void DeadExp() {
				this.survivalexp = 0;
			}

			/// <summary>
			/// Spends experience on levels while enough remains; CalExp(level) is both the
			/// threshold and the cost. E.g. level 1 with 130 exp pays 60 and reaches level 2 with
			/// 70 left, below CalExp(2) = 126, so it stops. Each level grants points through
			/// LevelUpState first.
			/// </summary>
			public void LevelUp() {
				for (;;) {
					int num_expneed = this.CalExp(this.survivallevel);
					if (this.survivalexp < num_expneed) {
						break;
					}
					this.LevelUpState(this.survivallevel);
					this.survivalexp -= this.CalExp(this.survivallevel);
					this.survivallevel++;
					this.survivalexpnext = this.CalExp(this.survivallevel);
				}
			}

			/// <summary>
			/// (60 + 3*(level - 1))*level: 60 for level 1, 126 for 2, 198 for 3.
			/// </summary>
			public int CalExp(int level) {
				return 0 + (60 + (level - 1) * 3) * level;
			}

			/// <summary>
			/// Points granted for finishing a level: 1 for levels 1-5, 2 for 6-35, 3 for 36-70, 4
			/// beyond; level 0 or below gives none.
			/// </summary>
			public void LevelUpState(int num_level) {
				if (num_level > 0 && num_level <= 5) {
					this.state_add++;
					return;
				}
				if (num_level > 5 && num_level <= 35) {
					this.state_add += 2;
					return;
				}
				if (num_level > 35 && num_level <= 70) {
					this.state_add += 3;
					return;
				}
				if (num_level > 70) {
					this.state_add += 4;
				}
			}

			/// <summary>
			/// Moves one pending point: choice 1-4 selects strength, fitness, dexterity or
			/// willpower; state 1 adds and state 2 removes.
			/// </summary>
			public void StateControl(int num_choice, int num_state) {
				if (num_choice == 1) {
					if (num_state == 1) {
						this.AHD.state_strengthadd++;
						return;
					}
					if (num_state == 2) {
						this.AHD.state_strengthadd--;
						return;
					}
				} else if (num_choice == 2) {
					if (num_state == 1) {
						this.AHD.state_fitnessadd++;
						return;
					}
					if (num_state == 2) {
						this.AHD.state_fitnessadd--;
						return;
					}
				} else if (num_choice == 3) {
					if (num_state == 1) {
						this.AHD.state_dexterityadd++;
						return;
					}
					if (num_state == 2) {
						this.AHD.state_dexterityadd--;
						return;
					}
				} else if (num_choice == 4) {
					if (num_state == 1) {
						this.AHD.state_willpoweradd++;
						return;
					}
					if (num_state == 2) {
						this.AHD.state_willpoweradd--;
					}
				}
			}

			public void StateReset() {
				this.AHD.state_strengthadd = 0;
				this.AHD.state_fitnessadd = 0;
				this.AHD.state_dexterityadd = 0;
				this.AHD.state_willpoweradd = 0;
			}

			/// <summary>
			/// Commits pending points: each is added to its attribute and taken from state_add,
			/// then derived stats and costume bonuses are rebuilt in that order.
			/// </summary>
			public void StateUp() {
				this.state_strength += this.AHD.state_strengthadd;
				this.state_add -= this.AHD.state_strengthadd;
				this.AHD.state_strengthadd = 0;
				this.state_fitness += this.AHD.state_fitnessadd;
				this.state_add -= this.AHD.state_fitnessadd;
				this.AHD.state_fitnessadd = 0;
				this.state_dexterity += this.AHD.state_dexterityadd;
				this.state_add -= this.AHD.state_dexterityadd;
				this.AHD.state_dexterityadd = 0;
				this.state_willpower += this.AHD.state_willpoweradd;
				this.state_add -= this.AHD.state_willpoweradd;
				this.AHD.state_willpoweradd = 0;
				this.StateChange(1, 0);
				this.SetCostume(this.usecostume);
			}

			/// <summary>
			/// Applies every buff's remaining effect at once, then clears them all. The amount is
			/// effect*0.002*effecttime*level, positive for goodbad 1 and negative for 2. E.g.
			/// effect 10, time 100, level 2 give 4. For type 50, achi_buff enlarges good amounts
			/// and achi_debuff shrinks bad ones.
			/// </summary>
			public void SetSleepBuff(int num_countsleep) {
				if (this.buff.Count > 0) {
					for (int i = 0; i < this.buff.Count; i++) {
						float num_buffeffect = (float)this.buff[i].effect * 0.002f * this.buff[i].effecttime;
						num_buffeffect *= (float)this.buff[i].level;
						if (this.type == 50) {
							switch (this.buff[i].goodbad) {
								case 1:
								num_buffeffect *= 1f + this.AHD.achi_buff;
								break;
								case 2:
								num_buffeffect *= -1f + this.AHD.achi_debuff;
								break;
							}
						} else {
							switch (this.buff[i].goodbad) {
								case 1:
								num_buffeffect *= 1f;
								break;
								case 2:
								num_buffeffect *= -1f;
								break;
							}
						}
						int lowtype = this.buff[i].lowtype;
						switch (lowtype) {
							case 1:
							this.life += num_buffeffect;
							break;
							case 2:
							this.lifewound += num_buffeffect;
							break;
							case 3:
							this.stemina += num_buffeffect;
							break;
							case 4:
							this.steminahungry += num_buffeffect;
							break;
							case 5:
							// From the fourth sleep on (num_countsleep >= 4) mental losses are
							// ignored; gains always apply.
							if (num_countsleep >= 4) {
								if (num_buffeffect > 0f) {
									this.mental += num_buffeffect;
								}
							} else {
								this.mental += num_buffeffect;
							}
							break;
							// Lowtype 8 is scaled by 1 - bioreg and only ever raises lifewound;
							// other lowtypes without a case are ignored.
							case 8:
							num_buffeffect *= 1f - this.bioreg;
							if (num_buffeffect > 0f) {
								this.lifewound += num_buffeffect;
							}
							break;
						}
					}
					this.buff.Clear();
				}
			}

			/// <summary>
			/// Applies SleepCal's deltas: lifewound and life rise, steminahungry falls, stemina is
			/// set to the new ceiling, and mental rises.
			/// </summary>
			public void SetSleep(int num_sleep) {
				float[] num_calresult = this.SleepCal(num_sleep);
				this.lifewound += num_calresult[0];
				this.life += num_calresult[1];
				this.steminahungry -= num_calresult[2];
				this.stemina = num_calresult[3];
				this.mental += num_calresult[5];
			}

			/// <summary>
			/// Returns six values for num_hour hours: [0] lifewound gain, [1] life gain, [2]
			/// steminahungry loss, [3] resulting stemina, [4] mentalhope gain, [5] mental gain.
			/// Below fitness 200 or 100 (willpower likewise) a factor that grows as the attribute
			/// falls scales the gains. Gains are clamped so lifewound stays at most lifemax and
			/// life at most the new lifewound; mental is clamped the same way.
			/// </summary>
			public float[] SleepCal(int num_hour) {
				float[] num_calresult = new float[6];
				if ((float)this.state_fitness < 200f) {
					// E.g. fitness 10 gives lifeinc 0.01, so 8 hours raise lifewound by
					// 8*0.01*30*20 = 48 before clamping.
					num_calresult[0] = (float)num_hour * (this.lifeinc * (30f * (200f / (float)this.state_fitness)));
				} else {
					num_calresult[0] = (float)num_hour * (this.lifeinc * 30f);
				}
				if (this.lifemax <= this.lifewound + num_calresult[0]) {
					num_calresult[0] = this.lifemax - this.lifewound;
				}
				if ((float)this.state_fitness < 100f) {
					num_calresult[1] = (float)num_hour * (this.lifeinc * (40f * (100f / (float)this.state_fitness)));
				} else {
					num_calresult[1] = (float)num_hour * (this.lifeinc * 4000f);
				}
				if (this.lifewound + num_calresult[0] <= this.life + num_calresult[1]) {
					num_calresult[1] = this.lifewound + num_calresult[0] - this.life;
				}
				// Hunger falls by hours*steminahungrydec*300, e.g. 8*0.0075*300 = 18 for a player.
				num_calresult[2] = (float)num_hour * (this.steminahungrydec * 300f);
				if (0f > this.steminahungry - num_calresult[2]) {
					num_calresult[2] = this.steminamax - this.steminahungry;
				}
				num_calresult[3] = this.steminahungry - num_calresult[2];
				if ((float)this.state_willpower < 200f) {
					num_calresult[4] = (float)num_hour * (this.mentalinc * (25f * (200f / (float)this.state_willpower)));
				} else {
					num_calresult[4] = (float)num_hour * (this.mentalinc * 25f);
				}
				if (this.mentalmax <= this.mentalhope + num_calresult[4]) {
					num_calresult[4] = this.mentalmax - this.mentalhope;
				}
				if ((float)this.state_willpower < 100f) {
					num_calresult[5] = (float)num_hour * (this.mentalinc * (40f * (100f / (float)this.state_willpower)));
				} else {
					num_calresult[5] = (float)num_hour * (this.mentalinc * 40f);
				}
				if (this.mentalhope + num_calresult[4] <= this.mental + num_calresult[5]) {
					num_calresult[5] = this.mentalhope + num_calresult[4] - this.mental;
				}
				return num_calresult;
			}

			/// <summary>
			/// Hours of sleep until steminahungry reaches zero at the sleep rate; a zero rate, as
			/// for NPCs, gives infinity in float division.
			/// </summary>
			public float SleepOneHour() {
				return this.steminahungry / (this.steminahungrydec * 300f);
			}

			/// <summary>
			/// Like SetSleep, but mental falls by [5] instead of rising.
			/// </summary>
			public void SetSubway(int num_sleep) {
				float[] num_calresult = this.SubwayCal(num_sleep);
				this.lifewound += num_calresult[0];
				this.life += num_calresult[1];
				this.steminahungry -= num_calresult[2];
				this.stemina = num_calresult[3];
				this.mental -= num_calresult[5];
			}

			/// <summary>
			/// Uses smaller regeneration factors (2 and 5 instead of 30 and 40), hunger drains at
			/// 500 per unit rate, and mental losses scale with 1 - willpower/200.
			/// </summary>
			public float[] SubwayCal(int num_hour) {
				float[] num_calresult = new float[6];
				if ((float)this.state_fitness < 200f) {
					num_calresult[0] = (float)num_hour * (this.lifeinc * (2f * (200f / (float)this.state_fitness)));
				} else {
					num_calresult[0] = (float)num_hour * (this.lifeinc * 2f);
				}
				if (this.lifemax <= this.lifewound + num_calresult[0]) {
					num_calresult[0] = this.lifemax - this.lifewound;
				}
				if ((float)this.state_fitness < 100f) {
					num_calresult[1] = (float)num_hour * (this.lifeinc * (5f * (100f / (float)this.state_fitness)));
				} else {
					num_calresult[1] = (float)num_hour * (this.lifeinc * 5f);
				}
				if (this.lifewound + num_calresult[0] <= this.life + num_calresult[1]) {
					num_calresult[1] = this.lifewound + num_calresult[0] - this.life;
				}
				num_calresult[2] = (float)num_hour * (this.steminahungrydec * 500f);
				if (0f > this.steminahungry - num_calresult[2]) {
					num_calresult[2] = this.steminahungry;
				}
				num_calresult[3] = this.steminahungry - num_calresult[2];
				if ((float)this.state_willpower < 200f) {
					num_calresult[4] = (float)num_hour * (1f - (float)this.state_willpower / 200f) * 2f;
				} else {
					num_calresult[4] = (float)num_hour * 0.004999995f * 2f;
				}
				if (0f > this.mentalhope - num_calresult[4]) {
					num_calresult[4] = this.mentalmax - this.mentalhope;
				}
				if ((float)this.state_willpower < 200f) {
					// E.g. willpower 10 for 4 hours loses 4*0.95*3 = 11.4 mental, clamped to
					// current mental so it never goes below zero.
					num_calresult[5] = (float)num_hour * (1f - (float)this.state_willpower / 200f) * 3f;
				} else {
					num_calresult[5] = (float)num_hour * 0.004999995f * 3f;
				}
				if (0f > this.mental - num_calresult[5]) {
					num_calresult[5] = this.mental;
				}
				return num_calresult;
			}

			/// <summary>
			/// Returns the smaller of the hours until hunger runs out and the hours until mental
			/// runs out, using a mental factor of 2; e.g. mental 30 with willpower 10 lasts 30/1.9,
			/// about 15.8 hours.
			/// </summary>
			public float SubwayOneHour() {
				float num_hungerhours = this.steminahungry / (this.steminahungrydec * 500f);
				float num_mentalhours = 0f;
				if ((float)this.state_willpower < 200f) {
					num_mentalhours = this.mental / ((1f - (float)this.state_willpower / 200f) * 2f);
				} else {
					num_mentalhours = this.mental / 0.00999999f;
				}
				if (num_hungerhours >= num_mentalhours) {
					return num_mentalhours;
				}
				return num_hungerhours;
			}

			/// <summary>
			/// Adds an item key to carryitem. Weapons and costumes go in directly. A use item may
			/// first be swapped for a different index, then merged into matching stacks, and any
			/// rest is split into maxcount stacks while free slots last.
			/// </summary>
			public void GetItem(string num_item) {
				GameData.Vector3Save input_pos = new GameData.Vector3Save();
				if (GameData.ItemDic[num_item].itemtype == 1 || GameData.ItemDic[num_item].itemtype == 3) {
					this.carryitem.Add(num_item);
					return;
				}
				if (GameData.ItemDic[num_item].itemtype == 2) {
					int amount = GameData.ItemDic[num_item].useiteminfo.amount;
					int index = GameData.ItemDic[num_item].useiteminfo.index;
					// Indexes 11-13 become 42, 14-15 become 43, 16-18 become 44, 19-27 and 32
					// become 45, and 28-31 become 46. A new stack of the same amount replaces the
					// original, which is deleted from ItemDic; other indexes pass through
					// unchanged.
					switch (index) {
						case 11:
						case 12:
						case 13: {
						string item = GameData.NewItem(2, input_pos, input_pos, 42, amount);
						GameData.ItemDic.Remove(num_item);
						num_item = item;
						break;
					}
						case 14:
						case 15: {
						string item2 = GameData.NewItem(2, input_pos, input_pos, 43, amount);
						GameData.ItemDic.Remove(num_item);
						num_item = item2;
						break;
					}
						case 16:
						case 17:
						case 18: {
						string item3 = GameData.NewItem(2, input_pos, input_pos, 44, amount);
						GameData.ItemDic.Remove(num_item);
						num_item = item3;
						break;
					}
						case 19:
						case 20:
						case 21:
						case 22:
						case 23:
						case 24:
						case 25:
						case 26:
						case 27:
						case 32: {
						string item4 = GameData.NewItem(2, input_pos, input_pos, 45, amount);
						GameData.ItemDic.Remove(num_item);
						num_item = item4;
						break;
					}
						case 28:
						case 29:
						case 30:
						case 31: {
						string item5 = GameData.NewItem(2, input_pos, input_pos, 46, amount);
						GameData.ItemDic.Remove(num_item);
						num_item = item5;
						break;
					}
					}
					// Stacks match by index and must have room, and a matching stack is moved to
					// the end of carryitem. If the incoming amount fits, it merges and the
					// incoming entry is deleted; otherwise the incoming stack becomes full and the
					// old one keeps the excess, e.g. old 7 plus new 5 with maxcount 10 gives new
					// 10 and old 2.
					for (int i = 0; i < this.carryitem.Count; i++) {
						string text_stack = this.carryitem[i];
						if (GameData.ItemDic[text_stack].itemtype == 2 && GameData.ItemDic[text_stack].useiteminfo.index == GameData.ItemDic[num_item].useiteminfo.index && GameData.ItemDic[text_stack].useiteminfo.amount < GameData.ItemDic[text_stack].useiteminfo.maxcount) {
							if (GameData.ItemDic[text_stack].useiteminfo.amount + GameData.ItemDic[num_item].useiteminfo.amount <= GameData.ItemDic[text_stack].useiteminfo.maxcount) {
								GameData.ItemDic[text_stack].useiteminfo.amount += GameData.ItemDic[num_item].useiteminfo.amount;
								GameData.ItemDic.Remove(num_item);
								this.carryitem.Remove(text_stack);
								this.carryitem.Add(text_stack);
								break;
							}
							int num_leftover = GameData.ItemDic[text_stack].useiteminfo.amount - (GameData.ItemDic[text_stack].useiteminfo.maxcount - GameData.ItemDic[num_item].useiteminfo.amount);
							GameData.ItemDic[num_item].useiteminfo.amount = GameData.ItemDic[text_stack].useiteminfo.maxcount;
							GameData.ItemDic[text_stack].useiteminfo.amount = num_leftover;
							this.carryitem.Remove(text_stack);
							this.carryitem.Add(text_stack);
						}
					}
					// Free slots are the worn costume's carrymax for type 50, else 20, minus
					// CarryCount.
					if (GameData.ItemDic.ContainsKey(num_item)) {
						int num_freeslot = 0;
						if (this.type == 50) {
							num_freeslot = GameData.ItemDic[this.usecostume].costumeinfo.carrymax - this.CarryCount();
						} else {
							num_freeslot = 20 - this.CarryCount();
						}
						// A stack at or above maxcount gives one full new stack per free slot, and
						// the rest is added. E.g. 25 units with maxcount 10 and three free slots
						// make two stacks of 10 and add the original with 5. Whatever remains when
						// slots run out is still added whole.
						for (int num_slotindex = 0; num_slotindex < num_freeslot; num_slotindex++) {
							if (GameData.ItemDic[num_item].useiteminfo.maxcount <= GameData.ItemDic[num_item].useiteminfo.amount) {
								string text_newstack = GameData.NewItem(2, input_pos, input_pos, GameData.ItemDic[num_item].useiteminfo.index, GameData.ItemDic[num_item].useiteminfo.maxcount);
								this.carryitem.Add(text_newstack);
								GameData.ItemInfo itemInfo = GameData.ItemDic[num_item];
								itemInfo.useiteminfo.amount -= GameData.ItemDic[num_item].useiteminfo.maxcount;
								if (GameData.ItemDic[num_item].useiteminfo.amount > 0) {
									continue;
								}
								// An empty type 101 stack of a type 50 character is kept at 0
								// instead of deleted.
								if (GameData.ItemDic[num_item].useiteminfo.type == 101 && this.type == 50) {
									GameData.ItemDic[num_item].useiteminfo.amount = 0;
									break;
								}
								GameData.ItemDic.Remove(num_item);
								break;
							}
							this.carryitem.Add(num_item);
							break;
						}
						if (GameData.ItemDic.ContainsKey(num_item) && !this.carryitem.Contains(num_item)) {
							this.carryitem.Add(num_item);
						}
					}
				}
			}

			/// <summary>
			/// Removes the key from carryitem and clears the first weapon or quick slot holding it,
			/// so a weapon in both slots stays in the second. The ItemDic entry stays.
			/// </summary>
			public void LeaveItem(string num_name) {
				int itemtype = GameData.ItemDic[num_name].itemtype;
				switch (itemtype) {
					case 1:
					for (int i = 0; i < this.weaponslot.Length; i++) {
						if (this.weaponslot[i] == num_name) {
							this.weaponslot[i] = string.Empty;
							break;
						}
					}
					break;
					case 2:
					for (int j = 0; j < this.quickslot.Length; j++) {
						if (this.quickslot[j] == num_name) {
							this.quickslot[j] = string.Empty;
							break;
						}
					}
					break;
				}
				this.carryitem.Remove(num_name);
			}

			/// <summary>
			/// Counts used slots: weapons of type 1 and 2 count their inven, other weapons count
			/// nothing. Use items count their inven for the Use.GIDU types 102, 103, 106, 107 and
			/// 108, and also 101 for characters that are not type 50. Costumes count unless worn,
			/// and count nothing while no costume is worn.
			/// </summary>
			public int CarryCount() {
				int num_slotcount = 0;
				for (int i = 0; i < this.carryitem.Count; i++) {
					string text_carry = this.carryitem[i];
					switch (GameData.ItemDic[text_carry].itemtype) {
						case 1:
						if (GameData.ItemDic[text_carry].weaponinfo.type == 1 || GameData.ItemDic[text_carry].weaponinfo.type == 2) {
							num_slotcount += GameData.ItemDic[text_carry].weaponinfo.inven;
						}
						break;
						case 2:
						if (this.type == 50) {
							switch (Use.GIDU(text_carry).type) {
								case 101:
								break;
								case 102:
								case 103:
								case 106:
								case 107:
								case 108:
								num_slotcount += GameData.ItemDic[text_carry].useiteminfo.inven;
								break;
							}
						} else {
							switch (Use.GIDU(text_carry).type) {
								case 101:
								case 102:
								case 103:
								case 106:
								case 107:
								case 108:
								num_slotcount += GameData.ItemDic[text_carry].useiteminfo.inven;
								break;
							}
						}
						break;
						case 3:
						if (this.usecostume != string.Empty && this.usecostume != text_carry) {
							num_slotcount += GameData.ItemDic[text_carry].costumeinfo.inven;
						}
						break;
					}
				}
				return num_slotcount;
			}

			/// <summary>
			/// Total carried weight: each weapon's weight plus loaded rounds times ammoweight for
			/// type 2, use item amount times unit weight only for types 101-103 and 106-108, and
			/// every costume including the worn one. E.g. a weapon of weight 3 with 20 rounds of
			/// 0.01 adds 3.2.
			/// </summary>
			public float WeightCal() {
				float num_weight = 0f;
				string text_carry = string.Empty;
				for (int i = 0; i < this.carryitem.Count; i++) {
					text_carry = this.carryitem[i];
					switch (GameData.ItemDic[text_carry].itemtype) {
						case 1:
						num_weight += GameData.ItemDic[text_carry].weaponinfo.weight;
						if (GameData.ItemDic[text_carry].weaponinfo.type == 2 && GameData.ItemDic[text_carry].weaponinfo.maginammo > 0) {
							num_weight += GameData.ItemDic[text_carry].weaponinfo.ammoweight * (float)GameData.ItemDic[text_carry].weaponinfo.maginammo;
						}
						break;
						case 2: {
						int type = GameData.ItemDic[text_carry].useiteminfo.type;
						if ((type >= 101 && type <= 103) || (type >= 106 && type <= 108)) {
							num_weight += (float)GameData.ItemDic[text_carry].useiteminfo.amount * GameData.ItemDic[text_carry].useiteminfo.weight;
						}
						break;
					}
						case 3:
						num_weight += GameData.ItemDic[text_carry].costumeinfo.weight;
						break;
					}
				}
				return num_weight;
			}

			/// <summary>
			/// [0] sums the amounts of use item type 104 and [1] those of type 105.
			/// </summary>
			public int[] CountCal() {
				int[] num_counts = new int[2];
				num_counts[0] = 0;
				num_counts[1] = 0;
				string text_carry = string.Empty;
				for (int i = 0; i < this.carryitem.Count; i++) {
					text_carry = this.carryitem[i];
					if (GameData.ItemDic[text_carry].itemtype == 2) {
						int type = GameData.ItemDic[text_carry].useiteminfo.type;
						if (type != 104) {
							if (type == 105) {
								num_counts[1] += GameData.ItemDic[text_carry].useiteminfo.amount;
							}
						} else {
							num_counts[0] += GameData.ItemDic[text_carry].useiteminfo.amount;
						}
					}
				}
				return num_counts;
			}

			/// <summary>
			/// Compacts the carried use item stacks as BoxArrayItem does for objects; emptied
			/// stacks leave their slots through LeaveItem and are deleted from ItemDic.
			/// </summary>
			public void ArrayItem() {
				List<string> list_useitem = new List<string>();
				for (int i = 0; i < this.carryitem.Count; i++) {
					if (GameData.ItemDic[this.carryitem[i]].itemtype == 2) {
						list_useitem.Add(this.carryitem[i]);
					}
				}
				for (int j = 0; j < list_useitem.Count; j++) {
					string text_useitem = list_useitem[j];
					for (int k = j + 1; k < list_useitem.Count; k++) {
						if (GameData.ItemDic[text_useitem].useiteminfo.index == GameData.ItemDic[list_useitem[k]].useiteminfo.index && GameData.ItemDic[text_useitem].useiteminfo.amount < GameData.ItemDic[text_useitem].useiteminfo.maxcount) {
							int num_room = GameData.ItemDic[text_useitem].useiteminfo.maxcount - GameData.ItemDic[text_useitem].useiteminfo.amount;
							if (num_room < GameData.ItemDic[list_useitem[k]].useiteminfo.amount) {
								GameData.ItemDic[text_useitem].useiteminfo.amount = GameData.ItemDic[text_useitem].useiteminfo.maxcount;
								GameData.ItemInfo itemInfo = GameData.ItemDic[list_useitem[k]];
								itemInfo.useiteminfo.amount -= num_room;
							} else {
								GameData.ItemInfo itemInfo2 = GameData.ItemDic[text_useitem];
								itemInfo2.useiteminfo.amount += GameData.ItemDic[list_useitem[k]].useiteminfo.amount;
								GameData.ItemDic[list_useitem[k]].useiteminfo.amount = 0;
							}
						}
					}
				}
				// Type 50 characters keep empty type 101 stacks; every other empty stack is
				// removed.
				if (this.type == 50) {
					for (int l = 0; l < list_useitem.Count; l++) {
						string text_useitem = list_useitem[l];
						if (GameData.ItemDic[text_useitem].useiteminfo.type != 101 && GameData.ItemDic[text_useitem].useiteminfo.amount <= 0) {
							this.LeaveItem(text_useitem);
							GameData.ItemDic.Remove(text_useitem);
						}
					}
					return;
				}
				for (int m = 0; m < list_useitem.Count; m++) {
					string text_useitem = list_useitem[m];
					if (GameData.ItemDic[text_useitem].useiteminfo.amount <= 0) {
						this.LeaveItem(text_useitem);
						GameData.ItemDic.Remove(text_useitem);
					}
				}
			}

			/// <summary>
			/// Applies a use item's effects as buffs; the item itself is not consumed here. It
			/// first scans the current buffs: a bad type 201 lowtype 7 buff marks the user as
			/// diseased, and the level of a bad lowtype 2 buff is recorded.
			/// </summary>
			public void UseItem(string num_item) {
				int num_woundlevel = 0;
				bool ok_diseased = false;
				for (int i = 0; i < this.buff.Count; i++) {
					if (this.buff[i].type == 201 && this.buff[i].lowtype == 7 && this.buff[i].goodbad == 2) {
						ok_diseased = true;
					}
					if (this.buff[i].type == 201 && this.buff[i].lowtype == 2 && this.buff[i].goodbad == 2) {
						num_woundlevel = this.buff[i].level;
					}
				}
				// Items 20-32 may also add buff 13 at level 5 and mark the user diseased: 2 in 100
				// for 20-27, 4 for 28-31, 6 for 32.
				if (GameData.ItemDic[num_item].useiteminfo.index >= 20 && GameData.ItemDic[num_item].useiteminfo.index <= 32) {
					int num_roll = new System.Random(RandomGenerator.GetNext()).Next(0, 100);
					int num_chancepct = 0;
					if (GameData.ItemDic[num_item].useiteminfo.index >= 20 && GameData.ItemDic[num_item].useiteminfo.index < 28) {
						num_chancepct = 2;
					} else if (GameData.ItemDic[num_item].useiteminfo.index >= 28 && GameData.ItemDic[num_item].useiteminfo.index < 32) {
						num_chancepct = 4;
					} else if (GameData.ItemDic[num_item].useiteminfo.index == 32) {
						num_chancepct = 6;
					}
					if (num_roll < num_chancepct) {
						this.GetBuff(13, 5);
						ok_diseased = true;
					}
				}
				for (int k = 0; k < GameData.ItemDic[num_item].useiteminfo.effect.Count; k++) {
					int num_effid = GameData.ItemDic[num_item].useiteminfo.effect[k].type;
					int num_efflevel = GameData.ItemDic[num_item].useiteminfo.effect[k].level;
					switch (num_effid) {
						// Effect 14 lowers the bad lowtype 2 buff's level by the effect level,
						// removing it at 0 or below; effect 15 does the same for the lowtype 7
						// buff and clears the diseased mark.
						case 14:
						for (int l = 0; l < this.buff.Count; l++) {
							if (this.buff[l].type == 201 && this.buff[l].lowtype == 2 && this.buff[l].goodbad == 2) {
								this.buff[l].level -= num_efflevel;
								num_woundlevel = this.buff[l].level;
								if (this.buff[l].level <= 0) {
									this.RemoveBuff(l);
									break;
								}
								break;
							}
						}
						break;
						case 15:
						for (int m = 0; m < this.buff.Count; m++) {
							if (this.buff[m].type == 201 && this.buff[m].lowtype == 7 && this.buff[m].goodbad == 2) {
								this.buff[m].level -= num_efflevel;
								if (this.buff[m].level <= 0) {
									this.RemoveBuff(m);
									ok_diseased = false;
									break;
								}
								break;
							}
						}
						break;
						// While diseased only bad effects become buffs. Effect 2 is weakened by
						// the recorded lowtype 2 level, e.g. level 3 against level 2 applies level
						// 1, and is dropped at 0.
						default:
						if (ok_diseased) {
							if (BaseData.BuffData[num_effid].goodbad == 2) {
								this.GetBuff(num_effid, num_efflevel);
							}
						} else if (num_effid == 2 && num_woundlevel != 0) {
							num_efflevel -= num_woundlevel;
							if (num_efflevel <= 0) {
								num_efflevel = 0;
							}
							if (num_efflevel > 0) {
								this.GetBuff(num_effid, num_efflevel);
							}
						} else {
							this.GetBuff(num_effid, num_efflevel);
						}
						break;
					}
				}
			}

			/// <summary>
			/// Removes the first type 201 lowtype 7 buff, whatever its goodbad.
			/// </summary>
			public void RemoveDisease() {
				for (int i = 0; i < this.buff.Count; i++) {
					if (this.buff[i].type == 201 && this.buff[i].lowtype == 7) {
						this.RemoveBuff(i);
						return;
					}
				}
			}

			/// <summary>
			/// Removes the first buff with lowtype 10, whatever its type.
			/// </summary>
			public void RemoveTension() {
				for (int i = 0; i < this.buff.Count; i++) {
					if (this.buff[i].lowtype == 10) {
						this.RemoveBuff(i);
						return;
					}
				}
			}

			public bool ActiveBuff(int num_lowtype) {
				for (int i = 0; i < this.buff.Count; i++) {
					if (this.buff[i].type == 201 && this.buff[i].lowtype == num_lowtype) {
						return true;
					}
				}
				return false;
			}

			/// <summary>
			/// Builds a buff from BuffData row num_eff, adding one random duration per level with
			/// timemax excluded, and merges it into an existing buff of the same lowtype and
			/// goodbad. A num_level of 0 gives level 0 and no time.
			/// </summary>
			public void GetBuff(int num_eff, int num_level) {
				GameData.HumanBuff humanBuff = new GameData.HumanBuff();
				humanBuff.name = BaseData.BuffData[num_eff].name;
				humanBuff.type = BaseData.BuffData[num_eff].type;
				humanBuff.lowtype = BaseData.BuffData[num_eff].lowtype;
				humanBuff.goodbad = BaseData.BuffData[num_eff].goodbad;
				humanBuff.effect = BaseData.BuffData[num_eff].effect;
				for (int i = 0; i < num_level; i++) {
					humanBuff.level++;
					System.Random random = new System.Random(RandomGenerator.GetNext());
					humanBuff.effecttime += (float)random.Next(BaseData.BuffData[num_eff].timemin, BaseData.BuffData[num_eff].timemax);
				}
				// A match merges: levels add up to maxlevel, good buffs keep the longer time, and
				// bad ones take the new time.
				bool ok_newbuff = true;
				int num_sameindex = 0;
				for (int j = 0; j < this.buff.Count; j++) {
					if (this.buff[j].lowtype == humanBuff.lowtype && this.buff[j].goodbad == humanBuff.goodbad) {
						ok_newbuff = false;
						num_sameindex = j;
						break;
					}
				}
				if (ok_newbuff) {
					this.buff.Add(humanBuff);
				} else {
					this.buff[num_sameindex].level += humanBuff.level;
					if (this.buff[num_sameindex].level >= BaseData.BuffData[num_eff].maxlevel) {
						this.buff[num_sameindex].level = BaseData.BuffData[num_eff].maxlevel;
					}
					switch (humanBuff.goodbad) {
						case 1:
						if (this.buff[num_sameindex].effecttime < humanBuff.effecttime) {
							this.buff[num_sameindex].effecttime = humanBuff.effecttime;
						}
						break;
						case 2:
						this.buff[num_sameindex].effecttime = humanBuff.effecttime;
						break;
					}
				}
				// If a type 201 lowtype 7 buff is present afterward, every good buff is removed,
				// one per pass, until none remain.
				bool ok_diseased = false;
				for (int k = 0; k < this.buff.Count; k++) {
					if (this.buff[k].type == 201 && this.buff[k].lowtype == 7) {
						ok_diseased = true;
						break;
					}
				}
				if (ok_diseased) {
					bool ok_nogood;
					do {
						for (int l = 0; l < this.buff.Count; l++) {
							if (this.buff[l].goodbad == 1) {
								this.RemoveBuff(l);
								break;
							}
						}
						ok_nogood = true;
						for (int m = 0; m < this.buff.Count; m++) {
							if (this.buff[m].goodbad == 1) {
								ok_nogood = false;
								break;
							}
						}
					} while (!ok_nogood);
				}
			}

			public void RemoveBuff(int num_item) {
				this.buff.RemoveAt(num_item);
			}

			/// <summary>
			/// Offers empty stacks (the -1 argument) of use items 1-5 to GetItem; each merges away
			/// when a stack of that index with room exists and otherwise is kept at 0.
			/// </summary>
			public void GetAmmoZero() {
				for (int i = 1; i <= 5; i++) {
					string item = GameData.NewItem(2, new GameData.Vector3Save(), new GameData.Vector3Save(), i, -1);
					this.GetItem(item);
				}
			}

			/// <summary>
			/// Two slots holding ItemDic keys, string.Empty when empty; one weapon may fill both.
			/// </summary>
			public string[] weaponslot = new string[2];

			public string[] quickslot = new string[2];

			/// <summary>
			/// ItemDic keys of carried items; GetItem keeps use item stacks at or below maxcount
			/// while slots allow.
			/// </summary>
			public List<string> carryitem = new List<string>();

			public List<GameData.HumanBuff> buff = new List<GameData.HumanBuff>();
		}

		/// <summary>
		/// Character and item keys present in one map cell, with a time value.
		/// </summary>
		[Serializable]
		public class MapInfo {
			public MapInfo() {
			}

			public int time;

			public List<string> charlist = new List<string>();

			public List<string> itemlist = new List<string>();
		}

		/// <summary>
		/// One building record from NewItem's door case: base index, type, lowtype, rotation, and
		/// lists of character and item keys.
		/// </summary>
		[Serializable]
		public class BuildingInfo {
			public BuildingInfo() {
			}

			public int firstin;

			public int index;

			public int type;

			public int lowtype;

			public string code;

			public int rot;

			public int time;

			public List<string> charlist = new List<string>();

			public List<string> itemlist = new List<string>();
		}

		/// <summary>
		/// Clock and weather. time_day counts seconds in an 86400-second day. Rain, mist and
		/// brightness states are queued per hour in rainnext, mistnext and brightnext;
		/// TimeHourActive moves one value from each into the current state every hour and adds 40
		/// more hours when fewer than 5 remain.
		/// </summary>
		[Serializable]
		public class EnvironmentInfo {
			public EnvironmentInfo() {
				this.Reset();
			}

			public void Reset() {
				this.time_day = 0f;
				this.time_daysave = 0f;
				this.time_speed = 30f;
				this.time_hour = 0;
				this.num_daynight = 0;
				this.brightstate = 0;
				this.brightstatebefore = 0;
				this.rainstate = 0;
				this.rainstatebefore = 0;
				this.miststate = 0;
				this.miststatebefore = 0;
				this.brightnext.Clear();
				this.rainnext.Clear();
				this.mistnext.Clear();
			}

			/// <summary>
			/// Starts at 33000 seconds, hour 9, in daytime. Each queue gets two fixed seed values
			/// and 40 generated hours, then the first two become the before and current states.
			/// SetRain must run first because SetMist and SetBright read the last 40 rain entries.
			/// </summary>
			public void NewTime() {
				this.Reset();
				this.time_day = 33000f;
				this.time_daysave = this.time_day;
				this.time_hour = (int)(this.time_day / 3600f);
				if (this.time_hour >= 4 && this.time_hour <= 19) {
					this.num_daynight = 1;
				} else {
					this.num_daynight = 0;
				}
				this.rainnext.Add(6);
				this.rainnext.Add(0);
				this.mistnext.Add(0);
				this.mistnext.Add(0);
				this.brightnext.Add(1);
				this.brightnext.Add(5);
				this.SetRain();
				this.SetMist();
				this.SetBright();
				this.rainstatebefore = this.rainnext[0];
				this.rainstate = this.rainnext[1];
				this.rainnext.RemoveAt(0);
				this.rainnext.RemoveAt(0);
				this.miststatebefore = this.mistnext[0];
				this.miststate = this.mistnext[1];
				this.mistnext.RemoveAt(0);
				this.mistnext.RemoveAt(0);
				this.brightstatebefore = this.brightnext[0];
				this.brightstate = this.brightnext[1];
				this.brightnext.RemoveAt(0);
				this.brightnext.RemoveAt(0);
			}

			/// <summary>
			/// Like NewTime, but queues 40 hours of the fixed values 7, 8 and 1 instead of random
			/// weather.
			/// </summary>
			public void EpilogueTime() {
				this.Reset();
				this.time_day = 33000f;
				this.time_daysave = this.time_day;
				this.time_hour = (int)(this.time_day / 3600f);
				if (this.time_hour >= 4 && this.time_hour <= 19) {
					this.num_daynight = 1;
				} else {
					this.num_daynight = 0;
				}
				for (int i = 0; i < 40; i++) {
					this.rainnext.Add(7);
					this.mistnext.Add(8);
					this.brightnext.Add(1);
				}
				this.rainstatebefore = this.rainnext[0];
				this.rainstate = this.rainnext[1];
				this.rainnext.RemoveAt(0);
				this.rainnext.RemoveAt(0);
				this.miststatebefore = this.mistnext[0];
				this.miststate = this.mistnext[1];
				this.mistnext.RemoveAt(0);
				this.mistnext.RemoveAt(0);
				this.brightstatebefore = this.brightnext[0];
				this.brightstate = this.brightnext[1];
				this.brightnext.RemoveAt(0);
				this.brightnext.RemoveAt(0);
			}

			/// <summary>
			/// Jumps ahead 0.5 to 2.5 times 10800 seconds, 1.5 to 7.5 hours, without wrapping past
			/// 86400; TimeHourActive then moves only one hour of weather.
			/// </summary>
			public void NextTime() {
				System.Random random = new System.Random(RandomGenerator.GetNext());
				this.time_day += ((float)random.NextDouble() * 2f + 0.5f) * 10800f;
				this.time_daysave = this.time_day;
			}

			/// <summary>
			/// Advances by time_delta*time_speed, e.g. 0.02 at speed 30 adds 0.6 seconds. Past
			/// 86400 one day is subtracted, and time_daysave is zeroed so TimeTicActive keeps
			/// firing.
			/// </summary>
			public void TimeTic(float time_delta) {
				this.time_day += time_delta * this.time_speed;
				if (this.time_day > 86400f) {
					this.time_day -= 86400f;
					this.time_daysave = 0f;
				}
			}

			/// <summary>
			/// True once at least time_speed*0.1 game seconds, 3 at speed 30, have passed since the
			/// last true result.
			/// </summary>
			public bool TimeTicActive() {
				bool result = false;
				if (this.time_day - this.time_daysave >= this.time_speed * 0.1f) {
					this.time_daysave = this.time_day;
					result = true;
				}
				return result;
			}

			/// <summary>
			/// When the hour number changes, each weather state moves to its before field and the
			/// next queued value becomes current; hours 4-19 count as day. It returns true on that
			/// call only.
			/// </summary>
			public bool TimeHourActive() {
				bool result = false;
				int num_hournow = (int)(this.time_day / 3600f);
				if (this.time_hour != num_hournow) {
					this.time_hour = num_hournow;
					if (this.time_hour >= 4 && this.time_hour <= 19) {
						this.num_daynight = 1;
					} else {
						this.num_daynight = 0;
					}
					this.brightstatebefore = this.brightstate;
					this.brightstate = this.brightnext[0];
					this.brightnext.RemoveAt(0);
					this.rainstatebefore = this.rainstate;
					this.rainstate = this.rainnext[0];
					this.rainnext.RemoveAt(0);
					this.miststatebefore = this.miststate;
					this.miststate = this.mistnext[0];
					this.mistnext.RemoveAt(0);
					// With fewer than five hours left, more are queued: at mapx 151515 or above
					// the fixed 7, 8 and 1 pattern, otherwise 40 random hours, rain first.
					if (this.brightnext.Count < 5) {
						if (GameData.PI.mapx >= 151515) {
							for (int i = 0; i < 40; i++) {
								this.rainnext.Add(7);
								this.mistnext.Add(8);
								this.brightnext.Add(1);
							}
						} else {
							this.SetRain();
							this.SetMist();
							this.SetBright();
						}
					}
					result = true;
				}
				return result;
			}

			/// <summary>
			/// 0.8 at state 1 up to 1.05 at state 6.
			/// </summary>
			public float BrightInten(int num_state) {
				return 0.75f + 0.05f * (float)num_state;
			}

			/// <summary>
			/// For each of the last 40 rain and mist hours, brightness starts at 6 and loses a
			/// point with odds 9 in 100 per rain level above 1 and 4 in 100 per mist level above 1,
			/// with a floor of 1. E.g. rain 3 gives two 9% checks.
			/// </summary>
			public void SetBright() {
				int num_rain = 0;
				int num_rainstart = this.rainnext.Count - 40;
				int num_miststart = this.mistnext.Count - 40;
				int num_bright = 0;
				System.Random random = new System.Random(RandomGenerator.GetNext());
				for (int i = 0; i < 40; i++) {
					num_bright = 6;
					num_rain = this.rainnext[i + num_rainstart];
					for (int j = 1; j < num_rain; j++) {
						if (random.Next(0, 100) > 90) {
							num_bright--;
						}
					}
					int num_mist = this.mistnext[i + num_miststart];
					for (int k = 1; k < num_mist; k++) {
						if (random.Next(0, 100) > 95) {
							num_bright--;
						}
					}
					if (num_bright < 1) {
						num_bright = 1;
					}
					this.brightnext.Add(num_bright);
				}
			}

			/// <summary>
			/// 0 at state 1 and about 1 at state 8, rising by 0.14286 per step.
			/// </summary>
			public float RainInten(int num_state) {
				return -0.14286f + 0.14286f * (float)num_state;
			}

			/// <summary>
			/// 1.0 at state 1, down to 0.23 at state 8.
			/// </summary>
			public float RainBrightInten(int num_state) {
				return 1.11f - 0.11f * (float)num_state;
			}

			/// <summary>
			/// Returns the second queued rain value; an empty queue returns 1, and a queue of
			/// exactly one entry throws.
			/// </summary>
			public int RainStateNext() {
				if (this.rainnext.Count > 0) {
					return this.rainnext[1];
				}
				return 1;
			}

			/// <summary>
			/// Appends 40 hours as a Markov chain: each new rain state 1-8 depends only on the last
			/// queued value and a 0-99 roll. The queue must not be empty, since the first step
			/// reads its last entry.
			/// </summary>
			public void SetRain() {
				int num_rainprev = 0;
				int num_rainnew = 0;
				int num_roll = 0;
				System.Random random = new System.Random(RandomGenerator.GetNext());
				for (int i = 0; i < 40; i++) {
					num_rainnew = 1;
					num_rainprev = this.rainnext[this.rainnext.Count - 1];
					num_roll = random.Next(0, 100);
					// E.g. after state 1, rolls 0-92 stay 1, 93-95 give 2, 96-97 give 3 and 98-99
					// give 7. A previous value outside 1-8 gives 1.
					switch (num_rainprev) {
						case 1:
						if (num_roll <= 92) {
							num_rainnew = 1;
						} else if (num_roll > 92 && num_roll <= 95) {
							num_rainnew = 2;
						} else if (num_roll > 95 && num_roll <= 97) {
							num_rainnew = 3;
						} else if (num_roll > 97) {
							num_rainnew = 7;
						}
						break;
						case 2:
						if (num_roll <= 65) {
							num_rainnew = 1;
						} else if (num_roll > 65 && num_roll <= 80) {
							num_rainnew = 2;
						} else if (num_roll > 80 && num_roll <= 90) {
							num_rainnew = 3;
						} else if (num_roll > 90 && num_roll <= 95) {
							num_rainnew = 4;
						} else if (num_roll > 95) {
							num_rainnew = 5;
						}
						break;
						case 3:
						if (num_roll <= 35) {
							num_rainnew = 2;
						} else if (num_roll > 35 && num_roll <= 60) {
							num_rainnew = 3;
						} else if (num_roll > 60 && num_roll <= 80) {
							num_rainnew = 4;
						} else if (num_roll > 80 && num_roll <= 90) {
							num_rainnew = 7;
						} else if (num_roll > 90) {
							num_rainnew = 1;
						}
						break;
						case 4:
						if (num_roll <= 45) {
							num_rainnew = 2;
						} else if (num_roll > 45 && num_roll <= 75) {
							num_rainnew = 4;
						} else if (num_roll > 75 && num_roll <= 90) {
							num_rainnew = 5;
						} else if (num_roll > 90 && num_roll <= 95) {
							num_rainnew = 6;
						} else if (num_roll > 95) {
							num_rainnew = 1;
						}
						break;
						case 5:
						if (num_roll <= 70) {
							num_rainnew = 1;
						} else if (num_roll > 70 && num_roll <= 80) {
							num_rainnew = 2;
						} else if (num_roll > 80 && num_roll <= 90) {
							num_rainnew = 5;
						} else if (num_roll > 90 && num_roll <= 95) {
							num_rainnew = 8;
						} else if (num_roll > 95) {
							num_rainnew = 2;
						}
						break;
						case 6:
						if (num_roll <= 50) {
							num_rainnew = 3;
						} else if (num_roll > 50 && num_roll <= 75) {
							num_rainnew = 4;
						} else if (num_roll > 75 && num_roll <= 90) {
							num_rainnew = 6;
						} else if (num_roll > 90 && num_roll <= 95) {
							num_rainnew = 7;
						} else if (num_roll > 95) {
							num_rainnew = 8;
						}
						break;
						case 7:
						if (num_roll <= 50) {
							num_rainnew = 2;
						} else if (num_roll > 50 && num_roll <= 75) {
							num_rainnew = 3;
						} else if (num_roll > 75 && num_roll <= 90) {
							num_rainnew = 5;
						} else if (num_roll > 90 && num_roll <= 95) {
							num_rainnew = 7;
						} else if (num_roll > 95) {
							num_rainnew = 1;
						}
						break;
						case 8:
						if (num_roll <= 50) {
							num_rainnew = 6;
						} else if (num_roll > 50 && num_roll <= 75) {
							num_rainnew = 2;
						} else if (num_roll > 75 && num_roll <= 90) {
							num_rainnew = 3;
						} else if (num_roll > 90 && num_roll <= 95) {
							num_rainnew = 1;
						} else if (num_roll > 95) {
							num_rainnew = 1;
						}
						break;
					}
					this.rainnext.Add(num_rainnew);
				}
			}

			/// <summary>
			/// 0 at state 1, 1 at state 6, 0.2 per step.
			/// </summary>
			public float MistInten(int num_state) {
				return -0.2f + 0.2f * (float)num_state;
			}

			/// <summary>
			/// 1.0 at state 1, down to 0.75 at state 6.
			/// </summary>
			public float MistBrightInten(int num_state) {
				return 1.05f - 0.05f * (float)num_state;
			}

			/// <summary>
			/// Mist is first derived from each hour's rain state. It is then thickened for hours 6
			/// to 8 counted from time_hour; num_hourat is not wrapped at 24. Finally it is capped
			/// at 6.
			/// </summary>
			public void SetMist() {
				int num = 0;
				int num_mist = 0;
				int num_roll = 0;
				int num_start = this.rainnext.Count - 40;
				System.Random random = new System.Random(RandomGenerator.GetNext());
				for (int i = 0; i < 40; i++) {
					// The rain state picks the mist state, e.g. rain 1 gives mist 1 on rolls 0-85,
					// 2 on 86-95 and 6 on 96-99.
					num_mist = 1;
					num = this.rainnext[i + num_start];
					num_roll = random.Next(0, 100);
					switch (num) {
						case 1:
						if (num_roll <= 85) {
							num_mist = 1;
						} else if (num_roll > 85 && num_roll <= 95) {
							num_mist = 2;
						} else if (num_roll > 95) {
							num_mist = 6;
						}
						break;
						case 2:
						if (num_roll <= 65) {
							num_mist = 1;
						} else if (num_roll > 65 && num_roll <= 90) {
							num_mist = 3;
						} else if (num_roll > 90) {
							num_mist = 4;
						}
						break;
						case 3:
						if (num_roll <= 80) {
							num_mist = 1;
						} else if (num_roll > 80 && num_roll <= 95) {
							num_mist = 4;
						} else if (num_roll > 95) {
							num_mist = 6;
						}
						break;
						case 4:
						if (num_roll <= 40) {
							num_mist = 1;
						} else if (num_roll > 40 && num_roll <= 80) {
							num_mist = 2;
						} else if (num_roll > 80) {
							num_mist = 3;
						}
						break;
						case 5:
						if (num_roll <= 50) {
							num_mist = 2;
						} else if (num_roll > 50 && num_roll <= 80) {
							num_mist = 2;
						} else if (num_roll > 80) {
							num_mist = 3;
						}
						break;
						case 6:
						if (num_roll <= 40) {
							num_mist = 2;
						} else if (num_roll > 40 && num_roll <= 80) {
							num_mist = 5;
						} else if (num_roll > 80) {
							num_mist = 8;
						}
						break;
						case 7:
						// For rain 7 and 8, rolls 71-95 match no branch and keep the default 1.
						if (num_roll <= 35) {
							num_mist = 2;
						} else if (num_roll > 35 && num_roll <= 70) {
							num_mist = 3;
						} else if (num_roll > 95) {
							num_mist = 5;
						}
						break;
						case 8:
						if (num_roll <= 35) {
							num_mist = 2;
						} else if (num_roll > 35 && num_roll <= 70) {
							num_mist = 7;
						} else if (num_roll > 95) {
							num_mist = 4;
						}
						break;
					}
					this.mistnext.Add(num_mist);
				}
				// E.g. at hour 3, the batch entries at positions 3, 4 and 5 are the ones raised,
				// since num_hourat reaches 6 there.
				int num_hourat = this.time_hour;
				for (int j = 0; j < 40; j++) {
					num_mist = this.mistnext[j + num_start];
					num = num_mist;
					num_roll = random.Next(0, 100);
					if (num_hourat == 6) {
						if (num_roll <= 50) {
							num = num_mist + 1;
						} else if (num_roll > 50 && num_roll <= 75) {
							num = num_mist + 2;
						} else if (num_roll > 75) {
							num = num_mist + 3;
						}
					} else if (num_hourat == 7) {
						if (num_roll <= 75) {
							num = num_mist + 1;
						} else if (num_roll > 75 && num_roll <= 90) {
							num = num_mist + 2;
						} else if (num_roll > 90) {
							num = num_mist + 3;
						}
					} else if (num_hourat == 8) {
						if (num_roll <= 75) {
							num = num_mist + 1;
						} else if (num_roll > 75) {
							num = num_mist + 2;
						}
					}
					if (num > 6) {
						num = 6;
					}
					num_hourat++;
					this.mistnext[j + num_start] = num;
				}
				// Adds 6 minus the digit count of a random number below 999999, then caps at 6.
				// 899999 of the 999999 values have six digits and add 0, 90000 have five and add
				// 1, and smaller numbers add more.
				for (int k = 0; k < 40; k++) {
					num_mist = this.mistnext[k + num_start];
					num = num_mist + (6 - random.Next(0, 999999).ToString().Length);
					if (num > 6) {
						num = 6;
					}
					this.mistnext[k + num_start] = num;
				}
			}

			/// <summary>
			/// Adds one hour with no wrap; TimeTic handles wrapping on its next call.
			/// </summary>
			public void TimeHourNext() {
				this.time_day += 3600f;
			}

			public float time_day;

			public float time_daysave;

			public float time_speed;

			public int time_hour;

			public int num_daynight;

			public int brightstate;

			public int brightstatebefore;

			public int rainstate;

			public int rainstatebefore;

			public int miststate;

			public int miststatebefore;

			public List<int> brightnext = new List<int>();

			public List<int> rainnext = new List<int>();

			public List<int> mistnext = new List<int>();
		}

		/// <summary>
		/// Ad reward state: whether an offer is active, a countdown, the number of changes, and the
		/// offered item's key.
		/// </summary>
		[Serializable]
		public class AdInfo {
			public AdInfo() {
				this.ok_ad = 0;
				this.time = 0;
				this.ok_change = 0;
				this.num_item = string.Empty;
			}

			public void AdOnoff(int num_temp) {
				this.ok_ad = num_temp;
			}

			public void AdOk(string num_temp) {
				this.ok_ad = 1;
				this.ok_change = 0;
				this.num_item = num_temp;
			}

			public void AdTime() {
				this.time--;
			}

			/// <summary>
			/// The countdown restarts at 120-239; AdTime lowers it by one with no floor.
			/// </summary>
			public void AdTimeNext() {
				System.Random random = new System.Random(RandomGenerator.GetNext());
				this.time = random.Next(120, 240);
			}

			/// <summary>
			/// Deletes the previously offered item from ItemDic before storing the new key, and
			/// counts the change.
			/// </summary>
			public void AdChange(string num_temp) {
				GameData.ItemDic.Remove(this.num_item);
				this.ok_change++;
				this.num_item = num_temp;
			}

			/// <summary>
			/// Clears the offer, its key and the change count, and restarts the countdown at
			/// 120-239.
			/// </summary>
			public void AdView() {
				this.ok_ad = 0;
				System.Random random = new System.Random(RandomGenerator.GetNext());
				this.time = random.Next(120, 240);
				this.num_item = string.Empty;
				this.ok_change = 0;
			}

			public int ok_ad;

			public int time;

			public int ok_change;

			public string num_item;
		}
	}
}
