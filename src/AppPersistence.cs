/*
 * Preference key names and the home scene that is selected at start.
 */
using UnityEngine;

public static class AppPersistence
{
	// Preferences Keys
	public static readonly string FIRST_EXECUTION = "FIRST_EXECUTION";
	public static readonly string USER_DATA = "USER_DATA";

	/// <summary>
	/// Mutable, and it starts as the MENU_HOME string.
	/// </summary>
	public static string HOME_SELECTED_SCENE = ScenesDefinitions.MENU_HOME.ToString();
}
