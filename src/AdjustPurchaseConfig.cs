/*
 * Links one purchase id to its purchase category and its price tier.
 */
using UnityEngine;

[System.Serializable]
public class AdjustPurchaseConfig
{
    public string purchaseId;
    public AdjustPurchaseEventType purchaseEventType;
    public AdjustPurchaseTierType purchaseTierType;
}
