/*
 * A short-lived fire effect. Active resets the object and calls OnFlash, which starts the
 * particles and a flickering light at once. While ok_fire is set, Update sends "FireDeBuff" once a
 * second to nearby colliders tagged with one of the list_hitall tags. After a random 8–14 s,
 * OffFlash stops the burn, the light fades out, and the object is reset and handed to
 * csBank.BankMapInOut.
 */
using System.Collections.Generic;
using UnityEngine;

public class csFireHuman : MonoBehaviour
{
    ParticleSystem emit_fire;
    GameObject obj_this;
    Transform tr_this;
    Light light_this;
    public bool ok_active;
    float check_timing;
    float light_time, light_timing, light_inten = 1f, light_intenbefore = 1f;
    public bool ok_fire;
    float fire_timing;
    float buff_timing, buff_timingstep;
    /// <summary>
    /// Tags whose colliders receive "FireDeBuff"; filled in Awake.
    /// </summary>
    List<string> list_hitall = new List<string>();

    private void Awake()
    {
        obj_this = gameObject;
        tr_this = transform;
        light_this = GetComponent<Light>();
        emit_fire = tr_this.Find("FireEff").GetComponent<ParticleSystem>();
        list_hitall.Add("PLAYER");
        list_hitall.Add("OUTLAW");
        list_hitall.Add("NORMAL");
        list_hitall.Add("ZOMBIE");
        list_hitall.Add("SOLDIER");
        list_hitall.Add("TRADER");
    }

    private void Reset()
    {
        ok_fire = false;
        ok_active = false;
        light_this.enabled = false;
        emit_fire.Stop();
        light_this.intensity = 0f;
        light_time = 0f;
        light_timing = 0f;
        light_inten = 1f;
        light_intenbefore = 1f;
        check_timing = Random.Range(8f, 14f);
        fire_timing = 0f;
        buff_timing = 0f;
        buff_timingstep = 1f;
    }

    void Active()
    {
        Reset();
        OnFlash();
    }

    void OnFlash()
    {
        light_this.enabled = true;
        emit_fire.Play();
        // Starting from 0 makes the first flicker segment a fade-in to 2.5–3.5 over 0.25–0.5 s;
        // later targets are drawn from 3–4.5.
        light_inten = 0f;
        light_intenbefore = Random.Range(2.5f, 3.5f);
        light_this.intensity = 0f;
        light_time = 0f;
        light_timing = Random.Range(0.25f, 0.5f);
        check_timing = Random.Range(8f, 14f);
        ok_fire = true;
        ok_active = true;
        buff_timing = 0f;
        buff_timingstep = 1f;
    }

    void OffFlash()
    {
        emit_fire.Stop();
        ok_fire = false;
        fire_timing = 0f;
        light_intenbefore = light_this.intensity;
    }

    void Update()
    {
        if (ok_fire)
        {
            // Counts down the burn time; OffFlash clears ok_fire, so this fires once per burn.
            check_timing -= Time.deltaTime;
            if (check_timing < 0f)
            {
                OffFlash();
            }
        }

        if (ok_active)
        {
            light_time += Time.deltaTime;
            if (light_time >= light_timing)
            {
                light_time = 0f;
                light_timing = Random.Range(0.25f, 0.5f);
                light_inten = light_intenbefore;
                light_intenbefore = Random.Range(3f, 4.5f);
            }
            light_this.intensity = Mathf.Lerp(light_inten, light_intenbefore, light_time / light_timing);

            if (ok_fire)
            {
                buff_timing += Time.deltaTime;
                if (buff_timing >= buff_timingstep)
                {
                    buff_timing = 0f;
                    // Each matching collider in the 1-unit sphere on mask 2048 gets its own
                    // message; buff_timingstep stays at 1 s in this class.
                    Collider[] hitcol_temp = Physics.OverlapSphere(tr_this.position, 1f, 2048);
                    for (int i = 0; i < hitcol_temp.Length; i++)
                    {
                        if (list_hitall.Contains(hitcol_temp[i].gameObject.tag))
                        {
                            hitcol_temp[i].gameObject.SendMessage("FireDeBuff");
                        }
                    }
                }
            }
            else
            {
                // Fades at 0.3 per second from the intensity saved by OffFlash and reaches zero
                // after about 3.3 s. Reset then clears ok_active, so Update stays idle until the
                // next Active.
                fire_timing += Time.deltaTime * 0.3f;
                light_this.intensity = Mathf.Lerp(light_intenbefore, 0f, fire_timing);

                if (fire_timing > 1f)
                {
                    Reset();
                    ReturnBank();
                }
            }
        }
    }

    void ReturnBank()
    {
        csBank.BankMapInOut(obj_this.name, 1, obj_this);
    }
}
