/*
 * Holds a debug configuration read from JSON with LitJson: a default settings block plus groups
 * that assign a settings block to a list of device ids. Importing replaces the config and rebuilds
 * a device-id lookup map. GetDeviceConfig rebuilds that map again on every call and returns null
 * for unknown ids rather than the default block. Each DeviceDebugConfig likewise rebuilds its
 * parameter map on every GetParamValue lookup. SaveAsJson writes the current config out as
 * pretty-printed JSON behind a header of comment lines.
 */
using System.Collections.Generic;
using LitJson;
using UnityEngine;
using System.Text;

[System.Serializable]
public class DebugConfig
{
    public DeviceDebugConfig defaultConfig = null;
    public DeviceGroupConfig[] deviceGroupConfig = null;
}

[System.Serializable]
public class DeviceGroupConfig
{
    public string[] deviceIds = null;
    public DeviceDebugConfig config = null;
}
[System.Serializable]
public class DeviceDebugConfig
{
    public bool debugFPS = false;
    public bool debugResources = false;
    public bool debugLog = false;
    public bool deletePlayerPrefs = false;
    public bool removeAllPayments = false;
    public CustomParam[] customParams = null;

    private Dictionary<string, string> paramsDict = new Dictionary<string, string>();

    /// <summary>
    /// Returns null for a null or empty id, and for an id not present in customParams.
    /// </summary>
    public string GetParamValue(string paramId)
    {
        if (string.IsNullOrEmpty(paramId))
        {
            return null;
        }

        Configure();
        string paramValue = null;
        paramsDict.TryGetValue(paramId, out paramValue);
        return paramValue;
    }

    /// <summary>
    /// Rebuilt on every GetParamValue call, so edits to customParams are always seen. For a
    /// duplicate id, the first entry wins. A null customParams yields no parameters.
    /// </summary>
    private void Configure()
    {
        paramsDict.Clear();
        if (customParams == null)
        {
            return;
        }
        for (int i = 0; i < customParams.Length; i++)
        {
            if (!paramsDict.ContainsKey(customParams[i].parameterId))
            {
                paramsDict.Add(customParams[i].parameterId, customParams[i].parameterValue);
            }
        }
    }
}
[System.Serializable]
public class CustomParam
{
    public string parameterId = null;
    public string parameterValue = null;
}

public class DebugConfigAsset : ScriptableObject
{
    /// <summary>
    /// Prepended to the saved JSON as // comment lines that describe each field and the parameter
    /// ids the application reads.
    /// </summary>
    private const string JSON_HEADER =
    "//deviceGroupConfig -> list of devices and debug configurations\n" +
    "//deviceIds -> list of device unique identifier (Get from GetDeviceID app) \n" +
    "//debugFPS -> true activate fps visualization in screen \n" +
    "//debugResources -> true activate resources tool in screen \n" +
    "//deletePlayerPrefs -> true active delete player prefs button\n" +
    "//removeAllPayments -> true active remove all payments button \n" +
    "//customParams -> list of parameterId - parameterValue that make sense within the application. In this app:  \n" +
    "//\t parameterId = SERVER_ROOT_URL -> server root for ads, payments and game config\n" +
    "//\t parameterId = HOME_COLLECTION_SERVER_URL -> server root for home collection\n" +
    "//\t parameterId = PAYMENTS_JSON_NAME -> json file for payments\n" +
    "//\t parameterId = GAME_CONFIG_JSON_NAME -> json file for game config\n" +
    "//\t parameterId = ADS_CONFIG_JSON_NAME -> json file for ads\n" +
    "//\t parameterId = HOME_COLLECTION_JSON_NAME -> json file for home collection\n"
    ;

    public TextAsset localConfig = null;
    public DebugConfig config = null;
    private Dictionary<string, DeviceDebugConfig> configByDeviceIdDict = new Dictionary<string, DeviceDebugConfig>();

    /// <summary>
    /// When LitJson throws a JsonException, this returns false and keeps the previous config; other
    /// exception types propagate. On success the parsed config replaces the old one and the device
    /// map is rebuilt.
    /// </summary>
    public bool ImportFromJsonString(string json)
    {
        DebugConfig debugConfig;
        try
        {
            debugConfig = JsonMapper.ToObject<DebugConfig>(json);
        }
        catch (JsonException e)
        {
            Debug.LogWarning(string.Format("[DebugConfigAsset] {0}", e.Message));
            return false;
        }
        config = debugConfig;
        Initialize();
        return true;
    }

    public void ImportFromLocalConfig()
    {
        if (localConfig == null)
        {
            Debug.LogWarning("[DebugConfigAsset] localConfig == NULL");
            return;
        }
        string json = localConfig.text;

        // The success flag is discarded, so a parse failure only shows up as the logged warning.
        ImportFromJsonString(json);
    }

    public void SaveAsJson(string path)
    {
        if (config == null)
        {
            Debug.LogWarning("[DebugConfigAsset] loaded config == NULL");
            return;
        }
        StringBuilder sb = new StringBuilder();
        JsonWriter writer = new JsonWriter(sb);
        writer.PrettyPrint = true;
        JsonMapper.ToJson(config, writer);
        string fullJson = JSON_HEADER + sb.ToString();
        IOUtils.WriteFile(path, fullJson);
    }

    /// <summary>
    /// Rebuilds the map before the lookup, so changes made to config since import are seen. Returns
    /// null for a null or empty id or for an id in no group; it does not fall back to
    /// defaultConfig.
    /// </summary>
    public DeviceDebugConfig GetDeviceConfig(string deviceId)
    {
        if (string.IsNullOrEmpty(deviceId))
        {
            return null;
        }

        Initialize();
        DeviceDebugConfig debugConfig = null;
        configByDeviceIdDict.TryGetValue(deviceId, out debugConfig);
        return debugConfig;
    }
    public DeviceDebugConfig GetDefaultConfig()
    {
        if (config == null)
        {
            return null;
        }
        return config.defaultConfig;
    }

    /// <summary>
    /// After this, GetDeviceConfig and GetDefaultConfig return null until the next import, because
    /// Initialize does nothing while config is null.
    /// </summary>
    public void Clean()
    {
        config = null;
        configByDeviceIdDict.Clear();
    }

    /// <summary>
    /// Maps each non-empty device id to its group's config block. It skips null groups, groups
    /// without ids or without config, and ids already mapped, so the earliest group wins: ids [A,B]
    /// in group 0 and [B,C] in group 1 map B to group 0's block. Several ids share the same block
    /// instance. When config or its group array is null it returns before clearing, leaving the map
    /// as it was.
    /// </summary>
    private void Initialize()
    {

        if (config == null || config.deviceGroupConfig == null)
        {
            return;
        }
        configByDeviceIdDict.Clear();
        for (int i = 0; i < config.deviceGroupConfig.Length; i++)
        {
            DeviceGroupConfig groupConfig = config.deviceGroupConfig[i];
            if (groupConfig == null || groupConfig.deviceIds == null || groupConfig.config == null)
            {
                continue;
            }
            DeviceDebugConfig debConfig = groupConfig.config;
            for (int j = 0; j < groupConfig.deviceIds.Length; j++)
            {
                string deviceId = groupConfig.deviceIds[j];
                if (string.IsNullOrEmpty(deviceId) || configByDeviceIdDict.ContainsKey(deviceId))
                {
                    continue;
                }
                configByDeviceIdDict.Add(deviceId, debConfig);
            }
        }
    }
}
