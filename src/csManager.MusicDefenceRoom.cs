/*
 * Runs the background-music crossfade state machine, decides whether story cut scenes may play and
 * sets up their props, and moves the player into a defence building. MusicTic is keyed on
 * music_state. It counts down the per-track timers (nomal_timing, battle_timing, building_timing,
 * off_timing), fades the matching AudioSource entries in BGM in or out, and steps through states 1
 * to 4 before returning to 0. CutSceneActive splits a scene number into board and scene and checks
 * a prerequisite. It sends scene props through InstanceGen messages and then tells obj_uiboss to
 * play the scene. DefenceInRoom starts DefenceInRoom_Co, which clears ok_game, tears down the 3 by
 * 3 mapinfo grid and the current building, rebuilds the map around a fixed center, generates the
 * defence building, links its door back to the building the player left, and places the player and
 * camera inside before setting ok_game again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.SocialPlatforms.GameCenter;
using UnityEngine.Events;
using LitJson;
using JsonFx.Json;


using Master;
using Pathfinding;

public partial class csManager : MonoBehaviour {

    #region 음악

    /// <summary>
    /// Advances the music state machine by one frame's time per call, so it has to be called every
    /// frame for the countdowns to track real seconds. States 1 and 3 use Time.unscaledDeltaTime
    /// and keep running while Time.timeScale is 0. The battle track in state 2 uses Time.deltaTime
    /// and freezes with the time scale. Every Mathf.Lerp here clamps its t to 0..1, so each fade is
    /// an exponential approach rather than a fixed-length ramp.
    /// </summary>
    void MusicTic()
    {
        // music_state 0 does nothing. States 1, 2 and 3 each own one countdown track, and state 4
        // fades every track out before returning to 0.
        switch (music_state) {
            case 0:
                break;

            case 1:
                // Because of the isPlaying check, a paused or stopped track leaves nomal_timing
                // frozen, so the state stays 1 here until something restarts the track.
                // nomal_musicname must be a key of BGM whenever it is not empty.
                if (nomal_musicname != string.Empty && BGM[nomal_musicname].isPlaying)
                {
                    nomal_timing -= Time.unscaledDeltaTime;

                    // With more than 10 seconds left the track fades in. Each frame moves the
                    // volume by 0.3 times the frame time of the remaining gap, about 0.5% of the
                    // gap per frame at 60 fps. Adjusting stops once the volume reaches or passes
                    // music_volume.
                    if (nomal_timing > 10f)
                    {
                        if (BGM[nomal_musicname].volume < music_volume)
                        {
                            BGM[nomal_musicname].volume = Mathf.Lerp(BGM[nomal_musicname].volume, music_volume, Time.unscaledDeltaTime * 0.3f);
                        }
                    }
                    else
                    {
                        // The last 10 seconds fade toward silence at the same rate. Inside this
                        // else branch the first test is always true, so only the 0.1 lower bound
                        // decides.
                        if (nomal_timing <= 10f && nomal_timing > 0.1f)
                        {
                            BGM[nomal_musicname].volume = Mathf.Lerp(BGM[nomal_musicname].volume, 0f, Time.unscaledDeltaTime * 0.3f);
                        }
                        else if (nomal_timing <= 0.1f)
                        {
                            // Pause keeps the clip position. Clearing the name and switching to
                            // state 4 hands off to the shared fade-out, but off_timing is not set
                            // here, so state 4 runs with whatever value it last held.
                            BGM[nomal_musicname].Pause();
                            nomal_musicname = string.Empty;
                            music_state = 4;
                        }
                    }
                }
                break;
            // State 2 first fades the normal and building tracks out at rate 1 per second and
            // pauses each once it drops below 0.02, so they stop playing while the battle track
            // runs.
            case 2:
                if (nomal_musicname != string.Empty && BGM[nomal_musicname].isPlaying)
                {
                    BGM[nomal_musicname].volume = Mathf.Lerp(BGM[nomal_musicname].volume, 0f, Time.unscaledDeltaTime * 1f);

                    if (BGM[nomal_musicname].volume < 0.02f)
                    {
                        BGM[nomal_musicname].Pause();
                    }
                }
                if (building_musingname != string.Empty && BGM[building_musingname].isPlaying)
                {
                    BGM[building_musingname].volume = Mathf.Lerp(BGM[building_musingname].volume, 0f, Time.unscaledDeltaTime * 1f);

                    if (BGM[building_musingname].volume < 0.02f)
                    {
                        BGM[building_musingname].Pause();
                    }
                }

                if (battle_musicname != string.Empty && BGM[battle_musicname].isPlaying)
                {
                    // battle_timing uses scaled time, so its countdown holds while Time.timeScale
                    // is 0.
                    battle_timing -= Time.deltaTime;

                    // Battle fades use a 5-second window instead of 10. Above 5 seconds the track
                    // fades in at rate 0.6, and between 5 and 0.1 seconds it fades out at rate
                    // 0.4.
                    if (battle_timing > 5f)
                    {
                        if (BGM[battle_musicname].volume < music_volume)
                        {
                            BGM[battle_musicname].volume = Mathf.Lerp(BGM[battle_musicname].volume, music_volume, Time.deltaTime * 0.6f);
                        }
                    }
                    else
                    {
                        if (battle_timing <= 5f && battle_timing > 0.1f)
                        {
                            BGM[battle_musicname].volume = Mathf.Lerp(BGM[battle_musicname].volume, 0f, Time.deltaTime * 0.4f);
                        }
                        else if (battle_timing <= 0.1f)
                        {
                            // When the battle countdown expires, the track is paused and
                            // forgotten, and what plays next depends on the inout value from
                            // GetPI. Any inout other than 1, 2 or 3 changes nothing else, so
                            // music_state stays 2.
                            BGM[battle_musicname].Pause();
                            battle_musicname = string.Empty;

                            // With inout 1 the normal track resumes only if it still had more than
                            // 10 seconds left, that is, it was paused before entering its own
                            // fade-out window. Otherwise every normal-track value is cleared and
                            // state 4 fades the rest out with off_timing at 1 second.
                            if (Master.Use.GetPI().inout == 1)
                            {
                                if (nomal_musicname != string.Empty && nomal_timing > 10f)
                                {
                                    BGM[nomal_musicname].Play();
                                    music_state = 1;
                                }
                                else
                                {
                                    nomal_timing = 0f;
                                    nomal_musicname = string.Empty;
                                    music_state = 4;
                                    off_timing = 1f;
                                }
                            }
                            else if (Master.Use.GetPI().inout == 2 || Master.Use.GetPI().inout == 3)
                            {
                                if (nomal_musicname != string.Empty)
                                {
                                    // Only the names listed here are resumed or cleared; a normal
                                    // track with any other name is left untouched by this switch.
                                    switch (nomal_musicname)
                                    {
                                        case "Main":
                                        case "Main_Sub":
                                        case "Event_0":
                                        case "Event_1":
                                        case "Event_2":
                                        case "Event_3":
                                        case "Event_4":
                                            // Same more-than-10-seconds rule as the inout 1
                                            // branch. A track resumed with less time left would go
                                            // straight into the case 1 fade-out.
                                            if (nomal_timing > 10f)
                                            {
                                                BGM[nomal_musicname].Play();
                                                music_state = 1;
                                            }
                                            else
                                            {
                                                nomal_timing = 0f;
                                                nomal_musicname = string.Empty;
                                                music_state = 4;
                                                off_timing = 1f;
                                            }
                                            break;
                                    }
                                }
                                else
                                {
                                    // Without a normal track, the building track resumes under the
                                    // same more-than-10-seconds rule and the machine moves to
                                    // state 3.
                                    if (building_musingname != string.Empty && building_timing > 10f)
                                    {
                                        BGM[building_musingname].Play();
                                        music_state = 3;
                                    }
                                    else
                                    {
                                        building_timing = 0f;
                                        building_musingname = string.Empty;
                                        music_state = 4;
                                        off_timing = 1f;
                                    }
                                }
                            }
                        }
                    }
                }
                break;
            // State 3 mirrors state 1 for the building track, but its boundaries are inclusive at
            // 10 and exclusive at 0.1: >= 10 fades in and < 0.1 pauses. State 1 uses > 10 and <=
            // 0.1.
            case 3:
                if (building_musingname != string.Empty && BGM[building_musingname].isPlaying)
                {
                    building_timing -= Time.unscaledDeltaTime;

                    if (building_timing >= 10f)
                    {
                        if (BGM[building_musingname].volume < music_volume)
                        {
                            BGM[building_musingname].volume = Mathf.Lerp(BGM[building_musingname].volume, music_volume, Time.unscaledDeltaTime * 0.3f);
                        }
                    }
                    else
                    {
                        if (building_timing < 10f && building_timing >= 0.1f)
                        {
                            BGM[building_musingname].volume = Mathf.Lerp(BGM[building_musingname].volume, 0f, Time.unscaledDeltaTime * 0.3f);
                        }
                        else if (building_timing < 0.1f)
                        {
                            // As in state 1, the track is paused and forgotten, and state 4 takes
                            // over without resetting off_timing.
                            BGM[building_musingname].Pause();
                            building_musingname = string.Empty;
                            music_state = 4;
                        }
                    }
                }
                break;
            case 4:
                // off_timing counts down in real time. The fade factor (1 - off_timing) * 1.2 is 0
                // when off_timing is 1 and reaches the Lerp clamp of 1 once off_timing falls to
                // about 0.167. Example: at off_timing 0.5, t is 0.6, so a volume of 0.5 drops to
                // 0.2 that frame. A starting value above 1 gives a negative t, clamped to 0, so
                // nothing fades until it falls below 1.
                off_timing -= Time.unscaledDeltaTime;
                
                // Names are not cleared here; each track is only paused once its volume is under
                // 0.01.
                if (battle_musicname != string.Empty && BGM[battle_musicname].isPlaying)
                {
                    BGM[battle_musicname].volume = Mathf.Lerp(BGM[battle_musicname].volume, 0f, (1f - off_timing) * 1.2f);

                    if (BGM[battle_musicname].volume < 0.01f)
                    {
                        BGM[battle_musicname].Pause();
                    }
                }
                if (nomal_musicname != string.Empty && BGM[nomal_musicname].isPlaying)
                {
                    BGM[nomal_musicname].volume = Mathf.Lerp(BGM[nomal_musicname].volume, 0f, (1f - off_timing) * 1.2f);

                    if (BGM[nomal_musicname].volume < 0.01f)
                    {
                        BGM[nomal_musicname].Pause();
                    }
                }
                if (building_musingname != string.Empty && BGM[building_musingname].isPlaying)
                {
                    BGM[building_musingname].volume = Mathf.Lerp(BGM[building_musingname].volume, 0f, (1f - off_timing) * 1.2f);

                    if (BGM[building_musingname].volume < 0.01f)
                    {
                        BGM[building_musingname].Pause();
                    }
                }

                // The return to 0 depends only on off_timing going negative. By then t has been
                // clamped to 1 for about 0.167 seconds, so any track still playing has been set to
                // volume 0 and paused.
                if (off_timing < 0f)
                {
                    music_state = 0;
                }
                break;
        }


    }

    #endregion

    #region 컷씬

    /// <summary>
    /// Decides whether a cut scene may play, sets up the objects it needs, then hands it to
    /// obj_uiboss. num_temp packs board and scene as board * 1000 + scene: 308022 gives num_board
    /// 308 and num_scene 22. A case sets cut_active to false when its prerequisite key is missing
    /// from GJI, or GMI for a few scenes. Any scene or board without a case plays unconditionally.
    /// </summary>
    void CutSceneActive(int num_temp)
    {
        // Starts as true, so only an explicitly failed prerequisite stops the scene.
        bool cut_active = true; 

        int num_board = num_temp / 1000;
        int num_scene = num_temp - (num_board * 1000);
        string genname = string.Empty;

        switch (num_board)
        {
            case 301:
                switch (num_scene)
                {
                    case 3:
                        if (!Master.Use.GJI().ContainsKey("302001"))
                        {
                            cut_active = false;
                        }
                        else
                        {
                            // Props go to the current building through InstanceGen only in the
                            // branch where the prerequisite holds, so a scene that will not play
                            // spawns nothing.
                            buildinginfo.building.SendMessage("InstanceGen", message(2,6,302,7, new Vector3(-24.3f, 0f, 15.5f), new Vector3(0f, 147f, 0f)));
                            buildinginfo.building.SendMessage("InstanceGen", message(2, 6, 302, 8, new Vector3(-24.44f, 0f, 8.82f), new Vector3(0f, -130f, 0f)));
                        }
                        break;
                    case 4:
                        if (!Master.Use.GJI().ContainsKey("302001"))
                        {
                            cut_active = false;
                        }
                        break;
                    case 9:
                        if (!Master.Use.GJI().ContainsKey("302008"))
                        {
                            cut_active = false;
                        }
                        break;
                    case 16:
                        if (!Master.Use.GJI().ContainsKey("308018"))
                        {
                            cut_active = false;
                        }
                        break;
                    case 18:
                        if (!Master.Use.GJI().ContainsKey("302028"))
                        {
                            cut_active = false;
                        }
                        break;
                    case 22:
                        if (!Master.Use.GJI().ContainsKey("301021"))
                        {
                            cut_active = false;
                        }
                        break;
                    case 26:
                        if (!Master.Use.GJI().ContainsKey("303021"))
                        {
                            cut_active = false;
                        }
                        break;
                    case 27:
                        if (!Master.Use.GJI().ContainsKey("303021"))
                        {
                            cut_active = false;
                        }
                        else
                        {
                            buildinginfo.building.SendMessage("InstanceGen", message(2, 6, 302, 45, new Vector3(-13.32f, 0f, 7.2f), new Vector3(0f, -46.41f, 0f)));
                        }
                        break;
                    case 28:
                        if (!Master.Use.GJI().ContainsKey("302045"))
                        {
                            cut_active = false;
                        }
                        else
                        {
                            // Searches the 3 by 3 grid for the tile whose genname matches the
                            // journal entry's genname and sends the prop to that tile. genname is
                            // map_x and map_z each padded to six digits: map_x 30 and map_z 7 give
                            // "000030000007". break leaves only the inner j loop, so the remaining
                            // rows are still scanned. If no loaded tile matches, nothing is
                            // spawned but the scene still plays.
                            for (int i = 0; i < 3; i++)
                            {
                                for (int j = 0; j < 3; j++)
                                {
                                    genname = mapinfo[i, j].map_x.ToString("000000") + mapinfo[i, j].map_z.ToString("000000");
                                    if (Master.Use.GetJournal(303023).genname == genname)
                                    {
                                        mapinfo[i, j].map.SendMessage("InstanceGen", message(2, 6, 303, 23, new Vector3(39.66f, 000.31f, 28.98f), new Vector3(0f, -120f, 0f)));
                                        break;
                                    }
                                }
                            }
                        }
                        break;
                    case 29:
                        if (!Master.Use.GJI().ContainsKey("308058"))
                        {
                            cut_active = false;
                        }
                        break;
                    case 39:
                        // Scenes 39 and 40 check GMI rather than GJI; scene 39 also spawns a prop
                        // in the current building when its key exists.
                        if (!Master.Use.GMI().ContainsKey("501048"))
                        {
                            cut_active = false;
                        }
                        else
                        {
                            buildinginfo.building.SendMessage("InstanceGen", message(2, 6, 303, 31, new Vector3(-10.64f, 0f, 3.18f), new Vector3(0f, 10f, 0f)));
                        }
                        break;
                    case 40:
                        if (!Master.Use.GMI().ContainsKey("501049"))
                        {
                            cut_active = false;
                        }
                        break;
                    // Scene 45 has no prerequisite and always plays. If the fixed tile is
                    // currently in the grid, that tile also gets an InstanceGen object and five
                    // Dust_0 effects.
                    case 45:
                        for (int i = 0; i < 3; i++)
                        {
                            for (int j = 0; j < 3; j++)
                            {
                                genname = mapinfo[i, j].map_x.ToString("000000") + mapinfo[i, j].map_z.ToString("000000");
                                if (genname == "151519150615")
                                {
                                    mapinfo[i, j].map.SendMessage("InstanceGen", message(1, 5, 40, 0, new Vector3(0f, 00.5f, 032.0f), Vector3.zero));
                                    // The effects are plain Instantiate calls with no parent,
                                    // placed in world space at offsets from the tile's position at
                                    // that moment.
                                    Object.Instantiate(csBank.Eff_Bank["Dust_0"], mapinfo[i, j].map.transform.position + new Vector3(-33f, -0.2f, 0f), Quaternion.identity);
                                    Object.Instantiate(csBank.Eff_Bank["Dust_0"], mapinfo[i, j].map.transform.position + new Vector3(-32f, -0.2f, 0f), Quaternion.identity);
                                    Object.Instantiate(csBank.Eff_Bank["Dust_0"], mapinfo[i, j].map.transform.position + new Vector3(-32f, -0.2f, 1f), Quaternion.identity);
                                    Object.Instantiate(csBank.Eff_Bank["Dust_0"], mapinfo[i, j].map.transform.position + new Vector3(-32f, -0.2f, -1f), Quaternion.identity);
                                    Object.Instantiate(csBank.Eff_Bank["Dust_0"], mapinfo[i, j].map.transform.position + new Vector3(-31f, -0.2f, 0f), Quaternion.identity);
                                    break;
                                }
                            }
                        }
                        break;
                }
                break;
            // Board 308 follows the same pattern as board 301; scenes 3, 4 and 14 share one
            // prerequisite.
            case 308:
                switch (num_scene)
                {
                    case 3:
                    case 4:
                    case 14:
                        if (!Master.Use.GJI().ContainsKey("302008"))
                        {
                            cut_active = false;
                        }
                        break;
                    case 22:
                        if (!Master.Use.GJI().ContainsKey("308018"))
                        {
                            cut_active = false;
                        }
                        else
                        {
                            // Same tile search as above, but the target tile comes from the static
                            // BuildingList entry at index 134 rather than from a journal record.
                            for (int i = 0; i < 3; i++)
                            {
                                for (int j = 0; j < 3; j++)
                                {
                                    genname = mapinfo[i, j].map_x.ToString("000000") + mapinfo[i, j].map_z.ToString("000000");
                                    if (Master.BaseData.BuildingList[134].genname == genname)
                                    {
                                        mapinfo[i, j].map.SendMessage("InstanceGen", message(2, 5, 3, 134, new Vector3(-23.9f, 0f, -37.15f), new Vector3(0f, 180f, 0f)));
                                        break;
                                    }
                                }
                            }
                        }
                        break;
                    case 25:
                        if (!Master.Use.GJI().ContainsKey("303004"))
                        {
                            cut_active = false;
                        }
                        else
                        {
                            buildinginfo.building.SendMessage("InstanceGen", message(2, 6, 302, 28, new Vector3(5.35f, 0f, -6.21f), new Vector3(0f, 175f, 0f)));
                        }
                        break;
                    case 27:
                        if (!Master.Use.GJI().ContainsKey("302028"))
                        {
                            cut_active = false;
                        }
                        else
                        {
                            for (int i = 0; i < 3; i++)
                            {
                                for (int j = 0; j < 3; j++)
                                {
                                    genname = mapinfo[i, j].map_x.ToString("000000") + mapinfo[i, j].map_z.ToString("000000");
                                    if (Master.BaseData.BuildingList[115].genname == genname)
                                    {
                                        mapinfo[i, j].map.SendMessage("InstanceGen", message(2, 5, 1, 115, new Vector3(28.42f, 0f, 42.4f), new Vector3(0f, 270f, 0f)));
                                        break;
                                    }
                                }
                            }
                        }
                        break;
                    case 31:
                        if (!Master.Use.GJI().ContainsKey("301021"))
                        {
                            cut_active = false;
                        }
                        else
                        {
                            buildinginfo.building.SendMessage("InstanceGen", message(2, 6, 303, 14, new Vector3(-7f, 0f, 4.8f), new Vector3(0f, 140f, 0f)));
                        }
                        break;
                    case 33:
                        if (!Master.Use.GJI().ContainsKey("303014"))
                        {
                            cut_active = false;
                        }
                        break;
                    case 34:
                        if (!Master.Use.GJI().ContainsKey("308033"))
                        {
                            cut_active = false;
                        }
                        else
                        {
                            buildinginfo.building.SendMessage("InstanceGen", message(2, 6, 302, 34, new Vector3(11.63f, 1.21f, 5f), new Vector3(0f, -35f, 0f)));
                        }
                        break;
                    case 37:
                        if (!Master.Use.GJI().ContainsKey("302034"))
                        {
                            cut_active = false;
                        }
                        else
                        {
                            for (int i = 0; i < 3; i++)
                            {
                                for (int j = 0; j < 3; j++)
                                {
                                    genname = mapinfo[i, j].map_x.ToString("000000") + mapinfo[i, j].map_z.ToString("000000");
                                    if (Master.Use.GetJournal(302037).genname == genname)
                                    {
                                        mapinfo[i, j].map.SendMessage("InstanceGen", message(2, 6, 302, 37, new Vector3(6.8f, 0, 41.3f), new Vector3(0f, -120f, 0f)));
                                        break;
                                    }
                                }
                            }
                        }
                        break;
                    case 40:
                        if (!Master.Use.GJI().ContainsKey("302037"))
                        {
                            cut_active = false;
                        }
                        else
                        {
                            for (int i = 0; i < 3; i++)
                            {
                                for (int j = 0; j < 3; j++)
                                {
                                    genname = mapinfo[i, j].map_x.ToString("000000") + mapinfo[i, j].map_z.ToString("000000");
                                    if (Master.Use.GetJournal(303018).genname == genname)
                                    {
                                        mapinfo[i, j].map.SendMessage("InstanceGen", message(2, 6, 303, 18, new Vector3(38.42f, 0f, 20.4f), new Vector3(0f, 100f, 0f)));
                                        break;
                                    }
                                }
                            }
                        }
                        break;
                    case 43:
                        if (!Master.Use.GJI().ContainsKey("303018"))
                        {
                            cut_active = false;
                        }
                        else
                        {
                            for (int i = 0; i < 3; i++)
                            {
                                for (int j = 0; j < 3; j++)
                                {
                                    genname = mapinfo[i, j].map_x.ToString("000000") + mapinfo[i, j].map_z.ToString("000000");
                                    if (Master.Use.GetJournal(302040).genname == genname)
                                    {
                                        mapinfo[i, j].map.SendMessage("InstanceGen", message(2, 6, 302, 40, new Vector3(-29.92f, 0f, 41.38f), new Vector3(0f, 100f, 0f)));
                                        break;
                                    }
                                }
                            }
                        }
                        break;
                    case 49:
                        // Scene 49 has no prerequisite. Six InstanceGen messages go to the current
                        // building. Each comes with a Dust_1 effect at the same point moved 500
                        // units down in world y, and one House_4 sound plays at the player.
                        Transform tr_eff = buildinginfo.building.transform.Find("Eff");
                        
                        Vector3[] vs = new Vector3[6];
                        vs[0] = new Vector3(6.14f, 7f, -6.71f);
                        vs[1] = new Vector3(6.56f, 7f, -2.17f);
                        vs[2] = new Vector3(8.21f, 7f, 04.04f);
                        vs[3] = new Vector3(5.57f, 7f, -1.11f);
                        vs[4] = new Vector3(11.98f, 7f, -7.76f);
                        vs[5] = new Vector3(5.45f, 7f, 5.07f);

                        for (int j = 0; j < vs.Length; j++)
                        {
                            buildinginfo.building.SendMessage("InstanceGen", message(1,5,0,2,vs[j], Vector3.zero));
                            Object.Instantiate(csBank.Eff_Bank["Dust_1"], vs[j]-(new Vector3(0,500,0)), Quaternion.identity);
                        }

                        ActiveAudio("House_4", tr_player, true, false);

                        break;
                    case 54:
                        if (!Master.Use.GJI().ContainsKey("308053"))
                        {
                            cut_active = false;
                        }
                        else
                        {
                            buildinginfo.building.SendMessage("InstanceGen", message(2, 6, 308, 55, new Vector3(-10.17f, 1.2f, -7.31f), new Vector3(0f, 45f, 0f)));
                        }
                        break;
                    case 59:
                        if (!Master.Use.GJI().ContainsKey("308058"))
                        {
                            cut_active = false;
                        }
                        else
                        {
                            buildinginfo.building.SendMessage("InstanceGen", message(2, 6, 308, 60, new Vector3(-8.37f, 1.6f, 10.13f), new Vector3(0f, 117f, 0f)));
                        }
                        break;
                    case 65:
                        // Scene 65 also has no prerequisite; it uses the same grid search keyed on
                        // BuildingList entry 149.
                        for (int i = 0; i < 3; i++)
                        {
                            for (int j = 0; j < 3; j++)
                            {
                                genname = mapinfo[i, j].map_x.ToString("000000") + mapinfo[i, j].map_z.ToString("000000");
                                if (Master.BaseData.BuildingList[149].genname == genname)
                                {
                                    mapinfo[i, j].map.SendMessage("InstanceGen", message(2, 5, 3, 149, new Vector3(8.13f, 0f, 30.23f), new Vector3(0f, 270f, 0f)));
                                    break;
                                }
                            }
                        }
                        break;
                    case 71:
                        if (!Master.Use.GJI().ContainsKey("302062"))
                        {
                            cut_active = false;
                        }
                        else
                        {
                            buildinginfo.building.SendMessage("InstanceGen", message(2, 6, 302, 63, new Vector3(-2.2f, 0f, -1.43f), new Vector3(0f, 190f, 0f)));
                        }
                        break;
                    case 83:
                        // Scenes 83 and 84 check GMI instead of GJI.
                        if (!Master.Use.GMI().ContainsKey("501048"))
                        {
                            cut_active = false;
                        }
                        break;
                    case 84:
                        if (!Master.Use.GMI().ContainsKey("501050"))
                        {
                            cut_active = false;
                        }
                        break;
                    case 85:
                        if (!Master.Use.GJI().ContainsKey("308084"))
                        {
                            cut_active = false;
                        }
                        break;
                }
                break;
        }

        // JournalInit runs only for scenes that pass, and before the UI is told to play them.
        if (cut_active)
        {
            Master.GameData.JournalInit(num_temp);
            // Only board 301 scenes try achievement 401. When SetAchievement returns true, the
            // character from CCDH("1") changes state and has SetCostume called with its own
            // usecostume.
            if (num_temp / 1000 == 301)
            {
                if (Master.Use.SetAchievement(401, 5, 0))
                {
                    Master.Use.CCDH("1").StateChange(1, 0);
                    Master.Use.CCDH("1").SetCostume(Master.Use.CCDH("1").usecostume);
                }
            }

            obj_uiboss.SendMessage("CutSceneActive", num_temp);
        }
    }

    #endregion

    #region 방어모드
    /// <summary>
    /// Starts the entry coroutine by string name, which allows stopping it later with StopCoroutine
    /// and the same name.
    /// </summary>
    void DefenceInRoom(object[] obj)
    {
        StartCoroutine("DefenceInRoom_Co", obj); 
    }

    IEnumerator DefenceInRoom_Co(object[] obj)
    {
        // ok_game stays false for the whole transition and is set back to true only as the
        // coroutine's last step. If the coroutine is stopped midway or throws, it stays false.
        ok_game = false;

        obj_uiboss.SendMessage("PadeOnOff", true);
        obj_pathsys.SendMessage("StopScan");
        ActiveMusic("MusicOff",0);
        obj_player.SendMessage("DetectionClear");

        string num_building = string.Empty;

        // A missing defence building is created on demand. NewItem makes a new item, its
        // building_conect becomes the building number, and SetDefenceBuilding stores it so later
        // entries reuse it.
        if (Master.Use.GetPI().defence_building == string.Empty || Master.Use.GetPI().defence_building == null)
        {
            string num_item = Master.GameData.NewItem(5, v3s, v3s, 9, 299);
            num_building = Master.Use.GIDD(num_item).building_conect;
        }
        else
        {
            num_building = Master.Use.GetPI().defence_building;
        }

        Master.Use.GetPI().SetDefenceBuilding(num_building);



        // The building's code is overwritten with a fixed value on every entry, before the
        // building is opened with MBOpen.
        Master.Use.GetBuildingInfo(num_building).code = "15002.665:15002.659";
        // This checks the building the player is leaving, since buildinginfo still points to it,
        // not the defence building. When its BuildingList type is 1, it is recorded as the shelter
        // along with the two six-digit halves of its genname parsed as integers.
        if (Master.BaseData.BuildingList[Master.Use.GetBuildingInfo(buildinginfo.num_building).index].type == 1)
        {
            string shelter_genname = Master.BaseData.BuildingList[Master.Use.GetBuildingInfo(buildinginfo.num_building).index].genname;
            Master.Use.GetPI().SetShelterDefense(buildinginfo.num_building, int.Parse(shelter_genname.Substring(0, 6)), int.Parse(shelter_genname.Substring(6, 6)));
        }



        Master.Use.MBOpen(num_building);

        ActiveAudio("DoorOpen", tr_player , true, false);
        // The door-open sound gets half a second under the fade before the loading screen goes up.
        yield return new WaitForSeconds(0.5f);

        obj_uiboss.SendMessage("PadeOnOff", false);
        obj_uiboss.SendMessage("LoadingOnOffInstance", true);
        obj_uiboss.SendMessage("BaseUIChange", 2);
        obj_uiboss.SendMessage("MissionTitleStop");

        // Skips the Run_0 sound when the building in shelter_building_d has index 122.
        if (Master.Use.GetBuildingInfo(Master.Use.GetPI().shelter_building_d).index != 122)
        {
            ActiveAudio("Run_0", tr_player , true, false);
        }


        // inout is parked at -100 during the rebuild and becomes 8 only when a type-0 door is
        // found below.
        Master.Use.GetPI().SetInOut(-100);

        #region 맵 초기화

        // The player is moved under obj_houseboss first, so it is no longer a child of any map
        // tile or building when those are returned to the bank.
        tr_player.SetParent(obj_houseboss.transform);

        for (int i = 0; i < 3; i++)
        {
            for (int j = 0; j < 3; j++)
            {
                if (mapinfo[i, j].map != null)
                {
                    mapinfo[i, j].map.SendMessage("ReturnBank");
                }
            }
        }

        yield return null;
        yield return null;
        
        for (int i = 0; i < 3; i++)
        {
            for (int j = 0; j < 3; j++)
            {
                // Every cell gets a new, reset MapInfo, so no cell keeps a reference to a returned
                // tile. The loading loop below counts only cells whose map is non-null.
                mapinfo[i, j] = new MapInfo();
                mapinfo[i, j].Reset();
            }
        }


        #endregion

        #region 건물 변환

        // The old building's number and object are copied into a separate BuildingInfo before
        // buildinginfo is reset further down, because that number is needed later to link the new
        // door back to it.
        BuildingInfo buildinginfo_temp = new BuildingInfo();
        buildinginfo_temp.SetNum(buildinginfo.num_building);
        buildinginfo_temp.SetBuildingObj(buildinginfo.building);

        if (buildinginfo_temp.building != null)
        {
            buildinginfo_temp.building.SendMessage("ReturnBank");
        }

        #endregion

        yield return new WaitForSeconds(1f);


        #region 맵 정보 갱신

        // The rebuilt map is always centered on this fixed genname, split into two six-digit parts
        // for map_x and map_z.
        string genname = "030010030026";
        int map_x= int.Parse(genname.Substring(0, 6));
        int map_z = int.Parse(genname.Substring(6, 6));
        mapinfo[1, 1].SetPosition(map_x, map_z);

        // yield return StartCoroutine waits for each coroutine to finish, so the center position
        // is loaded before map generation starts.
        yield return StartCoroutine("MapLoadingCenterPos_Co");

        yield return StartCoroutine("StartMapGen_Co");

        // Polls once per frame until every non-null tile reports ok_loading. With 9 tiles and 7
        // loaded, 7 < 9 and it waits another frame; an empty grid gives 0 >= 0 and exits at once.
        // Each non-null tile must carry a csMap component, or GetComponent returns null and the
        // loop throws.
        while (true)
        {
            int map_maxnum = 0;
            int map_endnum = 0;
            for (int k = 0; k < 3; k++)
            {
                for (int l = 0; l < 3; l++)
                {
                    if (mapinfo[k, l].map != null)
                    {
                        map_maxnum += 1;
                    }
                }
            }
            for (int k = 0; k < 3; k++)
            {
                for (int l = 0; l < 3; l++)
                {
                    if (mapinfo[k, l].map != null)
                    {
                        if (mapinfo[k, l].map.GetComponent<csMap>().ok_loading)
                        {
                            map_endnum += 1;
                        }
                    }
                }
            }
            if (map_endnum >= map_maxnum)
            {
                break;
            }
            yield return null;
        }

        #endregion

        #region 건물 생성

        yield return null;
        yield return null;

        // From here buildinginfo describes the defence building, and every later read of it sees
        // the new building. That is why the old one was saved into buildinginfo_temp.
        buildinginfo.Reset();
        buildinginfo.SetNum(num_building);
        GameObject obj_loading = BuildingGen(num_building);
        buildinginfo.SetBuildingObj(obj_loading);

        #endregion

        #region 플레이어 세팅

        GameObject obj_temp = null;
        string num_door = string.Empty;

        // Each DoorObj child of Obj gets building_this set to the new building, up to the first
        // door whose item type is 0. That door is connected back to the previous building, inout
        // becomes 8, and the loop stops, so later doors are left unchanged. If no type-0 door
        // exists, inout stays -100. BuildingGen's result must have Obj and Char children, or Find
        // returns null here.
        for (int i = 0; i < obj_loading.transform.Find("Obj").childCount; i++)
        {
            obj_temp = obj_loading.transform.Find("Obj").GetChild(i).gameObject;
            if (obj_temp.name == "DoorObj")
            {
                num_door = obj_temp.GetComponent<csDoorObj>().num_myitem;
                Master.Use.GIDD(num_door).building_this = num_building;
                if (Master.Use.GIDD(num_door).type == 0)
                {
                    Master.Use.GIDD(num_door).building_conect = buildinginfo_temp.num_building;
                    Master.Use.GetPI().SetInOut(8);
                    Master.Use.GetPI().SetBuilding(buildinginfo.num_building);
                    break;
                }
            }
        }

        // The player is parented to the building's Char node with fixed local position, rotation
        // and scale, so its world placement follows wherever the building was generated.
        tr_player.SetParent(obj_loading.transform.Find("Char"));
        tr_player.localPosition = new Vector3(-1.5f, 0f, -1.5f);
        tr_player.localEulerAngles = new Vector3(0, -135f, 0);
        tr_player.localScale = new Vector3(1, 1, 1);
        #endregion

        #region 카메라 세팅
        // The camera rig jumps to the player, while the environment sound rig is sent to a fixed
        // point instead of following.
        tr_camerasys.position = tr_player.position;
        tr_envirsoundsys.position = new Vector3(0,-500f,50f);

        #endregion

        yield return null;

        obj_uiboss.SendMessage("DefenceInit");

        yield return new WaitForSeconds(0.2f);


        num_trans = 1;

        // The second fade covers the door-close sound and SetThis, which passes the new building
        // to the player object. Then the fade and loading screen are both removed and ok_game is
        // restored.
        obj_uiboss.SendMessage("PadeOnOff", true);

        ActiveAudio("DoorClose", tr_player , true, false);
        yield return new WaitForSeconds(0.5f);

        obj_player.SendMessage("SetThis", message(buildinginfo.building, true));

        obj_uiboss.SendMessage("PadeOnOff", false);
        obj_uiboss.SendMessage("LoadingOnOffInstance", false);
        ok_game = true;
    }


    /// <summary>
    /// Starts DefenceOutRoom_Co by string name, like DefenceInRoom, so it can be stopped by that
    /// name.
    /// </summary>
    void DefenceOutRoom()
    {
        StartCoroutine("DefenceOutRoom_Co");
    }
    #endregion

}
