/// <summary>
/// How often the opening hint of a scene plays.
/// </summary>
public enum FirstHelpMode
{
	ALWAYS,
	ONCE_PER_SESSION,
	ONCE_PER_INSTALLATION
}
