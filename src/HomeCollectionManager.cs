using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using LitJson;
using com.CYNORIX.GameManagerFramework;

public class HomeCollectionManager : SingletonGameObject<HomeCollectionManager>
{
	private const string CONFIG_ANDROID = "Android";
	private const string CONFIG_IPAD = "Ipad";
	private const string CONFIG_IPHONE = "Iphone";
	private const string JSON_NAME = "homeCollectionConfig.json";
	private const string SERVER_URL = "http://cdn.example/HomeCollection/MNB3";
	private const float TIME_OUT = 10f; 
	private const string SPLIT_SEPARATOR = "@_@";

	public HomeCollectionConfigAsset localConfig = null;
	public HomeCollectionConfigItem currentConfig = null;
	
	#region iOS
	[DllImport("__Internal", EntryPoint="UtilIOSPlugin_SetConnector")]
	private static extern void UtilIOSPlugin_SetConnector(string gameObjectName);
	[DllImport("__Internal", EntryPoint="UtilIOSPlugin_CanOpenUrl")]
	private static extern void UtilIOSPlugin_CanOpenUrl(string closedMethod, string urlScheme);
	[DllImport("__Internal", EntryPoint="UtilIOSPlugin_GetDeviceTimeZone")]
	private static extern void UtilIOSPlugin_GetDeviceTimeZone(string closedMethod);
	#endregion

	public List<GameObject> Buttons2Prefabs = new List<GameObject>();
	public List<GameObject> Buttons3Prefabs = new List<GameObject>();
	public List<GameObject> Buttons4Prefabs = new List<GameObject>();
	public List<GameObject> Buttons5Prefabs = new List<GameObject>();
	public List<GameObject> Buttons6Prefabs = new List<GameObject>();
	public List<GameObject> Buttons7Prefabs = new List<GameObject>();
	public List<GameObject> Buttons8Prefabs = new List<GameObject>();
	public List<GameObject> Buttons9Prefabs = new List<GameObject>();
	private List<HCConfigButton> _finalButtons = new List<HCConfigButton>();
	private List<HCConfigButton> _alreadyInstalledButtons = new List<HCConfigButton>();

	private IngamePromoButton _ingamePromoButton = null;
	private IngamePromoButton _lastIngamePromoButton = null;
	private int _remainingButtons = 0;
	private bool _ingameButtonFound = false;
	private bool _isSoftLaunch = false;
	private string _imagesVersion = "0";
	private bool _firstTimeHome = true;
	private bool _ready = false;
	private string _devicePlatformId;
	private ConfigIngamePromoButton _configIngamePromo = null;
	private Texture2D _ingamePromoTexture = null;
	private Texture2D _ingamePopupTexture = null;
	private SpecialPromoPopUp _specialPromoPopUp = null;
	private bool _specialPopUpFound = false;
	private bool _specialPopUpLoaded = false;

	protected virtual void Start()
	{
		if(localConfig == null)
		{
			Debug.LogWarning("[HomeCollectionManager] localConfig == NULL");
		}	
		Initialize();		
	}

	public override void Initialize ()
	{		
		if(_ready)
		{
			return;
		}
		GetLocalConfig(true);
		GetServerConfig();
		_ready = true;
	}

	private static int _level = 0;

	void OnLevelWasLoaded(int level)
	{
		if(_level != level)
		{
			_level = level;
			_finalButtons.Clear();
			_alreadyInstalledButtons.Clear();
			GetLocalConfig(true);
			GetServerConfig();			
		}
	}
	
	protected override void OnDestroy() 
	{
		base.OnDestroy();
		currentConfig = null;
	}

	public string AppIdForScheme(string scheme)
	{
		return scheme;
	}

	public List<HCConfigButton> GetFinalButtons()
	{
		return _finalButtons;
	}
	
