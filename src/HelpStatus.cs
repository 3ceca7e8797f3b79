/// <summary>
/// Phase of a timed help group: waiting for its first play, playing, or stopped until it repeats.
/// </summary>
public enum HelpStatus
{
	INIT,
	PLAY,
	STOP
}
