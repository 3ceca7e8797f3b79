using com.CYNORIX.GameManagerFramework;
using UnityEngine;
using UnityEngine.StandIn;

namespace Player
{
	public static partial class GameScenes
	{
		// The remote config manager and the debug tools, as the first scene holds them; the player prints each config it gets.
		static partial void MakeConfigObjects()
		{
			var config = MakeGameConfigManager();
			config.OnGetConfigFromServer += () => Debug.Log("[GameConfig] BabyShop reward points: " + config.GetSceneRewardPoints(ScenesDefinitions.SCENE_BABYSHOP)
				+ ", Android bundle version: " + config.localConfig.config.lastAndroidBundleVersion);
			MakeNotificationManager(config);
			MakeDebugManager();
		}

		/// The config manager with the bundled gameConfig.json, imported on start.
		public static GameConfigManager MakeGameConfigManager()
		{
			return Make<GameConfigManager>("GameConfigManager", null, c =>
			{
				c.gameObject.AddComponent<DontDestroyOnLoadGameObject>();
				c.localConfig = EngineHost.MakeAsset<GameConfigAsset>(a => a.localConfig = Resources.Load<TextAsset>("gameConfig"));
				c.parseOnStart = true;
			});
		}

		/// The debug manager with its debug objects (delete player prefs, remove payments beside it), which stay off until the debug gate opens.
		public static DebugManager MakeDebugManager()
		{
			return Make<DebugManager>("DebugManager", null, d =>
			{
				d.gameObject.AddComponent<DontDestroyOnLoadGameObject>();
				d.localConfig = EngineHost.MakeAsset<DebugConfigAsset>(null);
				d.urlConfig = AppDefinitions.SERVER_ROOT_URL + "/debugConfig.json";
				d.reloadWhenReturnFromBackground = true;
				d.fpsDisplayGO = Make<FPSDisplay>("FPSDisplay", d.transform).gameObject;
				d.deletePlayerPrefsGO = Make<DebugDeletePlayerPrefs>("DeletePlayerPrefs", d.transform, p => p.reloadSceneAfterFinish = false).gameObject;
				d.debugLog = Make<DebugLog>("DebugLog", d.transform, l => l.visible = false);
				d.fpsDisplayGO.SetActive(false);
				d.deletePlayerPrefsGO.SetActive(false);
				d.removePaymentsGO = Make<DebugRemovePayments>("RemovePayments", d.transform, p => p.initPositionRatio = new Vector2(0.125f, 0)).gameObject;   // beside delete
				d.removePaymentsGO.SetActive(false);
			});
		}
	}
}
