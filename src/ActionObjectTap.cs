/*
 * Turns a pointer press and release on an action object into a tap: the down event records the
 * real time, and the up event calls DoTap when the press was short enough. Both events are ignored
 * while _active is false.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ActionObjectTap : ActionObject, IPointerDownHandler, IPointerUpHandler 
{
	public enum ActionObjectTapState
	{
		IDLE,
		POTENTIAL_TAP,
		TAP
	}

	public ActionObjectTapState state = ActionObjectTapState.IDLE;

	[Debug]
	public float _time;

	public bool useMaxDownTime = true;

	[Range(0.1f, 5f)]
	public float maxDownTime = 1.0f;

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
		state = ActionObjectTapState.POTENTIAL_TAP;
		_time = Time.realtimeSinceStartup;
	}

	protected virtual void OnPointerUpHandler(PointerEventData eventData)
	{
		state = ActionObjectTapState.IDLE;
		// With useMaxDownTime on and maxDownTime 1.0, a press held for 0.3 s taps and one held for
		// 1.2 s does not. Afterwards _time holds the press length, no longer the down time.
		if (!useMaxDownTime || Time.realtimeSinceStartup - _time < maxDownTime)
		{
			DoTap();
		}
		_time = Time.realtimeSinceStartup - _time;
	}

	protected virtual void DoTap()
	{

	}
}
