/*
 * Controls the top menu bar: home, hall of fame, shop and rate buttons, mute toggle, a settings
 * panel that opens by animation, and an in-game promo button. The settings panel is a small state
 * machine: a toggle starts an Animator clip through a coroutine and sets ANIMATING, and the
 * completion callback sets OPENED or CLOSED. The promo button is hidden while settings are open
 * and shown again once they close. On scene init the mute icon is synced and the promo button is
 * placed for the current scene.
 */
using UnityEngine;
using com.CYNORIX.GameManagerFramework;

public class MenuTopController : ScenePlug
{
	[RedNull]public GameObject homeBtnGameObject;
	[RedNull]public GameObject settingsGameObject;
	[RedNull]public Animator animatorSettings;

	public UserDataViewController userDataView;

	[RedNull]public MuteButtonView muteButton;

	[RedNull]public Transform ingamePromoBtn;

	private const string ANIM_SETTINGS_DO_IN = "Touch_Out";
	private const string ANIM_SETTINGS_DO_OUT = "Touch_In";

	/// <summary>
	/// Holds the running settings animation; each completion handler clears it.
	/// </summary>
	private Coroutine _settingsMenuCor;

	/// <summary>
	/// Starts CLOSED, so the first toggle opens the panel.
	/// </summary>
	private SettingsStateEnum settingsState = SettingsStateEnum.CLOSED;

	protected override void OnSceneInit (BaseScene scene)
	{
		base.OnSceneInit (scene);

		SetupMuteButtonView ();

		// The config check also protects ShouldShowIngamePromoButton, which reads currentConfig
		// with no null check of its own.
		if (ingamePromoBtn != null && SingletonGameObject<HomeCollectionManager>.Instance.currentConfig != null)
		{
			SetupIngamePromoButton();
		}
	}
	
	protected override void OnSceneUnload ()
	{
		base.OnSceneUnload ();
	}
	
	public void OnHomeButtonClick ()
	{
		AppScene appScene = currentScene as AppScene;
		if (appScene != null)
		{
			appScene.GoHome ();
		}
	}
	
	public void OnUserPointsButtonClick ()
	{
		SingletonGameObject<GameManager>.Instance.LoadLevel (ScenesDefinitions.SCENE_HALLOFFAME);
	}

	
	public void OnShopButtonClick ()
	{
		AppScene appScene = currentScene as AppScene;
		if (appScene != null)
		{
			// PurchaseUtils returns an empty string when the scene's popup key has no mapping.
			SingletonGameObject<PaymentsManager>.Instance.ShowStorePopUp(PurchaseUtils.GetPurchasePopupId(appScene.purchasePopupId));
			AnalyticsManager.GetInstance().TrackNavigationStore(AnalyticsStoreSource.BUTTON);

		}
	}

	public void OnRateClick ()
	{
		// Rate app.
		Application.OpenURL("https://play.google.com/store/apps/details?id=com.elvetec.mnb3");
		AnalyticsManager.GetInstance().TrackNavigationStar();
	}

	/// <summary>
	/// Flips mute, redraws the icon, then reports true when sound is now on.
	/// </summary>
	public void AudioManagerMute()
	{
		if (!AudioManager.Instance.isMute)
		{
			AudioManager.Instance.Mute();
		}
		else
		{
			AudioManager.Instance.UnMute();
		}
		SetupMuteButtonView();
		AnalyticsManager.GetInstance().TrackSoundSettings(!AudioManager.Instance.isMute);

	}

	public void SetupMuteButtonView()
	{
		if (muteButton != null)
		{
			muteButton.SetupButton(AudioManager.Instance.isMute);
		}
	}
	
	public void SetBtnSettingsActive(bool active)
	{
		if (settingsGameObject != null)
		{
			settingsGameObject.SetActive (active);
		}
	}
	
	public void SetBtnHomeActive(bool active)
	{
		if (homeBtnGameObject != null)
		{
			homeBtnGameObject.SetActive (active);
		}
	}

	/// <summary>
	/// Looks the ConfigIngamePromoButton up again on every call and does nothing when it is
	/// missing.
	/// </summary>
	public void SetIngamePromoBtnActive(bool active)
	{
		if (ingamePromoBtn != null)
		{
			if (active)
			{
				ConfigIngamePromoButton igpb = ingamePromoBtn.GetComponentInChildren<ConfigIngamePromoButton>();
				if (igpb != null)
				{
					igpb.ShowButton();
				}
			}
			else
			{
				ConfigIngamePromoButton igpb = ingamePromoBtn.GetComponentInChildren<ConfigIngamePromoButton>();
				if (igpb != null)
				{
					igpb.HideButton();
				}
			}
		}
	}
	
