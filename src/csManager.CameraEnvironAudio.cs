/*
 * Runs the camera follow and zoom, the weather, lightning and daylight cycle, and the music and
 * sound playback of csManager. The area value from Master.Use.GetPI().inout selects most
 * behaviour: 1 is the main area, 2 and 3 the basement, and 8 and 9 defence. TimeUpdate advances
 * the environment clock and, on each tic, EnvironTic runs rain, lightning, mist and light in that
 * order, with later steps reading fields the earlier ones update; SetEnviron seeds those fields.
 * CameraMoving arms a zoom that CameraLateUpdate plays out, and the sound entry points take one
 * boxed object array each, with typed overloads building it.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

public partial class csManager : MonoBehaviour
{
    #region Camera Update

    /// <summary>
    /// Follows the player with the camera rig and plays out any zoom armed by CameraMoving.
    /// Smoothing uses Lerp with Time.deltaTime times a rate, so each frame closes about that
    /// fraction of the gap; at 60 fps and rate 4 that is roughly 6.7% per frame. An area value of
    /// -100 skips the follow, but the zoom part below still runs.
    /// </summary>
    void CameraLateUpdate()
    {
        if (ok_cam && Master.Use.GetPI().inout != -100)
        {
            switch (Master.Use.GetPI().inout)
            {
                case 1:
                    {
                        //Main
                        if (tr_player.position.y > -5f)
                        {
                            // While the player is below y = -5, the rig stops following and holds
                            // its last position.
                            tr_camerasys.position = Vector3.Lerp(tr_camerasys.position, tr_player.position, Time.deltaTime * 4f);
                        }
                    }
                    break;
                case 2:
                case 3:
                    {
                        //Dungun(basement)
                        if (tr_player.position.y > -505f)
                        {
                            // In the basement areas the limit is y = -505, so the rig keeps
                            // following down to that depth.
                            tr_camerasys.position = Vector3.Lerp(tr_camerasys.position, tr_player.position, Time.deltaTime * 4f);
                        }
                    }
                    break;
            }
            if (Master.Use.GetPI().inout == 1)
            {
                // Rain and mist emitters are moved only in the main area. They go to a point a
                // small step from the rig toward the player (deltaTime × 5 of the gap); because
                // the start is the rig each frame, this does not accumulate.
                vec_rainmis = Vector3.Lerp(tr_camerasys.position, tr_player.position, Time.deltaTime * 5f);
                tr_rainsys.position = vec_rainmis;
                tr_mistsys.position = vec_rainmis;
            }
            // The camera's local offset eases toward a vec_campos preset; cam_pos comes from
            // CameraPos and must be a valid index.
            tr_cameragame.localPosition = Vector3.Lerp(tr_cameragame.localPosition, vec_campos[cam_pos], Time.deltaTime * 6f);
        }

        switch (cam_move)
        {
            case 1:
                {
                    // Mode 1 starts with the timer at -0.9, set in CameraMoving. At 0.3 per second
                    // the view holds at 4 × screen_a for about 3 s, then widens over about 3.3 s.
                    cam_movetimer += Time.deltaTime * 0.3f;
                    if (cam_movetimer > 0f)
                    {
                        // Squaring the timer makes the zoom ease in: at t = 0.5 it is a quarter of
                        // the way, 4 + 7 × 0.25 = 5.75 with screen_a = 1.
                        camera_game.orthographicSize = Mathf.Lerp(4f * screen_a, 11f * screen_a, cam_movetimer * cam_movetimer);
                        if (cam_movetimer >= 1f)
                        {
                            // Snaps to the exact end size and clears the mode so this block stops
                            // running.
                            camera_game.orthographicSize = 11f * screen_a;
                            cam_move = 0;
                        }
                    }
                }
                break;
            case 2:
                {
                    // Mode 2 is the hit kick. From -0.1 the timer rises at 14 × screen_a per
                    // second, so with screen_a = 1 there is a delay of about 0.007 s and then a
                    // recovery of about 0.07 s.
                    cam_movetimer += Time.deltaTime * 14 * screen_a;
                    if (cam_movetimer > 0f)
                    {
                        // cam_hitzoom is its own Lerp start, so each frame it closes a growing
                        // fraction, the timer squared, of the remaining gap to 11 × screen_a.
                        cam_hitzoom = Mathf.Lerp(cam_hitzoom, 11f * screen_a, cam_movetimer * cam_movetimer);
                        camera_game.orthographicSize = cam_hitzoom;

                        if (cam_movetimer >= 1f)
                        {
                            camera_game.orthographicSize = 11f * screen_a;
                            cam_move = 0;
                        }
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Maps a direction code to a vec_campos index: -1 gives 2, 1 gives 1, and any other value,
    /// including 0, gives 0.
    /// </summary>
    void CameraPos(int num_temp)
    {
        switch (num_temp)
        {
            case -1: cam_pos = 2; break;
            case 1: cam_pos = 1; break;
            default: cam_pos = 0; break;
        }
    }

    /// <summary>
    /// At quality 3, moves everything under the child BuildingObj to layer 9 (onoff true) or 10
    /// (false). At other quality levels, swaps each renderer's material for the banked one without
    /// or with the _Tran suffix. BuildingObj must exist, because its components are read straight
    /// from Find's result.
    /// </summary>
    void BuildingChangeTrans(GameObject obj, bool onoff)
    {
        if (Master.Use.GetBI().quality == 3)
        {
            // GetComponentsInChildren includes BuildingObj's own Transform, so it changes layer
            // with its descendants; inactive children are not returned and keep their layer.
            Transform[] trs_temp = obj.transform.Find("BuildingObj").GetComponentsInChildren<Transform>();
            for (int i = 0; i < trs_temp.Length; i++)
            {
                if (onoff)
                {
                    trs_temp[i].gameObject.layer = 9;
                }
                else
                {
                    trs_temp[i].gameObject.layer = 10;
                }
            }
        }
        else
        {
            Renderer[] ren_temp = obj.transform.Find("BuildingObj").GetComponentsInChildren<Renderer>();
            for (int i = 0; i < ren_temp.Length; i++)
            {
                // Reading .material gives the renderer its own material instance, whose name
                // carries the " (Instance)" suffix. Stripping it yields the bank key, for example
                // "Wall (Instance)" becomes "Wall".
                string name_temp = ren_temp[i].material.name.Replace(" (Instance)", "");
                if (onoff)
                {
                    name_temp = name_temp.Replace("_Tran", "");
                }
                else
                {
                    // A name that already ends in _Tran gains a second suffix here, as in
                    // "Wall_Tran_Tran", and is used only if the bank holds that key.
                    name_temp = name_temp + "_Tran";
                }
                // Renderers whose target name is not in Mat_Bank keep their current material.
                if (csBank.Mat_Bank.ContainsKey(name_temp))
                {
                    ren_temp[i].material = csBank.Mat_Bank[name_temp];
                }
            }
        }
    }

    /// <summary>
    /// Arms a camera zoom for CameraLateUpdate. obj[0] must be a boxed int and obj[1] a boxed
    /// float, or the unboxing casts throw. The strength gets a random offset in [-0.03, 0.05), and
    /// only mode 2 uses it.
    /// </summary>
    void CameraMoving(object[] obj)
    {
        cam_move = (int)obj[0];
        float pow_temp = (float)obj[1] + Random.Range(-0.03f, 0.05f);
        switch (cam_move)
        {
            case 1:
                {
                    // Mode 1 jumps to the close size of 4 × screen_a and sets the timer negative,
                    // so the view holds before widening.
                    cam_movetimer = -0.9f;
                    camera_game.orthographicSize = 4 * screen_a;
                    cam_hitzoom = 11 * screen_a;
                }
                break;
            case 2:
                // The kick applies only when the camera option is 1. Either way cam_move is
                // already 2, so CameraLateUpdate runs mode 2 from the current timer.
                if (Master.Use.GetBI().camera == 1)
                {
                    // The kick is taken from the current cam_hitzoom, so hits with no recovery
                    // frame between them stack. Starting at 11 with two strengths of 0.5, the size
                    // dips to about 10.5 and then about 10, give or take the random offset.
                    cam_hitzoom -= pow_temp;
                    cam_movetimer = -0.1f;
                    camera_game.orthographicSize = cam_hitzoom;
                }
                break;

        }
    }

    #endregion

    #region Weather, Defence

    /// <summary>
    /// In areas 1 to 3, advances the shared environment clock by the frame time, and EnvironTic
    /// runs only on frames where TimeTicActive reports a tic. Area values other than 1 to 3, 8 and
    /// 9 do nothing here.
    /// </summary>
    void TimeUpdate()
    {
        switch (Master.Use.GetPI().inout)
        {
            case 1:
            case 2:
            case 3:
                {
                    Master.Use.GetEI().TimeTic(Time.deltaTime);
                    Master.Use.GetEI().TimeHourActive();
                    if (Master.Use.GetEI().TimeTicActive())
                    {
                        EnvironTic();
                    }
                }
                break;
            case 8:
            case 9:
                {
                    //defence
                    time_environdefence += Time.deltaTime;
                    if (time_environdefence >= 1f)
                    {
                        // Areas 8 and 9 use a local one-second timer for EnvironTicDefence.
                        // Resetting it to 0 drops the overshoot, so at low frame rates the
                        // interval is slightly over a second.
                        time_environdefence = 0f;
                        EnvironTicDefence();
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Seeds the cached brightness and intensity fields straight from the current weather states,
    /// without the hourly blend the tic methods apply during a state change. EnvironTic reads these
    /// fields, so this must run before it.
    /// </summary>
    void SetEnviron()
    {
        bright_intenthis = Master.Use.GetEI().BrightInten(Master.Use.GetEI().brightstate);

        rain_brightintenthis = Master.Use.GetEI().RainBrightInten(Master.Use.GetEI().rainstate);
        rain_inten = Master.Use.GetEI().RainInten(Master.Use.GetEI().rainstate);
        // An alpha of 0.15 is the hour-0 value of the formula RainTic uses, so rain starts at the
        // dimmest alpha until the first tic.
        ren_rain.material.color = new Color(1f, 1f, 1f, 0.15f);
        ren_rainexp.material.color = new Color(1f, 1f, 1f, 0.15f);

        mist_brightintenthis = Master.Use.GetEI().MistBrightInten(Master.Use.GetEI().miststate);
        mist_inten = Master.Use.GetEI().MistInten(Master.Use.GetEI().miststate);
    }

    /// <summary>
    /// LightningTic reads the rain_inten that RainTic just updated, and LightTic multiplies the sun
    /// by the rain and mist brightness that RainTic and MistTic set, so this order matters.
    /// </summary>
    void EnvironTic()
    {
        RainTic();
        LightningTic();
        MistTic();
        LightTic();
    }

    /// <summary>
    /// Applies the current rain_inten to the rain particles, the wind and three layered rain loops.
    /// It then updates rain_inten and rain_brightintenthis from the weather states. Because that
    /// update comes last, a state change reaches particles and sound one tic later.
    /// </summary>
    void RainTic()
    {
        float vol_timing = 0f;
        rain_audiodis = 1f;
        if (Master.Use.GetPI().inout == 2)
        {
            // In area 2, rain sounds fade linearly with distance from the environment sound source
            // and reach zero at 15 units; at 6 units the factor is 1 - 6/15 = 0.6.
            rain_audiodis = 1f - Vector3.Distance(tr_player.position, tr_envirsoundsys.position) / 15f;
            if (rain_audiodis < 0f) rain_audiodis = 0f;
        }
        if (rain_inten != 0f)
        {
            float particle_speed_temp = 1f;
			// Sets pitch, loudness and fade rate for the area. An area outside 1 to 3 keeps the
			// previous loudness and fade rate and gets pitch 1.
			switch (Master.Use.GetPI().inout)
			{
				case 1:
					particle_speed_temp = 0.9f;
					rain_audiosound = 1f;
					rain_inout = 1f;
					break;
				case 2:
					particle_speed_temp = 0.5f;
					rain_audiosound = 0.5f;
					rain_inout = 3f;
					break;
				case 3:
					particle_speed_temp = 0f;
					rain_audiosound = 0f;
					rain_inout = 3f;
					break;
			}
            //Wind
            windchage_timing += Time.deltaTime * (1 + rain_inten);
            // The wind timer runs faster with heavier rain, at (1 + rain_inten) per second, so at
            // rain_inten 0.5 a 15 s interval passes in 10 s.
            if (windchage_timing > windchage_time)
            {
				// Each change draws a wind strength of 25 to 100, turbulence of 100 to 300, a new
				// direction, and the next interval of 15 to 30 s.
				windzone.windMain = Random.Range(5f, 20f) * 5f;
                windzone.windTurbulence = Random.Range(10f, 30f) * 10f;
                windzone.transform.rotation = Quaternion.Euler(Random.Range(-30f, 30f), Random.Range(0f, 360f), 0f);
                windchage_time = Random.Range(15f, 30f);
                windchage_timing = 0f;
                // The volume tier is chosen by roll: 40% silent, 30% 0.2, 10% each for 0.4 and
                // 0.6, and 5% each for 0.8 and 1.
                int rand_temp = Random.Range(0, 100);
                if (rand_temp < 40)
                {
                    wind_volume = 0f;
                }
                else if (rand_temp >= 40 && rand_temp < 70)
                {
                    wind_volume = 0.2f;
                }
                else if (rand_temp >= 70 && rand_temp < 80)
                {
                    wind_volume = 0.4f;
                }
                else if (rand_temp >= 80 && rand_temp < 90)
                {
                    wind_volume = 0.6f;
                }
                else if (rand_temp >= 90 && rand_temp < 95)
                {
                    wind_volume = 0.8f;
                }
                else if (rand_temp >= 95)
                {
                    wind_volume = 1f;
                }
                // The tier is scaled by wind strength over 90, area loudness, rain intensity and
                // distance, then held until the next change. For example, tier 0.6 with windMain
                // 90, loudness 1, rain_inten 0.5 and distance factor 1 gives 0.3.
                wind_volume = wind_volume * (windzone.windMain / 90f) * rain_audiosound * rain_inten * rain_audiodis; 
            }
            if (!audio_rainwind.isPlaying) audio_rainwind.Play();
            audio_rainwind.volume = wind_volume;

            //Entire Strenth
            var emi = par_rain.emission;
            emi.enabled = true;
            par_rain.GetComponent<Renderer>().enabled = true;
            if (!par_rain.isPlaying) par_rain.Play();

            //Material Strenth                      
            rain_color = 0.15f * (12 - Mathf.Abs(Master.Use.GetEI().time_hour - 12)) / 12 + 0.15f;
            // The alpha computed above peaks at hour 12 and falls linearly to 0.15 at hours 0 and
            // 24. Hour 6 gives 0.15 × 6 / 12 + 0.15 = 0.225, and noon gives 0.3.
            ren_rain.material.color = new Color(1f, 1f, 1f, rain_color);
            ren_rainexp.material.color = new Color(1f, 1f, 1f, rain_color);

            var rr = emi.rateOverTime;
            rr.mode = ParticleSystemCurveMode.Constant;
            // Emission is a constant rate of maxParticles × rain_inten per second, for example 500
            // for a cap of 1000 at intensity 0.5.
            rr.constantMin = par_rain.main.maxParticles * rain_inten;
            rr.constantMax = rr.constantMin;
            emi.rateOverTime = rr;

			//Sound Strenth
			float sound_timing = 0f;

			if (!audio_rainlight.isPlaying) audio_rainlight.Play();
            // Three loops crossfade by intensity x. Light rises as 3x, is full near x = 0.33 and
            // reaches zero at 2/3. Medium is zero up to 1/3, peaks near 0.66 and is zero again at
            // 1. Heavy starts at 2/3 and is full from 1. At rain_inten 0.5 this gives light 0.5,
            // medium 0.5 and heavy 0, each clamped to 0 to 1 before loudness and distance scaling.
            if (rain_inten < 0.33f)
            {
                sound_timing = 3 * rain_inten;
            }
            else
            {
                sound_timing = -3 * rain_inten + 2;
            }
            if (sound_timing > 1f)
            {
                sound_timing = 1f;
            }
            else if (sound_timing < 0f)
            {
                sound_timing = 0f;
            }
            sound_timing *= rain_audiosound * rain_audiodis;      
            // vol_timing holds the light layer's smoothed volume and is set only here.
            vol_timing = Mathf.Lerp(audio_rainlight.volume, sound_timing, Time.deltaTime * rain_inout);
            audio_rainlight.volume = Mathf.Lerp(audio_rainlight.volume, sound_timing, Time.deltaTime * rain_inout);

            if (!audio_rainmedium.isPlaying) audio_rainmedium.Play();
            if (rain_inten < 0.66f)
            {
                sound_timing = 3 * rain_inten - 1;
            }
            else
            {
                sound_timing = -3 * rain_inten + 3;
            }
            if (sound_timing > 1f)
            {
                sound_timing = 1f;
            }
            else if (sound_timing < 0f)
            {
                sound_timing = 0f;
            }
            sound_timing *= rain_audiosound * rain_audiodis;
            audio_rainmedium.volume = Mathf.Lerp(audio_rainmedium.volume, sound_timing, Time.deltaTime * rain_inout);

            if (!audio_rainheavy.isPlaying) audio_rainheavy.Play();
            // Heavy is computed only when rain_inten is below 2; otherwise sound_timing keeps the
            // scaled value from the medium layer.
            if (rain_inten < 2f)
            {
                sound_timing= 3 * rain_inten - 2;
            }
            if (sound_timing > 1f)
            {
                sound_timing = 1f;
            }
            else if (sound_timing < 0f)
            {
                sound_timing = 0f;
            }
            sound_timing *= rain_audiosound * rain_audiodis;
            audio_rainheavy.volume = Mathf.Lerp(audio_rainheavy.volume, sound_timing, Time.deltaTime * rain_inout);

            // Every loop, wind included, takes the area pitch: 0.9 in area 1, 0.5 in area 2 and 0
            // in area 3.
            audio_rainlight.pitch = particle_speed_temp;
            audio_rainmedium.pitch = particle_speed_temp;
            audio_rainheavy.pitch = particle_speed_temp;
            audio_rainwind.pitch = particle_speed_temp;
        }
        else
        {
            // With no rain the emitter stops, and each audible loop fades one step per tic. The
            // step also multiplies by loudness and distance each time, so the fade compounds when
            // those are below 1.
            var emi = par_rain.emission;
            emi.enabled = false;
            par_rain.Stop();
            // The wind loop stops once its own volume falls below 0.001.
            if (audio_rainwind.isPlaying && audio_rainwind.volume > 0.001f)
            {
                audio_rainwind.volume = Mathf.Lerp(audio_rainwind.volume, 0f, Time.deltaTime * rain_inout) * rain_audiosound * rain_audiodis;
                if (audio_rainwind.volume < 0.001f)
                {
                    audio_rainwind.Stop();
                }
            }
            // vol_timing is still 0 in this branch, so the light, medium and heavy loops each stop
            // on the first tic that finds them playing above 0.001, right after that one fade
            // step.
            if (audio_rainlight.isPlaying && audio_rainlight.volume > 0.001f)
            {
                audio_rainlight.volume = Mathf.Lerp(audio_rainlight.volume, 0f, Time.deltaTime * rain_inout) * rain_audiosound * rain_audiodis;
                if (vol_timing < 0.001f)
                {
                    audio_rainlight.Stop();
                }
            }
            if (audio_rainmedium.isPlaying && audio_rainmedium.volume > 0.001f)
            {
                audio_rainmedium.volume = Mathf.Lerp(audio_rainmedium.volume, 0f, Time.deltaTime * rain_inout) * rain_audiosound * rain_audiodis;
                if (vol_timing < 0.001f)
                {
                    audio_rainmedium.Stop();
                }
            }
            if (audio_rainheavy.isPlaying && audio_rainheavy.volume > 0.001f)
            {
                audio_rainheavy.volume = Mathf.Lerp(audio_rainheavy.volume, 0f, Time.deltaTime * rain_inout) * rain_audiosound * rain_audiodis;
                if (vol_timing < 0.001f)
                {
                    audio_rainheavy.Stop();
                }
            }
        }

        int act_temp = Master.Use.GetPI().inout;
        // Rain state 1 for both the current and the previous state means no rain, and the else
        // branch forces rain_inten to 0. Otherwise, while the two states differ, the values blend
        // over the current hour.
        if (Master.Use.GetEI().rainstate != 1 || Master.Use.GetEI().rainstatebefore != 1)
        {
            if (Master.Use.GetEI().rainstate != Master.Use.GetEI().rainstatebefore)
            {
                // The blend fraction is seconds into the current hour × 0.0003, reaching 1 after
                // about 3333 s (about 55.6 min); 1800 s in gives 0.54. Once it passes 1, the new
                // state's values are used directly.
                float tempor = (Master.Use.GetEI().time_day - Master.Use.GetEI().time_hour * 3600f) * 0.0003f;
                if (tempor <= 1f)
                {
                    rain_brightintenthis = Mathf.Lerp(Master.Use.GetEI().RainBrightInten(Master.Use.GetEI().rainstatebefore), Master.Use.GetEI().RainBrightInten(Master.Use.GetEI().rainstate), tempor);
                    rain_inten = Mathf.Lerp(Master.Use.GetEI().RainInten(Master.Use.GetEI().rainstatebefore), Master.Use.GetEI().RainInten(Master.Use.GetEI().rainstate), tempor);
                }
                else
                {
                    rain_brightintenthis = Master.Use.GetEI().RainBrightInten(Master.Use.GetEI().rainstate);
                    rain_inten = Master.Use.GetEI().RainInten(Master.Use.GetEI().rainstate);
                }
            }
            // Tiny leftovers snap to 0, so the particle and sound branch switches off on the next
            // tic.
            if (rain_inten < 0.001f)
            {
                rain_inten = 0f;               
            }
        }
        else
        {
            rain_brightintenthis = Master.Use.GetEI().RainBrightInten(Master.Use.GetEI().rainstate);
            rain_inten = 0f;
        }       
    }

    /// <summary>
    /// Builds inten_lightning up or down on each tic and starts a strike when it passes a threshold
    /// that depends on whether it is raining.
    /// </summary>
    void LightningTic()
    {
        bool lightning_action = false;
        int rainstate_temp = Master.Use.GetEI().rainstate * Master.Use.GetEI().rainstate;
        if (rain_inten > 0f)
        {
            // While it rains, the chance per tic is rainstate squared percent; with rainstate 3
            // that is 9%, adding rain_inten × 0.003 toward a threshold of 3 × 0.1 + 0.2 = 0.5.
            // Otherwise there is a 2 × 9 in 300 (6%) chance to drain, and below -0.2 the value
            // resets to 0.
            if (Random.Range(0, 100) < rainstate_temp)
            {
                inten_lightning += rain_inten * 0.003f;
                if (inten_lightning > Master.Use.GetEI().rainstate * 0.1f + 0.2f)
                {
                    lightning_action = true;
                }
            }
            else
            {
                if (Random.Range(0, 300) < rainstate_temp * 2)
                {
                    inten_lightning -= rain_inten * 0.002f;
                    if (inten_lightning < -0.2f) inten_lightning = 0f;
                }             
            }         
        }
        else
        {
            // Without rain, a next state above 3 gives a chance of next state in 350 per tic to
            // add toward a threshold of 1; both the additions and the drains scale by rain_inten.
            if (Master.Use.GetEI().RainStateNext() > 3)
            {
                int rainstate_next = Master.Use.GetEI().RainStateNext();
                if (Random.Range(0, 350) < rainstate_next)
                {
                    inten_lightning += rain_inten * 0.001f;
                    if (inten_lightning > 1f)
                    {
                        lightning_action = true;
                    }
                }
                else
                {
                    inten_lightning -= rain_inten * 0.0005f;
                    if (inten_lightning < -0.2f) inten_lightning = 0f;
                }
            }
            else
            {
                // Otherwise brightness drives it. brightstate above 4 adds bright_intenthis ×
                // 0.0001 per tic, and lower states subtract it with no floor; a strike comes above
                // 1.5.
                if (Master.Use.GetEI().brightstate > 4)
                {
                    inten_lightning += bright_intenthis * 0.0001f;
                }
                else
                {
                    inten_lightning -= bright_intenthis * 0.0001f;
                }
                if (inten_lightning > 1.5f)
                {
                    lightning_action = true;
                }
            }
        }   
        // Any running strike is stopped first, so only one Lightning_Co runs; passing 0 makes it
        // pick a random dis.
        if (lightning_action)
        {
            lightning_action = false;
            if (lightning_co != null)
            {
                StopCoroutine(lightning_co);
            }
            lightning_co = StartCoroutine("Lightning_Co", 0f);
        }
    }

    /// <summary>
    /// Forces a strike now and replaces any running one; a num_temp below 0.001 means Lightning_Co
    /// picks a random dis.
    /// </summary>
    void LightningInstan(float num_temp)
    {
        if (lightning_co != null)
        {
            StopCoroutine(lightning_co);
        }
        lightning_co = StartCoroutine("Lightning_Co", num_temp);
    }

    /// <summary>
    /// Plays one strike. It restarts the build-up, picks dis, triggers the flash through obj_uiboss
    /// in areas 1 and 9, waits, then plays the thunder with volume and pitch set by area.
    /// </summary>
    IEnumerator Lightning_Co(float num_temp)
    {
        // Subtracting a value between -0.2 and -0.1 adds 0.1 to 0.2, so the build-up restarts at
        // that plus up to rain_inten squared.
        inten_lightning = (Random.Range(0f, rain_inten * rain_inten) - Random.Range(-0.1f, -0.2f));
        float dis = 0f;
        if (num_temp < 0.001f)
        {
            // dis is drawn from 0.35 to 2 when the caller supplies none.
            dis = Random.Range(0.35f, 2f);
        }
        else
        {
            dis = num_temp;
        }
        float snd_timing = 0f;
        switch (Master.Use.GetPI().inout)
        {
            case 1:
                {
                    obj_uiboss.SendMessage("ActiveLightning", dis);
                    // A larger dis means a shorter wait and louder thunder. With dis 1 in area 1
                    // the wait is 0.6 s, the volume 0.5 and the pitch 0.7.
                    snd_timing = (2f - dis) * 0.6f;
                }
                break;
            case 2:
                {
                    snd_timing = (2f - dis) * 0.3f;
                }
                break;
            case 3:
                {
                    snd_timing = 0f;
                }
                break;
            case 9:
                {
                    obj_uiboss.SendMessage("ActiveLightning", dis);
					snd_timing = (2f - dis) * 0.6f;
                }
                break;
        }
		// The area is read again after the wait, so the thunder uses whichever area is current at
		// that moment.
		yield return new WaitForSeconds(snd_timing);
        float vol_timing = 0f, pit_timing = 0f;
        // Area 3, and any area other than 1, 2, 3 and 9, plays the thunder at volume 0 and pitch
        // 0.
        switch (Master.Use.GetPI().inout)
        {
            case 1:
                {
                    vol_timing = dis * 0.5f;
                    pit_timing = dis * 0.3f + 0.4f;
                }
                break;
            case 2:
                {
                    vol_timing = dis * 0.5f;
                    pit_timing = dis * 0.3f + 0.1f;
                }
                break;
            case 3:
                {
                    vol_timing = 0f;
                    pit_timing = 0f;
                }
                break;
            case 9:
                {
                    vol_timing = dis * 0.5f;
                    pit_timing = dis * 0.3f + 0.4f;
                }
                break;
        }
        audio_lightning.volume = vol_timing;
        audio_lightning.pitch = pit_timing;
        audio_lightning.Play();
    }

    /// <summary>
    /// Follows the same pattern as RainTic. It applies mist_inten to the mist emitter, then blends
    /// mist_inten and mist_brightintenthis over the hour while the state changes; state 1 for both
    /// states means no mist.
    /// </summary>
    void MistTic()
    {
        if (mist_inten != 0f)
        {
            var emi = par_mist.emission;
            emi.enabled = true;
            par_mist.GetComponent<Renderer>().enabled = true;
            if (!par_mist.isPlaying) par_mist.Play();

            var rr = emi.rateOverTime;
            rr.mode = ParticleSystemCurveMode.Constant;
            rr.constantMin = par_mist.main.maxParticles * mist_inten;
            rr.constantMax = rr.constantMin;
            emi.rateOverTime = rr;
            var shape = par_mist.shape;
            // Denser mist draws the emitter radius in to 12 - 5 × mist_inten, so 0.4 gives 10 and
            // 1 gives 7.
            shape.radius = 12 - mist_inten * 5f;
        }
        else
        {
            var emi = par_mist.emission;
            emi.enabled = false;
            par_mist.Stop();
        }
        
        int act_temp = Master.Use.GetPI().inout;
        if (Master.Use.GetEI().miststate != 1 || Master.Use.GetEI().miststatebefore != 1)
        {
            if (Master.Use.GetEI().miststate != Master.Use.GetEI().miststatebefore)
            {
                float tempor = (Master.Use.GetEI().time_day - Master.Use.GetEI().time_hour * 3600f) * 0.0003f;
                if (tempor <= 1f)
                {
                    mist_brightintenthis = Mathf.Lerp(Master.Use.GetEI().MistBrightInten(Master.Use.GetEI().miststatebefore), Master.Use.GetEI().MistBrightInten(Master.Use.GetEI().miststate), tempor);
                    mist_inten = Mathf.Lerp(Master.Use.GetEI().MistInten(Master.Use.GetEI().miststatebefore), Master.Use.GetEI().MistInten(Master.Use.GetEI().miststate), tempor);
                }
                else
                {
                    mist_brightintenthis = Master.Use.GetEI().MistBrightInten(Master.Use.GetEI().miststate);
                    mist_inten = Master.Use.GetEI().MistInten(Master.Use.GetEI().miststate);
                }      
            }
            // The snap-to-zero limit here is 0.01, ten times the rain limit.
            if (mist_inten < 0.01f)
            {
                mist_inten = 0f;
            }
        }
        else
        {
            mist_brightintenthis = Master.Use.GetEI().MistBrightInten(Master.Use.GetEI().miststate);
            mist_inten = 0f;
        }        
    }

    /// <summary>
    /// In area 1 by day, turns the sun on and rotates, scales and tints it by the clock. In area 1
    /// at night, only the ambient colours change. Other areas get fixed ambient colours with the
    /// sun off. color_day needs at least 5 entries and color_ambient at least 6.
    /// </summary>
    void LightTic()
    {
        if (Master.Use.GetPI().inout == 1)
        {
            //Sun
            if (Master.Use.GetEI().num_daynight == 1)
            {
                if (!light_sun.enabled) light_sun.enabled = true;
                //Location
                float pos_spin = 180f * ((Master.Use.GetEI().time_day - 14400f) / 57600f);
                tr_sun.localEulerAngles = new Vector3(pos_spin, -30f, 0f);
                //strenth
                inten_sun = 0f;
                // Intensity ramps up over the first 20° and down over the last 20°, about 1.8 h
                // each, and is clamped to full between them. At 05:00 the angle is 11.25°, which
                // gives 0.5625.
                if (pos_spin <= 90f)
                {
                    inten_sun = Mathf.Abs(pos_spin) / 20f;
                }
                else
                {
                    inten_sun = Mathf.Abs(180f - pos_spin) / 20f;
                }

                if (inten_sun > 1f)
                {
                    inten_sun = 1f;
                }
                else if (inten_sun < 0f)
                {
                    inten_sun = 0f;
                }

                // Uses the same hour-based blend fraction as RainTic. bright_intenthis changes
                // here only during a brightness state change; otherwise it keeps the value from
                // SetEnviron or from the last blend.
                float temporer = (Master.Use.GetEI().time_day - Master.Use.GetEI().time_hour * 3600f) * 0.0003f;
                if (Master.Use.GetEI().brightstate != Master.Use.GetEI().brightstatebefore)
                {
                    if (temporer <= 1f)
                    {
                        bright_intenthis = Mathf.Lerp(Master.Use.GetEI().BrightInten(Master.Use.GetEI().brightstatebefore), Master.Use.GetEI().BrightInten(Master.Use.GetEI().brightstate), temporer);
                    }
                    else
                    {
                        bright_intenthis = Master.Use.GetEI().BrightInten(Master.Use.GetEI().brightstate);
                    }
                }

                // The final intensity is the time-of-day ramp times the brightness, rain and mist
                // factors, all from this tic.
                inten_sun = inten_sun * bright_intenthis * rain_brightintenthis * mist_brightintenthis;
                //color
                switch ((int)Master.Use.GetEI().time_hour)
                {
                    // Hours 4 and 5 blend color_day 0 to 1, then 1 to 2. Hours 18 and 19 blend 2
                    // to 3, then 3 to 4. Each blend reaches its end colour about 55.6 min into the
                    // hour, and every other hour uses entry 2.
                    case 4:
                        {
                            if (temporer >= 1f)
                            {
                                color_sun = color_day[1];
                            }
                            else
                            {
                                color_sun = Color.Lerp(color_day[0], color_day[1], temporer);
                            }
                        }
                        break;
                    case 5:
                        {
                            if (temporer >= 1f)
                            {
                                color_sun = color_day[2];
                            }
                            else
                            {
                                color_sun = Color.Lerp(color_day[1], color_day[2], temporer);
                            }
                        }
                        break;
                    case 18:
                        {
                            if (temporer >= 1f)
                            {
                                color_sun = color_day[3];
                            }
                            else
                            {
                                color_sun = Color.Lerp(color_day[2], color_day[3], temporer);
                            }
                        }
                        break;
                    case 19:
                        {
                            if (temporer >= 1f)
                            {
                                color_sun = color_day[4];
                            }
                            else
                            {
                                color_sun = Color.Lerp(color_day[3], color_day[4], temporer);
                            }
                        }
                        break;
                    default:
                        color_sun = color_day[2];
                        break;
                }              

                light_sun.intensity = inten_sun;

                // The colour is written only when it changes. The ambient colours then use entries
                // 0, 2 and 4 at 80% to 100%, following sun intensity, and the return skips the
                // night code.
                if (light_sun.color != color_sun) light_sun.color = color_sun;

                //Ambient light
                RenderSettings.ambientSkyColor = color_ambient[0] * (0.8f + 0.2f * inten_sun);
                RenderSettings.ambientEquatorColor = color_ambient[2] * (0.8f + 0.2f * inten_sun);
                RenderSettings.ambientGroundColor = color_ambient[4] * (0.8f + 0.2f * inten_sun);
                return;
            }
            if (light_sun.enabled) light_sun.enabled = false;

            //Main time(night)
            float tempore = (Master.Use.GetEI().time_day - Master.Use.GetEI().time_hour * 3600f) * 0.0003f;
            Color color_ambi = new Color();
            Color color_equa = new Color();
            Color color_grou = new Color();
            // At night in area 1, hour 3 blends the ambient from entries 1, 3 and 5 toward 0, 2
            // and 4 over the hour. Hour 20 blends the other way, and other hours hold 1, 3 and 5.
            // All are at 80%.
            switch ((int)Master.Use.GetEI().time_hour)
            {
                case 3:
                    {
                        tempore = (Master.Use.GetEI().time_day - Master.Use.GetEI().time_hour * 3600f) * 0.0003f;
                        // Mathf.Lerp clamps its fraction, so inten_ambient runs from 1 at the
                        // start of hour 3 down to 0. The colour Lerps, which take entry 0 at 0 and
                        // entry 1 at 1, therefore move toward entry 0.
                        inten_ambient = 1f - Mathf.Lerp(0f, 1f, tempore);
                        color_ambi = Color.Lerp(color_ambient[0], color_ambient[1], inten_ambient);
                        color_equa = Color.Lerp(color_ambient[2], color_ambient[3], inten_ambient);
                        color_grou = Color.Lerp(color_ambient[4], color_ambient[5], inten_ambient);
                        RenderSettings.ambientSkyColor = color_ambi * 0.8f;
                        RenderSettings.ambientEquatorColor = color_equa * 0.8f;
                        RenderSettings.ambientGroundColor = color_grou * 0.8f;
                    }
                    break;
                case 20:
                    {
                        tempore = (Master.Use.GetEI().time_day - Master.Use.GetEI().time_hour * 3600f) * 0.0003f;
                        // Here inten_ambient equals the clamped fraction and rises from 0 (entries
                        // 0, 2 and 4) to 1 (entries 1, 3 and 5).
                        inten_ambient = 1f - Mathf.Lerp(1f, 0f, tempore);
                        color_ambi = Color.Lerp(color_ambient[0], color_ambient[1], inten_ambient);
                        color_equa = Color.Lerp(color_ambient[2], color_ambient[3], inten_ambient);
                        color_grou = Color.Lerp(color_ambient[4], color_ambient[5], inten_ambient);
                        RenderSettings.ambientSkyColor = color_ambi * 0.8f;
                        RenderSettings.ambientEquatorColor = color_equa * 0.8f;
                        RenderSettings.ambientGroundColor = color_grou * 0.8f;
                    }
                    break;
                default:
                    {
                        color_ambi = color_ambient[1] * 0.8f;
                        color_equa = color_ambient[3] * 0.8f;
                        color_grou = color_ambient[5] * 0.8f;
                        RenderSettings.ambientSkyColor = color_ambi;
                        RenderSettings.ambientEquatorColor = color_equa;
                        RenderSettings.ambientGroundColor = color_grou;
                    }
                    break;
            }           
        }
        else
        {
            //LightMode
            if (light_sun.enabled) light_sun.enabled = false;
            // Areas other than 1 use entries 1, 3 and 5 at full strength, without the 0.8 factor.
            RenderSettings.ambientSkyColor = color_ambient[1];
            RenderSettings.ambientEquatorColor = color_ambient[3];
            RenderSettings.ambientGroundColor = color_ambient[5];
        }
    }
    #endregion

    #region Sound : Music, Sound

    /// <summary>
    /// Starts or changes background music. obj[0] names the track group, and obj[1] must be a boxed
    /// int even when it is unused. Each started track begins at volume 0 and sets music_state and a
    /// timing value. Unknown group names do nothing.
    /// </summary>
    void ActiveMusic(object[] obj)
    {


        string inst_temp = (string)obj[0];
        int cnt_temp = (int)obj[1];
        switch (inst_temp)
        {
            // Main and Main_Sub start whatever music_state is, and without stopping the track
            // already named in nomal_musicname.
            case "Main":
                {
                    music_state = 1;
                    
                    nomal_musicname = "Main";
                    BGM[nomal_musicname].Play();
                    BGM[nomal_musicname].volume = 0f;
                    nomal_timing = 90f;
                }
                break;
            case "Main_Sub":
                {
                    music_state = 1;
                    nomal_musicname = "Main_Sub";
                    BGM[nomal_musicname].Play();
                    BGM[nomal_musicname].volume = 0f;
                    nomal_timing = 90f;
                }
                break;
            case "Base":
                {
                    // Base, Building and Field start only from music_state 0. The int form of
                    // Random.Range excludes its upper bound, so Base and Building pick _0 to _2,
                    // and Field picks _0 to _3.
                    if (music_state == 0)
                    {
                        music_state = 1;
                        nomal_musicname = "Base_" + Random.Range(0, 3).ToString();
                        BGM[nomal_musicname].Play();
                        BGM[nomal_musicname].volume = 0f;
                        nomal_timing = 60f;
                    }
                }
                break;
            case "Building":
                {
                    if (music_state == 0)
                    {
                        music_state = 3;
                        building_musingname = "Building_" + Random.Range(0, 3).ToString();
                        BGM[building_musingname].Play();
                        BGM[building_musingname].volume = 0f;
                        building_timing = 45f;
                    }
                }
                break;
            case "Field":
                {
                    if (music_state == 0)
                    {
                        music_state = 1;
                        nomal_musicname = "Field_" + Random.Range(0, 4).ToString();
                        BGM[nomal_musicname].Play();
                        BGM[nomal_musicname].volume = 0f;
                        nomal_timing = 45f;
                    }
                }
                break;
            case "Event":
                {
                    music_state = 1;
                    // Event stops the current normal track first, unless its name is empty, then
                    // plays Event_ followed by the count.
                    if (nomal_musicname != string.Empty) BGM[nomal_musicname].Stop();
                    nomal_musicname = "Event_" + cnt_temp.ToString();
                    BGM[nomal_musicname].Play();
                    BGM[nomal_musicname].volume = 0f;
                    // Counts 0 to 5 set their own timing; any other count keeps the previous
                    // nomal_timing.
                    switch (cnt_temp)
                    {
                        case 0:
                            nomal_timing = 50f;
                            break;
                        case 1:
                            nomal_timing = 70f;
                            break;
                        case 2:
                            nomal_timing = 60f;
                            break;
                        case 3:
                            nomal_timing = 60f;
                            break;
                        case 4:
                            nomal_timing = 80f;
                            break;
                        case 5:
                            nomal_timing = 45f;
                            break;
                    }
                }
                break;
            case "Battle":
                {
                    // For counts other than 4, a battle track that is already playing is kept and
                    // only its 12 s timer is refreshed; otherwise one of Battle_0 to Battle_3
                    // starts.
                    if (cnt_temp != 4)
                    {
                        if (music_state != 2)
                        {
                            music_state = 2;
                            battle_musicname = "Battle_" + Random.Range(0, 4).ToString();
                            BGM[battle_musicname].Play();
                            BGM[battle_musicname].volume = 0f;
                            battle_timing = 12f;
                        }
                        else
                        {
                            battle_timing = 12f;
                        }
                    }
                    else
                    {
                        // Count 4 always restarts Battle_4 from the beginning with a 600 s timer,
                        // even while another battle track is playing.
                        music_state = 2;
                        battle_musicname = "Battle_4";
                        BGM[battle_musicname].time = 0f;
                        BGM[battle_musicname].Play();
                        BGM[battle_musicname].volume = 0f;
                        battle_timing = 600f;
                    }
                }
                break;
            case "MusicOff":
                {
                    // MusicOff starts or stops nothing here; it only sets state 4 with a 1 s
                    // timer.
                    music_state = 4;
                    off_timing = 1f;
                }
                break;
        }
    }

    /// <summary>
    /// Typed wrapper that boxes the arguments into the array form above.
    /// </summary>
    void ActiveMusic(string inst_temp, int cnt_temp)
    {
        ActiveMusic(new object[] { inst_temp, cnt_temp });
    }

    /// <summary>
    /// obj holds the sound name, the target Transform, the follow flag and a fourth flag that
    /// csAudio does not read. A pooled "Audio/..." object of that name is taken from the bank; its
    /// csAudio plays the clip and hands the object back when it ends. The sound switch mutes it as
    /// SetSoundOnOff mutes the weather sounds.
    /// </summary>
    void ActiveAudio(object[] obj)
    {
        GameObject obj_audio = csBank.BankInOut((string)obj[0], 2);
        // Mute is set only once, at spawn, so SetSoundOnOff does not reach pooled sounds that are
        // already playing.
        obj_audio.GetComponent<AudioSource>().mute = Master.Use.GetBI().soundonoff == 0;
        obj_audio.SetActive(true);
        obj_audio.SendMessage("SetAudioName", obj);
    }

    /// <summary>
    /// Typed wrapper that builds the four-element array in the order ActiveAudio reads it.
    /// </summary>
    void ActiveAudio(string name_sound, Transform tr_target, bool ok_move, bool ok_temp)
    {
        ActiveAudio(new object[] { name_sound, tr_target, ok_move, ok_temp });
    }

    /// <summary>
    /// Each call starts a separate trail coroutine.
    /// </summary>
    void ActiveBullet(object[] obj)
    {
        StartCoroutine("ActiveBullet_Co", obj);
    }

    /// <summary>
    /// obj holds the shooter's position, the muzzle position and the hit point. A pooled
    /// BulletTrail_0 flies from the muzzle to the hit point in 0.1 s and goes back to the bank
    /// 0.2 s later, so its trail can fade.
    /// </summary>
    IEnumerator ActiveBullet_Co(object[] obj)
    {
        Vector3 vec_start = (Vector3)obj[1];
        Vector3 vec_end = (Vector3)obj[2];
        GameObject obj_trail = csBank.BankInOut("BulletTrail_0", 2);
        // The position is set before activation, so the pooled object appears at the muzzle rather
        // than where it was last left.
        obj_trail.transform.position = vec_start;
        obj_trail.SetActive(true);
        float time_fly = 0f;
        while (time_fly < 1f)
        {
            // At 10 per second the flight takes about 0.1 s. Lerp clamps, so the last step lands
            // exactly on vec_end even when time_fly overshoots 1.
            time_fly += Time.deltaTime * 10f;
            obj_trail.transform.position = Vector3.Lerp(vec_start, vec_end, time_fly);
            yield return null;
        }
        yield return new WaitForSeconds(0.2f);
        csBank.BankInOut("BulletTrail_0", 1, obj_trail);
    }

    /// <summary>
    /// Applies the sound option to the three rain loops, the wind loop and the thunder source;
    /// pooled one-shots get their mute in ActiveAudio instead.
    /// </summary>
    void SetSoundOnOff()
    {
        if (Master.Use.GetBI().soundonoff == 0)
        {
            audio_rainlight.mute = true;
            audio_rainmedium.mute = true;
            audio_rainheavy.mute = true;
            audio_rainwind.mute = true;
            audio_lightning.mute = true;
        }
        else
        {
            audio_rainlight.mute = false;
            audio_rainmedium.mute = false;
            audio_rainheavy.mute = false;
            audio_rainwind.mute = false;
            audio_lightning.mute = false;
        }
    }

    /// <summary>
    /// Applies the music option to every track listed in MusicList; each listed name must be a key
    /// of BGM.
    /// </summary>
    void SetMusicOnOff()
    {
        if (Master.Use.GetBI().music == 0)
        {          
            for (int h = 0; h < Master.BaseData.MusicList.Count; h++)
            {
                BGM[Master.BaseData.MusicList[h].name].mute = true;
            }
        }
        else
        {
            for (int i = 0; i < Master.BaseData.MusicList.Count; i++)
            {
                BGM[Master.BaseData.MusicList[i].name].mute = false;
            }
        }
    }

    #endregion

}