	public GameObject GetFinalTemplate()
	{
		GameObject finalTemplate = null;

		switch((_isSoftLaunch) ? currentConfig.softLaunchNumberOfButtons: currentConfig.numberOfButtons)
		{
		case 2:
			finalTemplate = CheckAvailableTemplate(Buttons2Prefabs);
			break;
		case 3:
			finalTemplate = CheckAvailableTemplate(Buttons3Prefabs);
			break;
		case 4:
			finalTemplate = CheckAvailableTemplate(Buttons4Prefabs);
			break;
		case 5:
			finalTemplate = CheckAvailableTemplate(Buttons5Prefabs);
			break;
		case 6:
			finalTemplate = CheckAvailableTemplate(Buttons6Prefabs);
			break;
		case 7:
			finalTemplate = CheckAvailableTemplate(Buttons7Prefabs);
			break;
		case 8:
			finalTemplate = CheckAvailableTemplate(Buttons8Prefabs);
			break;
		case 9:
			finalTemplate = CheckAvailableTemplate(Buttons9Prefabs);
			break;
		}

		return finalTemplate;
	}

	public string GetImagePathForButtonType(HomeCollectionButtonType type)
	{
		string returnString = string.Empty;

		switch(type)
		{
		case HomeCollectionButtonType.BUTTON_TYPE_1:
			returnString = localConfig.configList.imagePath1;
			break;
		case HomeCollectionButtonType.BUTTON_TYPE_2:
			returnString = localConfig.configList.imagePath2;
			break;
		case HomeCollectionButtonType.BUTTON_TYPE_3:
			returnString = localConfig.configList.imagePath3;
			break;
		case HomeCollectionButtonType.BUTTON_TYPE_4:
			returnString = localConfig.configList.imagePath4;
			break;
		case HomeCollectionButtonType.BUTTON_TYPE_5:
			returnString = localConfig.configList.imagePath5;
			break;
		}

		return returnString;
	}

	public string GetImagePathForIngamePromoButton()
	{
		return localConfig.configList.imagePathIngamePromoButton;
	}

	public string GetImagePathForIngamePromoPopUp()
	{
		return localConfig.configList.imagePathIngamePromoPopUp;
	}

	public string GetImagePathForPromotion()
	{
		string imagePath = string.Empty;
		string regionCode = Application.systemLanguage.ToString();

		if(!SingletonGameObject<HomeCollectionManager>.Instance.localConfig.configList.promoImageLanguages.Contains(regionCode))
		{
			regionCode = "English";
		}

		imagePath = localConfig.configList.imagePathPromotions + regionCode + "/";
		
		return imagePath;
	}

	public string GetImagePathForSpecialPromoPopUp()
	{
		return localConfig.configList.imagePathSpecialPromoPopUp;
	}

	public IngamePromoButton GetIngamePromoButton()
	{
		return _ingamePromoButton;
	}

	public Texture2D GetIngamePromoTexture()
	{
		return _ingamePromoTexture;
	}

	public Texture2D GetIngamePopupTexture()
	{
		return _ingamePopupTexture;
	}

	public SpecialPromoPopUp GetSpecialPromoPopUp()
	{
		return _specialPromoPopUp;
	}

	public bool IsFirstTimeHome()
	{
		return _firstTimeHome;
	}

	public bool IsSpecialPopUpLoaded()
	{
		return _specialPopUpLoaded;
	}

	public void SetFirstTimeHome(bool isFirstTime)
	{
		_firstTimeHome = isFirstTime;
	}

	public void SetIngamePromoTexture(Texture2D texture)
	{
		_ingamePromoTexture = texture;
	}

	public void SetIngamePopupTexture(Texture2D texture)
	{
		_ingamePopupTexture = texture;
	}

	public bool ShouldRefreshIngamePromoTextures()
	{
		bool result = false;
		if(_lastIngamePromoButton == null || _ingamePromoButton == null || ((_ingamePromoTexture == null &&
			_ingamePopupTexture == null) || (_lastIngamePromoButton.scheme != _ingamePromoButton.scheme ||
			_lastIngamePromoButton.image != _ingamePromoButton.image)))
		{
			result = true;
		}
		return result;
	}

