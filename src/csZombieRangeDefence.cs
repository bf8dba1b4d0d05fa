/*
 * Flies an arcing projectile like csZombieRange, but only contact with a PLAYER-tagged object
 * bursts it. The burst sends AttackHit only to PLAYER-tagged layer-11 objects within 1 unit, with
 * no debuff. The object then passes itself to csBank.BankInOut under its own key.
 */
using UnityEngine;

public class csZombieRangeDefence : MonoBehaviour
{
    bool ok_active;
    GameObject obj_this;
    Transform tr_this;
    Vector3 vec_dir;
    GameObject obj_launch;
    ParticleSystem emit_virus;

    object message(params object[] args)
    {
        return args;
    }

    void Awake()
    {
        obj_this = gameObject;
        tr_this = transform;
        emit_virus = tr_this.Find("Eff_0").GetComponent<ParticleSystem>();
        ok_active = false;
    }

    void Active(object[] obj)
    {
        emit_virus.Clear();
        emit_virus.Play();
        // obj[0] must be the launcher GameObject and obj[1] a Vector3 direction; the casts throw
        // otherwise.
        GameObject obj_l = (GameObject)obj[0];
        obj_launch = obj_l;
        vec_dir = (Vector3)obj[1];
        vec_dir *= 10;
        // Launch speed is ten times the direction with 1.3 added upward. Update lowers y by 2 each
        // second, which gives a short arc.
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
        // Ground (layer 8) ends the flight without a burst; triggers from any other object are
        // ignored, so the projectile passes through them.
        if (col.gameObject.tag == "PLAYER")
        {
            ActiveBomb();
        }
        else if (ok_active == true && col.gameObject.layer == 8)
        {
            // Testing ok_active keeps a second ground contact from passing the object to csBank
            // again.
            ok_active = false;
            obj_launch = null;
            ReturnBank();
        }
    }

    void ActiveBomb()
    {
        Instantiate(csBank.Eff_Bank["ZombieRange_0"], obj_this.transform.position, Quaternion.identity);
        csManager.obj_this.SendMessage("ActiveAudio", message("ZombieRange_1", tr_this, false, false));
        ok_active = false;
        // Only layer-11 PLAYER objects get AttackHit, with obj_launch as the second argument.
        Collider[] col_all = Physics.OverlapSphere(obj_this.transform.position, 1f, 1 << 11 | 1 << 13);
        for (int i = 0; i < col_all.Length; i++)
        {
            if (col_all[i].gameObject.layer == 11)
            {
                switch(col_all[i].gameObject.tag)
                {
                    case "PLAYER":
                        col_all[i].gameObject.SendMessage("AttackHit", message("Melee", obj_launch, string.Empty, 10f, true));
                        break;
                }
            }
        }
        // Each of five tries has a one-in-three chance. A layer-8 hit within 10 units below places
        // a random Blood_4 to Blood_6 decal.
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

        // Clearing obj_launch before ReturnBank leaves nothing from this flight for the next
        // Active.
        obj_launch = null;
        ReturnBank();
    }

    void ReturnBank()
    {
        csBank.BankInOut("ZombieRangeDefence", 1, obj_this);
    }
}