	public void SetAllBtnActive(bool active)
	{
		SetBtnSettingsActive(active);
		SetBtnHomeActive(active);
		SetIngamePromoBtnActive(active);
	}

	/// <summary>
	/// While ANIMATING neither branch runs, so taps during an animation are dropped.
	/// </summary>
	public void DoOpenCloseSettings()
	{
		if (settingsState == SettingsStateEnum.OPENED)
		{
			DoCloseSettings();
		}
		else if (settingsState == SettingsStateEnum.CLOSED)
		{
			DoOpenSettings();
		}
	}

	/// <summary>
	/// With no animator it only warns and the state stays CLOSED; otherwise the callback sets
	/// OPENED when the clip ends.
	/// </summary>
	private void DoOpenSettings()
	{
		if (animatorSettings == null)
		{
			Debug.LogWarning("[MenuTopController] animatorSettings == NULL");
			return;
		}

		settingsState = SettingsStateEnum.ANIMATING;

		_settingsMenuCor = StartCoroutine(animatorSettings.Play(ANIM_SETTINGS_DO_IN, HandleSettingsOpened));

		if (ingamePromoBtn != null)
		{
			ConfigIngamePromoButton igpb = ingamePromoBtn.GetComponentInChildren<ConfigIngamePromoButton>();
			if (igpb != null)
			{
				igpb.HideButton();
			}
		}
	}

	private void HandleSettingsOpened()
	{
		settingsState = SettingsStateEnum.OPENED;
		_settingsMenuCor = null;
	}
	
	/// <summary>
	/// With no animator it only warns and the state stays OPENED.
	/// </summary>
	private void DoCloseSettings()
	{
		if (animatorSettings == null)
		{
			Debug.LogWarning("[MenuTopController] animatorSettings == NULL");
			return;
		}

		settingsState = SettingsStateEnum.ANIMATING;
		
		_settingsMenuCor = StartCoroutine(animatorSettings.Play(ANIM_SETTINGS_DO_OUT, HandleSettingsClosed));
	}

	private void HandleSettingsClosed()
	{
		settingsState = SettingsStateEnum.CLOSED;
		_settingsMenuCor = null;

		// Ingame promo button
		if (ingamePromoBtn != null)
		{
			ConfigIngamePromoButton igpb = ingamePromoBtn.GetComponentInChildren<ConfigIngamePromoButton>();
			if (igpb != null)
			{
				igpb.ShowButton();
			}
		}
	}

	/// <summary>
	/// Only switches the button on; when ShouldShowIngamePromoButton is false its active state is
	/// left as it was. The Home scene gets the HOME position and every other scene ACTIVITY.
	/// </summary>
	private void SetupIngamePromoButton()
	{
		bool isIngamePromoButtonToShow = ShouldShowIngamePromoButton();
		
		if (isIngamePromoButtonToShow)
		{
			ingamePromoBtn.gameObject.SetActive(isIngamePromoButtonToShow);
			IngamePromoButtonPosition btnPosition;
			if (Application.loadedLevelName == ScenesDefinitions.SCENE_HOME)
			{
				btnPosition = IngamePromoButtonPosition.HOME;
			}
			else
			{
				btnPosition = IngamePromoButtonPosition.ACTIVITY;
			}
			
			ConfigIngamePromoButton igpb = ingamePromoBtn.GetComponentInChildren<ConfigIngamePromoButton>();
			if (igpb == null)
			{
				Debug.LogWarning("[MenuTopController] ConfigIngamePromoButton missing!!");
			}
			else
			{
				igpb.SetButtonPosition(btnPosition);
			}
		}
	}
	
	/// <summary>
	/// True only when the loaded scene is one of the eight listed and the home collection config
	/// has ingamePromoActive set.
	/// </summary>
	private bool ShouldShowIngamePromoButton()
	{
		
		return (( Application.loadedLevelName == ScenesDefinitions.SCENE_HOME ||
				 Application.loadedLevelName == ScenesDefinitions.SCENE_KINDERGARTEN ||
				 Application.loadedLevelName == ScenesDefinitions.SCENE_PHARMACY ||
				 Application.loadedLevelName == ScenesDefinitions.SCENE_DRESSUP ||
				 Application.loadedLevelName == ScenesDefinitions.SCENE_CATERING ||
				 Application.loadedLevelName == ScenesDefinitions.SCENE_BODYPAINT ||
				 Application.loadedLevelName == ScenesDefinitions.SCENE_BABYSHOP ||
				 Application.loadedLevelName == ScenesDefinitions.SCENE_HALLOFFAME) && 
				SingletonGameObject<HomeCollectionManager>.Instance.currentConfig.ingamePromoActive);
	}

	private enum SettingsStateEnum
	{
		ANIMATING = 1,
		OPENED = 2,
		CLOSED = 3
	}
}
