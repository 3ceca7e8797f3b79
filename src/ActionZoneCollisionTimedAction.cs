/*
 * Repeats the zone action while one collision action object stays in the trigger. Each stay event
 * adds frame time to a timer and calls DoActionWithActionObject once the timer reaches repeatTime.
 * A new object entering, or any exit, resets the timer and the tracked object.
 */
using UnityEngine;

public class ActionZoneCollisionTimedAction : ActionZoneCollision
{
	[Range(0.1f, 10f)]
	public float repeatTime = 0.5f;

	[Debug]
	public float _currentTime = 0;

	private void ResetTimer()
	{
		_currentTime = 0;
	}

	protected override void OnCollisionEnterHandler(ActionObject actionObject)
	{
		ActionObjectCollision actionObjectCollision = (actionObject as ActionObjectCollision);

		if (actionObjectCollision != null && _currentActionObject != actionObjectCollision)
		{
			ResetTimer();
		}

		if (actionObjectCollision != null)
		{
			_currentActionObject = actionObjectCollision;
		}
	}

	protected override void OnCollisionExitHandler(ActionObject actionObject)
	{
		ResetTimer();
		_currentActionObject = null;
	}
	
	protected override void OnCollisionStayHandler(ActionObject actionObject)
	{
		base.OnCollisionStayHandler(actionObject);

		ActionObjectCollision actionObjectCollision = (actionObject as ActionObjectCollision);
		
		// With repeatTime 0.5 at 60 fps, the timer reaches 0.5 after about 30 stay events. The
		// next stay event then fires the action and restarts from zero without adding time.
		if (_currentActionObject == actionObjectCollision)
		{
			if (_currentTime >= repeatTime)
			{
				DoActionWithActionObject(actionObject);
				ResetTimer();
			}
			else
			{
				_currentTime += Time.deltaTime;
			}
		}
		else if (_currentActionObject == null && actionObjectCollision != null)
		{
			_currentActionObject = actionObjectCollision;
			ResetTimer();
		}
		else
		{
			// When a different object, or one that is not an ActionObjectCollision, stays, the
			// tracked object is cleared. Two overlapping objects therefore keep resetting each
			// other's timer.
			_currentActionObject = null;
			ResetTimer();
		}
	}
}
