/*
 * Disables each listed help trigger component when DeactivateAll runs, skipping null entries,
 * while leaving the components attached.
 */
using UnityEngine;
using System.Collections.Generic;

public class DeactivateGroupHelpTrigger : MonoBehaviour 
{
	public List<BasicHelpTrigger> deactivatorHelpTriggers;

	public void DeactivateAll()
	{
		for(byte i = 0; i < deactivatorHelpTriggers.Count; i++) 
		{
			if(deactivatorHelpTriggers[i] != null)
			{
				deactivatorHelpTriggers[i].enabled = false;
			}
		}
	}
}
