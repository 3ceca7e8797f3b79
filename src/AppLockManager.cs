using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System;
using DragonFlameDefs;
using com.CYNORIX.GameManagerFramework;
using com.CYNORIX.BaseDelegates;
using com.CYNORIX.SoundManagerFramework;

public class AppLockManager : LockManager
{
	[Header("Debug Purposes (only works if no PRODUCTION)")]
	[Debug] public bool forceUnlock;
	[Debug] public PurchaseDefs scenePurchaseId;	// SCENE PURCHASE ID
	[Debug] public PurchasePopupDefs scenePurchasePopupId; // POPUP ID	STORE	

	[RedNull] public Sprite videoModeLockSprite;
	[RedNull] public Sprite purchaseModeLockSprite;

	[Header("Debug Purposes (only works in Editor)")]
	[Debug] public bool usePaymentsManagerConfig = true;
	public bool showStoreAfterMainPurchaseLock = true; // True if we want to show the store when the main lock is purchase locked
	[Debug]	public bool _isMainLockPotentialActive = true; //True if MainLock can be unlocked when we have purchased something. If false, thenew will be unlock  if  something purchased. Usable to restore purchases.
	[Debug] public int backgroundTimeForResetVideo = 10;
	public int timeForPurchaseExpiration = 10;

	public List<string> _unlockedItemsBecauseVideo = new List<string>();

	///----------------------
	///	NEW S2 PAYMENTS BEHAVIOUR		
	///----------------------

	public LockConfigItem defaultLockConfig;
	public AutoShowStoreConfig defaultAutoShowStoreConfig;

	public LockConfigItem currentLockConfig;
	public AutoShowStoreConfig currentAutoShowStoreConfig;
	public SceneBehaviourLockConfig behaviourIfPurchaseExpires;


	[Debug] public LockSceneTriggerBase _lockSceneTrigger;

	[RedNull]
	public LockController mainLock;

	[Debug] public AppScene scene;

	float _triggerTime, _startBackgroundTime;
	bool _updateMainLock;
	[Debug] public bool _unlockBecauseFreeSessions;

	[Debug] public LockController _currentLockController; // Last Locker Call

	//Callbacks
	public UnityEngine.Events.UnityEvent OnUpdateMainLock;

	public LockModeEnum LockMode { get { return _initialized ? currentLockConfig.lockMode : LockModeEnum.PURCHASE_LOCK; } }
	public LockTargetModeEnum LockTargetMode { get { return _initialized ? currentLockConfig.lockTargetMode : LockTargetModeEnum.ITEMS; } }

	public bool IsMainLockPotentialActive {
		get {
			return _isMainLockPotentialActive;
		}
	}

	public bool isMainLockLocked { get { return mainLock == null ? false : mainLock.isLocked; } }

	protected override void Awake()
	{
		base.Awake();
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();

		//Unsubscribe in OnDestroy only
		if(scene != null)
		{
			scene.OnSceneEvent.RemoveListener(HandleSceneEvent);
		}

		scene = null;

		OnUpdateMainLock.RemoveAllListeners();

		mainLock = null;

		if(SingletonGameObject<PaymentsManager>.exists)
		{
			SingletonGameObject<PaymentsManager>.Instance.OnTransactionCompleted -= HandlePurchase;
			SingletonGameObject<PaymentsManager>.Instance.OnRestoreProductCompleted -= HandleRestore;

			SingletonGameObject<PaymentsManager>.Instance.OnPurchaseProcessFinished -= HandleStoreProcessEnd;
		}

		if(SingletonGameObject<AdsManager>.exists)
		{
			SingletonGameObject<AdsManager>.Instance.OnVideoAdsNotAvailable -= HandleVideoNotAvailable;
			SingletonGameObject<AdsManager>.Instance.OnVideoNoInternetConexion -= HandleVideoError;
			SingletonGameObject<AdsManager>.Instance.OnVideoAdCompleted -= HandleVideoAdCompleted;
			SingletonGameObject<AdsManager>.Instance.OnVideoAdSkipped -= HandleVideoSkipped;
		}
		
			
	}

