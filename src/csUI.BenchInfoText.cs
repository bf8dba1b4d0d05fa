/*
 * Fills and refreshes the workbench panel for the item held in num_benchthisitem. It shows weight,
 * durability and a percentage derived from the item and the character's dexterity, and it enables
 * or disables the repair, remodel and improve buttons by comparing carried material amounts with
 * required counts. BenchInfoText builds the whole display. BenchInfoTextUpdate recomputes button
 * states from the current inventory, either for the selected item when num_benchchoice is 1 or 2,
 * or for three product recipes otherwise. InventoryBenchIn and InventoryBenchOut call
 * BenchInfoEmpty, assign num_benchthisitem and only then call BenchInfo, so the item is set before
 * the panel is filled. Every button is toggled the same way: its BoxCollider is switched on or off
 * and its label takes color_set[1] or color_set[4].
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Pathfinding.Ionic.Zip;

public partial class csUI : MonoBehaviour
{
    /// <summary>
    /// Branches on the item's itemtype. Type 1 reads its data through GIDW and counts material
    /// index 37. Type 3 reads through GIDC and counts material index 38. Any other itemtype falls
    /// through the switch, so the labels keep whatever they held before.
    /// </summary>
    void BenchInfoText()
    {
        string num_itemnum = num_benchthisitem;
        GameObject obj_mesh = tr_benchinfo.Find("Obj").GetChild(0).gameObject;
        float num_chance = 0;
		switch (Master.Use.GID(num_itemnum).itemtype)
		{
		case 1:
			// The weight label is written only when GIDW reports type 2. For other weapon types
			// Label_5 is left unchanged.
			if(Master.Use.GIDW(num_itemnum).type == 2)
			{
				float num_this = 0;
				if(Master.Use.GIDW(num_itemnum).maginammo > 0)
				{
					int num_temp = 0;
					// Looks for the first entry whose type is 101 and whose lowtype equals the
					// weapon's ammo. If no entry matches, num_temp stays 0 and the weight at index
					// 0 is read below.
					for(int i = 1; i <= Master.BaseData.UseItemData.Count; i++)
					{
						if(Master.BaseData.UseItemData[i].type == 101 && Master.BaseData.UseItemData[i].lowtype == Master.Use.GIDW(num_itemnum).ammo)
						{
							num_temp = i;
							break;
						}
					}
					// Weight of the loaded rounds, scaled by 0.0001 per round. For example, a
					// matching weight of 150 with maginammo 30 gives 150 × 0.0001 × 30 = 0.45.
					num_this = Master.BaseData.UseItemData[num_temp].weight * 0.0001f * Master.Use.GIDW(num_itemnum).maginammo;
				}
				// Adds the ammo weight to the weapon weight and formats it with two decimals plus
				// local text 154. For example, 3.2 + 0.45 shows as "3.65".
				obj_benchinfosub[0].transform.Find("Label_5").GetComponent<UILabel>().text = (Master.Use.GIDW(num_itemnum).weight + num_this).ToString("N2") +  Master.Use.GetLocal(154);
			}
			// Both current and maximum durability are floored before display, so 99.6/100 shows as
			// "99/100".
			lab_benchitemdura.text = Master.Use.GetLocal(307) + " " + Mathf.FloorToInt(Master.Use.GIDW(num_itemnum).durathis).ToString() + "/" + Mathf.FloorToInt(Master.Use.GIDW(num_itemnum).dura).ToString();
			bool bool_mtthis = false;
			int num_mtthis = 0;
			// Sums the amount of every carried item that has itemtype 2 and GIDU index 37.
			// bool_mtthis becomes true as soon as one such item exists, even if its amount is
			// zero.
			for(int a = 0; a < Master.Use.CCDH("1").carryitem.Count; a++)
			{
				if(Master.Use.GID(Master.Use.CCDH("1").carryitem[a]).itemtype == 2 && Master.Use.GIDU(Master.Use.CCDH("1").carryitem[a]).index == 37)
				{
					bool_mtthis = true;
					num_mtthis += Master.Use.GIDU(Master.Use.CCDH("1").carryitem[a]).amount;
				}
			}
			// Repair needs the material present and floored current durability below floored
			// maximum. At 99.6 of 100 the floors are 99 < 100, so repair is enabled; at 100.0 it
			// is disabled.
			if(bool_mtthis && Mathf.FloorToInt(Master.Use.GIDW(num_itemnum).durathis) < Mathf.FloorToInt(Master.Use.GIDW(num_itemnum).dura))
			{
				//修理
				obj_benchrepair.transform.Find("Button_Ok").GetComponent<BoxCollider>().enabled = true;
				obj_benchrepair.transform.Find("Button_Ok/Label").GetComponent<UILabel>().color = color_set[1];
			}
			else
			{
				obj_benchrepair.transform.Find("Button_Ok").GetComponent<BoxCollider>().enabled = false;
				obj_benchrepair.transform.Find("Button_Ok/Label").GetComponent<UILabel>().color = color_set[4];
			}
			// Starts at 0.1, adds 0.02 per count, subtracts 0.001 per dexterity point, and
			// subtracts 0.05 times the durability fraction. For example, count 3, dexterity 50,
			// durability 50/100 gives 0.1 + 0.06 − 0.05 − 0.025 = 0.085.
			num_chance = 0.1f + (float)(Master.Use.GIDW(num_itemnum).count * 0.02f) - 0.001f * Master.Use.CCDH("1").state_dexterity - (Master.Use.GIDW(num_itemnum).durathis / Master.Use.GIDW(num_itemnum).dura * 0.05f);
			// Negative results are raised to 0 so the label never shows a negative percentage.
			if(num_chance < 0) num_chance = 0;
			// Multiplies by 100 and formats to two decimals inside an NGUI colour tag. The 0.085
			// example shows as "(8.50%)".
			lab_benchrepairchance.text = Master.Use.GetLocal(82)  + "\n[9e0d0d](" + ((num_chance) * 100).ToString("N2") + "%)[-]";
			// The count returned for mode 1 is shown on the remodel panel. The same material total
			// must be at least this count for its button to be enabled.
			int num_temp1 = WeaponRemodelCount(1, Master.Use.GIDW(num_itemnum).index);
			obj_benchremodel.transform.Find("Label_Count").GetComponent<UILabel>().text = num_temp1.ToString();
			if(bool_mtthis && num_mtthis >= num_temp1)
			{
				//战术强化
				obj_benchremodel.transform.Find("Button_Ok").GetComponent<BoxCollider>().enabled = true;
				obj_benchremodel.transform.Find("Button_Ok/Label").GetComponent<UILabel>().color = color_set[1];
			}
			else
			{
				obj_benchremodel.transform.Find("Button_Ok").GetComponent<BoxCollider>().enabled = false;
				obj_benchremodel.transform.Find("Button_Ok/Label").GetComponent<UILabel>().color = color_set[4];
			}

			// num_temp1 is reused for mode 2, which drives the improve panel with the same
			// material-total test.
			num_temp1 = WeaponRemodelCount(2, Master.Use.GIDW(num_itemnum).index);
			obj_benchimprove.transform.Find("Label_Count").GetComponent<UILabel>().text = num_temp1.ToString();
			if(bool_mtthis && num_mtthis >= num_temp1)
			{
				//根本性改良
				obj_benchimprove.transform.Find("Button_Ok").GetComponent<BoxCollider>().enabled = true;
				obj_benchimprove.transform.Find("Button_Ok/Label").GetComponent<UILabel>().color = color_set[1];
			}
			else
			{
				obj_benchimprove.transform.Find("Button_Ok").GetComponent<BoxCollider>().enabled = false;
				obj_benchimprove.transform.Find("Button_Ok/Label").GetComponent<UILabel>().color = color_set[4];
			}
			break;
		// Follows the same sequence as the weapon case, but uses material index 38. When GIDC
		// reports hm equal to 4, every action button is also disabled.
		case 3:
			lab_benchitemdura.text = Master.Use.GetLocal(307) + " " + Mathf.FloorToInt(Master.Use.GIDC(num_itemnum).durathis).ToString() + "/" + Mathf.FloorToInt(Master.Use.GIDC(num_itemnum).dura).ToString();
			bool bool_mtthis1 = false;
			int num_mtthis1 = 0;
			for(int a = 0; a < Master.Use.CCDH("1").carryitem.Count; a++)
			{
				if(Master.Use.GID(Master.Use.CCDH("1").carryitem[a]).itemtype == 2 && Master.Use.GIDU(Master.Use.CCDH("1").carryitem[a]).index == 38)
				{
					bool_mtthis1 = true;
					num_mtthis1 += Master.Use.GIDU(Master.Use.CCDH("1").carryitem[a]).amount;
				}
			}
			if(bool_mtthis1 && Mathf.FloorToInt(Master.Use.GIDC(num_itemnum).durathis) < Mathf.FloorToInt(Master.Use.GIDC(num_itemnum).dura) && Master.Use.GIDC(num_itemnum).hm != 4)
			{
				//修理
				obj_benchrepair.transform.Find("Button_Ok").GetComponent<BoxCollider>().enabled = true;
				obj_benchrepair.transform.Find("Button_Ok/Label").GetComponent<UILabel>().color = color_set[1];
			}
			else
			{
				obj_benchrepair.transform.Find("Button_Ok").GetComponent<BoxCollider>().enabled = false;
				obj_benchrepair.transform.Find("Button_Ok/Label").GetComponent<UILabel>().color = color_set[4];
			}
			// When hm is 4, no percentage is computed and local text 79 replaces the chance line.
			if(Master.Use.GIDC(num_itemnum).hm != 4)
			{
				num_chance = 0.1f + (float)(Master.Use.GIDC(num_itemnum).count * 0.02f) - 0.001f * Master.Use.CCDH("1").state_dexterity - (Master.Use.GIDC(num_itemnum).durathis / Master.Use.GIDC(num_itemnum).dura * 0.05f);
				if(num_chance < 0) num_chance = 0;
				lab_benchrepairchance.text = Master.Use.GetLocal(82)  + "\n[9e0d0d](" + ((num_chance) * 100).ToString("N2") + "%)[-]";
			}
			else
			{
				lab_benchrepairchance.text = Master.Use.GetLocal(79);
			}

			// The mode 1 cloth count feeds the remodel panel. The same material total and the hm
			// check decide whether its button is enabled.
			int num_temp2 = ClothRemodelCount(1, Master.Use.GIDC(num_itemnum).index);
			obj_benchremodel.transform.Find("Label_Count").GetComponent<UILabel>().text = num_temp2.ToString();
			if(bool_mtthis1 && num_mtthis1 >= num_temp2 && Master.Use.GIDC(num_itemnum).hm != 4)
			{
				//战术强化
				obj_benchremodel.transform.Find("Button_Ok").GetComponent<BoxCollider>().enabled = true;
				obj_benchremodel.transform.Find("Button_Ok/Label").GetComponent<UILabel>().color = color_set[1];
			}
			else
			{
				obj_benchremodel.transform.Find("Button_Ok").GetComponent<BoxCollider>().enabled = false;
				obj_benchremodel.transform.Find("Button_Ok/Label").GetComponent<UILabel>().color = color_set[4];
			}

			// The mode 2 cloth count drives the improve panel in the same way.
			num_temp2 = ClothRemodelCount(2, Master.Use.GIDC(num_itemnum).index);
			obj_benchimprove.transform.Find("Label_Count").GetComponent<UILabel>().text = num_temp2.ToString();
			if(bool_mtthis1 && num_mtthis1 >= num_temp2 && Master.Use.GIDC(num_itemnum).hm != 4)
			{
				//根本性改良
				obj_benchimprove.transform.Find("Button_Ok").GetComponent<BoxCollider>().enabled = true;
				obj_benchimprove.transform.Find("Button_Ok/Label").GetComponent<UILabel>().color = color_set[1];
			}
			else
			{
				obj_benchimprove.transform.Find("Button_Ok").GetComponent<BoxCollider>().enabled = false;
				obj_benchimprove.transform.Find("Button_Ok/Label").GetComponent<UILabel>().color = color_set[4];
			}
			break;
		}
    }

    /// <summary>
    /// Recomputes button states without rebuilding the whole panel. When num_benchchoice is 1 or 2
    /// it re-checks the bench item; for any other value it checks the three product recipes in
    /// obj_benchproducts[1] to [3].
    /// </summary>
    void BenchInfoTextUpdate()
    {
        if (num_benchchoice == 1 || num_benchchoice == 2)
        {
            string num_itemnum = num_benchthisitem;
			// Unlike BenchInfoText, the weapon case here leaves the weight, durability and chance
			// labels untouched and refreshes only the button states and counts.
			switch (Master.Use.GID(num_itemnum).itemtype)
			{
			case 1:
				bool bool_mtthis = false;
				int num_mtthis = 0;
				for(int a = 0; a < Master.Use.CCDH("1").carryitem.Count; a++)
				{
					if(Master.Use.GID(Master.Use.CCDH("1").carryitem[a]).itemtype == 2 && Master.Use.GIDU(Master.Use.CCDH("1").carryitem[a]).index == 37)
					{
						bool_mtthis = true;
						num_mtthis += Master.Use.GIDU(Master.Use.CCDH("1").carryitem[a]).amount;
					}
				}
				if(bool_mtthis && Mathf.FloorToInt(Master.Use.GIDW(num_itemnum).durathis) < Mathf.FloorToInt(Master.Use.GIDW(num_itemnum).dura))
				{
					//修理
					obj_benchrepair.transform.Find("Button_Ok").GetComponent<BoxCollider>().enabled = true;
					obj_benchrepair.transform.Find("Button_Ok/Label").GetComponent<UILabel>().color = color_set[1];
				}
				else
				{
					obj_benchrepair.transform.Find("Button_Ok").GetComponent<BoxCollider>().enabled = false;
					obj_benchrepair.transform.Find("Button_Ok/Label").GetComponent<UILabel>().color = color_set[4];
				}
				int num_temp1 = WeaponRemodelCount(1, Master.Use.GIDW(num_itemnum).index);
				obj_benchremodel.transform.Find("Label_Count").GetComponent<UILabel>().text = num_temp1.ToString();
				if(bool_mtthis && num_mtthis >= num_temp1)
				{
					//战术强化
					obj_benchremodel.transform.Find("Button_Ok").GetComponent<BoxCollider>().enabled = true;
					obj_benchremodel.transform.Find("Button_Ok/Label").GetComponent<UILabel>().color = color_set[1];
				}
				else
				{
					obj_benchremodel.transform.Find("Button_Ok").GetComponent<BoxCollider>().enabled = false;
					obj_benchremodel.transform.Find("Button_Ok/Label").GetComponent<UILabel>().color = color_set[4];
				}
				num_temp1 = WeaponRemodelCount(2, Master.Use.GIDW(num_itemnum).index);
				obj_benchimprove.transform.Find("Label_Count").GetComponent<UILabel>().text = num_temp1.ToString();
				if(bool_mtthis && num_mtthis >= num_temp1)
				{
					//根本性改良
					obj_benchimprove.transform.Find("Button_Ok").GetComponent<BoxCollider>().enabled = true;
					obj_benchimprove.transform.Find("Button_Ok/Label").GetComponent<UILabel>().color = color_set[1];
				}
				else
				{
					obj_benchimprove.transform.Find("Button_Ok").GetComponent<BoxCollider>().enabled = false;
					obj_benchimprove.transform.Find("Button_Ok/Label").GetComponent<UILabel>().color = color_set[4];
				}
				break;
			case 3:
			// The cloth case refreshes only when the bench item is the character's usecostume. For
			// any other costume nothing in the panel changes.
			if(Master.Use.CCDH("1").usecostume == num_itemnum)
			{
				lab_benchitemdura.text = Master.Use.GetLocal(307) + " " + Mathf.FloorToInt(Master.Use.GIDC(num_itemnum).durathis).ToString() + "/" + Mathf.FloorToInt(Master.Use.GIDC(num_itemnum).dura).ToString();
				bool bool_mtthis1 = false;
				int num_mtthis1 = 0;
				for(int a = 0; a < Master.Use.CCDH("1").carryitem.Count; a++)
				{
					if(Master.Use.GID(Master.Use.CCDH("1").carryitem[a]).itemtype == 2 && Master.Use.GIDU(Master.Use.CCDH("1").carryitem[a]).index == 38)
					{
						bool_mtthis1 = true;
						num_mtthis1 += Master.Use.GIDU(Master.Use.CCDH("1").carryitem[a]).amount;
					}
				}
				if(bool_mtthis1 && Mathf.FloorToInt(Master.Use.GIDC(num_itemnum).durathis) < Mathf.FloorToInt(Master.Use.GIDC(num_itemnum).dura) && Master.Use.GIDC(num_itemnum).hm != 4)
				{
					//修理
					obj_benchrepair.transform.Find("Button_Ok").GetComponent<BoxCollider>().enabled = true;
					obj_benchrepair.transform.Find("Button_Ok/Label").GetComponent<UILabel>().color = color_set[1];
				}
				else
				{
					obj_benchrepair.transform.Find("Button_Ok").GetComponent<BoxCollider>().enabled = false;
					obj_benchrepair.transform.Find("Button_Ok/Label").GetComponent<UILabel>().color = color_set[4];
				}
				if(Master.Use.GIDC(num_itemnum).hm != 4)
				{
					// Uses the same formula as BenchInfoText. For example, count 0, dexterity 200,
					// durability 100/100 gives 0.1 − 0.2 − 0.05 = −0.15, which is clamped to 0 and
					// shown as "0.00%".
					float num_chance = 0.1f + (float)(Master.Use.GIDC(num_itemnum).count * 0.02f) - 0.001f * Master.Use.CCDH("1").state_dexterity - (Master.Use.GIDC(num_itemnum).durathis / Master.Use.GIDC(num_itemnum).dura * 0.05f);
					if(num_chance < 0) num_chance = 0;
					lab_benchrepairchance.text = Master.Use.GetLocal(82)  + "\n[9e0d0d](" + ((num_chance) * 100).ToString("N2") + "%)[-]";
				}
				else
				{
					lab_benchrepairchance.text = Master.Use.GetLocal(79);
				}
				int num_temp2 = ClothRemodelCount(1, Master.Use.GIDC(num_itemnum).index);
				obj_benchremodel.transform.Find("Label_Count").GetComponent<UILabel>().text = num_temp2.ToString();
				if(bool_mtthis1 && num_mtthis1 >= num_temp2 && Master.Use.GIDC(num_itemnum).hm != 4)
				{
					//战术强化
					obj_benchremodel.transform.Find("Button_Ok").GetComponent<BoxCollider>().enabled = true;
					obj_benchremodel.transform.Find("Button_Ok/Label").GetComponent<UILabel>().color = color_set[1];
				}
				else
				{
					obj_benchremodel.transform.Find("Button_Ok").GetComponent<BoxCollider>().enabled = false;
					obj_benchremodel.transform.Find("Button_Ok/Label").GetComponent<UILabel>().color = color_set[4];
				}
				num_temp2 = ClothRemodelCount(2, Master.Use.GIDC(num_itemnum).index);
				obj_benchimprove.transform.Find("Label_Count").GetComponent<UILabel>().text = num_temp2.ToString();
				if(bool_mtthis1 && num_mtthis1 >= num_temp2 && Master.Use.GIDC(num_itemnum).hm != 4)
				{
					//根本性改良
					obj_benchimprove.transform.Find("Button_Ok").GetComponent<BoxCollider>().enabled = true;
					obj_benchimprove.transform.Find("Button_Ok/Label").GetComponent<UILabel>().color = color_set[1];
				}
				else
				{
					obj_benchimprove.transform.Find("Button_Ok").GetComponent<BoxCollider>().enabled = false;
					obj_benchimprove.transform.Find("Button_Ok/Label").GetComponent<UILabel>().color = color_set[4];
				}
			}
				break;
			}
        }
        else
        {
            // Holds six material totals gathered in one pass over the carried items: slot 0 is
            // index 37, 1 is 41, 2 is 10, 3 is 33, 4 is 9 and 5 is 8. Items with other indices are
            // ignored.
            int[] ints = new int[6];
            for (int i = 0; i < Master.Use.CCDH("1").carryitem.Count; i++)
            {
                if (Master.Use.GID(Master.Use.CCDH("1").carryitem[i]).itemtype == 2)
                {
                    switch (Master.Use.GIDU(Master.Use.CCDH("1").carryitem[i]).index)
                    {
                        case 37:
                            ints[0] += Master.Use.GIDU(Master.Use.CCDH("1").carryitem[i]).amount;
                            break;
                        case 41:
                            ints[1] += Master.Use.GIDU(Master.Use.CCDH("1").carryitem[i]).amount;
                            break;
                        case 10:
                            ints[2] += Master.Use.GIDU(Master.Use.CCDH("1").carryitem[i]).amount;
                            break;
                        case 33:
                            ints[3] += Master.Use.GIDU(Master.Use.CCDH("1").carryitem[i]).amount;
                            break;
                        case 9:
                            ints[4] += Master.Use.GIDU(Master.Use.CCDH("1").carryitem[i]).amount;
                            break;
                        case 8:
                            ints[5] += Master.Use.GIDU(Master.Use.CCDH("1").carryitem[i]).amount;
                            break;
                    }
                }
            }

            // Each recipe needs 2 of its first material and 1 of its second. The label shows the
            // requirement followed by the owned total, so owning 5 shows "2(5)".
            obj_benchproducts[1].transform.Find("Small_0/Label_Text").GetComponent<UILabel>().text = "2(" + ints[0] + ")";
            // A check sprite is coloured per material. For example, ints[0] = 1 and ints[1] = 3
            // colours Small_0 with color_set[4] and Small_1 with color_set[1].
            if (ints[0] >= 2)
            {
                obj_benchproducts[1].transform.Find("Small_0/Sprite_Check").GetComponent<UISprite>().color = color_set[1];
            }
            else
            {
                obj_benchproducts[1].transform.Find("Small_0/Sprite_Check").GetComponent<UISprite>().color = color_set[4];
            }
            obj_benchproducts[1].transform.Find("Small_1/Label_Text").GetComponent<UILabel>().text = "1(" + ints[1] + ")";
            if (ints[1] >= 1)
            {
                obj_benchproducts[1].transform.Find("Small_1/Sprite_Check").GetComponent<UISprite>().color = color_set[1];
            }
            else
            {
                obj_benchproducts[1].transform.Find("Small_1/Sprite_Check").GetComponent<UISprite>().color = color_set[4];
            }

            // The recipe button is enabled only when both requirements are met together. In the
            // example above it stays disabled because ints[0] is below 2.
            if (ints[0] >= 2 && ints[1] >= 1)
            {
                obj_benchproducts[1].transform.Find("Button_Ok").GetComponent<BoxCollider>().enabled = true;
                obj_benchproducts[1].transform.Find("Button_Ok/Label").GetComponent<UILabel>().color = color_set[1];
            }
            else
            {
                obj_benchproducts[1].transform.Find("Button_Ok").GetComponent<BoxCollider>().enabled = false;
                obj_benchproducts[1].transform.Find("Button_Ok/Label").GetComponent<UILabel>().color = color_set[4];
            }

            // The second recipe repeats the pattern using the totals for indices 10 and 33.
            obj_benchproducts[2].transform.Find("Small_0/Label_Text").GetComponent<UILabel>().text = "2(" + ints[2] + ")";
            if (ints[2] >= 2)
            {
                obj_benchproducts[2].transform.Find("Small_0/Sprite_Check").GetComponent<UISprite>().color = color_set[1];
            }
            else
            {
                obj_benchproducts[2].transform.Find("Small_0/Sprite_Check").GetComponent<UISprite>().color = color_set[4];
            }
            obj_benchproducts[2].transform.Find("Small_1/Label_Text").GetComponent<UILabel>().text = "1(" + ints[3] + ")";
            if (ints[3] >= 1)
            {
                obj_benchproducts[2].transform.Find("Small_1/Sprite_Check").GetComponent<UISprite>().color = color_set[1];
            }
            else
            {
                obj_benchproducts[2].transform.Find("Small_1/Sprite_Check").GetComponent<UISprite>().color = color_set[4];
            }

            if (ints[2] >= 2 && ints[3] >= 1)
            {
                obj_benchproducts[2].transform.Find("Button_Ok").GetComponent<BoxCollider>().enabled = true;
                obj_benchproducts[2].transform.Find("Button_Ok/Label").GetComponent<UILabel>().color = color_set[1];
            }
            else
            {
                obj_benchproducts[2].transform.Find("Button_Ok").GetComponent<BoxCollider>().enabled = false;
                obj_benchproducts[2].transform.Find("Button_Ok/Label").GetComponent<UILabel>().color = color_set[4];
            }

            // The third recipe repeats the pattern using the totals for indices 9 and 8.
            obj_benchproducts[3].transform.Find("Small_0/Label_Text").GetComponent<UILabel>().text = "2(" + ints[4] + ")";
            if (ints[4] >= 2)
            {
                obj_benchproducts[3].transform.Find("Small_0/Sprite_Check").GetComponent<UISprite>().color = color_set[1];
            }
            else
            {
                obj_benchproducts[3].transform.Find("Small_0/Sprite_Check").GetComponent<UISprite>().color = color_set[4];
            }
            obj_benchproducts[3].transform.Find("Small_1/Label_Text").GetComponent<UILabel>().text = "1(" + ints[5] + ")";
            if (ints[5] >= 1)
            {
                obj_benchproducts[3].transform.Find("Small_1/Sprite_Check").GetComponent<UISprite>().color = color_set[1];
            }
            else
            {
                obj_benchproducts[3].transform.Find("Small_1/Sprite_Check").GetComponent<UISprite>().color = color_set[4];
            }

            if (ints[4] >= 2 && ints[5] >= 1)
            {
                obj_benchproducts[3].transform.Find("Button_Ok").GetComponent<BoxCollider>().enabled = true;
                obj_benchproducts[3].transform.Find("Button_Ok/Label").GetComponent<UILabel>().color = color_set[1];
            }
            else
            {
                obj_benchproducts[3].transform.Find("Button_Ok").GetComponent<BoxCollider>().enabled = false;
                obj_benchproducts[3].transform.Find("Button_Ok/Label").GetComponent<UILabel>().color = color_set[4];
            }
        }
    }

    /// <summary>
    /// Clears the panel first, then copies the inventory selection into num_benchthisitem before
    /// BenchInfo reads it. Reversing these steps would make BenchInfo show the previous item.
    /// </summary>
    void InventoryBenchIn()
    {
        BenchInfoEmpty();
        num_benchthisitem = num_inventhisnum;
        BenchInfo();
    }

    /// <summary>
    /// Loads the character's current usecostume into the bench instead of the inventory selection.
    /// The clear-assign-fill order is the same as in InventoryBenchIn.
    /// </summary>
    void InventoryBenchOut()
    {
        BenchInfoEmpty();
		num_benchthisitem = Master.Use.CCDH("1").usecostume;
		// When the inventory's inventype is 1, the second action sub-object is hidden. For other
		// types it keeps its current state.
		if(Master.Use.GetBI().inventype == 1) obj_invenactionsub[1].SetActive(false);
        BenchInfo();
    }
}
