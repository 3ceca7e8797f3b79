/*
 * Timing settings read by HelpTimeProgress.UpdateProgress: seconds before the first show, show
 * length, gap before a repeat, a cap on shows, whether a touch stops the help, and whether each
 * group play restarts the timer.
 */
using System;
using UnityEngine;

[Serializable]
public class HelpTimeConfiguration
{
    [Tooltip("Time to show help since the beginning (-1 = Do not show help)")]
    public float initHelpTime = -1f;
    [Tooltip("Time to stop help (-1 = Do not stop help)")]
    public float endHelpTime = -1f; 
    [Tooltip("Time to repeat help (If end time != -1)")]
    public float repeatHelpTime = -1f;
    [Tooltip("Sometimes that help be repeated (-1 = Repeat forever. If end time != -1)")]
    public int repetitions = -1;
    [Tooltip("If will affect user interaction (true = Affect user interaction)")]
    public bool affectUserInteraction = true;
    [Tooltip("Reset every play or continue help progress")]
    public bool resetEveryPlay = true;
}
