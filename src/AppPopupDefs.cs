/*
 * Popup name used for the hall-of-fame purchase.
 */
using UnityEngine;

public static class AppPopupDefs {

	public static readonly string POPUP_HALLOFFAME_PURCHASE = "PopupFamePurchase";
}
