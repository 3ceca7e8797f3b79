using UnityEngine;
using UnityEngine.StandIn;

namespace Player
{
	public static partial class GameScenes
	{
		// The services' Resources prefabs, as the game's Resources folder holds them.
		static partial void MakeServiceObjects()
		{
			RegisterServiceResources();
		}

		/// "LocalizationManager": the manager with its asset pointing at the shipped CSV (English is the default language).
		public static void RegisterServiceResources()
		{
			EngineHost.RegisterResource("LocalizationManager", () => EngineHost.MakePrefab("LocalizationManager", go =>
			{
				var asset = ScriptableObject.CreateInstance<LocalizationAsset>();
				asset.localAsset = Resources.Load<TextAsset>("localization");
				asset.defaultLanguage = "English";
				go.AddComponent<LocalizationManager>().localizationAsset = asset;
			}));
		}
	}
}
