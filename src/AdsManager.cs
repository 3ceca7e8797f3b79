using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Runtime.InteropServices;
using com.CYNORIX.GameManagerFramework;

public class AdsManager : SingletonGameObject<AdsManager>
{
	private	const string GADS_CONFIG_URL_ANDROID = "http://ads.example/Android/config.json";
	
	private const float MAX_DOWNLOAD_TIME = 10.0f;
	private const float TIME_TO_MARK_ADLIB_LOADED = 30.0f;
	
	private const float TIME_TO_MARK_VIDEO_AVAILABLE = 15.0f;
	
	private const int IPAD_BANNER_WIDTH = 728;
	private const int IPAD_BANNER_HEIGHT = 90;
	private const int IPHONE_BANNER_WIDTH = 320;
	private const int IPHONE_BANNER_HEIGHT = 50;

	private const string ADS_CONFIG_IPAD = "Ipad";
	private const string ADS_CONFIG_IPHONE = "Iphone";
	private const string ADS_CONFIG_ANDROID = "Android";
	
	public	AdsConfigAsset				localConfig;
	public	bool						parseOnStart = false;
	public	bool						parseOnResume = false;
	public	bool						adsActive = true;
	
	public	AdsConfigItem				currentConfig;
	
	[Debug]
	public	LockModeEnum				lockMode;
	[Debug]
	public	LockTargetModeEnum			lockTargetMode = LockTargetModeEnum.ITEMS;
	
	public	List<string>				scenesWithoutBanner;
	
	[RedNull]
	public	InternetChecker				internetChecker;
	
	[RedNull]
	public	SponsorPayManager			sponsorPayManager;	
	
	private	string						_currentScene = string.Empty;
	private	bool						_firstScene = true;
	
	private	bool						_ready = false;
	private	bool						_initializedFromServer = false;
	private	bool						_bannersActive = false;
	
	private	float						_timeLastInterstitial = 0;
	private	bool						_shownOnSceneStartInsterstitial = false;
	private	bool						_forceDontUpdateBanners = false; 	
	
	[Debug]
	public	bool						_videoRequestInProgress = false;
	
	[Debug]
	public	bool						_videoInProgress = false;
	
	[Debug]
	public	float						_timeElapsed = 0.0f;
	
	#region AdsLib
	private bool	adLibConfigLoaded = false;
	#endregion

	#region Video
	
	private	bool						_loadingVideo = false;
	private	float						_loadingVideoTime = 0.0f;
	
	private	bool						_videoAvailable = false;
	private	bool						_playingVideo = false;
	private	bool						_videoLoadingShowing = false;
	private bool						_sentNotAvaliableError = false;
	
	#endregion
	
	#region Events
	public event Action OnBeforeShowAd;
	public event Action OnVideoNoInternetConexion;
	public event Action OnVideoAdsNotAvailable;
	public event Action OnVideoAdCompleted;
	public event Action OnVideoAdSkipped;
	#endregion
	
	#region NATIVE INTERFAZ
	
	[DllImport("__Internal")]
	private static extern void UtilIOSPlugin_SetConnector(string gameObjectName);
	
	[DllImport("__Internal")]
	private static extern void UtilIOSPlugin_GetDeviceScreenSize(string closedMethod);
	
	#endregion

	protected virtual void Start()
	{
		LoadAdsConfig();
		
		if(localConfig == null)
		{
			Debug.LogWarning("[AdsManager] localConfig == NULL");
		}
		
		if(sponsorPayManager != null)
		{
			sponsorPayManager.OnVideoAvailable += HandleVideoAvailable;
			sponsorPayManager.OnVideoNotAvailable += HandleVideoNotAvailable;
			sponsorPayManager.OnVideoFinished += HandleVideoFinished;
			sponsorPayManager.OnVideoCancelled += HandleVideoCancelled;
			sponsorPayManager.OnInternalError += HandleInternalError;
		}
		Initialize();
	}
	
