namespace com.RALVETO.Debug
{
	/// <summary>
	/// Console colors; each value indexes Console.COLOR_STR, so the order must match it.
	/// </summary>
	public enum COLOR
	{
		BLACK, BLUE, BROWN, CYAN, DARKBLUE, FUCHSIA, GREEN, GREY, LIGHTBLUE, LIME, MAGENTA,
		MAROON, NAVY, OLIVE, ORANGE, PURPLE, RED, SILVER, TEAL, WHITE, YELLOW
	}
}
