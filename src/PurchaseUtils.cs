/*
 * Maps PurchaseDefs and PurchasePopupDefs keys to store product ids and popup names. The static
 * constructor fills both dictionaries once, before first use. The getters return string.Empty for
 * any key that is not mapped, so callers cannot tell a missing key from one mapped to empty.
 */
using UnityEngine;
using System.Collections.Generic;

public static class PurchaseUtils
{

	/// <summary>
	/// Filled by the static constructor and only read afterwards.
	/// </summary>
	private static Dictionary<PurchaseDefs, string> _purchases;
	private static Dictionary<PurchasePopupDefs, string> _purchasePopups;

	// PURCHASES
	public static bool ExistsPurchase(PurchaseDefs p)
	{
		return _purchases.ContainsKey(p);
	}

	/// <summary>
	/// NONE, SCENE_HALLOFFAME and an unmapped key all give string.Empty here.
	/// </summary>
	public static string GetPurchaseId(PurchaseDefs p)
	{
		string value = string.Empty;

		if (ExistsPurchase(p))
		{
			value = _purchases[p];
		}

		return value;
	}

	// PURCHASES POPUPS
	public static bool ExistsPurchasePopup(PurchasePopupDefs p)
	{
		return _purchasePopups.ContainsKey(p);
	}

	/// <summary>
	/// SCENE_HOME has a popup name here but no entry in the purchase map.
	/// </summary>
	public static string GetPurchasePopupId(PurchasePopupDefs p)
	{
		string value = string.Empty;
		
		if (ExistsPurchasePopup(p))
		{
			value = _purchasePopups[p];
		}
		
		return value;
	}
	
	/// <summary>
	/// Dictionary.Add throws on a duplicate key, so a key listed twice fails the type's static
	/// initialization.
	/// </summary>
	static PurchaseUtils()
	{
		Dictionary<PurchaseDefs, string> map = new Dictionary<PurchaseDefs, string>();

		map.Add(PurchaseDefs.NONE, string.Empty);
		map.Add(PurchaseDefs.SCENE_BABYSHOP, "com.elvetec.mnb3.babyshop");
		map.Add(PurchaseDefs.SCENE_CATERING, "com.elvetec.mnb3.catering");
		map.Add(PurchaseDefs.SCENE_KINDERGARTEN, "com.elvetec.mnb3.kindergarten");
		map.Add(PurchaseDefs.SCENE_DRESSUP, "com.elvetec.mnb3.dressup");
		map.Add(PurchaseDefs.SCENE_BODYPAINT, "com.elvetec.mnb3.bodypaint");
		map.Add(PurchaseDefs.SCENE_PHARMACY, "com.elvetec.mnb3.pharmacy");
		map.Add(PurchaseDefs.SCENE_HALLOFFAME, string.Empty);
		map.Add(PurchaseDefs.SUPER_ALL, "com.elvetec.mnb3.all");

		_purchases = map;

		Dictionary<PurchasePopupDefs, string> popupMap = new Dictionary<PurchasePopupDefs, string>();

		popupMap.Add(PurchasePopupDefs.NONE, string.Empty);
		popupMap.Add(PurchasePopupDefs.SCENE_BABYSHOP, "BabyShop");
		popupMap.Add(PurchasePopupDefs.SCENE_CATERING, "Catering");
		popupMap.Add(PurchasePopupDefs.SCENE_KINDERGARTEN, "Kindergarten");
		popupMap.Add(PurchasePopupDefs.SCENE_DRESSUP, "DressUp");
		popupMap.Add(PurchasePopupDefs.SCENE_BODYPAINT, "BodyPaint");
		popupMap.Add(PurchasePopupDefs.SCENE_PHARMACY, "Pharmacy");
		popupMap.Add(PurchasePopupDefs.SCENE_HALLOFFAME, "HallOfFame");
		popupMap.Add(PurchasePopupDefs.SCENE_HOME, "Home");
		popupMap.Add(PurchasePopupDefs.SUPER_ALL, "RewardedVideo");

		_purchasePopups = popupMap;
	}
}