	protected virtual void OnDestroy()
	{
		if(sponsorPayManager != null)
		{
			sponsorPayManager.OnVideoAvailable -= HandleVideoAvailable;
			sponsorPayManager.OnVideoNotAvailable -= HandleVideoNotAvailable;
			sponsorPayManager.OnVideoFinished -= HandleVideoFinished;
			sponsorPayManager.OnVideoCancelled -= HandleVideoCancelled;
			sponsorPayManager.OnInternalError -= HandleInternalError;
		}
		currentConfig = null;
		
		if(internetChecker != null)
		{
			internetChecker.OnInternetCheckerDone -= InternetChecked;
		}
		
		if(MainGUI.exists)
		{
			MainGUI.Instance.OnVideoLoadingFinished -= HandleVideoLoadingFinished;
		}
	}
	
	protected virtual void OnApplicationPause(bool isPause)
	{
		if(!isPause)
		{
			if(parseOnResume || !_initializedFromServer)
			{
				GetConfigFromServer();
			}
		}
	}

	private void LoadAdsConfig()
	{
		UnityEngine.Debug.Log("[AdsManager] LoadiOSAdsManager in " + name);
		AdsLibManager.Init (name);
		StartCoroutine(_ForceAdsLibConfigLoadedTimer());
	}
	
	public void OnAdManagerLoaded(string message)
	{
		UnityEngine.Debug.Log ("[AdsManager] AdManagerLoaded: " + message);
		adLibConfigLoaded = true;
		CacheInterstitial();
	}
	
	/// <summary>
	/// Forces the mark adsLibConfigLoaded as true.
	/// </summary>
	private IEnumerator _ForceAdsLibConfigLoadedTimer()
	{
		yield return new WaitForSeconds(TIME_TO_MARK_ADLIB_LOADED);
		if(!adLibConfigLoaded)
		{
			Debug.LogWarning("[AdsManager] Force adLibConfigLoaded");
			adLibConfigLoaded = true;
		}
	}

	#region Initialization
	
	public override void Initialize()
	{
		if(!_ready)
		{
			localConfig.ImportFromLocalConfig();
			GetLocalConfig(true);
			GetConfigFromServer();
			
			_ready = true;
		}
	}
	
	#endregion
	
	
	#region UPDATE
	
	public virtual void Update()
	{
		if(_ready && adsActive)
		{
			if(currentConfig != null)
			{
				if(GetAdsMode() == AdsMode.ON_TIME)
				{
					_timeElapsed += Time.deltaTime;
					
					if(_timeElapsed > GetTimeBetweenAds())
					{
						ShowInterstitial();
						ResetTimeElapsed();
					}
				}
			}
		}
		
		if(_loadingVideo)
		{
			UpdateVideoLoading();
		}
	}
	
	#endregion
	
	#region CONFIG
	
	public void GetConfigFromServer()
	{
		StartCoroutine("_GetConfigFromServer");
	}
	
	private IEnumerator _GetConfigFromServer()
	{
		while(!DebugManager.Instance.ready)
		{
			yield return new WaitForEndOfFrame();
		}
		
		StartCoroutine(FileDownloader.DownloadFile(JsonSource.GetServerRootUrl(), JsonSource.GetAdsConfigFileName(), OnJsonDownloadFinished, false, true, true));
		
		yield return null;
	}
	
	private void OnJsonDownloadFinished(bool error, string fileName, string response, bool readedFromServer)
	{		
		if(!error)
		{
			localConfig.ImportFromJsonString(response);
			
			if(readedFromServer)
			{
				_initializedFromServer = true;
				GetLocalConfig(true);
			}
			else
			{
				_initializedFromServer = false;
			}
		}
	}
	