	public void SetSpecialPopUpLoaded(bool isLoaded)
	{
		_specialPopUpLoaded = isLoaded;
	}
	
	private void AssignIngamePromoButton(IngamePromoButton button, bool isInstalled)
	{
		if(!_ingameButtonFound)
		{
			if(!isInstalled)
			{
				_ingamePromoButton = button;
				_ingamePromoButton.position = GetIngamePromoButtonPositionForString(currentConfig.ingamePromoPosition);
				_ingameButtonFound = true;
			}
			else if(_ingamePromoButton == null)
			{
				_ingamePromoButton = button;
				_ingamePromoButton.position = GetIngamePromoButtonPositionForString(currentConfig.ingamePromoPosition);
			}
		}
	}

	private void AssignInstalledButtonToList(HCConfigButton button, bool isInstalled)
	{
		if(_remainingButtons > 0)
		{
			if(!isInstalled)
			{
				_finalButtons.Add(button);
				_remainingButtons--;
			}
			else
			{
				button.installed = true;
				_alreadyInstalledButtons.Add(button);
			}
		}
		
		int size = (_isSoftLaunch) ? currentConfig.softLaunchButtons.Length : currentConfig.buttons.Length;

		if(_remainingButtons > 0 && (_finalButtons.Count + _alreadyInstalledButtons.Count) == size)
		{
			for (int i = 0; i < _remainingButtons; i++)
			{
				_finalButtons.Add(_alreadyInstalledButtons[i]);
			}
		}
	}

	private void AssignSpecialPromoPopUpButton(SpecialPromoPopUp popUp, bool isInstalled)
	{
		if(!_specialPopUpFound)
		{
			if(!isInstalled)
			{
				_specialPromoPopUp = popUp;
				_specialPopUpFound = true;
			}
			else if(_specialPromoPopUp == null)
			{
				_specialPromoPopUp = popUp;
			}
		}
	}

	private void CheckAppInstalled(HCConfigButton button)
	{
		#if UNITY_ANDROID && !UNITY_EDITOR
		AndroidJavaClass up = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject ca = up.GetStatic<AndroidJavaObject>("currentActivity");
		AndroidJavaObject pm = ca.Call<AndroidJavaObject>("getPackageManager"); 
		
		AndroidJavaObject launchIntent = null;
		try
		{	//if the app is installed, no errors.
			launchIntent = pm.Call<AndroidJavaObject>
				("getLaunchIntentForPackage",button.scheme);
		}
		catch(System.Exception e)
		{	//if the app isn't installed.
			Debug.Log("Error, Adroid app not installed " + e.Message);
		}
		bool isInstalled = false;
		if(launchIntent != null)
		{	//app installed.
			isInstalled = true;
		}
		
		AssignInstalledButtonToList(button, isInstalled);
		#elif UNITY_IOS && !UNITY_EDITOR
		UtilIOSPlugin_CanOpenUrl("CanOpenUrlCallback", button.scheme);
		#else
		AssignInstalledButtonToList(button, false);
		#endif
	}

	private void CheckAppInstalledForIngamePromobutton(IngamePromoButton button)
	{
		#if UNITY_ANDROID && !UNITY_EDITOR
		AndroidJavaClass up = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject ca = up.GetStatic<AndroidJavaObject>("currentActivity");
		AndroidJavaObject pm = ca.Call<AndroidJavaObject>("getPackageManager"); 
		
		AndroidJavaObject launchIntent = null;
		try
		{	//if the app is installed, no errors.
			launchIntent = pm.Call<AndroidJavaObject>
				("getLaunchIntentForPackage",button.scheme);
		}
		catch(System.Exception e)
		{	//if the app isn't installed.
			Debug.Log("Error, Adroid app not installed " + e.Message);
		}
		bool isInstalled = false;
		if(launchIntent != null)
		{	//app installed.
			isInstalled = true;
		}
		
		AssignIngamePromoButton(button, isInstalled);
		#elif UNITY_IOS && !UNITY_EDITOR
		UtilIOSPlugin_CanOpenUrl("CanOpenUrlIngamePromoCallback", button.scheme);
		#else
		AssignIngamePromoButton(button, false);
		#endif
	}

