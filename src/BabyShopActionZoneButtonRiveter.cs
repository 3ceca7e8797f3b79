/*
 * Riveter zone: while the riveter overlaps it, the riveter plays "Use" and the button plays
 * "SewUp". On exit the button animation stops, the riveter returns to "Idle", and a finished zone
 * turns its collider off.
 */
using UnityEngine;

public class BabyShopActionZoneButtonRiveter: ActionZoneCollision {
	public Animator buttonAnim;	
	private BabyShopActionObjectRiveter _actionObject;
	public override void DoActionWithActionObject(ActionObject actionObject){
		_actionObject = actionObject as BabyShopActionObjectRiveter;
		_actionObject.riveterAnim.enabled = true;
		_actionObject.riveterAnim.Play ("Use");
		buttonAnim.enabled=true;
		buttonAnim.Play("SewUp");
	}
	protected override void OnCollisionExitHandler(ActionObject actionObject){
		base.OnCollisionExitHandler(actionObject);
		buttonAnim.enabled=false;    
		if(_actionObject != null) _actionObject.riveterAnim.Play ("Idle");
		if(isFinished) {
			GetComponent<BoxCollider2D>().enabled=false;
		}
	}
}
