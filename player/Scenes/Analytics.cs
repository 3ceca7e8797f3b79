/*
 * Builds the analytics objects for the first scene's persistent set. MakeAnalyticsManager first
 * creates one Settings asset and the scene and purchase lists. It then builds a GameAnalytics
 * prefab whose GAManager gets those lists plus a fixed set of event names, and an Adjust prefab
 * with its own purchase and scene tables. Finally it creates the AnalyticsManager that holds both
 * prefabs. The Settings asset is shared between the GAManager and the AnalyticsManager.
 */
using System.Collections.Generic;
using GameAnalyticsSDK.Setup;
using UnityEngine;
using UnityEngine.StandIn;

namespace Player
{
	public static partial class GameScenes
	{
		// The analytics manager as the first scene holds it, with its GameAnalytics and Adjust prefabs and their config assets.
		static partial void MakeAnalyticsObjects()
		{
			MakeAnalyticsManager();
		}

		/// <summary>
		/// Each of these seven scenes gets the INGAME cart type and the "ingame" currency. Home is
		/// added separately as the only HOME entry.
		/// </summary>
		static readonly string[] IngameScenes = { ScenesDefinitions.SCENE_BABYSHOP, ScenesDefinitions.SCENE_DRESSUP, ScenesDefinitions.SCENE_KINDERGARTEN,
			ScenesDefinitions.SCENE_PHARMACY, ScenesDefinitions.SCENE_CATERING, ScenesDefinitions.SCENE_BODYPAINT, ScenesDefinitions.SCENE_HALLOFFAME };

		public static AnalyticsManager MakeAnalyticsManager()
		{
			// This same asset is assigned to GAManager.settings and to
			// AnalyticsManager.gaSettings, so both see one build list.
			var settings = EngineHost.MakeAsset<Settings>(s => s.Build = new[] { "1.0" });
			var scenes = new List<GAParamsBySceneConfig> { new GAParamsBySceneConfig { sceneId = ScenesDefinitions.SCENE_HOME, cartType = GACartType.HOME, resourceCurrencyName = "home" } };
			foreach (var id in IngameScenes) scenes.Add(new GAParamsBySceneConfig { sceneId = id, cartType = GACartType.INGAME, resourceCurrencyName = "ingame" });
			var purchases = new List<GAPurchaseConfig>();
			// A purchase is listed only when its id is non-empty. SUPER_ALL is typed PACK and
			// every other listed purchase SCENE.
			foreach (PurchaseDefs p in System.Enum.GetValues(typeof(PurchaseDefs)))
				if (PurchaseUtils.GetPurchaseId(p) != string.Empty)
					purchases.Add(new GAPurchaseConfig { purchaseId = PurchaseUtils.GetPurchaseId(p), itemType = p == PurchaseDefs.SUPER_ALL ? GAItemType.PACK : GAItemType.SCENE });
			// The lists built above are captured by this callback and wrapped in config assets on
			// the prefab's GAManager.
			var ga = EngineHost.MakePrefab("GameAnalytics", go =>
			{
				var m = go.AddComponent<GAManager>();
				m.settings = settings;
				m.config = EngineHost.MakeAsset<GAConfig>(c =>
				{
					c.eventNameStartApp = "start_app"; c.eventNameIAP = "iap"; c.eventNameStartGame = "start_game"; c.eventNameEndGame = "end_game";
					c.eventNameNavigation = "navigation"; c.eventNameSettings = "settings"; c.eventNameHomeCollectionAppCheck = "home_collection";
					c.eventNameStartTool = "start_tool"; c.eventNameEndTool = "end_tool"; c.eventNameABTest = "ab_test";
					c.eventParamNameDuration = "duration"; c.eventParamNameObjectives = "objectives"; c.eventParamNameHearts = "hearts"; c.eventParamNameSounds = "sounds";
					c.eventValueOn = "on"; c.eventValueOff = "off"; c.itemIdValueCollect = "collect"; c.itemIdValuePlay = "play";
					c.resourceCurrencyHeart = "heart"; c.resourceCurrencyCamera = "camera";
				});
				m.sceneConfig = EngineHost.MakeAsset<GASceneConfig>(c => c.config = scenes);
				m.purchaseConfig = EngineHost.MakeAsset<GAPurchaseToolConfig>(c => c.purchaseConfig = purchases);
			});
			// The manager is created last because it references the finished GameAnalytics and
			// Adjust prefabs.
			return Make<AnalyticsManager>("AnalyticsManager", null, a =>
			{
				a.gaSettings = settings;
				a.gameAnalyticsPrefab = ga;
				a.adjustPrefab = MakeAdjustPrefab();
				a.activateAdjust = true;
			});
		}

