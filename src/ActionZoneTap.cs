/*
 * Treats any pointer press followed by a release on the zone as a tap, with no time limit, and
 * calls DoTap on release. Both events are ignored while _active is false.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ActionZoneTap : ActionZone, IPointerDownHandler, IPointerUpHandler 
{
	public enum ActionZoneTapState
	{
		IDLE,
		POTENTIAL_TAP,
		TAP
	}
	
	public ActionZoneTapState state = ActionZoneTapState.IDLE;
	
	public virtual void OnPointerDown(PointerEventData eventData)
    {
		if (_active)
		{
			OnPointerDownHandler(eventData);
		}
    }
	
	public virtual void OnPointerUp(PointerEventData eventData)
    {
		if (_active)
		{
        	OnPointerUpHandler(eventData);
		}
    }
	
	protected virtual void OnPointerDownHandler(PointerEventData eventData)
	{
		state = ActionZoneTapState.POTENTIAL_TAP;
	}
	
	/// <summary>
	/// Release returns state to IDLE before DoTap runs, so the TAP value is never set here.
	/// </summary>
	protected virtual void OnPointerUpHandler(PointerEventData eventData)
	{
		state = ActionZoneTapState.IDLE;
		DoTap();
	}
	protected virtual void DoTap()
	{
	}
}
