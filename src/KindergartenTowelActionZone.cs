/*
 * Handles a towel drop zone for one baby type. On an action it starts that baby's drip animation
 * only if no object is already inside any zone, hides itself, hands the towel's source to the
 * controller and marks both itself and the controller finished. When an object leaves, that baby's
 * animation stops.
 */
using UnityEngine;

public class KindergartenTowelActionZone : ActionZoneCollision
{
    public babyType type;
    public KindergartenGotasController controller;
    public bool actionObjecInside;

    public enum babyType
    { 
        GIRL, BOY
    }
    

    public override void DoActionWithActionObject(ActionObject actionObject)
    {
        base.DoActionWithActionObject(actionObject);

        if (!controller.IsAnActionObjectInsideZones())
        {
            controller.StarBabyGotasAnim(type);
        }

        actionObjecInside = true;
        GetComponent<Animator>().Play("Disappears");
        KindergartenActionObjectTool ao = actionObject as KindergartenActionObjectTool;
        controller.sourceTowel = ao.source;
        isFinished = true;
        controller.isZoneFinish = true;
    }

    protected override void OnCollisionExitHandler(ActionObject actionObject)
    {
        base.OnCollisionExitHandler(actionObject);
        actionObjecInside = false;
        controller.StopBabyGotasAnim(type);
    }

}
