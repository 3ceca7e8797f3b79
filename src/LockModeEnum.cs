/// <summary>
/// How a scene is locked; read from the payments JSON as a number (0 purchase, 1 video).
/// </summary>
public enum LockModeEnum
{
	PURCHASE_LOCK,
	VIDEO_LOCK
}