	void OnApplicationPause(bool isPause)
	{
		if (isPause)
		{
			_startBackgroundTime = Time.realtimeSinceStartup;
		}
		else
		{
			var backgroundTime = Time.realtimeSinceStartup - _startBackgroundTime;
			if (backgroundTime > backgroundTimeForResetVideo)
			{
				HandleResetFromBackground();
			}
		}
	}

	protected virtual void Update()
	{
		if(_updateMainLock && !_unlockBecauseFreeSessions && _lockSceneTrigger != null)
		{
			_lockSceneTrigger.Update();
			
			if(_lockSceneTrigger.HasToLock()) 
			{
				_updateMainLock = false;
				UpdateMainLock();
			}
		}
	}

	public override void Initialize()
	{
		scene = SingletonGameObject<GameManager>.Instance.currentScene as AppScene;

		if(scene != null)
		{
			scene.OnSceneEvent.AddListener ( HandleSceneEvent );
		}

		//PURCHASES
		SingletonGameObject<PaymentsManager>.Instance.OnTransactionCompleted -= HandlePurchase;
		SingletonGameObject<PaymentsManager>.Instance.OnRestoreProductCompleted -= HandleRestore;

		SingletonGameObject<PaymentsManager>.Instance.OnTransactionCompleted += HandlePurchase;
		SingletonGameObject<PaymentsManager>.Instance.OnRestoreProductCompleted += HandleRestore;		

		//ADS
		SingletonGameObject<AdsManager>.Instance.OnVideoAdsNotAvailable -= HandleVideoNotAvailable;
		SingletonGameObject<AdsManager>.Instance.OnVideoNoInternetConexion -= HandleVideoError;
		SingletonGameObject<AdsManager>.Instance.OnVideoAdCompleted -= HandleVideoAdCompleted;
		SingletonGameObject<AdsManager>.Instance.OnVideoAdSkipped -= HandleVideoSkipped;

		SingletonGameObject<AdsManager>.Instance.OnVideoAdsNotAvailable += HandleVideoNotAvailable;
		SingletonGameObject<AdsManager>.Instance.OnVideoNoInternetConexion += HandleVideoError;
		SingletonGameObject<AdsManager>.Instance.OnVideoAdCompleted += HandleVideoAdCompleted;
		SingletonGameObject<AdsManager>.Instance.OnVideoAdSkipped += HandleVideoSkipped;
		

		//LOCKS
		GetLockConfig();

		SetupLockConfig();
		InitAllLocks();
		UpdateAllLocks();

		_initialized = true;
	}

