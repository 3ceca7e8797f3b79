/*
 * Feeds 2D trigger contacts into the zone. Enter, stay and exit events reach the overridable
 * handlers only while the zone is active and the other collider's object carries an allowed
 * ActionObject. SetActive also switches the required collider on or off, so no triggers arrive
 * while the zone is inactive.
 */
using UnityEngine;

[RequireComponent (typeof (Collider2D))]
public class ActionZoneCollision : ActionZone 
{
	public bool releaseRequired = false;

	[Debug]
	public ActionObjectCollision _currentActionObject = null;

	protected Collider2D _collider;

	/// <summary>
	/// Start caches the collider, so a SetActive call made before Start runs would find _collider
	/// null.
	/// </summary>
	public virtual void Start()
	{
		_collider = GetComponent<Collider2D>();
	}

	public override void SetActive(bool active)
	{
		base.SetActive(active);

		_collider.enabled = active;
	}
	
	public virtual void DoActionWithNotAllowedActionObject(ActionObject actionObject)
	{
		
	}

	/// <summary>
	/// Colliders without an ActionObject, or with a type that is not allowed, produce no handler
	/// call.
	/// </summary>
	protected virtual void OnTriggerEnter2D(Collider2D collider)
	{
		if (_active)
		{
			ActionObject actionObject = collider.gameObject.GetComponent<ActionObject>();
			if (actionObject != null && IsAllowedActionObject(actionObject))
			{
				OnCollisionEnterHandler(actionObject);
			}	
		}
	}
	
	protected virtual void OnTriggerExit2D(Collider2D collider)
	{
		if (_active)
		{
			ActionObject actionObject = collider.gameObject.GetComponent<ActionObject>();
			if (actionObject != null && IsAllowedActionObject(actionObject))
			{
				OnCollisionExitHandler(actionObject);
			}	
		}
	}

	protected virtual void OnTriggerStay2D(Collider2D collider)
	{
		if (_active)
		{
			ActionObject actionObject = collider.gameObject.GetComponent<ActionObject>();
			if (actionObject != null && IsAllowedActionObject(actionObject))
			{
				OnCollisionStayHandler(actionObject);
			}	
		}
	}

	protected virtual void OnCollisionEnterHandler(ActionObject actionObject)
	{
	}
	protected virtual void OnCollisionExitHandler(ActionObject actionObject)
	{
	}
	protected virtual void OnCollisionStayHandler(ActionObject actionObject)
	{
	}
}
