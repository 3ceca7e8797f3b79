/*
 * Links one scene id to the kind of scene event it sends.
 */
using UnityEngine;

[System.Serializable]
public class AdjustSceneConfig
{
    public string sceneId;
    public AdjustSceneEventType sceneEvent;
}
