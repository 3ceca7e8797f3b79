using UnityEngine;
using UnityEngine.UI;
using System;
using System.Runtime.InteropServices;
using GameManagerFramework = com.CYNORIX.GameManagerFramework;

/// <summary>
/// Promo button for a partner app: on Android it launches the app whose package name is in scheme,
/// and opens url when that fails.
/// </summary>
public class SpecialPromoButton : MonoBehaviour {

	public event OnImageLoad OnImageLoaded;


	[DllImport("__Internal")]
	static extern void 	UtilIOSPlugin_SetConnector (string gameObjectName);
	[DllImport("__Internal")]
	static extern void 	UtilIOSPlugin_OpenAppWithUrlScheme (string closedMethod, string urlScheme);


	public string 	url;
	public string 	scheme;
	public bool 	imageDowloaded = false;

	public Image 	buttonImage;

    private Rect _rect;
    private Vector2 _pivot;

    public delegate void OnImageLoad();

    /// <summary>
    /// Builds a sprite covering the whole texture with a centered pivot, then marks the image as
    /// loaded and notifies listeners.
    /// </summary>
    public void LoadButtonImage(Texture2D texture)
    {
        _rect = new Rect(0, 0, texture.width, texture.height);
        _pivot = new Vector2(0.5f, 0.5f);
        buttonImage.sprite = Sprite.Create(texture, _rect, _pivot);
        imageDowloaded = true;
        SendOnImageLoaded();
    }


	public void ButtonPushed() 
	{
		AnalyticsManager.GetInstance().TrackNavigationSpecialPopUp(AnalyticsSpecialPopUpAction.CLICK, GameManagerFramework.SingletonGameObject<HomeCollectionManager>.Instance.AppIdForScheme(scheme));

#if UNITY_ANDROID && !UNITY_EDITOR
		// These Android bridge calls run on every press on Android builds.
		AndroidJavaClass  	UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject 	currentActivity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
		AndroidJavaObject 	pm = currentActivity.Call<AndroidJavaObject>("getPackageManager");
		AndroidJavaObject 	intent = null;

		try
		{
			// getLaunchIntentForPackage returns null when the package is not installed, so intent
			// stays null and the store url is opened below.
			intent = pm.Call<AndroidJavaObject>("getLaunchIntentForPackage", scheme);
			currentActivity.Call ("startActivity", intent);
		}
		catch (Exception e)
		{
			Debug.Log("Error, Adroid app not installed " + e.Message);
		}

		// Covers both a null intent and an exception thrown before intent was assigned.
		if (intent == null) 
			Application.OpenURL(url);
#elif UNITY_IOS && !UNITY_EDITOR
		UtilIOSPlugin_SetConnector(gameObject.name);
		UtilIOSPlugin_OpenAppWithUrlScheme("OpenAppWithUrlSchemeCallback", scheme);
#else
		Application.OpenURL(url);
#endif
	}



	/// <summary>
	/// Called with the string form of a bool; bool.Parse throws on anything other than "true" or
	/// "false", ignoring case.
	/// </summary>
	public void OpenAppWithUrlSchemeCallback(string response)
	{
		bool isInstalled = bool.Parse(response);
		if (!isInstalled)
			Application.OpenURL(url);
	}


    /// <summary>
    /// Raises OnImageLoaded only when at least one listener is attached.
    /// </summary>
    public void SendOnImageLoaded()
    {
        if (OnImageLoaded != null)
            OnImageLoaded();
    }

}
