/// <summary>
/// Purchasable content; PurchaseUtils maps each to its product id.
/// </summary>
public enum PurchaseDefs
{
	NONE,
	SCENE_BABYSHOP,
	SCENE_CATERING,
	SCENE_KINDERGARTEN,
	SCENE_DRESSUP,
	SCENE_BODYPAINT,
	SCENE_PHARMACY,
	SCENE_HALLOFFAME,
	SUPER_ALL
}

/// <summary>
/// Purchase popups; PurchaseUtils maps each to its popup id.
/// </summary>
public enum PurchasePopupDefs
{
	NONE,
	SCENE_BABYSHOP,
	SCENE_CATERING,
	SCENE_KINDERGARTEN,
	SCENE_DRESSUP,
	SCENE_BODYPAINT,
	SCENE_PHARMACY,
	SCENE_HALLOFFAME,
	SCENE_HOME,
	SUPER_ALL
}
