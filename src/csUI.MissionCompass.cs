/*
 * Handles two UI actions: checking a typed secret word, and running the mission compass.
 * MissionCompassActive finds the player's current mission key and reads its codetype. It compares
 * the player's coordinate text in this_code with the mission's target text. If the two are close
 * enough it shows a localized message; otherwise it hands off to MissionCompassActiveOn.
 * MissionCompassActiveOn, MissionCompassClose and MissionCompassCloseOnOff all share the
 * ok_missioncompass flag. That flag decides whether a later call opens the compass, marks it
 * inactive, or only shows or hides its object.
 */
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public partial class csUI : MonoBehaviour
{
    /// <summary>
    /// Joins the letter labels into one word and compares it with a fixed word. A match runs the
    /// unlock path; any other word plays an error sound.
    /// </summary>
    void SecretOk()
    {
        string str_code = string.Empty;
        // Reads lab_secrettext indices 1 through 8, so index 0 is never part of the word and the
        // array needs at least nine entries.
        for (int i = 1; i <= 8; i++)
        {
            str_code += lab_secrettext[i].text;
        }

        // The comparison is exact and case-sensitive, and all eight labels are joined with no
        // separator.
        if (str_code == "PECCATUM")
        {
            Master.Use.MBOpen("LabolatoryOpen");

            // Walks the whole 3 by 3 mapinfo grid and skips cells with no map object, so empty
            // cells are never messaged.
            for (int i = 0; i < 3; i++)
            {
                for (int j = 0; j < 3; j++)
                {
                    if (csManager.mapinfo[i, j].map != null)
                    {

                        // Unity's SendMessage calls the named method on the components of that
                        // map's GameObject.
                        csManager.mapinfo[i, j].map.SendMessage("UseProReset");
                    }
                }
            }
            // Returning here keeps the success path from falling through to the error sound below.
            RightClose();
            return;
        }

        // Reached only when the joined word did not match. It asks csManager.obj_this to play the
        // "SecretKeyError" sound at the player's transform.
        csManager.obj_this.SendMessage("ActiveAudio", message("SecretKeyError", csManager.tr_player, true, false));
    }

    /// <summary>
    /// Decides whether pressing the compass should open it or report that the player is already at
    /// the target. The choice depends on inout, the compass flag, the tutorial value and the
    /// mission's codetype.
    /// </summary>
    void MissionCompassActive()
    {
        // Any inout value other than 1 skips all compass logic and shows text 708.
        if (Master.Use.GetPI().inout == 1)
        {
            // When the compass is already on, the target check is skipped and
            // MissionCompassActiveOn is called below, which takes its second branch.
            if (!ok_missioncompass)
            {
                // A tutorial value of 0 opens the compass directly, without choosing a mission or
                // checking the target.
                if (Master.Use.GetBI().tutorial != 0)
                {
                    // Every key found overwrites the last, so the highest 501000+i present in GMI
                    // wins. For example, if "501002" and "501005" both exist, num_compossmission
                    // ends as 501005.
                    for (int i = 0; i <= Master.BaseData.MissionList.Count; i++)
                    {
                        Dictionary<string, int> GMI2 = Master.Use.GMI();
                        int num_missionkey = 501000 + i;
                        if (GMI2.ContainsKey(num_missionkey.ToString()))
                        {
                            // If no key matches, num_compossmission keeps whatever value it held
                            // before this call.
                            this.num_compossmission = 501000 + i;
                        }
                    }

                    // These locals are shared by all switch cases. Each case that uses them resets
                    // them before picking a target.
                    string[] str_targets = new string[0];
                    string str_stagetarget = string.Empty;
                    int num_checktype = 0;
                    // Each codetype sets how the target text is read and which tolerance applies.
                    // Cases 8, 10 and 11 only show a message, and unknown codetypes do nothing.
                    switch (Master.Use.GetMission(this.num_compossmission).codetype)
                    {
                        case 1:
                            // Writes the raw coordinate text and both 6-character fields to the
                            // Unity log before they are parsed.
                            Debug.Log(this.this_code);
                            Debug.Log(this.this_code.Substring(0, 6));
                            Debug.Log(this.this_code.Substring(7, 6));
                            // Coordinate text is read as two 6-character fields at 0 and 7,
                            // skipping index 6, so it must be at least 13 characters long.
                            // InvariantCulture makes '.' the decimal mark on every device locale.
                            this.this_code_x = float.Parse(this.this_code.Substring(0, 6), CultureInfo.InvariantCulture);
                            this.this_code_z = float.Parse(this.this_code.Substring(7, 6), CultureInfo.InvariantCulture);
                            this.mission_code_x = float.Parse(Master.Use.GetMission(this.num_compossmission).code.Substring(0, 6), CultureInfo.InvariantCulture);
                            this.mission_code_z = float.Parse(Master.Use.GetMission(this.num_compossmission).code.Substring(7, 6), CultureInfo.InvariantCulture);
                            // This is the fine check: both axes must differ by less than 0.015.
                            // For example, 12.345 against a target of 12.356 gives 0.011, which
                            // passes.
                            if (Mathf.Abs(this.this_code_x - this.mission_code_x) < 0.015f && Mathf.Abs(this.this_code_z - this.mission_code_z) < 0.015f)
                            {
                                // Near the target, text 705 is shown and the compass is not
                                // opened.
                                this.ActiveSystemText(Master.Use.GetLocal(705));
                            }
                            else
                            {
                                this.MissionCompassActiveOn();
                            }
                            break;

                        case 2:
                            this.this_code_x = float.Parse(this.this_code.Substring(0, 6), CultureInfo.InvariantCulture);
                            this.this_code_z = float.Parse(this.this_code.Substring(7, 6), CultureInfo.InvariantCulture);
                            // This is the coarse check. Only 4 characters of the target are read
                            // and 0.05 is added, centring a 0.1-wide cell. For example, "12.3"
                            // becomes 12.35, so a player x strictly between 12.30 and 12.40
                            // passes.
                            this.mission_code_x = float.Parse(Master.Use.GetMission(this.num_compossmission).code.Substring(0, 4), CultureInfo.InvariantCulture);
                            this.mission_code_x += 0.05f;
                            this.mission_code_z = float.Parse(Master.Use.GetMission(this.num_compossmission).code.Substring(7, 4), CultureInfo.InvariantCulture);
                            this.mission_code_z += 0.05f;
                            // Both axes must lie inside their coarse cell. A hit shows text 706
                            // instead of the fine-check text 705.
                            if (Mathf.Abs(this.this_code_x - this.mission_code_x) < 0.05f && Mathf.Abs(this.this_code_z - this.mission_code_z) < 0.05f)
                            {
                                this.ActiveSystemText(Master.Use.GetLocal(706));
                            }
                            else
                            {
                                this.MissionCompassActiveOn();
                            }
                            break;
                        case 3:
                            // Codetypes 3 to 7 and 9 store several targets in one code, split on
                            // '_'. The progress keys in GJI select which target is current. Each
                            // str_targets index read in the branches below must exist in the
                            // mission data.
                            str_targets = Master.Use.GetMission(this.num_compossmission).code.Split(new char[]
                            {
                                '_'
                            });
                            str_stagetarget = string.Empty;
                            num_checktype = 0;
                            // Checks progress keys 308003, 308004 and 308014 in order, and the
                            // first missing key picks target 0, 1 or 2. When all three are
                            // present, target 3 is used. The first two targets use the fine check
                            // and the last two use the coarse check.
                            if (!Master.Use.GJI().ContainsKey("308003"))
                            {
                                num_checktype = 1;
                                str_stagetarget = str_targets[0];
                            }
                            else if (!Master.Use.GJI().ContainsKey("308004"))
                            {
                                num_checktype = 1;
                                str_stagetarget = str_targets[1];
                            }
                            else if (!Master.Use.GJI().ContainsKey("308014"))
                            {
                                num_checktype = 2;
                                str_stagetarget = str_targets[2];
                            }
                            else
                            {
                                num_checktype = 2;
                                str_stagetarget = str_targets[3];
                            }
                            // num_checktype 1 selects the fine 6-character check and num_checktype
                            // 2 selects the coarse 4-character check.
                            if (num_checktype == 1)
                            {
                                // This parsing matches codetype 1, except that the target is the
                                // selected '_' piece rather than the whole mission code.
                                this.this_code_x = float.Parse(this.this_code.Substring(0, 6), CultureInfo.InvariantCulture);
                                this.this_code_z = float.Parse(this.this_code.Substring(7, 6), CultureInfo.InvariantCulture);
                                this.mission_code_x = float.Parse(str_stagetarget.Substring(0, 6), CultureInfo.InvariantCulture);
                                this.mission_code_z = float.Parse(str_stagetarget.Substring(7, 6), CultureInfo.InvariantCulture);
                                if (Mathf.Abs(this.this_code_x - this.mission_code_x) < 0.015f && Mathf.Abs(this.this_code_z - this.mission_code_z) < 0.015f)
                                {
                                    this.ActiveSystemText(Master.Use.GetLocal(705));
                                }
                                else
                                {
                                    this.MissionCompassActiveOn();
                                }
                            }
                            else if (num_checktype == 2)
                            {
                                this.this_code_x = float.Parse(this.this_code.Substring(0, 6), CultureInfo.InvariantCulture);
                                this.this_code_z = float.Parse(this.this_code.Substring(7, 6), CultureInfo.InvariantCulture);
                                // This parsing matches codetype 2, applied to the selected '_'
                                // piece.
                                this.mission_code_x = float.Parse(str_stagetarget.Substring(0, 4), CultureInfo.InvariantCulture);
                                this.mission_code_x += 0.05f;
                                this.mission_code_z = float.Parse(str_stagetarget.Substring(7, 4), CultureInfo.InvariantCulture);
                                this.mission_code_z += 0.05f;
                                if (Mathf.Abs(this.this_code_x - this.mission_code_x) < 0.05f && Mathf.Abs(this.this_code_z - this.mission_code_z) < 0.05f)
                                {
                                    this.ActiveSystemText(Master.Use.GetLocal(706));
                                }
                                else
                                {
                                    this.MissionCompassActiveOn();
                                }
                            }
                            else
                            {
                                this.ActiveSystemText(Master.Use.GetLocal(707));
                            }
                            break;
                        case 4:
                            str_targets = Master.Use.GetMission(this.num_compossmission).code.Split(new char[]
                            {
                                '_'
                            });
                            str_stagetarget = string.Empty;
                            num_checktype = 0;
                            // Codetype 4 needs six '_' pieces. Keys 308044 and 308045 pick targets
                            // 0 and 1, and once 308039 exists target 5 is used.
                            if (!Master.Use.GJI().ContainsKey("308044"))
                            {
                                num_checktype = 1;
                                str_stagetarget = str_targets[0];
                            }
                            else if (!Master.Use.GJI().ContainsKey("308045"))
                            {
                                num_checktype = 1;
                                str_stagetarget = str_targets[1];
                            }
                            else if (!Master.Use.GJI().ContainsKey("308039"))
                            {
                                // While 308039 is missing, 303017 selects target 4, otherwise
                                // 308038 selects target 3. If neither key exists, target 2 is
                                // checked with the coarse tolerance.
                                if (Master.Use.GJI().ContainsKey("303017"))
                                {
                                    num_checktype = 1;
                                    str_stagetarget = str_targets[4];
                                }
                                else if (Master.Use.GJI().ContainsKey("308038"))
                                {
                                    num_checktype = 1;
                                    str_stagetarget = str_targets[3];
                                }
                                else
                                {
                                    num_checktype = 2;
                                    str_stagetarget = str_targets[2];
                                }
                            }
                            else
                            {
                                // Every branch above sets num_checktype to 1 or 2, so one of the
                                // two checks below always runs for codetype 4.
                                num_checktype = 1;
                                str_stagetarget = str_targets[5];
                            }
                            if (num_checktype == 1)
                            {
                                this.this_code_x = float.Parse(this.this_code.Substring(0, 6), CultureInfo.InvariantCulture);
                                this.this_code_z = float.Parse(this.this_code.Substring(7, 6), CultureInfo.InvariantCulture);
                                this.mission_code_x = float.Parse(str_stagetarget.Substring(0, 6), CultureInfo.InvariantCulture);
                                this.mission_code_z = float.Parse(str_stagetarget.Substring(7, 6), CultureInfo.InvariantCulture);
                                if (Mathf.Abs(this.this_code_x - this.mission_code_x) < 0.015f && Mathf.Abs(this.this_code_z - this.mission_code_z) < 0.015f)
                                {
                                    this.ActiveSystemText(Master.Use.GetLocal(705));
                                }
                                else
                                {
                                    this.MissionCompassActiveOn();
                                }
                            }
                            else if (num_checktype == 2)
                            {
                                this.this_code_x = float.Parse(this.this_code.Substring(0, 6), CultureInfo.InvariantCulture);
                                this.this_code_z = float.Parse(this.this_code.Substring(7, 6), CultureInfo.InvariantCulture);
                                this.mission_code_x = float.Parse(str_stagetarget.Substring(0, 4), CultureInfo.InvariantCulture);
                                this.mission_code_x += 0.05f;
                                this.mission_code_z = float.Parse(str_stagetarget.Substring(7, 4), CultureInfo.InvariantCulture);
                                this.mission_code_z += 0.05f;
                                if (Mathf.Abs(this.this_code_x - this.mission_code_x) < 0.05f && Mathf.Abs(this.this_code_z - this.mission_code_z) < 0.05f)
                                {
                                    this.ActiveSystemText(Master.Use.GetLocal(706));
                                }
                                else
                                {
                                    this.MissionCompassActiveOn();
                                }
                            }
                            break;
                        case 5:
                            str_targets = Master.Use.GetMission(this.num_compossmission).code.Split(new char[]
                            {
                                '_'
                            });
                            str_stagetarget = string.Empty;
                            num_checktype = 0;
                            // Codetype 5 uses target 0 until key 308051 exists and then target 1,
                            // and both use the fine check.
                            if (!Master.Use.GJI().ContainsKey("308051"))
                            {
                                num_checktype = 1;
                                str_stagetarget = str_targets[0];
                            }
                            else
                            {
                                num_checktype = 1;
                                str_stagetarget = str_targets[1];
                            }
                            if (num_checktype == 1)
                            {
                                this.this_code_x = float.Parse(this.this_code.Substring(0, 6), CultureInfo.InvariantCulture);
                                this.this_code_z = float.Parse(this.this_code.Substring(7, 6), CultureInfo.InvariantCulture);
                                this.mission_code_x = float.Parse(str_stagetarget.Substring(0, 6), CultureInfo.InvariantCulture);
                                this.mission_code_z = float.Parse(str_stagetarget.Substring(7, 6), CultureInfo.InvariantCulture);
                                if (Mathf.Abs(this.this_code_x - this.mission_code_x) < 0.015f && Mathf.Abs(this.this_code_z - this.mission_code_z) < 0.015f)
                                {
                                    this.ActiveSystemText(Master.Use.GetLocal(705));
                                }
                                else
                                {
                                    this.MissionCompassActiveOn();
                                }
                            }
                            break;
                        case 6:
                            str_targets = Master.Use.GetMission(this.num_compossmission).code.Split(new char[]
                            {
                                '_'
                            });
                            str_stagetarget = string.Empty;
                            num_checktype = 0;
                            // Codetype 6 works like codetype 5, but switches on key 308063.
                            if (!Master.Use.GJI().ContainsKey("308063"))
                            {
                                num_checktype = 1;
                                str_stagetarget = str_targets[0];
                            }
                            else
                            {
                                num_checktype = 1;
                                str_stagetarget = str_targets[1];
                            }
                            if (num_checktype == 1)
                            {
                                this.this_code_x = float.Parse(this.this_code.Substring(0, 6), CultureInfo.InvariantCulture);
                                this.this_code_z = float.Parse(this.this_code.Substring(7, 6), CultureInfo.InvariantCulture);
                                this.mission_code_x = float.Parse(str_stagetarget.Substring(0, 6), CultureInfo.InvariantCulture);
                                this.mission_code_z = float.Parse(str_stagetarget.Substring(7, 6), CultureInfo.InvariantCulture);
                                if (Mathf.Abs(this.this_code_x - this.mission_code_x) < 0.015f && Mathf.Abs(this.this_code_z - this.mission_code_z) < 0.015f)
                                {
                                    this.ActiveSystemText(Master.Use.GetLocal(705));
                                }
                                else
                                {
                                    this.MissionCompassActiveOn();
                                }
                            }
                            break;
                        case 7:
                            str_targets = Master.Use.GetMission(this.num_compossmission).code.Split(new char[]
                            {
                                '_'
                            });
                            str_stagetarget = string.Empty;
                            num_checktype = 0;
                            // Codetype 7 checks targets 0 and 1 coarsely until keys 308088 and
                            // 308089 exist. It then checks target 2 finely until 308090 exists,
                            // and target 3 finely after that.
                            if (!Master.Use.GJI().ContainsKey("308088"))
                            {
                                num_checktype = 2;
                                str_stagetarget = str_targets[0];
                            }
                            else if (!Master.Use.GJI().ContainsKey("308089"))
                            {
                                num_checktype = 2;
                                str_stagetarget = str_targets[1];
                            }
                            else if (!Master.Use.GJI().ContainsKey("308090"))
                            {
                                num_checktype = 1;
                                str_stagetarget = str_targets[2];
                            }
                            else
                            {
                                num_checktype = 1;
                                str_stagetarget = str_targets[3];
                            }
                            if (num_checktype == 1)
                            {
                                this.this_code_x = float.Parse(this.this_code.Substring(0, 6), CultureInfo.InvariantCulture);
                                this.this_code_z = float.Parse(this.this_code.Substring(7, 6), CultureInfo.InvariantCulture);
                                this.mission_code_x = float.Parse(str_stagetarget.Substring(0, 6), CultureInfo.InvariantCulture);
                                this.mission_code_z = float.Parse(str_stagetarget.Substring(7, 6), CultureInfo.InvariantCulture);
                                if (Mathf.Abs(this.this_code_x - this.mission_code_x) < 0.015f && Mathf.Abs(this.this_code_z - this.mission_code_z) < 0.015f)
                                {
                                    this.ActiveSystemText(Master.Use.GetLocal(705));
                                }
                                else
                                {
                                    this.MissionCompassActiveOn();
                                }
                            }
                            else if (num_checktype == 2)
                            {
                                this.this_code_x = float.Parse(this.this_code.Substring(0, 6), CultureInfo.InvariantCulture);
                                this.this_code_z = float.Parse(this.this_code.Substring(7, 6), CultureInfo.InvariantCulture);
                                this.mission_code_x = float.Parse(str_stagetarget.Substring(0, 4), CultureInfo.InvariantCulture);
                                this.mission_code_x += 0.05f;
                                this.mission_code_z = float.Parse(str_stagetarget.Substring(7, 4), CultureInfo.InvariantCulture);
                                this.mission_code_z += 0.05f;
                                if (Mathf.Abs(this.this_code_x - this.mission_code_x) < 0.05f && Mathf.Abs(this.this_code_z - this.mission_code_z) < 0.05f)
                                {
                                    this.ActiveSystemText(Master.Use.GetLocal(706));
                                }
                                else
                                {
                                    this.MissionCompassActiveOn();
                                }
                            }
                            break;
                        case 8:
                            // Codetype 8 never opens the compass and only shows text 1244.
                            this.ActiveSystemText(Master.Use.GetLocal(1244));
                            break;
                        case 9:
                            str_targets = Master.Use.GetMission(this.num_compossmission).code.Split(new char[]
                            {
                                '_'
                            });
                            str_stagetarget = string.Empty;
                            num_checktype = 0;
                            // Codetype 9 works like codetype 5, but switches on key 308055.
                            if (!Master.Use.GJI().ContainsKey("308055"))
                            {
                                num_checktype = 1;
                                str_stagetarget = str_targets[0];
                            }
                            else
                            {
                                num_checktype = 1;
                                str_stagetarget = str_targets[1];
                            }
                            if (num_checktype == 1)
                            {
                                this.this_code_x = float.Parse(this.this_code.Substring(0, 6), CultureInfo.InvariantCulture);
                                this.this_code_z = float.Parse(this.this_code.Substring(7, 6), CultureInfo.InvariantCulture);
                                this.mission_code_x = float.Parse(str_stagetarget.Substring(0, 6), CultureInfo.InvariantCulture);
                                this.mission_code_z = float.Parse(str_stagetarget.Substring(7, 6), CultureInfo.InvariantCulture);
                                if (Mathf.Abs(this.this_code_x - this.mission_code_x) < 0.015f && Mathf.Abs(this.this_code_z - this.mission_code_z) < 0.015f)
                                {
                                    this.ActiveSystemText(Master.Use.GetLocal(705));
                                }
                                else
                                {
                                    this.MissionCompassActiveOn();
                                }
                            }
                            break;
                        case 10:
                            // Codetypes 10 and 11 likewise only show a message, 1452 or 1453, and
                            // leave the compass closed.
                            this.ActiveSystemText(Master.Use.GetLocal(1452));
                            break;
                        case 11:
                            this.ActiveSystemText(Master.Use.GetLocal(1453));
                            break;
                        case 12:
                            // Unlike the other cases, this coordinate text is split on ':'. Piece
                            // 0 is x and piece 1 is z, so the text needs at least one ':' and its
                            // pieces need not be 6 characters.
                            this.this_code_x = float.Parse(this.this_code.Split(new char[]
                            {
                                ':'
                            })[0], CultureInfo.InvariantCulture);
                            this.this_code_z = float.Parse(this.this_code.Split(new char[]
                            {
                                ':'
                            })[1], CultureInfo.InvariantCulture);
                            // Only x below 150 goes on to the target check. Otherwise num_checktype
                            // stays 0 and text 1454 is shown.
                            if (this.this_code_x < 150f)
                            {
                                num_checktype = 1;
                            }
                            if (num_checktype == 1)
                            {
                                // Codetype 12 uses the whole mission code as a single target, not
                                // split on '_', with the fine tolerance.
                                str_stagetarget = Master.Use.GetMission(this.num_compossmission).code;
                                this.mission_code_x = float.Parse(str_stagetarget.Substring(0, 6), CultureInfo.InvariantCulture);
                                this.mission_code_z = float.Parse(str_stagetarget.Substring(7, 6), CultureInfo.InvariantCulture);
                                if (Mathf.Abs(this.this_code_x - this.mission_code_x) < 0.015f && Mathf.Abs(this.this_code_z - this.mission_code_z) < 0.015f)
                                {
                                    this.ActiveSystemText(Master.Use.GetLocal(705));
                                }
                                else
                                {
                                    this.MissionCompassActiveOn();
                                }
                            }
                            else
                            {
                                // Shown when x is 150 or more, without checking the target.
                                this.ActiveSystemText(Master.Use.GetLocal(1454));
                            }
                            break;
                        // Any other codetype falls through with no message and leaves the compass
                        // closed.
                        default:
                            break;
                    }
                    // Whichever case ran, the method ends here, so MissionCompassActiveOn runs
                    // only from inside a case.
                    return;
                }
                // Reached only when tutorial is 0.
                this.MissionCompassActiveOn();
                return;
            }
            // Reached only when ok_missioncompass was already true, so MissionCompassActiveOn
            // takes its second branch.
            this.MissionCompassActiveOn();
            return;
        }
        else
        {
            // Reached for any inout other than 1.
            this.ActiveSystemText(Master.Use.GetLocal(708));
        }
    }

    /// <summary>
    /// The first call opens the compass and a later call clears ok_missioncompassactive. Both calls
    /// reset timing_missioncompass once it has passed 0.5.
    /// </summary>
    void MissionCompassActiveOn()
    {
        if (!this.ok_missioncompass)
        {
            // Both flags are set together here. ok_missioncompass stays true until
            // MissionCompassClose clears it.
            this.ok_missioncompass = true;
            this.ok_missioncompassactive = true;
            // The timer is reset only when above 0.5, so a value of 0.5 or below is left as it is.
            if (this.timing_missioncompass > 0.5f)
            {
                this.timing_missioncompass = 0f;
            }
            csManager.obj_missioncom.SetActive(true);

            // The child lookups run once, guarded only by ren_missioncompass being null. The
            // children "Image", "Image_Back", "TextObj" and "TextObj/Text" must exist under
            // obj_missioncom, or GetComponent is called on null.
            if (this.ren_missioncompass == null)
            {
                this.ren_missioncompass = csManager.obj_missioncom.transform.Find("Image").GetComponent<Renderer>();
                this.ren_missioncompassback = csManager.obj_missioncom.transform.Find("Image_Back").GetComponent<Renderer>();
                this.tr_missioncompass = csManager.obj_missioncom.transform.Find("TextObj");
                this.text_missioncompass = csManager.obj_missioncom.transform.Find("TextObj/Text").GetComponent<TextMesh>();
            }
            //
            this.ren_missioncompass.material.color = new Color(1f, 1f, 1f, 0f);
            this.ren_missioncompassback.material.color = new Color(0f, 0f, 0f, 0f);

            return;
        }
        // On a second call while the compass is on, only the active flag is cleared. The object
        // stays visible and ok_missioncompass stays true.
        this.ok_missioncompassactive = false;
        if (this.timing_missioncompass > 0.5f)
        {
            this.timing_missioncompass = 0f;
        }
    }
    /// <summary>
    /// Clearing ok_missioncompass here means the next MissionCompassActive runs the full target
    /// check again.
    /// </summary>
    void MissionCompassClose()
    {
        csManager.obj_missioncom.SetActive(false);
        this.ok_missioncompass = false;
    }

    /// <summary>
    /// Shows or hides the compass object without changing any flag, and does nothing at all while
    /// ok_missioncompass is false.
    /// </summary>
    void MissionCompassCloseOnOff(bool ok_temp)
    {
        // true shows the object again and false hides it, so a closed compass cannot be made
        // visible through this method.
        if (ok_temp)
        {
            if (this.ok_missioncompass)
            {
                csManager.obj_missioncom.SetActive(true);
                return;
            }
        }
        else
        {
            if (this.ok_missioncompass)
            {
                csManager.obj_missioncom.SetActive(false);
            }
        }
    }
}