	public void GetLocalConfig(bool forceRead = false)
	{
		if(currentConfig == null || forceRead)
		{
			// Get config by name (Ipad, Android and Iphone)
			
			string modelNumber = string.Empty;
			string idConfig = string.Empty;
			
#if UNITY_IPHONE
			modelNumber = Iosdevice.GetDevice();
			//Check if is Ipad or Iphone
			if(modelNumber.ToLower().Contains("ipad"))
			{
				idConfig = ADS_CONFIG_IPAD;
			}
			else
			{
				idConfig = ADS_CONFIG_IPHONE;
			}
#elif UNITY_EDITOR
			idConfig = ADS_CONFIG_ANDROID;
#elif UNITY_ANDROID
			idConfig = ADS_CONFIG_ANDROID;
#endif
			idConfig += ABTestManager.GetABTypeSuffix();
			currentConfig = localConfig.GetAdsConfig(idConfig);
		}
	}
	
	#endregion
	
	#region Locking
	
	public void SetLockInfo(LockModeEnum _lockMode, LockTargetModeEnum _lockTargetMode)
	{
		lockMode = _lockMode;
		lockTargetMode = _lockTargetMode;
	}
	
	public void SetDefaultLockInfo()
	{
		lockMode = LockModeEnum.PURCHASE_LOCK;
		lockTargetMode = LockTargetModeEnum.ITEMS;
	}
	
	#endregion
	
	#region Ads
	
	private bool AreAdsActive()
	{
		if(!adsActive || IsAdsPaymentDone())
		{
			return false;
		}
		
		return true;
	}
	
	private bool IsAdsPaymentDone()
	{
		return PaymentsManager.Instance.AreAdsPurchased();
	}
	
	#endregion
	
	#region Banners
	
	private bool AreBannersActive()
	{
		bool active = false;
		
		if(AreAdsActive() && currentConfig != null)
		{
			string scene = Application.loadedLevelName;
			
			if(!scenesWithoutBanner.Contains(scene))
			{
				active = currentConfig.activateBanners;
			}
		}
		
		return active;
	}
	
	#endregion

	#region Interstitial
	
	private bool AreInterstitialActive()
	{
		bool active = false;
		
		if(lockTargetMode == LockTargetModeEnum.NONE || _videoInProgress)
		{
			active = false;
		}
		else if(AreAdsActive() && currentConfig != null)
		{
			active = currentConfig.scenesWithIntersital.Contains(_currentScene);
		}
		
		return active;
	}
	
	private AdsMode GetAdsMode()
	{
		AdsMode adsMode = AdsMode.ON_EVENTS;
		
		if(currentConfig != null)
		{
			adsMode = currentConfig.adsMode;
		}
		
		return adsMode;
	}
	
	private float GetTimeBeforeFirstAd()
	{
		float timeBeforeFirstAd = 0;
		
		if(currentConfig != null)
		{
			if(lockMode == LockModeEnum.VIDEO_LOCK)
			{
				timeBeforeFirstAd = currentConfig.GetTimeBeforeFirstAdOnVideoLock(_currentScene);
			}
			else
			{
				timeBeforeFirstAd = currentConfig.GetTimeBeforeFirstAd(_currentScene);
			}
		}
		
		return timeBeforeFirstAd;
	}
	
	private float GetTimeBetweenAds()
	{
		float timeBetweenAds = 0;
		
		if(currentConfig != null)
		{
			if(lockMode == LockModeEnum.VIDEO_LOCK)
			{
				timeBetweenAds = currentConfig.timeBetweenAdsVideoLock;
			}
			else
			{
				timeBetweenAds = currentConfig.timeBetweenAds;
			}
		}
		
		return timeBetweenAds;
	}
	
	public void ResetTimeElapsed()
	{
		_timeElapsed = 0.0f;
	}
	
	public void OnSceneStart(string scene)
	{
		_currentScene = scene;
		
		if(_firstScene)
		{
			CacheInterstitial();
			_firstScene = false;
		}
		
		if(_ready)
		{			
			_forceDontUpdateBanners = false;
			SetBannersActive(AreBannersActive());
			CancelInvoke("ShowInterstitial");
			if(AreInterstitialActive())
			{
				float timeBeforeFirstAd = GetTimeBeforeFirstAd();
				
				if(GetAdsMode() == AdsMode.ON_EVENTS)
				{
					_shownOnSceneStartInsterstitial = false;
					Invoke("ShowInterstitial", timeBeforeFirstAd);
				}
				else
				{
					float actualTimeBetwenAds = GetTimeBetweenAds();
					if((actualTimeBetwenAds - _timeElapsed) < timeBeforeFirstAd)
					{
						_timeElapsed = actualTimeBetwenAds - timeBeforeFirstAd;
					}
				}
			}
		}
	}
	
