/*
 * Routes EventSystem drag callbacks to overridable handlers and tracks a drag state that runs from
 * IDLE through POTENTIAL_DRAG and DRAG to END_DRAG. Each public callback does nothing while
 * _active is false. A drag begins only when the pointer's first movement passes the direction
 * filter.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ActionObjectDrag : ActionObject, IInitializePotentialDragHandler, IBeginDragHandler, IDragHandler, IEndDragHandler {
	public enum ActionObjectDragState {
		IDLE,
		POTENTIAL_DRAG,
		DRAG,
		END_DRAG
	}
	
	public Direction2D direction = Direction2D.ALL;
    [Range(0, 90)]
    public float directionOffset = 0;

	public ActionObjectDrag.ActionObjectDragState state;
	[HideInInspector]
	public bool dragging {
		get {
			return state == ActionObjectDrag.ActionObjectDragState.DRAG;
		}
	}

	public void OnInitializePotentialDrag(PointerEventData eventData) {
		if (_active) {
			OnInitializePotentialDragHandler(eventData);
		}
	}
	
	public void OnBeginDrag(PointerEventData eventData) {
		// The begin-drag delta decides the direction; a drag that starts the wrong way never
		// reaches the handler, so state stays POTENTIAL_DRAG.
		if (_active && TrigonometryUtils.IsV2InDirection2D(eventData.delta, direction, directionOffset)) {
			OnBeginDragHandler(eventData);
		}
	}
	
	public void OnDrag(PointerEventData eventData) {
		if (_active) {
			OnDragHandler(eventData);
		}
	}
	
	public void OnEndDrag(PointerEventData eventData) {
		if (_active) {
			OnEndDragHandler(eventData);
		}
	}
	
	protected virtual void OnInitializePotentialDragHandler(PointerEventData eventData) {
		state = ActionObjectDrag.ActionObjectDragState.POTENTIAL_DRAG;
	}
	
	protected virtual void OnBeginDragHandler(PointerEventData eventData) {
		state = ActionObjectDrag.ActionObjectDragState.DRAG;
	}
	
	protected virtual void OnDragHandler(PointerEventData eventData) {
	}
	
	protected virtual void OnEndDragHandler(PointerEventData eventData) {	
		state = ActionObjectDrag.ActionObjectDragState.END_DRAG;
	}
	public override void Reset() {
		base.Reset();
		// Only the drag state is rewound here; type and actionState keep their values.
		state = ActionObjectDrag.ActionObjectDragState.IDLE;
	}

	public override void hideObject(ActionObjectDrag a) {
    }

    public override void showObject(ActionObjectDrag a) {
    }

}
