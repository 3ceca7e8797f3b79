/*
 * A tap here also selects the object, and taps are ignored while the controller is inactive.
 */
using UnityEngine;

public class AppSelectableActionObjectController : AppActionObjectController
{
	public ActionObject actionObjectTest;

	public void SelectTest()
	{
		DoTapWithActionObject(actionObjectTest);
	}

	/// <summary>
	/// Selects even when the base call returns early because receiverActionZone is missing.
	/// </summary>
	public override void DoTapWithActionObject(ActionObject actionObject)
	{
		if (!_active)
		{
			return;
		}

		base.DoTapWithActionObject(actionObject);

		Select(actionObject);
	}
}
