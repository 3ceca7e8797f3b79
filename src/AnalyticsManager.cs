/*
 * Routes game events to two analytics back ends, Adjust and GameAnalytics, through one scene
 * object that persists across scene loads. Awake keeps the first instance and destroys later
 * copies. It then appends the A/B test suffix to the GameAnalytics build versions and instantiates
 * the two manager prefabs as children, caching their manager components. Each public Track method
 * reads the loaded scene name where it needs one and forwards to whichever managers are non-null.
 * A disabled or missing back end therefore turns its calls into silent no-ops. Start sends the
 * app-start event after all of this setup.
 */
using UnityEngine;
using UnityEngine.Networking;
using GameAnalyticsSDK;
using GameAnalyticsSDK.Setup;

public class AnalyticsManager : MonoBehaviour {

    /// <summary>
    /// Set in Awake from the instantiated prefab, or to null when Adjust is switched off or has no
    /// prefab; while null, every Adjust call below is skipped.
    /// </summary>
    public AdjustManager adjustManager;
    /// <summary>
    /// Filled the same way as adjustManager; most Track methods reach only this manager.
    /// </summary>
    public GAManager gameAnalyticsManager;
    /// <summary>
    /// Awake appends the A/B suffix to its Build strings before either manager prefab is
    /// instantiated.
    /// </summary>
    public GameAnalyticsSDK.Setup.Settings gaSettings = null;

    public GameObject adjustPrefab = null;
    public GameObject gameAnalyticsPrefab = null;

    /// <summary>
    /// Shared by GetInstance and Awake; the first AnalyticsManager to run Awake claims it.
    /// </summary>
    protected static AnalyticsManager instance = null;

    /// <summary>
    /// Read only when the matching prefab is assigned; false leaves the matching manager field
    /// null.
    /// </summary>
    public bool activateAdjust = true;
    public bool activateGA = true;

    /// <summary>
    /// The instantiated prefabs, kept as children of this object.
    /// </summary>
    private GameObject adjustInstance = null;
    private GameObject gameAnalyticsInstance = null;

    // Control VARS
    private static bool startAppTracked = false;

    /// <summary>
    /// Returns the cached instance, or else searches the scene for an AnalyticsManager and marks
    /// its object to survive scene loads, so a caller that runs before any Awake still finds it.
    /// </summary>
    public static AnalyticsManager GetInstance()
    {
        if (instance == null)
        {
            instance = FindObjectOfType<AnalyticsManager>();
            DontDestroyOnLoad(instance.gameObject);
        }

        return instance;
    }

