/*
 * Marks the blood pressure step done on the main zone controller and counts it. It then fires the
 * girl's BasculeEnd trigger, plays the cuff's Out animation and hides the tool.
 */
using UnityEngine;

public class PharmacyBloodPressureScreen : MonoBehaviour {

    public PharmacyToolController controller;
	public void OnFinishFinalAnim() {
        controller.controller.bloodPresurreDone = true;
        controller.controller.AddFinishTool();
        controller.controller.zoneIsFinish = true;
        controller.controller.girlAnim.SetTrigger("BasculeEnd");
        controller.controller.bloodPressureInGirl.Play("Out");
        controller.controller.toolHideWhenComplete("BloodPressure");
    }
}
