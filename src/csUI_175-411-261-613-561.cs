/*
 * Drives several csUI panels: a 16-button number-ordering hacking puzzle, a four-digit lock
 * keypad, one-time help popups, and the reset of a workbench item panel. The hacking flow runs
 * HackingOpen to prepare the board, HackingStart to deal or clear numbers, HackingChoice for each
 * button press and HackingUpdate for the clock. These share num_hacking, num_hackingthis,
 * num_hackingbutton, list_hackingnum and timer_hacking. The keypad runs LockPasswordActive, then
 * LockChoice per digit, then LockPasswordAnswer, which messages the stored transform on a match.
 * Help popups go through HelpSubOpen_Co, which shows each help id once, with HelpSubOpen and
 * HelpSubClose saving and restoring the UI state and HelpSubOnOff toggling the matching child
 * panel.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using JsonFx.Json;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public partial class csUI : MonoBehaviour
{
      /// <summary>
      /// Prepares the hacking panel without dealing numbers: the board is blanked and the mode and
      /// target count are chosen. Input stays blocked because ok_hackstartreal is false until
      /// HackingStart runs.
      /// </summary>
      private void HackingOpen(int num_temp)
      {
            this.ok_hacking = true;
            this.ok_hackstartreal = false;
            this.obj_hacking.SetActive(true);
            // Once the "LaboHacking" flag is set, which HackingChoice does after a countdown win,
            // the puzzle runs in best-time mode: the clock counts up and a best time is recorded
            // instead of a countdown.
            if (Master.Use.isMBOpen("LaboHacking"))
            {
                  this.ok_hackingbest = true;
            }
            else
            {
                  this.ok_hackingbest = false;
            }
            // Buttons are used from index 1 to 16; index 0 of obj_hackingbutton is not touched by
            // any method here.
            for (int i = 1; i <= 16; i++)
            {
                  this.obj_hackingbutton[i].transform.Find("Label").GetComponent<UILabel>().text = "";
                  this.obj_hackingbutton[i].transform.Find("Sprite").GetComponent<UITexture>().color = this.color_set[4];
                  this.obj_hackingbutton[i].transform.Find("Sprite").GetComponent<TweenColor>().enabled = false;
            }
            this.obj_hacking.transform.Find("Button_Ok/Sprite_Front").GetComponent<UISprite>().color = this.color_set[0];
            // Only a value of 1 picks the counts below; any other value is kept as the target
            // count and timing_hacking keeps whatever it held.
            this.num_hacking = num_temp;
            this.ok_hackingstart = false;
            if (this.num_hacking == 1)
            {
                  this.lab_hackingtimer.text = Master.Use.GetLocal(1204);
                  if (this.ok_hackingbest)
                  {
                        // Best-time mode asks for 32 numbers and starts the clock at zero, then
                        // shows the stored best time.
                        this.num_hacking = 32;
                        this.timing_hacking = 0f;
                        this.obj_hacking.transform.Find("Label_TimeBest").GetComponent<UILabel>().text = Master.Use.GetLocal(1203) + "\n" + Master.Use.GetBI().hackingtime.ToString("N1") + "s";
                        return;
                  }
                  // Countdown mode asks for 24 numbers within 60 seconds and shows no best time.
                  this.num_hacking = 24;
                  this.timing_hacking = 60f;
                  this.obj_hacking.transform.Find("Label_TimeBest").GetComponent<UILabel>().text = "";
            }
      }

      /// <summary>
      /// Acts as a toggle on the OK button: the first call deals the numbers and starts the clock,
      /// and a call while a round is set up clears the board back to the state HackingOpen left.
      /// </summary>
      private void HackingStart()
      {
            if (!this.ok_hackingstart)
            {
                  // Sounds are requested through csManager's ActiveAudio message with a sound name
                  // and a transform; the same pattern is used for every sound in this file.
                  csManager.obj_this.SendMessage("ActiveAudio", this.message(new object[]
                  {
                        "Computer",
                        csManager.tr_player,
                        false,
                        false
                  }));
                  // list_hackingnum starts as 1..num_hacking and its first 16 entries are then
                  // removed, so it holds the numbers still waiting to appear; with num_hacking 24
                  // it keeps 17..24.
                  this.list_hackingnum.Clear();
                  for (int i = 1; i <= this.num_hacking; i++)
                  {
                        this.list_hackingnum.Add(i);
                  }
                  // The local pool 1..16 is drawn without replacement, giving each button a
                  // distinct number from 1 to 16 in random order.
                  List<int> list = new List<int>();
                  list.Clear();
                  for (int i = 1; i <= 16; i++)
                  {
                        this.num_hackingbutton[i] = 0;
                        list.Add(i);
                        this.list_hackingnum.RemoveAt(0);
                  }
                  for (int i = 1; i <= 16; i++)
                  {
                        int index = UnityEngine.Random.Range(0, list.Count);
                        this.num_hackingbutton[i] = list[index];
                        list.RemoveAt(index);
                  }
                  for (int i = 1; i <= 16; i++)
                  {
                        this.obj_hackingbutton[i].transform.Find("Label").GetComponent<UILabel>().text = this.num_hackingbutton[i].ToString();
                        this.obj_hackingbutton[i].transform.Find("Label").GetComponent<UILabel>().color = this.color_set[3];
                        this.obj_hackingbutton[i].transform.Find("Sprite").GetComponent<UITexture>().color = this.color_set[3];
                  }
                  // num_hackingthis is the next number the player must press, starting at 1.
                  this.num_hackingthis = 1;
                  // The clock starts from timing_hacking, which is 0 or 60 when HackingOpen was
                  // given a target of 1.
                  this.timer_hacking = this.timing_hacking;
                  if (this.ok_hackingbest)
                  {
                        this.lab_hackingtimer.text = Master.Use.GetLocal(1201) + "\n" + this.timer_hacking.ToString("N1") + "s";
                        this.obj_hacking.transform.Find("Label_TimeBest").GetComponent<UILabel>().text = Master.Use.GetLocal(1203) + "\n" + Master.Use.GetBI().hackingtime.ToString("N1") + "s";
                  }
                  else
                  {
                        this.lab_hackingtimer.text = Master.Use.GetLocal(1202) + "\n" + this.timer_hacking.ToString("N1") + "s";
                        this.obj_hacking.transform.Find("Label_TimeBest").GetComponent<UILabel>().text = "";
                  }
                  // ok_hackingstart marks the round as set up for the toggle, while
                  // ok_hackstartreal is the flag that lets HackingChoice accept presses; it is
                  // cleared again on a win or a timeout.
                  this.obj_hacking.transform.Find("Button_Ok/Sprite_Front").GetComponent<UISprite>().color = this.color_set[1];
                  this.ok_hackingstart = true;
                  this.ok_hackstartreal = true;
                  return;
            }
            // Second call: restores the best-time label and blanks every button, cancelling the
            // round.
            if (this.ok_hackingbest)
            {
                  this.obj_hacking.transform.Find("Label_TimeBest").GetComponent<UILabel>().text = Master.Use.GetLocal(1203) + "\n" + Master.Use.GetBI().hackingtime.ToString("N1") + "s";
            }
            else
            {
                  this.obj_hacking.transform.Find("Label_TimeBest").GetComponent<UILabel>().text = "";
            }
            for (int i = 1; i <= 16; i++)
            {
                  this.obj_hackingbutton[i].transform.Find("Label").GetComponent<UILabel>().text = "";
                  this.obj_hackingbutton[i].transform.Find("Sprite").GetComponent<UITexture>().color = this.color_set[4];
                  this.obj_hackingbutton[i].transform.Find("Sprite").GetComponent<TweenColor>().enabled = false;
            }
            this.obj_hacking.transform.Find("Button_Ok/Sprite_Front").GetComponent<UISprite>().color = this.color_set[0];
            this.lab_hackingtimer.text = Master.Use.GetLocal(1204);
            this.ok_hackingstart = false;
            this.ok_hackstartreal = false;
      }

      /// <summary>
      /// Handles a press on button num_temp (1..16). Presses are ignored before a round starts,
      /// after it ends, and on buttons already emptied to value 0.
      /// </summary>
      private void HackingChoice(int num_temp)
      {
            if (this.ok_hackstartreal && this.num_hackingbutton[num_temp] != 0)
            {
                  // Correct press: the expected number advances and the button is refilled from
                  // the remaining pool, or emptied when the pool is spent.
                  if (this.num_hackingbutton[num_temp] == this.num_hackingthis)
                  {
                        csManager.obj_this.SendMessage("ActiveAudio", this.message(new object[]
                        {
                        "Button_3",
                        csManager.tr_player,
                        false,
                        false
                        }));
                        this.num_hackingthis++;
                        if (this.list_hackingnum.Count > 0)
                        {
                              // The refill is a random pick removed from list_hackingnum, so each
                              // number from 17 to num_hacking is drawn for exactly one refill.
                              // With 24 numbers, the first 8 correct presses refill buttons and
                              // the next 16 empty them.
                              int index = UnityEngine.Random.Range(0, this.list_hackingnum.Count);
                              this.num_hackingbutton[num_temp] = this.list_hackingnum[index];
                              this.list_hackingnum.RemoveAt(index);
                              this.obj_hackingbutton[num_temp].transform.Find("Label").GetComponent<UILabel>().text = this.num_hackingbutton[num_temp].ToString();
                              this.obj_hackingbutton[num_temp].transform.Find("Sprite").GetComponent<UITexture>().color = this.color_set[3];
                              this.obj_hackingbutton[num_temp].transform.Find("Sprite").GetComponent<TweenColor>().from = this.color_set[1];
                              this.obj_hackingbutton[num_temp].transform.Find("Sprite").GetComponent<TweenColor>().to = this.color_set[3];
                              this.obj_hackingbutton[num_temp].transform.Find("Sprite").GetComponent<TweenColor>().enabled = true;
                              this.obj_hackingbutton[num_temp].transform.Find("Sprite").GetComponent<TweenColor>().ResetToBeginning();
                              this.obj_hackingbutton[num_temp].transform.Find("Sprite").GetComponent<TweenColor>().PlayForward();
                              return;
                        }
                        // Pool spent: setting 0 makes later presses on this button fail the check
                        // at the top, so they are ignored.
                        this.num_hackingbutton[num_temp] = 0;
                        this.obj_hackingbutton[num_temp].transform.Find("Label").GetComponent<UILabel>().text = "";
                        this.obj_hackingbutton[num_temp].transform.Find("Sprite").GetComponent<UITexture>().color = this.color_set[4];
                        this.obj_hackingbutton[num_temp].transform.Find("Sprite").GetComponent<TweenColor>().from = this.color_set[1];
                        this.obj_hackingbutton[num_temp].transform.Find("Sprite").GetComponent<TweenColor>().to = this.color_set[4];
                        this.obj_hackingbutton[num_temp].transform.Find("Sprite").GetComponent<TweenColor>().enabled = true;
                        this.obj_hackingbutton[num_temp].transform.Find("Sprite").GetComponent<TweenColor>().ResetToBeginning();
                        this.obj_hackingbutton[num_temp].transform.Find("Sprite").GetComponent<TweenColor>().PlayForward();
                        // After the last number, e.g. 24 with num_hacking 24, num_hackingthis
                        // becomes 25 and the round is won.
                        if (this.num_hackingthis > this.num_hacking)
                        {
                              this.ok_hackstartreal = false;
                              if (this.ok_hackingbest)
                              {
                                    // A best time of 0 is treated as no record yet, so the first
                                    // finish always saves; later finishes save only when faster.
                                    if (Mathf.Approximately(Master.Use.GetBI().hackingtime, 0f))
                                    {
                                          Master.Use.GetBI().SetHackingTime(this.timer_hacking);
                                          this.obj_hacking.transform.Find("Label_TimeBest").GetComponent<UILabel>().text = Master.Use.GetLocal(1207);
                                    }
                                    else if (Master.Use.GetBI().hackingtime > this.timer_hacking)
                                    {
                                          Master.Use.GetBI().SetHackingTime(this.timer_hacking);
                                          this.obj_hacking.transform.Find("Label_TimeBest").GetComponent<UILabel>().text = Master.Use.GetLocal(1207);
                                    }
                              }
                              else
                              {
                                    // Countdown win: the loop walks the building's Obj children
                                    // and stops at the first DoorObj whose connected building has
                                    // index 161; the door sound plays at the object the loop
                                    // stopped on.
                                    GameObject gameObject = null;
                                    for (int i = 0; i < csManager.buildinginfo.building.transform.Find("Obj").childCount; i++)
                                    {
                                          gameObject = csManager.buildinginfo.building.transform.Find("Obj").GetChild(i).gameObject;
                                          if (gameObject.name == "DoorObj" && Master.Use.GetBuildingInfo(Master.Use.GIDD(gameObject.GetComponent<csDoorObj>().num_myitem).building_conect).index == 161)
                                          {
                                                break;
                                          }
                                    }
                                    csManager.obj_this.SendMessage("ActiveAudio", this.message(new object[]
                                    {
                                          "BunkerDoor_0",
                                          gameObject.transform,
                                          true,
                                          false
                                    }));
                                    this.obj_hacking.transform.Find("Label_TimeBest").GetComponent<UILabel>().text = Master.Use.GetLocal(1206);
                                    // Setting "LaboHacking" makes the next HackingOpen choose
                                    // best-time mode.
                                    Master.Use.MBOpen("LaboHacking");
                                    csManager.obj_uiboss.SendMessage("ActiveSystemText", Master.Use.GetLocal(1256));
                                    this.RightClose();
                              }
                              // The state and costume update for CCDH("1") runs only when
                              // SetAchievement returns true.
                              if (Master.Use.SetAchievement(405, 11, 0))
                              {
                                    Master.Use.CCDH("1").StateChange(1, 0);
                                    Master.Use.CCDH("1").SetCostume(Master.Use.CCDH("1").usecostume);
                                    return;
                              }
                        }
                  }
                  else
                  {
                        // Wrong press: error sound and a flash from color_set[0]. The penalty is
                        // one second either way, added to the count-up clock or taken off the
                        // countdown.
                        csManager.obj_this.SendMessage("ActiveAudio", this.message(new object[]
                        {
                              "SecretKeyError",
                              csManager.tr_player,
                              false,
                              false
                        }));
                        this.obj_hackingbutton[num_temp].transform.Find("Sprite").GetComponent<TweenColor>().from = this.color_set[0];
                        this.obj_hackingbutton[num_temp].transform.Find("Sprite").GetComponent<TweenColor>().to = this.color_set[3];
                        this.obj_hackingbutton[num_temp].transform.Find("Sprite").GetComponent<TweenColor>().enabled = true;
                        this.obj_hackingbutton[num_temp].transform.Find("Sprite").GetComponent<TweenColor>().ResetToBeginning();
                        this.obj_hackingbutton[num_temp].transform.Find("Sprite").GetComponent<TweenColor>().PlayForward();
                        if (this.ok_hackingbest)
                        {
                              this.timer_hacking += 1f;
                              return;
                        }
                        this.timer_hacking -= 1f;
                  }
            }
      }

      /// <summary>
      /// Per-frame clock for the hacking round. It is frozen while paused or while a help popup is
      /// shown, and uses unscaled time so it keeps running when Time.timeScale is 0.
      /// </summary>
      private void HackingUpdate()
      {
            if (!this.ok_pause && !this.ok_helpsub)
            {
                  // Best-time mode has no limit: the clock only counts up until HackingChoice ends
                  // the round.
                  if (this.ok_hackingbest)
                  {
                        this.timer_hacking += Time.unscaledDeltaTime;
                        this.lab_hackingtimer.text = Master.Use.GetLocal(1201) + "\n" + this.timer_hacking.ToString("N1") + "s";
                        return;
                  }
                  this.timer_hacking -= Time.unscaledDeltaTime;
                  this.lab_hackingtimer.text = Master.Use.GetLocal(1202) + "\n" + this.timer_hacking.ToString("N1") + "s";
                  // Countdown expired: input is blocked, the display is pinned to 0.0, and all
                  // buttons are greyed with their tweens stopped so a running flash cannot
                  // recolour them.
                  if (this.timer_hacking <= 0f)
                  {
                        this.ok_hackstartreal = false;
                        this.lab_hackingtimer.text = Master.Use.GetLocal(1202) + "\n0.0s";
                        this.obj_hacking.transform.Find("Label_TimeBest").GetComponent<UILabel>().text = Master.Use.GetLocal(1205);
                        csManager.obj_this.SendMessage("ActiveAudio", this.message(new object[]
                        {
                              "HackingFail",
                              csManager.tr_player,
                              false,
                              false
                        }));
                        for (int i = 1; i <= 16; i++)
                        {
                              this.obj_hackingbutton[i].transform.Find("Sprite").GetComponent<TweenColor>().enabled = false;
                              this.obj_hackingbutton[i].transform.Find("Label").GetComponent<UILabel>().color = this.color_set[4];
                              this.obj_hackingbutton[i].transform.Find("Sprite").GetComponent<UITexture>().color = this.color_set[4];
                        }
                  }
            }
      }

      /// <summary>
      /// Opens the keypad. obj[0] must be a boxed int level, used as an index into
      /// obj_lockpasswordsub, whose entries 1..3 are hidden first; obj[1] must be the Transform
      /// that receives LockOpen_Co on success.
      /// </summary>
      private void LockPasswordActive(object[] obj)
      {
            this.num_lockpassword_level = (int)obj[0];
            this.tr_lockpassword_this = (Transform)obj[1];
            this.ok_lockpassword = true;
            this.obj_lockpassword.SetActive(true);
            this.obj_lockpassword.transform.Find("AnswerSub/Sprite_Back").GetComponent<UISprite>().color = this.color_set[3];
            for (int i = 1; i <= 3; i++)
            {
                  this.obj_lockpasswordsub[i].SetActive(false);
            }
            this.obj_lockpasswordsub[this.num_lockpassword_level].SetActive(true);
            // The entered code starts at 0 and is always shown as four digits, e.g. "0000".
            this.num_lockpassword = 0;
            this.lab_lockpassword.text = this.num_lockpassword.ToString("0000");
      }

      /// <summary>
      /// Appends digit num_choice on the right and keeps only the last four digits, so older digits
      /// scroll off: 1592 followed by 3 gives 15923 % 10000 = 5923. Each new digit also resets the
      /// background from the error colour.
      /// </summary>
      private void LockChoice(int num_choice)
      {
            this.num_lockpassword *= 10;
            this.num_lockpassword += num_choice;
            this.num_lockpassword %= 10000;
            this.lab_lockpassword.text = this.num_lockpassword.ToString("0000");
            this.obj_lockpassword.transform.Find("AnswerSub/Sprite_Back").GetComponent<UISprite>().color = this.color_set[3];
      }

      /// <summary>
      /// Compares the entered number with a fixed value per level and sets that level's
      /// "HorrorHouse" flag on a match. A level outside 1..3 never matches and takes the failure
      /// path.
      /// </summary>
      private void LockPasswordAnswer()
      {
            bool flag = false;
            switch (this.num_lockpassword_level)
            {
                  case 1:
                        // The comparison is numeric, so leading zeros typed on the keypad do not
                        // matter: entering 0, 1, 0, 8 gives 108.
                        if (this.num_lockpassword == 1592)
                        {
                              flag = true;
                              Master.Use.MBOpen("HorrorHouse_1");
                        }
                        break;
                  case 2:
                        if (this.num_lockpassword == 108)
                        {
                              flag = true;
                              Master.Use.MBOpen("HorrorHouse_2");
                        }
                        break;
                  case 3:
                        if (this.num_lockpassword == 12)
                        {
                              flag = true;
                              Master.Use.MBOpen("HorrorHouse_3");
                        }
                        break;
            }
            // On success the panel is closed first, then the lock object that opened it is
            // messaged.
            if (flag)
            {
                  this.RightClose();
                  this.tr_lockpassword_this.SendMessage("LockOpen_Co");
                  return;
            }
            // Failure: the background turns color_set[0] and a sound plays. The entered code is
            // kept, so the next digit shifts onto it.
            this.obj_lockpassword.transform.Find("AnswerSub/Sprite_Back").GetComponent<UISprite>().color = this.color_set[0];
            csManager.obj_this.SendMessage("ActiveAudio", this.message(new object[]
            {
                  "WeaponClear",
                  csManager.tr_player,
                  false,
                  false
            }));
      }

      /// <summary>
      /// Shows help popup num_temp only if no popup is active and helpsub in GetBI() still marks
      /// that id as unseen.
      /// </summary>
      private IEnumerator HelpSubOpen_Co(int num_temp)
      {
            if (this.num_helpsub == 0 && Master.Use.GetBI().helpsub[num_temp] == 0)
            {
                  // num_helpsub is set before the wait so a second call during the delay sees a
                  // nonzero value and does nothing, which prevents two popups.
                  this.num_helpsub = num_temp;
                  // A realtime wait, so it completes even when Time.timeScale is 0.
                  yield return new WaitForSecondsRealtime(0.01f);
                  // The id is marked as seen before display, so it is not shown again.
                  Master.Use.GetBI().HelpSubSet(num_temp);
                  this.HelpSubOpen(num_temp);
            }
            yield break;
      }

      /// <summary>
      /// Switches the UI into state 4 and remembers the previous state for HelpSubClose;
      /// HackingUpdate pauses while ok_helpsub is true.
      /// </summary>
      private void HelpSubOpen(int num_temp)
      {
            this.num_uistatebefore = this.num_uistate;
            this.num_uistate = 4;
            this.ok_helpsub = true;
            this.obj_helpsub.SetActive(true);
            // Time is stopped only when a message is open, or the journal info view is open
            // without the journal itself; HelpSubClose checks the same condition before setting
            // timeScale back to 1.
            if (this.ok_message || (!this.ok_journal && this.ok_journalinfo))
            {
                  Time.timeScale = 0f;
            }
            this.num_helpsub = num_temp;
            this.HelpSubOnOff(true);
      }

      /// <summary>
      /// HelpSubOnOff must run before num_helpsub is cleared, because it uses num_helpsub to find
      /// which panel to hide.
      /// </summary>
      private void HelpSubClose()
      {
            this.num_uistate = this.num_uistatebefore;
            this.ok_helpsub = false;
            this.obj_helpsub.SetActive(false);
            if (this.ok_message || (!this.ok_journal && this.ok_journalinfo))
            {
                  Time.timeScale = 1f;
            }
            this.HelpSubOnOff(false);
            this.num_helpsub = 0;
      }

      /// <summary>
      /// Maps the current help id to a layout group (str) and its child panel (str2) under
      /// obj_helpsub, then shows or hides both. Ids without a case, such as 17, leave both strings
      /// empty.
      /// </summary>
      private void HelpSubOnOff(bool ok_onoff)
      {
            string str = "";
            string str2 = "";
            switch (this.num_helpsub)
            {
                  case 1:
                        str = "LeftBig";
                        str2 = "Achievenment";
                        break;
                  case 2:
                        str = "RightBig";
                        str2 = "AdYesSub";
                        break;
                  case 3:
                        str = "RightBig";
                        str2 = "Box";
                        break;
                  case 4:
                        str = "LeftBig";
                        str2 = "PlayerInfo";
                        break;
                  case 5:
                        str = "RightBig";
                        str2 = "Sleep";
                        break;
                  case 6:
                        str = "RightBig";
                        str2 = "Subway";
                        break;
                  case 7:
                        str = "RightBig";
                        str2 = "TradeYesSub";
                        break;
                  case 8:
                        str = "RightBig";
                        str2 = "UpState";
                        break;
                  case 9:
                        str = "RightBig";
                        str2 = "Vending";
                        break;
                  case 10:
                        str = "RightSmall";
                        str2 = "AdNoSub";
                        break;
                  case 11:
                        str = "LeftSmall";
                        str2 = "SaveSub";
                        // The save help sets its inner text from a localized string only when
                        // opening.
                        if (ok_onoff)
                        {
                              this.obj_helpsub.transform.Find("LeftSmall/SaveSub/Label_In").GetComponent<UILabel>().text = Master.Use.GetLocal(1163);
                        }
                        break;
                  case 12:
                        str = "RightSmall";
                        str2 = "TradeNoSub";
                        break;
                  case 13:
                        str = "LeftBig";
                        str2 = "Inventory";
                        break;
                  case 14:
                        str = "LeftBig";
                        str2 = "Map";
                        break;
                  case 15:
                        str = "CenterSmall";
                        str2 = "Count";
                        break;
                  case 16:
                        str = "RightBig";
                        str2 = "Bench";
                        break;
                  case 18:
                        str = "LeftBig";
                        str2 = "Mission";
                        break;
                  case 19:
                        str = "LeftBig";
                        str2 = "Journal";
                        break;
                  case 20:
                        str = "RightBig";
                        str2 = "Ammo";
                        break;
                  case 21:
                        str = "RightBig";
                        str2 = "Bomb";
                        break;
                  case 22:
                        str = "LeftBig";
                        str2 = "DeskSub";
                        break;
                  case 23:
                        str = "LeftBigDefence";
                        str2 = "DefenceWill";
                        break;
                  case 24:
                        str = "LeftBigDefence";
                        str2 = "DefenceWeapon";
                        break;
                  case 25:
                        str = "LeftBigDefence";
                        str2 = "DefenceBomb";
                        break;
                  case 26:
                        str = "RightBig";
                        str2 = "DefenceItem";
                        break;
                  case 27:
                        str = "RightBig";
                        str2 = "Supply";
                        break;
                  case 28:
                        str = "CenterBig";
                        str2 = "SecretKey";
                        break;
                  case 29:
                        str = "AllBig";
                        str2 = "Hacking";
                        break;
                  case 30:
                        str = "CenterBig";
                        str2 = "QuickMenu";
                        break;
                  case 31:
                        str = "RightBig";
                        str2 = "BenchRemodel";
                        break;
            }
            this.obj_helpsub.transform.Find(str).gameObject.SetActive(ok_onoff);
            this.obj_helpsub.transform.Find(str + "/" + str2).gameObject.SetActive(ok_onoff);
            // The close hint under the group's BackSub is chosen by the hotkeyhelp setting; values
            // other than 0 and 1 leave the label as it was.
            switch (Master.Use.GetBI().hotkeyhelp)
            {
                  case 0:
                        this.obj_helpsub.transform.Find(str + "/BackSub/Label_Close").GetComponent<UILabel>().text = Master.Use.GetLocal(1388);
                        break;
                  case 1:
                        this.obj_helpsub.transform.Find(str + "/BackSub/Label_Close").GetComponent<UILabel>().text = Master.Use.GetLocal(1389);
                        break;
            }
      }

      /// <summary>
      /// Clears the workbench info panel and resets the repair, disassemble, remodel and improve
      /// panels to a state with no item and a disabled OK button.
      /// </summary>
      private void BenchInfoEmpty()
      {
            this.tr_benchinfo.Find("Label_Text_1").GetComponent<UILabel>().text = string.Empty;
            this.tr_benchinfo.Find("Sprite_Dura").GetComponent<UISprite>().enabled = false;
            this.lab_benchrepairchance.text = string.Empty;
            this.lab_benchitemname.text = string.Empty;
            this.lab_benchitemcustom.text = string.Empty;
            this.lab_benchitemdura.text = string.Empty;

            // The preview object under Obj is passed to csBank.BankInOut with the stored item name
            // only when an item is selected. This call must come before name_benchthisitem is
            // cleared below.
            if (this.num_benchthisitem != string.Empty)
            {
                  csBank.BankInOut(this.name_benchthisitem, 1, this.tr_benchinfo.Find("Obj").GetChild(0).gameObject);
            }
            this.obj_benchinfosub[0].SetActive(false);
            this.obj_benchinfosub[2].SetActive(false);
            this.num_benchthisitem = string.Empty;
            this.name_benchthisitem = string.Empty;

            this.obj_benchrepair.transform.Find("Obj/Weapon").gameObject.SetActive(false);
            this.obj_benchrepair.transform.Find("Obj/Costume").gameObject.SetActive(false);
            this.obj_benchrepair.transform.Find("Label_Text").GetComponent<UILabel>().text = string.Empty;
            this.obj_benchrepair.transform.Find("Label_Count").GetComponent<UILabel>().enabled = false;
            // Disabling the BoxCollider on each OK button stops clicks, and color_set[4] greys its
            // label, the same colour the hacking board uses for inactive buttons.
            this.obj_benchrepair.transform.Find("Button_Ok").GetComponent<BoxCollider>().enabled = false;
            this.obj_benchrepair.transform.Find("Button_Ok/Label").GetComponent<UILabel>().color = this.color_set[4];

            this.obj_benchdisassemble.transform.Find("Obj/Weapon").gameObject.SetActive(false);
            this.obj_benchdisassemble.transform.Find("Obj/Costume").gameObject.SetActive(false);
            this.obj_benchdisassemble.transform.Find("Label_Text").GetComponent<UILabel>().enabled = false;
            this.obj_benchdisassemble.transform.Find("Label_Count").GetComponent<UILabel>().text = string.Empty;
            this.obj_benchdisassemble.transform.Find("Button_Ok").GetComponent<BoxCollider>().enabled = false;
            this.obj_benchdisassemble.transform.Find("Button_Ok/Label").GetComponent<UILabel>().color = this.color_set[4];
            // The disassemble count is reset so the next item starts from zero.
            this.num_disassamcount = 0;

            this.obj_benchremodel.transform.Find("Obj/Weapon").gameObject.SetActive(false);
            this.obj_benchremodel.transform.Find("Obj/Costume").gameObject.SetActive(false);
            this.obj_benchremodel.transform.Find("Label_Count").GetComponent<UILabel>().text = string.Empty;
            this.obj_benchremodel.transform.Find("Button_Ok").GetComponent<BoxCollider>().enabled = false;
            this.obj_benchremodel.transform.Find("Button_Ok/Label").GetComponent<UILabel>().color = this.color_set[4];

            this.obj_benchimprove.transform.Find("Obj/Weapon").gameObject.SetActive(false);
            this.obj_benchimprove.transform.Find("Obj/Costume").gameObject.SetActive(false);
            this.obj_benchimprove.transform.Find("Label_Count").GetComponent<UILabel>().text = string.Empty;
            this.obj_benchimprove.transform.Find("Button_Ok").GetComponent<BoxCollider>().enabled = false;
            this.obj_benchimprove.transform.Find("Button_Ok/Label").GetComponent<UILabel>().color = this.color_set[4];
      }
}
