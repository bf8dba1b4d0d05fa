/*
 * Handles a character's item drops, disassembly and incoming hits. ItemTrash splits or drops a
 * carried record and calls GenPos, which searches outward around the character for open ground and
 * places a world object from csBank.BankInOut there. ItemDisassemble and ItemDisassembleInstance
 * turn a weapon (itemtype 1) or costume (itemtype 3) into a new material record through ItemGet
 * and then pass the old one to GIDR. AttackHitReal lowers life with difficulty scaling, adds buffs
 * and bleeding, restarts Slow_Co and either starts Dead_Co or updates the life bar, while
 * AttackHitCostume wears down the worn costume. StartCoroutineD keeps one running instance per
 * coroutine name in coruotineD.
 */
using Pathfinding;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class csHuman : AIPath {
    /// <summary>
    /// Drops an item on the ground; obj holds the item id string, the count to drop as int, and
    /// ok_leave as bool, which decides whether a fully dropped record is also taken off the carry
    /// list through LeaveItem. Object-use, drop, reload, dress-up and bomb-install coroutines are
    /// stopped first, so none of them can act on the item after it has been dropped.
    /// </summary>
    public void ItemTrash(object[] obj) {
        this.StopCoroutineD("ActiveObj_Co");
        this.StopCoroutineD("DropObj_Co");
        this.StopCoroutineD("Reload_Co");
        this.StopCoroutineD("DressUp_Co");
        this.StopCoroutineD("BombInstall_Co");
        string num_item = (string)obj[0];
        int count = (int)obj[1];
        bool ok_leave = (bool)obj[2];
        bool ok_drop;
        // The handling depends on itemtype. Type 1 is tied to weapon slots, type 2 is a stack with
        // amount and maxcount, and type 3 is always dropped whole. Any other itemtype does
        // nothing.
        switch (Master.Use.GID(num_item).itemtype) {
        case 1:
            // The weapon is holstered and removed only if GenPos placed it. If no spot is found,
            // the character keeps the weapon in its slot unchanged.
            ok_drop = this.GenPos(num_item);
            if (ok_drop) {
                // Only the first slot that holds this item is emptied, through QuickWeaponOut with
                // that slot's index.
                for (int i = 0; i < Master.Use.CCDH(this.num_mychar).weaponslot.Length; i++) {
                    if (Master.Use.CCDH(this.num_mychar).weaponslot[i] == num_item) {
                        this.QuickWeaponOut(i);
                        break;
                    }
                }
                if (ok_leave) {
                    Master.Use.CCDH(this.num_mychar).LeaveItem(num_item);
                }
            }
            break;
        case 2:
            // Character "1" dropping a type-101 stack with ok_leave set takes this path. The
            // dropped amount is counted against every carried stack of the same lowtype, not just
            // num_item, because the amount can be spread across several carried records.
            if (this.num_mychar == "1" && ok_leave && Master.Use.GIDU(num_item).type == 101) {
                List<string> list = new List<string>();
                int total = 0;
                int maxcount = Master.Use.GIDU(num_item).maxcount;
                int lowtype = Master.Use.GIDU(num_item).lowtype;
                // Collects, in carry order, every carried itemtype-2 record of type 101 that
                // shares this lowtype. The drain loop below empties these records from the front.
                for (int j = 0; j < Master.Use.CCDH(this.num_mychar).carryitem.Count; j++) {
                    string carried = Master.Use.CCDH(this.num_mychar).carryitem[j];
                    if (Master.Use.GID(carried).itemtype == 2 && Master.Use.GIDU(carried).type == 101 && Master.Use.GIDU(carried).lowtype == lowtype) {
                        list.Add(carried);
                        total += Master.Use.GIDU(carried).amount;
                    }
                }
                // Each pass creates one new ground record of at most maxcount. For example, count
                // 250 with maxcount 100 produces ground stacks of 100, 100 and 50. If GenPos finds
                // no spot, the new record goes to GIDD and the loop ends, so the rest stays
                // carried.
                do {
                    int dropped = 0;
                    if (count >= maxcount) {
                        string new_num_item = Master.GameData.NewItem((int)Master.Use.GID(num_item).itemtype, this.v3s, this.v3s, Master.Use.GIDU(num_item).index, maxcount);
                        if (this.GenPos(new_num_item)) {
                            dropped = maxcount;
                            count -= maxcount;
                        }
                        else {
                            Master.Use.GIDD(new_num_item);
                            break;
                        }
                    }
                    else {
                        string new_num_item2 = Master.GameData.NewItem((int)Master.Use.GID(num_item).itemtype, this.v3s, this.v3s, Master.Use.GIDU(num_item).index, count);
                        if (this.GenPos(new_num_item2)) {
                            dropped = count;
                            count = 0;
                        }
                        else {
                            Master.Use.GIDD(new_num_item2);
                            break;
                        }
                    }
                    // Takes the dropped amount out of the collected stacks in order. A stack that
                    // holds enough absorbs the rest and the loop stops; otherwise the stack is
                    // zeroed and the remainder moves on. Example: stacks of 30 and 80 with 100
                    // dropped end at 0 and 10.
                    for (int k = 0; k < list.Count; k++) {
                        if (Master.Use.GIDU(list[k]).amount >= dropped) {
                            Master.Use.GIDU(list[k]).amount -= dropped;
                            break;
                        }
                        dropped -= Master.Use.GIDU(list[k]).amount;
                        Master.Use.GIDU(list[k]).amount = 0;
                    }
                } while (count > 0);
            }
            else if (Master.Use.GIDU(num_item).amount > count) {
                string new_num_item3 = Master.GameData.NewItem((int)Master.Use.GID(num_item).itemtype, this.v3s, this.v3s, Master.Use.GIDU(num_item).index, count);
                if (this.GenPos(new_num_item3)) {
                    Master.Use.GIDU(num_item).amount -= count;
                }
                else {
                    // When placement fails, the new record is handed to GIDD and the carried
                    // amount is left as it was.
                    Master.Use.GIDD(new_num_item3);
                }
            }
            else {
                if (Master.Use.GID(num_item).itemtype == 2) {
                    // A stack above maxcount is first broken into full maxcount ground stacks, so
                    // num_item itself is dropped holding at most maxcount. Example: amount 230
                    // with maxcount 100 spawns two stacks of 100 and leaves 30 on num_item.
                    while (Master.Use.GIDU(num_item).amount > Master.Use.GIDU(num_item).maxcount) {
                        string new_num_item4 = Master.GameData.NewItem((int)Master.Use.GID(num_item).itemtype, this.v3s, this.v3s, Master.Use.GIDU(num_item).index, Master.Use.GIDU(num_item).maxcount);
                        this.GenPos(new_num_item4);
                        Master.Use.GIDU(num_item).amount -= Master.Use.GIDU(num_item).maxcount;
                    }
                    // The remaining record is placed itself, and it leaves the carry list only
                    // when it was placed and ok_leave is set.
                    ok_drop = this.GenPos(num_item);
                    if (ok_drop && ok_leave) {
                        Master.Use.CCDH(this.num_mychar).LeaveItem(num_item);
                    }
                }
                else {
                    ok_drop = this.GenPos(num_item);
                    if (ok_drop && ok_leave) {
                        Master.Use.CCDH(this.num_mychar).LeaveItem(num_item);
                    }
                }
            }
            // ArrayItem runs after every type-2 branch, whether or not anything actually reached
            // the ground.
            Master.Use.CCDH(this.num_mychar).ArrayItem();
            break;
        case 3:
            // Type 3 follows the same rule as type 1 without the slot step: it leaves the carry
            // list only when placed and ok_leave is set.
            ok_drop = this.GenPos(num_item);
            if (ok_drop) {
                if (ok_leave) {
                    Master.Use.CCDH(this.num_mychar).LeaveItem(num_item);
                }
            }
            break;
        }
    }

    /// <summary>
    /// Finds a ground point near the character and, if there is one, places the item's world object
    /// there; it returns whether placement happened. It searches 20 rings whose radius starts at
    /// 1.5 and grows by 1.4 each ring (1.5, 2.9, 4.3 and so on). In each ring it tries forward and
    /// then backward, and for each of those it tries 15 sideways offsets mirrored left and right.
    /// The !result conditions end every loop at the first valid spot.
    /// </summary>
    private bool GenPos(string num_item) {
        bool result = false;
        Vector3 position = this.tr_this.position;
        // The obstacle ray starts half a unit above the character's position.
        Vector3 vector = this.tr_this.position + new Vector3(0f, 0.5f, 0f);
        float maxDistance = 1.5f;
        for (int i = 0; i < 20 && !result; i++) {
            for (int j = 0; j < 2 && !result; j++) {
                float offset = 0f;
                for (int k = 0; k < 15 && !result; k++) {
                    for (int l = 0; l < 2 && !result; l++) {
                        float side = offset;
                        if (l == 1) {
                            side *= -1f;
                        }
                        // The local direction blends sideways by side and forward by 1 - |side|.
                        // The offset grows by 0.0714 per step, so the 15th step reaches 14 ×
                        // 0.0714 = 0.9996, which sweeps from straight ahead to almost directly
                        // sideways.
                        Vector3 localDir = new Vector3(side, 0f, 1f - Mathf.Abs(side));
                        Vector3 normalized = this.tr_this.TransformDirection(localDir).normalized;
                        if (j == 1) {
                            normalized *= -1f;
                        }
                        // The probe point and the obstacle ray both use maxDistance - 0.5, so the
                        // first ring actually tests points 1.0 unit away.
                        Vector3 probe = this.tr_this.position + normalized * (maxDistance - 0.5f);
                        RaycastHit raycastHit;
                        // A spot counts only if the obstacle mask reports no hit between the
                        // raised origin and the spot. A second ray is then cast down from 50 units
                        // above the spot, reaching 60 units, and it must strike a collider on
                        // layer 8; its hit point becomes the drop position.
                        if (!Physics.Raycast(vector, normalized, out raycastHit, maxDistance - 0.5f, 4265728)) {
                            probe.y += 50f;
                            if (Physics.Raycast(probe, Vector3.down, out raycastHit, 60f, 4273920)) {
                                if (raycastHit.collider.gameObject.layer == 8) {
                                    position = raycastHit.point;
                                    result = true;
                                }
                            }
                        }
                    }
                    offset += 0.0714f;
                }
            }
            maxDistance += 1.4f;
        }
        if (result) {
            Vector3 origin = this.tr_this.position;
            Vector3 target = position;
            origin.y = 0f;
            target.y = 0f;
            Vector3 dir = (target - origin).normalized;
            // Yaw is computed toward the spot on the flattened plane, in degrees (57.29578 is
            // 180/π). Adding 180 turns the object's forward axis back toward the character.
            float angle = Mathf.Atan2(dir.x, dir.z) * 57.29578f;
            angle += 180f;
            GameObject gameObject = csBank.BankInOut(Master.Use.ItemBankName(2, num_item, 1), 2, null);
            // Stamps GetBI().totaltime as the drop time on whichever record matches the itemtype:
            // GIDW for 1, GIDU for 2, GIDC for 3.
            switch (Master.Use.GID(num_item).itemtype) {
            case 1:
                Master.Use.GIDW(num_item).time = Master.Use.GetBI().totaltime;
                break;
            case 2:
                Master.Use.GIDU(num_item).time = Master.Use.GetBI().totaltime;
                break;
            case 3:
                Master.Use.GIDC(num_item).time = Master.Use.GetBI().totaltime;
                break;
            }
            // The object is parented under the map's "Obj" child, raised 0.1 above the hit point,
            // and given unit scale and the computed yaw before it is shown.
            Transform transform = this.obj_map.transform.Find("Obj");
            gameObject.transform.SetParent(transform);
            position.y += 0.1f;
            gameObject.transform.position = position;
            gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
            gameObject.transform.localEulerAngles = new Vector3(0f, angle, 0f);
            gameObject.SetActive(true);
            // For itemtype-1 records of type 2, the model's Reddot, Laser and Silencer children
            // are first hidden according to lowtype. Lowtypes 4, 5 and 7 hide all three, 6 hides
            // Reddot and Laser, 8 hides Silencer and Laser, and 9 hides Laser only. Each gm entry
            // then re-enables one child: 1 for Reddot, 2 for Silencer, 4 for Laser.
            if (Master.Use.GID(num_item).itemtype == 1 && Master.Use.GIDW(num_item).type == 2) {
                switch (Master.Use.GIDW(num_item).lowtype) {
                case 4:
                case 5:
                    gameObject.transform.Find("Obj").GetChild(0).transform.Find("Reddot").gameObject.SetActive(false);
                    gameObject.transform.Find("Obj").GetChild(0).transform.Find("Laser").gameObject.SetActive(false);
                    gameObject.transform.Find("Obj").GetChild(0).transform.Find("Silencer").gameObject.SetActive(false);
                    break;
                case 6:
                    gameObject.transform.Find("Obj").GetChild(0).transform.Find("Reddot").gameObject.SetActive(false);
                    gameObject.transform.Find("Obj").GetChild(0).transform.Find("Laser").gameObject.SetActive(false);
                    break;
                case 7:
                    gameObject.transform.Find("Obj").GetChild(0).transform.Find("Reddot").gameObject.SetActive(false);
                    gameObject.transform.Find("Obj").GetChild(0).transform.Find("Laser").gameObject.SetActive(false);
                    gameObject.transform.Find("Obj").GetChild(0).transform.Find("Silencer").gameObject.SetActive(false);
                    break;
                case 8:
                    gameObject.transform.Find("Obj").GetChild(0).transform.Find("Silencer").gameObject.SetActive(false);
                    gameObject.transform.Find("Obj").GetChild(0).transform.Find("Laser").gameObject.SetActive(false);
                    break;
                case 9:
                    gameObject.transform.Find("Obj").GetChild(0).transform.Find("Laser").gameObject.SetActive(false);
                    break;
                }
                if (Master.Use.GIDW(num_item).gm.Count != 0) {
                    string str = string.Empty;
                    for (int l = 0; l < Master.Use.GIDW(num_item).gm.Count; l++) {
                        switch (Master.Use.GIDW(num_item).gm[l]) {
                        case 1:
                            str = "Reddot";
                            break;
                        case 2:
                            str = "Silencer";
                            break;
                        case 4:
                            str = "Laser";
                            break;
                        }
                        gameObject.transform.Find("Obj").GetChild(0).transform.Find(str).gameObject.SetActive(true);
                    }
                }
            }
            // Plays the object's Animation component and passes num_item to the placed object
            // through SetDropObjNum.
            gameObject.GetComponent<Animation>().Play();
            gameObject.SendMessage("SetDropObjNum", num_item);
        }
        return result;
    }

    /// <summary>
    /// Breaks a weapon or costume into material scaled by its remaining durathis. An equipped
    /// weapon is first holstered from its slot. The record leaves the carry list before the
    /// material is made, and it is passed to GIDR at the end for any itemtype; a type-2 record only
    /// gets the removal and GIDR.
    /// </summary>
    public void ItemDisassemble(string num_item) {
        if (Master.Use.GID(num_item).itemtype == 1) {
            for (int i = 0; i < Master.Use.CCDH(this.num_mychar).weaponslot.Length; i++) {
                if (Master.Use.CCDH(this.num_mychar).weaponslot[i] == num_item) {
                    this.QuickWeaponOut(i);
                    break;
                }
            }
        }
        Master.Use.CCDH(this.num_mychar).LeaveItem(num_item);
        switch (Master.Use.GID(num_item).itemtype) {
        case 1: {
            // Material count is ceil(durathis × 0.001) + 1, so durathis 2500 gives 3 + 1 = 4 units
            // of index 37, and durathis 0 still gives 1.
            int count = Mathf.CeilToInt((float)Master.Use.GIDW(num_item).durathis * 0.001f) + 1;
            string material = Master.GameData.NewItem(2, this.v3s, this.v3s, 37, count);
            // Only character "1" shows the system text, built from local string 551 and the
            // material's localized name and amount.
            if (this.num_mychar == "1") {
                csManager.obj_uiboss.SendMessage("ActiveSystemText", Master.Use.GetLocal(551) + ":" + Master.Use.GetLocal(Master.Use.GIDU(material).name) + " " + Master.Use.GIDU(material).amount.ToString());
            }
            this.ItemGet(material);
            break;
        }
        case 3: {
            // Costumes use a smaller factor. Durathis 12000 gives ceil(2.4) + 1 = 4 units of index
            // 38.
            int count2 = Mathf.CeilToInt((float)Master.Use.GIDC(num_item).durathis * 0.0002f) + 1;
            string material2 = Master.GameData.NewItem(2, this.v3s, this.v3s, 38, count2);
            if (this.num_mychar == "1") {
                csManager.obj_uiboss.SendMessage("ActiveSystemText", Master.Use.GetLocal(551) + ":" + Master.Use.GetLocal(Master.Use.GIDU(material2).name) + " " + Master.Use.GIDU(material2).amount.ToString());
            }
            this.ItemGet(material2);
            break;
        }
        }
        // GIDR runs after ItemGet, so the character already holds the material by the time the old
        // record is handed over.
        Master.Use.GIDR(num_item);
    }

    /// <summary>
    /// Works like ItemDisassemble, but always yields exactly one unit of material, index 37 for
    /// weapons and 38 for costumes, whatever the durability.
    /// </summary>
    public void ItemDisassembleInstance(string num_item) {
        if (Master.Use.GID(num_item).itemtype == 1) {
            for (int i = 0; i < Master.Use.CCDH(this.num_mychar).weaponslot.Length; i++) {
                if (Master.Use.CCDH(this.num_mychar).weaponslot[i] == num_item) {
                    this.QuickWeaponOut(i);
                    break;
                }
            }
        }
        Master.Use.CCDH(this.num_mychar).LeaveItem(num_item);
        switch (Master.Use.GID(num_item).itemtype) {
        case 1: {
            string material = Master.GameData.NewItem(2, this.v3s, this.v3s, 37, 1);
            if (this.num_mychar == "1") {
                csManager.obj_uiboss.SendMessage("ActiveSystemText", Master.Use.GetLocal(551) + ":" + Master.Use.GetLocal(Master.Use.GIDU(material).name) + " " + Master.Use.GIDU(material).amount.ToString());
            }
            this.ItemGet(material);
            break;
        }
        case 3: {
            string material2 = Master.GameData.NewItem(2, this.v3s, this.v3s, 38, 1);
            if (this.num_mychar == "1") {
                csManager.obj_uiboss.SendMessage("ActiveSystemText", Master.Use.GetLocal(551) + ":" + Master.Use.GetLocal(Master.Use.GIDU(material2).name) + " " + Master.Use.GIDU(material2).amount.ToString());
            }
            this.ItemGet(material2);
            break;
        }
        }
        Master.Use.GIDR(num_item);
    }

    /// <summary>
    /// Applies one hit. obj holds the attack type string, the attacker GameObject, the weapon item
    /// id (or "Bomb", or empty), the damage float and a critical flag. Negative damage skips life
    /// loss, buffs, slow and text, but still resets timing_restore, rolls bleeding and checks for
    /// death.
    /// </summary>
    public void AttackHitReal(object[] obj) {
        string attackType = (string)obj[0];
        GameObject attacker = (GameObject)obj[1];
        string num_item = (string)obj[2];
        float damage = (float)obj[3];
        bool isCrit = (bool)obj[4];
        if (damage >= 0f) {
            if (num_item != "Bomb") {
                // Handles a hit from behind. If the victim's forward vector nearly matches the
                // attacker-to-victim direction (squared difference ≤ 0.1, about 18 degrees or
                // less), the hit becomes critical and damage is multiplied by a random 1.25 to
                // 1.75. Bomb hits never get this.
                Vector3 normalized = (this.obj_this.transform.position - attacker.transform.position).normalized;
                if ((this.obj_this.transform.TransformDirection(Vector3.forward) - normalized).sqrMagnitude <= 0.1f) {
                    isCrit = true;
                    damage *= UnityEngine.Random.Range(1.25f, 1.75f);
                }
            }
            // Character "1" has its damage value itself rescaled by difficulty. Difficulty 1
            // lowers it, 2 to 4 raise it, weapon type 1 is raised most and type 2 least, and
            // difficulty 0 leaves it as is. Example: difficulty 3 with a type-1 weapon turns 50
            // into 90. The rescaled value then drives the buffs, text and camera shake below.
            if (this.num_mychar == "1") {
                switch (Master.Use.GetBI().difficulty) {
                case 1:
                    damage *= 0.75f;
                    break;
                case 2:
                    if (!string.IsNullOrEmpty(num_item) && num_item != "Bomb") {
                        switch (Master.Use.GIDW(num_item).type) {
                        case 1:
                            damage *= 1.4f;
                            break;
                        case 2:
                            damage *= 1f;
                            break;
                        default:
                            damage *= 1.2f;
                            break;
                        }
                    }
                    else {
                        damage *= 1.2f;
                    }
                    break;
                case 3:
                    if (!string.IsNullOrEmpty(num_item) && num_item != "Bomb") {
                        switch (Master.Use.GIDW(num_item).type) {
                        case 1:
                            damage *= 1.8f;
                            break;
                        case 2:
                            damage *= 1.2f;
                            break;
                        default:
                            damage *= 1.5f;
                            break;
                        }
                    }
                    else {
                        damage *= 1.5f;
                    }
                    break;
                case 4:
                    if (!string.IsNullOrEmpty(num_item) && num_item != "Bomb") {
                        switch (Master.Use.GIDW(num_item).type) {
                        case 1:
                            damage *= 2.4f;
                            break;
                        case 2:
                            damage *= 1.6f;
                            break;
                        default:
                            damage *= 2f;
                            break;
                        }
                    }
                    else {
                        damage *= 2f;
                    }
                    break;
                }
                Master.Use.CCDH(this.num_mychar).life -= damage;
            }
            else if (this.num_mychar == "2") {
                Master.Use.CCDH(this.num_mychar).life -= damage;
            }
            else if (this.ok_defence) {
                Master.Use.CCDH(this.num_mychar).life -= damage;
            }
            else {
                switch (Master.Use.GetBI().difficulty) {
                case 0:
                    Master.Use.CCDH(this.num_mychar).life -= damage;
                    break;
                case 1:
                    Master.Use.CCDH(this.num_mychar).life -= damage * 1.33f;
                    break;
                case 2:
                    if (!string.IsNullOrEmpty(num_item) && num_item != "Bomb") {
                        switch (Master.Use.GIDW(num_item).type) {
                        case 1:
                            Master.Use.CCDH(this.num_mychar).life -= damage * 0.7f;
                            break;
                        case 2:
                            Master.Use.CCDH(this.num_mychar).life -= damage * 0.75f;
                            break;
                        default:
                            Master.Use.CCDH(this.num_mychar).life -= damage * 0.8f;
                            break;
                        }
                    }
                    else {
                        Master.Use.CCDH(this.num_mychar).life -= damage * 0.8f;
                    }
                    break;
                case 3:
                    if (!string.IsNullOrEmpty(num_item) && num_item != "Bomb") {
                        switch (Master.Use.GIDW(num_item).type) {
                        case 1:
                            Master.Use.CCDH(this.num_mychar).life -= damage * 0.6f;
                            break;
                        case 2:
                            Master.Use.CCDH(this.num_mychar).life -= damage * 0.8f;
                            break;
                        default:
                            Master.Use.CCDH(this.num_mychar).life -= damage * 0.7f;
                            break;
                        }
                    }
                    else {
                        Master.Use.CCDH(this.num_mychar).life -= damage * 0.7f;
                    }
                    break;
                case 4:
                    if (!string.IsNullOrEmpty(num_item) && num_item != "Bomb") {
                        switch (Master.Use.GIDW(num_item).type) {
                        case 1:
                            Master.Use.CCDH(this.num_mychar).life -= damage * 2.4f;
                            break;
                        case 2:
                            Master.Use.CCDH(this.num_mychar).life -= damage * 1.8f;
                            break;
                        default:
                            Master.Use.CCDH(this.num_mychar).life -= damage * 2.1f;
                            break;
                        }
                    }
                    else {
                        Master.Use.CCDH(this.num_mychar).life -= damage * 2.1f;
                    }
                    break;
                }
            }
            // Buff 12 gains floor(damage / 10) for Gun, / 15 for Melee or / 20 for Hand, plus 2 on
            // a critical. A Gun hit of 47 gives 4, or 6 if critical; a total of zero adds no buff.
            int buffAmount = 0;
            if (attackType != null) {
                if (!(attackType == "Hand")) {
                    if (!(attackType == "Melee")) {
                        if (attackType == "Gun") {
                            buffAmount = Mathf.FloorToInt(damage / 10f);
                        }
                    }
                    else {
                        buffAmount = Mathf.FloorToInt(damage / 15f);
                    }
                }
                else {
                    buffAmount = Mathf.FloorToInt(damage / 20f);
                }
            }
            if (isCrit) {
                buffAmount += 2;
            }
            if (buffAmount > 0) {
                Master.Use.CCDH(this.num_mychar).GetBuff(12, buffAmount);
            }
            // A non-defending target restarts Slow_Co with the weapon's index when ItemCheckSimple
            // accepts num_item, and with 7 otherwise; bombs apply no slow. The name-based stop
            // before the start keeps only one slow running.
            if (!this.ok_defence) {
                if (num_item != "Bomb") {
                    base.StopCoroutine("Slow_Co");
                    if (Master.Use.ItemCheckSimple(num_item)) {
                        base.StartCoroutine("Slow_Co", Master.Use.GIDW(num_item).index);
                    }
                    else {
                        base.StartCoroutine("Slow_Co", 7);
                    }
                }
                // The damage text is floored, and style 1 marks a critical.
                string damageText = Mathf.FloorToInt(damage).ToString();
                if (isCrit) {
                    this.ActiveText(damageText, 1);
                }
                else {
                    this.ActiveText(damageText, 0);
                }
            }
            else {
                string damageText = Mathf.FloorToInt(damage).ToString();
                if (isCrit) {
                    this.ActiveText(damageText, 1);
                }
                else {
                    this.ActiveText(damageText, 0);
                }
            }
        }
        // timing_restore is reset to 4 on every hit, including ones with negative damage.
        this.timing_restore = 4f;
        // The bleed score is damage × 1, 0.75 or 0.5 for Gun, Melee or Hand, doubled on a
        // critical. It uses whatever damage value is left after the steps above.
        float bleed = 0f;
        if (attackType != null) {
            if (!(attackType == "Hand")) {
                if (!(attackType == "Melee")) {
                    if (attackType == "Gun") {
                        bleed = damage * 1f;
                    }
                }
                else {
                    bleed = damage * 0.75f;
                }
            }
            else {
                bleed = damage * 0.5f;
            }
        }
        if (isCrit) {
            bleed *= 2f;
        }
        // When state_fitness is nonzero, the score is multiplied by 1 + 1 / fitness; character "1"
        // adds achi_fitness to fitness first. Fitness 50 gives × 1.02. A random roll out of 250
        // that falls under the score adds ceil(score / 20) bleed stacks, capped at 5, and places a
        // blood mark within 1.5 units.
        if (Master.Use.CCDH(this.num_mychar).state_fitness != 0) {
            if (this.num_mychar == "1") {
                bleed *= 100f / (Master.Use.CCDH(this.num_mychar).state_fitness + Master.Use.CCDH(this.num_mychar).AHD.achi_fitness) * 0.01f + 1f;
            }
            else {
                bleed *= 100f / Master.Use.CCDH(this.num_mychar).state_fitness * 0.01f + 1f;
            }
            if (UnityEngine.Random.Range(0f, 250f) < bleed) {
                int count = Mathf.CeilToInt(bleed / 20f);
                if (count > 5) {
                    count = 5;
                }
                Master.Use.CCDH(this.num_mychar).GetBuff(8, count);
                this.Blood(this.tr_this.position + new Vector3(UnityEngine.Random.Range(-1.5f, 1.5f), 0f, UnityEngine.Random.Range(-1.5f, 1.5f)));
            }
        }
        else {
            // With state_fitness at zero, 0 to 2 bleed stacks are added at random, because the
            // integer Random.Range excludes 3.
            int bleedCount = UnityEngine.Random.Range(0, 3);
            if (bleedCount > 0) {
                Master.Use.CCDH(this.num_mychar).GetBuff(8, bleedCount);
                this.Blood(this.tr_this.position + new Vector3(UnityEngine.Random.Range(-1.5f, 1.5f), 0f, UnityEngine.Random.Range(-1.5f, 1.5f)));
            }
        }
        // At zero life, a character not already Dead starts Dead_Co. A bomber first has
        // BomberDead_Co stopped: a Gun hit goes to BomberDeadActive unless the bomber is
        // defending, and Hand or Melee hits start Dead_Co.
        if (Master.Use.CCDH(this.num_mychar).life <= 0f) {
            if (this.this_action != csHuman.ActionState.Dead) {
                if (this.ok_bomber) {
                    this.StopCoroutineD("BomberDead_Co");
                    if (attackType != null) {
                        if (!(attackType == "Hand")) {
                            if (!(attackType == "Melee")) {
                                if (!(attackType == "Gun")) {
                                    return;
                                }
                                if (!this.ok_defence) {
                                    this.BomberDeadActive();
                                    return;
                                }
                                this.StartCoroutineD("Dead_Co");
                                return;
                            }
                        }
                        this.StartCoroutineD("Dead_Co");
                        return;
                    }
                }
                else {
                    this.StartCoroutineD("Dead_Co");
                }
            }
        }
        else {
            // While alive, the life bar's x scale is set to life / lifemax. For character "1", the
            // camera also shakes by damage × 0.05, capped at 0.5, so 20 damage gives 1.0, which is
            // reduced to 0.5.
            this.obj_lifestate.transform.localScale = new Vector3(Master.Use.CCDH(this.num_mychar).life / Master.Use.CCDH(this.num_mychar).lifemax, 0.15f, 1f);
            if (this.num_mychar == "1") {
                float shake = damage * 0.05f;
                if (shake > 0.5f) {
                    shake = 0.5f;
                }
                csManager.obj_this.SendMessage("CameraMoving", this.message(new object[] { 2, shake }));
            }
        }
    }

    /// <summary>
    /// Slows walking according to num_temp, which is a weapon index or 7. black is the speed cut
    /// and num_slowtime gains extra seconds, so repeated hits add to the remaining time. Speed ends
    /// as 1 - black with a floor of 0.1 and returns to 1 once num_slowtime counts down. Example: 14
    /// gives speed 0.3 and adds 1 second; an index missing from the table adds nothing and leaves
    /// speed at 1.
    /// </summary>
    private IEnumerator Slow_Co(int num_temp) {
        float black = 0f;
        switch (num_temp) {
        case 1:
            black = 0.1f;
            this.num_slowtime += 0.3f;
            break;
        case 2:
            black = 0.2f;
            this.num_slowtime += 0.3f;
            break;
        case 3:
            black = 0.1f;
            this.num_slowtime += 0.3f;
            break;
        case 4:
            black = 0.2f;
            this.num_slowtime += 0.3f;
            break;
        case 5:
            black = 0.3f;
            this.num_slowtime += 0.3f;
            break;
        case 6:
            black = 0.2f;
            this.num_slowtime += 0.3f;
            break;
        case 7:
            black = 0.3f;
            this.num_slowtime += 0.4f;
            break;
        case 8:
            black = 0.3f;
            this.num_slowtime += 0.4f;
            break;
        case 9:
            black = 0.2f;
            this.num_slowtime += 0.4f;
            break;
        case 10:
            black = 0.3f;
            this.num_slowtime += 0.4f;
            break;
        case 11:
            black = 0.5f;
            this.num_slowtime += 0.5f;
            break;
        case 12:
            black = 0.3f;
            this.num_slowtime += 0.7f;
            break;
        case 13:
            black = 0.5f;
            this.num_slowtime += 0.7f;
            break;
        case 14:
            black = 0.7f;
            this.num_slowtime += 1f;
            break;
        case 15:
            black = 0f;
            this.num_slowtime += 0f;
            break;
        case 16:
            black = 0.2f;
            this.num_slowtime += 0.2f;
            break;
        case 17:
            black = 0.4f;
            this.num_slowtime += 0.3f;
            break;
        case 18:
            black = 0.1f;
            this.num_slowtime += 0.1f;
            break;
        case 19:
            black = 0.2f;
            this.num_slowtime += 0.1f;
            break;
        case 20:
            black = 0.2f;
            this.num_slowtime += 0.2f;
            break;
        case 21:
            black = 0.4f;
            this.num_slowtime += 0.3f;
            break;
        case 22:
            black = 0.4f;
            this.num_slowtime += 0.5f;
            break;
        case 23:
            black = 0.4f;
            this.num_slowtime += 0.5f;
            break;
        case 24:
            black = 0.3f;
            this.num_slowtime += 0.3f;
            break;
        case 25:
            black = 0.3f;
            this.num_slowtime += 0.3f;
            break;
        case 26:
            black = 0.5f;
            this.num_slowtime += 0.5f;
            break;
        case 27:
            black = 0.2f;
            this.num_slowtime += 0.2f;
            break;
        case 28:
            black = 0f;
            this.num_slowtime += 0f;
            break;
        case 29:
            black = 0.2f;
            this.num_slowtime += 0.3f;
            break;
        case 30:
            black = 0.4f;
            this.num_slowtime += 0.5f;
            break;
        case 31:
            black = 0.5f;
            this.num_slowtime += 0.7f;
            break;
        case 32:
            black = 0.6f;
            this.num_slowtime += 0.9f;
            break;
        case 33:
            black = 0f;
            this.num_slowtime += 0f;
            break;
        case 34:
            black = 0.3f;
            this.num_slowtime += 0.4f;
            break;
        case 35:
            black = 0.2f;
            this.num_slowtime += 0.2f;
            break;
        case 36:
            black = 0.2f;
            this.num_slowtime += 0.2f;
            break;
        case 37:
            black = 0.3f;
            this.num_slowtime += 0.3f;
            break;
        case 38:
            black = 0.2f;
            this.num_slowtime += 0.2f;
            break;
        case 39:
            black = 0.3f;
            this.num_slowtime += 0.4f;
            break;
        case 40:
            black = 0.5f;
            this.num_slowtime += 0.6f;
            break;
        case 41:
            black = 0.4f;
            this.num_slowtime += 0.4f;
            break;
        case 42:
            black = 0.3f;
            this.num_slowtime += 0.4f;
            break;
        case 43:
            black = 0.3f;
            this.num_slowtime += 0.4f;
            break;
        case 44:
            black = 0.2f;
            this.num_slowtime += 0.3f;
            break;
        case 45:
            black = 0.5f;
            this.num_slowtime += 0.6f;
            break;
        }
        if (1f - black < this.speed_walkslow) {
            this.speed_walkslow = 1f - black;
        }
        if (this.speed_walkslow < 0.1f) {
            this.speed_walkslow = 0.1f;
        }
        this.speed_walkslow = 1f - black;
        if (this.speed_walkslow < 0.1f) {
            this.speed_walkslow = 0.1f;
        }
        // num_slowtime drops by deltaTime each frame and can end slightly negative. That leftover
        // is subtracted from the time the next slow adds.
        if (this.num_slowtime > 0f) {
            while (this.num_slowtime > 0f) {
                this.num_slowtime -= Time.deltaTime;
                yield return null;
            }
        }
        this.speed_walkslow = 1f;
        yield break;
    }

    /// <summary>
    /// Wears down the equipped costume by the hit's damage: × 1 for Gun, × 1.5 for Melee, × 0.5 for
    /// Hand. It is skipped when the costume's hm is 5 or its durathis is already at 0.0001 or
    /// below. Example: durathis 30 hit by Melee for 25 falls below the threshold and is set to 0.
    /// </summary>
    public void AttackHitCostume(object[] obj) {
        if (Master.Use.GIDC(Master.Use.CCDH(this.num_mychar).usecostume).hm != 5 && Master.Use.GIDC(Master.Use.CCDH(this.num_mychar).usecostume).durathis > 0.0001f) {
            string attackType = (string)obj[0];
            float damage = (float)obj[3];
            if (attackType != null) {
                if (!(attackType == "Hand")) {
                    if (!(attackType == "Melee")) {
                        if (attackType == "Gun") {
                            Master.Use.GIDC(Master.Use.CCDH(this.num_mychar).usecostume).durathis -= damage * 1f;
                        }
                    }
                    else {
                        Master.Use.GIDC(Master.Use.CCDH(this.num_mychar).usecostume).durathis -= damage * 1.5f;
                    }
                }
                else {
                    Master.Use.GIDC(Master.Use.CCDH(this.num_mychar).usecostume).durathis -= damage * 0.5f;
                }
            }
            // When durability falls to the threshold, it is set to exactly 0. For character "1",
            // SetCostume is called again with the same costume and system text 546 is shown.
            if (Master.Use.GIDC(Master.Use.CCDH(this.num_mychar).usecostume).durathis <= 0.0001f) {
                Master.Use.GIDC(Master.Use.CCDH(this.num_mychar).usecostume).durathis = 0f;
                if (this.num_mychar == "1") {
                    Master.Use.CCDH("1").SetCostume(Master.Use.CCDH("1").usecostume);
                    csManager.obj_uiboss.SendMessage("ActiveSystemText", Master.Use.GetLocal(546));
                }
            }
        }
    }

    public void AttackHitDelay() {
    }

    /// <summary>
    /// Plays a light hit reaction. Hit_i gets 1 to 3 (the integer Random.Range excludes 4) before
    /// the Hit_s trigger fires.
    /// </summary>
    public void AttackSmall() {
        this.ani_this.SetInteger("Hit_i", UnityEngine.Random.Range(1, 4));
        this.ani_this.SetTrigger("Hit_s");
    }

    /// <summary>
    /// Plays a heavier hit reaction. It first records in ok_reloading whether a reload was under
    /// way, so AttackWound_Co can restart it. It then stops every action coroutine the wound
    /// interrupts and restarts AttackWound_Co.
    /// </summary>
    public void AttackWound() {
        this.ok_reloading = this.ok_reload;
        this.StopCoroutineD("AttackWound_Co");
        this.StopCoroutineD("WeaponOutput_Co");
        this.StopCoroutineD("MeleeAttack_Co");
        this.StopCoroutineD("ActiveObj_Co");
        this.StopCoroutineD("DropObj_Co");
        this.StopCoroutineD("Reload_Co");
        this.StopCoroutineD("SitUp_Co");
        this.StopCoroutineD("FearUp_Co");
        this.StopCoroutineD("DressUp_Co");
        this.StopCoroutineD("BombInstall_Co");
        this.StartCoroutineD("AttackWound_Co");
    }

    /// <summary>
    /// Holds the character in Delay for 0.75 seconds and then returns it to the action it was in.
    /// The previous action is saved only when not already in Delay, so a second wound keeps the
    /// first saved action; a sitting character resumes as Idle.
    /// </summary>
    private IEnumerator AttackWound_Co() {
        if (this.this_action != csHuman.ActionState.Delay) {
            if (this.this_action != csHuman.ActionState.Sit) {
                this.this_actionnext = this.this_action;
            }
            else {
                this.this_actionnext = csHuman.ActionState.Idle;
            }
        }
        this.this_action = csHuman.ActionState.Delay;
        this.ani_this.SetTrigger("Hit_t");
        this.ani_this.SetInteger("MovingState", 0);
        // Melee and Gun actions resume in ReadyWeapon with timing_rof at 0. Other actions take
        // timing_rof from the rof of the weapon in slot 0.
        if (this.this_actionnext == csHuman.ActionState.Melee || this.this_actionnext == csHuman.ActionState.Gun) {
            this.timing_rof = 0f;
            this.this_actionsub = csHuman.ActionStateSub.ReadyWeapon;
        }
        else {
            string weapon = Master.Use.CCDH(this.num_mychar).weaponslot[0];
            this.timing_rof = Master.Use.GIDW(weapon).rof;
        }
        // Object use and object drop resume in their move sub-states.
        if (this.this_actionnext == csHuman.ActionState.ActiveObj) {
            this.this_actionsub = csHuman.ActionStateSub.ActiveObjMove;
        }
        else if (this.this_actionnext == csHuman.ActionState.DropObj) {
            this.this_actionsub = csHuman.ActionStateSub.DropObjMove;
        }
        yield return new WaitForSeconds(0.75f);
        this.timing_nowmoving = 0f;
        this.this_action = this.this_actionnext;
        this.this_actionnext = csHuman.ActionState.Idle;
        // After the delay, a pending weapon change runs QuickWeaponChange; otherwise a reload that
        // the hit interrupted is restarted with GunReload.
        if (this.this_actionsub == csHuman.ActionStateSub.ChangeWeapon) {
            this.QuickWeaponChange();
        }
        else if (this.ok_reloading) {
            this.GunReload();
        }
        // Weapon actions draw the weapon if it is not already out.
        if (this.this_action == csHuman.ActionState.Melee || this.this_action == csHuman.ActionState.Gun) {
            if (!this.ok_weapon) {
                this.WeaponOutput();
            }
        }
        yield break;
    }

    /// <summary>
    /// Starts the named coroutine after stopping the instance stored under that name, so only one
    /// instance per name runs. Each known name in the chain gets a fresh enumerator, which is
    /// stored in coruotineD and started; a name outside the chain gets no new enumerator.
    /// </summary>
    public void StartCoroutineD(string name_co) {
        if (this.coruotineD.ContainsKey(name_co)) {
            base.StopCoroutine(this.coruotineD[name_co]);
        }
        if (name_co != null) {
            if (!(name_co == "WeaponOutput_Co")) {
                if (!(name_co == "MeleeAttack_Co")) {
                    if (!(name_co == "AttackWound_Co")) {
                        if (!(name_co == "ActiveObj_Co")) {
                            if (!(name_co == "DropObj_Co")) {
                                if (!(name_co == "Reload_Co")) {
                                    if (!(name_co == "SitDown_Co")) {
                                        if (!(name_co == "SitUp_Co")) {
                                            if (!(name_co == "FearDown_Co")) {
                                                if (!(name_co == "FearUp_Co")) {
                                                    if (!(name_co == "DressUp_Co")) {
                                                        if (!(name_co == "Dead_Co")) {
                                                            if (!(name_co == "FlashBlink_Co")) {
                                                                if (!(name_co == "BombInstall_Co")) {
                                                                    if (!(name_co == "BomberDead_Co")) {
                                                                        if (name_co == "FastShot_Co") {
                                                                            this.coruotineD[name_co] = this.FastShot_Co();
                                                                        }
                                                                    }
                                                                    else {
                                                                        this.coruotineD[name_co] = this.BomberDead_Co();
                                                                    }
                                                                }
                                                                else {
                                                                    this.coruotineD[name_co] = this.BombInstall_Co();
                                                                }
                                                            }
                                                            else {
                                                                this.coruotineD[name_co] = this.FlashBlink_Co();
                                                            }
                                                        }
                                                        else {
                                                            this.coruotineD[name_co] = this.Dead_Co();
                                                        }
                                                    }
                                                    else {
                                                        this.coruotineD[name_co] = this.DressUp_Co();
                                                    }
                                                }
                                                else {
                                                    this.coruotineD[name_co] = this.FearUp_Co();
                                                }
                                            }
                                            else {
                                                this.coruotineD[name_co] = this.FearDown_Co();
                                            }
                                        }
                                        else {
                                            this.coruotineD[name_co] = this.SitUp_Co();
                                        }
                                    }
                                    else {
                                        this.coruotineD[name_co] = this.SitDown_Co();
                                    }
                                }
                                else {
                                    this.coruotineD[name_co] = this.Reload_Co();
                                }
                            }
                            else {
                                this.coruotineD[name_co] = this.DropObj_Co();
                            }
                        }
                        else {
                            this.coruotineD[name_co] = this.ActiveObj_Co();
                        }
                    }
                    else {
                        this.coruotineD[name_co] = this.AttackWound_Co();
                    }
                }
                else {
                    this.coruotineD[name_co] = this.MeleeAttack_Co();
                }
            }
            else {
                this.coruotineD[name_co] = this.WeaponOutput_Co();
            }
        }
        base.StartCoroutine(this.coruotineD[name_co]);
    }
}
