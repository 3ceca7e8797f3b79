/*
 * Holds ad-display settings as serializable classes, loaded from JSON with LitJson into a
 * ScriptableObject. ImportFromLocalConfig reads the attached text asset and passes it to
 * ImportFromJsonString, which replaces configList only when parsing succeeds. GetAdsConfig then
 * picks one entry by id, falling back once to defaultConfigId. Per-scene overrides let an entry
 * replace its first-ad delays for named scenes. SaveAsJson writes the current list back out as
 * indented JSON behind a comment header.
 */
using UnityEngine;
using LitJson;
using System.Text;

[System.Serializable]
public class AdsConfigOverride
{
	public string id;
	public int timeBeforeFirstAdd = 5;
	public int timeBeforeFirstAddOnVideoLock = 5;
}

[System.Serializable]
public class AdsConfigItem
{
	public string id;
	public AdsMode adsMode;
	public int scenesBetweenAds;
	public string[] scenesWithIntersital;
	public AdsConfigOverride[] scenesOverride;
	
	public bool activateBanners = true;
	public int timeBetweenAds = 10;
	public int timeBetweenAdsVideoLock = 10;
	
	public int timeBeforeFirstAd = 5;
	public int timeBeforeFirstAdVideoLock = 5;

	public bool rewardAfterVideoNotAvailable = true;
	
	/// <summary>
	/// Returns the base delay unless the scene matches an override id, and the first match wins.
	/// Example: with timeBeforeFirstAd 5 and an override {id "Home", timeBeforeFirstAdd 2}, "Home"
	/// gives 2 and "Concert" gives 5. A null or empty scene gives 5 without scanning.
	/// </summary>
	public float GetTimeBeforeFirstAd(string scene)
	{
		float timeBeforeFirstAd = this.timeBeforeFirstAd;
		
		if(!string.IsNullOrEmpty(scene) && scenesOverride != null)
		{
			for(int i = 0 ; i < scenesOverride.Length ; ++i)
			{
				if(scene == scenesOverride[i].id)
				{
					timeBeforeFirstAd = scenesOverride[i].timeBeforeFirstAdd;
					break;
				}
			}
		}
		
		return timeBeforeFirstAd;
	}
	
	/// <summary>
	/// Same lookup as GetTimeBeforeFirstAd, but it reads the video-lock fields for both the base
	/// value and the override value.
	/// </summary>
	public float GetTimeBeforeFirstAdOnVideoLock(string scene)
	{
		float timeBeforeFirstAd = this.timeBeforeFirstAdVideoLock;
		
		if(!string.IsNullOrEmpty(scene) && scenesOverride != null)
		{
			for(int i = 0 ; i < scenesOverride.Length ; ++i)
			{
				if(scene == scenesOverride[i].id)
				{
					timeBeforeFirstAd = scenesOverride[i].timeBeforeFirstAddOnVideoLock;
					break;
				}
			}
		}
		
		return timeBeforeFirstAd;
	}
}

[System.Serializable]
public class AdsConfigList
{
	public string	 defaultConfigId;
	public AdsConfigItem[] configList;
}

public class AdsConfigAsset : ScriptableObject 
{
	const string ADSCONFIG_JSON_HEADER =
		"//SceneNames -> Splash, AppTitlePage, Home, Backstage, Catering, Concert, DressUp, FanGearShop, HallOfFame, MakeUp\n" +
		"//AdsModeType -> 0: ON_TIME, 1: ON_EVENT\n";

	public	TextAsset			localConfig;
	public	AdsConfigList		configList;

	/// <summary>
	/// Does a linear search by exact id and returns the first match, or null when the list or its
	/// array is null. When the id is missing and useDefaultIfDoesNotExist is true, it recurses once
	/// with defaultConfigId and false. If the default is also missing, the result is null, and the
	/// second call logs a second warning.
	/// </summary>
	public AdsConfigItem GetAdsConfig(string id, bool useDefaultIfDoesNotExist = true)
	{
		AdsConfigItem adsConfig = null;
		
		if(configList != null && configList.configList != null)
		{
			
			for(int i = 0 ; i < configList.configList.Length ; ++i)
			{
				if(id == configList.configList[i].id)
				{
					adsConfig = configList.configList[i];
					Debug.Log(string.Format("[AdsConfigAsset] Using config {0}", id));
					break;
				}
			}
			
			if(adsConfig == null)
			{
				Debug.LogWarning(string.Format("[AdsConfigAsset] AdsConfig {0} does not exist", id));
				if(useDefaultIfDoesNotExist)
				{
					adsConfig = GetAdsConfig(configList.defaultConfigId, false);
				}
			}
		}
		
		return adsConfig;
	}
	
	public AdsConfigItem GetDefaultAdsConfig()
	{
		return GetAdsConfig(configList.defaultConfigId, false);
	}
	
	public void ImportFromLocalConfig()
	{
		if(localConfig == null)
		{
			Debug.LogWarning("[AdsConfig] localConfig == NULL");
			return;
		}
		
		string contents_ = localConfig.text;
		
		ImportFromJsonString(contents_);
	}
	
	public bool ImportFromJsonString(string json)
	{
		AdsConfigList configList;
		
		try
		{
			// A JsonException leaves the previously loaded configList in place and returns false.
			configList = JsonMapper.ToObject<AdsConfigList>(json);
		}
		catch(JsonException e)
		{
			Debug.LogWarning(string.Format("[AdsConfig] {0}", e.Message));
			return false;
		}
		
		this.configList = configList;
		
		return true;
	}

	public void SaveAsJson(string path)
	{
		StringBuilder sb = new StringBuilder();
		JsonWriter writer = new JsonWriter(sb);
		writer.PrettyPrint = true;
		
		JsonMapper.ToJson(configList, writer);
		// The header text goes in front of the serialized list, so the written file starts with
		// comment lines before the JSON itself.
		string json = ADSCONFIG_JSON_HEADER + sb.ToString();
		
		IOUtils.WriteFile(path, json);
	}
}
