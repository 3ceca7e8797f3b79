/*
 * Builds two lookup tables from the serialized purchase list when the asset is enabled. One maps
 * purchase id to category and the other maps it to tier, and AdjustManager's queries are answered
 * from them. Unknown ids come back as NONE.
 */
using UnityEngine;
using System.Collections.Generic;

public class AdjustPurchaseEventsConfig : ScriptableObject
{
    public string id;

    public List<AdjustPurchaseConfig> purchaseConfig;
    private Dictionary<string, AdjustPurchaseEventType> purchaseEventTypeDictionary = new Dictionary<string, AdjustPurchaseEventType>();
    private Dictionary<string, AdjustPurchaseTierType> purchaseTierTypeDictionary = new Dictionary<string, AdjustPurchaseTierType>();

    private void OnEnable()
    {
        ConfigurePurchases();
    }

    private void ConfigurePurchases()
    {
        // Clearing first lets a repeated OnEnable rebuild the tables without duplicate-key errors.
        purchaseTierTypeDictionary.Clear();
        purchaseEventTypeDictionary.Clear();

        if (purchaseConfig != null && purchaseConfig.Count > 0)
        {
            for (int i = 0; i < purchaseConfig.Count; i++)
            {
                string purchaseId = purchaseConfig[i].purchaseId;
                // When the same purchase id appears twice, the first row wins in both tables and
                // later rows are ignored.
                if (!purchaseTierTypeDictionary.ContainsKey(purchaseId))
                {
                    purchaseTierTypeDictionary.Add(purchaseId, purchaseConfig[i].purchaseTierType);
                }

                if (!purchaseEventTypeDictionary.ContainsKey(purchaseId))
                {
                    purchaseEventTypeDictionary.Add(purchaseId, purchaseConfig[i].purchaseEventType);
                }
            }
        }
    }

    public AdjustPurchaseTierType GetPurchaseEventTier(string purchaseId)
    {
        AdjustPurchaseTierType value = AdjustPurchaseTierType.NONE;

        // TryGetValue throws on a null id, so callers must check first. A miss returns NONE.
        if (purchaseTierTypeDictionary.TryGetValue(purchaseId, out value))
        {
            return value;
        }

        return AdjustPurchaseTierType.NONE;
    }

    public AdjustPurchaseEventType GetPurchaseEventType(string purchaseId)
    {
        AdjustPurchaseEventType value = AdjustPurchaseEventType.NONE;

        if (purchaseEventTypeDictionary.TryGetValue(purchaseId, out value))
        {
            return value;
        }

        return AdjustPurchaseEventType.NONE;
    }
       
}
