/*
 * Scene and menu names as strings, compared with the loaded scene name and passed to level
 * loading.
 */
using UnityEngine;

public static class ScenesDefinitions
{
	// Scenes
	public static readonly string SCENE_SPLASH = "Splash";
	public static readonly string SCENE_HOMECOLLECTION = "HomeCollection";
	public static readonly string SCENE_TITLE = "AppTitlePage";
	/// <summary>
	/// Same string as MENU_HOME.
	/// </summary>
	public static readonly string SCENE_HOME = "Home";
	public static readonly string SCENE_BABYSHOP = "BabyShop";
	public static readonly string SCENE_DRESSUP = "DressUp";
	public static readonly string SCENE_KINDERGARTEN = "Kindergarten";
	public static readonly string SCENE_PHARMACY = "Pharmacy";
	/// <summary>
	/// MenuTopController loads this scene from the user points button.
	/// </summary>
	public static readonly string SCENE_HALLOFFAME = "HallOfFame";
	public static readonly string SCENE_BODYPAINT = "BodyPaint";
	public static readonly string SCENE_CATERING = "Catering";
	public static readonly string SCENE_TOOLS_LAUNCHER = "ToolsLauncher";

	// Menus

	public static readonly string MENU_HOME = "Home";

}
