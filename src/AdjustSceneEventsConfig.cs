/*
 * Turns the serialized scene list into a table from scene id to event type when the asset is
 * enabled. Scene ids that are not in the table return NONE.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class AdjustSceneEventsConfig : ScriptableObject
{
    public string id;

    public List<AdjustSceneConfig> sceneConfig;
    private Dictionary<string, AdjustSceneEventType> sceneEventsDictionary = new Dictionary<string, AdjustSceneEventType>();

    private void OnEnable()
    {
        ConfigureScenesEvents();
    }

    private void ConfigureScenesEvents()
    {
        if (sceneConfig != null && sceneConfig.Count>0)
        {
            for (int i = 0; i < sceneConfig.Count; i++)
            {
                // Each scene id must be unique and non-null, because Dictionary.Add throws on a
                // repeat. The table is also not cleared before it is filled.
                sceneEventsDictionary.Add(sceneConfig[i].sceneId, sceneConfig[i].sceneEvent);
            }
        }
    }

    public AdjustSceneEventType GetSceneEventType(string sceneId)
    {
        AdjustSceneEventType value = AdjustSceneEventType.NONE;

        if (sceneEventsDictionary.TryGetValue(sceneId, out value))
        {
            return value;
        }

        return AdjustSceneEventType.NONE;
    }
}
