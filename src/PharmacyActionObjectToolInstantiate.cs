/*
 * Starts a drag by spawning a copy of the tool prefab at this source's position, but only when the
 * controller allows it, so the player drags the clone and not the source. The clone is parented to
 * the controller's drag placeholder and paired with this source. It is put straight into the
 * dragging state, and its syrup or tool component gets a back reference to this source.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class PharmacyActionObjectToolInstantiate : AppActionObjectInstantiate {

	protected override void OnBeginDragHandler (PointerEventData eventData) {
		AppActionObjectController _controller = manager as AppActionObjectController;
		if (_controller.IsActionObjectAllowed2Instantiate (this)) {
			GameObject go = (GameObject)GameObject.Instantiate (prefab);

			ActionObjectDragFollow ao = go.GetComponent<ActionObjectDragFollow> ();

			// The prefab's local scale is read before SetParent and written back after it, so
			// reparenting under the placeholder does not leave the clone rescaled.
			Vector3 localScale = ao.CachedTransform.localScale;

			_clone = ao;

			(ao as AppActionObjectCollision).isInstantiateObject = true;

			ao.CachedTransform.SetParent (_controller.dragPlaceholder);

			_controller.SetPairCloneSource (_clone, this);
			// X and y come from the source and z comes from the placeholder, so the clone starts
			// over the source on the drag layer.
			ao.CachedTransform.position = new Vector3(_transform.position.x, _transform.position.y, _controller.dragPlaceholder.position.z);
			ao.InitPosition = ao.CachedTransform.position;
			ao.CachedTransform.localScale = localScale;
			ao.SetManager (_controller);
			// Offset holds the gap between the source and the pointer when the drag begins, so the
			// clone does not jump to the pointer.
			ao.Offset = _transform.position - Camera.main.ScreenToWorldPoint (Input.mousePosition);

			ao.state = ActionObjectDrag.ActionObjectDragState.DRAG;
			ao.follow = true;
			if (ao.type == ActionObjectType.SIRUO) {
				ao.GetComponent<PharmacyActionObjectSirup> ().source = this;
			} else {
				ao.GetComponent<PharmacyActionObjectTool> ().source = this;
			}
		}
	}
}
