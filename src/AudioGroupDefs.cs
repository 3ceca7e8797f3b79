/// <summary>
/// Ids of the AudioManager's groups: ToString() is the id given in its AudioGroupConfig.
/// </summary>
public enum AudioGroupDefs
{
	SFX,
	AMB
}
