/*
 * Handles a pooled human character's deaths, rewards and floating text. In BomberDead_Co a fuse
 * bar fills, then BomberDeadActive blasts nearby characters and sends this object back to the
 * csBank pool. PosCheck_Co kills a character that falls below the world, and ReturnBank pools it
 * without an explosion. GetExp and GetMental scale gains for character "1", and ActiveText cycles
 * ten reusable text slots. The code shares this_action, num_mychar, name_bank and obj_weaponhandD,
 * and the death paths call StopCoroutineD for the action coroutines before changing state so that
 * no action keeps running on a dead body.
 */
using JsonFx.Json;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class csHuman : AIPath
{

	#region "csHuman_Support Script"
    /// <summary>
    /// High-level state kept in this_action; the death paths set NoAction while the fuse burns and
    /// Dead once the character is finished.
    /// </summary>
    public enum ActionState
    {
        Idle, Walk, Run, Sit, Eat, Dress, Melee, Gun, Trade, ActiveObj, DropObj, Delay
        , NoAction, Dead
    }
    /// <summary>
    /// Finer phase of the current action, kept in this_actionsub; PosCheck_Co resets it to NoWeapon
    /// when the character dies.
    /// </summary>
    public enum ActionStateSub
    {
        NoWeapon, ReadyWeapon, AttackWeapon, ChangeWeapon, ActiveObjMove
        , ActiveObjActive, ActiveObjWait, DropObjMove, DropObjActive
        , DropObjWait, TradeMove, TradeActive, TradeWait
    }

    [HideInInspector]
    public string num_mychar = string.Empty;
    [HideInInspector]
    public bool ok_weaponrof = true;
    [HideInInspector]
    public bool ok_run = true;

    /// <summary>
    /// Held-weapon objects keyed by weapon type * 100 + lowtype, so type 2 with lowtype 3 is key
    /// 203.
    /// </summary>
    [HideInInspector]
    public Dictionary<int, GameObject> obj_weaponhandD = new Dictionary<int, GameObject>();


    /// <summary>
    /// The four arrays below are parallel, indexed by the same ten text slots that ActiveText
    /// cycles through.
    /// </summary>
    [HideInInspector]
    public Transform[] tr_text = new Transform[10];
    [HideInInspector]
    public Renderer[] ren_text = new Renderer[10];
    [HideInInspector]
    public TextMesh[] textmesh_text = new TextMesh[10];
    [HideInInspector]
    public Coroutine[] obj_text_co = new Coroutine[10];

    [HideInInspector]
    public List<string> list_hit = new List<string>();
    [HideInInspector]
    public List<string> list_hitall = new List<string>();

    /// <summary>
    /// Name-keyed store of running coroutines; the death paths pass these names to StopCoroutineD.
    /// </summary>
    [HideInInspector]
    public Dictionary<string, IEnumerator> coruotineD = new Dictionary<string, IEnumerator>();
    /// <summary>
    /// Bomber death: freezes actions, plays the bomb animation and fills a progress bar over a fuse
    /// time before the explosion.
    /// </summary>
    IEnumerator BomberDead_Co()
    {
        this_action = ActionState.NoAction;
        // PosCheck_Co is stopped by its string name, and StopCoroutineD handles the others.
        StopCoroutine("PosCheck_Co");
        StopCoroutineD("WeaponOutput_Co");
        StopCoroutineD("MeleeAttack_Co");
        StopCoroutineD("AttackWound_Co");
        StopCoroutineD("ActiveObj_Co");
        StopCoroutineD("DropObj_Co");
        StopCoroutineD("Reload_Co");
        StopCoroutineD("SitDown_Co");
        StopCoroutineD("SitUp_Co");
        StopCoroutineD("FearDown_Co");
        StopCoroutineD("FearUp_Co");
        StopCoroutineD("DressUp_Co");
        StopCoroutineD("BombInstall_Co");
        // AlwaysAnimate keeps the bomb animation running even when the character is off screen.
        ani_this.cullingMode = AnimatorCullingMode.AlwaysAnimate;
        ani_this.SetTrigger("Bomb_t");
        obj_activesub.SetActive(true);
        obj_activestate.transform.localScale = new Vector3(0f, 0.15f, 1f);
        float time_last = 0f;
        // The fuse lasts a fixed 1 s in defence mode, 0.5 to 1.5 s when GMI holds key "501055",
        // and 1 to 3 s otherwise.
        if (ok_defence)
        {
            time_last = 1f;
        }
        else
        {
            if (Master.Use.GMI().ContainsKey("501055"))
            {
                time_last = Random.Range(0.5f, 1.5f);
            }
            else
            {
                time_last = Random.Range(1f, 3f);
            }
        }
        float time_this = 0f;
        // The bar's x scale grows as elapsed / fuse, for example 0.5 at 1 s into a 2 s fuse. The
        // do-while draws it at 0 on the first frame.
        do
        {
            obj_activestate.transform.localScale = new Vector3(time_this / time_last, 0.15f, 1f);
            yield return null;
            time_this += Time.deltaTime;
        } while (time_this < time_last);
        obj_activesub.SetActive(false);
        BomberDeadActive();
    }
    /// <summary>
    /// Explodes at once: disables physics and animation, spawns effects, damages visible characters
    /// within 4 units, returns the weapon effect and pools this object.
    /// </summary>
    void BomberDeadActive()
    {
        this_action = ActionState.Dead;
        capcol_this.enabled = false;
        ri_this.isKinematic = true;
        ani_this.enabled = false;
        csManager.obj_this.SendMessage("ActiveAudio", message("Bomb_2", tr_this, false, false));
        Instantiate(csBank.Eff_Bank["Bomb_5"], tr_this.position + new Vector3(0f, 1.5f, 0f), Quaternion.identity);
        Blood(tr_this.position);
        for (int i = 0; i < 3; i++)
        {
            Blood(tr_this.position + new Vector3(Random.Range(-2.5f, 2.5f), 0f, Random.Range(-2.5f, 2.5f)));
        }
        Collider[] col = new Collider[0];
        Vector3 vec_start = Vector3.zero;
        Vector3 vec_dir = Vector3.zero;
        // Colliders on layers 11 and 13 within a 4 unit radius are the blast candidates.
        col = Physics.OverlapSphere(obj_this.transform.position, 4f, 1 << 11 | 1 << 13);
        RaycastHit hit;
        GameObject obj_first = null;
        RaycastHit[] hits = new RaycastHit[0];
        float targetdis = 0f;
        bool ok_hit = false;
        for (int i = 0; i < col.Length; i++)
        {
            ok_hit = false;
            obj_first = col[i].gameObject;
            // Skipping self leaves ok_hit false, so the bomber never damages itself.
            if (obj_this != obj_first)
            {
                vec_start = obj_this.transform.position;
                vec_start.y = obj_first.transform.position.y + 0.25f;
                vec_dir = (obj_first.transform.position + new Vector3(0f, 0.25f, 0f) - vec_start).normalized;
                // Line of sight: a 0.5 radius sphere cast at target height checks for a layer 10
                // blocker within 3.5 units. If none is found the target is hit. If one is found,
                // the target counts only when a wider cast reaches it before the blocker's
                // distance.
                if (Physics.SphereCast(vec_start, 0.5f, vec_dir, out hit, 3.5f, 1 << 10))
                {
                    targetdis = hit.distance;
                    hits = Physics.SphereCastAll(vec_start, 0.5f, vec_dir, 4f, 1 << 10 | 1 << 11 | 1 << 13);
                    for (int k = 0; k < hits.Length; k++)
                    {
                        if (obj_first == hits[k].collider.gameObject)
                        {
                            if (targetdis > hits[k].distance) ok_hit = true;
                        }
                    }
                }
                else
                {
                    ok_hit = true;
                }
            }
            if (ok_hit)
            {
                // In defence mode only the PLAYER tag takes damage; otherwise every listed human
                // and zombie tag does. In both cases only layer 11 objects with an enabled capsule
                // are hit.
                if (ok_defence)
                {
                    if (obj_first.layer == 11)
                    {
                        string st_tag = obj_first.tag;
                        switch (st_tag)
                        {
                            case "PLAYER":
                                {
                                    if (obj_first.GetComponent<CapsuleCollider>().enabled)
                                    {
                                        // Damage is 35 plus half of character "1"'s survival
                                        // level, for example 40 at level 10.
                                        obj_first.SendMessage("AttackHit", message("Gun", obj_this, "Bomb", 35f + Master.Use.CCDH("1").survivallevel * 0.5f, true));
                                    }
                                }
                                break;
                        }
                    }
                }
                else
                {
                    if (obj_first.layer == 11)
                    {
                        string st_tag = obj_first.tag;
                        switch (st_tag)
                        {
                            case "PLAYER":
                            case "OUTLAW":
                            case "ZOMBIE":
                            case "TRADER":
                            case "NOMAL":
                            case "SOLDIER":
                                {
                                    if (obj_first.GetComponent<CapsuleCollider>().enabled)
                                    {
                                        obj_first.SendMessage("AttackHit", message("Gun", obj_this, "Bomb", 35f + Master.Use.CCDH("1").survivallevel * 0.5f, true));
                                    }
                                }
                                break;
                        }
                    }
                }
            }
        }
        // The slot 0 weapon decides the effect child name: type 1 uses "Trail" and type 2 uses
        // "Fire". Other types skip this block.
        string st_itemname = Master.Use.CCDH(num_mychar).weaponslot[0];
        string st_boomname = string.Empty;
        switch (Master.Use.GIDW(st_itemname).type)
        {
            case 1:
                st_boomname = "Trail";
                break;
            case 2:
                st_boomname = "Fire";
                break;
        }
        if (st_boomname != string.Empty)
        {
            int num = Master.Use.GIDW(st_itemname).type * 100 + Master.Use.GIDW(st_itemname).lowtype;
            // With more than one child, the child that is not the named effect goes back to the
            // item bank through ItemBankName.
            if (obj_weaponhandD[num].transform.childCount > 1)
            {
                if (obj_weaponhandD[num].transform.GetChild(0).name == st_boomname)
                {
                    csBank.BankInOut(Master.Use.ItemBankName(2, st_itemname, 3), 1, obj_weaponhandD[num].transform.GetChild(1).gameObject);
                }
                else
                {
                    csBank.BankInOut(Master.Use.ItemBankName(2, st_itemname, 3), 1, obj_weaponhandD[num].transform.GetChild(0).gameObject);
                }
            }
        }
        SetOutline(false);
        // The character record is dropped before the object is pooled. Deaths of objects with a
        // csZombieDefence component also raise the defence kill count.
        Master.Use.CCDD(num_mychar);
        if (GetComponent<csZombieDefence>() != null)
        {
            Master.Use.GetDIG().num_defence_kill++;
        }
        csBank.BankInOut(name_bank, 1, obj_this);
    }
    bool ok_nostemina = true;

    [HideInInspector]
    public Master.GameData.Vector3Save v3s = new Master.GameData.Vector3Save();


    /// <summary>
    /// Grants experience to character "1" only while tutorial == 1, scaled by difficulty: x1 at 0
    /// or 1, x1.15 at 2, x1.275 at 3 and x1.40 at 4, floored. For example, 100 exp at difficulty 3
    /// gives 127. Any other difficulty grants nothing.
    /// </summary>
    public void GetExp(int num_exp)
    {
        if (Master.Use.GetBI().tutorial == 1)
        {
            // The level is saved before LevelUp so the number of gained levels can be counted
            // afterwards.
            int num = Master.Use.CCDH("1").survivallevel;
            switch (Master.Use.GetBI().difficulty)
            {
                case 0:
                case 1:
                    Master.Use.CCDH("1").GetExp(num_exp);
                    break;
                case 2:
                    Master.Use.CCDH("1").GetExp(Mathf.FloorToInt(num_exp * 1.15f));
                    break;
                case 3:
                    Master.Use.CCDH("1").GetExp(Mathf.FloorToInt(num_exp * 1.275f));
                    break;
                case 4:
                    Master.Use.CCDH("1").GetExp(Mathf.FloorToInt(num_exp * 1.40f));
                    break;
            }
            // LevelUp is called at most once per GetExp call, even when the experience exceeds
            // several thresholds.
            if (Master.Use.CCDH("1").survivalexp >= Master.Use.CCDH("1").survivalexpnext)
            {
                Master.Use.CCDH("1").LevelUp();
                int num2 = Master.Use.CCDH("1").survivallevel;
                // The system text and achievement rewards are shown only when this character is
                // "1".
                if (num < num2 && num_mychar == "1")
                {
                    csManager.obj_uiboss.SendMessage("ActiveSystemText", Master.Use.GetLocal(548));
                    // The achievement is tried once per gained level, and a StateChange plus
                    // costume refresh follows only when SetAchievement returns true.
                    for (int i = 0; i < num2 - num; i++)
                    {
                        if (Master.Use.SetAchievement(402, 3))
                        {
                            Master.Use.CCDH("1").StateChange(1, 0);
                            Master.Use.CCDH("1").SetCostume(Master.Use.CCDH("1").usecostume);
                        }
                    }
                }
            }
        }
    }
    /// <summary>
    /// Adjusts mental for character "1" only, with willpower (state plus achievement) as the total
    /// W.
    /// </summary>
    public void GetMental(float num_mental)
    {
        if (num_mychar == "1")
        {
            if (num_mental > 0f)
            {
                // Gains rise by 0.5% per willpower point. With W = 20, a gain of 10 becomes 11.
                Master.Use.CCDH("1").mental += num_mental * (1f + (Master.Use.CCDH("1").state_willpower + Master.Use.CCDH("1").AHD.achi_willpower) * 0.005f);
            }
            else
            {
                // Losses shrink by 0.3% per willpower point. With W = 20, a loss of 10 becomes
                // 9.4. From W = 334 up the factor is no longer positive, so losses are ignored.
                float num_per = 1f - (Master.Use.CCDH("1").state_willpower + Master.Use.CCDH("1").AHD.achi_willpower) * 0.003f;
                if (num_per > 0f)
                {
                    Master.Use.CCDH("1").mental += num_mental * num_per;
                }
            }
        }
    }

    /// <summary>
    /// Polls every 0.6 s and, once local y drops below -100, kills the character in place without
    /// an explosion or pooling.
    /// </summary>
    IEnumerator PosCheck_Co()
    {
        while (true)
        {
            if (tr_this.localPosition.y < -100f) break;
            yield return new WaitForSeconds(0.6f);
        }
        StopCoroutineD("WeaponOutput_Co");
        StopCoroutineD("MeleeAttack_Co");
        StopCoroutineD("AttackWound_Co");
        StopCoroutineD("ActiveObj_Co");
        StopCoroutineD("DropObj_Co");
        StopCoroutineD("Reload_Co");
        StopCoroutineD("SitDown_Co");
        StopCoroutineD("SitUp_Co");
        StopCoroutineD("FearDown_Co");
        StopCoroutineD("FearUp_Co");
        StopCoroutineD("DressUp_Co");
        StopCoroutineD("BombInstall_Co");
        this_action = ActionState.Dead;
        this_actionsub = ActionStateSub.NoWeapon;
        capcol_this.enabled = false;
        ri_this.isKinematic = true;
        // Zeroing the movement and weapon parameters before setting Death_b leaves the animator
        // with no weapon pose when it plays death.
        ani_this.SetInteger("MovingState", 0);
        ani_this.SetInteger("WeaponType_i", 0);
        ani_this.SetInteger("WeaponLowType_i", 0);
        ani_this.SetBool("Death_b", true);
        ok_flash = false;
        obj_flash.SetActive(ok_flash);
        SetOutline(false);
        // The loop runs over a copy of carryitem, so changes GIDD makes to that list cannot affect
        // it. Each carried item is passed to GIDD before the character record is dropped.
        List<string> list = new List<string>();
        for (int i = 0; i < Master.Use.CCDH(num_mychar).carryitem.Count; i++)
        {
            list.Add(Master.Use.CCDH(num_mychar).carryitem[i]);
        }
        for (int i = 0; i < list.Count; i++)
        {
            Master.Use.GIDD(list[i]);
        }
        Master.Use.CCDD(num_mychar);
    }
    /// <summary>
    /// Shows floating text only when lifeonoff == 1, using num_text as a ring index over ten slots.
    /// A slot still animating is stopped and reused, so the eleventh message takes over the first
    /// message's slot.
    /// </summary>
    public void ActiveText(string text, int num_color = 0)
    {
        if (Master.Use.GetBI().lifeonoff == 1)
        {
            if (obj_text_co[num_text] != null)
            {
                StopCoroutine(obj_text_co[num_text]);
            }
            obj_text_co[num_text] = StartCoroutine(ActiveText_Co(text, num_color, num_text));
            num_text++;
            if (num_text >= 10) num_text = 0;
        }
    }
    /// <summary>
    /// Places the text at a random offset, then animates it in two phases: a rise of about 0.5 s
    /// and a fade of about 0.5 s, after which the renderer is hidden.
    /// </summary>
    IEnumerator ActiveText_Co(string text, int num_color, int num_this)
    {
        Vector3 vec_pos = new Vector3(Random.Range(-0.4f, 0.4f), Random.Range(-0.4f, 0.9f), 0f);
        tr_text[num_this].localPosition = vec_pos;
        ren_text[num_this].enabled = true;
        textmesh_text[num_this].text = text;
        Color col_text = Color.clear;
        // Color 1 gives bold red text, and any other value gives normal yellow.
        switch (num_color)
        {
            default:
                col_text = Color.yellow;
                textmesh_text[num_this].fontStyle = FontStyle.Normal;
                break;
            case 1:
                col_text = Color.red;
                textmesh_text[num_this].fontStyle = FontStyle.Bold;
                break;
        }
        textmesh_text[num_this].color = col_text;
        float pos_y = vec_pos.y;
        float timing = 0f;
        do
        {
            yield return new WaitForSeconds(Time.deltaTime);
            timing += Time.deltaTime * 2f;
            // The offset 1 - (t - 1)^2 eases out from 0 to 1. Because t advances at twice the
            // frame time, the text rises one unit in about 0.5 s; at t = 0.5 it has risen 0.75.
            vec_pos.y = pos_y + (-(timing * timing - 2 * timing + 1) + 1);
            tr_text[num_this].localPosition = vec_pos;
        } while (timing < 1f);

        timing = 0f;
        do
        {
            yield return new WaitForSeconds(Time.deltaTime);
            timing += Time.deltaTime;
            // Alpha 1 - 2t reaches 0 at t = 0.5.
            col_text.a = 1 - timing * 2f;
            textmesh_text[num_this].color = col_text;
        } while (timing < 0.5f);
        ren_text[num_this].enabled = false;
    }

    bool ok_moving = true;

    [HideInInspector]
    public float speed_this = 10f;
    float dis_target = 10f;

    [HideInInspector]
    public Vector3 vec_movedir = Vector3.zero;
    [HideInInspector]
    public Vector3 vec_moverot = Vector3.zero;
    Vector3 vec_dirtarget = Vector3.zero;
    Vector3 vec_rotthis = Vector3.zero;
    Vector3 vec_dir_0 = Vector3.zero;
    Vector3 vec_dir_1 = Vector3.zero;

    [HideInInspector]
    public float speed_walkadd = 1f;
    [HideInInspector]
    public float speed_walkslow = 1f;
    [HideInInspector]
    public string name_bank = string.Empty;
    [HideInInspector]
    public bool ok_inout = true;
    string num_bomb = string.Empty;

    [HideInInspector]
    public string num_dressnext = string.Empty;

    /// <summary>
    /// Pools this character without an explosion. Before that, it returns the held weapon's
    /// non-effect child, as BomberDeadActive does, but only when the character record exists, its
    /// chartype is not 5 and the slot 0 item resolves through GID.
    /// </summary>
    public void ReturnBank()
    {
        ok_flash = false;
        obj_flash.SetActive(ok_flash);
        SetOutline(false);
        if (Master.Use.CCD(num_mychar) != null)
        {
            if (Master.Use.CCD(num_mychar).chartype != 5)
            {
                string st_itemname = Master.Use.CCDH(num_mychar).weaponslot[0];
                if (Master.Use.GID(st_itemname) != null)
                {
                    string st_boomname = string.Empty;
                    switch (Master.Use.GIDW(st_itemname).type)
                    {
                        case 1:
                            st_boomname = "Trail";
                            break;
                        case 2:
                            st_boomname = "Fire";
                            break;
                    }
                    if (st_boomname != string.Empty)
                    {
                        int num = Master.Use.GIDW(st_itemname).type * 100 + Master.Use.GIDW(st_itemname).lowtype;
                        if (obj_weaponhandD[num].transform.childCount > 1)
                        {
                            if (obj_weaponhandD[num].transform.GetChild(0).name == st_boomname)
                            {
                                csBank.BankInOut(Master.Use.ItemBankName(2, st_itemname, 3), 1, obj_weaponhandD[num].transform.GetChild(1).gameObject);
                            }
                            else
                            {
                                csBank.BankInOut(Master.Use.ItemBankName(2, st_itemname, 3), 1, obj_weaponhandD[num].transform.GetChild(0).gameObject);
                            }
                        }
                    }
                }
            }
        }
        // Pooling always happens, even when the weapon checks above are skipped.
        csBank.BankInOut(name_bank, 1, obj_this);
    }
	#endregion
}
