/*
 * Non-draggable variant of the zone collision logic. It reacts only to allowed trigger zones,
 * raising OnCollide and acting at once unless the zone requires a release. This class has no
 * mouse-up handling, so a releaseRequired zone is only recorded in _currentActionZone and is not
 * acted on here.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ActionObjectCollisionStatic : ActionObject {
	public delegate void OnCollideDelegate(ActionObject actionObject, ActionZoneCollision zone);

	[Debug] public ActionZoneCollision _currentActionZone;
	protected ActionZoneCollision _lastActionZone;
	private bool _hasCollisioned;
	public bool HasCollisioned {
		get {
			return _hasCollisioned;
		}
	}
	public event ActionObjectCollisionStatic.OnCollideDelegate OnCollide;

	protected virtual void OnTriggerEnter2D(Collider2D collider) {
		ActionZoneCollision zone = collider.gameObject.GetComponent<ActionZoneCollision>();
		// Disallowed zones are ignored entirely, unlike in the draggable variant.
		if (zone != null && zone.IsAllowedActionObject(this)) {
			if (OnCollide != null) {
				OnCollide(this, zone);
			}   
            OnCollisionEnterHandler(zone);
        }
	}
	
	
	protected virtual void OnCollisionEnterHandler(ActionZoneCollision zone){
        _currentActionZone = zone;
        if (!_currentActionZone.releaseRequired){
        	DoAction();
        	_currentActionZone.DoActionWithActionObject(this);
        }
	}
	
	protected virtual void OnTriggerExit2D(Collider2D collider) {
        ActionZoneCollision zone = collider.gameObject.GetComponent<ActionZoneCollision>();
        if (zone != null && zone.IsAllowedActionObject(this)) {
            OnCollisionExitHandler(zone);
        }
	}
	
	protected virtual void OnCollisionExitHandler(ActionZoneCollision zone){
		// Exiting a zone other than the one held keeps the current zone.
		if (_currentActionZone == zone) {
            _currentActionZone = null;
        }
    }

	protected virtual void DoAction() {
		_hasCollisioned = true;
	}
}
