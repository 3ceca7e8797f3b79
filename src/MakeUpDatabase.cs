/*
 * Stores make-up setups per zone and lists them as paths. MakeUpZoneConfiguration groups component
 * configurations under a zone id and can make a deep copy of itself. MakeUpDatabase is the asset
 * that holds the zone list. It flattens that list into "zone/config" path strings, skipping zones
 * or entries whose ids are empty.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class MakeUpZoneConfiguration {
    public string zoneId;
    public List<MakeUpComponentsConfiguration> zoneComponentsConfig;

    /// <summary>
    /// Deep copy: each entry is copied through its own Clone, so editing the copy leaves this
    /// object unchanged. A null component list stays null in the copy instead of becoming an empty
    /// list.
    /// </summary>
    public MakeUpZoneConfiguration Clone() {
        MakeUpZoneConfiguration newConfig = new MakeUpZoneConfiguration();
        newConfig.zoneId = this.zoneId;
        if (this.zoneComponentsConfig != null) {
            newConfig.zoneComponentsConfig = new List<MakeUpComponentsConfiguration>();
            for (int i = 0; i < this.zoneComponentsConfig.Count; i++) {
                newConfig.zoneComponentsConfig.Add(this.zoneComponentsConfig [i].Clone());
            }
        }
        return newConfig;
    }
}

public class MakeUpDatabase : ScriptableObject
{
    public List<MakeUpZoneConfiguration> zonesConfiguration;

    public string[] GetComponentsByZoneArray()
    {
        List<string> assetsList = new List<string>();
        
        {
            for (int i = 0; i < zonesConfiguration.Count; i++)
            {
                MakeUpZoneConfiguration currentZoneConfiguration = zonesConfiguration [i];
                string zoneId = currentZoneConfiguration.zoneId;

                if (string.IsNullOrEmpty(zoneId))
                    continue;

                // CHECK Zone components
                {
                    List<MakeUpComponentsConfiguration> zoneCompConf = currentZoneConfiguration.zoneComponentsConfig;
                    // This continue belongs to the outer loop, so a zone whose list is null is
                    // skipped as a whole.
                    if (zoneCompConf == null)
                        continue;

                    for (int k = 0; k < zoneCompConf.Count; k++) {
                        MakeUpComponentsConfiguration currentItem = zoneCompConf [k];
                        string componentConfigId = currentItem.componetConfigId;
                        if (string.IsNullOrEmpty(componentConfigId))
                            continue;

                        // Example: zone "Eyes" with entries "Blue" and "" yields only "Eyes/Blue".
                        string assetValue = string.Format("{0}/{1}", zoneId, componentConfigId);
                        assetsList.Add(assetValue);

                    }
                }
            }
        }
        
        return assetsList.ToArray();
    }
}
