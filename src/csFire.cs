/*
 * Drives a fire light and its particle effect. Active(bool) resets state and runs CheckFlash. When
 * ok_inout is true, CheckFlash lights the fire (OnFlash) or puts it out (OffFlash) based on rain;
 * when ok_inout is false, it lights the fire regardless. Update moves through three phases: a
 * ramp-up (ok_fire set, ok_active clear), a flicker while burning (both set) that also sends
 * "FireBuff" to a nearby object named "Player", and a fade-out (ok_active set, ok_fire clear) that
 * ends in Reset. CheckFlash reruns every 5 s of scaled time.
 */
using UnityEngine;

public class csFire : MonoBehaviour
{
    ParticleSystem emit_fire;
    Transform tr_this;
    Light light_this;
    public bool ok_inout;
    public bool ok_active;
    /// <summary>
    /// Master switch for Update. Reset clears it, so code that calls Reset and wants the fire to
    /// keep running sets it back to true afterwards.
    /// </summary>
    public bool ok_activereal;
    float check_timing;
    float light_time, light_timing, light_inten = 1f, light_intenbefore = 1f;
    bool ok_fire;
    float fire_timing;
    float buff_timing, buff_timingstep;
    int num_quality;
    float light_setttingtimer;

    private void Awake()
    {
        tr_this = transform;
        light_this = GetComponent<Light>();
        emit_fire = tr_this.Find("FireEff").GetComponent<ParticleSystem>();
    }

    private void Reset()
    {
        ok_activereal = false;
        ok_fire = false;
        ok_active = false;
        light_this.enabled = false;
        emit_fire.Stop();
        light_this.intensity = 0f;
        light_time = 0f;
        light_timing = 0f;
        light_inten = 1f;
        light_intenbefore = 1f;
        check_timing = 5f;
        fire_timing = 0f;
        buff_timing = 0f;
        buff_timingstep = 1f;
        num_quality = Master.Use.GetBI().quality;
        SetLightQuality();
        light_setttingtimer = 0f;
    }

    void SetLightQuality()
    {
        light_this.shadows = LightShadows.Soft;
    }

    void Active(bool ok_temp)
    {
        ok_inout = ok_temp;

        Reset();
        CheckFlash();

        ok_activereal = true;
    }

    void CheckFlash()
    {
        if(ok_inout)
        {
            // Weight for blending the previous and current rain intensity: the remainder of
            // time_day after removing time_hour*3600, times 0.0003. A remainder of 1800 gives
            // 0.54; from about 3334 upward, Mathf.Lerp clamps the weight to 1.
            float tempvariableB = ((Master.Use.GetEI().time_day - (Master.Use.GetEI().time_hour * 3600)) * 0.0003f);
            float rainstate = Mathf.Lerp(Master.Use.GetEI().RainInten(Master.Use.GetEI().rainstatebefore), Master.Use.GetEI().RainInten(Master.Use.GetEI().rainstate), tempvariableB);

            // Acts only in the two steady states. A burning fire (both flags set) goes out when
            // blended rain exceeds 0.1, and an idle fire (both clear) lights when rain is 0.1 or
            // less. During ramp-up or fade-out nothing changes.
            if (ok_active)
            {
                if (ok_fire)
                {
                    if(rainstate > 0.1f)
                    {
                        OffFlash();
                    }
                }
            }
            else
            {
                if (!ok_fire)
                {
                    if (rainstate <= 0.1f)
                    {
                        OnFlash();
                    }
                }
            }
        }
        else
        {
            if (!ok_fire)
            {
                OnFlash();
            }
        }
    }

    void OffFlash()
    {
        emit_fire.Stop();
        ok_fire = false;
        fire_timing = 0f;
        // Keeps the current intensity so the fade in Update starts where the flicker left off;
        // ok_active stays set, which sends Update into the fade branch.
        light_intenbefore = light_this.intensity;
    }

