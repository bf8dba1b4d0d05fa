/*
 * Keeps the gameplay HUD's quick slots and player panels in step with the character data held by
 * Use.CCDH. QuickSlotUpdate and QuickSlotUpdateDefence compare cached slot ids with the
 * character's weapon and item slots. On a change, the old icon goes back to csBank and a fresh
 * icon is taken from it and parented under the slot. On every call, ammo, amount and durability
 * readouts are refreshed. The remaining handlers mostly forward input to csManager.obj_player
 * through SendMessage, or open and close the stat-up, name-entry and inventory panels, several of
 * which close one another through their ok_ flags.
 */
using Master;
using UnityEngine;

public partial class csUI : MonoBehaviour
{
    /// <summary>
    /// Rebuilds only the slots whose cached id (num_weaponquick / num_useitemquick) differs from
    /// the character's slot, and refreshes labels on the others. The cached name arrays hold the
    /// bank key each icon was taken with, so that the same key can return the icon later.
    /// </summary>
    private void QuickSlotUpdate()
    {
        // Durability ratio durathis / dura, shared by every branch below; 0.15 or less shows the
        // warning sprite, and 0.0001 or less recolours it.
        float add_dura = 0f;
        // Character "1" is walked here; QuickSlotUpdateDefence does the same for character "2".
        for (int i = 0; i < this.num_weaponquick.Length; i++)
        {
            // A weapon id that GID cannot resolve is blanked in the character data itself, so
            // later lookups in this call and elsewhere see an empty slot instead.
            if (Use.GID(Use.CCDH("1").weaponslot[i]) == null)
            {
                Use.CCDH("1").weaponslot[i] = string.Empty;
            }

            // Only a slot whose id differs from the cached one is rebuilt; unchanged slots fall to
            // the else branch, which only refreshes text and durability.
            if (this.num_weaponquick[i] != Use.CCDH("1").weaponslot[i])
            {
                // "Obj" is the mount point for the slot's icon; its first child is the icon
                // currently shown.
                Transform transform = this.obj_weaponquick[i].transform.Find("Obj");
                // The new id's weapon type picks the branch: 1 and 2 get an icon, 3 shows an empty
                // slot; any other type leaves the slot and its cache untouched, so it is compared
                // again on the next call.
                switch (Use.GIDW(Use.CCDH("1").weaponslot[i]).type)
                {
                    case 1:
                    case 2:
                        {
                            // An empty cache means no icon is mounted, so there is nothing to
                            // return to the bank and GetChild(0) is not touched.
                            if (this.num_weaponquick[i] != string.Empty)
                            {
                                // Mode 1 returns the mounted icon to the bank under the key it was
                                // taken with; this must happen before name_weaponquick is
                                // overwritten below.
                                csBank.BankInOut(this.name_weaponquick[i], 1, transform.GetChild(0).gameObject);
                            }
                            // All slot decorations are cleared first; the type-specific switch
                            // below turns back on only the ones the new weapon needs.
                            this.obj_weaponquick[i].transform.Find("Label_Text_1").GetComponent<UILabel>().text = string.Empty;
                            this.obj_weaponquick[i].transform.Find("Sprite_Dura").GetComponent<UISprite>().enabled = false;
                            this.obj_weaponquick[i].transform.Find("Sprite_Back_Slot").GetComponent<UISprite>().enabled = false;
                            this.obj_weaponquick[i].transform.Find("Sprite_Back_2").GetComponent<UISprite>().enabled = false;
                            // The cache is updated before the icon is built, so the following GIDW
                            // lookups read the new id.
                            this.num_weaponquick[i] = Use.CCDH("1").weaponslot[i];
                            this.name_weaponquick[i] = Use.ItemBankName(2, Use.CCDH("1").weaponslot[i], 2);
                            // Mode 2 takes an icon out of the bank for the new key; it is
                            // reparented under "Obj" and its local transform reset so it sits at
                            // the slot origin at unit scale.
                            GameObject obj = csBank.BankInOut(this.name_weaponquick[i], 2, null);
                            obj.transform.SetParent(transform);
                            obj.transform.localScale = new Vector3(1f, 1f, 1f);
                            obj.transform.localPosition = Vector3.zero;
                            obj.transform.localEulerAngles = Vector3.zero;

                            switch (Use.GIDW(this.num_weaponquick[i]).type)
                            {
                                case 1:
                                    {
                                        // For example, a ratio of 0.12 shows Sprite_Dura in white,
                                        // a ratio of 0 shows it in color_set[0], and 0.5 hides it.
                                        add_dura = Use.GIDW(this.num_weaponquick[i]).durathis / Use.GIDW(this.num_weaponquick[i]).dura;
                                        if (add_dura <= 0.15f)
                                        {
                                            this.obj_weaponquick[i].transform.Find("Sprite_Dura").GetComponent<UISprite>().enabled = true;
                                            if (add_dura <= 0.0001f)
                                            {
                                                this.obj_weaponquick[i].transform.Find("Sprite_Dura").GetComponent<UISprite>().color = this.color_set[0];
                                            }
                                            else
                                            {
                                                this.obj_weaponquick[i].transform.Find("Sprite_Dura").GetComponent<UISprite>().color = Color.white;
                                            }
                                        }
                                        else
                                        {
                                            this.obj_weaponquick[i].transform.Find("Sprite_Dura").GetComponent<UISprite>().enabled = false;
                                        }
                                        break;
                                    }
                                case 2:
                                    {
                                        // Each lowtype first hides its own set of attachment
                                        // children on the icon model, so a pooled icon does not
                                        // keep attachments from an earlier weapon.
                                        switch (Use.GIDW(Use.CCDH("1").weaponslot[i]).lowtype)
                                        {
                                            case 4:
                                            case 5:
                                                // Lowtypes 4, 5 and 7 hide all three attachments; 6
                                                // hides Reddot and Laser; 8 hides Silencer and
                                                // Laser; 9 hides only Laser. Any other lowtype hides
                                                // none.
                                                obj.transform.GetChild(0).transform.Find("Reddot").gameObject.SetActive(false);
                                                obj.transform.GetChild(0).transform.Find("Laser").gameObject.SetActive(false);
                                                obj.transform.GetChild(0).transform.Find("Silencer").gameObject.SetActive(false);
                                                break;
                                            case 6:
                                                obj.transform.GetChild(0).transform.Find("Reddot").gameObject.SetActive(false);
                                                obj.transform.GetChild(0).transform.Find("Laser").gameObject.SetActive(false);
                                                break;
                                            case 7:
                                                obj.transform.GetChild(0).transform.Find("Reddot").gameObject.SetActive(false);
                                                obj.transform.GetChild(0).transform.Find("Laser").gameObject.SetActive(false);
                                                obj.transform.GetChild(0).transform.Find("Silencer").gameObject.SetActive(false);
                                                break;
                                            case 8:
                                                obj.transform.GetChild(0).transform.Find("Silencer").gameObject.SetActive(false);
                                                obj.transform.GetChild(0).transform.Find("Laser").gameObject.SetActive(false);
                                                break;
                                            case 9:
                                                obj.transform.GetChild(0).transform.Find("Laser").gameObject.SetActive(false);
                                                break;
                                        }

                                        // The attachment codes in gm then switch back on the
                                        // matching children: 1 is Reddot, 2 is Silencer and 4 is
                                        // Laser.
                                        if (Use.GIDW(this.num_weaponquick[i]).gm.Count != 0)
                                        {
                                            // read is declared outside the loop, so a gm code
                                            // other than 1, 2 or 4 reuses the previous entry's
                                            // child name.
                                            string read = string.Empty;
                                            for (int j = 0; j < Use.GIDW(this.num_weaponquick[i]).gm.Count; j++)
                                            {
                                                switch (Use.GIDW(this.num_weaponquick[i]).gm[j])
                                                {
                                                    case 1:
                                                        read = "Reddot";
                                                        break;
                                                    case 2:
                                                        read = "Silencer";
                                                        break;
                                                    case 4:
                                                        read = "Laser";
                                                        break;
                                                }
                                                obj.transform.GetChild(0).transform.Find(read).gameObject.SetActive(true);
                                            }
                                        }

                                        // Guns show loaded ammo over magazine size, for example
                                        // "12/30", and get the Sprite_Back_2 background that melee
                                        // weapons do not.
                                        this.obj_weaponquick[i].transform.Find("Label_Text_1").GetComponent<UILabel>().text = Use.GIDW(this.num_weaponquick[i]).maginammo.ToString() + "/" + Use.GIDW(this.num_weaponquick[i]).mag.ToString();
                                        this.obj_weaponquick[i].transform.Find("Sprite_Back_2").GetComponent<UISprite>().enabled = true;
                                        add_dura = Use.GIDW(this.num_weaponquick[i]).durathis / Use.GIDW(this.num_weaponquick[i]).dura;
                                        if (add_dura <= 0.15f)
                                        {
                                            this.obj_weaponquick[i].transform.Find("Sprite_Dura").GetComponent<UISprite>().enabled = true;
                                            if (add_dura <= 0.0001f)
                                            {
                                                this.obj_weaponquick[i].transform.Find("Sprite_Dura").GetComponent<UISprite>().color = this.color_set[0];
                                            }
                                            else
                                            {
                                                this.obj_weaponquick[i].transform.Find("Sprite_Dura").GetComponent<UISprite>().color = Color.white;
                                            }
                                        }
                                        else
                                        {
                                            this.obj_weaponquick[i].transform.Find("Sprite_Dura").GetComponent<UISprite>().enabled = false;
                                        }
                                        break;
                                    }
                            }

                            // The icon is activated only after parenting and attachment setup are
                            // done.
                            obj.SetActive(true);

                            break;
                        }
                    case 3:
                        {
                            // Type 3 empties the slot: the mounted icon is returned, the
                            // empty-slot background is shown, and both caches are cleared, so the
                            // next differing id rebuilds the slot from scratch.
                            if (this.num_weaponquick[i] != string.Empty)
                            {
                                csBank.BankInOut(this.name_weaponquick[i], 1, transform.GetChild(0).gameObject);
                            }
                            this.obj_weaponquick[i].transform.Find("Label_Text_1").GetComponent<UILabel>().text = string.Empty;
                            this.obj_weaponquick[i].transform.Find("Sprite_Dura").GetComponent<UISprite>().enabled = false;
                            this.obj_weaponquick[i].transform.Find("Sprite_Back_Slot").GetComponent<UISprite>().enabled = true;
                            this.obj_weaponquick[i].transform.Find("Sprite_Back_2").GetComponent<UISprite>().enabled = false;
                            this.num_weaponquick[i] = string.Empty;
                            this.name_weaponquick[i] = string.Empty;
                            break;
                        }
                }
            }
            else
            {
                // Unchanged slot: nothing is swapped, and only the values that change during play
                // (ammo count, durability) are redrawn.
                switch (Use.GIDW(this.num_weaponquick[i]).type)
                {
                    case 1:
                        {
                            add_dura = Use.GIDW(this.num_weaponquick[i]).durathis / Use.GIDW(this.num_weaponquick[i]).dura;
                            if (add_dura <= 0.15f)
                            {
                                this.obj_weaponquick[i].transform.Find("Sprite_Dura").GetComponent<UISprite>().enabled = true;
                                if (add_dura <= 0.0001f)
                                {
                                    this.obj_weaponquick[i].transform.Find("Sprite_Dura").GetComponent<UISprite>().color = this.color_set[0];
                                }
                                else
                                {
                                    this.obj_weaponquick[i].transform.Find("Sprite_Dura").GetComponent<UISprite>().color = Color.white;
                                }
                            }
                            else
                            {
                                this.obj_weaponquick[i].transform.Find("Sprite_Dura").GetComponent<UISprite>().enabled = false;
                            }
                            break;
                        }
                    case 2:
                        {
                            this.obj_weaponquick[i].transform.Find("Label_Text_1").GetComponent<UILabel>().text = Use.GIDW(this.num_weaponquick[i]).maginammo.ToString() + "/" + Use.GIDW(this.num_weaponquick[i]).mag.ToString();
                            add_dura = Use.GIDW(this.num_weaponquick[i]).durathis / Use.GIDW(this.num_weaponquick[i]).dura;
                            if (add_dura <= 0.15f)
                            {
                                this.obj_weaponquick[i].transform.Find("Sprite_Dura").GetComponent<UISprite>().enabled = true;
                                if (add_dura <= 0.0001f)
                                {
                                    this.obj_weaponquick[i].transform.Find("Sprite_Dura").GetComponent<UISprite>().color = this.color_set[0];
                                }
                                else
                                {
                                    this.obj_weaponquick[i].transform.Find("Sprite_Dura").GetComponent<UISprite>().color = Color.white;
                                }
                            }
                            else
                            {
                                this.obj_weaponquick[i].transform.Find("Sprite_Dura").GetComponent<UISprite>().enabled = false;
                            }
                            break;
                        }

                    case 3:
                        {
                            // Type 3 only hides the durability sprite; the empty-slot background
                            // set when the slot was cleared stays as it was.
                            this.obj_weaponquick[i].transform.Find("Sprite_Dura").GetComponent<UISprite>().enabled = false;
                            break;
                        }
                }
            }
        }

        //Use
        for (int i = 0; i < this.num_useitemquick.Length; i++)
        {
            // The use-item slots follow the same swap-or-refresh pattern, keyed on the quickslot
            // ids, with the item's amount as the label.
            if (Use.CCDH("1").quickslot[i] != string.Empty)
            {
                if (this.num_useitemquick[i] != Use.CCDH("1").quickslot[i])
                {
                    Transform transform = this.obj_useitemquick[i].transform.Find("Obj");
                    if (this.num_useitemquick[i] != string.Empty)
                    {
                        // Returns the previous item's icon under its cached bank key before the
                        // key is replaced.
                        csBank.BankInOut(this.name_useitemquick[i], 1, transform.GetChild(0).gameObject);
                    }
                    this.obj_useitemquick[i].transform.Find("Label_Text_1").GetComponent<UILabel>().text = string.Empty;
                    this.obj_useitemquick[i].transform.Find("Sprite_Back_2").GetComponent<UISprite>().enabled = false;
                    this.obj_useitemquick[i].transform.Find("Sprite_Back_Slot").GetComponent<UISprite>().enabled = false;
                    this.num_useitemquick[i] = Use.CCDH("1").quickslot[i];
                    this.name_useitemquick[i] = Use.ItemBankName(2, Use.CCDH("1").quickslot[i], 2);
                    GameObject obj = csBank.BankInOut(this.name_useitemquick[i], 2, null);
                    obj.transform.SetParent(transform);
                    obj.transform.localScale = new Vector3(1f, 1f, 1f);
                    obj.transform.localPosition = Vector3.zero;
                    obj.transform.localEulerAngles = Vector3.zero;
                    // The stack amount from GIDU is shown as plain text, for example "3".
                    this.obj_useitemquick[i].transform.Find("Label_Text_1").GetComponent<UILabel>().text = Use.GIDU(this.num_useitemquick[i]).amount.ToString();
                    this.obj_useitemquick[i].transform.Find("Sprite_Back_2").GetComponent<UISprite>().enabled = true;
                    obj.SetActive(true);
                }
                else
                {
                    this.obj_useitemquick[i].transform.Find("Label_Text_1").GetComponent<UILabel>().text = Use.GIDU(this.num_useitemquick[i]).amount.ToString();
                }
            }
            else
            {
                // The slot has been emptied in the character data: the mounted icon (if any) is
                // returned and the caches are cleared, so a later item rebuilds the slot.
                if (this.num_useitemquick[i] != string.Empty)
                {
                    Transform transform = this.obj_useitemquick[i].transform.Find("Obj");
                    csBank.BankInOut(this.name_useitemquick[i], 1, transform.GetChild(0).gameObject);
                    this.num_useitemquick[i] = string.Empty;
                    this.name_useitemquick[i] = string.Empty;
                }
                // The empty-slot look is reapplied on every call, whether or not an icon was just
                // removed.
                this.obj_useitemquick[i].transform.Find("Label_Text_1").GetComponent<UILabel>().text = string.Empty;
                this.obj_useitemquick[i].transform.Find("Sprite_Back_Slot").GetComponent<UISprite>().enabled = true;
                this.obj_useitemquick[i].transform.Find("Sprite_Back_2").GetComponent<UISprite>().enabled = false;
            }
        }

        // While the reload element is visible, the two use-item slots and their hotkey labels move
        // 110 units left (slot x 200/310 instead of 310/420) to make room for it.
        if (this.obj_reload.activeSelf)
        {
            this.obj_useitemquick[0].transform.localPosition = new Vector3(200f, 57f, 0f);
            this.obj_useitemquick[1].transform.localPosition = new Vector3(310f, 57f, 0f);
            // hotkeyhelp picks which hint set is moved: 0 moves the labels under Button_HotKeyPC,
            // 1 those under Button_HotKeyPad; other values move neither.
            switch (Use.GetBI().hotkeyhelp)
            {
                case 0:
                    this.obj_base.transform.Find("BottomUI/Button_HotKeyPC/Label_Text_5").localPosition = new Vector3(230f, 57f, -200f);
                    this.obj_base.transform.Find("BottomUI/Button_HotKeyPC/Label_Text_4").localPosition = new Vector3(340f, 57f, 200f);
                    break;
                case 1:
                    this.obj_base.transform.Find("BottomUI/Button_HotKeyPad/Label_Text_5").localPosition = new Vector3(230f, 57f, 200f);
                    this.obj_base.transform.Find("BottomUI/Button_HotKeyPad/Label_Text_4").localPosition = new Vector3(340f, 57f, 200f);
                    break;
            }
        }
        else
        {
            this.obj_useitemquick[0].transform.localPosition = new Vector3(310f, 57f, 0f);
            this.obj_useitemquick[1].transform.localPosition = new Vector3(420f, 57f, 0f);
            switch (Use.GetBI().hotkeyhelp)
            {
                case 0:
                    this.obj_base.transform.Find("BottomUI/Button_HotKeyPC/Label_Text_5").localPosition = new Vector3(340f, 57f, 200f);
                    this.obj_base.transform.Find("BottomUI/Button_HotKeyPC/Label_Text_4").localPosition = new Vector3(450f, 57f, 200f);
                    break;
                case 1:
                    this.obj_base.transform.Find("BottomUI/Button_HotKeyPad/Label_Text_5").localPosition = new Vector3(340f, 57f, 200f);
                    this.obj_base.transform.Find("BottomUI/Button_HotKeyPad/Label_Text_4").localPosition = new Vector3(450f, 57f, 200f);
                    break;
            }
        }
    }

