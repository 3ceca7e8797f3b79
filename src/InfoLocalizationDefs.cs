/// <summary>
/// Localization ids of the info pop-up texts; each must be an ID row of the localization CSV.
/// </summary>
public static class InfoLocalizationDefs
{
	public const string SHOP_ERROR = "SHOP_ERROR";
	public const string VIDEO_ERROR = "VIDEO_ERROR";
	public const string PURCHASE_OK = "PURCHASE_OK";
	public const string PURCHASE_ERROR = "PURCHASE_ERROR";
	public const string RESTORE_OK = "RESTORE_OK";
	public const string RESTORE_ERROR = "RESTORE_ERROR";
	public const string PHOTO_CONFIRMATION = "PHOTO_CONFIRMATION";
	public const string PHOTO_ERROR = "PHOTO_ERROR";
	public const string UPDATE_MESSAGE_1 = "UPDATE_MESSAGE_1";
	public const string UPDATE_MESSAGE_2 = "UPDATE_MESSAGE_2";
}