    void OnFlash()
    {
        light_this.enabled = true;
        emit_fire.Clear();
        emit_fire.Play();
        light_inten = 3f;
        light_intenbefore = Random.Range(2.5f, 3.5f);
        light_this.intensity = 0f;
        light_time = 0f;
        light_timing = Random.Range(0.25f, 0.5f);
        ok_fire = true;
        buff_timing = 0f;
        buff_timingstep = 1f;
    }

    void Update()
    {
        if (ok_activereal)
        {
            //품질체크 텀
            light_setttingtimer += Time.unscaledDeltaTime;
            // Quality is polled every 0.1 s of unscaled time, so the poll keeps running when the
            // time scale is zero.
            if (light_setttingtimer > 0.1f)
            {
                light_setttingtimer = 0f;
                if (num_quality != Master.Use.GetBI().quality)
                {
                    num_quality = Master.Use.GetBI().quality;
                    SetLightQuality();
                }
            }
            //화염상태 Check Timer
            check_timing -= Time.deltaTime;
            if (check_timing < 0f)
            {
                check_timing = 5f;
                CheckFlash();
            }

            if (ok_active)
            {
                light_time += Time.deltaTime;
                // Each flicker segment lasts 0.25–0.5 s and blends from the last target to a new
                // one drawn from 2.5–3.5; for example, going from 3 to 3.2 over 0.4 s gives 3.1 at
                // 0.2 s.
                if (light_time >= light_timing)
                {
                    light_time = 0f;
                    light_timing = Random.Range(0.25f, 0.5f);
                    light_inten = light_intenbefore;
                    light_intenbefore = Random.Range(2.5f, 3.5f);
                }
                light_this.intensity = Mathf.Lerp(light_inten, light_intenbefore, light_time / light_timing);

                if(ok_fire)
                {
                    buff_timing += Time.deltaTime;
                    if (buff_timing >= buff_timingstep)
                    {
                        buff_timing = 0f;
                        bool tf_temp = false;
                        // Layer mask 2048 limits the 6-unit sphere to those layers. Only the first
                        // collider whose object is named "Player" gets "FireBuff", and after a hit
                        // the next check waits 5 s instead of 1 s.
                        Collider[] hitcol_temp = Physics.OverlapSphere(tr_this.position, 6f, 2048);
                        for (int i = 0; i < hitcol_temp.Length; i++)
                        {
                            switch (hitcol_temp[i].gameObject.name)
                            {
                                case "Player":
                                    tf_temp = true;
                                    hitcol_temp[i].gameObject.SendMessage("FireBuff");
                                    break;
                            }
                            if (tf_temp)
                            {
                                break;
                            }
                        }

                        if (tf_temp)
                        {
                            buff_timingstep = 5f;
                        }
                        else
                        {
                            buff_timingstep = 1f;
                        }
                    }
                }
                else
                {
                    // Fade-out: fire_timing grows by 0.3 per second, so the light reaches zero
                    // after about 3.3 s. Reset then turns the fire off, and ok_activereal is set
                    // again so later rain checks can relight it.
                    fire_timing += Time.deltaTime * 0.3f;
                    light_this.intensity = Mathf.Lerp(light_intenbefore, 0f, fire_timing);

                    if (fire_timing > 1f)
                    {
                        Reset();
                        ok_activereal = true;
                    }
                }
            }
            else
            {
                if(ok_fire)
                {
                    // Ramp-up after OnFlash: after about 3.3 s ok_active is set and the flicker
                    // phase starts. The lerp uses fire_timing*0.3, so with light_inten 3 the
                    // intensity has reached about 0.9 when the flicker takes over.
                    fire_timing += Time.deltaTime * 0.3f;
                    light_this.intensity = Mathf.Lerp(0f, light_inten, fire_timing * 0.3f);

                    if (fire_timing > 1f)
                    {
                        fire_timing = 0f;
                        ok_active = true;
                    }
                }
            }
        }
    }
}
