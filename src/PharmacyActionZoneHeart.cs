/*
 * Forwards stethoscope touches on one of two heart zones, baby or mother, to the stethoscope tool
 * controller, which counts them. The zone is marked finished once that controller reports its side
 * done. Leaving the zone sets that side's animation back to Idle.
 */
using UnityEngine;

public class PharmacyActionZoneHeart : ActionZoneCollisionTimedAction {

    /// <summary>
    /// The type picks which counter and animator of the stethoscope controller this zone drives.
    /// </summary>
    public enum TypeOfZone:int {
        Baby = 1,
        Mother = 2
    }

    public TypeOfZone type;
    public PharmacyMainZoneController controller;
    public Animator girlAnimator;

    public PharmacyActionZoneHeart otherZone;

    public override void DoActionWithActionObject(ActionObject actionObject)
    {
        base.DoActionWithActionObject(actionObject);
        // The controller is fetched from the current tool instance on each drop, so it follows
        // whichever tool was spawned.
        PharmacyStethoscopeToolController _controller = controller.toolInstantiate.GetComponent<PharmacyStethoscopeToolController>();
        if (type == TypeOfZone.Baby)
        {
            _controller.DoActionBaby(actionObject);
            // The controller reports a side finished only after five touches on it.
            if(_controller.babyIsFinish)
            isFinished = true;
        }
        else
        {
            _controller.DoActionMother(actionObject);
            if (_controller.motherIsFinish)
            isFinished = true;
        }
    }

    public void OnTap() {
        girlAnimator.SetTrigger("OnTap");
    }

    protected override void OnCollisionExitHandler (ActionObject actionObject) {
        base.OnCollisionExitHandler(actionObject);
        PharmacyStethoscopeToolController _controller = controller.toolInstantiate.GetComponent<PharmacyStethoscopeToolController>();
        if (type == TypeOfZone.Baby)
        { 
            _controller.babyAnim.Play("Idle");
        }
        else { 
            _controller.motherAnim.Play("Idle");
        }

    }
}
