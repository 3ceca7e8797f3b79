using UnityEngine;
using System;

using com.CYNORIX.GameManagerFramework;

public class DebugManager : SingletonGameObject<DebugManager>
{
	private const float TIME_OUT = 10.0f;
	private const string SPLIT_SEPARATOR = "@_@";
	public delegate void OnActivateDebugDelegate();

	public event OnActivateDebugDelegate OnActivateDebug;
	
	public DebugConfigAsset localConfig;
	public string urlConfig;
	public bool localDebug;

	public bool activeInUnityEditor;
	public bool reloadWhenReturnFromBackground;
	public DeviceDebugConfig debugConfig;

	public GameObject fpsDisplayGO;
	public GameObject resourcesDisplayerGO;
	public GameObject deletePlayerPrefsGO;
	public GameObject removePaymentsGO;
	public DebugLog debugLog;

	[Debug]
	public bool activeDebug = false;
	[Debug]
	public bool ready = false;

	bool _updadingConfig = false;
	float _initializingTime;

	GameObject debugConsoleInstance;

	#if UNITY_IPHONE
	[System.Runtime.InteropServices.DllImport("__Internal")]
	static extern void UtilIOSPlugin_SetConnector( string gameObjectName );

	[System.Runtime.InteropServices.DllImport("__Internal")]
	static extern void UtilIOSPlugin_CanOpenUrl( string closedMethod , string urlScheme );
	#endif

	public string debugAppScheme_iOS = "ralrotroUtils://";

	public string debugAppBundleId_Android = "com.elvetec.ralrotroUtils";

	void Start() {
		Initialize();
	}
	
	void OnApplicationPause(bool isPause)
	{
		if(!isPause && ready && reloadWhenReturnFromBackground)
		{
			Reload();
		}
	}

	
	protected override void OnDestroy()
	{
		base.OnDestroy();
		
		if(debugConsoleInstance != null)
			Destroy(debugConsoleInstance);
	}

	// check TIME_OUT
	void Update()
	{
		if (!ready)
		{
			if((Time.unscaledTime - _initializingTime) > TIME_OUT)
			{
				Debug.LogWarning("[DebugManager] TIME_OUT");
				ready = true;
				activeDebug = false;
			}
		}
	}
	
	void OnGUI()
	{
		if(!activeDebug)
			return;
		
		int width = Screen.width;
		int height = Screen.height;
		
		GUIStyle style = new GUIStyle();
		Rect rect = new Rect(0, 0, width, height*2/90);
		style.alignment = TextAnchor.UpperRight;
		style.fontSize = height*2/90;
		style.normal.textColor = new Color (1.0f, 1.0f, 1.0f, 1.0f);
		string text = "Debug mode";
		GUI.Label(rect, text, style);
	}
	
	
	public override void Initialize()
	{
		if (ready) return;

		if(localConfig == null) 
		{
			ready = true;
			return;
		}
		
		_initializingTime = Time.unscaledTime;
		localDebug = false;
		
		if(localDebug)
		{
			Configure();
			ready = true;
		}
		else
		{
			localConfig.Clean();
			CheckDebugMode();
		}
	}

	public string GetDebugParam(string paramId)
	{
		if(string.IsNullOrEmpty(paramId)) return null;
		
		if(debugConfig == null || !activeDebug) return null;
		
		if(!ready) return null;
		
		return debugConfig.GetParamValue(paramId);
	}

	public void Log(string message)
	{
		if(debugLog == null) return;

		debugLog.AddMessage(message);
	}
	
	#region Check remote config
	
	void CheckDebugMode()
	{
		string debugPackage = GetAppId();
		if(string.IsNullOrEmpty(urlConfig) || string.IsNullOrEmpty(debugPackage)) 
		{
			ready = true;	
			return;
		}

		AndroidJavaClass up = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
	    AndroidJavaObject currentActivity = up.GetStatic<AndroidJavaObject>("currentActivity");
	    AndroidJavaObject pm = currentActivity.Call<AndroidJavaObject>("getPackageManager");
	    AndroidJavaObject intent = null;
	    bool appInstalled = false;
	    try
	    {
	        intent = pm.Call<AndroidJavaObject>("getLaunchIntentForPackage", debugPackage);
	        if (intent != null)
	        	appInstalled = true;
	    }
	    catch (Exception exception)
	    {
	        Debug.Log("Error, Adroid app not installed " + exception.Message);
	    }
	    
	    if (appInstalled)
	    {
			DownloadDebugFile();
	    }
	    else
	    {
			ready = true;
	    }
				
	}
	
