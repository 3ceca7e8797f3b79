/*
 * Indexes the serialized purchase rows by purchase id when the asset is enabled. It returns the
 * matching row, or null for an unknown id.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class GAPurchaseToolConfig : ScriptableObject
{
    public List<GAPurchaseConfig> purchaseConfig;
    private Dictionary<string, GAPurchaseConfig> purchaseDictionary = new Dictionary<string, GAPurchaseConfig>();

    private void OnEnable()
    {
        ConfigurePurchases();
    }

    private void ConfigurePurchases()
    {
        if(purchaseConfig != null && purchaseConfig.Count > 0)
        {
            for (int i = 0; i < purchaseConfig.Count; i++)
            {
                if(purchaseConfig[i].itemId == null || purchaseConfig[i].itemId == string.Empty)
                {
                    // The fallback writes into the row object itself, so wherever the row is read,
                    // its item id then equals its purchase id.
                    purchaseConfig[i].itemId = purchaseConfig[i].purchaseId;
                }

                // Purchase ids must be unique, because Add throws on a repeat.
                purchaseDictionary.Add(purchaseConfig[i].purchaseId, purchaseConfig[i]);
            }
        }
    }

    public GAPurchaseConfig GetPurchaseConfig(string purchaseId)
    {
        GAPurchaseConfig value = null;

        if(purchaseDictionary.TryGetValue(purchaseId, out value))
        {
            return value;
        }

        return null;
    }
}