	private void CheckAppInstalledForSpecialPromoPopUp(SpecialPromoPopUp popUp)
	{
		#if UNITY_ANDROID && !UNITY_EDITOR
		AndroidJavaClass up = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject ca = up.GetStatic<AndroidJavaObject>("currentActivity");
		AndroidJavaObject pm = ca.Call<AndroidJavaObject>("getPackageManager"); 
		
		AndroidJavaObject launchIntent = null;
		try
		{	//if the app is installed, no errors.
			launchIntent = pm.Call<AndroidJavaObject>
				("getLaunchIntentForPackage",popUp.scheme);
		}
		catch(System.Exception e)
		{	//if the app isn't installed.
			Debug.Log("Error, Adroid app not installed " + e.Message);
		}
		bool isInstalled = false;
		if(launchIntent != null)
		{	//app installed.
			isInstalled = true;
		}
		
		AssignSpecialPromoPopUpButton(popUp, isInstalled);
		#elif UNITY_IOS && !UNITY_EDITOR
		UtilIOSPlugin_CanOpenUrl("CanOpenUrlSpecialPromoPopUpCallback", popUp.scheme);
		#else
		AssignSpecialPromoPopUpButton(popUp, false);
		#endif
	}

	private GameObject CheckAvailableTemplate(List<GameObject> prefabList)
	{
		GameObject finalTemplate = null;
		string templateToFind = (_isSoftLaunch) ? currentConfig.softLaunchTemplate : currentConfig.template;
	
		foreach (GameObject prefab in prefabList)
		{
			if(prefab.name.Contains("MULTI"))
			{
				finalTemplate = prefab;
			}			
			else if (prefab.name.Contains(_devicePlatformId.ToUpper()))
			{
				finalTemplate = prefab;
			}
			if(prefab.name == templateToFind)
			{
				break;
			}
		}
		return finalTemplate;
	}
	
	private void FillButtonList()
	{
		_remainingButtons = (_isSoftLaunch) ? currentConfig.softLaunchNumberOfButtons : currentConfig.numberOfButtons;
		
		HCConfigButton[] buttonsList = (_isSoftLaunch) ? currentConfig.softLaunchButtons : currentConfig.buttons;
		
		foreach(HCConfigButton button in buttonsList)
		{
			CheckAppInstalled(button);			
		}
	}
	
	private HCConfigButton GetButtonForScheme(string scheme)
	{
		HCConfigButton button = null;

		HCConfigButton[] buttonsList = (_isSoftLaunch) ? currentConfig.softLaunchButtons : currentConfig.buttons;

		foreach(HCConfigButton inButton in buttonsList)
		{
			if(inButton.scheme == scheme)
			{
				button = inButton;
				break;
			}
		}
		return button;
	}

	public string GetImagesVersion()
	{
		return _imagesVersion;
	}

	private IngamePromoButton GetIngamePromoButtonForScheme(string scheme)
	{
		IngamePromoButton button = null;
		
		IngamePromoButton[] buttonsList = (_isSoftLaunch) ? currentConfig.softLaunchIngamePromoButtons : currentConfig.ingamePromoButtons;
		
		foreach(IngamePromoButton inButton in buttonsList)
		{
			if(inButton.scheme == scheme)
			{
				button = inButton;
				break;
			}
		}
		return button;
	}