	///
	///NEW S2 PAYMENTS BEHAVIOUR 
	///
	//USED:	SETUP_1
	protected virtual void GetLockConfig()
	{
		LockConfigItem lci = null;
		AutoShowStoreConfig asc = null;

		currentLockConfig = new LockConfigItem();

		lci = SingletonGameObject<PaymentsManager>.Instance.GetLockConfigItemForScene(Application.loadedLevelName);
        behaviourIfPurchaseExpires = SingletonGameObject<PaymentsManager>.Instance.GetSceneBehaviourAfterExpireConfig(Application.loadedLevelName);

        // ExpirationHours
        // Cache Expiration Hours			
        timeForPurchaseExpiration = SingletonGameObject<PaymentsManager>.Instance.GetExpirationHoursToDisablePurchaseLock();
        backgroundTimeForResetVideo = SingletonGameObject<PaymentsManager>.Instance.GetBackgroundTimeForResetVideo();

        asc = SingletonGameObject<PaymentsManager>.Instance.GetAutoShowStoreConfig();

        #region Default Values to avoid null variables

        //Default LockConfigItem
        if (lci == null)
		{
			Debug.LogWarning(string.Format("<color=blue>[AppLockManager] {0} has NO Lock Configuration. Using Default</color>", Application.loadedLevelName));
			lci = defaultLockConfig;
		}

		//Default AutoShowStoreConfig
		if(asc == null)
		{
			Debug.LogWarning(string.Format("<color=blue>[AppLockManager] {0} has NO AutoShowStore Configuration. Using Default</color>", Application.loadedLevelName));
			asc = defaultAutoShowStoreConfig;
		}

		//Default SceneBehaviourLockConfig
		if(behaviourIfPurchaseExpires == null)
		{
			Debug.LogWarning(string.Format("<color=blue>[AppLockManager] {0} has NO Behaviour After Expire Using Default</color>", Application.loadedLevelName));
			behaviourIfPurchaseExpires = new SceneBehaviourLockConfig();
			behaviourIfPurchaseExpires.activeExpiration = true;
			behaviourIfPurchaseExpires.videoLockMode = LockTargetModeEnum.ITEMS;
		}

		#endregion

		currentLockConfig.sceneId = lci.sceneId;
		currentLockConfig.lockTargetMode = lci.lockTargetMode;
		currentLockConfig.lockMode = lci.lockMode;
		currentLockConfig.lockTargetTriggerTime = lci.lockTargetTriggerTime;
		currentLockConfig.sceneTargetTriggerMode = lci.sceneTargetTriggerMode;
		currentLockConfig.freeSessions = lci.freeSessions;
		if (lci.customParameters != null)
		{
			currentLockConfig.customParameters = new GenericParameterItem[lci.customParameters.Length];

			for (int i = 0; i < lci.customParameters.Length; i++)
			{
				currentLockConfig.customParameters[i] = new GenericParameterItem();
				currentLockConfig.customParameters[i].parameterId = lci.customParameters[i].parameterId;
				currentLockConfig.customParameters[i].parameterValue = lci.customParameters[i].parameterValue;
			}
		}

		currentAutoShowStoreConfig.active = asc.active;
		currentAutoShowStoreConfig.times = new int[asc.times.Length];
		currentAutoShowStoreConfig.times = asc.times.Clone() as int[];

		//Nullzed
		lci = null;
		asc = null;
	}
	///----------------------
	///	END NEW S2 PAYMENTS BEHAVIOUR		
	///----------------------
	
