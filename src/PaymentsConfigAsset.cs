/*
 * Holds the payments configuration as a ScriptableObject. The config is loaded from a TextAsset or
 * a JSON string with LitJson, and written back as pretty-printed JSON with a comment header.
 * Device configs are found by id, ignoring case. AB test items are searched first in the common
 * config, then in each device config. The copy helpers replace a target device's or AB test item's
 * arrays with deep copies made by GetCopy, using the from/to fields as inputs.
 */
using System.Text;
using UnityEngine;
using LitJson;

public class PaymentsConfigAsset : ScriptableObject 
{
	public TextAsset 	localConfig = null;
	public PaymentsConfig config;

	private const string PAYMENTSCONFIG_JSON_HEADER = "//Payments Config:\n//(See Readme for parameters description) \n\n";

	//Secondary config stuff copy 
	public string deviceIdFrom;
	public string deviceIdTo;
	public string abTestConfigIdFrom;
	public string abTestConfigIdTo;

	public ABTestConfigItem GetDefaultPaymentsConfig()
	{
		// Returns null when the default id matches no AB test item.
		return GetABTestConfigItem(config.defaultConfigId);
	}

	public void ImportFromLocalConfig()
	{
		if (localConfig == null)
		{
			if (DebugSettings.log) Debug.LogWarning("[PaymentsConfig] localConfig == NULL");
			return;
		}
		
		string json = localConfig.text;
		ImportFromJsonString(json);
	}
	
	public bool ImportFromJsonString(string json)
	{
		PaymentsConfig importedItem;
		try
		{
			// On a JsonException the error is logged, false is returned and the current config is
			// left unchanged. Exceptions of other types are not caught here.
			importedItem = JsonMapper.ToObject<PaymentsConfig>(json);
		}
		catch (JsonException e)
		{
			if (DebugSettings.log) Debug.LogWarning(string.Format( "[PaymentsConfig] {0}", e.Message ) );
			return false;
		}
		
		config = importedItem;
		
		return true;
	}
	
	public void SaveAsJson( string path )
	{
		var sb = new StringBuilder();
		var jsonWriter = new JsonWriter(sb);
		jsonWriter.PrettyPrint = true;
		JsonMapper.ToJson(config, jsonWriter );

		// The header's lines begin with //, so the written file starts with comment lines rather
		// than bare JSON.
		string json = PAYMENTSCONFIG_JSON_HEADER + sb.ToString();
		IOUtils.WriteFile(path, json);
	}

	public PaymentsDeviceConfig GetDeviceConfig(string deviceId)
	{
		if (config == null || config.devicesConfig == null)
		{
			if (DebugSettings.log) Debug.LogWarning ("[PaymentsConfigAsset] Wrong configuration. Empty config");
			return null;
		}

		// Looking for custom config device
		PaymentsDeviceConfig customDeviceConfig = null;
		// Ids are compared in upper case and entries with an empty id are skipped. The first match
		// is returned, or null if none matches.
		foreach (PaymentsDeviceConfig deviceConfig in config.devicesConfig)
		{
			if (string.IsNullOrEmpty(deviceConfig.deviceId))
			{
				continue;
			}

			if (deviceConfig.deviceId.ToUpper() == deviceId.ToUpper())
			{
				customDeviceConfig = deviceConfig;
				break;
			}
		}
				
		return customDeviceConfig;
	}

	// Return abTestConfig with ${abTestConfig} id from common config and device config. First searched in common and if not found in device Id settings
	public ABTestConfigItem GetABTestConfigItem(string abTestConfig)
	{
		// If both the common config and a device hold the same id, the common item wins. The
		// stored object is returned, not a copy, so callers that change it change the config
		// itself.
		ABTestConfigItem result = null;

		// First searched in common config
		result = config.commonConfig.GetConfigABTest(abTestConfig);

		// If null, has not finded in common, we search in all devices configs
		if (result == null)
		{
			foreach(PaymentsDeviceConfig deviceConfig in config.devicesConfig)
			{
				result = deviceConfig.GetConfigABTest(abTestConfig);
				if (result != null)
				{
					break;
				}
			}
		}
		
		return result;
	}

