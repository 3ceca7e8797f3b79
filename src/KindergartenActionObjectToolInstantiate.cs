/*
 * When a drag starts and the controller allows it, spawns a draggable tool clone from this source
 * and sets it up to follow the pointer at once.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
public class KindergartenActionObjectToolInstantiate : AppActionObjectInstantiate
{
	protected override void OnBeginDragHandler(PointerEventData eventData)
	{
		AppActionObjectController _manager = manager as AppActionObjectController;
        if (_manager.IsActionObjectAllowed2Instantiate(this))
        {
            GameObject clone = Instantiate(prefab);
            ActionObjectDragFollow dragfollow = clone.GetComponent<ActionObjectDragFollow>();
            // Captured before reparenting, because SetParent keeps world scale and so may change
            // localScale; it is restored below.
            Vector3 originalScale = dragfollow.CachedTransform.localScale;
            _clone = dragfollow;
            AppActionObjectCollision appdragfollow = dragfollow as AppActionObjectCollision;
            appdragfollow.isInstantiateObject = true;
            dragfollow.CachedTransform.SetParent(_manager.dragPlaceholder);
            _manager.SetPairCloneSource(_clone, this);
            // Keeps the source's x and y but takes the placeholder's z, so the clone sits at the
            // drag layer's depth.
            dragfollow.CachedTransform.position = new Vector3(_transform.position.x, _transform.position.y, _manager.dragPlaceholder.position.z);
            dragfollow.InitPosition = dragfollow.CachedTransform.position;
            dragfollow.CachedTransform.localScale = originalScale;
            clone.GetComponent<KindergartenActionObjectTool>().source = this;
            dragfollow.SetManager(_manager);
            // Offset is the source position minus the pointer's world point, so the clone keeps
            // the grab point relative to the pointer instead of snapping its centre to it.
            dragfollow.Offset = _transform.position - Camera.main.ScreenToWorldPoint(Input.mousePosition);
            dragfollow.state = ActionObjectDrag.ActionObjectDragState.DRAG;
            dragfollow.follow = true;
        }
    }
}