	//USED
	//SETUP_2
	protected virtual void SetupLockConfig()
	{
		//Propiedades default
		if (mainLock != null)
		{
			mainLock.lockManager = this;
		}

		_isMainLockPotentialActive = true;
		_updateMainLock = true;
		_unlockBecauseFreeSessions = false;

		if (behaviourIfPurchaseExpires.activeExpiration)
		{
			UserDataController udc = scene.GetUserDataController();
			DateTime firstTime = udc.GetUserFirstExecutionDate();

			//CONTROL EXPIRACION COMPRA
			if (DateUtils.GetDiffInHours(DateTime.Now, firstTime) >= timeForPurchaseExpiration)
			{
                #if S2_LOGS
                Debug.Log("<color=blue>[AppLockManager] Change to VIDEOLOCK because of Expiration</color>");
                #endif
                currentLockConfig.lockMode = LockModeEnum.VIDEO_LOCK;
				currentLockConfig.lockTargetMode = behaviourIfPurchaseExpires.videoLockMode;
			}
		}

		if (IsIdPurchased(scenePurchaseId) || IsAnyChildPurchased(scenePurchaseId) || mainLock == null)
		{
            #if S2_LOGS
            Debug.Log("<color=blue>[AppLockManager] Change to ITEMS because Purchased || mainLock == NULL</color>");
            #endif
            currentLockConfig.lockTargetMode = LockTargetModeEnum.ITEMS;
			_isMainLockPotentialActive = false;
		}

		if (currentLockConfig.lockTargetMode == LockTargetModeEnum.ITEMS)
		{
			//esto hace que no reviente al hacer un Purchase en Lockers cuando nunca estuvo lockeada
			//y que la barra de PLAY se desbloquee siempre y cuando haya comprado el contenido Lockeado
			_isMainLockPotentialActive = false;
			_updateMainLock = false; // NO PURCHASE AVAILABLE IN MAINLOCK
		}

		int videoSessionCount = VideoSessionDataController.GetUserVideoSessionCount(Application.loadedLevelName);
		if (videoSessionCount < currentLockConfig.freeSessions)
		{
            #if (S2_LOGS || UNITY_EDITOR)
            Debug.Log("<color=blue>[AppLockManager] Change to VideoLock because of Expiration</color>");
            #endif
            VideoSessionDataController.AddUserVideoSessionCount(Application.loadedLevelName, 1);

            _unlockBecauseFreeSessions = true;
			_updateMainLock = false;
			_isMainLockPotentialActive = false;
		}

		if (currentLockConfig.lockMode == LockModeEnum.PURCHASE_LOCK)
		{
			SetupLockConfigPurchaseMode();
		}
		else if (currentLockConfig.lockMode == LockModeEnum.VIDEO_LOCK)
		{
            SetupLockConfigVideoMode();
		}

		// Only Create if we have a SceneLockController. If not will be UNLOCK!!!
		if (currentLockConfig.lockTargetMode == LockTargetModeEnum.SCENE)
		{
			LockTriggerData ltd = new LockTriggerData(currentLockConfig.lockTargetTriggerTime, currentLockConfig.customParameters);
			_lockSceneTrigger = LockSceneTriggerFactory.GetLockSceneTrigger(Application.loadedLevelName, currentLockConfig.sceneTargetTriggerMode, ltd);

            #if (S2_LOGS || UNITY_EDITOR)
            Debug.Log(String.Format("<color=blue>[AppLockManager] Generated Trigger {0}</color>", _lockSceneTrigger.GetType()));
            #endif
        }
    }

    protected virtual void SetupLockConfigVideoMode() { }
	protected virtual void SetupLockConfigPurchaseMode() { }	

	protected override void InitLock(LockController _lock)
	{
        //Esta es la  integración principal de los candaditos del Locker:
        //Dependiendo del modo de la scena (PurchaseModeLocked (0) o VideoLocked (1)) pone al candado lockVideo
        if (currentLockConfig.lockMode == LockModeEnum.PURCHASE_LOCK)
		{
			_lock.SetSprite(purchaseModeLockSprite);
		} else if(currentLockConfig.lockMode == LockModeEnum.VIDEO_LOCK) 
		{
			_lock.SetSprite(videoModeLockSprite);
		}
	}
	
	public void SetLockIds(PurchaseDefs purchaseDef, PurchasePopupDefs purchasePopupDef)
	{
		scenePurchaseId = purchaseDef;
		scenePurchasePopupId = purchasePopupDef;

		if (mainLock != null)
		{
			mainLock.SetLockIds(purchaseDef, purchasePopupDef);
		}
	}

	///<summary>
	///Reactive the MainLock if we go to background for several time.
	/// </summary>
	void HandleResetFromBackground()
	{
		//Actualizo por el Reset
		_unlockedItemsBecauseVideo.Clear();
		SetupLockConfig();

		//Update Visual
		UpdateAllLocks();
	}
	void HandleSceneEvent(SceneEventData sceneEventData)
	{
		if(_lockSceneTrigger != null)
		{
			_lockSceneTrigger.HandleSceneEvent(sceneEventData);

			if(_lockSceneTrigger.HasToLock()) 
			{
				Debug.Log("<color=blue>[AppLockManager] HasToLock</color>");
			}
		}
	}
	 
	bool IsAnyChildPurchased(PurchaseDefs purchaseEnum)
	{
		string purchaseId = PurchaseUtils.GetPurchaseId(purchaseEnum);
		return SingletonGameObject<PaymentsManager>.Instance.IsAnyChildPaymentPurchased(purchaseId);
	}

