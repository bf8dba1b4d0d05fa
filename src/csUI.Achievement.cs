/*
 * Drives the achievement and mission panels. Each achievement ID is built as (400 + category) *
 * 1000 + entry, so category 3 entry 2 is 403002. Each panel shows a five-row window into that ID
 * space: the category column starts at num_achievementchoicepos and the entry list starts at
 * num_achievementlistpos. The scroll handlers move those offsets only when the neighbouring ID
 * exists in Master.Use.GetAchievement, then rebuild the rows. Each row combines the static
 * achievement data with the player's progress, looked up through GAI() by the ID as a string.
 * Opening the mission panel picks a starting offset from the stored mission records and rebuilds
 * that list.
 */
using UnityEngine;
public partial class csUI : MonoBehaviour
{
    #region Achievement 
    /// <summary>
    /// Rebuilds the five category buttons from num_achievementchoicepos, then sets the category and
    /// list scroll buttons. It reads num_achievementchoice to decide which slot is highlighted.
    /// </summary>
    void AchievementChoiceReset () // 업적 선택 리셋 함수
    {
        // Refreshes the text of the visible entry rows first. That call does nothing unless
        // ok_achievement is set.
        AchievementUpdate ();
        for (int i= 0 ;i<5;i++)
        {
            // An empty stored name means the slot has not been given an icon yet. Otherwise the
            // object under the slot's "Obj" node goes back to csBank with mode 1, under the name
            // it was taken with.
            if (name_achievementobj[i] != string.Empty)
            {
                csBank.BankInOut (name_achievementobj[i],1,obj_achievementchoice[i].transform.Find("Obj").GetChild(0).gameObject);
            }
            // A category counts as present when its entry 1 exists. With num_achievementchoicepos
            // 2 and i 3, this checks (400+5)*1000+1 = 405001.
            num_achievementtemp = ((400+num_achievementchoicepos+i)*1000 +1);
            if (Master.Use.GetAchievement (num_achievementtemp) != null)
            {
                // The icon name comes from the absolute category number, e.g.
                // "Menu_Achievement_5". It is stored so the next rebuild can return the same
                // object under that name.
                name_achievementobj[i] = "Menu_Achievement_"+(num_achievementchoicepos+i).ToString ();
                GameObject temp = csBank.BankInOut (name_achievementobj[i],2);
                // The icon is parented under the slot's "Obj" child. Local scale, position and
                // rotation are then reset, so it sits at the slot's origin whatever transform it
                // had before.
                temp.transform.SetParent (obj_achievementchoice[i].transform.Find("Obj"));
                temp.transform.localScale = new Vector3(1,1,1);
                temp.transform.localPosition = Vector3.zero;
                temp.transform.localEulerAngles = Vector3.zero;
                temp.SetActive (true);
                obj_achievementchoice[i].GetComponent<BoxCollider>().enabled = true;
                // The button holds the absolute category number (window offset plus slot index),
                // not the slot index, so the value stays correct after the window scrolls.
                obj_achievementchoice[i].GetComponent<csButton>().message_num = (num_achievementchoicepos+i);
                // Only the selected category gets color_set[1]; every other present category gets
                // color_set[3].
                if ((num_achievementchoicepos+i) != num_achievementchoice)
                {
                    obj_achievementchoice[i].transform.Find("Sprite").GetComponent<UISprite>().color = color_set[3];
                }
                else
                {
                    obj_achievementchoice[i].transform.Find("Sprite").GetComponent<UISprite>().color = color_set[1];
                }
            }
            else
            {
                // A slot past the last category is made unclickable and tinted color_set[4]. Its
                // stored icon name is left unchanged in this branch.
                obj_achievementchoice[i].GetComponent<BoxCollider>().enabled = false;
                obj_achievementchoice[i].transform.Find("Sprite").GetComponent<UISprite>().color = color_set[4];
            }
        }
        // up down 검사
        // up
        num_achievementtemp = ((400+num_achievementchoicepos-1)*1000 +1);
        // The up button is enabled only when the category at offset-1 exists. The down check below
        // uses offset+5, the first category hidden under the five slots. These are the same
        // conditions AchievementChoiceUp and AchievementChoiceDown test before moving.
        if (Master.Use.GetAchievement (num_achievementtemp) != null)
        {
            obj_achievement.transform.Find("ChoiceSub/Button_ChoiceUp").GetComponent<BoxCollider>().enabled = true;
            obj_achievement.transform.Find("ChoiceSub/Button_ChoiceUp/Sprite_Front").GetComponent<UISprite>().color = color_set[1];
        }
        else
        {
            obj_achievement.transform.Find("ChoiceSub/Button_ChoiceUp").GetComponent<BoxCollider>().enabled = false;
            obj_achievement.transform.Find("ChoiceSub/Button_ChoiceUp/Sprite_Front").GetComponent<UISprite>().color = color_set[4];
        }
        // down
        num_achievementtemp = ((400+num_achievementchoicepos+5)*1000 +1);
        if (Master.Use.GetAchievement (num_achievementtemp) != null)
        {
            obj_achievement.transform.Find("ChoiceSub/Button_ChoiceDown").GetComponent<BoxCollider>().enabled = true;
            obj_achievement.transform.Find("ChoiceSub/Button_ChoiceDown/Sprite_Front").GetComponent<UISprite>().color = color_set[1];
        }
        else
        {
            obj_achievement.transform.Find("ChoiceSub/Button_ChoiceDown").GetComponent<BoxCollider>().enabled = false;
            obj_achievement.transform.Find("ChoiceSub/Button_ChoiceDown/Sprite_Front").GetComponent<UISprite>().color = color_set[4];
        }
        // 리스트 업 다운 버튼
        num_achievementtemp = ((400+num_achievementchoice)*1000 +(num_achievementlistpos-1));
        // The list buttons test IDs just outside the entry window of the selected category. With
        // category 2 and list offset 1, the up check is 402000 and the down check is 402006. The
        // single-step and "Ten" buttons share each result.
        if (Master.Use.GetAchievement (num_achievementtemp) != null)
        {
            obj_achievement.transform.Find("ListSub/Button_ListUp").GetComponent<BoxCollider>().enabled = true;
            obj_achievement.transform.Find("ListSub/Button_ListUp/Sprite_Front").GetComponent<UISprite>().color = color_set[1];
            obj_achievement.transform.Find("ListSub/Button_ListUpTen").GetComponent<BoxCollider>().enabled = true;
            obj_achievement.transform.Find("ListSub/Button_ListUpTen/Sprite_Front_0").GetComponent<UISprite>().color = color_set[1];
            obj_achievement.transform.Find("ListSub/Button_ListUpTen/Sprite_Front_1").GetComponent<UISprite>().color = color_set[1];
        }
        else
        {
            obj_achievement.transform.Find("ListSub/Button_ListUp").GetComponent<BoxCollider>().enabled = false;
            obj_achievement.transform.Find("ListSub/Button_ListUp/Sprite_Front").GetComponent<UISprite>().color = color_set[4];
            obj_achievement.transform.Find("ListSub/Button_ListUpTen").GetComponent<BoxCollider>().enabled = false;
            obj_achievement.transform.Find("ListSub/Button_ListUpTen/Sprite_Front_0").GetComponent<UISprite>().color = color_set[4];
            obj_achievement.transform.Find("ListSub/Button_ListUpTen/Sprite_Front_1").GetComponent<UISprite>().color = color_set[4];
        }
        num_achievementtemp = ((400+num_achievementchoice)*1000 +(num_achievementlistpos+5));
        if (Master.Use.GetAchievement (num_achievementtemp) != null)
        {
            obj_achievement.transform.Find("ListSub/Button_ListDown").GetComponent<BoxCollider>().enabled = true;
            obj_achievement.transform.Find("ListSub/Button_ListDown/Sprite_Front").GetComponent<UISprite>().color = color_set[1];
            obj_achievement.transform.Find("ListSub/Button_ListDownTen").GetComponent<BoxCollider>().enabled = true;
            obj_achievement.transform.Find("ListSub/Button_ListDownTen/Sprite_Front_0").GetComponent<UISprite>().color = color_set[1];
            obj_achievement.transform.Find("ListSub/Button_ListDownTen/Sprite_Front_1").GetComponent<UISprite>().color = color_set[1];
        }
        else
        {
            obj_achievement.transform.Find("ListSub/Button_ListDown").GetComponent<BoxCollider>().enabled = false;
            obj_achievement.transform.Find("ListSub/Button_ListDown/Sprite_Front").GetComponent<UISprite>().color = color_set[4];
            obj_achievement.transform.Find("ListSub/Button_ListDownTen").GetComponent<BoxCollider>().enabled = false;
            obj_achievement.transform.Find("ListSub/Button_ListDownTen/Sprite_Front_0").GetComponent<UISprite>().color = color_set[4];
            obj_achievement.transform.Find("ListSub/Button_ListDownTen/Sprite_Front_1").GetComponent<UISprite>().color = color_set[4];
        }
    }
    /// <summary>
    /// Rewrites the three labels of visible rows that have both a data entry and a progress record.
    /// Rows without a progress record keep whatever they last showed. Row colours and scroll
    /// buttons are not touched here.
    /// </summary>
    void AchievementUpdate () // 업적 업데이트
    {
        if (ok_achievement == true)
        {
            for (int i= 0 ;i<5;i++)
            {
                num_achievementtemp = ((400+num_achievementchoice)*1000 +(num_achievementlistpos+i));
                if (Master.Use.GetAchievement (num_achievementtemp) != null && Master.Use.GAI().ContainsKey (num_achievementtemp.ToString()))
                {
                    // Once the stored level reaches maxlevel, the task line shows localized text
                    // 67 instead of a counter.
                    if (Master.Use.GetAchievement (num_achievementtemp).maxlevel <= Master.Use.GAI()[num_achievementtemp.ToString()].level)
                    {
                        obj_achievementlist[i].transform.Find("Label_Text_2").GetComponent<UILabel>().text = Master.Use.GetLocal (67);
                    }
                    else
                    {
                        // The target is the data count times (level+1). With count 10, level 2 and
                        // a stored count of 24, the argument is "24/30", placed into the localized
                        // task text.
                        obj_achievementlist[i].transform.Find("Label_Text_2").GetComponent<UILabel>().text = string.Format (Master.Use.GetLocal (Master.Use.GetAchievement (num_achievementtemp).task) ,(Master.Use.GAI()[num_achievementtemp.ToString()].count.ToString() + "/" + (Master.Use.GetAchievement (num_achievementtemp).count*(Master.Use.GAI()[num_achievementtemp.ToString()].level+1)).ToString()));
                    }
                    obj_achievementlist[i].transform.Find("Label_Text_3").GetComponent<UILabel>().text = GetAchievementEffectLocal(Master.Use.GetAchievement (num_achievementtemp).effecttype , Master.Use.GAI()[num_achievementtemp.ToString()].level);
                    // Shows the localized name followed by the stored level in parentheses, e.g.
                    // "Name(2)".
                    obj_achievementlist[i].transform.Find("Label_Text_1").GetComponent<UILabel>().text = Master.Use.GetLocal(Master.Use.GetAchievement (num_achievementtemp).name)+"("+ Master.Use.GAI()[num_achievementtemp.ToString()].level.ToString()+")";
                }
            }
        }
    }
    /// <summary>
    /// Fills the five entry rows of the selected category, starting at num_achievementlistpos, then
    /// sets the list scroll buttons. Unlike AchievementUpdate, it also fills entries that have no
    /// progress record and blanks rows past the end.
    /// </summary>
    void AchievementListReset () // 업적 리스트 리셋 함수
    {
        for (int i= 0 ;i<5;i++)
        {
            num_achievementtemp = ((400+num_achievementchoice)*1000 +(num_achievementlistpos+i));
            if (Master.Use.GetAchievement (num_achievementtemp) != null)
            {
                if (Master.Use.GAI().ContainsKey (num_achievementtemp.ToString()))
                {
                    if (Master.Use.GetAchievement (num_achievementtemp).maxlevel <= Master.Use.GAI()[num_achievementtemp.ToString()].level)
                    {
                        obj_achievementlist[i].transform.Find("Label_Text_2").GetComponent<UILabel>().text = Master.Use.GetLocal (67);
                    }
                    else
                    {
                        obj_achievementlist[i].transform.Find("Label_Text_2").GetComponent<UILabel>().text = string.Format (Master.Use.GetLocal (Master.Use.GetAchievement (num_achievementtemp).task) ,(Master.Use.GAI()[num_achievementtemp.ToString()].count.ToString() + "/" + (Master.Use.GetAchievement (num_achievementtemp).count*(Master.Use.GAI()[num_achievementtemp.ToString()].level+1)).ToString()));
                    }
                    obj_achievementlist[i].transform.Find("Label_Text_3").GetComponent<UILabel>().text = GetAchievementEffectLocal(Master.Use.GetAchievement (num_achievementtemp).effecttype , Master.Use.GAI()[num_achievementtemp.ToString()].level);
                    obj_achievementlist[i].transform.Find("Label_Text_1").GetComponent<UILabel>().text = Master.Use.GetLocal(Master.Use.GetAchievement (num_achievementtemp).name)+"("+ Master.Use.GAI()[num_achievementtemp.ToString()].level.ToString()+")";
                    
                }
                else
                {
                    // With no progress record, the entry is shown at level 0. Its target is one
                    // multiple of the data count, which matches the (level+1) formula at level 0.
                    obj_achievementlist[i].transform.Find("Label_Text_2").GetComponent<UILabel>().text = string.Format (Master.Use.GetLocal (Master.Use.GetAchievement (num_achievementtemp).task) , "0/"+ Master.Use.GetAchievement (num_achievementtemp).count.ToString());
                    obj_achievementlist[i].transform.Find("Label_Text_3").GetComponent<UILabel>().text = GetAchievementEffectLocal(Master.Use.GetAchievement (num_achievementtemp).effecttype , 0);
                    obj_achievementlist[i].transform.Find("Label_Text_1").GetComponent<UILabel>().text = Master.Use.GetLocal(Master.Use.GetAchievement (num_achievementtemp).name)+"(0)";
                }
                // Present rows get color_set[3] on their "Sprite" child.
                obj_achievementlist[i].transform.Find("Sprite").GetComponent<UISprite>().color = color_set[3];
            }
            else
            {
                // Rows past the category's last entry get empty labels. It is the Sprite_Back_1
                // child that is tinted color_set[4] here, not the "Sprite" child coloured above.
                obj_achievementlist[i].transform.Find("Label_Text_1").GetComponent<UILabel>().text = string.Empty;
                obj_achievementlist[i].transform.Find("Label_Text_2").GetComponent<UILabel>().text = string.Empty;
                obj_achievementlist[i].transform.Find("Label_Text_3").GetComponent<UILabel>().text = string.Empty;
                obj_achievementlist[i].transform.Find("Sprite_Back_1").GetComponent<UISprite>().color = color_set[4];
            }
        }
        // 리스트 업 다운 버튼
        num_achievementtemp = ((400+num_achievementchoice)*1000 +(num_achievementlistpos-1));
        // Same test as the list-button block in AchievementChoiceReset: the ID just before the
        // window and the ID just after its fifth row.
        if (Master.Use.GetAchievement (num_achievementtemp) != null)
        {
            obj_achievement.transform.Find("ListSub/Button_ListUp").GetComponent<BoxCollider>().enabled = true;
            obj_achievement.transform.Find("ListSub/Button_ListUp/Sprite_Front").GetComponent<UISprite>().color = color_set[1];
            obj_achievement.transform.Find("ListSub/Button_ListUpTen").GetComponent<BoxCollider>().enabled = true;
            obj_achievement.transform.Find("ListSub/Button_ListUpTen/Sprite_Front_0").GetComponent<UISprite>().color = color_set[1];
            obj_achievement.transform.Find("ListSub/Button_ListUpTen/Sprite_Front_1").GetComponent<UISprite>().color = color_set[1];
        }
        else
        {
            obj_achievement.transform.Find("ListSub/Button_ListUp").GetComponent<BoxCollider>().enabled = false;
            obj_achievement.transform.Find("ListSub/Button_ListUp/Sprite_Front").GetComponent<UISprite>().color = color_set[4];
            obj_achievement.transform.Find("ListSub/Button_ListUpTen").GetComponent<BoxCollider>().enabled = false;
            obj_achievement.transform.Find("ListSub/Button_ListUpTen/Sprite_Front_0").GetComponent<UISprite>().color = color_set[4];
            obj_achievement.transform.Find("ListSub/Button_ListUpTen/Sprite_Front_1").GetComponent<UISprite>().color = color_set[4];
        }
        num_achievementtemp = ((400+num_achievementchoice)*1000 +(num_achievementlistpos+5));
        if (Master.Use.GetAchievement (num_achievementtemp) != null)
        {
            obj_achievement.transform.Find("ListSub/Button_ListDown").GetComponent<BoxCollider>().enabled = true;
            obj_achievement.transform.Find("ListSub/Button_ListDown/Sprite_Front").GetComponent<UISprite>().color = color_set[1];
            obj_achievement.transform.Find("ListSub/Button_ListDownTen").GetComponent<BoxCollider>().enabled = true;
            obj_achievement.transform.Find("ListSub/Button_ListDownTen/Sprite_Front_0").GetComponent<UISprite>().color = color_set[1];
            obj_achievement.transform.Find("ListSub/Button_ListDownTen/Sprite_Front_1").GetComponent<UISprite>().color = color_set[1];
        }
        else
        {
            obj_achievement.transform.Find("ListSub/Button_ListDown").GetComponent<BoxCollider>().enabled = false;
            obj_achievement.transform.Find("ListSub/Button_ListDown/Sprite_Front").GetComponent<UISprite>().color = color_set[4];
            obj_achievement.transform.Find("ListSub/Button_ListDownTen").GetComponent<BoxCollider>().enabled = false;
            obj_achievement.transform.Find("ListSub/Button_ListDownTen/Sprite_Front_0").GetComponent<UISprite>().color = color_set[4];
            obj_achievement.transform.Find("ListSub/Button_ListDownTen/Sprite_Front_1").GetComponent<UISprite>().color = color_set[4];
        }
    }
    /// <summary>
    /// Maps an effect type to localized text. Types 1 to 15 read entries 321 to 335 and type 17
    /// reads 337. Any other type, 16 included, gives an empty string. The text is returned without
    /// formatting.
    /// </summary>
    string GetAchievementLocal(int num_eff) //업적 로컬라이징 메세지 넘김 함수
    {
        string str_message = string.Empty;
        switch (num_eff)
        {
        case (1):
            str_message = Master.Use.GetLocal (321);
            break;
        case (2):
            str_message = Master.Use.GetLocal (322);
            break;
        case (3):
            str_message = Master.Use.GetLocal (323);
            break;
        case (4):
            str_message = Master.Use.GetLocal (324);
            break;
        case (5):
            str_message = Master.Use.GetLocal (325);
            break;
        case (6):
            str_message = Master.Use.GetLocal (326);
            break;
        case (7):
            str_message = Master.Use.GetLocal (327);
            break;
        case (8):
            str_message = Master.Use.GetLocal (328);
            break;
        case (9):
            str_message = Master.Use.GetLocal (329);
            break;
        case (10):
            str_message = Master.Use.GetLocal (330);
            break;
        case (11):
            str_message = Master.Use.GetLocal (331);
            break;
        case (12):
            str_message = Master.Use.GetLocal (332);
            break;
        case (13):
            str_message = Master.Use.GetLocal (333);
            break;
        case (14):
            str_message = Master.Use.GetLocal (334);
            break;
        case (15):
            str_message = Master.Use.GetLocal (335);
            break;
        case (17):
            str_message = Master.Use.GetLocal (337);
            break;
        }
        return str_message;
    }

