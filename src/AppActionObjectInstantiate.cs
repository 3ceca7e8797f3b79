/*
 * Acts as a source that spawns a draggable clone from a prefab when the user starts dragging it.
 * The clone is put under the controller's drag placeholder at the source's position and registered
 * with the controller as paired with this source. It is then put straight into the DRAG state,
 * following the pointer. Because the mouse release reaches the object that was pressed, the source
 * forwards OnMouseUp to its clone.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using com.CYNORIX.GameManagerFramework;

public class AppActionObjectInstantiate : ActionObjectDrag
{
	[RedNull]
	public GameObject prefab;
	[Debug]
	public ActionObjectDrag _clone;

	#region overriden methods

	protected override void OnBeginDragHandler (PointerEventData eventData)
	{
		AppActionObjectController appManager = manager as AppActionObjectController;
		if(appManager.IsActionObjectAllowed2Instantiate(this))
		{
			// The controller decides whether a clone may be made. If it refuses, nothing is
			// spawned and the drag does nothing.
			GameObject cloneObject = (GameObject) Instantiate(prefab);
			ActionObjectDragFollow cloneAodf = cloneObject.GetComponent<ActionObjectDragFollow>();
			// The scale is cached before SetParent and restored after it, because reparenting with
			// world position kept rewrites localScale.
			Vector3 originalScale = cloneAodf.CachedTransform.localScale;
			_clone = cloneAodf;
			// Assumes the prefab carries AppActionObjectCollision. The flag makes the clone play
			// its drag sound in Start.
			AppActionObjectCollision acoNew = cloneAodf as AppActionObjectCollision;
			acoNew.isInstantiateObject = true;
			cloneAodf.CachedTransform.SetParent(appManager.dragPlaceholder);
			appManager.SetPairCloneSource(_clone, this);
			// X and y come from the source and z from the placeholder, so the clone sits on the
			// drag layer's depth.
			cloneAodf.CachedTransform.position = new Vector3(_transform.position.x, _transform.position.y, appManager.dragPlaceholder.position.z);
			cloneAodf.InitPosition = cloneAodf.CachedTransform.position;
			cloneAodf.CachedTransform.localScale = originalScale;
			cloneAodf.SetManager(appManager);
			// Keeps the grab point, so the clone follows the pointer without jumping its centre
			// onto the cursor.
			cloneAodf.Offset = _transform.position - Camera.main.ScreenToWorldPoint(Input.mousePosition);
			cloneAodf.state = ActionObjectDragState.DRAG;
			cloneAodf.follow = true;
                        
		}
	}

	protected virtual void OnMouseUp()
	{
		if(_clone != null)
		{
			// The clone never got the press, so it must get the release from here to run its drop
			// or return logic. _clone is cleared so a later release is not forwarded twice.
			_clone.SendMessage("OnMouseUp", SendMessageOptions.DontRequireReceiver);
			_clone = null;
		}
	}

    public virtual void hideObject()
    {
        GetComponent<Image>().enabled = false;
    }

    public virtual void showObject()
	{
	    GetComponent<Image>().enabled = true;
	}

	public override void hideObject (ActionObjectDrag a)
	{
		base.hideObject (a);
		a.GetComponent<Image>().enabled = false;
		a.GetComponent<BoxCollider2D>().enabled = false;
		Image[] images = a.GetComponentsInChildren<Image>();
		for(int i=0;i<images.Length;i++)
		{
			images[i].enabled = false;
		}
	}
	
	public override void showObject (ActionObjectDrag a)
	{
		base.showObject (a);
		a.GetComponent<Image>().enabled = true;
		a.GetComponent<BoxCollider2D>().enabled = true;
		Image[] images = a.GetComponentsInChildren<Image>();
		for(int i=0;i<images.Length;i++)
		{
			images[i].enabled = true;
		}
	}
	
	/// <summary>
	/// Only the collider is toggled: the source stays visible but stops receiving pointer input.
	/// Without a BoxCollider2D this does nothing.
	/// </summary>
	public override void SetActive (bool active)
	{
		BoxCollider2D collider = GetComponent<BoxCollider2D>();
		if(collider)
		{
			collider.enabled = active;
		}
	}
	
	#endregion
}
