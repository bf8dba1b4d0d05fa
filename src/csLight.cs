/*
 * Controls a light whose behaviour depends on its Obj kind. Active(bool) resets the component.
 * With ok_inout false it lights at once; with ok_inout true, CheckFlash uses num_daynight to
 * decide whether to switch on after a random delay, and Event_1 checks GetEID().num_daynight
 * instead. Update polls quality and re-runs the day/night check every 20 s for non-event kinds.
 * Once ok_active is set, Update animates the light per kind: smooth flicker, periodic Blank_Co
 * glitches, blinking, or 0.1 s polling of GJI keys for event kinds. Reset turns the light off but
 * leaves Update running.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class csLight : MonoBehaviour
{
    public enum Obj
    {
        Candle = 1, Lamp, Fire, StreetLamp, SignalLamp, Vehicle, Event_0, Event_1, Event_2_1, Event_2_2, Event_3, Event_4,
    }
    public Obj obj = Obj.Candle;
    bool ok_inout;
    bool ok_activereal;
    Transform tr_this;
    Light light_this;
    bool ok_active;
    /// <summary>
    /// Set by CheckFlash once the light has decided to turn on. While it is set, the periodic check
    /// skips CheckFlash, so the light stays on until a Reset.
    /// </summary>
    bool ok_activeon;
    /// <summary>
    /// While set, light_activetime counts down, and its expiry applies the decision: OnFlash if
    /// ok_activeon is set, otherwise Reset.
    /// </summary>
    bool ok_activetimer;
    float light_activetime;
    /// <summary>
    /// Read from Master.Use.GetEI(), or GetEID() for Event_1. Values 0 and 1 lead to a delayed
    /// decision in CheckFlash; any other value resets the light.
    /// </summary>
    int num_daynight;
    float light_activechecktime;
    float light_timing, light_time, light_inten = 1f, light_intenbefore = 1f;
    int num_color;
    int num_quality;
    float light_setttingtimer;
    AudioSource audio_loop;

    /// <summary>
    /// Packs several values into one object array because SendMessage passes a single argument;
    /// used for the "ActiveAudio" calls.
    /// </summary>
    object message(params object[] args)
    {
        return args;
    }

    private void Awake()
    {
        tr_this = transform;
    }

    private void Reset()
    {
        ok_activereal = false;

        // The Light is fetched here rather than in Awake, so Reset has to run before anything else
        // touches light_this.
        if (light_this == null)
        {
            light_this = GetComponent<Light>();
        }

        light_this.enabled = false;
        ok_active = false;
        ok_activeon = false;
        ok_activetimer = false;
        light_activetime = 0f;
        // The first periodic day/night check comes 30 s after a reset; later ones come every 20 s.
        light_activechecktime = 30f;
        num_daynight = Master.Use.GetEI().num_daynight;

        light_timing = 0f;
        light_time = 0f;
        light_inten = 1f;
        light_intenbefore = 1f;

        num_color = 0;
        num_quality = Master.Use.GetBI().quality;
        SetLightQuality();
        light_setttingtimer = 0f;
        // Setting this again leaves Update running, so a light switched off by Reset can be turned
        // back on by a later check.
        ok_activereal = true;
    }

    void SetLightQuality()
    {
        light_this.shadows = LightShadows.Soft;
    }

    void Active(bool ok_temp)
    {
        Reset();
        ok_inout = ok_temp;

        if (ok_inout)
        {
            if (num_daynight == 0)
            {
                CheckFlash();
            }

            // Event_1 takes its day/night value from GetEID() and lights at once when the value is
            // 0, without CheckFlash's random delay.
            if (obj == Obj.Event_1)
            {
                num_daynight = Master.Use.GetEID().num_daynight;

                if (num_daynight == 0)
                {
                    OnFlash();
                }
            }
        }
        else
        {
            // With ok_inout false the light turns on immediately, and Update never runs the
            // day/night check for it.
            OnFlash();
        }

        ok_activereal = true;
    }

    private void Update()
    {
        if (ok_activereal)
        {
            //품질체크 텀
            light_setttingtimer += Time.unscaledDeltaTime;
            if (light_setttingtimer > 0.1f)
            {
                light_setttingtimer = 0f;
                if (num_quality != Master.Use.GetBI().quality)
                {
                    num_quality = Master.Use.GetBI().quality;
                    SetLightQuality();
                }
            }

            // Event_0, Event_1, Event_3 and Event_4 skip the day/night timer; Event_2_1 and
            // Event_2_2 still go through it.
            if (obj != Obj.Event_0 && obj != Obj.Event_1 && obj != Obj.Event_3 && obj != Obj.Event_4)
            {
                if (ok_inout)
                {
                    light_activechecktime -= Time.deltaTime;
                    if (light_activechecktime < 0f)
                    {
                        light_activechecktime = 20f;
                        num_daynight = Master.Use.GetEI().num_daynight;
                        if (!ok_activeon)
                        {
                            CheckFlash();
                        }
                    }

                    // Applies the decision CheckFlash made 5–20 s earlier. For example, a Candle
                    // that failed its roll is Reset when the timer expires, which puts the next
                    // check 30 s away.
                    if (ok_activetimer)
                    {
                        light_activetime -= Time.deltaTime;
                        if (light_activetime < 0f)
                        {
                            ok_activetimer = false;
                            light_activetime = 0f;
                            if (ok_activeon)
                            {
                                OnFlash();
                            }
                            else
                            {
                                Reset();
                            }
                        }
                    }
                }
            }

            if (ok_active)
            {
                switch (obj)
                {
                    case Obj.Candle:
                        // Smooth flicker: every 0.5–1 s a new target is drawn from 0.5–1.5, and
                        // intensity is lerped from the previous target across the segment. Lamp
                        // and Fire below use the same scheme with slower or faster ranges.
                        light_time += Time.deltaTime;
                        if (light_time >= light_timing)
                        {
                            light_time = 0f;
                            light_timing = Random.Range(0.5f, 1f);
                            light_inten = light_intenbefore;
                            light_intenbefore = Random.Range(0.5f, 1.5f);
                        }
                        light_this.intensity = Mathf.Lerp(light_inten, light_intenbefore, light_time / light_timing);
                        break;
                    case Obj.Lamp:
                        light_time += Time.deltaTime;
                        if (light_time >= light_timing)
                        {
                            light_time = 0f;
                            light_timing = Random.Range(4f, 6f);
                            light_inten = light_intenbefore;
                            light_intenbefore = Random.Range(1.5f, 2f);
                        }
                        light_this.intensity = Mathf.Lerp(light_inten, light_intenbefore, light_time / light_timing);
                        break;
                    case Obj.Fire:
                        light_time += Time.deltaTime;
                        if (light_time >= light_timing)
                        {
                            light_time = 0f;
                            light_timing = Random.Range(0.25f, 0.5f);
                            light_inten = light_intenbefore;
                            light_intenbefore = Random.Range(1.5f, 2.5f);
                        }
                        light_this.intensity = Mathf.Lerp(light_inten, light_intenbefore, light_time / light_timing);
                        break;
                    case Obj.StreetLamp:
                        // Every 10–25 s the street lamp may glitch through Blank_Co; its intensity
                        // is not animated.
                        light_time += Time.deltaTime;
                        if (light_time >= light_timing)
                        {
                            light_time = 0f;
                            light_timing = Random.Range(10f, 25f);
                            StartCoroutine("Blank_Co");
                        }
                        break;
                    case Obj.SignalLamp:
                        light_time += Time.deltaTime;
                        if (light_time >= light_timing)
                        {
                            light_time = 0f;
                            light_timing = 6f;
                            StartCoroutine("Blank_Co");
                        }
                        break;
                    case Obj.Vehicle:
                        // Toggles the light every light_timing (1 s from OnFlash), giving a blink
                        // of 1 s on and 1 s off.
                        light_time += Time.deltaTime;
                        if (light_time >= light_timing)
                        {
                            light_time = 0f;
                            if (light_this.enabled)
                            {
                                light_this.enabled = false;
                            }
                            else
                            {
                                light_this.enabled = true;
                            }
                        }
                        break;
                    case Obj.Event_0:
                    case Obj.Event_2_1:
                    case Obj.Event_2_2:
                    case Obj.Event_3:
                    case Obj.Event_4:
                        // Event kinds re-run OnFlash every 0.1 s, so changes to their GJI keys
                        // show up within a tenth of a second.
                        light_time += Time.deltaTime;
                        if (light_time >= light_timing)
                        {
                            light_time = 0f;
                            OnFlash();
                        }
                        break;
                    case Obj.Event_1:
                        light_time += Time.deltaTime;
                        if (light_time >= light_timing)
                        {
                            light_time = 0f;
                            OnFlash();
                        }
                        break;
                }
            }
        }
    }

    void CheckFlash()
    {
        // Does nothing once the light has decided to turn on, or when ok_inout is false.
        if (!ok_activeon)
        {
            if (ok_inout)
            {
                if (num_daynight == 0)
                {
                    switch (obj)
                    {
                        case Obj.Candle:
                            // Random.Range(0, 100) yields 0–99, so "> 25" succeeds 74 times in
                            // 100, "> 15" 84 times and "> 20" 79 times.
                            if (Random.Range(0, 100) > 25)
                            {
                                ok_activeon = true;
                            }
                            break;
                        case Obj.Lamp:
                            if (Random.Range(0, 100) > 15)
                            {
                                ok_activeon = true;
                            }
                            break;
                        case Obj.Fire:
                            if (Random.Range(0, 100) > 20)
                            {
                                ok_activeon = true;
                            }
                            break;
                        case Obj.StreetLamp:
                            ok_activeon = true;
                            break;
                        case Obj.SignalLamp:
                            ok_activeon = true;
                            break;
                        case Obj.Vehicle:
                            ok_activeon = true;
                            break;
                        case Obj.Event_1:
                            ok_activeon = true;
                            break;
                    }

                    // The timer starts even when the roll failed or the kind has no case above;
                    // ok_activeon then stays false, and the timer's expiry calls Reset.
                    ok_activetimer = true;
                    light_activetime = Random.Range(5f, 20f);
                }
                else if (num_daynight == 1)
                {
                    // A value of 1 schedules a turn-off: ok_activeon is cleared, and the timer's
                    // expiry calls Reset.
                    ok_activeon = false;
                    ok_activetimer = true;
                    light_activetime = Random.Range(5f, 20f);
                }
                else
                {
                    // Any other num_daynight value turns the light off right away.
                    Reset();
                }
            }
        }
    }

    void OnFlash()
    {
        // Sets ok_active and enables the light before the per-kind setup, which may still disable
        // it again (Event_2_2, Event_4).
        ok_active = true;
        light_this.enabled = true;

        switch (obj)
        {
            case Obj.Candle:
                light_inten = 1f;
                light_intenbefore = Random.Range(0.5f, 1.5f);
                light_timing = Random.Range(0.5f, 1f);
                break;
            case Obj.Lamp:
                light_inten = 1.5f;
                light_intenbefore = Random.Range(1.5f, 2f);
                light_timing = Random.Range(4f, 6f);
                break;
            case Obj.Fire:
                light_inten = 2f;
                light_intenbefore = Random.Range(1.5f, 2.5f);
                light_timing = Random.Range(0.25f, 0.5f);
                break;
            case Obj.StreetLamp:
                light_timing = Random.Range(10f, 25f);
                break;
            case Obj.SignalLamp:
                light_timing = 6f;
                // Random.Range(2, 4) yields 2 or 3: 2 means red and 3 means green.
                num_color = Random.Range(2, 4);
                if (num_color == 2)
                {
                    light_this.color = Color.red;
                }
                else
                {
                    light_this.color = Color.green;
                }
                break;
            case Obj.Vehicle:
                light_inten = 2f;
                light_intenbefore = 2f;
                light_timing = 1f;
                break;
            case Obj.Event_0:
                light_timing = 0.1f;
                // Event kinds tie colour and looping audio to a GJI key: green and playing when
                // the key exists, red and stopped otherwise. Event_4 is reversed: its key turns
                // the light off and stops the audio.
                audio_loop = GetComponent<AudioSource>();
                if (Master.Use.GJI().ContainsKey("308066"))
                {
                    light_this.color = Color.green;
                    audio_loop.Play();
                }
                else
                {
                    light_this.color = Color.red;
                    audio_loop.Stop();
                }
                break;
            case Obj.Event_1:
                light_timing = 0.1f;
                break;
            case Obj.Event_2_1:
                light_timing = 0.1f;
                audio_loop = GetComponent<AudioSource>();
                if (Master.Use.GJI().ContainsKey("308077"))
                {
                    light_this.color = Color.green;
                    audio_loop.Play();
                }
                else
                {
                    light_this.color = Color.red;
                    audio_loop.Stop();
                }
                break;
            case Obj.Event_2_2:
                light_timing = 0.1f;
                // Event_2_2 only switches the light on or off, using the same key as Event_2_1.
                if (Master.Use.GJI().ContainsKey("308077"))
                {
                    light_this.enabled = true;
                }
                else
                {
                    light_this.enabled = false;
                }
                break;
            case Obj.Event_3:
                light_timing = 0.1f;
                audio_loop = GetComponent<AudioSource>();
                if (Master.Use.GJI().ContainsKey("308085"))
                {
                    light_this.color = Color.green;
                    audio_loop.Play();
                }
                else
                {
                    light_this.color = Color.red;
                    audio_loop.Stop();
                }
                break;
            case Obj.Event_4:
                light_timing = 0.1f;
                audio_loop = GetComponent<AudioSource>();
                if (Master.Use.GJI().ContainsKey("308094"))
                {
                    light_this.enabled = false;
                    audio_loop.Stop();
                }
                else
                {
                    light_this.color = Color.green;
                    audio_loop.Play();
                }
                break;
        }
    }

    /// <summary>
    /// Random glitch sequence for street and signal lamps, started from Update.
    /// </summary>
    IEnumerator Blank_Co()
    {
        switch (obj)
        {
            case Obj.StreetLamp:
                // 54% chance (46–99 out of 0–99) of a spark effect from csBank.Eff_Bank and a
                // "Spark" sound request to csManager.obj_this.
                if (Random.Range(0, 100) > 45)
                {
                    Instantiate(csBank.Eff_Bank["Spark_0"], tr_this.position, Quaternion.identity);
                    csManager.obj_this.SendMessage("ActiveAudio", message("Spark", tr_this, false, false));
                }

                // Nested rolls make longer outages rarer. There is a 39% chance of a brief off/on,
                // then 24% of a longer one, then 14% of a final drop. After that drop the lamp
                // relights half the time; otherwise Reset leaves it dark until CheckFlash turns it
                // on again.
                if (Random.Range(0, 100) > 60)
                {
                    light_this.enabled = false;
                    yield return new WaitForSeconds(Random.Range(0.05f, 0.15f));

                    light_this.enabled = true;
                    yield return new WaitForSeconds(Random.Range(0.05f, 0.3f));

                    if (Random.Range(0, 100) > 75)
                    {
                        light_this.enabled = false;
                        yield return new WaitForSeconds(Random.Range(0.2f, 0.4f));

                        light_this.enabled = true;
                        yield return new WaitForSeconds(Random.Range(0.2f, 0.5f));

                        if (Random.Range(0, 100) > 85)
                        {
                            light_this.enabled = false;
                            yield return new WaitForSeconds(Random.Range(0.05f, 0.15f));

                            if (Random.Range(0, 100) > 50)
                            {
                                light_this.enabled = true;
                                yield return new WaitForSeconds(Random.Range(0.05f, 0.5f));
                            }
                            else
                            {
                                if (Random.Range(0, 100) > 25)
                                {
                                    Instantiate(csBank.Eff_Bank["Spark_0"], tr_this.position, Quaternion.identity);
                                    csManager.obj_this.SendMessage("ActiveAudio", message("Spark", tr_this, false, false));
                                }

                                Reset();
                            }
                        }
                    }
                }
                break;
            case Obj.SignalLamp:
                if (Random.Range(0, 100) > 45)
                {
                    Instantiate(csBank.Eff_Bank["Spark_0"], tr_this.position, Quaternion.identity);
                    csManager.obj_this.SendMessage("ActiveAudio", message("Spark", tr_this, false, false));
                }

                // The signal goes dark for 0.3–1 s. It then comes back with a 64% chance;
                // otherwise Reset leaves it off.
                light_this.enabled = false;
                yield return new WaitForSeconds(Random.Range(0.3f, 1f));

                if (Random.Range(0, 100) > 35)
                {
                    // Picks 2 or 3, and if that matches the current colour, draws once more, so
                    // the colour changes with probability 0.5 + 0.5*0.5 = 0.75.
                    int num_temp = Random.Range(2, 4);
                    if (num_color == num_temp)
                    {
                        num_color = Random.Range(2, 4);
                        if (num_color == 2)
                        {
                            light_this.color = Color.red;
                        }
                        else
                        {
                            light_this.color = Color.green;
                        }
                    }
                    else
                    {
                        num_color = num_temp;
                        if (num_color == 2)
                        {
                            light_this.color = Color.red;
                        }
                        else
                        {
                            light_this.color = Color.green;
                        }
                    }

                    light_this.enabled = true;
                }
                else
                {
                    Reset();
                }
                break;
        }
    }
}