    /// <summary>
    /// Variant for character "2" and the _d slot arrays. It has no null-id cleanup, no empty-slot
    /// (type 3) branch and no durability display; only weapon icons and gun ammo text are
    /// maintained.
    /// </summary>
    private void QuickSlotUpdateDefence()
    {
        for (int i = 0; i < this.num_weaponquick_d.Length; i++)
        {
            // As in QuickSlotUpdate, the slot is rebuilt only when its id differs from the cached
            // one; a weapon type other than 1 or 2 leaves the slot as it was.
            if (this.num_weaponquick_d[i] != Use.CCDH("2").weaponslot[i])
            {
                Transform transform = this.obj_weaponquick_d[i].transform.Find("Obj");
                switch (Use.GIDW(Use.CCDH("2").weaponslot[i]).type)
                {
                    case 1:
                    case 2:
                        {
                            // An icon is returned only if one was mounted, and the return uses the
                            // old cached bank key.
                            if (this.num_weaponquick_d[i] != string.Empty)
                            {
                                csBank.BankInOut(this.name_weaponquick_d[i], 1, transform.GetChild(0).gameObject);
                            }
                            this.obj_weaponquick_d[i].transform.Find("Label_Text_1").GetComponent<UILabel>().text = string.Empty;
                            this.num_weaponquick_d[i] = Use.CCDH("2").weaponslot[i];
                            this.name_weaponquick_d[i] = Use.ItemBankName(2, Use.CCDH("2").weaponslot[i], 2);
                            GameObject obj = csBank.BankInOut(this.name_weaponquick_d[i], 2, null);
                            obj.transform.SetParent(transform);
                            obj.transform.localScale = new Vector3(1f, 1f, 1f);
                            obj.transform.localPosition = Vector3.zero;
                            obj.transform.localEulerAngles = Vector3.zero;

                            switch (Use.GIDW(this.num_weaponquick_d[i]).type)
                            {
                                case 1:
                                    {
                                        break;
                                    }
                                case 2:
                                    {
                                        // Same attachment-hiding table by lowtype as
                                        // QuickSlotUpdate, but gm attachments are not re-enabled
                                        // here.
                                        switch (Use.GIDW(this.num_weaponquick_d[i]).lowtype)
                                        {
                                            case 4:
                                            case 5:
                                                obj.transform.GetChild(0).transform.Find("Reddot").gameObject.SetActive(false);
                                                obj.transform.GetChild(0).transform.Find("Laser").gameObject.SetActive(false);
                                                obj.transform.GetChild(0).transform.Find("Silencer").gameObject.SetActive(false);
                                                break;
                                            case 6:
                                                obj.transform.GetChild(0).transform.Find("Reddot").gameObject.SetActive(false);
                                                obj.transform.GetChild(0).transform.Find("Laser").gameObject.SetActive(false);
                                                break;
                                            case 7:
                                                obj.transform.GetChild(0).transform.Find("Reddot").gameObject.SetActive(false);
                                                obj.transform.GetChild(0).transform.Find("Laser").gameObject.SetActive(false);
                                                obj.transform.GetChild(0).transform.Find("Silencer").gameObject.SetActive(false);
                                                break;
                                            case 8:
                                                obj.transform.GetChild(0).transform.Find("Silencer").gameObject.SetActive(false);
                                                obj.transform.GetChild(0).transform.Find("Laser").gameObject.SetActive(false);
                                                break;
                                            case 9:
                                                obj.transform.GetChild(0).transform.Find("Laser").gameObject.SetActive(false);
                                                break;
                                        }

                                        // Gun slots show loaded ammo over magazine size; melee
                                        // slots keep the empty label set above.
                                        this.obj_weaponquick_d[i].transform.Find("Label_Text_1").GetComponent<UILabel>().text = Use.GIDW(this.num_weaponquick_d[i]).maginammo.ToString() + "/" + Use.GIDW(this.num_weaponquick_d[i]).mag.ToString();
                                        break;
                                    }
                            }
                            obj.SetActive(true);
                            break;
                        }
                }
            }
        }

        // The first defence item slot always shows the value in cell [4,3] of GetDI().upgrade,
        // rewritten on each call.
        this.obj_useitemquick_d[0].transform.Find("Label_Text_1").GetComponent<UILabel>().text = Use.GetDI().upgrade[4, 3].ToString();
    }

