/*
 * Drives the csUI bench and ammo-bench screens. It switches between three bench tabs, repairs,
 * disassembles, remodels and improves the item held in num_benchthisitem, crafts from fixed
 * recipes, and batches ammo production. Every action reads and writes the carried items of
 * Use.CCDH("1"), spending itemtype 2 stacks picked by their index, and then messages
 * csManager.obj_player (ItemMax, ItemArray, InputUse, InputItemDisassemble) so the player side
 * resyncs. Actions that change or remove the bench item end with BenchInfoEmpty, a reassignment of
 * num_benchthisitem and BenchInfo, so the panel redraws whichever item is now on the bench. Ammo
 * production builds up counts in num_ammoproduction until AmmoProductionOk spends and clears them:
 * slot 0 holds the material cost and slots 1 to 5 hold the amount of each kind.
 */
using UnityEngine;
using Master;

public partial class csUI : MonoBehaviour
{
	/// <summary>
	/// Switches the bench to tab num_temp and does nothing when that tab is already chosen. All
	/// three tab backgrounds are first reset to color_set[3], and the chosen one is then set to
	/// color_set[1], so only one tab looks selected. Values other than 1, 2 and 3 only store the
	/// choice and reset the colours.
	/// </summary>
	private void BenchChange (int num_temp)
	{
		if (num_benchchoice != num_temp) {
			num_benchchoice = num_temp;
			obj_bench.transform.Find ("Button_Bench/Sprite_Back").GetComponent<UISprite> ().color = color_set [3];
			obj_bench.transform.Find ("Button_Remodel/Sprite_Back").GetComponent<UISprite> ().color = color_set [3];
			obj_bench.transform.Find ("Button_Production/Sprite_Back").GetComponent<UISprite> ().color = color_set [3];

			// Each tab turns on its own sub-panels and turns off the others. The help button is
			// shared, and its message_num is set for each tab.
			switch (num_benchchoice) {
			case 1:
				obj_bench.transform.Find ("Button_Help").gameObject.SetActive (true);
				obj_bench.transform.Find ("Button_Help").GetComponent<csButton> ().message_num = 16;
				obj_bench.transform.Find ("Button_Bench/Sprite_Back").GetComponent<UISprite> ().color = color_set [1];
				obj_bench.transform.Find ("InfoSub").gameObject.SetActive (true);
				obj_bench.transform.Find ("RepairSub").gameObject.SetActive (true);
				obj_bench.transform.Find ("DisassembleSub").gameObject.SetActive (true);
				obj_bench.transform.Find ("RemodelSub").gameObject.SetActive (false);
				obj_bench.transform.Find ("ImproveSub").gameObject.SetActive (false);
				obj_bench.transform.Find ("ProductionSub").gameObject.SetActive (false);
				break;
			case 2:
				obj_bench.transform.Find ("Button_Help").gameObject.SetActive (true);
				obj_bench.transform.Find ("Button_Help").GetComponent<csButton> ().message_num = 31;
				obj_bench.transform.Find ("Button_Remodel/Sprite_Back").GetComponent<UISprite> ().color = color_set [1];
				obj_bench.transform.Find ("InfoSub").gameObject.SetActive (true);
				obj_bench.transform.Find ("RepairSub").gameObject.SetActive (false);
				obj_bench.transform.Find ("DisassembleSub").gameObject.SetActive (false);
				obj_bench.transform.Find ("RemodelSub").gameObject.SetActive (true);
				obj_bench.transform.Find ("ProductionSub").gameObject.SetActive (false);

				// ImproveSub is shown for itemtype 3, and for itemtype 1 only when the GIDW
				// record's type is 2. For any other combination this tab leaves ImproveSub in
				// whatever state it already had.
				switch (Use.GID (num_benchthisitem).itemtype) {
				case 1:
					switch (Use.GIDW (num_benchthisitem).type) {
					case 1:
						obj_bench.transform.Find ("ImproveSub").gameObject.SetActive (false);
						break;
					case 2:
						obj_bench.transform.Find ("ImproveSub").gameObject.SetActive (true);
						break;
					}
					break;
				case 3:
					obj_bench.transform.Find ("ImproveSub").gameObject.SetActive (true);
					break;
				}

				// The NoClick overlay blocks the tab unless two checks pass: the usepro entry at
				// index SafeData.GetSafeMatch(9) must equal BaseData.GetName for that index, and
				// the Use.GMI dictionary must hold the key "501022". The label shows local text
				// 1338 when the first check fails and 1417 when only the second fails.
				if (Use.GetBI ().usepro [SafeData.GetSafeMatch (9)] == BaseData.GetName (SafeData.GetSafeMatch (9))) {
					if (Use.GMI ().ContainsKey ("501022")) {
						obj_bench.transform.Find ("RemodelSub/NoClick").gameObject.SetActive (false);
					} else {
						obj_bench.transform.Find ("RemodelSub/NoClick").gameObject.SetActive (true);
						obj_bench.transform.Find ("RemodelSub/NoClick/Label").GetComponent<UILabel> ().text = Use.GetLocal (1417);
					}
				} else {
					obj_bench.transform.Find ("RemodelSub/NoClick").gameObject.SetActive (true);
					obj_bench.transform.Find ("RemodelSub/NoClick/Label").GetComponent<UILabel> ().text = Use.GetLocal (1338);
				}
				break;
			// Tab 3 hides the help button and every item panel, leaving only ProductionSub.
			case 3:
				obj_bench.transform.Find ("Button_Help").gameObject.SetActive (false);
				obj_bench.transform.Find ("Button_Production/Sprite_Back").GetComponent<UISprite> ().color = color_set [1];
				obj_bench.transform.Find ("InfoSub").gameObject.SetActive (false);
				obj_bench.transform.Find ("RepairSub").gameObject.SetActive (false);
				obj_bench.transform.Find ("DisassembleSub").gameObject.SetActive (false);
				obj_bench.transform.Find ("RemodelSub").gameObject.SetActive (false);
				obj_bench.transform.Find ("ImproveSub").gameObject.SetActive (false);
				obj_bench.transform.Find ("ProductionSub").gameObject.SetActive (true);

				// Same two-step NoClick gate as the remodel tab, here applied to ProductionSub.
				if (Use.GetBI ().usepro [SafeData.GetSafeMatch (9)] == BaseData.GetName (SafeData.GetSafeMatch (9))) {
					if (Use.GMI ().ContainsKey ("501022")) {
						obj_bench.transform.Find ("ProductionSub/NoClick").gameObject.SetActive (false);
					} else {
						obj_bench.transform.Find ("ProductionSub/NoClick").gameObject.SetActive (true);
						obj_bench.transform.Find ("ProductionSub/NoClick/Label").GetComponent<UILabel> ().text = Use.GetLocal (1417);
					}
				} else {
					obj_bench.transform.Find ("ProductionSub/NoClick").gameObject.SetActive (true);
					obj_bench.transform.Find ("ProductionSub/NoClick/Label").GetComponent<UILabel> ().text = Use.GetLocal (1338);
				}
				break;
			}
		}
	}

