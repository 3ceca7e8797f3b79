/// <summary>
/// Enums of the analytics managers (GAManager, AdjustManager, AnalyticsManager) and their config assets.
/// The GA and Adjust ones are sent by name (ToString), so the names are the values the services receive.
/// </summary>

public enum DeployMode
{
	DEV,
	DEBUG,
	PRODUCTION
}

public enum Device
{
	ANDROID,
	IOS
}

public enum AnalyticsStoreSource
{
	BUTTON,
	LOCK,
	VIDEO
}

public enum AnalyticsSpecialPopUpAction
{
	VIEW,
	IGNORE,
	CLICK
}

public enum GANavigationType
{
	NONE,
	STAR,
	STORE,
	BTN,
	CrossPopUp,
	AD,
	VIDEO
}

public enum GANavigationVideoState
{
	REQUEST,
	START,
	COMPLETED,
	CANCELED,
	ERROR,
	ERROR_TIMEOUT
}

public enum GAPurchaseResultType
{
	OK,
	CANCEL,
	ERROR
}

public enum GAToolUse
{
	START,
	END
}

// Area of a scene: HOME ends a running game, INGAME starts one; NONE scenes are not tracked
public enum GACartType
{
	NONE,
	HOME,
	INGAME
}

public enum GAGameType
{
	NONE
}

// Item type of a purchase in the business event
public enum GAItemType
{
	SCENE,
	PACK
}

public enum GAResourceItemType
{
	Item,
	Star,
	Collect,
	Photo
}

public enum AdjustPurchaseMode
{
	EVENT_TYPE,
	TIER
}

public enum AdjustPurchaseTierType
{
	NONE,
	TIER1,
	TIER2,
	TIER3,
	TIER4,
	TIER10
}

public enum AdjustPurchaseEventType
{
	NONE,
	ALL,
	PHARMACY,
	CATERING,
	KINDERGARTEN,
	DRESSUP,
	BABYSHOP,
	BODYPAINT
}

public enum AdjustSceneEventType
{
	NONE,
	DREESUP,
	GUIDED_GAME,
	TOOL
}
