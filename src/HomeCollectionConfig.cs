/*
 * Serializable data classes for the home collection configuration. A list holds shared image
 * paths, an images version and the config items. Each item has its template, buttons, in-game
 * promo entries and special popup entries, plus soft-launch alternatives.
 */
using System.Xml.Serialization;

[System.SerializableAttribute]
public class HomeCollectionConfigList
{
	public string defaultConfigId;
    public string imagePath1;
    public string imagePath2;
    public string imagePath3;
    public string imagePath4;
    public string imagePath5;
	public string imagePathPromotions;
    public string imagePathIngamePromoButton;
    public string imagePathIngamePromoPopUp;
    public string imagePathSpecialPromoPopUp;
    public string imagesVersion;
    public string[] promoImageLanguages;
	/// <summary>
	/// Starts as null until it is filled by deserialization or assignment.
	/// </summary>
	public HomeCollectionConfigItem[] configList = null;
}

[System.SerializableAttribute]
public class HomeCollectionConfigItem
{
	public string id;
	public string template;
	public int numberOfButtons;
	public HCConfigButton[] buttons = null;

	/// <summary>
	/// The softLaunch fields mirror template, numberOfButtons, buttons and the promo arrays with an
	/// alternative set.
	/// </summary>
	public string softLaunchLanguage;
	public string[] softLaunchLanguageList;
	public string[] softLaunchTimezones;
	public string softLaunchTemplate;
	public int softLaunchNumberOfButtons;
    public HCConfigButton[] softLaunchButtons = null;
    public bool ingamePromoActive;
    /// <summary>
    /// Kept as a string here, while IngamePromoButton.position uses the IngamePromoButtonPosition
    /// enum.
    /// </summary>
    public string ingamePromoPosition;
	public IngamePromoButton[] ingamePromoButtons;
    public IngamePromoButton[] softLaunchIngamePromoButtons;

    public bool specialPromoPopUpActive;
    public SpecialPromoPopUp[] specialPromoPopUps;
    public SpecialPromoPopUp[] softLaunchSpecialPromoPopUps;
}

[System.SerializableAttribute]
public class HCConfigButton
{
	public string image;
	public string url;
    public string scheme;
	public string promotionImage;
	public bool installed;
}

[System.SerializableAttribute]
public class IngamePromoButton
{
	public string image;
    /// <summary>
    /// ConfigIngamePromoPopup appends popUpImage to the popup image path, while image is used for
    /// the button itself.
    /// </summary>
    public string popUpImage;
	public string url;
    /// <summary>
    /// scheme is passed to getLaunchIntentForPackage on Android and to the iOS URL-scheme opener
    /// when the promo button is pushed.
    /// </summary>
    public string scheme;
    public bool special;
    public IngamePromoButtonPosition position;
}

[System.SerializableAttribute]
public class SpecialPromoPopUp
{
    public string image;
    public string url;
    public string scheme;
    public bool special;
}
