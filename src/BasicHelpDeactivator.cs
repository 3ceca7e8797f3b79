/*
 * Base for components that turn off help items by id: DeactivateHelpItems passes helpIdList to the
 * current scene's help manager and does nothing when the list or manager is absent.
 */
using System.Collections.Generic;

using UnityEngine;

using com.CYNORIX.GameManagerFramework;

public abstract class BasicHelpDeactivator : MonoBehaviour 
{
	public List<string> helpIdList;

	protected void DeactivateHelpItems()
	{
		if(helpIdList == null) return;

		HelpManager helpManager = GetHelpManager();
		if(helpManager != null)
		{
			helpManager.DeactivateHelpItemList(helpIdList);
		}
	}

	protected virtual HelpManager GetHelpManager()
	{
		if(GameManager.exists)
		{
			Scene scene = GameManager.Instance.currentScene as Scene;
			if(scene != null)
			{
				return scene.helpManager;
			}
		}
		
		return null;
	}
}
