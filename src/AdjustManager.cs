/*
 * Starts the Adjust SDK on Awake and sends purchase and scene events. Awake reuses or adds an
 * Adjust component, picks a platform config, sets the log level and environment, then starts the
 * SDK. After that, SendEventPurchase and SendScene turn an id into an event id. They ask the
 * purchase or scene config asset for a tier or type, then read the matching string from
 * currentAdjustConfig. When any lookup finds nothing, the result is null and no event is sent.
 */
using UnityEngine;
using com.adjust.sdk;

public class AdjustManager : MonoBehaviour {

    [RedNull]
    public AdjustEventsConfig iOSConfig;
    [RedNull]
    public AdjustEventsConfig androidConfig;
    [RedNull]
    public AdjustPurchaseEventsConfig purchaseEventsConfig;
    [RedNull]
    public AdjustSceneEventsConfig sceneEventsConfig;

    /// <summary>
    /// Awake overwrites both deployMode and device, so values set in the inspector do not change
    /// startup.
    /// </summary>
    public DeployMode deployMode;
    public Device device;
    /// <summary>
    /// Chooses whether purchases are mapped by price tier or by purchase category. Any other value
    /// makes every purchase lookup return null.
    /// </summary>
    public AdjustPurchaseMode mode;

    private Adjust adjust;
    private AdjustEventsConfig currentAdjustConfig;
    public bool activateLog = true;

    #region Monobehaviour

    private void Awake()
    {
        ConfigureAdjustComponent();
    }

    #endregion

    private void ConfigureAdjustComponent()
    {
        // Reuses an Adjust component already on this GameObject, or adds one. Its appToken,
        // logLevel and environment are all overwritten below.
        adjust = GetComponent<Adjust>();
        if (adjust == null)
        {
            adjust = gameObject.AddComponent<Adjust>();
        }

        // ConfigureDevice must run first because the app token read below comes from
        // currentAdjustConfig. ConfigureDeployMode must run before the AdjustConfig is built,
        // because the constructor and setLogLevel read the environment and log level it writes.
        ConfigureDevice();

        //We only have 1 setup for now, included in ScriptableObject
        ConfigureDeployMode();

        //start config
        adjust.appToken = currentAdjustConfig.appToken;
        AdjustConfig adjustConfig = new AdjustConfig(adjust.appToken, adjust.environment);
        adjustConfig.setLogLevel(adjust.logLevel);

        adjustConfig.setEventBufferingEnabled(false);

        //start the sdk with the specific config
        Adjust.start(adjustConfig);
    }

    private void ConfigureDevice()
    {
        // The device is forced to ANDROID here, so the else branch never runs and androidConfig is
        // used on every platform.
        device = Device.ANDROID;

        if (device == Device.ANDROID)
        {
            currentAdjustConfig = androidConfig;
        }
        else
        {
            currentAdjustConfig = iOSConfig;
        }
    }

    private void ConfigureDeployMode()
    {
        // Forced to PRODUCTION, so the Sandbox branch and its activateLog choice never run, and
        // the log level is always Error.
        deployMode = DeployMode.PRODUCTION;

        if (deployMode == DeployMode.DEV)
        {
            if (activateLog)
            {
                adjust.logLevel = AdjustLogLevel.Debug;
            }
            else
            {
                adjust.logLevel = AdjustLogLevel.Error;
            }

            adjust.environment = AdjustEnvironment.Sandbox;
        }
        else //production
        {
            adjust.logLevel = AdjustLogLevel.Error;
            adjust.environment = AdjustEnvironment.Production;
        }

    }

    private string GetPurchaseEventId(string purchaseId)
    {
        string eventId = null;

        // Returns null when the purchase config asset is missing or when mode is neither
        // EVENT_TYPE nor TIER.
        if (purchaseEventsConfig != null)
        {
            if (mode == AdjustPurchaseMode.EVENT_TYPE)
            {
                eventId = GetPurchaseEventIdEventTypeMode(purchaseId);
            }
            else if (mode == AdjustPurchaseMode.TIER)
            {
                eventId = GetPurchaseEventIdTierMode(purchaseId);
            }
        }

        return eventId;
    }

