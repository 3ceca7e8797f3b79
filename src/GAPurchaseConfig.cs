/*
 * One purchase row. GAPurchaseToolConfig fills an empty itemId with purchaseId.
 */
using UnityEngine;

[System.Serializable]
public class GAPurchaseConfig
{
    public string purchaseId;
    public string itemId;
    public GAItemType itemType;
}