    /// <summary>
    /// A second copy, such as one placed in a later-loaded scene, destroys its whole object and
    /// returns before any setup, so only the first instance creates managers.
    /// </summary>
    void Awake()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(this);
        }
        else
        {
            if (this != instance)
            {
                Destroy(this.gameObject);
                return;
            }
        }

        ABType abType = ABTestManager.GetABType();
        string abTypeSuffix = ABTestManager.GetABTypeSuffix();

        // Runs before the managers are created below, so the Build entries already carry the
        // suffix when the prefabs are instantiated.
        SetGAVersionFromABTest(abTypeSuffix);

        // _____ Init Managers _____ //
        if (adjustPrefab != null)
        {
            // With a prefab but activateAdjust false, the manager stays null and only a warning is
            // logged.
            if (activateAdjust)
            {
                adjustInstance = (GameObject)GameObject.Instantiate(adjustPrefab);
                adjustInstance.transform.SetParent(transform);
				adjustManager = adjustInstance.GetComponent<AdjustManager> ();
            }
            else
            {
                adjustManager = null;
                Debug.LogWarning("Adjust not configured. Disabled");
            }
            
        }
        else
        {
            adjustManager = null;
            Debug.LogWarning("Adjust not configured. adjustPrefab is null");
        }

        if (gameAnalyticsPrefab != null)
        {
            if (activateGA)
            {
                // ConfigureGAComponent is called on the prefab's own component before the copy is
                // made, not on the instance created next.
                GAManager gaManager = gameAnalyticsPrefab.GetComponent<GAManager>();
                gaManager.ConfigureGAComponent();

                gameAnalyticsInstance = (GameObject)GameObject.Instantiate(gameAnalyticsPrefab);
                gameAnalyticsInstance.transform.SetParent(transform);
				gameAnalyticsManager = gameAnalyticsInstance.GetComponent<GAManager> ();
            }
            else
            {
                gameAnalyticsManager = null;
                Debug.LogWarning("GameAnalytics not configured. Disabled");
            }
            
        }
        else
        {
            gameAnalyticsManager = null;
            Debug.LogWarning("GameAnalytics not configured. gameAnalyticsInstance is null");
        }
        // _____ Init Managers END _____ //

        CheckManagersExistence();
        
    }

    /// <summary>
    /// Start runs after every Awake in the scene, so the managers created in Awake exist by now;
    /// the event is sent only while startAppTracked is false.
    /// </summary>
    void Start()
    {
        //La llamada a Start app la paso a start por que aun estan todos los managers conectados
        if (!startAppTracked)
        {
            TrackStartApp();
        }
    }

    /// <summary>
    /// Re-checks after each scene load and logs an error for any missing back end; it does not
    /// recreate managers.
    /// </summary>
    void OnLevelWasLoaded(int level)
    {
        CheckManagersExistence();
    }

    #region PURCHASE
    /// <summary>
    /// The only purchase outcome sent to both back ends; cancel and error reach GameAnalytics
    /// alone. The scene name comes from the legacy Application.loadedLevelName property.
    /// </summary>
    public void TrackPurchaseOk(string purchaseId)
    {
        if (adjustManager != null)
        {
            adjustManager.SendEventPurchase(purchaseId);
        }

        if (gameAnalyticsManager != null)
        {
            string gaSceneName = Application.loadedLevelName;
            gameAnalyticsManager.SendPurchase(purchaseId, gaSceneName, GAPurchaseResultType.OK);
        }
    }

    public void TrackPurchaseCancel(string purchaseId)
    {
        if (gameAnalyticsManager != null)
        {
            string gaSceneName = Application.loadedLevelName;
            gameAnalyticsManager.SendPurchase(purchaseId, gaSceneName, GAPurchaseResultType.CANCEL);
        }
    }

    public void TrackPurchaseError(string purchaseId)
    {
        if (gameAnalyticsManager != null)
        {
            string gaSceneName = Application.loadedLevelName;
            gameAnalyticsManager.SendPurchase(purchaseId, gaSceneName, GAPurchaseResultType.ERROR);
        }
    }

    #endregion PURCHASE

    #region PLAY_MANAGERS_CALLS

    /// <summary>
    /// Adjust receives the scene as a plain scene event, while GameAnalytics is told that a zone
    /// starts there.
    /// </summary>
    public void TrackPlayInScene()
    {
        string sceneName = Application.loadedLevelName;

        if (adjustManager != null)
        {
            adjustManager.SendScene(sceneName);
        }

        if (gameAnalyticsManager != null)
        {
            gameAnalyticsManager.ManageStartZone(sceneName);
        }
    }

    /// <summary>
    /// autoStartNextObjective, true by default, is passed through unchanged along with the scene
    /// name.
    /// </summary>
    public void TrackObjectiveCompleted(bool autoStartNextObjective = true)
    {
        string sceneName = Application.loadedLevelName;

        if (gameAnalyticsManager != null)
        {
            gameAnalyticsManager.SendObjectiveCompleted(sceneName, autoStartNextObjective);
        }
    }

    public void TrackObjectiveFailed()
    {
        string sceneName = Application.loadedLevelName;

        if (gameAnalyticsManager != null)
        {
            gameAnalyticsManager.SendObjectiveFailed(sceneName);
        }
    }

    public void TrackStartApp()
    {
        if (gameAnalyticsManager != null)
        {
            gameAnalyticsManager.SendStartApp();
        }
    }

	#endregion PLAY_MANAGERS_CALLS

	#region NAVIGATION
	/// <summary>
	/// STAR sends the scene name as the first detail and null as the second; the store, button and
	/// video variants put the scene second instead.
	/// </summary>
	public void TrackNavigationStar()
	{
		string sceneName = Application.loadedLevelName;

		if (gameAnalyticsManager != null)
		{
			gameAnalyticsManager.SendNavigation(GANavigationType.STAR, sceneName, null);
		}
	}

	/// <summary>
	/// The enum value's name, from ToString, becomes the first detail.
	/// </summary>
	public void TrackNavigationStore(AnalyticsStoreSource storeSource)
	{
		string sceneName = Application.loadedLevelName;

		if (gameAnalyticsManager != null)
		{
			gameAnalyticsManager.SendNavigation(GANavigationType.STORE, storeSource.ToString(), sceneName);
		}
	}

	public void TrackNavigationHomeCollectionBTN(string appId)
	{
		string sceneName = Application.loadedLevelName;

		if (gameAnalyticsManager != null)
		{
            gameAnalyticsManager.SendNavigation(GANavigationType.BTN, appId, sceneName);
		}
	}

    public void TrackSoundSettings(bool activeSound)
    {
        string sceneName = Application.loadedLevelName;

        if (gameAnalyticsManager != null)
        {
            gameAnalyticsManager.SendSoundSettings(activeSound, sceneName);
        }
    }
	#endregion NAVIGATION

	#region ITEM_RESORCES
	public void TrackItemUsage(string itemId)
	{
		string sceneName = Application.loadedLevelName;

		if (gameAnalyticsManager != null)
		{
			gameAnalyticsManager.SendItemResource(sceneName, itemId);
		}
	}

	public void TrackStarsCollection()
    {
        string sceneName = Application.loadedLevelName;

        if (gameAnalyticsManager != null)
        {
            gameAnalyticsManager.StartCollectStarResource(sceneName);
        }
    }

	public void TrackCollectStar()
	{
		string sceneName = Application.loadedLevelName;

		if (gameAnalyticsManager != null)
		{
			gameAnalyticsManager.CollectStarResource(sceneName);
		}
	}

    public void TrackPlayStar()
    {
        string sceneName = Application.loadedLevelName;

        if (gameAnalyticsManager != null)
        {
            gameAnalyticsManager.SendPlayStarResource(sceneName);
        }
    }

	public void TrackEarnPoints(int points)
    {
        string sceneName = Application.loadedLevelName;

        if (gameAnalyticsManager != null)
        {
            gameAnalyticsManager.SendPointsWinResource(sceneName, points);
        }
    }

	/// <summary>
	/// Unlike TrackEarnPoints, the points go to GameAnalytics without a scene name.
	/// </summary>
	public void TrackAddPendingPoints(int points)
	{
		if (gameAnalyticsManager != null)
		{
			gameAnalyticsManager.AddGamePendingPoints(points);
		}
	}

	/// <summary>
	/// Sends itemId and points only; no scene name is read.
	/// </summary>
	public void TrackSpendPoints(string itemId, int points)
	{
		if (gameAnalyticsManager != null)
		{
			gameAnalyticsManager.SendPointsSpendResource(itemId, points);
		}
	}

    public void TrackPhoto()
    {
        string sceneName = Application.loadedLevelName;

        if (gameAnalyticsManager != null)
        {
            gameAnalyticsManager.SendPhotoResource(sceneName);
        }
    }

    public void TrackHomeCollectionAppCheck(string appId, bool installed)
    {
        string sceneName = Application.loadedLevelName;

        if (gameAnalyticsManager != null)
        {
            gameAnalyticsManager.SendHomeCollectionAppCheck(appId, installed, sceneName);
        }
    }

	#endregion ITEM_RESORCES

	#region OUR_PRODUCTS_PROMOTION

	/// <summary>
	/// The only navigation call with four arguments: action name, app id, then scene.
	/// </summary>
	public void TrackNavigationSpecialPopUp(AnalyticsSpecialPopUpAction action, string appId)
	{
		string sceneName = Application.loadedLevelName;

		if (gameAnalyticsManager != null)
		{
			gameAnalyticsManager.SendNavigation(GANavigationType.CrossPopUp, action.ToString(), appId, sceneName);
		}
	}

	#endregion OUR_PRODUCTS_PROMOTION

	#region INTERSTITIALS
	/// <summary>
	/// Like STAR, the scene goes first and the second detail is null.
	/// </summary>
	public void TrackNavigationShowInterstitial()
    {
        string sceneName = Application.loadedLevelName;

        if (gameAnalyticsManager != null)
        {
            gameAnalyticsManager.SendNavigation(GANavigationType.AD, sceneName, null);
        }
    }

    /// <summary>
    /// The video methods differ only in the GANavigationVideoState name sent as the first detail,
    /// from REQUEST through ERROR_TIMEOUT, with the scene second.
    /// </summary>
    public void TrackNavigationRequestInterstitialVideo()
    {
        string sceneName = Application.loadedLevelName;

        if (gameAnalyticsManager != null)
        {
            gameAnalyticsManager.SendNavigation(GANavigationType.VIDEO, GANavigationVideoState.REQUEST.ToString(), sceneName);
        }
    }

    public void TrackNavigationShowInterstitialVideo()
    {
        string sceneName = Application.loadedLevelName;

        if (gameAnalyticsManager != null)
        {
            gameAnalyticsManager.SendNavigation(GANavigationType.VIDEO, GANavigationVideoState.START.ToString(), sceneName);
        }
    }

    public void TrackNavigationCompletedInterstitialVideo()
    {
        string sceneName = Application.loadedLevelName;

        if (gameAnalyticsManager != null)
        {
            gameAnalyticsManager.SendNavigation(GANavigationType.VIDEO, GANavigationVideoState.COMPLETED.ToString(), sceneName);
        }
    }

    public void TrackNavigationCanceledInterstitialVideo()
    {
        string sceneName = Application.loadedLevelName;

        if (gameAnalyticsManager != null)
        {
            gameAnalyticsManager.SendNavigation(GANavigationType.VIDEO, GANavigationVideoState.CANCELED.ToString(), sceneName);
        }
    }

    public void TrackNavigationErrorInInterstitialVideo()
    {
        string sceneName = Application.loadedLevelName;

        if (gameAnalyticsManager != null)
        {
            gameAnalyticsManager.SendNavigation(GANavigationType.VIDEO, GANavigationVideoState.ERROR.ToString(), sceneName);
        }
    }

    public void TrackNavigationTimeoutInInterstitialVideo()
    {
        string sceneName = Application.loadedLevelName;

        if (gameAnalyticsManager != null)
        {
            gameAnalyticsManager.SendNavigation(GANavigationType.VIDEO, GANavigationVideoState.ERROR_TIMEOUT.ToString(), sceneName);
        }
    }
    #endregion INTERSTITIALS

    #region TOOL_USE
    public void TrackToolUse(GAToolUse use, string toolId)
    {
        string sceneName = Application.loadedLevelName;

        if (gameAnalyticsManager != null)
        {
            gameAnalyticsManager.SendToolUse(use, toolId, sceneName);
        }
    }
    #endregion TOOL_USE

    #region AB_TEST
    /// <summary>
    /// The type string is sent as given; nothing here checks it against ABTestManager.
    /// </summary>
    public void TrackABType(string type)
    {
        if (gameAnalyticsManager != null)
        {
            gameAnalyticsManager.SendABType(type);
        }
    }
    #endregion AB_TEST

    #region AB_TEST_ADDS

    /// <summary>
    /// True when the version string already ends with the suffix, which is what stops a second
    /// append.
    /// </summary>
    bool _IsGAVersionFromABTestSet(string gaVersion, string abSuffix)
    {
        return gaVersion.EndsWith(abSuffix);
    }

    /// <summary>
    /// Edits the Build array in place, so repeated calls leave it unchanged. For example, build
    /// "1.2" with suffix "_B" becomes "1.2_B", and a later call sees that ending and skips it.
    /// </summary>
    public void SetGAVersionFromABTest(string abSuffix)
    {
        if (gaSettings != null)
        {
            // A null Build array is skipped with no log, unlike a null gaSettings.
            if (gaSettings.Build != null)
            {
                for (int i = 0; i < gaSettings.Build.Length; i++)
                {
                    if (!_IsGAVersionFromABTestSet(gaSettings.Build[i], abSuffix))
                    {
                        Debug.Log(string.Format("[AnalyticsManager] Modificamos GA version {0}->{1}", gaSettings.Build[i], gaSettings.Build[i] + abSuffix));
                        gaSettings.Build[i] = gaSettings.Build[i] + abSuffix;
                    }
                }
            }
        }
        else
        {
            Debug.LogWarning("[AnalyticsManager] GASettings == NULL");
        }
    }

    #endregion AB_TEST_ADDS

    #region EXTRA_INTERNAL_METHODS

    /// <summary>
    /// Destroys the whole GameObject holding the component, not just the component; a null argument
    /// does nothing.
    /// </summary>
    void DestroyAnalyticGameObject(MonoBehaviour mono)
    {
        if (mono != null)
        {
            GameObject go = mono.gameObject;
            Destroy(go);
        }
    }
    
    /// <summary>
    /// Only logs errors and leaves both fields as they are; it runs at the end of Awake and after
    /// each scene load.
    /// </summary>
    void CheckManagersExistence()
    {
        if (adjustManager == null)
        {
            Debug.LogError("Adjust not configured.");
        }

        if (gameAnalyticsManager == null)
        {
            Debug.LogError("GameAnalytics not configured.");
        }
    }

    #endregion EXTRA_INTERNAL_METHODS
}
