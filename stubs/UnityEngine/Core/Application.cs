// Stand-in for the Unity engine (no renderer): Application (Android device; its system language from the environment variable
// UNITY_SYSTEM_LANGUAGE, a SystemLanguage name, English when unset), level loading, SceneManager, Screen and SystemInfo.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine.StandIn;

namespace UnityEngine
{
	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
	public enum SystemLanguage { English = 10, German = 15, Spanish = 34 }

	public static class Application
	{
		public static string loadedLevelName { get { return Engine.ActiveScene; } }
		/// <summary>
		/// Always false in this stub, whereas Unity gives true when running inside the Editor.
		/// </summary>
		public static bool isEditor { get { return false; } }
		public static bool isPlaying { get { return true; } }
		public static SystemLanguage systemLanguage { get; set; } = DeviceLanguage();
		internal static SystemLanguage DeviceLanguage()
		{
			return Enum.TryParse(Environment.GetEnvironmentVariable("UNITY_SYSTEM_LANGUAGE"), true, out SystemLanguage language) ? language : SystemLanguage.English;
		}
		public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static int targetFrameRate { get; set; } = -1;
		public static string persistentDataPath
		{
			get
			{
				var p = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
				if (string.IsNullOrEmpty(p)) p = Path.Combine(Path.GetTempPath(), "unity-standin-data");
				Directory.CreateDirectory(p);
				return p;
			}
		}

		/// URLs the game asked the device to open, in order (the stand-in opens nothing).
		public static readonly List<string> OpenedUrls = new List<string>();
		public static void OpenURL(string url) { OpenedUrls.Add(url); Debug.Log("[Application] OpenURL " + url); }
		public static int QuitCount { get; internal set; }
		public static void Quit() { QuitCount++; Debug.Log("[Application] Quit"); Engine.SendToAll("OnApplicationQuit", null); }
	}

	public static class Screen
	{
		public static int width { get; set; } = 1280;
		public static int height { get; set; } = 720;
	}

	public static class SystemInfo
	{
		/// <summary>
		/// A fixed string in this stub, whereas Unity returns an identifier that belongs to the
		/// device.
		/// </summary>
		public static string deviceUniqueIdentifier { get { return "standin-device-0001"; } }
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name { get; internal set; }
		public int buildIndex { get; internal set; }
	}

	public static class SceneManager
	{
		public static AsyncOperation LoadSceneAsync(string name)
		{
			Engine.RequestScene(name);
			bool done = false;
			Action<string> h = null;
			h = n => { done = true; Engine.SceneLoaded -= h; };
			Engine.SceneLoaded += h;
			return new AsyncOperation { _isDone = () => done };
		}
	}
}
