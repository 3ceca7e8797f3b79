/*
 * Per-group timer state machine that HelpManager steps once per frame. UpdateProgress moves
 * helpStatus from INIT to PLAY and then between PLAY and STOP, advancing helpTimer by
 * Time.deltaTime. helpInteraction counts shows, and helpEnabled turns false once the repetition
 * cap is reached.
 */
using System;
using UnityEngine;

[Serializable]
public class HelpTimeProgress
{
    public HelpStatus helpStatus;
    public float helpTimer;
    public bool showingHelp;
    public int helpInteraction = 1;
    public bool helpEnabled = true;

    public void Reset()
    {
        helpStatus = HelpStatus.INIT;
        helpTimer = 0f;
        helpInteraction = 1;
        showingHelp = false;
        helpEnabled = true;
    }

    public HelpStatus UpdateProgress(HelpTimeConfiguration timeConfiguration)
    {
        if (timeConfiguration == null)
        {
            return helpStatus;
        }

        // A touch forces STOP and sets the timer to endHelpTime, so the repeat wait starts over;
        // with endHelpTime at -1 the STOP is never left until Reset.
        if (timeConfiguration.affectUserInteraction && AreThereUserInteraction())
        {
            helpStatus = HelpStatus.STOP;
            helpTimer = timeConfiguration.endHelpTime;
        }

        if (helpStatus == HelpStatus.INIT)
        {
            // The timer starts at 0, so an initHelpTime of zero or below reaches PLAY on the first
            // update.
            if (helpTimer >= timeConfiguration.initHelpTime)
            {
                helpStatus = HelpStatus.PLAY;
            }
            helpTimer += Time.deltaTime;
        }
        else if (timeConfiguration.endHelpTime > -1f)
        {
            if (helpStatus == HelpStatus.PLAY)
            {
                // Example with init 2, end 3, repeat 4 and repetitions 2: PLAY once the timer
                // reaches 2, STOP at 5, PLAY again at 9 with the timer back to 2 and
                // helpInteraction 2, then STOP at 5 disables help.
                if (helpTimer >= timeConfiguration.initHelpTime + timeConfiguration.endHelpTime)
                {
                    helpStatus = HelpStatus.STOP;
                    if (timeConfiguration.repetitions != -1 && helpInteraction >= timeConfiguration.repetitions)
                    {
                        helpEnabled = false;
                    }
                }
            }
            else if (helpStatus == HelpStatus.STOP && helpTimer >= timeConfiguration.initHelpTime + timeConfiguration.endHelpTime + timeConfiguration.repeatHelpTime)
            {                
                helpStatus = HelpStatus.PLAY;
                helpTimer = timeConfiguration.initHelpTime;
                if (timeConfiguration.repetitions != -1 && helpInteraction < timeConfiguration.repetitions)
                {
                    helpInteraction++;
                }
            }

            helpTimer += Time.deltaTime;
        }
        return helpStatus;
    }

    private bool AreThereUserInteraction()
    {
        bool touched = false;
        touched = (Input.touchCount != 0);
        return touched;
    }
}
