/*
 * Shows a frames-per-second figure on a label, recalculated about once a second from the mean of
 * per-frame rates.
 */
using System.Collections.Generic;
using UnityEngine;

public class csTemp : MonoBehaviour
{
    int FPS_Count = 0;
    int FPS_Before = 100;
    public UILabel lab_fps;
    List<float> FPS_Save = new List<float>();
    float total_time = 0;

    void Awake()
    {
        
    }
    
    void Update()
    {
        float deltaTime = Mathf.Pow(Time.deltaTime, -1);
        total_time += Time.deltaTime;
        FPS_Save.Add(deltaTime);
        if (total_time > 1)
        {
            float fps_temp = 0;
            for (int i = 0; i < FPS_Save.Count; i++)
            {
                fps_temp += FPS_Save[i];
            }
            // This is the mean of per-frame rates, not the frame count over time: samples of 50
            // and 100 give 75.
            FPS_Count = (int)(fps_temp / FPS_Save.Count);
            FPS_Save.Clear();
            total_time = 0;
        }
    }

    void OnGUI()
    {
        // The label is written only on change. FPS_Before starts at 100, so the first pass shows
        // "00", and counts of 100 or more show "99".
        if (FPS_Count != FPS_Before)
        {
            FPS_Before = FPS_Count;
            if (FPS_Before < 100)
            {
                lab_fps.text = FPS_Count.ToString("00");
            }
            else
            {
                lab_fps.text = "99";
            }
        }
    }
}
