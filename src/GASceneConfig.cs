/*
 * Indexes per-scene settings by scene id when the asset is enabled and offers three lookups: cart
 * type, game type and resource currency name. A scene id not in the table gives NONE for the two
 * types and null for the currency name.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class GASceneConfig : ScriptableObject
{
    public List<GAParamsBySceneConfig> config;
    private Dictionary<string, GAParamsBySceneConfig> configDictionary = new Dictionary<string, GAParamsBySceneConfig>();

    private void OnEnable()
    {
        Configure();
    }

    private void Configure()
    {
        if(config != null && config.Count > 0)
        {
            for (int i = 0; i < config.Count; i++)
            {
                // Rows with an empty scene id are skipped, but a repeated non-empty id makes Add
                // throw.
                if(!string.IsNullOrEmpty(config[i].sceneId))
                {
                    configDictionary.Add(config[i].sceneId, config[i]);
                }
            }
        }
    }

    public GACartType GetCartType(string sceneId)
    {
        GAParamsBySceneConfig paramsBySceneConfig;
        // A null sceneId throws in TryGetValue, here and in the other two lookups.
        if(configDictionary.TryGetValue(sceneId, out paramsBySceneConfig))
        {
            return paramsBySceneConfig.cartType;
        }

        return GACartType.NONE;
    }

    public GAGameType GetGameType(string sceneId)
    {
        GAParamsBySceneConfig paramsBySceneConfig;
        if (configDictionary.TryGetValue(sceneId, out paramsBySceneConfig))
        {
            return paramsBySceneConfig.gameType;
        }

        return GAGameType.NONE;
    }

    public string GetResourceCurrencyName(string sceneId)
    {
        GAParamsBySceneConfig paramsBySceneConfig;
        if (configDictionary.TryGetValue(sceneId, out paramsBySceneConfig))
        {
            return paramsBySceneConfig.resourceCurrencyName;
        }

        return null;
    }

}

/// <summary>
/// One row of per-scene settings, read by the GASceneConfig lookups.
/// </summary>
[System.Serializable]
public class GAParamsBySceneConfig
{
    public string sceneId;
    public GACartType cartType;
    public GAGameType gameType;
    public string resourceCurrencyName;
}
