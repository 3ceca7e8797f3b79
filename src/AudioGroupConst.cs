/// <summary>
/// Ids of channels that are not AudioGroups, for AudioManager.FreeResources / FreeResourcesIgnore.
/// </summary>
public static class AudioGroupConst
{
	public const string AUDIOGROUP_VOICES = "VOICES";
}
