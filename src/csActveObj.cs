/*
 * Runs a box object placed in the world and bound to an item number. Awake gathers the renderers
 * and base material names used for outline swaps. SetActiveObjNum then reads type and lowtype
 * through Master.Use.GIDA, ages the box's stored items for some types, finds the child objects to
 * toggle, and resets and activates it. Update checks the player's distance about every 0.5 s,
 * activating the box within 40 units, deactivating it beyond that, and outlining it within 3.2
 * units. While the box is active, per-type checks keep its empty or full look, particles, light
 * and icon current. ReturnBank removes the outline and hands the object to csBank, and Awake must
 * run before binding because binding uses the cached collider and particle system.
 */
using System.Collections.Generic;
using UnityEngine;

public class csActveObj : MonoBehaviour
{
    // GIDA().type of the boxes that NPCs use: 150 item storage, 153 drop object, 155 item view
    public enum Type { ITEMSAVE = 150, DROPOBJ = 153, ITEMVIEW = 155 };

    [HideInInspector]
    public string num_myitem = string.Empty;

    /// <summary>
    /// Two slots. For type 150 with one of the listed lowtypes, and for type 153, [0] is the
    /// "Empty" child and [1] is the "NonEmpty" child. For type 157 only [0] is set, to "Obj". Every
    /// other type leaves both slots null, so the code touches them only inside those same type
    /// checks.
    /// </summary>
    private GameObject[] obj_active = new GameObject[2];

    /// <summary>
    /// True from ActiveObj until DeActive. Update's per-type work runs only while it is true. When
    /// Update clears it for an emptied box that is still in range, the next distance check calls
    /// ActiveObj again.
    /// </summary>
    private bool ok_active = false;
    /// <summary>
    /// Name returned by Master.Use.ItemBankName(2, number, 4); ReturnBank passes it to
    /// csBank.BankInOut.
    /// </summary>
    private string name_bank = string.Empty;
    private float dis_player = 0;
    /// <summary>
    /// Collects deltaTime so the distance check runs about every 0.5 s instead of every frame.
    /// </summary>
    private float timing_player = 0.0f;

    private GameObject obj_this;
    private Transform tr_this;
    /// <summary>
    /// Position cached at the end of SetActiveObjNum. Distances are measured to this cached value,
    /// so moving the transform later does not change the range checks.
    /// </summary>
    private Vector3 vec_this;

    /// <summary>
    /// 0.1 s throttle for the per-type branches in Update; each object takes only one branch, so
    /// the branches never compete for it.
    /// </summary>
    private float timing = 0.0f;

    /// <summary>
    /// Copied from GIDA at binding. type selects the branch in every switch, and lowtype refines
    /// type 150.
    /// </summary>
    int type;
    int lowtype;

    GameObject obj_icon;
    Animation ani_icon;
    Light light_point;
    ParticleSystem emit;

    /// <summary>
    /// ren_list, name_list and nameout_list are parallel lists: index i pairs a renderer with its
    /// base material name and with that name plus "_Outline". SetOutline depends on the three
    /// staying the same length and order.
    /// </summary>
    List<Renderer> ren_list = new List<Renderer>();
    List<string> name_list = new List<string>();
    List<string> nameout_list = new List<string>();

    /// <summary>
    /// Skinned renderers found under the "Normal_24" child; these get an outline by shader
    /// properties instead of a material swap.
    /// </summary>
    List<Renderer> ren_list_char = new List<Renderer>();

    BoxCollider this_boxcol;

    /// <summary>
    /// Whether the proximity outline is currently on, so SetOutline runs only when the state
    /// changes; SetActiveObjNum resets it to false.
    /// </summary>
    bool ok_color = false;
    bool ok_char = false;

