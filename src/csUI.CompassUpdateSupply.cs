/*
 * Drives the mission compass and several tutorial-time UI helpers on the shared csUI state.
 * MissionCompassUpdate fades the compass renderers in or out over half a second. It then resolves
 * the current mission's target from its coordinate code, writes the distance in metres and turns
 * the on-screen arrow toward the target. Reaching a distance threshold starts the fade-out that
 * ends in MissionCompassClose. SpotScreen pauses the game behind a highlighted cutscene window
 * that SpotScreenClose undoes. PointerActive plays short tap markers from a ring of 20 reused
 * objects, and the supply methods record three-number guesses and score them with SupplyResult.
 */
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public partial class csUI : MonoBehaviour
{
    /// <summary>
    /// ミッションコンパス更新
    /// </summary>
    private void MissionCompassUpdate()
    {

        // timing_missioncompass is one shared timer for both directions. It counts up while the
        // compass is active (fade-in) and again after deactivation (fade-out), so whoever flips
        // ok_missioncompassactive must also reset the timer for the fade to start from the
        // beginning.
        if (ok_missioncompassactive == true)
        {
            // Fade-in: alpha is twice the elapsed time, so 0.25 s gives alpha 0.5 and 0.5 s gives
            // full opacity. After 0.5 s the timer keeps growing, but the colours are no longer
            // touched.
            timing_missioncompass += Time.deltaTime;
            if (timing_missioncompass <= 0.5f)
            {
                ren_missioncompass.material.color = new Color(1, 1, 1, timing_missioncompass * 2);
                ren_missioncompassback.material.color = new Color(0, 0, 0, timing_missioncompass * 2);
            }
        }
        else
        {
            // Fade-out mirrors the fade-in with alpha 1 - 2t, so 0.25 s gives 0.5. Once more than
            // 0.5 s has passed, MissionCompassClose is called on every frame that reaches this
            // branch.
            timing_missioncompass += Time.deltaTime;
            if (timing_missioncompass <= 0.5f)
            {
                ren_missioncompass.material.color = new Color(1, 1, 1, 1 - timing_missioncompass * 2);
                ren_missioncompassback.material.color = new Color(0, 0, 0, 1 - timing_missioncompass * 2);
            }
            else if (timing_missioncompass > 0.5f)
            {
                MissionCompassClose();
            }
        }

        // A nonzero tutorial value selects the real mission target. When it is 0, the else branch
        // at the end shows a fixed placeholder reading instead.
        if (Master.Use.GetBI().tutorial != 0)
        {
            //---試験のためのミッション条件読み込み用変数(自分用)--//

            string[] data_code;//ミッションコードのスプリット格納変数
            string data_name;//選定したミッションの条件
            int num_distance;//目標までの距離
            int num_this;//自軍の現在ポジション

            //フラグ集のミッション番台格納変数----//
            for (int a = 0; a <= Master.BaseData.MissionList.Count; a++)
            {
                // Keys 501000 through 501000 + MissionList.Count are probed in ascending order,
                // and each hit overwrites num_compossmission. The highest present key therefore
                // wins. If none is present, the value from an earlier frame is kept.
                if (Master.Use.GMI().ContainsKey((501000 + a).ToString()))
                {
                    num_compossmission = 501000 + a;
                }
            }
            //--------変数格納の整理-------//
            data_code = new string[0];
            // These are reset on every frame before the switch. num_this starting at 0 matters for
            // case 12, where it is only raised under a condition, and for any case that never
            // assigns it.
            data_name = string.Empty;
            num_distance = 0;
            num_this = 0;

            // codetype decides how the mission's code string is laid out and which point the
            // compass aims at.
            int num_mission_id = Master.Use.GetMission(num_compossmission).codetype;

            // Codetypes without a case, including default, leave the distance text and arrow
            // exactly as the previous frame set them.
            switch (num_mission_id)
            {
                default:
                    break;

                // this_code and the mission code are both read as two six-character numbers:
                // characters 0–5 for x and 7–12 for z. The character at index 6 is skipped. A
                // shorter or non-numeric string makes Substring or float.Parse throw.
                case 1://滑走路に物資を1機以上リフトオンして下さい

                    this_code_x = float.Parse(this_code.Substring(0, 6), CultureInfo.InvariantCulture);
                    this_code_z = float.Parse(this_code.Substring(7, 6), CultureInfo.InvariantCulture);
                    mission_code_x = float.Parse(Master.Use.GetMission(num_compossmission).code.Substring(0, 6), CultureInfo.InvariantCulture);
                    mission_code_z = float.Parse(Master.Use.GetMission(num_compossmission).code.Substring(7, 6), CultureInfo.InvariantCulture);
                    // The distance is the planar Euclidean distance in code units, times 1000,
                    // floored. For example, dx = 0.03 and dz = 0.04 give 0.05, shown as "50m".
                    num_distance = Mathf.FloorToInt((Mathf.Sqrt((Mathf.Pow(Mathf.Abs(this_code_x - mission_code_x), 2)) + (Mathf.Pow(Mathf.Abs(this_code_z - mission_code_z), 2)))) * 1000);
                    text_missioncompass.text = num_distance.ToString() + "m";
                    // With six-character targets the compass switches off under 7 m.
                    if (num_distance < 7)
                    {
                        ok_missioncompassactive = false;
                        // The timer is only rewound if the fade-in had finished (over 0.5 s). If
                        // it was still fading in, the fade-out continues from the time already
                        // elapsed.
                        if (timing_missioncompass > 0.5f)
                        {
                            timing_missioncompass = 0;
                        }
                    }

                    // y is zeroed so the direction stays horizontal. The arrow object is placed on
                    // the player and yawed along this vector.
                    vec_dir = new Vector3(mission_code_x - this_code_x, 0, mission_code_z - this_code_z).normalized;
                    csManager.obj_missioncom.transform.position = csManager.tr_player.position;
                    // When player and target coordinates coincide, normalized returns zero. The
                    // guard skips LookRotation with a zero vector and keeps the last heading.
                    if (vec_dir != Vector3.zero)
                    {
                        csManager.obj_missioncom.transform.eulerAngles = Quaternion.LookRotation(vec_dir).eulerAngles;
                    }
                    // The screen-space compass follows the camera rig's yaw plus a fixed 45°
                    // offset, independent of the world arrow set above.
                    tr_missioncompass.eulerAngles = new Vector3(0, csManager.tr_camerasys.localEulerAngles.y + 45, 0);

                    break;

                // Here the mission code uses only four characters per axis (0–3 and 7–10). 0.05 is
                // added to each value, so a code starting "1.23" targets x = 1.28.
                case 2://対馬に物資を配置して下さい
                    this_code_x = float.Parse(this_code.Substring(0, 6), CultureInfo.InvariantCulture);
                    this_code_z = float.Parse(this_code.Substring(7, 6), CultureInfo.InvariantCulture);
                    mission_code_x = float.Parse(Master.Use.GetMission(num_compossmission).code.Substring(0, 4), CultureInfo.InvariantCulture);
                    mission_code_x += 0.05f;
                    mission_code_z = float.Parse(Master.Use.GetMission(num_compossmission).code.Substring(7, 4), CultureInfo.InvariantCulture);
                    mission_code_z += 0.05f;
                    num_distance = Mathf.FloorToInt((Mathf.Sqrt((Mathf.Pow(Mathf.Abs(this_code_x - mission_code_x), 2)) + (Mathf.Pow(Mathf.Abs(this_code_z - mission_code_z), 2)))) * 1000);
                    text_missioncompass.text = num_distance.ToString() + "m";
                    // For these four-character targets the switch-off distance is wider: a reading
                    // of exactly 50 m still keeps the compass on, and 49 m turns it off.
                    if (num_distance < 50)
                    {
                        ok_missioncompassactive = false;
                        if (timing_missioncompass > 0.5f)
                        {
                            timing_missioncompass = 0;
                        }
                    }
                    vec_dir = new Vector3(mission_code_x - this_code_x, 0, mission_code_z - this_code_z).normalized;
                    csManager.obj_missioncom.transform.position = csManager.tr_player.position;
                    if (vec_dir != Vector3.zero)
                    {
                        csManager.obj_missioncom.transform.eulerAngles = Quaternion.LookRotation(vec_dir).eulerAngles;
                    }
                    tr_missioncompass.eulerAngles = new Vector3(0, csManager.tr_camerasys.localEulerAngles.y + 45, 0);

                    break;

                case 3://三宅、対馬、択捉、与那国の拠点のいずれかを奪還して下さい。）

                    //-----条件格納----
                    data_code = Master.Use.GetMission(num_compossmission).code.Split('_');

                    // The mission code is split on '_' into per-base coordinate strings. For this
                    // case it needs at least four segments, or the indexing below throws.
                    data_name = string.Empty;
                    num_this = 0;


                    // The first GJI key that is absent selects its segment (0, 1, 2), falling back
                    // to segment 3 when all three are present. num_this records which coordinate
                    // format that segment uses.
                    if (!Master.Use.GJI().ContainsKey("308003"))//三宅
                    {
                        num_this = 1;
                        data_name = data_code[0];
                    }
                    else if (!Master.Use.GJI().ContainsKey("308004"))//対馬
                    {
                        num_this = 1;
                        data_name = data_code[1];
                    }
                    else if (!Master.Use.GJI().ContainsKey("308014"))//択捉
                    {
                        num_this = 2;
                        data_name = data_code[2];
                    }
                    else
                    {
                        num_this = 2;
                        data_name = data_code[3];
                    }
                    // num_this 1 means six-character coordinates with a 7 m cutoff. num_this 2
                    // means four-character coordinates offset by 0.05 with a 50 m cutoff. Each
                    // branch repeats the case 1 or case 2 computation.
                    if (num_this == 1)
                    {
                        this_code_x = float.Parse(this_code.Substring(0, 6), CultureInfo.InvariantCulture);
                        this_code_z = float.Parse(this_code.Substring(7, 6), CultureInfo.InvariantCulture);
                        mission_code_x = float.Parse(data_name.Substring(0, 6), CultureInfo.InvariantCulture);
                        mission_code_z = float.Parse(data_name.Substring(7, 6), CultureInfo.InvariantCulture);
                        num_distance = Mathf.FloorToInt((Mathf.Sqrt((Mathf.Pow(Mathf.Abs(this_code_x - mission_code_x), 2)) + (Mathf.Pow(Mathf.Abs(this_code_z - mission_code_z), 2)))) * 1000);
                        text_missioncompass.text = num_distance.ToString() + "m";
                        if (num_distance < 7)
                        {
                            ok_missioncompassactive = false;
                            if (timing_missioncompass > 0.5f)
                            {
                                timing_missioncompass = 0;
                            }
                        }
                        vec_dir = new Vector3(mission_code_x - this_code_x, 0, mission_code_z - this_code_z).normalized;
                        csManager.obj_missioncom.transform.position = csManager.tr_player.position;
                        if (vec_dir != Vector3.zero)
                        {
                            csManager.obj_missioncom.transform.eulerAngles = Quaternion.LookRotation(vec_dir).eulerAngles;
                        }
                        tr_missioncompass.eulerAngles = new Vector3(0, csManager.tr_camerasys.localEulerAngles.y + 45, 0);
                    }
                    else if (num_this == 2)
                    {
                        this_code_x = float.Parse(this_code.Substring(0, 6), CultureInfo.InvariantCulture);
                        this_code_z = float.Parse(this_code.Substring(7, 6), CultureInfo.InvariantCulture);
                        mission_code_x = float.Parse(data_name.Substring(0, 4), CultureInfo.InvariantCulture);
                        mission_code_x += 0.05f;
                        mission_code_z = float.Parse(data_name.Substring(7, 4), CultureInfo.InvariantCulture);
                        mission_code_z += 0.05f;
                        num_distance = Mathf.FloorToInt((Mathf.Sqrt((Mathf.Pow(Mathf.Abs(this_code_x - mission_code_x), 2)) + (Mathf.Pow(Mathf.Abs(this_code_z - mission_code_z), 2)))) * 1000);
                        text_missioncompass.text = num_distance.ToString() + "m";
                        if (num_distance < 50)
                        {
                            ok_missioncompassactive = false;
                            if (timing_missioncompass > 0.5f)
                            {
                                timing_missioncompass = 0;
                            }
                        }
                        vec_dir = new Vector3(mission_code_x - this_code_x, 0, mission_code_z - this_code_z).normalized;
                        csManager.obj_missioncom.transform.position = csManager.tr_player.position;
                        if (vec_dir != Vector3.zero)
                        {
                            csManager.obj_missioncom.transform.eulerAngles = Quaternion.LookRotation(vec_dir).eulerAngles;
                        }
                        tr_missioncompass.eulerAngles = new Vector3(0, csManager.tr_camerasys.localEulerAngles.y + 45, 0);
                    }
                    break;

                case 4://対馬、伊良湖、千葉、神奈川、与那国の拠点のいずれかを奪還して下さい。

                    //-----条件格納----
                    data_code = Master.Use.GetMission(num_compossmission).code.Split('_');

                    data_name = string.Empty;
                    num_this = 0;


                    // This case needs six '_' segments. The two first checks pick segments 0 and
                    // 1. Only the nested branch below can use the four-character format.
                    if (!Master.Use.GJI().ContainsKey("308044"))//対馬
                    {
                        num_this = 1;
                        data_name = data_code[0];
                    }
                    else if (!Master.Use.GJI().ContainsKey("308045"))//伊良湖
                    {
                        num_this = 1;
                        data_name = data_code[1];
                    }
                    else if (!Master.Use.GJI().ContainsKey("308039"))//千葉
                    {
                        // If the 308039 key is absent, 303017 takes precedence and selects segment
                        // 4. Otherwise 308038 selects segment 3. Only when neither is present is
                        // segment 2 used in the four-character format.
                        if (Master.Use.GJI().ContainsKey("303017"))
                        {
                            num_this = 1;
                            data_name = data_code[4];
                        }
                        else if (Master.Use.GJI().ContainsKey("308038"))
                        {
                            num_this = 1;
                            data_name = data_code[3];
                        }
                        else
                        {
                            num_this = 2;
                            data_name = data_code[2];
                        }
                    }
                    else
                    {
                        // When 308044, 308045 and 308039 are all present, segment 5 is the target.
                        num_this = 1;
                        data_name = data_code[5];
                    }
                    if (num_this == 1)
                    {
                        this_code_x = float.Parse(this_code.Substring(0, 6), CultureInfo.InvariantCulture);
                        this_code_z = float.Parse(this_code.Substring(7, 6), CultureInfo.InvariantCulture);
                        mission_code_x = float.Parse(data_name.Substring(0, 6), CultureInfo.InvariantCulture);
                        mission_code_z = float.Parse(data_name.Substring(7, 6), CultureInfo.InvariantCulture);
                        num_distance = Mathf.FloorToInt((Mathf.Sqrt((Mathf.Pow(Mathf.Abs(this_code_x - mission_code_x), 2)) + (Mathf.Pow(Mathf.Abs(this_code_z - mission_code_z), 2)))) * 1000);
                        text_missioncompass.text = num_distance.ToString() + "m";
                        if (num_distance < 7)
                        {
                            ok_missioncompassactive = false;
                            if (timing_missioncompass > 0.5f)
                            {
                                timing_missioncompass = 0;
                            }
                        }
                        vec_dir = new Vector3(mission_code_x - this_code_x, 0, mission_code_z - this_code_z).normalized;
                        csManager.obj_missioncom.transform.position = csManager.tr_player.position;
                        if (vec_dir != Vector3.zero)
                        {
                            csManager.obj_missioncom.transform.eulerAngles = Quaternion.LookRotation(vec_dir).eulerAngles;
                        }
                        tr_missioncompass.eulerAngles = new Vector3(0, csManager.tr_camerasys.localEulerAngles.y + 45, 0);
                    }
                    else if (num_this == 2)
                    {
                        this_code_x = float.Parse(this_code.Substring(0, 6), CultureInfo.InvariantCulture);
                        this_code_z = float.Parse(this_code.Substring(7, 6), CultureInfo.InvariantCulture);
                        mission_code_x = float.Parse(data_name.Substring(0, 4), CultureInfo.InvariantCulture);
                        mission_code_x += 0.05f;
                        mission_code_z = float.Parse(data_name.Substring(7, 4), CultureInfo.InvariantCulture);
                        mission_code_z += 0.05f;
                        num_distance = Mathf.FloorToInt((Mathf.Sqrt((Mathf.Pow(Mathf.Abs(this_code_x - mission_code_x), 2)) + (Mathf.Pow(Mathf.Abs(this_code_z - mission_code_z), 2)))) * 1000);
                        text_missioncompass.text = num_distance.ToString() + "m";
                        if (num_distance < 50)
                        {
                            ok_missioncompassactive = false;
                            if (timing_missioncompass > 0.5f)
                            {
                                timing_missioncompass = 0;
                            }
                        }
                        vec_dir = new Vector3(mission_code_x - this_code_x, 0, mission_code_z - this_code_z).normalized;
                        csManager.obj_missioncom.transform.position = csManager.tr_player.position;
                        if (vec_dir != Vector3.zero)
                        {
                            csManager.obj_missioncom.transform.eulerAngles = Quaternion.LookRotation(vec_dir).eulerAngles;
                        }
                        tr_missioncompass.eulerAngles = new Vector3(0, csManager.tr_camerasys.localEulerAngles.y + 45, 0);
                    }
                    break;

                case 5://択捉に拠点を奪還して下さい。
                    //-----条件格納----
                    data_code = Master.Use.GetMission(num_compossmission).code.Split('_');

                    data_name = string.Empty;
                    num_this = 0;

                    // Only two segments are used. Both branches read six-character coordinates, so
                    // the only effect of the key is which segment is chosen.
                    if (!Master.Use.GJI().ContainsKey("308051"))//択捉
                    {
                        num_this = 1;
                        data_name = data_code[0];
                    }
                    else
                    {
                        num_this = 1;
                        data_name = data_code[1];
                    }
                    if (num_this == 1)
                    {
                        this_code_x = float.Parse(this_code.Substring(0, 6), CultureInfo.InvariantCulture);
                        this_code_z = float.Parse(this_code.Substring(7, 6), CultureInfo.InvariantCulture);
                        mission_code_x = float.Parse(data_name.Substring(0, 6), CultureInfo.InvariantCulture);
                        mission_code_z = float.Parse(data_name.Substring(7, 6), CultureInfo.InvariantCulture);
                        num_distance = Mathf.FloorToInt((Mathf.Sqrt((Mathf.Pow(Mathf.Abs(this_code_x - mission_code_x), 2)) + (Mathf.Pow(Mathf.Abs(this_code_z - mission_code_z), 2)))) * 1000);
                        text_missioncompass.text = num_distance.ToString() + "m";
                        if (num_distance < 7)
                        {
                            ok_missioncompassactive = false;
                            if (timing_missioncompass > 0.5f)
                            {
                                timing_missioncompass = 0;
                            }
                        }
                        vec_dir = new Vector3(mission_code_x - this_code_x, 0, mission_code_z - this_code_z).normalized;
                        csManager.obj_missioncom.transform.position = csManager.tr_player.position;
                        if (vec_dir != Vector3.zero)
                        {
                            csManager.obj_missioncom.transform.eulerAngles = Quaternion.LookRotation(vec_dir).eulerAngles;
                        }
                        tr_missioncompass.eulerAngles = new Vector3(0, csManager.tr_camerasys.localEulerAngles.y + 45, 0);
                    }

                    break;

                case 6://福井に拠点を奪還して下さい。
                    //-----条件格納----
                    data_code = Master.Use.GetMission(num_compossmission).code.Split('_');

                    data_name = string.Empty;
                    num_this = 0;

                    // This case has the same two-segment shape as case 5, keyed on 308063.
                    if (!Master.Use.GJI().ContainsKey("308063"))//福井
                    {
                        num_this = 1;
                        data_name = data_code[0];
                    }
                    else
                    {
                        num_this = 1;
                        data_name = data_code[1];
                    }
                    if (num_this == 1)
                    {
                        this_code_x = float.Parse(this_code.Substring(0, 6), CultureInfo.InvariantCulture);
                        this_code_z = float.Parse(this_code.Substring(7, 6), CultureInfo.InvariantCulture);
                        mission_code_x = float.Parse(data_name.Substring(0, 6), CultureInfo.InvariantCulture);
                        mission_code_z = float.Parse(data_name.Substring(7, 6), CultureInfo.InvariantCulture);
                        num_distance = Mathf.FloorToInt((Mathf.Sqrt((Mathf.Pow(Mathf.Abs(this_code_x - mission_code_x), 2)) + (Mathf.Pow(Mathf.Abs(this_code_z - mission_code_z), 2)))) * 1000);
                        text_missioncompass.text = num_distance.ToString() + "m";
                        if (num_distance < 7)
                        {
                            ok_missioncompassactive = false;
                            if (timing_missioncompass > 0.5f)
                            {
                                timing_missioncompass = 0;
                            }
                        }
                        vec_dir = new Vector3(mission_code_x - this_code_x, 0, mission_code_z - this_code_z).normalized;
                        csManager.obj_missioncom.transform.position = csManager.tr_player.position;
                        if (vec_dir != Vector3.zero)
                        {
                            csManager.obj_missioncom.transform.eulerAngles = Quaternion.LookRotation(vec_dir).eulerAngles;
                        }
                        tr_missioncompass.eulerAngles = new Vector3(0, csManager.tr_camerasys.localEulerAngles.y + 45, 0);
                    }

                    break;

                case 7://与那国、与論、沖ノ鳥、日南沖に拠点を奪還して下さい。
                    //-----条件格納----
                    data_code = Master.Use.GetMission(num_compossmission).code.Split('_');

                    data_name = string.Empty;
                    num_this = 0;


                    // The first two choices use the four-character format and the last two the
                    // six-character format. The mission code therefore mixes both layouts across
                    // its four '_' segments.
                    if (!Master.Use.GJI().ContainsKey("308088"))//与那国
                    {
                        num_this = 2;
                        data_name = data_code[0];
                    }
                    else if (!Master.Use.GJI().ContainsKey("308089"))//与論
                    {
                        num_this = 2;
                        data_name = data_code[1];
                    }
                    else if (!Master.Use.GJI().ContainsKey("308090"))//沖の鳥
                    {
                        num_this = 1;
                        data_name = data_code[2];
                    }
                    else
                    {
                        num_this = 1;
                        data_name = data_code[3];
                    }
                    if (num_this == 1)
                    {
                        this_code_x = float.Parse(this_code.Substring(0, 6), CultureInfo.InvariantCulture);
                        this_code_z = float.Parse(this_code.Substring(7, 6), CultureInfo.InvariantCulture);
                        mission_code_x = float.Parse(data_name.Substring(0, 6), CultureInfo.InvariantCulture);
                        mission_code_z = float.Parse(data_name.Substring(7, 6), CultureInfo.InvariantCulture);
                        num_distance = Mathf.FloorToInt((Mathf.Sqrt((Mathf.Pow(Mathf.Abs(this_code_x - mission_code_x), 2)) + (Mathf.Pow(Mathf.Abs(this_code_z - mission_code_z), 2)))) * 1000);
                        text_missioncompass.text = num_distance.ToString() + "m";
                        if (num_distance < 7)
                        {
                            ok_missioncompassactive = false;
                            if (timing_missioncompass > 0.5f)
                            {
                                timing_missioncompass = 0;
                            }
                        }
                        vec_dir = new Vector3(mission_code_x - this_code_x, 0, mission_code_z - this_code_z).normalized;
                        csManager.obj_missioncom.transform.position = csManager.tr_player.position;
                        if (vec_dir != Vector3.zero)
                        {
                            csManager.obj_missioncom.transform.eulerAngles = Quaternion.LookRotation(vec_dir).eulerAngles;
                        }
                        tr_missioncompass.eulerAngles = new Vector3(0, csManager.tr_camerasys.localEulerAngles.y + 45, 0);
                    }
                    else if (num_this == 2)
                    {
                        this_code_x = float.Parse(this_code.Substring(0, 6), CultureInfo.InvariantCulture);
                        this_code_z = float.Parse(this_code.Substring(7, 6), CultureInfo.InvariantCulture);
                        mission_code_x = float.Parse(data_name.Substring(0, 4), CultureInfo.InvariantCulture);
                        mission_code_x += 0.05f;
                        mission_code_z = float.Parse(data_name.Substring(7, 4), CultureInfo.InvariantCulture);
                        mission_code_z += 0.05f;
                        num_distance = Mathf.FloorToInt((Mathf.Sqrt((Mathf.Pow(Mathf.Abs(this_code_x - mission_code_x), 2)) + (Mathf.Pow(Mathf.Abs(this_code_z - mission_code_z), 2)))) * 1000);
                        text_missioncompass.text = num_distance.ToString() + "m";
                        if (num_distance < 50)
                        {
                            ok_missioncompassactive = false;
                            if (timing_missioncompass > 0.5f)
                            {
                                timing_missioncompass = 0;
                            }
                        }
                        vec_dir = new Vector3(mission_code_x - this_code_x, 0, mission_code_z - this_code_z).normalized;
                        csManager.obj_missioncom.transform.position = csManager.tr_player.position;
                        if (vec_dir != Vector3.zero)
                        {
                            csManager.obj_missioncom.transform.eulerAngles = Quaternion.LookRotation(vec_dir).eulerAngles;
                        }
                        tr_missioncompass.eulerAngles = new Vector3(0, csManager.tr_camerasys.localEulerAngles.y + 45, 0);
                    }

                    break;

                case 9://硫黄島に拠点を奪還して下さい
                                 //-----条件格納----
                    data_code = Master.Use.GetMission(num_compossmission).code.Split('_');

                    data_name = string.Empty;
                    num_this = 0;


                    // This case has the same two-segment, six-character shape as cases 5 and 6,
                    // keyed on 308055.
                    if (!Master.Use.GJI().ContainsKey("308055"))//硫黄島
                    {
                        num_this = 1;
                        data_name = data_code[0];
                    }
                    else
                    {
                        num_this = 1;
                        data_name = data_code[1];
                    }
                    if (num_this == 1)
                    {
                        this_code_x = float.Parse(this_code.Substring(0, 6), CultureInfo.InvariantCulture);
                        this_code_z = float.Parse(this_code.Substring(7, 6), CultureInfo.InvariantCulture);
                        mission_code_x = float.Parse(data_name.Substring(0, 6), CultureInfo.InvariantCulture);
                        mission_code_z = float.Parse(data_name.Substring(7, 6), CultureInfo.InvariantCulture);
                        num_distance = Mathf.FloorToInt((Mathf.Sqrt((Mathf.Pow(Mathf.Abs(this_code_x - mission_code_x), 2)) + (Mathf.Pow(Mathf.Abs(this_code_z - mission_code_z), 2)))) * 1000);
                        text_missioncompass.text = num_distance.ToString() + "m";
                        if (num_distance < 7)
                        {
                            ok_missioncompassactive = false;
                            if (timing_missioncompass > 0.5f)
                            {
                                timing_missioncompass = 0;
                            }
                        }
                        vec_dir = new Vector3(mission_code_x - this_code_x, 0, mission_code_z - this_code_z).normalized;
                        csManager.obj_missioncom.transform.position = csManager.tr_player.position;
                        if (vec_dir != Vector3.zero)
                        {
                            csManager.obj_missioncom.transform.eulerAngles = Quaternion.LookRotation(vec_dir).eulerAngles;
                        }
                        tr_missioncompass.eulerAngles = new Vector3(0, csManager.tr_camerasys.localEulerAngles.y + 45, 0);
                    }

                    break;

                case 12://自衛隊の何方か2名を輸送して下さい(1名ずつ避難所に輸送してください)
                    // Unlike the other cases, this_code is read here as two numbers separated by
                    // ':'. A string without ':' makes index 1 throw.
                    this_code_x = float.Parse(this_code.Split(':')[0], CultureInfo.InvariantCulture);
                    this_code_z = float.Parse(this_code.Split(':')[1], CultureInfo.InvariantCulture);
                    // The compass is only updated while the player's x is below 150. Otherwise
                    // num_this stays 0 and the previous frame's reading and heading remain.
                    if (this_code_x < 150)
                    {
                        num_this = 1;
                    }

                    if (num_this == 1)
                    {
                        // The whole mission code is one six-character-per-axis target, read and
                        // tested exactly as in case 1.
                        data_name = Master.Use.GetMission(num_compossmission).code;
                        mission_code_x = float.Parse(data_name.Substring(0, 6), CultureInfo.InvariantCulture);
                        mission_code_z = float.Parse(data_name.Substring(7, 6), CultureInfo.InvariantCulture);
                        num_distance = Mathf.FloorToInt((Mathf.Sqrt((Mathf.Pow(Mathf.Abs(this_code_x - mission_code_x), 2)) + (Mathf.Pow(Mathf.Abs(this_code_z - mission_code_z), 2)))) * 1000);
                        text_missioncompass.text = num_distance.ToString() + "m";
                        if (num_distance < 7)
                        {
                            ok_missioncompassactive = false;
                            if (timing_missioncompass > 0.5f)
                            {
                                timing_missioncompass = 0;
                            }
                        }
                        vec_dir = new Vector3(mission_code_x - this_code_x, 0, mission_code_z - this_code_z).normalized;
                        csManager.obj_missioncom.transform.position = csManager.tr_player.position;
                        if (vec_dir != Vector3.zero)
                        {
                            csManager.obj_missioncom.transform.eulerAngles = Quaternion.LookRotation(vec_dir).eulerAngles;
                        }
                        tr_missioncompass.eulerAngles = new Vector3(0, csManager.tr_camerasys.localEulerAngles.y + 45, 0);
                    }

                    break;
            }
        }
        else
        {
            // Outside the mission path a fixed "200m" is shown.
            text_missioncompass.text = "200m";
            // Direction (1,0,0) gives LookRotation a yaw of 90°, so the arrow points along world
            // +x. This vector is never zero, so the guard below always passes.
            vec_dir = new Vector3(1, 0, 0).normalized;
            csManager.obj_missioncom.transform.position = csManager.tr_player.position;
            if (vec_dir != Vector3.zero)
            {
                csManager.obj_missioncom.transform.eulerAngles = Quaternion.LookRotation(vec_dir).eulerAngles;
            }
            tr_missioncompass.eulerAngles = new Vector3(0, csManager.tr_camerasys.localEulerAngles.y + 45, 0);
        }
    }

    /// <summary>
    /// ステージ進行ウィンドウ処理
    /// </summary>
    private void SpotScreen(int num_scene)
    {
        // The left panel and player message are closed first so the spot window is the only
        // overlay during the cutscene.
        LeftClose(true);
        PlayerMessageClose();

        //カットシーンちう
        ok_cutscene = true;

        // UI state 19 marks this window as open. SpotScreenClose returns the state to 3.
        num_uistate = 19;
        obj_tutorial.SetActive(true);
        // The shared tutorial window's close button is re-targeted by message name.
        // SpotScreenClose is therefore the method that button triggers while this screen is shown.
        obj_tutorial.transform.Find("Button_Close").GetComponent<csButton>().message_name = "SpotScreenClose";
        obj_tutorial.transform.Find("Sprite_Door").GetComponent<UISprite>().enabled = true;

        // ui_num is the inverse of the UI root's x scale. It converts UI world units into the
        // root's local units; with a root scale of 0.0025 it is 400.
        float ui_num = (1 / (csManager.obj_uiboss.transform.Find("Root").localScale.x));
        Vector3 pos_ui = Vector3.zero;
        Vector3 pos_game;

        if (num_scene == 1)
        {
            // Only scene 1 places the highlight. Other values leave SpotSub and the label as they
            // were last set, but still pause the game below.
            pos_game = (csManager.mapinfo[1, 1].map.transform.position) + new Vector3(15.08f, 0, 9.24f);
            // World point → screen pixels through the game camera → UI world point through the UI
            // camera. The result is then shifted 100 units down and scaled into Root-local space
            // for localPosition.
            pos_ui = csManager.camera_game.WorldToScreenPoint(pos_game);
            pos_ui = cam_ui.ScreenToWorldPoint(pos_ui);
            pos_ui = new Vector3(pos_ui.x, pos_ui.y - 100, 0) * ui_num;
            obj_tutorial.transform.Find("SpotSub").transform.localPosition = pos_ui + new Vector3(0, 0, 0);
            obj_tutorial.transform.Find("Label_Text").GetComponent<UILabel>().spacingY = 15;
            obj_tutorial.transform.Find("Label_Text").GetComponent<UILabel>().text = Master.Use.GetLocal(700);

        }

        // A time scale of 0 freezes scaled time and deltaTime-driven updates until SpotScreenClose
        // sets it back to 1.
        Time.timeScale = 0;
    }
    private void SpotScreenClose()
    {
        // This undoes SpotScreen: UI state 3, cutscene flag cleared, window hidden and game time
        // resumed.
        num_uistate = 3;

        ok_cutscene = false;

        obj_tutorial.SetActive(false);

        Time.timeScale = 1;
    }

    private void PlayerHelpOpen()
    {
        HelpOpen();
    }

    /// <summary>
    /// 再生起動
    /// </summary>
    private void PointerActive(Vector3 vec_temp)
    {
        // The coroutine is started by name, which is also the form that lets
        // StopCoroutine("PointerActive_Co") find it.
        StartCoroutine("PointerActive_Co", vec_temp);
    }

    private IEnumerator PointerActive_Co(Vector3 vec_temp)
    {
        // Same scale conversion as SpotScreen, but measured on this object's own Root.
        float ui_num = (1 / (tr_this.transform.Find("Root").localScale.x));

        // The pointers form a ring of 20 slots: the index is advanced first, then wrapped, so 19
        // goes to 0. obj_pointer, ts_pointer and ta_pointer each need at least 20 entries.
        num_pointer++;
        if (num_pointer >= 20)
        {
            num_pointer = 0;
        }
        // The slot is copied to a local because num_pointer keeps moving while this coroutine
        // waits. The deactivation after the wait must hit the slot this call used.
        int num_pointerthis = num_pointer;

        obj_pointer[num_pointerthis].SetActive(true);
        // The screen position becomes a UI world position, then an offset from this object, then
        // Root-local units via ui_num. z is dropped so the marker sits on the UI plane.
        vec_temp = cam_ui.ScreenToWorldPoint(vec_temp);
        vec_temp = vec_temp - tr_this.position;

        vec_temp *= ui_num;

        obj_pointer[num_pointerthis].transform.localPosition = new Vector3 (vec_temp.x, vec_temp.y, 0);
        ts_pointer[num_pointerthis].enabled = true;
        // Both tweens are rewound before playing, so a reused slot restarts its animation from the
        // beginning instead of continuing a half-played one.
        ts_pointer[num_pointerthis].ResetToBeginning();
        ts_pointer[num_pointerthis].PlayForward();

        ta_pointer[num_pointerthis].enabled = true;
        ta_pointer[num_pointerthis].ResetToBeginning();
        ta_pointer[num_pointerthis].PlayForward();

        // A realtime wait keeps markers expiring even while SpotScreen has set timeScale to 0. If
        // more than 20 taps occur within 0.55 s, a slot is reused and the older coroutine hides it
        // early.
        yield return new WaitForSecondsRealtime(0.55f);

        obj_pointer[num_pointerthis].SetActive(false);

    }

    //補給占い
    private void SupplySet()
    {
        // The open check runs before the guess digits are cleared.
        SupplyOpenCheck();

        PlayerSupplyReset();
    }
    private void PlayerSupplyOk()
    {
        // State 2 blocks further input for this supply entry. Any other state accepts the current
        // three choices.
        if (Master.Use.GetSI()[num_supply].num_state != 2)
        {
            for (int a = 0; a < 3; a++)
            {
                // The three choices fill row num_inputcount of the entry's two-dimensional
                // num_input. The count is then advanced, so each accepted guess takes the next
                // row, and the row index must stay within the array's first dimension.
                Master.Use.GetSI()[num_supply].num_input[Master.Use.GetSI()[num_supply].num_inputcount, a] = num_supplychoice[a];

            }
            Master.Use.GetSI()[num_supply].num_inputcount++;

            SupplyOpenCheck();
        }

    }

    public int[] SupplyResult(int[] num_result, int[] num_inputs)
    {

        // Returns [same position matches, matches in another position, misses]. The miss count
        // starts at 3 and drops by one for every match found.
        int[] num_hit = new int[3];
        num_hit[0] = 0;
        num_hit[1] = 0;
        num_hit[2] = 3;

        for (int a = 0; a < 3; a++)
        {
            for (int b = 0; b < 3; b++)
            {
                // For example, result {1,2,3} and inputs {1,3,5} give 1 matched in place, 3 found
                // at another index, and 5 unmatched, so the result is {1,1,1}. The counts assume
                // distinct digits: an input equal to several result entries is counted once for
                // each.
                if (num_inputs[a] == num_result[b])
                {
                    if (a == b)//位置がおなじ
                    {
                        num_hit[0]++;
                        num_hit[2] -= 1;
                    }
                    else
                    {
                        num_hit[1]++;
                        num_hit[2] -= 1;
                    }
                }
            }
        }
        return num_hit;

    }

    /// <summary>
    /// 補給予測値のリセット
    /// </summary>
    private void PlayerSupplyReset()
    {
        // All three guesses return to 0 with the default label colour.
        for (int a = 0; a < 3; a++)
        {
            lab_supplychoice[a].color = color_set[3];
            num_supplychoice[a] = 0;
            lab_supplychoice[a].text = "0";
        }
        // The OK button is only enabled when all three guesses differ. Right after the reset all
        // are 0, so this always takes the else branch, disabling the collider and greying the
        // label until the player changes the digits.
        if (num_supplychoice[0] != num_supplychoice[1] && num_supplychoice[0] != num_supplychoice[2] && num_supplychoice[1] != num_supplychoice[2])
        {
            obj_supply.transform.Find("Count/Button_Ok").GetComponent<BoxCollider>().enabled = true;
            obj_supply.transform.Find("Count/Button_Ok/Label").GetComponent<UILabel>().color = color_set[1];
        }
        else
        {
            obj_supply.transform.Find("Count/Button_Ok").GetComponent<BoxCollider>().enabled = false;
            obj_supply.transform.Find("Count/Button_Ok/Label").GetComponent<UILabel>().color = color_set[4];
        }
    }
}
