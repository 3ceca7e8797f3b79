/*
 * Runs the Hall of Fame scene. After the base setup it hands the user data controller to the
 * trophy manager and lets the manager build the trophies, and on Init it can play an intro sound
 * after timeBeforeInitAudio seconds. It also offers switches for camera scrolling and the top menu
 * buttons, which the trophy manager and the purchase popup call when a popup opens and closes.
 */
using UnityEngine;
using System.Collections;

public class HallOfFameScene : AppScene
{
	//Fame Scene Managers
	//fame objects
	[RedNull]
	public HallOfFameActionObjectManager fameObjectsManager;
	//camera
	[RedNull]
    public TouchCameraControl           camera;
    public float timeBeforeInitAudio;
    public string initAudioId = string.Empty;

    public override void Init()
    {
        base.Init();
        PlayInitAudio();
    }

	protected override IEnumerator SetupScene ()
	{
		// Waits for the base setup coroutine to finish before configuring the trophies.
		yield return StartCoroutine(base.SetupScene());
		//setup fame Objects Manager
		fameObjectsManager.userDataController = userDataController;	
		fameObjectsManager.SetupFameObjects();
	}

    void PlayInitAudio()
    {
        // An empty initAudioId skips the delayed sound entirely.
        if (!string.IsNullOrEmpty(initAudioId))
            StartCoroutine(_PlayInitAudioCor());
    }
        
    IEnumerator _PlayInitAudioCor()
    {
        yield return new WaitForSeconds(timeBeforeInitAudio);
        PlayAudio(initAudioId);
    }

	public void ActiveCameraScroll()
	{
		camera._active = true;
        // _dragging is cleared on both activation and deactivation. Deactivation also calls Stop
        // on the camera.
        camera._dragging = false;

	}

	public void DeactiveCameraScroll()
	{
		camera._active = false;
        camera._dragging = false;
        camera.Stop();
    }

    public void ActivateTopButtons()
    {
		if(menuTop != null)
		{
			menuTop.SetAllBtnActive(true);
		}
    }

    public void DeactivateTopButtons()
    {
		if(menuTop != null)
		{
			menuTop.SetAllBtnActive(false);
		}
	}
}
