/*
 * Holds the home collection config list, either set on the asset or parsed with LitJson from the
 * localConfig TextAsset or a JSON string. It finds an item by id, falling back to the list's
 * default id, and can write the list back out as indented JSON. A list must be loaded before any
 * lookup.
 */
using UnityEngine;
using LitJson;
using System.Text;

public class HomeCollectionConfigAsset : ScriptableObject {

	public TextAsset localConfig = null;
	public HomeCollectionConfigList configList = null;

	/// <summary>
	/// Looks up a config by id; an empty id goes to the default when the default is wanted. Returns null when
	/// configList or its array is null, or when nothing matches and the default is not wanted.
	/// </summary>
	public HomeCollectionConfigItem GetHomeCollectionConfig(string id, bool useDefaultIfDoesNotExist = true)
	{
		if(string.IsNullOrEmpty(id))
		{
			return useDefaultIfDoesNotExist ? GetDefaultHomeCollectionConfig() : null;
		}

		HomeCollectionConfigItem configItem = null;

		if(configList != null)
		{
			if(configList.configList != null)
			{
				// The scan stops at the first matching id, so later entries with the same id are
				// never returned.
				for (int i = 0; i < configList.configList.Length; ++i)
				{
					if(id == configList.configList[i].id)
					{
						configItem = configList.configList[i];
						Debug.Log(string.Format("[HomeCollectionConfigAsset] Using config {0}", id));
						break;
					}
				}

				if(configItem == null)
				{
					Debug.LogWarning(string.Format("[HomeCollectionConfigAsset] HomeCollectionConfig {0} does not exist", id));
					if(useDefaultIfDoesNotExist)
					{
						configItem = GetDefaultHomeCollectionConfig();
					}
				}
			}
		}
		return configItem;
	}

	public HomeCollectionConfigItem GetDefaultHomeCollectionConfig()
	{
		// Passing false ends the fallback here: if defaultConfigId is empty or matches nothing,
		// the result is null and the lookup does not call itself again.
		return GetHomeCollectionConfig(configList.defaultConfigId, false);				
	}

	public void ImportFromLocalConfig()
	{
		if(localConfig == null)
		{
			Debug.LogWarning("[HomeCollectionConfig] localConfig == NULL");
			return;
		}

		string json = localConfig.text;

		// The success flag is ignored; a parse failure only logs a warning and leaves configList
		// as it was.
		ImportFromJsonString(json);
	}

	public bool ImportFromJsonString(string json)
	{
		HomeCollectionConfigList dataFromServer;
		try
		{
			dataFromServer = JsonMapper.ToObject<HomeCollectionConfigList>(json);
		}
		catch(JsonException e)
		{
			Debug.LogWarning(string.Format("[HomeCollectionConfig] {0}", e.Message));
			return false;
		}	
		// configList is replaced only after a successful parse, so a malformed string keeps the
		// previous list in place.
		configList = dataFromServer;
		return true;
	}

	public void SaveAsJson(string path)
	{
		StringBuilder str = new StringBuilder();
		JsonWriter wtr = new JsonWriter(str);
		// Indented output through the writer makes the saved file readable; the content is the
		// same as compact JSON.
		wtr.PrettyPrint = true;
		JsonMapper.ToJson(configList, wtr);
		string data = str.ToString();
		IOUtils.WriteFile(path, data);
	}

}
