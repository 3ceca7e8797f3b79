/*
 * Holds one platform's Adjust app token and event id strings as an asset. AdjustManager picks one
 * instance and maps purchase tiers, purchase categories and scene kinds to these strings when it
 * sends events.
 */
using UnityEngine;

[System.Serializable]
public class AdjustEventsConfig : ScriptableObject
{
    public string id;

    //ADJUST CONFIG
    public string appToken;
    public string eventTier1;
    public string eventTier2;
    public string eventTier3;
    public string eventTier4;
	public string eventTier10;

    public string eventPharmacyPurchase;
    public string eventCateringPurchase;
    public string eventKindergartenPurchase;
    public string eventDressUpPurchase;
    public string eventBabyShopPurchase;
    public string eventBodyPaintPurchase;
    public string eventAllPurchase;

    public string eventSceneDressUp;
    public string eventSceneTool;
    public string eventSceneGuidedGames;

}
