/*
 * Fills the inventory detail panel and chooses which action buttons to show for the item whose id
 * is held in num_inventhisnum. When Master.Use.ItemCheckSimple accepts that id, the item's
 * itemtype picks one of three branches. Type 1 reads the GIDW record and drives button group 0,
 * type 2 reads GIDU and drives group 1, and type 3 reads GIDC and drives group 2. Each branch
 * writes labels, the slot marker, the durability warning and button visibility, then returns. The
 * buttons shown depend on the shared mode flags, checked in the order ok_box, ok_defenceitem,
 * ok_bench, then the plain inventory view, and on num_invenboxstate or num_storagestate.
 */
using UnityEngine;

public partial class csUI : MonoBehaviour
{
    /// <summary>
    /// Buttons that no branch touches keep whatever active state an earlier call gave them. The
    /// visible set therefore depends on the items shown before, not only on the current one.
    /// Callers that need a known state must rely on the branch for this itemtype setting every
    /// button it cares about.
    /// </summary>
    private void PlayerInventoryInfoText()
    {
        string itemId = num_inventhisnum;
        // Only the weapon and costume branches write this value. The type 2 branch never reads it.
        float durabilityRatio = 0f;
        // When this check fails, the whole switch is skipped and only the reset at the end of the
        // method runs.
        if (Master.Use.ItemCheckSimple(itemId))
        {
            switch (Master.Use.GID(itemId).itemtype)
            {
                case 1:
                {
                    Transform info = obj_inveninfo.transform;
                    Transform buttons = obj_invenactionbutton[0].transform;
                    // Hides the whole weapon button group while ok_trade is set. The Find calls
                    // below still change the children of the hidden group, so they come out right
                    // once trading ends.
                    obj_invenactionbutton[0].SetActive(!ok_trade);

                    var weapon = Master.Use.GIDW(itemId);
                    // Only weapons of type 2 update the unload button, the weight label and the
                    // magazine label. For other weapon types these keep the text left by the item
                    // shown before.
                    if (weapon.type == 2)
                    {
                        // Unload is offered only when rounds are loaded, so an empty magazine
                        // never shows it.
                        buttons.Find("Button_Unload").gameObject.SetActive(weapon.maginammo > 0);
                        float ammoWeight = 0f;
                        if (weapon.maginammo > 0)
                        {
                            int ammoIndex = 0;
                            // Scans UseItemData from key 1 up to Count inclusive for the first
                            // entry with type 101 whose lowtype equals weapon.ammo. If no entry
                            // matches, ammoIndex stays 0 and the weight at key 0 is used.
                            for (int k = 1; k <= Master.BaseData.UseItemData.Count; k++)
                            {
                                if (Master.BaseData.UseItemData[k].type == 101 && Master.BaseData.UseItemData[k].lowtype == weapon.ammo)
                                {
                                    ammoIndex = k;
                                    break;
                                }
                            }
                            // Example: an ammo weight of 150 with 30 rounds loaded gives 150 *
                            // 0.0001 * 30 = 0.45. That amount is added to the weapon's own weight,
                            // so the label includes the loaded magazine.
                            ammoWeight = Master.BaseData.UseItemData[ammoIndex].weight * 0.0001f * weapon.maginammo;
                        }
                        // N2 formatting gives two decimals, so a weight of 3.2 plus 0.45 shows as
                        // 3.65, followed by localized text 154.
                        obj_inveninfosub[0].transform.Find("Label_5").GetComponent<UILabel>().text = (weapon.weight + ammoWeight).ToString("N2") + Master.Use.GetLocal(154);
                        // Shows the loaded count over the magazine size, for example 12/30.
                        info.Find("Label_Text_1").GetComponent<UILabel>().text = weapon.maginammo.ToString() + "/" + weapon.mag.ToString();
                    }

                    // A weapon stored in weaponslot[0] or weaponslot[1] of the record returned for
                    // "1" gets label "1" or "2" and the Icon_82 marker. Clear is offered only for
                    // a weapon held in one of those two slots.
                    var hero = Master.Use.CCDH("1");
                    UILabel slotLabel = info.Find("Label_Text_2").GetComponent<UILabel>();
                    UISprite slotSprite = info.Find("Sprite_Slot").GetComponent<UISprite>();
                    if (hero.weaponslot[0] == itemId)
                    {
                        slotLabel.text = "1";
                        slotSprite.enabled = true;
                        slotSprite.spriteName = "Icon_82";
                        buttons.Find("Button_Clear").gameObject.SetActive(true);
                    }
                    else if (hero.weaponslot[1] == itemId)
                    {
                        slotLabel.text = "2";
                        slotSprite.enabled = true;
                        slotSprite.spriteName = "Icon_82";
                        buttons.Find("Button_Clear").gameObject.SetActive(true);
                    }
                    else
                    {
                        slotLabel.text = string.Empty;
                        slotSprite.enabled = false;
                        buttons.Find("Button_Clear").gameObject.SetActive(false);
                    }

                    // When the ratio is at or below 0.15, the durability sprite is shown. At or
                    // below 0.0001 it is tinted with color_set[0], otherwise it is white. Example:
                    // a ratio of 0.1 shows a white sprite, and 0 shows the tinted one. Above 0.15
                    // the sprite is hidden.
                    durabilityRatio = weapon.durathis / weapon.dura;
                    UISprite duraSprite = info.Find("Sprite_Dura").GetComponent<UISprite>();
                    if (durabilityRatio <= 0.15f)
                    {
                        duraSprite.enabled = true;
                        // The cast gives both arms of the conditional the same type, which the
                        // operator requires.
                        duraSprite.color = durabilityRatio <= 0.0001f ? (Color)color_set[0] : Color.white;
                    }
                    else
                    {
                        duraSprite.enabled = false;
                    }

                    // Only the first true flag in this chain applies, so box mode wins over
                    // defence-item mode, and both win over bench mode.
                    if (ok_box)
                    {
                        buttons.Find("Button_BenchIn").gameObject.SetActive(false);
                        buttons.Find("Button_BenchOut").gameObject.SetActive(false);
                        // Box state 1 shows PutIn, Trash and Disassamble, and state 2 hides them.
                        // Any other value leaves these three buttons as an earlier call set them.
                        if (num_invenboxstate == 1 || num_invenboxstate == 2)
                        {
                            bool boxOpen = num_invenboxstate == 1;
                            buttons.Find("Button_PutIn").gameObject.SetActive(boxOpen);
                            buttons.Find("Button_Trash").gameObject.SetActive(boxOpen);
                            buttons.Find("Button_Disassamble").gameObject.SetActive(boxOpen);
                        }
                        buttons.Find("Button_Quick_0").gameObject.SetActive(false);
                        buttons.Find("Button_Quick_1").gameObject.SetActive(false);
                        buttons.Find("Button_StoragePutIn").gameObject.SetActive(false);
                    }
                    else if (ok_defenceitem)
                    {
                        buttons.Find("Button_BenchIn").gameObject.SetActive(false);
                        buttons.Find("Button_BenchOut").gameObject.SetActive(false);
                        buttons.Find("Button_PutIn").gameObject.SetActive(false);
                        buttons.Find("Button_Quick_0").gameObject.SetActive(false);
                        buttons.Find("Button_Quick_1").gameObject.SetActive(false);
                        // Storage state 0 shows StoragePutIn and state 1 hides it. Any other value
                        // leaves it unchanged.
                        if (num_storagestate == 0 || num_storagestate == 1)
                        {
                            buttons.Find("Button_StoragePutIn").gameObject.SetActive(num_storagestate == 0);
                        }
                    }
                    else if (ok_bench)
                    {
                        // Only the weapon currently on the bench, matched by id against
                        // num_benchthisitem, offers BenchOut. Every other weapon offers BenchIn.
                        // This branch also hides Clear, overriding what the slot step above set.
                        bool onBench = num_benchthisitem == itemId;
                        buttons.Find("Button_BenchIn").gameObject.SetActive(!onBench);
                        buttons.Find("Button_BenchOut").gameObject.SetActive(onBench);
                        buttons.Find("Button_PutIn").gameObject.SetActive(false);
                        buttons.Find("Button_Quick_0").gameObject.SetActive(false);
                        buttons.Find("Button_Quick_1").gameObject.SetActive(false);
                        buttons.Find("Button_Clear").gameObject.SetActive(false);
                        buttons.Find("Button_StoragePutIn").gameObject.SetActive(false);
                        buttons.Find("Button_Disassamble").gameObject.SetActive(false);
                    }
                    else
                    {
                        // In the plain inventory view, the weapon offers both quick-slot buttons
                        // and Disassamble, and every transfer button is hidden.
                        buttons.Find("Button_BenchIn").gameObject.SetActive(false);
                        buttons.Find("Button_BenchOut").gameObject.SetActive(false);
                        buttons.Find("Button_PutIn").gameObject.SetActive(false);
                        buttons.Find("Button_Quick_0").gameObject.SetActive(true);
                        buttons.Find("Button_Quick_1").gameObject.SetActive(true);
                        buttons.Find("Button_StoragePutIn").gameObject.SetActive(false);
                        buttons.Find("Button_Disassamble").gameObject.SetActive(true);
                    }

                    // The front sprite uses color_set[1] when num_invendis is 0 and color_set[0]
                    // otherwise. This happens in every mode, even when the button itself is
                    // hidden.
                    buttons.Find("Button_Disassamble/Sprite_Front").GetComponent<UISprite>().color = num_invendis == 0 ? color_set[1] : color_set[0];
                    return;
                }
                case 2:
                {
                    Transform info = obj_inveninfo.transform;
                    Transform buttons = obj_invenactionbutton[1].transform;
                    var item = Master.Use.GIDU(itemId);
                    var hero = Master.Use.CCDH("1");

                    // Type 101 is the item type the weapon branch matches against weapon.ammo.
                    // Types other than those listed set no count, weight or trash buttons here.
                    switch (item.type)
                    {
                        case 101:
                        {
                            // Counts every carried stack with itemtype 2, type 101 and this item's
                            // lowtype, not only this stack. Stacks of 20 and 10 give 30, and the
                            // weight label then shows 30 * item.weight.
                            int carriedTotal = 0;
                            for (int k = 0; k < hero.carryitem.Count; k++)
                            {
                                string carriedId = hero.carryitem[k];
                                if (Master.Use.GID(carriedId).itemtype == 2 && Master.Use.GIDU(carriedId).type == 101 && Master.Use.GIDU(carriedId).lowtype == item.lowtype)
                                {
                                    carriedTotal += Master.Use.GIDU(carriedId).amount;
                                }
                            }
                            info.Find("Label_Text_1").GetComponent<UILabel>().text = carriedTotal.ToString();
                            obj_inveninfosub[1].transform.Find("Label_5").GetComponent<UILabel>().text = (carriedTotal * item.weight).ToString("N2") + Master.Use.GetLocal(154);
                            // With box state 1 and nothing carried, both trash buttons are hidden,
                            // and so is the secondary action panel when GetBI().inventype is 1.
                            if (num_invenboxstate == 1)
                            {
                                if (carriedTotal == 0)
                                {
                                    buttons.Find("Button_Trash").gameObject.SetActive(false);
                                    buttons.Find("Button_TrashAll").gameObject.SetActive(false);
                                    if (Master.Use.GetBI().inventype == 1)
                                    {
                                        obj_invenactionsub[1].SetActive(false);
                                    }
                                }
                                else
                                {
                                    buttons.Find("Button_Trash").gameObject.SetActive(true);
                                    // TrashAll appears only for a total above 1, since with one
                                    // unit Trash alone covers it.
                                    buttons.Find("Button_TrashAll").gameObject.SetActive(carriedTotal > 1);
                                    if (Master.Use.GetBI().inventype == 1)
                                    {
                                        obj_invenactionsub[1].SetActive(true);
                                    }
                                }
                            }
                            else if (num_invenboxstate == 2)
                            {
                                buttons.Find("Button_Trash").gameObject.SetActive(false);
                                buttons.Find("Button_TrashAll").gameObject.SetActive(false);
                            }
                            break;
                        }
                        // These types show this stack's own amount rather than a total across
                        // stacks.
                        case 102:
                        case 103:
                        case 106:
                        case 107:
                        case 108:
                            // Type 106 never changes the quick-slot buttons, so they keep their
                            // earlier state. The other types show them only outside box and
                            // defence-item modes.
                            if (item.type != 106)
                            {
                                bool showQuick = !(ok_box || ok_defenceitem);
                                buttons.Find("Button_Quick_0").gameObject.SetActive(showQuick);
                                buttons.Find("Button_Quick_1").gameObject.SetActive(showQuick);
                            }
                            info.Find("Label_Text_1").GetComponent<UILabel>().text = item.amount.ToString();
                            obj_inveninfosub[1].transform.Find("Label_5").GetComponent<UILabel>().text = (item.amount * item.weight).ToString("N2") + Master.Use.GetLocal(154);
                            // Same rule as for type 101 but using this stack's amount: an amount
                            // of 1 gives Trash only, and 5 gives Trash and TrashAll.
                            if (num_invenboxstate == 1)
                            {
                                buttons.Find("Button_Trash").gameObject.SetActive(true);
                                buttons.Find("Button_TrashAll").gameObject.SetActive(item.amount > 1);
                            }
                            else if (num_invenboxstate == 2)
                            {
                                buttons.Find("Button_Trash").gameObject.SetActive(false);
                                buttons.Find("Button_TrashAll").gameObject.SetActive(false);
                            }
                            break;
                    }

                    // Items stored in quickslot[0] or quickslot[1] get label "1" or "2" and the
                    // Icon_80 marker, and only these offer Clear.
                    UILabel slotLabel = info.Find("Label_Text_2").GetComponent<UILabel>();
                    UISprite slotSprite = info.Find("Sprite_Slot").GetComponent<UISprite>();
                    if (hero.quickslot[0] == itemId)
                    {
                        slotLabel.text = "1";
                        slotSprite.enabled = true;
                        slotSprite.spriteName = "Icon_80";
                        buttons.Find("Button_Clear").gameObject.SetActive(true);
                    }
                    else if (hero.quickslot[1] == itemId)
                    {
                        slotLabel.text = "2";
                        slotSprite.enabled = true;
                        slotSprite.spriteName = "Icon_80";
                        buttons.Find("Button_Clear").gameObject.SetActive(true);
                    }
                    else
                    {
                        slotLabel.text = string.Empty;
                        slotSprite.enabled = false;
                        buttons.Find("Button_Clear").gameObject.SetActive(false);
                    }

                    // Group 1 is hidden as a whole during trading. The children were already set
                    // above, so they are correct once the group is shown again.
                    obj_invenactionbutton[1].SetActive(!ok_trade);

                    // In box mode the storage buttons are hidden, and PutIn and PutInAll follow
                    // the carried amount.
                    if (ok_box)
                    {
                        buttons.Find("Button_StoragePutIn").gameObject.SetActive(false);
                        buttons.Find("Button_StoragePutInAll").gameObject.SetActive(false);
                        if (item.type == 101)
                        {
                            // Recomputes the same carried total as the display step above, over
                            // stacks sharing this lowtype.
                            int boxCount = 0;
                            for (int k = 0; k < hero.carryitem.Count; k++)
                            {
                                string carriedId = hero.carryitem[k];
                                if (Master.Use.GID(carriedId).itemtype == 2 && Master.Use.GIDU(carriedId).type == 101 && Master.Use.GIDU(carriedId).lowtype == item.lowtype)
                                {
                                    boxCount += Master.Use.GIDU(carriedId).amount;
                                }
                            }
                            // State 1 shows PutIn when any unit is carried and PutInAll when more
                            // than one is. State 2 hides both, and any other value leaves them
                            // unchanged.
                            if (num_invenboxstate == 1)
                            {
                                buttons.Find("Button_PutIn").gameObject.SetActive(boxCount > 0);
                                buttons.Find("Button_PutInAll").gameObject.SetActive(boxCount > 1);
                            }
                            else if (num_invenboxstate == 2)
                            {
                                buttons.Find("Button_PutIn").gameObject.SetActive(false);
                                buttons.Find("Button_PutInAll").gameObject.SetActive(false);
                            }
                            return;
                        }
                        // Other types use this stack's amount: 0 hides both buttons, 1 gives PutIn
                        // only, and 2 or more gives both.
                        if (num_invenboxstate == 1)
                        {
                            buttons.Find("Button_PutIn").gameObject.SetActive(item.amount > 0);
                            buttons.Find("Button_PutInAll").gameObject.SetActive(item.amount > 1);
                        }
                        else if (num_invenboxstate == 2)
                        {
                            buttons.Find("Button_PutIn").gameObject.SetActive(false);
                            buttons.Find("Button_PutInAll").gameObject.SetActive(false);
                        }
                        return;
                    }

                    // Defence-item mode mirrors box mode, but uses the storage buttons and
                    // num_storagestate, where 0 shows them and 1 hides them.
                    if (ok_defenceitem)
                    {
                        buttons.Find("Button_PutIn").gameObject.SetActive(false);
                        buttons.Find("Button_PutInAll").gameObject.SetActive(false);
                        if (item.type == 101)
                        {
                            int storageCount = 0;
                            for (int k = 0; k < hero.carryitem.Count; k++)
                            {
                                string carriedId = hero.carryitem[k];
                                if (Master.Use.GID(carriedId).itemtype == 2 && Master.Use.GIDU(carriedId).type == 101 && Master.Use.GIDU(carriedId).lowtype == item.lowtype)
                                {
                                    storageCount += Master.Use.GIDU(carriedId).amount;
                                }
                            }
                            if (num_storagestate == 0)
                            {
                                buttons.Find("Button_StoragePutIn").gameObject.SetActive(storageCount > 0);
                                buttons.Find("Button_StoragePutInAll").gameObject.SetActive(storageCount > 1);
                            }
                            else if (num_storagestate == 1)
                            {
                                buttons.Find("Button_StoragePutIn").gameObject.SetActive(false);
                                buttons.Find("Button_StoragePutInAll").gameObject.SetActive(false);
                            }
                            return;
                        }
                        if (num_storagestate == 0)
                        {
                            buttons.Find("Button_StoragePutIn").gameObject.SetActive(item.amount > 0);
                            buttons.Find("Button_StoragePutInAll").gameObject.SetActive(item.amount > 1);
                        }
                        else if (num_storagestate == 1)
                        {
                            buttons.Find("Button_StoragePutIn").gameObject.SetActive(false);
                            buttons.Find("Button_StoragePutInAll").gameObject.SetActive(false);
                        }
                        return;
                    }

                    // In bench or plain view, all four transfer buttons are hidden. Trash and
                    // quick-slot state come from the steps above.
                    buttons.Find("Button_PutIn").gameObject.SetActive(false);
                    buttons.Find("Button_PutInAll").gameObject.SetActive(false);
                    buttons.Find("Button_StoragePutIn").gameObject.SetActive(false);
                    buttons.Find("Button_StoragePutInAll").gameObject.SetActive(false);
                    return;
                }
                case 3:
                {
                    Transform info = obj_inveninfo.transform;
                    Transform buttons = obj_invenactionbutton[2].transform;
                    obj_invenactionbutton[2].SetActive(!ok_trade);

                    var costume = Master.Use.GIDC(itemId);
                    // Same durability thresholds as for weapons: at or below 0.15 the warning
                    // shows, and at or below 0.0001 it is tinted.
                    durabilityRatio = costume.durathis / costume.dura;
                    UISprite duraSprite = info.Find("Sprite_Dura").GetComponent<UISprite>();
                    if (durabilityRatio <= 0.15f)
                    {
                        duraSprite.enabled = true;
                        duraSprite.color = durabilityRatio <= 0.0001f ? (Color)color_set[0] : Color.white;
                    }
                    else
                    {
                        duraSprite.enabled = false;
                    }

                    UILabel slotLabel = info.Find("Label_Text_2").GetComponent<UILabel>();
                    UISprite slotSprite = info.Find("Sprite_Slot").GetComponent<UISprite>();
                    // The costume currently worn gets the Icon_78 marker with no slot number, and
                    // every action listed here is hidden, including DressUp. Clear is not touched
                    // in this branch.
                    if (Master.Use.CCDH("1").usecostume == itemId)
                    {
                        slotLabel.text = string.Empty;
                        slotSprite.enabled = true;
                        slotSprite.spriteName = "Icon_78";
                        buttons.Find("Button_PutIn").gameObject.SetActive(false);
                        buttons.Find("Button_DressUp").gameObject.SetActive(false);
                        buttons.Find("Button_Trash").gameObject.SetActive(false);
                        buttons.Find("Button_BenchIn").gameObject.SetActive(false);
                        buttons.Find("Button_BenchOut").gameObject.SetActive(false);
                        buttons.Find("Button_StoragePutIn").gameObject.SetActive(false);
                        buttons.Find("Button_Disassamble").gameObject.SetActive(false);
                    }
                    else
                    {
                        slotLabel.text = string.Empty;
                        slotSprite.enabled = false;
                        // An unworn costume offers DressUp in every mode. Unlike weapons,
                        // defence-item mode here also offers Disassamble.
                        if (ok_box)
                        {
                            buttons.Find("Button_BenchIn").gameObject.SetActive(false);
                            buttons.Find("Button_BenchOut").gameObject.SetActive(false);
                            if (num_invenboxstate == 1 || num_invenboxstate == 2)
                            {
                                bool boxOpen = num_invenboxstate == 1;
                                buttons.Find("Button_PutIn").gameObject.SetActive(boxOpen);
                                buttons.Find("Button_Trash").gameObject.SetActive(boxOpen);
                                buttons.Find("Button_Disassamble").gameObject.SetActive(boxOpen);
                            }
                            buttons.Find("Button_DressUp").gameObject.SetActive(true);
                            buttons.Find("Button_StoragePutIn").gameObject.SetActive(false);
                        }
                        else if (ok_defenceitem)
                        {
                            buttons.Find("Button_BenchIn").gameObject.SetActive(false);
                            buttons.Find("Button_BenchOut").gameObject.SetActive(false);
                            buttons.Find("Button_PutIn").gameObject.SetActive(false);
                            buttons.Find("Button_DressUp").gameObject.SetActive(true);
                            if (num_storagestate == 0 || num_storagestate == 1)
                            {
                                buttons.Find("Button_StoragePutIn").gameObject.SetActive(num_storagestate == 0);
                            }
                            buttons.Find("Button_Disassamble").gameObject.SetActive(true);
                        }
                        else if (ok_bench)
                        {
                            // As with weapons, only the costume whose id equals num_benchthisitem
                            // offers BenchOut.
                            bool onBench = num_benchthisitem == itemId;
                            buttons.Find("Button_BenchIn").gameObject.SetActive(!onBench);
                            buttons.Find("Button_BenchOut").gameObject.SetActive(onBench);
                            buttons.Find("Button_PutIn").gameObject.SetActive(false);
                            buttons.Find("Button_DressUp").gameObject.SetActive(true);
                            buttons.Find("Button_StoragePutIn").gameObject.SetActive(false);
                            buttons.Find("Button_Disassamble").gameObject.SetActive(false);
                        }
                        else
                        {
                            buttons.Find("Button_BenchIn").gameObject.SetActive(false);
                            buttons.Find("Button_BenchOut").gameObject.SetActive(false);
                            buttons.Find("Button_PutIn").gameObject.SetActive(false);
                            buttons.Find("Button_DressUp").gameObject.SetActive(true);
                            buttons.Find("Button_StoragePutIn").gameObject.SetActive(false);
                            buttons.Find("Button_Disassamble").gameObject.SetActive(true);
                        }
                    }

                    // Same tint rule as the weapon branch, based on num_invendis.
                    buttons.Find("Button_Disassamble/Sprite_Front").GetComponent<UISprite>().color = num_invendis == 0 ? color_set[1] : color_set[0];
                    return;
                }
                // Any other itemtype returns without changing the panel.
                default:
                    return;
            }
        }

        // Reached only when ItemCheckSimple fails, because every switch case returns.
        // num_invenchoice then falls back to the id of the worn costume.
        num_invenchoice = Master.Use.CCDH("1").usecostume;
        if (Master.Use.GetBI().inventype == 1)
        {
            // Hides the secondary action panel in that case, as the type 101 branch does when
            // nothing is carried.
            obj_invenactionsub[1].SetActive(false);
        }
    }
}
