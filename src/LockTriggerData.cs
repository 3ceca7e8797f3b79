/*
 * Holds a trigger time and the raw custom parameters, and indexes them by id into customData. On
 * duplicate ids the first value wins, and a null array leaves the dictionary empty.
 */
using UnityEngine;
using System.Collections.Generic;

public class LockTriggerData
{
    public float triggerTime;
    public GenericParameterItem[] customParameters;
    public Dictionary<string, string> customData;

    public LockTriggerData(float triggerTime, GenericParameterItem[] customData)
    {
        this.triggerTime = triggerTime;
        this.customParameters = customData;
        this.customData = new Dictionary<string, string>();

        if (customData != null)
        {
            for (int i = 0; i < customData.Length; i++)
            {
                if (!this.customData.ContainsKey(customData[i].parameterId))
                {
                    this.customData.Add(customData[i].parameterId, customData[i].parameterValue);
                }
            }
        }
    }
}
