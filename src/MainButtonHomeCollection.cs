/*
 * Sends the player to the home menu scene; on the first call it also saves the persisted
 * HomeCollectionFirstTime flag as true.
 */
using UnityEngine;
using com.CYNORIX.GameManagerFramework;

public class MainButtonHomeCollection : MonoBehaviour {
	
	bool firsTime;

	public void goToHome()
	{
		if(!PersistenceManager.GetExecBool("HomeCollectionFirstTime"))
		{						
			PersistenceManager.SaveExecBool("HomeCollectionFirstTime", true);
			LoadLevel(ScenesDefinitions.MENU_HOME);
		}
		else
		{
			LoadLevel(ScenesDefinitions.MENU_HOME);
		}
	}

	void LoadLevel(string _level)
	{
		// While GameManager reports a load in progress, the request is dropped.
		if(!GameManager.Instance.isLoading)
		{
			GameManager.Instance.LoadLevel(_level);
		}
	}
}
