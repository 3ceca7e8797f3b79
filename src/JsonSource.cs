/*
 * Gives the server URLs and config file names the app downloads. Each getter follows the same
 * rule: with DebugManager's activeDebug on, it reads the debug parameter named by one of the
 * CUSTOM_ keys, falls back to the matching AppDefinitions value when that is null or empty, and
 * logs the result; with debug off it returns the AppDefinitions value directly. DebugManager is
 * reached through its singleton on every call.
 */
using UnityEngine;
using com.CYNORIX.GameManagerFramework;

public static class JsonSource
{
	/// <summary>
	/// Names of the debug parameters that can override each AppDefinitions value; each getter below
	/// reads one of them.
	/// </summary>
	public const string CUSTOM_SERVER_ROOT_URL = "SERVER_ROOT_URL";
	public const string CUSTOM_HOME_COLLECTION_SERVER_URL = "HOME_COLLECTION_SERVER_URL";
	public const string CUSTOM_PAYMENTS_JSON_NAME = "PAYMENTS_JSON_NAME";
	public const string CUSTOM_GAME_CONFIG_JSON_NAME = "GAME_CONFIG_JSON_NAME";
	public const string CUSTOM_ADS_CONFIG_JSON_NAME = "ADS_CONFIG_JSON_NAME";
	public const string CUSTOM_HOME_COLLECTION_JSON_NAME = "HOME_COLLECTION_JSON_NAME";

	/// <summary>
	/// For example, with debug on and SERVER_ROOT_URL set to an empty string, the default
	/// AppDefinitions.SERVER_ROOT_URL is returned and logged.
	/// </summary>
	public static string GetServerRootUrl ()
	{
		string rootUrl;

		if (SingletonGameObject<DebugManager>.Instance.activeDebug)
		{
			rootUrl = SingletonGameObject<DebugManager>.Instance.GetDebugParam (CUSTOM_SERVER_ROOT_URL);
			if (string.IsNullOrEmpty (rootUrl))
			{
				rootUrl = AppDefinitions.SERVER_ROOT_URL;
			}
			Debug.Log ("[JsonSource] Server url root: " + rootUrl);
		}
		else
		{
			rootUrl = AppDefinitions.SERVER_ROOT_URL;
		}

		return rootUrl;
	}

	/// <summary>
	/// Same rule as GetServerRootUrl, for the home collection server.
	/// </summary>
	public static string GetHomeCollectionServerUrl ()
	{
		string rootUrl;
		
		if (SingletonGameObject<DebugManager>.Instance.activeDebug)
		{
			rootUrl = SingletonGameObject<DebugManager>.Instance.GetDebugParam (CUSTOM_HOME_COLLECTION_SERVER_URL);
			if (string.IsNullOrEmpty (rootUrl))
			{
				rootUrl = AppDefinitions.HOME_COLLECTION_SERVER_URL;
			}
			Debug.Log ("[JsonSource] Server url root: " + rootUrl);
		}
		else
		{
			rootUrl = AppDefinitions.HOME_COLLECTION_SERVER_URL;
		}
		
		return rootUrl;
	}

	/// <summary>
	/// Same rule, for the payments config file name.
	/// </summary>
	public static string GetPaymentsConfigFileName ()
	{
		string fileName;
		
		if (SingletonGameObject<DebugManager>.Instance.activeDebug)
		{
			fileName = SingletonGameObject<DebugManager>.Instance.GetDebugParam (CUSTOM_PAYMENTS_JSON_NAME);
			if (string.IsNullOrEmpty (fileName))
			{
				fileName = AppDefinitions.PAYMENTS_JSON_NAME;
			}
			Debug.Log ("[JsonSource] Payments Config file: " + fileName);
		}
		else
		{
			fileName = AppDefinitions.PAYMENTS_JSON_NAME;
		}
		
		return fileName;
	}

	/// <summary>
	/// Same rule, for the game config file name.
	/// </summary>
	public static string GetGameConfigFileName ()
	{
		string fileName;
		
		if (SingletonGameObject<DebugManager>.Instance.activeDebug)
		{
			fileName = SingletonGameObject<DebugManager>.Instance.GetDebugParam (CUSTOM_GAME_CONFIG_JSON_NAME);
			if (string.IsNullOrEmpty (fileName))
			{
				fileName = AppDefinitions.GAME_CONFIG_JSON_NAME;
			}
			Debug.Log ("[JsonSource] Game Config file: " + fileName);
		}
		else
		{
			fileName = AppDefinitions.GAME_CONFIG_JSON_NAME;
		}
		
		return fileName;
	}

	/// <summary>
	/// Same rule, for the ads config file name.
	/// </summary>
	public static string GetAdsConfigFileName ()
	{
		string fileName;
		
		if (SingletonGameObject<DebugManager>.Instance.activeDebug)
		{
			fileName = SingletonGameObject<DebugManager>.Instance.GetDebugParam (CUSTOM_ADS_CONFIG_JSON_NAME);
			if (string.IsNullOrEmpty (fileName))
			{
				fileName = AppDefinitions.ADS_CONFIG_JSON_NAME;
			}
			Debug.Log ("[JsonSource] Ads Config file: " + fileName);
		}
		else
		{
			fileName = AppDefinitions.ADS_CONFIG_JSON_NAME;
		}
		
		return fileName;
	}

	/// <summary>
	/// Same rule, for the home collection config file name.
	/// </summary>
	public static string GetHomeCollectionFileName ()
	{
		string fileName;
		
		if (SingletonGameObject<DebugManager>.Instance.activeDebug)
		{
			fileName = SingletonGameObject<DebugManager>.Instance.GetDebugParam (CUSTOM_HOME_COLLECTION_JSON_NAME);
			if (string.IsNullOrEmpty (fileName))
			{
				fileName = AppDefinitions.HOME_COLLECTION_JSON_NAME;
			}
			Debug.Log ("[JsonSource] Ads Config file: " + fileName);
		}
		else
		{
			fileName = AppDefinitions.HOME_COLLECTION_JSON_NAME;
		}
		
		return fileName;
	}
}
