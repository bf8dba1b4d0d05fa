/*
 * Shows recent Unity log messages as red text stacked upward from the bottom of the screen.
 * HandleLog numbers each message, splits long ones into 100-character pieces and inserts them at
 * the front of log. OnGUI draws index 0 lowest and sets max_num, the limit HandleLog trims
 * against.
 */
using System.Collections.Generic;
using UnityEngine;

public class csConsole : MonoBehaviour
{
    List<string> log = new List<string>();
    int log_num = 0;
    int max_num = 0;
    GUIStyle guistyle;

    void Awake()
    {
        Application.logMessageReceived += HandleLog;
        guistyle = new GUIStyle();
        guistyle.fontSize = 15;
        guistyle.alignment = TextAnchor.UpperLeft;
        guistyle.normal.textColor = Color.red;
    }

    void OnGUI()
    {
        int num = 0;
        int k = 0;
        // Rows are 20 pixels tall with 100 pixels left spare, so a 1080-pixel screen gives 49
        // rows.
        max_num = (Screen.height - 100) / 20;
        for (; k < max_num; k++)
        {
            if(log.Count <= k)
            {
                break;
            }
            GUI.Label(new Rect(50, Screen.height - 50 - num, Screen.width - 100, 25), log[k], guistyle);
            num += 20;
        }
    }

    void HandleLog(string logString, string stackTrace, LogType type)
    {
        if (logString.Length / 100 <= 0)
        {
            log_num++;
            log.Insert(0, log_num.ToString("00000") + ":" + logString);
        }
        else
        {
            // A 250-character message yields pieces 1-100, 101-200 and 201-250, each inserted at
            // index 0, so the pieces read in order from top to bottom.
            while(true)
            {
                if(logString.Length / 100 <= 0)
                {
                    break;
                }
                log_num++;
                log.Insert(0, log_num.ToString("00000") + ":" + logString.Substring(0, 100));
                logString = logString.Remove(0, 100);
            }
            log_num++;
            log.Insert(0, log_num.ToString("00000") + ":" + logString);
        }
        // Drops at most one entry per message, the one at index max_num.
        if (log.Count > max_num)
        {
            log.RemoveAt(max_num);
        }
    }
}