	public void CopyPurchaseLockExpirationConfig( string deviceIdFrom, string deviceIdTo)
	{
		if(string.IsNullOrEmpty(deviceIdFrom) || string.IsNullOrEmpty(deviceIdTo))
		{
			if (DebugSettings.log) Debug.LogWarning("[PaymentsConfigAsset] Empty device id");
			return;
		}

		PaymentsDeviceConfig configFrom = GetDeviceConfig(deviceIdFrom);
		PaymentsDeviceConfig configTo = GetDeviceConfig(deviceIdTo);
		
		if(configFrom == null || configTo == null)
		{
			if (DebugSettings.log) Debug.LogWarning("[PaymentsConfigAsset] Any device config not exists");
			return;
		}

		// The target array is replaced, not merged. Each entry is a deep copy, so later edits to
		// the target leave the source alone.
		configTo.purchaseLockExpirationConfig = new PurchaseLockExpirationConfig[configFrom.purchaseLockExpirationConfig.Length];
		for(int i=0; i<configFrom.purchaseLockExpirationConfig.Length; i++)			
		{
			configTo.purchaseLockExpirationConfig[i] = configFrom.purchaseLockExpirationConfig[i].GetCopy();
		}
	}

	public void CopyDeviceConfigABTest(string deviceIdFrom, string deviceIdTo)
	{
		if(string.IsNullOrEmpty(deviceIdFrom) || string.IsNullOrEmpty(deviceIdTo))
		{
			if (DebugSettings.log) Debug.LogWarning("[PaymentsConfigAsset] Empty device id");
			return;
		}
		
		PaymentsDeviceConfig configFrom = GetDeviceConfig(deviceIdFrom);
		PaymentsDeviceConfig configTo = GetDeviceConfig(deviceIdTo);
		
		if(configFrom == null || configTo == null)
		{
			if (DebugSettings.log) Debug.LogWarning("[PaymentsConfigAsset] Any device config not exists");
			return;
		}
		
		// As with the purchase-lock copy, the target device's AB test list is replaced by deep
		// copies of the source list.
		configTo.configABTest = new ABTestConfigItem[configFrom.configABTest.Length];
		for(int i=0; i<configFrom.configABTest.Length; i++)			
		{
			configTo.configABTest[i] = configFrom.configABTest[i].GetCopy();
		}
	}

	public void CopyConfigABTest(string abTestConfigIdFrom, string abTestConfigIdTo)
	{
		if(string.IsNullOrEmpty(abTestConfigIdFrom) || string.IsNullOrEmpty(abTestConfigIdTo))
		{
			if (DebugSettings.log) Debug.LogWarning("[PaymentsConfigAsset] Empty ab test config id");
			return;
		}
		
		ABTestConfigItem configFrom = GetABTestConfigItem(abTestConfigIdFrom);
		ABTestConfigItem configTo = GetABTestConfigItem(abTestConfigIdTo);

		if(configFrom == null || configTo == null)
		{
			if (DebugSettings.log) Debug.LogWarning("[PaymentsConfigAsset] Any ab test config not exists");
			return;
		}
		
		// Both items are found through the common-first lookup, and the target item is changed in
		// place.
		configTo.lockConfig = new LockConfigItem[configFrom.lockConfig.Length];
		for(int i=0; i<configFrom.lockConfig.Length; i++)			
		{
			configTo.lockConfig[i] = configFrom.lockConfig[i].GetCopy();
		}

		// The lookup ignores case, so this sets the stored id to the casing of the argument. For
		// example, a target "abtest_b" looked up as "ABTEST_B" ends up with the id "ABTEST_B".
		configTo.id = abTestConfigIdTo;
	}

}
