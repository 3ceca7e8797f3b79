/*
 * Hides a finished bubble zone when enabled and marks it unfinished again.
 */
using UnityEngine;


public class KindergartenBubblesHide : MonoBehaviour
{

    public KindergartenBublesZone zone;

    public void OnEnable()
    {
        if (zone.isFinished)
        {
            GetComponent<Animator>().Play("Hide");
            zone.isFinished = false;
        }        
    }

}