	private IngamePromoButtonPosition GetIngamePromoButtonPositionForString(string position)
	{
		IngamePromoButtonPosition pos = IngamePromoButtonPosition.HOME;
		if(position == IngamePromoButtonPosition.ACTIVITY.ToString())
		{
			pos = IngamePromoButtonPosition.ACTIVITY;
		}
		return pos;
	}

	private SpecialPromoPopUp GetSpecialPromoPopUpForScheme(string scheme)
	{
		SpecialPromoPopUp popUp = null;
		
		SpecialPromoPopUp[] popUpsList = (_isSoftLaunch) ? currentConfig.softLaunchSpecialPromoPopUps : currentConfig.specialPromoPopUps;
		
		foreach(SpecialPromoPopUp inPopUp in popUpsList)
		{
			if(inPopUp.scheme == scheme)
			{
				popUp = inPopUp;
				break;
			}
		}
		return popUp;
	}

	private void GetTimeZone()
	{
		#if UNITY_ANDROID && !UNITY_EDITOR
		AndroidJavaClass cs = new AndroidJavaClass("com.ralrotro.devicetimezone.DeviceTimeZone");
		string result = cs.CallStatic<string>("getDeviceTimeZone");
		GetDeviceTimeZoneCallback(result);
		#elif UNITY_IOS && !UNITY_EDITOR
		UtilIOSPlugin_SetConnector(gameObject.name);
		UtilIOSPlugin_GetDeviceTimeZone("GetDeviceTimeZoneCallback");
		#else
		GetDeviceTimeZoneCallback(string.Empty);
		#endif
	}

	private void LoadIngamePromoButton()
	{
		_lastIngamePromoButton = _ingamePromoButton;
		_ingamePromoButton = null;
		_ingameButtonFound = false;
		if(currentConfig.ingamePromoActive)
		{
			IngamePromoButton[] ingamePromoButtons = (_isSoftLaunch) ? currentConfig.softLaunchIngamePromoButtons : currentConfig.ingamePromoButtons;
			foreach (IngamePromoButton button in ingamePromoButtons)
			{
				if(button.special)
				{
					_ingamePromoButton = button;	
					_ingamePromoButton.position = GetIngamePromoButtonPositionForString(currentConfig.ingamePromoPosition);
					break;
				}				
			}

			int size = (_isSoftLaunch) ? currentConfig.softLaunchIngamePromoButtons.Length : currentConfig.ingamePromoButtons.Length;
			
			//if there's no special ingamePromo button, search for the first one available.
			if(_ingamePromoButton == null)
			{
				for (int i = 0; i < size; i++)
				{
					IngamePromoButton button = (_isSoftLaunch) ? currentConfig.softLaunchIngamePromoButtons[i] : currentConfig.ingamePromoButtons[i];
					
					CheckAppInstalledForIngamePromobutton(button);	
				}
			}
		}
	}

	private void LoadSpecialPromoPopUp()
	{
		_specialPromoPopUp = null;
		_specialPopUpFound = false;
		if(currentConfig.specialPromoPopUpActive)
		{
			SpecialPromoPopUp[] specialPromoPopUps = (_isSoftLaunch) ? currentConfig.softLaunchSpecialPromoPopUps : currentConfig.specialPromoPopUps;
			foreach (SpecialPromoPopUp popUp in specialPromoPopUps)
			{
				if(popUp.special)
				{
					_specialPromoPopUp = popUp;					
					break;
				}				
			}
			
			int size = (_isSoftLaunch) ? currentConfig.softLaunchSpecialPromoPopUps.Length : currentConfig.specialPromoPopUps.Length;
			
			//if there's no special promo pop-up, search for the first one available.
			if(_specialPromoPopUp == null)
			{
				for (int i = 0; i < size; i++)
				{
					SpecialPromoPopUp popUp = (_isSoftLaunch) ? currentConfig.softLaunchSpecialPromoPopUps[i] : currentConfig.specialPromoPopUps[i];
					
					CheckAppInstalledForSpecialPromoPopUp(popUp);	
				}
			}
		}
	}

