/// <summary>
/// Slot of a home-collection button; each slot has its own image path in the config.
/// </summary>
public enum HomeCollectionButtonType
{
	BUTTON_TYPE_1,
	BUTTON_TYPE_2,
	BUTTON_TYPE_3,
	BUTTON_TYPE_4,
	BUTTON_TYPE_5
}
