/// <summary>
/// Where the in-game promo button sits: on the Home menu or in an activity.
/// </summary>
public enum IngamePromoButtonPosition
{
	HOME,
	ACTIVITY
}
