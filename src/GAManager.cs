/*
 * Wraps GameAnalytics calls for the game: the public methods turn zone, purchase, navigation,
 * settings and resource actions into design, progression, resource and business events. Zone
 * changes drive a play session. Entering an INGAME zone starts a session timer, a hearts counter
 * and an objective counter, and entering a HOME zone sends their end values and closes the
 * session; the gameStarted flag keeps these from repeating. Progression events combine the zone,
 * the objective counter and a persisted game-progress count. Star collection runs a coroutine that
 * reports and resets a star counter on an interval, and Google Play purchases become business
 * events priced at the price times 100.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Prime31;
using com.CYNORIX.GameManagerFramework;

public class GAManager : MonoBehaviour
{
    /// <summary>
    /// Separador utilizado para generar los nombres de los nombres de los eventos
    /// (main_event:param_1:param_2...)
    /// </summary>
    public static readonly string EVENT_NAME_SEPARATOR = ":";
    
	/// <summary>
	/// Key under which PersistenceManager keeps the app start count that SendStartApp raises.
	/// </summary>
	public static readonly string PERSISTENCE_PARAM_START_APP = "GA_start_app";
	
    public static readonly string PERSISTENCE_PARAM_START_GAME = "GA_start_game";
	
	/// <summary>
	/// Persisted count of INGAME zone entries, raised by IncreaseGameProgress and sent as the third
	/// progression level.
	/// </summary>
	public static readonly string PERSISTENCE_PARAM_GAME_PROGRESS = "GA_progress";
	
	/// <summary>
	/// TimeElapsed id shared by the start, complete and fail progression events: each start
	/// restarts it, and each complete or fail ends it.
	/// </summary>
	public static readonly string TIMER_PARAM_NAME_GAME_PROGRESS = "GAME_PROGRESS_TIMER";
	
	/// <summary>
	/// Counter of objectives within the current zone visit. It is reset on each zone start and
	/// raised after a completed objective when the next one auto-starts.
	/// </summary>
	public static readonly string COUNTER_NAME_OBJECTIVES = "GA_objectives";
	
	public static readonly string COUNTER_NAME_STARS = "GA_stars";
	
	/// <summary>
	/// Upper clamp for progression values so they fit in three padded digits, e.g. 1500 is sent as
	/// 999.
	/// </summary>
	public static readonly int MAX_PROGRESS = 999;
	
	public GAConfig config;
	
	public GameAnalyticsSDK.Setup.Settings settings;
	
	public GAPurchaseToolConfig purchaseConfig;
	
	public GASceneConfig sceneConfig;
	
	public DeployMode deployMode;
	
    /// <summary>
    /// True from an INGAME zone start until the next HOME zone start; it keeps session start and
    /// end events from repeating.
    /// </summary>
    private bool gameStarted;
	
	/// <summary>
	/// Last zone accepted by ManageStartZone, read when a Google Play purchase arrives.
	/// </summary>
	private string lastZoneId;
	
	/// <summary>
	/// Zone whose stars are being counted. CollectStarResource ignores other zones, and the
	/// coroutine stops once this changes.
	/// </summary>
	private string lastStarResourceZoneId;
	
	private bool activeStarResourceCounter;
	
	/// <summary>
	/// Gates every Debug.Log in this class; ConfigureGAComponent rewrites it on Awake.
	/// </summary>
	public bool activateLog = true;
	
	/// <summary>
	/// Seconds between the periodic star resource sends in _SendStarResource.
	/// </summary>
	public float starsResourcesTimer = 10;
	
    private void Awake()
    {
        ConfigureGAComponent();
    }
    
    /// <summary>
    /// Activated when this component is becoming enabled and active
    /// </summary>
    private void OnEnable()
    {
        // Pairing this with OnDisable keeps a single subscription while the component is enabled,
        // so re-enabling does not report a purchase twice.
        GoogleIABManager.purchaseSucceededEvent += SendBusinessEvent_Android;
    }

    /// <summary>
    /// Activated when this component is becoming disabled or inactive
    /// </summary>
    private void OnDisable()
    {
        GoogleIABManager.purchaseSucceededEvent -= SendBusinessEvent_Android;
    }
	
	public void ConfigureGAComponent() 
	{
		//	Set the deploy mode
		this.deployMode = DeployMode.PRODUCTION;
		
		//	Configure depend on deploy mode
		if (this.activateLog && this.deployMode == DeployMode.DEBUG) 
		{
			//	As DEBUG			
			this.settings.InfoLogBuild	 	= true;
			this.settings.InfoLogEditor 	= true;
			this.settings.VerboseLogBuild 	= true;
			
			this.activateLog = true;
		} 
		else 
		{
			//	As PRODUCTION
			this.settings.InfoLogBuild 		= false;
			this.settings.InfoLogEditor 	= false;
			this.settings.VerboseLogBuild 	= false;
			
			this.activateLog = false;
		}
	}
	
	/// <summary>
	/// Start app design event
	/// </summary>
	public void SendStartApp() 
	{
		// Returns 1 on the first launch and grows by one per call, e.g. the third launch sends
		// value 3.
		int amount = AutoIncreasePersitentParamInt(GAManager.PERSISTENCE_PARAM_START_APP);
		SendDesignEvent(this.config.eventNameStartApp, null, amount);
	}
	
	public void ManageStartZone(string zoneId) 
	{
		//	Check if exist configuration
		if (this.sceneConfig == null || string.IsNullOrEmpty(zoneId)) 
		{
			return;
		}
		
		//	Don't manage undefined scene
		GACartType cartType = this.sceneConfig.GetCartType(zoneId);
		// A zone with no cart type sends nothing and leaves lastZoneId unchanged.
		if (cartType == GACartType.NONE) 
		{
			return;
		}
		
		ManageStartGameDesignEvent(zoneId);
		ManageStartGameProgressionEvent(zoneId);
		
        // Updated only for a zone that has a cart type, so a later purchase is attributed to the
        // last such zone.
        lastZoneId = zoneId;
	}
	
    public void AddGamePendingPoints(int points)
    {
		if (this.gameStarted) 
		{
			// Overwrites the session's hearts counter, whose id is the end-game name plus the
			// hearts param. Outside a session nothing is stored.
			SetDesignCounterEvent(this.config.eventNameEndGame, new string[]{this.config.eventParamNameHearts}, points);
        }
    }
    
    public void SendObjectiveCompleted(string zoneId, bool autoStartNextObjective = true) 
    {
    	// Completion is sent with the objective count before it is raised, and the next start uses
    	// the raised count, e.g. objective 000 completes and 001 starts.
    	SendCompletedGameProgressionEvent(zoneId);
    	if (autoStartNextObjective) 
    	{
    		//	Automatic start next objective
    		Counter.Increase(GAManager.COUNTER_NAME_OBJECTIVES);
        	SendStartGameProgressionEvent(zoneId);
		}
    }
    
	public void SendObjectiveFailed(string zoneId) 
	{
	    SendFailedGameProgressionEvent(zoneId);
	}

    public void SendPurchase(string purchaseId, string zoneId, GAPurchaseResultType result)
    {
    	// Stays NONE when there is no scene config, so the event is still sent with NONE as its
    	// first param.
    	GACartType cartType = GACartType.NONE;
		if (this.sceneConfig != null) 
		{
			cartType   = this.sceneConfig.GetCartType(zoneId);
		}
		
		// Produces a name such as <iap>:<cart>:<purchase>:<result>:<zone>; GetParameterName drops
		// a null purchase or zone id from it.
		SendDesignEvent(this.config.eventNameIAP, new string[]{cartType.ToString(), purchaseId, result.ToString(), zoneId});
    }
    
	public void SendNavigation(GANavigationType type, string optionalParam1 = null, string optionalParam2 = null, string optionalParam3 = null) 
	{
		if (type == GANavigationType.NONE) 
		{
			return;
		}
		
		List<string> paramsList = new List<string>();		
		paramsList.Add(type.ToString());
		
		// Each param is used only if the one before it was, e.g. (type, "a", null, "c") yields
		// <nav>:TYPE:a.
		if (!string.IsNullOrEmpty(optionalParam1)) 
		{
			paramsList.Add(optionalParam1);
			if (!string.IsNullOrEmpty(optionalParam2)) 
			{
				paramsList.Add(optionalParam2);
				if (!string.IsNullOrEmpty(optionalParam3)) 
				{
					paramsList.Add(optionalParam3);
				}
			}
		}
		
		SendDesignEvent(this.config.eventNameNavigation, paramsList.ToArray());
	}

	public void SendSoundSettings(bool activeSound, string sceneId) 
	{
		string soundValue = null;
		if (activeSound) 
		{
			soundValue = this.config.eventValueOn;
		} 
		else 
		{
			soundValue = this.config.eventValueOff;
		}
		
		// GetParameterName drops a null sceneId from the name.
		SendDesignEvent(this.config.eventNameSettings, new string[]{this.config.eventParamNameSounds, soundValue, sceneId});
	}

	public void SendItemResource(string zoneId, string itemId) 
	{
		//	Check if exist configuration
		if (string.IsNullOrEmpty(zoneId) || string.IsNullOrEmpty(itemId)) 
		{
			Debug.LogWarning("[GAManager] Item id wrong configured");
			return;
		}
		
		//	Get the resource currency name depend on the game area (home, ingame, test)
		string resourceCurrencyName = this.sceneConfig.GetResourceCurrencyName(zoneId);
		// A null currency name means no resource event is sent for this zone.
		if (resourceCurrencyName != null) 
		{	
			SendResourceEvent(GameAnalyticsSDK.GAResourceFlowType.Sink, resourceCurrencyName, 1, GAResourceItemType.Item, itemId);
		}
	}
	
	public void StartCollectStarResource(string zoneId) 
	{
		//	Check if exist configuration and counter is running
		if (string.IsNullOrEmpty(zoneId) || this.activeStarResourceCounter) 
		{
			return;
		}
		
		lastStarResourceZoneId = zoneId;
		this.activeStarResourceCounter = true;
		// Restarts the star counter before the coroutine's first send.
		Counter.Start(GAManager.COUNTER_NAME_STARS, true);
		StartCoroutine(_SendStarResource(zoneId));
	}
	
	public void CollectStarResource(string zoneId) 
	{
		//	Check if exist configuration and counter is running
		if (string.IsNullOrEmpty(zoneId) || !this.activeStarResourceCounter || this.lastStarResourceZoneId != zoneId) 
		{
			return;
		}
		
		Counter.Increase(GAManager.COUNTER_NAME_STARS);
	}
	
	public void EndCollectStarResource() 
	{
		//	Check if counter is running
		if (!this.activeStarResourceCounter) 
		{
			return;
		}
		
		// Clearing the flag and the zone makes the running coroutine exit at its next wake-up
		// without sending.
		this.activeStarResourceCounter = false;
		this.lastStarResourceZoneId = null;
		Counter.End(GAManager.COUNTER_NAME_STARS);
	}
	
	public void SendPlayStarResource(string zoneId) 
	{
		//	Check if exist configuration and counter is running
		if (string.IsNullOrEmpty(zoneId)) 
		{
			return;
		}
		
		//	Get the counter value
		int amount = Counter.Get(GAManager.COUNTER_NAME_STARS);
		
		//	End the collect stars counter
		EndCollectStarResource();
		
		//	Get the resource currency name depend on the game area (home, ingame, test)
		string resourceCurrencyName = this.sceneConfig.GetResourceCurrencyName(zoneId);
		if (resourceCurrencyName != null) 
		{	
			//	Send the resource value as number of STARS
			SendResourceEvent(GameAnalyticsSDK.GAResourceFlowType.Sink, resourceCurrencyName, amount, GAResourceItemType.Star, this.config.itemIdValuePlay);
		}
	}
	
	public void SendPointsWinResource(string zoneId, int points) 
	{
		//	Check if exist configuration
		if (string.IsNullOrEmpty(zoneId)) 
		{
			return;
		}
		
		//	Send the resource value as number of points (HEARTS)
		SendResourceEvent(GameAnalyticsSDK.GAResourceFlowType.Source, this.config.resourceCurrencyHeart, points, GAResourceItemType.Collect, zoneId);
	}
	
	public void SendPointsSpendResource(string itemId, int points) 
	{
		//	Check if exist configuration
		if (string.IsNullOrEmpty(itemId)) 
		{
			return;
		}

		//	Send the resource value as number of points (HEARTS)
		SendResourceEvent(GameAnalyticsSDK.GAResourceFlowType.Sink, this.config.resourceCurrencyHeart, points, GAResourceItemType.Item, itemId);
	}
	
	public void SendPhotoResource(string zoneId) 
	{
		//	Check if exist configuration
		if (string.IsNullOrEmpty(zoneId)) 
		{
			return;
		}
		
		//	Send the resource value as number of Camera
		SendResourceEvent(GameAnalyticsSDK.GAResourceFlowType.Sink, this.config.resourceCurrencyCamera, 1, GAResourceItemType.Photo, zoneId);
	}
	
	public void SendHomeCollectionAppCheck(string appId, bool hasApp, string sceneId)
	{
		SendDesignEvent(this.config.eventNameHomeCollectionAppCheck, new string[]{appId, hasApp.ToString(), sceneId});
	}
	
	public void SendToolUse(GAToolUse use, string toolId, string sceneId) 
	{
		// Any use other than START or END leaves the name empty, so GetParameterName returns null
		// and nothing is sent.
		string eventName = string.Empty;
		switch (use) 
		{
			case GAToolUse.START:		eventName = this.config.eventNameStartTool; 		break;
			case GAToolUse.END:			eventName = this.config.eventNameEndTool;			break;
		}
		
		SendDesignEvent(eventName, new string[]{sceneId, toolId});
	}
	
	public void SendABType(string type) 
	{
		SendDesignEvent(this.config.eventNameABTest, new string[]{type});
	}

    /// <summary>
    /// Send start/end game design event
    /// </summary>
    private void ManageStartGameDesignEvent(string zoneId) 
    {
    	//	Check if exist configuration
		if (this.sceneConfig == null || string.IsNullOrEmpty(zoneId)) 
		{
			return;
		}
		
		GACartType cartType = this.sceneConfig.GetCartType(zoneId);
    	if (cartType == GACartType.HOME) 
    	{
    		//	End game design event as HOME area
		    if (this.gameStarted) 
		    {
				// Ends the session timer and sends its seconds as <end>:<duration>:<zone>. The
				// objectives count and the hearts counter follow under the same end-game name.
				SendDesignTimerEvent(this.config.eventNameEndGame, new string[]{this.config.eventParamNameDuration}, zoneId);
				// The zone goes into the params here because this helper, unlike the other two,
				// does not append it.
				SendDesignObjectivesEvent(this.config.eventNameEndGame, new string[]{this.config.eventParamNameObjectives,  zoneId});
				SendDesignCounterEvent(this.config.eventNameEndGame, new string[]{this.config.eventParamNameHearts}, zoneId);

				this.gameStarted = false;
			}
		} 
		else if (cartType == GACartType.INGAME) 
		{
			//	Start game design event as INGAME area (only when not started yet)
			if (!this.gameStarted) 
			{
				// Sent once per session; further INGAME zones entered while gameStarted is true
				// send nothing here.
				SendDesignEvent(this.config.eventNameStartGame, new string[]{zoneId});
				// Timer and counter ids are built without the zone so the HOME branch, which
				// appends the zone only to the sent name, still finds them.
				StartDesignTimerEvent(this.config.eventNameEndGame, new string[]{this.config.eventParamNameDuration});
				StartDesignCounterEvent(this.config.eventNameEndGame, new string[]{this.config.eventParamNameHearts});
				this.gameStarted = true;
			}
		}
    }
    
	private void ManageStartGameProgressionEvent(string zoneId)
    {
    	//	Check if exist configuration
		if (this.sceneConfig == null || string.IsNullOrEmpty(zoneId)) 
		{
			return;
		}
		
		GACartType cartType = this.sceneConfig.GetCartType(zoneId);
    	// Both branches reset the objective counter and send a start progression event. Only
    	// INGAME raises the persisted progress first.
    	if (cartType == GACartType.HOME) 
    	{
    		//	Start finished objective as HOME area
    		Counter.Start(GAManager.COUNTER_NAME_OBJECTIVES, true);
        	SendStartGameProgressionEvent(zoneId);
		} 
		else if (cartType == GACartType.INGAME) 
		{
			//	Update game progress, start new objective and start as INGAME area 
			IncreaseGameProgress();
        	Counter.Start(GAManager.COUNTER_NAME_OBJECTIVES, true);
        	SendStartGameProgressionEvent(zoneId);
		} 
    }
    
	private void SendCompletedGameProgressionEvent(string zoneId)
    {
    	if (!string.IsNullOrEmpty(zoneId)) 
    	{
    		int progress                     = GetPersistentParamInt(GAManager.PERSISTENCE_PARAM_GAME_PROGRESS);
        	// Ends the shared progression timer. When none is running TimeElapsed returns -1, and
        	// the score becomes -1.
        	float time                       = TimeElapsed.End(GAManager.TIMER_PARAM_NAME_GAME_PROGRESS);
        	int objective                    = Counter.Get(GAManager.COUNTER_NAME_OBJECTIVES);
    		SendProgressionEvent(GameAnalyticsSDK.GAProgressionStatus.Complete, zoneId, objective, progress, time);
		}
    }
    
	private void SendFailedGameProgressionEvent(string zoneId)
    {
    	if (!string.IsNullOrEmpty(zoneId)) 
    	{
    		int progress                     = GetPersistentParamInt(GAManager.PERSISTENCE_PARAM_GAME_PROGRESS);
        	float time                       = TimeElapsed.End(GAManager.TIMER_PARAM_NAME_GAME_PROGRESS);
        	int objective                    = Counter.Get(GAManager.COUNTER_NAME_OBJECTIVES);
    		SendProgressionEvent(GameAnalyticsSDK.GAProgressionStatus.Fail, zoneId, objective, progress, time);
		}
    }
    
	private void SendStartGameProgressionEvent(string zoneId)
    {
    	if (!string.IsNullOrEmpty(zoneId)) 
    	{
    		int progress                     = GetPersistentParamInt(GAManager.PERSISTENCE_PARAM_GAME_PROGRESS);
        	int objective                    = Counter.Get(GAManager.COUNTER_NAME_OBJECTIVES);
			// Start events carry score 0. The timer starts afterwards and replaces any earlier
			// start time.
			SendProgressionEvent(GameAnalyticsSDK.GAProgressionStatus.Start, zoneId, objective, progress, 0);
			TimeElapsed.Start(GAManager.TIMER_PARAM_NAME_GAME_PROGRESS, true);
		}
    }
    
	private void IncreaseGameProgress()
    {
    	int gameProgress               	 = GetPersistentParamInt(GAManager.PERSISTENCE_PARAM_GAME_PROGRESS);
    	// No upper bound is stored; the clamp to MAX_PROGRESS happens only when sending.
    	gameProgress++;	
    	SavePersistentParamInt(GAManager.PERSISTENCE_PARAM_GAME_PROGRESS, gameProgress);
    }
    
    private void StartDesignTimerEvent(string mainEventName, string[] eventNameParams = null)
    {
    	// The id is the main name joined with the params, e.g. <end>:<duration>, which matches the
    	// id SendDesignTimerEvent rebuilds.
    	string timerId = GetParameterName(mainEventName, eventNameParams);
    	if (!string.IsNullOrEmpty(timerId)) 
    	{ 
    		TimeElapsed.Start(timerId, true);
		}
    }
    
 	private void StartDesignCounterEvent(string mainEventName, string[] eventNameParams = null)
    {
    	string counterId = GetParameterName(mainEventName, eventNameParams);
    	if (!string.IsNullOrEmpty(counterId)) 
    	{ 
    		Counter.Start(counterId, true);
		}
    }
    
    private void IncreaseDesignCounterEvent(string mainEventName, string[] eventNameParams = null)
    {
    	string counterId = GetParameterName(mainEventName, eventNameParams);
    	if (!string.IsNullOrEmpty(counterId)) 
    	{ 
    		Counter.Increase(counterId);
		}
    }
    
 	private void SetDesignCounterEvent(string mainEventName, string[] eventNameParams = null, int value = 0)
    {
    	string counterId = GetParameterName(mainEventName, eventNameParams);
    	if (!string.IsNullOrEmpty(counterId)) 
    	{ 
    		// Sets the counter to an absolute value rather than adding to it.
    		Counter.Set(counterId, value);
		}
    }
 
    private void SendDesignTimerEvent(string mainEventName, string[] eventNameParams = null, string zoneId = null)
    {
    	string timerId = GetParameterName(mainEventName, eventNameParams);
    	if (string.IsNullOrEmpty(timerId)) 
    	{
    		return;
		}
		
		float elapsedValue = TimeElapsed.End(timerId);
		// -1 from TimeElapsed means no timer has this id, so nothing is sent.
		if (elapsedValue != -1) 
		{ 
    		// The timer id becomes the base of the event name, with the zone appended, e.g.
    		// <end>:<duration>:<zone>.
    		SendDesignEvent(timerId, new string[]{zoneId}, elapsedValue);
		}
    }
    
 	private void SendDesignCounterEvent(string mainEventName, string[] eventNameParams = null, string zoneId = null)
    {
    	string counterId = GetParameterName(mainEventName, eventNameParams);
    	if (string.IsNullOrEmpty(counterId)) 
    	{
    		return;
		}
		
		// Skipped when Counter.End returns -1.
		int value = Counter.End(counterId);
		if (value != -1) 
		{ 
    		SendDesignEvent(counterId, new string[]{zoneId}, value);
		}
    }
    
     private void SendDesignObjectivesEvent(string mainEventName, string[] eventNameParams = null)
    {
    	// Reads the counter without ending it, so the objective count keeps its value until the
    	// next zone start resets it.
    	int value = Counter.Get(GAManager.COUNTER_NAME_OBJECTIVES);
		if (value != -1) 
		{ 
    		SendDesignEvent(mainEventName, eventNameParams, value);
		}
    }

	/// <summary>
	/// -1 is the no-value marker: the default sends a plain design event and any other number is
	/// sent as the event value. A real value of -1 is therefore also sent without a value.
	/// </summary>
	private void SendDesignEvent(string mainEventName, string[] eventNameParams = null, float value = -1)
    {		
		//	Get full event name depends on extra params
		string name = GetParameterName(mainEventName, eventNameParams);
		
        // A null or empty main name yields no name, so nothing is sent.
        if (!string.IsNullOrEmpty(name))
		{
			if (value != -1) 
			{
				if (activateLog)
				{
					Debug.Log("<color=yellow>[GAManager] GA DESIGN EVENT: "+name+". VALUE = "+value+"</color>");	
				}

                GameAnalyticsSDK.GameAnalytics.NewDesignEvent(name, value);
			} 
			else 
			{
				if (activateLog)
				{
					Debug.Log("<color=yellow>[GAManager] GA DESIGN EVENT: "+name+"</color>");	
				}
				
				GameAnalyticsSDK.GameAnalytics.NewDesignEvent(name);
			}
		}
    }
    
    /// <summary>
    /// Send IAP event when purchase succeeded
    /// </summary>
    private void SendBusinessEvent_Android(GooglePurchase purchase) 
    {
    	//	Check if exist configuration
		if (purchase == null) 
		{
			return;
		}
		
		string purchaseId = purchase.productId;
		if (string.IsNullOrEmpty(purchaseId)) 
		{
			return;
		}
		
		// Purchases with no entry in purchaseConfig, or with no PaymentsManager product, are not
		// reported.
		GAPurchaseConfig purchaseConfig = this.purchaseConfig.GetPurchaseConfig(purchaseId);
		if (purchaseConfig == null) 
		{
			return;
		}

		IAPProduct product = SingletonGameObject<PaymentsManager>.Instance.GetProduct(purchaseId);
		if (product == null) 
		{
			return;
		}
		
		//	Get correct format data for GA business event
		//	Currency format is ISO 4217
		string currency = product.currencyCode;
        //	Only integer format. The prince string is not Regex format, because the number format encoding depends of
        //	user locale
        string onlyNumbersPrince = System.Text.RegularExpressions.Regex.Replace(product.price, "[^0123456789.]", string.Empty);
		// Converts to hundredths, e.g. 2.50 gives 250. An empty string gives -1, and the check
		// below then skips the event.
		int amount = ConvertPriceToInt(onlyNumbersPrince);
		
		string itemType = purchaseConfig.itemType.ToString();
		string itemId = purchaseConfig.itemId;
		
		GACartType cartType = GACartType.NONE;
		if (this.sceneConfig != null) 
		{
			cartType   = this.sceneConfig.GetCartType(lastZoneId);
		}
		
		if (amount > -1 && currency != null) 
		{
			if (this.activateLog)
			{
				Debug.Log("GA BUSINESS EVENT: currency = "+currency+". amount = "+amount+". itemType = "+itemType+". itemId = "+itemId+". cartType = "+cartType);	
			}
			
			// lastZoneId from ManageStartZone is passed as the cart argument, and the purchase's
			// raw JSON and signature are sent along with it.
			GameAnalyticsSDK.GameAnalytics.NewBusinessEventGooglePlay(currency, amount, itemType, itemId, lastZoneId, purchase.originalJson, purchase.signature);
		}
    }
	
	private void SendProgressionEvent(GameAnalyticsSDK.GAProgressionStatus status, string zoneId, int objective, int progress, float time)
    {
    	//	Convert parameters toe GA allowed parameters
    	string          progression01 = zoneId;
    	// Objective and progress go out as three-digit strings. The elapsed time is floored to
    	// whole seconds for the score, e.g. 12.8 gives 12.
    	string         progression02 = ConvertProgressToString(objective);
		string         progression03 = ConvertProgressToString(progress);
		int            score         = Mathf.FloorToInt(time);
			
		if (this.activateLog) 
		{
			Debug.Log("<color=yellow>[GAManager] GA PROGRESSION EVENT: status = "+status+". progression01 = "+progression01+". progression02 = "
				+progression02+". progression03 = "+progression03+". score = "+score+"</color>");
		}
		
		GameAnalyticsSDK.GameAnalytics.NewProgressionEvent(status, progression01, progression02, progression03, score);
    }
	
	private void SendResourceEvent(GameAnalyticsSDK.GAResourceFlowType flowType, string resourceCurrency, 
		int amount, GAResourceItemType itemType, string itemId)
    {
    	float              resourceAmount = (float)amount;
		string             resourceItemType = itemType.ToString();

		if (this.activateLog) 
		{
			Debug.Log("<color=yellow>[GAManager] GA RESOURCE EVENT: flowType = "+flowType+". resourceCurrency = "+resourceCurrency+". amount = "
				+resourceAmount+". itemType = "+resourceItemType+". itemId = "+itemId+"</color>");
		}
		
		GameAnalyticsSDK.GameAnalytics.NewResourceEvent(flowType, resourceCurrency, resourceAmount, resourceItemType, itemId);
    }
    
    /// <summary>
    /// Joins each non-null param after the main name with ':', e.g. ("end", ["a", null, "b"]) gives
    /// "end:a:b". A null or empty main name returns null, which every caller treats as nothing to
    /// send.
    /// </summary>
    private string GetParameterName(string mainName, string[] extraParams = null)
    {
    	string name = null;
    	
    	if ((mainName != null) && (mainName != string.Empty)) 
    	{ 
    		System.Text.StringBuilder completeName  = new System.Text.StringBuilder(mainName);
			if (extraParams != null && extraParams.Length > 0) 
			{ 
				for (int i = 0; i < extraParams.Length; i++) 
				{
		         	if (extraParams[i] != null) 
		         	{
		         		completeName.Append(EVENT_NAME_SEPARATOR + extraParams[i]);
					}
				}
			}
			
			name = completeName.ToString();
		}
		
		return name;
    }
    
    /// <summary>
    /// The first call creates the key with 1. Later calls read the value, add one and save it,
    /// returning the saved value.
    /// </summary>
    private int AutoIncreasePersitentParamInt(string persitentParam) 
    {
    	int paramValue = 0;
    	
    	if (!PersistenceManager.ExistKey(persitentParam)) 
    	{
    		//	Create persistent value if not exist
    		paramValue = 1;
			PersistenceManager.SaveInt(persitentParam, paramValue);
		} 
		else 
		{
			//	Read and increase the persistent value
			paramValue = PersistenceManager.GetInt(persitentParam);
			paramValue++;
			PersistenceManager.SaveInt(persitentParam, paramValue);
		}
		
		return paramValue;
    }
    
    /// <summary>
    /// A missing key is stored as 0 and 0 is returned, so a read also creates the key.
    /// </summary>
    private int GetPersistentParamInt(string persitentParam) 
    {
    	int paramValue = 0;
    	
    	if (!PersistenceManager.ExistKey(persitentParam)) 
    	{
    		//	Create persistent value if not exist
			PersistenceManager.SaveInt(persitentParam, paramValue);
		} 
		else 
		{
			//	Read the persistent value
			paramValue = PersistenceManager.GetInt(persitentParam);
		}
		
		return paramValue;
    }
    
    private void SavePersistentParamInt(string persitentParam, int value) 
    {
    	PersistenceManager.SaveInt(persitentParam, value);
    }
    
    private int ConvertPriceToInt(string price) 
    {
    	int priceAsInt = -1;
    	if (price != null && price != string.Empty)
    	{
    		// The invariant culture makes '.' the decimal point whatever the device locale. The
    		// int cast drops any fraction of a hundredth.
    		float priceAsFloat = float.Parse(price, System.Globalization.CultureInfo.InvariantCulture);
        	priceAsInt = (int)(priceAsFloat * 100);
		}
		
		return priceAsInt;
    }
    
    private string ConvertProgressToString(int progress) 
    {
    	// Clamps to 0–999 and left-pads to three digits, e.g. 7 gives "007", -3 gives "000" and
    	// 1500 gives "999".
    	string progressAsString = Mathf.Clamp(progress, 0, GAManager.MAX_PROGRESS).ToString().PadLeft(3, '0');
    	return progressAsString;
    }
    
    /// <summary>
    /// While collection is active, this sends the stars counted so far as a Source flow every
    /// starsResourcesTimer seconds and then restarts the counter, so each send covers one interval.
    /// </summary>
    private IEnumerator _SendStarResource(string zoneId) 
    {
    	//	Send resource when finish the counter
    	while (this.activeStarResourceCounter) 
    	{
    		yield return new WaitForSeconds(this.starsResourcesTimer);
    		
    		// Stops once collection has ended or another zone has taken over; stars counted since
    		// the last send are not reported here.
    		if (this.lastStarResourceZoneId != zoneId) 
    		{ 
    			yield break;
    		} 
    		else 
    		{
	    		//	Get the counter value
				int amount = Counter.Get(GAManager.COUNTER_NAME_STARS);
				
				//	Get the resource currency name depend on the game area (home, ingame, test)
				string resourceCurrencyName = this.sceneConfig.GetResourceCurrencyName(zoneId);
				// When the counter or the currency name is missing, the counter is not restarted.
				if (amount != -1 && resourceCurrencyName != null) 
				{	
					//	Send the resource value as number of STARS
					SendResourceEvent(GameAnalyticsSDK.GAResourceFlowType.Source, resourceCurrencyName, amount, GAResourceItemType.Star, this.config.itemIdValueCollect);
					
					//	Restart the star collected counter
					Counter.Start(GAManager.COUNTER_NAME_STARS, true);
				}
			}
		}
    }
}
