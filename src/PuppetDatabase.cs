/*
 * Asset grouping puppet zone names under group ids. It flattens them into "group/zone" strings,
 * sized by a prior count of every zone in every group.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class PuppetZoneGroup
{
    public string id = string.Empty;
    public List<string> puppetZones = new List<string>();
}

public class PuppetDatabase : ScriptableObject
{
    public string id;
    public List<PuppetZoneGroup> puppetZoneGroups = new List<PuppetZoneGroup>();

    /// <summary>
    /// Adds up the zone count of every group, to size the array in GetPuppetZoneArray.
    /// </summary>
    public int GetPuppetZoneCount()
    {
        int count = 0;
        if (puppetZoneGroups != null)
        {
            for (int i = 0; i < puppetZoneGroups.Count; i++)
            {
                for (int j = 0; j < puppetZoneGroups[i].puppetZones.Count; j++)
                {
                    count++;
                }
            }
        }
        return count;
    }

    public string[] GetPuppetZoneArray()
    {
        int count = GetPuppetZoneCount();
        string[] result = null;
        // With no zones the result is null, not an empty array. Example: group "Head" with "Eyes"
        // and "Mouth" gives "Head/Eyes" and "Head/Mouth".
        if (count > 0)
        {
            int index = 0;
            result = new string[count];
            if (puppetZoneGroups != null)
            {
                for (int i = 0; i < puppetZoneGroups.Count; i++)
                {
                    for (int j = 0; j < puppetZoneGroups[i].puppetZones.Count; j++)
                    {
                        result[index] = string.Format("{0}/{1}", puppetZoneGroups[i].id, puppetZoneGroups[i].puppetZones[j]);
                        index++;
                    }
                }
            }
        }
        return result;
    }
}