	/// <summary>
	/// Repairs the bench item with a random chance of failure. Itemtype 1 and itemtype 3 use the
	/// same formula, but a failure destroys an itemtype 1 item and strips an itemtype 3 item.
	/// </summary>
	private void RepairOk ()
	{
		string num_temp = num_benchthisitem;
		float _re = 0f;

		switch (Use.GID (num_temp).itemtype) {
		case 1:
			// The failure value is 0.1, plus 0.02 per count, minus 0.001 per dexterity point,
			// minus 0.05 times the durathis/dura ratio, and it is clamped to no less than 0 just
			// below.
			_re = 0.1f + (Use.GIDW (num_temp).count * 0.02f) - (0.001f * Use.CCDH ("1").state_dexterity) - ((Use.GIDW (num_temp).durathis / Use.GIDW (num_temp).dura) * 0.05f);
			if (_re < 0f) {
				_re = 0f;
			}

			// The roll fails when Random.Range(0, 100) lands below _re, and RepairFail then
			// disassembles the item.
			if (Random.Range (0f, 100f) < _re) {
				ActiveSystemText (Use.GetLocal (80));
				RepairFail ();
			} else {
				csManager.obj_this.SendMessage ("ActiveAudio", message (
					"RepairWeapon",
					csManager.tr_player,
					false,
					false));
				ActiveSystemText (Use.GetLocal (295));
				string _rs = string.Empty;

				// Finds the first carried itemtype 2 stack with index 37 and spends it through the
				// player's InputUse message. Only when such a stack is found is the repair applied
				// with the current dexterity and the 405/6 achievement checked.
				for (int i = 0; i < Use.CCDH ("1").carryitem.Count; i++) {
					if (Use.GID (Use.CCDH ("1").carryitem [i]).itemtype == 2 && Use.GIDU (Use.CCDH ("1").carryitem [i]).index == 37) {
						_rs = Use.CCDH ("1").carryitem [i];
						break;
					}
				}
				if (_rs != string.Empty) {
					csManager.obj_player.SendMessage ("InputUse",
						_rs);
					Use.SetRepairItem (num_temp,
						Use.CCDH ("1").state_dexterity);

					// When SetAchievement returns true, StateChange(1) and SetCostume on the worn
					// costume refresh the character.
					if (Use.SetAchievement (405, 6)) {
						Use.CCDH ("1").StateChange (1);
						Use.CCDH ("1").SetCostume (Use.CCDH ("1").usecostume);
					}
				}
				BenchInfoText ();

				// If the inventory selection was the stack just used and Use.ItemCheckSimple now
				// returns false for it, the selection falls back to the worn costume. With
				// inventory type 1, the action sub-panel at index 1 is also hidden.
				if (num_invenchoice == _rs && !Use.ItemCheckSimple (_rs)) {
					num_invenchoice = Use.CCDH ("1").usecostume;
					if (Use.GetBI ().inventype == 1) {
						obj_invenactionsub [1].SetActive (false);
					}
				}
			}
			break;
		case 3:
			// Example: count 3, dexterity 50 and durathis 40 of dura 80 give 0.1 + 0.06 - 0.05 -
			// 0.025 = 0.085, so only rolls below 0.085 fail.
			_re = 0.1f + (Use.GIDC (num_temp).count * 0.02f) - (0.001f * Use.CCDH ("1").state_dexterity) - ((Use.GIDC (num_temp).durathis / Use.GIDC (num_temp).dura) * 0.05f);
			if (_re < 0f) {
				_re = 0f;
			}

			// The test is written the other way round from the itemtype 1 branch: a roll at or
			// above _re succeeds, which is the same split.
			if (Random.Range (0f, 100f) >= _re) {
				csManager.obj_this.SendMessage ("ActiveAudio",
					message ("RepairCloth",
						csManager.tr_player,
						false,
						false));
				ActiveSystemText (Use.GetLocal (297));
				string _rs = string.Empty;

				for (int i = 0; i < Use.CCDH ("1").carryitem.Count; i++) {
					// Itemtype 3 repairs spend an index-38 stack instead of index 37.
					if (Use.GID (Use.CCDH ("1").carryitem [i]).itemtype == 2 && Use.GIDU (Use.CCDH ("1").carryitem [i]).index == 38) {
						_rs = Use.CCDH ("1").carryitem [i];
						break;
					}
				}
				if (_rs != string.Empty) {
					csManager.obj_player.SendMessage ("InputUse",
						_rs);
					Use.SetRepairItem (num_temp,
						Use.CCDH ("1").state_dexterity);

					if (Use.SetAchievement (405, 6)) {
						Use.CCDH ("1").StateChange (1);
						Use.CCDH ("1").SetCostume (Use.CCDH ("1").usecostume);
					}
				}
				// The worn costume is re-applied after every successful repair of this type,
				// whether or not the achievement fired.
				Use.CCDH ("1").SetCostume (Use.CCDH ("1").usecostume);
				BenchInfoText ();

				if (num_invenchoice == _rs && !Use.ItemCheckSimple (_rs)) {
					num_invenchoice = Use.CCDH ("1").usecostume;
					if (Use.GetBI ().inventype == 1) {
						obj_invenactionsub [1].SetActive (false);
					}
				}
			} else {
				// A failed repair here keeps the item but strips it: hm becomes 4, gm is cleared,
				// durability and all bonuses become 0, weight becomes 0.5, carrymax becomes 5 and
				// price becomes 2.
				ActiveSystemText (Use.GetLocal (81));
				Use.GIDC (num_temp).hm = 4;
				Use.GIDC (num_temp).gm.Clear ();
				Use.GIDC (num_temp).dura = 0f;
				Use.GIDC (num_temp).durathis = 0f;
				Use.GIDC (num_temp).weight = 0.5f;
				Use.GIDC (num_temp).walkspeedbonus = 0f;
				Use.GIDC (num_temp).gunreg = 0f;
				Use.GIDC (num_temp).meleereg = 0f;
				Use.GIDC (num_temp).bioreg = 0f;
				Use.GIDC (num_temp).carrymax = 5;
				Use.GIDC (num_temp).price = 2;

				// If the stripped item is the worn costume, the character state and costume are
				// refreshed and ItemMax is sent to the player.
				if (Use.CCDH ("1").usecostume == num_temp) {
					Use.CCDH ("1").StateChange (1);
					Use.CCDH ("1").SetCostume (num_temp);

					csManager.obj_player.SendMessage ("ItemMax");
				}

				// num_benchthisitem is reassigned after BenchInfoEmpty, so BenchInfo redraws the
				// same stripped item whatever BenchInfoEmpty left in it. The inventory detail is
				// then rebuilt for that item.
				BenchInfoEmpty ();

				num_benchthisitem = num_temp;

				BenchInfo ();
				PlayerInventoryInfoReset ();
				PlayerInventoryInfoGen (num_temp);
			}
			break;
		}
	}

