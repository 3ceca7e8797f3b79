/*
 * Routes objects dropped on the main dress-up zone by their type. A wardrobe pick swaps the
 * garment scroll. A girl or baby pick re-dresses the main or baby puppet. A photo pick starts a
 * photo session, either at once or after a confirmation popup. Garments arrive through
 * SetupGarment from the garment zones, and every counted action reports a running total to the
 * scene. The curtain and photo coroutines turn the scene's buttons off while they run and back on
 * when they end.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using com.CYNORIX.GameManagerFramework;

public class DressupMainActionZone : ActionZone
{
	[RedNull]
	public DressupScene scene;
	
	[RedNull]
	public DressupSetup sceneSetup;
	
	[RedNull]
	public PuppetSetup puppetSetup;

	[RedNull]
	public PuppetSetup puppetSetupBaby;

	[RedNull]
	public com.CYNORIX.PopUpsManager.PopUpsSource popupSource;

	[RedNull]
	public PhotoSessionManager photoSessionManager;

	public float timeToStartPhotoSession = 1f;

	public ParticlesController particles;

	public Animator curtainAnimator;

	const string CURTAIN_DO_IN = "DoIn";
	const string CURTAIN_DO_OUT = "DoOut";

	public string audioIdSetupGirl 					= string.Empty;
	public string audioIdSetupBaby 					= string.Empty;
	public string audioIdSetupWardrobe 				= string.Empty;
	public string audioIdDropGarment				= string.Empty;
	public string audioIdDropGarmentVoice			= string.Empty;

	/// <summary>
	/// True while _SetupPuppet runs; SetupPuppetAnim will not start a second run while it is set,
	/// and DressupSetup reads it through IsGirlBeingSetup.
	/// </summary>
	bool _isGirlBeingSetup;

	/// <summary>
	/// _totalGarmentCounter counts every garment drop, and _uniqueGarmentCounter counts distinct
	/// garment ids recorded in usedGarments; dropping ids A, A, B gives totals of 3 and 2.
	/// </summary>
	int _totalGarmentCounter;
	int _uniqueGarmentCounter;
	/// <summary>
	/// Counts wardrobe, girl, baby and garment picks plus finished photo sessions, and is sent as a
	/// running total on each change.
	/// </summary>
	int _totalActionCounter;
	List<string> usedGarments;

	public bool IsGirlBeingSetup { get { return _isGirlBeingSetup; } }

	protected override void Awake()
	{
		base.Awake();
		usedGarments = new List<string>();
	}

	/// <summary>
	/// Removes this component's handlers from the popup source and the photo session manager, so
	/// their later events no longer reach it.
	/// </summary>
	void OnDestroy()
	{
		scene = null;
		sceneSetup = null;
		usedGarments.Clear();
		usedGarments = null;

		if (popupSource != null)
			popupSource.popUpGroupLoaded.RemoveListener (HandlePhotoPopupConfirmationLoaded);
		
		if (photoSessionManager != null)
		{
			photoSessionManager.OnPhotoSessionFinished -= EndPhotoSession;
			photoSessionManager.OnSavingInGalleryFail -= FailPhotoSession;
		}
	}

	public override void DoActionWithActionObject(ActionObject actionObject)
	{
		if (actionObject.type == ActionObjectType.WARDROBE)
		{
			DataToolConfigStatic data = actionObject.GetComponent<DataToolConfigStatic>();

			if (data == null)
			{
				Debug.LogWarning(string.Format("[DressupMainController] actionObject {0} has no data",
					actionObject.gameObject.name));
				return;
			}

			WardrobeConfigStatic wardrobeConfig = data.toolConfigStatic as WardrobeConfigStatic;

			if (wardrobeConfig == null)
			{
				Debug.LogWarning(string.Format("[DressupMainController] actionObject {0} has no Wardrobe valid data",
					actionObject.gameObject.name));
				return;
			}

			// A wardrobe switch is skipped while the garment scroll is busy, but the tap below is
			// still counted as an action.
			if (sceneSetup.garmentsController.IsIdle())
			{
				SetupWardrobe(wardrobeConfig);
				scene.PlayAudio(audioIdSetupWardrobe);
			}

			_totalActionCounter++;
			SendActionEvent();
		}
		else if (actionObject.type == ActionObjectType.DRESSUP_GIRL)
		{
			DataToolConfigStatic data = actionObject.GetComponent<DataToolConfigStatic>();

			if (data == null)
			{
				Debug.LogWarning(string.Format("[DressupMainController] actionObject {0} has no data",
					actionObject.gameObject.name));
				return;
			}

			GirlConfigStatic girlConfig = data.toolConfigStatic as GirlConfigStatic;

			if (girlConfig == null)
			{
				Debug.LogWarning(string.Format("[DressupMainController] actionObject {0} has no Girl valid data",
					actionObject.gameObject.name));
				return;
			}

			// The main puppet is re-dressed at once here, without the curtain sequence used by
			// _SetupPuppet.
			puppetSetup.SetupGirl(girlConfig);
			PlayParticlesSetupCharacter();
			scene.PlayAudio(audioIdSetupGirl);

			_totalActionCounter++;
			SendActionEvent();
		}
		else if (actionObject.type == ActionObjectType.DRESSUP_BABY)
		{
			DataToolConfigStatic data = actionObject.GetComponent<DataToolConfigStatic>();

			if (data == null)
			{
				Debug.LogWarning(string.Format("[DressupMainController] actionObject {0} has no data",
					actionObject.gameObject.name));
				return;
			}

			GirlConfigStatic girlConfig = data.toolConfigStatic as GirlConfigStatic;

			if (girlConfig == null)
			{
				Debug.LogWarning(string.Format("[DressupMainController] actionObject {0} has no Girl valid data",
					actionObject.gameObject.name));
				return;
			}

			puppetSetupBaby.SetupGirl(girlConfig);
			PlayParticlesSetupCharacter();
			scene.PlayAudio(audioIdSetupBaby);

			_totalActionCounter++;
			SendActionEvent();
		}
		else if (actionObject.type == ActionObjectType.PHOTO)
		{
			// A photo pick is not counted here; it is counted in EndPhotoSession once the session
			// finishes.
			InitPhotoSession();
		}
	}

	/// <summary>
	/// Called by DressupSetup at scene start; unlike a girl pick, it plays no particles or audio
	/// and counts no action.
	/// </summary>
	public void SetupGirl(GirlConfigStatic girlConfig)
	{
		if (puppetSetup == null)
		{
			Debug.LogWarning("[DressUpMainActionZone] puppetSetup == NULL");
			return;
		}

		if (girlConfig == null)
		{
			Debug.LogWarning(string.Format("[DressUpMainActionZone] girlConfig == NULL"));
			return;
		}

		puppetSetup.SetupGirl(girlConfig);
	}

	public void SetupBaby(GirlConfigStatic babyConfig)
	{
		if (puppetSetupBaby == null)
		{
			Debug.LogWarning("[DressupMainActionZone] puppetSetupBaby == NULL");
			return;
		}

		if (babyConfig == null)
		{
			Debug.LogWarning(string.Format("[DressupMainactionZone] babyConfig == NULL"));
			return;
		}
		
		puppetSetupBaby.SetupGirl(babyConfig);
	}

	/// <summary>
	/// Curtain-covered variant of a puppet change; it is ignored while another _SetupPuppet run is
	/// in progress.
	/// </summary>
	void SetupPuppetAnim(PuppetSetup puppet, GirlConfigStatic girlConfig)
	{
		if (puppet == null)
		{
			Debug.LogWarning("[DressUpMainActionZone] puppetSetup == NULL");
			return;
		}
		
		if (girlConfig == null)
		{
			Debug.LogWarning(string.Format("[DressUpMainActionZone] girlConfig == NULL"));
			return;
		}
		
		if (!_isGirlBeingSetup)
			StartCoroutine(_SetupPuppet(puppet, girlConfig));
	}

	/// <summary>
	/// Buttons off, curtain in, swap the puppet's setup, wait one frame, curtain out, buttons on;
	/// the change is made while the curtain covers the puppet.
	/// </summary>
	IEnumerator _SetupPuppet(PuppetSetup puppet, GirlConfigStatic config)
	{
		Debug.LogFormat ("[DressupMainActionZone] Setup Puppet {0}", config.id);
		_isGirlBeingSetup = true;

		scene.DeactivateButtons();

		if (curtainAnimator != null)
		{
			curtainAnimator.Play (CURTAIN_DO_IN, 0);
			yield return StartCoroutine(curtainAnimator.WhilePlaying(CURTAIN_DO_IN, 0, 1));
		}

		puppet.SetupGirl(config);

		// Resumes only after the current frame has rendered, so the new setup is drawn once before
		// the curtain opens.
		yield return new WaitForEndOfFrame();

		if (curtainAnimator != null)
		{
			curtainAnimator.Play (CURTAIN_DO_OUT, 0);
			yield return StartCoroutine(curtainAnimator.WhilePlaying(CURTAIN_DO_OUT, 0, 1));
		}

		scene.ActivateButtons();

		_isGirlBeingSetup = false;
	}

	/// <summary>
	/// Any missing config logs a warning and returns before the coroutine starts, leaving both
	/// puppets as they were.
	/// </summary>
	public void SetupDefaultWardrobe(bool useCurtain = true)
	{
		if (sceneSetup == null)
		{
			Debug.LogWarning("[DressupMainActionZone] sceneSetup == NULL");
			return;
		}

		if (sceneSetup.dressupConfig == null)
		{
			Debug.LogWarning("[DressupMainActionZone] sceneSetup.dressupConfig == NULL");
			return;
		}

		if (sceneSetup.dressupConfig.defaultWardrobeMommy == null)
		{
			Debug.LogWarning("[DressupMainActionZone] sceneSetup.dressupConfig.defaultWardrobeMommy == NULL");
			return;
		}

		if (sceneSetup.dressupConfig.defaultWardrobeBaby == null)
		{
			Debug.LogWarning("[DressupMainActionZone] sceneSetup.dressupConfig.defaultWardrobeBaby == NULL");
			return;
		}

		// Started by name, the string overload that passes one argument to the coroutine.
		StartCoroutine("_SetupDefaultWardrobes", useCurtain);
	}

	/// <summary>
	/// Dresses the main puppet and then the baby one frame apart, with buttons off throughout; the
	/// curtain runs only when useCurtain is true and an animator is set.
	/// </summary>
	IEnumerator _SetupDefaultWardrobes(bool useCurtain)
	{
		scene.DeactivateButtons();

		if (useCurtain && curtainAnimator != null)
		{
			curtainAnimator.Play (CURTAIN_DO_IN, 0);
			yield return StartCoroutine(curtainAnimator.WhilePlaying(CURTAIN_DO_IN, 0, 1));
		}

		puppetSetup.SetupWardrobe(sceneSetup.dressupConfig.defaultWardrobeMommy);
		yield return new WaitForEndOfFrame();

		puppetSetupBaby.SetupWardrobe(sceneSetup.dressupConfig.defaultWardrobeBaby);
		yield return new WaitForEndOfFrame();

		if (useCurtain && curtainAnimator != null)
		{
			curtainAnimator.Play (CURTAIN_DO_OUT, 0);
			yield return StartCoroutine(curtainAnimator.WhilePlaying(CURTAIN_DO_OUT, 0, 1));
		}

		scene.ActivateButtons();
	}

	void SetupWardrobe(WardrobeConfigStatic wardrobeConfig)
	{
		if (sceneSetup == null)
		{
			Debug.LogWarning("[DressupMainActionZone] sceneSetup == NULL");
			return;
		}

		if (wardrobeConfig == null)
		{
			Debug.LogWarning("[DressupMainActionZone] wardrobeConfig == NULL");
			return;
		}

		// DressupSetup ignores this call while an animated rebuild is running or the garment
		// scroll is busy.
		sceneSetup.RebuildGarmentsScrollAnim(wardrobeConfig);
	}

	/// <summary>
	/// The puppet whose puppetId matches becomes the target and the other plays its secondary
	/// animation; the main puppet is checked first, so it wins if both share an id.
	/// </summary>
	public void SetupGarment(string puppetId, GarmentConfigStatic garmentConfig)
	{
		PuppetSetup puppet = null;
		PuppetSetup puppetSecondary = null;

		if (puppetSetup != null && puppetSetup.puppetId == puppetId)
		{
			puppet = puppetSetup;
			puppetSecondary = puppetSetupBaby;
		}
		else if (puppetSetupBaby != null && puppetSetupBaby.puppetId == puppetId)
		{
			puppet = puppetSetupBaby;
			puppetSecondary = puppetSetup;
		}

		// An unknown puppetId logs a warning and returns before any counter changes.
		if (puppet == null)
		{
			Debug.LogWarning("[DressUpMainActionZone] puppetSetup with Id == NULL");
			return;
		}

		if (garmentConfig == null)
		{
			Debug.LogWarning("[DressUpMainActionZone] garmentConfig == NULL");
			return;
		}

		_totalGarmentCounter++;

		if (!usedGarments.Contains(garmentConfig.id))
		{
			_uniqueGarmentCounter++;
			usedGarments.Add(garmentConfig.id);
		}

		_totalActionCounter++;
		SendActionEvent();

		// Objectives are checked with the updated counts before the garment is put on the puppet.
		scene.CheckObjectives(_totalGarmentCounter, _uniqueGarmentCounter);

		puppet.SetupGarment(garmentConfig);
		puppetSecondary.PlayAnimSecondary();
		scene.PlayAudio(audioIdDropGarment);
		scene.PlayAudio(audioIdDropGarmentVoice);
	}

	void PlayParticlesSetupCharacter()
	{
		// The Unity object test is false both for an unassigned and for a destroyed controller.
		if(particles)
		{
			particles.Play();
		}
	}

	void SendActionEvent()
	{
		// Sends the running total, not the single increment.
		scene.HandleSceneEvent(new SceneEventDataActionCount(_totalActionCounter));
	}

	/// <summary>
	/// Falls back to the popup source on the MainGUI singleton; if there is still none, the session
	/// starts without asking for confirmation.
	/// </summary>
	void InitPhotoSession()
	{
		if (popupSource == null)
			popupSource = SingletonGameObject<MainGUI>.Instance.popupSource;

		if (popupSource == null)
		{
			Debug.LogWarning("[DressUpMainActionZone] PopupSource is null");
			InitPhotoSessionDirectMode();
		}
		else
		{
			InitPhotoSessionPopUpMode();
		}
	}

	void InitPhotoSessionDirectMode()
	{
		// Does nothing while a session is already being processed; on this path help is hidden but
		// buttons stay active.
		if (photoSessionManager == null || photoSessionManager.processingPhotoSession)
			return;

		photoSessionManager.OnPhotoSessionFinished += EndPhotoSession;
		photoSessionManager.OnSavingInGalleryFail += FailPhotoSession;

		scene.DeactivateHelp();

		photoSessionManager.StartPhotoSession(timeToStartPhotoSession);
	}

	void InitPhotoSessionPopUpMode()
	{
		if (popupSource == null)
			popupSource = SingletonGameObject<MainGUI>.Instance.popupSource;

		if (popupSource == null)
			return;

		if (photoSessionManager == null || photoSessionManager.processingPhotoSession)
			return;

		// The listener is removed before being added, so repeated photo taps leave it registered
		// once.
		popupSource.OpenPopUp(PopupDefs.POPUP_CONFIRMATION);
		popupSource.popUpGroupLoaded.RemoveListener (HandlePhotoPopupConfirmationLoaded);
		popupSource.popUpGroupLoaded.AddListener (HandlePhotoPopupConfirmationLoaded);

		scene.DeactivateHelp();
	}

	void HandlePhotoPopupConfirmationLoaded(com.CYNORIX.PopUpsManager.PopUpAsset popupGroup)
	{
		// Unregisters itself so it runs once for each confirmation popup opened.
		popupSource.popUpGroupLoaded.RemoveListener (HandlePhotoPopupConfirmationLoaded);

		var layer = popupSource.GetPopupLayer(PopupDefs.POPUP_CONFIRMATION);
		if (layer != null)
		{
			var cast = layer as PopupConfirmationLayer;
			cast.Configure(InfoLocalizationDefs.PHOTO_CONFIRMATION);
			cast.OnOkClicked += HandelPhotoPopUpConfirmationOK;
			cast.OnCancelClicked += HandelPhotoPopUpConfirmationCancel;
		}
	}

	/// <summary>
	/// Subscribes to the finish and failure events, turns buttons off, starts the session after
	/// timeToStartPhotoSession seconds and records the photo in analytics.
	/// </summary>
	void HandelPhotoPopUpConfirmationOK()
	{
		if (photoSessionManager == null || !photoSessionManager.isActiveAndEnabled)
			return;

		photoSessionManager.OnPhotoSessionFinished += EndPhotoSession;
		photoSessionManager.OnSavingInGalleryFail += FailPhotoSession;

		scene.DeactivateButtons();

		photoSessionManager.StartPhotoSession (timeToStartPhotoSession);

		AnalyticsManager.GetInstance().TrackPhoto();
	}

	/// <summary>
	/// Cancelling only restores help, since the popup path never turned the buttons off.
	/// </summary>
	void HandelPhotoPopUpConfirmationCancel()
	{
		scene.ActivateHelp ();
	}

	/// <summary>
	/// Buttons come back 0.5 seconds later through _ActivateSceneAfterDelay, while help returns at
	/// once; the finish handler then unsubscribes itself.
	/// </summary>
	void EndPhotoSession()
	{
		StartCoroutine(_ActivateSceneAfterDelay(0.5f));

		_totalActionCounter++;
		SendActionEvent();

		scene.ActivateHelp ();
		photoSessionManager.OnPhotoSessionFinished -= EndPhotoSession;
	}

	/// <summary>
	/// Shows an info popup configured with the photo error text, then restores buttons and help;
	/// with no popup source it returns before any of these steps.
	/// </summary>
	void FailPhotoSession()
	{
		if (popupSource == null)
			return;

		popupSource.OpenPopUp(PopupDefs.POPUP_INFO);
		// Same remove-then-add step as the confirmation popup, so the handler is registered once.
		popupSource.popUpGroupLoaded.RemoveListener (HandleErrorPopupInfoLoaded);
		popupSource.popUpGroupLoaded.AddListener (HandleErrorPopupInfoLoaded);

		scene.ActivateButtons ();

		scene.ActivateHelp ();

		if (photoSessionManager != null)
			photoSessionManager.OnSavingInGalleryFail -= FailPhotoSession;
	}

	void HandleErrorPopupInfoLoaded(com.CYNORIX.PopUpsManager.PopUpAsset popupGroup)
	{
		popupSource.popUpGroupLoaded.RemoveListener (HandleErrorPopupInfoLoaded);

		var layer = popupSource.GetPopupLayer(PopupDefs.POPUP_INFO);
		if (layer != null)
		{
			var cast = layer as PopUpInfoLayer;
			cast.Configure(InfoLocalizationDefs.PHOTO_ERROR);
		}
	}

	IEnumerator _ActivateSceneAfterDelay(float waitTime)
	{
		yield return new WaitForSeconds (waitTime);
		scene.ActivateButtons ();
		yield return null;
	}
}
