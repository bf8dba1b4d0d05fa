/*
 * Runs a one-off story step when an object tagged "PLAYER" enters this trigger, with the step
 * chosen by num_myevent. Each case checks keys in Master.Use.GJI(); some cases also check GMI() or
 * isMBOpen. The case then records the event with Master.GameData.JournalInit and sends a message
 * such as "CutSceneActive" to a csManager object. Most cases test the GJI key before acting and
 * record it first, so entering again after the key exists does nothing.
 */
using UnityEngine;

public class csEvent : MonoBehaviour
{
    /// <summary>
    /// Set per instance; picks the switch case and, as a string, is the GJI key that most cases
    /// test.
    /// </summary>
    public int num_myevent;
    BoxCollider col_this;

    object[] message(params object[] args)
    {
        return args;
    }

    private void Awake()
    {
        // Only case 398001 uses this collider, so objects using that case need a BoxCollider.
        col_this = gameObject.GetComponent<BoxCollider>();
    }

    private void OnTriggerEnter(Collider hit)
    {
        if (hit.gameObject.tag == "PLAYER")
        {
            switch(num_myevent)
            {
                case 399001:
                    if (!Master.Use.GJI().ContainsKey(num_myevent.ToString()))
                    {
                        Master.GameData.JournalInit(399001);
                        csManager.obj_uiboss.SendMessage("SpotScreen", 1);
                    }

                    break;
                case 392001:
                    if (Master.Use.GMI().ContainsKey("501027"))
                    {
                        if (!Master.Use.GJI().ContainsKey(num_myevent.ToString()))
                        {
                            Master.GameData.JournalInit(392001);
                            // Scans the 3x3 csManager.mapinfo grid for the cell whose zero-padded
                            // six-digit map_x and map_z, joined together, equal the genname stored
                            // for 392001; for example map_x 12 and map_z 345 give "000012000345".
                            // The break leaves only the inner loop, so the remaining rows are
                            // still checked.
                            for (int i = 0; i < 3; i++)
                            {
                                for (int ii = 0; ii < 3; ii++)
                                {
                                    string tgenname = csManager.mapinfo[i, ii].map_x.ToString("000000") + csManager.mapinfo[i, ii].map_z.ToString("000000");
                                    if (Master.Use.GetJournal(392001).genname == tgenname)
                                    {
                                        csManager.mapinfo[i, ii].map.SendMessage("DestoryObj");
                                        break;
                                    }
                                }
                            }
                        }
                    }

                    break;
                case 398001:
                    // Disabled before any check, so after the first player entry this trigger
                    // stops firing for the object, whichever cutscene is chosen below.
                    col_this.enabled = false;
                    if (Master.Use.GMI().ContainsKey("501025"))
                    {
                        if (Master.Use.GJI().ContainsKey("308055"))
                        {
                            if (!Master.Use.GJI().ContainsKey("395001"))
                            {
                                Master.GameData.JournalInit(395001);
                                csManager.obj_this.SendMessage("CutSceneActive", 395001);
                            }
                        }
                        else
                        {
                            // The first entry without key "308055" records 397001 and plays it; if
                            // 397001 is already recorded, 396001 plays instead and is not
                            // recorded.
                            if(!Master.Use.GJI().ContainsKey("397001"))
                            {
                                Master.GameData.JournalInit(397001);
                                csManager.obj_this.SendMessage("CutSceneActive", 397001);
                            }
                            else
                            {
                                csManager.obj_this.SendMessage("CutSceneActive", 396001);
                            }
                        }
                    }
                    else
                    {
                        csManager.obj_this.SendMessage("CutSceneActive", 398001);
                    }

                    break;
                case 381001:
                    if (Master.Use.isMBOpen("HorrorHouse"))
                    {
                        if (!Master.Use.GJI().ContainsKey("381001"))
                        {
                            Master.GameData.JournalInit(381001);
                            csManager.obj_this.SendMessage("CutSceneActive", 381001);
                        }
                    }

                    break;
                default:
                    // Plays the cutscene for num_myevent but does not call JournalInit, so it
                    // repeats on every player entry until the GJI key exists.
                    if (!Master.Use.GJI().ContainsKey(num_myevent.ToString()))
                    {
                        csManager.obj_this.SendMessage("CutSceneActive", num_myevent);
                    }

                    break;
            }
        }
    }
}