	/// <summary>
	/// Destroys the bench item after a failed repair by sending it to the player's
	/// InputItemDisassemble. Achievement 405/7 is added through GameData.AddAchievement, with no
	/// state refresh afterwards. The inventory selection and the bench item then both fall back to
	/// the worn costume.
	/// </summary>
	private void RepairFail ()
	{
		string num_temp = num_benchthisitem;

		csManager.obj_player.SendMessage ("InputItemDisassemble",
			num_temp);
		GameData.AddAchievement (405, 7);

		BenchInfoEmpty ();

		// The selection moves off the destroyed item before BenchInfo runs, so neither view still
		// points at it.
		if (num_invenchoice == num_temp) {
			num_invenchoice = Use.CCDH ("1").usecostume;
			if (Use.GetBI ().inventype == 1) {
				obj_invenactionsub [1].SetActive (false);
			}
		}

		num_benchthisitem = Use.CCDH ("1").usecostume;

		BenchInfo ();
	}

	/// <summary>
	/// Needs two calls. While num_disassamcount is 0, a call only counts up, recolours the OK label
	/// to color_set[0] and plays a click. Any later call disassembles the bench item. This method
	/// never resets the counter.
	/// </summary>
	private void DisassembleOk ()
	{
		if (num_disassamcount == 0) {
			num_disassamcount++;
			obj_benchdisassemble.transform.Find ("Button_Ok/Label").GetComponent<UILabel> ().color = color_set [0];
			csManager.obj_this.SendMessage ("ActiveAudio", message (
				"Button_1",
				csManager.tr_player,
				false,
				false));
		} else {
			string num_temp = num_benchthisitem;

			// Only the text and sound depend on the itemtype (1 or 3). Other types are
			// disassembled with no feedback.
			switch (Use.GID (num_temp).itemtype) {
			case 1:
				ActiveSystemText (Use.GetLocal (296));
				csManager.obj_this.SendMessage ("ActiveAudio", message (
					"DisassambleWeapon",
					csManager.tr_player,
					false,
					false));
				break;
			case 3:
				ActiveSystemText (Use.GetLocal (298));
				csManager.obj_this.SendMessage ("ActiveAudio", message (
					"DiassambleCloth",
					csManager.tr_player,
					false,
					false));
				break;
			}

			csManager.obj_player.SendMessage ("InputItemDisassemble",
				num_temp);

			// Unlike RepairFail, this goes through SetAchievement and refreshes the character when
			// that call returns true.
			if (Use.SetAchievement (405, 7)) {
				Use.CCDH ("1").StateChange (1);
				Use.CCDH ("1").SetCostume (Use.CCDH ("1").usecostume);
			}

			BenchInfoEmpty ();

			if (num_invenchoice == num_temp) {
				num_invenchoice = Use.CCDH ("1").usecostume;
				if (Use.GetBI ().inventype == 1) {
					obj_invenactionsub [1].SetActive (false);
				}
			}

			// After disassembly the bench shows the worn costume, just as after a failed repair.
			num_benchthisitem = Use.CCDH ("1").usecostume;

			BenchInfo ();
		}
	}

