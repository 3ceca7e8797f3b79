/*
 * Base for tool instances. On Start it plays animationName on the girl, after first playing the
 * cuff's Entry animation for blood pressure. Subclasses reach the main zone through controller.
 */
using UnityEngine;

public class PharmacyToolController : MonoBehaviour {

    public PharmacyMainZoneController controller;
    public ActionObjectType type;
    public string animationName;

    public void Start() {
        if (type == ActionObjectType.BLOODPRESSURE) { 
            controller.bloodPressureInGirl.Play("Entry");
        }
        controller.girlAnim.Play(animationName);
    }
}
