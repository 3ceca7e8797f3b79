using UnityEngine;

/// <summary>
/// While the needle touches this zone, the sleeve sew animation runs; leaving the zone pauses it.
/// </summary>
public class BabyShopActionZoneSleeveSew : ActionZoneCollision
{
    public Animator sleeveAnim;


    private BabyShopActionObjectNeedle _actionObject;

    public override void DoActionWithActionObject(ActionObject actionObject)
    {

        _actionObject = actionObject as BabyShopActionObjectNeedle;
        _actionObject.needleAnim.Play("Use");
        sleeveAnim.enabled = true;
        sleeveAnim.Play("SewUp");
    }

    protected override void OnCollisionExitHandler(ActionObject actionObject)
    {
        base.OnCollisionExitHandler(actionObject);
        sleeveAnim.enabled = false;
        // _actionObject is set only in DoActionWithActionObject, so an exit before any action
        // leaves the needle animation alone.
        if (_actionObject != null)
            _actionObject.needleAnim.Play("Idle");
    }
}
