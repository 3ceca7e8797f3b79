/*
 * Shows two help groups while the object is dragged, one for each of two named zones. Starting a
 * drag plays groupId unless the first zone is finished, and plays groupId2 unless the second zone
 * is finished. Release and reset stop both groups. With stopOnCollide, touching an unfinished zone
 * stops that zone's group early.
 */
using UnityEngine;

[RequireComponent(typeof(ActionObjectDragFollow))]
public class OnDragAndNotFinishZoneHelpTrigger : BasicHelpTrigger 
{
	public string groupId2;
	public string searchedZone;
	public string searchedZone2;

	public bool stopOnCollide = true;
	
	private ActionZoneCollision finishableZone;
	private ActionZoneCollision finishableZone2;
	private ActionObjectDragFollow actionObjectDragFollow;
	private ActionObjectCollision actionObjectCollision;

	void Awake()
	{
		actionObjectDragFollow = GetComponent<ActionObjectDragFollow>();
		actionObjectCollision = GetComponent<ActionObjectCollision>();

		// Both zone names must match scene objects carrying PharmacyActionZoneHeart when Awake
		// runs.
		finishableZone = GameObject.Find(searchedZone).GetComponent<PharmacyActionZoneHeart>();
		finishableZone2 = GameObject.Find(searchedZone2).GetComponent<PharmacyActionZoneHeart>();

		actionObjectDragFollow.OnBeginDrag += Play;
		actionObjectDragFollow.OnRelease += Stop;
		actionObjectDragFollow.OnReset += Stop;
		
		if(stopOnCollide && actionObjectCollision != null)
		{
			actionObjectCollision.OnCollide += StopOnCollide;
		}
	}

	/// <summary>
	/// Unsubscribes the same handlers that Awake added, so the drag and collision components stop
	/// calling this trigger.
	/// </summary>
	void OnDestroy()
	{
		actionObjectDragFollow.OnBeginDrag -= Play;
		actionObjectDragFollow.OnRelease -= Stop;
		actionObjectDragFollow.OnReset -= Stop;
		
		if(actionObjectCollision != null)
		{
			actionObjectCollision.OnCollide -= StopOnCollide;
		}
	}

	private void Play(ActionObjectDragFollow actionObject)
	{
		HelpManager helpManager = GetHelpManager();		

		if(helpManager != null && !finishableZone.isFinished)
		{					
			helpManager.PlayHelpGroup(groupId);
		}
		
		if (helpManager != null && !finishableZone2.isFinished)
		{					
			helpManager.PlayHelpGroup(groupId2);
		}
	}

	private void Stop(ActionObjectDragFollow actionObject)
	{
		HelpManager helpManager = GetHelpManager();		
		if(helpManager != null)
		{					
			helpManager.StopHelpGroup(groupId);
			helpManager.StopHelpGroup(groupId2);
		}
	}

	private void StopOnCollide(ActionObjectDragFollow actionObject, ActionZoneCollision zone)
	{		
		if(zone == null || zone.isFinished)
			return;

		HelpManager helpManager = GetHelpManager();		
		if(helpManager != null)
		{
			// Any zone other than the first one, not only the second, stops groupId2.
			if(zone == finishableZone)
				helpManager.StopHelpGroup(groupId);
			else
				helpManager.StopHelpGroup(groupId2);
		}
	} 
}