    void Awake()
    {
        // Unity calls Awake before Update and before any binding call, so every cached reference
        // below is ready when the other methods use it.
        obj_this = gameObject;
        tr_this = obj_this.transform;

        this_boxcol = obj_this.GetComponent<BoxCollider>();

        // Requires an "Item_Eff" child with a ParticleSystem on every object that uses this
        // script. DeActive stops emit for every type, so a missing child fails there.
        emit = tr_this.Find("Item_Eff").GetComponent<ParticleSystem>();

        string name_temp = string.Empty;

        // Only direct children are checked by name; for each child that qualifies, the renderers
        // in its whole subtree are collected.
        for(int i = 0; i < tr_this.childCount; i++)
        {
            // Effect, light, icon, front and character children are left out of the material-swap
            // set; "Normal_24" is handled by the branch below.
            if (tr_this.GetChild(i).name != "Front" && tr_this.GetChild(i).name != "Item_Eff" && tr_this.GetChild(i).name != "Point" && tr_this.GetChild(i).name != "Icon_Ani" && tr_this.GetChild(i).name != "Normal_24")
            {
                Renderer[] renderer_temp = tr_this.GetChild(i).GetComponentsInChildren<Renderer>();

                for(int j = 0; j < renderer_temp.Length; j++)
                {
                    ren_list.Add(renderer_temp[j]);

                    // Reading .material gives the renderer its own instance, whose name ends in "
                    // (Instance)". Stripping that suffix yields the csBank.Mat_Bank key, so "Crate
                    // (Instance)" becomes "Crate" and "Crate_Outline". Only the first material's
                    // name is recorded, and SetOutline fills every slot with it.
                    name_temp = renderer_temp[j].material.name.Replace(" (Instance)", "");
                    name_list.Add(name_temp);

                    nameout_list.Add(name_temp + "_Outline");
                }
            }
            else if (tr_this.GetChild(i).name == "Normal_24")
            {
                ok_char = true;

                // Only SkinnedMeshRenderers are collected here; the typed array is stored as
                // Renderer through array covariance.
                Renderer[] renderer_char = tr_this.GetChild(i).GetComponentsInChildren<SkinnedMeshRenderer>();

                for(int j = 0; j < renderer_char.Length; j++)
                {
                    ren_list_char.Add(renderer_char[j]);
                }
            }
        }
    }

