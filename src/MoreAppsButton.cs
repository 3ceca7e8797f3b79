/*
 * Loads the home collection scene, first deactivating the current scene's buttons when that scene
 * is an AppScene.
 */
using UnityEngine;
using com.CYNORIX.GameManagerFramework;

public class MoreAppsButton : MonoBehaviour
{

	void Start ()
	{	
	}

	public void gotoHomeCollection()
	{
		AppScene appScene = GameManager.Instance.currentScene as AppScene;
		if(appScene != null)
		{
			appScene.DeactivateButtons();
		}
		
		GameManager.Instance.LoadLevel(ScenesDefinitions.SCENE_HOMECOLLECTION);
	}
}