	public void OnSceneEvent(string scene, int delay = 0, bool isEndOfScene = false)
	{
		Debug.Log(string.Format("[AdsManager] OnScene Event {0}", scene));
		_currentScene = scene;
		
		if(_ready)
		{
			if(lockMode == LockModeEnum.VIDEO_LOCK)
			{
				Debug.Log("[AdsManager] Won't show OnSceneEvent Interstitial because LockModeEnum.VIDEO_LOCK");
				return;
			}
			
			if(AreInterstitialActive() && lockMode != LockModeEnum.VIDEO_LOCK)
			{
				float minTimeBetweenInterstitials = GetTimeBetweenAds();
				
				if(GetAdsMode() == AdsMode.ON_EVENTS)
				{
					// Only show if last time shown delta time > minTime or if previews a ad on scene start
					if(!_shownOnSceneStartInsterstitial 
						|| (Time.realtimeSinceStartup - _timeLastInterstitial) > minTimeBetweenInterstitials)
					{
						_forceDontUpdateBanners = isEndOfScene;
						CancelInvoke("ShowInterstitial");
						if(delay <= 0)
						{
							ShowInterstitial();
						}
						else
						{
							Invoke("ShowInterstitial", delay);
						}
					}
				}
			}
		}
	}
	
	private void CacheInterstitial()
	{
		if(!adLibConfigLoaded)
		{
			Debug.LogWarning("[AdsManager] AdsLib config not loaded when CacheInterstitial");
			return;
		}
		
		if(!AdsLibManager.IsInterstitialCached())
		{
			AdsLibManager.CacheInterstitial(name);
			Debug.Log("[AdsManager] CacheInterstitial");
		}
	}
	
	private void ShowInterstitial()
	{
		if(!adLibConfigLoaded)
		{
			Debug.LogWarning("[AdsManager] AdsLib config not loaded when ShowInterstitial");
			return;
		}
		
		if(!AreAdsActive() || !AreInterstitialActive())
		{
			return;
		}
		
		if(AdsLibManager.IsInterstitialCached())
		{
			if(OnBeforeShowAd != null)
			{
				OnBeforeShowAd();
			}
			
			AnalyticsManager.GetInstance().TrackNavigationShowInterstitial();
			
			AdsLibManager.ShowCachedInterstitial(name);
			Debug.Log("[AdsManager] Show Interstitial");
			_shownOnSceneStartInsterstitial = true;
			_timeLastInterstitial = Time.realtimeSinceStartup;
			//Re-Cache new Interstitial
		}
		else
		{
			Debug.Log("[AdsManager] No Intersititial cached!!");
		}
		CacheInterstitial();
	}
	#endregion
	
	#region Banners
	public void ReloadBanners()
	{
		Debug.Log("[AdsManager] Reload Banners");
		SetBannersActive(false);
		if(AreBannersActive())
		{
			SetBannersActive(true);
		}
	}
	
	public void SetBannersActive(bool active)
	{
		Debug.Log(string.Format("[AdsManager] SetBannersActive {0}", active.ToString()));
		//Activate banners
		if(active)
		{
			if(_bannersActive)
			{
				Debug.Log("[AdsManager] Nothing done because _bannersActive == True");
				return;
			}
			AdsLibManager.StartServingBanners(name);
			_bannersActive = true;
		}//Deactivate Banners
		else
		{
			if(!_bannersActive)
			{
				Debug.Log("[AdsManager] Nothing done because _bannersActive == False");
				return;
			}
			AdsLibManager.StopServingBanners();
			_bannersActive = false;
		}
	}
	#endregion
	
	#region Video
	
