/*
 * Runs a temporary virus cloud that works like csVirus but expires. Active resets state, picks a
 * 15 to 20 second lifetime and runs CheckVirus. CheckVirus enables the cloud outright when
 * ok_inout is false, and otherwise only when num_daynight is 1 and blended rain is at most 0.1.
 * While the cloud is on, Update sends "VirusBuff" each second to tagged layer-11 characters within
 * 2 units. Update also re-checks every 5 seconds when the player is within 40 units and counts the
 * lifetime down until the object is passed to csBank.BankMapInOut.
 */
using System.Collections.Generic;
using UnityEngine;

public class csZombieRangeVirus : MonoBehaviour
{    
    GameObject obj_this;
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
    float deactive_timing = 0;

    void Awake()
    {
        obj_this = gameObject;
        tr_this = transform;
        emit_virus = tr_this.Find("VirusEff").GetComponent<ParticleSystem>();
        list_hitall.Add("PLAYER");
        list_hitall.Add("OUTLAW");
        list_hitall.Add("NORMAL");
        list_hitall.Add("SOLDIER");
        list_hitall.Add("TRADER");
    }

    void Reset()
    {
        vec_this = tr_this.position;
        ok_activereal = false;
        ok_active = false;
        emit_virus.Stop();
        timing_player = 0;
        dis_player = 0;
        buff_timing = 0;
        buff_timingstep = 1;
        // For example, with 17 seconds, emission stops at 9 seconds, buffs stop at 13, and the
        // object is passed to csBank at 17.
        deactive_timing = Random.Range(15f, 20f);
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
            // A difference of 1800 gives t = 0.54; Lerp clamps t at 1.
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
        ok_active = false;
        emit_virus.Stop();
    }

    void OnVirus()
    {
        ok_active = true;
        emit_virus.Play();
        // Restarts the one-second buff interval on each re-check that lands here.
        buff_timing = 0;
        buff_timingstep = 1;
    }

    void Update()
    {
        if (ok_activereal == true)
        {
            timing_player += Time.deltaTime;
            if (timing_player > 5)
            {
                timing_player = 0;
                // A null player transform leaves the current state as it is.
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
                    // Only layer 11 is searched; list_hitall decides which of those objects get
                    // the message.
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
            deactive_timing -= Time.deltaTime;
            // These thresholds are checked every frame, so a re-check that restarts emission or
            // buffs inside these windows is undone on the next frame.
            if(deactive_timing <= 8)
            {
                if(emit_virus.isPlaying == true)
                {
                    // Stop ends new emission while live particles finish.
                    emit_virus.Stop();
                }
                if(deactive_timing <= 4)
                {
                    if (ok_active == true)
                    {
                        ok_active = false;
                    }
                    if (deactive_timing <= 0)
                    {
                        ReturnBank();
                    }
                }
            }
        }
    }

    void ReturnBank()
    {
        // Passes the object together with its own name to csBank.BankMapInOut, unlike the fixed
        // keys used by the other projectiles.
        csBank.BankMapInOut(obj_this.name, 1, obj_this);
    }
}