    /// <summary>
    /// Looks up the same localized text as GetAchievementLocal, then fills it with a value derived
    /// from num_level. An unmatched type skips both switches and returns an empty string.
    /// </summary>
    string GetAchievementEffectLocal(int num_eff , int num_level) //업적 로컬라이징 메세지 넘김 함수
    {
        string str_message = string.Empty;
        switch (num_eff)
        {
        case (1):
            str_message = Master.Use.GetLocal (321);
            break;
        case (2):
            str_message = Master.Use.GetLocal (322);
            break;
        case (3):
            str_message = Master.Use.GetLocal (323);
            break;
        case (4):
            str_message = Master.Use.GetLocal (324);
            break;
        case (5):
            str_message = Master.Use.GetLocal (325);
            break;
        case (6):
            str_message = Master.Use.GetLocal (326);
            break;
        case (7):
            str_message = Master.Use.GetLocal (327);
            break;
        case (8):
            str_message = Master.Use.GetLocal (328);
            break;
        case (9):
            str_message = Master.Use.GetLocal (329);
            break;
        case (10):
            str_message = Master.Use.GetLocal (330);
            break;
        case (11):
            str_message = Master.Use.GetLocal (331);
            break;
        case (12):
            str_message = Master.Use.GetLocal (332);
            break;
        case (13):
            str_message = Master.Use.GetLocal (333);
            break;
        case (14):
            str_message = Master.Use.GetLocal (334);
            break;
        case (15):
            str_message = Master.Use.GetLocal (335);
            break;
        case (17):
            str_message = Master.Use.GetLocal (337);
            break;
        }
        switch (num_eff)
        {
        // Types 1 to 8 insert the level itself, e.g. level 4 gives "4".
        case (1):
            str_message = string.Format (str_message , num_level.ToString());
            break;
        case (2):
            str_message = string.Format (str_message , num_level.ToString());
            break;
        case (3):
            str_message = string.Format (str_message , num_level.ToString());
            break;
        case (4):
            str_message = string.Format (str_message , num_level.ToString());
            break;
        case (5):
            str_message = string.Format (str_message , num_level.ToString());
            break;
        case (6):
            str_message = string.Format (str_message , num_level.ToString());
            break;
        case (7):
            str_message = string.Format (str_message , num_level.ToString());
            break;
        case (8):
            str_message = string.Format (str_message , num_level.ToString());
            break;
        case (9):
            // Types 9 to 11 insert a tenth of the level as a percentage with one decimal: level 7
            // gives "0.7%". "N1" follows the current culture's decimal and group separators.
            str_message = string.Format (str_message , ((float)num_level*0.1f).ToString("N1")+"%");
            break;
        case (10):
            str_message = string.Format (str_message , ((float)num_level*0.1f).ToString("N1")+"%");
            break;
        case (11):
            str_message = string.Format (str_message , ((float)num_level*0.1f).ToString("N1")+"%");
            break;
        case (12):
            // Type 12 uses the same tenth-of-level value, but appends localized text 154 instead
            // of "%".
            str_message = string.Format (str_message , ((float)num_level*0.1f).ToString("N1")+Master.Use.GetLocal(154));
            break;
        case (13):
            // Type 13 scales by 0.3: level 7 gives 2.1, shown as "2.1%".
            str_message = string.Format (str_message , ((float)num_level*0.3f).ToString("N1")+"%");
            break;
        case (14):
            // Types 14 and 15 scale by 0.15: level 4 gives "0.6%".
            str_message = string.Format (str_message , ((float)num_level*0.15f).ToString("N1")+"%");
            break;
        case (15):
            str_message = string.Format (str_message , ((float)num_level*0.15f).ToString("N1")+"%");
            break;
        case (17):
            // Type 17 doubles the level: level 5 gives "10.0%".
            str_message = string.Format (str_message , ((float)num_level*2).ToString("N1")+"%");
            break;
        }
        return str_message;
    }
    /// <summary>
    /// Moves the category window up one step only if the category at offset-1 exists, judged by its
    /// entry 1. Otherwise neither the offset nor the view changes.
    /// </summary>
    void AchievementChoiceUp() // 업적 선택 업 버튼 함수
    {
        if (Master.Use.GetAchievement ((400+num_achievementchoicepos-1)*1000 +1) != null)
        {
            num_achievementchoicepos--;
            AchievementChoiceReset();
        }
    }
    /// <summary>
    /// Moves down only if the category at offset+5, the first one hidden below the five slots,
    /// exists.
    /// </summary>
    void AchievementChoiceDown() // 업적 선택 다운 버튼 함수
    {
        if (Master.Use.GetAchievement ((400+num_achievementchoicepos+5)*1000 +1) != null)
        {
            num_achievementchoicepos++;
            AchievementChoiceReset();
        }
    }
    /// <summary>
    /// Scrolls the entry list by one. Only AchievementListReset runs, so the category column is
    /// left as it is.
    /// </summary>
    void AchievementListUp() // 업적 리스트 업 버튼 함수
    {
        if (Master.Use.GetAchievement ((400+num_achievementchoice)*1000 +(num_achievementlistpos-1)) != null)
        {
            num_achievementlistpos--;
            AchievementListReset();
        }
    }
    void AchievementListDown() // 업적 리스트 다운 버튼 함수
    {
        if (Master.Use.GetAchievement ((400+num_achievementchoice)*1000 +(num_achievementlistpos+5)) != null)
        {
            num_achievementlistpos++;
            AchievementListReset();
        }
    }
    /// <summary>
    /// Moves the list window up by at most five entries, one at a time, stopping at the first
    /// missing earlier entry. The list is rebuilt even if the offset did not move.
    /// </summary>
    void AchievementListUpTen() // 업적 리스트 업 버튼 함수
    {
        for (int i = 0 ; i<5 ;i++)
        {
            if (Master.Use.GetAchievement ((400+num_achievementchoice)*1000 +(num_achievementlistpos-1)) == null)
            {
                break;
            }
            num_achievementlistpos--;
        }
        AchievementListReset();
    }
    /// <summary>
    /// Example: with entries 1 to 12 and offset 6, entries 11 and 12 exist, so the offset reaches
    /// 8. The check for 13 fails and stops the loop, leaving rows 8 to 12 visible.
    /// </summary>
    void AchievementListDownTen() // 업적 리스트 다운 버튼 함수
    {
        for (int i = 0 ; i<5 ;i++)
        {
            if (Master.Use.GetAchievement ((400+num_achievementchoice)*1000 +(num_achievementlistpos+5)) == null)
            {
                break;
            }
            num_achievementlistpos++;
        }
        AchievementListReset();
    }
    /// <summary>
    /// Picking the category that is already selected does nothing. Otherwise the list goes back to
    /// entry 1 and both columns are rebuilt, the category column first so the highlight moves.
    /// </summary>
    void AchievementChoice(int num_temp) // 업적 선택 함수
    {
        if (num_achievementchoice != num_temp)
        {
            num_achievementchoice = num_temp;
            num_achievementlistpos = 1;
            AchievementChoiceReset();
            AchievementListReset();
        }
    }
    #endregion
    #region Mission
    /// <summary>
    /// Runs only while ok_mission is false, and sets it at once, so repeated calls while the panel
    /// is open do nothing.
    /// </summary>
    void PlayerMissionOpen() // 미션 창 오픈 함수
    {
        if (ok_mission == false)
        {
            ok_mission = true;
            obj_mission.SetActive (true);
            int num_temp = 0;
            // Checks keys 501000 through 501000 + MissionList.Count inclusive in GMI(). num_temp
            // ends as the highest index found, or 0 if none is found.
            for (int i = 0 ;i<=Master.BaseData.MissionList.Count;i++)
            {
                if (Master.Use.GMI().ContainsKey ((501000+i).ToString()))
                {
                    num_temp = i;
                }
            }
            // Places the window so the highest recorded mission sits on the last of five rows. For
            // example, num_temp 8 gives offset 4 and shows rows 4 to 8. At 5 or below, the window
            // starts at 1.
            if (num_temp<=5)
            {
                num_missionlistpos = 1;
            }
            else
            {
                num_missionlistpos = 1+(num_temp-5);
            }
            MissionListReset();
            // The coroutine is started by name with argument 18, so a StopCoroutine call with the
            // same name can stop it.
            StartCoroutine ("HelpSubOpen_Co",18);
            // When the stored tutorial value is nonzero, MapLoadingCount is sent with 1 to
            // csManager.obj_this through SendMessage, which looks the method up on that object's
            // components at run time.
            if (Master.Use.GetBI().tutorial != 0)
            {
                csManager.obj_this.SendMessage("MapLoadingCount",1);
            }
        }
    }
    #endregion
}
