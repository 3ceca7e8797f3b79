// Stand-in for the Unity engine (no renderer): the host that drives the engine for the player and the tests.
// It is told how each scene's root objects are made, loads scenes, steps frames on its own clock and feeds pointer and key input.
using System;
using System.Collections.Generic;

namespace UnityEngine.StandIn
{
	public static class EngineHost
	{
		/// Seconds of one frame on the engine clock.
		public static float FrameTime { get; set; } = 0.02f;
		public static IReadOnlyList<Exception> Exceptions { get { return Engine.Exceptions; } }
		public static event Action<string> SceneLoaded { add { Engine.SceneLoaded += value; } remove { Engine.SceneLoaded -= value; } }

		/// Registers how a scene's root objects are made, as its scene file would make them; the build index follows the order of registration.
		public static void RegisterScene(string name, Action makeRootObjects)
		{
			if (!Engine.Scenes.ContainsKey(name)) Engine.SceneOrder.Add(name);
			Engine.Scenes[name] = makeRootObjects;
		}
		/// Loads a scene now, as the engine loads the first scene of the build; moreRootObjects makes further roots of that scene
		/// file (made first, all woken together with the scene's own roots).
		public static void LoadScene(string name, Action moreRootObjects = null) { Engine.LoadSceneNow(name, moreRootObjects); }

		/// Makes an asset (a prefab): objects made inside get no lifecycle and are not part of any scene until instantiated.
		public static GameObject MakePrefab(string name, Action<GameObject> setup)
		{
			bool was = Engine.BuildingAsset;
			Engine.BuildingAsset = true;
			try { var go = new GameObject(name); setup?.Invoke(go); return go; }
			finally { Engine.BuildingAsset = was; }
		}
		/// Makes a ScriptableObject asset as the engine loads one: its fields set first, then Awake and OnEnable.
		public static T MakeAsset<T>(Action<T> setup) where T : ScriptableObject
		{
			var so = (T)Activator.CreateInstance(typeof(T), true);
			Cloner.InitSerializedFields(so);
			so.name = typeof(T).Name;
			Engine.ScriptableObjects.Add(so);
			setup?.Invoke(so);
			Messages.Call(so, "Awake", null);
			Messages.Call(so, "OnEnable", null);
			return so;
		}
		/// Makes objects whose Awake and OnEnable wait until the whole group is made, as in a scene file.
		public static void MakeObjects(Action make) { Engine.BeginDefer(); try { make(); } finally { Engine.EndDefer(); } }

		public static void RegisterResource(string path, Func<Object> make) { Resources.Registered[path] = make; }

		public static void Step(int frames = 1) { for (int i = 0; i < frames; i++) Engine.Frame(FrameTime); }
		public static void RunSeconds(float seconds)
		{
			float end = Time.unscaledTime + seconds - FrameTime * 0.5f;
			while (Time.unscaledTime < end) Engine.Frame(FrameTime);
		}
		public static bool RunUntil(Func<bool> condition, float maxSeconds)
		{
			float end = Time.unscaledTime + maxSeconds;
			while (!condition()) { if (Time.unscaledTime >= end) return false; Engine.Frame(FrameTime); }
			return true;
		}

		public static void PointerDown(Vector2 screen) { Input.QueuePointer(screen, 0); }
		public static void PointerMove(Vector2 screen) { Input.QueuePointer(screen, 1); }
		public static void PointerUp(Vector2 screen) { Input.QueuePointer(screen, 2); }
		public static void Tap(Vector2 screen) { PointerDown(screen); PointerUp(screen); Step(3); }
		public static void Drag(Vector2 from, Vector2 to, int steps = 10)
		{
			PointerDown(from);
			for (int i = 1; i <= steps; i++) PointerMove(Vector2.Lerp(from, to, i / (float)steps));
			PointerUp(to);
			Step(steps + 3);
		}
		public static void KeyDown(KeyCode key) { Input.QueueKey(key, true); }
		public static void KeyUp(KeyCode key) { Input.QueueKey(key, false); }
		public static void PressKey(KeyCode key) { KeyDown(key); Step(); KeyUp(key); Step(); }

		public static void ApplicationPause(bool paused) { Engine.SendToAll("OnApplicationPause", paused); }

		/// Destroys every object and forgets scenes, resources, input, time and recorded calls (between tests).
		public static void Reset()
		{
			Engine.Reset();
			Time.Reset();
			Input.Reset();
			Resources.Reset();
			PlayerPrefs.Reload();
			Application.OpenedUrls.Clear();
			Application.QuitCount = 0;
			AndroidJavaObject.Calls.Clear();
			AndroidJavaObject.InstalledPackages.Clear();
			Application.systemLanguage = Application.DeviceLanguage();
			Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		}
	}
}
