/*
 * Serializable data shapes for the game configuration JSON: GameConfig is the root, holding
 * per-scene point rewards, per-object prizes, object counts per scene, notification setups and
 * named string parameters per scene, each entry keyed by a string id.
 */
using System;

[Serializable]
public class ScenePointsConfig
{
    public string sceneId;
    public int points;
}

[Serializable]
public class ObjectPrizeConfig
{
    public string objectId;
    public int prize;
}

[Serializable]
public class NumberOfObjectsToPrice
{
    public string sceneId;
    public int numberOfObjects;
}

[Serializable]
public class ScenesCustomParams
{
    public string sceneId;
    public GenericCustomParameterItem[] parameters;

    /// <summary>
    /// Obtiene el valor de una key personalizado.
    /// </summary>
    public string GetValue(string parameterId)
    {
        // Linear scan: the first entry whose id matches wins, and an absent id returns null, which
        // looks the same as a stored null value.
        for (int i = 0; i < parameters.Length; i++)
        {
            if (parameters[i].parameterId == parameterId)
            {
                return parameters[i].parameterValue;
            }
        }

        return null;
    }
}

[Serializable]
public class GenericCustomParameterItem
{
    public string parameterId;

    public string parameterValue;
}

[Serializable]
public class GameConfig
{
    public string lastIOSBundleVersion;

    public string lastAndroidBundleVersion;

    public ScenePointsConfig[] scenePointsConfigList;

    public ObjectPrizeConfig[] objectPrizeConfigList;

    public NumberOfObjectsToPrice[] objectsToPricePerSceneList;

    public PopUpNotificationConfig[] notificationsList;

    public ScenesCustomParams[] scenesCustomParams;
}
