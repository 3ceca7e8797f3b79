/*
 * Holds one GameConfig in an asset, filled either from the bundled text asset or from any JSON
 * string parsed with LitJson, and answers lookups against it. Each getter scans one array of the
 * config for the first entry whose id equals the argument, and the int wrappers turn a missed
 * lookup into 0. SaveAsJson goes the other way, writing the current config back out as
 * pretty-printed JSON behind a fixed header.
 */
using UnityEngine;
using LitJson;
using System.Text;

public class GameConfigAsset : ScriptableObject
{
    #region Variables

    public TextAsset localConfig;

    /// <summary>
    /// Replaced as a whole by each successful import; a failed parse leaves the previous value in
    /// place.
    /// </summary>
    public GameConfig config;

    private const string GAMECONFIG_JSON_HEADER = "//SceneNames -> \n" +
                                                    "//ObjectNames -> \n" +
                                                    "//SceneNames -> \n";

    #endregion

    #region Methods

    /// <summary>
    /// Obtiene la configuración de los puntos de premio de cada escena en base al nombre de la escena.
    /// </summary>
    public ScenePointsConfig GetScenePointsConfig(string sceneId)
    {
        // A null config, a null list or an empty list all fall through to the null return, as does
        // an id with no entry.
        if (config != null && config.scenePointsConfigList != null && config.scenePointsConfigList.Length > 0)
        {
            for (int i = 0; i < config.scenePointsConfigList.Length; i++)
            {
                if (config.scenePointsConfigList[i].sceneId == sceneId)
                {
                    return config.scenePointsConfigList[i];
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Returns 0 both for an unknown scene and for a scene configured with 0 points, so callers
    /// cannot tell the two apart.
    /// </summary>
    public int GetScenePoints(string sceneId)
    {
        ScenePointsConfig scenePoints = GetScenePointsConfig(sceneId);
        if (scenePoints != null)
        {
            return scenePoints.points;
        }

        return 0;
    }

    /// <summary>
    /// Obtiene la configuración del premio de un objeto en base al ID de un objeto.
    /// </summary>
    public ObjectPrizeConfig GetObjectPrizeConfig(string objectId)
    {
        if (config != null && config.objectPrizeConfigList != null && config.objectPrizeConfigList.Length > 0)
        {
            for (int i = 0; i < config.objectPrizeConfigList.Length; i++)
            {
                if (config.objectPrizeConfigList[i].objectId == objectId)
                {
                    return config.objectPrizeConfigList[i];
                }
            }
        }

        return null;
    }

    public int GetObjectPrize(string objectId)
    {
        ObjectPrizeConfig objectPrize = GetObjectPrizeConfig(objectId);
        if (objectPrize != null)
        {
            return objectPrize.prize;
        }

        return 0;
    }

    /// <summary>
    /// Obtiene la configuración de los números de los objetos de cada escena en base al nombre de la escena.
    /// </summary>
    public NumberOfObjectsToPrice GetSceneObjectsToPrice(string sceneId)
    {
        if (config != null && config.objectsToPricePerSceneList != null && config.objectsToPricePerSceneList.Length > 0)
        {
            for (int i = 0; i < config.objectsToPricePerSceneList.Length; i++)
            {
                if (config.objectsToPricePerSceneList[i].sceneId == sceneId)
                {
                    return config.objectsToPricePerSceneList[i];
                }
            }
        }

        return null;
    }

    public int GetNumberOfObjectsPerScene(string sceneId)
    {
        NumberOfObjectsToPrice numberOfObjectsPerScene = GetSceneObjectsToPrice(sceneId);
        if (numberOfObjectsPerScene != null)
        {
            return numberOfObjectsPerScene.numberOfObjects;
        }

        return 0;
    }

    public string GetSceneCustomParam(string sceneId, string paramId)
    {
        if (config != null && config.scenesCustomParams != null && config.scenesCustomParams.Length > 0)
        {
            for (int i = 0; i < config.scenesCustomParams.Length; i++)
            {
                // Only the first entry with this scene id is consulted: if it lacks paramId the
                // result is null, even when a later entry for the same scene has it.
                if (config.scenesCustomParams[i].sceneId == sceneId)
                {
                    ScenesCustomParams scenesCustomParams = config.scenesCustomParams[i];
                    if (scenesCustomParams != null)
                    {
                        return scenesCustomParams.GetValue(paramId);
                    }
                }
            }
        }

        return null;
    }

    public void ImportFromLocalConfig()
    {
        // A missing asset only logs a warning and leaves config untouched; the import's success
        // flag is discarded here.
        if (localConfig == null)
        {
            Debug.LogWarning("[GameConfigAsset] localConfig == NULL");
            return;
        }

        string jsonString = localConfig.text;
        ImportFromJsonString(jsonString);
    }

    /// <summary>
    /// Only JsonException is caught, returning false and keeping the old config; any other
    /// exception from the mapper propagates to the caller.
    /// </summary>
    public bool ImportFromJsonString(string json)
    {
        GameConfig gameConfig;
        try
        {
            gameConfig = JsonMapper.ToObject<GameConfig>(json);
        }
        catch (JsonException ex)
        {
            Debug.LogWarning(string.Format("[GameConfigAsset] {0}", ex.Message));

            return false;
        }

        this.config = gameConfig;

        return true;
    }

    /// <summary>
    /// Guarda en un json la configuración actual. De momento es útil para los componentes del editor.
    /// </summary>
    public void SaveAsJson(string path)
    {
        StringBuilder jsonStringBuilder = new StringBuilder();
        JsonWriter jsonWriter = new JsonWriter(jsonStringBuilder);
        jsonWriter.PrettyPrint = true;
        JsonMapper.ToJson(config, jsonWriter);

        //Stuff into TXT File
        string jsonFile = GAMECONFIG_JSON_HEADER + jsonStringBuilder.ToString();

        IOUtils.WriteFile(path, jsonFile);
    }

    #endregion
}