    /// <summary>
    /// Binds the object to an item number and must follow Awake. Until it runs, type is 0, so
    /// Update only toggles the collider through ActiveObj. It ends with DeActive and then
    /// ActiveObj, so the box starts active whatever the distance; the next distance check
    /// deactivates it if it is beyond 40 units.
    /// </summary>
    void SetActiveObjNum(string num_temp)
    {
        name_bank = Master.Use.ItemBankName(2, num_temp, 4);
        num_myitem = num_temp;

        type = Master.Use.GIDA(num_myitem).type;
        lowtype = Master.Use.GIDA(num_myitem).lowtype;

        switch (type)
        {
            case 150:
                // A stored time of 0 skips the catch-up, the time stamp and BoxArrayItem entirely,
                // so that time stays 0.
                if(Master.Use.GIDA(num_myitem).time != 0)
                {
                    // Elapsed time is clamped at 0 and turned into steps of 600, capped at 10. For
                    // example, totaltime 4000 with time 1000 gives 3000 / 600 = 5 steps, and an
                    // elapsed 7000 gives 11, which is capped to 10.
                    int time_temp = (Master.Use.GetBI().totaltime - Master.Use.GIDA(num_myitem).time);
                    if (time_temp < 0)
                        time_temp = 0;

                    int ret_time = time_temp / 600;

                    if (ret_time >= 10)
                        ret_time = 10;

                    if(ret_time > 0)
                    {
                        for(int i = 0; i < ret_time; i++)
                        {
                            int ran_time = 0;

                            // The first step can only remove: the integer Range(0, 3) gives 0 to
                            // 2, so there is a 1 in 3 chance, and only if the box holds something.
                            if (i == 0)
                            {
                                ran_time = Random.Range(0, 3);

                                if(ran_time == 0 && Master.Use.GIDA(num_myitem).carryitem.Count > 0)
                                {
                                    // The integer Random.Range excludes its maximum, so the index
                                    // always falls within carryitem.
                                    string num_temp_2 = Master.Use.GIDA(num_myitem).carryitem[Random.Range(0, Master.Use.GIDA(num_myitem).carryitem.Count)];

                                    // itemtype 1 or 3 removes the whole entry and calls GIDR on
                                    // it. itemtype 2 subtracts between 1 and the full amount, and
                                    // the +1 makes the full amount possible; with amount 5, a roll
                                    // of 5 empties the stack and removes it. Other itemtypes
                                    // change nothing.
                                    switch (Master.Use.GID(num_temp_2).itemtype)
                                    {
                                        case 1:
                                            Master.Use.GIDA(num_myitem).carryitem.Remove(num_temp_2);
                                            Master.Use.GIDR(num_temp_2);
                                            break;
                                        case 2:
                                            int amount_temp = Random.Range(1, Master.Use.GIDU(num_temp_2).amount + 1);

                                            Master.Use.GIDU(num_temp_2).amount -= amount_temp;

                                            if(Master.Use.GIDU(num_temp_2).amount <= 0)
                                            {
                                                Master.Use.GIDA(num_myitem).carryitem.Remove(num_temp_2);
                                                Master.Use.GIDR(num_temp_2);
                                            }
                                            break;
                                        case 3:
                                            Master.Use.GIDA(num_myitem).carryitem.Remove(num_temp_2);
                                            Master.Use.GIDR(num_temp_2);
                                            break;
                                    }
                                }
                            }
                            else
                            {
                                // Later steps roll 0 to 3: 0 removes an item and continues without
                                // adding, 1 or 2 fall through to an add attempt, and 3 reaches
                                // default and skips. That gives a 1/4 removal, 1/2 add and 1/4
                                // idle chance per step.
                                ran_time = Random.Range(0, 4);

                                switch (ran_time)
                                {
                                    case 0:
                                        if (Master.Use.GIDA(num_myitem).carryitem.Count > 0)
                                        {
                                            string num_temp_2 = Master.Use.GIDA(num_myitem).carryitem[Random.Range(0, Master.Use.GIDA(num_myitem).carryitem.Count)];

                                            switch (Master.Use.GID(num_temp_2).itemtype)
                                            {
                                                case 1:
                                                    Master.Use.GIDA(num_myitem).carryitem.Remove(num_temp_2);
                                                    Master.Use.GIDR(num_temp_2);
                                                    break;
                                                case 2:
                                                    int amount_temp = Random.Range(1, Master.Use.GIDU(num_temp_2).amount + 1);

                                                    Master.Use.GIDU(num_temp_2).amount -= amount_temp;

                                                    if (Master.Use.GIDU(num_temp_2).amount <= 0)
                                                    {
                                                        Master.Use.GIDA(num_myitem).carryitem.Remove(num_temp_2);
                                                        Master.Use.GIDR(num_temp_2);
                                                    }
                                                    break;
                                                case 3:
                                                    Master.Use.GIDA(num_myitem).carryitem.Remove(num_temp_2);
                                                    Master.Use.GIDR(num_temp_2);
                                                    break;
                                            }
                                        }
                                        continue;
                                    case 1:
                                        break;
                                    case 2:
                                        break;
                                    default:
                                        continue;
                                }

                                // Adds a generated item only while the box holds fewer entries
                                // than its size.
                                if (Master.Use.GIDA(num_myitem).size > Master.Use.GIDA(num_myitem).carryitem.Count)
                                {
                                    Master.GameData.AddItemGen(num_myitem);
                                }
                            }
                        }
                    }

                    // Stamps the current time so the next binding ages only the new interval;
                    // BoxArrayItem then runs on the updated box.
                    Master.Use.GIDA(num_myitem).time = Master.Use.GetBI().totaltime;

                    Master.GameData.BoxArrayItem(num_myitem);
                }
                // Only these lowtypes have Empty and NonEmpty children. The same list appears in
                // ActiveObj and Update and must match there, or obj_active is used while null.
                if (lowtype == 1 || lowtype == 2 || lowtype == 3 || lowtype == 4 || lowtype == 8 || lowtype == 16 || lowtype == 17 || lowtype == 18 || lowtype == 22)
                {
                    obj_active[0] = tr_this.Find("Empty").gameObject;
                    obj_active[1] = tr_this.Find("NonEmpty").gameObject;
                }
                break;
            // Type 153 always needs both "Empty" and "NonEmpty" children.
            case 153:
                obj_active[0] = tr_this.Find("Empty").gameObject;
                obj_active[1] = tr_this.Find("NonEmpty").gameObject;
                break;
            // Type 156 ages its items exactly as type 150 does, but it looks up no children;
            // ActiveObj only stops its particles.
            case 156:
                if (Master.Use.GIDA(num_myitem).time != 0)
                {
                    int time_temp = (Master.Use.GetBI().totaltime - Master.Use.GIDA(num_myitem).time);
                    if (time_temp < 0)
                        time_temp = 0;

                    int ret_time = time_temp / 600;

                    if (ret_time >= 10)
                        ret_time = 10;

                    if (ret_time > 0)
                    {
                        for (int i = 0; i < ret_time; i++)
                        {
                            int ran_time = 0;

                            if (i == 0)
                            {
                                ran_time = Random.Range(0, 3);

                                if (ran_time == 0 && Master.Use.GIDA(num_myitem).carryitem.Count > 0)
                                {
                                    string num_temp_2 = Master.Use.GIDA(num_myitem).carryitem[Random.Range(0, Master.Use.GIDA(num_myitem).carryitem.Count)];

                                    switch (Master.Use.GID(num_temp_2).itemtype)
                                    {
                                        case 1:
                                            Master.Use.GIDA(num_myitem).carryitem.Remove(num_temp_2);
                                            Master.Use.GIDR(num_temp_2);
                                            break;
                                        case 2:
                                            int amount_temp = Random.Range(1, Master.Use.GIDU(num_temp_2).amount + 1);

                                            Master.Use.GIDU(num_temp_2).amount -= amount_temp;

                                            if (Master.Use.GIDU(num_temp_2).amount <= 0)
                                            {
                                                Master.Use.GIDA(num_myitem).carryitem.Remove(num_temp_2);
                                                Master.Use.GIDR(num_temp_2);
                                            }
                                            break;
                                        case 3:
                                            Master.Use.GIDA(num_myitem).carryitem.Remove(num_temp_2);
                                            Master.Use.GIDR(num_temp_2);
                                            break;
                                    }
                                }
                            }
                            else
                            {
                                ran_time = Random.Range(0, 4);

                                switch (ran_time)
                                {
                                    case 0:
                                        if (Master.Use.GIDA(num_myitem).carryitem.Count > 0)
                                        {
                                            string num_temp_2 = Master.Use.GIDA(num_myitem).carryitem[Random.Range(0, Master.Use.GIDA(num_myitem).carryitem.Count)];

                                            switch (Master.Use.GID(num_temp_2).itemtype)
                                            {
                                                case 1:
                                                    Master.Use.GIDA(num_myitem).carryitem.Remove(num_temp_2);
                                                    Master.Use.GIDR(num_temp_2);
                                                    break;
                                                case 2:
                                                    int amount_temp = Random.Range(1, Master.Use.GIDU(num_temp_2).amount + 1);

                                                    Master.Use.GIDU(num_temp_2).amount -= amount_temp;

                                                    if (Master.Use.GIDU(num_temp_2).amount <= 0)
                                                    {
                                                        Master.Use.GIDA(num_myitem).carryitem.Remove(num_temp_2);
                                                        Master.Use.GIDR(num_temp_2);
                                                    }
                                                    break;
                                                case 3:
                                                    Master.Use.GIDA(num_myitem).carryitem.Remove(num_temp_2);
                                                    Master.Use.GIDR(num_temp_2);
                                                    break;
                                            }
                                        }
                                        continue;
                                    case 1:
                                        break;
                                    case 2:
                                        break;
                                    default:
                                        continue;
                                }

                                if (Master.Use.GIDA(num_myitem).size > Master.Use.GIDA(num_myitem).carryitem.Count)
                                {
                                    Master.GameData.AddItemGen(num_myitem);
                                }
                            }
                        }
                    }

                    Master.Use.GIDA(num_myitem).time = Master.Use.GetBI().totaltime;

                    Master.GameData.BoxArrayItem(num_myitem);
                }
                break;
            case 154:
            case 155:
            case 157:
            case 158:
                // Types 154, 155, 157 and 158 need an "Icon_Ani" child with an Animation and a
                // "Point" child with a Light; type 157 also needs "Obj".
                ani_icon = tr_this.Find("Icon_Ani").GetComponent<Animation>();
                if (type == 157)
                {
                    obj_active[0] = tr_this.Find("Obj").gameObject;

                    // Type 157 starts its "Pointer_1" clip slowly; ActiveObj and Update switch it
                    // between 1.0 and 0.25 based on ok_ad.
                    ani_icon["Pointer_1"].speed = 0.25f;
                }

                light_point = tr_this.Find("Point").GetComponent<Light>();
                break;
            case 161:
                // Type 161 keeps only the icon object, which Update shows or hides.
                obj_icon = tr_this.Find("Icon_Ani").gameObject;
                break;
            case 162:
                {
                    light_point = tr_this.Find("Point").GetComponent<Light>();
                }
                break;
        }

        vec_this = tr_this.position;

        // DeActive switches lights, animation and particles off, and ActiveObj then sets them from
        // the current data. Neither call restores base materials, so an outline already on stays
        // until SetOutline(false) runs.
        DeActive();

        ActiveObj();

        ok_color = false;
    }

