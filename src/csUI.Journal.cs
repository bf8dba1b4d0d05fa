/*
 * Drives the journal window: a row of five category slots, a nine-row entry list, a detail panel
 * for the chosen entry, and the opener of the achievement window at the end. Every entry id is
 * (300 + category) * 1000 + index; entry 1 of a category stands for the whole category, and a null
 * from Master.Use.GetJournal marks the end of a range. The player's unlocked entries come from
 * Master.Use.GJI(), a map from id strings to a flag where 1 marks the entry as new. Opening sets
 * ok_journal and the scroll positions first, then rebuilds the categories and list. Picking an
 * entry updates the list highlight and fills the detail panel through PlayerJournalInfo.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class csUI : MonoBehaviour
{
    /* 일지창 기능 */
    //# 일지UI 키기
    void PlayerJournalOpen()
    {
        // Opening only runs from the closed state, so a repeated open call does not reset the
        // scroll positions or start the help coroutine a second time.
        if (!ok_journal)
        {
            // ok_journal must be set before the resets below, because JournalUpdate, reached
            // through JournalChoiceReset, does nothing while ok_journal is false and would leave
            // the counts and arrow buttons stale.
            ok_journal = true;
            obj_journal.SetActive(true);
            // Both windows start at their first position, so the categories show 1 to 5 and the
            // list shows entries 1 to 9, with category 1 selected.
            num_journalchoicepos = 1;
            num_journallistpos = 1;
            num_journalchoice = num_journalchoicepos;
            JournalChoiceReset();
            JournalListReset();
            // The string form of StartCoroutine passes 19 as the coroutine's single argument.
            StartCoroutine("HelpSubOpen_Co", 19);
            // The MapLoadingCount message is sent to the manager object only when the tutorial
            // field is non-zero.
            if (Master.Use.GetBI().tutorial != 0)
            {
                csManager.obj_this.SendMessage("MapLoadingCount", 1);
            }
        }
    }
    //# 일지 분류 리셋
    void JournalChoiceReset()
    {
        // Each of the five slots shows the model of its category (categories 1 to 8 are
        // 301 to 308); the previous model is handed back to csBank first. A category exists when
        // its entry 1 does. JournalUpdate then writes the counts, colours and arrow buttons.
        for (int i = 0; i < 5; i++)
        {
            if (name_journalobj[i] != string.Empty)
            {
                csBank.BankInOut(name_journalobj[i], 1, obj_journalchoice[i].transform.Find("Obj").GetChild(0).gameObject);
                // Clearing the name marks the slot as empty, so a later reset does not hand the
                // same model back a second time.
                name_journalobj[i] = string.Empty;
            }
            // Worked example: with num_journalchoicepos 2 and i 3, the id is (300 + 5) * 1000 + 1
            // = 305001, which is entry 1 of category 305.
            num_journaltemp = (300 + num_journalchoicepos + i) * 1000 + 1;
            if (Master.Use.GetJournal(num_journaltemp) != null)
            {
                // The model name matches the category number shown in the slot, so the same
                // example asks csBank for "Menu_Journal_5".
                name_journalobj[i] = "Menu_Journal_" + (num_journalchoicepos + i).ToString();
                GameObject temp = csBank.BankInOut(name_journalobj[i], 2, null);
                // The pooled object is reparented under the slot's Obj child, and its scale,
                // position and rotation are reset, so it sits at the slot origin whatever state it
                // had in the bank.
                temp.transform.SetParent(obj_journalchoice[i].transform.Find("Obj"));
                temp.transform.localScale = new Vector3(1, 1, 1);
                temp.transform.localPosition = Vector3.zero;
                temp.transform.localEulerAngles = Vector3.zero;
                temp.SetActive(true);
                obj_journalchoice[i].GetComponent<BoxCollider>().enabled = true;
            }
            else
            {
                // A slot whose category does not exist gets no collider, so it cannot be clicked
                // and cannot select a missing category.
                obj_journalchoice[i].GetComponent<BoxCollider>().enabled = false;
            }
        }
        JournalUpdate();
    }
    //# 일지창 갱신
    void JournalUpdate()
    {
        // The whole refresh is skipped while the window is closed, so JournalChoiceReset and
        // JournalList can run without touching closed UI.
        if (ok_journal)
        {
            //# 총계 확인
            Dictionary<int, int> dic_journalcount = new Dictionary<int, int>();
            // The first pass counts unlocked entries per category. It walks every key in GJI, so a
            // key that is not a number makes int.Parse throw.
            foreach (KeyValuePair<string, int> kvp_journalinfo in Master.Use.GJI()) //덱스값만큼 실행
            {
                // Integer division drops the entry index, so key "308062" gives 308 / 1000
                // category 308.
                num_journaltemp = int.Parse(kvp_journalinfo.Key) / 1000;
                if (dic_journalcount.ContainsKey(num_journaltemp))
                {
                    int i_temp;
                    i_temp = dic_journalcount[num_journaltemp];
                    dic_journalcount[num_journaltemp] = i_temp + 1;
                }
                else
                {
                    dic_journalcount[num_journaltemp] = 1;
                }
            }
            //# 새글 확인
            Dictionary<int, int> dic_journalnew = new Dictionary<int, int>();
            // The second pass counts only entries whose flag is 1 (new), again keyed by category,
            // so a category shows a badge if any of its entries is new.
            foreach (KeyValuePair<string, int> kvp_journalinfo in Master.Use.GJI()) //덱스값만큼 실행
            {
                num_journaltemp = int.Parse(kvp_journalinfo.Key) / 1000;
                if (Master.Use.GJI()[kvp_journalinfo.Key] == 1)
                {
                    if (dic_journalnew.ContainsKey(num_journaltemp))
                    {
                        int i_temp;
                        i_temp = dic_journalnew[num_journaltemp];
                        dic_journalnew[num_journaltemp] = i_temp + 1;
                    }
                    else
                    {
                        dic_journalnew[num_journaltemp] = 1;
                    }
                }
            }
            //# 분류표 체크
            num_journaltemp = 0;
            for (int i = 0; i < 5; i++)
            {
                // Each slot's button carries the absolute category number (position plus offset),
                // not the slot index.
                obj_journalchoice[i].GetComponent<csButton>().message_num = num_journalchoicepos + i;
                num_journaltemp = (300 + num_journalchoicepos + i) * 1000 + 1;
                // From here num_journaltemp holds the bare category number such as 305, which is
                // the key used by both dictionaries and by GetJournalCount.
                num_journaltemp = 300 + num_journalchoicepos + i;
                if (dic_journalcount.ContainsKey(num_journaltemp))
                {
                    // The label reads "unlocked/total"; for example 3 unlocked of 12 gives "3/12".
                    // A category with nothing unlocked falls to the else branch and shows "0/12".
                    obj_journalchoice[i].transform.Find("Label_Text_2").GetComponent<UILabel>().text = dic_journalcount[num_journaltemp].ToString() + "/" + Master.Use.GetJournalCount(num_journaltemp).ToString();
                }
                else
                {
                    obj_journalchoice[i].transform.Find("Label_Text_2").GetComponent<UILabel>().text = "0/" + Master.Use.GetJournalCount(num_journaltemp).ToString();
                }

                // Only the slot whose category equals num_journalchoice gets color_set[1]; the
                // others get color_set[3].
                if ((num_journalchoicepos + i) != num_journalchoice)
                {
                    obj_journalchoice[i].transform.Find("Sprite_Back_1").GetComponent<UISprite>().color = color_set[3];
                }
                else
                {
                    obj_journalchoice[i].transform.Find("Sprite_Back_1").GetComponent<UISprite>().color = color_set[1];
                }

                if (dic_journalnew.ContainsKey(num_journaltemp))
                {
                    obj_journalchoice[i].transform.Find("Sprite_New").GetComponent<UISprite>().enabled = true;
                }
                else
                {
                    obj_journalchoice[i].transform.Find("Sprite_New").GetComponent<UISprite>().enabled = false;
                }
            }
            //# 분류표 버튼
            num_journaltemp = (300 + (num_journalchoicepos - 1)) * 1000 + 1;
            if (Master.Use.GetJournal(num_journaltemp) != null)
            {
                obj_journal.transform.Find("ChoiceSub/Button_ChoiceUp").GetComponent<BoxCollider>().enabled = true;
                obj_journal.transform.Find("ChoiceSub/Button_ChoiceUp/Sprite_Front").GetComponent<UISprite>().color = color_set[1];
            }
            else
            {
                obj_journal.transform.Find("ChoiceSub/Button_ChoiceUp").GetComponent<BoxCollider>().enabled = false;
                obj_journal.transform.Find("ChoiceSub/Button_ChoiceUp/Sprite_Front").GetComponent<UISprite>().color = color_set[4];
            }
            // The right arrow checks the category just past the five visible ones; at position 1
            // the slots show 1 to 5 and this looks at 306001.
            num_journaltemp = (300 + (num_journalchoicepos + 5)) * 1000 + 1;
            if (Master.Use.GetJournal(num_journaltemp) != null)
            {
                obj_journal.transform.Find("ChoiceSub/Button_ChoiceDown").GetComponent<BoxCollider>().enabled = true;
                obj_journal.transform.Find("ChoiceSub/Button_ChoiceDown/Sprite_Front").GetComponent<UISprite>().color = color_set[1];
            }
            else
            {
                obj_journal.transform.Find("ChoiceSub/Button_ChoiceDown").GetComponent<BoxCollider>().enabled = false;
                obj_journal.transform.Find("ChoiceSub/Button_ChoiceDown/Sprite_Front").GetComponent<UISprite>().color = color_set[4];
            }
            //# 리스트 버튼
            num_journaltemp = (300 + num_journalchoice) * 1000 + (num_journallistpos - 1);
            if (Master.Use.GetJournal(num_journaltemp) != null)
            {
                obj_journal.transform.Find("ListSub/Button_ListUp").GetComponent<BoxCollider>().enabled = true;
                obj_journal.transform.Find("ListSub/Button_ListUp/Sprite_Front").GetComponent<UISprite>().color = color_set[1];

                obj_journal.transform.Find("ListSub/Button_ListUpTen").GetComponent<BoxCollider>().enabled = true;
                obj_journal.transform.Find("ListSub/Button_ListUpTen/Sprite_Front_0").GetComponent<UISprite>().color = color_set[1];
                obj_journal.transform.Find("ListSub/Button_ListUpTen/Sprite_Front_1").GetComponent<UISprite>().color = color_set[1];
            }
            else
            {
                obj_journal.transform.Find("ListSub/Button_ListUp").GetComponent<BoxCollider>().enabled = false;
                obj_journal.transform.Find("ListSub/Button_ListUp/Sprite_Front").GetComponent<UISprite>().color = color_set[4];

                obj_journal.transform.Find("ListSub/Button_ListUpTen").GetComponent<BoxCollider>().enabled = false;
                obj_journal.transform.Find("ListSub/Button_ListUpTen/Sprite_Front_0").GetComponent<UISprite>().color = color_set[4];
                obj_journal.transform.Find("ListSub/Button_ListUpTen/Sprite_Front_1").GetComponent<UISprite>().color = color_set[4];
            }
            // Down needs the entry just below the nine visible rows, num_journallistpos + 9. At
            // position 1 that is entry 10.
            num_journaltemp = (300 + num_journalchoice) * 1000 + (num_journallistpos + 9);
            if (Master.Use.GetJournal(num_journaltemp) != null)
            {
                obj_journal.transform.Find("ListSub/Button_ListDown").GetComponent<BoxCollider>().enabled = true;
                obj_journal.transform.Find("ListSub/Button_ListDown/Sprite_Front").GetComponent<UISprite>().color = color_set[1];

                obj_journal.transform.Find("ListSub/Button_ListDownTen").GetComponent<BoxCollider>().enabled = true;
                obj_journal.transform.Find("ListSub/Button_ListDownTen/Sprite_Front_0").GetComponent<UISprite>().color = color_set[1];
                obj_journal.transform.Find("ListSub/Button_ListDownTen/Sprite_Front_1").GetComponent<UISprite>().color = color_set[1];
            }
            else
            {
                obj_journal.transform.Find("ListSub/Button_ListDown").GetComponent<BoxCollider>().enabled = false;
                obj_journal.transform.Find("ListSub/Button_ListDown/Sprite_Front").GetComponent<UISprite>().color = color_set[4];

                obj_journal.transform.Find("ListSub/Button_ListDownTen").GetComponent<BoxCollider>().enabled = false;
                obj_journal.transform.Find("ListSub/Button_ListDownTen/Sprite_Front_0").GetComponent<UISprite>().color = color_set[4];
                obj_journal.transform.Find("ListSub/Button_ListDownTen/Sprite_Front_1").GetComponent<UISprite>().color = color_set[4];
            }
        }
    }
    //# 일지 리스트 갱신
    void JournalListReset()
    {
        // Row i shows entry num_journallistpos + i, so the nine rows cover a contiguous index
        // range within the selected category.
        for (int i = 0; i < 9; i++) //리스트 9개 확인
        {
            num_journaltemp = (300 + num_journalchoice) * 1000 + (num_journallistpos + i);
            if (Master.Use.GetJournal(num_journaltemp) != null)
            {
                // A row is usable when the player owns the entry (its id is a key in GJI) or when
                // the player's name equals a fixed test string; that name also forces the new
                // badge on at the check further down.
                if (Master.Use.GetPI().name == "테스트!TEST!" || Master.Use.GJI().ContainsKey(num_journaltemp.ToString()))
                {
                    obj_journallist[i].GetComponent<BoxCollider>().enabled = true;
                    // The row's button carries the full entry id, such as 308062, which is the
                    // value JournalList compares against num_journallist.
                    obj_journallist[i].GetComponent<csButton>().message_num = num_journaltemp;
                    obj_journallist[i].transform.Find("Label_Text_1").GetComponent<UILabel>().color = color_set[3];
                    obj_journallist[i].transform.Find("Label_Text_2").GetComponent<UILabel>().color = color_set[3];

                    obj_journallist[i].transform.Find("Label_Text_1").GetComponent<UILabel>().text
                        = Master.Use.GetJournal(num_journaltemp).lowtype.ToString();
                    obj_journallist[i].transform.Find("Label_Text_2").GetComponent<UILabel>().text
                        = Master.Use.GetJournalLocal(Master.Use.GetJournal(num_journaltemp).titlesub);

                    if (Master.Use.GetPI().name == "테스트!TEST!" || Master.Use.GJI()[num_journaltemp.ToString()] == 1)
                    {
                        obj_journallist[i].transform.Find("Sprite_New").GetComponent<UISprite>().enabled = true;
                    }
                    else
                    {
                        obj_journallist[i].transform.Find("Sprite_New").GetComponent<UISprite>().enabled = false;
                    }
                }
                else
                {
                    // A locked entry that exists keeps its number visible but cannot be clicked,
                    // and in place of its title it shows a bracketed localized status picked by
                    // its pro value.
                    obj_journallist[i].GetComponent<BoxCollider>().enabled = false;
                    obj_journallist[i].transform.Find("Label_Text_1").GetComponent<UILabel>().text
                        = Master.Use.GetJournal(num_journaltemp).lowtype.ToString();
                    obj_journallist[i].transform.Find("Sprite_New").GetComponent<UISprite>().enabled = false;
                    switch (Master.Use.GetJournal(num_journaltemp).pro)
                    {
                        // Values 0 and 1 share the same status text.
                        case 0: //미진입
                        case 1: //진입
                            obj_journallist[i].transform.Find("Label_Text_2").GetComponent<UILabel>().text = "(" + Master.Use.GetLocal(311) + ")";
                            break;
                        case 2: //해금대기
                            obj_journallist[i].transform.Find("Label_Text_2").GetComponent<UILabel>().text = "(" + Master.Use.GetLocal(412) + ")";
                            break;
                        case 3: //발견
                            obj_journallist[i].transform.Find("Label_Text_2").GetComponent<UILabel>().text = "(" + Master.Use.GetLocal(414) + ")";
                            break;
                        case 4: //실패
                            obj_journallist[i].transform.Find("Label_Text_2").GetComponent<UILabel>().text = "(" + Master.Use.GetLocal(413) + ")";
                            break;
                        case 100: //해금
                            obj_journallist[i].transform.Find("Label_Text_2").GetComponent<UILabel>().text = "(" + Master.Use.GetLocal(461) + ")";
                            break;
                    }
                    // Locked rows are drawn in color_set[4], the same colour this code uses for
                    // disabled buttons.
                    obj_journallist[i].transform.Find("Label_Text_1").GetComponent<UILabel>().color = color_set[4];
                    obj_journallist[i].transform.Find("Label_Text_2").GetComponent<UILabel>().color = color_set[4];
                }

                // The highlight compares full ids, so the chosen entry is only highlighted while
                // it is scrolled into view in its own category.
                if (num_journaltemp != num_journallist)
                {
                    obj_journallist[i].transform.Find("Sprite_Back_1").GetComponent<UISprite>().color = color_set[3];
                }
                else
                {
                    obj_journallist[i].transform.Find("Sprite_Back_1").GetComponent<UISprite>().color = color_set[1];
                }
            }
            else
            {
                // Rows past the end of the category are blanked and have their collider disabled,
                // so a short category shows empty, unclickable rows.
                obj_journallist[i].GetComponent<BoxCollider>().enabled = false;
                obj_journallist[i].transform.Find("Label_Text_1").GetComponent<UILabel>().text = string.Empty;
                obj_journallist[i].transform.Find("Label_Text_2").GetComponent<UILabel>().text = string.Empty;
                obj_journallist[i].transform.Find("Sprite_Back_1").GetComponent<UISprite>().color = color_set[4];
            }
        }
        //# 리스트 버튼
        num_journaltemp = (300 + num_journalchoice) * 1000 + (num_journallistpos - 1);
        if (Master.Use.GetJournal(num_journaltemp) != null)
        {
            obj_journal.transform.Find("ListSub/Button_ListUp").GetComponent<BoxCollider>().enabled = true;
            obj_journal.transform.Find("ListSub/Button_ListUp/Sprite_Front").GetComponent<UISprite>().color = color_set[1];

            obj_journal.transform.Find("ListSub/Button_ListUpTen").GetComponent<BoxCollider>().enabled = true;
            obj_journal.transform.Find("ListSub/Button_ListUpTen/Sprite_Front_0").GetComponent<UISprite>().color = color_set[1];
            obj_journal.transform.Find("ListSub/Button_ListUpTen/Sprite_Front_1").GetComponent<UISprite>().color = color_set[1];
        }
        else
        {
            obj_journal.transform.Find("ListSub/Button_ListUp").GetComponent<BoxCollider>().enabled = false;
            obj_journal.transform.Find("ListSub/Button_ListUp/Sprite_Front").GetComponent<UISprite>().color = color_set[4];

            obj_journal.transform.Find("ListSub/Button_ListUpTen").GetComponent<BoxCollider>().enabled = false;
            obj_journal.transform.Find("ListSub/Button_ListUpTen/Sprite_Front_0").GetComponent<UISprite>().color = color_set[4];
            obj_journal.transform.Find("ListSub/Button_ListUpTen/Sprite_Front_1").GetComponent<UISprite>().color = color_set[4];
        }
        num_journaltemp = (300 + num_journalchoice) * 1000 + (num_journallistpos + 9);
        if (Master.Use.GetJournal(num_journaltemp) != null)
        {
            obj_journal.transform.Find("ListSub/Button_ListDown").GetComponent<BoxCollider>().enabled = true;
            obj_journal.transform.Find("ListSub/Button_ListDown/Sprite_Front").GetComponent<UISprite>().color = color_set[1];

            obj_journal.transform.Find("ListSub/Button_ListDownTen").GetComponent<BoxCollider>().enabled = true;
            obj_journal.transform.Find("ListSub/Button_ListDownTen/Sprite_Front_0").GetComponent<UISprite>().color = color_set[1];
            obj_journal.transform.Find("ListSub/Button_ListDownTen/Sprite_Front_1").GetComponent<UISprite>().color = color_set[1];
        }
        else
        {
            obj_journal.transform.Find("ListSub/Button_ListDown").GetComponent<BoxCollider>().enabled = false;
            obj_journal.transform.Find("ListSub/Button_ListDown/Sprite_Front").GetComponent<UISprite>().color = color_set[4];

            obj_journal.transform.Find("ListSub/Button_ListDownTen").GetComponent<BoxCollider>().enabled = false;
            obj_journal.transform.Find("ListSub/Button_ListDownTen/Sprite_Front_0").GetComponent<UISprite>().color = color_set[4];
            obj_journal.transform.Find("ListSub/Button_ListDownTen/Sprite_Front_1").GetComponent<UISprite>().color = color_set[4];
        }
    }
    //# 일지 분류 ◀
    void JournalChoiceUp()
    {
        // The shift happens only if the category before the first visible one exists.
        // JournalChoiceReset then rebuilds the five models and calls JournalUpdate.
        if (Master.Use.GetJournal((300 + num_journalchoicepos - 1) * 1000 + 1) != null)
        {
            num_journalchoicepos--;
            JournalChoiceReset();
        }
    }
    //# 일지 분류 ▶
    void JournalChoiceDown()
    {
        // This moves one category forward only when category num_journalchoicepos + 5, the next
        // one past the visible five, has an entry 1.
        if (Master.Use.GetJournal((300 + num_journalchoicepos + 5) * 1000 + 1) != null)
        {
            num_journalchoicepos++;
            JournalChoiceReset();
        }
    }
    //# 일지 리스트 ▲
    void JournalListUp()
    {
        // The test is the same one that enables the up arrow, so a call arriving while the arrow
        // is disabled changes nothing.
        if (Master.Use.GetJournal((300 + num_journalchoice) * 1000 + (num_journallistpos - 1)) != null)
        {

            num_journallistpos--;
            JournalListReset();
        }
    }
    //# 일지 리스트 ▼
    void JournalListDown()
    {
        // The list scrolls one row only when an entry exists just below the visible nine.
        if (Master.Use.GetJournal((300 + num_journalchoice) * 1000 + (num_journallistpos + 9)) != null)
        {
            num_journallistpos++;
            JournalListReset();
        }

    }
    //# 일지 리스트 ▲10
    void JournalListUpTen()
    {
        // The "ten" step moves at most 9 rows, one full page, and stops early at the first missing
        // entry above. From position 6 it stops at 1 after five steps, because entry 0 is missing.
        for (int i = 0; i < 9; i++)
        {
            if (Master.Use.GetJournal((300 + num_journalchoice) * 1000 + (num_journallistpos - 1)) == null)
            {
                break;
            }
            num_journallistpos--;
        }
        JournalListReset();
    }
    //# 일지 리스트 ▼10
    void JournalListDownTen()
    {
        // Worked example: with entries 1 to 14 and position 1, the loop finds entries 10 to 14 and
        // advances to 6, then entry 15 is null and it breaks. The list then shows 6 to 14.
        for (int i = 0; i < 9; i++)
        {
            if (Master.Use.GetJournal((300 + num_journalchoice) * 1000 + (num_journallistpos + 9)) == null)
            {
                break;
            }
            num_journallistpos++;
        }
        JournalListReset();
    }
    //# 일지 분류 설정
    void JournalChoice(int num_temp)
    {
        // Nothing happens when the category is already selected. On a change the list returns to
        // the top, JournalChoiceReset recolours the category slots, and JournalListReset rebuilds
        // the rows.
        if (num_journalchoice != num_temp)
        {
            num_journalchoice = num_temp;
            num_journallistpos = 1;
            JournalChoiceReset();
            JournalListReset();
        }
    }
    //# 일지 리스트 설정
    void JournalList(int num_temp)
    {
        // Choosing the entry already shown does nothing, so the panel is rebuilt only when the
        // selection changes.
        if (num_journallist != num_temp)
        {
            if (ok_journal)
            {
                // GameData.JournalOld receives the newly chosen id, and JournalUpdate then
                // recounts the category totals and new badges. Both run only while the journal
                // window is open.
                Master.GameData.JournalOld(num_temp);
                JournalUpdate();
            }
            // num_journallist must be set before JournalListReset and PlayerJournalInfo, because
            // both read it for the row highlight and for the entry to display.
            num_journallist = num_temp;

            ok_journalinfo = true;
            obj_journalinfo.SetActive(true);

            //일지 리스트 체크
            JournalListReset();
            //일지 정보창
            PlayerJournalInfo();
        }
    }
    //# 일지 정보 수정
    void PlayerJournalInfo()
    {

        // Every layout child is hidden first, so only the layout picked below stays visible. These
        // loops start at 1, so index 0 of each array is never touched here.
        for (int i = 1; i <= 14; i++)
        {
            if (obj_journalinfotext[i].activeSelf)
            {
                obj_journalinfotext[i].SetActive(false);
            }
        }
        for (int i = 1; i <= 32; i++)
        {
            if (obj_journalinfoimage[i].activeSelf)
            {
                obj_journalinfoimage[i].SetActive(false);
            }
        }
        for (int i = 1; i <= 27; i++)
        {
            if (obj_journalinfoobj[i].activeSelf)
            {
                obj_journalinfoobj[i].SetActive(false);
            }
        }
        for (int i = 1; i <= 2; i++)
        {
            if (obj_journalhanddis[i].activeSelf)
            {
                obj_journalhanddis[i].SetActive(false);
            }
        }
        // The paper background, hand and audio views are hidden as well, and each case below
        // switches on only what it uses.
        tex_journalinfopaper.enabled = false;
        obj_journalhand.SetActive(false);
        obj_journalaudio.SetActive(false);

        obj_journalinfo.transform.Find("Label_Title").GetComponent<UILabel>().text
            = Master.Use.GetJournalLocal(Master.Use.GetJournal(num_journallist).titlesub);
        // The number reads category-minus-300 and lowtype, each padded to three digits; type 308
        // with lowtype 62 shows "008-062".
        obj_journalinfo.transform.Find("Label_Number").GetComponent<UILabel>().text
            = (Master.Use.GetJournal(num_journallist).type - 300).ToString("000") + "-" +
            Master.Use.GetJournal(num_journallist).lowtype.ToString("000");


        int type, numtemp4, numtemp5;
        // texttype picks the layout family, textstyle picks which layout object inside that
        // family, and texturestyle picks a background rectangle, hand view or object, depending on
        // the family.
        type = Master.Use.GetJournal(num_journallist).texttype;
        numtemp4 = Master.Use.GetJournal(num_journallist).textstyle;
        numtemp5 = Master.Use.GetJournal(num_journallist).texturestyle;

        string[] text_commaarr = { "^&^" };
        // The localized body is split on the "^&^" separator into up to three parts, one for each
        // of Label_Text_0 to Label_Text_2.
        string[] text_comma = Master.Use.GetJournalLocal(Master.Use.GetJournal(num_journallist).text).Split(text_commaarr, System.StringSplitOptions.None);

        string text_temp = string.Empty;

        switch (type)
        {
            // Text layout: parts beyond the split count are blanked, and the paper texture is
            // shown with a UV rectangle taken from vec4_backpos[texturestyle].
            case 1:
                obj_journalinfotext[numtemp4].SetActive(true);
                for (int i = 0; i < 3; i++)
                {
                    if (text_comma.Length > i)
                    {
                        switch (Master.Use.GetJournal(num_journallist).type)
                        {
                            case 301:
                                // The "\\n" in source is a literal backslash followed by n, so the
                                // escape sequence stored in the text becomes a space here.
                                // Category 302 and 305 keep it as it stands.
                                text_temp = text_comma[i].Replace("\\n", " ");
                                // "[eaeaea]" and "[-]" are NGUI label colour tags: the part is
                                // drawn in that hex colour and the tag after it ends the colour.
                                text_temp = "[eaeaea]" + text_temp + "[-]";
                                break;

                            case 302:
                                text_temp = text_comma[i];
                                text_temp = "[eaeaea]" + text_temp + "[-]";
                                break;

                            case 303:
                                text_temp = text_comma[i].Replace("\\n", " ");
                                text_temp = "[eaeaea]" + text_temp + "[-]";
                                break;

                            case 305:
                                text_temp = text_comma[i];
                                text_temp = "[eaeaea]" + text_temp + "[-]";
                                break;

                            case 308:
                                text_temp = text_comma[i].Replace("\\n", " ");
                                text_temp = "[eaeaea]" + text_temp + "[-]";
                                break;
                        }

                        obj_journalinfotext[numtemp4].transform.Find("Label_Text_" + i.ToString()).GetComponent<UILabel>().text
                            = text_temp;
                    }
                    else
                    {
                        obj_journalinfotext[numtemp4].transform.Find("Label_Text_" + i.ToString()).GetComponent<UILabel>().text = string.Empty;
                    }
                }

                // The Vector4's x, y, z and w become the UV rect's x, y, width and height,
                // selecting one region of the shared paper texture.
                tex_journalinfopaper.uvRect = new Rect(vec4_backpos[numtemp5].x, vec4_backpos[numtemp5].y, vec4_backpos[numtemp5].z, vec4_backpos[numtemp5].w);
                tex_journalinfopaper.enabled = true;
                break;
            case 2:
                obj_journalinfoimage[numtemp4].SetActive(true);
                for (int i = 0; i < 3; i++)
                {
                    if (text_comma.Length > i)
                    {
                        switch (Master.Use.GetJournal(num_journallist).type)
                        {
                            case 304:
                                // Category 304 in the image layout removes the literal backslash-n
                                // entirely in place of a space.
                                text_temp = text_comma[i].Replace("\\n","");
                                text_temp = "[eaeaea]" + text_temp + "[-]";
                                break;

                            case 306:
                                text_temp = text_comma[i];
                                text_temp = "[eaeaea]" + text_temp + "[-]";
                                break;
                        }

                        obj_journalinfoimage[numtemp4].transform.Find("Label_Text_" + i.ToString()).GetComponent<UILabel>().text
                            = text_temp;
                    }
                    else
                    {
                        obj_journalinfoimage[numtemp4].transform.Find("Label_Text_" + i.ToString()).GetComponent<UILabel>().text = string.Empty;
                    }
                }

                tex_journalinfopaper.uvRect = new Rect(vec4_backpos[numtemp5].x, vec4_backpos[numtemp5].y, vec4_backpos[numtemp5].z, vec4_backpos[numtemp5].w);
                tex_journalinfopaper.enabled = true;
                break;
            case 3:
                // Hand layout: the text is shown without colour tags, and texturestyle either
                // picks one of the hand display objects or, at 99, turns on the audio view.
                obj_journalhand.SetActive(true);
                obj_journalinfotext[numtemp4].SetActive(true);
                for (int i = 0; i < 3; i++)
                {
                    if (text_comma.Length > i)
                    {
                        text_temp = text_comma[i].Replace("\\n", " ");
                        obj_journalinfotext[numtemp4].transform.Find("Label_Text_" + i.ToString()).GetComponent<UILabel>().text
                            = text_temp;
                    }
                    else
                    {
                        obj_journalinfotext[numtemp4].transform.Find("Label_Text_" + i.ToString()).GetComponent<UILabel>().text = string.Empty;
                    }
                }

                if (numtemp5 != 99)
                {
                    obj_journalhanddis[numtemp5].SetActive(true);
                }
                else
                {
                    obj_journalaudio.SetActive(true);
                    // Stopping the coroutine before starting it keeps only one bar animation
                    // running when another entry with audio is opened.
                    StopCoroutine("JournalAudioBar_Co");
                    StartCoroutine("JournalAudioBar_Co");
                }
                break;
            case 4:
                obj_journalinfotext[numtemp4].SetActive(true);
                for (int i = 0; i < 3; i++)
                {
                    if (text_comma.Length > i)
                    {
                        text_temp = text_comma[i].Replace("\\n", " ");
                        obj_journalinfotext[numtemp4].transform.Find("Label_Text_" + i.ToString()).GetComponent<UILabel>().text
                            = text_temp;
                    }
                    else
                    {
                        obj_journalinfotext[numtemp4].transform.Find("Label_Text_" + i.ToString()).GetComponent<UILabel>().text = string.Empty;
                    }
                }

                // In this layout texturestyle indexes the extra object to show, not a paper
                // rectangle.
                obj_journalinfoobj[numtemp5].SetActive(true);
                break;
            // Types 5 and 6 show only the title and number, because every layout object was hidden
            // above.
            case 5:
                break;
            case 6:
                break;
        }

        //# 일지 업적 달성
        if (ok_journal && num_journallist == 308062 && Master.Use.GMI().ContainsKey(501041.ToString()) &&
            !Master.Use.GMI().ContainsKey(501042.ToString()))
        {
            // This runs only with the window open, on entry 308062, when GMI holds key 501041 and
            // not 501042. It closes the journal, so ok_journal is already false by the next line,
            // and then starts cutscene 301033 with the music off and the event sound played at the
            // player.
            ok_journal = false;
            obj_journal.SetActive(false);
            CutSceneActive(301033);
            csManager.obj_this.SendMessage("ActiveMusic", message("MusicOff", 0));
            csManager.obj_this.SendMessage("ActiveAudio", message("Event_0", csManager.tr_player, true, false));
            JournalList(308062);
        }
    }
    //# 일지 소리 바 E
    IEnumerator JournalAudioBar_Co()
    {
        // Each of the seven bars starts flat (y scale 0) with a random target height. The middle
        // bars get the tallest ranges, so the set forms a peak in the centre.
        for (int i = 0; i < 7; i++)
        {
            vec_ja_this[i] = new Vector3(0.8f, 0, 1f);
            switch (i)
            {
                case 0:
                    vec_ja_next[i] = new Vector3(0.8f, Random.Range(0.1f, 0.3f), 1f);
                    break;
                case 1:
                    vec_ja_next[i] = new Vector3(0.8f, Random.Range(0.2f, 0.6f), 1f);
                    break;
                case 2:
                    vec_ja_next[i] = new Vector3(0.8f, Random.Range(0.4f, 0.8f), 1f);
                    break;
                case 3:
                    vec_ja_next[i] = new Vector3(0.8f, Random.Range(0.5f, 0.8f), 1f);
                    break;
                case 4:
                    vec_ja_next[i] = new Vector3(0.8f, Random.Range(0.4f, 0.8f), 1f);
                    break;
                case 5:
                    vec_ja_next[i] = new Vector3(0.8f, Random.Range(0.2f, 0.6f), 1f);
                    break;
                case 6:
                    vec_ja_next[i] = new Vector3(0.8f, Random.Range(0.1f, 0.3f), 1f);
                    break;
            }
            tr_journalaudio[i].localScale = vec_ja_this[i];
        }
        // The loop never ends by itself; it runs until StopCoroutine is called from
        // PlayerJournalInfo.
        while (true)
        {
            yield return null;

            for (int i = 0; i < 7; i++)
            {
                // A bar below its target rises with factor 8 and one above it falls with factor 3,
                // so bars jump up quickly and sink slowly. At 60 frames per second, rising from 0
                // toward 0.6 covers about 13 percent of the gap, reaching roughly 0.08 on the
                // first frame.
                if (vec_ja_this[i].y - vec_ja_next[i].y < 0)
                {
                    vec_ja_this[i].y = Mathf.Lerp(vec_ja_this[i].y, vec_ja_next[i].y, Time.deltaTime * 8);
                }
                else
                {
                    vec_ja_this[i].y = Mathf.Lerp(vec_ja_this[i].y, vec_ja_next[i].y, Time.deltaTime * 3);
                }
                tr_journalaudio[i].localScale = vec_ja_this[i];
                // Because Lerp only approaches its target, a new random target is picked once the
                // bar is within 0.05 of the old one. Otherwise the bar would stall just short of
                // it.
                if (Mathf.Abs(vec_ja_this[i].y - vec_ja_next[i].y) < 0.05f)
                {
                    switch (i)
                    {
                        case 0:
                            vec_ja_next[i] = new Vector3(0.8f, Random.Range(0.1f, 0.43f), 1f);
                            break;
                        case 1:
                            vec_ja_next[i] = new Vector3(0.8f, Random.Range(0.2f, 0.6f), 1f);
                            break;
                        case 2:
                            vec_ja_next[i] = new Vector3(0.8f, Random.Range(0.4f, 0.8f), 1f);
                            break;
                        case 3:
                            vec_ja_next[i] = new Vector3(0.8f, Random.Range(0.5f, 0.8f), 1f);
                            break;
                        case 4:
                            vec_ja_next[i] = new Vector3(0.8f, Random.Range(0.4f, 0.8f), 1f);
                            break;
                        case 5:
                            vec_ja_next[i] = new Vector3(0.8f, Random.Range(0.2f, 0.6f), 1f);
                            break;
                        case 6:
                            vec_ja_next[i] = new Vector3(0.8f, Random.Range(0.1f, 0.3f), 1f);
                            break;
                    }
                }
            }
        }
    }
    //# 업적UI 키기
    void PlayerAchievementOpen()
    {
        // This mirrors the journal opener for the achievement window, with its own flag and
        // positions and help argument 1. The flag is set before the resets run.
        if (!ok_achievement)
        {
            ok_achievement = true;
            obj_achievement.SetActive(true);
            num_achievementchoicepos = 1;
            num_achievementlistpos = 1;
            num_achievementchoice = num_achievementchoicepos;
            AchievementChoiceReset();
            AchievementListReset();
            StartCoroutine("HelpSubOpen_Co", 1);
            if (Master.Use.GetBI().tutorial != 0)
            {
                csManager.obj_this.SendMessage("MapLoadingCount", 1);
            }
        }
    }
}
