/*
 * Constants for app versions, server locations, config file names and user points. JsonSource
 * falls back to the server and file name values when no debug override is given.
 */
using UnityEngine;

public static class AppDefinitions {

	public const string CURRENT_EXPIRATION_VERSION = "1.0.0";
	public const string CURRENT_IOS_BUNDLE_VERSION = "1.0.0";
	public const string CURRENT_ANDROID_BUNDLE_VERSION = "1.0.0";

	// Server
	public static readonly string CURRENT_PAYMENTS_VERSION = "20151120";
	public static readonly string SERVER_ROOT_URL = "http://content.example/MyNewBaby3";
	public static readonly string HOME_COLLECTION_SERVER_URL = "http://content.example/HomeCollection/MNB3";
	public static readonly string PAYMENTS_JSON_NAME = "paymentsConfig.json";
	public static readonly string GAME_CONFIG_JSON_NAME = "gameConfig.json";
	public static readonly string ADS_CONFIG_JSON_NAME = "adsConfiguration.json";
	public static readonly string HOME_COLLECTION_JSON_NAME = "homeCollectionConfig.json";

	/// <summary>
	/// Points a new user starts with; MAX_USER_POINTS is the ceiling, so 40 of 999 at start.
	/// </summary>
	public const int INIT_USER_POINTS = 40;
	public const int MAX_USER_POINTS = 999;
	
	/// <summary>
	/// Number of hall-of-fame objects.
	/// </summary>
	public const int NUMBER_OF_HALLOFFAMES_OBJECTS = 12;

	public const string IOS_URL_RATE = "https://itunes.apple.com/us/app/my-new-baby-3/id1080570165?l=es&ls=1&mt=8";
	public const string ANDROID_URL_RATE = "https://play.google.com/store/apps/details?id=com.elvetec.mnb3";

	public const string ANDROID_LICENSE_KEY = "YOUR_ANDROID_LICENSE_KEY";
}