    /// <summary>
    /// Asks the player object to switch weapons. In UI state 102 the defence auto-reload timer is
    /// also reset, so the switch restarts that countdown.
    /// </summary>
    private void WeaponChange()
    {
        csManager.obj_player.SendMessage("InputQuickWeaponChange");
        if (this.num_uistate == 102)
        {
            this.timing_defence_autoreload = 0f;
        }
    }

    private void WeaponReload()
    {
        csManager.obj_player.SendMessage("InputGunReload");
    }

    private void WeaponHandOn()
    {
        csManager.obj_player.SendMessage("InputWeaponHandOn");
    }

    /// <summary>
    /// Player movement input is deactivated before the sit/stand toggle is sent.
    /// </summary>
    private void PlayerSit()
    {
        this.PlayerMoveDeActive();
        csManager.obj_player.SendMessage("InputSitDownUp");
    }

    /// <summary>
    /// Sends the id in quick slot num_slot to the player's InputUse handler; an empty slot does
    /// nothing.
    /// </summary>
    private void UseQuickItem(int num_slot)
    {
        string read = Use.CCDH("1").quickslot[num_slot];
        if (read != string.Empty)
        {
            csManager.obj_player.SendMessage("InputUse", read);

            // If Use.ItemCheckSimple rejects the id after use, the inventory selection falls back
            // to the worn costume id, and in inventype 1 the item action popup is closed so it
            // does not point at that item.
            if (!Use.ItemCheckSimple(read))
            {
                this.num_invenchoice = Use.CCDH("1").usecostume;
                if (Use.GetBI().inventype == 1)
                {
                    this.obj_invenactionsub[1].SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Only slot 0 (claymore) has an action. It is allowed once timing_claymoredefence exceeds 10;
    /// otherwise the boss UI shows localized text 1148.
    /// </summary>
    private void UseQuickItemDefence(int num_slot)
    {
        switch (num_slot)
        {
            case 0:
                if (this.timing_claymoredefence > 10f)
                {
                    csManager.obj_player.SendMessage("ClaymoreUse");
                }
                else
                {
                    csManager.obj_uiboss.SendMessage("ActiveSystemText", Use.GetLocal(1148));
                }
                break;
        }
    }

    /// <summary>
    /// Restarts the claymore cooldown that UseQuickItemDefence checks against 10.
    /// </summary>
    private void UseClaymore()
    {
        timing_claymoredefence = 0f;
    }

    /// <summary>
    /// Opens the player info panel and starts help coroutine 4. While tutorial is 0 the rename
    /// button is hidden; otherwise it is shown, and the manager's MapLoadingCount is advanced by 1.
    /// </summary>
    private void PlayerInfoOpen()
    {
        this.ok_playrinfo = true;
        this.obj_info.SetActive(true);

        if (Use.GetBI().tutorial == 0)
        {
            this.obj_info.transform.Find("Button_Name").gameObject.SetActive(false);
        }
        else
        {
            this.obj_info.transform.Find("Button_Name").gameObject.SetActive(true);
        }

        base.StartCoroutine("HelpSubOpen_Co", 4);

        if (Use.GetBI().tutorial != 0)
        {
            csManager.obj_this.SendMessage("MapLoadingCount", 1);
        }
    }

    private void PlayerInfoClose()
    {

    }

    /// <summary>
    /// Opens the stat-allocation panel and closes the name-entry and info-sub panels, clearing
    /// their flags so only one of these panels is marked open.
    /// </summary>
    private void PlayerUpStateOpen()
    {
        this.obj_upstate.SetActive(true);
        this.ok_upstate = true;

        if (this.ok_nameinput)
        {
            this.ok_nameinput = false;
            this.obj_nameinput.SetActive(false);
        }

        if (this.ok_playerinfosub)
        {
            this.ok_playerinfosub = false;
            this.obj_infosub.SetActive(false);
        }

        // Discards any pending point allocation, so each opening starts with no uncommitted
        // points.
        Use.CCDH("1").StateReset();

        base.StartCoroutine("HelpSubOpen_Co", 8);

    }

    private void PlayerUpStateOpenQuick()
    {
        this.PlayerUpStateOpen();
    }

    private void PlayerUpStateClose()
    {
        this.obj_upstate.SetActive(false);
        this.ok_upstate = false;
    }

    /// <summary>
    /// StateUp applies the pending allocation, and StateReset then clears it; with the calls
    /// reversed, the pending points would be cleared before being applied.
    /// </summary>
    private void PlayerUpStateOk()
    {
        Use.CCDH("1").StateUp();
        Use.CCDH("1").StateReset();
    }

    /// <summary>
    /// Adds one pending point to stat num_choice (1 strength, 2 fitness, 3 dexterity, 4 willpower)
    /// only while the pending total is below state_add. For example, with state_add 3 and pending
    /// 1+0+2+0 = 3, further clicks do nothing. Other choice values are ignored.
    /// </summary>
    private void PlayerUpStateUp(int num_choice)
    {
        if (Use.CCDH("1").AHD.state_strengthadd + Use.CCDH("1").AHD.state_fitnessadd +
            Use.CCDH("1").AHD.state_dexterityadd + Use.CCDH("1").AHD.state_willpoweradd < Use.CCDH("1").state_add)
        {
            switch (num_choice)
            {
                case 1:
                    Use.CCDH("1").StateControl(1, 1);
                    break;
                case 2:
                    Use.CCDH("1").StateControl(2, 1);
                    break;
                case 3:
                    Use.CCDH("1").StateControl(3, 1);
                    break;
                case 4:
                    Use.CCDH("1").StateControl(4, 1);
                    break;
            }
        }
    }

    /// <summary>
    /// Removes one pending point, but only from a stat that has a pending point of its own, so no
    /// pending count drops below zero.
    /// </summary>
    private void PlayerUpStateDown(int num_choice)
    {
        if (Use.CCDH("1").AHD.state_strengthadd + Use.CCDH("1").AHD.state_fitnessadd +
            Use.CCDH("1").AHD.state_dexterityadd + Use.CCDH("1").AHD.state_willpoweradd > 0)
        {
            bool can_change = false;
            switch (num_choice)
            {
                case 1:
                    if (Use.CCDH("1").AHD.state_strengthadd > 0)
                    {
                        can_change = true;
                    }
                    break;
                case 2:
                    if (Use.CCDH("1").AHD.state_fitnessadd > 0)
                    {
                        can_change = true;
                    }
                    break;
                case 3:
                    if (Use.CCDH("1").AHD.state_dexterityadd > 0)
                    {
                        can_change = true;
                    }
                    break;
                case 4:
                    if (Use.CCDH("1").AHD.state_willpoweradd > 0)
                    {
                        can_change = true;
                    }
                    break;
            }

            if (can_change)
            {
                // Mode 2 of StateControl takes the point back; mode 1, used in PlayerUpStateUp,
                // adds one.
                Use.CCDH("1").StateControl(num_choice, 2);
            }
        }
    }

    private void PlayerUpStateReset()
    {
        Use.CCDH("1").StateReset();
    }

    /// <summary>
    /// Fills the name field from the player's name and opens the name-entry panel, closing the
    /// stat-up and info-sub panels if they are open.
    /// </summary>
    private void PlayerNameChange()
    {
        if (Use.GetBI().tutorial != 0 && Use.GetPI().name != null && Use.GetPI().name.Length > 0)
        {
            this.lab_nameinput.text = Use.GetPI().name;
            this.input_nameinput.value = Use.GetPI().name;
        }
        else
        {
            this.lab_nameinput.text = Use.GetLocal(407);
            this.input_nameinput.value = Use.GetLocal(407);
        }
        this.lab_nameinput.text = Use.GetPI().name;
        this.input_nameinput.value = Use.GetPI().name;

        // Localized text 203 is the placeholder that NameInputActive clears and PlayerNameInput
        // refuses to save.
        this.input_nameinput.savedAs = Use.GetLocal(203);
        this.ok_nameinput = true;
        this.obj_nameinput.SetActive(true);

        if (this.ok_upstate)
        {
            this.ok_upstate = false;
            this.obj_upstate.SetActive(false);
        }

        if (this.ok_playerinfosub)
        {
            this.ok_playerinfosub = false;
            this.obj_infosub.SetActive(false);
        }
    }

    private void PlayerNameChangeClose()
    {
    }

    /// <summary>
    /// Marks typing as active and, when the field still holds placeholder text 203, empties it so
    /// the player types into a blank field.
    /// </summary>
    private void NameInputActive()
    {
        this.ok_nametypeing = true;

        if (this.lab_nameinput.text == Use.GetLocal(203))
        {
            this.lab_nameinput.text = "";
            this.input_nameinput.value = "";
        }
    }

    /// <summary>
    /// Commits the typed name only if it is non-empty, is not the placeholder and contains no
    /// newline; otherwise the stored name is left unchanged. InfoUpdate then redraws the panel with
    /// the new name.
    /// </summary>
    private void PlayerNameInput()
    {
        this.ok_nametypeing = false;

        string read_name = this.lab_nameinput.text;

        if (read_name.Length > 0 && read_name != Use.GetLocal(203) && read_name.IndexOf("\n") == -1)
        {
            Use.GetPI().Setname(read_name);

            this.InfoUpdate();
        }
    }

    private void PlayerMoreInfoOpen()
    {
        Debug.Log("PlayerMoreInfo");
    }

    private void PlayerMoreInfoClose()
    {
    }

    private void PlayerInventoryOpen()
    {
        this.InventoryOpen();
    }

    /// <summary>
    /// Opening is skipped if the inventory is already open, so calling it again does not reset the
    /// current selection. Each opening selects the worn costume and sets box state 1 and display
    /// index 0.
    /// </summary>
    private void InventoryOpen()
    {
        if (!this.ok_inven)
        {
            this.ok_inven = true;
            this.obj_inven.SetActive(true);
            this.num_invenchoice = Use.CCDH("1").usecostume;
            this.num_invenboxstate = 1;
            this.num_invendis = 0;
            // inventype 0 uses the inline action bar (actionsub[0], shown now); inventype 1 uses
            // the floating popup (actionsub[1]), which stays hidden until an item is picked.
            // obj_invenactionbutton is rebound to the Weapon/UseItem/Costume buttons of whichever
            // bar is in use.
            switch (Use.GetBI().inventype)
            {
                case 0:
                    this.obj_inven.transform.Find("ItemSub").localPosition = new Vector3(0f, -138f, 0f);
                    this.obj_inven.transform.Find("Label_Coin").localPosition = new Vector3(-225f, -338, 0f);
                    this.obj_inven.transform.Find("Label_Battery").localPosition = new Vector3(-90f, -338, 0f);
                    this.obj_inven.transform.Find("Label_Weight").localPosition = new Vector3(225f, -338, 0f);
                    this.obj_invenactionsub[0].SetActive(true);
                    this.obj_invenactionsub[1].SetActive(false);
                    this.obj_invenactionbutton[0] = this.obj_invenactionsub[0].transform.Find("Weapon").gameObject;
                    this.obj_invenactionbutton[1] = this.obj_invenactionsub[0].transform.Find("UseItem").gameObject;
                    this.obj_invenactionbutton[2] = this.obj_invenactionsub[0].transform.Find("Costume").gameObject;
                    break;
                case 1:
                    this.obj_inven.transform.Find("ItemSub").localPosition = new Vector3(0f, -110f, 0f);
                    this.obj_inven.transform.Find("Label_Coin").localPosition = new Vector3(-225f, -315, 0f);
                    this.obj_inven.transform.Find("Label_Battery").localPosition = new Vector3(-90f, -315, 0f);
                    this.obj_inven.transform.Find("Label_Weight").localPosition = new Vector3(225f, -315, 0f);
                    this.obj_invenactionsub[0].SetActive(false);
                    this.obj_invenactionsub[1].SetActive(false);
                    this.obj_invenactionbutton[0] = this.obj_invenactionsub[1].transform.Find("Weapon").gameObject;
                    this.obj_invenactionbutton[1] = this.obj_invenactionsub[1].transform.Find("UseItem").gameObject;
                    this.obj_invenactionbutton[2] = this.obj_invenactionsub[1].transform.Find("Costume").gameObject;
                    break;
            }

            base.StartCoroutine("HelpSubOpen_Co", 13);
        }
    }

    /// <summary>
    /// Selects inventory cell num_item through num_invenitemnum, clears any box rotation and the
    /// count dialog, and in inventype 1 places the action popup beside the cell.
    /// </summary>
    private void InventoryItem(int num_item)
    {
        this.num_invenboxstate = 1;
        this.num_invendis = 0;
        this.num_invenchoice = this.num_invenitemnum[num_item];
        if (tr_boxrot != null)
        {
            tr_boxrot.localEulerAngles = Vector3.zero;
            tr_boxrot = null;
        }

        this.PlayerCountClose();

        if (Use.GetBI().inventype == 1)
        {
            this.obj_invenactionsub[1].SetActive(true);

            // Cells whose index modulo 5 is 1 shift the popup 38 right, and those modulo 5 equal
            // to 0 shift it 38 left; others stay centred. For example, item 6 gives 6 % 5 = 1, so
            // x + 38.
            float x = this.obj_invenitem[num_item].transform.localPosition.x;
            if (num_item % 5 == 1)
            {
                x += 38f;
            }
            else if (num_item % 5 == 0)
            {
                x -= 38f;
            }
            // Cell positions are local to ItemSub, so ItemSub's offset is added. Items up to index
            // 10 put the popup 125 below the cell and later items 125 above it, so item 6 gets y −
            // 125.
            float y = this.obj_invenitem[num_item].transform.localPosition.y + this.obj_inven.transform.Find("ItemSub").localPosition.y;
            if (num_item <= 10)
            {
                y -= 125f;
            }
            else
            {
                y += 125f;
            }
            this.obj_invenactionsub[1].transform.localPosition = new Vector3(x, y, -200f);
        }

        // With the box panel open, its state is reset and its carry view and info redrawn for the
        // new selection.
        if (this.ok_box)
        {
            this.BoxReset();
            this.BoxCarry();
            this.BoxCarryInfoEmpty();
        }
    }

    private void InventoryActionClose()
    {
        this.obj_invenactionsub[1].SetActive(false);
    }

    /// <summary>
    /// Selects the first carried item that is a use item (itemtype 2) of type 101 whose lowtype
    /// equals num_item. If none matches, the previous selection stays and the count dialog is not
    /// closed.
    /// </summary>
    private void AmmoPack(int num_item)
    {
        this.num_invenboxstate = 1;
        this.num_invendis = 0;
        if (tr_boxrot != null)
        {
            tr_boxrot.localEulerAngles = Vector3.zero;
            tr_boxrot = null;
        }

        for (int i = 0; i < Use.CCDH("1").carryitem.Count; i++)
        {
            string read = Use.CCDH("1").carryitem[i];

            if (Use.GID(read).itemtype == 2)
            {
                if (Use.GIDU(read).type == 101)
                {
                    if (Use.GIDU(read).lowtype == num_item)
                    {
                        this.num_invenchoice = read;
                        this.PlayerCountClose();
                        break;
                    }
                }
            }
        }

        // In inventype 1 the popup sits at fixed x 426, beside ammo entry num_item (whose position
        // is local to AmmoPackSub); entry 1 is moved a further 48 down.
        if (Use.GetBI().inventype == 1)
        {
            this.obj_invenactionsub[1].SetActive(true);

            float x = 426f;
            float y = this.obj_invenammolist[num_item].transform.localPosition.y + this.obj_inven.transform.Find("AmmoPackSub").localPosition.y;
            if (num_item == 1)
            {
                y -= 48f;
            }
            this.obj_invenactionsub[1].transform.localPosition = new Vector3(x, y, -200f);
        }

        // The carry info text is refreshed even when no ammo pack matched.
        this.BoxCarryInfoText();

        if (this.ok_box)
        {
            this.BoxReset();
            this.BoxCarry();
            this.BoxCarryInfoEmpty();
        }
    }
}
