// Stand-in for the Prime31 billing plugin (IAP facade and Google In-App Billing). No store is reached: product data is built
// from the ids asked for with a placeholder price; every purchase fails unpaid and a restore reports nothing owned, unless a
// test's own call sets StandInPurchasesSucceed / StandInOwned. Answers come on a later frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Prime31
{
	public class IAPProduct
	{
		public string productId, title, description, price, currencyCode, formattedPrice;
		public override string ToString() { return productId + " " + formattedPrice; }
	}

	public static class IAP
	{
		public static bool StandInPurchasesSucceed;
		static List<string> _owned, _attempted;
		// Lazy, so the statics of a program restart (all reset to default) start empty.
		public static List<string> StandInOwned { get { return _owned ?? (_owned = new List<string>()); } set { _owned = value; } }
		public static List<string> PurchasesAttempted { get { return _attempted ?? (_attempted = new List<string>()); } }

		public static void init(string androidPublicKey) { Debug.Log("[IAP stand-in] init"); }

		public static void requestProductData(string[] iosProductIdentifiers, string[] androidSkus, Action<List<IAPProduct>> completionHandler)
		{
			var ids = androidSkus ?? new string[0];
			Debug.Log("[IAP stand-in] requestProductData " + string.Join(", ", ids));
			Later.Run(() =>
			{
				completionHandler(ids.Select(id => new IAPProduct { productId = id, title = id, description = id, price = "0.99", currencyCode = "EUR", formattedPrice = "0,99 €" }).ToList());
				GoogleIABManager.ReportInventory();
			});
		}

		public static void purchaseNonconsumableProduct(string productId, Action<bool, string> completionHandler)
		{
			PurchasesAttempted.Add(productId);
			Debug.Log("[IAP stand-in] purchase " + productId + (StandInPurchasesSucceed ? " (test: succeeds)" : " (unpaid)"));
			bool ok = StandInPurchasesSucceed;
			Later.Run(() =>
			{
				if (ok)
				{
					if (!StandInOwned.Contains(productId)) StandInOwned.Add(productId);
					GoogleIABManager.ReportPurchase(productId);
				}
				completionHandler(ok, ok ? null : "unpaid");
			});
		}

		public static void restoreCompletedTransactions(Action<string> completionHandler)
		{
			Debug.Log("[IAP stand-in] restore: " + StandInOwned.Count + " owned");
			Later.Run(() =>
			{
				GoogleIABManager.ReportInventory();
				foreach (var id in StandInOwned.ToArray()) completionHandler(id);
			});
		}
	}

	public static class Utils
	{
		public static void logObject(object obj)
		{
			Debug.Log(obj is IEnumerable e && !(obj is string) ? "[" + string.Join(", ", e.Cast<object>()) + "]" : obj?.ToString() ?? "null");
		}
	}
}

public class GooglePurchase
{
	public string productId, originalJson, signature;
}

public class GoogleSkuInfo
{
	public string productId;
}

public static class GoogleIAB
{
	public static void consumeProduct(string sku) { Prime31.IAP.StandInOwned.Remove(sku); Debug.Log("[GoogleIAB stand-in] consume " + sku); }
}

public static class GoogleIABManager
{
	public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
	public static event Action<GooglePurchase> purchaseSucceededEvent;

	internal static void ReportPurchase(string id) { purchaseSucceededEvent?.Invoke(new GooglePurchase { productId = id, originalJson = "{\"productId\":\"" + id + "\"}", signature = "stand-in" }); }

	// An inventory query answers with what the stand-in store reports owned (nothing unless a test says so).
	internal static void ReportInventory()
	{
		var owned = Prime31.IAP.StandInOwned.Select(id => new GooglePurchase { productId = id }).ToList();
		queryInventorySucceededEvent?.Invoke(owned, owned.Select(p => new GoogleSkuInfo { productId = p.productId }).ToList());
	}
}