	/// <summary>
	/// Remodels the bench item. It spends the count that WeaponRemodelCount or ClothRemodelCount
	/// returns for mode 1 and the item's index, then applies Use.SetRemodelItem with a dexterity
	/// tier.
	/// </summary>
	private void RemodelOk ()
	{
		string num_item = num_benchthisitem;
		// Dexterity tier by integer division: dexterity 95 gives 3, and anything under 30 gives 0.
		int num_dex = Use.CCDH ("1").state_dexterity / 30;
		int num_have = 0;

		int num_temp = Use.GID (num_item).itemtype;

		switch (num_temp) {
		case 1:
			csManager.obj_this.SendMessage ("ActiveAudio", message (
				"RepairWeapon",
				csManager.tr_player,
				false,
				false));
			ActiveSystemText (Use.GetLocal (1331));

			// Spends num_have from index-37 stacks in carry order. A stack that holds enough is
			// reduced and the loop stops; otherwise that stack is emptied and the rest comes from
			// the next one. Example: a need of 5 against stacks of 3 and 4 leaves them at 0 and 2.
			// If all stacks together hold less than the need, every one is emptied and the remodel
			// still goes ahead.
			num_have = WeaponRemodelCount (1, Use.GIDW (num_item).index);
			for (int i = 0; i < Use.CCDH ("1").carryitem.Count; i++) {
				if (Use.GID (Use.CCDH ("1").carryitem [i]).itemtype == 2 && Use.GIDU (Use.CCDH ("1").carryitem [i]).index == 37) {
					if (Use.GIDU (Use.CCDH ("1").carryitem [i]).amount >= num_have) {
						Use.GIDU (Use.CCDH ("1").carryitem [i]).amount -= num_have;
						num_have = 0;
						break;
					} else {
						num_have -= Use.GIDU (Use.CCDH ("1").carryitem [i]).amount;
						Use.GIDU (Use.CCDH ("1").carryitem [i]).amount = 0;
					}
				}
			}
			// ItemMax and ItemArray are sent after the stack amounts change and before
			// SetRemodelItem runs.
			csManager.obj_player.SendMessage ("ItemMax");
			csManager.obj_player.SendMessage ("ItemArray");

			Use.SetRemodelItem (num_item, num_dex);
			break;
		case 3:
			csManager.obj_this.SendMessage ("ActiveAudio", message (
				"RepairCloth",
				csManager.tr_player,
				false,
				false));
			ActiveSystemText (Use.GetLocal (1333));

			// Itemtype 3 draws from index-38 stacks, and unlike the itemtype 1 branch it refreshes
			// the character state and worn costume after remodelling.
			num_have = ClothRemodelCount (1, Use.GIDC (num_item).index);
			for (int i = 0; i < Use.CCDH ("1").carryitem.Count; i++) {
				if (Use.GID (Use.CCDH ("1").carryitem [i]).itemtype == 2 && Use.GIDU (Use.CCDH ("1").carryitem [i]).index == 38) {
					if (Use.GIDU (Use.CCDH ("1").carryitem [i]).amount >= num_have) {
						Use.GIDU (Use.CCDH ("1").carryitem [i]).amount -= num_have;
						num_have = 0;
						break;
					} else {
						num_have -= Use.GIDU (Use.CCDH ("1").carryitem [i]).amount;
						Use.GIDU (Use.CCDH ("1").carryitem [i]).amount = 0;
					}
				}
			}
			csManager.obj_player.SendMessage ("ItemMax");
			csManager.obj_player.SendMessage ("ItemArray");

			Use.SetRemodelItem (num_item, num_dex);
			Use.CCDH ("1").StateChange (1);
			Use.CCDH ("1").SetCostume (Use.CCDH ("1").usecostume);
			break;
		}

		// The same item stays on the bench: it is reassigned after BenchInfoEmpty, redrawn, given
		// a rebuilt inventory detail, and its carried entry is updated by CarryUpdateItem.
		BenchInfoEmpty ();

		num_benchthisitem = num_item;

		BenchInfo ();
		PlayerInventoryInfoReset ();
		PlayerInventoryInfoGen (num_item);
		CarryUpdateItem (num_item);
	}