		// The Adjust prefab: the SDK's Adjust component and the AdjustManager with its config assets (tokens are placeholders): an event
		// per purchase (EVENT_TYPE mode) and per activity kind.
		static GameObject MakeAdjustPrefab()
		{
			var purchases = new List<AdjustPurchaseConfig>();
			// The event type comes from the enum name with "SCENE_" and "SUPER_" removed. For
			// example, SUPER_ALL becomes "ALL" and gets an entry only if AdjustPurchaseEventType
			// has that exact, case-sensitive name. Purchases whose names don't parse are skipped
			// without notice.
			foreach (PurchaseDefs p in System.Enum.GetValues(typeof(PurchaseDefs)))
				if (PurchaseUtils.GetPurchaseId(p) != string.Empty && System.Enum.TryParse(p.ToString().Replace("SCENE_", "").Replace("SUPER_", ""), out AdjustPurchaseEventType type))
					purchases.Add(new AdjustPurchaseConfig { purchaseId = PurchaseUtils.GetPurchaseId(p), purchaseEventType = type });
			// Scene events cover six scenes: Dressup has its own event, three scenes count as
			// guided games and two as tools. Home and Hall of Fame get no scene event.
			var scenes = new List<AdjustSceneConfig> { new AdjustSceneConfig { sceneId = ScenesDefinitions.SCENE_DRESSUP, sceneEvent = AdjustSceneEventType.DREESUP } };
			foreach (var id in new[] { ScenesDefinitions.SCENE_BABYSHOP, ScenesDefinitions.SCENE_KINDERGARTEN, ScenesDefinitions.SCENE_CATERING })
				scenes.Add(new AdjustSceneConfig { sceneId = id, sceneEvent = AdjustSceneEventType.GUIDED_GAME });
			foreach (var id in new[] { ScenesDefinitions.SCENE_PHARMACY, ScenesDefinitions.SCENE_BODYPAINT })
				scenes.Add(new AdjustSceneConfig { sceneId = id, sceneEvent = AdjustSceneEventType.TOOL });
			return EngineHost.MakePrefab("Adjust", go =>
			{
				go.AddComponent<com.adjust.sdk.Adjust>();
				var m = go.AddComponent<AdjustManager>();
				m.androidConfig = AdjustTokens("android");
				m.iOSConfig = AdjustTokens("ios");
				m.purchaseEventsConfig = EngineHost.MakeAsset<AdjustPurchaseEventsConfig>(c => c.purchaseConfig = purchases);
				m.sceneEventsConfig = EngineHost.MakeAsset<AdjustSceneEventsConfig>(c => c.sceneConfig = scenes);
				m.mode = AdjustPurchaseMode.EVENT_TYPE;
			});
		}

		/// <summary>
		/// Every token is the platform prefix plus a fixed suffix. For example, "android" yields
		/// appToken "android_app" and eventAllPurchase "android_buy_all", so the two platform
		/// assets differ only by prefix.
		/// </summary>
		static AdjustEventsConfig AdjustTokens(string platform)
		{
			return EngineHost.MakeAsset<AdjustEventsConfig>(c =>
			{
				c.id = platform; c.appToken = platform + "_app";
				c.eventAllPurchase = platform + "_buy_all"; c.eventBabyShopPurchase = platform + "_buy_babyshop"; c.eventDressUpPurchase = platform + "_buy_dressup";
				c.eventKindergartenPurchase = platform + "_buy_kindergarten"; c.eventPharmacyPurchase = platform + "_buy_pharmacy";
				c.eventCateringPurchase = platform + "_buy_catering"; c.eventBodyPaintPurchase = platform + "_buy_bodypaint";
				c.eventSceneDressUp = platform + "_scene_dressup"; c.eventSceneGuidedGames = platform + "_scene_guided"; c.eventSceneTool = platform + "_scene_tool";
			});
		}
	}
}
