using UnityEngine;

public class SystemUIController_Android : MonoBehaviour
{

	void Start ()
	{
        DisableNavUI();
        
    }
    
    void Update()
    {
        // On Android the back button goes back to the home menu, or quits the app from the home menu or title
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            GoBack();
        }
    }

    void OnApplicationPause(bool pauseStatus)
    {
        // Check when android is resumed again
        if (!pauseStatus)
        {
            // Navigation UI is hidden again on every resume, since the system may show it while
            // paused.
            DisableNavUI();
        }
    }

	void OnLevelWasLoaded(int level)
	{
		// It is also hidden again after every level load.
		DisableNavUI();
	}

    private void GoBack()
    {
        // Back quits from home or title, is ignored on splash, and loads the home menu anywhere
        // else.
        if(Application.loadedLevelName == ScenesDefinitions.MENU_HOME || Application.loadedLevelName == ScenesDefinitions.SCENE_TITLE )
        {
            Application.Quit();
        }
        else if (Application.loadedLevelName!= ScenesDefinitions.SCENE_SPLASH)
        {
            com.CYNORIX.GameManagerFramework.GameManager.Instance.LoadLevel(ScenesDefinitions.MENU_HOME);
        }
    }
    
    private void DisableNavUI()
    {
        DisableSystemUI.DisableNavUI();
    }
}
