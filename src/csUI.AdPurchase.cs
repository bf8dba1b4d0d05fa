/*
 * Drives an item-offer panel and the purchase, restore and donate flows beside it. The offer state
 * lives in the record returned by Master.Use.GetAd() (ok_ad, time, num_item, ok_change). AdCheck
 * counts it down. AdOpen shows it by calling AdReset, AdGen and AdViewUpdate in that order, and
 * AdChangeActive swaps the item and takes the price from carried use items of type 104. AdReset
 * hands the shown model back to csBank and clears ad_itemname before each AdGen pulls the next
 * one. The store flows send a request to csManager.obj_this and spin a loading panel in a
 * coroutine started by name, then show the outcome when OkProversion, OkRestore or OkDonate
 * receives "PASS" or "FAIL".
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public partial class csUI : MonoBehaviour
{
    /// <summary>
    /// Opens the offer panel at the ad object when an offer stands (ok_ad 1): the item is shown
    /// and can be taken or changed for coins. Without an offer nothing opens and the object is let
    /// go; the help for that case is shown once.
    /// </summary>
    private void AdOpen()
    {
        // A value of 1 in GetAd().ok_ad marks a standing offer; AdCheck counts the offer time down
        // only while it is 0.
        if (Master.Use.GetAd().ok_ad == 1)
        {
            ok_ad = true;
            obj_ad.SetActive(true);
            // AdReset first hands back any previously shown model, so the model AdGen adds is the
            // only child under InfoSub/Obj, which is where AdReset later finds it through
            // GetChild(0).
            AdReset();
            AdGen();
            AdViewUpdate();
            StartCoroutine("HelpSubOpen_Co", 2);
            TotalMenuButtonNum(2);
        }
        else
        {
            csManager.obj_player.SendMessage("CloseActiveObj");
            StartCoroutine("HelpSubOpen_Co", 10);
        }
    }

    /// <summary>
    /// Runs every frame of play. While no offer stands, the offer time counts down once a second;
    /// when it runs out the waiting item is offered again, or a new one is made, drawn as
    /// AdChangeActive draws it.
    /// </summary>
    private void AdCheck()
    {
        if (Master.Use.GetAd().ok_ad == 0)
        {
            ad_timing += Time.deltaTime;
            if (ad_timing >= 1.0f)
            {
                // Resetting to zero rather than subtracting one second drops the overshoot, so
                // each tick takes at least a second of scaled time, and none come while timeScale
                // is 0.
                ad_timing = 0.0f;
                // time is read right after AdTime, so the tick that brings it to 0 or below acts
                // at once.
                Master.Use.GetAd().AdTime();
                if (Master.Use.GetAd().time <= 0)
                {
                    // A waiting id in num_item is offered again through AdOnoff(1) without a new
                    // draw; only an empty num_item calls AdNewItem, which loops until NewItem
                    // gives a non-empty id.
                    if (Master.Use.GetAd().num_item != string.Empty)
                    {
                        Master.Use.GetAd().AdOnoff(1);
                    }
                    else
                    {
                        Master.Use.GetAd().AdOk(AdNewItem());
                    }
                }
            }
        }
    }

    /// <summary>
    /// Empties the offer panel: the shown model goes back to csBank and the three info groups are
    /// hidden, before AdGen fills it again.
    /// </summary>
    private void AdReset()
    {
        // An empty ad_itemname means nothing is shown, as on the first open or after an earlier
        // reset, so the bank is not called and GetChild(0) is not reached on an empty holder.
        if (ad_itemname != string.Empty)
        {
            csBank.BankInOut(ad_itemname, 1, obj_ad.transform.Find("InfoSub/Obj").GetChild(0).gameObject);
            ad_itemname = string.Empty;
        }
        // AdGen turns on obj_adsub[0], [1] or [2] for itemtype 1, 2 or 3; hiding all three first
        // keeps the group of an earlier item from staying visible.
        for (int i = 0; i < 3; i++)
        {
            obj_adsub[i].SetActive(false);
        }
    }

    /// <summary>
    /// Builds the offer panel for the id in GetAd().num_item. It pulls the item's model from csBank
    /// into InfoSub/Obj, then fills the name, name color, stat labels and durability marker by
    /// itemtype. Weapon data is read through GIDW, use items through GIDU and itemtype 3 through
    /// GIDC. It expects AdReset to have run first. An itemtype other than 1 to 3 leaves only the
    /// model and the default name color.
    /// </summary>
    private void AdGen()
    {
        // ad_item keeps the id for every lookup below, and ad_itemname keeps the bank name that
        // AdReset needs to return the model.
        ad_item = Master.Use.GetAd().num_item;
        ad_itemname = Master.Use.ItemBankName(2, ad_item, 2);
        float percent = 0.0f;
        // BankInOut with 2 and null hands out an object for ad_itemname; AdReset later passes 1
        // and this same object to give it back.
        GameObject obj_tmp = csBank.BankInOut(ad_itemname, 2, null);
        // Unit scale and zeroed local position and rotation seat the model at the pivot of
        // InfoSub/Obj, whatever transform it had in the bank.
        obj_tmp.transform.SetParent(obj_ad.transform.Find("InfoSub/Obj"));
        obj_tmp.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        obj_tmp.transform.localPosition = Vector3.zero;
        obj_tmp.transform.localEulerAngles = Vector3.zero;
        obj_tmp.SetActive(true);
        // The name color starts at color_set[3]; only the weapon branch changes it, by um.
        obj_ad.transform.Find("InfoSub/Label_Name").GetComponent<UILabel>().color = color_set[3];
        switch (Master.Use.GID(ad_item).itemtype)
        {
            case 1:
                obj_adsub[0].SetActive(true);
                // Damage shows as min~max with one decimal, e.g. dammin 12 and dammax 18.5 give
                // "12.0~18.5"; accuracy is a fraction scaled to a whole percent, so 0.85 shows as
                // "85".
                obj_adsub[0].transform.Find("Label_0").GetComponent<UILabel>().text =
                    Master.Use.GIDW(ad_item).dammin.ToString("N1") + "~" +
                    Master.Use.GIDW(ad_item).dammax.ToString("N1");
                obj_adsub[0].transform.Find("Label_1").GetComponent<UILabel>().text =
                    (Master.Use.GIDW(ad_item).accuracy * 100.0f).ToString("N0");
                obj_adsub[0].transform.Find("Label_3").GetComponent<UILabel>().text =
                    Master.Use.GIDW(ad_item).rof.ToString("N2") + " " + Master.Use.GetLocal(153);
                // hm picks a localized prefix that is placed before the weapon name with a space;
                // hm 0 or any value outside 1 to 7 shows the name alone.
                switch (Master.Use.GIDW(ad_item).hm)
                {
                    default:
                        obj_ad.transform.Find("InfoSub/Label_Name").GetComponent<UILabel>().text =
                            Master.Use.GetLocal(Master.Use.GIDW(ad_item).name);
                        break;
                    case 1:
                        obj_ad.transform.Find("InfoSub/Label_Name").GetComponent<UILabel>().text =
                            Master.Use.GetLocal(143) + " " + Master.Use.GetLocal(Master.Use.GIDW(ad_item).name);
                        break;
                    case 2:
                        obj_ad.transform.Find("InfoSub/Label_Name").GetComponent<UILabel>().text =
                            Master.Use.GetLocal(144) + " " + Master.Use.GetLocal(Master.Use.GIDW(ad_item).name);
                        break;
                    case 3:
                        obj_ad.transform.Find("InfoSub/Label_Name").GetComponent<UILabel>().text =
                            Master.Use.GetLocal(145) + " " + Master.Use.GetLocal(Master.Use.GIDW(ad_item).name);
                        break;
                    case 4:
                        obj_ad.transform.Find("InfoSub/Label_Name").GetComponent<UILabel>().text =
                            Master.Use.GetLocal(146) + " " + Master.Use.GetLocal(Master.Use.GIDW(ad_item).name);
                        break;
                    case 5:
                        obj_ad.transform.Find("InfoSub/Label_Name").GetComponent<UILabel>().text =
                            Master.Use.GetLocal(1349) + " " + Master.Use.GetLocal(Master.Use.GIDW(ad_item).name);
                        break;
                    case 6:
                        obj_ad.transform.Find("InfoSub/Label_Name").GetComponent<UILabel>().text =
                            Master.Use.GetLocal(1350) + " " + Master.Use.GetLocal(Master.Use.GIDW(ad_item).name);
                        break;
                    case 7:
                        obj_ad.transform.Find("InfoSub/Label_Name").GetComponent<UILabel>().text =
                            Master.Use.GetLocal(1351) + " " + Master.Use.GetLocal(Master.Use.GIDW(ad_item).name);
                        break;
                }

                // um values 0 to 3 map to color_set entries 3, 1, 2 and 0; other values keep the
                // color_set[3] set above.
                switch (Master.Use.GIDW(ad_item).um)
                {
                    case 0:
                        obj_ad.transform.Find("InfoSub/Label_Name").GetComponent<UILabel>().color = color_set[3];
                        break;
                    case 1:
                        obj_ad.transform.Find("InfoSub/Label_Name").GetComponent<UILabel>().color = color_set[1];
                        break;
                    case 2:
                        obj_ad.transform.Find("InfoSub/Label_Name").GetComponent<UILabel>().color = color_set[2];
                        break;
                    case 3:
                        obj_ad.transform.Find("InfoSub/Label_Name").GetComponent<UILabel>().color = color_set[0];
                        break;
                }

                // Label_Custom is cleared here and refilled only when the weapon type 2 branch
                // finds entries in gm.
                obj_ad.transform.Find("InfoSub/Label_Custom").GetComponent<UILabel>().text = string.Empty;
                // Type 1 clears the ammo text and hides the ammo icon Sprite_2. Type 2 shows the
                // ammo kind, sets attachments on the model and adds the loaded rounds to the
                // weight.
                switch (Master.Use.GIDW(ad_item).type)
                {
                    case 1:
                        obj_adsub[0].transform.Find("Label_2").GetComponent<UILabel>().text = string.Empty;
                        obj_adsub[0].transform.Find("Label_4").GetComponent<UILabel>().text =
                            Master.Use.GIDW(ad_item).us.ToString();
                        obj_adsub[0].transform.Find("Label_5").GetComponent<UILabel>().text =
                            Master.Use.GIDW(ad_item).weight.ToString("N1") + Master.Use.GetLocal(154);
                        obj_adsub[0].transform.Find("Sprite_2").GetComponent<UISprite>().enabled = false;
                        obj_adsub[0].transform.Find("Sprite_4").GetComponent<UISprite>().enabled = true;
                        obj_adsub[0].transform.Find("Label_5").GetComponent<UILabel>().text =
                            Master.Use.GIDW(ad_item).weight.ToString("N2") + Master.Use.GetLocal(154);
                        break;
                    case 2:
                        // ammo values 1 to 5 each pick a localized ammo name for Label_2.
                        switch (Master.Use.GIDW(ad_item).ammo)
                        {
                            case 1:
                                obj_adsub[0].transform.Find("Label_2").GetComponent<UILabel>().text =
                                    Master.Use.GetLocal(33);
                                break;
                            case 2:
                                obj_adsub[0].transform.Find("Label_2").GetComponent<UILabel>().text =
                                    Master.Use.GetLocal(34);
                                break;
                            case 3:
                                obj_adsub[0].transform.Find("Label_2").GetComponent<UILabel>().text =
                                    Master.Use.GetLocal(35);
                                break;
                            case 4:
                                obj_adsub[0].transform.Find("Label_2").GetComponent<UILabel>().text =
                                    Master.Use.GetLocal(36);
                                break;
                            case 5:
                                obj_adsub[0].transform.Find("Label_2").GetComponent<UILabel>().text =
                                    Master.Use.GetLocal(37);
                                break;
                        }

                        obj_adsub[0].transform.Find("Label_4").GetComponent<UILabel>().text =
                            Master.Use.GIDW(ad_item).us.ToString();
                        obj_adsub[0].transform.Find("Sprite_2").GetComponent<UISprite>().enabled = true;
                        obj_adsub[0].transform.Find("Sprite_4").GetComponent<UISprite>().enabled = true;

                        // The model's first child carries Reddot, Laser and Silencer parts, and
                        // lowtype decides which start hidden before gm turns on the fitted ones.
                        // Lowtypes 4, 5 and 7 hide all three, 6 hides Reddot and Laser, 8 hides
                        // Silencer and Laser, and 9 hides Laser; other lowtypes leave the parts as
                        // the model came.
                        switch (Master.Use.GIDW(ad_item).lowtype)
                        {
                            case 4:
                            case 5:
                                obj_tmp.transform.GetChild(0).transform.Find("Reddot").gameObject.SetActive(false);
                                obj_tmp.transform.GetChild(0).transform.Find("Laser").gameObject.SetActive(false);
                                obj_tmp.transform.GetChild(0).transform.Find("Silencer").gameObject.SetActive(false);
                                break;
                            case 6:
                                obj_tmp.transform.GetChild(0).transform.Find("Reddot").gameObject.SetActive(false);
                                obj_tmp.transform.GetChild(0).transform.Find("Laser").gameObject.SetActive(false);
                                break;
                            case 7:
                                obj_tmp.transform.GetChild(0).transform.Find("Reddot").gameObject.SetActive(false);
                                obj_tmp.transform.GetChild(0).transform.Find("Laser").gameObject.SetActive(false);
                                obj_tmp.transform.GetChild(0).transform.Find("Silencer").gameObject.SetActive(false);
                                break;
                            case 8:
                                obj_tmp.transform.GetChild(0).transform.Find("Silencer").gameObject.SetActive(false);
                                obj_tmp.transform.GetChild(0).transform.Find("Laser").gameObject.SetActive(false);
                                break;
                            case 9:
                                obj_tmp.transform.GetChild(0).transform.Find("Laser").gameObject.SetActive(false);
                                break;
                        }

                        // Each gm entry adds its localized text and a space, so gm [1, 4] lists
                        // two names with a trailing space. Entries 1, 2 and 4 also turn the
                        // matching model part back on, while 3, 5 and 6 add text only.
                        if (Master.Use.GIDW(ad_item).gm.Count != 0)
                        {
                            string tmp_gm = string.Empty;
                            for (int i = 0; i < Master.Use.GIDW(ad_item).gm.Count; i++)
                            {
                                switch (Master.Use.GIDW(ad_item).gm[i])
                                {
                                    case 1:
                                        obj_tmp.transform.GetChild(0).transform.Find("Reddot").gameObject.SetActive(true);
                                        tmp_gm += Master.Use.GetLocal(147);
                                        break;
                                    case 2:
                                        obj_tmp.transform.GetChild(0).transform.Find("Silencer").gameObject.SetActive(true);
                                        tmp_gm += Master.Use.GetLocal(148);
                                        break;
                                    case 3:
                                        tmp_gm += Master.Use.GetLocal(149);
                                        break;
                                    case 4:
                                        obj_tmp.transform.GetChild(0).transform.Find("Laser").gameObject.SetActive(true);
                                        tmp_gm += Master.Use.GetLocal(150);
                                        break;
                                    case 5:
                                        tmp_gm += Master.Use.GetLocal(151);
                                        break;
                                    case 6:
                                        tmp_gm += Master.Use.GetLocal(152);
                                        break;
                                }

                                tmp_gm += " ";
                            }

                            obj_ad.transform.Find("InfoSub/Label_Custom").GetComponent<UILabel>().text = tmp_gm;
                        }

                        float weight_t = 0.0f;
                        // Loaded rounds add weight. The first UseItemData entry, counting from key
                        // 1, with type 101 and lowtype equal to the weapon's ammo supplies a
                        // per-round weight scaled by 0.0001. For example, a weight of 120 with
                        // maginammo 30 adds 120 × 0.0001 × 30 = 0.36.
                        if (Master.Use.GIDW(ad_item).maginammo > 0)
                        {
                            int i_tmp = 0;
                            for (int i = 1; i <= Master.BaseData.UseItemData.Count; i++)
                            {
                                if (Master.BaseData.UseItemData[i].type == 101 &&
                                    Master.BaseData.UseItemData[i].lowtype == Master.Use.GIDW(ad_item).ammo)
                                {
                                    i_tmp = i;
                                    break;
                                }
                            }

                            weight_t = Master.BaseData.UseItemData[i_tmp].weight * 0.0001f *
                                       Master.Use.GIDW(ad_item).maginammo;
                        }

                        // Label_Text_1 shows loaded rounds over magazine capacity, e.g. "12/30".
                        obj_ad.transform.Find("InfoSub/Label_Text_1").GetComponent<UILabel>().text =
                            (Master.Use.GIDW(ad_item).maginammo.ToString() + "/" +
                             Master.Use.GIDW(ad_item).mag.ToString());
                        // This overwrites Label_5 with the base weight plus the weight of the
                        // rounds, in two decimals, so 3.2 + 0.36 shows "3.56".
                        obj_adsub[0].transform.Find("Label_5").GetComponent<UILabel>().text =
                            (Master.Use.GIDW(ad_item).weight + weight_t).ToString("N2") + Master.Use.GetLocal(154);
                        break;
                }

                // The durability ratio drives the warning sprite. At 0.15 or below it shows,
                // colored color_set[0] once the ratio is at most 0.0001 and white otherwise. For
                // example, 0.12 shows it white and 0.5 hides it.
                percent = Master.Use.GIDW(ad_item).durathis / Master.Use.GIDW(ad_item).dura;
                if (percent <= 0.15f)
                {
                    obj_ad.transform.Find("InfoSub/Sprite_Dura").GetComponent<UISprite>().enabled = true;
                    if (percent <= 0.0001f)
                    {
                        obj_ad.transform.Find("InfoSub/Sprite_Dura").GetComponent<UISprite>().color = color_set[0];
                    }
                    else
                    {
                        obj_ad.transform.Find("InfoSub/Sprite_Dura").GetComponent<UISprite>().color = Color.white;
                    }
                }
                else
                {
                    obj_ad.transform.Find("InfoSub/Sprite_Dura").GetComponent<UISprite>().enabled = false;
                }

                break;

            case 2:
                // Use items show their stack amount in Label_Text_1 and never a prefix or custom
                // text.
                obj_ad.transform.Find("InfoSub/Label_Name").GetComponent<UILabel>().text =
                    Master.Use.GetLocal(Master.Use.GIDU(ad_item).name);
                obj_ad.transform.Find("InfoSub/Label_Custom").GetComponent<UILabel>().text = string.Empty;
                obj_adsub[1].SetActive(true);
                obj_adsub[1].transform.Find("Label_0").GetComponent<UILabel>().text = string.Empty;
                obj_ad.transform.Find("InfoSub/Label_Text_1").GetComponent<UILabel>().text =
                    Master.Use.GIDU(ad_item).amount.ToString();
                // Types 101 to 103 and 106 to 108 show total weight as amount times unit weight,
                // so 5 × 0.2 shows "1.00"; types 104 and 105 hide the weight icon and text.
                switch (Master.Use.GIDU(ad_item).type)
                {
                    case 101:
                    case 102:
                    case 103:
                    case 106:
                    case 107:
                    case 108:
                        obj_adsub[1].transform.Find("Sprite_5").GetComponent<UISprite>().enabled = true;
                        obj_adsub[1].transform.Find("Label_5").GetComponent<UILabel>().text =
                            (Master.Use.GIDU(ad_item).amount * Master.Use.GIDU(ad_item).weight).ToString("N2") +
                            Master.Use.GetLocal(154);
                        break;
                    case 104:
                    case 105:
                        obj_adsub[1].transform.Find("Sprite_5").GetComponent<UISprite>().enabled = false;
                        obj_adsub[1].transform.Find("Label_5").GetComponent<UILabel>().text = "";
                        break;
                }

                break;

            case 3:
                // For itemtype 3, hm values 1 to 4 and 7 add a localized prefix; every other hm
                // shows the bare name.
                switch (Master.Use.GIDC(ad_item).hm)
                {
                    case 1:
                        obj_ad.transform.Find("InfoSub/Label_Name").GetComponent<UILabel>().text =
                            Master.Use.GetLocal(69) + " " + Master.Use.GetLocal(Master.Use.GIDC(ad_item).name);
                        break;
                    case 2:
                        obj_ad.transform.Find("InfoSub/Label_Name").GetComponent<UILabel>().text =
                            Master.Use.GetLocal(70) + " " + Master.Use.GetLocal(Master.Use.GIDC(ad_item).name);
                        break;
                    case 3:
                        obj_ad.transform.Find("InfoSub/Label_Name").GetComponent<UILabel>().text =
                            Master.Use.GetLocal(71) + " " + Master.Use.GetLocal(Master.Use.GIDC(ad_item).name);
                        break;
                    case 4:
                        obj_ad.transform.Find("InfoSub/Label_Name").GetComponent<UILabel>().text =
                            Master.Use.GetLocal(72) + " " + Master.Use.GetLocal(Master.Use.GIDC(ad_item).name);
                        break;
                    case 7:
                        obj_ad.transform.Find("InfoSub/Label_Name").GetComponent<UILabel>().text =
                            Master.Use.GetLocal(1351) + " " + Master.Use.GetLocal(Master.Use.GIDC(ad_item).name);
                        break;
                    default:
                        obj_ad.transform.Find("InfoSub/Label_Name").GetComponent<UILabel>().text =
                            Master.Use.GetLocal(Master.Use.GIDC(ad_item).name);
                        break;
                }

                obj_ad.transform.Find("InfoSub/Label_Custom").GetComponent<UILabel>().text = string.Empty;
                // Joined as in the weapon branch: gm entries 1 to 4 each add a localized text,
                // every entry adds a space, and no model parts are toggled.
                if (Master.Use.GIDC(ad_item).gm.Count != 0)
                {
                    string tmp_gm = string.Empty;
                    for (int i = 0; i < Master.Use.GIDC(ad_item).gm.Count; i++)
                    {
                        switch (Master.Use.GIDC(ad_item).gm[i])
                        {
                            case 1:
                                tmp_gm += Master.Use.GetLocal(74);
                                break;
                            case 2:
                                tmp_gm += Master.Use.GetLocal(75);
                                break;
                            case 3:
                                tmp_gm += Master.Use.GetLocal(76);
                                break;
                            case 4:
                                tmp_gm += Master.Use.GetLocal(77);
                                break;
                        }

                        tmp_gm += " ";
                    }

                    obj_ad.transform.Find("InfoSub/Label_Custom").GetComponent<UILabel>().text = tmp_gm;
                }

                obj_adsub[2].SetActive(true);
                // Fractional stats are scaled to percent with two decimals, so meleereg 0.125
                // shows "12.50%"; carrymax is shown as it is.
                obj_adsub[2].transform.Find("Label_0").GetComponent<UILabel>().text =
                    (Master.Use.GIDC(ad_item).meleereg * 100.0f).ToString("N2") + "%";
                obj_adsub[2].transform.Find("Label_1").GetComponent<UILabel>().text =
                    (Master.Use.GIDC(ad_item).bioreg * 100.0f).ToString("N2") + "%";
                obj_adsub[2].transform.Find("Label_2").GetComponent<UILabel>().text =
                    (Master.Use.GIDC(ad_item).walkspeedbonus * 100.0f).ToString("N2") + "%";
                obj_adsub[2].transform.Find("Label_3").GetComponent<UILabel>().text =
                    (Master.Use.GIDC(ad_item).gunreg * 100.0f).ToString("N2") + "%";
                obj_adsub[2].transform.Find("Label_4").GetComponent<UILabel>().text =
                    Master.Use.GIDC(ad_item).carrymax.ToString();
                obj_adsub[2].transform.Find("Label_5").GetComponent<UILabel>().text =
                    Master.Use.GIDC(ad_item).weight.ToString("N2") + Master.Use.GetLocal(154);
                // Uses the same durability rule as the weapon branch, with the ratio taken from
                // GIDC.
                percent = Master.Use.GIDC(ad_item).durathis / Master.Use.GIDC(ad_item).dura;
                if (percent <= 0.15f)
                {
                    obj_ad.transform.Find("InfoSub/Sprite_Dura").GetComponent<UISprite>().enabled = true;
                    if (percent <= 0.0001f)
                    {
                        obj_ad.transform.Find("InfoSub/Sprite_Dura").GetComponent<UISprite>().color = color_set[0];
                    }
                    else
                    {
                        obj_ad.transform.Find("InfoSub/Sprite_Dura").GetComponent<UISprite>().color = Color.white;
                    }
                }
                else
                {
                    obj_ad.transform.Find("InfoSub/Sprite_Dura").GetComponent<UISprite>().enabled = false;
                }

                break;
        }

        obj_tmp.SetActive(true);
    }

    /// <summary>
    /// Updates the change button. It sums the amount of every carried use item of type 104 on the
    /// character from CCDH("1") and compares that total with a price tiered by GetAd().ok_change.
    /// The price is 1 for a count of 0, 3 for 1 or 2, 5 for 3 to 5, and 7 for anything else,
    /// negatives included. For example, ok_change 2 with two stacks of 2 gives 4 against a price of
    /// 3, so the button is enabled.
    /// </summary>
    private void AdViewUpdate()
    {
        int tmp_useic = 0;
        // All matching stacks count toward the total, and AdChangeActive later takes the price
        // from them in the same list order.
        for (int i = 0; i < Master.Use.CCDH("1").carryitem.Count; i++)
        {
            if (Master.Use.GID(Master.Use.CCDH("1").carryitem[i]).itemtype == 2 &&
                Master.Use.GIDU(Master.Use.CCDH("1").carryitem[i]).type == 104)
            {
                tmp_useic += Master.Use.GIDU(Master.Use.CCDH("1").carryitem[i]).amount;
            }
        }

        int cost_tmp = 0;
        switch (Master.Use.GetAd().ok_change)
        {
            case 0:
                cost_tmp = 1;
                break;
            case 1:
            case 2:
                cost_tmp = 3;
                break;
            case 3:
            case 4:
            case 5:
                cost_tmp = 5;
                break;
            default:
                cost_tmp = 7;
                break;
        }

        // When enough is held, the label shows the price inside one color tag with the held total
        // in parentheses, e.g. 3 then (4). The button's BoxCollider is enabled so it can be
        // clicked. Otherwise the collider is disabled, and the text uses the other tag and
        // color_set[4].
        if (tmp_useic >= cost_tmp)
        {
            obj_ad.transform.Find("ChangeSub/Label_Coin").GetComponent<UILabel>().text =
                "[32C832]" + cost_tmp.ToString() + "[-](" + tmp_useic.ToString() + ")";
            obj_ad.transform.Find("ChangeSub/Button_Change").GetComponent<BoxCollider>().enabled = true;
            obj_ad.transform.Find("ChangeSub/Button_Change/Label").GetComponent<UILabel>().color = color_set[1];
        }
        else
        {
            obj_ad.transform.Find("ChangeSub/Label_Coin").GetComponent<UILabel>().text =
                "[9e0d0d]" + cost_tmp.ToString() + "[-](" + tmp_useic.ToString() + ")";
            obj_ad.transform.Find("ChangeSub/Button_Change").GetComponent<BoxCollider>().enabled = false;
            obj_ad.transform.Find("ChangeSub/Button_Change/Label").GetComponent<UILabel>().color = color_set[4];
        }

        obj_ad.transform.Find("Label_In").GetComponent<UILabel>().text = Master.Use.GetLocal(293);
    }

    private void AdViewActive()
    {
        AdActive();
    }

    /// <summary>
    /// Draws a new item for the offer until one is made.
    /// </summary>
    private string AdNewItem()
    {
        string tmp_item = string.Empty;
        do
        {
            int rand_int = 0;
            int kind_nuv = 0;
            int amount = 0;
            int lowtype = 0;
            // Random.Range with ints excludes the upper bound, so the draw is 0 to 99. Below 10
            // (10%) gives kind 1, 10 to 89 (80%) gives kind 2, and 90 to 99 (10%) gives kind 3.
            rand_int = Random.Range(0, 100);
            if (rand_int < 10)
            {
                kind_nuv = 1;
            }
            else if (rand_int >= 10 && rand_int < 90)
            {
                kind_nuv = 2;
            }
            else
            {
                kind_nuv = 3;
            }

            switch (kind_nuv)
            {
                case 1:
                    // Kind 1 calls ItemGenNum with a second argument of 1 85% of the time and 2
                    // otherwise.
                    rand_int = Random.Range(0, 100);
                    if (rand_int < 85)
                    {
                        lowtype = Master.GameData.ItemGenNum(kind_nuv, 1);
                    }
                    else
                    {
                        lowtype = Master.GameData.ItemGenNum(kind_nuv, 2);
                    }

                    break;

                case 2:
                    int num_idu_list = 0;
                    do
                    {
                        // Range(101, 109) yields 101 to 108; redrawing on 104 and 107 leaves six
                        // equally likely values: 101, 102, 103, 105, 106 and 108.
                        num_idu_list = Random.Range(101, 109);
                    } while (num_idu_list == 107 || num_idu_list == 104);

                    lowtype = Master.GameData.ItemGenNum(kind_nuv, num_idu_list);
                    // Stack sizes also exclude the upper bound. 101 gets 5 to 9, 102 and 108 get 1
                    // to 3, 103 gets 2 to 5, 105 gets 1 to 2, and 106 gets 5 to 14. Kinds 1 and 3
                    // keep an amount of 0.
                    switch (num_idu_list)
                    {
                        case 101:
                            amount = Random.Range(5, 10);
                            break;
                        case 102:
                            amount = Random.Range(1, 4);
                            break;
                        case 103:
                            amount = Random.Range(2, 6);
                            break;
                        case 105:
                            amount = Random.Range(1, 3);
                            break;
                        case 106:
                            amount = Random.Range(5, 15);
                            break;
                        case 108:
                            amount = Random.Range(1, 4);
                            break;
                    }

                    break;

                case 3:
                    lowtype = Master.GameData.ItemGenNum(kind_nuv, 50);
                    break;
            }

            // An empty string from NewItem sends the loop round for a fresh draw of kind, lowtype
            // and amount; only a non-empty id ends it.
            tmp_item = Master.GameData.NewItem(kind_nuv, v3s, v3s, lowtype, amount);
        } while (tmp_item == string.Empty);
        return tmp_item;
    }

    /// <summary>
    /// Replaces the offered item and charges the change price. AdReset runs first so the old model
    /// goes back to csBank before AdGen pulls the new one. AdChange receives the new id before
    /// AdGen rebuilds the panel from GetAd().num_item.
    /// </summary>
    private void AdChangeActive()
    {
        AdReset();
        string tmp_item = AdNewItem();

        {
            Master.Use.GetAd().AdChange(tmp_item);
            AdGen();
        }

        int cost_tmp = 0;
        // This tier table must stay identical to the one in AdViewUpdate. Otherwise the price
        // shown on the button differs from the amount taken. AdChange has already counted this
        // change, so the tier is read for the count the button was showing.
        switch (Master.Use.GetAd().ok_change - 1)
        {
            case 0:
                cost_tmp = 1;
                break;
            case 1:
            case 2:
                cost_tmp = 3;
                break;
            case 3:
            case 4:
            case 5:
                cost_tmp = 5;
                break;
            default:
                cost_tmp = 7;
                break;
        }

        // The price is taken across type 104 stacks in carryitem order. A stack that covers what
        // is left pays it and the loop stops; a smaller stack is emptied and its amount
        // subtracted. For example, a price of 5 with stacks of 2 and 4 sets the first to 0,
        // leaving 3, and drops the second to 1.
        for (int i = 0; i < Master.Use.CCDH("1").carryitem.Count; i++)
        {
            if (Master.Use.GID(Master.Use.CCDH("1").carryitem[i]).itemtype == 2 &&
                Master.Use.GIDU(Master.Use.CCDH("1").carryitem[i]).type == 104)
            {
                if (Master.Use.GIDU(Master.Use.CCDH("1").carryitem[i]).amount >= cost_tmp)
                {
                    Master.Use.GIDU(Master.Use.CCDH("1").carryitem[i]).amount -= cost_tmp;
                    break;
                }
                else
                {
                    cost_tmp -= Master.Use.GIDU(Master.Use.CCDH("1").carryitem[i]).amount;
                    Master.Use.GIDU(Master.Use.CCDH("1").carryitem[i]).amount = 0;
                }
            }
        }

        // The player is messaged only after the amounts change, so ItemMax and then ItemArray see
        // the reduced stacks.
        csManager.obj_player.SendMessage("ItemMax");
        csManager.obj_player.SendMessage("ItemArray");
    }

    /// <summary>
    /// Takes the offered item. ok_adactive is set and col_pade is enabled. The player gets
    /// GetBoxObj with the item id, the offer record's AdView runs and the right panel closes, then
    /// col_pade is disabled again. SendMessage runs its receivers before it returns, so the
    /// collider is on only for the span of these calls.
    /// </summary>
    private void AdActive()
    {
        ok_adactive = true;
        col_pade.enabled = true;
        csManager.obj_player.SendMessage("GetBoxObj", Master.Use.GetAd().num_item);
        Master.Use.GetAd().AdView();
        // RightClose runs while col_pade is still enabled; the collider is disabled only after it
        // returns.
        RightClose();
        col_pade.enabled = false;
    }

    private void AllInputControl(bool ok_temp)
    {
        col_pade.enabled = ok_temp;
    }


    /// <summary>
    /// Opens total menu page 10 only while num_uistate is 3; in any other state the call does
    /// nothing.
    /// </summary>
    private void GetProversionOpen(int num_temp)
    {
        if (num_uistate == 3)
        {
            TotalMenuOpen(10);
        }
    }

    private void GetProversion()
    {
        // Nothing happens unless Master.UseIAP reports ready; then the safe-match value under
        // GetName(99) is set to 9 before the request starts.
        if (Master.UseIAP.isReady)
        {
            Master.SafeData.SetSafeMatch(Master.BaseData.GetName(99), 9);
            GetProversionActive();
        }
    }

    private void GetProversionActive()
    {
        // The request is sent first and the spinner starts after it; the spinner keeps turning
        // until GetProLoadingStop stops it by name.
        csManager.obj_this.SendMessage("GetProversion");
        StartCoroutine("GetProLoading_Co", 356);
    }

    /// <summary>
    /// Shows the loading panel with localized text num_temp and spins Sprite_Loading without end.
    /// It must be started by name, because GetProLoadingStop stops it with StopCoroutine(string).
    /// Realtime waits and Time.unscaledDeltaTime keep it turning by negative Z at 400 degrees per
    /// second even when timeScale is 0, about 8 degrees per 0.02 s step.
    /// </summary>
    IEnumerator GetProLoading_Co(int num_temp)
    {
        obj_getproloading.SetActive(true);
        Transform tr_loading = obj_getproloading.transform.Find("Sprite_Loading");
        obj_getproloading.transform.Find("Label_Text").GetComponent<UILabel>().text = Master.Use.GetLocal(num_temp);
        obj_getproloading.transform.Find("Label_Text").GetComponent<UILabel>().color = color_set[3];
        yield return null;
        while (true)
        {
            yield return new WaitForSecondsRealtime(0.02f);
            tr_loading.localEulerAngles += new Vector3(0.0f, 0.0f, -(400.0f * Time.unscaledDeltaTime));
        }
    }

    void OkProversion(string num_temp)
    {
        StartCoroutine("OkProversion_Co", num_temp);
    }

    /// <summary>
    /// Shows the outcome on the loading panel. "PASS" uses text 357 in color_set[1], calls
    /// OpenProInfo and sends UseProReset to each non-null map of the 3×3 csManager.mapinfo grid.
    /// "FAIL" uses text 358 in color_set[0], and any other string changes no text. In every case
    /// the label is marked dirty, and after 0.2 s of real time the path system gets
    /// StartScanActive(true).
    /// </summary>
    IEnumerator OkProversion_Co(string num_temp)
    {
        switch (num_temp)
        {
            case "PASS":
                obj_getproloading.transform.Find("Label_Text").GetComponent<UILabel>().text =
                    Master.Use.GetLocal(357);
                obj_getproloading.transform.Find("Label_Text").GetComponent<UILabel>().color = color_set[1];
                OpenProInfo();
                for (int i = 0; i < 3; i++)
                {
                    for (int j = 0; j < 3; j++)
                    {
                        if (csManager.mapinfo[i, j].map != null)
                        {
                            csManager.mapinfo[i, j].map.SendMessage("UseProReset");
                            // Yielding after each map spreads the resets over up to nine frames
                            // instead of one.
                            yield return null;
                        }
                    }
                }

                break;
            case "FAIL":
                obj_getproloading.transform.Find("Label_Text").GetComponent<UILabel>().text =
                    Master.Use.GetLocal(358);
                obj_getproloading.transform.Find("Label_Text").GetComponent<UILabel>().color = color_set[0];
                break;
        }

        obj_getproloading.transform.Find("Label_Text").GetComponent<UILabel>().SetDirty();
        yield return new WaitForSecondsRealtime(0.2f);
        csManager.obj_pathsys.SendMessage("StartScanActive", true);
    }

    /// <summary>
    /// Stops the spinner by the name it was started with and hides its panel; OkRestore calls it
    /// before reusing OkProversion's handling.
    /// </summary>
    void GetProLoadingStop()
    {
        StopCoroutine("GetProLoading_Co");
        obj_getproloading.SetActive(false);
    }

    void GetRestore()
    {
        // Sets the safe-match value under GetName(99) to 0, where GetProversion sets it to 9, and
        // hides both platform pops.
        Master.SafeData.SetSafeMatch(Master.BaseData.GetName(99), 0);
        obj_restoresub.transform.Find("GooglePop").gameObject.SetActive(false);
        obj_restoresub.transform.Find("IosPop").gameObject.SetActive(false);
    }

    void GetRestoreClose()
    {
        obj_restoresub.SetActive(false);
    }

    void GetRestoreActive()
    {
        // The restore panel is hidden, the request is sent, and the shared spinner starts with
        // text 495; OkRestore later receives the outcome.
        obj_restoresub.SetActive(false);
        csManager.obj_this.SendMessage("GetRestoreActive");
        StartCoroutine("GetProLoading_Co", 495);
    }

    void OkRestore(string num_temp)
    {
        GetProLoadingStop();
        // Restore outcomes share the purchase handling, so a passed restore also runs OpenProInfo,
        // the map resets and the path scan.
        OkProversion(num_temp);
    }

    void GetDonatePop()
    {
        obj_donatepop.SetActive(true);
    }

    void GetDonatePopClose()
    {
        obj_donatepop.SetActive(false);
    }

    void GetProCheck()
    {
        // Flips alarmcheck so that 0 becomes 1 and any other value becomes 0. obj_alarmcheck is
        // then shown only when the new value is 0, so a 0 turns to 1 and hides it.
        if (Master.Use.GetPI().alarmcheck == 0)
        {
            Master.Use.GetPI().SetAlarm(1);
        }
        else
        {
            Master.Use.GetPI().SetAlarm(0);
        }

        if (Master.Use.GetPI().alarmcheck == 0)
        {
            obj_alarmcheck.SetActive(true);
        }
        else
        {
            obj_alarmcheck.SetActive(false);
        }
    }

    void GetDonate()
    {
        // As in GetProversion, nothing starts unless Master.UseIAP reports ready, but no
        // safe-match value is set here.
        if (Master.UseIAP.isReady)
        {
            GetDonateActive();
        }
    }

    void GetDonateActive()
    {
        // StartCoroutine runs the coroutine up to its first yield before returning, so the donate
        // pop is hidden and the loading panel shown before the request reaches csManager.obj_this.
        StartCoroutine("GetDonateLoading_Co", 356);
        csManager.obj_this.SendMessage("GetDonate");
    }

    /// <summary>
    /// Uses the same spinner as GetProLoading_Co on its own panel and also hides the donate pop; it
    /// runs until OkDonate or GetDonateLoadingStop stops it by name.
    /// </summary>
    IEnumerator GetDonateLoading_Co(int num_temp)
    {
        obj_donatepop.SetActive(false);
        obj_donateloading.SetActive(true);
        Transform tr_loading = obj_donateloading.transform.Find("Sprite_Loading");
        obj_donateloading.transform.Find("Label_Text").GetComponent<UILabel>().text = Master.Use.GetLocal(num_temp);
        obj_donateloading.transform.Find("Label_Text").GetComponent<UILabel>().color = color_set[3];
        yield return null;
        while (true)
        {
            yield return new WaitForSecondsRealtime(0.02f);
            tr_loading.localEulerAngles += new Vector3(0.0f, 0.0f, -(400.0f * Time.unscaledDeltaTime));
        }
    }

    void OkDonate(string num_temp)
    {
        // The spin stops first, and the loading panel stays visible for OkDonate_Co to reuse or
        // hide.
        StopCoroutine("GetDonateLoading_Co");
        StartCoroutine("OkDonate_Co", num_temp);
    }

    /// <summary>
    /// "PASS" hides the loading panel and shows the end panel for 5 s of real time. "FAIL" writes
    /// text 358 in color_set[0] on the loading panel and hides it after 3 s. Any other string
    /// leaves the stopped loading panel in place.
    /// </summary>
    IEnumerator OkDonate_Co(string num_temp)
    {
        switch (num_temp)
        {
            case "PASS":
                obj_donateloading.SetActive(false);
                obj_donateend.SetActive(true);
                obj_donateend.transform.Find("Label_Text").GetComponent<csLocal>().LocalActive();
                obj_donateend.transform.Find("Label_Text").GetComponent<UILabel>().SetDirty();
                yield return new WaitForSecondsRealtime(5.0f);
                obj_donateend.SetActive(false);
                break;
            case "FAIL":
                obj_donateloading.transform.Find("Label_Text").GetComponent<UILabel>().text =
                    Master.Use.GetLocal(358);
                obj_donateloading.transform.Find("Label_Text").GetComponent<UILabel>().color = color_set[0];
                obj_donateloading.transform.Find("Label_Text").GetComponent<UILabel>().SetDirty();
                yield return new WaitForSecondsRealtime(3.0f);
                obj_donateloading.SetActive(false);
                break;
        }
    }

    /// <summary>
    /// Stops the donate spinner by name and hides its panel without showing any outcome.
    /// </summary>
    void GetDonateLoadingStop()
    {
        StopCoroutine("GetDonateLoading_Co");
        obj_donateloading.SetActive(false);
    }
}