    /// <summary>
    /// Activates the object for the player: marks it active, re-enables the collider, then sets
    /// each type's visuals from current box data. SetActiveObjNum calls it, and so does Update when
    /// the player comes within 40 units.
    /// </summary>
    void ActiveObj()
    {
        ok_active = true;

        // The collider is enabled first; the empty cases for type 153 and for type 150 with
        // lowtype 20 or 22 switch it back off below.
        this_boxcol.enabled = true;

        switch (type)
        {
            case 150:
                if (lowtype == 1 || lowtype == 2 || lowtype == 3 || lowtype == 4 || lowtype == 8 || lowtype == 16 || lowtype == 17 || lowtype == 18 || lowtype == 22)
                {
                    if (Master.Use.GIDA(num_myitem).carryitem.Count > 0)
                    {
                        // The activeSelf checks skip SetActive calls when the child is already in
                        // the wanted state.
                        if (obj_active[0].activeSelf)
                            obj_active[0].SetActive(false);

                        if (!obj_active[1].activeSelf)
                            obj_active[1].SetActive(true);
                    }
                    else
                    {
                        if (!obj_active[0].activeSelf)
                            obj_active[0].SetActive(true);

                        if (obj_active[1].activeSelf)
                            obj_active[1].SetActive(false);
                    }
                }

                // Particles show whether the box holds anything.
                if (Master.Use.GIDA(num_myitem).carryitem.Count > 0)
                    emit.Play();
                else
                {
                    emit.Stop();

                    // An empty box with lowtype 20 or 22 can no longer be hit; lowtype 22 also
                    // belongs to the Empty/NonEmpty list above.
                    if (lowtype == 20 || lowtype == 22)
                        this_boxcol.enabled = false;
                }
                break;
            case 151:
                // Type 151 plays particles whenever active and looks up no children during
                // binding.
                emit.Play();
                break;
            case 153:
                if (Master.Use.GIDA(num_myitem).carryitem.Count > 0)
                {
                    if (obj_active[0].activeSelf)
                        obj_active[0].SetActive(false);

                    if (!obj_active[1].activeSelf)
                        obj_active[1].SetActive(true);
                }
                else
                {
                    if (!obj_active[0].activeSelf)
                        obj_active[0].SetActive(true);

                    if (obj_active[1].activeSelf)
                        obj_active[1].SetActive(false);

                    this_boxcol.enabled = false;
                }

                // Type 153 never shows particles while active.
                emit.Stop();
                break;
            case 156:
                emit.Stop();
                break;
            case 154:
            case 155:
            case 158:
                light_point.enabled = true;
                ani_icon.Play();
                break;
            case 157:
                if (Master.Use.GetAd().ok_ad == 1) //= 0이면 가능 1이면 불가능
                {
                    // With ok_ad at 1, "Obj" shows, the pointer plays at normal speed and the
                    // light turns on; with any other value all three go to their off or slow
                    // states.
                    obj_active[0].SetActive(true);

                    ani_icon["Pointer_1"].speed = 1.0f;

                    light_point.enabled = true;
                }
                else
                {
                    obj_active[0].SetActive(false);

                    ani_icon["Pointer_1"].speed = 0.25f;

                    light_point.enabled = false;
                }

                ani_icon.Play();
                break;
            case 162:
                {
                    // not_find becomes true when a GetSI() entry has the same num_box, and idx
                    // then holds the first such entry.
                    bool not_find = false;
                    int idx = 0;

                    for (int i = 0; i < Master.Use.GetSI().Count; i++)
                    {
                        if(num_myitem == Master.Use.GetSI()[i].num_box)
                        {
                            idx = i;
                            not_find = true;

                            break;
                        }
                    }

                    if(not_find)
                    {
                        // State 1 turns the light and particles on and state 3 turns them off.
                        // Other states, or no match, leave the light as DeActive left it.
                        if (Master.Use.GetSI()[idx].num_state == 1)
                        {
                            light_point.enabled = true;
                            emit.Play();
                        }
                        else if (Master.Use.GetSI()[idx].num_state == 3)
                        {
                            light_point.enabled = false;
                            emit.Stop();
                        }
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Marks the object inactive, turns off the icon animation and light for the types that have
    /// them, and stops particles for every type. The collider, obj_active children and outline
    /// materials keep their last state.
    /// </summary>
    void DeActive()
    {
        ok_active = false;

        switch (type)
        {
            case 154:
            case 155:
            case 157:
            case 158:
                ani_icon.Stop();

                light_point.enabled = false;
                break;
            case 162:
                light_point.enabled = false;
                break;
        }

        emit.Stop();
    }

    void Update()
    {
        // The distance and outline checks need a player object; the per-type work below still runs
        // without one.
        if(csManager.obj_player != null)
        {
            timing_player += Time.deltaTime;

            if(timing_player > 0.5f)
            {
                // The timer resets to 0 instead of subtracting 0.5, so each interval runs slightly
                // over half a second.
                timing_player = 0.0f;

                dis_player = Vector3.Distance(csManager.obj_player.transform.position, vec_this);

                if (dis_player < 40.0f)
                {
                    if (ok_active == false)
                        ActiveObj();
                }
                else
                {
                    if (ok_active == true)
                        DeActive();
                }

                // Proximity outlining applies only when GetBI().name is 1 and the object is
                // active. ok_color makes SetOutline run once on entering 3.2 units and once on
                // leaving.
                if(Master.Use.GetBI().name == 1)
                {
                    if(ok_active == true)
                    { 
                        if(dis_player < 3.2f)
                        {
                            if(ok_color == false)
                            {
                                ok_color = true;
                                SetOutline(true);
                            }
                        }
                        else
                        {
                            if(ok_color == true)
                            {
                                ok_color = false;
                                SetOutline(false);
                            }
                        }
                    }
                }
            }
        }

        if (ok_active)
        {
            switch (type)
            {
                case 150:
                    // Refreshes the Empty/NonEmpty children every 0.1 s, so items taken out
                    // elsewhere show up without a new activation.
                    if (lowtype == 1 || lowtype == 2 || lowtype == 3 || lowtype == 4 || lowtype == 8 || lowtype == 16 || lowtype == 17 || lowtype == 18 || lowtype == 22)
                    {
                        timing += Time.deltaTime;

                        if (timing >= 0.1f)
                        {
                            timing = 0.0f;

                            if (Master.Use.GIDA(num_myitem).carryitem.Count > 0)
                            {
                                if (obj_active[0].activeSelf)
                                    obj_active[0].SetActive(false);

                                if (!obj_active[1].activeSelf)
                                    obj_active[1].SetActive(true);
                            }
                            else
                            {
                                if (!obj_active[0].activeSelf)
                                    obj_active[0].SetActive(true);

                                if (obj_active[1].activeSelf)
                                    obj_active[1].SetActive(false);
                            }
                        }
                    }

                    // Checked every frame; isPlaying avoids restarting particles that are already
                    // running.
                    if (Master.Use.GIDA(num_myitem).carryitem.Count > 0)
                    {
                        if (!emit.isPlaying)
                            emit.Play();
                    }
                    else
                    {
                        if (emit.isPlaying)
                            emit.Stop();

                        // An emptied box with lowtype 20 or 22 shuts itself off: collider
                        // disabled, outline removed, and ok_active cleared so this branch stops
                        // running until ActiveObj runs again.
                        if (lowtype == 20 || lowtype == 22)
                        {
                            this_boxcol.enabled = false;

                            SetOutline(false);
                            ok_active = false;
                        }
                    }
                    break;
                case 153:
                    // Type 153 checks every frame without the 0.1 s throttle.
                    if (Master.Use.GIDA(num_myitem).carryitem.Count > 0)
                    {
                        if (obj_active[0].activeSelf)
                            obj_active[0].SetActive(false);

                        if (!obj_active[1].activeSelf)
                            obj_active[1].SetActive(true);
                    }
                    else
                    {
                        if (!obj_active[0].activeSelf)
                            obj_active[0].SetActive(true);

                        if (obj_active[1].activeSelf)
                            obj_active[1].SetActive(false);

                        // Once empty, the object shuts off the same way as the type 150 case
                        // above.
                        this_boxcol.enabled = false;

                        SetOutline(false);
                        ok_active = false;
                    }
                    break;
                case 157:
                    timing += Time.deltaTime;

                    if (timing >= 0.1f)
                    {
                        timing = 0.0f;

                        // The light and speed change only when "Obj" changes visibility, but
                        // ani_icon.Play is called on every 0.1 s tick.
                        if (Master.Use.GetAd().ok_ad == 1) //= 0이면 가능 1이면 불가능
                        {
                            if (!obj_active[0].activeSelf)
                            {
                                obj_active[0].SetActive(true);

                                ani_icon["Pointer_1"].speed = 1.0f;

                                light_point.enabled = true;
                            }
                        }
                        else
                        {
                            if (obj_active[0].activeSelf)
                            {
                                obj_active[0].SetActive(false);

                                ani_icon["Pointer_1"].speed = 0.25f;

                                light_point.enabled = false;
                            }
                        }

                        ani_icon.Play();
                    }
                    break;
                case 161:
                    // While GMI() contains the first key but not the second, the icon stays shown
                    // and the timer is not advanced.
                    if (Master.Use.GMI().ContainsKey("501028") && !Master.Use.GMI().ContainsKey("501029"))
                    {
                        if (!obj_icon.activeSelf)
                            obj_icon.SetActive(true);
                    }
                    else
                    {
                        timing += Time.deltaTime;

                        if (timing >= 0.1f)
                        {
                            timing = 0.0f;

                            // Otherwise the icon shows once 1600 or more has passed since the
                            // box's time. For example, totaltime 5000 with time 3500 gives 1500,
                            // so the icon is hidden; with time 3400 it gives 1600, so the icon is
                            // shown.
                            if (Master.Use.GetBI().totaltime - Master.Use.GIDA(num_myitem).time >= 1600)
                            {
                                if (!obj_icon.activeSelf)
                                    obj_icon.SetActive(true);
                            }
                            else
                            {
                                if (obj_icon.activeSelf)
                                    obj_icon.SetActive(false);
                            }
                        }
                    }
                    break;
                case 162:
                    {
                        timing += Time.deltaTime;

                        if (timing >= 0.1f)
                        {
                            timing = 0.0f;

                            // Repeats ActiveObj's GetSI() lookup every 0.1 s; unlike ActiveObj, no
                            // match here turns the light and particles off.
                            bool not_find = false;
                            int idx = 0;

                            for (int i = 0; i < Master.Use.GetSI().Count; i++)
                            {
                                if (num_myitem == Master.Use.GetSI()[i].num_box)
                                {
                                    idx = i;
                                    not_find = true;

                                    break;
                                }
                            }

                            if (not_find)
                            {
                                if (Master.Use.GetSI()[idx].num_state == 1)
                                {
                                    light_point.enabled = true;

                                    if(!emit.isPlaying)
                                        emit.Play();
                                }
                                else if (Master.Use.GetSI()[idx].num_state == 3)
                                {
                                    light_point.enabled = false;
                                    
                                    if (emit.isPlaying)
                                        emit.Stop();
                                }
                            }
                            else
                            {
                                light_point.enabled = false;

                                if (emit.isPlaying)
                                    emit.Stop();
                            }
                        }
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// true applies the outline and false restores base materials. For type 153, type 162 and type
    /// 150 with lowtype 20 or 22, turning the outline on is refused while carryitem is empty, but
    /// turning it off always goes ahead.
    /// </summary>
    public void SetOutline(bool ok_temp)
    {
        bool ok_temp2 = true;

        if(type == 153) //곡괭이
        {
            if (Master.Use.GIDA(num_myitem).carryitem.Count <= 0)
            {
                if (ok_temp)
                    ok_temp2 = false;
            }
        }
        else if(type == 150) //나무상자
        {
            if (lowtype == 20 || lowtype == 22) //가방 선반()
            {
                if (Master.Use.GIDA(num_myitem).carryitem.Count <= 0 && ok_temp == true)
                    ok_temp2 = false;
            }
        }
        else if(type == 162) //화살 발사 장치
        {
            if(Master.Use.GIDA(num_myitem).carryitem.Count <= 0)
            {
                if (ok_temp)
                    ok_temp2 = false;
            }
        }

        if (ok_temp2)
        {
            for (int i = 0; i < ren_list.Count; i++)
            {
                if (ok_temp)
                {
                    // A single-material renderer takes the bank material directly. A
                    // multi-material renderer gets a new array with every slot set to the same
                    // bank material, assigned through .materials because that getter returns a
                    // copy.
                    if (ren_list[i].materials.Length == 1)
                        ren_list[i].material = csBank.Mat_Bank[nameout_list[i]];
                    else
                    {
                        Material[] out_mat = new Material[ren_list[i].materials.Length];

                        for (int j = 0; j < ren_list[i].materials.Length; j++)
                        {
                            out_mat[j] = csBank.Mat_Bank[nameout_list[i]];
                        }

                        ren_list[i].materials = out_mat;
                    }

                }
                else
                {
                    // Restores the base material looked up by the stripped name recorded in Awake.
                    if (ren_list[i].materials.Length == 1)
                        ren_list[i].material = csBank.Mat_Bank[name_list[i]];
                    else
                    {
                        Material[] out_mat = new Material[ren_list[i].materials.Length];

                        for (int j = 0; j < ren_list[i].materials.Length; j++)
                        {
                            out_mat[j] = csBank.Mat_Bank[name_list[i]];
                        }

                        ren_list[i].materials = out_mat;
                    }

                }
            }

            // Character renderers are handled on their own, since their count need not match
            // ren_list.
            if (ok_char)
            {
                for (int k = 0; k < ren_list_char.Count; k++)
                {
                    for (int j = 0; j < ren_list_char[k].materials.Length; j++)
                    {
                        if (ok_temp)
                        {
                            // Outlining character materials sets the "_Outline" width to 0.06 with
                            // a white "_OutColor"; removal sets the width to 0 and the colour to
                            // red.
                            ren_list_char[k].materials[j].SetFloat("_Outline", 0.06f);
                            ren_list_char[k].materials[j].SetColor("_OutColor", new Color(1, 1, 1, 1));
                        }
                        else
                        {
                            ren_list_char[k].materials[j].SetFloat("_Outline", 0.0f);
                            ren_list_char[k].materials[j].SetColor("_OutColor", new Color(1, 0, 0, 1));
                        }
                    }
                }
            }
        }
    }

    void ChoiceActive()
    {

    }

    void Active(GameObject obj_temp)
    {
        // SendMessage calls "GetActiveObj" with the item number on the target; by default Unity
        // logs an error if no component on the target has that method.
        obj_temp.SendMessage("GetActiveObj", num_myitem);
    }

    void DeActiveTarget()
    {
        
    }

    void CloseActive()
    {
        
    }

    void ReturnBank()
    {
        // The outline is removed only while GID still returns an entry for the number, so the
        // object is banked with its base materials; the hand-back to csBank happens either way.
        if(Master.Use.GID(num_myitem) != null)
            SetOutline(false);

        csBank.BankInOut(name_bank, 1, obj_this);
    }
}
