/// <summary>
/// Switch for the optional debug logs of the store and config code.
/// </summary>
public static class DebugSettings
{
	public static bool log = false;
}
