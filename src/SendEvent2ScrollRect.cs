/*
 * Passes drag events received by this object on to every IScrollHandler component on its
 * ancestors, so a parent scroll view keeps scrolling when a drag starts on this child. Start
 * collects those parents once. The drag handlers forward each event while _active is true and
 * track the drag phase in state.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System;
using System.Collections.Generic;

public class SendEvent2ScrollRect : CustomMono, IInitializePotentialDragHandler, IBeginDragHandler, IDragHandler, IEndDragHandler {

	public enum SendEventState
	{
		IDLE,
		POTENTIAL_DRAG,
		DRAG,
		END_DRAG
	}

	public SendEventState state = SendEventState.IDLE;

	private List<IScrollHandler> parentIScrollHandler = new List<IScrollHandler>();

	protected virtual void Start()
	{
		SetIScrollableParents();
	}

	private void SetIScrollableParents()
	{
		// Walks from the direct parent up to the root, gathering every component that implements
		// IScrollHandler. The list is built once, so parents changed later are not picked up.
		for (Transform parentTransform = _transform.parent; parentTransform != null; parentTransform = parentTransform.parent)
		{
			foreach (Component component in parentTransform.GetComponents<Component>())
			{
	            if (component is IScrollHandler)
	                parentIScrollHandler.Add((IScrollHandler)component);
	        }
	    }
	}

	public void Reset()
	{
		state = SendEventState.IDLE;
	}

	#region IDragHandler implementation

	public virtual void OnInitializePotentialDrag (PointerEventData eventData)
	{
		if (_active)
		{
			SendEvent<IInitializePotentialDragHandler>((parent) => {
				parent.OnInitializePotentialDrag(eventData);
			});

			state = SendEventState.POTENTIAL_DRAG;
		}
	}

	public virtual void OnBeginDrag (PointerEventData eventData)
	{
		if (_active)
		{
			SendEvent<IBeginDragHandler>((parent) => {
				parent.OnBeginDrag(eventData);
			});
			state = SendEventState.DRAG;
		}
	}

	public virtual void OnDrag (PointerEventData eventData)
	{
		if (_active)
		{
			// If no OnBeginDrag reached this object, the first OnDrag forwards a begin event
			// first, so parents always see a begin before a drag.
			if (state != SendEventState.DRAG)
			{
				OnBeginDrag(eventData);
			}

			SendEvent<IDragHandler>((parent) => {
				parent.OnDrag(eventData);
			});
			state = SendEventState.DRAG;
		}
	}

	public virtual void OnEndDrag (PointerEventData eventData)
	{
		if (_active)
		{
			SendEvent<IEndDragHandler>((parent) => {
				parent.OnEndDrag(eventData);
			});
			// Ending a drag returns state straight to IDLE, so END_DRAG is never set here.
			state = SendEventState.IDLE;
		}
	}

	#endregion

	/// <summary>
	/// Each collected handler is cast to T, so every collected component must also implement T.
	/// ScrollRect implements all four drag interfaces.
	/// </summary>
	protected void SendEvent<T>(Action<T> action) where T : IEventSystemHandler
    {
        foreach (IScrollHandler handler in parentIScrollHandler)
        {
			action((T)handler);
        }
    }
}
