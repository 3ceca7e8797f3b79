/*
 * Adds purchase and purchase-popup keys to DataBase entries.
 */
using UnityEngine;

public class AppDataBase : DataBase
{
	public PurchaseDefs purchaseId;
	public PurchasePopupDefs purchasePopupId;
}