	/// <summary>
	/// Determines if is available video.
	/// </summary>
	/// <returns>
	/// <c>true</c> if is available video; otherwise, <c>false</c>.
	/// </returns>
	public bool IsVideoAvailable()
	{
		if(sponsorPayManager == null)
		{
			return false;
		}
		
		return sponsorPayManager.IsVideoAvailable;
	}
	
	/// <summary>
	/// Whether the reward is given when no video is available.
	/// </summary>
	/// <returns>
	/// <c>true</c> if the reward is given when no video is available; otherwise, <c>false</c>.
	/// </returns>
	public bool GiveRewardWhenVideoNotAvaliable()
	{
		if(currentConfig == null)
		{
			return false;
		}
		return currentConfig.rewardAfterVideoNotAvailable;
	}

	/// <summary>
	/// Requests the video.
	/// </summary>
	private void RequestVideo()
	{
		if(sponsorPayManager != null && !_videoRequestInProgress)
		{
			sponsorPayManager.RequestVideo();
			
			_videoRequestInProgress = true;
		}
	}
	
	/// <summary>
	/// Plays the video.
	/// </summary>
	public void PlayVideo()
	{
		if(currentConfig == null)
		{
			Debug.LogWarning("[AdsManager] Wrong configuration. Empty current config");
			return;
		}
		
		if(_playingVideo)
		{
			Debug.LogWarning("[AdsManager] already playing video");
			return;
		}
		
		_playingVideo = true;
		_sentNotAvaliableError = false;
		
		if(sponsorPayManager == null)
		{
			return;
		}

		if(sponsorPayManager.IsVideoAvailable)
		{
			ShowVideo();
			_playingVideo = false;
		}
		else
		{
			PlayVideoLoading();
			if(currentConfig.rewardAfterVideoNotAvailable)
			{
				internetChecker.OnInternetCheckerDone += InternetChecked;
				internetChecker.StartChecking();
				return;
			}
			else
			{
				StartCoroutine(_RequestAndShowVideo());
			}
		}
	}
	
	/// <summary>
	/// Shows the video.
	/// </summary>
	private void ShowVideo()
	{
		if(sponsorPayManager == null || !sponsorPayManager.IsVideoAvailable)
		{
			return;
		}
		
		CancelInvoke("ShowInterstitial");
		if(OnBeforeShowAd != null)
		{
			OnBeforeShowAd();
		}
		sponsorPayManager.PlayVideo();
		_videoInProgress = true;
	}
	
	#region LogicVideoAsync
	
	/// <summary>
	/// Internets the checked.
	/// </summary>
	/// <param name='hasInternet'>
	/// Has internet.
	/// </param>
	private void InternetChecked(bool hasInternet)
	{
		internetChecker.OnInternetCheckerDone -= InternetChecked;
		if(hasInternet)
		{
			StartCoroutine(_RequestAndShowVideo());
		}
		else
		{
			StartCoroutine(_StopVideoLoadingFailInternet());
		}
	}
	
	/// <summary>
	/// Requests the and show video Async.
	/// </summary>
	/// <returns>
	/// The and show video.
	/// </returns>
	private IEnumerator _RequestAndShowVideo()
	{		
		if(sponsorPayManager != null && !_videoRequestInProgress)
		{
			RequestVideo();
			_videoAvailable = false;
			
			yield return new WaitForEndOfFrame();

			// Show/Watch Video Loading until no longer Loading
			while(_loadingVideo)
			{		
				yield return new WaitForEndOfFrame();
			}
			
			StopVideoLoading();
			
			while(_videoLoadingShowing)
			{
				yield return new WaitForEndOfFrame();
			}
			
			if(_videoAvailable)
			{
				ShowVideo();
			}
			else
			{
				HandleVideoNotAvailable();
			}
			
			_playingVideo = false;
		}
		else
		{
			_playingVideo = false;
		}
	}
	
	private IEnumerator _StopVideoLoadingFailInternet()
	{
		StopVideoLoading();
		
		yield return new WaitForEndOfFrame();
		
		while(_videoLoadingShowing)
		{
			yield return new WaitForEndOfFrame();
		}
		
		HandleVideoInternetFail();
		
		_playingVideo = false;
	}
	#endregion
	
