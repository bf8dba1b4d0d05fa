/*
 * Represents a dropped item in the world that the player can see, read and pick up. SetDropObjNum
 * binds it to an item id and enables the model and attachment children that match the item. It
 * also records each renderer with its normal and outline material names, then resets all display
 * state to off. Update checks the player's distance every 0.5 s, or every 0.2 s while the label
 * shows. Within 40 units the animation and particles run. When GetBI().name is 1, the name label
 * and outlines appear within 8 units and the label turns green within 3.2. Active, ReturnBank and
 * DestoryItem clear the outline before banking the object.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using JsonFx.Json;

public class csDropObj : MonoBehaviour
{
    //============================================================
    float timing_cont = 0.5f;
    /// <summary>
    /// These flags record what is currently shown, so each activate or deactivate call runs only on
    /// a change, not on every check.
    /// </summary>
    bool ok_active;
    bool ok_text;
    bool ok_color;
    //============================================================
    float dis_player = 0;
    float timing_player = 0;
    //============================================================
    [HideInInspector]
    public string num_myitem = string.Empty;
    string name_bank = string.Empty;
    //============================================================
    GameObject obj_this;
    /// <summary>
    /// World position stored at binding. Later moves of the object are not seen by the distance
    /// check.
    /// </summary>
    Vector3 vec_this;
    //============================================================
    Animation ani_this;
	ParticleSystem emit;
    Transform tr_text;
    TextMesh text_this;
    MeshRenderer ren_this;
    //============================================================
    List<Renderer> ren_list = new List<Renderer>();
    List<string> name_list = new List<string>();
    List<string> nameout_list = new List<string>();
    //============================================================
    void Awake()
    {
        //============================================================
        obj_this = this.gameObject;
        ani_this = obj_this.GetComponent<Animation>();
		// Item_Eff and NameText children are required. Find returns null without them and these
		// lines throw.
		emit = obj_this.transform.Find("Item_Eff").GetComponent<ParticleSystem>();
        tr_text = obj_this.transform.Find("NameText");
        text_this = obj_this.transform.Find("NameText").GetComponent<TextMesh>();
        ren_this = obj_this.transform.Find("NameText").GetComponent<MeshRenderer>();
        //============================================================
    }
    //============================================================
    void Update()
    {
        // Nothing is checked while there is no player object, so the item keeps whatever it last
        // showed.
        if (csManager.obj_player != null)
        {
            timing_player += Time.deltaTime;
            if (timing_player > timing_cont)
            {
                timing_player = 0;
                //============================================================
                dis_player = Vector3.Distance(csManager.tr_player.position, vec_this);
                //============================================================
                if (dis_player < 40)
                {
                    if (!ok_active) { ActiveObj(); }
                    //============================================================
                }
                else
                {
                    if (ok_active) { DeActiveObj(); }
                }
                //============================================================
                if (ok_active)
                {
                    // Labels and outlines are used only while GetBI().name equals 1. For any other
                    // value they are switched off even when the player is close.
                    if (Master.Use.GetBI().name == 1)
                    {
                        // The thresholds nest. Beyond 40 units nothing runs. From 8 to 40 only the
                        // animation and particles run. From 3.2 to 8 a white label with outlines
                        // shows, and below 3.2 the label is green. For example, at 5 units the
                        // label is white and at 2 it is green.
                        if (dis_player < 8.0f)
                        {
                            if (!ok_text) { ActiveText(); }
                            //=========================================
                            if (dis_player < 3.2f)
                            {
                                if (!ok_color) { ActiveColor(); }
                            }
                            else
                            {
                                if (ok_color) { DeActiveColor(); }
                            }
                            //============================================================
                        }
                        else
                        {
                            if (ok_text) { DeActiveText(); }
                            //=========================================
                            if (ok_color) { DeActiveColor(); }
                            //=========================================
                        }
                    }
                    else
                    {
                        if (ok_text) { DeActiveText(); }
                        //=========================================
                        if (ok_color) { DeActiveColor(); }
                        //============================================================
                    }
                    //============================================================
                }
            }
        }
    }
    //============================================================
    void ActiveObj()
    {
        // ActiveObj and DeActiveObj drive only the animation and particles; the label and colour
        // are switched separately.
        ok_active = true;
        ani_this.Play();
		emit.Play();
    }
    //============================================================
    void DeActiveObj()
    {
        ok_active = false;
        ani_this.Stop();
		emit.Stop();
    }
    //============================================================
    void SetText()
    {
        // Label text by item type. Types 1 and 2 use the localised name of their type-specific
        // record, type 3 uses local string 157, and type 6 uses the subtitle of the linked journal
        // entry. Any other type keeps the previous text.
        switch (Master.Use.GID(num_myitem).itemtype)
        {
            case 1:
                //============================================================
                text_this.text = Master.Use.GetLocal(Master.Use.GIDW(num_myitem).name);
                break;
            case 2:
                //============================================================
                text_this.text = Master.Use.GetLocal(Master.Use.GIDU(num_myitem).name);
                break;
            case 3:
                //============================================================
                text_this.text = Master.Use.GetLocal(157);
                break;
            case 6:
                //============================================================
                text_this.text = Master.Use.GetJournalLocal(Master.Use.GetJournal(Master.Use.GIDJ(num_myitem).num).titlesub);
                break;
            default:
                break;
        }
    }
    //============================================================
    void ActiveText()
    {
        //============================================================
        SetText();
        // SetText runs each time the label appears, so it always reflects the current binding.
        ok_text = true;
        ren_this.enabled = true;
        // A shorter interval while the label is visible lets the green colour follow the player
        // more closely.
        timing_cont = 0.2f;
        SetOutline(true);
        //============================================================
    }
    //============================================================
    void DeActiveText()
    {
        //============================================================
        ok_text = false;
        ren_this.enabled = false;
        timing_cont = 0.5f;
        SetOutline(false);
        //============================================================
    }
    //============================================================
    void ActiveColor()
    {
        ok_color = true;
        text_this.color = Color.green;
    }
    //============================================================
    void DeActiveColor()
    {
        ok_color = false;
        text_this.color = Color.white;
    }
    //============================================================
    public void SetOutline(bool ok_temp)
    {
        // Indexes all three lists with the same i, which holds because SetDropObjNum fills them
        // together. Mat_Bank needs both names for every recorded renderer.
        for (int i = 0; i < ren_list.Count; i++)
        {
            if (ok_temp == true)
            {
                ren_list[i].material = csBank.Mat_Bank[nameout_list[i]];
            }
            else
            {
                ren_list[i].material = csBank.Mat_Bank[name_list[i]];
            }
        }
    }
    //============================================================
    void SetDropObjNum(string num_temp)
    {
        //============================================================
        name_bank = Master.Use.ItemBankName(2, num_temp, 1);
        num_myitem = num_temp;
        //============================================================
        GameObject obj_parse = null;
        // Item type decides which child supplies the renderers. Types 1, 2 and 3 use Obj. Type 6
        // uses a single Obj_N model for journal type 308, and Obj otherwise.
        switch (Master.Use.GID(num_myitem).itemtype)
		{
			case 1:
                //============================================================
                Transform tr_temp = this.transform.Find("Obj").GetChild(0);
                switch (Master.Use.GIDW(num_myitem).lowtype)
				{
					// Lowtypes 4, 5 and 7 hide all three attachments, 6 hides Reddot and Laser, 8
					// hides only Silencer and 9 only Laser. Other lowtypes hide none.
					case 4:
					case 5:
						tr_temp.Find("Reddot").gameObject.SetActive(false);
						tr_temp.Find("Laser").gameObject.SetActive(false);
						tr_temp.Find("Silencer").gameObject.SetActive(false);
						break;
					case 6:
						tr_temp.Find("Reddot").gameObject.SetActive(false);
						tr_temp.Find("Laser").gameObject.SetActive(false);
						break;
					case 7:
						tr_temp.Find("Reddot").gameObject.SetActive(false);
						tr_temp.Find("Laser").gameObject.SetActive(false);
						tr_temp.Find("Silencer").gameObject.SetActive(false);
						break;
					case 8:
						tr_temp.Find("Silencer").gameObject.SetActive(false);
						break;
					case 9:
						tr_temp.Find("Laser").gameObject.SetActive(false);
						break;
				}
                //============================================================
                if (Master.Use.GIDW(num_myitem).gm.Count != 0)
				{
                    string str_temp = string.Empty;
                    for (int i = 0; i < Master.Use.GIDW(num_myitem).gm.Count; i++)
                    {
                        switch (Master.Use.GIDW(num_myitem).gm[i])
                        {
                            case 1:
                                str_temp = "Reddot";
                                break;
                            case 2:
                                str_temp = "Silencer";
                                break;
                            case 4:
                                str_temp = "Laser";
                                break;
                        }
                        //============================================================
                        tr_temp.Find(str_temp).gameObject.SetActive(true);
                    }
                }
                //============================================================
                obj_parse = this.transform.Find("Obj").gameObject;
                //============================================================
                break;
            case 2:
                obj_parse = this.transform.Find("Obj").gameObject;
                //============================================================
                break;
            case 3:
                obj_parse = this.transform.Find("Obj").gameObject;
                //============================================================
                break;
            case 6:
                if (Master.Use.GetJournal(Master.Use.GIDJ(num_myitem).num).type == 308)
                {
                    //============================================================
                    for(int i = 2; i <= 20; i++)
                    {
                        this.transform.Find("Obj/Obj_" + i).gameObject.SetActive(false);
                    }
                    //============================================================
                    switch (Master.Use.GetJournal(Master.Use.GIDJ(num_myitem).num).lowtype)
                    {
                        case 18:
                            obj_parse = this.transform.Find("Obj/Obj_2").gameObject;
                            break;
                        case 39:
                            obj_parse = this.transform.Find("Obj/Obj_3").gameObject;
                            break;
                        case 44:
                            obj_parse = this.transform.Find("Obj/Obj_4").gameObject;
                            break;
                        case 45:
                            obj_parse = this.transform.Find("Obj/Obj_5").gameObject;
                            break;
                        case 48:
                            obj_parse = this.transform.Find("Obj/Obj_6").gameObject;
                            break;
                        case 55:
                            obj_parse = this.transform.Find("Obj/Obj_7").gameObject;
                            break;
                        case 57:
                            obj_parse = this.transform.Find("Obj/Obj_8").gameObject;
                            break;
                        case 60:
                            obj_parse = this.transform.Find("Obj/Obj_9").gameObject;
                            break;
                        case 62:
                            obj_parse = this.transform.Find("Obj/Obj_10").gameObject;
                            break;
                        case 63:
                        case 68:
                        case 70:
                        case 74:
                            obj_parse = this.transform.Find("Obj/Obj_11").gameObject;
                            break;
                        case 78:
                            obj_parse = this.transform.Find("Obj/Obj_12").gameObject;
                            break;
                        case 79:
                            obj_parse = this.transform.Find("Obj/Obj_13").gameObject;
                            break;
                        case 82:
                            obj_parse = this.transform.Find("Obj/Obj_14").gameObject;
                            break;
                        case 86:
                            obj_parse = this.transform.Find("Obj/Obj_15").gameObject;
                            break;
                        case 88:
                            obj_parse = this.transform.Find("Obj/Obj_16").gameObject;
                            break;
                        case 89:
                            obj_parse = this.transform.Find("Obj/Obj_17").gameObject;
                            break;
                        case 90:
                            obj_parse = this.transform.Find("Obj/Obj_18").gameObject;
                            break;
                        case 91:
                            obj_parse = this.transform.Find("Obj/Obj_19").gameObject;
                            break;
                        case 92:
                            obj_parse = this.transform.Find("Obj/Obj_20").gameObject;
                            break;
                    }

                    // Turns the chosen journal model back on after the loop hid it.
                    obj_parse.SetActive(true);
                }
                else
                {
                    obj_parse = this.transform.Find("Obj").gameObject;
                }
                //============================================================
                break;
            default:
                break;
		}
        //============================================================
        ren_list.Clear();
        name_list.Clear();
        nameout_list.Clear();
        // This GetComponentsInChildren overload skips inactive objects, so hidden attachments and
        // hidden Obj_N models get no outline entry. LaserLight renderers are also left out.
        var ren = obj_parse.transform.GetComponentsInChildren<Renderer>();
        string str_name = string.Empty;
        for (int i = 0; i < ren.Length; i++)
        {
            if (ren[i].name != "LaserLight")
            {
                ren_list.Add(ren[i]);
                // Reading .material yields an instance whose name ends in " (Instance)". Stripping
                // it restores the bank key; for example, "Body (Instance)" becomes Body, with
                // outline key Body_Outline.
                str_name = ren[i].material.name.Replace(" (Instance)", "");
                name_list.Add(str_name);
                nameout_list.Add(str_name + "_Outline");
            }
        }
        //============================================================
        vec_this = obj_this.transform.position;
        // The label keeps a 45° tilt and turns against the combined yaw of this object and its
        // grandparent. With an own yaw of 30 and a grandparent yaw of 90, the label yaw is 45 −
        // 120 = −75. This requires a parent that has its own parent.
        tr_text.localEulerAngles = new Vector3(45, 45 - (obj_this.transform.localEulerAngles.y + obj_this.transform.parent.parent.localEulerAngles.y), 0);
        //============================================================
        DeActiveObj();
        DeActiveText();
        DeActiveColor();
        //============================================================
    }
    //============================================================
    void Active(GameObject obj_temp)
    {
        // Hands the item id to the collecting object, then reverts the outline so the object
        // returns to the bank with its normal materials.
        obj_temp.SendMessage("GetDropObj", num_myitem);
        SetOutline(false);
        csBank.BankInOut(name_bank, 1, obj_this);
    }
    //============================================================
    void DeActiveTarget()
    {
        //============================================================
    }
    //============================================================
    void ChoiceActive()
    {
        //============================================================
    }
    //============================================================
    void ReturnBank()
    {
        //============================================================
        SetOutline(false);
        csBank.BankInOut(name_bank, 1, obj_this);
        //============================================================
    }
    //============================================================
    void DestoryItem()
    {
        //============================================================
        if (Master.Use.GID(num_myitem).itemtype != 6)
        {
            //============================================================
            SetOutline(false);
            var num_temp = Master.Use.GIDD(num_myitem);
            //============================================================
            csBank.BankInOut(name_bank, 1, obj_this);
            //============================================================
        }
        //============================================================
    }
    //============================================================
}
