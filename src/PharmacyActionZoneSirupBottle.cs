/*
 * Fills the syrup object dropped on the bottle and starts the girl's syrup animation while fewer
 * than five doses have been used; from five on, a drop does nothing more than the base action.
 */
using UnityEngine;

public class PharmacyActionZoneSirupBottle : ActionZoneCollision {

    public PharmacySirupToolController controller;

	public override void DoActionWithActionObject (ActionObject actionObject) {
		base.DoActionWithActionObject (actionObject);
        // Five matches the dose count at which PharmacySirupToolController finishes the syrup
        // step.
        if (controller.controller.toolInstantiate.GetComponent<PharmacySirupToolController>().numOfConsume < 5) { 
            actionObject.GetComponent<PharmacyActionObjectSirup>().showLiquid();
            controller.controller.girlAnim.Play("Mama_SirupStart");
        }
	}
}
