/*
 * Lets a comb clear one messy-hair zone of a baby. Comb contact starts the baby's hair animation
 * on the shared controller, hides the zone and marks both the zone and the controller finished.
 * The comb leaving stops that animation.
 */
using UnityEngine;
using com.CYNORIX.GameManagerFramework;

public class KidergartenActionZoneCombHair : ActionZoneCollision {

	public enum babyType
	{
		GIRL,
		BOY
	}
	public babyType type;
    public KindergartenMessyHairController controller;
	public bool actionObjecInside;
    public bool isShow;
	public override void DoActionWithActionObject(ActionObject actionObject)
	{
		base.DoActionWithActionObject(actionObject);
		if(actionObject.type == ActionObjectType.COMB)
		{
			// The controller is asked before this zone sets its own actionObjecInside flag, so the
			// new value of that flag cannot affect this check.
			if(!controller.IsAnActionObjectInsideZones())
			{
				controller.StarBabyHairAnim(type);
			}
            actionObjecInside = true;

			GetComponent<Animator>().Play("Disappears");

			isFinished = true;
			controller.isZoneFinish = true;
            isShow = false;
		}else{
			// Any object other than a comb makes the zone play its appear animation and stay
			// unfinished.
			GetComponent<Animator>().Play("Appears");
            isShow = true;
        }
	}


    protected override void OnCollisionExitHandler(ActionObject actionObject)
	{
		base.OnCollisionExitHandler (actionObject);
		if(actionObject.type == ActionObjectType.COMB)
		{
			actionObjecInside = false;
			controller.StopBabyHairAnim(type);
		}
	}

}
