/*
 * Resolves a melee swing and a gunshot for a csHuman, plus the follow-up that spawns a flying
 * bullet object after a shot. MeleeAttack_Co is a coroutine. It checks and spends stemina and
 * times the swing in three waits scaled by dexterity. It then casts a thin box forward to find a
 * target, rolls accuracy, damage and critical, and sends an "AttackHit" message. GunFire does the
 * same bookkeeping in one frame, calls BulletHit once per pellet and starts BulletSound for each
 * shot. All three read the character through Master.Use.CCDH(num_mychar) and the weapon through
 * Master.Use.GIDW of the id in weaponslot[0]; sounds, camera shake, music and effects go out as
 * SendMessage calls to csManager.obj_this.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public partial class csHuman : AIPath
{
    /// <summary>
    /// Runs one melee swing over several frames. While it runs, this_action stays Delay and the
    /// earlier action waits in this_actionnext; that action is put back only after the last wait,
    /// so the caller's state machine resumes where it was. The waits are num_time_punch, then
    /// time_before, then time_final, and they add up to timing_rof whenever time_final is not
    /// negative.
    /// </summary>
    private IEnumerator MeleeAttack_Co()
    {
        // The weapon id is read once here, and every later GIDW lookup after the waits uses this
        // id rather than weaponslot[0] again. Stats and durability therefore stay tied to the item
        // that started the swing.
        string num_item = Master.Use.CCDH(this.num_mychar).weaponslot[0];
        // These five calls come before the stemina check, so they run even when the swing is then
        // refused.
        this.StopCoroutineD("ActiveObj_Co");
        this.StopCoroutineD("DropObj_Co");
        this.StopCoroutineD("Reload_Co");
        this.StopCoroutineD("DressUp_Co");
        this.StopCoroutineD("BombInstall_Co");
        // Any character other than "1" first gets the weapon's us value added to stemina, and its
        // steminahungry is set to steminamax. For those characters the check below can fail only
        // if stemina was already negative.
        if (this.num_mychar != "1")
        {
            Master.Use.CCDH(this.num_mychar).stemina += Master.Use.GIDW(num_item).us;
            Master.Use.CCDH(this.num_mychar).steminahungry = Master.Use.CCDH(this.num_mychar).steminamax;
        }
        // Example: stemina 30 and us 10 leave stemina at 20, and steminahungry drops by 10 × 0.1 =
        // 1.
        if (Master.Use.CCDH(this.num_mychar).stemina >= Master.Use.GIDW(num_item).us)
        {
            this.this_actionsub = csHuman.ActionStateSub.ReadyWeapon;
            Master.Use.CCDH(this.num_mychar).stemina -= Master.Use.GIDW(num_item).us;
            Master.Use.CCDH(this.num_mychar).steminahungry -= Master.Use.GIDW(num_item).us * 0.1f;
            // timing_restore and ok_restore are reset on every swing that passes the stemina
            // check.
            this.timing_restore = 5f;
            this.ok_restore = false;
            this.this_actionnext = this.this_action;
            this.this_action = csHuman.ActionState.Delay;
            // Key into obj_weaponhandD, built as type × 100 + lowtype; type 1 with lowtype 2 gives
            // 102. The same key turns the trail off again after the hit.
            int num_weaponobj = Master.Use.GIDW(num_item).type * 100 + Master.Use.GIDW(num_item).lowtype;
            if (Master.Use.GIDW(num_item).type == 1)
            {
                this.obj_weaponhandD[num_weaponobj].transform.Find("Trail").gameObject.SetActive(true);
            }
            // num_time_punch is the wind-up before the hit is resolved, and time_before is the
            // follow-through before the trail goes off, both set per type and lowtype.
            // Combinations without a case leave both at 0, so only time_final is waited.
            float num_time_punch = 0f;
            float time_before = 0f;
            switch (Master.Use.GIDW(num_item).type)
            {
            case 1:
                switch (Master.Use.GIDW(num_item).lowtype)
                {
                case 1:
                    num_time_punch = 0.3f;
                    time_before = 0.35f;
                    break;
                case 2:
                    num_time_punch = 0.45f;
                    time_before = 0.45f;
                    break;
                case 3:
                    num_time_punch = 0.6f;
                    time_before = 0.65f;
                    break;
                }
                break;
            case 3:
                if (Master.Use.GIDW(num_item).lowtype == 10)
                {
                    num_time_punch = 0.25f;
                    time_before = 0.3f;
                }
                break;
            case 4:
                switch (Master.Use.GIDW(num_item).lowtype)
                {
                case 11:
                    num_time_punch = 0.8f;
                    time_before = 0.6f;
                    break;
                case 12:
                    num_time_punch = 1.2f;
                    time_before = 0.7f;
                    break;
                case 13:
                    num_time_punch = 1.4f;
                    time_before = 0.7f;
                    break;
                case 14:
                    num_time_punch = 1.4f;
                    time_before = 0.9f;
                    break;
                }
                break;
            }
            // All three values come from dexterity: num_speed divides the swing timings,
            // timing_rof is the full cycle length, and num_acc moves the item's accuracy toward 1.
            // Character "1" adds AHD.achi_dexterity to state_dexterity; others use state_dexterity
            // alone.
            float num_speed = 0f;
            float num_acc = 0f;
            this.timing_rof = 0f;
            if (this.num_mychar == "1")
            {
                // Example with a dexterity sum of 100: num_speed = 1 + 100 × 0.002 = 1.2. With rof
                // 10, timing_rof = 10 × 0.15 = 1.5. With accuracy 0.6, num_acc = 0.6 + 0.4 × 100 ×
                // 0.002 = 0.68.
                num_speed = 1f + (Master.Use.CCDH(this.num_mychar).state_dexterity + Master.Use.CCDH(this.num_mychar).AHD.achi_dexterity) * 0.002f;
                this.timing_rof = Master.Use.GIDW(Master.Use.CCDH(this.num_mychar).weaponslot[0]).rof * ((Master.Use.CCDH(this.num_mychar).state_dexterity + Master.Use.CCDH(this.num_mychar).AHD.achi_dexterity) * 0.0015f);
                num_acc = Master.Use.GIDW(num_item).accuracy + (1f - Master.Use.GIDW(num_item).accuracy) * (float)(Master.Use.CCDH(this.num_mychar).state_dexterity + Master.Use.CCDH(this.num_mychar).AHD.achi_dexterity) * 0.002f;
            }
            else
            {
                num_speed = 1f + Master.Use.CCDH(this.num_mychar).state_dexterity * 0.002f;
                this.timing_rof = Master.Use.GIDW(Master.Use.CCDH(this.num_mychar).weaponslot[0]).rof * (Master.Use.CCDH(this.num_mychar).state_dexterity * 0.0015f);
                num_acc = Master.Use.GIDW(num_item).accuracy + (1f - Master.Use.GIDW(num_item).accuracy) * Master.Use.CCDH(this.num_mychar).state_dexterity * 0.002f;
            }
            // Dividing by num_speed shortens both phases. Lowtype 2 (0.45 and 0.45) at speed 1.2
            // becomes 0.375 each; with timing_rof 1.5 the remaining wait is 1.5 − 0.375 − 0.375 =
            // 0.75.
            num_time_punch *= 1f / num_speed;
            time_before *= 1f / num_speed;
            float time_final = this.timing_rof - num_time_punch - time_before;
            this.ani_this.SetTrigger("Melee_t");
            // Melee_f receives num_speed, the same factor that shortened the waits above.
            this.ani_this.SetFloat("Melee_f", num_speed);
            // Swing sound number by lowtype: 1 picks 0 or 1, 2 picks 6 or 7, 3 picks 10 or 11, and
            // 11 and 12 pick 8 or 9, since integer Random.Range excludes its upper bound. Lowtypes
            // 10, 13 and 14 are fixed, and anything else stays 0. The clip sent is "Melee_" plus
            // this number.
            int num_sound = 0;
            switch (Master.Use.GIDW(num_item).lowtype)
            {
            case 1:
                num_sound = UnityEngine.Random.Range(0, 2);
                break;
            case 2:
                num_sound = UnityEngine.Random.Range(6, 8);
                break;
            case 3:
                num_sound = UnityEngine.Random.Range(10, 12);
                break;
            case 10:
                num_sound = 3;
                break;
            case 11:
                num_sound = UnityEngine.Random.Range(8, 10);
                break;
            case 12:
                num_sound = UnityEngine.Random.Range(8, 10);
                break;
            case 13:
                num_sound = 6;
                break;
            case 14:
                num_sound = 5;
                break;
            }
            // The sound, the accuracy roll and the box cast all come after the wind-up, so the
            // target is tested from where the character stands at that moment.
            yield return new WaitForSeconds(num_time_punch);
            csManager.obj_this.SendMessage("ActiveAudio", this.message(new object[]
            {
                "Melee_" + num_sound.ToString(),
                this.tr_this,
                false,
                false
            }));
            // A roll from 0 to 99 may move num_acc part of the way toward 1. For character "1"
            // with attackauto other than 3: 60% get no bonus, 15% close 30% of the gap, 10% close
            // 50%, 10% close 70% and 5% close 90%. Example: num_acc 0.68 with roll 80 becomes 0.68
            // + 0.32 × 0.5 = 0.84.
            if (this.num_mychar == "1")
            {
                if (Master.Use.GetBI().attackauto != 3)
                {
                    int num_luck = UnityEngine.Random.Range(0, 100);
                    if (num_luck >= 60 && num_luck < 75)
                    {
                        num_acc += (1f - num_acc) * 0.3f;
                    }
                    else if (num_luck >= 75 && num_luck < 85)
                    {
                        num_acc += (1f - num_acc) * 0.5f;
                    }
                    else if (num_luck >= 85 && num_luck < 95)
                    {
                        num_acc += (1f - num_acc) * 0.7f;
                    }
                    else if (num_luck >= 95)
                    {
                        num_acc += (1f - num_acc) * 0.9f;
                    }
                }
                else
                {
                    // With attackauto 3 the chances are lower: 70% get no bonus, then 15%, 5%, 5%
                    // and 5% for the 30%, 50%, 70% and 90% steps.
                    int num_luck = UnityEngine.Random.Range(0, 100);
                    if (num_luck >= 70 && num_luck < 85)
                    {
                        num_acc += (1f - num_acc) * 0.3f;
                    }
                    else if (num_luck >= 85 && num_luck < 90)
                    {
                        num_acc += (1f - num_acc) * 0.5f;
                    }
                    else if (num_luck >= 90 && num_luck < 95)
                    {
                        num_acc += (1f - num_acc) * 0.7f;
                    }
                    else if (num_luck >= 95)
                    {
                        num_acc += (1f - num_acc) * 0.9f;
                    }
                }
            }
            else
            {
                // Other characters get the widest bands: 50% no bonus, 25% for +30%, 10% for +50%,
                // 10% for +70% and 5% for +90% of the gap.
                int num_luck = UnityEngine.Random.Range(0, 100);
                if (num_luck >= 50 && num_luck < 75)
                {
                    num_acc += (1f - num_acc) * 0.3f;
                }
                else if (num_luck >= 75 && num_luck < 85)
                {
                    num_acc += (1f - num_acc) * 0.5f;
                }
                else if (num_luck >= 85 && num_luck < 95)
                {
                    num_acc += (1f - num_acc) * 0.7f;
                }
                else if (num_luck >= 95)
                {
                    num_acc += (1f - num_acc) * 0.9f;
                }
            }
            // The hit compares num_acc with a uniform draw in [0, 1], so num_acc 0.84 hits about
            // 84% of the time and a value of 1 always hits.
            bool ok_hitresult = false;
            if (num_acc >= UnityEngine.Random.Range(0f, 1f))
            {
                ok_hitresult = true;
            }
            // For character "1" with ActiveBuff(19) true, a successful roll becomes a miss with
            // chance 0.9, so about one hit in ten survives.
            if (this.num_mychar == "1" && Master.Use.CCDH("1").ActiveBuff(19) && ok_hitresult && 0.9f >= UnityEngine.Random.Range(0f, 1f))
            {
                ok_hitresult = false;
            }
            RaycastHit rhit_empty;
            // Despite its name, this holds the character's forward axis in world space. It serves
            // as the cast direction and to offset the hit effect.
            Vector3 eulerAngles_new = this.tr_this.TransformDirection(Vector3.forward);
            float num_range = Master.Use.GIDW(num_item).range;
            GameObject obj_hit = null;
            Vector3 v3_point = Vector3.zero;
            Vector3 v3_normal = Vector3.zero;
            Vector3 size = Vector3.one * 0.1f;
            Vector3 vector_start = this.tr_this.position + new Vector3(0f, 2f, 0f);
            // The cast starts 2 units above the character and uses half-extents of 0.1, a 0.2
            // cube. It travels range − 0.1 and is limited to layer mask 2048. The hit counts only
            // if the collider's tag is in list_hitall; otherwise obj_hit stays null, and damage,
            // durability loss, achievements and music are all skipped.
            if (Physics.BoxCast(vector_start, size, eulerAngles_new, out rhit_empty, Quaternion.identity, num_range - 0.1f, 2048) && this.list_hitall.Contains(rhit_empty.collider.tag))
            {
                obj_hit = rhit_empty.collider.gameObject;
                v3_point = rhit_empty.point;
                v3_normal = rhit_empty.normal;
            }
            // Once a target is found, it gets an "AttackHit" either way; only a hit carries
            // damage. Durability, achievements and battle music apply to both hit and miss.
            if (obj_hit != null)
            {
                if (ok_hitresult)
                {
                    // Damage for character "1" is a roll between dammin and dammax, times 1.2 +
                    // strength sum × 0.0075. Example: a roll of 15 with strength sum 40 gives 15 ×
                    // 1.5 = 22.5. Others multiply by 1 + state_strength × 0.0075 without the extra
                    // 0.2.
                    float num_damage = UnityEngine.Random.Range(Master.Use.GIDW(num_item).dammin, Master.Use.GIDW(num_item).dammax);
                    if (this.num_mychar == "1")
                    {
                        num_damage *= 1.2f + (float)(Master.Use.CCDH(this.num_mychar).state_strength + Master.Use.CCDH(this.num_mychar).AHD.achi_strength) * 0.0075f;
                    }
                    else
                    {
                        num_damage *= 1f + Master.Use.CCDH(this.num_mychar).state_strength * 0.0075f;
                    }
                    // When ok_big is set, damage is scaled again by a random factor from 1.25 to
                    // 1.75.
                    if (this.ok_big)
                    {
                        num_damage *= UnityEngine.Random.Range(1.25f, 1.75f);
                    }
                    // If the CCD chartype is not 1, a flat bonus is added from character "1"'s
                    // survivallevel, whatever num_mychar is. The divisor is 15 for chartype 5 and
                    // 20 otherwise.
                    if (Master.Use.CCD(this.num_mychar).chartype != 1)
                    {
                        if (Master.Use.CCD(this.num_mychar).chartype == 5)
                        {
                            num_damage += Master.Use.CCDH("1").survivallevel / 15;
                        }
                        else
                        {
                            num_damage += Master.Use.CCDH("1").survivallevel / 20;
                        }
                    }
                    // num_critical is a percentage, compared with Random.Range(0, 100). Characters
                    // "1" and "2" add AHD.achi_willpower to state_willpower. Example: critical 5
                    // with willpower sum 50 gives 5 × 1.2 = 6, about a 6% chance.
                    bool ok_critical = false;
                    float num_critical = 0f;
                    if (this.num_mychar == "1" || this.num_mychar == "2")
                    {
                        num_critical = Master.Use.GIDW(num_item).critical * (1f + (float)(Master.Use.CCDH(this.num_mychar).state_willpower + Master.Use.CCDH(this.num_mychar).AHD.achi_willpower) * 0.004f);
                    }
                    else
                    {
                        num_critical = Master.Use.GIDW(num_item).critical * (1f + Master.Use.CCDH(this.num_mychar).state_willpower * 0.004f);
                    }
                    if (UnityEngine.Random.Range(0f, 100f) < num_critical)
                    {
                        ok_critical = true;
                        // For characters "1" and "2" the top of the critical multiplier grows with
                        // dexterity: a sum of 50 gives a range from 1.25 to 2.25. Others always
                        // roll 1.25 to 1.75. Items whose hm is 5 take a further × 1.3 on critical
                        // hits only.
                        if (this.num_mychar == "1" || this.num_mychar == "2")
                        {
                            num_damage *= UnityEngine.Random.Range(1.25f, (float)(Master.Use.CCDH(this.num_mychar).state_dexterity + Master.Use.CCDH(this.num_mychar).AHD.achi_dexterity) * 0.01f + 1.75f);
                        }
                        else
                        {
                            num_damage *= UnityEngine.Random.Range(1.25f, 1.75f);
                        }
                        if (Master.Use.GIDW(num_item).hm == 5)
                        {
                            num_damage *= 1.3f;
                        }
                    }
                    // The attack kind depends on item type: type 1 sends "Melee", and types 3 and
                    // 4 send "Hand". Other types send no AttackHit on a hit, though the effect,
                    // sound and experience below still apply. The payload order is kind, attacker
                    // object, item id, damage, critical flag.
                    if (Master.Use.GIDW(num_item).type == 1)
                    {
                        obj_hit.SendMessage("AttackHit", this.message(new object[]
                        {
                            "Melee",
                            this.obj_this,
                            num_item,
                            num_damage,
                            ok_critical
                        }));
                    }
                    else if (Master.Use.GIDW(num_item).type == 3 || Master.Use.GIDW(num_item).type == 4)
                    {
                        obj_hit.SendMessage("AttackHit", this.message(new object[]
                        {
                            "Hand",
                            this.obj_this,
                            num_item,
                            num_damage,
                            ok_critical
                        }));
                    }
                    // Impact sound by lowtype: 1 gives 2, 2 gives 1, 3 gives 0, and 10 to 14 give
                    // 3. Item index 35 then forces 4, and index 45 picks 5, 6 or 7, overriding the
                    // lowtype choice.
                    num_sound = 0;
                    switch (Master.Use.GIDW(num_item).lowtype)
                    {
                    case 1:
                        num_sound = 2;
                        break;
                    case 2:
                        num_sound = 1;
                        break;
                    case 3:
                        num_sound = 0;
                        break;
                    default:
                        switch (Master.Use.GIDW(num_item).lowtype)
                        {
                        case 10:
                        case 11:
                        case 12:
                        case 13:
                        case 14:
                            num_sound = 3;
                            break;
                        }
                        break;
                    }
                    switch (Master.Use.GIDW(num_item).index)
                    {
                    case 35:
                        num_sound = 4;
                        break;
                    case 45:
                        num_sound = UnityEngine.Random.Range(5, 8);
                        break;
                    }
                    // The effect is placed 0.4 units beyond the impact point along the swing
                    // direction and faces along the surface normal. ok_defence picks which of the
                    // two banked effects is used.
                    if (!this.ok_defence)
                    {
                        UnityEngine.Object.Instantiate<GameObject>(csBank.Eff_Bank["GunHit_0"], v3_point + eulerAngles_new * 0.4f, Quaternion.LookRotation(v3_normal));
                    }
                    else
                    {
                        UnityEngine.Object.Instantiate<GameObject>(csBank.Eff_Bank["GunHitObj_0"], v3_point + eulerAngles_new * 0.4f, Quaternion.LookRotation(v3_normal));
                    }
                    csManager.obj_this.SendMessage("ActiveAudio", this.message(new object[]
                    {
                        "MeleeHit_" + num_sound.ToString(),
                        this.tr_this,
                        false,
                        false
                    }));
                    // Character "1" gains half the final damage as experience, rounded: 22.5 gives
                    // 11. Both num_battleexp and GetExp receive it, and a result of 0 skips both.
                    if (this.num_mychar == "1")
                    {
                        int num_exp = Mathf.RoundToInt(num_damage * 0.5f);
                        if (num_exp > 0)
                        {
                            this.num_battleexp += num_exp;
                            this.GetExp(num_exp);
                        }
                        // Camera shake by lowtype is 0.1, 0.2 or 0.3, or 0.05 for lowtype 10.
                        // Other lowtypes still send CameraMoving, with a shake of 0.
                        float num_shake = 0f;
                        switch (Master.Use.GIDW(num_item).lowtype)
                        {
                        case 1:
                            num_shake = 0.1f;
                            break;
                        case 2:
                            num_shake = 0.2f;
                            break;
                        case 3:
                            num_shake = 0.3f;
                            break;
                        case 10:
                            num_shake = 0.05f;
                            break;
                        }
                        csManager.obj_this.SendMessage("CameraMoving", this.message(new object[]
                        {
                            2,
                            num_shake
                        }));
                    }
                }
                else
                {
                    // A failed accuracy roll still reports to the target as kind "Miss", with 0
                    // damage and no critical.
                    obj_hit.SendMessage("AttackHit", this.message(new object[]
                    {
                        "Miss",
                        this.obj_this,
                        num_item,
                        0f,
                        false
                    }));
                }
                // Each swing that found a target costs 0.7 × duradecre of durability, hit or miss,
                // except for items whose hm is 7. The value is then clamped at 0.
                if (Master.Use.GIDW(num_item).hm != 7)
                {
                    Master.Use.GIDW(num_item).durathis -= Master.Use.GIDW(num_item).duradecre * 0.7f;
                }
                if (Master.Use.GIDW(num_item).durathis < 0f)
                {
                    Master.Use.GIDW(num_item).durathis = 0f;
                }
                // Weapon indices fall into three groups that call SetAchievement with a third
                // argument of 1, 2 or 3. When it returns true, character "1" runs StateChange(1,
                // 0) and reapplies its current costume.
                if (this.num_mychar == "1")
                {
                    switch (Master.Use.GIDW(num_item).index)
                    {
                    case 1:
                    case 2:
                    case 3:
                    case 4:
                    case 5:
                    case 6:
                    case 33:
                    case 34:
                    case 35:
                        if (Master.Use.SetAchievement(403, 0, 1))
                        {
                            Master.Use.CCDH("1").StateChange(1, 0);
                            Master.Use.CCDH("1").SetCostume(Master.Use.CCDH("1").usecostume);
                        }
                        break;
                    case 7:
                    case 8:
                    case 9:
                    case 10:
                    case 11:
                    case 36:
                    case 37:
                    case 38:
                    case 44:
                        if (Master.Use.SetAchievement(403, 0, 2))
                        {
                            Master.Use.CCDH("1").StateChange(1, 0);
                            Master.Use.CCDH("1").SetCostume(Master.Use.CCDH("1").usecostume);
                        }
                        break;
                    case 12:
                    case 13:
                    case 14:
                    case 39:
                    case 40:
                    case 45:
                        if (Master.Use.SetAchievement(403, 0, 3))
                        {
                            Master.Use.CCDH("1").StateChange(1, 0);
                            Master.Use.CCDH("1").SetCostume(Master.Use.CCDH("1").usecostume);
                        }
                        break;
                    }
                    // Battle music is requested after every swing by character "1" that found a
                    // target, hit or miss.
                    csManager.obj_this.SendMessage("ActiveMusic", this.message(new object[]
                    {
                        "Battle",
                        0
                    }));
                }
            }
            // The trail stays visible for time_before after the hit resolves, then turns off under
            // the same num_weaponobj key used to turn it on.
            yield return new WaitForSeconds(time_before);
            if (Master.Use.GIDW(num_item).type == 1)
            {
                this.obj_weaponhandD[num_weaponobj].transform.Find("Trail").gameObject.SetActive(false);
            }
            // After the rest of the cycle, the saved action comes back. If this_actionsub became
            // ChangeWeapon during the swing, the weapon change runs now; otherwise a Melee or Gun
            // action returns to ReadyWeapon.
            yield return new WaitForSeconds(time_final);
            this.this_action = this.this_actionnext;
            if (this.this_actionsub == csHuman.ActionStateSub.ChangeWeapon)
            {
                this.this_actionsub = csHuman.ActionStateSub.ReadyWeapon;
                this.QuickWeaponChange();
            }
            else if (this.this_action == csHuman.ActionState.Melee || this.this_action == csHuman.ActionState.Gun)
            {
                this.this_actionsub = csHuman.ActionStateSub.ReadyWeapon;
            }
            // Setting ok_nostemina after a completed swing re-arms the out-of-stemina notice
            // below.
            this.ok_nostemina = true;
        }
        else if (this.num_mychar == "1" && this.ok_nostemina)
        {
            // Only character "1" shows localized text 545 here. The flag then stays false until a
            // later successful attack, so repeated refused attempts show the text only once.
            csManager.obj_uiboss.SendMessage("ActiveSystemText", Master.Use.GetLocal(545));
            this.ok_nostemina = false;
        }
        yield break;
    }

    /// <summary>
    /// Fires one shot within a single frame, with no waits. Stemina handling matches
    /// MeleeAttack_Co. On success it spends ammo and durability, sets timing_rof and calls
    /// BulletHit once per pellet. It also starts BulletSound, sends the fire sound, shakes the
    /// camera for character "1" and raises noise.
    /// </summary>
    public void GunFire()
    {
        this.StopCoroutineD("ActiveObj_Co");
        this.StopCoroutineD("DropObj_Co");
        this.StopCoroutineD("Reload_Co");
        this.StopCoroutineD("DressUp_Co");
        this.StopCoroutineD("BombInstall_Co");
        // timing_rof starts at 0.5, so a refused shot still leaves a delay; a successful shot
        // overwrites it below.
        this.timing_rof = 0.5f;
        string num_item = Master.Use.CCDH(this.num_mychar).weaponslot[0];
        // Unlike the melee coroutine, this_actionsub becomes ReadyWeapon before the stemina check,
        // and this_action is never changed.
        this.this_actionsub = csHuman.ActionStateSub.ReadyWeapon;
        if (this.num_mychar != "1")
        {
            Master.Use.CCDH(this.num_mychar).stemina += Master.Use.GIDW(num_item).us;
            Master.Use.CCDH(this.num_mychar).steminahungry = Master.Use.CCDH(this.num_mychar).steminamax;
        }
        if (Master.Use.CCDH(this.num_mychar).stemina >= Master.Use.GIDW(num_item).us)
        {
            Master.Use.CCDH(this.num_mychar).stemina -= Master.Use.GIDW(num_item).us;
            Master.Use.CCDH(this.num_mychar).steminahungry -= Master.Use.GIDW(num_item).us * 0.1f;
            this.timing_restore = 5f;
            this.ok_restore = false;
            if (this.num_mychar == "1")
            {
                // Guns use 0.002 per dexterity point, where melee uses 0.0015. Example: rof 5 with
                // a dexterity sum of 100 gives 5 × 0.2 = 1.0.
                this.timing_rof = Master.Use.GIDW(Master.Use.CCDH(this.num_mychar).weaponslot[0]).rof * ((Master.Use.CCDH(this.num_mychar).state_dexterity + Master.Use.CCDH(this.num_mychar).AHD.achi_dexterity) * 0.002f);
            }
            else
            {
                this.timing_rof = Master.Use.GIDW(Master.Use.CCDH(this.num_mychar).weaponslot[0]).rof * (Master.Use.CCDH(this.num_mychar).state_dexterity * 0.002f);
            }
            // Item index 42 empties its whole magazine in one shot and keeps the loaded count in
            // num_pellet. Every other gun spends one round.
            int num_pellet = 0;
            if (Master.Use.GIDW(num_item).index != 42)
            {
                Master.Use.GIDW(num_item).maginammo--;
            }
            else
            {
                num_pellet = Master.Use.GIDW(num_item).maginammo;
                Master.Use.GIDW(num_item).maginammo = 0;
            }
            // Firing costs 0.8 × duradecre of durability, again skipped when hm is 7, and the
            // value is clamped at 0.
            if (Master.Use.GIDW(num_item).hm != 7)
            {
                Master.Use.GIDW(num_item).durathis -= Master.Use.GIDW(num_item).duradecre * 0.8f;
            }
            if (Master.Use.GIDW(num_item).durathis < 0f)
            {
                Master.Use.GIDW(num_item).durathis = 0f;
            }
            // The shoot animation is triggered only while num_fastshot is 0.
            if (this.num_fastshot == 0)
            {
                this.ani_this.SetTrigger("Shoot_t");
            }
            // Type 2 with lowtype 6 calls BulletHit four times. Index 42 calls it eight times when
            // two rounds were loaded, and four times otherwise. Every other gun calls it once.
            if (Master.Use.GIDW(num_item).type == 2 && Master.Use.GIDW(num_item).lowtype == 6)
            {
                if (Master.Use.GIDW(num_item).index != 42)
                {
                    for (int i = 0; i < 4; i++)
                    {
                        this.BulletHit();
                    }
                }
                else if (num_pellet == 2)
                {
                    for (int j = 0; j < 8; j++)
                    {
                        this.BulletHit();
                    }
                }
                else
                {
                    for (int k = 0; k < 4; k++)
                    {
                        this.BulletHit();
                    }
                }
            }
            else
            {
                this.BulletHit();
            }
            // Gun indices fall into groups that call SetAchievement with a third argument from 4
            // to 8, with the same costume refresh as the melee groups.
            if (this.num_mychar == "1")
            {
                switch (Master.Use.GIDW(num_item).index)
                {
                case 15:
                case 16:
                case 17:
                case 41:
                    if (Master.Use.SetAchievement(403, 0, 4))
                    {
                        Master.Use.CCDH("1").StateChange(1, 0);
                        Master.Use.CCDH("1").SetCostume(Master.Use.CCDH("1").usecostume);
                    }
                    break;
                case 18:
                case 19:
                case 20:
                    if (Master.Use.SetAchievement(403, 0, 5))
                    {
                        Master.Use.CCDH("1").StateChange(1, 0);
                        Master.Use.CCDH("1").SetCostume(Master.Use.CCDH("1").usecostume);
                    }
                    break;
                case 21:
                case 22:
                case 23:
                case 42:
                case 43:
                    if (Master.Use.SetAchievement(403, 0, 6))
                    {
                        Master.Use.CCDH("1").StateChange(1, 0);
                        Master.Use.CCDH("1").SetCostume(Master.Use.CCDH("1").usecostume);
                    }
                    break;
                case 24:
                case 25:
                case 26:
                    if (Master.Use.SetAchievement(403, 0, 7))
                    {
                        Master.Use.CCDH("1").StateChange(1, 0);
                        Master.Use.CCDH("1").SetCostume(Master.Use.CCDH("1").usecostume);
                    }
                    break;
                case 27:
                    if (Master.Use.SetAchievement(403, 0, 8))
                    {
                        Master.Use.CCDH("1").StateChange(1, 0);
                        Master.Use.CCDH("1").SetCostume(Master.Use.CCDH("1").usecostume);
                    }
                    break;
                }
            }
            // If the item's gm list contains 2, no muzzle effect is spawned and the clip name is
            // prefixed with "Sil". Otherwise GunFire_0 appears at the weapon's "Fire" child, found
            // with the same type × 100 + lowtype key as the melee trail.
            bool ok_sound = true;
            if (Master.Use.GIDW(num_item).gm.Count != 0)
            {
                for (int l = 0; l < Master.Use.GIDW(num_item).gm.Count; l++)
                {
                    if (Master.Use.GIDW(num_item).gm[l] == 2)
                    {
                        ok_sound = false;
                        break;
                    }
                }
            }
            string str = string.Empty;
            if (ok_sound)
            {
                int num_weaponobj = Master.Use.GIDW(num_item).type * 100 + Master.Use.GIDW(num_item).lowtype;
                Transform tr_fire = this.obj_weaponhandD[num_weaponobj].transform.Find("Fire");
                UnityEngine.Object.Instantiate<GameObject>(csBank.Eff_Bank["GunFire_0"], tr_fire.position, tr_fire.rotation);
            }
            else
            {
                str = "Sil";
            }
            // The shake starts at noise × 0.015, so noise 20 gives 0.3. The switch below may add
            // 0.1 or scale it by 0.7. Character "1" caps it at 0.4, so noise 20 plus 0.1 lands
            // exactly on the cap.
            float num_noise = (float)Master.Use.GIDW(num_item).noise * 0.015f;
            // Each index picks a clip family with a random variant and a timing_shoot value;
            // Range(0, 3) gives 0 to 2 and Range(0, 2) gives 0 or 1. Indices without a case send
            // only the prefix as the clip name and leave timing_shoot unchanged.
            switch (Master.Use.GIDW(num_item).index)
            {
            case 15:
                str += "Pistol_" + UnityEngine.Random.Range(0, 2).ToString();
                this.timing_shoot = 1f;
                break;
            case 16:
                str += "Reverb_" + UnityEngine.Random.Range(0, 2).ToString();
                this.timing_shoot = 1f;
                break;
            case 17:
                str += "Assault_0_" + UnityEngine.Random.Range(0, 3).ToString();
                this.timing_shoot = 1.5f;
                break;
            case 18:
                str += "Pistol_" + UnityEngine.Random.Range(0, 2).ToString();
                this.timing_shoot = 1.5f;
                break;
            case 19:
                str += "SMG_0_" + UnityEngine.Random.Range(0, 3).ToString();
                this.timing_shoot = 2f;
                break;
            case 20:
                str += "SMG_1_" + UnityEngine.Random.Range(0, 2).ToString();
                this.timing_shoot = 2f;
                break;
            case 21:
                str += "Shotgun_0_" + UnityEngine.Random.Range(0, 3).ToString();
                num_noise += 0.1f;
                this.timing_shoot = 1f;
                break;
            case 22:
                str += "Shotgun_0_" + UnityEngine.Random.Range(0, 3).ToString();
                num_noise += 0.1f;
                this.timing_shoot = 3f;
                break;
            case 23:
                str += "Shotgun_1_" + UnityEngine.Random.Range(0, 2).ToString();
                num_noise += 0.1f;
                this.timing_shoot = 3f;
                break;
            case 24:
                str += "Assault_0_" + UnityEngine.Random.Range(0, 3).ToString();
                this.timing_shoot = 2.5f;
                break;
            case 25:
                str += "Assault_1_" + UnityEngine.Random.Range(0, 3).ToString();
                this.timing_shoot = 2.5f;
                break;
            case 26:
                str += "Sniper_" + UnityEngine.Random.Range(0, 3).ToString();
                num_noise += 0.1f;
                this.timing_shoot = 3f;
                break;
            case 27:
                str += "MiniGun_" + UnityEngine.Random.Range(0, 3).ToString();
                num_noise *= 0.7f;
                this.timing_shoot = 4f;
                break;
            case 41:
                str += "Assault_0_" + UnityEngine.Random.Range(0, 3).ToString();
                this.timing_shoot = 1.5f;
                break;
            case 42:
                str += "Shotgun_0_" + UnityEngine.Random.Range(0, 3).ToString();
                num_noise += 0.1f;
                this.timing_shoot = 1f;
                break;
            case 43:
                str += "Shotgun_1_" + UnityEngine.Random.Range(0, 2).ToString();
                num_noise += 0.1f;
                this.timing_shoot = 2f;
                break;
            }
            // One BulletSound coroutine is started per shot, or two for index 42 with two rounds
            // loaded, each receiving the item index.
            if (Master.Use.GIDW(num_item).index != 42)
            {
                base.StartCoroutine("BulletSound", Master.Use.GIDW(num_item).index);
            }
            else if (num_pellet == 2)
            {
                base.StartCoroutine("BulletSound", Master.Use.GIDW(num_item).index);
                base.StartCoroutine("BulletSound", Master.Use.GIDW(num_item).index);
            }
            else
            {
                base.StartCoroutine("BulletSound", Master.Use.GIDW(num_item).index);
            }
            csManager.obj_this.SendMessage("ActiveAudio", this.message(new object[]
            {
                str,
                this.tr_this,
                false,
                false
            }));
            if (this.num_mychar == "1")
            {
                if (num_noise > 0.4f)
                {
                    num_noise = 0.4f;
                }
                csManager.obj_this.SendMessage("CameraMoving", this.message(new object[]
                {
                    2,
                    num_noise
                }));
            }
            // ActiveNoise receives the raw noise value, not the scaled shake amount.
            this.ActiveNoise(Master.Use.GIDW(num_item).noise);
            // num_shoot counts every shot that passed the stemina check. Character "1" also gains
            // 1 experience per shot, whether or not anything was hit.
            this.num_shoot++;
            if (this.num_mychar == "1")
            {
                this.num_battleexp++;
                this.GetExp(1);
            }
            this.ok_nostemina = true;
        }
        else if (this.num_mychar == "1" && this.ok_nostemina)
        {
            // This gives the same one-time notice as a refused melee swing.
            this.ok_nostemina = false;
            csManager.obj_uiboss.SendMessage("ActiveSystemText", Master.Use.GetLocal(545));
        }
    }

    /// <summary>
    /// Spawns one flying object for a fired round, chosen by gun index. After a short delay it
    /// plays a follow-up sound for some guns. num_type_bullet picks the banked object and its
    /// scale, and v3_force_add and str go to that object with its "Active" message.
    /// </summary>
    private IEnumerator BulletSound(int num_index)
    {
        int num_type_bullet = 0;
        Vector3 v3_force_add = Vector3.zero;
        string str = string.Empty;
        bool ok_fast = false;
        // The force is a random local offset, mostly sideways (x) and up (y) with a small z
        // spread, turned into world space by tr_this. It is scaled by 5 for the Pistol and Shotgun
        // families, 7 for SMG and 10 for Rifle. Index 27 uses its own narrower spread and a scale
        // of 3.
        switch (num_index)
        {
        case 15:
        case 16:
        case 18:
            str = str + "Pistol_Bullet_" + UnityEngine.Random.Range(2, 4).ToString();
            num_type_bullet = 1;
            v3_force_add = this.tr_this.TransformDirection(new Vector3(UnityEngine.Random.Range(0.7f, 1.2f), UnityEngine.Random.Range(0.75f, 1.25f), UnityEngine.Random.Range(-0.4f, 0.4f)));
            v3_force_add *= 5f;
            break;
        case 19:
        case 20:
            str = str + "SMG_Bullet_" + UnityEngine.Random.Range(0, 2).ToString();
            num_type_bullet = 1;
            v3_force_add = this.tr_this.TransformDirection(new Vector3(UnityEngine.Random.Range(0.7f, 1.2f), UnityEngine.Random.Range(0.75f, 1.25f), UnityEngine.Random.Range(-0.4f, 0.4f)));
            v3_force_add *= 7f;
            break;
        case 21:
        case 22:
        case 23:
        case 42:
        case 43:
            str = str + "Shotgun_Bullet_" + UnityEngine.Random.Range(0, 2).ToString();
            num_type_bullet = 2;
            v3_force_add = this.tr_this.TransformDirection(new Vector3(UnityEngine.Random.Range(0.7f, 1.2f), UnityEngine.Random.Range(0.75f, 1.25f), UnityEngine.Random.Range(-0.4f, 0.4f)));
            v3_force_add *= 5f;
            break;
        case 17:
        case 24:
        case 25:
        case 41:
            str = str + "Rifle_Bullet_" + UnityEngine.Random.Range(0, 2).ToString();
            num_type_bullet = 3;
            v3_force_add = this.tr_this.TransformDirection(new Vector3(UnityEngine.Random.Range(0.7f, 1.2f), UnityEngine.Random.Range(0.75f, 1.25f), UnityEngine.Random.Range(-0.4f, 0.4f)));
            v3_force_add *= 10f;
            break;
        case 26:
            str = str + "Rifle_Bullet_" + UnityEngine.Random.Range(0, 2).ToString();
            num_type_bullet = 3;
            v3_force_add = this.tr_this.TransformDirection(new Vector3(UnityEngine.Random.Range(0.7f, 1.2f), UnityEngine.Random.Range(0.75f, 1.25f), UnityEngine.Random.Range(-0.4f, 0.4f)));
            v3_force_add *= 10f;
            // For index 26 fired by character "2" with num_fastshot not 0, the 0.35 s wait below
            // is skipped.
            if (this.num_mychar == "2" && this.num_fastshot != 0)
            {
                ok_fast = true;
            }
            break;
        case 27:
            str = str + "MiniGun_Bullet_" + UnityEngine.Random.Range(0, 2).ToString();
            num_type_bullet = 1;
            v3_force_add = this.tr_this.TransformDirection(new Vector3(UnityEngine.Random.Range(-0.5f, 0.5f), UnityEngine.Random.Range(0f, 0.2f), UnityEngine.Random.Range(-0.4f, 0.4f)));
            v3_force_add *= 3f;
            break;
        }
        // Types 1 and 3 both use "Bullet_0" at different scales, and type 2 uses "Bullet_1". The
        // object is placed at obj_weaponhandD[num_weaponpos], put under the map's "Eff" child and
        // activated before it receives "Active" with type, force and clip name.
        GameObject obj_new = null;
        switch (num_type_bullet)
        {
        case 1:
            obj_new = csBank.BankInOut("Bullet_0", 2, null);
            obj_new.transform.position = this.obj_weaponhandD[this.num_weaponpos].transform.position;
            obj_new.transform.localScale = new Vector3(0.3f, 0.3f, 0.8f);
            break;
        case 2:
            obj_new = csBank.BankInOut("Bullet_1", 2, null);
            obj_new.transform.position = this.obj_weaponhandD[this.num_weaponpos].transform.position;
            obj_new.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
            break;
        case 3:
            obj_new = csBank.BankInOut("Bullet_0", 2, null);
            obj_new.transform.position = this.obj_weaponhandD[this.num_weaponpos].transform.position;
            obj_new.transform.localScale = new Vector3(0.4f, 0.4f, 1f);
            break;
        }
        obj_new.transform.SetParent(this.obj_map.transform.Find("Eff"));
        obj_new.SetActive(true);
        obj_new.SendMessage("Active", this.message(new object[]
        {
            num_type_bullet,
            v3_force_add,
            str
        }));
        // The wait separates the shot from the follow-up sound. Indices 22, 23 and 26 then send
        // "Shotgun_Reload_1", whose fourth argument is true, unlike the other ActiveAudio calls
        // here.
        if (!ok_fast)
        {
            yield return new WaitForSeconds(0.35f);
        }
        switch (num_index)
        {
        case 22:
        case 23:
            csManager.obj_this.SendMessage("ActiveAudio", this.message(new object[]
            {
                "Shotgun_Reload_1",
                this.tr_this,
                false,
                true
            }));
            break;
        case 26:
            csManager.obj_this.SendMessage("ActiveAudio", this.message(new object[]
            {
                "Shotgun_Reload_1",
                this.tr_this,
                false,
                true
            }));
            break;
        }
        yield break;
    }
}
