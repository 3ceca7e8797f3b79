/*
 * Spawns a copy of the prefab at this object's position when a drag begins. The copy is put in
 * DRAG state and set following the mouse, with this position as its home for the comeback.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ActionObjectDragInstantiate : ActionObjectDrag {
	[RedNull] public GameObject prefab;
	

	protected override void OnBeginDragHandler(PointerEventData eventData) {
		GameObject instance = (GameObject)Instantiate(prefab); 
		ActionObjectDragFollow instanceActionObject = instance.GetComponent<ActionObjectDragFollow>();
		
        instanceActionObject.InitPosition = _transform.position;
        instanceActionObject.state = ActionObjectDrag.ActionObjectDragState.DRAG;

		instance.transform.position = _transform.position;
        instanceActionObject.follow = true;
	}
}