	private void CanOpenUrlCallback(string response)
	{
		string[] separators = {SPLIT_SEPARATOR};
		string[] data = response.Split(separators, System.StringSplitOptions.None);
		HCConfigButton button = GetButtonForScheme(data[0]);
		AssignInstalledButtonToList(button, bool.Parse(data[1]));
	}

	private void CanOpenUrlIngamePromoCallback(string response)
	{
		string[] separators = {SPLIT_SEPARATOR};
		string[] data = response.Split(separators, System.StringSplitOptions.None);
		IngamePromoButton button = GetIngamePromoButtonForScheme(data[0]);
		AssignIngamePromoButton(button, bool.Parse(data[1]));
	}

	private void CanOpenUrlSpecialPromoPopUpCallback(string response)
	{
		string[] separators = {SPLIT_SEPARATOR};
		string[] data = response.Split(separators, System.StringSplitOptions.None);
		SpecialPromoPopUp popUp = GetSpecialPromoPopUpForScheme(data[0]);
		AssignSpecialPromoPopUpButton(popUp, bool.Parse(data[1]));
	}

	private void GetDeviceTimeZoneCallback(string response)
	{
		string regionCode = Application.systemLanguage.ToString();
		_isSoftLaunch = (currentConfig.softLaunchLanguageList.Contains(regionCode) && currentConfig.softLaunchTimezones.Contains(response));
		FillButtonList();
		LoadIngamePromoButton();
		LoadSpecialPromoPopUp();
	}
	
	private void OnJsonDownloadFinished(bool error, string failName, string response, bool readedFromServer)
	{
		if(!error)
		{
			if(localConfig.ImportFromJsonString(response))
			{
				GetLocalConfig(true);
			}
			
			GetTimeZone();

			if(localConfig.configList.imagesVersion != null && !string.IsNullOrEmpty(localConfig.configList.imagesVersion))
			{
				_imagesVersion = localConfig.configList.imagesVersion;
			}
		}
	}
	
	private void GetServerConfig()
	{
		StartCoroutine("_GetConfigFromServer");
	}
	
	private IEnumerator _GetConfigFromServer()
	{		
		while(!SingletonGameObject<DebugManager>.Instance.ready)
		{
			yield return new WaitForEndOfFrame();
		}
		StartCoroutine(
			FileDownloader.DownloadFile(
				JsonSource.GetHomeCollectionServerUrl(),
				JsonSource.GetHomeCollectionFileName(),
				new FileDownloader.OnDownloadFileFinished(OnJsonDownloadFinished),
				false,
				true,
				true
			)
		);

		yield return null;
	}

	private void GetLocalConfig(bool forceRead = false)
	{
		if(currentConfig == null || forceRead)
		{
			_devicePlatformId = string.Empty;
			string _homeCollectionPlatformId = string.Empty;
			//Device
			#if UNITY_ANDROID && !UNITY_EDITOR
			_devicePlatformId = CONFIG_ANDROID;
			#elif UNITY_IOS && !UNITY_EDITOR
			if(TabletDetector.isTabletDevice)
			{
				_devicePlatformId = CONFIG_IPAD;
			}
			else
			{
				_devicePlatformId = CONFIG_IPHONE;
			}
			#elif UNITY_IOS && UNITY_EDITOR
			if(TabletDetector.isTabletDevice)
			{
				_devicePlatformId = CONFIG_IPAD;
			}
			else
			{
				_devicePlatformId = CONFIG_IPHONE;
			}
			#endif

			//AB Test
			_homeCollectionPlatformId = _devicePlatformId + ABTestManager.GetABTypeSuffix();
			currentConfig = localConfig.GetHomeCollectionConfig(_homeCollectionPlatformId, true);
		}
	}
}
