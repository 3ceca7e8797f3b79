/*
 * Plays help items while the object is being dragged and stops them on release, on reset, or
 * optionally when it collides with a zone. Awake attaches the handlers and OnDestroy detaches
 * them. The collision handler is attached only if stopOnCollide was set at Awake and a collision
 * component exists.
 */
using UnityEngine;

[RequireComponent (typeof(ActionObjectDragFollow))]
public class OnDragHelpTrigger : BasicHelpTrigger
{
	protected ActionObjectDragFollow actionObjectDragFollow;
	protected ActionObjectCollision actionObjectCollision;

	public bool stopOnCollide = true;
	public bool whenZoneIsFinished = true;

	private void Awake ()
	{
		actionObjectDragFollow = GetComponent<ActionObjectDragFollow> ();
		actionObjectCollision = GetComponent<ActionObjectCollision> ();

		actionObjectDragFollow.OnBeginDrag += Play;
		actionObjectDragFollow.OnRelease += Stop;
		actionObjectDragFollow.OnReset += Stop;

		if (stopOnCollide && actionObjectCollision != null) 
		{
			actionObjectCollision.OnCollide += StopOnCollide;
		}
	}

	void OnDestroy ()
	{
		actionObjectDragFollow.OnBeginDrag -= Play;
		actionObjectDragFollow.OnRelease -= Stop;
		actionObjectDragFollow.OnReset -= Stop;
		
		if (actionObjectCollision != null) 
		{
			actionObjectCollision.OnCollide -= StopOnCollide;
		}
	}
	
	void Play (ActionObjectDragFollow actionObject)
	{
		PlayHelpItems ();
	}
	
	void Stop (ActionObjectDragFollow actionObject)
	{
		StopHelpItems ();
	}

	void StopOnCollide (ActionObjectDragFollow actionObject, ActionZoneCollision zone)
	{
		if(zone != null)
		{
			// With whenZoneIsFinished set, help stops only for zones not yet finished; otherwise
			// any non-null zone stops it.
			if(whenZoneIsFinished)
			{
				if(!zone.isFinished)
				{
					StopHelpItems ();
				}
			}
			else
			{
				StopHelpItems ();
			}
		}
	}
}