	/// <summary>
	/// Follows the same steps as RemodelOk, but uses mode 2 of the count methods and
	/// Use.SetImproveItem. The itemtype 1 branch also calls QuickSlotUpdateReset.
	/// </summary>
	private void ImproveOk ()
	{
		string num_item = num_benchthisitem;
		int num_dex = Use.CCDH ("1").state_dexterity / 30;
		int num_have = 0;

		int num_temp = Use.GID (num_item).itemtype;

		switch (num_temp) {
		case 1:
			csManager.obj_this.SendMessage ("ActiveAudio", message (
				"RepairWeapon",
				csManager.tr_player,
				false,
				false));
			ActiveSystemText (Use.GetLocal (1332));

			// Same carry-order spending as in RemodelOk, here with the mode-2 count.
			num_have = WeaponRemodelCount (2, Use.GIDW (num_item).index);
			for (int i = 0; i < Use.CCDH ("1").carryitem.Count; i++) {
				if (Use.GID (Use.CCDH ("1").carryitem [i]).itemtype == 2 && Use.GIDU (Use.CCDH ("1").carryitem [i]).index == 37) {
					if (Use.GIDU (Use.CCDH ("1").carryitem [i]).amount >= num_have) {
						Use.GIDU (Use.CCDH ("1").carryitem [i]).amount -= num_have;
						num_have = 0;
						break;
					} else {
						num_have -= Use.GIDU (Use.CCDH ("1").carryitem [i]).amount;
						Use.GIDU (Use.CCDH ("1").carryitem [i]).amount = 0;
					}
				}
			}
			csManager.obj_player.SendMessage ("ItemMax");
			csManager.obj_player.SendMessage ("ItemArray");

			Use.SetImproveItem (num_item, num_dex);
			QuickSlotUpdateReset ();
			break;
		case 3:
			csManager.obj_this.SendMessage ("ActiveAudio", message (
				"RepairCloth",
				csManager.tr_player,
				false,
				false));
			ActiveSystemText (Use.GetLocal (1334));

			num_have = ClothRemodelCount (2, Use.GIDC (num_item).index);
			for (int i = 0; i < Use.CCDH ("1").carryitem.Count; i++) {
				if (Use.GID (Use.CCDH ("1").carryitem [i]).itemtype == 2 && Use.GIDU (Use.CCDH ("1").carryitem [i]).index == 38) {
					if (Use.GIDU (Use.CCDH ("1").carryitem [i]).amount >= num_have) {
						Use.GIDU (Use.CCDH ("1").carryitem [i]).amount -= num_have;
						num_have = 0;
						break;
					} else {
						num_have -= Use.GIDU (Use.CCDH ("1").carryitem [i]).amount;
						Use.GIDU (Use.CCDH ("1").carryitem [i]).amount = 0;
					}
				}
			}
			csManager.obj_player.SendMessage ("ItemMax");
			csManager.obj_player.SendMessage ("ItemArray");

			Use.SetImproveItem (num_item, num_dex);
			Use.CCDH ("1").StateChange (1);
			Use.CCDH ("1").SetCostume (Use.CCDH ("1").usecostume);
			break;
		}

		BenchInfoEmpty ();

		num_benchthisitem = num_item;

		BenchInfo ();
		PlayerInventoryInfoReset ();
		PlayerInventoryInfoGen (num_item);
		CarryUpdateItem (num_item);
	}