	#region Events

	/// <summary>
	/// Handles the video available.
	/// </summary>
	private void HandleVideoAvailable()
	{

	}

	private void HandleVideoInternetFail()
	{
		_videoInProgress = false;
		
		if(OnVideoNoInternetConexion != null)
		{
			OnVideoNoInternetConexion();
		}
		
		_videoRequestInProgress = false;
		_loadingVideo = false;
	}
	
	/// <summary>
	/// Handles the video not available.
	/// </summary>
	private void HandleVideoNotAvailable()
	{
		_videoInProgress = false;
		
		if(!_sentNotAvaliableError && OnVideoAdsNotAvailable != null)
		{
			OnVideoAdsNotAvailable();
			_sentNotAvaliableError = true;
		}
		
		_videoRequestInProgress = false;
		_loadingVideo = false;
	}

	/// <summary>
	/// Handles the video finished.
	/// </summary>
	private void HandleVideoFinished()
	{
		_videoInProgress = false;
		_videoRequestInProgress = false;
		
		ResetTimeElapsed();
		
		if(OnVideoAdCompleted != null)
		{
			OnVideoAdCompleted();
		}
		
		DisableSystemUI.DisableNavUI();
		
		//ReloadBanners
		ReloadBanners();
	}
	
	/// <summary>
	/// Handles the video cancelled.
	/// </summary>
	private void HandleVideoCancelled()
	{
		_videoInProgress = false;
		_videoRequestInProgress = false;
		
		if(OnVideoAdSkipped != null)
		{
			OnVideoAdSkipped();
		}
		
		DisableSystemUI.DisableNavUI();

		//ReloadBanners
		ReloadBanners();
	}

	/// <summary>
	/// Handles the internal error.
	/// </summary>
	private void HandleInternalError()
	{
		_videoInProgress = false;
		_videoRequestInProgress = false;
		_loadingVideo = false;
		
		if(!_sentNotAvaliableError && OnVideoAdsNotAvailable != null)
		{
			OnVideoAdsNotAvailable();
			_sentNotAvaliableError = true;
		}
	}
	#endregion
	
	#region VideoLoading
	
	/// <summary>
	/// Plays the video loading.
	/// </summary>
	private void PlayVideoLoading()
	{
		ShowVideoLoading();
		_loadingVideoTime = 0.0f;
		_loadingVideo = true;
	}
	
	/// <summary>
	/// Stops the video loading.
	/// </summary>
	private void StopVideoLoading()
	{
		HideVideoLoading();
		_loadingVideo = false;
	}
	
	/// <summary>
	/// Shows the video loading.
	/// </summary>
	private void ShowVideoLoading()
	{
		_videoLoadingShowing = true;
		MainGUI.Instance.OpenVideoLoading();
	}
	
	/// <summary>
	/// Hides the video loading.
	/// </summary>
	private void HideVideoLoading()
	{
		MainGUI.Instance.OnVideoLoadingFinished += HandleVideoLoadingFinished;
		MainGUI.Instance.CloseVideoLoading();
	}
	
	private void HandleVideoLoadingFinished()
	{
		MainGUI.Instance.OnVideoLoadingFinished -= HandleVideoLoadingFinished;
		_videoLoadingShowing = false;
	}
	
	/// <summary>
	/// Updates the video loading.
	/// </summary>
	private void UpdateVideoLoading()
	{
		_loadingVideoTime += Time.deltaTime;
		if(_loadingVideoTime > TIME_TO_MARK_VIDEO_AVAILABLE)
		{
			Debug.LogWarning("[AdsManager] UpdateVideoLoading. TIMEOUT");
			AnalyticsManager.GetInstance().TrackNavigationTimeoutInInterstitialVideo();
			_loadingVideo = false;
			_videoAvailable = false;
		}
		else if(sponsorPayManager.IsVideoAvailable)
		{
			_loadingVideo = false;
			_videoAvailable = true;
		}
	}
	#endregion
	
	#endregion
}
