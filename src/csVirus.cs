/*
 * Runs a stationary virus cloud. Once Active is called, it plays a particle effect and, each
 * second while on, sends "VirusBuff" to tagged characters within 2 units. Active resets state,
 * records the position and runs CheckVirus. CheckVirus turns the cloud on unconditionally when
 * ok_inout is false; otherwise it turns it on only when num_daynight is 1 and blended rain is at
 * most 0.1. Update repeats that check every 5 seconds while the player is within 40 units and
 * turns the cloud off beyond that range. Nothing in Update runs until Active has set
 * ok_activereal.
 */
using System.Collections.Generic;
using UnityEngine;

public class csVirus : MonoBehaviour
{    
    ParticleSystem emit_virus;
    List<string> list_hitall = new List<string>();
    Transform tr_this;
    Vector3 vec_this;
    bool ok_activereal = false;
    bool ok_active = false;
    float timing_player = 0;
    float dis_player = 0;
    float buff_timing = 0;
    float buff_timingstep = 1;
    bool ok_inout = false;
    int num_daynight = 0;

    void Awake()
    {
        tr_this = transform;
        emit_virus = tr_this.Find("VirusEff").GetComponent<ParticleSystem>();
        // When VirusEff has no ParticleSystem, list_hitall stays empty, and Reset, OnVirus,
        // OffVirus and Update exit at their null checks.
        if (emit_virus == null) { return; }

        ParticleSystem.MainModule mainModule = emit_virus.main;
        mainModule.startColor = new Color(0f, 0.5f, 0f, 1);
        mainModule.prewarm = false;
        
        ParticleSystem.ColorOverLifetimeModule coloroverlifetimeModule = emit_virus.colorOverLifetime;
        ParticleSystem.MinMaxGradient gradient1 = coloroverlifetimeModule.color;
        GradientColorKey[] col1 = new GradientColorKey[2] { new GradientColorKey(Color.white, 0), new GradientColorKey(Color.white, 1) };
        gradient1.gradient.colorKeys = col1;
        // MinMaxGradient is a struct, so the edited copy must be written back to the module.
        coloroverlifetimeModule.color = gradient1;

        list_hitall.Add("PLAYER");
        list_hitall.Add("OUTLAW");
        list_hitall.Add("NORMAL");
        list_hitall.Add("SOLDIER");
        list_hitall.Add("TRADER");

    }

    void Reset()
    {
        if (emit_virus == null) { return; }
        // Distance checks use this recorded position, not any later movement of the object.
        vec_this = tr_this.position;
        ok_activereal = false;
        ok_active = false;
        emit_virus.Stop();
        timing_player = 0;
        dis_player = 0;
        buff_timing = 0;
        buff_timingstep = 1;
    }

    void Active(bool ok_temp)
    {
        ok_inout = ok_temp;
        Reset();
        ok_activereal = true;
        CheckVirus();
    }

    void CheckVirus()
    {
        if (ok_inout == true)
        {
            float num_tt = Master.Use.GetEI().time_day - Master.Use.GetEI().time_hour * 3600;
            // For example, a difference of 1800 gives t = 0.54; Lerp clamps t at 1, which is
            // reached near 3334.
            num_tt *= 0.0003f;
            float num_r = Mathf.Lerp(Master.Use.GetEI().RainInten(Master.Use.GetEI().rainstatebefore), Master.Use.GetEI().RainInten(Master.Use.GetEI().rainstate), num_tt);

            num_daynight = Master.Use.GetEI().num_daynight;
            if (num_daynight == 1)
            {
                if (num_r <= 0.1f)
                {
                    OnVirus();
                }
                else
                {
                    OffVirus();
                }
            }
            else
            {
                OffVirus();
            }
        }
        else
        {
            //Out
            OnVirus();
        }
    }

    void OffVirus()
    {
        if (emit_virus == null) { return; }
        ok_active = false;
        emit_virus.Stop();
    }

    void OnVirus()
    {
        if (emit_virus == null) { return; }
        ok_active = true;
        emit_virus.Play();
        // Each re-check that lands here restarts the one-second buff interval.
        buff_timing = 0;
        buff_timingstep = 1;
    }

    void Update()
    {
        if (emit_virus == null) { return; }
        if (ok_activereal == true)
        {
            timing_player += Time.deltaTime;
            if (timing_player > 5)
            {
                timing_player = 0;
                // With no player transform, the on/off state is left unchanged until a later
                // check.
                if (csManager.tr_player != null)
                {
                    dis_player = Vector3.Distance(csManager.tr_player.position, vec_this);
                    if (dis_player < 40)
                    {
                        CheckVirus();
                    }
                    else
                    {
                        OffVirus();
                    }
                }
            }
            if (ok_active == true)
            {
                buff_timing += Time.deltaTime;
                if (buff_timing >= buff_timingstep)
                {
                    buff_timing = 0;  
                    // Only layer 11 is searched; the tag list filters which of those objects
                    // receive the message.
                    Collider[] col_all = Physics.OverlapSphere(tr_this.position, 2f, 1 << 11);
                    for (int i = 0; i < col_all.Length; i++)
                    {
                        if (list_hitall.Contains(col_all[i].gameObject.tag) == true)
                        {
                            //WARNING : SENDMESSAGE
                            col_all[i].gameObject.SendMessage("VirusBuff");
                        }
                    }
                }
            }
        }
    }
}