	bool IsIdPurchased(PurchaseDefs purchaseEnum)
	{
		string purchaseId = PurchaseUtils.GetPurchaseId(purchaseEnum);
		return SingletonGameObject<PaymentsManager>.Instance.IsPaymentPurchased(purchaseId);
	}

	public override void RegisterLock ( LockController _lock )
	{
		if(!_lockDict.ContainsKey(_lock) && _lock != mainLock)
		{
			lockList.Add(_lock);
			_lockDict.Add(_lock, _lock.uniqueId);
			_lock.lockManager = this;

			if (_initialized)
			{
				InitLock(_lock);
				UpdateLock(_lock);
			}
		}
	}

	public override void UpdateLock ( LockController _lock )
	{
		if(_unlockBecauseFreeSessions || currentLockConfig.lockTargetMode == LockTargetModeEnum.SCENE 
				|| _unlockedItemsBecauseVideo.Contains(_lock.uniqueId) || IsIdPurchased(_lock.unlockId)) {
			_lock.ForceUnlock();
		}else {
			_lock.ForceLock();
		}
	}

		protected virtual void UpdateMainLock()
	{
		if(mainLock != null && (!_unlockBecauseFreeSessions) && currentLockConfig.lockTargetMode == LockTargetModeEnum.SCENE)
		{
			// Comprobament que tot el Lock estigui bloquejat si no s'ha comprat
			if (!IsIdPurchased(mainLock.unlockId) && !IsAnyChildPurchased(mainLock.unlockId))
			{
				LockMainLock(true);
			}else {
				LockMainLock(false);
			}
		}
	}	

	void LockMainLock(bool locked)
	{
		if (mainLock == null)
		{
			Debug.LogWarning("[AppLockManager] Wrong configuration. mainLock null");
			return;
		}

		if (locked)
		{
			if (!mainLock.isLocked)
			{
				mainLock.Lock();
			}
		}
		else
		{
			//WORKAROUND PARA DESBLOQUEAR LA SCENA AL PRINCIPIO. SI LOS PAYMENTS SE INICIALIZAN DESPUES DEL LOCK, NO DETECTA
			//EL PURCHASE LOCK FORZADO... ASÍ QUE TE HAGO EL UNLOCK AQUI
			_isMainLockPotentialActive = false;
			if (mainLock.isLocked)
			{
				mainLock.Unlock();
			}
		}
	}

	public void InvokeOnUpdateMainLock()
	{
		//SON LOCKS QUE COMPRA Y TIENE QUE SALTAR AL STORE o SER LOCKS QUE SUELTAN VIDEO Y DEBEN SALTAR LUEGUISIMO AL STORE INGAME
		LockControllerScene lcs = mainLock as LockControllerScene;
		if (lcs != null && lcs.isLocked && (int)lcs.LockMode == (int)LockModeEnum.PURCHASE_LOCK && showStoreAfterMainPurchaseLock && scenePurchasePopupId != PurchasePopupDefs.NONE)
		{
			//Show Minimal Store
			string purchasePopupId = PurchaseUtils.GetPurchasePopupId(scenePurchasePopupId);
			SingletonGameObject<PaymentsManager>.Instance.ShowStorePopUp(purchasePopupId);

            AnalyticsManager.GetInstance().TrackNavigationStore(AnalyticsStoreSource.LOCK);
        }

		OnUpdateMainLock.Invoke();
	}


	bool IsAutoShowStoreBecauseVideoCompleted()
	{
		//SI TIENE CONFIGURADO EL SHOWAUTOSTORE Y EL CONTADOR DE DE VIDEOS ESTA INCLUIDO EN EL RANGO...
		if(currentAutoShowStoreConfig.active && currentAutoShowStoreConfig.times != null && currentAutoShowStoreConfig.times.Contains(VideoSessionDataController.videoFinishedCount))
		{
			return true;	
		}

		return false;
	} 
	
