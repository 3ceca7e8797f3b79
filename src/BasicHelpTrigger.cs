/*
 * Base for triggers that play or stop the help group named by groupId on the current scene's
 * HelpManager. PlayHelpItems and StopHelpItems do nothing when groupId is empty or no manager is
 * found. GetHelpManager reaches the manager through the GameManager's current scene, and
 * subclasses may override it.
 */
using UnityEngine;
using com.CYNORIX.GameManagerFramework;

public abstract class BasicHelpTrigger : MonoBehaviour
{
	[RedNull]
	public string groupId;


	protected void PlayHelpItems()
	{
		if(string.IsNullOrEmpty(groupId))
		{
			return;
		}
		
		HelpManager helpManager = GetHelpManager();
		if(helpManager != null)
		{
			helpManager.PlayHelpGroup(groupId);
		}
	}

	protected void StopHelpItems()
	{
		if(string.IsNullOrEmpty(groupId))
		{
			return;
		}
		
		HelpManager helpManager = GetHelpManager();		
		if(helpManager != null)
		{
			helpManager.StopHelpGroup(groupId);
		}
	}

	protected virtual HelpManager GetHelpManager()
	{
		if(SingletonGameObject<GameManager>.exists)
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
