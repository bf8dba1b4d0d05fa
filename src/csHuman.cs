/*
 * Sets up and drives one character that inherits path following from AIPath, keeping its action
 * states, timers, cached components, floating state UI, flashlight and weapon models together.
 * Awake caches components and UI children once, Start searches a path to the character's own
 * position, and Reset re-reads the model and returns action, animator, outline and life bar to an
 * idle, unarmed state. Weapons go through weaponslot[0] of Master.Use.CCDH(num_mychar): WeaponGen
 * parents a banked model under the hand slot keyed by type*100+lowtype, WeaponOutput shows it and
 * sets the animator, and WeaponInput hides it again. The QuickWeapon methods rewrite slots and,
 * when a weapon was drawn, draw it again 0.45 seconds later through WeaponOutput_Co.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public partial class csHuman : AIPath
{
    /// <summary>
    /// Main action state. QuickWeaponIn and QuickWeaponChange switch it between Gun and Melee to
    /// match the slot 0 weapon: type 2 gives Gun, and types 1, 3 and 4 give Melee.
    /// </summary>
    public ActionState this_action;
    public ActionState this_actionbefore;
    /// <summary>
    /// Queued action. QuickWeaponIn converts it between Gun and Melee the same way, but only when
    /// this_action was not converted.
    /// </summary>
    public ActionState this_actionnext;
    /// <summary>
    /// Reset sets NoWeapon and WeaponOutput sets ReadyWeapon. QuickWeaponChange sets ChangeWeapon,
    /// or toggles between ChangeWeapon and ReadyWeapon while the action is Delay.
    /// </summary>
    public ActionStateSub this_actionsub;
    [HideInInspector] public float timing_doubleclick;
    [HideInInspector] public float timing_nowmoving;
    [HideInInspector] public float timing_targetcheck;
    /// <summary>
    /// Set to 0.75 times the equipped weapon's rof by WeaponOutput and QuickWeaponChange, so a rof
    /// of 0.4 gives 0.3.
    /// </summary>
    [HideInInspector] public float timing_rof;
    /// <summary>
    /// QuickWeaponIn sets a negative value by weapon type when re-equipping: -0.2 for types 1 and
    /// 4, -0.3 for type 2, -0.15 for type 3. QuickWeaponChange sets it to 0.
    /// </summary>
    [HideInInspector] public float timing_output;
    [HideInInspector] public float timing_input;
    [HideInInspector] public bool ok_restore;
    [HideInInspector] public float timing_restore;
    [HideInInspector] public int num_battleexp;
    /// <summary>
    /// True from WeaponOutput until WeaponInput. QuickWeaponIn and QuickWeaponOut read it to decide
    /// whether to draw the new weapon again.
    /// </summary>
    [HideInInspector] public bool ok_weapon;
    /// <summary>
    /// While set, every change to slot 0 and every draw or holster stops Reload_Co.
    /// </summary>
    [HideInInspector] public bool ok_reload;
    [HideInInspector] public int num_shoot;
    [HideInInspector] public float timing_shoot;
    [HideInInspector] public CharacterController charcon_this;
    [HideInInspector] public CapsuleCollider capcol_this;
    [HideInInspector] public Rigidbody ri_this;
    /// <summary>
    /// Reset stores the current position here.
    /// </summary>
    Vector3 vec_thisbefore;
    [HideInInspector] public Animator ani_this;
    [HideInInspector] public Transform tr_this;
    [HideInInspector] public GameObject obj_this;
    public GameObject obj_target;
    /// <summary>
    /// First SkinnedMeshRenderer under the model, picked by SetRen. SetOutline writes the outline
    /// values on its materials.
    /// </summary>
    [HideInInspector] public SkinnedMeshRenderer ren_this;
    [HideInInspector] public GameObject obj_flash;
    [HideInInspector] public bool ok_flash;
    [HideInInspector] public GameObject obj_stateui;
    [HideInInspector] public GameObject obj_lifesub;
    [HideInInspector] public GameObject obj_lifestate;
    [HideInInspector] public GameObject obj_activesub;
    [HideInInspector] public GameObject obj_activestate;
    [HideInInspector] public int num_text;
    [HideInInspector] public GameObject obj_map;
    float timing_step;
    /// <summary>
    /// Renderer on the model's first child, or on its second child when the first has none. Reset
    /// tints all its materials white.
    /// </summary>
    [HideInInspector] public Renderer this_ren;
    [HideInInspector] public bool ok_mental;
    Light light_spot;
    Light light_point;
    int num_quality;
    float light_setttingtimer;
    [HideInInspector] public bool ok_bomber;
    [HideInInspector] public bool ok_big;
    [HideInInspector] public bool ok_range;
    [HideInInspector] public bool ok_defence;
    [HideInInspector] public ParticleSystem eff_zombierange;
    /// <summary>
    /// Set together with line_laser.enabled by WeaponOutput for a gun whose gm list holds 4.
    /// WeaponInput clears both.
    /// </summary>
    bool ok_laser;
    LineRenderer line_laser;
    /// <summary>
    /// Hand-slot key of the last gun drawn, such as 207 for type 2, lowtype 7.
    /// </summary>
    [HideInInspector] public int num_weaponpos;
    [HideInInspector] public float dis_attackclose;
    [HideInInspector] public bool ok_movedir;
    [HideInInspector] public bool ok_keyboard;
    bool ok_outpot;
    bool ok_shoot;
    bool ok_goal;
    [HideInInspector] public int num_fastshot;
    GameObject obj_audiotemp;
    float num_slowtime;
    bool ok_reloading;

    /// <summary>
    /// Packs any arguments into one object array, because SendMessage passes a single parameter.
    /// For example, message("LightOn", tr_this, false, false) gives a four-element array.
    /// </summary>
    public object[] message(params object[] args)
    {
        return args;
    }

    protected override void Awake()
    {
        // Lets AIPath run its own Awake before this character caches its components.
        base.Awake();

        obj_this = this.gameObject;
        tr_this = this.transform;

        charcon_this = tr_this.GetComponent<CharacterController>();
        capcol_this = tr_this.GetComponent<CapsuleCollider>();
        ri_this = tr_this.GetComponent<Rigidbody>();

        // The Animator sits on the first child of "CharacterObj". The renderer is searched one
        // level below that model.
        ani_this = tr_this.Find("CharacterObj").GetChild(0).GetComponent<Animator>();
        if (tr_this.Find("CharacterObj").GetChild(0).GetChild(0).GetComponent<Renderer>() == null)
        {
            this_ren = tr_this.Find("CharacterObj").GetChild(0).GetChild(1).GetComponent<Renderer>();
        }
        else
        {
            this_ren = tr_this.Find("CharacterObj").GetChild(0).GetChild(0).GetComponent<Renderer>();
        }

        // Each of these paths has to exist under the character, because .gameObject on a null Find
        // result throws.
        obj_stateui = tr_this.Find("StateUIBoss/StateUISub").gameObject;
        obj_activesub = obj_stateui.transform.Find("ActiveObj").gameObject;
        obj_activestate = obj_stateui.transform.Find("ActiveObj/ActiveBar").gameObject;
        obj_lifesub = obj_stateui.transform.Find("LifeObj").gameObject;
        obj_lifestate = obj_stateui.transform.Find("LifeObj/LifeBar").gameObject;

        // Caches the ten text slots Text_0 to Text_9 and empties their coroutine slots. SetRen
        // later hides all ten renderers.
        for (int i = 0; i < 10; i++)
        {
            tr_text[i] = obj_stateui.transform.Find("TextObj/Text_" + i);
            ren_text[i] = obj_stateui.transform.Find("TextObj/Text_" + i).GetComponent<Renderer>();
            textmesh_text[i] = obj_stateui.transform.Find("TextObj/Text_" + i).GetComponent<TextMesh>();
            obj_text_co[i] = null;
        }

        // The body stays kinematic from Awake until Reset turns that off.
        ri_this.isKinematic = true;

        // Collects six tag names in list_hitall.
        list_hitall.Add("PLAYER");
        list_hitall.Add("OUTLAW");
        list_hitall.Add("NORMAL");
        list_hitall.Add("ZOMBIE");
        list_hitall.Add("SOLDIER");
        list_hitall.Add("TRADER");

        dis_attackclose = 0.3f;
    }

    protected override void Start()
    {
        base.Start();

        // Aims the path target at the character's own position, so the first SearchPath starts
        // without a move.
        target = tr_this.position;

        SearchPath();
    }
    public void Reset()
    {
        // Reads the Animator and renderer again on every call, so they follow whichever model is
        // the first child of CharacterObj now.
        ani_this = tr_this.Find("CharacterObj").GetChild(0).GetComponent<Animator>();
        ani_this.speed = 1;
        speed_walkslow = 1;
        if (tr_this.Find("CharacterObj").GetChild(0).GetChild(0).GetComponent<Renderer>() == null)
        {
            this_ren = tr_this.Find("CharacterObj").GetChild(0).GetChild(1).GetComponent<Renderer>();
        }
        else
        {
            this_ren = tr_this.Find("CharacterObj").GetChild(0).GetChild(0).GetComponent<Renderer>();
        }

        ok_restore = true;
        timing_restore = 0;
        timing_shoot = 0;
        // SetWeaponPos hides every hand slot and the laser. SetRen hides the texts and sets
        // ren_this. Both must run before SetOutline at the end, which uses ren_this.
        SetWeaponPos();
        SetRen();
        this_action = ActionState.Idle;
        this_actionbefore = ActionState.Idle;
        this_actionnext = ActionState.Idle;
        this_actionsub = ActionStateSub.NoWeapon;
        capcol_this.enabled = true;
        // Unlike Awake, Reset leaves the body non-kinematic.
        ri_this.isKinematic = false;
        ok_weapon = false;
        ok_keyboard = false;
        vec_thisbefore = tr_this.position;

        // Restores every animator default first, so the four explicit values set next win over
        // them.
        ResetParameters();

        ani_this.cullingMode = AnimatorCullingMode.AlwaysAnimate;
        ani_this.SetInteger("MovingState", 0);
        ani_this.SetInteger("WeaponType_i", 0);
        ani_this.SetInteger("WeaponLowType_i", 0);
        ani_this.SetBool("Death_b", false);

        for (int i = 0; i < this_ren.materials.Length; i++)
        {
            this_ren.materials[i].color = Color.white;
        }

        SetLifeState();
        SetOutline(false, 0);
    }
    /// <summary>
    /// Hides the life bar when Master.Use.CCD(num_mychar) is null. With ok_defence the bar is
    /// always shown. Otherwise it is shown only when GetBI().lifeonoff is 1, but the UI is still
    /// turned and the bar still scaled when it is hidden.
    /// </summary>
    public void SetLifeState()
    {
        if (Master.Use.CCD(num_mychar) != null)
        {
            if (!ok_defence)
            {
                if (Master.Use.GetBI().lifeonoff == 1)
                {
                    obj_lifesub.SetActive(true);

                    // Chartype 5 with index 31 to 35, or index 40, raises the state UI to a local
                    // height of 1.2. Every other case keeps its current position.
                    if (Master.Use.CCD(num_mychar).chartype == 5)
                    {
                        if (Master.Use.CCDH(num_mychar).index >= 31 && Master.Use.CCDH(num_mychar).index <= 35)
                        {
                            obj_stateui.transform.localPosition = new Vector3(0, 1.2f, 0);
                        }
                        else if (Master.Use.CCDH(num_mychar).index == 40)
                        {
                            obj_stateui.transform.localPosition = new Vector3(0, 1.2f, 0);
                        }
                    }

                    // Chartypes 3 and 5 get a red bar on a dark red back, and 1, 2, 4 and 6 get a
                    // blue bar on a dark blue back. Any other chartype keeps the colors it has.
                    switch (Master.Use.CCD(num_mychar).chartype)
                    {
                        case 3:
                        case 5:
                            obj_lifesub.transform.Find("LifeBar/LifeBar").GetComponent<Renderer>().material.color = new Color(1, 0, 0, 1);
                            obj_lifesub.transform.Find("LifeBarBack").GetComponent<Renderer>().material.color = new Color(0.5f, 0, 0, 1);
                            break;
                        case 1:
                        case 2:
                        case 4:
                        case 6:
                            obj_lifesub.transform.Find("LifeBar/LifeBar").GetComponent<Renderer>().material.color = new Color(0.3f, 0.3f, 1, 1);
                            obj_lifesub.transform.Find("LifeBarBack").GetComponent<Renderer>().material.color = new Color(0, 0, 0.5f, 1);
                            break;
                    }
                }
                else
                {
                    obj_lifesub.SetActive(false);
                }

                // Tilts the UI 45 degrees and turns its yaw to the camera rig's local yaw plus 45
                // degrees.
                obj_stateui.transform.eulerAngles = new Vector3(45, csManager.tr_camerasys.localEulerAngles.y + 45, 0);
                // Width is the share of life left, cast to float so it is not an integer division.
                // For example, life 30 of lifemax 120 gives an x scale of 0.25.
                obj_lifestate.transform.localScale = new Vector3((float)Master.Use.CCDH(num_mychar).life / (float)Master.Use.CCDH(num_mychar).lifemax, 0.15f, 1);
            }
            else
            {
                // 방어전
                obj_lifesub.SetActive(true);

                if (Master.Use.CCD(num_mychar).chartype == 5)
                {
                    if (Master.Use.CCDH(num_mychar).index >= 31 && Master.Use.CCDH(num_mychar).index <= 35)
                    {
                        obj_stateui.transform.localPosition = new Vector3(0, 1.2f, 0);
                    }
                    else if (Master.Use.CCDH(num_mychar).index == 40)
                    {
                        obj_stateui.transform.localPosition = new Vector3(0, 1.2f, 0);
                    }
                }

                switch (Master.Use.CCD(num_mychar).chartype)
                {
                    case 3:
                    case 5:
                        obj_lifesub.transform.Find("LifeBar/LifeBar").GetComponent<Renderer>().material.color = new Color(1, 0, 0, 1);
                        obj_lifesub.transform.Find("LifeBarBack").GetComponent<Renderer>().material.color = new Color(0.5f, 0, 0, 1);
                        break;
                    case 1:
                    case 2:
                    case 4:
                    case 6:
                        obj_lifesub.transform.Find("LifeBar/LifeBar").GetComponent<Renderer>().material.color = new Color(0.3f, 0.3f, 1, 1);
                        obj_lifesub.transform.Find("LifeBarBack").GetComponent<Renderer>().material.color = new Color(0, 0, 0.5f, 1);
                        break;
                }

                obj_stateui.transform.eulerAngles = new Vector3(45, csManager.tr_camerasys.localEulerAngles.y + 45, 0);
                obj_lifestate.transform.localScale = new Vector3((float)Master.Use.CCDH(num_mychar).life / (float)Master.Use.CCDH(num_mychar).lifemax, 0.15f, 1);
            }
        }
        else
        {
            obj_lifesub.SetActive(false);
        }
    }
    /// <summary>
    /// Puts each Int, Float and Bool animator parameter back to its default. Triggers are not in
    /// the switch, so they are left as they are.
    /// </summary>
    public void ResetParameters()
    {
        foreach (AnimatorControllerParameter parameter in ani_this.parameters)
        {
            switch (parameter.type)
            {
                case AnimatorControllerParameterType.Int:
                    ani_this.SetInteger(parameter.name, parameter.defaultInt);
                    break;
                case AnimatorControllerParameterType.Float:
                    ani_this.SetFloat(parameter.name, parameter.defaultFloat);
                    break;
                case AnimatorControllerParameterType.Bool:
                    ani_this.SetBool(parameter.name, parameter.defaultBool);
                    break;
            }
        }
    }
    /// <summary>
    /// Caches both lights and reads quality from GetBI(). Only num_mychar "1" gets the fixed range,
    /// angle and intensity values. The flashlight always ends off.
    /// </summary>
    public void SetFlash()
    {
        obj_flash = tr_this.Find("LightFlash").gameObject;
        light_spot = obj_flash.transform.Find("Spot").GetComponent<Light>();
        light_point = obj_flash.transform.Find("Point").GetComponent<Light>();
        num_quality = Master.Use.GetBI().quality;
        SetLightQuality();

        light_setttingtimer = 0;

        if (num_mychar == "1")
        {
            light_spot.range = 14;
            light_spot.spotAngle = 95;
            light_spot.intensity = 2.7f;
            light_point.range = 6;
            light_point.intensity = 2.7f;
            light_point.enabled = true;
        }

        ok_flash = false;
        obj_flash.SetActive(ok_flash);
    }
    void SetLightQuality()
    {
        light_spot.shadows = LightShadows.Soft;
        light_point.shadows = LightShadows.Soft;
    }
    public void FlashOnOff()
    {
        // Stops a running blink first, because FlashBlink_Co ends by turning obj_flash on and
        // would undo this toggle.
        StopCoroutineD("FlashBlink_Co");
        if (ok_flash)
        {
            ok_flash = false;
            csManager.obj_this.SendMessage("ActiveAudio", message("LightOff", tr_this, false, false));
        }
        else
        {
            ok_flash = true;
            csManager.obj_this.SendMessage("ActiveAudio", message("LightOn", tr_this, false, false));
        }
        obj_flash.SetActive(ok_flash);
    }
    /// <summary>
    /// Plays the on or off sound only when the requested state differs from ok_flash. SetActive is
    /// applied either way.
    /// </summary>
    public void FlashOnOff(bool onoff)
    {
        if (ok_flash)
        {
            if (!onoff)
            {
                ok_flash = false;
                csManager.obj_this.SendMessage("ActiveAudio", message("LightOff", tr_this, false, false));
            }
        }
        else
        {
            if (onoff)
            {
                ok_flash = true;
                csManager.obj_this.SendMessage("ActiveAudio", message("LightOn", tr_this, false, false));
            }
        }
        obj_flash.SetActive(ok_flash);
    }
    public void FlashBlink()
    {
        StopCoroutineD("FlashBlink_Co");
        StartCoroutineD("FlashBlink_Co");
    }
    /// <summary>
    /// Random.Range with ints excludes the upper bound, so the light flickers 1 to 3 times, each
    /// off for 0.03 to 0.1 seconds. It finishes active.
    /// </summary>
    private IEnumerator FlashBlink_Co()
    {
        int count = UnityEngine.Random.Range(1, 4);

        for (int i = 0; i < count; i++)
        {
            obj_flash.SetActive(false);
            yield return new WaitForSeconds(UnityEngine.Random.Range(0.03f, 0.1f));
            obj_flash.SetActive(true);
        }
    }
    /// <summary>
    /// Slot keys are weapon type*100+lowtype. For example, type 2 with lowtype 7 gives 207, the
    /// "Rifle" slot. All nine slots start hidden.
    /// </summary>
    public void SetWeaponPos()
    {
        Transform weaponhand = tr_this.Find("CharacterObj").transform.GetChild(0).Find("Hips_jnt/Spine_jnt/Spine_jnt 1/Chest_jnt/Shoulder_Right_jnt/Arm_Right_jnt/Forearm_Right_jnt/Hand_Right_jnt/WeaponHand");
        obj_weaponhandD[101] = weaponhand.Find("ShortMelee").gameObject;
        obj_weaponhandD[102] = weaponhand.Find("MediumMelee").gameObject;
        obj_weaponhandD[103] = weaponhand.Find("LongMelee").gameObject;
        obj_weaponhandD[204] = weaponhand.Find("Pistol").gameObject;
        obj_weaponhandD[205] = weaponhand.Find("SMG").gameObject;
        obj_weaponhandD[206] = weaponhand.Find("Shotgun").gameObject;
        obj_weaponhandD[207] = weaponhand.Find("Rifle").gameObject;
        obj_weaponhandD[208] = weaponhand.Find("SniperRifle").gameObject;
        obj_weaponhandD[209] = weaponhand.Find("MiniGun").gameObject;
        obj_weaponhandD[101].SetActive(false);
        obj_weaponhandD[102].SetActive(false);
        obj_weaponhandD[103].SetActive(false);
        obj_weaponhandD[204].SetActive(false);
        obj_weaponhandD[205].SetActive(false);
        obj_weaponhandD[206].SetActive(false);
        obj_weaponhandD[207].SetActive(false);
        obj_weaponhandD[208].SetActive(false);
        obj_weaponhandD[209].SetActive(false);

        line_laser = tr_this.Find("CharacterObj").transform.GetChild(0).Find("Hips_jnt/Spine_jnt/Spine_jnt 1/Chest_jnt/Shoulder_Right_jnt/Arm_Right_jnt/Forearm_Right_jnt/Hand_Right_jnt/LaserTrail").GetComponent<LineRenderer>();
        line_laser.enabled = false;
        ok_laser = false;
    }
    public void SetRen()
    {
        obj_stateui.transform.eulerAngles = new Vector3(45, csManager.tr_camerasys.localEulerAngles.y + 45, 0);
        obj_activesub.SetActive(false);
        for (int i = 0; i < 10; i++)
        {
            ren_text[i].enabled = false;
        }
        // Takes element 0, so the model needs at least one SkinnedMeshRenderer.
        SkinnedMeshRenderer[] ren_temp = tr_this.Find("CharacterObj").transform.GetChild(0).GetComponentsInChildren<SkinnedMeshRenderer>();
        ren_this = ren_temp[0];
    }
    /// <summary>
    /// On sets an outline width of 0.06 in red on every material of ren_this. Off sets width 0 in
    /// black.
    /// </summary>
    public void SetOutline(bool ok_temp, int num_color = 0)
    {
        for (int i = 0; i < ren_this.materials.Length; i++)
        {
            if (ok_temp)
            {
                ren_this.materials[i].SetFloat("_Outline", 0.06f);
                ren_this.materials[i].SetColor("_OutColor", new Color(1, 0, 0, 1));
            }
            else
            {
                ren_this.materials[i].SetFloat("_Outline", 0);
                ren_this.materials[i].SetColor("_OutColor", new Color(0, 0, 0, 1));
            }
        }
    }
    /// <summary>
    /// obj[0] is the map GameObject and obj[1] is the in/out flag. The character is moved under the
    /// map's "Char" child.
    /// </summary>
    public void SetThis(object[] obj)
    {
        obj_map = (GameObject)obj[0];
        ok_inout = (bool)obj[1];

        tr_this.SetParent(obj_map.transform.Find("Char"));
    }
    /// <summary>
    /// Only weapon types 1 and 2 get a model. BankInOut with mode 2 and null hands back an object,
    /// which is parented under the hand slot at zero local position and rotation.
    /// </summary>
    public void WeaponGen()
    {
        string item_ind = Master.Use.CCDH(num_mychar).weaponslot[0];
        if (Master.Use.ItemCheckSimple(item_ind))
        {
            if (Master.Use.GIDW(item_ind).type == 1 || Master.Use.GIDW(item_ind).type == 2)
            {
                GameObject obj_temp = csBank.BankInOut(Master.Use.ItemBankName(2, item_ind, 3), 2, null);
                if (Master.Use.GIDW(item_ind).type == 2)
                {
                    // For guns, first hides the attachments each lowtype's model has. Lowtype 6
                    // hides only Reddot and Laser, and lowtype 9 only Laser.
                    switch (Master.Use.GIDW(item_ind).lowtype)
                    {
                        case 4:
                        case 5:
                            obj_temp.transform.GetChild(0).transform.Find("Reddot").gameObject.SetActive(false);
                            obj_temp.transform.GetChild(0).transform.Find("Laser").gameObject.SetActive(false);
                            obj_temp.transform.GetChild(0).transform.Find("Silencer").gameObject.SetActive(false);
                            break;
                        case 6:
                            obj_temp.transform.GetChild(0).transform.Find("Reddot").gameObject.SetActive(false);
                            obj_temp.transform.GetChild(0).transform.Find("Laser").gameObject.SetActive(false);
                            break;
                        case 7:
                            obj_temp.transform.GetChild(0).transform.Find("Reddot").gameObject.SetActive(false);
                            obj_temp.transform.GetChild(0).transform.Find("Laser").gameObject.SetActive(false);
                            obj_temp.transform.GetChild(0).transform.Find("Silencer").gameObject.SetActive(false);
                            break;
                        case 8:
                            obj_temp.transform.GetChild(0).transform.Find("Silencer").gameObject.SetActive(false);
                            obj_temp.transform.GetChild(0).transform.Find("Laser").gameObject.SetActive(false);
                            break;
                        case 9:
                            obj_temp.transform.GetChild(0).transform.Find("Laser").gameObject.SetActive(false);
                            break;
                    }

                    // Then turns on each attachment listed in gm: 1 is Reddot, 2 is Silencer and 4
                    // is Laser.
                    if (Master.Use.GIDW(item_ind).gm.Count != 0)
                    {
                        string gmstr = string.Empty;
                        for (int i = 0; i < Master.Use.GIDW(item_ind).gm.Count; i++)
                        {
                            switch (Master.Use.GIDW(item_ind).gm[i])
                            {
                                case 1:
                                    gmstr = "Reddot";
                                    break;
                                case 2:
                                    gmstr = "Silencer";
                                    break;
                                case 4:
                                    gmstr = "Laser";
                                    break;
                            }

                            obj_temp.transform.GetChild(0).Find(gmstr).gameObject.SetActive(true);
                        }
                    }
                }

                int weapon_ind = Master.Use.GIDW(item_ind).type * 100 + Master.Use.GIDW(item_ind).lowtype;
                obj_temp.transform.SetParent(obj_weaponhandD[weapon_ind].transform);
                obj_temp.transform.localPosition = Vector3.zero;
                obj_temp.transform.localEulerAngles = Vector3.zero;
                obj_temp.SetActive(true);
            }
        }
    }
    /// <summary>
    /// obj[0] is the slot index and obj[1] the item id. Slot 1 only stores the id. Slot 0 removes
    /// the old weapon through QuickWeaponOut, stores and builds the new one, and draws it again if
    /// a weapon was out.
    /// </summary>
    public void QuickWeaponIn(object[] obj)
    {
        int quick_ind = (int)obj[0];

        if (quick_ind == 0)
        {
            // Read before QuickWeaponOut, because that call holsters the weapon and clears
            // ok_weapon.
            bool ok_equip = ok_weapon;
            QuickWeaponOut(quick_ind);

            Master.Use.CCDH(num_mychar).weaponslot[0] = (string)obj[1];
            string weapon_temp = Master.Use.CCDH(num_mychar).weaponslot[0];
            WeaponGen();

            if (ok_equip)
            {
                switch (Master.Use.GIDW(weapon_temp).type)
                {
                    case 1:
                        timing_output = -0.2f;
                        break;
                    case 2:
                        timing_output = -0.3f;
                        break;
                    case 3:
                        timing_output = -0.15f;
                        break;
                    case 4:
                        timing_output = -0.2f;
                        break;
                }

                // The new weapon's type decides the stance. If the current or the queued action is
                // the opposite stance, it is switched and the weapon is set ready.
                if (Master.Use.GIDW(weapon_temp).type == 1 || Master.Use.GIDW(weapon_temp).type == 3 || Master.Use.GIDW(weapon_temp).type == 4)
                {
                    if (this_action == ActionState.Gun)
                    {
                        this_action = ActionState.Melee;
                        this_actionsub = ActionStateSub.ReadyWeapon;
                    }
                    else if (this_actionnext == ActionState.Gun)
                    {
                        this_actionnext = ActionState.Melee;
                        this_actionsub = ActionStateSub.ReadyWeapon;
                    }
                }
                else if (Master.Use.GIDW(weapon_temp).type == 2)
                {
                    if (this_action == ActionState.Melee)
                    {
                        this_action = ActionState.Gun;
                        this_actionsub = ActionStateSub.ReadyWeapon;
                        ani_this.SetInteger("MovingState", 0);
                    }
                    else if (this_actionnext == ActionState.Melee)
                    {
                        this_actionnext = ActionState.Gun;
                        this_actionsub = ActionStateSub.ReadyWeapon;
                    }
                }

                // Draws the new weapon after WeaponOutput_Co's 0.45 second wait.
                StartCoroutineD("WeaponOutput_Co");
            }

            if (ok_reload)
            {
                StopCoroutineD("Reload_Co");
            }
        }
        else
        {
            Master.Use.CCDH(num_mychar).weaponslot[1] = (string)obj[1];
        }
    }
    IEnumerator WeaponOutput_Co()
    {
        yield return new WaitForSeconds(0.45f);

        WeaponOutput();
    }
    /// <summary>
    /// For slot 0 this holsters the weapon if drawn and returns its model to csBank. The slot then
    /// takes the first carried item with itemtype 1 and weapon type 3, or stays empty when none
    /// matches.
    /// </summary>
    public void QuickWeaponOut(int num_quick)
    {
        string weapon_temp = Master.Use.CCDH(num_mychar).weaponslot[num_quick];
        bool ok_equip = false;

        if (num_quick == 0)
        {
            ok_equip = ok_weapon;
            if (ok_weapon)
            {
                WeaponInput();
            }

            // Weapon type 1 has a "Trail" child and type 2 a "Fire" child beside the model. Other
            // types skip the banking step.
            string str_fire = string.Empty;
            switch (Master.Use.GIDW(weapon_temp).type)
            {
                case 1:
                    str_fire = "Trail";
                    break;
                case 2:
                    str_fire = "Fire";
                    break;
            }

            if (str_fire != string.Empty)
            {
                int weapon_ind = Master.Use.GIDW(weapon_temp).type * 100 + Master.Use.GIDW(weapon_temp).lowtype;

                // Returns whichever of the first two children is not the effect. If child 0 is
                // named str_fire, child 1 is banked, otherwise child 0.
                if (obj_weaponhandD[weapon_ind].transform.childCount > 1)
                {
                    if ((obj_weaponhandD[weapon_ind].transform.GetChild(0)).name == str_fire)
                    {
                        csBank.BankInOut(Master.Use.ItemBankName(2, weapon_temp, 3), 1, (obj_weaponhandD[weapon_ind].transform.GetChild(1)).gameObject);
                    }
                    else
                    {
                        csBank.BankInOut(Master.Use.ItemBankName(2, weapon_temp, 3), 1, (obj_weaponhandD[weapon_ind].transform.GetChild(0)).gameObject);
                    }
                }
            }
        }

        string item_temp = string.Empty;
        // Takes the first carried item whose item type is 1 and weapon type is 3. If none matches,
        // item_temp ends as empty.
        for (int i = 0; i < Master.Use.CCDH(num_mychar).carryitem.Count; i++)
        {
            item_temp = Master.Use.CCDH(num_mychar).carryitem[i];
            if (Master.Use.GID(item_temp).itemtype == 1 && Master.Use.GIDW(item_temp).type == 3) break;
            item_temp = string.Empty;
        }

        Master.Use.CCDH(num_mychar).weaponslot[num_quick] = item_temp;

        if (ok_equip)
        {
            StartCoroutineD("WeaponOutput_Co");
        }

        if (ok_reload)
        {
            StopCoroutineD("Reload_Co");
        }
    }
    public void QuickWeaponChange()
    {
        // A Delay action only toggles the sub-state. Any other action swaps slot 0 and slot 1. For
        // example, main "A" and sub "B" end as slot 0 "B" and slot 1 "A".
        StopCoroutineD("FastShot_Co");
        if (this_action == ActionState.Delay)
        {
            if (this_actionsub != ActionStateSub.ChangeWeapon)
            {
                this_actionsub = ActionStateSub.ChangeWeapon;
            }
            else
            {
                this_actionsub = ActionStateSub.ReadyWeapon;
            }
        }
        else
        {
            if (ok_reload)
            {
                StopCoroutineD("Reload_Co");
            }

            this_actionsub = ActionStateSub.ChangeWeapon;
            ok_weaponrof = false;
            string tempweapon_main = Master.Use.CCDH(num_mychar).weaponslot[0];
            string tempweapon_sub = Master.Use.CCDH(num_mychar).weaponslot[1];

            timing_output = 0;
            num_shoot = 0;

            bool ok_temp = ok_weapon;
            QuickWeaponIn(message(0, tempweapon_sub));
            // Puts back the flag that WeaponInput cleared inside the first QuickWeaponIn call.
            ok_weapon = ok_temp;
            QuickWeaponIn(message(1, tempweapon_main));

            string tempweapon = Master.Use.CCDH(num_mychar).weaponslot[0];
            // Reads slot 0 again after the swap, so the rate of fire and stance follow the weapon
            // that is now main.
            timing_rof = Master.Use.GIDW(tempweapon).rof * 0.75f;

            if (Master.Use.GIDW(tempweapon).type == 1 || Master.Use.GIDW(tempweapon).type == 3 || Master.Use.GIDW(tempweapon).type == 4)
            {
                if (this_action == ActionState.Gun)
                {
                    this_action = ActionState.Melee;
                }
            }
            else if (Master.Use.GIDW(tempweapon).type == 2)
            {
                if (this_action == ActionState.Melee)
                {
                    this_action = ActionState.Gun;
                    ani_this.SetInteger("MovingState", 0);
                }
            }
        }
    }
    /// <summary>
    /// Draws the slot 0 weapon. It stops the object, drop, dress-up and bomb coroutines, shows the
    /// hand slot for types 1 and 2, and sets the animator weapon integers.
    /// </summary>
    public void WeaponOutput()
    {
        ok_weapon = true;
        ok_weaponrof = true;

        StopCoroutineD("ActiveObj_Co");
        StopCoroutineD("DropObj_Co");
        StopCoroutineD("DressUp_Co");
        StopCoroutineD("BombInstall_Co");

        timing_input = 0;

        string item_ind = Master.Use.CCDH(num_mychar).weaponslot[0];

        if (Master.Use.GIDW(item_ind).type == 1 || Master.Use.GIDW(item_ind).type == 2)
        {
            int weapon_ind = Master.Use.GIDW(item_ind).type * 100 + Master.Use.GIDW(item_ind).lowtype;
            obj_weaponhandD[weapon_ind].SetActive(true);

            // Lowtype 9 plays its spin animation only while maginammo is not 0, and stops it
            // otherwise.
            if (Master.Use.GIDW(item_ind).lowtype == 9)
            {
                if (Master.Use.GIDW(item_ind).maginammo != 0)
                {
                    obj_weaponhandD[weapon_ind].transform.Find("Hand_Weapon_27/SA_Wep_Minigun").GetComponent<Animation>().Play();
                }
                else
                {
                    obj_weaponhandD[weapon_ind].transform.Find("Hand_Weapon_27/SA_Wep_Minigun").GetComponent<Animation>().Stop();
                }
            }

            if (Master.Use.GIDW(item_ind).type == 2)
            {
                if (Master.Use.GIDW(item_ind).gm.Contains(4))
                {
                    ok_laser = true;
                    line_laser.enabled = true;
                }

                num_weaponpos = weapon_ind;
            }
        }

        timing_rof = Master.Use.GIDW(item_ind).rof * 0.75f;

        ani_this.SetInteger("WeaponType_i", Master.Use.GIDW(item_ind).type);
        ani_this.SetInteger("WeaponLowType_i", Master.Use.GIDW(item_ind).lowtype);
        // Clears any pending Shoot_t, so a shot queued before the draw does not fire.
        ani_this.ResetTrigger("Shoot_t");

        this_actionsub = ActionStateSub.ReadyWeapon;

        if (ok_reload)
        {
            StopCoroutineD("Reload_Co");
        }
    }
    /// <summary>
    /// Sets both animator weapon integers to 0 even when there is no character data. The hand slot
    /// is hidden only when CCD is not null and slot 0 holds an id.
    /// </summary>
    public void WeaponInput()
    {
        StopCoroutineD("FastShot_Co");
        ok_weapon = false;

        ani_this.SetInteger("WeaponType_i", 0);
        ani_this.SetInteger("WeaponLowType_i", 0);
        ani_this.ResetTrigger("Shoot_t");

        if (Master.Use.CCD(num_mychar) != null)
        {
            string item_ind = Master.Use.CCDH(num_mychar).weaponslot[0];

            if (item_ind != string.Empty)
            {
                if (Master.Use.GIDW(item_ind).type == 1 || Master.Use.GIDW(item_ind).type == 2)
                {
                    int weapon_ind = Master.Use.GIDW(item_ind).type * 100 + Master.Use.GIDW(item_ind).lowtype;
                    obj_weaponhandD[weapon_ind].SetActive(false);
                }

                if (ok_laser)
                {
                    ok_laser = false;
                    line_laser.enabled = false;
                }
            }

            if (ok_reload)
            {
                StopCoroutineD("Reload_Co");
            }
        }
    }
    /// <summary>
    /// obj[0] is the quick slot index and obj[1] the item id stored in it.
    /// </summary>
    public void QuickUseIn(object[] obj)
    {
        int quick_ind = (int)obj[0];
        string item_ind = (string)obj[1];

        Master.Use.CCDH(num_mychar).quickslot[quick_ind] = item_ind;
    }
    /// <summary>
    /// Empties the quick slot by setting it to string.Empty.
    /// </summary>
    public void QuickUseOut(int num_quick)
    {
        Master.Use.CCDH(num_mychar).quickslot[num_quick] = string.Empty;
    }
}
