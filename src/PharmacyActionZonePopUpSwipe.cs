using UnityEngine;

/// <summary>
/// Swipe zone of a pharmacy pop-up (turned on by the cuff drop): a swipe finishes it and asks the pop-up to check its zones.
/// </summary>
public class PharmacyActionZonePopUpSwipe : ActionZoneDrag
{
	public PharmacyPopUpActivityBase managerPopUp;

	public override void DoAction()
	{
		base.DoAction();
		isFinished = true;
		managerPopUp.zoneFinish = true;
	}
}