	/// <summary>
	/// Crafts one item from recipe num_temp, 1 to 3. Each recipe takes two materials from itemtype
	/// 2 stacks chosen by index, creates a new itemtype 2 item of a fixed index with amount 1
	/// through GameData.NewItem, announces it, and gives it to the character.
	/// </summary>
	private void BenchProductOk (int num_temp)
	{
		string _rs = string.Empty;
		string _product = string.Empty;
		// _have holds how much of each material is still owed. Recipe 1 takes 2 of index 37 and 1
		// of index 41; recipe 2 takes 2 of index 10 and 1 of index 33; recipe 3 takes 2 of index 9
		// and 2 of index 8.
		int[] _have = new int[2];

		switch (num_temp) {
		case 1:
			_have [0] = 2;
			_have [1] = 1;

			// The loop visits every carried item without stopping early, and once a need reaches 0
			// the > 0 check skips further stacks of that index. Example: a need of 2 against
			// stacks of 1 and 5 leaves them at 0 and 4.
			for (int i = 0; i < Use.CCDH ("1").carryitem.Count; i++) {
				_rs = Use.CCDH ("1").carryitem [i];
				if (Use.GID (_rs).itemtype == 2) {
					switch (Use.GIDU (_rs).index) {
					case 37:
						if (_have [0] > 0) {
							if (Use.GIDU (_rs).amount >= _have [0]) {
								Use.GIDU (_rs).amount -= _have [0];
								_have [0] = 0;
							} else {
								_have [0] -= Use.GIDU (_rs).amount;
								Use.GIDU (_rs).amount = 0;
							}
						}
						break;
					case 41:
						if (_have [1] > 0) {
							if (Use.GIDU (_rs).amount >= _have [1]) {
								Use.GIDU (_rs).amount -= _have [1];
								_have [1] = 0;
							} else {
								_have [1] -= Use.GIDU (_rs).amount;
								Use.GIDU (_rs).amount = 0;
							}
						}
						break;
					}
				}
			}
			_product = GameData.NewItem (2,
				v3s,
				v3s,
				36,
				1);

			csManager.obj_this.SendMessage ("ActiveAudio", message (
				"RepairWeapon",
				csManager.tr_player,
				false,
				false));
			break;
		case 2:
			_have [0] = 2;
			_have [1] = 1;

			for (int i = 0; i < Use.CCDH ("1").carryitem.Count; i++) {
				_rs = Use.CCDH ("1").carryitem [i];
				if (Use.GID (_rs).itemtype == 2) {
					switch (Use.GIDU (_rs).index) {
					case 10:
						if (_have [0] > 0) {
							if (Use.GIDU (_rs).amount >= _have [0]) {
								Use.GIDU (_rs).amount -= _have [0];
								_have [0] = 0;
							} else {
								_have [0] -= Use.GIDU (_rs).amount;
								Use.GIDU (_rs).amount = 0;
							}
						}
						break;
					case 33:
						if (_have [1] > 0) {
							if (Use.GIDU (_rs).amount >= _have [1]) {
								Use.GIDU (_rs).amount -= _have [1];
								_have [1] = 0;
							} else {
								_have [1] -= Use.GIDU (_rs).amount;
								Use.GIDU (_rs).amount = 0;
							}
						}
						break;
					}
				}
			}
			_product = GameData.NewItem (2,
				v3s,
				v3s,
				7,
				1);

			csManager.obj_this.SendMessage ("ActiveAudio", message (
				"DiassambleCloth",
				csManager.tr_player,
				false,
				false));
			break;
		case 3:
			_have [0] = 2;
			_have [1] = 2;

			for (int i = 0; i < Use.CCDH ("1").carryitem.Count; i++) {
				_rs = Use.CCDH ("1").carryitem [i];
				if (Use.GID (_rs).itemtype == 2) {
					switch (Use.GIDU (_rs).index) {
					// In recipe 3, index 8 draws from _have[1] and index 9 draws from _have[0].
					case 8:
						if (_have [1] > 0) {
							if (Use.GIDU (_rs).amount >= _have [1]) {
								Use.GIDU (_rs).amount -= _have [1];
								_have [1] = 0;
							} else {
								_have [1] -= Use.GIDU (_rs).amount;
								Use.GIDU (_rs).amount = 0;
							}
						}
						break;
					case 9:
						if (_have [0] > 0) {
							if (Use.GIDU (_rs).amount >= _have [0]) {
								Use.GIDU (_rs).amount -= _have [0];
								_have [0] = 0;
							} else {
								_have [0] -= Use.GIDU (_rs).amount;
								Use.GIDU (_rs).amount = 0;
							}
						}
						break;
					}
				}
			}
			_product = GameData.NewItem (2,
				v3s,
				v3s,
				47,
				1);

			csManager.obj_this.SendMessage ("ActiveAudio", message (
				"RepairCloth",
				csManager.tr_player,
				false,
				false));
			break;
		}

		// The announcement reads the new item's name and amount before GetItem hands the item to
		// the character, and ItemMax and ItemArray are sent last.
		csManager.obj_uiboss.SendMessage ("ActiveSystemText",
			Use.GetLocal (551) + ":" +
			Use.GetLocal (Use.GIDU (_product).name) + " " +
			Use.GIDU (_product).amount);
		Use.CCDH ("1").GetItem (_product);
		csManager.obj_player.SendMessage ("ItemMax");
		csManager.obj_player.SendMessage ("ItemArray");
	}

