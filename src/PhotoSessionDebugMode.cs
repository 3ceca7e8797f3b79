/// <summary>
/// Step of the photo session at which it stops for inspection; NONE runs the whole session.
/// </summary>
public enum PhotoSessionDebugMode
{
	NONE,
	TAKE_MAIN_SCREENSHOT,
	PUT_IN_LOCATOR,
	TAKE_DEVICE_SCREENSHOT
}
