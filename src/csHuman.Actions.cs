/*
 * Runs the human character's timed actions: changing costume, sitting or cowering and getting back
 * up, using items, placing bombs and signals, unloading a gun, and working on or picking up world
 * objects. The coroutines share the `this_action`, `this_actionnext` and `this_actionbefore`
 * state, the `MovingState` integer on the `ani_this` Animator, and a progress bar whose x scale
 * rises from 0 to 1 over a fixed time. `ActiveUse` is the entry point for items. It plays feedback
 * first, then applies effects by item type, then decrements the stack and removes the item at
 * zero. Bombs and signals are handed to `BombInstall_Co` and `SignalInstall` through `num_bomb`.
 * Each time an achievement call returns true, character "1" gets `StateChange(1, 0)` and
 * `SetCostume`.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Master;

public partial class csHuman : AIPath
{
    /// <summary>
    /// Swaps the character model for the costume in `num_dressnext` over three seconds. It returns
    /// the current "CharacterObj" child to the bank and fetches a new model under the same bank
    /// name, with the costume switched and applied in between. It then fetches the Animator again
    /// and rebuilds the weapon and item state. Because the swap comes after the timed loop,
    /// stopping this coroutine early (as `FearDownUp` and `GunUnLoad` do) leaves the old model in
    /// place.
    /// </summary>
    IEnumerator DressUp_Co()
    {
        csManager.obj_this.SendMessage("ActiveAudio", message("CostumeChange", tr_this, false, true));
        if (ok_weapon == true) { 
        WeaponInput();
        }
        // `this_actionnext` and `this_actionbefore` are reset to Idle, so no queued action carries
        // over past the costume change.
        this_action = ActionState.Dress;
        this_actionnext = ActionState.Idle;
        this_actionbefore = ActionState.Idle;
        obj_activesub.SetActive(true);
        // The bar starts empty. Only its x scale changes; the y of 0.15 and the z of 1 stay fixed.
        obj_activestate.transform.localScale = new Vector3(0f, 0.15f, 1f);
        yield return null;
        ani_this.SetInteger("MovingState", 8);
        // Worked example: after 1.5 s of frames the bar x is 1.5 / 3 = 0.5. The do-while always
        // draws at least one frame. Time is added after each yield, so the last drawn value is
        // just below 1 before the loop exits.
        float time_last = 3f;
        float time_this = 0f;
        do
        {
            obj_activestate.transform.localScale = new Vector3(time_this / time_last, 0.15f, 1f);
            yield return null; 
            time_this += Time.deltaTime;
        } while (time_this < time_last);
        obj_activesub.SetActive(false);
        if (Use.SetAchievement(405, 4, 0))
        {
            Use.CCDH("1").StateChange(1, 0);
            Use.CCDH("1").SetCostume(Use.CCDH("1").usecostume);
        }
        GameObject obj_save = tr_this.Find("CharacterObj").gameObject;
        csBank.BankInOut(Use.ItemBankName(1, num_mychar, 0), 1, obj_save);
        Use.CCDH("1").usecostume = num_dressnext;
        Use.CCDH("1").StateChange(1, 0);
        Use.CCDH("1").SetCostume(Use.CCDH("1").usecostume);
        GameObject obj_temp = csBank.BankInOut(Use.ItemBankName(1, num_mychar, 0), 2);
        obj_temp.transform.SetParent(tr_this);
        obj_temp.transform.localPosition = Vector3.zero;
        obj_temp.transform.localScale = new Vector3(1f, 1f, 1f);
        obj_temp.transform.localEulerAngles = Vector3.zero;
        obj_temp.name = "CharacterObj";
        obj_temp.SetActive(true);

        // The Animator is looked up again because the old one belonged to the model just returned.
        // Without this, later `MovingState` and trigger calls would drive the pooled object.
        ani_this = tr_this.Find("CharacterObj").GetChild(0).GetComponent<Animator>();
        obj_audiotemp = null;
        this_action = ActionState.Idle;
        Reset();
        // Reads the weapon in slot 0. Type 1 looks for a "Trail" child and type 2 for a "Fire"
        // child. Any other type leaves `num_weaponhas` empty and skips the hand cleanup.
        string num_me = Use.CCDH(num_mychar).weaponslot[0];
        string num_weaponhas = string.Empty;
        switch (Use.GIDW(num_me).type)
        {
            case 1: num_weaponhas = "Trail"; break;
            case 2: num_weaponhas = "Fire"; break;
        }
        if (num_weaponhas != string.Empty)
        {
            // The hand holder key is type × 100 + lowtype. For example, type 2 with lowtype 3
            // gives key 203 in `obj_weaponhandD`.
            int num_wKey = (Use.GIDW(num_me).type * 100) + Use.GIDW(num_me).lowtype;
            // Only when the holder has two or more children, exactly one child is returned to the
            // bank. If child 0 carries the expected name, child 1 goes; otherwise child 0 goes.
            // For example, [Trail, Sword] and [Sword, Trail] both return Sword.
            if (obj_weaponhandD[num_wKey].transform.childCount > 1)
            {
                if (obj_weaponhandD[num_wKey].transform.GetChild(0).name == num_weaponhas)
                {
                   csBank.BankInOut(Use.ItemBankName(2, num_me, 3), 1, obj_weaponhandD[num_wKey].transform.GetChild(1).gameObject);
                }
                else
                {
                   csBank.BankInOut(Use.ItemBankName(2, num_me, 3), 1, obj_weaponhandD[num_wKey].transform.GetChild(0).gameObject);
                }
            }
        }
        // Rebuilds the weapon, sends "ItemMax" to this object, then re-sorts the inventory through
        // `ArrayItem`.
        WeaponGen();
        obj_this.SendMessage("ItemMax");
        ItemArray();
    }
    /// <summary>
    /// Holsters the weapon and holds NoAction for 0.5 s while `MovingState` 4 plays, then settles
    /// into Sit. During NoAction, `ActiveUse` and `FearDownUp` ignore calls.
    /// </summary>
    IEnumerator SitDown_Co()
    {
        WeaponInput();
        this_action = ActionState.NoAction;
        this_actionnext = ActionState.Idle;
        this_actionbefore = ActionState.Idle;
        ani_this.SetInteger("MovingState", 4);
        yield return new WaitForSeconds(0.5f);
        this_action = ActionState.Sit;
    }
    /// <summary>
    /// Holds Delay for 0.5 s with `MovingState` 0, then resumes `this_actionnext` and clears it
    /// back to Idle. A queued ChangeWeapon sub-action takes priority over a pending reload. If the
    /// resumed action is Melee or Gun and no weapon is out, the weapon is drawn.
    /// </summary>
    IEnumerator SitUp_Co()
    {
        this_action = ActionState.Delay;
        ani_this.SetInteger("MovingState", 0);
        yield return new WaitForSeconds(0.5f);
        this_action = this_actionnext;
        this_actionnext = ActionState.Idle;
        if (this_actionsub == ActionStateSub.ChangeWeapon)
        {
            QuickWeaponChange();
        }
        else if (ok_reloading == true) { GunReload(); }
        if (this_action == ActionState.Melee)
        {
            if (ok_weapon == false)
            {
                WeaponOutput();
            }
        }
        else if (this_action == ActionState.Gun)
        {
            if (ok_weapon == false)
            {
                WeaponOutput();
            }
        }
    }
    /// <summary>
    /// Acts as a toggle. It does nothing while a Delay or NoAction transition is running. Outside
    /// Sit, it stops the listed action coroutines by name and cowers. In Sit, reached by either
    /// `SitDown_Co` or `FearDown_Co`, it starts `FearUp_Co`.
    /// </summary>
    public void FearDownUp()
    {
        if (this_action != ActionState.Delay && this_action != ActionState.NoAction)
        {
            if (this_action != ActionState.Sit)
            {
                // Stopping these cancels any unfinished action. For a bomb or costume change,
                // their effects (consuming the item, swapping the model) come after the timed
                // loop, so those effects do not happen.
                StopCoroutineD("WeaponOutput_Co");
                StopCoroutineD("MeleeAttack_Co");
                StopCoroutineD("Reload_Co");
                StopCoroutineD("ActiveObj_Co");
                StopCoroutineD("DropObj_Co");
                StopCoroutineD("DressUp_Co");
                StopCoroutineD("BombInstall_Co");
                StartCoroutineD("FearDown_Co");
            }
            else
            {
                StartCoroutineD("FearUp_Co");
            }
        }
    }
    /// <summary>
    /// Same sequence as `SitDown_Co`, but with `MovingState` 5.
    /// </summary>
    IEnumerator FearDown_Co()
    {
        WeaponInput();
        this_action = ActionState.NoAction;
        this_actionnext = ActionState.Idle;
        this_actionbefore = ActionState.Idle;
        ani_this.SetInteger("MovingState", 5);
        yield return new WaitForSeconds(0.5f);
        this_action = ActionState.Sit;
    }
    /// <summary>
    /// Matches `SitUp_Co` except that `this_actionnext` is not reset to Idle after it is resumed.
    /// </summary>
    IEnumerator FearUp_Co()
    {
        this_action = ActionState.Delay;
        ani_this.SetInteger("MovingState", 0);
        yield return new WaitForSeconds(0.5f);
        this_action = this_actionnext;
        if (this_actionsub == ActionStateSub.ChangeWeapon)
        {
            QuickWeaponChange();
        }
        else if (ok_reloading == true) { GunReload(); }
        if (this_action == ActionState.Melee)
        {
            if (ok_weapon == false)
            {
                WeaponOutput();
            }
        }
        else if (this_action == ActionState.Gun)
        {
            if (ok_weapon == false)
            {
                WeaponOutput();
            }
        }
    }
    /// <summary>
    /// Ignored while Dead, NoAction or Delay. The feedback switch runs first. Item effects and
    /// reporting follow, grouped by type. Consumption runs last and only when `ItemCheckSimple`
    /// returns true.
    /// </summary>
    public void ActiveUse(string num_carry)
    {
        if (this_action != ActionState.Dead && this_action != ActionState.NoAction && this_action != ActionState.Delay)
        {
            // Types 102 and 105 play "Use" with Heal_t. Type 103 picks Drink, Eat_0 or Eat_1 by
            // index, and unlisted indexes play nothing. Each animation trigger fires only when no
            // weapon is drawn; the sound plays either way.
            switch (Use.GIDU(num_carry).type)
            {
                case 102:
                    csManager.obj_this.SendMessage("ActiveAudio", message("Use", tr_this, true, false));
                    if (ok_weapon == false)
                    {
                        ani_this.SetTrigger("Heal_t");
                    }
                    break;
                case 103:
                    switch (Use.GIDU(num_carry).index)
                    {
                        case 11:
                        case 12:
                        case 13:
                        case 14:
                        case 15:
                        case 42:
                        case 43:
                            csManager.obj_this.SendMessage("ActiveAudio", message("Drink", tr_this, true, false));
                            if (ok_weapon == false)
                            {
                                ani_this.SetTrigger("Drink_t");
                            }
                            break;
                        case 16:
                        case 17:
                        case 18:
                        case 19:
                        case 20:
                        case 21:
                        case 22:
                        case 23:
                        case 24:
                        case 25:
                        case 26:
                        case 27:
                        case 32:
                        case 44:
                        case 45:
                            csManager.obj_this.SendMessage("ActiveAudio", message("Eat_0", tr_this, true, false));
                            if (ok_weapon == false)
                            {
                                ani_this.SetTrigger("Eat_t");
                            }
                            break;
                        case 28:
                        case 29:
                        case 30:
                        case 31:
                        case 46:
                            csManager.obj_this.SendMessage("ActiveAudio", message("Eat_1", tr_this, true, false));
                            if (ok_weapon == false)
                            {
                                ani_this.SetTrigger("Eat_t");
                            }
                            break;
                    }
                    break;
                case 105:
                    csManager.obj_this.SendMessage("ActiveAudio", message("Use", tr_this, true, false));
                    if (ok_weapon == false)
                    {
                        ani_this.SetTrigger("Heal_t");
                    }
                    break;
            }
            switch (Use.GIDU(num_carry).type)
            {
                case 102:
                case 103:
                    {
                        // Before the item is applied, scans the character's buffs of type 201 with
                        // goodbad 2. Lowtype 2 stores its level in `num_pre`, with the last match
                        // winning. Lowtype 7 sets `ok_prevent`. Later steps compare against these
                        // to detect changes made by `UseItem`.
                        bool ok_prevent = false;
                        int num_pre = 0;
                        for (int i = 0; i < Use.CCDH(num_mychar).buff.Count; i++)
                        {
                            if (Use.CCDH(num_mychar).buff[i].type == 201 && Use.CCDH(num_mychar).buff[i].goodbad == 2)
                            {
                                if (Use.CCDH(num_mychar).buff[i].lowtype == 2) { num_pre = Use.CCDH(num_mychar).buff[i].level; }
                                else if (Use.CCDH(num_mychar).buff[i].lowtype == 7) { ok_prevent = true; }
                            }
                        }
                        // Type 102 items with lowtype 7 skip `UseItem` and everything in this
                        // block. They can still be consumed by the stack step after the switch.
                        bool ok_use = true;
                        if (Use.GIDU(num_carry).type == 102 && Use.GIDU(num_carry).lowtype == 7)
                        {
                            ok_use = false;
                        }
                        if (ok_use == true)
                        {
                            Use.CCDH(num_mychar).UseItem(num_carry);

                            // System text, prevention checks and experience apply only to
                            // character "1". The index achievements below run for any character
                            // whose item was used.
                            if (num_mychar == "1")
                            {
                                string tempA = string.Empty;
                                string tempB = string.Empty;

                                // If the lowtype-7 buff was absent before use but is present now,
                                // `ok_prevent` is set, achievement 402 is tried and message 529 is
                                // shown. The break stops after the first match.
                                if (ok_prevent == false)
                                {
                                    for (int i = 0; i < Use.CCDH(num_mychar).buff.Count; i++)
                                    {
                                        if (Use.CCDH(num_mychar).buff[i].type == 201 && Use.CCDH(num_mychar).buff[i].lowtype == 7 && Use.CCDH(num_mychar).buff[i].goodbad == 2)
                                        {
                                            ok_prevent = true;
                                            if (Use.SetAchievement(402, 7, 0))
                                            {
                                                Use.CCDH("1").StateChange(1, 0);
                                                Use.CCDH("1").SetCostume(Use.CCDH("1").usecostume);
                                            }
                                            csManager.obj_uiboss.SendMessage("ActiveSystemText", Use.GetLocal(516) + ":" + Use.GetLocal(529)); break;
                                        }
                                    }
                                }
                                // Each effect of type 15 clears `ok_prevent` and shows message
                                // 531. The message repeats once per matching effect.
                                if (ok_prevent == true)
                                {
                                    for (int i = 0; i < Use.GIDU(num_carry).effect.Count; i++)
                                    {
                                        if (Use.GIDU(num_carry).effect[i].type == 15)
                                        {
                                            ok_prevent = false; csManager.obj_uiboss.SendMessage("ActiveSystemText", Use.GetLocal(516) + ":" + Use.GetLocal(531));
                                        }
                                    }
                                }
                                // A lowtype-2 buff existed before use. Message 530 is shown if it
                                // is now gone or its level has dropped. For example, level 3
                                // before and 2 after shows the message; 3 after does not.
                                if (num_pre > 0)
                                {
                                    bool ok_temp = false;
                                    for (int i = 0; i < Use.CCDH(num_mychar).buff.Count; i++)
                                    {
                                        if (Use.CCDH(num_mychar).buff[i].type == 201 && Use.CCDH(num_mychar).buff[i].lowtype == 2 && Use.CCDH(num_mychar).buff[i].goodbad == 2)
                                        {
                                            ok_temp = true;
                                            if (num_pre > Use.CCDH(num_mychar).buff[i].level) { csManager.obj_uiboss.SendMessage("ActiveSystemText", Use.GetLocal(516) + ":" + Use.GetLocal(530)); }
                                            break;
                                        }
                                    }
                                    if (ok_temp == false)
                                    {
                                        csManager.obj_uiboss.SendMessage("ActiveSystemText", Use.GetLocal(516) + ":" + Use.GetLocal(530));
                                    }
                                }
                                tempA = string.Empty;
                                tempB = string.Empty;

                                // Effects whose buff data has goodbad 1 join `tempA`, unless
                                // prevention is active or the type is 14 or 15. All other effects
                                // join `tempB`. Localized names are joined with commas, so two
                                // names A and B give "A,B".
                                for (int i = 0; i < Use.GIDU(num_carry).effect.Count; i++)
                                {
                                    if (BaseData.BuffData[Use.GIDU(num_carry).effect[i].type].goodbad == 1)
                                    {
                                        if (ok_prevent == false && Use.GIDU(num_carry).effect[i].type != 14 && Use.GIDU(num_carry).effect[i].type != 15)
                                        {
                                            if (tempA == string.Empty) { tempA = Use.GetLocal(BaseData.BuffData[Use.GIDU(num_carry).effect[i].type].name); }
                                            else { tempA = tempA + "," + Use.GetLocal(BaseData.BuffData[Use.GIDU(num_carry).effect[i].type].name); }
                                        }
                                    }
                                    else
                                    {
                                        if (tempB == string.Empty) { tempB = Use.GetLocal(BaseData.BuffData[Use.GIDU(num_carry).effect[i].type].name); }
                                        else { tempB = tempB + "," + Use.GetLocal(BaseData.BuffData[Use.GIDU(num_carry).effect[i].type].name); }
                                    }
                                }
                                if (tempA != string.Empty)
                                {
                                    csManager.obj_uiboss.SendMessage("ActiveSystemText", Use.GetLocal(516) + ":" + tempA);
                                }
                                if (tempB != string.Empty)
                                {
                                    csManager.obj_uiboss.SendMessage("ActiveSystemText", Use.GetLocal(516) + ":" + tempB);
                                }

                                // Experience is scaled by `survivalexp`: up to 10 gives ×1, 11–25
                                // gives ×2, 26–40 gives ×3, and above 40 gives ×4. For example,
                                // item exp 5 at `survivalexp` 30 gives 15.
                                if (ok_prevent == false)
                                {
                                    int num_plus = 0;
                                    int num_survival = Use.CCDH("1").survivalexp;
                                    if (num_survival <= 10)
                                    {
                                        num_plus = Use.GIDU(num_carry).exp;
                                    }
                                    else if (num_survival <= 25)
                                    {
                                        num_plus = Use.GIDU(num_carry).exp * 2;
                                    }
                                    else if (num_survival <= 40)
                                    {
                                        num_plus = Use.GIDU(num_carry).exp * 3;
                                    }
                                    else
                                    {
                                        num_plus = Use.GIDU(num_carry).exp * 4;
                                    }
                                    GetExp(num_plus);
                                    // The gain is shown as text only when the tutorial flag is 1.
                                    if (Use.GetBI().tutorial == 1)
                                    {
                                        csManager.obj_uiboss.SendMessage("ActiveSystemText", Use.GetLocal(552) + "+" + num_plus.ToString());
                                    }
                                }
                            }
                            // Groups of item indexes map to sub-values 1 to 6 of achievement 404.
                            // Indexes not listed trigger no achievement.
                            switch (Use.GIDU(num_carry).index)
                            {
                                case 6:
                                case 7:
                                case 8:
                                case 9:
                                case 10:
                                case 33:
                                    if (Use.SetAchievement(404, 0, 1))
                                    {
                                        Use.CCDH("1").StateChange(1, 0);
                                        Use.CCDH("1").SetCostume(Use.CCDH("1").usecostume);
                                    }
                                    break;
                                case 11:
                                case 12:
                                case 13:
                                case 42:
                                    if (Use.SetAchievement(404, 0, 2))
                                    {
                                        Use.CCDH("1").StateChange(1, 0);
                                        Use.CCDH("1").SetCostume(Use.CCDH("1").usecostume);
                                    }
                                    break;
                                case 14:
                                case 15:
                                case 43:
                                    if (Use.SetAchievement(404, 0, 3))
                                    {
                                        Use.CCDH("1").StateChange(1, 0);
                                        Use.CCDH("1").SetCostume(Use.CCDH("1").usecostume);
                                    }
                                    break;
                                case 16:
                                case 17:
                                case 18:
                                case 44:
                                    if (Use.SetAchievement(404, 0, 4))
                                    {
                                        Use.CCDH("1").StateChange(1, 0);
                                        Use.CCDH("1").SetCostume(Use.CCDH("1").usecostume);
                                    }
                                    break;
                                case 19:
                                case 20:
                                case 21:
                                case 22:
                                case 23:
                                case 24:
                                case 25:
                                case 26:
                                case 27:
                                case 32:
                                case 45:
                                    if (Use.SetAchievement(404, 0, 5))
                                    {
                                        Use.CCDH("1").StateChange(1, 0);
                                        Use.CCDH("1").SetCostume(Use.CCDH("1").usecostume);
                                    }
                                    break;
                                case 28:
                                case 29:
                                case 30:
                                case 31:
                                case 46:
                                    if (Use.SetAchievement(404, 0, 6))
                                    {
                                        Use.CCDH("1").StateChange(1, 0);
                                        Use.CCDH("1").SetCostume(Use.CCDH("1").usecostume);
                                    }
                                    break;
                            }
                        }
                    }
                    break;
                // Before `FlashTimeCharge`, `FlashOnOff` is called if the flash is on. Experience
                // uses the same `survivalexp` scaling as food items, without the character "1"
                // check, followed by achievement 404 sub-value 7.
                case 105:
                    {
                        if (ok_flash == true) { FlashOnOff(); }
                        Use.GetPI().FlashTimeCharge();

                        int num_plus = 0;
                        int num_survival = Use.CCDH("1").survivalexp;
                        if (num_survival <= 10)
                        {
                            num_plus = Use.GIDU(num_carry).exp;
                        }
                        else if (num_survival <= 25)
                        {
                            num_plus = Use.GIDU(num_carry).exp * 2;
                        }
                        else if (num_survival <= 40)
                        {
                            num_plus = Use.GIDU(num_carry).exp * 3;
                        }
                        else
                        {
                            num_plus = Use.GIDU(num_carry).exp * 4;
                        }
                        GetExp(num_plus);
                        if (Use.GetBI().tutorial == 1)
                        {
                            csManager.obj_uiboss.SendMessage("ActiveSystemText", Use.GetLocal(552) + "+" + num_plus.ToString());
                        }
                        if (Use.SetAchievement(404, 0, 7))
                        {
                            Use.CCDH("1").StateChange(1, 0);
                            Use.CCDH("1").SetCostume(Use.CCDH("1").usecostume);
                        }
                    }
                    break;
                // Types 107 and 108 store the item ID in `num_bomb` and defer to their handlers.
                // These types are not in the consumption switch below, because those handlers
                // decrement the stack themselves.
                case 107:
                    num_bomb = num_carry;
                    StartCoroutineD("BombInstall_Co");
                    break;
                case 108:
                    num_bomb = num_carry;
                    SignalInstall();
                    break;
            }

            // Types 102, 103, 105 and 106 lose one from the stack. At zero or below, the item is
            // detached from the character and passed to `GIDR`. The inventory is re-sorted in
            // either case.
            if (Use.ItemCheckSimple(num_carry) == true)
            {
                switch (Use.GIDU(num_carry).type)
                {
                    case 102:
                    case 103:
                    case 105:
                    case 106:
                        Use.GIDU(num_carry).amount--;
                        if (Use.GIDU(num_carry).amount <= 0)
                        {
                            Use.CCDH(num_mychar).LeaveItem(num_carry);
                            Use.GIDR(num_carry);
                        }
                        Use.CCDH(num_mychar).ArrayItem();
                        break;
                }
            }
        }
    }
    /// <summary>
    /// Places a signal immediately. It grants the item's unscaled exp, tries achievement 405
    /// sub-value 9 and consumes one from the stack. It then takes a "Signal" object from the bank,
    /// places it at the character's position and rotation, parents it under the "Obj" child of the
    /// grandparent, and sends it "Active" with this object.
    /// </summary>
    void SignalInstall()
    {
        GetExp(Use.GIDU(num_bomb).exp);
        if (Use.GetBI().tutorial == 1)
        {
            csManager.obj_uiboss.SendMessage("ActiveSystemText", Use.GetLocal(552) + "+" + Use.GIDU(num_bomb).exp.ToString());
        }
        if (Use.SetAchievement(405, 9, 0))
        {
            Use.CCDH("1").StateChange(1, 0);
            Use.CCDH("1").SetCostume(Use.CCDH("1").usecostume);
        }
        Use.GIDU(num_bomb).amount--;
        if (Use.GIDU(num_bomb).amount <= 0)
        {
            Use.CCDH(num_mychar).LeaveItem(num_bomb);
            Use.GIDR(num_bomb);
        }
        Use.CCDH(num_mychar).ArrayItem();

        csManager.obj_this.SendMessage("ActiveAudio", message("DropItem_1", obj_this.transform, false, false));
        GameObject obj_temp = csBank.BankInOut("Signal", 2);
        obj_temp.transform.position = tr_this.position;
        obj_temp.transform.eulerAngles = tr_this.eulerAngles;
        obj_temp.transform.localScale = Vector3.one;
        obj_temp.transform.SetParent(tr_this.parent.parent.Find("Obj"));
        obj_temp.SetActive(true);
        obj_temp.SendMessage("Active", obj_this);
    }
    /// <summary>
    /// Runs a one-second bar with no early exit. Only after the bar does it report, grant unscaled
    /// exp, try achievement 405 sub-value 8, consume the stack and spawn a "SimpleBomb" the same
    /// way `SignalInstall` spawns a signal. Stopping it mid-bar therefore places and consumes
    /// nothing.
    /// </summary>
    IEnumerator BombInstall_Co()
    {
        this_action = ActionState.DropObj;
        if (ok_weapon == true)
        {
            WeaponInput();
        }
        ani_this.SetInteger("MovingState", 6);
        obj_activesub.SetActive(true);
        obj_activestate.transform.localScale = new Vector3(0f, 0.15f, 1f);
        float time_last = 1f;
        float time_this = 0f;
        do
        {
            obj_activestate.transform.localScale = new Vector3(time_this / time_last, 0.15f, 1f);
            yield return null;
            time_this += Time.deltaTime;
        } while (time_this < time_last);
        obj_activesub.SetActive(false);
        csManager.obj_uiboss.SendMessage("ActiveSystemText", Use.GetLocal(168) + ":" + Use.GetLocal(Use.GIDU(num_bomb).name));
        GetExp(Use.GIDU(num_bomb).exp);
        if (Use.GetBI().tutorial == 1)
        {
            csManager.obj_uiboss.SendMessage("ActiveSystemText", Use.GetLocal(552) + "+" + Use.GIDU(num_bomb).exp.ToString());
        }
        if (Use.SetAchievement(405, 8, 0))
        {
            Use.CCDH("1").StateChange(1, 0);
            Use.CCDH("1").SetCostume(Use.CCDH("1").usecostume);
        }
        Use.GIDU(num_bomb).amount--;
        if (Use.GIDU(num_bomb).amount <= 0)
        {
            Use.CCDH(num_mychar).LeaveItem(num_bomb);
            Use.GIDR(num_bomb);
        }
        Use.CCDH(num_mychar).ArrayItem();
        csManager.obj_this.SendMessage("ActiveAudio", message("DropItem_1", obj_this.transform, false, false));
        GameObject obj_temp = csBank.BankInOut("SimpleBomb", 2);
        obj_temp.transform.position = tr_this.position;
        obj_temp.transform.eulerAngles = tr_this.eulerAngles;
        obj_temp.transform.localScale = Vector3.one;
        obj_temp.transform.SetParent(tr_this.parent.parent.Find("Obj"));
        obj_temp.SetActive(true);
        obj_temp.SendMessage("Active", obj_this);
        ani_this.SetInteger("MovingState", 0);
        this_action = ActionState.Idle;
    }
    /// <summary>
    /// Stops the item and costume coroutines and empties the weapon's magazine. It then creates a
    /// new ammo item holding the removed count and gives it to the character. An empty magazine
    /// still creates an item with amount 0.
    /// </summary>
    public void GunUnLoad(string num_item)
    {
        StopCoroutineD("ActiveObj_Co");
        StopCoroutineD("DropObj_Co");
        StopCoroutineD("Reload_Co");
        StopCoroutineD("DressUp_Co");
        StopCoroutineD("BombInstall_Co");
        int num_amount = Use.GIDW(num_item).maginammo;
        Use.GIDW(num_item).maginammo = 0;
        int num_key = 0;
        // Reads keys 1 through Count and takes the first type-101 entry whose lowtype equals the
        // weapon's ammo value. If none matches, `num_key` stays 0 and is passed on.
        for (int i = 1; i <= BaseData.UseItemData.Count; i++)
        {
            if (BaseData.UseItemData[i].type == 101 && BaseData.UseItemData[i].lowtype == Use.GIDW(num_item).ammo)
            {
                num_key = i; break;
            }
        }
        string num_key2 = GameData.NewItem(2, v3s, v3s, num_key, num_amount);
        ItemGet(num_key2);
    }
    /// <summary>
    /// Plays a one-second interaction with `obj_target`. Both the animation height and the sound
    /// are picked before the bar starts. If the target disappears or its collider is disabled, the
    /// bar ends early and the player manager is told "CloseActiveObj" instead of the target
    /// receiving "Active".
    /// </summary>
    IEnumerator ActiveObj_Co()
    {
        int temp = 0;
        // Uses the `target` field's height. For example, 0.5 above the character selects
        // `MovingState` 6 and 1.2 above selects 7.
        if (target.y - tr_this.position.y < 1f) { temp = 6; }
        else { temp = 7; }
        obj_activesub.SetActive(true);

        obj_activestate.transform.localScale = new Vector3(0f, 0.15f, 1f);
        int num_sound = 0;
        // The index of the target's item picks the "BoxOpen_n" sound number. Indexes 41, 43 and 44
        // fire Work_t instead of setting `MovingState`. Index 45 sets −1, which skips the sound.
        // Unlisted indexes fall to the default, sound 0.
        switch (Use.GIDA(obj_target.GetComponent<csActveObj>().num_myitem).index)
        {
            default:
                num_sound = 0;
                ani_this.SetInteger("MovingState", temp);
                break;
            case 1:
                num_sound = 1;
                ani_this.SetInteger("MovingState", temp);
                break;
            case 2:
                num_sound = 1;
                ani_this.SetInteger("MovingState", temp);
                break;
            case 3:
                num_sound = 1;
                ani_this.SetInteger("MovingState", temp);
                break;
            case 4:
                num_sound = 0;
                ani_this.SetInteger("MovingState", temp);
                break;
            case 5:
                num_sound = 3;
                ani_this.SetInteger("MovingState", temp);
                break;
            case 6:
                num_sound = 3;
                ani_this.SetInteger("MovingState", temp);
                break;
            case 7:
                num_sound = 3;
                ani_this.SetInteger("MovingState", temp);
                break;
            case 8:
                num_sound = 2;
                ani_this.SetInteger("MovingState", temp);
                break;
            case 9:
                num_sound = 2;
                ani_this.SetInteger("MovingState", temp);
                break;
            case 10:
                num_sound = 0;
                ani_this.SetInteger("MovingState", temp);
                break;
            case 11:
                num_sound = 3;
                ani_this.SetInteger("MovingState", temp);
                break;
            case 12:
                num_sound = 3;
                ani_this.SetInteger("MovingState", temp);
                break;
            case 13:
                num_sound = 0;
                ani_this.SetInteger("MovingState", temp);
                break;
            case 14:
                num_sound = 0;
                ani_this.SetInteger("MovingState", temp);
                break;
            case 15:
                num_sound = 0;
                ani_this.SetInteger("MovingState", temp);
                break;
            case 16:
                num_sound = 0;
                ani_this.SetInteger("MovingState", temp);
                break;
            case 17:
                num_sound = 0;
                ani_this.SetInteger("MovingState", temp);
                break;
            case 18:
                num_sound = 0;
                ani_this.SetInteger("MovingState", temp);
                break;
            case 19:
                num_sound = 0;
                ani_this.SetInteger("MovingState", temp);
                break;
            case 20:
                num_sound = 0;
                ani_this.SetInteger("MovingState", temp);
                break;
            case 21:
                num_sound = 5;
                ani_this.SetInteger("MovingState", temp);
                break;
            case 22:
                num_sound = 4;
                ani_this.SetInteger("MovingState", temp);
                break;
            case 23:
                num_sound = 4;
                ani_this.SetInteger("MovingState", temp);
                break;
            case 24:
                num_sound = 4;
                ani_this.SetInteger("MovingState", temp);
                break;
            case 25:
                num_sound = 4;
                ani_this.SetInteger("MovingState", temp);
                break;
            case 26:
                num_sound = 0;
                ani_this.SetInteger("MovingState", temp);
                break;
            case 27:
                num_sound = 5;
                ani_this.SetInteger("MovingState", temp);
                break;
            case 28:
                num_sound = 4;
                ani_this.SetInteger("MovingState", temp);
                break;
            case 29:
                num_sound = 4;
                ani_this.SetInteger("MovingState", temp);
                break;
            case 30:
                num_sound = 5;
                ani_this.SetInteger("MovingState", temp);
                break;
            case 31:
                num_sound = 5;
                ani_this.SetInteger("MovingState", temp);
                break;
            case 32:
                num_sound = 5;
                ani_this.SetInteger("MovingState", temp);
                break;
            case 33:
                num_sound = 3;
                ani_this.SetInteger("MovingState", temp);
                break;
            case 34:
                num_sound = 4;
                ani_this.SetInteger("MovingState", temp);
                break;
            case 35:
                num_sound = 2;
                ani_this.SetInteger("MovingState", temp);
                break;
            case 36:
                num_sound = 5;
                ani_this.SetInteger("MovingState", temp);
                break;
            case 37:
                num_sound = 0;
                ani_this.SetInteger("MovingState", temp);
                break;
            case 38:
                num_sound = 5;
                ani_this.SetInteger("MovingState", temp);
                break;
            case 39:
                num_sound = 3;
                ani_this.SetInteger("MovingState", temp);
                break;
            case 40:
                num_sound = 0;
                ani_this.SetInteger("MovingState", temp);
                break;
            case 41:
                num_sound = 0;
                ani_this.SetTrigger("Work_t");
                break;
            case 42:
                num_sound = 0;
                ani_this.SetInteger("MovingState", temp);
                break;
            case 43:
                num_sound = 5;
                ani_this.SetTrigger("Work_t");
                break;
            case 44:
                num_sound = 1;
                ani_this.SetTrigger("Work_t");
                break;
            case 45:
                num_sound = -1;
                ani_this.SetInteger("MovingState", temp);
                break;
        }
        if (num_sound != -1)
        {
            csManager.obj_this.SendMessage("ActiveAudio", message("BoxOpen_" + num_sound.ToString(), tr_this, false, true));
        }
        // The collider is fetched once. In the loop and the check after it, the null test comes
        // before `col_box.enabled`, so a destroyed target ends the loop without reading the
        // collider.
        BoxCollider col_box = obj_target.GetComponent<BoxCollider>();
        float time_last = 1f;
        float time_this = 0f;
        do
        {
            obj_activestate.transform.localScale = new Vector3(time_this / time_last, 0.15f, 1f);
            yield return null;
            time_this += Time.deltaTime;
        } while (time_this < time_last && obj_target != null && col_box.enabled == true);
        obj_activesub.SetActive(false);
        // Only a full, uninterrupted second delivers "Active" to the target.
        if (obj_target != null && col_box.enabled == true)
        {
            obj_target.SendMessage("Active", obj_this);
        }
        else
        {
            csManager.obj_player.SendMessage("CloseActiveObj");
        }
        ani_this.SetInteger("MovingState", 0);
        obj_audiotemp = null;
        this_action = ActionState.Idle;
    }
    /// <summary>
    /// Works like `ActiveObj_Co`, with a 0.5 height threshold taken from `obj_target`'s position.
    /// It ends early when the target is destroyed or deactivated, and always clears `obj_target`
    /// before returning to Idle.
    /// </summary>
    IEnumerator DropObj_Co()
    {
        int temp = 0;
        if (obj_target.transform.position.y - tr_this.position.y < 0.5f) { temp = 6; }
        else { temp = 7; }
        ani_this.SetInteger("MovingState", temp);
        obj_activesub.SetActive(true);
        obj_activestate.transform.localScale = new Vector3(0f, 0.15f, 1f);
        float time_last = 1f;
        float time_this = 0f;
        do
        {
            obj_activestate.transform.localScale = new Vector3(time_this / time_last, 0.15f, 1f);
            yield return null;
            time_this += Time.deltaTime;
        } while (time_this < time_last && obj_target != null && obj_target.activeSelf == true);
        if (obj_target != null && obj_target.activeSelf == true)
        {
            obj_target.SendMessage("Active", obj_this);
        }
        obj_activesub.SetActive(false);
        obj_target = null;
        ani_this.SetInteger("MovingState", 0);
        this_action = ActionState.Idle;
    }
    /// <summary>
    /// Adds the item to the current character's data through `GetItem`.
    /// </summary>
    public void ItemGet(string num_item)
    {
        Use.CCDH(num_mychar).GetItem(num_item);
    }
    public void ItemArray()
    {
        Use.CCDH(num_mychar).ArrayItem();
    }
}