	void CanOpenUrlCallback(string response)
	{
		if(string.IsNullOrEmpty(response))
		{
			ready = true;
			return;
		}
		
		string[] parts = response.Split(new string[] { SPLIT_SEPARATOR }, StringSplitOptions.None);
				
		if(parts == null || parts.Length < 2)
		{
			ready = true;
			return;
		}
			
		// DEBUG OK
		bool value = Boolean.Parse(parts[1]);
			
		if(value)
		{
			DownloadDebugFile();
		}
		else
		{
			ready = true;
		}
	}
	
	void DownloadDebugFile()
	{
		// URL JSON
		if(string.IsNullOrEmpty(urlConfig))
		{
			ready = true;
			return;
		}

		StartCoroutine(FileDownloader.DownloadFile(urlConfig, OnJsonDownloadFinished, false, false, false));
	}
	
	void OnJsonDownloadFinished(bool error, string fileName, string response, bool readedFromServer)
	{
		if(!error)
		{
			// PARSING RESPONSE
			if(localConfig.ImportFromJsonString(response))
			{
				if(readedFromServer)
				{
					Debug.Log("[DebugManager] JSON downloading OK.");
					Configure();
				}
				else
				{
					Debug.LogWarning("[DebugManager] JSON downloading FAILED.");
				}
			}
			// PARSING ERROR
			else
			{
				Debug.LogWarning("[DebugManager] JSON parsing FAILED.");
			}
		}
		else // ERROR
		{
			Debug.LogWarning("[DebugManager] JSON loading FAILED.");
		}
		
		ready = true;
	}

	// Configure the game
	void Configure()
	{
		if(localConfig == null || localConfig.config == null) 
		{
			Debug.Log("[DebugManager] localConfig is null.");
			return;
		}

		// GET DEVICE
		string deviceName = SystemInfo.deviceUniqueIdentifier;

		debugConfig = localConfig.GetDeviceConfig(deviceName);

		// NOT FOUND, GET DEFAULT
		if(debugConfig == null)
		{
			debugConfig = localConfig.GetDefaultConfig();
		}

		// YES CONFIG
		if(debugConfig != null)
		{
			if(fpsDisplayGO != null)
			{
				if(debugConfig.debugFPS)
				{
					fpsDisplayGO.SetActive(true);
				}
				else
				{
					fpsDisplayGO.SetActive(false);
				}
			}
			if(resourcesDisplayerGO != null)
			{
				if(debugConfig.debugResources)
				{
					resourcesDisplayerGO.SetActive(true);
				}
				else
				{
					resourcesDisplayerGO.SetActive(false);
				}
			}
			if(deletePlayerPrefsGO != null)
			{
				if(debugConfig.deletePlayerPrefs)
				{
					deletePlayerPrefsGO.SetActive(true);
				}
				else
				{
					deletePlayerPrefsGO.SetActive(false);
				}
			}
			if(removePaymentsGO != null)
			{
				if(debugConfig.removeAllPayments)
				{
					removePaymentsGO.SetActive(true);
				}
				else
				{
					removePaymentsGO.SetActive(false);
				}
			}
			if(debugLog != null)
			{
				if(debugConfig.debugLog)
				{
					debugLog.visible = true;
				}
				else
				{
					debugLog.visible = false;
				}
			}


			activeDebug = true;

			if(OnActivateDebug != null)
				OnActivateDebug();
		}
		// NO CONFIG
		else
		{
			activeDebug = false;
		}
	}

	void Reload()
	{
		ready = false;
		activeDebug = false;

		DeactivateAll();
		Initialize();
	}

	void DeactivateAll()
	{
		activeDebug = false;
		
		if(fpsDisplayGO != null)
			fpsDisplayGO.SetActive(false);
		if(resourcesDisplayerGO != null)
			resourcesDisplayerGO.SetActive(false);
		if(deletePlayerPrefsGO != null)
			deletePlayerPrefsGO.SetActive(false);
		if(removePaymentsGO != null)
			removePaymentsGO.SetActive(false);
		if(debugLog != null)
			debugLog.visible = false;
	}
	
	string GetAppId()
	{
		string debugAppId = null;
		
		debugAppId = debugAppBundleId_Android;
		
		return debugAppId;
	}
	#endregion
}