	public override void DoAction ( LockController _lock )
	{
		if (currentLockConfig.lockTargetMode == LockTargetModeEnum.SCENE)
		{
			return;
		}

		_currentLockController = _lock;

		if (currentLockConfig.lockMode == LockModeEnum.VIDEO_LOCK)
		{
			DoActionShowRewardedVideo(_lock);
		}
		else if (currentLockConfig.lockMode == LockModeEnum.PURCHASE_LOCK)
		{
			DoActionShowStore(_lock);
		}
	}

	public void DoActionShowRewardedVideo(LockController _lock)
	{
		_currentLockController = _lock;

		SingletonGameObject<AdsManager>.Instance.PlayVideo();
	}

	public void DoActionShowStore(LockController _lock)
	{
		
		_currentLockController = _lock;

		string purchasePopupId = PurchaseUtils.GetPurchasePopupId(_lock.unlockPopupId);
		SingletonGameObject<PaymentsManager>.Instance.ShowStorePopUp(purchasePopupId);

		AnalyticsManager.GetInstance().TrackNavigationStore(AnalyticsStoreSource.BUTTON);
	}

#region VIDEO_CALLBACKS

void HandleVideoError()
{
	ShowVideoError();
}

void HandleVideoNotAvailable()
{
	//S2_FREE -> Don't lock things without video
	bool allowFreeForVideo = SingletonGameObject<AdsManager>.Instance.GiveRewardWhenVideoNotAvaliable();
	if(allowFreeForVideo)
	{
		HandleVideoAdCompleted();
	}else
	{
		ShowVideoError();
	}
}

void HandleVideoAdCompleted()
{
	if( _currentLockController == mainLock )
	{
		LockMainLock(false);
	}
	else
	{
		VideoSessionDataController.videoFinishedCount++;
		
		if(IsAutoShowStoreBecauseVideoCompleted())
		{
			SingletonGameObject<PaymentsManager>.Instance.OnPurchaseProcessFinished -= HandleStoreProcessEnd;
			SingletonGameObject<PaymentsManager>.Instance.OnPurchaseProcessFinished += HandleStoreProcessEnd;

			SingletonGameObject<PaymentsManager>.Instance.ShowStorePopUp(PurchaseUtils.GetPurchasePopupId(scenePurchasePopupId));

			AnalyticsManager.GetInstance().TrackNavigationStore(AnalyticsStoreSource.VIDEO);

			return;
		}

		if (!_unlockedItemsBecauseVideo.Contains(_currentLockController.uniqueId))
		{
			_unlockedItemsBecauseVideo.Add(_currentLockController.uniqueId);
		}

		_currentLockController.Unlock();
		_currentLockController = null;
	}
}

void HandleStoreProcessEnd(bool hasBought)
{
	SingletonGameObject<PaymentsManager>.Instance.OnPurchaseProcessFinished -= HandleStoreProcessEnd;
	if (_currentLockController != null)
	{
		if (!_unlockedItemsBecauseVideo.Contains(_currentLockController.uniqueId))
		{
			_unlockedItemsBecauseVideo.Add(_currentLockController.uniqueId);
		}

		if (_currentLockController.isLocked)
		{
			_currentLockController.Unlock();
		}
		
		_currentLockController = null;
	}
}

void HandleVideoSkipped()
{
}

void HandleVideoAdError()
{
}

//CALLED ON LOAD-IF-SCENEUNLOCKED, PREBATE-IF-PURCHASED
public virtual void HandlePurchase()
{
	UpdateMainLock();

	SetupLockConfig();
    UpdateAllLocks();
}

public void HandleRestore(string productId)
{
	HandlePurchase();
}

void ShowVideoError()
{
	SingletonGameObject<MainGUI>.Instance.OpenPopupInfo (InfoLocalizationDefs.VIDEO_ERROR);
}

void ShowStoreError()
{
	SingletonGameObject<MainGUI>.Instance.OpenPopupInfo (InfoLocalizationDefs.SHOP_ERROR);
}

#endregion
}