    private string GetPurchaseEventIdTierMode(string purchaseId)
    {
        // Empty ids return early because the dictionary lookup behind the config throws on a null
        // key.
        if (string.IsNullOrEmpty(purchaseId))
        {
            return null;
        }

        string eventId = null;

        if (purchaseEventsConfig != null)
        {
            AdjustPurchaseTierType tier = purchaseEventsConfig.GetPurchaseEventTier(purchaseId);

            // A tier of NONE leaves eventId null, and so does any tier without a case here. For
            // example, a purchase id absent from the asset gets NONE and sends nothing.
            switch (tier)
            {
                case AdjustPurchaseTierType.TIER1:
                    eventId = currentAdjustConfig.eventTier1;
                    break;
                case AdjustPurchaseTierType.TIER2:
                    eventId = currentAdjustConfig.eventTier2;
                    break;
                case AdjustPurchaseTierType.TIER3:
                    eventId = currentAdjustConfig.eventTier3;
                    break;
                case AdjustPurchaseTierType.TIER4:
                    eventId = currentAdjustConfig.eventTier4;
                    break;
			case AdjustPurchaseTierType.TIER10:
				eventId = currentAdjustConfig.eventTier10;
				break;
            }
        }

        return eventId;
    }

    private string GetPurchaseEventIdEventTypeMode(string purchaseId)
    {
        if (string.IsNullOrEmpty(purchaseId))
        {
            return null;
        }

        string eventId = null;

        if (purchaseEventsConfig != null)
        {
            AdjustPurchaseEventType eventType = purchaseEventsConfig.GetPurchaseEventType(purchaseId);

            // Every purchase configured as ALL shares the eventAllPurchase string. NONE, including
            // any unlisted purchase id, leaves eventId null.
            switch (eventType)
            {
                case AdjustPurchaseEventType.ALL:
                    eventId = currentAdjustConfig.eventAllPurchase;
                    break;
                case AdjustPurchaseEventType.PHARMACY:
                    eventId = currentAdjustConfig.eventPharmacyPurchase;
                    break;
                case AdjustPurchaseEventType.CATERING:
                    eventId = currentAdjustConfig.eventCateringPurchase;
                    break;
                case AdjustPurchaseEventType.KINDERGARTEN:
                    eventId = currentAdjustConfig.eventKindergartenPurchase;
                    break;
                case AdjustPurchaseEventType.DRESSUP:
                    eventId = currentAdjustConfig.eventDressUpPurchase;
                    break;
                case AdjustPurchaseEventType.BABYSHOP:
                    eventId = currentAdjustConfig.eventBabyShopPurchase;
                    break;
                case AdjustPurchaseEventType.BODYPAINT:
                    eventId = currentAdjustConfig.eventBodyPaintPurchase;
                    break;
            }
        }

        return eventId;
    }

    private string GetSceneEventId(string sceneId)
    {
        // There is no empty check here because SendScene already filters out null and empty scene
        // ids before calling.
        string eventId = null;

        if (sceneEventsConfig != null)
        {
            AdjustSceneEventType eventType = sceneEventsConfig.GetSceneEventType(sceneId);

            switch (eventType)
            {
                case AdjustSceneEventType.DREESUP:
                    eventId = currentAdjustConfig.eventSceneDressUp;
                    break;
                case AdjustSceneEventType.GUIDED_GAME:
                    eventId = currentAdjustConfig.eventSceneGuidedGames;
                    break;
                case AdjustSceneEventType.TOOL:
                    eventId = currentAdjustConfig.eventSceneTool;
                    break;
            }
        }

        return eventId;
    }

    public void SendEventPurchase(string purchaseId)
    {
        if (purchaseId != null && purchaseId != string.Empty)
        {
            string eventId = GetPurchaseEventId(purchaseId);
            // Only a null event id stops the send. activateLog gates just the console message, not
            // the tracking.
            if (eventId != null)
            {
                if (activateLog)
                {
                    Debug.Log("<color=yellow>[AdjustManager] EVENT: " + eventId + "</color>");
                }
                Adjust.trackEvent(new AdjustEvent(eventId));
            }
        }
    }

    public void SendScene(string sceneId)
    {
        if (sceneId != null && sceneId != string.Empty)
        {
            string eventId = GetSceneEventId(sceneId);
            // Here an empty event id is skipped as well as a null one.
            if (eventId != null && eventId != string.Empty)
            {
                if (activateLog)
                {
                    Debug.Log("<color=yellow>[AdjustManager] EVENT: " + eventId + "</color>");
                }
                Adjust.trackEvent(new AdjustEvent(eventId));
            }
        }
    }
}
