using UnityEngine.Events;

/// <summary>
/// Slot of a puzzle pop-up: finished once its piece is dropped on it; OnFinished lets the pop-up check completion.
/// </summary>
public class ActionZonePuzzle : ActionZoneCollision
{
	public UnityEvent OnFinished;

	public override void DoActionWithActionObject(ActionObject actionObject)
	{
		base.DoActionWithActionObject(actionObject);
		isFinished = true;
		OnFinished.Invoke();
	}
}
