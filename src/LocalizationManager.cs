/*
 * Provides a localization component that persists across scene loads and answers string lookups
 * against its LocalizationAsset, using the device language or, in the Editor, an override.
 * Instance finds a scene object by name (adding the component if it is absent) or else
 * instantiates a Resources prefab, and caches the result in a static field. OnApplicationQuit
 * clears that cache and sets isClosing, after which Instance returns null during play. Awake can
 * parse the asset before any lookup.
 */
using UnityEngine;
using System;

public class LocalizationManager : CustomMono
{	
	/// <summary>
	/// Set on quit, and nothing in this class clears it, so Instance stays null for the rest of
	/// play.
	/// </summary>
	static bool isClosing = false;
	static string[] _systemLanguages;

	//---------------------
	static LocalizationManager _instance = null;

	public static bool exists  
	{
		get { return _instance != null; }
	}
	
	public static LocalizationManager Instance 
	{
		get {

			// Returning null here keeps Instance from creating a fresh manager while the
			// application is quitting.
			if (isClosing && Application.isPlaying)		
				return null;
			
			// The name lookup runs on every access, and a found object replaces whatever is cached
			// in _instance.
			GameObject _instanceObject = GameObject.Find("LocalizationManager");
			
			if (_instanceObject != null)
			{
				LocalizationManager manager = _instanceObject.GetComponent<LocalizationManager>();
				
				if (manager == null)
				{
					manager = _instanceObject.AddComponent<LocalizationManager>();
				}
				
				_instance = manager;				
			}
			
			if (_instance == null)
			{
				UnityEngine.Object prefab = Resources.Load("LocalizationManager");
				
				if (prefab == null)
				{
					Debug.LogWarning("[LocalizationManager] Prefab must exist in Resources");
					return null;
				}
				
				_instance = (Instantiate(prefab) as GameObject).GetComponent<LocalizationManager>();
				// Giving the clone this exact name lets later Find calls reuse it instead of
				// instantiating another.
				_instance.name = "LocalizationManager";
			}

			return _instance;
		}
	}
	
	public void OnApplicationQuit() 
	{
		isClosing = true;
		_instance = null;
	}
	
	//---------------------

	[Header("( overrideLanguage only works in Editor )")]
	public bool overrideLanguage = true;
	public bool parseOnAwake = true;

	public LocalizationAsset localizationAsset;
	public SystemLanguage languageForOverride;

	//-----------------------------------
	public void Awake()
	{
		DontDestroyOnLoad(this.gameObject);		

		if (parseOnAwake)
		{
			localizationAsset.Parse();
		}
	}

	public static string[] GetSystemLanguages()
	{
		if (_systemLanguages == null)
		{	
			// The array is filled once and then shared, so every caller gets the same instance.
			_systemLanguages = Enum.GetNames (typeof(SystemLanguage));
		}
		
		return _systemLanguages;
	}

	public string GetLocalizedString(string id)
	{
		// The language key is the enum name of the device language, or of languageForOverride
		// when overrideLanguage is set in the Editor.
		SystemLanguage language = (Application.isEditor && overrideLanguage) ? languageForOverride : Application.systemLanguage;
		return localizationAsset.GetLocalizedId(id, language.ToString(), true);
	}
}
