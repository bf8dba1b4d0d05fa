/*
 * Flies a launched projectile along an arc and bursts on trigger contact with any object other
 * than its launcher. The burst spawns an effect and a sound, debuffs and hits listed characters
 * within 1 unit, may leave blood decals, and then passes the object to csBank. message packs its
 * arguments into one object array, since SendMessage carries a single value.
 */
using UnityEngine;

public class csZombieRange : MonoBehaviour
{
    bool ok_active;
    GameObject obj_this;
    Transform tr_this;
    Vector3 vec_dir;
    GameObject obj_launch;
    ParticleSystem par_this;

    object message(params object[] args)
    {
        return args;
    }

    void Awake()
    {
        obj_this = gameObject;
        tr_this = transform;
        par_this = tr_this.Find("Eff_0").GetComponent<ParticleSystem>();
        ok_active = false;
    }

    void Active(object[] obj)
    {
        // Clearing first keeps particles from the previous flight out of this one.
        par_this.Clear();
        par_this.Play();
        GameObject obj_l = (GameObject)obj[0];
        obj_launch = obj_l;
        vec_dir = (Vector3)obj[1];
        // Speed is 10 times the direction plus 1.3 upward. Update then lowers y by 2 per second,
        // so a flat (1,0,0) launch peaks about 0.42 units higher after 0.65 seconds.
        vec_dir *= 10;
        vec_dir.y += 1.3f;
        ok_active = true;
    }

    void Update()
    {
        if(ok_active == true)
        {
            tr_this.position += vec_dir * Time.deltaTime;
            vec_dir.y -= 2 * Time.deltaTime;
        }
    }

    void OnTriggerEnter(Collider col)
    {
        if (col.gameObject != obj_launch)
        {
            ActiveBomb();
        }
    }

    void ActiveBomb()
    {
        Instantiate(csBank.Eff_Bank["ZombieRange_0"], obj_this.transform.position, Quaternion.identity);
        csManager.obj_this.SendMessage("ActiveAudio", message("ZombieRange_1", tr_this, false, false));
        ok_active = false;
        float num_tt = Random.Range(10f, ((float)(Master.Use.CCDH("1").survivallevel) * 0.2f) + 15f);
        // Layers 11 and 13 are gathered, but only layer-11 objects with the listed tags are
        // affected.
        Collider[] col_all = Physics.OverlapSphere(obj_this.transform.position, 1f, 1 << 11 | 1 << 13);
        for (int i = 0; i < col_all.Length; i++)
        {
            if (col_all[i].gameObject.layer == 11)
            {
                switch(col_all[i].gameObject.tag)
                {
                    case "PLAYER":
                    case "OUTLAW":
                    case "TRADER":
                    case "NORMAL":
                    case "SOLDIER":
                        col_all[i].gameObject.SendMessage("ZombieRangeDeBuff");
                        col_all[i].gameObject.SendMessage("AttackHit", message("Melee", obj_launch, string.Empty, 10f, true));
                        break;
                }
            }
        }
        // There are five tries at one in three each. Every hit on layer 8 below places a Blood_4
        // to Blood_6 decal under the grandparent's Eff child.
        for (int i= 0; i<5; i++)
        {
            if (Random.Range(0, 3) == 0)
            {
                RaycastHit hit_r;
                if (Physics.Raycast(tr_this.position + new Vector3(0, 1, 0), -Vector3.up, out hit_r, 10f, 1 << 8) == true)
                {
                    GameObject temp_tt = csBank.BankInOut("Blood_" + Random.Range(4, 7).ToString(), 2);
                    temp_tt.transform.SetParent(tr_this.parent.parent.Find("Eff"));
                    temp_tt.transform.position = hit_r.point;
                    temp_tt.transform.localEulerAngles = new Vector3(0, Random.Range(0f, 360f));
                    temp_tt.SetActive(true);
                }
            }
        }

        obj_launch = null;
        ReturnBank();
    }

    void ReturnBank()
    {
        csBank.BankInOut("ZombieRange", 1, obj_this);
    }
}
