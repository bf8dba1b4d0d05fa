/*
 * Lays out the player's carried items in a twenty-cell grid of five-cell rows, and shows ammo
 * totals, weight, coin and battery counts. CarryUpdate and CarryUpdateItem sort carried ids into
 * grid items and ammo, and let ItemArray reorder the grid list so a two-cell item does not start
 * on a row end. They then walk cells 1 to 20, building models through PlayerInventoryCarryGen,
 * handing old ones back through PlayerInventoryCarryReset and writing labels through
 * PlayerInventoryCarryText. The per-cell arrays num_invenitemnum, name_invenitem and num_invenslot
 * record what each cell shows, so the next pass can skip unchanged cells and return old models to
 * csBank. tr_invenrot, set by the text methods, is the model that InventoryObjRot_Co spins.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class csUI : MonoBehaviour
{
	/// <summary>
	/// Rebuilds the twenty-cell carry grid from the carried items. Only cells whose item id changed
	/// get a fresh model; the others only refresh their labels. Items sorted into list_ammoitem are
	/// shown as ammo counts instead of grid cells, and the worn costume is left out of the grid.
	/// </summary>
	private void CarryUpdate()
	{
		this.obj_invenammosub.SetActive(true);
		List<string> list_grid = new List<string>();
		List<string> list_ammoitem = new List<string>();
		// Weapon records go to the grid only when their type is 1 or 2. Usable items split by
		// type: 101 goes to ammo, and 102, 103, 106, 107 and 108 go to the grid. Any other item
		// type or usable type is dropped from both lists.
		for (int i = 0; i < Master.Use.CCDH("1").carryitem.Count; i++)
		{
			string num_itemid = Master.Use.CCDH("1").carryitem[i];
			switch (Master.Use.GID(num_itemid).itemtype)
			{
			case 1:
			{
				int type = Master.Use.GIDW(num_itemid).type;
				if (type == 1 || type == 2)
				{
					list_grid.Add(num_itemid);
				}
				break;
			}
			case 2:
				switch (Master.Use.GIDU(num_itemid).type)
				{
				case 101:
					list_ammoitem.Add(num_itemid);
					break;
				case 102:
				case 103:
				case 106:
				case 107:
				case 108:
					list_grid.Add(num_itemid);
					break;
				}
				break;
			case 3:
				if (Master.Use.CCDH("1").usecostume != num_itemid)
				{
					list_grid.Add(num_itemid);
				}
				break;
			}
		}
		// ItemArray may swap entries and may insert empty strings that stand for a blank cell, so
		// the list can end up longer than the number of items.
		list_grid = this.ItemArray(list_grid);
		string num_cellitem = string.Empty;
		int num_cell = 1;
		for (int j = 0; j < list_grid.Count; j++)
		{
			num_cellitem = list_grid[j];
			// An empty entry is a padding cell from ItemArray: it is cleared and counts as one
			// cell.
			if (num_cellitem == string.Empty)
			{
				this.PlayerInventoryCarryReset(num_cell);
				num_cell++;
			}
			else
			{
				// num_invenitemnum holds the id the cell showed on the last pass. An unchanged id
				// keeps its model and is only relabelled; a changed id returns the old model and
				// builds a new one.
				if (num_cellitem != this.num_invenitemnum[num_cell])
				{
					this.PlayerInventoryCarryReset(num_cell);
					this.PlayerInventoryCarryGen(num_cellitem, num_cell);
					this.PlayerInventoryCarryText(num_cellitem, num_cell);
				}
				else
				{
					this.PlayerInventoryCarryText(num_cellitem, num_cell);
				}
				// A two-cell item takes its own cell and the next, and that second cell has both
				// parts hidden so the first cell's Large part shows across it. Example: a two-cell
				// item at cell 3 hides cell 4 and leaves num_cell at 5.
				if (Master.Use.GetInvenSlot(num_cellitem) == 1)
				{
					num_cell++;
				}
				else if (Master.Use.GetInvenSlot(num_cellitem) == 2)
				{
					num_cell++;
					this.PlayerInventoryOff(num_cell);
					num_cell++;
				}
			}
		}
		// Clears every cell after the last item up to cell 20. num_cell is used here rather than k,
		// but both advance in step.
		for (int k = num_cell; k < 21; k++)
		{
			this.PlayerInventoryCarryReset(num_cell);
			num_cell++;
		}
		// Weight reads as current over maximum, both with two decimals and the unit text from
		// GetLocal(154). CountCal's first value is the coin count and its second the battery
		// count.
		this.lab_invenweight.text = Master.Use.CCDH("1").WeightCal().ToString("N2") + Master.Use.GetLocal(154) + "/" + Master.Use.CCDH("1").weightmax.ToString("N2") + Master.Use.GetLocal(154);
		int[] num_coinbattery = Master.Use.CCDH("1").CountCal();
		this.lab_coin.text = Master.Use.GetLocal(66) + ":" + num_coinbattery[0].ToString();
		this.lab_battery.text = Master.Use.GetLocal(125) + ":" + num_coinbattery[1].ToString();
		this.PlayerInvenAmmoCarryText(list_ammoitem);
		return;
	}

	/// <summary>
	/// Runs the same pass as CarryUpdate, except that whichever cell currently shows num_itemslot
	/// is torn down and rebuilt even when its id is unchanged, so that item's model is made afresh.
	/// </summary>
	private void CarryUpdateItem(string num_itemslot)
	{
		this.obj_invenammosub.SetActive(true);
		List<string> list_grid = new List<string>();
		List<string> list_ammoitem = new List<string>();
		for (int i = 0; i < Master.Use.CCDH("1").carryitem.Count; i++)
		{
			string num_itemid = Master.Use.CCDH("1").carryitem[i];
			switch (Master.Use.GID(num_itemid).itemtype)
			{
			case 1:
			{
				int type = Master.Use.GIDW(num_itemid).type;
				if (type == 1 || type == 2)
				{
					list_grid.Add(num_itemid);
				}
				break;
			}
			case 2:
				switch (Master.Use.GIDU(num_itemid).type)
				{
				case 101:
					list_ammoitem.Add(num_itemid);
					break;
				case 102:
				case 103:
				case 106:
				case 107:
				case 108:
					list_grid.Add(num_itemid);
					break;
				}
				break;
			case 3:
				if (Master.Use.CCDH("1").usecostume != num_itemid)
				{
					list_grid.Add(num_itemid);
				}
				break;
			}
		}
		list_grid = this.ItemArray(list_grid);
		string num_cellitem = string.Empty;
		int num_cell = 1;
		for (int j = 0; j < list_grid.Count; j++)
		{
			num_cellitem = list_grid[j];
			if (num_cellitem == string.Empty)
			{
				this.PlayerInventoryCarryReset(num_cell);
				num_cell++;
			}
			else
			{
				// After this rebuild the cell's id equals num_itemslot. If the sorted list now
				// places a different item here, the next check rebuilds the cell once more with
				// that item; otherwise only the labels are rewritten.
				if (num_itemslot == this.num_invenitemnum[num_cell])
				{
					this.PlayerInventoryCarryReset(num_cell);
					this.PlayerInventoryCarryGen(num_itemslot, num_cell);
					this.PlayerInventoryCarryText(num_itemslot, num_cell);
				}
				if (num_cellitem != this.num_invenitemnum[num_cell])
				{
					this.PlayerInventoryCarryReset(num_cell);
					this.PlayerInventoryCarryGen(num_cellitem, num_cell);
					this.PlayerInventoryCarryText(num_cellitem, num_cell);
				}
				else
				{
					this.PlayerInventoryCarryText(num_cellitem, num_cell);
				}
				if (Master.Use.GetInvenSlot(num_cellitem) == 1)
				{
					num_cell++;
				}
				else if (Master.Use.GetInvenSlot(num_cellitem) == 2)
				{
					num_cell++;
					this.PlayerInventoryOff(num_cell);
					num_cell++;
				}
			}
		}
		for (int k = num_cell; k < 21; k++)
		{
			this.PlayerInventoryCarryReset(num_cell);
			num_cell++;
		}
		this.lab_invenweight.text = Master.Use.CCDH("1").WeightCal().ToString("N2") + Master.Use.GetLocal(154) + "/" + Master.Use.CCDH("1").weightmax.ToString("N2") + Master.Use.GetLocal(154);
		int[] num_coinbattery = Master.Use.CCDH("1").CountCal();
		this.lab_coin.text = Master.Use.GetLocal(66) + ":" + num_coinbattery[0].ToString();
		this.lab_battery.text = Master.Use.GetLocal(125) + ":" + num_coinbattery[1].ToString();
		this.PlayerInvenAmmoCarryText(list_ammoitem);
		return;
	}

	/// <summary>
	/// Reorders grid ids so that no two-cell item begins at cell 5, 10, 15 or 20, where it would
	/// run past the row end. num_cell is the cell where list_temp[i] starts; the list is edited in
	/// place, can grow by empty placeholder strings, and is returned. Fixes are tried in this
	/// order: swap with the one-slot item just before, pad at the end, swap with a later one-slot
	/// item, swap into an earlier pair of one-slot items, and finally insert a blank.
	/// </summary>
	private List<string> ItemArray(List<string> list_temp)
	{
		int num_cell = 1;
		for (int i = 0; i < list_temp.Count; i++)
		{
			if (num_cell == 5 || num_cell == 10 || num_cell == 15 || num_cell == 20)
			{
				if (Master.Use.GetInvenSlot(list_temp[i]) == 2)
				{
					// Example: one-slot items fill cells 1 to 4, then a two-cell item falls on
					// cell 5. It swaps with the item before, so it starts at cell 4 and covers 4
					// and 5, and the one-slot item moves to cell 6.
					if (Master.Use.GetInvenSlot(list_temp[i - 1]) == 1)
					{
						string num_smallprev = list_temp[i - 1];
						list_temp[i - 1] = list_temp[i];
						list_temp[i] = num_smallprev;
						// After the swap, list_temp[i] is the one-slot item at cell num_cell+1, so
						// this extra step keeps num_cell in line with the item now at i.
						num_cell++;
					}
					else
					{
						bool ok_fixed = false;
						// When the two-cell item is last, an empty entry fills the row end and the
						// item is appended, so it starts at the next row.
						if (i == list_temp.Count - 1)
						{
							string num_largelast = list_temp[i];
							list_temp[i] = string.Empty;
							list_temp.Add(num_largelast);
							ok_fixed = true;
						}
						else
						{
							// A later one-slot item takes the row-end cell. The two-cell item
							// moves to that later position and is checked again when the loop
							// reaches it.
							for (int k = i + 1; k < list_temp.Count; k++)
							{
								if (Master.Use.GetInvenSlot(list_temp[k]) == 1)
								{
									string num_smalllater = list_temp[k];
									list_temp[k] = list_temp[i];
									list_temp[i] = num_smalllater;
									ok_fixed = true;
									break;
								}
							}
						}
						if (!ok_fixed)
						{
							// num_cellk tracks the cell of list_temp[k] the same way num_cell
							// tracks cells in the outer loop. A swap is only made where two
							// one-slot items sit side by side and the first is not on a row end, so
							// the large item then covers both their cells.
							int num_cellk = 1;
							for (int k = 0; k < i; k++)
							{
								if (num_cellk != 5 && num_cellk != 10 && num_cellk != 15 && num_cellk != 20 && Master.Use.GetInvenSlot(list_temp[k]) == 1 && Master.Use.GetInvenSlot(list_temp[k + 1]) == 1)
								{
									string num_smallearlier = list_temp[k];
									list_temp[k] = list_temp[i];
									list_temp[i] = num_smallearlier;
									ok_fixed = true;
									// The large item at k adds one cell before i, so the one-slot
									// item now at i starts at num_cell+1.
									num_cell++;
									break;
								}
								if (list_temp[k] == string.Empty)
								{
									num_cellk++;
								}
								else if (Master.Use.GetInvenSlot(list_temp[k]) == 1)
								{
									num_cellk++;
								}
								else if (Master.Use.GetInvenSlot(list_temp[k]) == 2)
								{
									num_cellk += 2;
								}
							}
						}
						// As a last resort, a blank goes at the row end and every later entry
						// shifts right by one, so the two-cell item at i+1 starts the next row.
						// The last entry is read before the shift overwrites its slot and is
						// appended afterwards, so no item is lost.
						if (!ok_fixed)
						{
							string num_largeshift = list_temp[i];
							list_temp[i] = string.Empty;
							string num_lastentry = list_temp[list_temp.Count - 1];
							for (int j = list_temp.Count - 1; j > i; j--)
							{
								list_temp[j] = list_temp[j - 1];
							}
							list_temp[i + 1] = num_largeshift;
							list_temp.Add(num_lastentry);
						}
					}
				}
			}
			// num_cell advances by what the entry at i now occupies: blanks and one-slot items
			// take one cell, two-cell items take two.
			if (list_temp[i] == string.Empty)
			{
				num_cell++;
			}
			else if (Master.Use.GetInvenSlot(list_temp[i]) == 1)
			{
				num_cell++;
			}
			else if (Master.Use.GetInvenSlot(list_temp[i]) == 2)
			{
				num_cell += 2;
			}
		}
		return list_temp;
	}

	/// <summary>
	/// Sums ammo amounts into six bins indexed by each item's lowtype, so lowtype must lie in 0 to
	/// 5. Example: two items of lowtype 3 with amounts 30 and 15 give bin 3 a total of 45.
	/// </summary>
	private int[] AmmoArray(List<string> list_temp)
	{
		int[] num_ammosum = new int[6];
		for (int i = 0; i < list_temp.Count; i++)
		{
			num_ammosum[Master.Use.GIDU(list_temp[i]).lowtype] += Master.Use.GIDU(list_temp[i]).amount;
		}
		return num_ammosum;
	}

	/// <summary>
	/// Hides both parts of the cell covered by the second half of a two-cell item, and leaves that
	/// cell's recorded id untouched.
	/// </summary>
	private void PlayerInventoryOff(int num_inven)
	{
		this.obj_invenitem[num_inven].transform.Find("Small").gameObject.SetActive(false);
		this.obj_invenitem[num_inven].transform.Find("Large").gameObject.SetActive(false);
		return;
	}

	/// <summary>
	/// Returns a cell to its empty look and hands any model it held back to csBank. The record
	/// arrays are read before they are cleared at the end, since they name the model and tell
	/// whether it sits under Small or Large.
	/// </summary>
	private void PlayerInventoryCarryReset(int num_inven)
	{
		this.obj_invenitem[num_inven].transform.Find("Small").gameObject.SetActive(true);
		this.obj_invenitem[num_inven].transform.Find("Large").gameObject.SetActive(false);
		this.obj_invenitem[num_inven].transform.Find("Small").GetComponent<BoxCollider>().enabled = false;
		// Cells up to the worn costume's carrymax get a white background and the rest get
		// color_set[4]. With no costume found, every empty cell uses color_set[4]. Example:
		// carrymax 12 makes cells 1 to 12 white and 13 to 20 color_set[4].
		if (Master.Use.GID(Master.Use.CCDH("1").usecostume) != null)
		{
			if (num_inven <= Master.Use.GIDC(Master.Use.CCDH("1").usecostume).carrymax)
			{
				this.obj_invenitem[num_inven].transform.Find("Small/Sprite_Back").GetComponent<UISprite>().color = Color.white;
			}
			else
			{
				this.obj_invenitem[num_inven].transform.Find("Small/Sprite_Back").GetComponent<UISprite>().color = this.color_set[4];
			}
		}
		else
		{
			this.obj_invenitem[num_inven].transform.Find("Small/Sprite_Back").GetComponent<UISprite>().color = this.color_set[4];
		}
		this.obj_invenitem[num_inven].transform.Find("Small/Label_Text_1").GetComponent<UILabel>().text = string.Empty;
		this.obj_invenitem[num_inven].transform.Find("Small/Label_Text_2").GetComponent<UILabel>().text = string.Empty;
		this.obj_invenitem[num_inven].transform.Find("Small/Sprite_Dura").GetComponent<UISprite>().enabled = false;
		this.obj_invenitem[num_inven].transform.Find("Small/Sprite_Slot").GetComponent<UISprite>().enabled = false;
		this.obj_invenitem[num_inven].transform.Find("Large/Label_Text_1").GetComponent<UILabel>().text = string.Empty;
		this.obj_invenitem[num_inven].transform.Find("Large/Label_Text_2").GetComponent<UILabel>().text = string.Empty;
		this.obj_invenitem[num_inven].transform.Find("Large/Sprite_Dura").GetComponent<UISprite>().enabled = false;
		this.obj_invenitem[num_inven].transform.Find("Large/Sprite_Slot").GetComponent<UISprite>().enabled = false;
		this.obj_invenitem[num_inven].transform.Find("Small/Obj").localEulerAngles = Vector3.zero;
		this.obj_invenitem[num_inven].transform.Find("Large/Obj").localEulerAngles = Vector3.zero;
		// The model is the first child of Obj. Mode 1 passes it back to csBank, the counterpart of
		// the mode 2 call in PlayerInventoryCarryGen.
		if (this.num_invenitemnum[num_inven] != string.Empty)
		{
			if (this.num_invenslot[num_inven] == 1)
			{
				csBank.BankInOut(this.name_invenitem[num_inven], 1, this.obj_invenitem[num_inven].transform.Find("Small/Obj").GetChild(0).gameObject);
			}
			else if (this.num_invenslot[num_inven] == 2)
			{
				csBank.BankInOut(this.name_invenitem[num_inven], 1, this.obj_invenitem[num_inven].transform.Find("Large/Obj").GetChild(0).gameObject);
			}
		}
		this.num_invenitemnum[num_inven] = string.Empty;
		this.name_invenitem[num_inven] = string.Empty;
		// Slot 1 is the default, so a later reset looks under Small unless the generator records
		// 2.
		this.num_invenslot[num_inven] = 1;
		return;
	}

	/// <summary>
	/// Fills a cell with an item's model. Callers reset the cell first, so Obj holds no earlier
	/// model. The id, bank name and slot size are recorded for the next reset.
	/// </summary>
	private void PlayerInventoryCarryGen(string num_item, int num_inven)
	{
		this.num_invenitemnum[num_inven] = num_item;
		string name_bankmodel = Master.Use.ItemBankName(2, num_item, 2);
		if (Master.Use.GetInvenSlot(num_item) == 1)
		{
			this.num_invenslot[num_inven] = 1;
		}
		else if (Master.Use.GetInvenSlot(num_item) == 2)
		{
			// Two-cell items use a separate bank model whose name ends in _Big.
			name_bankmodel += "_Big";
			this.num_invenslot[num_inven] = 2;
		}
		this.name_invenitem[num_inven] = name_bankmodel;
		GameObject obj_cellpart = null;
		if (Master.Use.GetInvenSlot(num_item) == 1)
		{
			obj_cellpart = this.obj_invenitem[num_inven].transform.Find("Small").gameObject;
		}
		else if (Master.Use.GetInvenSlot(num_item) == 2)
		{
			// Both parts are turned off before Large is turned on, so the Small part left active
			// by the reset does not show under the large model.
			this.obj_invenitem[num_inven].transform.Find("Small").gameObject.SetActive(false);
			this.obj_invenitem[num_inven].transform.Find("Large").gameObject.SetActive(false);
			obj_cellpart = this.obj_invenitem[num_inven].transform.Find("Large").gameObject;
		}
		obj_cellpart.SetActive(true);
		// Mode 2 with a null object hands back a model from csBank. It is parented under Obj and
		// given a scale of one and zero position and rotation.
		GameObject obj_model = csBank.BankInOut(name_bankmodel, 2, null);
		obj_model.transform.SetParent(obj_cellpart.transform.Find("Obj"));
		obj_model.transform.localScale = new Vector3(1f, 1f, 1f);
		obj_model.transform.localPosition = Vector3.zero;
		obj_model.transform.localEulerAngles = Vector3.zero;
		obj_cellpart.GetComponent<BoxCollider>().enabled = true;
		obj_cellpart.transform.Find("Sprite_Back").GetComponent<UISprite>().color = Color.white;
		// For weapon records of type 2, the lowtype decides which attachment children of the
		// model's first child are hidden first, and the gm list then turns on each fitted one.
		// Lowtypes 6, 8 and 9 leave some attachments shown, and lowtypes outside 4 to 9 hide none.
		int itemtype = Master.Use.GID(num_item).itemtype;
		if (itemtype == 1)
		{
			int type = Master.Use.GIDW(num_item).type;
			if (type == 2)
			{
				int lowtype = Master.Use.GIDW(num_item).lowtype;
				switch (lowtype)
				{
				case 4:
				case 5:
					obj_model.transform.GetChild(0).transform.Find("Reddot").gameObject.SetActive(false);
					obj_model.transform.GetChild(0).transform.Find("Laser").gameObject.SetActive(false);
					obj_model.transform.GetChild(0).transform.Find("Silencer").gameObject.SetActive(false);
					break;
				case 6:
					obj_model.transform.GetChild(0).transform.Find("Reddot").gameObject.SetActive(false);
					obj_model.transform.GetChild(0).transform.Find("Laser").gameObject.SetActive(false);
					break;
				case 7:
					obj_model.transform.GetChild(0).transform.Find("Reddot").gameObject.SetActive(false);
					obj_model.transform.GetChild(0).transform.Find("Laser").gameObject.SetActive(false);
					obj_model.transform.GetChild(0).transform.Find("Silencer").gameObject.SetActive(false);
					break;
				case 8:
					obj_model.transform.GetChild(0).transform.Find("Silencer").gameObject.SetActive(false);
					obj_model.transform.GetChild(0).transform.Find("Laser").gameObject.SetActive(false);
					break;
				case 9:
					obj_model.transform.GetChild(0).transform.Find("Laser").gameObject.SetActive(false);
					break;
				}
				if (Master.Use.GIDW(num_item).gm.Count != 0)
				{
					string str_attach = string.Empty;
					for (int i = 0; i < Master.Use.GIDW(num_item).gm.Count; i++)
					{
						// A gm value other than 1, 2 or 4 leaves str_attach unchanged from the
						// previous pass. On the first pass it stays empty.
						switch (Master.Use.GIDW(num_item).gm[i])
						{
						case 1:
							str_attach = "Reddot";
							break;
						case 2:
							str_attach = "Silencer";
							break;
						case 4:
							str_attach = "Laser";
							break;
						}
						obj_model.transform.GetChild(0).transform.Find(str_attach).gameObject.SetActive(true);
					}
				}
			}
		}
		obj_model.SetActive(true);
		return;
	}

	/// <summary>
	/// Runs without end. Every 0.02 seconds of real time, unaffected by Time.timeScale, it turns
	/// tr_invenrot by 5 degrees about Y, about 250 degrees per second. Setting tr_invenrot to null
	/// pauses the spin without stopping the coroutine.
	/// </summary>
	private IEnumerator InventoryObjRot_Co()
	{
		for (;;)
		{
			yield return new WaitForSecondsRealtime(0.02f);
			if (this.tr_invenrot != null)
			{
				this.tr_invenrot.localEulerAngles += new Vector3(0f, 5f, 0f);
			}
		}
	}

	/// <summary>
	/// Writes the ammo totals for lowtypes 1 to 5 into their labels, so bin 0 of AmmoArray is not
	/// shown. It then sets the look of the ammo list entries for list_ammo's first five ids, each
	/// entry chosen by the item's index.
	/// </summary>
	private void PlayerInvenAmmoCarryText(List<string> list_ammo)
	{
		int[] num_ammosum = this.AmmoArray(list_ammo);
		for (int i = 1; i <= 5; i++)
		{
			this.lab_invenammocount[i].text = num_ammosum[i].ToString();
		}
		// Outside box state 1 nothing is selected, so every entry is unrotated and tinted
		// color_set[3]. A spin target elsewhere is set back to zero rotation but stays assigned.
		if (this.num_invenboxstate != 1)
		{
			for (int i = 0; i < 5; i++)
			{
				int index = Master.Use.GIDU(list_ammo[i]).index;
				if (this.tr_invenrot != null && this.tr_invenrot != this.obj_invenammolist[index].transform.Find("Obj"))
				{
					this.tr_invenrot.localEulerAngles = Vector3.zero;
				}
				this.obj_invenammolist[index].transform.Find("Obj").localEulerAngles = Vector3.zero;
				this.obj_invenammolist[index].transform.Find("Sprite_Back").GetComponent<UISprite>().color = this.color_set[3];
			}
		}
		else
		{
			for (int j = 0; j < 5; j++)
			{
				int index2 = Master.Use.GIDU(list_ammo[j]).index;
				// In box state 1 the chosen entry becomes the spin target and is tinted
				// color_set[1]. Before switching, the previous target is set back to zero rotation
				// so it does not stay turned at an odd angle.
				if (this.num_invenchoice == list_ammo[j])
				{
					if (this.tr_invenrot != null && this.tr_invenrot != this.obj_invenammolist[index2].transform.Find("Obj"))
					{
						this.tr_invenrot.localEulerAngles = Vector3.zero;
					}
					this.tr_invenrot = this.obj_invenammolist[index2].transform.Find("Obj");
					this.obj_invenammolist[index2].transform.Find("Sprite_Back").GetComponent<UISprite>().color = this.color_set[1];
				}
				else
				{
					this.obj_invenammolist[index2].transform.Find("Obj").localEulerAngles = Vector3.zero;
					this.obj_invenammolist[index2].transform.Find("Sprite_Back").GetComponent<UISprite>().color = this.color_set[3];
				}
			}
		}
		return;
	}

	/// <summary>
	/// Refreshes one cell's highlight, labels, slot icon and durability marker for an item, on the
	/// part, Small or Large, that matches its slot size.
	/// </summary>
	private void PlayerInventoryCarryText(string num_item, int num_inven)
	{
		GameObject obj_cellpart = null;
		if (Master.Use.GetInvenSlot(num_item) == 1)
		{
			obj_cellpart = this.obj_invenitem[num_inven].transform.Find("Small").gameObject;
		}
		else if (Master.Use.GetInvenSlot(num_item) == 2)
		{
			obj_cellpart = this.obj_invenitem[num_inven].transform.Find("Large").gameObject;
		}
		if (!obj_cellpart.activeSelf)
		{
			obj_cellpart.SetActive(true);
		}
		// In box state 1, the chosen item's Obj becomes the spin target and gets color_set[1].
		// Other states clear the target and use color_set[3].
		if (this.num_invenboxstate != 1)
		{
			this.tr_invenrot = null;
			obj_cellpart.transform.Find("Obj").localEulerAngles = Vector3.zero;
			obj_cellpart.transform.Find("Sprite_Back").GetComponent<UISprite>().color = this.color_set[3];
		}
		else if (num_item == this.num_invenchoice)
		{
			this.tr_invenrot = obj_cellpart.transform.Find("Obj");
			obj_cellpart.transform.Find("Sprite_Back").GetComponent<UISprite>().color = this.color_set[1];
		}
		else
		{
			// When the chosen id is the worn costume, which CarryUpdate keeps out of the grid, a
			// cell that is not chosen clears the spin target.
			if (this.num_invenchoice == Master.Use.CCDH("1").usecostume)
			{
				this.tr_invenrot = null;
			}
			obj_cellpart.transform.Find("Obj").localEulerAngles = Vector3.zero;
			obj_cellpart.transform.Find("Sprite_Back").GetComponent<UISprite>().color = this.color_set[3];
		}
		float num_durarate = 0f;
		int itemtype = Master.Use.GID(num_item).itemtype;
		if (itemtype != 1)
		{
			if (itemtype != 2)
			{
				if (itemtype == 3)
				{
					if (Master.Use.CCDH("1").usecostume == num_item)
					{
						obj_cellpart.transform.Find("Label_Text_2").GetComponent<UILabel>().text = string.Empty;
						obj_cellpart.transform.Find("Sprite_Slot").GetComponent<UISprite>().enabled = true;
						obj_cellpart.transform.Find("Sprite_Slot").GetComponent<UISprite>().spriteName = "Icon_78";
					}
					else
					{
						obj_cellpart.transform.Find("Label_Text_2").GetComponent<UILabel>().text = string.Empty;
						obj_cellpart.transform.Find("Sprite_Slot").GetComponent<UISprite>().enabled = false;
					}
					// The durability marker appears at a ratio of 0.15 or less. It shows in
					// color_set[0] once the ratio is 0.0001 or less and white otherwise. Example:
					// 0.10 shows it white, 0 shows it in color_set[0], and 0.5 hides it.
					num_durarate = Master.Use.GIDC(num_item).durathis / Master.Use.GIDC(num_item).dura;
					if (num_durarate <= 0.15f)
					{
						obj_cellpart.transform.Find("Sprite_Dura").GetComponent<UISprite>().enabled = true;
						if (num_durarate <= 0.0001f)
						{
							obj_cellpart.transform.Find("Sprite_Dura").GetComponent<UISprite>().color = this.color_set[0];
						}
						else
						{
							obj_cellpart.transform.Find("Sprite_Dura").GetComponent<UISprite>().color = Color.white;
						}
					}
					else
					{
						obj_cellpart.transform.Find("Sprite_Dura").GetComponent<UISprite>().enabled = false;
					}
				}
			}
			else
			{
				// Usable items show their amount. Label_Text_2 and the slot icon mark quick slot 1
				// or 2 when the id sits in quickslot[0] or quickslot[1].
				obj_cellpart.transform.Find("Label_Text_1").GetComponent<UILabel>().text = Master.Use.GIDU(num_item).amount.ToString();
				if (Master.Use.CCDH("1").quickslot[0] == num_item)
				{
					obj_cellpart.transform.Find("Label_Text_2").GetComponent<UILabel>().text = "1";
					obj_cellpart.transform.Find("Sprite_Slot").GetComponent<UISprite>().enabled = true;
					obj_cellpart.transform.Find("Sprite_Slot").GetComponent<UISprite>().spriteName = "Icon_80";
				}
				else if (Master.Use.CCDH("1").quickslot[1] == num_item)
				{
					obj_cellpart.transform.Find("Label_Text_2").GetComponent<UILabel>().text = "2";
					obj_cellpart.transform.Find("Sprite_Slot").GetComponent<UISprite>().enabled = true;
					obj_cellpart.transform.Find("Sprite_Slot").GetComponent<UISprite>().spriteName = "Icon_80";
				}
				else
				{
					obj_cellpart.transform.Find("Label_Text_2").GetComponent<UILabel>().text = string.Empty;
					obj_cellpart.transform.Find("Sprite_Slot").GetComponent<UISprite>().enabled = false;
				}
			}
		}
		else
		{
			int type = Master.Use.GIDW(num_item).type;
			if (type == 2)
			{
				// Example: maginammo 12 and mag 30 give the text 12/30.
				obj_cellpart.transform.Find("Label_Text_1").GetComponent<UILabel>().text = Master.Use.GIDW(num_item).maginammo.ToString() + "/" + Master.Use.GIDW(num_item).mag.ToString();
			}
			if (Master.Use.GIDW(num_item).type == 1 || Master.Use.GIDW(num_item).type == 2)
			{
				// Weapon slots 1 and 2 are marked the same way with a different icon, and
				// durability below uses the same thresholds as costumes.
				if (Master.Use.CCDH("1").weaponslot[0] == num_item)
				{
					obj_cellpart.transform.Find("Label_Text_2").GetComponent<UILabel>().text = "1";
					obj_cellpart.transform.Find("Sprite_Slot").GetComponent<UISprite>().enabled = true;
					obj_cellpart.transform.Find("Sprite_Slot").GetComponent<UISprite>().spriteName = "Icon_82";
				}
				else if (Master.Use.CCDH("1").weaponslot[1] == num_item)
				{
					obj_cellpart.transform.Find("Label_Text_2").GetComponent<UILabel>().text = "2";
					obj_cellpart.transform.Find("Sprite_Slot").GetComponent<UISprite>().enabled = true;
					obj_cellpart.transform.Find("Sprite_Slot").GetComponent<UISprite>().spriteName = "Icon_82";
				}
				else
				{
					obj_cellpart.transform.Find("Label_Text_2").GetComponent<UILabel>().text = string.Empty;
					obj_cellpart.transform.Find("Sprite_Slot").GetComponent<UISprite>().enabled = false;
				}
				num_durarate = Master.Use.GIDW(num_item).durathis / Master.Use.GIDW(num_item).dura;
				if (num_durarate <= 0.15f)
				{
					obj_cellpart.transform.Find("Sprite_Dura").GetComponent<UISprite>().enabled = true;
					if (num_durarate <= 0.0001f)
					{
						obj_cellpart.transform.Find("Sprite_Dura").GetComponent<UISprite>().color = this.color_set[0];
					}
					else
					{
						obj_cellpart.transform.Find("Sprite_Dura").GetComponent<UISprite>().color = Color.white;
					}
				}
				else
				{
					obj_cellpart.transform.Find("Sprite_Dura").GetComponent<UISprite>().enabled = false;
				}
			}
		}
		return;
	}

	private void InventoryItemUpdate()
	{
		return;
	}

	/// <summary>
	/// Returns every quick-slot model to csBank with mode 1 and clears the recorded ids. A slot
	/// whose id is already empty is taken to hold no model.
	/// </summary>
	private void QuickSlotUpdateReset()
	{
		for (int i = 0; i < this.num_weaponquick.Length; i++)
		{
			Transform tr_quickobj = this.obj_weaponquick[i].transform.Find("Obj");
			if (this.num_weaponquick[i] != string.Empty)
			{
				csBank.BankInOut(this.name_weaponquick[i], 1, tr_quickobj.GetChild(0).gameObject);
			}
			this.num_weaponquick[i] = string.Empty;
		}
		return;
	}
}
