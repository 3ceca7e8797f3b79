/*
 * Makes a draggable follower react to 2D trigger zones. Entering an allowed zone raises OnCollide,
 * then acts at once, or waits for the mouse release if the zone has releaseRequired set. A
 * disallowed zone is remembered and handled the same way, through its own callback. OnMouseUp runs
 * any deferred zone action before the base release logic ends the drag and starts the comeback.
 */
using UnityEngine;
using UnityEngine.EventSystems;

[RequireComponent(typeof(Collider2D))]
public class ActionObjectCollision : ActionObjectDragFollow {
	public delegate void OnCollideDelegate(ActionObjectDragFollow actionObject, ActionZoneCollision zone);

	[Debug] public ActionZoneCollision _currentActionZone;
	protected ActionZoneCollision _lastActionZone;
	/// <summary>
	/// Last disallowed zone entered; it is cleared when that zone is left or its deferred action
	/// runs at release.
	/// </summary>
	protected ActionZoneCollision _currentNotAllowedActionZone;
	private bool _hasCollisioned;
	public bool HasCollisioned {
		get {
			return _hasCollisioned;
		}
	}
	public event ActionObjectCollision.OnCollideDelegate OnCollide;

	protected virtual void OnTriggerEnter2D(Collider2D collider) {
		ActionZoneCollision zone = collider.gameObject.GetComponent<ActionZoneCollision>();
		if (zone != null) {
			if (zone.IsAllowedActionObject(this)) {
				if (OnCollide != null) {
					OnCollide(this, zone);
				}
                
                OnCollisionEnterHandler(zone);
			}else{
				_currentNotAllowedActionZone = zone;
				if (!zone.releaseRequired){
					_currentNotAllowedActionZone.DoActionWithNotAllowedActionObject(this);
				}
			}
		}
	}
	
	public override void OnMouseUp() {
		// Captured before the branches below may clear _currentActionZone, so it still holds the
		// zone the object was over at release, or null.
		_lastActionZone = _currentActionZone;
		if (_currentActionZone != null && _currentActionZone.releaseRequired) {
			DoAction();
			_currentActionZone.DoActionWithActionObject(this);
			_currentActionZone = null;
		}else if (_currentNotAllowedActionZone != null && _currentNotAllowedActionZone.releaseRequired) {
			_currentNotAllowedActionZone.DoActionWithNotAllowedActionObject(this);
			_currentNotAllowedActionZone = null;
		}
		// The base release runs last, so any zone action happens while state is still DRAG.
		base.OnMouseUp();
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
        if (zone != null) {
        	if (zone.IsAllowedActionObject(this)){
	            OnCollisionExitHandler(zone);
        	}else if (_currentNotAllowedActionZone == zone){
        		_currentNotAllowedActionZone = null;
        	}
        }
	}
	
	protected virtual void OnCollisionExitHandler(ActionZoneCollision zone){
		// Only the zone currently held is cleared, so leaving an older overlapping zone keeps the
		// newer one.
		if (_currentActionZone == zone) {
            _currentActionZone = null;
        }
    }

	protected virtual void DoAction() {
		_hasCollisioned = true;
	}
}
