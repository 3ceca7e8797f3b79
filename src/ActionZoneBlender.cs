using System.Collections.Generic;
using UnityEngine.Events;

/// <summary>
/// Blender of a recipe pop-up: takes each ingredient of the recipe (its allowed types) once and is
/// finished when all are in; OnIngredientReceived lets the pop-up check completion.
/// </summary>
public class ActionZoneBlender : ActionZoneCollision
{
	public UnityEvent OnIngredientReceived;

	public override void DoActionWithActionObject(ActionObject actionObject)
	{
		base.DoActionWithActionObject(actionObject);
		List<ActionObjectType> pending = new List<ActionObjectType>(allowedActionObjects);
		pending.Remove(actionObject.type);
		allowedActionObjects = pending.ToArray();
		isFinished = allowedActionObjects.Length == 0;
		OnIngredientReceived.Invoke();
	}
}
