// Stand-ins for the game's native Android plugins: the ads library (answers its config loaded; interstitials and banners
// recorded, nothing shown), the gallery (ScreenshotManager writes a real PNG under persistentDataPath/Gallery, or answers "DENIED" when a test says so) and
// the immersive-mode switch (DisableSystemUI, recorded).
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public static class AdsLibManager
{
	static bool _cached;
	public static int InterstitialsShown;
	public static bool BannersServing;

	// The library answers its receiver that its config is loaded, on a later frame
	public static void Init(string receiverName)
	{
		Debug.Log("[AdsLib stand-in] Init " + receiverName);
		Later.Run(() => GameObject.Find(receiverName)?.SendMessage("OnAdManagerLoaded", "stand-in", SendMessageOptions.DontRequireReceiver));
	}
	public static bool IsInterstitialCached() { return _cached; }
	public static void CacheInterstitial(string receiverName) { _cached = true; Debug.Log("[AdsLib stand-in] interstitial cached"); }
	public static void ShowCachedInterstitial(string receiverName)
	{
		if (!_cached) return;
		_cached = false;
		InterstitialsShown++;
		Debug.Log("[AdsLib stand-in] interstitial shown (" + InterstitialsShown + ")");
	}
	public static void StartServingBanners(string receiverName) { BannersServing = true; Debug.Log("[AdsLib stand-in] banners on"); }
	public static void StopServingBanners() { BannersServing = false; Debug.Log("[AdsLib stand-in] banners off"); }
}

public static class ScreenshotManager
{
	public static event Action<string> OnImageSaved;
	public static bool StandInDenied;
	static List<string> _saved;
	public static List<string> SavedPaths { get { return _saved ?? (_saved = new List<string>()); } }

	public static void SaveImage(Texture2D texture, string fileName, string fileType)
	{
		string answer = "DENIED";
		if (!StandInDenied)
		{
			var dir = Path.Combine(Application.persistentDataPath, "Gallery");
			Directory.CreateDirectory(dir);
			answer = Path.Combine(dir, fileName + "." + fileType);
			File.WriteAllBytes(answer, texture.EncodeToPNG());
			SavedPaths.Add(answer);
		}
		Debug.Log("[Gallery stand-in] " + answer);
		Later.Run(() => OnImageSaved?.Invoke(answer));
	}
}

public static class DisableSystemUI
{
	public static int Calls;
	public static void DisableNavUI() { Calls++; }
}
