/*
 * Tracks bubble washing for one baby. Each KindergartenBublesZone in zones marks itself finished,
 * something sets zoneFinish, and Update then checks whether every zone is done. When they all are,
 * it sets bubblesDone, asks the shared KindergartenBathrromController to check both babies and
 * plays a smile. The Star and Stop methods drive this baby's bubble animation and audio through
 * controller.animController, and hideBubbles resets finished zones.
 */
using UnityEngine;
using System.Collections.Generic;

public class BabyBubblesController : MonoBehaviour
{

    public enum babyType { GIRL, BOY }

    public babyType type;
    public bool zoneFinish = false;
    public bool bubblesDone = false;
    public KindergartenBathrromController controller;
    public bool isFirstTime = false;

    public PlayAudioGroupSequence sequence;

    public List<KindergartenBublesZone> zones = new List<KindergartenBublesZone>();
    public Animator babyAnim;

    /// <summary>
    /// zoneFinish is cleared as soon as it is read, so the zone scan runs only on frames after a
    /// zone reports, not on every frame.
    /// </summary>
    public void Update()
    {
        if (zoneFinish)
        {
            zoneFinish = false;
            if (checkZones())
            {
                
                bubblesDone = true;
                controller.checkBubbles();
                babyAnim.Play("Common_sonreir");
            }
        }
    }

    /// <summary>
    /// Returns true for an empty list, so a baby with no zones counts as done on its first check.
    /// </summary>
    public bool checkZones()
    {
        for (int i = 0; i < zones.Count; i++)
        {
            if (!zones[i].isFinished)
            {
                return false;
            }
        }
        return true;
  
    }

    /// <summary>
    /// Enabling the hide component fires its OnEnable, which hides a finished zone and unfinishes
    /// it; disabling it right after lets the next call fire OnEnable again.
    /// </summary>
    public void hideBubbles()
    {
        for (int i = 0; i < zones.Count; i++)
        {
                zones[i].GetComponent<KindergartenBublesZone>().bubblesAnim.gameObject.GetComponent<KindergartenBubblesHide>().enabled = true;
                zones[i].GetComponent<KindergartenBublesZone>().bubblesAnim.gameObject.GetComponent<KindergartenBubblesHide>().enabled = false;
        }
    }

    public bool IsAnActionObjectInsideZones()
    {
        for (int i = 0; i < zones.Count; i++)
        {
            if (zones[i].actionObjecInside == true)
            {
                return true;
            }
        }

        return false;
    }

    public void StarBabyBubblesAnim()
    {
        controller.animController.StartBubbles(type);
        sequence.PlayAudio();
    }

    /// <summary>
    /// The bubble animation and audio keep running while any zone still holds an action object.
    /// </summary>
    public void StopBabyBubblesAnim()
    {

        if (!IsAnActionObjectInsideZones())
        {
           controller.animController.StopBubbles(type);
            sequence.StopAudio();
        }


    }

}
