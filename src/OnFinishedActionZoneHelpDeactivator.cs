/*
 * Once its ActionZone reports finished, deactivates the listed help items and disables itself.
 */
using UnityEngine;

[RequireComponent(typeof(ActionZone))]
public class OnFinishedActionZoneHelpDeactivator : BasicHelpDeactivator 
{
	ActionZone actionZone;

	void Start()
	{
		actionZone = GetComponent<ActionZone>();
	}
	
	void Update()
	{
		if(actionZone.isFinished)
		{
			DeactivateHelpItems();
			enabled = false;
		}
	}
}