	/// <summary>
	/// Refreshes both ammo-bench panels, production first.
	/// </summary>
	private void AmmoBenchInfo ()
	{
		AmmoProductionInfo ();
		AmmoDecompositionInfo ();
	}

	/// <summary>
	/// Sets all six counters and their labels to 0 and applies the same NoClick gate as the bench
	/// tabs. It then locks the OK button with color_set[4] until AmmoProductionInfoText finds
	/// enough material.
	/// </summary>
	private void AmmoProductionInfo ()
	{
		for (int i = 0; i <= 5; i++) {
			num_ammoproduction [i] = 0;
			lab_ammoproduction [i].text = num_ammoproduction [i].ToString ();
		}

		if (Use.GetBI ().usepro [SafeData.GetSafeMatch (9)] == BaseData.GetName (SafeData.GetSafeMatch (9))) {
			if (Use.GMI ().ContainsKey ("501022")) {
				obj_ammo.transform.Find ("ProductionSub/InfoSub/NoClick").gameObject.SetActive (false);
			} else {
				obj_ammo.transform.Find ("ProductionSub/InfoSub/NoClick").gameObject.SetActive (true);
				obj_ammo.transform.Find ("ProductionSub/InfoSub/NoClick/Label_Text_1").GetComponent<UILabel> ().text = Use.GetLocal (1417);
			}
		} else {
			obj_ammo.transform.Find ("ProductionSub/InfoSub/NoClick").gameObject.SetActive (true);
			obj_ammo.transform.Find ("ProductionSub/InfoSub/NoClick/Label_Text_1").GetComponent<UILabel> ().text = Use.GetLocal (1338);
		}

		obj_ammo.transform.Find ("ProductionSub/Button_Ok").GetComponent<BoxCollider> ().enabled = false;
		obj_ammo.transform.Find ("ProductionSub/Button_Ok/Label").GetComponent<UILabel> ().color = color_set [4];
	}

	private void AmmoProductionInfoText ()
	{
		int _position = 0;

		// Adds up every carried itemtype 2 stack with index 39, the material that AmmoProductionOk
		// spends.
		for (int i = 0; i < Use.CCDH ("1").carryitem.Count; i++) {
			if (Use.GID (Use.CCDH ("1").carryitem [i]).itemtype == 2 && Use.GIDU (Use.CCDH ("1").carryitem [i]).index == 39) {
				_position += Use.GIDU (Use.CCDH ("1").carryitem [i]).amount;
			}
		}

		// The OK button is only re-evaluated once something is queued; at a cost of 0 it keeps its
		// current state. Example: a cost of 20 against a stock of 35 enables the button, and the
		// label reads "20(35)".
		if (num_ammoproduction [0] != 0) {
			if (_position >= num_ammoproduction [0]) {
				obj_ammo.transform.Find ("ProductionSub/Button_Ok").GetComponent<BoxCollider> ().enabled = true;
				obj_ammo.transform.Find ("ProductionSub/Button_Ok/Label").GetComponent<UILabel> ().color = color_set [1];
			} else {
				obj_ammo.transform.Find ("ProductionSub/Button_Ok").GetComponent<BoxCollider> ().enabled = false;
				obj_ammo.transform.Find ("ProductionSub/Button_Ok/Label").GetComponent<UILabel> ().color = color_set [4];
			}
		}
		lab_ammoproduction [0].text = num_ammoproduction [0] + "(" + _position + ")";
	}

