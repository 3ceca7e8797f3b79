/*
 * Lets a separate pointer target drive an ActionObjectDragFollow. Pressing the pointer on this
 * object turns on following with a zero offset and raises OnFollow. Releasing it turns on the
 * comeback and raises OnComeback. When autoDisableCollider is set, this object's own Collider2D is
 * disabled while held and enabled again on release. On Start the object can be placed a fixed
 * distance from the main camera along z.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ActionObjectDragController : CustomMono, IPointerDownHandler, IPointerUpHandler {
	public delegate void OnFollowDelegate(ActionObjectDragFollow actionObject);
	public delegate void OnComebackDelegate(ActionObjectDragFollow actionObject);
	
	[RedNull] public ActionObjectDragFollow actionObjectDragFollow;

	private Collider2D collider;
	
	/// <summary>
	/// When true, the collider is switched off on pointer down and back on at pointer up.
	/// </summary>
	public bool autoDisableCollider = true;
	public bool autoLocateZFromCamera = true;
	public int distToCamera = 10;
	
	public event ActionObjectDragController.OnFollowDelegate OnFollow;
	public event ActionObjectDragController.OnComebackDelegate OnComeback;
	
	
	protected virtual void Start() {
		collider = GetComponent<Collider2D>();
		if (collider == null) {
			Debug.LogWarning("[ActionZoneDragControl] collider == NULL");
		}
		
		if (actionObjectDragFollow == null) {
			Debug.LogWarning("[ActionZoneDragControl] actionObjectDragFollow == NULL");
		}
		
		if (autoLocateZFromCamera) {
			Vector3 camPos = Camera.main.transform.position;
			// Example: a camera at z = -10 with distToCamera 10 puts this object at z = 0.
			transform.position = new Vector3(transform.position.x, transform.position.y, camPos.z + (float)distToCamera);	
		}
	}
	                   
	protected virtual void OnDestroy() {
		collider = null;
	}
	
	public virtual void OnPointerDown(PointerEventData eventData) {
		if (_active) {
			OnPointerDownHandler(eventData);
		}
	}
	
	public virtual void OnPointerUp(PointerEventData eventData) {
		if (_active) {
			OnPointerUpHandler(eventData);
		}
	}
	
		
	public virtual void ActivateActionObjectFollow() {
		if (actionObjectDragFollow != null) {
			actionObjectDragFollow.follow = true;
			actionObjectDragFollow.comeback = false;
            // A zero offset makes the follower's target the pointer's world position itself,
            // instead of keeping the point where it was grabbed.
            actionObjectDragFollow.Offset = new Vector3(0f, 0f, 0f);
			if (OnFollow != null) {
				OnFollow(actionObjectDragFollow);
			}
		}	
	}
	
	
	public virtual void DeactivateActionObjectFollow() {
		if (actionObjectDragFollow != null) {
			actionObjectDragFollow.follow = false;
			// With comeback set, the follower's LateUpdate eases it back to its initial position.
			actionObjectDragFollow.comeback = true;
			if (OnComeback != null) {
				OnComeback(actionObjectDragFollow);
			}
		}
	}
	
	public virtual void SetColliderActive(bool active) {
		if (collider != null) {
			collider.enabled = active;	
		}
	}
	
	protected virtual void OnPointerDownHandler(PointerEventData eventData) {
		ActivateActionObjectFollow();
		if (autoDisableCollider) {
			SetColliderActive(false);
		}
	}
	
	protected virtual void OnPointerUpHandler(PointerEventData eventData) {
		DeactivateActionObjectFollow();
		if (autoDisableCollider) {
			SetColliderActive(true);
		}
	}
}
