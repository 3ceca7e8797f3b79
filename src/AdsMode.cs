/// <summary>
/// When interstitials are shown; read from the ads JSON as a number (AdsConfigAsset: 0 ON_TIME, 1 ON_EVENT).
/// </summary>
public enum AdsMode
{
	ON_TIME,
	ON_EVENTS
}
