/*
 * Converts pointer drags over the zone into repeated actions. Each drag event maps the pointer to
 * world space and works out the step direction on the configured axis. DoAction fires each time
 * the pointer travels distance in one allowed direction without turning. OnEnable sets that
 * distance from the collider's size, InitializeDrag seeds the positions when a drag may start, and
 * _active gates every drag event.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

[RequireComponent (typeof (Collider2D))]
public class ActionZoneDrag : ActionZone, IInitializePotentialDragHandler, IBeginDragHandler, IDragHandler, IEndDragHandler 
{
	public Direction2D direction;

	[Tooltip("Distance based on Collider Distance")]
	[Range(0.1f, 0.9f)]
	public float distanceRatio = 0.5f;
	[Debug]
	public float distance;

	[Debug]
	public Vector3 initialPosition;
	[Debug]
	public Vector3 currentPosition;
	[Debug]
	public Vector3 lastPosition;
	[Debug]
	public Direction2D lastDirection;
	[Debug]
	public Direction2D currentDirection;

	#region MonoBehaviour_Methods

	/// <summary>
	/// Horizontal wins when direction has both axes set. A collider 4 units wide with distanceRatio
	/// 0.5 gives a distance of 2. With neither axis set, distance keeps its previous value.
	/// </summary>
	public virtual void OnEnable()
	{
		if ((direction & Direction2D.HORIZONTAL) != 0)
		{
			distance = GetComponent<Collider2D>().bounds.size.x * distanceRatio;
		}
		else if ((direction & Direction2D.VERTICAL) != 0)
		{
			distance = GetComponent<Collider2D>().bounds.size.y * distanceRatio;
		}
	}
	#endregion
	#region IDragHandler implementation

	public void OnInitializePotentialDrag (PointerEventData eventData)
	{
		if (_active)
		{
			OnInitializePotentialDragHandler(eventData);
		}
	}

	public void OnBeginDrag (PointerEventData eventData)
	{
		if (_active)
		{
			OnBeginDragHandler(eventData);
		}
	}

	public void OnDrag (PointerEventData eventData)
	{
		if (_active)
		{
			OnDragHandler(eventData);
		}
	}

	public void OnEndDrag (PointerEventData eventData)
	{
		if (_active)
		{
			OnEndDragHandler(eventData);
		}
	}

	#endregion

	#region ActionZoneDrag_DragHandlers

	protected virtual void OnInitializePotentialDragHandler(PointerEventData eventData)
	{
		InitializeDrag(eventData);
	}

	protected virtual void OnBeginDragHandler(PointerEventData eventData)
	{

	}

	protected virtual void OnDragHandler(PointerEventData eventData)
     {
		if (direction == Direction2D.NONE)
		{
			return;
		}
		
		// lastPosition must be copied before currentPosition changes, because
		// GetCurrentDirection2D compares the two.
		lastPosition = currentPosition;
        currentPosition = Camera.main.ScreenToWorldPoint(new Vector3(eventData.position.x, eventData.position.y, 0));
		
		lastDirection = currentDirection;
		currentDirection = GetCurrentDirection2D();
		// A step against the allowed direction is ignored but still becomes lastDirection. The
		// next allowed step then counts as a turn and restarts the measurement.
		if (!IsAllowedDirection(currentDirection))
		{
			return;
		}

		// A turn restarts the measurement from this point. For example, with distance 2, a
		// 2.5-unit run to the right fires DoAction once and measures again from where it fired.
		if (currentDirection != lastDirection)
		{
			initialPosition = currentPosition;
		}
		else
		{
			float dist = Vector3.Distance(currentPosition, initialPosition);
			if (dist >= distance)
			{
				DoAction();
				initialPosition = currentPosition;
			}
		}
    }

	protected virtual void OnEndDragHandler(PointerEventData eventData)
	{
		
	}
	#endregion
	#region ActionZoneDrag_Helpers

	protected virtual void InitializeDrag(PointerEventData eventData)
	{
		initialPosition = Camera.main.ScreenToWorldPoint(new Vector3(eventData.position.x, eventData.position.y, 0));
		currentPosition = initialPosition;
		lastPosition = initialPosition;
	}

	/// <summary>
	/// Only the axis checked first is read, so a horizontal setup ignores y. A zero step on that
	/// axis returns NONE.
	/// </summary>
	protected Direction2D GetCurrentDirection2D()
	{
		Direction2D dir = Direction2D.NONE;

		Vector3 targetDir = currentPosition - lastPosition;
		if ((direction & Direction2D.HORIZONTAL) != 0)
		{
			if (targetDir.x > 0) // RIGHT
			{
				dir |= Direction2D.RIGHT;
			}
			else if (targetDir.x < 0) // LEFT
			{
				dir |= Direction2D.LEFT;
			}
		}
		else if ((direction & Direction2D.VERTICAL) != 0)
		{
			if (targetDir.y > 0) // UP
			{
				dir |= Direction2D.UP;
			}
			else if (targetDir.y < 0) // DOWN
			{
				dir |= Direction2D.DOWN;
			}
		}
		return dir;
	}
	
	/// <summary>
	/// True only when every flag in dir is also set in direction.
	/// </summary>
	protected bool IsAllowedDirection(Direction2D dir)
	{
		if ((direction & dir) == dir)
		{
			return true;
		}
		return false;
	}
	#endregion
	#region ActionObjectDrag_ActionDispatchers

	public override void DoAction()
	{

	}
	#endregion
}
