/*
 * Counts syrup doses. The fifth dose ends the syrup step: it fires the end trigger, waits 1.5
 * seconds, then records the step, hides the bar and the tool, and resets the object kept by the
 * mouth zone.
 */
using UnityEngine;
using System.Collections;

public class PharmacySirupToolController : PharmacyToolController {

    public int numOfConsume;
    public PharmacyActionZoneGirlMouth zone;

    public void SirupConsume() {
        numOfConsume += 1;
        // The equality check starts the finish only once, on the fifth dose;
        // PharmacyActionZoneSirupBottle stops refilling at five.
        if (numOfConsume == 5)
        {
            StartCoroutine("FinishSirup");
        }
    }

    public IEnumerator FinishSirup() {
        controller.girlAnim.SetTrigger("SirupEnd");
        controller.sirupDone = true;
        yield return new WaitForSeconds(1.5f);
        controller.AddFinishTool();
        controller.BarHide();
        controller.zoneIsFinish = true;
        controller.toolHideWhenComplete("Sirup");
        if (zone != null && zone._currentActionObject != null){
            zone._currentActionObject.Reset();
        }
    }
}
