/*
 * Bubble zone on a baby. Any allowed object entering starts the shared bubbles animation, shows
 * this zone's bubbles and marks the zone and the controller finished. Leaving stops the animation.
 */
using UnityEngine;

using com.CYNORIX.GameManagerFramework;

public class KindergartenBublesZone : ActionZoneCollision {

	public Animator bubblesAnim;
    public BabyBubblesController controller;

    public bool actionObjecInside;

    public override void DoActionWithActionObject(ActionObject actionObject)
	{
        // Checked before actionObjecInside is set, so this zone's new flag value cannot affect the
        // answer.
        if (!controller.IsAnActionObjectInsideZones())
        {
            controller.StarBabyBubblesAnim();
        }
        actionObjecInside = true;
		base.DoActionWithActionObject (actionObject);
		bubblesAnim.Play ("Show");
		isFinished = true;
        controller.zoneFinish = true;
	}

    protected override void OnCollisionExitHandler(ActionObject actionObject)
    {
        base.OnCollisionExitHandler(actionObject);
        actionObjecInside = false;
        // Stops the animation directly, without asking about other zones.
        controller.StopBabyBubblesAnim();
    }

}