	/// <summary>
	/// Queues one batch of kind num_temp, 1 to 5. That kind's counter grows by its batch size (10,
	/// 7, 6, 5 or 7), and the shared cost in slot 0 grows by 10 for every kind. Example: two clicks
	/// on kind 2 give slot 2 = 14 and slot 0 = 20. The OK button is left to AmmoProductionInfoText.
	/// </summary>
	private void AmmoProduction (int num_temp)
	{
		switch (num_temp) {
		case 1:
			num_ammoproduction [num_temp] += 10;
			break;
		case 2:
			num_ammoproduction [num_temp] += 7;
			break;
		case 3:
			num_ammoproduction [num_temp] += 6;
			break;
		case 4:
			num_ammoproduction [num_temp] += 5;
			break;
		case 5:
			num_ammoproduction [num_temp] += 7;
			break;
		}
		lab_ammoproduction [num_temp].text = num_ammoproduction [num_temp].ToString ();

		num_ammoproduction [0] += 10;
	}

	/// <summary>
	/// Spends the queued cost from index-39 stacks, then creates one item for each kind with a
	/// positive count, using the kind number as the item index and the count as the amount.
	/// </summary>
	private void AmmoProductionOk ()
	{
		string _rs = string.Empty;

		// This loop does not break. Once the cost reaches 0, later matching stacks with a
		// non-negative amount pass the >= test and have 0 subtracted.
		for (int i = 0; i < Use.CCDH ("1").carryitem.Count; i++) {
			_rs = Use.CCDH ("1").carryitem [i];
			if (Use.GID (_rs).itemtype == 2 && Use.GIDU (_rs).index == 39) {
				if (Use.GIDU (_rs).amount >= num_ammoproduction [0]) {
					Use.GIDU (_rs).amount -= num_ammoproduction [0];
					num_ammoproduction [0] = 0;
				} else {
					num_ammoproduction [0] -= Use.GIDU (_rs).amount;
					Use.GIDU (_rs).amount = 0;
				}
			}
		}

		// Kinds 1 to 5 map directly to itemtype 2 indexes 1 to 5, and each new item is announced
		// and given in the same way as a bench product.
		if (num_ammoproduction [1] > 0) {
			string _create = GameData.NewItem (2,
				             v3s,
				             v3s,
				             1,
				             num_ammoproduction [1]);

			csManager.obj_uiboss.SendMessage ("ActiveSystemText",
				Use.GetLocal (551) + ":" +
				Use.GetLocal (Use.GIDU (_create).name) + " " +
				Use.GIDU (_create).amount);
			Use.CCDH ("1").GetItem (_create);
		}
		if (num_ammoproduction [2] > 0) {
			string _create = GameData.NewItem (2,
				             v3s,
				             v3s,
				             2,
				             num_ammoproduction [2]);

			csManager.obj_uiboss.SendMessage ("ActiveSystemText",
				Use.GetLocal (551) + ":" +
				Use.GetLocal (Use.GIDU (_create).name) + " " +
				Use.GIDU (_create).amount);
			Use.CCDH ("1").GetItem (_create);
		}
		if (num_ammoproduction [3] > 0) {
			string _create = GameData.NewItem (2,
				             v3s,
				             v3s,
				             3,
				             num_ammoproduction [3]);

			csManager.obj_uiboss.SendMessage ("ActiveSystemText",
				Use.GetLocal (551) + ":" +
				Use.GetLocal (Use.GIDU (_create).name) + " " +
				Use.GIDU (_create).amount);
			Use.CCDH ("1").GetItem (_create);
		}
		if (num_ammoproduction [4] > 0) {
			string _create = GameData.NewItem (2,
				             v3s,
				             v3s,
				             4,
				             num_ammoproduction [4]);

			csManager.obj_uiboss.SendMessage ("ActiveSystemText",
				Use.GetLocal (551) + ":" +
				Use.GetLocal (Use.GIDU (_create).name) + " " +
				Use.GIDU (_create).amount);
			Use.CCDH ("1").GetItem (_create);
		}
		if (num_ammoproduction [5] > 0) {
			string _create = GameData.NewItem (2,
				             v3s,
				             v3s,
				             5,
				             num_ammoproduction [5]);

			csManager.obj_uiboss.SendMessage ("ActiveSystemText",
				Use.GetLocal (551) + ":" +
				Use.GetLocal (Use.GIDU (_create).name) + " " +
				Use.GIDU (_create).amount);
			Use.CCDH ("1").GetItem (_create);
		}

		csManager.obj_player.SendMessage ("ItemMax");
		csManager.obj_player.SendMessage ("ItemArray");

		// Clearing runs after the items are given, resetting the counters, labels and OK button
		// for the next batch.
		AmmoProductionClear ();

		csManager.obj_this.SendMessage ("ActiveAudio", message (
			"RepairWeapon",
			csManager.tr_player,
			false,
			false));
	}

	/// <summary>
	/// Delegates to AmmoProductionInfo, which zeroes the queue, re-applies the NoClick gate and
	/// locks the OK button again.
	/// </summary>
	private void AmmoProductionClear ()
	{
		AmmoProductionInfo ();
	}
}
