/*
 * Plays help during drags until the object first collides with a zone; after that, drags no longer
 * start it. Release and reset stop help. The collision handler is attached only when stopOnCollide
 * is set at Awake and a collision component exists.
 */
using UnityEngine;

[RequireComponent (typeof(ActionObjectDragFollow))]
public class UntilEndOfFirstDragHelpTrigger : BasicHelpTrigger
{
	protected ActionObjectDragFollow actionObjectDragFollow;
	protected ActionObjectCollision actionObjectCollision;

	public bool stopOnCollide = true;
	public bool whenZoneIsFinished = true;

	/// <summary>
	/// Set by the first collision with a non-null zone and never reset here, so the block is
	/// permanent for this component.
	/// </summary>
	private bool firstCollision = false;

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
		if(!firstCollision)
		{
			PlayHelpItems ();
		}
	}
	
	void Stop (ActionObjectDragFollow actionObject)
	{
		StopHelpItems ();
	}
	
	void StopOnCollide (ActionObjectDragFollow actionObject, ActionZoneCollision zone)
	{
		if(zone != null)
		{
			firstCollision = true;
			StopHelpItems ();
		}
	}
}
