/// <summary>
/// Ids of the popup groups the popup source opens (AppPopupDefs holds the game's own popups).
/// </summary>
public static class PopupDefs
{
	public static readonly string POPUP_PURCHASE_X1 = "PopupPurchaseX1";
	public static readonly string POPUP_PURCHASE_X2 = "PopupPurchaseX2";
	public static readonly string POPUP_PURCHASE_X3 = "PopupPurchaseX3";
	public static readonly string POPUP_PURCHASE_X4 = "PopupPurchaseX4";
	public static readonly string POPUP_CONFIRMATION = "PopupConfirmation";
	public static readonly string POPUP_INFO = "PopupInfo";
}
