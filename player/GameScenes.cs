using System;
using ContentServerStandIn;
using UnityEngine;
using UnityEngine.StandIn;

namespace Player
{
	/// <summary>
	/// What the scene files hold: the first scene's persistent objects and, for each scene, its root objects and field values.
	/// No game logic: objects, components and the values their scene files would give them. Each area's scenes are in Scenes/.
	/// </summary>
	public static partial class GameScenes
	{
		public static string FirstScene = ScenesDefinitions.SCENE_SPLASH;

		/// Starts the content server replacement and points the game's server hosts at it (setting read by the engine's web layer).
		public static IDisposable StartContentServer()
		{
			var server = ContentServer.Start(ContentServer.DefaultFolder);
			Environment.SetEnvironmentVariable("UNITY_STANDIN_URL_MAP", "http://content.example=" + server.BaseUrl + ";http://cdn.example=" + server.BaseUrl);
			return server;
		}

		/// Registers every scene, loads the first one and makes the objects that live for the whole game.
		public static void Start(string firstScene)
		{
			RegisterAll();
			EngineHost.LoadScene(firstScene, MakePersistentObjects);
		}

		static void RegisterAll()
		{
			RegisterAudioTestScenes();
			RegisterAppScenes();
			RegisterHomeCollectionScenes();
		}

		static void MakePersistentObjects()
		{
			MakeFrameworkObjects();
			MakeAudioObjects();
			MakeServiceObjects();
			MakeConfigObjects();
			MakeGuiObjects();
			MakeAnalyticsObjects();
			MakeStoreObjects();
			MakeHomeCollectionObjects();
			MakeAdsObjects();
		}

		static partial void RegisterAudioTestScenes();
		static partial void RegisterAppScenes();
		static partial void MakeFrameworkObjects();
		static partial void MakeAudioObjects();
		static partial void MakeServiceObjects();
		static partial void MakeConfigObjects();
		static partial void MakeGuiObjects();
		static partial void MakeAnalyticsObjects();
		static partial void MakeStoreObjects();
		static partial void RegisterHomeCollectionScenes();
		static partial void MakeHomeCollectionObjects();
		static partial void MakeAdsObjects();

		/// A GameObject with one component, the fields set by the caller.
		public static T Make<T>(string name, Transform parent = null, Action<T> set = null) where T : Component
		{
			var go = new GameObject(name);
			if (parent != null) go.transform.SetParent(parent, false);
			var c = go.GetComponent<T>() ?? go.AddComponent<T>();
			set?.Invoke(c);
			return c;
		}
	}
}
